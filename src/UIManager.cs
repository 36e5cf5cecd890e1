/*
 * Runs the in-game interface: the level caption, idle animations, the finish and pause panels, and
 * the buttons that leave or restart a level. Start finds GameManager, BoardSpawn and SwipeScript,
 * fills the caption, picks a face and starts the looping blink and share animations, while Update
 * punches the shop button on a timer. Panels slide between anchor transforms with DOTween. The
 * leave and next-level coroutines raise noTouchCanvas, animate, then hide the finish canvas after
 * a one-second wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Advertisements;

public class UIManager : MonoBehaviour
{
    public Sprite[] faces;
    public Image faceImage;

    public static UIManager Instance;

    private SwipeScript swipeScript;

    /// <summary>
    /// Index 0 is the button click and index 2 the finish sound, so the array needs at least three
    /// clips.
    /// </summary>
    public AudioClip[] sounds;
    private AudioSource audioSource;

    private GameManager gameManager;
    private BoardSpawn boardSpawn;

    private bool isPaused;

    public GameObject shopButton;
    public GameObject shopButtonSold;
    public GameObject shareButton;
    public GameObject eyeOpen;
    public GameObject eyeClosed;
    public GameObject noTouchCanvas;
    public GameObject pauseCanvas;
    public GameObject pauseMenu;
    public Transform pauseMiddleTween;
    public Transform pauseBottomTween;
    public GameObject finishCanvas;
    public GameObject pausePanel;
    public GameObject finishBox;
    public GameObject mainBottomPanel;
    public Transform bottomTween;
    public Transform middleTween;
    public Transform mainBottomTween;
    public Transform mainCenterTween;

    public Sprite pausedSprite;
    public Sprite unPausedSprite;
    public Image pauseButtonImage;
    public GameObject pauseText;

    public Text levelText;
    public Text finishText;

    public bool isChangingTheme;

    /// <summary>
    /// Seconds since the last shop-button punch, compared against time each frame.
    /// </summary>
    float timer;
    public float time = 30f;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        boardSpawn = FindObjectOfType<BoardSpawn>();
        swipeScript = FindObjectOfType<SwipeScript>();

        audioSource = GetComponent<AudioSource>();

        SetLevelText();
        SetFaceImage();
        StartCoroutine(EyeBlink());
        ShareTween();
    }

    /// <summary>
    /// Example: CurrentLevel 215 shows Tiled | 15 and CurrentLevel 12 shows Glide | 12; in the
    /// WCLevel 4444 case, each call shrinks the font by another 4.
    /// </summary>
    public void SetLevelText()
    {
        if (PlayerPrefs.GetInt("WCLevel", 1) != 4444)
        {
            if (PlayerPrefs.GetInt("CurrentLevel", 1) < 201)
            {
                levelText.text = "Glide | " + PlayerPrefs.GetInt("CurrentLevel", 1).ToString();
            }
            else
            {
                levelText.text = "Tiled | " + (PlayerPrefs.GetInt("CurrentLevel", 1) - 200).ToString();
            }
        }
        else
        {
            levelText.fontSize = levelText.fontSize - 4;
            levelText.alignment = TextAnchor.MiddleRight;
            levelText.text = "Bonus Puzzle";
        }
    }
    /// <summary>
    /// Uses the same numbering as SetLevelText: levels from 201 on are shown as Tiled, minus 200.
    /// </summary>
    public void SetFinishText()
    {
        if (PlayerPrefs.GetInt("WCLevel", 1) != 4444)
        {
            if (PlayerPrefs.GetInt("CurrentLevel", 1) < 201)
            {
                finishText.text = "Glide " + PlayerPrefs.GetInt("CurrentLevel", 1).ToString() + "\nComplete!";

            }
            else
            {
                finishText.text = "Tiled " + (PlayerPrefs.GetInt("CurrentLevel", 1) - 200).ToString() + "\nComplete!";
            }
        }
        else
        {
            finishText.fontSize = finishText.fontSize;
            finishText.text = "Bonus Puzzle\nComplete!";
        }
    }

    void Update()
    {
        // Time.deltaTime follows Time.timeScale, so the timer stalls whenever the time scale is
        // zero.
        timer += Time.deltaTime;

        if (timer >= time)
        {
            Debug.Log("Punched");
            if (!finishCanvas.activeSelf)
            {
                shopButton.transform.DOPunchRotation(new Vector3(0f, 0f, 25f), 0.4f, 4, 2.4f).SetEase(Ease.InOutSine).SetRelative();
            }
            // Resetting to zero rather than subtracting drops the overshoot, so punches come
            // slightly more than time seconds apart; the timer also resets when the finish canvas
            // suppressed the punch.
            timer = 0;
        }
    }
    public void ShareTween()
    {
        StartCoroutine(ShareTweenTimer());
    }
    IEnumerator ShareTweenTimer()
    {
        while (true)
        {
            // Each loop takes 2.4 s: the +45 degree turn runs during the 0.4 s wait and the -45
            // degree turn during the next 2 s wait, so the button ends each cycle at its starting
            // angle.
            yield return new WaitForSeconds(2f);
            shareButton.transform.DORotate(new Vector3(0f, 0f, 45f), 0.4f).SetEase(Ease.InOutSine).SetRelative();
            yield return new WaitForSeconds(0.4f);
            shareButton.transform.DORotate(new Vector3(0f, 0f, -45f), 0.4f).SetEase(Ease.InOutSine).SetRelative();
        }
    }
    void SetFaceImage()
    {
        // The int overload of Random.Range excludes its upper bound, giving 0 to Length-1; faces
        // needs at least one sprite.
        int rnd = Random.Range(0, faces.Length);
        faceImage.sprite = faces[rnd];
    }

    IEnumerator EyeBlink()
    {
        // One cycle takes 3.2 s: open 2 s, closed 0.9 s, open 0.1 s, closed 0.2 s.
        while (true)
        {
            eyeOpen.SetActive(true);
            eyeClosed.SetActive(false);
            yield return new WaitForSeconds(2f);
            eyeOpen.SetActive(false);
            eyeClosed.SetActive(true);
            yield return new WaitForSeconds(0.9f);
            eyeOpen.SetActive(true);
            eyeClosed.SetActive(false);
            yield return new WaitForSeconds(0.1f);
            eyeOpen.SetActive(false);
            eyeClosed.SetActive(true);
            yield return new WaitForSeconds(0.2f);


        }
    }

    public void OpenFinishCanvas()
    {
        audioSource.clip = sounds[2];
        audioSource.Play();
        finishCanvas.SetActive(true);
        // Slides from wherever the box sits; InOutBack overshoots the target slightly before
        // settling.
        finishBox.transform.DOMove(middleTween.position, 0.8f).SetEase(Ease.InOutBack);
        mainBottomPanel.transform.DOMove(mainBottomTween.position, 0.8f);
    }
    public void OnNextLevelPress()
    {
        audioSource.clip = sounds[0];
        audioSource.Play();
        // Set before the coroutine starts, so it is already true when SwapBoard runs.
        gameManager.isFinished = true;
        StartCoroutine(NextLevel());
    }
    public void OnSceneSelectPress(string sceneName)
    {
        audioSource.clip = sounds[0];
        audioSource.Play();

        gameManager.isFinished = true;
        
        StartCoroutine(FadeOutLevel(sceneName));
    }
    IEnumerator FadeOutLevel(string sceneName)
    {
        // Example: a counter of 13 becomes 14 and reaches the threshold, so a video plays unless
        // Membership is nonzero, and the counter returns to 0 either way.
        PlayerPrefs.SetInt("AdCountFinished", PlayerPrefs.GetInt("AdCountFinished", 0) + 1);
        
        if (PlayerPrefs.GetInt("AdCountFinished", 0) >= 14)
        {
            if (PlayerPrefs.GetInt("Membership", 0) == 0)
            {
                AdManager.Instance.Show5SecVideoAd();
            }
            PlayerPrefs.SetInt("AdCountFinished", 0);
        }
        
        PlayerPrefs.SetString("LastScene", "MainGame");
        // Activated first and left active; only finishCanvas is hidden after the wait.
        noTouchCanvas.SetActive(true);
        finishBox.transform.DOMove(bottomTween.position, 0.8f).SetEase(Ease.InOutBack);
        mainBottomPanel.transform.DOMove(mainBottomTween.position, 0.8f);
        pauseMenu.transform.DOMove(pauseBottomTween.position, 0.8f).SetEase(Ease.InOutBack);
        boardSpawn.FadeBoard(sceneName);
        // WaitForSeconds uses scaled time, so this wait needs a nonzero Time.timeScale to finish.
        yield return new WaitForSeconds(1f);
        finishCanvas.SetActive(false);
    }
    IEnumerator NextLevel()
    {
        noTouchCanvas.SetActive(true);
        finishBox.transform.DOMove(bottomTween.position, 0.8f).SetEase(Ease.InOutBack);
        boardSpawn.SwapBoard();

        yield return new WaitForSeconds(1f);
        finishCanvas.SetActive(false);
    }
    public void OnBackPress()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void SameCurrentLevel()
    {
        // Levels 60 and 260 keep their value, and any other level steps back one, for example 45
        // becomes 44.
        if (PlayerPrefs.GetInt("CurrentLevel", 1) == 60 || PlayerPrefs.GetInt("CurrentLevel", 1) == 260)
        {
            PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1));
        }
        else
        {
            PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) - 1);
        }
    }

    public void ButtonSoundPress()
    {
        audioSource.clip = sounds[0];
        audioSource.Play();
    }
    public void OnPausePress(GameObject menu)
    {
        audioSource.clip = sounds[0];
        audioSource.Play();

        // Toggles on the shared isPaused flag, so one call opens and the next closes, whichever
        // menu is passed in.
        if (isPaused)
        {
            isPaused = false;
            // Resetting the time scale first lets the scaled 0.8 s wait in PauseCanvasClose run.
            Time.timeScale = 1f;
            StartCoroutine(PauseCanvasClose(menu));
        }
        else
        {
            // Opening path: the canvas comes on, the menu slides to the middle anchor, and the
            // main bottom panel moves to mainBottomTween, the same anchor the finish canvas uses.
            pauseCanvas.SetActive(true);
            menu.transform.DOMove(pauseMiddleTween.position, 0.6f).SetEase(Ease.InOutBack);
            menu.SetActive(true);
            mainBottomPanel.transform.DOMove(mainBottomTween.position, 0.6f);
            isPaused = true;
        }
    }
    IEnumerator PauseCanvasClose(GameObject menu)
    {
        menu.transform.DOMove(pauseBottomTween.position, 0.8f).SetEase(Ease.InOutBack);
        // The bottom panel returns to centre after the pause menu, or after the skips menu when
        // LevelSkips.Instance.isLS is false; other menus leave it where it is.
        if (menu.gameObject.name == "PauseMenu")
        {
            mainBottomPanel.transform.DOMove(mainCenterTween.position, 0.6f);
        }
        else if (menu.gameObject.name == "SkipsMenu" && !LevelSkips.Instance.isLS)
        {
            mainBottomPanel.transform.DOMove(mainCenterTween.position, 0.6f);
        }
        // The 0.8 s wait matches the menu tween, so the canvas hides only after the slide ends.
        yield return new WaitForSeconds(0.8f);
        pauseCanvas.SetActive(false);
    }
    public void OnResumePress()
    {
        Time.timeScale = 1f;
    }
    public void OnRestartPress()
    {
        StartCoroutine(RestartTween());
    }
    public void ButtonAnimation(Button button)
    {
    }
    IEnumerator RestartTween()
    {
        // After the 1 s slide, the active scene is reloaded by name, so this component and the
        // rest of the scene are rebuilt.
        finishBox.transform.DOMove(bottomTween.position, 1f);
        yield return new WaitForSeconds(1f);

        Scene scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);
    }
}
