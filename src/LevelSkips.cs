/*
 * Manages the in-game level-skip feature, with the skip count, the player's level and the unlock
 * progress all held in PlayerPrefs. Start decides whether the main skip button is usable and shows
 * either the count or, for members, an image. UseLevelSkip checks the rules in CanUseLevelSkip,
 * then marks the level complete, spends a skip and advances progress. It finishes by handing
 * control to the UIManager found at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelSkips : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static LevelSkips Instance;
	UIManager uiManager;

	public Text skipsText;
	public Button levelSkipsButton;
	public Button outOfLevelSkipsButton;
	public Button mainLSButton;
	public GameObject mainLSButtonOn;
	public GameObject mainLSButtonOff;

	public Text levelSkipsButtonText;
	public GameObject skipsImage;
	public bool isLS;

	void Start () {
		
		Instance = this;

		uiManager = FindObjectOfType<UIManager>();
		CheckForLevelSkips();

		// The button is usable only on the furthest level reached in either game type, and never
		// on level 60 or 260. When WCLevel is 4444 the outer test passes but the inner test
		// disables the button.
		if(PlayerPrefs.GetInt("CurrentLevel",1) == PlayerPrefs.GetInt("LevelReached",1) || PlayerPrefs.GetInt("CurrentLevel",1) == PlayerPrefs.GetInt("LevelReached2",201) || PlayerPrefs.GetInt("WCLevel",1) == 4444)
		{
			if(PlayerPrefs.GetInt("CurrentLevel",1) == 60 || PlayerPrefs.GetInt("CurrentLevel",1) == 260 || PlayerPrefs.GetInt("WCLevel",1) == 4444)
			{
				mainLSButton.interactable = false;
				mainLSButtonOff.SetActive(true);
				mainLSButtonOn.SetActive(false);
			}
			else
			{
				mainLSButton.interactable = true;
				mainLSButtonOff.SetActive(false);
				mainLSButtonOn.SetActive(true);
			}
		}
		else
		{
			mainLSButton.interactable = false;
			mainLSButtonOff.SetActive(true);
			mainLSButtonOn.SetActive(false);
		}

		CheckForInfinity();
	}

	void Update () {
	
	}

	public void CheckForLevelSkips()
	{
		// The stored count defaults to 1 when the key is missing. At zero or below, the
		// out-of-skips button replaces the skip button.
		if(PlayerPrefs.GetInt("LevelSkips",1) <= 0)
		{
			levelSkipsButton.gameObject.SetActive(false);
			outOfLevelSkipsButton.gameObject.SetActive(true);
		}
		else
		{
			levelSkipsButton.gameObject.SetActive(true);
			outOfLevelSkipsButton.gameObject.SetActive(false);
		}

		skipsText.text = PlayerPrefs.GetInt("LevelSkips",1).ToString();
	}

	public void CheckForInfinity()
	{
		// When Membership is 1 the number is hidden and skipsImage shown instead. Otherwise only
		// the text is refreshed.
		if(PlayerPrefs.GetInt("Membership", 0) == 1)
		{
			skipsText.gameObject.SetActive(false);
			skipsImage.SetActive(true);
		}
		else
		{
			skipsText.text = PlayerPrefs.GetInt("LevelSkips",1).ToString();
		}
	}

	public void UseLevelSkip(GameObject menu)
	{
		if(CanUseLevelSkip())
		{
			// Writes 1 under the level-number key, the same completion mark that the level-select
			// screen reads to dim finished levels.
			PlayerPrefs.SetInt(PlayerPrefs.GetInt("CurrentLevel",1).ToString(), 1);
			int check = PlayerPrefs.GetInt(PlayerPrefs.GetInt("CurrentLevel",1).ToString(), 0);
			Debug.Log(check);
			PlayerPrefs.SetInt ("LevelSkips", PlayerPrefs.GetInt("LevelSkips", 1) - 1);

			int levelReached = PlayerPrefs.GetInt("CurrentLevel",1);
			if(levelReached < 201)
			{
				// On level 12 with LevelReached 12, this raises LevelReached and CurrentLevel to
				// 13. At level 60 neither value changes.
				if(PlayerPrefs.GetInt("LevelReached",1) < PlayerPrefs.GetInt("CurrentLevel",1) + 1 && PlayerPrefs.GetInt("CurrentLevel",1) < 60)
				{
					levelReached ++;
					
					PlayerPrefs.SetInt("LevelReached", levelReached);

					if(PlayerPrefs.GetInt("CurrentLevel",1) < 60)
					{
						PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel",1) + 1);
					}
				}
			}
			else
			{
				// Unlike the first game type, CurrentLevel advances here whenever it is below 260,
				// even when LevelReached2 is already ahead.
				if(PlayerPrefs.GetInt("LevelReached2",201) < PlayerPrefs.GetInt("CurrentLevel",1) + 1 && PlayerPrefs.GetInt("CurrentLevel",1) < 260)
				{
					levelReached ++;
					PlayerPrefs.SetInt("LevelReached2", levelReached);
				}
				
				if(PlayerPrefs.GetInt("CurrentLevel",1) < 260)
				{
					PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel",1) + 1);
				}
			}

			// The flag is set before the UIManager calls so that it is already true while they
			// run.
			isLS = true;
			uiManager.OnPausePress(menu);
			uiManager.OnNextLevelPress();
		}
	}

	bool CanUseLevelSkip()
	{
		if(PlayerPrefs.GetInt("LevelSkips",1) > 0)
		{
			// A skip needs a positive count and a current level equal to the furthest reached in
			// one of the game types.
			if(PlayerPrefs.GetInt("CurrentLevel",1) == PlayerPrefs.GetInt("LevelReached",1) || PlayerPrefs.GetInt("CurrentLevel",1) == PlayerPrefs.GetInt("LevelReached2",201))
			{
				return true;
			}
		}

		return false;
	}


}
