/*
 * Handles the human side holding and throwing the ball. OnCollisionEnter catches a "qiu"-tagged
 * object while empty-handed, colours it with SideMaterials[0] and records the catch point. Update
 * pins the ball 6 units toward +z, counts holdTicks, throws on mouse release or automatically at
 * six ticks, and turns the jiantou arrow to point at the ball. EnemyController.jqyc reads and
 * clears holdTicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public bool hasBall;
    /// <summary>
    /// holdTimer grows by 0.1 per frame, so with a threshold of 20 a tick comes every 200 frames of
    /// holding.
    /// </summary>
    public float holdTimer;
    public float holdThreshold=20;
    public int holdTicks=0;
    public GameObject youshou;
    public GameObject qiu;
    public GameObject jiantou;
    private Vector3 jieqiuwz;
    private Vector3 fsfx;
    void Start()
    {
         
    }
    void FixedUpdate()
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
        if(hasBall==true) 
        {
            holdTimer+=0.1f ; 
            if(holdTimer>=holdThreshold)
            {
                if(Random.Range(0,3)==0)
                {
                    // Each tick has a 1 in 3 chance to show the bottom panel.
                    EventDirector.Instance.ShowBottomPanel0();
                }
                holdTimer=0;
                holdTicks++;
                // holdTicks is not cleared in this class. Once it reaches 6, every later tick
                // throws at once, unless something outside this class resets it.
                if(holdTicks>=6)
                {
                    holdTimer=0;
                    youshou.transform.localPosition=new Vector3(0,0.0128f,-0.0001f);
                    fsfx=gameObject.transform.position-qiu.transform.position;
                    fsfx=fsfx.normalized;
                    qiu.GetComponent<Rigidbody>().AddRelativeForce(fsfx*200,ForceMode.VelocityChange);
                    gameObject.GetComponent<BoxCollider>().enabled=false;
                    StartCoroutine(playerpz());
                    hasBall=false;
                }
            }  
            youshou.transform.position=qiu.transform.position;
            // Only x and z are pinned, so the ball's own y is left to its Rigidbody.
            qiu.gameObject.transform.position=new Vector3(jieqiuwz.x,qiu.gameObject.transform.position.y,jieqiuwz.z+6);
        }
        // Releasing the left mouse button throws the same way as the automatic throw. After an
        // automatic throw hasBall is false, so both cannot run in one frame.
        if(hasBall==true&&Input.GetMouseButtonUp(0))
        {
            holdTimer=0;
            youshou.transform.localPosition=new Vector3(0,0.0128f,-0.0001f);
            fsfx=gameObject.transform.position-qiu.transform.position;
            fsfx=fsfx.normalized;
            qiu.GetComponent<Rigidbody>().AddRelativeForce(fsfx*200,ForceMode.VelocityChange);
            gameObject.GetComponent<BoxCollider>().enabled=false;
            StartCoroutine(playerpz());
            hasBall=false;
        }
        float wx=qiu.transform.position.x-gameObject.transform.position.x;
        float wz=qiu.transform.position.z-gameObject.transform.position.z;
        // jd is 0 to 90 degrees from the absolute world offsets. For example, wx 3 and wz 3 give
        // 45.
        float jd=Mathf.Atan2(Mathf.Abs(wx),Mathf.Abs(wz))*Mathf.Rad2Deg;
        if(hasBall==true)
        {
            jiantou.SetActive(true);
            // The sides are taken from this object's right and forward axes. Right and ahead gives
            // 180+jd, right and behind gives 360-jd, left and ahead gives 180-jd, and left and
            // behind gives jd. A ball straight ahead, with wx 0, gives 180.
            if(Vector3.Dot(transform.right, qiu.transform.position - transform.position) > 0)
            {
                if(Vector3.Dot(transform.forward,qiu.transform.position-transform.position)>0)
                {
                    jiantou.gameObject.transform.localRotation=Quaternion.Euler(new Vector3(0,180+jd,0));
                }else
                {
                    jiantou.gameObject.transform.localRotation=Quaternion.Euler(new Vector3(0,360-jd,0));
                }
            }else
            {
                if(Vector3.Dot(transform.forward,qiu.transform.position-transform.position)>0)
                {
                    jiantou.gameObject.transform.localRotation=Quaternion.Euler(new Vector3(0,180-jd,0));
                }else
                {
                    jiantou.gameObject.transform.localRotation=Quaternion.Euler(new Vector3(0,jd,0));
                }
            }
        }
        else
        {
            jiantou.SetActive(false);
        }
    }
    /// <summary>
    /// The mirror of EnemyController's catch: it marks the ball as the active side, uses
    /// SideMaterials[0], stops the ball and stores jieqiuwz for pinning.
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.tag=="qiu"&&hasBall==false)
        {
            
            hasBall=true;
            qiu=collision.gameObject;
            qiu.GetComponent<Ball>().IsActiveSide=true;
            if(qiu.GetComponent<Ball>().SideMaterials.Length!=0)
            {
                qiu.GetComponent<MeshRenderer>().material=qiu.GetComponent<Ball>().SideMaterials[0];
                qiu.GetComponent<TrailRenderer>().material.color=qiu.GetComponent<Ball>().SideMaterials[0].color;
            }
            jieqiuwz=gameObject.transform.position;
            qiu.GetComponent<Rigidbody>().velocity=Vector3.zero;
        }
    }
}
