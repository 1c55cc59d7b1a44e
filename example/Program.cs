// The start: plays each scene the way a player would, pressing buttons (the public methods that a
// Button calls) and moving the mouse, and prints what the game shows.
using System;
using System.Linq;
using Poly2Tri;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main runs the steps in a fixed order, and each step reads what the one before left: Menu ends
/// with StartGame, Loading waits for a match scene to become active, Match finds qiu, player and dr
/// by name in that scene and ends by calling Result, Network loads its own scene, and Triangulate
/// uses no scene at all.
/// </summary>
public static class Program
{
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>Puts the ball at a point and sends it toward a target, as a bounce off the walls would.</summary>
    public static void Send(GameObject ball, Vector3 from, Vector3 to, float speed = 60)
    {
        // The speed sets the velocity's length and the two points only its direction: from 10
        // units behind a target at speed 60, the ball moves at 60 units per second straight at it,
        // whatever the distance.
        ball.transform.position = from;
        ball.GetComponent<Rigidbody>().velocity = (to - from).normalized * speed;
    }

    /// <summary>A drag with the left button from one point of the field to another, then the release.</summary>
    public static void Drag(float x0, float z0, float x1, float z1)
    {
        // The mouse's x and y carry the field's x and z, and a frame after each step lets the
        // press, the move to the end point and the release each be seen in a frame of its own.
        Input.SetMouse(new Vector3(x0, z0, 0), true);
        Engine.Frame();
        Input.SetMouse(new Vector3(x1, z1, 0), true);
        Engine.Frame();
        Input.SetMouse(new Vector3(x1, z1, 0), false);
        Engine.Frame();
    }

    public static void Main()
    {
        Scenes.Register();
        Menu();
        Loading();
        Match();
        Network();
        Triangulate();
    }

    static void Menu()
    {
        Console.WriteLine("== Menu");
        SceneManager.LoadScene(0);
        Engine.Frames(2);
        var gm = GameManager.Manager;
        Console.WriteLine($"Saved progress: coins {gm.Coins}, stages {gm.daguan}-{gm.SubStage}, sound {gm.SoundOn}, avatar {gm.AvatarIndex}, name '{gm.rwname}', level {gm.dengji}, experience {gm.Experience}, last opponent '{gm.OpponentName}'");
        Console.WriteLine($"{Text("dj")}, experience bar {Find<Slider>("jyt").value:F2}; start button at {Find<RectTransform>("ksyx").anchoredPosition} scale {GameObject.Find("ksyx").transform.localScale}");
        for (int i = 0; i < 2; i++)
        {
            gm.ToggleSound();
            Engine.Frame();
            Console.WriteLine($"Sound {(gm.SoundOn ? "on" : "off")}: toggle shows {gm.SoundToggleImage.sprite}, music enabled {Find<AudioSource>("Main Camera").enabled}");
        }
        var tx = Find<touxian>("tx");
        tx.dakailb();
        Engine.Frame();
        // Scenes.Menu builds lb from tx1 to tx4, so index 2 is tx3, placed 600 units along x
        // inside txlb.
        tx.lb[2].GetComponent<AvatarOption>().Select();
        Engine.Frame();
        Console.WriteLine($"Avatar page open, picked {tx.lb[2].name}: marker at {GameObject.Find("xxk").transform.position}, avatar shows {Find<Image>("tx").sprite}");
        tx.guanbilb();
        Find<InputField>("srk").text = "Ballplayer";
        Engine.Frame();
        Console.WriteLine($"Name typed: '{Text("name")}'");
        gm.OpenGroupLink();
        gm.StartGame();
        Engine.Frame();
    }

    static void Loading()
    {
        Console.WriteLine($"== Loading ({SceneManager.GetActiveScene().name}), next match scene {Globe.nextSceneIndex}");
        Engine.Frame();
        Console.WriteLine($"{Text("wfmz")} vs {Text("dfmz")}");
        // shown starts at -10 so that the first reading, even 0%, passes the shown + 10 test;
        // after that a line prints only when the bar has risen by 10 or more, so after 0% a
        // reading of 5% is skipped and 12% is printed.
        int shown = -10;
        Engine.RunUntil(() =>
        {
            var bar = GameObject.Find("bfb");
            // bar is null once a match scene has replaced the loading scene, since only
            // LoadingScene builds bfb; TrimEnd('%') turns 45% into 45 for int.Parse.
            if (bar != null && int.Parse(bar.GetComponent<Text>().text.TrimEnd('%')) >= shown + 10)
            {
                shown = int.Parse(bar.GetComponent<Text>().text.TrimEnd('%'));
                Console.WriteLine($"Loading {bar.GetComponent<Text>().text} {Text("zt")}");
            }
            // Build indices 1 to 9 are the match scenes that Scenes.Register sets up, so the wait
            // ends in any of the nine; 3000 is the limit passed with the condition.
            return SceneManager.GetActiveScene().buildIndex is >= 1 and <= 9;
        }, 3000);
        Console.WriteLine($"Active scene: {SceneManager.GetActiveScene().name} ({SceneManager.GetActiveScene().buildIndex})");
    }

    static void Match()
    {
        Console.WriteLine("== Match");
        Engine.Frame();
        var gm = GameManager.Manager;
        var qiu = GameObject.Find("qiu");
        var ball = qiu.GetComponent<Ball>();
        var player = GameObject.Find("player");
        var pc = player.GetComponent<PlayerController>();
        var enemy = GameObject.Find("dr").GetComponent<EnemyController>();
        Engine.Frames(150);
        Console.WriteLine($"Serve: ball on the {(ball.IsActiveSide ? "player's" : "opponent's")} side, velocity {qiu.GetComponent<Rigidbody>().velocity}");

        // The drag starts at (0, 30), where Scenes.Match puts the player (x 0, z 30), and ends at
        // (15, 32); the later presses reuse that end point.
        Drag(0, 30, 15, 32);
        Console.WriteLine($"Dragged the player to {player.transform.position}; camera at {GameObject.Find("Main Camera").transform.position}");

        // The ball starts 10 units behind the player on z and moves along +z into it; 3.6 above
        // the player's y of -13.28 is -9.68, the same height as the AI's sjrqd points and the goal
        // shot below.
        Send(qiu, player.transform.position + new Vector3(0, 3.6f, -10), player.transform.position + new Vector3(0, 3.6f, 0));
        Engine.RunUntil(() => pc.hasBall, 60);
        Input.SetMouse(new Vector3(15, 32, 0), true);
        Engine.Frames(30);
        Console.WriteLine($"Caught: ball held at {qiu.transform.position}, arrow shown {pc.jiantou.activeSelf}");
        Input.SetMouse(new Vector3(15, 32, 0), false);
        Engine.Frame();
        Console.WriteLine($"Thrown: velocity {qiu.GetComponent<Rigidbody>().velocity}");
        Engine.RunUntil(() => gm.PlayerPoints > 0 || enemy.hasBall, 120);
        Console.WriteLine($"The throw knocked down a block: player {gm.PlayerPoints}, opponent {gm.OpponentPoints}");

        Engine.Frames(300);
        // The mirror of the player's catch: the ball starts 10 units on the +z side of the AI and
        // moves along -z into it.
        Send(qiu, enemy.transform.position + new Vector3(0, 3.6f, 10), enemy.transform.position + new Vector3(0, 3.6f, 0));
        Engine.RunUntil(() => enemy.hasBall, 60);
        Console.WriteLine($"The AI caught the ball at {enemy.transform.position}");
        Engine.RunUntil(() => !enemy.hasBall, 900);
        Console.WriteLine($"The AI threw: velocity {qiu.GetComponent<Rigidbody>().velocity}");

        // Each pair is (ball side, slot): true sets IsActiveSide and sends the ball at dfzk[slot]
        // from 15 units on +z, while false aims at wfzk[slot] from 15 units on -z, each after 300
        // frames.
        foreach (var (side, slot) in new[] { (true, 0), (true, 1), (false, 0), (false, 1) })
        {
            Engine.Frames(300);
            var target = (side ? gm.dfzk : gm.wfzk)[slot];
            ball.IsActiveSide = side;
            Send(qiu, target.transform.position + new Vector3(0, 3.6f, side ? 15 : -15), target.transform.position + new Vector3(0, 3.6f, 0));
            Engine.Frames(20);
            Console.WriteLine($"Ball of the {(side ? "player" : "opponent")} hit {target.name}: player {gm.PlayerPoints} (figures {gm.PlayerScore}), opponent {gm.OpponentPoints} (figures {gm.OpponentScore})");
        }
        // Sent along -z at y -9.68, the ball enters dfqk, whose trigger box at z -58 spans x -10
        // to 10 and y -15 to -5.
        Send(qiu, new Vector3(0, -9.68f, -40), new Vector3(0, -9.68f, -60));
        Engine.Frames(30);
        Console.WriteLine($"Goal: player {gm.PlayerPoints}, goals {gm.PlayerGoals}:{gm.OpponentGoals}; HUD {Text("wfdf")} / {Text("dfdf")}, time {Text("sj")}");

        var ed = EventDirector.Instance;
        ed.ToggleInfoPanel();
        ed.ShowThirdPanel();
        Engine.Frame();
        Console.WriteLine($"Quick chat: banner {ed.wfltk.GetComponent<Image>().sprite} shown {ed.wfltk.activeSelf}, panel open {ed.yyxzjm.activeSelf}");

        var holder = GameObject.Find("js").GetComponent<MatchResultHolder>();
        // 60 * 130 passes 7800 frames as the limit for the rest of the match, and the two frames
        // after it come before the result texts are read.
        Engine.RunUntil(() => holder.matchEnded, 60 * 130);
        Engine.Frames(2);
        Console.WriteLine($"Match over at {Text("sj")}: {holder.resultText}, player {gm.PlayerPoints}, opponent {gm.OpponentPoints}, goals {gm.PlayerGoals}:{gm.OpponentGoals}");
        Result();
    }

    static void Result()
    {
        var rs = GameObject.Find("jsym").GetComponent<ResultScreen>();
        // Scenes.Match builds each of these arrays with wf first and df second, so Pair prints the
        // wf entry, then the df entry.
        string Pair(Text[] texts) => texts[0].text + " : " + texts[1].text;
        Console.WriteLine($"Result page {rs.ResultImage.sprite} on {rs.BackgroundImage.sprite}: {Pair(rs.jsname)}, {Pair(rs.PlayerLevelTexts)}, experience {Pair(rs.ExpChangeTexts)} bar {rs.ExpSliders[0].value:F2}, figures {Pair(rs.ScoreTexts)}, goals {Pair(rs.MatchCountTexts)}");
        Console.WriteLine($"Avatars: {rs.PlayerAvatarImages[0].sprite} '{Text("mz")}' vs {rs.PlayerAvatarImages[1].sprite}");
        GameManager.Manager.ReturnToMenu();
        Engine.Frames(2);
        Console.WriteLine($"Back in the menu: {Text("dj")}, experience bar {Find<Slider>("jyt").value:F2}, avatar {Find<Image>("tx").sprite}, name '{Find<InputField>("srk").text}'");
    }

    static void Network()
    {
        Console.WriteLine("== Network match (host)");
        SceneManager.LoadScene(Scenes.NetworkMatch);
        Engine.Frames(150);
        var host = Find<lwplayer>("wj1");
        var other = Find<lwplayer>("wj2");
        var qiu = GameObject.Find("qiu");
        var manager = Manager.manager;
        Console.WriteLine($"Sides: host {(host.IsPositiveSide ? "+z" : "-z")}, other {(other.IsPositiveSide ? "+z" : "-z")}; lobby hidden {!LobbyUI.instance.joinDone.activeSelf}");
        Drag(0, 30, -10, 25);
        Console.WriteLine($"Dragged the host's player to {host.transform.position}");

        Send(qiu, host.transform.position + new Vector3(0, 2, -10), host.transform.position + new Vector3(0, 2, 0));
        Engine.RunUntil(() => host.HasBall, 60);
        Input.SetMouse(new Vector3(-10, 25, 0), true);
        Engine.Frames(10);
        Console.WriteLine($"Caught: ball pinned at {qiu.transform.position}, ball on the +z side {qiu.GetComponent<NetworkBallController>().isPositiveSide}");
        Input.SetMouse(new Vector3(-10, 25, 0), false);
        Engine.Frames(2);
        Console.WriteLine($"Thrown: velocity {qiu.GetComponent<Rigidbody>().velocity}");

        // dfzk has two slots in Scenes.Network; slot 1 is hit from 15 units on +z, moving along
        // -z.
        var piece = manager.dfzk[1];
        Send(qiu, piece.transform.position + new Vector3(0, 2, 15), piece.transform.position);
        Engine.Frames(20);
        Console.WriteLine($"Knocked down {piece.name} of the -z side: scores {Text("wf")} : {Text("df")}");
        // At y -11.175, moving along -z, the ball crosses dfmenkuan, the trigger at z -58 that
        // spans y -15 to -5.
        Send(qiu, new Vector3(0, -11.175f, -40), new Vector3(0, -11.175f, -60));
        Engine.Frames(30);
        Console.WriteLine($"Goal in dfmenkuan: scores {Text("wf")} : {Text("df")}, ball held at {qiu.transform.position}");
        Engine.Frames(150);
        // Going from x 20 toward x 40 at z 0, the ball crosses yqm, the pocket at x 36 whose box
        // spans x 35 to 37 and z -5 to 5.
        Send(qiu, new Vector3(20, -11.175f, 0), new Vector3(40, -11.175f, 0));
        Engine.Frames(20);
        Console.WriteLine($"Ball in the pocket yqm: scores {Text("wf")} : {Text("df")}");
        Engine.Frames(300);

        // This object gets netId 2, the same netId that Scenes.Network gives the host's wj2, and
        // after its command is sent the printed position is wj2's, not this object's.
        var client = Scenes.Make("wj2 (client)", null, Vector3.zero, typeof(NetworkIdentity), typeof(lwplayer));
        client.GetComponent<NetworkIdentity>().netId = 2;
        Engine.Prefab(client);
        client.GetComponent<lwplayer>().CallCmdSendToServer(new Vector3(12, -13.28f, -20));
        Engine.Frames(60);
        Console.WriteLine($"The other player's client sent its position: its copy on the host is at {other.transform.position}");

        var writer = new NetworkWriter();
        // Each copy is read with the same bool its writer used: false for the player and true for
        // the Manager. The Manager gets a fresh writer so its bytes don't follow the player's.
        host.OnSerialize(writer, false);
        var hostCopy = Engine.Prefab(new GameObject("wj1 (copy)")).AddComponent<lwplayer>();
        hostCopy.OnDeserialize(new NetworkReader(writer.ToArray()), false);
        writer = new NetworkWriter();
        manager.OnSerialize(writer, true);
        var managerCopy = Engine.Prefab(new GameObject("gl (copy)")).AddComponent<Manager>();
        managerCopy.OnDeserialize(new NetworkReader(writer.ToArray()), true);
        Console.WriteLine($"Copies: host player at {hostCopy.PlayerPosition}, hand {hostCopy.HandPosition}; scores {managerCopy.WhiteScore} : {managerCopy.DarkScore}");
    }

    static void Triangulate()
    {
        Console.WriteLine("== Poly2Tri");
        // Values pair up as x, y: Points(0, 0, 4, 0) gives (0, 0) and (4, 0), and an odd last
        // value is dropped by the integer division.
        TriangulationPoint[] Points(params double[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => new TriangulationPoint(xy[2 * i], xy[2 * i + 1])).ToArray();
        // The five corners run counter-clockwise with a notch at (2, 1). The stub's ear clipping
        // cuts (4,0)(4,4)(2,1) first, then (0,0)(4,0)(2,1), and leaves (0,0)(2,1)(0,4): three
        // triangles, n - 2.
        var arrow = new Polygon(Points(0, 0, 4, 0, 4, 4, 2, 1, 0, 4));
        P2T.Triangulate(arrow);
        Console.WriteLine($"Concave polygon, {arrow.Points.Count} corners: {string.Join(" | ", arrow.Triangles)}");
        var set = new PolygonSet(new[] { new Polygon(Points(0, 0, 1, 0, 1, 1, 0, 1)), new Polygon(Points(5, 5, 7, 5, 6, 7)) });
        P2T.Triangulate(set);
        Console.WriteLine($"Polygon set: {string.Join(", ", set.Polygons.Select(p => p.Triangles.Count + " triangles"))}");
        var points = new PointSet(Points(0, 0, 3, 0, 0, 3, 3, 3, 1, 1, 2, 2.5));
        P2T.Triangulate(points);
        Console.WriteLine($"Point set, {points.Points.Count} points: {string.Join(" | ", points.Triangles)}");
    }
}
