/*
 * Copies selected GameManager fields into a Save object, writes it as JSON to gamesave.save under
 * Application.persistentDataPath, and reads that file back into GameManager. The field pairs in
 * CreateSaveGameObject and LoadGame must match, since a field added to only one of them won't
 * round-trip.
 */
using UnityEngine;
using System.IO;

public class SaveManager : MonoBehaviour
{
    Save CreateSaveGameObject()
    {
        Save save = new Save();

        save.Coins = GameManager.Manager.Coins;//金币
        save.MajorStage = GameManager.Manager.daguan;//大关
        save.MinorStage = GameManager.Manager.SubStage;//小关
        save.SoundEnabled = GameManager.Manager.SoundOn;//声音
        save.AvatarIndex = GameManager.Manager.AvatarIndex;//头像序号
        save.name = GameManager.Manager.rwname;//名字
        save.Level = GameManager.Manager.dengji;//等级
        save.Title = GameManager.Manager.OpponentName;//对方名字
        save.Experience = GameManager.Manager.Experience;//经验
        return save;
    }
    public void SaveGame()//保存游戏
    {
        Save save = CreateSaveGameObject();
        string json = JsonUtility.ToJson(save);
        File.WriteAllText(Application.persistentDataPath + "/gamesave.save", json);

    }

    public void LoadGame()//读取游戏
    {
        // With no file nothing changes, so GameManager keeps the values it already holds.
        if (File.Exists(Application.persistentDataPath + "/gamesave.save"))
        {
            Save save;
            try
            {
                save = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/gamesave.save"));
            }
            catch (System.ArgumentException)
            {
                // Malformed JSON makes JsonUtility throw ArgumentException; returning here leaves
                // every GameManager field untouched instead of half-loaded.
                return;
            }
            if (save == null)
            {
                return;
            }
            GameManager.Manager.Coins = save.Coins;
            GameManager.Manager.daguan = save.MajorStage;
            GameManager.Manager.SubStage = save.MinorStage;
            GameManager.Manager.SoundOn = save.SoundEnabled;
            GameManager.Manager.AvatarIndex = save.AvatarIndex;
            GameManager.Manager.rwname = save.name;
            GameManager.Manager.dengji = save.Level;
            GameManager.Manager.OpponentName = save.Title;
            GameManager.Manager.Experience = save.Experience;
        }
    }
}
