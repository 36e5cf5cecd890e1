/*
 * Drives the level-select screen, which holds two rows of level buttons, one for each game type,
 * and reads progress from PlayerPrefs. Start unlocks and tints the buttons and may switch the view
 * to the second game type. Every few seconds FixedUpdate bounces the button of the furthest level
 * reached. Choosing a level or pressing back runs one shared exit coroutine, which stops the
 * bounce, plays exit tweens and a sound, waits 0.6 seconds and then loads a scene asynchronously
 * by build index. The isWorld1 field records which panel is centred, and ChangeGameType toggles
 * it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class LevelSelectScript : MonoBehaviour {

	public GameObject noTouchCanvas;
	public Button[] levelButtons;
	public Button[] level2Buttons;
	public Text wCText;
	public Sprite lockedImage;
	public GameObject[] sectionTitles;
	public GameObject[] extras;
	public GameObject backButton;
	public GameObject titleText;
	public GameObject bronzeStar;
	public GameObject silverStar;
	public GameObject goldStar;
	public GameObject boarderImage;
	public GameObject shopButton;
	public GameObject topBar;

	public RectTransform backTween;
	public RectTransform titleTween;
	public RectTransform shopTween;
	public RectTransform topBarTween;

	/// <summary>
	/// Seconds between bounces of the current-level buttons; FixedUpdate compares it with the time
	/// it has built up.
	/// </summary>
	public float timer = 4;
	private float time;
	/// <summary>
	/// Set to false by OutOfLSTransition, so no bounce starts once the exit animation has begun.
	/// </summary>
	private bool canPunch = true;
	public AudioClip[] sounds;

	private AudioSource audioSource;

	public GameObject world1;
	public GameObject world2;
	public RectTransform leftTween;
	public RectTransform middleTween;
	public RectTransform rightTween;

	/// <summary>
	/// True while world1 sits at middleTween; each ChangeGameType call flips it and slides the
	/// panels the other way.
	/// </summary>
	private bool isWorld1 = true;

	void Start () {
	
		audioSource = GetComponent<AudioSource>();

		// Level numbers above 200 belong to the second game type, so a stored CurrentLevel of 205
		// makes the screen open with the second panel centred. Passing 2 selects the instant,
		// silent branch.
		if(PlayerPrefs.GetInt("CurrentLevel",1) > 200)
		{
			ChangeGameType(2);
		}

		SetLevelButtons();
		CheckWCCompleteCount();
	}

	void FixedUpdate () {
		// Builds up elapsed time until it reaches timer, then resets to 0 after each bounce.
		time += Time.deltaTime;
		if(time >= timer && canPunch)
		{
			Debug.Log("Punched");
			if(PlayerPrefs.GetInt("GlideComplete", 0) != 1)
			{
				// The index is the reached level minus one, so LevelReached 5 bounces
				// levelButtons[4]. The bounce stops once GlideComplete is 1.
				levelButtons[PlayerPrefs.GetInt("LevelReached",1) - 1].gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.1f), 0.4f, 4,0.4f).SetEase(Ease.InOutSine);
			}
			if(PlayerPrefs.GetInt("TileComplete",0) != 1)
			{
				// Second-type levels are numbered from 201, so LevelReached2 203 maps to
				// level2Buttons[2].
				level2Buttons[PlayerPrefs.GetInt("LevelReached2",201) - 201].gameObject.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.1f), 0.4f, 4,0.4f).SetEase(Ease.InOutSine);
			}
			time = 0;
		}
	}

	void CheckWCCompleteCount()
	{
		wCText.text = "Bonus Puzzles Complete: " + PlayerPrefs.GetInt("WCCompleteCount", 0);
	}

	public void SetLevelButtons()
	{
		int levelReached = PlayerPrefs.GetInt("LevelReached",1);
		int levelReached2 = PlayerPrefs.GetInt("LevelReached2",201);

		for(int i = 0; i < levelButtons.Length; i ++)
		{
			// Button i stands for level i + 1. With levelReached 3, buttons 0 to 2 stay playable
			// and button 3 (level 4) is locked by turning off interaction, clearing its label and
			// showing its LockedImage child.
			if(i + 1 > levelReached)
			{
				levelButtons[i].interactable = false;
				levelButtons[i].transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
				levelButtons[i].transform.FindChild("LockedImage").gameObject.SetActive(true);
			}
			// A PlayerPrefs key named after the level number and set to 1 marks that level
			// complete. The button's alpha then drops to 175 out of 255.
			if(PlayerPrefs.GetInt((i + 1).ToString(),0) == 1)
			{
				Debug.Log("Got Here" + i);
				Color32 boarder = levelButtons[i].GetComponent<Image>().color;
				boarder.a = 175;
				levelButtons[i].GetComponent<Image>().color = boarder;
			}
			
			// The integer overload of Random.Range excludes its upper bound, so this gives 1 or 2.
			// The delay below is therefore 0 or 0.1 seconds, which staggers the buttons.
			float randVal = Random.Range(1, 3);
			
			// From() makes each button grow from scale 0.1 up to its scene scale over 0.4 seconds.
			levelButtons[i].transform.DOScale(0.1f, 0.4f).From().SetDelay((randVal/10) - 0.1f);
		}

		for(int i = 0; i < level2Buttons.Length; i ++)
		{
			// Same locking rule offset by 200. With levelReached2 at 201, only level2Buttons[0]
			// stays playable.
			if(i + 201 > levelReached2)
			{
				level2Buttons[i].interactable = false;
				level2Buttons[i].transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
				level2Buttons[i].transform.FindChild("LockedImage").gameObject.SetActive(true);
			}
			if(PlayerPrefs.GetInt((i + 201).ToString(),0) == 1)
			{
				Debug.Log("Got Here" + i);
				Debug.Log("Got Here" + i);
				Color32 boarder = level2Buttons[i].GetComponent<Image>().color;
				boarder.a = 175;
				level2Buttons[i].GetComponent<Image>().color = boarder;
			}
			
			float randVal = Random.Range(1, 3);
			level2Buttons[i].transform.DOScale(0.1f, 0.4f).From().SetDelay((randVal/10) - 0.1f);
		}
	}

	/// <summary>
	/// When cam is 1 the method plays sounds[0] and slides both panels over 0.4 seconds. Any other
	/// value moves them with zero duration, which Start uses to set the view without a sound. In
	/// both cases the current panel goes left and the other comes to the middle, or back again.
	/// </summary>
	public void ChangeGameType(int cam)
	{
		if(cam == 1)
		{
			audioSource.clip = sounds[0];
			audioSource.Play();

			if(isWorld1)
			{
				world1.transform.DOMove(leftTween.position, 0.4f);
				world2.transform.DOMove(middleTween.position, 0.4f);
				titleText.GetComponent<Text>().text = "Gametype:\nTiled";
				isWorld1 = false;
			}
			else
			{
				world1.transform.DOMove(middleTween.position, 0.4f);
				world2.transform.DOMove(rightTween.position, 0.4f);
				titleText.GetComponent<Text>().text = "Gametype:\nGlide";
				isWorld1 = true;
			}
		}
		else
		{
			if(isWorld1)
			{
				world1.transform.DOMove(leftTween.position, 0);
				world2.transform.DOMove(middleTween.position, 0);
				titleText.GetComponent<Text>().text = "Gametype:\nTiled";
				isWorld1 = false;
			}
			else
			{
				world1.transform.DOMove(middleTween.position, 0);
				world2.transform.DOMove(rightTween.position, 0);
				titleText.GetComponent<Text>().text = "Gametype:\nGlide";
				isWorld1 = true;
			}
		}
	}

	public void OnBackPress()
	{
		StartCoroutine(OutOfLSTransition("MainMenu"));
	}

	/// <summary>
	/// Fades the section titles to transparent and shrinks the extras to nothing. It is called as
	/// part of the exit transition.
	/// </summary>
	public void FadeOut()
	{	
		foreach(GameObject item in sectionTitles)
		{
			item.transform.GetComponent<Text>().DOFade(0, 0.4f);
		}

		foreach(GameObject item in extras)
		{
			item.transform.DOScale(0, 0.6f);	
		}
	}

	IEnumerator OutOfLSTransition(string scene)
	{
		// Activates noTouchCanvas and disables the bounce before any exit tween starts.
		noTouchCanvas.SetActive(true);
		canPunch = false;

		for(int i = 0; i < levelButtons.Length; i ++)
		{
			float randVal = Random.Range(1, 3);
			levelButtons[i].transform.DOScale(0, 0.4f).SetDelay((randVal/10) - 0.1f);
		}

		for(int i = 0; i < level2Buttons.Length; i ++)
		{
			float randVal = Random.Range(1, 3);
			level2Buttons[i].transform.DOScale(0, 0.4f).SetDelay((randVal/10) - 0.1f);
		}

		topBar.transform.DOMove(topBarTween.position, 0.6f);
		FadeOut();
		boarderImage.transform.DOScale(new Vector3(1.1f,1.1f,1.1f), 0.6f);

		// Both LastScene branches pick the same clip: sounds[0] for "MainMenu" and sounds[1] for
		// any other scene name.
		if(PlayerPrefs.GetString("LastScene","MainMenu") == "MainGame")
		{
			if(scene == "MainMenu")
			{
				audioSource.clip = sounds[0];
				audioSource.Play();
			}
			else
			{
				audioSource.clip = sounds[1];
				audioSource.Play();
			}
		}
		else
		{
			Debug.Log("Was Here");
			if(scene == "MainMenu")
			{
				audioSource.clip = sounds[0];
				audioSource.Play();
			}
			else
			{
				audioSource.clip = sounds[1];
				audioSource.Play();
			}
		}

		// This wait matches the 0.6-second top-bar, border and extras tweens, so the scene loads
		// only after they finish.
		yield return new WaitForSeconds(0.6f);
		// When LastScene is "MainGame", pressing back also loads MainGame. Only otherwise does
		// back return to MainMenu. Choosing a level always sets WCLevel to 1 before loading
		// MainGame.
		if(PlayerPrefs.GetString("LastScene","MainMenu") == "MainGame")
		{
			if(scene == "MainMenu")
			{
				StartCoroutine(LoadMainGameAsync("MainGame"));
			}
			else
			{
				PlayerPrefs.SetInt("WCLevel", 1);
				StartCoroutine(LoadMainGameAsync("MainGame"));
			}
		}
		else
		{
			Debug.Log("Was Here");
			if(scene == "MainMenu")
			{
				StartCoroutine(LoadMainGameAsync("MainMenu"));
			}
			else
			{
				PlayerPrefs.SetInt("WCLevel", 1);
				StartCoroutine(LoadMainGameAsync("MainGame"));
			}
		}
	}

	/// <summary>
	/// Stores the chosen level for the game scene to read, then runs the shared exit transition.
	/// </summary>
	public void LevelSelect(int level)
	{
		PlayerPrefs.SetInt("CurrentLevel", level);
		StartCoroutine(OutOfLSTransition("MainGame"));
	}

	/// <summary>
	/// Loads by build index: index 5 for "MainGame" and index 1 for any other name.
	/// </summary>
	private IEnumerator LoadMainGameAsync(string scene)
	{
		if(scene == "MainGame")
		{
			AsyncOperation async = SceneManager.LoadSceneAsync(5);
			yield return async;
		}
		else
		{
			AsyncOperation async = SceneManager.LoadSceneAsync(1);
			yield return async;
		}

	}
}
