using UnityEngine;

public class ScreenScaler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Scale factors relative to a 1080x2280 layout; for example a 540-wide screen gives 0.5.
        float bbx = Screen.width / 1080.0f;
        float bby = Screen.height / 2280.0f;

        float x = this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.x * bbx;
        float y = this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.y * bby;
        // Scales both position and scale once in Start, so a screen resize afterwards is not
        // followed.
        this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x * bbx, this.gameObject.transform.localScale.y * bby, 1);
        this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
