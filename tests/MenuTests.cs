using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>MENU: browsing, unlocking with stars and starting a round, and the rules under them.</summary>
public class MenuTests
{
    private static string Sprite(string name) { return Find<Image>(name).sprite.name; }

    [Fact]
    public void BrowsingFollowsThePanelsAndTheSavedStates()
    {
        Start("MENU");
        // The saved start state: a role at 1 is unlocked and one at 0 is locked; Carol and the
        // bathroom are at 2.
        Assert.Equal(5, PlayerPrefs.GetInt("Stars"));
        Assert.Equal(new[] { 1, 0, 0, 2 }, new[] { "OL", "Daisy", "Eileen", "Carol" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(2, PlayerPrefs.GetInt("GAMESCENE02_BATHROOM"));
        Do("wait 0.1");
        Assert.Equal("5", Find<Text>("Stars").text);
        Assert.Equal("OL", Sprite("PanelRole"));
        Assert.Null(Find("LockRole"));
        Vector3 walkStart = Find("MenuRole").transform.position;

        // The first swipe right keeps the panel on OL and sets the menu role walking.
        Do("swipe right", "wait 1");
        Assert.Equal("OL", Sprite("PanelRole"));
        Do("wait 1.5");
        Assert.NotEqual(walkStart, Find("MenuRole").transform.position);

        Do("swipe right", "wait 1");
        Assert.Equal("Daisy", Sprite("PanelRole"));
        Assert.Equal("X 2", Find<Text>("PriceRole").text);
        Assert.Equal("Daisy", Find<SkinnedMeshRenderer>("Hair").sharedMesh.name);
        Assert.Equal("cloth_Common_CHENYI_01", Find<SkinnedMeshRenderer>("Body").sharedMesh.name);
        Assert.Equal(new[] { "Hips", "Spine", "Head" }, Find<SkinnedMeshRenderer>("Body").bones.Select(b => b.name));

        Do("swipe right", "wait 1", "swipe right", "wait 1");
        Assert.Equal("Carol", Sprite("PanelRole"));
        // A role at state 2 shows as unfinished and has no upward arrow.
        Assert.NotNull(Find("UnfinishedRole"));
        Assert.Null(Find("ButtonUp"));
        // Swiping down from an unfinished role does not reach the outfits.
        Do("swipe down", "wait 1");
        Assert.Equal("Carol", Sprite("PanelRole"));

        Do("swipe left", "wait 1", "swipe down", "wait 1");
        // On the outfit row the role panel is hidden.
        Assert.False(Find<Image>("PanelRole").enabled);
        Assert.Equal("cloth_Common_JINGCHA_01", Sprite("PanelCloth"));
        Assert.Equal("X 50", Find<Text>("PriceCloth").text);

        PlayerPrefs.SetInt("Stars", 9);
        Do("swipe down", "wait 1");
        Assert.Equal("GAMESCENE01_BEDROOM", Sprite("PanelScene"));
        // The star count is read again on the next swipe, so the value changed in prefs shows up.
        Assert.Equal("9", Find<Text>("Stars").text);
        Do("swipe up", "wait 1");
        Assert.Equal("cloth_Common_JINGCHA_01", Sprite("PanelCloth"));
    }

    [Fact]
    public void ADoubleClickOnALockedItemOpensTheUnlockDialog()
    {
        Start("MENU");
        Do("wait 2.1", "home", "wait 0.5");
        // Home on the unlocked OL opens no dialog, so the price text stays empty.
        Assert.Equal("", Find<Text>("UnlockStars").text);

        Do("swipe right", "wait 1", "home");
        Assert.Equal("2", Find<Text>("UnlockStars").text);
        // While the dialog is open the right arrow is hidden and swipes do not turn the panel.
        Assert.Null(Find("ButtonRight"));
        Do("swipe right", "wait 1");
        Assert.Equal("Daisy", Find<Image>("PanelRole").sprite.name);

        Do("look ButtonCancel", "click");
        Assert.Equal("", Find<Text>("UnlockStars").text);
        // Cancel closes the dialog and disables OK's collider, so a gaze cannot confirm it
        // afterwards.
        Assert.False(Find<BoxCollider>("ButtonOK").enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("Daisy"));

        Do("wait 0.5", "home", "look ButtonOK", "click");
        Assert.Equal(1, PlayerPrefs.GetInt("Daisy"));
        // Unlocking Daisy spends her price: 5 - 2 leaves 3 stars.
        Assert.Equal(3, PlayerPrefs.GetInt("Stars"));
        Assert.NotNull(Find("UnlockedRole"));
        Assert.Null(Find("LockRole"));
        Assert.Equal("3", Find<Text>("Stars").text);
        Assert.NotNull(Find("ButtonRight"));

        Do("swipe right", "wait 1", "home", "look ButtonOK", "click");
        // Eileen costs more than the 3 stars left, so nothing is spent and the failure shows for
        // under two seconds.
        Assert.Equal(0, PlayerPrefs.GetInt("Eileen"));
        Assert.Equal(3, PlayerPrefs.GetInt("Stars"));
        Assert.NotNull(Find("UnlockFailedRole"));
        Do("wait 2");
        Assert.Null(Find("UnlockFailedRole"));
    }

    [Fact]
    public void StartSavesTheChoiceAndOpensTheBedroomOrShowsTheFailure()
    {
        Start("MENU", fromWelcome: true);
        Do("wait 2.1", "swipe right", "wait 1", "look ButtonStart", "click");
        // A locked role blocks the start: nothing is saved and the scene stays MENU.
        Assert.NotNull(Find("StartFail"));
        Assert.False(PlayerPrefs.HasKey("ConfirmRole"));
        Assert.Equal("MENU", Scene);

        Do("swipe left", "wait 1", "look ButtonStart", "click");
        Assert.Equal("OL", PlayerPrefs.GetString("ConfirmRole"));
        Assert.Equal("cloth_Common_XIAOFU", PlayerPrefs.GetString("ConfirmCloth"));
        Assert.Equal("GAMESCENE01_BEDROOM", PlayerPrefs.GetString("ConfirmScene"));
        Assert.True(RunUntil(() => Scene == "LOADING", 2));
        Assert.True(RunUntil(() => Scene == "GAMESCENE01_BEDROOM", 10));
        Do("wait 0.5");
        Assert.Equal("OL", Find<SkinnedMeshRenderer>("Hair").sharedMesh.name);
        Assert.Equal("cloth_Common_XIAOFU", Find<SkinnedMeshRenderer>("Body").sharedMesh.name);
        Assert.Empty(Errors);
    }

    [Fact]
    public void UnlockSpendsStarsOnlyWhenThereAreEnough()
    {
        Start("MENU");
        MenuPlayer player = Find<MenuPlayer>("Menu");
        // A price above the 5 saved stars fails; exactly 5 succeeds and leaves 0.
        Assert.False(player.Unlock("Eileen", 6));
        Assert.True(player.Unlock("Eileen", 5));
        Assert.Equal(0, PlayerPrefs.GetInt("Stars"));
        Assert.Equal(1, PlayerPrefs.GetInt("Eileen"));
        // A price of 0 succeeds even with 0 stars; after DeleteAll the same call fails.
        Assert.True(player.Unlock("Carol", 0));

        PlayerPrefs.DeleteAll();
        Assert.False(player.Unlock("Carol", 0));
    }

    [Fact]
    public void AStartNeedsRoleOutfitAndSceneAllUnlocked()
    {
        Start("MENU");
        MenuControls menu = Find<MenuControls>("Menu");
        Assert.True(menu.CanStartGame(out RoleName role, out ClothName cloth, out GameSceneName scene));
        Assert.Equal((RoleName.OL, ClothName.cloth_Common_XIAOFU, GameSceneName.GAMESCENE01_BEDROOM), (role, cloth, scene));

        // A chosen outfit at state 2 blocks the start, yet it is still given out in cloth.
        PlayerPrefs.SetInt("cloth_Common_XIAOFU", 2);
        Assert.False(menu.CanStartGame(out role, out cloth, out scene));
        Assert.Equal(ClothName.cloth_Common_XIAOFU, cloth);
        PlayerPrefs.DeleteAll();
        Assert.False(menu.CanStartGame(out role, out cloth, out scene));
    }
}
