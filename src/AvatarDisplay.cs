/*
 * Fills one side of a match display: the win side shows the player's chosen avatar and name from
 * GameManager, the other side a random avatar and the opponent's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarDisplay : MonoBehaviour
{
    public Sprite[] PlayerAvatarSprites;
    public bool IsWinSide;
    // Start is called before the first frame update
    void Start()
    {
        if (IsWinSide == true)
        {
            this.gameObject.transform.parent.transform.GetComponent<Image>().sprite = PlayerAvatarSprites[GameManager.Manager.AvatarIndex];
            this.gameObject.GetComponent<Text>().text = GameManager.Manager.rwname;
        }
        else
        {
            // Random.Range with int bounds excludes the maximum, so any index from 0 to Length-1
            // can be picked.
            this.gameObject.transform.parent.transform.GetComponent<Image>().sprite = PlayerAvatarSprites[Random.Range(0, PlayerAvatarSprites.Length)];
            this.gameObject.GetComponent<Text>().text = GameManager.Manager.OpponentName;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
