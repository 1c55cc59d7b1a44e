/*
 * Spawns a zk instance under this spawner one second after Start, and again four seconds after
 * each StartDelayedSpawn call, recording it in GameManager's wfzk or dfzk array at SpawnIndex.
 * Winning-side instances are flagged IsWinner, turned 180 degrees about Y and tinted with the
 * first side material of the Ball on the object named qiu. Instances on the other side are only
 * flagged false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public bool IsWinningSide = false;
    public int SpawnIndex = 0;
    public GameObject zk;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(kaijuzkyc());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void StartDelayedSpawn()
    {
        StartCoroutine(sczkyc());
    }
    IEnumerator kaijuzkyc()
    {
        yield return new WaitForSeconds(1);
        if (IsWinningSide == true)
        {
            GameObject kzk1 = Instantiate(zk, gameObject.transform.position, gameObject.transform.rotation);
            kzk1.transform.parent = gameObject.transform;
            // Each spawn overwrites the slot at SpawnIndex, so SpawnIndex must lie within wfzk's
            // length, and spawners on the same side need distinct indices to keep separate
            // entries.
            GameManager.Manager.wfzk[SpawnIndex] = kzk1;
            kzk1.GetComponent<SpawnedObject>().IsWinner = true;
            // Setting world euler angles after parenting makes the instance face 180 degrees about
            // Y whatever the spawner's own rotation is.
            kzk1.transform.eulerAngles = new Vector3(0, 180, 0);
            kzk1.gameObject.transform.Find("Cube").GetComponent<SkinnedMeshRenderer>().material.color = GameObject.Find("qiu").GetComponent<Ball>().SideMaterials[0].color;
        }
        else
        {
            GameObject gzk1 = Instantiate(zk, gameObject.transform.position, gameObject.transform.rotation);
            gzk1.transform.parent = gameObject.transform;
            GameManager.Manager.dfzk[SpawnIndex] = gzk1;
            gzk1.GetComponent<SpawnedObject>().IsWinner = false;
        }

    }
    IEnumerator sczkyc()
    {
        yield return new WaitForSeconds(4);
        if (IsWinningSide == true)
        {
            GameObject kzk1 = Instantiate(zk, gameObject.transform.position, gameObject.transform.rotation);
            kzk1.transform.parent = gameObject.transform;
            GameManager.Manager.wfzk[SpawnIndex] = kzk1;
            kzk1.GetComponent<SpawnedObject>().IsWinner = true;
            kzk1.transform.eulerAngles = new Vector3(0, 180, 0);
            kzk1.gameObject.transform.Find("Cube").GetComponent<SkinnedMeshRenderer>().material.color = GameObject.Find("qiu").GetComponent<Ball>().SideMaterials[0].color;
        }
        else
        {
            GameObject gzk1 = Instantiate(zk, gameObject.transform.position, gameObject.transform.rotation);
            gzk1.transform.parent = gameObject.transform;
            GameManager.Manager.dfzk[SpawnIndex] = gzk1;
            gzk1.GetComponent<SpawnedObject>().IsWinner = false;
        }
    }
}
