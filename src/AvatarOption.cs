using UnityEngine;
using UnityEngine.UI;

public class AvatarOption : MonoBehaviour
{
    public int Index = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Index is the sprite's position in the grandparent's AvatarSprites; if the sprite matches
        // none, it stays 0.
        for(int i = 0; i < this.gameObject.transform.parent.parent.transform.GetComponent<touxian>().AvatarSprites.Length; i++)
        {
            if(this.gameObject.GetComponent<Image>().sprite == this.gameObject.transform.parent.parent.transform.GetComponent<touxian>().AvatarSprites[i])
            {
                Index = i;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Select()
    {
        // Selection only updates AvatarIndex; saving happens when the list is closed.
        GameManager.Manager.AvatarIndex = Index;
        GameObject.Find("txlb").transform.Find("xxk").gameObject.transform.position = this.gameObject.transform.position;
    }
}
