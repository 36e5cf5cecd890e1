/*
 * Runs one puzzle level in which one or two boxes are driven by direction flags shared with the
 * swipe script. On each physics step, unless the level is finished or a pause screen, shop screen
 * or board spawn is active, it checks whether the boxes' trail counts have covered the board and
 * then turns keyboard keys and swipe flags into box moves. The first win locks the HUD buttons and
 * starts a coroutine that updates PlayerPrefs progress and an ad counter, then opens the finish
 * screen after a short delay. Start caches the boxes by tag, so they must already exist in the
 * scene. A timer also punches the level-select button at intervals while the player is on their
 * furthest unfinished level.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can read it from their own Start; a second GameManager waking
    /// later would replace it.
    /// </summary>
    public static GameManager Instance;

    private ShareGameWScreenshot shareGameScript;

	private LevelSkips levelSkips;

	public GameObject finishCanvas;
    /// <summary>
    /// Indexed by the saved "Box" value minus one: the default 1 selects element 0, so the array
    /// needs at least as many entries as the highest saved value.
    /// </summary>
    public Sprite[] boxSkins;
    public Button finishPlayButton;
    public Button endGameButton;

    private SwipeScript swipeScript;
    private UIManager uiManager;

    public GameObject noTouchCanvas;
    public GameObject pauseCanvas;
    public GameObject shopCanvas;
    public GameObject levelSelectImage;

    public Button pauseButton;
    public Button levelSelectButton;
    public Button restartButton;
    public Button vipButton;
    public Button vipButtonSold;

    private BoardSpawn boardSpawn;

    /// <summary>
    /// When selectedBox2 is null the level is treated as a single-box level; FixedUpdate,
    /// SetBoxSkin and Start all branch on that.
    /// </summary>
    public GameObject selectedBox;
    public GameObject selectedBox2;
    private RaycastHit2D hit;

    public LayerMask BoarderLayer;

    public float boxSpeed = 4f;
    public float spinSpeed = 1f;
    public float raycastLength = 0.6f;
    /// <summary>
    /// Seconds between punches of the level-select button, counted by skipButtonPunchTimer in
    /// FixedUpdate.
    /// </summary>
    public float skipButtonPunchTime = 5f;

    public bool isMobile;
    public bool isUp;
    public bool isDown;
    bool sleepCheck;

	/// <summary>
	/// Guards against starting LevelWon twice, since the win checks keep running on every physics
	/// step until isFinished stops them; isFinished is the public flag other code can read.
	/// </summary>
	bool isFinishedSingleton;
    public bool isFinished;
    /// <summary>
    /// Rewritten by CheckSwipe2 on every two-box step; it is true only while both controllers
    /// report isMoving.
    /// </summary>
    public bool bothMoving;

    Rigidbody2D rb1;
    Rigidbody2D rb2;

    float skipButtonPunchTimer;

    BoxController bc1;
    BoxController bc2;

    /// <summary>
    /// Runs before any Start, so Instance is ready when other scripts initialise.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PlayerPrefs.SetString("LastScene", "MainGame");
        // Time.timeScale persists across scene loads, so this undoes any stopped or slowed scale
        // set before this scene loaded; LevelWon's WaitForSeconds depends on it.
        Time.timeScale = 1;
        swipeScript = FindObjectOfType<SwipeScript>();
        boardSpawn = FindObjectOfType<BoardSpawn>();
        uiManager = FindObjectOfType<UIManager>();
        levelSkips = FindObjectOfType<LevelSkips>();
        shareGameScript = FindObjectOfType<ShareGameWScreenshot>();
        // Must come after levelSkips is found, because CheckForMembership calls into it right
        // away.
        CheckForMembership();

        // FindGameObjectWithTag returns null when nothing carries the tag; the first box is
        // dereferenced right after this, so it must exist, while the second box is optional.
        selectedBox = GameObject.FindGameObjectWithTag("Box");
        selectedBox2 = GameObject.FindGameObjectWithTag("Box2");
        bc1 = selectedBox.GetComponent<BoxController>();
        rb1 = selectedBox.GetComponent<Rigidbody2D>();
        if (selectedBox2 != null)
        {
            bc2 = selectedBox2.GetComponent<BoxController>();
            rb2 = selectedBox2.GetComponent<Rigidbody2D>();
        }
        SetBoxSkin();

    }

    void FixedUpdate()
    {
        // Box logic is suspended while an overlay is open or the board is spawning; the
        // button-punch timer below keeps counting regardless.
        if (!isFinished && !pauseCanvas.activeSelf && !shopCanvas.activeSelf && !boardSpawn.isSpawning)
        {
            // Both references set selects the two-box rules. The win check runs before input so a
            // finished board sets isFinished before any further move is issued.
            if (selectedBox != null && selectedBox2 != null)
            {
                Debug.Log("2");
                CheckForWin2();
                CheckSwipe2();
            }
            else if (selectedBox != null)
            {
                Debug.Log("1");
                CheckForWin();
                CheckSwipe();
            }
        }

        // Inside FixedUpdate, Time.deltaTime returns the fixed step. With the default 0.02 s and a
        // 5 s interval, the punch fires about every 250 steps.
        skipButtonPunchTimer += Time.deltaTime;
        if (skipButtonPunchTimer >= skipButtonPunchTime)
        {
            Debug.Log("Skip Button Spins");
            // True when the current level is the furthest reached in the first range
            // (LevelReached, default 1) and that range is not complete, or the same holds for the
            // second range (LevelReached2, default 201). For example, CurrentLevel 12 with
            // LevelReached 12 and GlideComplete 0 qualifies.
            if ((PlayerPrefs.GetInt("CurrentLevel", 1) == PlayerPrefs.GetInt("LevelReached", 1) && PlayerPrefs.GetInt("GlideComplete", 0) == 0) || (PlayerPrefs.GetInt("CurrentLevel", 1) == PlayerPrefs.GetInt("LevelReached2", 201) && PlayerPrefs.GetInt("TileComplete", 0) == 0))
            {
                // Skipped when WCLevel holds 4444, the same value that makes LevelWon skip normal
                // level progress, and while the finish screen is shown.
                if (PlayerPrefs.GetInt("WCLevel", 1) != 4444 && !finishCanvas.activeSelf)
                {
                    levelSelectButton.gameObject.transform.DOPunchScale(new Vector3(0.4f, 0.4f, 0f), 0.4f, 4, 2.4f).SetEase(Ease.InOutSine);
                }
            }
            // The timer is reset whether or not the punch fired, so the condition is tested once
            // per interval, not on every step.
            skipButtonPunchTimer = 0;
        }
    }

    /// <summary>
    /// Exactly one of the two VIP buttons stays active. A saved Membership of 0 shows the
    /// purchasable button, and any other value shows the sold one.
    /// </summary>
    public void CheckForMembership()
    {
		levelSkips.CheckForInfinity();
        if (PlayerPrefs.GetInt("Membership", 0) == 0)
        {
            vipButton.gameObject.SetActive(true);
            vipButtonSold.gameObject.SetActive(false);
        }
        else
        {
            vipButton.gameObject.SetActive(false);
            vipButtonSold.gameObject.SetActive(true);
        }
    }
    private void SetBoxSkin()
    {
        // Both boxes get the same sprite. A saved "Box" value of 0, or one above the array length,
        // makes the index fall out of range and throws.
        selectedBox.transform.FindChild("BoxPip").gameObject.GetComponent<SpriteRenderer>().sprite = boxSkins[PlayerPrefs.GetInt("Box", 1) - 1];
        if (selectedBox2 != null)
        {
            selectedBox2.transform.FindChild("BoxPip").gameObject.GetComponent<SpriteRenderer>().sprite = boxSkins[PlayerPrefs.GetInt("Box", 1) - 1];
        }
    }
    /// <summary>
    /// Single-box win test. A box named "Box(Clone)" is read through BoxController, and any other
    /// name through OneMoveBoxController, matching the split in CheckSwipe. With 20 ground tiles,
    /// the level is won when the trail count reaches 19.
    /// </summary>
    public void CheckForWin()
    {
        if (selectedBox.name == "Box(Clone)")
        {
            if (selectedBox.GetComponent<BoxController>().trailTileCount == boardSpawn.groundTileCount - 1)
            {
                if (!isFinishedSingleton)
                {
                    isFinished = true;
                    isFinishedSingleton = true;
                    // Transition is set to None before interactable is cleared, so the buttons
                    // stop responding without switching to their disabled tint.
                    pauseButton.transition = Selectable.Transition.None;
                    levelSelectButton.transition = Selectable.Transition.None;
                    restartButton.transition = Selectable.Transition.None;
                    vipButton.transition = Selectable.Transition.None;
                    vipButtonSold.transition = Selectable.Transition.None;
                    pauseButton.interactable = false;
                    levelSelectButton.interactable = false;
                    restartButton.interactable = false;
                    vipButton.interactable = false;
                    vipButtonSold.interactable = false;
                    StartCoroutine(LevelWon());
                }

            }
        }
        else if (selectedBox.GetComponent<OneMoveBoxController>().trailTileCount == boardSpawn.groundTileCount - 1)
        {
            if (!isFinishedSingleton)
            {
                isFinished = true;
                isFinishedSingleton = true;
                pauseButton.transition = Selectable.Transition.None;
                levelSelectButton.transition = Selectable.Transition.None;
                restartButton.transition = Selectable.Transition.None;
                vipButton.transition = Selectable.Transition.None;
                vipButtonSold.transition = Selectable.Transition.None;
                pauseButton.interactable = false;
                levelSelectButton.interactable = false;
                restartButton.interactable = false;
                vipButton.interactable = false;
                vipButtonSold.interactable = false;
                StartCoroutine(LevelWon());
            }

        }
    }
    /// <summary>
    /// Two-box win test on the combined trail count. With 30 ground tiles, the level is won when
    /// the two trails add up to 28. Both boxes are read as BoxController with no name check.
    /// </summary>
    public void CheckForWin2()
    {
        if (selectedBox.GetComponent<BoxController>().trailTileCount + selectedBox2.GetComponent<BoxController>().trailTileCount == boardSpawn.groundTileCount - 2)
        {
            if (!isFinishedSingleton)
            {
                isFinished = true;
                isFinishedSingleton = true;
                pauseButton.transition = Selectable.Transition.None;
                levelSelectButton.transition = Selectable.Transition.None;
                restartButton.transition = Selectable.Transition.None;
                vipButton.transition = Selectable.Transition.None;
                vipButtonSold.transition = Selectable.Transition.None;
                pauseButton.interactable = false;
                levelSelectButton.interactable = false;
                restartButton.interactable = false;
                vipButton.interactable = false;
                vipButtonSold.interactable = false;
                StartCoroutine(LevelWon());
            }
        }
    }
    /// <summary>
    /// The order matters: the finish text, end-of-range buttons, ad counter and saved progress are
    /// all set before the 0.6 s wait, and only then is the finish canvas opened.
    /// </summary>
    IEnumerator LevelWon()
    {
        UIManager.Instance.SetFinishText();
        // Levels 60 and 260 are the caps used below for the two level ranges. Winning one swaps
        // the play button for the end button and marks that range complete, which also stops the
        // skip-button punch in FixedUpdate.
        if ((PlayerPrefs.GetInt("CurrentLevel", 1)) == 60)
        {
            finishPlayButton.gameObject.SetActive(false);
            endGameButton.gameObject.SetActive(true);
            PlayerPrefs.SetInt("GlideComplete", 1);
        }
        if ((PlayerPrefs.GetInt("CurrentLevel", 1)) == 260)
        {
            finishPlayButton.gameObject.SetActive(false);
            endGameButton.gameObject.SetActive(true);
            PlayerPrefs.SetInt("TileComplete", 1);
        }

        // Assumes a TutorialManager instance exists in the scene; its canvas is hidden on every
        // win.
        TutorialManager.Instance.tutorialCanvas.SetActive(false);

		// Counts wins across sessions. When the count reaches 14 it resets to 0, and the video is
		// shown only to non-members. For example, a stored 13 becomes 14, the ad plays and 0 is
		// saved.
		PlayerPrefs.SetInt("AdCountFinished", PlayerPrefs.GetInt("AdCountFinished", 0) + 1);
		if (PlayerPrefs.GetInt("AdCountFinished", 0) >= 14) {
			if (PlayerPrefs.GetInt("Membership", 0) == 0) {
				AdManager.Instance.Show5SecVideoAd ();
			}
			PlayerPrefs.SetInt ("AdCountFinished", 0);
		}

		// Ordinary levels advance progress. When WCLevel holds 4444, progress is left alone and
		// only the completion count below can change.
		if (PlayerPrefs.GetInt("WCLevel", 1) != 4444 )
		{
			// A key named after the level number, such as "12"; a stored 1 is cleared to 0 when
			// that level is won.
			if (PlayerPrefs.GetInt((PlayerPrefs.GetInt("CurrentLevel", 1)).ToString(), 0) == 1)
			{
				PlayerPrefs.SetInt((PlayerPrefs.GetInt("CurrentLevel", 1)).ToString(), 0);
			}
			
			int tempLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
			 
			 // Levels below 201 belong to the first range, capped at 60. For example, winning
			 // level 12 with LevelReached 12 saves LevelReached 13 and CurrentLevel 13. Replaying
			 // level 5 with LevelReached 12 only moves CurrentLevel to 6. At level 60 neither
			 // value changes.
			 if (tempLevel < 201)
			 {
				 if (PlayerPrefs.GetInt("LevelReached", 1) < PlayerPrefs.GetInt("CurrentLevel", 1) + 1 && PlayerPrefs.GetInt("CurrentLevel", 1) < 60)
				 {
					 tempLevel++;
					 PlayerPrefs.SetInt("LevelReached", tempLevel);
				 }
				 if (PlayerPrefs.GetInt("CurrentLevel", 1) < 60)
				 {
					 PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
				 }
			 }
			 else
			 {
				 // Second range, with LevelReached2 defaulting to 201 and a cap of 260; it
				 // otherwise follows the first-range rules.
				 if (PlayerPrefs.GetInt("LevelReached2", 201) < PlayerPrefs.GetInt("CurrentLevel", 1) + 1 && PlayerPrefs.GetInt("CurrentLevel", 1) < 260)
				 {
					 tempLevel++;
					 PlayerPrefs.SetInt("LevelReached2", tempLevel);
				 }
				 if (PlayerPrefs.GetInt("CurrentLevel", 1) < 260)
				 {
					 PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
				 }
			 }	
		}
		else
		{
			// The completion count rises only while IsNewPuzzle is 1. It is then set to 0, so
			// winning the same puzzle again adds nothing until something stores 1 again.
			if (PlayerPrefs.GetInt("IsNewPuzzle", 1) == 1)
			{
				PlayerPrefs.SetInt("WCCompleteCount", (PlayerPrefs.GetInt("WCCompleteCount", 0) + 1));
			}
			PlayerPrefs.SetInt("IsNewPuzzle", 0);
		}

        // Uses scaled time, so the delay lasts 0.6 s only while timeScale is 1.
        yield return new WaitForSeconds(0.6f);
        uiManager.OpenFinishCanvas();
    }

    /// <summary>
    /// Hides the finish box while a screenshot is taken; OpenFinishCanvasForScreenshot must be
    /// called afterwards to bring it back.
    /// </summary>
    public void CloseFinishCanvasForScreenshot()
    {
        uiManager.finishBox.SetActive(false);
    }

    public void OpenFinishCanvasForScreenshot()
    {
        uiManager.finishBox.SetActive(true);
    }

    public void CheckSwipe2()
    {
        // Readiness in the two-box mode comes from the controllers' isMoving flags. Input is
        // re-enabled only when both boxes have stopped.
        if (bc1.isMoving == true && bc2.isMoving == true)
        {
            bothMoving = true;
        }
        else
        {
            bothMoving = false;
        }
        if (bc1.isMoving == false && bc2.isMoving == false)
        {
            swipeScript.canSwipe = true;
        }
        sleepCheck = false;
        if (swipeScript.canSwipe == true)
        {
            // While input is allowed, W, S, D and A set the same direction for both boxes and
            // clear the other three directions, so only one direction is set after a key press.
            if (Input.GetKeyDown("w") == true)
            {
                swipeScript.upSwipe = true;
                swipeScript.downSwipe = false;
                swipeScript.rightSwipe = false;
                swipeScript.leftSwipe = false;

                swipeScript.upSwipe2 = true;
                swipeScript.downSwipe2 = false;
                swipeScript.rightSwipe2 = false;
                swipeScript.leftSwipe2 = false;
            }

            if (Input.GetKeyDown("s") == true)
            {
                swipeScript.upSwipe = false;
                swipeScript.downSwipe = true;
                swipeScript.rightSwipe = false;
                swipeScript.leftSwipe = false;

                swipeScript.upSwipe2 = false;
                swipeScript.downSwipe2 = true;
                swipeScript.rightSwipe2 = false;
                swipeScript.leftSwipe2 = false;
            }

            if (Input.GetKeyDown("d") == true)
            {
                swipeScript.upSwipe = false;
                swipeScript.downSwipe = false;
                swipeScript.rightSwipe = true;
                swipeScript.leftSwipe = false;

                swipeScript.upSwipe2 = false;
                swipeScript.downSwipe2 = false;
                swipeScript.rightSwipe2 = true;
                swipeScript.leftSwipe2 = false;
            }

            if (Input.GetKeyDown("a") == true)
            {
                swipeScript.upSwipe = false;
                swipeScript.downSwipe = false;
                swipeScript.rightSwipe = false;
                swipeScript.leftSwipe = true;

                swipeScript.upSwipe2 = false;
                swipeScript.downSwipe2 = false;
                swipeScript.rightSwipe2 = false;
                swipeScript.leftSwipe2 = true;
            }
        }

        // The direction flags are not cleared here, so a set flag calls its Move method on every
        // physics step until other code clears it. Each call also blocks input again.
        if (swipeScript.upSwipe2)
        {
            selectedBox2.GetComponent<BoxController>().MoveUp();
            swipeScript.canSwipe = false;
        }

        if (swipeScript.upSwipe)
        {
            selectedBox.GetComponent<BoxController>().MoveUp();
            swipeScript.canSwipe = false;
        }
        if (swipeScript.downSwipe)
        {
            selectedBox.GetComponent<BoxController>().MoveDown();
            swipeScript.canSwipe = false;
        }
        if (swipeScript.downSwipe2)
        {
            selectedBox2.GetComponent<BoxController>().MoveDown();
            swipeScript.canSwipe = false;
        }
        if (swipeScript.rightSwipe)
        {
            selectedBox.GetComponent<BoxController>().MoveRight();
            swipeScript.canSwipe = false;
        }
        if (swipeScript.rightSwipe2)
        {
            selectedBox2.GetComponent<BoxController>().MoveRight();
            swipeScript.canSwipe = false;
        }
        if (swipeScript.leftSwipe2)
        {
            selectedBox2.GetComponent<BoxController>().MoveLeft();
            swipeScript.canSwipe = false;
        }
        if (swipeScript.leftSwipe)
        {
            selectedBox.GetComponent<BoxController>().MoveLeft();
            swipeScript.canSwipe = false;
        }

    }

    public void CheckSwipe()
    {
        // Single-box readiness uses the rigidbody's velocity being exactly zero, not a controller
        // flag. rb1 is cached in Start, so it keeps referring to the box found then even if
        // selectedBox is reassigned later.
        if (rb1.velocity == Vector2.zero)
        {
            Debug.Log("Both Not Moving");
            if (sleepCheck == false)
            {
                Debug.Log("LOOOOK");
                swipeScript.canSwipe = true;
                sleepCheck = false;
            }
        }
        // Unlike CheckSwipe2, the keys here are read whether or not canSwipe is true, and only the
        // first set of flags is acted on below.
        if (Input.GetKeyDown("w") == true)
        {
            swipeScript.upSwipe = true;
            swipeScript.downSwipe = false;
            swipeScript.rightSwipe = false;
            swipeScript.leftSwipe = false;

            swipeScript.upSwipe2 = true;
            swipeScript.downSwipe2 = false;
            swipeScript.rightSwipe2 = false;
            swipeScript.leftSwipe2 = false;
        }

        if (Input.GetKeyDown("s") == true)
        {
            swipeScript.upSwipe = false;
            swipeScript.downSwipe = true;
            swipeScript.rightSwipe = false;
            swipeScript.leftSwipe = false;

            swipeScript.upSwipe2 = false;
            swipeScript.downSwipe2 = true;
            swipeScript.rightSwipe2 = false;
            swipeScript.leftSwipe2 = false;
        }

        if (Input.GetKeyDown("d") == true)
        {
            swipeScript.upSwipe = false;
            swipeScript.downSwipe = false;
            swipeScript.rightSwipe = true;
            swipeScript.leftSwipe = false;

            swipeScript.upSwipe2 = false;
            swipeScript.downSwipe2 = false;
            swipeScript.rightSwipe2 = true;
            swipeScript.leftSwipe2 = false;
        }

        if (Input.GetKeyDown("a") == true)
        {
            swipeScript.upSwipe = false;
            swipeScript.downSwipe = false;
            swipeScript.rightSwipe = false;
            swipeScript.leftSwipe = true;

            swipeScript.upSwipe2 = false;
            swipeScript.downSwipe2 = false;
            swipeScript.rightSwipe2 = false;
            swipeScript.leftSwipe2 = true;
        }
        // The same name test as CheckForWin picks the controller type, so the moves and the win
        // check read the same component.
        if (selectedBox.name == "Box(Clone)")
        {
            if (swipeScript.upSwipe)
            {
                selectedBox.GetComponent<BoxController>().MoveUp();
                swipeScript.canSwipe = false;
            }
            if (swipeScript.downSwipe)
            {
                selectedBox.GetComponent<BoxController>().MoveDown();
                swipeScript.canSwipe = false;
            }
            if (swipeScript.rightSwipe)
            {
                selectedBox.GetComponent<BoxController>().MoveRight();
                swipeScript.canSwipe = false;
            }
            if (swipeScript.leftSwipe)
            {
                selectedBox.GetComponent<BoxController>().MoveLeft();
                swipeScript.canSwipe = false;
            }
        }
        else
        {
            if (swipeScript.upSwipe)
            {
                selectedBox.GetComponent<OneMoveBoxController>().MoveUp();
                swipeScript.canSwipe = false;
            }
            if (swipeScript.downSwipe)
            {
                selectedBox.GetComponent<OneMoveBoxController>().MoveDown();
                swipeScript.canSwipe = false;
            }
            if (swipeScript.rightSwipe)
            {
                selectedBox.GetComponent<OneMoveBoxController>().MoveRight();
                swipeScript.canSwipe = false;
            }
            if (swipeScript.leftSwipe)
            {
                selectedBox.GetComponent<OneMoveBoxController>().MoveLeft();
                swipeScript.canSwipe = false;
            }
        }
    }
    /// <summary>
    /// Selects a box under the pointer by casting a zero-length ray at the pointer's world
    /// position. On mobile, only the first touch is checked, and only in its Began phase. Only hits
    /// tagged "Box" replace selectedBox; other hits and misses leave it unchanged.
    /// </summary>
    public void CheckForBoxTouch()
    {
        if (isMobile)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // ScreenToWorldPoint needs a camera tagged MainCamera, since Camera.main is
                    // null without one.
                    hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                    if (hit.collider != null)
                    {
                        if (hit.transform.gameObject.tag == "Box")
                        {
                            selectedBox = hit.transform.gameObject;
                            Debug.Log(hit.transform.gameObject.name);
                        }
                    }

                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    if (hit.transform.gameObject.tag == "Box")
                    {
                        selectedBox = hit.transform.gameObject;
                        Debug.Log(hit.transform.gameObject.name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands the board change to BoardSpawn. FixedUpdate skips box logic while
    /// boardSpawn.isSpawning is true, so moves and win checks wait until the swap finishes.
    /// </summary>
    public void NextLevel()
    {
        boardSpawn.SwapBoard();
    }


}
