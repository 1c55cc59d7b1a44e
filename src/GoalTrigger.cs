/*
 * Scores a goal when an object tagged "qiu" enters this trigger, then knocks the ball back and
 * returns it to play. reverseDirection chooses the side: true adds 3 to SyncedDarkScore and pushes
 * toward +z, false adds 3 to SyncedWhiteScore and pushes toward -z. ResetBallRoutine then picks a
 * random side, waits 2 s, stops the ball at the centre point, waits 2 s more and serves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoalTrigger : MonoBehaviour {

    public bool reverseDirection;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "qiu")
        {
            if (reverseDirection)
            {
                // Velocity is cleared first so the 200 impulse sets the rebound speed instead of
                // adding to the incoming speed.
                other.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
                other.transform.GetComponent<Rigidbody>().AddForce(Vector3.forward * 200, ForceMode.Impulse);
                Manager.manager.SyncedDarkScore+=3;
                StartCoroutine(ResetBallRoutine(other.gameObject));
                Debug.Log("1110");
            }
            else
            {
                Manager.manager.SyncedWhiteScore += 3;
                other.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
                other.transform.GetComponent<Rigidbody>().AddForce(-Vector3.forward * 200, ForceMode.Impulse);
                StartCoroutine(ResetBallRoutine(other.gameObject));
                Debug.Log("1110");
            }
        }
    }
    IEnumerator ResetBallRoutine(GameObject ball)
    {

        // The int overload excludes 2, so this yields 0 or 1.
        if (Random.Range(0, 2) == 0)
        {
            ball.GetComponent<NetworkBallController>().isPositiveSide = false;
        }
        else
        {
            ball.GetComponent<NetworkBallController>().isPositiveSide = true;
        }
        yield return new WaitForSeconds(2);
        ball.transform.GetComponent<Rigidbody>().velocity=Vector3.zero;
        ball.gameObject.transform.position = new Vector3(0, -11.175f, 0);
        yield return new WaitForSeconds(2);
        ball.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized * 200, ForceMode.Impulse);
    }
}
