using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float heightOffset;
    public float distanceBehind;
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The target point is heightOffset above the player and distanceBehind behind the way the
        // player faces. Lerp at deltaTime*4 smooths the move, and LookAt keeps the player in view.
        Vector3 mb=player.transform.position+Vector3.up*heightOffset-player.transform.forward*distanceBehind;
        gameObject.transform.position=Vector3.Lerp(gameObject.transform.position,mb,Time.deltaTime*4);
        gameObject.transform.LookAt(player.transform);
    }
}
