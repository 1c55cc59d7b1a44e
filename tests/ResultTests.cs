/*
 * Plays a match from the menu scene into scene 1, then checks the result screen and the saved
 * progress. Finish seeds a level and experience, saves, reloads into the match and pushes one side
 * to the win target. The tests then check the screen, the menu and a later reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
    /// <summary>A match opened on a save with this level and experience, ended by reaching the target.</summary>
    static ResultScreen Finish(int level, int experience, bool win)
    {
        Game.Open(0);
        var gm = GameManager.Manager;
        (gm.dengji, gm.Experience, gm.rwname, gm.AvatarIndex) = (level, experience, "Ann", 1);
        // These values are saved before reloading into scene 1, so the test expects the match to
        // start from them.
        gm.GetComponent<SaveManager>().SaveGame();
        Game.Reload(1);
        var holder = Game.Find<MatchResultHolder>("js");
        // Setting the points straight to WinTarget ends the match without any play.
        if (win) GameManager.Manager.PlayerPoints = holder.WinTarget;
        else GameManager.Manager.OpponentPoints = holder.WinTarget;
        // The two frames give the game time to react to the reached target before the screen is
        // read.
        Engine.Frames(2);
        return holder.jsym.GetComponent<ResultScreen>();
    }

    [Fact]
    public void FinishedMatchShowsTheResultAndTheMenuShowsTheNewLevel()
    {
        var rs = Finish(2, 40, true);
        var gm = GameManager.Manager;
        Assert.Equal(("win", "win-bg"), (rs.ResultImage.sprite.name, rs.BackgroundImage.sprite.name));
        Assert.Equal(("Ann", gm.OpponentName), (rs.jsname[0].text, rs.jsname[1].text));
        Assert.Equal(("等级：2", "+10"), (rs.PlayerLevelTexts[0].text, rs.ExpChangeTexts[0].text));
        // Substring(3) drops the three-character label before the number, and the opponent level
        // is expected between 0 and 4.
        Assert.InRange(int.Parse(rs.PlayerLevelTexts[1].text.Substring(3)), 0, 4);
        // Trace: 40 experience plus the 10 for a win gives 50, so the slider reads 0.5.
        Assert.Equal(0.5f, rs.ExpSliders[0].value, 3);
        Assert.Equal((gm.PlayerScore.ToString(), gm.OpponentGoals.ToString()), (rs.ScoreTexts[0].text, rs.MatchCountTexts[1].text));
        Assert.Equal("avatar2", rs.PlayerAvatarImages[0].sprite.name);
        Assert.Equal("Ann", GameObject.Find("wftx").transform.Find("mz").GetComponent<Text>().text);
        Assert.Equal(gm.OpponentName, GameObject.Find("dftx").transform.Find("mz").GetComponent<Text>().text);

        gm.ReturnToMenu();
        Engine.Frames(2);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("等级：2", Game.Find<Text>("dj").text);
        Assert.Equal(0.5f, Game.Find<Slider>("jyt").value, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(4, 95, true, 5, 5)]
    [InlineData(4, 3, false, 3, 98)]
    [InlineData(0, 3, false, 0, 98)]
    public void ExperienceWrapsAtAHundredAndTheLevelNeverDropsBelowZero(int level, int experience, bool win, int newLevel, int newExperience)
    {
        // Traces: 95+10 is 105, which wraps to level 5 with 5. 3-5 is -2, which wraps to level 3
        // with 98. At level 0 the level stays 0 but experience still becomes 98.
        var rs = Finish(level, experience, win);
        Assert.Equal(win ? "+10" : "-5", rs.ExpChangeTexts[0].text);
        Assert.Equal((newLevel, newExperience), (GameManager.Manager.dengji, GameManager.Manager.Experience));
        // Reloading the menu scene checks that the new values were saved, not only held in memory.
        Game.Reload(0);
        Assert.Equal((newLevel, newExperience), (GameManager.Manager.dengji, GameManager.Manager.Experience));
    }
}
