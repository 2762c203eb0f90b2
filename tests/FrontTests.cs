using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Xunit;
using static Game;

/// <summary>WELCOME, LOADING, GUIDE, the music that lives on, and the two ways of choosing a button.</summary>
public class FrontTests
{
    [Fact]
    public void GazingAtAWelcomeButtonFillsItAndLoadsItsSceneThroughLoading()
    {
        Start("WELCOME");
        Do("wait 1", "look ButtonGUIDE", "wait 0.5");
        // Half a second of gaze leaves the fill partway, and the scene stays WELCOME, so nothing
        // confirms before the fill is full.
        Assert.InRange(Find<Image>("ButtonGUIDEFill").fillAmount, 0.2f, 0.9f);
        Assert.Equal("WELCOME", Scene);

        Assert.True(RunUntil(() => Scene == "LOADING", 4));
        Do("wait 0.1");
        string tip = Find<Text>("TipsText").text;
        Assert.StartsWith("Tip:", tip);
        // The null-conditional keeps the wait polling while ProgressText does not exist yet,
        // instead of throwing.
        Assert.True(RunUntil(() => Host.Find("ProgressText")?.GetComponent<Text>().text == "100 %", 8));
        Assert.True(RunUntil(() => Scene == "GUIDE", 3));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AGazeThatLeavesEarlyDrainsTheFillWithoutConfirming()
    {
        Start("WELCOME");
        Do("wait 1", "look ButtonMENU", "wait 0.5", "look ButtonGUIDE", "wait 0.1");
        Image fill = Find<Image>("ButtonMENUFill");
        Assert.InRange(fill.fillAmount, 0.01f, 0.5f);
        Do("wait 1");
        // A second later the fill has drained to exactly zero and nothing was confirmed.
        Assert.Equal(0f, fill.fillAmount);
        Assert.Equal("WELCOME", Scene);
    }

    [Fact]
    public void InClickModeOnlyAClickConfirmsAndBackLoadsTheControlsScene()
    {
        Start("GUIDE", fromWelcome: true);
        // Coming from WELCOME puts GUIDE in click mode, so three seconds of gaze alone must not
        // confirm.
        Do("wait 1", "look ButtonBack", "wait 3");
        Assert.Equal("GUIDE", Scene);
        Do("click");
        Assert.True(RunUntil(() => Scene == "LOADING", 2));

        Start("GUIDE", fromWelcome: true);
        Do("wait 1", "back");
        Assert.Equal("LOADING", Scene);
        // Going back records WELCOME as the music player's scene while LOADING is still showing.
        Assert.Equal(GameSceneName.WELCOME, MusicPlayerControls.s_Instance._sceneName);
        Assert.True(RunUntil(() => Scene == "WELCOME", 10));

        // Back on WELCOME has nowhere to return to and asks the engine to quit.
        Do("wait 1", "back");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void MusicLivesOnFadesAndPlaysByIndex()
    {
        Start("GUIDE", fromWelcome: true);
        MusicPlayerControls music = MusicPlayerControls.s_Instance;
        Do("wait 2.1");
        Assert.Equal(1f, music.audioSource.volume);

        music.PlayMusicByIndex(3);
        Assert.Equal("Music3_MiniGame", music.audioSource.clip.name);
        // An index past the end leaves the current clip playing.
        music.PlayMusicByIndex(9);
        Assert.Equal("Music3_MiniGame", music.audioSource.clip.name);
        music.FadeOut(1);
        Do("wait 0.5");
        // Halfway through a one-second fade the volume is near half.
        Assert.InRange(music.audioSource.volume, 0.3f, 0.7f);
        Do("wait 0.6");
        Assert.Equal(0f, music.audioSource.volume);

        music.DelayPlayMusicByIndex(1, 1, 2);
        // With these arguments the clip is unchanged at 0.9 s and has switched, at full volume, by
        // 2.1 s.
        Do("wait 0.9");
        Assert.Equal("Music3_MiniGame", music.audioSource.clip.name);
        Do("wait 1.2");
        Assert.Equal("Music2_Game", music.audioSource.clip.name);
        Assert.Equal(1f, music.audioSource.volume);

        Do("back");
        Assert.True(RunUntil(() => Scene == "WELCOME", 10));
        Do("wait 0.1");
        // Returning to WELCOME keeps the same player instance, so the music does not restart.
        Assert.Same(music, MusicPlayerControls.s_Instance);
    }

    [Fact]
    public void GuidePagesTurnBySwipeAndButtonsAndTheArrowsHideAtTheEnds()
    {
        Start("GUIDE");
        Image page = Find<Image>("GuidePage");
        Do("wait 1");
        // The first page has no Previous arrow.
        Assert.Null(Find("ButtonPrevious"));

        Do("swipe left", "wait 0.2");
        Assert.Equal("GuidePage1", page.sprite.name);
        Do("swipe left", "wait 0.2");
        Assert.Equal("GuidePage2", page.sprite.name);
        Assert.NotNull(Find("ButtonPrevious"));

        Do("wait 1", "look ButtonNext", "click", "wait 1");
        Assert.Equal("GuidePage3", page.sprite.name);
        Assert.Null(Find("ButtonNext"));
        // A swipe past the last page leaves the page where it is.
        Do("swipe left", "wait 1");
        Assert.Equal("GuidePage3", page.sprite.name);

        Do("look ButtonPrevious", "click", "wait 1", "swipe right", "wait 1");
        Assert.Equal("GuidePage1", page.sprite.name);
        Assert.Null(Find("ButtonPrevious"));
        Assert.NotNull(Find("ButtonNext"));
    }
}
