/*
 * Slides a shop menu up to the middle anchor to open it and down to the bottom anchor to close it,
 * then hides the shared shop canvas. Garage handlers also play the garage click sound; the MG
 * handlers do not. Closing first reruns the membership checks. The managers are found in Start, so
 * the handlers need Start to have run.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MembershipManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one stored.
	/// </summary>
	public static MembershipManager Instance;

	public GameObject shopCanvas, shopBox, thankYouBox;

	public RectTransform middleTween, bottomTween;

	private GarageManager garageManager;
	private GameManager gameManager;

	void Awake () {
		Instance = this;
	}

	void Start () {
		garageManager = FindObjectOfType<GarageManager> ();
		gameManager = FindObjectOfType<GameManager> ();
	}

	void Update () {

	}

	public void OnMembershipPress()
	{
		IAPManager.Instance.BuyMembership ();
	}

	public void OnShopPress(GameObject menu)
	{
		// This class clears the flag here and never sets it back.
		GarageManager.Instace.canShopTween = false;

		garageManager.GetComponent<AudioSource> ().clip = garageManager.sounds [0];
		garageManager.GetComponent<AudioSource> ().Play ();

		shopCanvas.SetActive (true);
		menu.SetActive (true);

		menu.transform.DOMove (middleTween.position, 0.6f).SetEase(Ease.InOutBack);
	}

	public void OnShopPressMG(GameObject menu)
	{
		shopCanvas.SetActive (true);
		menu.SetActive (true);

		menu.transform.DOMove (middleTween.position, 0.6f).SetEase(Ease.InOutBack);
	}

	public void OnExitPress(GameObject menu)
	{
		garageManager.CheckForMembership ();

		StartCoroutine (ShopCloseTimer (menu));
	}

	public void OnExitPressMG(GameObject menu)
	{
		gameManager.CheckForMembership ();
		
		// Only the MG exit refreshes level skips.
		LevelSkips.Instance.CheckForLevelSkips ();

		StartCoroutine (ShopCloseTimerMG (menu));
	}

	IEnumerator ShopCloseTimer(GameObject menu)
	{
		garageManager.GetComponent<AudioSource> ().clip = garageManager.sounds [0];
		garageManager.GetComponent<AudioSource> ().Play ();

		menu.transform.DOMove (bottomTween.position, 0.6f).SetEase(Ease.InOutBack);

		// This wait matches the 0.6 second tween, so the canvas hides only after the menu has
		// finished sliding off.
		yield return new WaitForSeconds (0.6f);

		shopCanvas.SetActive (false);
	}

	IEnumerator ShopCloseTimerMG(GameObject menu)
	{		
		menu.transform.DOMove (bottomTween.position, 0.6f).SetEase(Ease.InOutBack);

		yield return new WaitForSeconds (0.6f);

		shopCanvas.SetActive (false);
	}
}
