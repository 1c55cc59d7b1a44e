using UnityEngine;

public class SpawnedObject : MonoBehaviour
{
    /// <summary>
    /// Set by ObjectSpawner right after Instantiate, so it is not yet set while Awake runs.
    /// </summary>
    public bool IsWinner = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
