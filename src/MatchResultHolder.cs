/*
 * Ends a match when either side's points reach WinTarget or when the TotalTime countdown reaches
 * zero. Whichever happens first calls sl, sb or pj. Each sets resultText and the player's Animator
 * bools "sl" and "sb", shows jsym, switches on endCamera, hides qiu and disables the player's
 * PlayerController and player components. matchEnded stops a second result from being chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MatchResultHolder : MonoBehaviour
{
    public Text TimeText;
    /// <summary>
    /// hfdf and lfdf are copies of OpponentPoints and PlayerPoints, refreshed every frame.
    /// </summary>
    private int hfdf;
    private int lfdf;
    public int TotalTime=120;
    public int WinTarget=20;
    public string resultText;
    private int minute;
    private int second;
    public Camera endCamera;
    public bool matchEnded;
    public GameObject player;
    public GameObject jsym;
    public GameObject qiu;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(startTime());
    }

    // Update is called once per frame
    void Update()
    {
        // DecideByScore uses these copies, so it compares the values from the last Update.
        lfdf=GameManager.Manager.PlayerPoints;
        hfdf=GameManager.Manager.OpponentPoints;
        if(matchEnded==false)
        {
            // Both checks run in the same frame. If both sides reach WinTarget together, sl runs
            // and then sb, and resultText and the Animator end with sb's values.
            if(lfdf>=WinTarget)
            {
                sl();
                matchEnded=true;
            }
            if(hfdf>=WinTarget)
            {
                sb();
                matchEnded=true;
            }
        }
    }
    /// <summary>
    /// Ticks once a second. At 0, DecideByScore decides the result unless the match has
    /// already ended. Display example: 75 gives "01:15" and 5 gives "00:05". The leading "0"
    /// assumes fewer than 10 minutes.
    /// </summary>
    public IEnumerator startTime()
    {
        while(TotalTime>0)
        {
            yield return new WaitForSeconds(1);
            TotalTime--;
            // This text is replaced a few lines later in the same iteration, so only the mm:ss
            // form is shown.
            TimeText.text="Time:"+TotalTime;
            if(TotalTime<=0&&matchEnded==false)
            {
                DecideByScore();
            }
            minute=TotalTime/60;           
            second=TotalTime%60;
            if(second>=10)
            {
                TimeText.text="0"+minute+":"+second;
            }
            else
            {
                TimeText.text="0"+minute+":0"+second;
            }
        }
        // After the countdown, the coroutine waits for a result and then disables the player's
        // controls again.
        while(matchEnded==false)
        {
            yield return new WaitForSeconds(1);
        }
        player.GetComponent<PlayerController>().youshou.transform.localPosition=new Vector3(0,0.0128f,-0.0001f);
        player.GetComponent<PlayerController>().enabled=false;
        player.GetComponent<player>().enabled=false;
    }
    /// <summary>
    /// The three ifs cover every ordering of the two points, so exactly one result method runs.
    /// </summary>
    private void DecideByScore()
    {
        if(lfdf>hfdf)
        {
            sl();
        }
        if(hfdf>lfdf)
        {
            sb();
        }
        if(hfdf==lfdf)
        {
            pj();
        }
        matchEnded=true;
    }
    void sl()
    {
        resultText="胜利";
        player.GetComponent<Animator>().SetBool("sb",false);
        // StartCoroutine runs yhcf up to its first yield, so the particles start playing before
        // the Animator bool is set. The 2 s wait delays nothing here.
        StartCoroutine(yhcf());
        player.GetComponent<Animator>().SetBool("sl",true);
        jsym.SetActive(true);
        player.GetComponent<PlayerController>().youshou.transform.localPosition=new Vector3(0,0.0128f,-0.0001f);
        player.GetComponent<PlayerController>().enabled=false;
        player.GetComponent<player>().enabled=false;
        matchEnded=true;
        endCamera.enabled=true;
        qiu.SetActive(false);
    }
    IEnumerator yhcf()
    {
        player.transform.Find("rwyh").gameObject.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(2f);
    }
    void sb()
    {
        resultText="失败";
        player.GetComponent<Animator>().SetBool("sb",true);
        player.GetComponent<Animator>().SetBool("sl",false);
        jsym.SetActive(true);
        player.GetComponent<PlayerController>().youshou.transform.localPosition=new Vector3(0,0.0128f,-0.0001f);
        player.GetComponent<PlayerController>().enabled=false;
        player.GetComponent<player>().enabled=false;
        qiu.SetActive(false);
        matchEnded=true;
        endCamera.enabled=true;
    }
    void pj()
    {
        resultText="平局";
        player.GetComponent<Animator>().SetBool("sb",false);
        player.GetComponent<Animator>().SetBool("sl",false);
        jsym.SetActive(true);
        player.GetComponent<PlayerController>().youshou.transform.localPosition=new Vector3(0,0.0128f,-0.0001f);
        player.GetComponent<PlayerController>().enabled=false;
        player.GetComponent<player>().enabled=false;
        matchEnded=true;
        qiu.SetActive(false);
        endCamera.enabled=true;
    }
}
