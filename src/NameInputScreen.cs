using UnityEngine;
using UnityEngine.UI;

public class NameInputScreen : MonoBehaviour
{
    public InputField nameInput;
    // Start is called before the first frame update
    void Start()
    {
        // Seeds the field with the saved name before Update starts copying it back every frame.
        nameInput.GetComponent<InputField>().text = GameManager.Manager.rwname;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so GameManager's name always mirrors the field while this screen is
        // active.
        this.gameObject.GetComponent<Text>().text = nameInput.GetComponent<InputField>().text ;
        GameManager.Manager.rwname = nameInput.GetComponent<InputField>().text ;
    }
}
