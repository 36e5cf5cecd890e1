/*
 * Drives the level-select and garage screens through the shared Play harness. Each test boots with
 * stored preference pairs, runs scripted wait, click and swipe steps, then checks the text Run
 * returns, stored preferences, button parts, colours and scene names. Most tests start from the
 * main menu through Open. The Back tests instead reach a screen from inside the game by swiping,
 * to check that leaving returns to the scene the player came from.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreensTests : Play
{
    /// <summary>
    /// The Back tests compare this name with the scene they expect to be showing.
    /// </summary>
    static string Scene() { return SceneManager.GetActiveScene().name; }

    /// <summary>
    /// Appends FirstOpen 4 to the caller's pairs, boots, waits 4.1 seconds before clicking, and
    /// returns the text Run reports after the click, which tests search for label contents.
    /// </summary>
    string Open(string button, params (string key, int value)[] prefs)
    {
        Boot(prefs.Append(("FirstOpen", 4)).ToArray());
        return Run("wait 4.1", "click " + button);
    }

    /// <summary>
    /// Finds a named child of a registered button; the tests check whether its LockedImage,
    /// BoarderImage or LockedButton object is active.
    /// </summary>
    static Transform Part(string button, string child) { return Scenes.buttons[button].button.transform.FindChild(child); }
    static GarageManager Garage() { return Object.FindObjectOfType<GarageManager>(); }

    [Fact]
    public void LevelButtonsPastTheFurthestAreLockedAndSkippedOnesDimmed()
    {
        // With LevelReached 3 and LevelReached2 202, the expected text lists Glide levels 1 to 3
        // and Tiled levels 1 to 2, so G4 and T3 must refuse clicks.
        string screen = Open("Levels", ("LevelReached", 3), ("LevelReached2", 202), ("2", 1), ("WCCompleteCount", 2));
        Assert.Contains("Text: 1 2 3 1 2\n", screen);
        Assert.Contains("wCText: Bonus Puzzles Complete: 2", screen);
        Assert.Contains("G4 can't be pressed now", Run("click G4"));
        Assert.Contains("T3 can't be pressed now", Run("click T3"));
        Assert.True(Part("G4", "LockedImage").gameObject.activeSelf);
        Assert.False(Part("G3", "LockedImage").gameObject.activeSelf);
        // Casting to Color32 turns the float alpha into a 0 to 255 byte: G2 is dimmed to 175,
        // while G3 is fully opaque.
        Assert.Equal(175, ((Color32)Scenes.buttons["G2"].button.GetComponent<Image>().color).a);
        Assert.Equal(255, ((Color32)Scenes.buttons["G3"].button.GetComponent<Image>().color).a);
    }

    [Fact]
    public void PickingALevelOpensItAndTheScreenOpensOnItsTrack()
    {
        // WCLevel starts at 4444, so the later asserts show that picking G2 resets it to 1 and
        // sets CurrentLevel to 2.
        Open("Levels", ("LevelReached", 3), ("WCLevel", 4444));
        Assert.Contains("levelText: Glide | 2", Run("click G2", "wait 1"));
        Assert.Equal(2, Pref("CurrentLevel"));
        Assert.Equal(1, Pref("WCLevel"));

        // With CurrentLevel 201 the screen opens on the Tiled track; each GameType press then
        // switches to the other track.
        Assert.Contains("titleText: Gametype: / Tiled", Open("Levels", ("CurrentLevel", 201)));
        Assert.Contains("titleText: Gametype: / Glide", Run("click GameType"));
        Assert.Contains("titleText: Gametype: / Tiled", Run("click GameType"));
        Assert.Contains("levelText: Tiled | 1", Run("click T1", "wait 1"));
    }

    [Fact]
    public void BackReturnsWhereThePlayerCameFrom()
    {
        Open("Levels");
        Run("click Back");
        Assert.Equal("MainMenu", Scene());

        // Booting without Open's pairs and swiping to LevelSelect from inside the game means Back
        // must show the game's level text rather than the main menu.
        Boot();
        Run("wait 5", "swipe right", "swipe down", "swipe left", "click LevelSelect");
        Assert.Equal("LevelSelect", Scene());
        Assert.Contains("levelText: Glide | 2", Run("click Back", "wait 1"));
    }

    [Fact]
    public void FurthestOpenButtonOfEachUnfinishedTrackIsPunched()
    {
        Open("Levels", ("LevelReached", 3), ("LevelReached2", 205), ("GlideComplete", 1));
        // The punch is timed: at 3 seconds T5 is still at scale 1 (compared to three decimal
        // places), and 0.1 seconds later its scale has changed; G3 stays at 1 because
        // GlideComplete is set.
        Run("wait 3");
        Assert.Equal(1, Scenes.buttons["T5"].button.transform.localScale.x, 3);
        Run("wait 0.1");
        Assert.NotEqual(1, Scenes.buttons["T5"].button.transform.localScale.x, 3);
        Assert.Equal(1, Scenes.buttons["G3"].button.transform.localScale.x, 3);

        // A left swipe on this screen must be recorded by its swipe controller.
        var swipe = Object.FindObjectOfType<LSSwipeController>();
        Run("swipe left");
        Assert.True(swipe.leftSwipe);
    }

    [Fact]
    public void ThemePressRecoloursAndTheGameTakesTheStoredTheme()
    {
        Open("Garage");
        // Before the press no border marks Theme2; afterwards only Theme2's border shows, and the
        // camera, UI text and blockade take colour index 2.
        Assert.False(Part("Theme2", "BoarderImage").gameObject.activeSelf);
        Run("click Theme2");
        Assert.Equal(2, Pref("ThemeInt"));
        Assert.Equal("SelectSound", Garage().GetComponent<AudioSource>().clip.name);
        Assert.True(Part("Theme2", "BoarderImage").gameObject.activeSelf);
        Assert.False(Part("Theme0", "BoarderImage").gameObject.activeSelf);
        Assert.Equal(Scenes.cameraColours[2], Camera.main.backgroundColor);
        Assert.Equal(Scenes.blockadeColours[2], GameObject.FindGameObjectWithTag("UIText").GetComponent<Text>().color);
        Assert.Equal(Scenes.blockadeColours[2], GameObject.FindGameObjectWithTag("Blockade").GetComponent<SpriteRenderer>().color);

        // Starting play keeps the colour, and a level booted with ThemeInt 2 colours its blockade
        // too, so the theme is read from the stored preference.
        Run("click Play", "wait 1");
        Assert.Equal(Scenes.cameraColours[2], Camera.main.backgroundColor);
        Level(2, ("ThemeInt", 2));
        Assert.Equal(Scenes.blockadeColours[2], GameObject.FindGameObjectWithTag("Blockade").GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void BoxPressPicksTheSkinTheGameShows()
    {
        Open("Garage");
        Run("click Box3");
        Assert.Equal(3, Pref("Box"));
        Assert.True(Part("Box3", "BoarderImage").gameObject.activeSelf);
        Assert.False(Part("Box1", "BoarderImage").gameObject.activeSelf);
        Run("click Play", "wait 1");
        // Box 3 must show as the Skin3 sprite on the BoxPip child of the tagged box.
        Assert.Equal("Skin3", GameObject.FindGameObjectWithTag("Box").transform.FindChild("BoxPip").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void LockedThemesAndBoxesOpenTheShopAndUnlockOnlyAfterAnApprovedPurchase()
    {
        Open("Garage");
        // Locked themes and boxes refuse clicks, and so does BoxLock4; ThemeLock3 opens the shop.
        Assert.Contains("Theme3 can't be pressed now", Run("click Theme3"));
        Assert.Contains("Box5 can't be pressed now", Run("click Box5"));
        Assert.Contains("BoxLock4 can't be pressed now", Run("click BoxLock4"));
        Assert.Contains("shopBox: VIP membership", Run("click ThemeLock3"));
        // The first Buy runs without approval, so it fails with PaymentDeclined and Theme3 stays
        // locked; after ApprovePurchasesForTest, the second Buy closes the shop and unlocks Theme5
        // and Box6.
        Run("click Buy");
        Assert.Contains("PurchaseFailureReason: PaymentDeclined", Log());
        Assert.False(Scenes.buttons["Theme3"].button.interactable);

        UnityPurchasing.ApprovePurchasesForTest();
        Assert.DoesNotContain("shopBox", Run("click Buy"));
        Assert.True(Scenes.buttons["Theme5"].button.interactable);
        Assert.True(Scenes.buttons["Box6"].button.interactable);
        Assert.False(Part("Box6", "LockedButton").gameObject.activeSelf);
        Assert.False(Find("shopButton").activeSelf);
        Assert.True(Find("shopButtonSold").activeSelf);
    }

    [Fact]
    public void SwapChangesPanelsAndLeavingFollowsWhereThePlayerCameFrom()
    {
        Open("Garage");
        // Each Swap press switches the panel, and its title alternates between Skins and Themes.
        Assert.Contains("titleText: Skins", Run("click Swap"));
        Assert.Contains("titleText: Themes", Run("click Swap"));
        Run("click Back");
        Assert.Equal("MainMenu", Scene());

        Boot();
        // Reaching the garage from inside the game means Back must return to MainGame rather than
        // the main menu.
        Run("wait 5", "swipe right", "swipe down", "swipe left", "click Garage", "click Back", "wait 1");
        Assert.Equal("MainGame", Scene());
    }
}
