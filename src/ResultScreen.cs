/*
 * Fills the end-of-match screen from the result text in the MatchResultHolder on jg and from
 * GameManager, adjusts the player's experience and level, and saves. The 胜利 result adds 10
 * experience and 失败 takes away 5, with the level changing when experience reaches 100 or drops
 * below 0; 平局 changes neither. Both sides' avatars, names, levels, scores and goals are then
 * copied to the UI, and SaveGame writes the new values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultScreen : MonoBehaviour
{
    public Image[] PlayerAvatarImages;
    public Image[] TeamAvatarImages;
    public Text[] jsname;
    public Text[] PlayerLevelTexts;
    public Slider[] ExpSliders;
    public Text[] ExpChangeTexts;
    public Text[] ScoreTexts;
    public Text[] MatchCountTexts;
    public Sprite[] ResultSprites;
    public Image ResultImage;
    public Sprite[] ResultBackgrounds;
    public Image BackgroundImage;
    public GameObject jg;
    // Start is called before the first frame update
    void Start()
    {
        AdService.gg.UserOptToWatchAd();
        if (jg.GetComponent<MatchResultHolder>().resultText == "胜利")
        {
            ResultImage.GetComponent<Image>().sprite = ResultSprites[0];
            BackgroundImage.GetComponent<Image>().sprite = ResultBackgrounds[0];
            GameManager.Manager.Experience += 10;
            // Example: at 95 a win gives 105, which becomes 5 with the level one higher; one
            // subtraction is enough because a win adds only 10.
            if (GameManager.Manager.Experience >= 100)
            {
                GameManager.Manager.Experience -= 100;
                GameManager.Manager.dengji += 1;
            }
            ExpChangeTexts[0].text = "+10";
            ExpChangeTexts[1].text = "-5";
            ExpSliders[1].GetComponent<Slider>().value = Random.Range(0.1f,0.9f);
        }
        if (jg.GetComponent<MatchResultHolder>().resultText == "失败")
        {
            ResultImage.GetComponent<Image>().sprite = ResultSprites[1];
            BackgroundImage.GetComponent<Image>().sprite = ResultBackgrounds[1];
            GameManager.Manager.Experience -= 5;
            if (GameManager.Manager.Experience < 0)
            {
                // Wraps a negative value back into range: at 3 a loss gives -2, which becomes 98,
                // and the level drops by one unless it is already 0.
                GameManager.Manager.Experience = 100 + GameManager.Manager.Experience;
                if (GameManager.Manager.dengji > 0)
                {
                    GameManager.Manager.dengji -= 1;
                }
            }
            ExpChangeTexts[0].text = "-5";
            ExpChangeTexts[1].text = "+10";
        }
        if (jg.GetComponent<MatchResultHolder>().resultText == "平局")
        {
            ResultImage.GetComponent<Image>().sprite = ResultSprites[2];
            BackgroundImage.GetComponent<Image>().sprite = ResultBackgrounds[2];
        }
        PlayerAvatarImages[0].GetComponent<Image>().sprite = TeamAvatarImages[0].GetComponent<Image>().sprite;
        PlayerAvatarImages[1].GetComponent<Image>().sprite = TeamAvatarImages[1].GetComponent<Image>().sprite;
        jsname[0].text =  GameManager.Manager.rwname ;
        jsname[1].text =  GameManager.Manager.OpponentName ;
        PlayerLevelTexts[0].text = "等级：" + GameManager.Manager.dengji.ToString();
        // The opponent's level is the player's level plus a random offset from -2 to 2, since the
        // int overload of Range excludes 3.
        int dfdj = GameManager.Manager.dengji + Random.Range(-2, 3);
        if(dfdj < 0)
        {
            dfdj = 1;
        }
        PlayerLevelTexts[1].text = "等级：" + dfdj;
        // Dividing by 100f turns experience into the slider's fraction, e.g. 40 gives 0.4.
        ExpSliders[0].GetComponent<Slider>().value = GameManager.Manager.Experience/100f;
        ScoreTexts[0].text = GameManager.Manager.PlayerScore.ToString();
        ScoreTexts[1].text = GameManager.Manager.OpponentScore.ToString();
        MatchCountTexts[0].text = GameManager.Manager.PlayerGoals.ToString();
        MatchCountTexts[1].text = GameManager.Manager.OpponentGoals.ToString();
        GameManager.Manager.gameObject.GetComponent<SaveManager>().SaveGame();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
