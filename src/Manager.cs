/*
 * Keeps two networked score counters and shows them on screen. Both scores are SyncVars: changes
 * made through the Synced properties are marked dirty, OnSerialize sends only the marked values,
 * and OnDeserialize reads them back in the same order. Update writes both numbers into the "wf"
 * and "df" Text children of fstext every frame, so the display shows the latest received value.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;



public class Manager : NetworkBehaviour {
    /// <summary>
    /// Set in Start; other scripts reach the shared wfzk and dfzk arrays through it.
    /// </summary>
    static public Manager manager;
    [SyncVar]
    public int WhiteScore;
    [SyncVar]
    public int DarkScore;
    public Text fstext;
    public GameObject[] wfzk;
    public GameObject[] dfzk;

    void Start() {
        manager = this;



    }

    // Update is called once per frame
    void Update() {
        // Find returns null if the child is missing, and the chained call then throws.
        fstext.transform.Find("wf").gameObject.GetComponent<Text>().text = WhiteScore.ToString();
        fstext.transform.Find("df").gameObject.GetComponent<Text>().text = DarkScore.ToString();
    }

    void UNetVersion() {
    }

    public int SyncedWhiteScore {
        get {
            return WhiteScore;
        }
        [param: In]
        set {
            // Only these setters call SetSyncVar, which records bit 1 (white) or bit 2 (dark).
            // Assigning WhiteScore or DarkScore directly sets no dirty bit.
            SetSyncVar(value, ref WhiteScore, 1u);
        }
    }

    public int SyncedDarkScore {
        get {
            return DarkScore;
        }
        [param: In]
        set {
            SetSyncVar(value, ref DarkScore, 2u);
        }
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll) {
        if (forceAll) {
            writer.WritePackedUInt32((uint)WhiteScore);
            writer.WritePackedUInt32((uint)DarkScore);
            return true;
        }
        bool flag = false;
        // The dirty mask is written only once, just before the first changed score, so the reader
        // knows which values follow.
        if ((syncVarDirtyBits & 1u) != 0u) {
            if (!flag) {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.WritePackedUInt32((uint)WhiteScore);
        }
        if ((syncVarDirtyBits & 2u) != 0u) {
            if (!flag) {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.WritePackedUInt32((uint)DarkScore);
        }
        if (!flag) {
            writer.WritePackedUInt32(syncVarDirtyBits);
        }
        return flag;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState) {
        if (initialState) {
            WhiteScore = (int)reader.ReadPackedUInt32();
            DarkScore = (int)reader.ReadPackedUInt32();
            return;
        }
        // Mirrors OnSerialize. A mask of 3 is followed by both scores, white first. A mask of 2 is
        // followed by DarkScore only.
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1) != 0) {
            WhiteScore = (int)reader.ReadPackedUInt32();
        }
        if ((num & 2) != 0) {
            DarkScore = (int)reader.ReadPackedUInt32();
        }
    }
}
