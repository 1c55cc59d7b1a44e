/*
 * Walks the path from menu to match. StartGame switches to the loading scene, which draws an
 * opponent name from PlayerNames, shows both names and counts its percent text up. It then
 * activates the scene recorded in Globe.nextSceneIndex, and the opponent stays the same.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void LoadingPicksAnOpponentFillsTheBarAndOpensTheMatch()
    {
        Game.Open(0);
        GameManager.Manager.rwname = "Ann";
        GameManager.Manager.StartGame();
        Engine.Frames(2);
        var opponent = GameManager.Manager.OpponentName;
        Assert.Contains(opponent, GameManager.Manager.GetComponent<PlayerNames>().names);
        Assert.Equal(("Ann", opponent), (Game.Find<Text>("wfmz").text, Game.Find<Text>("dfmz").text));
        int next = Globe.nextSceneIndex;

        // The status text is checked one frame after the bar reads 100%, while jzym is still the
        // active scene. The switch to the recorded match scene then has to come within 150 frames.
        Assert.True(Engine.RunUntil(() => Game.Find<Text>("bfb").text == "100%", 1000));
        Engine.Frame();
        Assert.Equal("加载中。。。", Game.Find<Text>("zt").text);
        Assert.Equal("jzym", SceneManager.GetActiveScene().name);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == next, 150));
        Assert.Equal(opponent, GameManager.Manager.OpponentName);
        Assert.Empty(Engine.Exceptions);
    }
}
