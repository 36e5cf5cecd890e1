/*
 * Detects quick touch flicks and writes them into the same two sets of direction flags that
 * SwipeScript uses. Update does nothing while the pause, finish, shop or bonus tutorial panel is
 * visible. Otherwise it walks every current touch: Began stores the start point and time, Canceled
 * voids the gesture, and Ended classifies the gesture if canSwipe is on and it was fast and long
 * enough. Only touch input is read, so mouse clicks never produce a swipe here.
 */
using UnityEngine;

public class SwipeScriptTemp : MonoBehaviour
{

    public GameObject pauseCanvas;
    public GameObject tutorialPanelWC;
    public GameObject finishCanvas;
    public GameObject shopCanvas;

    /// <summary>
    /// The start point and time are shared by all touches, so a second finger going down overwrites
    /// the first finger's values.
    /// </summary>
    private Vector2 fingerStartPos = Vector2.zero;

    private float fingerStartTime;
    /// <summary>
    /// Set on Began and cleared only by Canceled; Ended does not clear it.
    /// </summary>
    private bool isSwipe = false;
    /// <summary>
    /// A gesture must move strictly more than 50 pixels and last strictly under 0.5 seconds to
    /// count.
    /// </summary>
    private float minSwipeDist = 50.0f;
    private float maxSwipeTime = 0.5f;

    /// <summary>
    /// Persistent flags: each accepted swipe sets one direction true and the other three false.
    /// </summary>
    public bool upSwipe;
    public bool downSwipe;
    public bool leftSwipe;
    public bool rightSwipe;

    /// <summary>
    /// Mirrors the first set; every accepted swipe writes both sets with the same values.
    /// </summary>
    public bool upSwipe2;
    public bool downSwipe2;
    public bool rightSwipe2;
    public bool leftSwipe2;

    /// <summary>
    /// Set false in Awake; swipes are ignored until it is set true from outside this class.
    /// </summary>
    public bool canSwipe;

    private void Awake()
    {
        canSwipe = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!pauseCanvas.activeSelf && !finishCanvas.activeSelf && !shopCanvas.activeSelf && !tutorialPanelWC.activeSelf)
        {
            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            isSwipe = true;
                            // Time.time is scaled game time, so gestureTime follows
                            // Time.timeScale; with a time scale of zero, every gesture looks
                            // instant.
                            fingerStartTime = Time.time;
                            fingerStartPos = touch.position;
                            break;

                        case TouchPhase.Canceled:
                            isSwipe = false;
                            break;

                        case TouchPhase.Ended:
                            // Touches that end while canSwipe is false are discarded without
                            // changing any flag.
                            if (canSwipe)
                            {


                                // Example: a start of (100, 100) and an end of (40, 120) after 0.3
                                // s give a distance of about 63.2 and a time of 0.3, which pass
                                // both limits.
                                float gestureTime = Time.time - fingerStartTime;
                                float gestureDist = (touch.position - fingerStartPos).magnitude;

                                if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                                {
                                    Vector2 direction = touch.position - fingerStartPos;
                                    Vector2 swipeType = Vector2.zero;

                                    // Continuing the example, the direction (-60, 20) has the
                                    // larger x, so swipeType becomes (-1, 0), a left swipe; ties
                                    // go to the vertical axis.
                                    if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                                    {
                                        swipeType = Vector2.right * Mathf.Sign(direction.x);
                                    }
                                    else
                                    {
                                        swipeType = Vector2.up * Mathf.Sign(direction.y);
                                    }

                                    // swipeType is a unit vector on a single axis, so only one of
                                    // this block and the next runs.
                                    if (swipeType.x != 0.0f)
                                    {
                                        if (swipeType.x > 0.0f)
                                        {
                                            upSwipe = false;
                                            downSwipe = false;
                                            rightSwipe = true;
                                            leftSwipe = false;
                                            //SWIPE TWO
                                            upSwipe2 = false;
                                            downSwipe2 = false;
                                            rightSwipe2 = true;
                                            leftSwipe2 = false;
                                        }
                                        else
                                        {
                                            upSwipe = false;
                                            downSwipe = false;
                                            rightSwipe = false;
                                            leftSwipe = true;
                                            //SWIPE TWO
                                            upSwipe2 = false;
                                            downSwipe2 = false;
                                            rightSwipe2 = false;
                                            leftSwipe2 = true;
                                        }
                                    }

                                    if (swipeType.y != 0.0f)
                                    {
                                        if (swipeType.y > 0.0f)
                                        {
                                            upSwipe = true;
                                            downSwipe = false;
                                            rightSwipe = false;
                                            leftSwipe = false;
                                            //SWIPE TWO
                                            upSwipe2 = true;
                                            downSwipe2 = false;
                                            rightSwipe2 = false;
                                            leftSwipe2 = false;
                                        }
                                        else
                                        {
                                            upSwipe2 = false;
                                            downSwipe2 = true;
                                            rightSwipe2 = false;
                                            leftSwipe2 = false;

                                            upSwipe = false;
                                            downSwipe = true;
                                            rightSwipe = false;
                                            leftSwipe = false;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
