/*
 * Fetches a version number from versionURL and downloads the matching asset bundle from puzzleURL,
 * then creates the board in LevelContainer and opens the WC screen through MainMenuManager. Awake
 * starts a version check that only raises IsNewPuzzle when the remote number differs from the
 * stored CurrentWCVersion. A button press disables the WC button, then goes down an offline path
 * or an online version check, and both end in DownloadAsset. Each failure re-enables the button
 * and shows a message in the network box. The version field and the PlayerPrefs keys
 * CurrentWCVersion, IsNewPuzzle, IsFirstTime and WCLevel tie these steps together.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AssetLoader : MonoBehaviour
{
    public static AssetLoader Instance;

    public string puzzleURL;
    public string versionURL;
    private string AssetName;
    private AssetBundle bundle;
    /// <summary>
    /// Picks both the bundle requested from AssetBundleManager and the asset name inside it, so it
    /// must match the published bundle.
    /// </summary>
    private int version = 1;
    private AssetBundleCreateRequest bundleRequest;
    private UnityWebRequest request;

    void Awake()
    {
        Instance = this;
        StartCoroutine(GetVersionNumberOnOpen());
    }
    // Start is called before the first frame update
    void Start()
    {
        AssetName = "WeeklyChallenge";
        // The same default of 31 is used in both version checks, so an empty store is treated as
        // version 31. Start runs before GetVersionNumberOnOpen resumes from its download wait, so
        // a successful fetch overrides this value.
        version = PlayerPrefs.GetInt("CurrentWCVersion", 31);
    }

    void OnDisable()
    {

    }

    public void DownloadAssetPress()
    {
        // Blocks repeat presses while a check or download is in progress; every failure path
        // restores ColorTint and interactable.
        MainMenuManager.Instance.wCButton.GetComponent<Button>().transition = Selectable.Transition.None;
        MainMenuManager.Instance.wCButton.GetComponent<Button>().interactable = false;
        if ( Application.internetReachability == NetworkReachability.NotReachable)
        {
            // IsFirstTime stays 0 until a bundle download succeeds once, so a first offline press
            // can only show the error.
            if (PlayerPrefs.GetInt("IsFirstTime", 0) == 0)
            {
                MainMenuManager.Instance.wCButton.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
                MainMenuManager.Instance.wCButton.GetComponent<Button>().interactable = true;
                MainMenuManager.Instance.networkText.GetComponent<Text>().text = "CAN'T CONNECT:\n\nPLEASE CHECK YOUR INTERNET CONNECTION";
                MainMenuManager.Instance.OnInfoPress(MainMenuManager.Instance.networkBox);
            }
            else
            {
                Debug.Log("No net BUT DOWNLOADED");
                DownloadAsset(false);
            }
        } else
        {
            StartCoroutine(GetVersionNumber());
        }
    }

    public IEnumerator GetVersionNumberOnOpen()
    {
        using (WWW www = new WWW(versionURL))
        {
            yield return www;
            int temp;
            if (www.error != null || !Int32.TryParse(www.text, out temp))
            {
                Debug.Log("Not Found");
                yield break;
            }
            Debug.Log("Found");
            version = temp;
            // Only flags the new puzzle and leaves CurrentWCVersion unchanged, so the later
            // GetVersionNumber still sees the mismatch and downloads.
            if (PlayerPrefs.GetInt("CurrentWCVersion", 31) != temp)
            {
                PlayerPrefs.SetInt("IsNewPuzzle", 1);
            } 
        }
    }
    public IEnumerator GetVersionNumber()
    {
        using (WWW www = new WWW(versionURL))
        {
            yield return www;
            int temp;
            if (www.error != null || !Int32.TryParse(www.text, out temp))
            {
                MainMenuManager.Instance.wCButton.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
                MainMenuManager.Instance.wCButton.GetComponent<Button>().interactable = true;
                MainMenuManager.Instance.networkText.GetComponent<Text>().text = "DOWNLOAD FAILED:\n\nPLEASE CHECK BACK LATER";
                MainMenuManager.Instance.OnInfoPress(MainMenuManager.Instance.networkBox);

                Debug.Log("Not Found");
                yield break;
            } 
            Debug.Log("Found");
            version = temp;
            // A matching version reuses what is loaded; a different one is stored first and then
            // forces a fresh download.
            if(PlayerPrefs.GetInt("CurrentWCVersion", 31) == temp)
            {
                DownloadAsset(false);
            } else
            {
                PlayerPrefs.SetInt("CurrentWCVersion", temp);
                PlayerPrefs.SetInt("IsNewPuzzle", 1);
                DownloadAsset(true);
            }
            Debug.Log(temp.ToString());
        }
    }

    public void DownloadAsset(bool isNewPuzzle)
    {
        if(!isNewPuzzle)
        {
            // A board already in LevelContainer skips the download and goes straight to the WC
            // screen.
            if (LevelContainer.Instance.currentWeeklyChallengeBoard == null)
            {
                // A download starts only when no bundle is held.
                if (!bundle)
                {
                    StartCoroutine(DownloadAssetBundle());
                }
                Debug.Log("Not Loaded Yet");
            }
            else
            {
                PlayerPrefs.SetInt("WCLevel", 4444);
                MainMenuManager.Instance.OnButtonPress("WC");
                Debug.Log("Already Loaded");
            }
        } else
        {
            if (!bundle)
            {
                StartCoroutine(DownloadAssetBundle());
            }
        }
        
    }
    IEnumerator DownloadAssetBundle()
    {
        // Waits for AssetBundleManager to finish before asking it for the bundle with the same URL
        // and version.
        yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(puzzleURL, version));
        bundle = AssetBundleManager.getAssetBundle(puzzleURL, version);

        if (bundle != null)
        {
            // Records that a bundle has been obtained, which enables the offline path in
            // DownloadAssetPress.
            PlayerPrefs.SetInt("IsFirstTime", 1);
            Debug.Log("Download Success");
        }
        else
        {
            MainMenuManager.Instance.wCButton.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
            MainMenuManager.Instance.wCButton.GetComponent<Button>().interactable = true;
            MainMenuManager.Instance.networkText.GetComponent<Text>().text = "DOWNLOAD FAILED:\n\nPLEASE CHECK BACK LATER";
            MainMenuManager.Instance.OnInfoPress(MainMenuManager.Instance.networkBox);
            Debug.Log("Download Failed");
            yield break;
        }
        // Creating Object
        LevelContainer.Instance.currentWeeklyChallengeBoard = Instantiate(bundle.LoadAsset(AssetName + version.ToString()), Vector3.zero, Quaternion.identity) as GameObject;
        // The asset is named AssetName plus version, e.g. WeeklyChallenge31 for version 31.
        // DontDestroyOnLoad keeps the board alive through the screen change started below.
        DontDestroyOnLoad(LevelContainer.Instance.currentWeeklyChallengeBoard);
        PlayerPrefs.SetInt("WCLevel", 4444);
        MainMenuManager.Instance.OnButtonPress("WC");
        // Passing false keeps objects already loaded from the bundle, including the instantiated
        // board.
        bundle.Unload(false);
    }

    public void SetInfoText(string text)
    {
    }
}
