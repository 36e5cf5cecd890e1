/*
 * Runs the garage screen where the player picks a theme and a box skin. On start it locks the
 * entries beyond the free ones unless the Membership preference is set, highlights the saved
 * choices, pops the buttons in with DOTween and starts a looping shake of the shop button. Button
 * handlers write the choice to PlayerPrefs and then re-run the matching Select method, so the
 * border highlight follows the stored value rather than the click. Leaving goes through
 * OutOfGarageTransition, which blocks input, animates the UI away for 0.6 seconds and then loads a
 * scene by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class GarageManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake to whichever instance woke last.
	/// </summary>
	public static GarageManager Instace;

	MembershipManager membershipManager;

	Camera mainCamera;
	public GameObject noTouchCanvas;

	public Button[] themeButtons;
	public Button[] boxButtons;

	public GameObject[] sectionTitles;

	public RectTransform shopMoveTween;

	public GameObject backButton;
	public GameObject changeMenuButton;
	public GameObject lsButton;
	public GameObject titleText;
	public GameObject shopButton;
	public GameObject shopButtonSold;

	public GameObject themePanel;
	public GameObject boxPanel;
	public GameObject topBar;
	public GameObject bottomBar;
	public GameObject divider;
	public RectTransform backTween;
	public RectTransform titleTween;
	public RectTransform lsTween;
	public RectTransform shopTween;
	public RectTransform topMidTween;
	public RectTransform bottomMidTween;
	public RectTransform bottomBarTween;
	

	public AudioClip[] sounds;
	private AudioSource audioSource;

	public GameObject world1;
	public GameObject world2;
	public RectTransform leftTween;
    public RectTransform rightTween;
    public RectTransform middleTween;

    /// <summary>
    /// Start turns this on only after its own SelectBoxButton and SelectThemeButton calls, so the
    /// initial highlighting plays no sound.
    /// </summary>
    bool canSound;
    /// <summary>
    /// True while world1 is centred; each OnSwapGaragePanelPress flips it.
    /// </summary>
    bool isWorld1 = true;

    /// <summary>
    /// Read by ShopTweenTimer once per cycle, right after its 4-second wait, so setting it false
    /// stops the loop at that check rather than mid-animation.
    /// </summary>
    public bool canShopTween = true;

	void Awake(){
		Instace = this;
	}

	void Start () {
		membershipManager = FindObjectOfType<MembershipManager>();
		CheckForMembership();

		audioSource = GetComponent<AudioSource>();

		mainCamera = Camera.main;

		// audioSource is fetched before these calls, and with canSound still false they only set
		// the borders.
		SelectBoxButton ();
		SelectThemeButton ();
		canSound = true;
		ShopTween ();

		foreach (Button button in themeButtons) {
			// From() makes each button start at scale 0.1 and grow back to its scene scale over
			// 0.4 seconds.
			button.gameObject.transform.DOScale (0.1f, 0.4f).From ();
		}

		foreach (Button button in boxButtons) {
			button.gameObject.transform.DOScale (0.1f, 0.4f).From ();
		}
	}
	
	void Update () {
	
	}

	public void ShopTween(){
		StartCoroutine (ShopTweenTimer());
	}

	/// <summary>
	/// One cycle lasts about 8.1 seconds: a 4 s wait, a 1 s slide 6 units left with a 25 degree
	/// tilt, an instant jump 12 units right, a 1 s slide 6 units left back to the start, then 2 s
	/// at rest; the net movement is zero.
	/// </summary>
	IEnumerator ShopTweenTimer(){
		while (true) {
			yield return new WaitForSeconds (4);
			if(canShopTween == false) break;
			shopButton.transform.DOMove (new Vector3 (-6, 0, 0), 1).SetRelative ().SetEase (Ease.InExpo);
			shopButton.transform.DORotate (new Vector3 (0, 0, 25), 0.2f, RotateMode.Fast).SetEase (Ease.InOutExpo).SetRelative ();
			// The button cannot be pressed while it is away from its resting place, and it is
			// re-enabled once it is back.
			shopButton.GetComponent<Button> ().transition = Selectable.Transition.None;
			shopButton.GetComponent<Button> ().interactable = false;
			yield return new WaitForSeconds(1);
			// A zero-duration move teleports the button to 6 units right of its start, so the next
			// slide of -6 lands it exactly where it began.
			shopButton.transform.DOMove (new Vector3 (12, 0, 0), 0).SetRelative().SetEase (Ease.InSine);
			yield return new WaitForSeconds (0.1f);
			shopButton.transform.DOMove (new Vector3 (-6, 0, 0), 1).SetRelative ().SetEase (Ease.OutExpo);
			yield return new WaitForSeconds(1);
			shopButton.transform.DORotate (new Vector3 (0, 0, -25), 0.2f, RotateMode.Fast).SetEase (Ease.InOutExpo).SetRelative ();
			shopButton.GetComponent<Button> ().interactable = true;
			shopButton.GetComponent<Button> ().transition = Selectable.Transition.ColorTint;
			yield return new WaitForSeconds (2);
		}

	}

	public void OnSwapGaragePanelPress (){
		audioSource.clip = sounds [0];
		audioSource.Play ();

		// From the themes view, world1 slides to the left anchor and world2 to the middle; the
		// else branch moves world1 back to the middle and world2 out to the right anchor.
		if (isWorld1 == true) {
            world1.transform.DOMove(leftTween.position, 0.4f);
            world2.transform.DOMove(middleTween.position, 0.4f);
	        titleText.GetComponent<Text>().text = "Skins";
	        isWorld1 = false;
		}
		else{
            world1.transform.DOMove(middleTween.position, 0.4f);
	        world2.transform.DOMove(rightTween.position, 0.4f);
            titleText.GetComponent<Text>().text = "Themes";
            isWorld1 = true;
        }
	}

	public void OnLockedButtonPress(){
		membershipManager.OnShopPress (membershipManager.shopBox);
	}

	/// <summary>
	/// Without membership, themes from index 3 on and boxes from index 4 on are locked, so indexes
	/// 0–2 and 0–3 stay free. Every button needs a child named LockedButton. The shop button and
	/// the sold marker show the opposite states of the same flag.
	/// </summary>
	public void CheckForMembership (){
		for (int i = 0; i < themeButtons.Length; i++) {
			if (i >= 3 && PlayerPrefs.GetInt ("Membership", 0) == 0) {
				themeButtons [i].interactable = false;
				themeButtons [i].transform.FindChild ("LockedButton").gameObject.SetActive (true);
			} else {
				themeButtons [i].interactable = true;
				themeButtons [i].transform.FindChild ("LockedButton").gameObject.SetActive (false);
			}

			if (PlayerPrefs.GetInt ("Membership", 0) == 0) {
				shopButton.SetActive (true);
				shopButtonSold.SetActive (false);
			} else {
				shopButton.SetActive (false);
				shopButtonSold.SetActive (true);
			}
		}

		for (int i = 0; i < boxButtons.Length; i++) {
			if (i >= 4 && PlayerPrefs.GetInt ("Membership", 0) == 0) {
				boxButtons [i].interactable = false;
				boxButtons [i].transform.FindChild ("LockedButton").gameObject.SetActive (true);
			} else {
				boxButtons [i].interactable = true;
				boxButtons [i].transform.FindChild ("LockedButton").gameObject.SetActive (false);
			}
		}
	}

	public void FadeOut(){
		foreach (GameObject obj in sectionTitles) {
			obj.transform.GetComponent<Text> ().DOFade (0, 0.2f);
		}
	}

	public void SelectBoxButton(){
		if (canSound == true) {
			audioSource.clip = sounds [1];
			audioSource.Play ();
		}

		for (int i = 0; i < boxButtons.Length; i++) {
			// Matches the button's GameObject name against the stored Box value as text, which
			// defaults to 1; for example, Box=3 lights BoarderImage only on the button named "3".
			if (boxButtons [i].name == PlayerPrefs.GetInt ("Box", 1).ToString()) {
				boxButtons [i].transform.FindChild ("BoarderImage").gameObject.SetActive (true);
			}
			else{
				boxButtons [i].transform.FindChild ("BoarderImage").gameObject.SetActive (false);
			}
		}
	}

	public void SelectThemeButton(){
		if (canSound == true) {
			audioSource.clip = sounds [1];
			audioSource.Play ();
		}
		Debug.Log ("Worked");
		for (int i = 0; i < themeButtons.Length; i++) {
			// Theme button names are parsed as integers, so each one must be named with a number
			// or int.Parse throws; ThemeInt defaults to 0.
			if (int.Parse(themeButtons[i].name) == PlayerPrefs.GetInt("ThemeInt", 0)) {
				themeButtons [i].transform.FindChild ("BoarderImage").gameObject.SetActive (true);
			}
			else{
				themeButtons [i].transform.FindChild ("BoarderImage").gameObject.SetActive (false);
			}
		}
	}

	public void OnChangeThemePress (int theme){
		// The choice is stored first, then the ThemeParent on this GameObject is told to change
		// theme, and the borders are refreshed.
		PlayerPrefs.SetInt ("ThemeInt", theme);
		GetComponent<ThemeParent> ().ChangeTheme();
		SelectThemeButton ();
	}

	public void OnChangeBoxPress (int box){
		PlayerPrefs.SetInt ("Box", box);
		SelectBoxButton ();
	}

	public void OnButtonPress (string scene){
		StartCoroutine (OutOfGarageTransition (scene));
	}

	void ScaleButtons(float time){
		foreach (Button button in themeButtons) {
			button.gameObject.transform.DOScale (0, time);
		}

		foreach (Button button in boxButtons) {
			button.gameObject.transform.DOScale (0, time);
		}
	}

	IEnumerator OutOfGarageTransition (string scene){
		audioSource.clip = sounds [0];
		audioSource.Play ();
		// Blocks further presses during the exit animation; it is not turned off here because a
		// new scene loads afterwards.
		noTouchCanvas.SetActive (true);
		FadeOut ();
		ScaleButtons (0.4f);
		// Stops any running shop button tweens before the bars move away.
		shopButton.transform.DOKill ();

		topBar.transform.DOMove (titleTween.position, 0.6f);
		bottomBar.transform.DOMove (bottomBarTween.position, 0.6f);

		yield return new WaitForSeconds (0.6f);

		// The requested scene is used only when LastScene is MainMenu, which is also the default
		// when it is unset; otherwise the scene is always MainGame.
		if (PlayerPrefs.GetString ("LastScene", "MainMenu") == "MainMenu") {
			StartCoroutine (LoadMainGameAsync (scene));
		}
		else{
			StartCoroutine (LoadMainGameAsync ("MainGame"));
		}
	}

	public void ButtonAnimation(Button button){
		
	}

	IEnumerator LoadMainGameAsync(string scene){
		// Only the name MainGame is recognised and loads build index 5; every other name loads
		// build index 1.
		if (scene == "MainGame") {
			AsyncOperation async = SceneManager.LoadSceneAsync(5);
			yield return async;
		} else {
			AsyncOperation async = SceneManager.LoadSceneAsync(1);
			yield return async;
		}
	}
}
