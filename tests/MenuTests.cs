/*
 * Checks the menu scene's settings and their persistence: sound, avatar, name, level and
 * experience, screen scaling, the group link and the start button. Game.Reload loads scene 0 again
 * without resetting the engine or the save folder. Anything it shows afterwards must therefore
 * come from what was saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SoundToggleSwapsTheSpriteSilencesTheMusicAndIsSaved()
    {
        Game.Open(0);
        var gm = GameManager.Manager;
        Assert.Equal("sound-on", gm.SoundToggleImage.sprite.name);
        // Turning sound off swaps the sprite and disables the camera's music source. After a
        // reload both come back in the off state from the save.
        gm.ToggleSound();
        Engine.Frame();
        Assert.Equal("sound-off", gm.SoundToggleImage.sprite.name);
        Assert.False(Game.Find<AudioSource>("Main Camera").enabled);

        Game.Reload(0);
        Assert.False(GameManager.Manager.SoundOn);
        Assert.Equal("sound-off", GameManager.Manager.SoundToggleImage.sprite.name);
        Assert.False(Game.Find<AudioSource>("Main Camera").enabled);
    }

    [Fact]
    public void PickedAvatarIsShownMarkedAndSavedOnClose()
    {
        Game.Open(0);
        var tx = Game.Find<touxian>("tx");
        Assert.Equal("avatar1", tx.lb[0].GetComponent<Image>().sprite.name);
        tx.dakailb();
        Engine.Frame();
        Assert.True(tx.txym.activeSelf);
        Assert.Equal(tx.lb[0].transform.position, GameObject.Find("xxk").transform.position);

        // Index 2 shows avatar3, so the sprite names count from 1. The marker xxk moves onto the
        // chosen entry.
        tx.lb[2].GetComponent<AvatarOption>().Select();
        Engine.Frame();
        Assert.Equal(2, GameManager.Manager.AvatarIndex);
        Assert.Equal(tx.lb[2].transform.position, GameObject.Find("xxk").transform.position);
        Assert.Equal("avatar3", Game.Find<Image>("tx").sprite.name);
        // Nothing is saved explicitly in this test, so the reload's AvatarIndex of 2 shows that
        // closing the list stores the choice.
        tx.guanbilb();
        Assert.False(tx.txym.activeSelf);

        Game.Reload(0);
        Assert.Equal(2, GameManager.Manager.AvatarIndex);
        Assert.Equal("avatar3", Game.Find<Image>("tx").sprite.name);
    }

    [Fact]
    public void TypedNameIsMirroredAndTheSavedOneSeedsTheField()
    {
        Game.Open(0);
        Game.Find<InputField>("srk").text = "Ann";
        // The field is read on a frame. Before Engine.Frame, neither the name text nor rwname
        // would carry the typed value.
        Engine.Frame();
        Assert.Equal(("Ann", "Ann"), (Game.Find<Text>("name").text, GameManager.Manager.rwname));
        GameManager.Manager.GetComponent<SaveManager>().SaveGame();

        Game.Reload(0);
        Assert.Equal("Ann", Game.Find<InputField>("srk").text);
    }

    [Fact]
    public void LevelAndExperienceAreShown()
    {
        Game.Open(0);
        GameManager.Manager.dengji = 3;
        // Experience 45 is shown as slider value 0.45. The level and experience reach the texts
        // only through the save and reload.
        GameManager.Manager.Experience = 45;
        GameManager.Manager.GetComponent<SaveManager>().SaveGame();
        Game.Reload(0);
        Assert.Equal("等级：3", Game.Find<Text>("dj").text);
        Assert.Equal(0.45f, Game.Find<Slider>("jyt").value, 3);
    }

    [Fact]
    public void ScreenScalerScalesByTheScreenSize()
    {
        (Screen.width, Screen.height) = (540, 1140);
        // 540 is half of 1080, so the button is scaled to 0.5 and its anchored position halves to
        // (270, 570). The finally block restores the screen size even if Open throws, so later
        // tests start with the usual size.
        try { Game.Open(0); }
        finally { (Screen.width, Screen.height) = (1080, 2280); }
        var button = GameObject.Find("ksyx").transform;
        Assert.Equal((270f, 570f), (((RectTransform)button).anchoredPosition.x, ((RectTransform)button).anchoredPosition.y));
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), button.localScale);
    }

    [Fact]
    public void GroupLinkIsHandedToOpenURL()
    {
        Game.Open(0);
        // Clearing the stored URL first proves this call is what set it.
        Application.openedURL = null;
        GameManager.Manager.OpenGroupLink();
        Assert.Equal("https://community.example/join?k=group", Application.openedURL);
    }

    [Fact]
    public void StartGameSavesPicksAMatchSceneAndLoadsTheLoadingScene()
    {
        Game.Open(0);
        GameManager.Manager.Coins = 7;
        // The coin count survives StartGame's save. The next match index is drawn from 1 to 9, and
        // the loading scene is active one frame later.
        GameManager.Manager.StartGame();
        Engine.Frame();
        Assert.Equal("jzym", SceneManager.GetActiveScene().name);
        Assert.InRange(Globe.nextSceneIndex, 1, 9);
        Assert.Equal(7, GameManager.Manager.Coins);
    }
}
