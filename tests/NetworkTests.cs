/*
 * Exercises the networked match scene. It covers side assignment and drag limits for the lwplayer
 * objects wj1 and wj2, and the catch and throw of NetworkBallController. It also covers pieces and
 * goals counted by Manager, and the sync-var serialization of scores and player state. Commands
 * are invoked directly through their CallCmd methods, and Copy shows which fields a full or a
 * dirty-bit update carries.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class NetworkTests
{
    static GameObject Ball => GameObject.Find("qiu");
    static lwplayer Host => Game.Find<lwplayer>("wj1");
    static lwplayer Other => Game.Find<lwplayer>("wj2");

    static void OpenMatch(int frames = 130) => Game.Open(Scenes.NetworkMatch, frames);

    /// <summary>
    /// initialState true writes the full state, and false writes only the fields marked dirty. The
    /// bytes are read back into a new component of the same type, so any field left out keeps its
    /// default in the copy.
    /// </summary>
    static T Copy<T>(NetworkBehaviour source, bool initialState) where T : NetworkBehaviour
    {
        var writer = new NetworkWriter();
        source.OnSerialize(writer, initialState);
        var copy = Engine.Prefab(new GameObject("copy")).AddComponent<T>();
        copy.OnDeserialize(new NetworkReader(writer.ToArray()), initialState);
        return copy;
    }

    [Fact]
    public void PlayersTakeTheirSidesAndTheLocalOneIsDraggedInsideItsHalf()
    {
        // Two frames check the state before the serve moves anything: wj1 takes the positive side,
        // faces 180 degrees and is limited to z 10 to 50, and wj2 is limited to -50 to -10.
        OpenMatch(2);
        Assert.False(LobbyUI.instance.joinDone.activeSelf);
        Assert.Equal((true, false), (Host.IsPositiveSide, Other.IsPositiveSide));
        Assert.Equal(180, Host.transform.eulerAngles.y, 2);
        Assert.Equal((10, 50, -50, -10), (Host.ZMinLimit, Host.ZMaxLimit, Other.ZMinLimit, Other.ZMaxLimit));
        Assert.Equal(new Vector3(0, 104.5f, 102.2f), GameObject.Find("Main Camera").transform.position);
        Assert.Equal(0.2196f, Host.transform.Find("Cube").GetComponent<MeshRenderer>().material.color.g, 3);

        // The drag would end at z 5, but the host is held at z 11 inside its half. PlayerPosition
        // mirrors the transform, and HandPosition is the Bone_R.002 bone.
        Program.Drag(0, 30, 5, 5);
        Assert.Equal(new Vector3(5, -13.28f, 11), Host.transform.position);
        Assert.Equal(Host.transform.position, Host.PlayerPosition);
        Assert.Equal(Host.transform.Find("Armature").transform.Find("Bone_R").transform.Find("Bone_R.001").transform.Find("Bone_R.002").position, Host.HandPosition);
        Assert.Equal(new Vector3(0, -13.28f, -30), Other.transform.position);
    }

    [Fact]
    public void BallKicksOffIsCaughtPinnedAndThrownTowardTheOtherSide()
    {
        OpenMatch(2);
        Assert.Equal(new Vector3(0, -11.175f, 0), Ball.transform.position);
        Engine.Frames(120);
        Assert.Equal(200, Ball.GetComponent<Rigidbody>().velocity.magnitude, 1);

        var ball = Ball.GetComponent<NetworkBallController>();
        // The flight reaches the host while the button is held. After 5 frames the host holds the
        // ball on the positive side, with the ball and lockedPosition both 6 along +z from the
        // host.
        Program.Send(Ball, Host.transform.position + new Vector3(0, 2, -1), Host.transform.position);
        Input.SetMouse(new Vector3(0, 30, 0), true);
        Engine.Frames(5);
        Assert.True(Host.HasBall && ball.isPositiveSide);
        Assert.Equal(Host.transform.position.z + 6, Ball.transform.position.z, 3);
        Assert.Equal(Host.transform.position.z + 6, ball.lockedPosition.z, 3);

        Input.SetMouse(new Vector3(0, 30, 0), false);
        // Releasing clears the holder and throws toward -z, the other player's half.
        Engine.Frames(2);
        Assert.False(Host.HasBall);
        Assert.Null(ball.attachedPlayer);
        Assert.True(Ball.GetComponent<Rigidbody>().velocity.z < -150);
    }

    [Fact]
    public void CatchAndReleaseCommandsRecordTheCatchAndAskForTheLaunch()
    {
        OpenMatch();
        var ball = Ball.GetComponent<NetworkBallController>();
        var hand = Other.transform.Find("Armature").gameObject;
        // Calling the catch command for wj2 at z -30 locks the ball at z -36, 6 further toward
        // that side's end. The ball moves there on the next frame.
        ball.CallCmdjieqiu(false, hand, Other.transform.position);
        Assert.Equal((false, hand), (ball.isPositiveSide, ball.attachedPlayer));
        Assert.Equal((0f, -36f), (ball.lockedPosition.x, ball.lockedPosition.z));
        Engine.Frame();
        Assert.Equal(-36, Ball.transform.position.z, 3);

        Other.HasBall = true;
        // The release command clears wj2's flag at once. The launch comes a frame later, toward
        // +z.
        ball.CallCmdrenqiu(hand, Other.gameObject);
        Assert.False(Other.HasBall);
        Engine.Frame();
        Assert.True(Ball.GetComponent<Rigidbody>().velocity.z > 150);
    }

    [Fact]
    public void BallKnocksDownOnlyTheOtherSidesPiecesWhichComeBack()
    {
        OpenMatch();
        var manager = Manager.manager;
        Assert.True(manager.wfzk[0].GetComponent<SpawnedObject>().IsWinner);
        Assert.False(manager.dfzk[0].GetComponent<SpawnedObject>().IsWinner);
        var ball = Ball.GetComponent<NetworkBallController>();
        var (own, other) = (manager.wfzk[0], manager.dfzk[0]);
        foreach (var piece in new[] { own, other })
        {
            ball.isPositiveSide = true;
            // Each flight comes from the positive side, 4 units along +z from the piece. Only the
            // dark-side piece falls, and WhiteScore changes.
            Program.Send(Ball, piece.transform.position + new Vector3(0, 2, 4), piece.transform.position);
            Engine.Frames(5);
        }
        Assert.True(own.GetComponent<BoxCollider>().enabled);
        Assert.False(other.GetComponent<BoxCollider>().enabled);
        Assert.Equal((1, 0), (manager.WhiteScore, manager.DarkScore));
        // The lowest dirty bit is set after WhiteScore changes, so the next delta update will
        // carry the score.
        Assert.Equal(1u, manager.syncVarDirtyBits & 1u);
        Engine.Frames(245);
        Assert.NotSame(other, manager.dfzk[0]);
        Assert.True(other == null);
    }

    [Fact]
    public void NamedGoalsScoreThreeAndHoldTheBallAtTheCentre()
    {
        OpenMatch();
        // A flight into the +z goal gives DarkScore 3, shown in fs/df. The ball is then held at
        // the centre against a set velocity for the next 60 frames and released by the following
        // 70.
        Program.Send(Ball, new Vector3(0, -11.175f, 54), new Vector3(0, -11.175f, 60));
        Engine.Frames(10);
        Assert.Equal((0, 3), (Manager.manager.WhiteScore, Manager.manager.DarkScore));
        Assert.Equal("3", Game.Find<Text>("fs").transform.Find("df").GetComponent<Text>().text);
        Ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 50);
        Engine.Frames(60);
        Assert.Equal(new Vector3(0, -11.175f, 0), Ball.transform.position);
        Engine.Frames(70);
        Assert.NotEqual(new Vector3(0, -11.175f, 0), Ball.transform.position);
    }

    [Fact]
    public void GoalTriggerScoresAndServesTheBallAgain()
    {
        OpenMatch();
        // Entering the x -40 goal trigger also credits 3 to the dark side. The ball is back at the
        // centre within 121 frames and served again at speed 200 within another 121.
        Program.Send(Ball, new Vector3(-30, -11.175f, 0), new Vector3(-40, -11.175f, 0));
        Engine.Frames(5);
        Assert.Equal((0, 3), (Manager.manager.WhiteScore, Manager.manager.DarkScore));
        Engine.Frames(121);
        Assert.Equal(new Vector3(0, -11.175f, 0), Ball.transform.position);
        Engine.Frames(121);
        Assert.Equal(200, Ball.GetComponent<Rigidbody>().velocity.magnitude, 1);
    }

    [Fact]
    public void ScoresTravelWholeOrByDirtyBits()
    {
        OpenMatch();
        var manager = Manager.manager;
        // -2 and 300 check that a full update carries negative values and values above a byte
        // unchanged.
        manager.SyncedWhiteScore = -2;
        manager.SyncedDarkScore = 300;
        var whole = Copy<Manager>(manager, true);
        Assert.Equal((-2, 300), (whole.WhiteScore, whole.DarkScore));

        manager.syncVarDirtyBits = 0;
        // With the bits cleared, only the dark score is marked, so the delta copy keeps WhiteScore
        // at its default 0.
        manager.SyncedDarkScore = 301;
        var update = Copy<Manager>(manager, false);
        Assert.Equal((0, 301), (update.WhiteScore, update.DarkScore));
        manager.syncVarDirtyBits = 0;
        // With no dirty bits, OnSerialize reports that it wrote nothing.
        Assert.False(manager.OnSerialize(new NetworkWriter(), false));
    }

    [Fact]
    public void PlayerStateTravelsWholeOrByDirtyBits()
    {
        OpenMatch();
        Host.syncVarDirtyBits = 0;
        Host.BallPosition = new Vector3(1, 2, 3);
        // Only BallPosition is marked, so PlayerPosition stays zero in the delta copy. The full
        // copy then carries all three fields.
        var update = Copy<lwplayer>(Host, false);
        Assert.Equal((Vector3.zero, new Vector3(1, 2, 3)), (update.PlayerPosition, update.BallPosition));
        var whole = Copy<lwplayer>(Host, true);
        Assert.Equal((Host.PlayerPosition, Host.HandPosition, Host.BallPosition), (whole.PlayerPosition, whole.HandPosition, whole.BallPosition));
    }

    [Fact]
    public void ClientCommandMovesItsCopyOnTheServerOnlyWhenTheServerIsActive()
    {
        OpenMatch();
        var client = Scenes.Make("client", null, Vector3.zero, typeof(NetworkIdentity), typeof(lwplayer));
        client.GetComponent<NetworkIdentity>().netId = 2;
        Engine.Prefab(client);
        NetworkServer.active = false;
        // While the server is inactive the command has no effect, and wj2 stays at its start (0,
        // -13.28, -30).
        client.GetComponent<lwplayer>().CallCmdSendToServer(new Vector3(8, -13.28f, -20));
        Assert.Equal(new Vector3(0, -13.28f, -30), Other.PlayerPosition);

        NetworkServer.active = true;
        client.GetComponent<lwplayer>().CallCmdSendToServer(new Vector3(8, -13.28f, -20));
        Assert.Equal(new Vector3(8, -13.28f, -20), Other.PlayerPosition);
        Engine.Frames(60);
        // Once the server is active, the command sets wj2's PlayerPosition at once. The transform
        // reaches it within 0.01 after 60 frames.
        Assert.True((new Vector3(8, -13.28f, -20) - Other.transform.position).magnitude < 0.01f);
    }
}
