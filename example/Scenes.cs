// The host's part of the editor: each scene's objects built in code and wired as the inspector would.
// Art is blank placeholders: sprites and materials that carry only a name or a colour.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder makes its scene's objects with Make and then sets their fields directly. Program
/// finds objects later by the names given here, so both must agree on every name they share, such
/// as qiu, player, dr, js and jsym.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Loading is 10 and NetworkMatch is 11, outside 1 to 9, so Program's wait for a build index
    /// from 1 to 9 can't end on either of them.
    /// </summary>
    public const int Loading = 10, NetworkMatch = 11;

    public static void Register()
    {
        SceneManager.Register(0, "zjm", Menu);
        SceneManager.Register(Loading, "jzym", LoadingScene);
        // All nine match scenes use the same builder and differ only in their names, gk1 to gk9.
        for (int i = 1; i <= 9; i++) SceneManager.Register(i, "gk" + i, Match);
        SceneManager.Register(NetworkMatch, "wlys", Network);
    }

    public static GameObject Make(string name, Transform parent, Vector3 position, params Type[] types)
    {
        // The components are added when the object is made. With a null parent, SetParent leaves
        // the object at the root, where localPosition is its world position.
        var go = new GameObject(name, types);
        go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component => Make(name, parent, Vector3.zero, typeof(T)).GetComponent<T>();

    /// <summary>
    /// trigger defaults to false, so a box is solid unless a caller asks otherwise; the goals, the
    /// pockets and djc pass true.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static Sprite[] Sprites(string prefix, int count) => Enumerable.Range(1, count).Select(i => new Sprite { name = prefix + i }).ToArray();

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>What every scene has: the camera with its music and the GameManager with the save and the name pool.</summary>
    static GameManager Common()
    {
        // The camera sits at (0, 60, 90), and Match adds a CameraFollow to it; Network builds its
        // own camera and no GameManager.
        Make("Main Camera", null, new Vector3(0, 60, 90), typeof(Camera), typeof(AudioSource));
        return Make("GameManager", null, Vector3.zero, typeof(SaveManager), typeof(PlayerNames), typeof(GameManager)).GetComponent<GameManager>();
    }

    static void Menu()
    {
        var gm = Common();
        gm.ToggleSprites = new[] { new Sprite { name = "sound-on" }, new Sprite { name = "sound-off" } };
        gm.SoundToggleImage = Make<Image>("sy");

        var tx = Make("tx", null, Vector3.zero, typeof(Image), typeof(touxian)).GetComponent<touxian>();
        tx.AvatarSprites = Sprites("avatar", 4);
        var txlb = Hidden(Make("txlb", tx.transform, Vector3.zero));
        tx.txym = txlb;
        // tx1 to tx4 sit at x 200, 400, 600 and 800 under the hidden txlb; Program picks lb[2],
        // which is tx3.
        tx.lb = Enumerable.Range(1, 4).Select(i => Make("tx" + i, txlb.transform, new Vector3(200 * i, 0, 0), typeof(Image), typeof(AvatarOption))).ToArray();
        Make("xxk", txlb.transform, Vector3.zero);

        Make("name", null, Vector3.zero, typeof(Text), typeof(NameInputScreen)).GetComponent<NameInputScreen>().nameInput = Make<InputField>("srk");
        Make("dj", null, Vector3.zero, typeof(Text), typeof(denji)).GetComponent<denji>().ExperienceSlider = Make<Slider>("jyt");
        // ksyx, at (540, 1140), is the object whose anchoredPosition and scale Program prints.
        Make("ksyx", null, new Vector3(540, 1140, 0), typeof(RectTransform), typeof(ScreenScaler));
    }

    static void LoadingScene()
    {
        Common();
        // Program reads bfb as the percentage, wfmz and dfmz as the two names, and zt as the
        // status.
        var ls = Make<LoadingScreen>("jz");
        ls.loadingSlider = Make<Slider>("jdt");
        ls.loadingText = Make<Text>("bfb");
        ls.wfname = Make<Text>("wfmz");
        ls.dfname = Make<Text>("dfmz");
        ls.StatusText = Make<Text>("zt");
        ls.wppdh = new[] { Make("wppdh1", null, new Vector3(-500, 0, 0)), Make("wppdh2", null, new Vector3(500, 0, 0)) };
        // The dppdh pair shares the wppdh pair's x of -500 and 500 and sits 100 units higher.
        ls.dppdh = new[] { Make("dppdh1", null, new Vector3(-500, 100, 0)), Make("dppdh2", null, new Vector3(500, 100, 0)) };
        ls.dfbj = Make("dfbj", null, Vector3.zero);
        ls.wfbj = Make("wfbj", null, Vector3.zero);
    }

    /// <summary>
    /// The tag equals the name, and the box matches the players' (4, 10, 2). Only a figure gets a
    /// Rigidbody, and it is kinematic, so forces don't move it. The object goes through
    /// Engine.Prefab, whose return value the spawners keep as zk.
    /// </summary>
    static GameObject Piece(string tag, bool figure)
    {
        var piece = Make(tag, null, Vector3.zero, typeof(SpawnedObject), typeof(MeshRenderer), typeof(AudioSource));
        piece.tag = tag;
        Box(piece, new Vector3(4, 10, 2));
        if (figure) piece.AddComponent<Rigidbody>().isKinematic = true;
        Hidden(Make("pstx", piece.transform, Vector3.zero));
        Make("Cube", piece.transform, Vector3.zero, typeof(SkinnedMeshRenderer));
        return Engine.Prefab(piece);
    }

    /// <summary>Scenes 1-9: the player at z 10...50, the AI opponent at z -50...-10, three pieces a side.</summary>
    static void Match()
    {
        var gm = Common();
        var camera = GameObject.Find("Main Camera");
        gm.wftext = Make<Text>("wfdf");
        gm.dftext = Make<Text>("dfdf");
        gm.jbstext = Make<Text>("jbs");
        gm.wfzk = new GameObject[3];
        gm.dfzk = new GameObject[3];

        // dm sits at y -17 with a height of 2, so it spans y -18 to -16, x -40 to 40 and z -70 to
        // 70, which holds both goals at z ±58; djc above it at y 5 is a thin trigger.
        var dm = Make("dm", null, new Vector3(0, -17, 0));
        dm.tag = "dm";
        Box(dm, new Vector3(80, 2, 140));
        var djc = Make("djc", null, new Vector3(0, 5, 0));
        djc.tag = "djc";
        Box(djc, new Vector3(80, 0.2f, 140), true);

        var qiu = Make("qiu", null, Vector3.zero, typeof(Rigidbody), typeof(MeshRenderer), typeof(TrailRenderer), typeof(AudioSource), typeof(Ball));
        qiu.tag = "qiu";
        qiu.layer = 10;
        Box(qiu, new Vector3(2, 2, 2));
        // Freezing y keeps the ball at whatever height it is placed at, such as the -9.68 of
        // Program's shots.
        qiu.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        qiu.GetComponent<Ball>().SideMaterials = new[] { new Material { name = "blue", color = new Color(0, 0.22f, 1) }, new Material { name = "red", color = new Color(1, 0.2f, 0.2f) } };
        var halo = Make("gh", qiu.transform, Vector3.zero, typeof(RotatingHalo));
        Make("GeoSphere02", halo.transform, new Vector3(0, 1.5f, 0), typeof(MeshRenderer));

        // Program's 3.6 offset above this y of -13.28 comes to -9.68, the height of the sjrqd
        // points.
        var player = Make("player", null, new Vector3(0, -13.28f, 30), typeof(Animator), typeof(PlayerController), typeof(player));
        player.layer = 10;
        Box(player, new Vector3(4, 10, 2));
        var pc = player.GetComponent<PlayerController>();
        pc.youshou = Make("youshou", player.transform, new Vector3(1, 2, 0));
        pc.jiantou = Make("jiantou", player.transform, Vector3.zero);
        pc.qiu = qiu;
        Make("rwyh", player.transform, Vector3.zero, typeof(ParticleSystem));
        player.GetComponent<player>().GameCamera = camera.GetComponent<Camera>();
        var follow = camera.AddComponent<CameraFollow>();
        follow.player = player;
        follow.heightOffset = 40;
        follow.distanceBehind = 50;

        // Only wfqk, at z 58 with IsAlternateScoring true, is kept, for the AI's wfqk field; dfqk
        // at z -58 has it false.
        var wfqk = Goal("wfqk", 58, true);
        Goal("dfqk", -58, false);
        var enemy = Make("dr", null, new Vector3(0, -13.28f, -30), typeof(EnemyController));
        enemy.layer = 10;
        Box(enemy, new Vector3(4, 10, 2));
        var ec = enemy.GetComponent<EnemyController>();
        ec.youshou = Make("youshou", enemy.transform, new Vector3(1, 2, 0));
        ec.qiu = qiu;
        ec.wfqk = wfqk;
        // Three points at x -15, 0 and 15, y -9.68 and z 56 sit just short of wfqk at z 58.
        ec.sjrqd = new[] { -15, 0, 15 }.Select(x => Make("sjrqd", null, new Vector3(x, -9.68f, 56))).ToArray();

        var block = Piece("zk", false);
        var figure = Piece("gsrw", true);
        foreach (bool winning in new[] { true, false })
            for (int i = 0; i < 3; i++)
            {
                // Spawners stand at x -15, 0 and 15, at z 45 for the winning side or -45 for the
                // other; the middle one, i = 1 at x 0, gets the figure, and the outer two get the
                // block.
                var spawner = Make("sc", null, new Vector3(-15 + 15 * i, -13.28f, winning ? 45 : -45), typeof(ObjectSpawner)).GetComponent<ObjectSpawner>();
                spawner.IsWinningSide = winning;
                spawner.SpawnIndex = i;
                spawner.zk = i == 1 ? figure : block;
            }

        // The result page is built before its holder so that the avatars are in place when it starts.
        var wftx = Make<Image>("wftx");
        var dftx = Make<Image>("dftx");
        foreach (var side in new[] { wftx, dftx })
        {
            var avatar = Make("mz", side.transform, Vector3.zero, typeof(Text), typeof(AvatarDisplay)).GetComponent<AvatarDisplay>();
            // IsWinSide is true only for the avatar under wftx, and both avatars get the same four
            // sprites.
            avatar.IsWinSide = side == wftx;
            avatar.PlayerAvatarSprites = Sprites("avatar", 4);
        }
        var jsym = Hidden(Make("jsym", null, Vector3.zero, typeof(ResultScreen)));
        wftx.transform.SetParent(jsym.transform);
        dftx.transform.SetParent(jsym.transform);
        var rs = jsym.GetComponent<ResultScreen>();
        // Each pair is wf then df, so index 0 is wf plus the name and 1 is df plus the name, the
        // order that Program's Pair relies on.
        Text[] Texts(string name) => new[] { Make<Text>("wf" + name, jsym.transform), Make<Text>("df" + name, jsym.transform) };
        rs.PlayerAvatarImages = new[] { Make<Image>("wftx2", jsym.transform), Make<Image>("dftx2", jsym.transform) };
        rs.TeamAvatarImages = new[] { wftx, dftx };
        rs.jsname = Texts("name");
        rs.PlayerLevelTexts = Texts("dj");
        rs.ExpSliders = new[] { Make<Slider>("wfjy", jsym.transform), Make<Slider>("dfjy", jsym.transform) };
        rs.ExpChangeTexts = Texts("jybh");
        rs.ScoreTexts = Texts("jf");
        rs.MatchCountTexts = Texts("jq");
        // Both arrays run win, lose, draw, so one index picks a matching image and background.
        rs.ResultSprites = new[] { new Sprite { name = "win" }, new Sprite { name = "lose" }, new Sprite { name = "draw" } };
        rs.ResultBackgrounds = new[] { new Sprite { name = "win-bg" }, new Sprite { name = "lose-bg" }, new Sprite { name = "draw-bg" } };
        rs.ResultImage = Make<Image>("jg", jsym.transform);
        rs.BackgroundImage = Make<Image>("bj", jsym.transform);

        var holder = Make("js", null, Vector3.zero, typeof(MatchResultHolder));
        rs.jg = holder;
        var mr = holder.GetComponent<MatchResultHolder>();
        mr.TimeText = Make<Text>("sj");
        var endCamera = Make<Camera>("jsxj");
        endCamera.enabled = false;
        mr.endCamera = endCamera;
        mr.player = player;
        mr.jsym = jsym;
        mr.qiu = qiu;

        var ed = Make<EventDirector>("lt");
        ed.TopSprites = Sprites("top", 5);
        ed.BottomSprites = Sprites("bottom", 5);
        ed.yyxzjm = Hidden(Make("yyxzjm", null, Vector3.zero));
        ed.wfltk = Hidden(Make("wfltk", null, Vector3.zero, typeof(Image)));
        ed.dfltk = Hidden(Make("dfltk", null, Vector3.zero, typeof(Image)));
    }

    static GameObject Goal(string name, float z, bool opponentScores)
    {
        // A goal's trigger box at y -10 spans x -10 to 10 and y -15 to -5, and it is 2 deep around
        // its z.
        var goal = Make(name, null, new Vector3(0, -10, z), typeof(menkuan));
        goal.GetComponent<menkuan>().IsAlternateScoring = opponentScores;
        Box(goal, new Vector3(20, 10, 2), true);
        Make("qmyh", goal.transform, Vector3.zero, typeof(ParticleSystem));
        return goal;
    }

    /// <summary>The network match as the host sees it: its own player at z 30, the other player's copy at z -30.</summary>
    static void Network()
    {
        // Both flags are set, so the scene acts as host, server and client at once.
        NetworkServer.active = NetworkClient.active = true;
        Make("Main Camera", null, Vector3.zero, typeof(Camera));
        var djc = Make("djc", null, new Vector3(0, 5, 0));
        djc.tag = "djc";
        Box(djc, new Vector3(80, 0.2f, 140), true);

        var manager = Make<Manager>("gl");
        manager.fstext = Make<Text>("fs");
        Make<Text>("wf", manager.fstext.transform);
        Make<Text>("df", manager.fstext.transform);
        manager.wfzk = new GameObject[2];
        manager.dfzk = new GameObject[2];
        Make<LobbyUI>("lobby").joinDone = Make("jrwc", null, Vector3.zero);

        foreach (var z in new[] { 30f, -30f })
        {
            // wj1 at z 30 gets netId 1 and is the local player; wj2 at z -30 gets netId 2. Both
            // have isServer set.
            var go = Make(z > 0 ? "wj1" : "wj2", null, new Vector3(0, -13.28f, z), typeof(NetworkIdentity), typeof(lwplayer));
            go.tag = "Player";
            go.GetComponent<NetworkIdentity>().netId = z > 0 ? 1u : 2u;
            Box(go, new Vector3(4, 10, 2));
            var bone = Make("Armature", go.transform, Vector3.zero);
            // bone is reassigned on each pass, so each bone is a child of the last; with no
            // rotation or scale on the chain, Bone_R.002 ends 0.9 along x and 1.5 up from the
            // player.
            foreach (var n in new[] { "Bone_R", "Bone_R.001", "Bone_R.002" }) bone = Make(n, bone.transform, new Vector3(0.3f, 0.5f, 0));
            Make("Canvas", go.transform, Vector3.zero);
            Make("Cube", go.transform, Vector3.zero, typeof(MeshRenderer));
            var lw = go.GetComponent<lwplayer>();
            lw.isServer = true;
            lw.isLocalPlayer = z > 0;
            lw.PlayerPosition = go.transform.position;
        }

        var qiu = Make("qiu", null, Vector3.zero, typeof(Rigidbody), typeof(MeshRenderer), typeof(NetworkBallController));
        qiu.tag = "qiu";
        qiu.GetComponent<NetworkBallController>().isServer = true;
        qiu.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        Box(qiu, new Vector3(2, 2, 2));

        // One zk prefab serves all four spawners; unlike Match's pieces, it has no AudioSource and
        // no Cube child.
        var piece = Make("zk", null, Vector3.zero, typeof(SpawnedObject), typeof(MeshRenderer));
        piece.tag = "zk";
        Box(piece, new Vector3(4, 10, 2));
        Hidden(Make("pstx", piece.transform, Vector3.zero));
        Engine.Prefab(piece);
        foreach (var z in new[] { 45f, -45f })
            for (int i = 0; i < 2; i++)
            {
                // Spawners at x -10 and 10 take pieceIndex 0 and 1 on both the z 45 and the z -45
                // side, and wfzk and dfzk each have two slots.
                var spawner = Make("sc", null, new Vector3(-10 + 20 * i, -13.28f, z), typeof(PieceSpawner)).GetComponent<PieceSpawner>();
                spawner.pieceIndex = i;
                spawner.zk = piece;
            }

        // Unlike Match's goals, these triggers carry no component, only the name and the box at z
        // ±58.
        Box(Make("wfmenkuan", null, new Vector3(0, -10, 58)), new Vector3(20, 10, 2), true);
        Box(Make("dfmenkuan", null, new Vector3(0, -10, -58)), new Vector3(20, 10, 2), true);
        foreach (var x in new[] { -36f, 36f })
        {
            // zqm at x -36 has reverseDirection true and yqm at 36 has it false; each box is 2
            // wide in x and 10 long in z, so yqm spans x 35 to 37.
            var pocket = Make(x < 0 ? "zqm" : "yqm", null, new Vector3(x, -10, 0), typeof(GoalTrigger));
            pocket.GetComponent<GoalTrigger>().reverseDirection = x < 0;
            Box(pocket, new Vector3(2, 10, 10), true);
        }
    }
}
