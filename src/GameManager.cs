/*
 * Holds score, currency and profile state in the static Manager, which is set in Awake.
 * SaveManager on the same object loads this state in Awake and saves it on ReturnToMenu, StartGame
 * and ToggleSound. Each frame it copies SoundOn to the "Main Camera" AudioSource and writes points
 * and coins into whichever Text fields are assigned. Other scripts read PlayerPoints,
 * OpponentPoints and wfzk through Manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Every instance overwrites this in its own Awake, so it points to the one that woke last.
    /// </summary>
    public static GameManager Manager;
    public Sprite[] ToggleSprites;
    public Image SoundToggleImage;
    public int PlayerPoints;
    public int OpponentPoints;
    public Text wftext;
    public Text dftext;
    public int PlayerScore;
    public int OpponentScore;
    public int PlayerGoals;
    public int OpponentGoals;
    public Text jbstext;
    public int Coins;
    public int AvatarIndex=0;
    public int dengji;
    public string OpponentName;
    public int daguan=1;
    public int SubStage=1;
    public bool SoundOn=true;
    public int Experience;
    public string rwname=string.Empty;
    public GameObject[] wfzk;
    public GameObject[] dfzk;

    private void Awake()
    {
        Manager=this;
        // Loading in Awake means SoundOn already holds the saved value when Start reads it.
        gameObject.GetComponent<SaveManager>().LoadGame();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The toggle sprite is only set in build index 0. ToggleSprites[0] shows sound on and [1]
        // shows sound off, the same pairing that ToggleSound uses.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            if(SoundOn==true)
            {
                SoundToggleImage.GetComponent<Image>().sprite=ToggleSprites[0];
            }
            else
            {
                SoundToggleImage.GetComponent<Image>().sprite=ToggleSprites[1];
            }
        }
        if(SoundOn==true)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled=true;
        }
        else
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled=false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Repeating this every frame lets a change made by ToggleSound take effect without another
        // call.
        if(SoundOn==true)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled=true;
        }
        else
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().enabled=false;
        }
        // Each Text is optional, so scenes that lack one skip that update.
        if(wftext!=null)
        {
            wftext.text="得分:"+PlayerPoints;
        }
        if(dftext!=null)
        {
            dftext.text="得分:"+OpponentPoints;
        }   
        if(jbstext!=null)
        {
            jbstext.text=Coins.ToString();
        }

    }
    public void ReturnToMenu()
    {
        gameObject.GetComponent<SaveManager>().SaveGame();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
    public void StartGame()
    {
        gameObject.GetComponent<SaveManager>().SaveGame();
        // Integer Random.Range excludes 10, so the next scene index is 1 to 9. It is stored before
        // the "jzym" scene loads.
        Globe.nextSceneIndex=Random.Range(1,10);
        UnityEngine.SceneManagement.SceneManager.LoadScene("jzym");
    }
    public void ToggleSound()
    {
        if(SoundOn==true)
        {
            SoundOn=false;
            SoundToggleImage.GetComponent<Image>().sprite=ToggleSprites[1];
        }
        else
        {
            SoundOn=true;
            SoundToggleImage.GetComponent<Image>().sprite=ToggleSprites[0];
        }
        gameObject.GetComponent<SaveManager>().SaveGame();
    }
    public void OpenGroupLink()
    {
        Application.OpenURL("https://community.example/join?k=group");
    }
}
