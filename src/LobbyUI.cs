using UnityEngine;

/// <summary>
/// The lobby's screen; instan is set in Awake so that players can hide joinDone from their Start.
/// </summary>
public class LobbyUI : MonoBehaviour
{
    public static LobbyUI instan;
    public GameObject joinDone;

    void Awake()
    {
        instan = this;
    }
}
