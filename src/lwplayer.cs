/*
 * Drives one networked player. The local copy follows mouse drags across a surface tagged "djc",
 * stays inside a box that depends on its side, catches and releases the ball, and reports its
 * position to the server every frame. Start picks the side from the sign of z and sets the facing
 * and the X/Z limits. Update then runs in order: carry the ball, release, place the camera, drag,
 * clamp, send, aim the arrow. CmdSendToServer stores the position in the synced wjwz, which
 * OnSerialize/OnDeserialize carry to other clients, where non-local copies glide toward it in
 * tbwz.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class lwplayer : NetworkBehaviour {
    private void Start() {
        // Walks a fixed chain of child names. If any is missing, Find returns null and the next
        // .transform throws.
        youshou = gameObject.transform.Find("Armature").transform.Find("Bone_R").transform.Find("Bone_R.001").transform.Find("Bone_R.002").gameObject;
        jiantou = gameObject.transform.Find("Canvas").transform.gameObject;
        LobbyUI.instance.joinDone.SetActive(false);


        // Each Limit is the bound that triggers a correction, and each Reset is where the
        // coordinate is put, one unit inside it. On this side Z may run from 10 to 50, and the
        // body is turned 180 degrees about Y.
        if (gameObject.transform.position.z > 0) {
            IsPositiveSide = true;
            gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
            XMaxLimit = 24;
            XMaxReset = 23;
            XMinLimit = -24;
            XMinReset = -23;
            ZMaxLimit = 50;
            ZMaxReset = 49;
            ZMinLimit = 10;
            ZMinReset = 11;
        }

        // A spawn at exactly z = 0 matches neither branch, so the limits and IsPositiveSide keep
        // their serialized values.
        if (gameObject.transform.position.z < 0) {
            IsPositiveSide = false;
            gameObject.transform.eulerAngles = Vector3.zero;
            XMaxLimit = 24;
            XMaxReset = 23;

            XMinLimit = -24;
            XMinReset = -23;
            ZMinLimit = -50;
            ZMinReset = -49;
            ZMaxLimit = -10;
            ZMaxReset = -11;
        }

    }

    void Update() {
        if (isLocalPlayer) {
            gameObject.transform.Find("Cube").GetComponent<Renderer>().material.color = new Color(0f / 255f, 56f / 255f, 255f / 255f, 1);

            MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

            // The held ball sits six units further from z = 0 than jieqiuwz and keeps its own
            // height. jieqiuwz is only set on catch, so the ball stays at the catch point even
            // while the player is dragged.
            if (HasBall) {
                if (gameObject.transform.position.z > 0) {
                    qiu.gameObject.transform.position = new Vector3(jieqiuwz.x, qiu.gameObject.transform.position.y, jieqiuwz.z + 6f);
                }
                else {
                    qiu.gameObject.transform.position = new Vector3(jieqiuwz.x, qiu.gameObject.transform.position.y, jieqiuwz.z - 6f);
                }
            }



            // Releasing the button throws the ball. The BoxCollider is off for half a second
            // (playerpz), so the departing ball cannot fire OnCollisionEnter and be caught again
            // at once.
            if (HasBall && Input.GetMouseButtonUp(0)) {
                qiu.GetComponent<NetworkBallController>().CallCmdrenqiu(youshou, gameObject);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                StartCoroutine(playerpz());
                HasBall = false;
            }
            // Setting HandPosition goes through SetSyncVar with dirty bit 2.
            HandPosition = youshou.transform.position;

            if (gameObject.transform.position.z > 0) {
                MainCamera.transform.position = new Vector3(0, 104.5f, 102.2f);
                MainCamera.transform.rotation = Quaternion.Euler(new Vector3(52.9f, 180, 0));
            }
            else {
                MainCamera.transform.position = new Vector3(0, 104.5f, -102.2f);
                MainCamera.transform.rotation = Quaternion.Euler(new Vector3(52.9f, 0, 0));
            }

            Ray ray = MainCamera.ScreenPointToRay(Input.mousePosition);
            // qiu is refreshed by name only after the carry step above, so that step uses the
            // object from the previous frame or from OnCollisionEnter.
            qiu = GameObject.Find("qiu").gameObject;


            RaycastHit hit;
            // On press, scdj holds the pointer's point on the "djc" surface at the player's
            // height, and jsylwz holds the player's position. Both stay fixed for the rest of the
            // drag.
            if (Input.GetMouseButtonDown(0)) {
                if (Physics.Raycast(ray, out hit)) {
                    if (hit.collider.tag == "djc") {
                        scdj = hit.point;
                        scdj.y = gameObject.transform.position.y;



                        jsylwz = gameObject.transform.position;
                    }
                }
            }

            if (Input.GetMouseButton(0)) {
                if (Physics.Raycast(ray, out hit)) {
                    if (hit.collider.tag == "djc") {
                        xzdj = hit.point;
                        xzdj.y = gameObject.transform.position.y;



                        // The target is the start position plus the distance the pointer has moved
                        // on the surface. Example: player at (5, y, 30), press at (0, y, 20),
                        // pointer now at (10, y, 25) gives x 15 and z 35.
                        float zwz = (jsylwz + (xzdj - scdj)).x;

                        // A coordinate past a limit snaps to the reset value, not to the limit. On
                        // the positive side a z of 52 becomes 49 and a z of 8 becomes 11, while
                        // exactly 50 is kept.
                        if (zwz > XMaxLimit) {
                            zwz = XMaxReset;
                        }
                        if (zwz < XMinLimit) {
                            zwz = XMinReset;
                        }
                        float zwzz = (jsylwz + (xzdj - scdj)).z;
                        if (zwzz > ZMaxLimit) {
                            zwzz = ZMaxReset;
                        }
                        if (zwzz < ZMinLimit) {
                            zwzz = ZMinReset;
                        }
                        gameObject.transform.position = new Vector3(zwz, gameObject.transform.position.y, zwzz);

                    }
                }
            }

            // The same clamp is applied to the final position every frame, which covers moves that
            // did not come from the drag.
            if (gameObject.transform.position.z > ZMaxLimit) {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, ZMaxReset);
            }
            if (gameObject.transform.position.z < ZMinLimit) {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, ZMinReset);
            }
            if (gameObject.transform.position.x > XMaxLimit) {
                gameObject.transform.position = new Vector3(XMaxReset, gameObject.transform.position.y, gameObject.transform.position.z);
            }
            if (gameObject.transform.position.x < XMinLimit) {
                gameObject.transform.position = new Vector3(XMinReset, gameObject.transform.position.y, gameObject.transform.position.z);
            }
            // The position is sent every frame while local, whether or not it changed.
            CallCmdSendToServer(gameObject.transform.position);


            float dx = qiu.transform.position.x - gameObject.transform.position.x;
            float dz = qiu.transform.position.z - gameObject.transform.position.z;
            // jd is the angle in degrees, from 0 to 90, between the world z axis and the line to
            // the ball, built from absolute offsets. For example, dx 3 and dz 3 give 45.
            float jd = Mathf.Atan2(Mathf.Abs(dx), Mathf.Abs(dz)) * Mathf.Rad2Deg;


            if (HasBall) {
                jiantou.SetActive(true);
                // The signs of the dot products with this player's right and forward axes restore
                // the quadrant that the absolute values lost. Right and ahead gives 180 + jd,
                // right and behind 360 - jd, left and ahead 180 - jd, left and behind jd. A ball
                // dead ahead gives a yaw of 180.
                if (Vector3.Dot(transform.right, qiu.transform.position - transform.position) > 0) {
                    if (Vector3.Dot(transform.forward, qiu.transform.position - transform.position) > 0) {
                        jiantou.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180 + jd, 0));
                    }
                    else {
                        jiantou.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 360 - jd, 0));
                    }
                }
                else {
                    if (Vector3.Dot(transform.forward, qiu.transform.position - transform.position) > 0) {
                        jiantou.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 180 - jd, 0));
                    }
                    else {
                        jiantou.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, jd, 0));

                    }


                }

            }
            else {
                jiantou.SetActive(false);
            }
        }
        else {
            // Copies that are not the local player only glide toward the synced position.
            tbwz();
        }

    }

    public void OnCollisionEnter(Collision collision) {
        // A catch only happens while not already holding the ball. The side, the hand and the
        // fixed catch point go to the ball's catch command.
        if (collision.transform.tag == "qiu" && HasBall == false) {
            HasBall = true;

            qiu = collision.gameObject;
            jieqiuwz = gameObject.transform.position;
            qiu.GetComponent<NetworkBallController>().CallCmdjieqiu(IsPositiveSide, youshou, jieqiuwz);


        }
    }


    IEnumerator playerpz() {
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<BoxCollider>().enabled = true;


    }

    /// <summary>
    /// Runs on the server. Setting PlayerPosition marks dirty bit 1, so the new wjwz is sent out to
    /// the clients.
    /// </summary>
    [Command]
    void CmdSendToServer(Vector3 pos) {

        PlayerPosition = pos;

    }

    void tbwz() {
        // Each frame this covers deltaTime*10 of the remaining distance, about one sixth at 60
        // fps. Vector3.Lerp clamps t to 1, so below 10 fps the copy jumps straight to wjwz.
        transform.position = Vector3.Lerp(gameObject.transform.position, wjwz, Time.deltaTime * 10f);

    }



    public Camera MainCamera;


    public int XMaxLimit;
    public int XMaxReset;
    public int XMinLimit;
    public int XMinReset;
    public int ZMaxLimit;
    public int ZMaxReset;
    public int ZMinLimit;
    public int ZMinReset;
    public bool HasBall;
    public bool IsPositiveSide;
    private GameObject youshou;
    private GameObject jiantou;
    private GameObject qiu;
    private Vector3 jieqiuwz;
    private Vector3 scdj;
    private Vector3 jsylwz;
    private Vector3 xzdj;
    [SyncVar]
    private Vector3 wjwz;
    [SyncVar]
    private Vector3 youswz;
    [SyncVar]
    private Vector3 qiuwz;

    private static int kCmdCmdSendToServer;

    void UNetVersion() {
    }

    public Vector3 PlayerPosition {
        get {
            return wjwz;
        }
        [param: In]
        set {
            SetSyncVar(value, ref wjwz, 1u);
        }
    }

    public Vector3 HandPosition {
        get {
            return youswz;
        }
        [param: In]
        set {
            SetSyncVar(value, ref youswz, 2u);
        }
    }

    public Vector3 BallPosition {
        get {
            return qiuwz;
        }
        [param: In]
        set {
            SetSyncVar(value, ref qiuwz, 4u);
        }
    }
    static lwplayer() {
        // Registers InvokeCmdCmdSendToServer under this id so that incoming messages carrying it,
        // as written by CallCmdSendToServer, are routed there.
        kCmdCmdSendToServer = 1044808914;
        NetworkBehaviour.RegisterCommandDelegate(typeof(lwplayer), kCmdCmdSendToServer, InvokeCmdCmdSendToServer);
        NetworkCRC.RegisterBehaviour("lwplayer", 0);
    }

    /// <summary>
    /// Reads exactly the one Vector3 that CallCmdSendToServer writes after the header. If no server
    /// is active, it only logs an error.
    /// </summary>
    protected static void InvokeCmdCmdSendToServer(NetworkBehaviour obj, NetworkReader reader) {
        if (!NetworkServer.active) {
            Debug.LogError("Command CmdSendToServer called on client.");
        }
        else {
            ((lwplayer)obj).CmdSendToServer(reader.ReadVector3());
        }
    }

    /// <summary>
    /// On a host, which is both client and server, the command runs directly. A pure client writes
    /// a header, the command id, its network id and the position, then sends the message on channel
    /// 0.
    /// </summary>
    public void CallCmdSendToServer(Vector3 pos) {
        if (!NetworkClient.active) {
            Debug.LogError("Command function CmdSendToServer called on server.");
        }
        else if (base.isServer) {
            CmdSendToServer(pos);
        }
        else {
            NetworkWriter networkWriter = new NetworkWriter();
            networkWriter.Write((short)0);
            networkWriter.Write((short)5);
            networkWriter.WritePackedUInt32((uint)kCmdCmdSendToServer);
            networkWriter.Write(GetComponent<NetworkIdentity>().netId);
            networkWriter.Write(pos);
            SendCommandInternal(networkWriter, 0, "CmdSendToServer");
        }
    }

    /// <summary>
    /// With forceAll, all three vectors are written without a mask. Otherwise a dirty mask is
    /// written once before the first changed value, followed by only those values in bit order. If
    /// nothing changed, only the mask is written and the method returns false.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll) {
        if (forceAll) {
            writer.Write(wjwz);
            writer.Write(youswz);
            writer.Write(qiuwz);
            return true;
        }
        bool flag = false;
        if ((syncVarDirtyBits & 1u) != 0u) {
            if (!flag) {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(wjwz);
        }
        if ((syncVarDirtyBits & 2u) != 0u) {
            if (!flag) {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(youswz);
        }
        if ((syncVarDirtyBits & 4u) != 0u) {
            if (!flag) {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(qiuwz);
        }
        if (!flag) {
            writer.WritePackedUInt32(syncVarDirtyBits);
        }
        return flag;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState) {
        if (initialState) {
            wjwz = reader.ReadVector3();
            youswz = reader.ReadVector3();
            qiuwz = reader.ReadVector3();
            return;
        }
        // This mask must match the one OnSerialize wrote. A mask of 6 reads youswz and then qiuwz
        // and leaves wjwz unchanged.
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1) != 0) {
            wjwz = reader.ReadVector3();
        }
        if ((num & 2) != 0) {
            youswz = reader.ReadVector3();
        }
        if ((num & 4) != 0) {
            qiuwz = reader.ReadVector3();
        }
    }
}
