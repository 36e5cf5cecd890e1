/*
 * Shows each one-time tutorial panel when the player first reaches its level, and animates a
 * pointing finger. Start looks up SwipeScript and UIManager, runs the three checks, then starts
 * the finger loop. Each check needs its saved progress key at the expected value and advances that
 * key immediately, so a panel appears only once. The close button plays the button sound and hides
 * the tutorial canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Points at whichever instance ran Awake last.
    /// </summary>
    public static TutorialManager Instance;

    private SwipeScript swipeScript;

    public GameObject tutorialCanvas;
    public GameObject currentTutPanel;
    public GameObject tutorialPanel;
    public GameObject tutorialPanel2;
    public GameObject tutorialPanel3;
    public GameObject tutorialPanel4;
    public GameObject tutorialPanel5;
    public GameObject tutorialPanelWC;

    public Image fingerImage;

    public RectTransform fingerTween;
    public RectTransform tutTween;
    public RectTransform startTween;

    private UIManager uiManager;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        swipeScript = FindObjectOfType<SwipeScript>();
        uiManager = FindObjectOfType<UIManager>();

        // Glide needs CurrentLevel 1, 13 or 27 and Tile needs 201, both with WCLevel other than
        // 4444, while the bonus check needs exactly 4444, so at most one panel opens per Start.
        CheckNeedTutorialGlide();
        CheckNeedTutorialTile();
        CheckNeedTutorialWC();
        StartCoroutine(FingerCR());
    }

    void Update()
    {

    }

    public IEnumerator FingerCR()
    {
        while (true)
        {
            // SetRelative makes this a move of 3.5 world units to the right of wherever the finger
            // is; the snap back after the wait keeps the offsets from piling up.
            fingerImage.rectTransform.DOMove(new Vector3(3.5f, 0f, 0f), 1.4f).SetEase(Ease.InOutSine).SetRelative();
            // Each loop lasts 2 s: 1.4 s of motion, then 0.6 s at rest before the reset.
            yield return new WaitForSeconds(2f);
            fingerImage.rectTransform.position = startTween.position;
        }
    }

    public void CheckNeedTutorialGlide()
    {
        // Stage chain: Tutorial 0 at level 1 becomes 1, 1 at level 13 becomes 2, and 2 at level 27
        // becomes 3; LevelReached must equal CurrentLevel, so replaying an earlier level shows
        // nothing.
        if (PlayerPrefs.GetInt("Tutorial", 0) == 0 && PlayerPrefs.GetInt("LevelReached", 1) == 1 && PlayerPrefs.GetInt("CurrentLevel", 1) == 1 && PlayerPrefs.GetInt("WCLevel", 1) != 4444)
        {
            PlayerPrefs.SetInt("Tutorial", 1);
            currentTutPanel = tutorialPanel;

            tutorialCanvas.SetActive(true);
            currentTutPanel.SetActive(true);

        }
        if (PlayerPrefs.GetInt("Tutorial", 0) == 1 && PlayerPrefs.GetInt("LevelReached", 1) == 13 && PlayerPrefs.GetInt("CurrentLevel", 1) == 13 && PlayerPrefs.GetInt("WCLevel", 1) != 4444)
        {
            PlayerPrefs.SetInt("Tutorial", 2);
            currentTutPanel = tutorialPanel2;

            tutorialCanvas.SetActive(true);
            currentTutPanel.SetActive(true);

        }
        if (PlayerPrefs.GetInt("Tutorial", 0) == 2 && PlayerPrefs.GetInt("LevelReached", 1) == 27 && PlayerPrefs.GetInt("CurrentLevel", 1) == 27 && PlayerPrefs.GetInt("WCLevel", 1) != 4444)
        {
            PlayerPrefs.SetInt("Tutorial", 3);
            currentTutPanel = tutorialPanel3;

            tutorialCanvas.SetActive(true);
            currentTutPanel.SetActive(true);

        }
    }
    public void CheckNeedTutorialTile()
    {

        // LevelReached2 defaults to 201, so on a fresh save only CurrentLevel 201 and a zero
        // Tutorial2 decide this.
        if (PlayerPrefs.GetInt("Tutorial2", 0) == 0 && PlayerPrefs.GetInt("LevelReached2", 201) == 201 && PlayerPrefs.GetInt("CurrentLevel", 1) == 201 && PlayerPrefs.GetInt("WCLevel", 1) != 4444)
        {
            PlayerPrefs.SetInt("Tutorial2", 1);
            currentTutPanel = tutorialPanel5;

            tutorialCanvas.SetActive(true);
            currentTutPanel.SetActive(true);
        }
    }
    public void CheckNeedTutorialWC()
    {
        if (PlayerPrefs.GetInt("TutorialWC", 0) == 0 && PlayerPrefs.GetInt("WCLevel", 1) == 4444)
        {
            PlayerPrefs.SetInt("TutorialWC", 1);
            currentTutPanel = tutorialPanelWC;

            tutorialCanvas.SetActive(true);
            currentTutPanel.SetActive(true);
        }
    }
    public void TutorialCloseButton()
    {
        StartCoroutine(tutTimer());
    }

    IEnumerator tutTimer()
    {

        uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[0];
        uiManager.GetComponent<AudioSource>().Play();

        // A zero wait still yields one frame, so the panels hide one frame after the sound starts.
        yield return new WaitForSeconds(0f);
        // Hiding the bonus panel through SwipeScript's own reference reopens that script's input
        // gate, which checks the panel's activeSelf.
        swipeScript.tutorialPanelWC.gameObject.SetActive(false);
        tutorialCanvas.SetActive(false);
    }
}
