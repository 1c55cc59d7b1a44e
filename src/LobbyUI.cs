using UnityEngine;

/// <summary>
/// The lobby's screen; instance is set in Awake so that players can hide joinDone from their Start.
/// </summary>
public class LobbyUI : MonoBehaviour
{
    public static LobbyUI instance;
    public GameObject joinDone;

    void Awake()
    {
        instance = this;
    }
}
