/*
 * Serializable record of player progress and settings; stages start at 1 and sound starts on.
 */
using UnityEngine;
[System.Serializable]
public class Save
{
    public int MajorStage = 1;
    public int MinorStage = 1;
    public int Coins;
    public bool SoundEnabled = true;
    public int AvatarIndex;
    public string name;
    public int Level;
    public string Title;
    public int Experience;
}
