/*
 * Creates one piece from the zk prefab at this spawner's position, parents it to the spawner, and
 * records it in Manager.manager's wfzk or dfzk array at pieceIndex. The side comes from the sign
 * of the spawner's z. Above zero fills wfzk and sets IsWinner true; anything else fills dfzk with
 * IsWinner false. Start spawns after one second, and Respawn spawns again after four seconds,
 * overwriting the same array slot.
 */
using System.Collections;
using UnityEngine;



public class PieceSpawner : MonoBehaviour
{
    public bool IsPositiveSide;
    public int pieceIndex;
    public GameObject zk;
    // Start is called before the first frame update

    void Start() {
        // The coroutine first waits a second, so IsPositiveSide, set just below, is already
        // decided when the coroutine reads it.
        StartCoroutine(kaijuzkyc());
        if (gameObject.transform.position.z > 0) {
            IsPositiveSide = true;
        }
        else {
            IsPositiveSide = false;
        }
    }



    // Update is called once per frame
    void Update() {

    }

    public void Respawn() {
        StartCoroutine(sczkyc());
    }

    IEnumerator kaijuzkyc() {

        yield return new WaitForSeconds(1f);
        if (IsPositiveSide) {
            GameObject wfzk = Instantiate(zk, gameObject.transform.position, gameObject.transform.rotation);
            wfzk.transform.parent = gameObject.transform;
            // pieceIndex must lie inside the array's bounds, or this assignment throws.
            Manager.manager.wfzk[pieceIndex] = wfzk;
            wfzk.GetComponent<SpawnedObject>().IsWinner = true;
        }
        else {
            GameObject dfzk = Instantiate(zk, gameObject.transform.position, gameObject.transform.rotation);
            dfzk.transform.parent = gameObject.transform;
            Manager.manager.dfzk[pieceIndex] = dfzk;
            dfzk.GetComponent<SpawnedObject>().IsWinner = false;
        }



    }




    IEnumerator sczkyc() {
        yield return new WaitForSeconds(4f);

        if (IsPositiveSide) {
            GameObject wfzk = Instantiate(zk, gameObject.transform.position, gameObject.transform.rotation);
            wfzk.transform.parent = gameObject.transform;
            Manager.manager.wfzk[pieceIndex] = wfzk;
            wfzk.GetComponent<SpawnedObject>().IsWinner = true;
        }
        else {
            GameObject dfzk = Instantiate(zk, gameObject.transform.position, gameObject.transform.rotation);
            dfzk.transform.parent = gameObject.transform;
            Manager.manager.dfzk[pieceIndex] = dfzk;
            dfzk.GetComponent<SpawnedObject>().IsWinner = false;
        }
    }

}
