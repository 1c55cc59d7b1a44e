/*
 * Acts as a goal trigger. When an object tagged "qiu" enters, it stops the ball and adds 3 points
 * and one goal to the side chosen by IsAlternateScoring. It then plays the "qmyh" particle child
 * and re-serves the ball through ServeBall, which picks a new side and tint the same way
 * Ball.Serve does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class menkuan : MonoBehaviour
{
    public bool IsAlternateScoring;
    void Start()
    {

    }


    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "qiu")
        {
            // Set per goal in the Inspector: true credits OpponentPoints, false credits
            // PlayerPoints.
            if (IsAlternateScoring)
            {
                // Stopping the ball at once keeps it from leaving the goal before ServeBall moves
                // it.
                other.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
                GameManager.Manager.OpponentPoints += 3;
                GameManager.Manager.OpponentGoals++;
                StartCoroutine(ServeBall(other.gameObject));

            }
            else
            {
                GameManager.Manager.PlayerPoints += 3;
                GameManager.Manager.PlayerGoals++;
                other.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
                StartCoroutine(ServeBall(other.gameObject));
            }
            gameObject.transform.Find("qmyh").GetComponent<ParticleSystem>().Play();
        }
    }
    /// <summary>
    /// Does its own serve instead of calling Ball's, so side choice, tint and launch are repeated
    /// here.
    /// </summary>
    IEnumerator ServeBall(GameObject ball)
    {
      
        if (Random.Range(0,2) == 0)
        {
            ball.GetComponent<Ball>().IsActiveSide = false;
            // As in Ball.Serve, a non-empty SideMaterials array needs both entries.
            if(ball.GetComponent<Ball>().SideMaterials.Length != 0)
            {
                ball.GetComponent<MeshRenderer>().material = ball.GetComponent<Ball>().SideMaterials[1];
                ball.GetComponent<TrailRenderer>().material.color = ball.GetComponent<Ball>().SideMaterials[1].color;
            }
                
        }
        else
        {
            ball.GetComponent<Ball>().IsActiveSide = true;
            if (ball.GetComponent<Ball>().SideMaterials.Length != 0)
            {
                ball.GetComponent<MeshRenderer>().material = ball.GetComponent<Ball>().SideMaterials[0];
                ball.GetComponent<TrailRenderer>().material.color = ball.GetComponent<Ball>().SideMaterials[0].color;
            }      
        }
        // Velocity is cleared and the ball is moved before the wait, so it rests at the serve
        // point for two seconds. The serve height here is -11.175, not the -9.68 used in Ball.
        ball.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        ball.gameObject.transform.position = new Vector3(0, -11.175f, 0);
        yield return new WaitForSeconds(2);
        // The normalized random direction times 200 gives the same launch speed as Ball.Serve.
        ball.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f)).normalized * 200, ForceMode.VelocityChange);
    }
}
