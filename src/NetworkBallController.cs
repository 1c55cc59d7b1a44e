/*
 * Runs a networked ball that serves from a centre point, sticks to a player who catches it, is
 * thrown toward the holder, and scores on tagged pieces and goal triggers before returning to the
 * centre. Each frame Update fires a pending launch and releases the hold, pins a held ball to
 * lockedPosition, pins a frozen ball to the centre, and sends the result to CmdSetPosition. That
 * command stores it in serverPosition, and RpcSetPosition copies it onto each client's transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkBallController : NetworkBehaviour {
    [SyncVar] public bool isPositiveSide;//所属一方
    [SyncVar] public Vector3 forceDirection;//发射方向
    /// <summary>
    /// Non-null means the ball is held: Update pins it to lockedPosition, and CmdLaunchBall aims
    /// from the ball toward this object's position.
    /// </summary>
    [SyncVar] public GameObject attachedPlayer;//触发的物体(玩家头)
    [SyncVar] public Vector3 lockedPosition;//头所在位置
    [SyncVar] public bool launchRequested;//是否触发发球
    [SyncVar] public Vector3 serverPosition;//服务器同步位置
    [SyncVar] public bool isFrozen;//进球后球被固定

    void Start () {
        gameObject.transform.position = new Vector3 (0, -11.175f, 0);
        StartCoroutine (StartKickRoutine ());
	}
    IEnumerator StartKickRoutine()
    {
        if (Random.Range(0, 2) == 0)
        {
            isPositiveSide = false;
        }
        else
        {
            isPositiveSide = true;
            // Only the true side gets this tint; the false side keeps the material's existing
            // colour.
            gameObject.transform.GetComponent<MeshRenderer>().material.color = new Color (0/255.0f, 56/ 255.0f, 1,1);
        }
        yield return new WaitForSeconds (2);
        // The x and z samples are normalized, so the serve has impulse 200 in a random direction
        // on the ball's local horizontal plane.
        gameObject.GetComponent<Rigidbody> ().AddRelativeForce (new Vector3 (Random.Range (-1f, 1f), 0, Random.Range (-1f, 1f)).normalized * 200,ForceMode.Impulse);


    }

    // Update is called once per frame
    void Update ()
    {
            // The launch must run before attachedPlayer is cleared, since CmdLaunchBall reads that
            // object's position to aim.
            if (launchRequested) {
                CmdLaunchBall();
                launchRequested = false;
                attachedPlayer = null;
            }
            if (attachedPlayer != null) {
                gameObject.transform.position = lockedPosition;
            }
        // Checked after the hold, so a frozen ball stays at the centre even while lockedPosition
        // is set.
        if (isFrozen)
        {
            gameObject.transform.position = new Vector3(0, -11.175f, 0);
        }
        CmdSetPosition(gameObject.transform.position);

    }
    [Command]
    public void CmdSetPosition(Vector3 wz)
    {
        serverPosition = wz;
        RpcSetPosition();
    }
    [ClientRpc]
    public void RpcSetPosition()
    {
        gameObject.transform.position = serverPosition;
    }
    void OnCollisionEnter (Collision collision)
    {
        if (collision.transform.tag == "Player")
        {
            // The ball takes the toucher's side even when that player already holds a ball and the
            // catch below is skipped.
            isPositiveSide = collision.transform.GetComponent<lwplayer>().IsPositiveSide;
            if (!collision.transform.GetComponent<lwplayer>().HasBall)
            {
                gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Pins the ball 6 units further from z = 0 than the player: a player at z = 10
                // puts it at z = 16, one at z = -10 at z = -16; z exactly 0 takes the else branch,
                // giving -6.
                if (collision.transform.position.z > 0)
                {
                    gameObject.transform.position = new Vector3(collision.transform.position.x, gameObject.transform.position.y, collision.transform.position.z + 6);
                }
                else
                {
                    gameObject.transform.position = new Vector3(collision.transform.position.x, gameObject.transform.position.y, collision.transform.position.z - 6);
                }
                
                collision.transform.GetComponent<lwplayer>().HasBall = true;
                attachedPlayer = collision.transform.gameObject;
                lockedPosition = gameObject.transform.position;
            }
        }
        if (collision.transform.tag == "zk")
        {
            // A piece with IsWinner true falls only to a ball with isPositiveSide false and adds to
            // DarkScore. The others fall only to isPositiveSide true and add to WhiteScore.
            if (collision.transform.GetComponent<SpawnedObject>().IsWinner)
            {
                if (isPositiveSide)
                {
                    return;
                }
                else if (!isPositiveSide)
                {
                    // Shows the child "pstx", disables collider and mesh at once so the piece
                    // cannot score again, asks the parent PieceSpawner to respawn, and destroys
                    // the piece after 4 s.
                    collision.transform.Find("pstx").gameObject.SetActive(true);
                    Manager.manager.SyncedDarkScore += 1;
                    collision.transform.GetComponent<BoxCollider>().enabled = false;
                    collision.transform.GetComponent<MeshRenderer>().enabled = false;
                    collision.transform.parent.transform.GetComponent<PieceSpawner>().Respawn();
                    Destroy(collision.gameObject, 4);
                }

            }

            if (!collision.transform.GetComponent<SpawnedObject>().IsWinner)
            {
                if (isPositiveSide)
                {
                    collision.transform.Find("pstx").gameObject.SetActive(true);
                    collision.transform.GetComponent<BoxCollider>().enabled = false;
                    collision.transform.GetComponent<MeshRenderer>().enabled = false;
                    collision.transform.parent.transform.GetComponent<PieceSpawner>().Respawn();
                    Destroy(collision.gameObject, 4);
                    Manager.manager.SyncedWhiteScore+=1;

                }
                else if (!isPositiveSide)
                {
                    return;
                }
                
            }
        }
    }
    public void CmdLaunchBall()
    {
        Debug.Log("1111111111");
        // Aims from the ball toward the holder: with the holder at z = 10 and the ball at z = 16,
        // equal x and y, the direction is (0, 0, -1), pushed with impulse 200.
        forceDirection = attachedPlayer.transform.position - gameObject.transform.position;
        forceDirection = forceDirection.normalized;
        GetComponent<Rigidbody>().AddRelativeForce(forceDirection * 200, ForceMode.Impulse);
    }
    /// <summary>
    /// Records a catch as OnCollisionEnter does: the catcher's side, the hand that the throw aims
    /// at, and the pinned point 6 units further from z = 0 than the catch point.
    /// </summary>
    public void CallCmdjieqiu(bool side, GameObject hand, Vector3 catchPoint)
    {
        // Unlike OnCollisionEnter this moves nothing directly and leaves HasBall alone; Update
        // moves the ball to lockedPosition once attachedPlayer is set.
        isPositiveSide = side;
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (catchPoint.z > 0)
        {
            lockedPosition = new Vector3(catchPoint.x, gameObject.transform.position.y, catchPoint.z + 6);
        }
        else
        {
            lockedPosition = new Vector3(catchPoint.x, gameObject.transform.position.y, catchPoint.z - 6);
        }
        attachedPlayer = hand;
    }
    /// <summary>
    /// The release: the player no longer holds the ball, and the next Update launches it.
    /// </summary>
    public void CallCmdrenqiu(GameObject hand, GameObject player)
    {
        player.GetComponent<lwplayer>().HasBall = false;
        launchRequested = true;
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        HandleTriggerName(other.name);
    }
    public void HandleTriggerName(string name)
    {
        // The names are distinct, so at most one branch runs; each adds 3 and stops the ball
        // before the reset.
        if (name == "wfmenkuan")
        {
            Debug.Log("111");
            Manager.manager.SyncedDarkScore += 3;
            gameObject.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            StartCoroutine(GoalResetRoutine());
        }
        if (name == "dfmenkuan")
        {
            Debug.Log("111");
            Manager.manager.SyncedWhiteScore += 3;
            gameObject.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            StartCoroutine(GoalResetRoutine());
        }
    }
    IEnumerator GoalResetRoutine()
    {
        // While isFrozen is true Update holds the ball at the centre; after 2 s it is released and
        // served with a random 200 impulse.
        isFrozen = true;
        yield return new WaitForSeconds(2);
        isFrozen = false;
        transform.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized * 200, ForceMode.Impulse);
    }


}
