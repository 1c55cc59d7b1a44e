using UnityEngine;
using UnityEngine.UI;
public class denji : MonoBehaviour
{
    public Slider ExperienceSlider;
    // Start is called before the first frame update
    void Start()
    {
        // Read once at start. Experience 45 sets the slider to 0.45; the float divisor avoids
        // integer division.
        gameObject.transform.GetComponent<Text>().text="等级："+GameManager.Manager.dengji;
        ExperienceSlider.GetComponent<Slider>().value = GameManager.Manager.Experience / 100f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
