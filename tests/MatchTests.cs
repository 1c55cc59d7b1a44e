using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Looked up by name on every use, because a scene load replaces the scene's objects and a
    /// cached reference would point at the old ball.
    /// </summary>
    static GameObject Ball => GameObject.Find("qiu");
    static GameManager Gm => GameManager.Manager;

    /// <summary>The match scene, with the serve played out.</summary>
    static void OpenMatch()
    {
        Game.Open(1);
        // Game.Open has already run 2 frames, and the serve puts the ball in motion by frame 122
        // (see the next test). With 130 more frames the ball is in play before each test acts.
        Engine.Frames(130);
    }

    /// <summary>
    /// The side flag decides whose throw this is before the flight starts. The ball is launched 3.6
    /// above and 6 in front of the target: +z when the player throws, -z otherwise. It aims at the
    /// target's raised centre and gets 5 frames to arrive.
    /// </summary>
    static void Hit(GameObject target, bool playerSide)
    {
        Ball.GetComponent<Ball>().IsActiveSide = playerSide;
        Program.Send(Ball, target.transform.position + new Vector3(0, 3.6f, playerSide ? 6 : -6), target.transform.position + new Vector3(0, 3.6f, 0));
        Engine.Frames(5);
    }

    [Fact]
    public void BallIsServedReturnsFromOutsideAndSounds()
    {
        Game.Open(1);
        var ball = Ball.GetComponent<Ball>();
        // Before the serve the ball rests at the centre. Its material and GeoSphere02's are
        // SideMaterials[0] when the active-side flag is set and SideMaterials[1] otherwise.
        Assert.Equal(new Vector3(0, -9.68f, 0), Ball.transform.position);
        Assert.Same(ball.SideMaterials[ball.IsActiveSide ? 0 : 1], Ball.GetComponent<MeshRenderer>().material);
        Assert.Same(ball.SideMaterials[ball.IsActiveSide ? 0 : 1], GameObject.Find("GeoSphere02").GetComponent<MeshRenderer>().material);
        Engine.Frames(120);
        var v = Ball.GetComponent<Rigidbody>().velocity;
        // Only the horizontal speed is compared, so any vertical motion after the serve does not
        // affect the 200.
        Assert.Equal(200, new Vector3(v.x, 0, v.z).magnitude, 1);

        // z = 66 lies beyond the field. One frame is enough for the ball to be brought back within
        // 4 of the centre line.
        Ball.transform.position = new Vector3(0, -9.68f, 66);
        Engine.Frame();
        Assert.InRange(Ball.transform.position.z, -4, 4);
        Assert.False(Ball.GetComponent<AudioSource>().isPlaying);
        Hit(GameObject.Find("player"), true);
        Assert.True(Ball.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void PlayerIsDraggedOverTheFieldAndKeptInsideIt()
    {
        Game.Open(1);
        var player = GameObject.Find("player").transform;
        // The asserted positions fit relative moves clamped to x in [-23, 23] and z in [11, 49].
        // From (10, 35), a further (30, 30) gives (40, 65), clamped to (23, 49). Then (-50, -50)
        // gives (-27, -1), clamped to (-23, 11).
        Program.Drag(0, 30, 10, 35);
        Assert.Equal(new Vector3(10, -13.28f, 35), player.position);
        Program.Drag(0, 30, 30, 60);
        Assert.Equal(new Vector3(23, -13.28f, 49), player.position);
        Program.Drag(30, 60, -20, 10);
        Assert.Equal(new Vector3(-23, -13.28f, 11), player.position);
        var camera = GameObject.Find("Main Camera").transform;
        // A dot product above 0.99 means the camera's forward axis points almost straight at the
        // player after the drags.
        Assert.True(Vector3.Dot(camera.forward, (player.position - camera.position).normalized) > 0.99f);
    }

    [Fact]
    public void PlayerCatchesHoldsAndThrowsOnRelease()
    {
        OpenMatch();
        var player = GameObject.Find("player");
        var pc = player.GetComponent<PlayerController>();
        // The flight comes from the opponent's side. Catching it must flip the ball's active-side
        // flag to the player.
        Hit(player, false);
        Assert.True(pc.hasBall);
        Assert.True(Ball.GetComponent<Ball>().IsActiveSide);
        Input.SetMouse(Vector3.zero, true);
        Engine.Frames(10);
        // While the button is held, the ball is pinned 6 units along +z from the player and the
        // right-hand bone youshou follows it.
        Assert.Equal(player.transform.position.z + 6, Ball.transform.position.z, 3);
        Assert.True(pc.jiantou.activeSelf);
        Assert.Equal(Ball.transform.position, pc.youshou.transform.position);

        Input.SetMouse(Vector3.zero, false);
        Engine.Frame();
        Assert.False(pc.hasBall);
        Assert.False(player.GetComponent<BoxCollider>().enabled);
        // Releasing throws toward -z at more than 150. The player's collider stays off for up to
        // 31 frames, so the fresh throw cannot be caught again at once.
        Assert.True(Ball.GetComponent<Rigidbody>().velocity.z < -150);
        Engine.Frames(31);
        Assert.True(player.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void PlayerThrowsByItselfAtTheSixthTick()
    {
        OpenMatch();
        var pc = GameObject.Find("player").GetComponent<PlayerController>();
        Hit(pc.gameObject, false);
        // Starting the count at 5 makes the next tick the sixth. That tick arrives between 190 and
        // 205 frames after the catch, and the player then throws without any input.
        pc.holdTicks = 5;
        Engine.Frames(190);
        Assert.True(pc.hasBall);
        Engine.Frames(15);
        Assert.False(pc.hasBall);
        Assert.Equal(6, pc.holdTicks);
    }

    [Fact]
    public void OpponentKeepsToItsAreaCatchesAndThrowsAtThePlayersSide()
    {
        OpenMatch();
        var enemy = GameObject.Find("dr").GetComponent<EnemyController>();
        // (30, 5) lies outside the opponent's area. One frame must pull it back inside z in [-50,
        // -10] and x in [-24, 24].
        enemy.transform.position = new Vector3(30, -13.28f, 5);
        Engine.Frame();
        Assert.InRange(enemy.transform.position.z, -50, -10);
        Assert.InRange(enemy.transform.position.x, -24, 24);

        // Launched 1 unit in front of the opponent, so the catch happens within the next frame.
        Program.Send(Ball, enemy.transform.position + new Vector3(0, 3.6f, 1), enemy.transform.position + new Vector3(0, 3.6f, 0));
        Engine.Frame();
        Assert.True(enemy.hasBall);
        Assert.False(Ball.GetComponent<Ball>().IsActiveSide);
        Engine.Frames(30);
        Assert.True(enemy.hasBall);
        // While held, the ball sits at height -9.68, the same height it has before the serve.
        Assert.Equal(-9.68f, Ball.transform.position.y, 3);
        Assert.True(Engine.RunUntil(() => !enemy.hasBall, 200));
        var (from, direction) = (Ball.transform.position, Ball.GetComponent<Rigidbody>().velocity.normalized);
        // The throw must aim, within a dot of 0.999, at some player-side target: a wfzk piece, an
        // sjrqd point or wfqk.
        Assert.Contains(Gm.wfzk.Concat(enemy.sjrqd).Append(enemy.wfqk), t => Vector3.Dot((t.transform.position - from).normalized, direction) > 0.999f);

        // With no pieces on the player's side, the opponent still throws.
        Gm.wfzk = new GameObject[0];
        // With wfzk emptied, only the other targets remain. The second catch and throw must still
        // finish without any recorded exception.
        Engine.Frames(40);
        Program.Send(Ball, enemy.transform.position + new Vector3(0, 3.6f, 1), enemy.transform.position + new Vector3(0, 3.6f, 0));
        Engine.Frame();
        Assert.True(Engine.RunUntil(() => !enemy.hasBall, 200));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OpponentSometimesHoldsLongerAfterThePlayerHeldTheBall()
    {
        var delays = new System.Collections.Generic.HashSet<int>();
        // Reseeding after the scene opens varies the opponent's choice. Across seeds 0 to 7, the
        // delays, rounded to whole seconds, must be exactly 1 and 7. The 600-frame bound gives 10
        // seconds at 60 frames per second.
        for (int seed = 0; seed < 8; seed++)
        {
            OpenMatch();
            Random.InitState(seed);
            var enemy = GameObject.Find("dr").GetComponent<EnemyController>();
            var pc = GameObject.Find("player").GetComponent<PlayerController>();
            pc.holdTicks = 4;
            Program.Send(Ball, enemy.transform.position + new Vector3(0, 3.6f, 1), enemy.transform.position + new Vector3(0, 3.6f, 0));
            float caught = Time.time;
            Engine.Frame();
            Assert.True(Engine.RunUntil(() => !enemy.hasBall, 600));
            delays.Add((int)System.Math.Round(Time.time - caught));
            // The opponent's throw clears the player's hold count, which had been set to 4.
            Assert.Equal(0, pc.holdTicks);
        }
        Assert.Equal(new[] { 1, 7 }, delays.OrderBy(d => d));
    }

    [Fact]
    public void SpawnersFillTheirSlotsAndAKnockedDownBlockIsReplaced()
    {
        OpenMatch();
        Assert.All(Gm.wfzk.Concat(Gm.dfzk), piece => Assert.NotNull(piece));
        // Player-side pieces are flagged as winners and turned to a yaw of about 180 degrees. The
        // first one is coloured with the ball's first side material.
        Assert.True(Gm.wfzk.All(p => p.GetComponent<SpawnedObject>().IsWinner && p.transform.eulerAngles.y > 179 && p.transform.eulerAngles.y < 181));
        Assert.Equal(Ball.GetComponent<Ball>().SideMaterials[0].color, Gm.wfzk[0].transform.Find("Cube").GetComponent<SkinnedMeshRenderer>().material.color);
        Assert.DoesNotContain(Gm.dfzk, p => p.GetComponent<SpawnedObject>().IsWinner);

        var block = Gm.dfzk[0];
        int points = Gm.PlayerPoints;
        // Knocking down an opponent block adds one point. It shows the pstx effect and turns off
        // the block's collider and renderer; within 245 frames a new object fills the slot.
        Hit(block, true);
        Assert.Equal(points + 1, Gm.PlayerPoints);
        Assert.True(block.transform.Find("pstx").gameObject.activeSelf);
        Assert.False(block.GetComponent<BoxCollider>().enabled || block.GetComponent<MeshRenderer>().enabled);
        Engine.Frames(245);
        Assert.NotSame(block, Gm.dfzk[0]);
        // The old piece compares equal to null once it has been destroyed, even though the
        // reference is still held.
        Assert.True(block == null);
    }

    [Fact]
    public void OnlyTheOtherSidesPiecesFallAndFiguresAlsoScore()
    {
        OpenMatch();
        var (ownBlock, ownFigure) = (Gm.wfzk[0], Gm.wfzk[1]);
        // Hits from the player's own side leave the player's pieces standing, as their enabled
        // colliders show.
        Hit(ownBlock, true);
        Hit(ownFigure, true);
        Assert.True(ownBlock.GetComponent<BoxCollider>().enabled && ownFigure.GetComponent<BoxCollider>().enabled);

        var scores = (Gm.PlayerPoints, Gm.PlayerScore, Gm.OpponentPoints, Gm.OpponentScore);
        Hit(Gm.dfzk[1], true);
        Hit(ownFigure, false);
        // A figure hit adds to both points and score for the side that threw: the player hits
        // dfzk[1], and the opponent hits wfzk[1]. The struck figure becomes non-kinematic and is
        // knocked upward.
        Assert.Equal((scores.PlayerPoints + 1, scores.PlayerScore + 1, scores.OpponentPoints + 1, scores.OpponentScore + 1),
            (Gm.PlayerPoints, Gm.PlayerScore, Gm.OpponentPoints, Gm.OpponentScore));
        Assert.False(ownFigure.GetComponent<Rigidbody>().isKinematic);
        Assert.True(ownFigure.GetComponent<Rigidbody>().velocity.y > 0);

        Hit(ownBlock, false);
        // The block adds a second opponent point but leaves the score at +1. Only the figure
        // changed the score.
        Assert.Equal(scores.OpponentPoints + 2, Gm.OpponentPoints);
        Assert.Equal(scores.OpponentScore + 1, Gm.OpponentScore);
    }

    [Fact]
    public void GoalScoresThreeForTheFlaggedSideAndServesAgain()
    {
        OpenMatch();
        // A flight into the -z end gives the player 3 points and a goal. The ball is reset to (0,
        // -11.175, 0), lower than its first resting height, and after 120 frames it is served
        // again at speed 200.
        Program.Send(Ball, new Vector3(0, -9.68f, -50), new Vector3(0, -9.68f, -60));
        Engine.Frames(10);
        Assert.Equal((3, 1, 0), (Gm.PlayerPoints, Gm.PlayerGoals, Gm.OpponentGoals));
        Assert.True(GameObject.Find("dfqk").transform.Find("qmyh").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(new Vector3(0, -11.175f, 0), Ball.transform.position);
        Assert.Equal("得分:3", Gm.wftext.text);
        Engine.Frames(120);
        Assert.Equal(200, Ball.GetComponent<Rigidbody>().velocity.magnitude, 1);

        // The same flight into the +z end credits the opponent instead.
        Program.Send(Ball, new Vector3(0, -9.68f, 50), new Vector3(0, -9.68f, 60));
        Engine.Frames(10);
        Assert.Equal((3, 1), (Gm.OpponentPoints, Gm.OpponentGoals));
    }

    [Fact]
    public void ReachingTheTargetWinsAndEndsTheMatch()
    {
        OpenMatch();
        var holder = Game.Find<MatchResultHolder>("js");
        var player = GameObject.Find("player");
        // Setting the points straight to the target is enough: the next frame decides the match,
        // plays the sl animation and effect, shows the end page and camera, hides the ball and
        // stops both player controls.
        Gm.PlayerPoints = holder.WinTarget;
        Engine.Frame();
        Assert.Equal("胜利", holder.resultText);
        Assert.True(player.GetComponent<Animator>().GetBool("sl"));
        Assert.True(player.transform.Find("rwyh").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(holder.jsym.activeSelf && holder.endCamera.enabled && !holder.qiu.activeSelf);
        Assert.False(player.GetComponent<PlayerController>().enabled || player.GetComponent<player>().enabled);

        // The clock running out later does not decide the match again.
        (Gm.OpponentPoints, holder.TotalTime) = (holder.WinTarget + 5, 1);
        // 62 frames cover the one remaining second. The result stays as first decided and the loss
        // flag sb is not set.
        Engine.Frames(62);
        Assert.Equal("胜利", holder.resultText);
        Assert.False(player.GetComponent<Animator>().GetBool("sb"));
    }

    [Fact]
    public void TimerCountsDownAsMinutesAndSeconds()
    {
        Game.Open(1);
        // 61 frames tick one second off 120, giving 01:59. After the total is set to 66, another
        // 60 frames give 65 seconds, shown as 01:05.
        Engine.Frames(61);
        Assert.Equal("01:59", Game.Find<Text>("sj").text);
        Game.Find<MatchResultHolder>("js").TotalTime = 66;
        Engine.Frames(60);
        Assert.Equal("01:05", Game.Find<Text>("sj").text);
    }

    [Theory]
    [InlineData(5, 3, "胜利")]
    [InlineData(3, 5, "失败")]
    [InlineData(4, 4, "平局")]
    public void WhenTimeRunsOutTheScoreDecides(int player, int opponent, string result)
    {
        OpenMatch();
        var holder = Game.Find<MatchResultHolder>("js");
        holder.TotalTime = 1;
        // Hiding the ball keeps goals from changing the forced scores while the last second runs
        // out. Only the losing row must set the animator's sb flag.
        Ball.SetActive(false);
        (Gm.PlayerPoints, Gm.OpponentPoints) = (player, opponent);
        Engine.Frames(62);
        Assert.Equal(result, holder.resultText);
        Assert.Equal(result == "失败", GameObject.Find("player").GetComponent<Animator>().GetBool("sb"));
        Assert.True(holder.jsym.activeSelf);
    }

    [Fact]
    public void QuickChatShowsOneBannerAtATimeForTwoSeconds()
    {
        OpenMatch();
        var ed = EventDirector.Instance;
        ed.ToggleInfoPanel();
        Assert.True(ed.yyxzjm.activeSelf);
        // Choosing a message closes the selection panel yyxzjm. A second choice while a banner is
        // up leaves the first sprite in place, and 121 frames, just over two seconds, hide the
        // banner.
        ed.ShowFirstPanel();
        Assert.Equal("top1", ed.wfltk.GetComponent<Image>().sprite.name);
        Assert.False(ed.yyxzjm.activeSelf);
        ed.ShowFifthPanel();
        Assert.Equal("top1", ed.wfltk.GetComponent<Image>().sprite.name);
        Engine.Frames(121);
        Assert.False(ed.wfltk.activeSelf);
    }

    [Fact]
    public void OpponentBannersComeByThemselvesDuringTheMatch()
    {
        bool shown = false;
        // Seeds are tried until one produces an opponent banner later than 13 seconds in. 60 * 120
        // frames is the full 120-second clock, and the player is hidden before the run starts.
        for (int seed = 0; seed < 10 && !shown; seed++)
        {
            Game.Open(1);
            Random.InitState(seed);
            var ed = EventDirector.Instance;
            GameObject.Find("player").SetActive(false);
            shown = Engine.RunUntil(() => Time.time > 13 && ed.dfltk.activeSelf, 60 * 120);
        }
        Assert.True(shown);
    }
}
