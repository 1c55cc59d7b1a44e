/*
 * Runs one ball through its serve, play and scoring. Start puts the ball at the spawn point and
 * starts Serve, which picks a side at random, tints the ball, waits two seconds and launches it.
 * Update sends the ball back to the spawn point once it leaves the play area. OnCollisionEnter
 * plays hit sounds and knocks out "zk" blocks and "gsrw" figures when the ball's side matches
 * their IsWinner flag. Each knocked-out object asks its parent ObjectSpawner for a new spawn and
 * raises GameManager.Manager counters; IsActiveSide is also written by menkuan and read by
 * RotatingHalo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Chosen again at every serve: true tints with SideMaterials[0], false with SideMaterials[1],
    /// and it decides which blocks and figures this ball can knock out.
    /// </summary>
    public bool IsActiveSide;
    /// <summary>
    /// Index 0 is the active-side look and index 1 the inactive one, so a non-empty array needs at
    /// least two entries; an empty array only skips the recolor in Serve.
    /// </summary>
    public Material[] SideMaterials;
    void Start()
    {
        // The ball is placed at the spawn point before the serve coroutine starts.
        gameObject.transform.position = new Vector3(0, -9.68f, 0);
        StartCoroutine(Serve());
    }
    /// <summary>
    /// Random.Range(0,2) on ints returns 0 or 1, so each side has an even chance.
    /// </summary>
    IEnumerator Serve()
    {
        if (Random.Range(0,2) == 0)
        {
            gameObject.GetComponent<Ball>().IsActiveSide = false;
            // A one-element array passes this check and then fails on index 1.
            if (gameObject.GetComponent<Ball>().SideMaterials.Length != 0)
            {
                gameObject.GetComponent<MeshRenderer>().material = gameObject.GetComponent<Ball>().SideMaterials[1];
                // The trail takes the colour of the chosen material so both match the side.
                gameObject.GetComponent<TrailRenderer>().material.color = gameObject.GetComponent<Ball>().SideMaterials[1].color;
            }
        }
        else
        {
            gameObject.GetComponent<Ball>().IsActiveSide = true;
            if (gameObject.GetComponent<Ball>().SideMaterials.Length != 0)
            {
                gameObject.GetComponent<MeshRenderer>().material = gameObject.GetComponent<Ball>().SideMaterials[0];
                gameObject.GetComponent<TrailRenderer>().material.color = gameObject.GetComponent<Ball>().SideMaterials[0].color;
            }
        }
        // The ball waits two seconds at the spawn point before it is launched.
        yield return new WaitForSeconds(2);
        // The random x and z are normalized, so the launch speed is always 200 whatever is drawn;
        // for example (0.3,0,-0.4) becomes (0.6,0,-0.8)*200 = (120,0,-160). Relative force follows
        // the ball's own rotation.
        gameObject.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f)).normalized * 200, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Leaving the box |x| &gt; 40 or |z| &gt; 65 moves the ball back to the spawn point; only the
    /// position is set, and the Rigidbody velocity is left as it was.
    /// </summary>
    void Update()
    {
        if (gameObject.transform.position.z < - 65)
        {
            gameObject.transform.position = new Vector3(0, -9.68f, 0);
        }
        if (gameObject.transform.position.z > 65)
        {
            gameObject.transform.position = new Vector3(0, -9.68f, 0);
        }
        if (gameObject.transform.position.x > 40)
        {
            gameObject.transform.position = new Vector3(0, -9.68f, 0);
        }
        if (gameObject.transform.position.x < -40)
        {
            gameObject.transform.position = new Vector3(0, -9.68f, 0);
        }
    }

    /// <summary>
    /// Sound plays for any hit except ground ("dm") when GameManager.Manager.SoundOn is on.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.tag != "dm")
        {
            if (GameManager.Manager.SoundOn)
            {
                gameObject.GetComponent<AudioSource>().Play();
            }
        }
        // "zk" blocks: a winner block falls only to an inactive-side ball and adds to
        // OpponentPoints; a non-winner falls only to an active-side ball and adds to PlayerPoints.
        if(collision.transform.tag == "zk")
        {
            // The IsWinner flag on SpawnedObject splits blocks between the two sides.
            if (collision.transform.GetComponent<SpawnedObject>().IsWinner)
            {
                if (IsActiveSide)
                {
                    // Returning ends the whole handler, so the "gsrw" check below is skipped too.
                    return;
                }
                if (!IsActiveSide)
                {
                    // Shows the "pstx" child and hides the block. Turning off the collider stops
                    // later hits from scoring the same block again during its 4-second lifetime.
                    collision.transform.Find("pstx").gameObject.SetActive(true);
                    collision.transform.GetComponent<BoxCollider>().enabled = false;
                    collision.transform.GetComponent<MeshRenderer>().enabled = false;
                    // The block's parent must carry an ObjectSpawner, which is asked to refill the
                    // slot.
                    collision.transform.parent.transform.GetComponent<ObjectSpawner>().StartDelayedSpawn();
                    if (GameManager.Manager.SoundOn)
                    {
                        collision.transform.GetComponent<AudioSource>().Play();
                    }
                    // The 4-second delay leaves time for the child effect and the hit sound before
                    // the block is removed.
                    Destroy(collision.gameObject,4f);
                    GameManager.Manager.OpponentPoints++;                
                }
            }
            // Nothing in the winner branch changes IsWinner, so only one of the two branches runs
            // for any block.
            if (!collision.transform.GetComponent<SpawnedObject>().IsWinner)
            {
                if (IsActiveSide)
                {
                    collision.transform.Find("pstx").gameObject.SetActive(true);
                    collision.transform.GetComponent<BoxCollider>().enabled = false;
                    collision.transform.GetComponent<MeshRenderer>().enabled = false;
                    collision.transform.parent.transform.GetComponent<ObjectSpawner>().StartDelayedSpawn();
                    if (GameManager.Manager.SoundOn)
                    {
                        collision.transform.GetComponent<AudioSource>().Play();
                    }
                    Destroy(collision.gameObject, 4f);
                    GameManager.Manager.PlayerPoints++;
                }
                if (!IsActiveSide)
                {
                    // An inactive-side ball bounces off non-winner blocks and nothing changes.
                    return;                 
                }
            }
        }
        // "gsrw" figures follow the same side rule, but they are thrown up and away and also count
        // in OpponentScore or PlayerScore.
        if(collision.transform.tag == "gsrw")
        {
            // Same side rule as "zk": only an inactive-side ball can take a winner figure.
            if (collision.transform.GetComponent<SpawnedObject>().IsWinner)
            {
                if (IsActiveSide)
                {
                    return;
                }
                // Making the body non-kinematic hands the figure to physics so the force below can
                // move it.
                collision.transform.GetComponent<Rigidbody>().isKinematic = false;
                // Aims from the ball at a point 10 units above the figure. For example, ball at
                // (0,-9.68,0) and figure at (5,-9.68,0) give (5,10,0), which normalizes to about
                // (0.447,0.894,0), so the figure flies up and away at speed 100.
                Vector3 direc = (new Vector3(collision.transform.gameObject.transform.position.x, collision.transform.gameObject.transform.position.y + 10, collision.transform.gameObject.transform.position.z) - gameObject.transform.position).normalized;
                collision.transform.GetComponent<Rigidbody>().AddForce(direc * 100, ForceMode.VelocityChange);
                // Disabling the collider keeps the flying figure from being hit and counted again.
                collision.transform.GetComponent<BoxCollider>().enabled = false;
                collision.transform.parent.transform.GetComponent<ObjectSpawner>().StartDelayedSpawn();
                // Figures count in both the points and the score totals.
                GameManager.Manager.OpponentPoints++;
                GameManager.Manager.OpponentScore++;
                Destroy(collision.gameObject,4f);
            }
            if (!collision.transform.GetComponent<SpawnedObject>().IsWinner)
            {
                if (!IsActiveSide)
                {
                    return;
                }
                // Mirror of the winner branch for an active-side ball, crediting the player
                // totals.
                collision.transform.GetComponent<Rigidbody>().isKinematic = false;
                Vector3 direc = (new Vector3(collision.transform.gameObject.transform.position.x, collision.transform.gameObject.transform.position.y + 10, collision.transform.gameObject.transform.position.z) - gameObject.transform.position).normalized;
                collision.transform.GetComponent<Rigidbody>().AddForce(direc * 100, ForceMode.VelocityChange);
                collision.transform.GetComponent<BoxCollider>().enabled = false;
                collision.transform.parent.transform.GetComponent<ObjectSpawner>().StartDelayedSpawn();
                GameManager.Manager.PlayerPoints++;
                GameManager.Manager.PlayerScore++;
                Destroy(collision.gameObject,4f);

            }
        }


    }

  
}
