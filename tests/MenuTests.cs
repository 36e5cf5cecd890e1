/*
 * Drives the MainMenu scene on a save marked as already opened. The tests check that its buttons
 * load their scenes and that push setup and device links are logged. They also check that the
 * bonus puzzle downloads from a local Server, falls back to its cache or reports a network
 * failure, and that the menu's animations and camera fit behave.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static string Scene() { return SceneManager.GetActiveScene().name; }

    string Menu(params (string key, int value)[] prefs)
    {
        // FirstOpen 4 is appended to every save, and 4.1 s passes before the menu is tested.
        Boot(prefs.Append(("FirstOpen", 4)).ToArray());
        return Run("wait 4.1");
    }

    [Fact]
    public void LaterLaunchesOpenTheMenuWhoseButtonsLoadTheirScenes()
    {
        Menu(("WCLevel", 4444));
        Assert.Equal("MainMenu", Scene());
        Assert.Equal("MainMenu", PlayerPrefs.GetString("LastScene", ""));
        // Each button gets a fresh menu; Play ends in MainGame, which shows Glide 1 after a
        // further second.
        foreach (var (button, scene) in new[] { ("Levels", "LevelSelect"), ("Garage", "Garage"), ("Play", "MainGame") })
        {
            Menu(("WCLevel", 4444));
            Run("click " + button);
            Assert.Equal(scene, Scene());
        }
        Assert.Contains("levelText: Glide | 1", Run("wait 1"));
    }

    [Fact]
    public void PushIsInitialisedWhenTheMenuStarts()
    {
        Menu();
        // The three push calls must appear in this order.
        Assert.Contains("OneSignal.StartInit: YOUR_ONESIGNAL_APP_ID\nOneSignal.HandleNotificationOpened: HandleNotificationOpened\nOneSignal.EndInit", Log());
    }

    [Fact]
    public void BonusPuzzleDownloadsPlaysAndCountsOncePerNewPuzzle()
    {
        using (var server = new Server())
        {
            Scenes.server = server.url;
            Menu();
            // Traced: a new puzzle is flagged and CurrentWCVersion starts at 31; Bonus downloads
            // version 32, shows its tutorial and refuses Skip. Playing the same puzzle again logs
            // Already Loaded and leaves WCCompleteCount at 1.
            Assert.Equal(1, Pref("IsNewPuzzle"));
            Assert.Equal(31, Pref("CurrentWCVersion", 31));
            string screen = Run("click Bonus");
            Assert.Equal(32, Pref("CurrentWCVersion"));
            Assert.Contains("levelText: Bonus Puzzle", screen);
            Assert.Contains("tutorialPanelWC: A new bonus puzzle", screen);
            Assert.Contains("Skip can't be pressed now", Run("click Skip"));
            Run("click TutorialClose", "swipe right", "swipe down", "swipe left", "swipe up", "swipe right");
            Assert.Equal("Bonus Puzzle\nComplete!", UIManager.Instance.finishText.text);
            Assert.Equal(1, Pref("WCCompleteCount"));

            Run("click MainMenu", "wait 1", "click Bonus");
            Assert.Contains("Already Loaded", Log());
            Run("swipe right", "swipe down", "swipe left", "swipe up", "swipe right");
            Assert.Equal("Bonus Puzzle\nComplete!", UIManager.Instance.finishText.text);
            Assert.Equal(1, Pref("WCCompleteCount"));
        }
    }

    [Fact]
    public void BonusPuzzleWithTheServerDownSaysTheDownloadFailed()
    {
        Menu();
        // With no server set the download fails, and the Bonus button stays usable.
        Assert.Contains("networkText: DOWNLOAD FAILED: /  / PLEASE CHECK BACK LATER", Run("click Bonus"));
        Assert.True(Find("wCButton").GetComponent<Button>().interactable);
        Assert.DoesNotContain("networkText", Run("click NetworkOK"));
    }

    [Fact]
    public void BonusPuzzleOfflineBeforeAnyDownloadCannotConnect()
    {
        Menu();
        Host.internetReachability = NetworkReachability.NotReachable;
        Assert.Contains("networkText: CAN'T CONNECT", Run("click Bonus"));
        Assert.True(Find("wCButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void BonusPuzzleOfflineAfterADownloadOpensFromTheCache()
    {
        using (var server = new Server())
        {
            Scenes.server = server.url;
            Menu();
            Run("click Bonus");
        }
        // The server is disposed and the same save folder is rebooted, so the offline click can
        // only open the puzzle cached by the earlier download.
        Shell.Boot(save);
        Run("wait 4.1");
        Host.internetReachability = NetworkReachability.NotReachable;
        Assert.Contains("levelText: Bonus Puzzle", Run("click Bonus", "wait 1"));
    }

    [Fact]
    public void LinksAndSharingGoThroughTheDevice()
    {
        Menu();
        Run("click Email", "click Twitter", "click Facebook", "click Rate", "click MusicLink", "click Share");
        string log = Log();
        // Each link is only logged by Application.OpenURL; the mail link carries the SystemInfo
        // model and operating system, URL-escaped.
        Assert.Contains("Application.OpenURL: mailto:feedback@mail.example?subject=Feedback%2fSuggestions&body=%0a%0a%0a%0aStand-in%20Phone%0a%0aOS%3a%20Android%20OS%20(stand-in)%0a%0a\n", log);
        foreach (string url in new[] { "https://www.twitter.com/", "https://www.facebook.com/", "https://play.google.com/" })
            Assert.Contains("Application.OpenURL: " + url + "\n", log);
        Assert.Contains("putExtra(EXTRA_SUBJECT, A sliding puzzle for you)", log);
        Assert.Contains("putExtra(EXTRA_TEXT, Slide the box, cover every tile.)", log);
        Assert.Contains("android.content.Intent.setType(text/plain)", log);
    }

    [Fact]
    public void SpinnerDecorationAndMenuBoxMoveAsTheyShould()
    {
        Menu();
        // No trail box exists at first; one appears by 0.9 s at x -2 and is destroyed by 2.25 s.
        Assert.Null(GameObject.Find("TrailBox(Clone)"));
        Run("wait 0.9");
        GameObject trail = GameObject.Find("TrailBox(Clone)");
        Assert.Equal(-2, trail.transform.position.x);
        Run("wait 1.35");
        Assert.True(trail == null);

        GameObject spinner = GameObject.FindGameObjectWithTag("Spinner");
        float unitsPerPixel = 2 * Camera.main.orthographicSize / UnityEngine.Screen.height;
        Vector3 at = spinner.transform.position;
        float turned = Find("Decoration").transform.eulerAngles.z;
        // The spinner's world position is converted to pixels as in the MainGame tap test; the tap
        // turns it to 270 degrees and turns Decoration a further 50.
        Run("tap " + (540 + at.x / unitsPerPixel) + " " + (960 + at.y / unitsPerPixel));
        Assert.Equal(270, spinner.transform.eulerAngles.z, 3);
        Assert.Equal(turned + 50, Find("Decoration").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void MenuCameraFitsItsDesignArea()
    {
        Menu();
        // Traced: 524/4/30 is about 4.367, times 524/544 gives 4.206, and dividing by the
        // 1080/1920 aspect gives about 7.478.
        Assert.Equal(524f / 4 / 30 * (524f / 544) / (1080f / 1920), Camera.main.orthographicSize, 3);
    }
}
