/*
 * Drives the computer-controlled side, which stays inside a box of x ±24, y 0 to -20 and z -50 to
 * -10, roams toward points near the ball while empty-handed, and holds, aims and throws once it
 * has caught the ball. OnCollisionEnter takes the ball and starts jqyc, which after a delay sets
 * shootReady. The next Update that sees both hasBall and shootReady throws toward renqiumb, or
 * toward wfqk when a ray reaches it, and then clears the state. Targets come from
 * GameManager.Manager.wfzk, with the points in sjrqd as a fallback. After each throw playerpz
 * keeps the own BoxCollider off for 0.5 s, so no collision can catch the ball during that time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public bool hasBall;
    public bool shootReady;
    public float moveInterval=0.15f;
    /// <summary>
    /// moveTimer grows by 0.01 per frame, not per second. Starting at 20, above moveInterval, it
    /// makes the first empty-handed frame pick a destination at once. After that a new destination
    /// comes roughly every 15 frames (0.15 / 0.01).
    /// </summary>
    public float moveTimer=20f;
    public GameObject youshou;
    public GameObject qiu;
    public GameObject wfqk;
    public GameObject[] sjrqd;
    /// <summary>
    /// This is the current throw target. Null means none is chosen yet, and the hasBall branch only
    /// searches for one then. It is set back to null after every throw.
    /// </summary>
    private GameObject renqiumb;
    /// <summary>
    /// Position of this object at the catch. While held, the ball is pinned 6 units toward -z from
    /// it, at y -9.68.
    /// </summary>
    private Vector3 jieqiuwz;
    /// <summary>
    /// Roaming destination, which the empty-handed branch eases toward every frame.
    /// </summary>
    private Vector3 ydmdd;
    private Vector3 fsfx;
    void Start()
    {
        
    }

    IEnumerator playerpz()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<BoxCollider>().enabled=true;
    }
    // Update is called once per frame
    void Update()
    {
        // Out-of-range positions snap to fixed values rather than being clamped to the edge: a y
        // above 0 or below -20 becomes -13.28, and an x of 25 becomes 23. These are the same
        // bounds later applied to ydmdd.
        if(gameObject.transform.position.y>0)
        {
            gameObject.transform.position=new Vector3(gameObject.transform.position.x,-13.28f,gameObject.transform.position.z);
        }
        if(gameObject.transform.position.y<-20)
        {
            gameObject.transform.position=new Vector3(gameObject.transform.position.x,-13.28f,gameObject.transform.position.z);
        }
        if(gameObject.transform.position.z<-50)
        {
            gameObject.transform.position=new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,-49f);
        }
        if(gameObject.transform.position.z>-10)
        {
            gameObject.transform.position=new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,-11f);
        }
        if(gameObject.transform.position.x>24)
        {
            gameObject.transform.position=new Vector3(23,gameObject.transform.position.y,gameObject.transform.position.z);
        }
        if(gameObject.transform.position.x<-24)
        {
            gameObject.transform.position=new Vector3(-23,gameObject.transform.position.y,gameObject.transform.position.z);
        }
        if(hasBall)
        {
            // The hand is placed before the ball is re-pinned, so it follows the ball's position
            // from the previous frame.
            youshou.transform.position=qiu.transform.position;
            qiu.gameObject.transform.position=new Vector3(jieqiuwz.x,-9.68f,jieqiuwz.z-6);
            if(renqiumb==null)
            {
                // One counter is shared by the inner and outer loops and is raised in both. About
                // 10 tries in total end the search, even if no candidate passes.
                int itest=0;
                do
                {
                    bool ipd=true;
                    // ipd true means try again. Each pass draws a random wfzk entry and tests its
                    // line of sight from the ball.
                    do
                    {
                        if(GameManager.Manager.wfzk.Length!=0)
                        {
                            renqiumb=GameManager.Manager.wfzk[Random.Range(0,GameManager.Manager.wfzk.Length)];
                        }
                        else
                        {
                            // When wfzk is empty, a random sjrqd point is chosen without a ray
                            // test.
                            renqiumb=sjrqd[Random.Range(0,sjrqd.Length)].gameObject;
                            break;
                        }
                        Ray ray=new Ray(qiu.transform.position,renqiumb.transform.position-qiu.transform.position);
                        RaycastHit hit;
                        Physics.Raycast(ray,out hit,100f,-1025);
                        // If the ray hits nothing, ipd stays true and the candidate is redrawn.
                        if(hit.transform!=null)
                        {
                            if(hit.transform.name==renqiumb.transform.name)
                            {
                                Debug.Log(hit.transform.name);
                                // Random.Range with ints excludes the upper bound, so a target in
                                // clear view is accepted 3 times in 4 and redrawn otherwise.
                                if(Random.Range(0,4)!=0)
                                {
                                    ipd=false;
                                }
                                else
                                {
                                    ipd=true;
                                }
                            }
                            else
                            {
                                // A blocked view falls back to a random sjrqd point 1 time in 15.
                                // Otherwise the candidate is redrawn.
                                if(Random.Range(0,15)==0)
                                {
                                    ipd=false;
                                    renqiumb=sjrqd[Random.Range(0,sjrqd.Length)].gameObject;
                                    break;
                                }
                                else
                                {
                                    ipd=true;
                                }
                            }
                        }
                        itest++;
                        if(itest>=10)
                        {
                            break;
                        }
                    }while(ipd);
                    itest++;
                    if(itest>=10)
                    {

                        break;
                    }
                    // A candidate taken from sjrqd ends the outer loop. Other candidates repeat
                    // the search while their BoxCollider is disabled.
                    bool isRandomPoint=false;
                    for(int i=0;i<sjrqd.Length;i++)
                    {
                        if(renqiumb==sjrqd[i])
                        {
                            isRandomPoint=true;
                        }
                    }
                    if(isRandomPoint)
                    {
                        break;
                    }
                }while(renqiumb.transform.GetComponent<BoxCollider>().enabled==false);
                // Apart from the search, the target is swapped for a random sjrqd point 1 time in
                // 6.
                if(Random.Range(0,6)==0)
                {
                    renqiumb=sjrqd[Random.Range(0,sjrqd.Length)].gameObject;
                }
            }
        }
        else
        {
            moveTimer+=0.01f;
            if(moveTimer>=moveInterval)
            {
                float jx=0;
                float jz=0;
                // Half the time the destination is a random offset of up to ±20 on each axis from
                // the current position. Otherwise x follows the ball, and z follows the ball or,
                // when the ball's z is above 0, becomes a random offset from the own z.
                if(Random.Range(0,2)==1)
                {
                    jx=gameObject.transform.position.x+Random.Range(-20f,20f);
                    jz=gameObject.transform.position.z+Random.Range(-20f,20f);
                }
                else
                {
                    jx=qiu.transform.position.x;
                    if(Random.Range(0,2)==1)
                    {
                        jz=qiu.transform.position.z;
                    }
                    else
                    {
                        if(qiu.transform.position.z>0)
                        {
                            jz=gameObject.transform.position.z+Random.Range(-20f,20f);
                        }
                        else
                        {
                            jz=qiu.transform.position.z;
                        }
                    }
                }
                // The clamps use the same bounds as the position snapping at the top of Update.
                if(jx>24)
                {
                    jx=23;
                }
                if(jx<-24)
                {
                    jx=-23;
                }
                if(jz>-10)
                {
                    jz=-11;
                }
                if(jz<-50)
                {
                    jz=-49;
                }
                ydmdd=new Vector3(jx,gameObject.transform.position.y,jz);
                moveTimer=0;
            }
            // At 60 fps, Time.deltaTime*10 is about 0.17, so each frame covers about a sixth of
            // the remaining distance.
            gameObject.transform.position=Vector3.Lerp(gameObject.transform.position,ydmdd,Time.deltaTime*10);
        }
        if(hasBall&&shootReady)
        {
            youshou.transform.localPosition=new Vector3(0,0.0128f,-0.0001f);
            // When the ray from the ball reaches an object named like wfqk, the target switches to
            // wfqk 5 times in 6.
            Ray ray=new Ray(qiu.transform.position,wfqk.transform.position-qiu.transform.position);
            RaycastHit hit;
            Physics.Raycast(ray,out hit,100f,-1025);
            if(hit.transform!=null)
            {
                if(hit.transform.name==wfqk.transform.name&&Random.Range(0,6)!=0)
                {
                    renqiumb=wfqk;
                }
            }
            // The throw uses a unit direction times 200 as a velocity change, so the speed added
            // does not depend on distance.
            fsfx=renqiumb.transform.position-qiu.transform.position;
            fsfx=fsfx.normalized;
            qiu.GetComponent<Rigidbody>().AddRelativeForce(fsfx*200,ForceMode.VelocityChange);
            // The collider stays off until playerpz turns it back on 0.5 s later.
            gameObject.GetComponent<BoxCollider>().enabled=false;
            StartCoroutine(playerpz());
            renqiumb=null;
            hasBall=false;
            shootReady=false;
        }
    }
    /// <summary>
    /// Waits 1 s, then allows the throw. If the player has 3 or more holdTicks, then 1 time in 3,
    /// and only while the opponent is not behind on points, it waits a further 3*(holdTicks-2) s (4
    /// ticks gives 6 s). Otherwise holdTicks is cleared at once.
    /// </summary>
    IEnumerator jqyc()
    {
        yield return new WaitForSeconds(1);
        if(GameObject.Find("player").GetComponent<PlayerController>().holdTicks>=3)
        {
            if(Random.Range(0,3)==0)
            {
                if(GameManager.Manager.OpponentPoints>=GameManager.Manager.PlayerPoints)
                {
                    yield return new WaitForSeconds(3*(GameObject.Find("player").GetComponent<PlayerController>().holdTicks-2));
                    GameObject.Find("player").GetComponent<PlayerController>().holdTicks=0;
                }
            }
            else
            {
                GameObject.Find("player").GetComponent<PlayerController>().holdTicks=0;
            }
        }
        shootReady=true;
    }
    /// <summary>
    /// The catch is only taken while empty-handed. SideMaterials[1] is used whenever the array is
    /// non-empty, so recolouring needs at least two entries. Stopping the ball and storing jieqiuwz
    /// set up the pinning in Update.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.tag=="qiu"&&!hasBall)
        {
            
            hasBall=true;
            qiu=collision.gameObject;
            qiu.GetComponent<Ball>().IsActiveSide=false;
            if(qiu.GetComponent<Ball>().SideMaterials.Length!=0)
            {
                qiu.GetComponent<MeshRenderer>().material=qiu.GetComponent<Ball>().SideMaterials[1];
                qiu.GetComponent<TrailRenderer>().material.color=qiu.GetComponent<Ball>().SideMaterials[1].color;
            }
            jieqiuwz=gameObject.transform.position;
            qiu.GetComponent<Rigidbody>().velocity=Vector3.zero;
            StartCoroutine(jqyc());
        }
    }
}
