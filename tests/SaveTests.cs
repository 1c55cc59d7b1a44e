/*
 * Checks that progress saved in one scene loads back in a fresh one, and that an unreadable save
 * file leaves the defaults in place with no exceptions.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void SavedProgressComesBackInANewScene()
    {
        Game.Open(0);
        var gm = GameManager.Manager;
        // These are the defaults on a fresh open, before anything is changed.
        Assert.Equal((0, 1, 1, true, 0), (gm.Coins, gm.daguan, gm.SubStage, gm.SoundOn, gm.dengji));
        gm.Coins = 120;
        gm.daguan = 3;
        gm.SubStage = 2;
        gm.SoundOn = false;
        gm.AvatarIndex = 2;
        gm.rwname = "Ann";
        gm.dengji = 4;
        gm.OpponentName = "Bob";
        gm.Experience = 55;
        gm.GetComponent<SaveManager>().SaveGame();

        Game.Reload(0);
        gm = GameManager.Manager;
        Assert.Equal((120, 3, 2, false, 2, "Ann", 4, "Bob", 55),
            (gm.Coins, gm.daguan, gm.SubStage, gm.SoundOn, gm.AvatarIndex, gm.rwname, gm.dengji, gm.OpponentName, gm.Experience));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AMalformedSaveIsIgnored()
    {
        Game.Open(0);
        // The save file is overwritten with truncated JSON, which cannot be parsed.
        File.WriteAllText(Application.persistentDataPath + "/gamesave.save", "{\"Coins\": 5,");
        Game.Reload(0);
        // After the reload every checked field must still hold its default.
        Assert.Equal((0, 1, true, ""), (GameManager.Manager.Coins, GameManager.Manager.daguan, GameManager.Manager.SoundOn, GameManager.Manager.rwname));
        Assert.Empty(Engine.Exceptions);
    }
}
