/*
 * Runs a loading screen that shows both players' names, saves the game, and loads the scene at
 * Globe.nextSceneIndex in the background while a slider eases toward its progress. Start picks a
 * random opponent name from PlayerNames and stores it in GameManager, then starts the async load
 * only when the active scene is named jzym. Update scrolls decoration objects every frame and
 * smooths the slider. Once the slider reads 100% it sets ispdr, which starts the opponent-side
 * animation, and tz lets the new scene activate two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Globe
{
    /// <summary>
    /// The build index of the match scene that LoadSceneAsync loads next.
    /// </summary>
    public static int nextSceneIndex;
}

public class LoadingScreen : MonoBehaviour
{
    public Slider loadingSlider;
    public Text loadingText;
    private float targetValue;
    private float loadingSpeed = 1;
    AsyncOperation operation;
    public Text wfname;
    public Text dfname;
    public Text StatusText;
    public bool ispdr;
    public float speed = 30;
    public GameObject[] wppdh;
    public GameObject[] dppdh;
    public GameObject dfbj;
    public GameObject wfbj;
    // Start is called before the first frame update
    void Start()
    {
        AdService.gg.RequestBanner();
        wfname.text = GameManager.Manager.rwname;
        GameManager.Manager.OpponentName = GameManager.Manager.gameObject.GetComponent<PlayerNames>().names[Random.Range(0, GameManager.Manager.gameObject.GetComponent<PlayerNames>().names.Length)];
        dfname.text = GameManager.Manager.OpponentName;
        GameManager.Manager.gameObject.GetComponent<SaveManager>().SaveGame() ;
        loadingSlider.value = 0;
        if (SceneManager.GetActiveScene().name == "jzym")
        {
            StartCoroutine(AsyncLoading());
        }
    }
    IEnumerator AsyncLoading()
    {
        operation = SceneManager.LoadSceneAsync(Globe.nextSceneIndex);
        // Holding activation keeps the loaded scene from replacing this one until tz sets the
        // flag; while it is held, Unity reports progress stopping at 0.9.
        operation.allowSceneActivation = false;
        yield return operation;
    }
    // Update is called once per frame
    void Update()
    {
        wppdh[0].gameObject.transform.position = new Vector3(wppdh[0].gameObject.transform.position.x + 1 * speed, wppdh[0].gameObject.transform.position.y, wppdh[0].gameObject.transform.position.z);
        wppdh[1].gameObject.transform.position = new Vector3(wppdh[1].gameObject.transform.position.x - 1 * speed, wppdh[1].gameObject.transform.position.y, wppdh[1].gameObject.transform.position.z);
        // Mathf.Repeat wraps Time.time*300 into [0,1000), so dfbj sweeps x from -950 to 50 and
        // jumps back about every 3.3 seconds; wfbj mirrors it, going from 950 to -50.
        dfbj.transform.localPosition = new Vector3(-950 + Mathf.Repeat(Time.time * 300, 1000), dfbj.transform.localPosition.y, dfbj.transform.localPosition.z);
        wfbj.transform.localPosition = new Vector3(950 - Mathf.Repeat(Time.time * 300, 1000), wfbj.transform.localPosition.y, wfbj.transform.localPosition.z);
        if (ispdr == true)
        {
            dfname.transform.position = Vector3.Lerp(dfname.transform.position, new Vector3(wfname.transform.position.x, dfname.transform.position.y, dfname.transform.position.z), Time.deltaTime * 10);
            dppdh[0].gameObject.transform.position = new Vector3(dppdh[0].gameObject.transform.position.x + 1 * speed, dppdh[0].gameObject.transform.position.y, dppdh[0].gameObject.transform.position.z);
            dppdh[1].gameObject.transform.position = new Vector3(dppdh[1].gameObject.transform.position.x - 1 * speed, dppdh[1].gameObject.transform.position.y, dppdh[1].gameObject.transform.position.z);
        }
        targetValue = operation.progress;
        // Progress stalls at 0.9 while activation is held, so 0.9 counts as done; without this the
        // slider would never reach 100 and tz would never run.
        if(operation.progress >= 0.9f)
        {
            targetValue = 1.0f;
        }
        if (targetValue != loadingSlider.value)
        {
            // Each frame closes about deltaTime*loadingSpeed of the remaining gap, e.g. at 60 fps
            // from 0 toward 1 the first step is about 0.017; the snap below ends the otherwise
            // endless approach once within 0.01.
            loadingSlider.value = Mathf.Lerp(loadingSlider.value, targetValue, Time.deltaTime * loadingSpeed);
            if(Mathf.Abs(loadingSlider.value - targetValue) < 0.01f)
            {
                loadingSlider.value = targetValue;
            }
        }
        loadingText.text = ((int)(loadingSlider.value * 100)).ToString() + "%";
        if ((int)(loadingSlider.value * 100) == 100)
        {
            ispdr = true;
            StatusText.text = "加载中。。。";
            StartCoroutine(tz());
        }
    }
    IEnumerator tz()
    {
        yield return new WaitForSeconds(2f);
        operation.allowSceneActivation = true;
    }
}
