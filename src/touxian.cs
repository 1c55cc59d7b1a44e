using UnityEngine;
using UnityEngine.UI;

public class touxian : MonoBehaviour
{
    public Sprite[] AvatarSprites;//头像列表
    public GameObject txym;
    public GameObject[] lb;
    // Start is called before the first frame update
    void Start()
    {
        // Each child named "tx1", "tx2" and so on gets AvatarSprites[n-1]; children with other
        // names are left as they are.
        foreach (Transform item in this.gameObject.transform.Find("txlb").transform)
        {
            for (int i = 0; i < AvatarSprites.Length; i++)
            {
                int xh = i + 1;
                if (item.name == "tx" + xh)
                {
                    item.GetComponent<Image>().sprite = AvatarSprites[i];
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so AvatarIndex must stay below AvatarSprites.Length or this indexing
        // throws.
        this.gameObject.transform.GetComponent<Image>().sprite = AvatarSprites[GameManager.Manager.AvatarIndex];
    }
    public void dakailb()
    {
        txym.SetActive(true);
        // Moves the selection marker onto the entry at AvatarIndex, so lb must list the entries in
        // the same order as AvatarSprites.
        GameObject.Find("txlb").transform.Find("xxk").gameObject.transform.position = lb[GameManager.Manager.AvatarIndex].gameObject.transform.position;
    }
    public void guanbilb()
    {
        txym.SetActive(false);
        // Closing the list is what saves the chosen avatar.
        GameManager.Manager.gameObject.GetComponent<SaveManager>().SaveGame();
    }
}
