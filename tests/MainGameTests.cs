/*
 * Plays MainGame through the Play helpers: Boot or Level starts a save, optionally at a given
 * level and with prefs, and Run feeds commands such as waits, swipes, keys and clicks, then
 * returns a text rendering of the screen. The tests check that text, live scene objects, saved
 * prefs through Pref, and Player.log through Log, where the stubbed ads, store and Android intents
 * record their calls.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainGameTests : Play
{
    static GameObject Box(string tag = "Box") { return GameObject.FindGameObjectWithTag(tag); }
    static bool Shown(string name) { return Find(name).activeInHierarchy; }
    /// <summary>
    /// The Image color goes through Color32, so alpha is compared as a byte from 0 to 255; the
    /// sound test treats 75 as dimmed and 255 as full.
    /// </summary>
    static byte Alpha(string name) { return ((Color32)Find(name).GetComponent<Image>().color).a; }

    [Fact]
    public void BlockadeTakesItsTileOffTheGroundCount()
    {
        Level(2);
        // With the blockade's cell not counted, level 2 has 5 ground tiles, and level 1's three
        // swipes still clear it.
        Assert.Equal(5, Object.FindObjectOfType<BoardSpawn>().groundTileCount);
        Assert.Contains("Glide 2 / Complete!", Run("swipe right", "swipe down", "swipe left"));
    }

    [Fact]
    public void WarpPairSendsTheBoxToItsPartnerOnceThenBothAreGone()
    {
        Level(3);
        // Read before the swipe, because the swipe destroys both warps; the box ends two units
        // past the partner, checked to three decimals.
        Vector3 partner = GameObject.FindGameObjectWithTag("Warp2").transform.position;
        string screen = Run("swipe right");
        Assert.Null(GameObject.FindGameObjectWithTag("Warp1"));
        Assert.Null(GameObject.FindGameObjectWithTag("Warp2"));
        Assert.Equal(partner.x + 2, Box().transform.position.x, 3);
        Assert.Contains("Glide 3 / Complete!", screen);
    }

    [Fact]
    public void InvertedBoxMovesAgainstTheSwipe()
    {
        Level(4);
        float start = Box("Box2").transform.position.x;
        Assert.Contains("Glide 4 / Complete!", Run("swipe right"));
        // The clone name confirms the inverted prefab, and the right swipe has moved it two units
        // left.
        Assert.Equal("InvertedBox(Clone)", Box("Box2").name);
        Assert.Equal(start - 2, Box("Box2").transform.position.x, 3);
    }

    [Fact]
    public void NoTrailBoxMovesWithoutLayingTrail()
    {
        Level(5);
        GameObject noTrail = Box("Box2");
        float start = noTrail.transform.position.x;
        Run("swipe right");
        Assert.Equal(start + 2, noTrail.transform.position.x, 3);
        // It moved two units yet laid no trail; three more swipes then finish the level.
        Assert.Equal(0, noTrail.GetComponent<BoxController>().trailTileCount);
        Assert.Contains("Glide 5 / Complete!", Run("swipe left", "swipe down", "swipe left"));
    }

    [Fact]
    public void TwoBoxesMoveOnOneSwipeAndWinTogether()
    {
        Level(6);
        Assert.Contains("Glide 6 / Complete!", Run("swipe right"));
        // One swipe moved both boxes, each laying two trail tiles, and that single swipe won the
        // level.
        Assert.Equal(2, Box().GetComponent<BoxController>().trailTileCount);
        Assert.Equal(2, Box("Box2").GetComponent<BoxController>().trailTileCount);
    }

    [Fact]
    public void KeysMoveLikeSwipes()
    {
        Boot();
        Run("wait 5");
        // Keys d, s and a give right, down and left, the same path that wins level 1 by swipes.
        Assert.Contains("Glide 1 / Complete!", Run("key d", "key s", "key a"));
    }

    [Fact]
    public void TiledBoxMovesOneCellASwipeAndWinsTiledOne()
    {
        // Level 201 opens as Tiled 1; its box moves one unit a swipe, and winning records 202 in
        // LevelReached2, which is kept apart from Glide's LevelReached.
        Assert.Contains("levelText: Tiled | 1", Level(201));
        float start = Box().transform.position.x;
        Run("swipe right");
        Assert.Equal(start + 1, Box().transform.position.x, 3);
        Run("swipe right", "swipe down", "swipe left", "swipe left");
        Assert.Equal("Tiled 1\nComplete!", UIManager.Instance.finishText.text);
        Assert.Equal(202, Pref("LevelReached2"));
        Assert.Equal(202, Pref("CurrentLevel"));
    }

    [Fact]
    public void LastLevelOfEachTrackShowsTheEndGameButton()
    {
        // 260 is the last Tiled level and 60 the last Glide level: winning either shows
        // endGameButton, sets that track's complete flag and keeps progress at the last level
        // instead of one past it.
        Level(260);
        Run("swipe right", "swipe down", "swipe left");
        Assert.True(Shown("endGameButton"));
        Assert.False(Shown("finishPlayButton"));
        Assert.Equal(1, Pref("TileComplete"));
        Assert.Equal(260, Pref("CurrentLevel"));

        Level(60);
        Run("swipe right");
        Assert.True(Shown("endGameButton"));
        Assert.Equal(1, Pref("GlideComplete"));
        Assert.Equal(60, Pref("LevelReached"));
    }

    [Fact]
    public void NextOpensTheNextBoardAndReplayTheOneJustWon()
    {
        Boot();
        Run("wait 5", "swipe right", "swipe down", "swipe left");
        Assert.Contains("levelText: Glide | 2", Run("click Next"));
        Assert.Contains("#X", Run("show"));

        Run("swipe right", "swipe down", "swipe left");
        // Replay reopens level 2 without advancing CurrentLevel; a direct NextLevel call then
        // loads a board whose box has laid no trail.
        Run("click Replay", "wait 1");
        Assert.Contains("levelText: Glide | 2", Run("show"));
        Assert.Equal(2, Pref("CurrentLevel"));

        GameManager.Instance.NextLevel();
        Assert.Equal(0, Box().GetComponent<BoxController>().trailTileCount);
    }

    [Fact]
    public void SceneButtonsFadeTheBoardThenLoadTheirScene()
    {
        Boot();
        Run("wait 5", "swipe right", "swipe down", "swipe left");
        // Pressed directly through Scenes.buttons; 0.3 s later a ground tile is part-way shrunk,
        // and 0.5 s after that Garage is active, with LastScene saved as MainGame.
        Scenes.buttons["Garage"].press();
        Host.RunSeconds(0.3f);
        GameObject ground = GameObject.Find("GroundTile(Clone)");
        Assert.InRange(ground.transform.localScale.x, 0.01f, 0.99f);
        Run("wait 0.5");
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
        Assert.Equal("MainGame", PlayerPrefs.GetString("LastScene", ""));

        Boot();
        Run("wait 5", "click Pause");
        Scenes.buttons["Home"].press();
        // One frame is enough, because a load takes effect at the end of the frame.
        Host.RunFrames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EveryFourteenthWinOrScenePressShowsTheVideoToNonMembers()
    {
        // Traced: the win raises 12 to 13 and shows no video; the MainMenu click is the
        // fourteenth, shows the video and resets the counter to 0. For a member at 13, the win
        // also resets it to 0, but the log still holds only the one earlier video line.
        Level(1, ("AdCountFinished", 12));
        Run("swipe right", "swipe down", "swipe left");
        Assert.Equal(13, Pref("AdCountFinished"));
        Assert.DoesNotContain("Advertisement.Show: video", Log());
        Run("click MainMenu");
        Assert.Contains("Advertisement.Show: video", Log());
        Assert.Equal(0, Pref("AdCountFinished"));

        Level(1, ("AdCountFinished", 13), ("Membership", 1));
        Run("swipe right", "swipe down", "swipe left");
        Assert.Equal(0, Pref("AdCountFinished"));
        Assert.Equal(1, Log().Split("Advertisement.Show: video").Length - 1);
    }

    [Fact]
    public void PauseMenuStopsMovesUntilClosedAndItsRestartReloads()
    {
        Boot();
        Run("wait 5");
        Vector3 start = Box().transform.position;
        Assert.Contains("pauseText: Paused", Run("click Pause", "swipe right"));
        // The swipe made while paused left the box where it was.
        Assert.Equal(start, Box().transform.position);
        Assert.DoesNotContain("Paused", Run("click Resume"));
        Assert.Equal("ButtonSound", UIManager.Instance.GetComponent<AudioSource>().clip.name);
        Run("swipe right");
        Assert.NotEqual(start, Box().transform.position);

        Run("click Pause", "click PauseRestart", "wait 1");
        // PauseRestart reloads the level, so the box is back at its start with no trail.
        Assert.Equal(start, Box().transform.position);
        Assert.Equal(0, Box().GetComponent<BoxController>().trailTileCount);
    }

    [Fact]
    public void LevelSkipSpendsASkipAndOpensTheNextLevel()
    {
        Boot();
        // A fresh save holds one skip; using it sets LevelSkips to 0 and the pref keyed 1 to 1,
        // and opens level 2.
        Assert.Contains("skipsText: 1", Run("wait 5", "click Skip"));
        Assert.Contains("levelText: Glide | 2", Run("click UseSkip", "wait 1"));
        Assert.Equal(0, Pref("LevelSkips", 1));
        Assert.Equal(1, Pref("1"));
        Assert.Equal(2, Pref("LevelReached"));

        Run("click Skip");
        Assert.False(Shown("levelSkipsButton"));
        // The ad stub always finishes, so the rewarded video grants one skip and the use button
        // comes back.
        Assert.Contains("skipsText: 1", Run("click SkipAd"));
        Assert.Contains("Advertisement.Show: rewardedVideo", Log());
        Assert.Equal(1, Pref("LevelSkips"));
        Assert.True(Shown("levelSkipsButton"));
    }

    [Fact]
    public void LevelSkipIsRefusedOffTheFurthestLevelAndOnEachTracksLast()
    {
        // Refused cases: level 1 while level 5 has been reached, level 60 as Glide's last, and
        // level 260 as Tiled's last.
        foreach (var prefs in new[] { new[] { ("CurrentLevel", 1), ("LevelReached", 5) }, new[] { ("CurrentLevel", 60), ("LevelReached", 60) },
            new[] { ("CurrentLevel", 260), ("LevelReached2", 260) } })
        {
            Boot(prefs);
            Assert.Contains("Skip can't be pressed now", Run("wait 5", "click Skip"));
        }
    }

    [Fact]
    public void MembershipIsBoughtOnlyWhenTheStoreApproves()
    {
        Boot();
        Assert.Contains("VIP membership", Run("wait 5", "click VIP"));
        Assert.Equal("ButtonSound", UIManager.Instance.GetComponent<AudioSource>().clip.name);
        // Before approval the store declines, so Membership stays 0; Restore only logs a failure
        // on Android.
        Run("click Buy");
        Assert.Contains("PurchaseFailureReason: PaymentDeclined", Log());
        Assert.Equal(0, Pref("Membership"));
        Run("click Restore");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Log());

        UnityPurchasing.ApprovePurchasesForTest();
        // Once approved, Buy grants membership and 4444 skips, swaps in vipButtonSold, shows
        // skipsImage in place of the count and closes the VIP panel.
        string screen = Run("click Buy");
        Assert.Equal(1, Pref("Membership"));
        Assert.Equal(4444, Pref("LevelSkips"));
        Assert.False(Shown("vipButton"));
        Assert.True(Shown("vipButtonSold"));
        Assert.False(Find("skipsText").activeSelf);
        Assert.True(Find("skipsImage").activeSelf);
        Assert.DoesNotContain("VIP membership", screen);
    }

    [Fact]
    public void TutorialsShowOnceEachInOrderOfProgress()
    {
        Boot();
        // Tutorial holds progress: at 0, level 1 shows the swipe tutorial; level 13 shows
        // blockades only at 1, and level 27 shows warps at 2 and raises it to 3. Tiled 1 keys its
        // own tutorial on Tutorial2.
        Assert.Contains("tutorialPanel: Swipe", Run("wait 5"));
        Assert.DoesNotContain("tutorialPanel", Run("click TutorialClose"));
        Boot(("Tutorial", 1));
        Assert.DoesNotContain("tutorialPanel", Run("wait 5"));

        Assert.DoesNotContain("tutorialPanel2", Level(13));
        Assert.Contains("tutorialPanel2: Blockades", Level(13, ("Tutorial", 1)));
        Assert.Contains("tutorialPanel3: Warps", Level(27, ("Tutorial", 2)));
        Assert.Equal(3, Pref("Tutorial"));
        Assert.Contains("tutorialPanel5: Tiled", Level(201));
        Assert.DoesNotContain("tutorialPanel5", Level(201, ("Tutorial2", 1)));
    }

    [Fact]
    public void SoundAndMusicButtonsToggleDimAndAreRemembered()
    {
        Boot();
        Run("wait 5", "click Sound", "click Music");
        // Muting zeroes the listener and the music source and dims both buttons to alpha 75, which
        // survives a Restart; unmuting restores 1, 0.2 and 255.
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, MainAudioManager.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(75, Alpha("soundMuteButton"));
        Run("click Restart", "wait 1");
        Assert.Equal(75, Alpha("soundMuteButton"));
        Assert.Equal(75, Alpha("musicMuteButton"));
        Run("click Sound", "click Music");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0.2f, MainAudioManager.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(255, Alpha("musicMuteButton"));
    }

    [Fact]
    public void ShareCapturesThePanelFreeScreenAndSendsTheIntent()
    {
        Boot();
        Run("wait 5", "swipe right", "swipe down", "swipe left");
        Scenes.buttons["Share"].press();
        // finishBox is hidden for the capture and shown again a frame later; a single PNG,
        // identified by its signature bytes, lands in the save folder, and its file URI goes into
        // the intent.
        Assert.False(Shown("finishBox"));
        Host.RunFrames(1);
        Assert.True(Shown("finishBox"));
        string png = Directory.GetFiles(save, "*.png").Single();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        string log = Log();
        Assert.Contains("putExtra(EXTRA_SUBJECT, Can you cover every tile?)", log);
        Assert.Contains("putExtra(EXTRA_TEXT, I just cleared a level of this sliding puzzle.)", log);
        Assert.Contains("putExtra(EXTRA_STREAM, parse(file://" + png + "))", log);

        Object.FindObjectOfType<ShareGameWScreenshot>().CallAndroidChooser();
        // Splitting on the chooser call and subtracting 1 counts its occurrences: the share plus
        // this direct call make 2.
        Assert.Equal(2, Log().Split("startActivity(createChooser(android.content.Intent").Length - 1);
    }

    [Fact]
    public void GameScreenStartsItsFaceBlinkShareAndFingerLoops()
    {
        Boot();
        Run("wait 6.3");
        // After 6.3 s the face is one of UIManager.faces, the eyes are mid-blink, the share button
        // is tilted between 1 and 45 degrees, and the finger is right of startTween.
        Assert.Contains(UIManager.Instance.faceImage.sprite, UIManager.Instance.faces);
        Assert.True(Shown("eyeClosed"));
        Assert.False(Shown("eyeOpen"));
        Assert.InRange(Find("shareButton").transform.eulerAngles.z, 1f, 45f);
        Assert.True(Find("fingerImage").transform.position.x > Find("startTween").transform.position.x);
    }

    [Fact]
    public void CameraFitsTheDesignSizeToTheScreen()
    {
        Boot();
        Run("wait 5");
        // Traced on the default 1080x1920 screen: 540/4/30 = 4.5, times 540/740 gives 3.284, and
        // dividing by the 0.5625 aspect gives about 5.838. A 1920x1080 screen expects only
        // 740/4/30, about 6.167.
        Assert.Equal(540f / 4 / 30 * (540f / 740) / (1080f / 1920), Camera.main.orthographicSize, 3);
        Level(3);
        Assert.Equal(700f / 4 / 30 * (700f / 960) / (1080f / 1920), Camera.main.orthographicSize, 3);
        Boot();
        Host.screenWidth = 1920;
        Host.screenHeight = 1080;
        Run("wait 5");
        Assert.Equal(740f / 4 / 30, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void SwipeOnReleaseCountsOnlyQuickLongSwipes()
    {
        Boot();
        Run("wait 5");
        var swipe = Object.FindObjectOfType<SwipeScriptTemp>();
        swipe.canSwipe = true;
        // canSwipe is set by hand so the raw touches are judged: 300 px held for 30 frames and a
        // quick 40 px both fail to count, and only the scripted swipe sets both flags.
        Host.FeedTouch(TouchPhase.Began, 500, 900);
        Host.RunFrames(30);
        Host.FeedTouch(TouchPhase.Ended, 200, 900);
        Host.FeedTouch(TouchPhase.Began, 500, 900);
        Host.FeedTouch(TouchPhase.Ended, 460, 900);
        Host.RunFrames(5);
        Assert.False(swipe.leftSwipe);
        Run("swipe left");
        Assert.True(swipe.leftSwipe);
        Assert.True(swipe.leftSwipe2);
    }

    [Fact]
    public void TapSelectsOnlyTheBoxTaggedBox()
    {
        Level(6);
        var game = GameManager.Instance;
        // Twice the orthographic size spans the screen height in world units, and the screen
        // centre is at pixel 540, 960.
        float unitsPerPixel = 2 * Camera.main.orthographicSize / UnityEngine.Screen.height;
        foreach (string tag in new[] { "Box2", "Box" })
        {
            game.selectedBox = null;
            Vector3 at = Box(tag).transform.position;
            Host.FeedTouch(TouchPhase.Began, 540 + at.x / unitsPerPixel, 960 + at.y / unitsPerPixel);
            Host.RunFrames(1);
            game.CheckForBoxTouch();
            // Only the box tagged Box gets selected; tapping Box2 leaves selectedBox null.
            Assert.Equal(tag == "Box" ? Box() : null, game.selectedBox);
        }
    }
}
