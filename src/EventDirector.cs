/*
 * Drives two timed UI banners and an info panel, with Instance pointing at the component. The
 * ShowFirst to ShowFifth panel methods put a TopSprites image on the top banner wfltk and close
 * yyxzjm; all but the first may also schedule a delayed bottom message. The ShowBottomPanel
 * methods put a BottomSprites image on the bottom banner dfltk. Each banner hides itself after two
 * seconds, and a show request is ignored while that banner is visible. IsEventScheduled allows
 * only one delayed bottom message to be pending at a time, and RandomBottomMessages adds four
 * timed chances of a bottom message after start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventDirector : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever EventDirector awoke last.
    /// </summary>
    public static EventDirector Instance;
    /// <summary>
    /// Indexes 0 to 4 are read, so this array needs five entries.
    /// </summary>
    public Sprite[] TopSprites;
    /// <summary>
    /// Indexes 0 to 4 are read, so this array needs five entries as well.
    /// </summary>
    public Sprite[] BottomSprites;
    /// <summary>
    /// Set true when a Delayed coroutine is started and cleared when it finishes. While it is true,
    /// no other delayed message can be scheduled.
    /// </summary>
    public bool IsEventScheduled;
    public GameObject yyxzjm;
    public GameObject wfltk;
    public GameObject dfltk;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        int i = Random.Range(0,4);
        // There is a 1 in 8 chance of a delayed message when the scene starts.
        if (Random.Range(0, 8) == 0 && !IsEventScheduled)
        {
            IsEventScheduled = true;
            StartCoroutine(DelayedBottomPanel1());
        }
        StartCoroutine(RandomBottomMessages());
    }
    /// <summary>
    /// Runs four rounds once, not in a loop. The chance of a message in each round is 1/8, 1/4, 1/5
    /// and then 1/4. Float Random.Range waits include both ends, so the whole run lasts about 85 to
    /// 120 seconds.
    /// </summary>
    IEnumerator RandomBottomMessages()
    {
        yield return new WaitForSeconds(Random.Range(15f, 30f));
        if (Random.Range(0, 8) == 0)
        {
            // The int range 0..2 means every draw matches one of the three branches.
            int j = Random.Range(0,3);
            if (j == 0)
            {
                ShowBottomPanel2();
            }
            else if (j == 1)
            {
                ShowBottomPanel4();
            }
            else if (j == 2)
            {
                ShowBottomPanel1();
            }
        }
        
        // The second round gives a message with a 1 in 4 chance.
        yield return new WaitForSeconds(Random.Range(15f, 30f));
        if (Random.Range(0, 4) == 0)
        {
            int j = Random.Range(0, 3);
            if (j == 0)
            {
                ShowBottomPanel2();
            }
            else if (j == 1)
            {
                ShowBottomPanel4();
            }
            else if (j == 2)
            {
                ShowBottomPanel1();
            }
        }
        yield return new WaitForSeconds(Random.Range(20f, 30f));
        if (Random.Range(0, 5) == 0)
        {
            // This round alone widens the draw to 0..3, adding panel 3 to the choices.
            int j = Random.Range(0, 4);
            if (j == 0)
            {
                ShowBottomPanel2();
            }
            else if (j == 1)
            {
                ShowBottomPanel4();
            }
            else if (j == 2)
            {
                ShowBottomPanel1();
            }
            else if(j == 3)
            {
                ShowBottomPanel3();
            }
        }
        yield return new WaitForSeconds(Random.Range(25f, 30f));
        if (Random.Range(0, 4) == 0)
        {
            // The last round picks between panels 3 and 2 only.
            int j = Random.Range(0, 2); 
             if (j == 0)
            {
                ShowBottomPanel3();
            }
            else if (j == 1)
            {
                ShowBottomPanel2();
            }         
          
        }
      
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Flips the info panel between shown and hidden.
    /// </summary>
    public void ToggleInfoPanel()
    {
        if (yyxzjm.activeInHierarchy)
        {
            yyxzjm.SetActive(false);
        }
        else
        {
            yyxzjm.SetActive(true);
        }
    }
    /// <summary>
    /// The guard drops the whole call while the top banner is showing, including the sprite change
    /// and closing the info panel.
    /// </summary>
    public void ShowFirstPanel()
    {
        if (!wfltk.activeInHierarchy)
        {
            wfltk.SetActive(true);
            wfltk.GetComponent<Image>().sprite = TopSprites[0];
            StartCoroutine(HideTopPanelAfterDelay());
            yyxzjm.SetActive(false);
        }
    }
    public void ShowSecondPanel()
    {
        if (!wfltk.activeInHierarchy)
        {
            wfltk.SetActive(true);
            wfltk.GetComponent<Image>().sprite = TopSprites[1];
            StartCoroutine(HideTopPanelAfterDelay());
            yyxzjm.SetActive(false);
            // Each delayed message has a 1/2 * 1/3 = 1/6 chance here, and it happens only if none
            // is pending.
            if (Random.Range(0, 2) == 0)
            {
               
                if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                {
                    IsEventScheduled = true;
                    StartCoroutine(DelayedBottomPanel1());
                }

            }
            else
            {
                if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                {
                    IsEventScheduled = true;
                    StartCoroutine(DelayedBottomPanel2());
                }
            }
        }
    }
    public void ShowThirdPanel()
    {
        if (!wfltk.activeInHierarchy)
        {
            wfltk.SetActive(true);
            wfltk.GetComponent<Image>().sprite = TopSprites[2];
            StartCoroutine(HideTopPanelAfterDelay());
            yyxzjm.SetActive(false);
            // Same split as the second panel: panels 1 and 4 each have a 1/6 chance.
            if (Random.Range(0, 2) == 0)
            {

                if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                {
                    IsEventScheduled = true;
                    StartCoroutine(DelayedBottomPanel1());
                }
               


            }
            else
            {
                if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                {
                    IsEventScheduled = true;
                    StartCoroutine(DelayedBottomPanel4());
                }
            }

        }
    }
    public void ShowFourthPanel()
    {
        if (!wfltk.activeInHierarchy)
        {
            wfltk.SetActive(true);
            wfltk.GetComponent<Image>().sprite = TopSprites[3];
            StartCoroutine(HideTopPanelAfterDelay());
            yyxzjm.SetActive(false);
            // Nested draws give panel 1 a 1/12 chance, panel 4 a 1/12 chance and panel 3 a 1/6
            // chance.
            if (Random.Range(0, 2) == 0)
            {
                if (Random.Range(0, 2) == 0)
                {
                   
                    if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                    {
                        IsEventScheduled = true;
                        StartCoroutine(DelayedBottomPanel1());
                    }
                  

                }
                else
                {
                    if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                    {
                        IsEventScheduled = true;
                        StartCoroutine(DelayedBottomPanel4());
                    }
                }

            }
            else
            {
                if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                {
                    IsEventScheduled = true;
                    StartCoroutine(DelayedBottomPanel3());
                }
            }
        }
    }
    public void ShowFifthPanel()
    {
        if (!wfltk.activeInHierarchy)
        {
            wfltk.SetActive(true);
            wfltk.GetComponent<Image>().sprite = TopSprites[4];
            StartCoroutine(HideTopPanelAfterDelay());
            yyxzjm.SetActive(false);
            // Panels 1 and 3 each have a 1/6 chance.
            if (Random.Range(0, 2) == 0)
            {
               
                if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                {
                    IsEventScheduled = true;
                    StartCoroutine(DelayedBottomPanel1());
                }
               
            }
            else
            {
                if (Random.Range(0, 3) == 0 && !IsEventScheduled)
                {
                    IsEventScheduled = true;
                    StartCoroutine(DelayedBottomPanel3());
                    Debug.Log(0);
                }
            }
        }
    }
    /// <summary>
    /// The banner hides two seconds after it was shown. Because shows are dropped while it is
    /// visible, each show is paired with one hide.
    /// </summary>
    IEnumerator HideTopPanelAfterDelay()
    {
        yield return new WaitForSeconds(2);
        wfltk.SetActive(false);
    }
    /// <summary>
    /// A bottom request made while the bottom banner is visible is dropped, and that includes
    /// requests from the Delayed coroutines.
    /// </summary>
    public void ShowBottomPanel0()
    {
        if (!dfltk.activeInHierarchy)
        {
            dfltk.SetActive(true);
            dfltk.GetComponent<Image>().sprite = BottomSprites[0];
            StartCoroutine(HideBottomPanelAfterDelay());
        }
    }
    public void ShowBottomPanel1()
    {
        if (!dfltk.activeInHierarchy)
        {
            dfltk.SetActive(true);
            dfltk.GetComponent<Image>().sprite = BottomSprites[1];
            StartCoroutine(HideBottomPanelAfterDelay());
        }
    }
    public void ShowBottomPanel2()
    {
        if (!dfltk.activeInHierarchy)
        {
            dfltk.SetActive(true);
            dfltk.GetComponent<Image>().sprite = BottomSprites[2];
            StartCoroutine(HideBottomPanelAfterDelay());
        }
    }
    public void ShowBottomPanel3()
    {
        if (!dfltk.activeInHierarchy)
        {
            dfltk.SetActive(true);
            dfltk.GetComponent<Image>().sprite = BottomSprites[3];
            StartCoroutine(HideBottomPanelAfterDelay());
        }
    }
    public void ShowBottomPanel4()
    {
        if (!dfltk.activeInHierarchy)
        {
            dfltk.SetActive(true);
            dfltk.GetComponent<Image>().sprite = BottomSprites[4];
            StartCoroutine(HideBottomPanelAfterDelay());
        }
    }
    /// <summary>
    /// The bottom banner hides two seconds after it was shown.
    /// </summary>
    IEnumerator HideBottomPanelAfterDelay()
    {
        yield return new WaitForSeconds(2);
        dfltk.SetActive(false);
    }

    /// <summary>
    /// Waits 1 to 10 seconds. The flag is cleared even if the show was dropped because the banner
    /// was busy.
    /// </summary>
    IEnumerator DelayedBottomPanel1()
    {
        yield return new WaitForSeconds(Random.Range(1f, 10f));
        ShowBottomPanel1();
        IsEventScheduled = false;
    }
    IEnumerator DelayedBottomPanel2()
    {
        yield return new WaitForSeconds(Random.Range(1f, 10f));
        ShowBottomPanel2();
        IsEventScheduled = false;
    }
    IEnumerator DelayedBottomPanel3()
    {
        yield return new WaitForSeconds(Random.Range(1f, 10f));
        ShowBottomPanel3();
        IsEventScheduled = false;
    }
    IEnumerator DelayedBottomPanel4()
    {
        yield return new WaitForSeconds(Random.Range(1f, 10f));
        ShowBottomPanel4();
        IsEventScheduled = false;
    }
}
