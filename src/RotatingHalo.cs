/*
 * Spins the halo around its own position and, every frame, gives its "GeoSphere02" child the
 * parent Ball's material for the current side.
 */
using UnityEngine;

public class RotatingHalo : MonoBehaviour
{
    void Start()
    {
    }


    void Update()
    {
        // The turn is 6 degrees per frame, so speed depends on frame rate; at 60 fps that is a
        // full turn each second.
        transform.RotateAround(gameObject.transform.position, Vector3.left, 6);
        if(gameObject.transform.parent.GetComponent<Ball>().IsActiveSide)
        {
            // Reads SideMaterials without a length check, so the parent Ball needs both entries.
            gameObject.transform.Find("GeoSphere02").gameObject.GetComponent<MeshRenderer>().material = gameObject.transform.parent.gameObject.GetComponent<Ball>().SideMaterials[0];
        }
        else
        {
            gameObject.transform.Find("GeoSphere02").gameObject.GetComponent<MeshRenderer>().material = gameObject.transform.parent.gameObject.GetComponent<Ball>().SideMaterials[1];
        }
    }
}
