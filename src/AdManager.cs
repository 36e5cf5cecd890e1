/*
 * Shows Unity Ads placements and turns a fully watched rewarded ad into one more stored level
 * skip. HandleAdResult is the rewarded ad's callback. A finished view bumps the LevelSkips
 * PlayerPrefs count and asks LevelSkips.Instance to refresh, while skipped or failed views are
 * only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set only in Start, so it stays null until this component's Start has run, and the last
    /// instance to start replaces any earlier one.
    /// </summary>
    public static AdManager Instance;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowRewardAd()
    {
        // If the placement is not ready, nothing is shown and no callback fires, so no skip is
        // granted.
        if(Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions {resultCallback = HandleAdResult };
            Advertisement.Show("rewardedVideo" , options);
        }
    }

    public void Show5SecVideoAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("video");
        }
    }

public void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // With no saved count the default of 1 plus 1 stores 2; otherwise the stored count
                // grows by one.
                Debug.Log("Player Earned 1 Level Skip");
                // Code Executes after the AD
                PlayerPrefs.SetInt("LevelSkips", PlayerPrefs.GetInt("LevelSkips",1) + 1);
                // Runs after the PlayerPrefs write so LevelSkips reads the updated count;
                // LevelSkips.Instance must already be set.
                LevelSkips.Instance.CheckForLevelSkips();
                break;
            case ShowResult.Skipped:
                Debug.Log("Player Skipped Ad");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad Failed");
                break;

        }
    }

}
