/*
 * Moves the paddle by mouse drag across colliders tagged "djc". A press records where the ray hit
 * and where the paddle was, and while the button is held the paddle follows the drag offset. x and
 * z are kept near -23..23 and 11..49, and a height outside the band from -20 to 0 snaps back to
 * -13.28.
 */
using UnityEngine;
using UnityEngine.UI;

public class player : MonoBehaviour
{
    public Camera GameCamera;
    /// <summary>
    /// Hit point at the press, flattened to the paddle's height.
    /// </summary>
    private Vector3 scdj;
    /// <summary>
    /// Paddle position at the moment of the press.
    /// </summary>
    private Vector3 jsylwz;
    /// <summary>
    /// Current hit point while dragging, flattened the same way.
    /// </summary>
    private Vector3 xzdj;
    void Update()
    {
        // Only y is reset; x and z are kept.
        if(gameObject.transform.position.y > 0)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, -13.28f, gameObject.transform.position.z);
        }
        if (gameObject.transform.position.y < -20)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, -13.28f, gameObject.transform.position.z);
        }
        Ray ray = GameCamera.ScreenPointToRay(Input.mousePosition);
        
        RaycastHit hit;
        //判定是否点击到物体，当然手机上的点击要用Input.GetTouch(0).phase = TouchPhase.Began
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit) && hit.collider.tag == "djc")
        {
           
                scdj = hit.point;
                scdj.y = gameObject.transform.position.y;
                jsylwz = gameObject.transform.position;

        }
        // A drag over "djc" after a press that missed it still uses the last recorded press
        // values, which are zero vectors before any press.
        if (Input.GetMouseButton(0) && Physics.Raycast(ray, out hit) && hit.collider.tag == "djc")
        {
          
                xzdj = hit.point;

                xzdj.y = gameObject.transform.position.y;

            // New position is the start position plus the drag offset. For example, a paddle at x
            // 0 pressed at x 5 and dragged to x 12 ends at x 7.
            float x = (jsylwz + (xzdj - scdj)).x;
            // Values beyond 24 snap to 23, so 30 becomes 23, while 23.5 stays as it is.
            if(x > 24)
            {
                x = 23;
            }
            if (x < -24)
            {
                x = -23;
            }
            float z = (jsylwz + (xzdj - scdj)).z;
            if (z > 50)
            {
                z = 49;
            }
            // z above 50 snaps to 49 and below 10 snaps to 11.
            if (z < 10)
            {
                z = 11;
            }
            gameObject.transform.position = new Vector3(x,gameObject.transform.position.y,z);

                
           
        }
        // These limits run every frame, with or without input, so any outside push is also pulled
        // back.
        if (gameObject.transform.position.z > 50)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y, 49);
        }
        if (gameObject.transform.position.z < 10)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 11);
        }
        if (gameObject.transform.position.x > 24)
        {
            gameObject.transform.position = new Vector3(23, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        if (gameObject.transform.position.x < -24)
        {
            gameObject.transform.position = new Vector3(-23, gameObject.transform.position.y, gameObject.transform.position.z);
        }

    }
   
}
