/*
 * Turns a single mouse or touch drag into one of four direction flags that other scripts read.
 * Each frame Update first records press and release from the mouse and the first touch. Then, only
 * while the pause, finish, shop and bonus tutorial panels are all hidden, it measures how far the
 * pointer has moved from where it went down. Once that distance passes the dead zone and canSwipe
 * is on, the dominant axis picks the direction and both flag sets are written. Reset then ends the
 * drag, so one press yields at most one swipe.
 */
using UnityEngine;
using DG.Tweening;

public class SwipeScript : MonoBehaviour
{

    public GameObject pauseCanvas;
    public GameObject tutorialPanelWC;
    public GameObject finishCanvas;
    public GameObject shopCanvas;

    /// <summary>
    /// Cleared at the start of every Update, so each holds for at most one frame.
    /// </summary>
    private bool _tap, _swipeLeft, _swipeRight, _swipeUp, _swipeDown;
    [SerializeField]
    private float deadZoneSize;
    private bool _isDragging = false;
    private Vector2 _startTouch, _swipeDelta;
    private Vector2 _swipeToMove;

    /// <summary>
    /// These flags persist between frames: a recognised swipe sets exactly one true and the other
    /// three false, and nothing else here clears them.
    /// </summary>
    public bool upSwipe;
    public bool downSwipe;
    public bool leftSwipe;
    public bool rightSwipe;

    /// <summary>
    /// Written in lockstep with the first set; every branch gives both sets identical values.
    /// </summary>
    public bool upSwipe2;
    public bool downSwipe2;
    public bool rightSwipe2;
    public bool leftSwipe2;

    /// <summary>
    /// Gate checked before any swipe is recorded; Awake sets it false, so swipes stay off until it
    /// is set true from outside this class.
    /// </summary>
    public bool canSwipe;
    private bool _canSwipe = true;
    private bool _isFirstTime;

    public Vector2 SwipeDelta { get { return _swipeDelta; } }
    public Vector2 SwipeToMove { get { return _swipeToMove; } }
    public bool Tap { get { return _tap; } }
    public bool SwipeLeft { get { return _swipeLeft; } }
    public bool SwipeRight { get { return _swipeRight; } }
    public bool SwipeUp { get { return _swipeUp; } }
    public bool SwipeDown { get { return _swipeDown; } }
    /// <summary>
    /// Wraps _canSwipe, which is separate from the canSwipe field that Update checks.
    /// </summary>
    public bool CanSwipe
    {
        get { return _canSwipe; }
        set { _canSwipe = value; }
    }

    private void Awake()
    {
        canSwipe = false;
    }

    private void Start()
    {
        _isFirstTime = true;
    }

    private void Update()
    {
        _tap = _swipeLeft = _swipeRight = _swipeUp = _swipeDown = false;
        #region Standalone Inputs
        if (Input.GetMouseButtonDown(0))
        {
            _tap = true;
            _isDragging = true;
            _startTouch = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            _isDragging = false;
            // Release ends the drag before any distance check, so a drag too short to pass the
            // dead zone is simply dropped.
            Reset();
        }

        #endregion

        #region Mobile Inputs
        // Touch is read after mouse, so when both report a press in one frame, the touch position
        // becomes the start point.
        if (Input.touches.Length > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                _tap = true;
                _isDragging = true;
                _startTouch = Input.touches[0].position;
            }
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                _isDragging = false;
                Reset();
            }
        }
        #endregion

        // While any overlay panel is visible, no delta is measured and the direction flags keep
        // their previous values.
        if (!pauseCanvas.activeSelf && !finishCanvas.activeSelf && !shopCanvas.activeSelf && !tutorialPanelWC.activeSelf)
        {
            //caculate the distance
            _swipeDelta = Vector2.zero;
            if (_isDragging)
            {
                // Uses the live touch if there is one, otherwise the held mouse button; if
                // neither, the delta stays zero.
                if (Input.touches.Length > 0)
                    _swipeDelta = Input.touches[0].position - _startTouch;
                else if (Input.GetMouseButton(0))
                    _swipeDelta = (Vector2)Input.mousePosition - _startTouch;
            }

            //Did we cross the deadzone?
            if (_swipeDelta.magnitude > deadZoneSize && canSwipe)
            {
                if (_isFirstTime)
                {
                    _isFirstTime = false;
                }
                // Example: with a dead zone of 50, a delta of (-80, 30) has length about 85.4, so
                // it counts; |x| 80 beats |y| 30 and x is negative, giving a left swipe.
                float x = _swipeDelta.x;
                float y = _swipeDelta.y;
                _swipeToMove = new Vector2(x, y);
                // Ties, where |x| equals |y|, fall to the vertical branch.
                if (Mathf.Abs(x) > Mathf.Abs(y))
                {
                    if (x < 0)
                    {
                        upSwipe = false;
                        downSwipe = false;
                        rightSwipe = false;
                        leftSwipe = true;

                        upSwipe2 = false;
                        downSwipe2 = false;
                        rightSwipe2 = false;
                        leftSwipe2 = true;

                    }
                    else
                    {
                        upSwipe = false;
                        downSwipe = false;
                        rightSwipe = true;
                        leftSwipe = false;

                        upSwipe2 = false;
                        downSwipe2 = false;
                        rightSwipe2 = true;
                        leftSwipe2 = false;

                    }
                }
                else
                {
                    if (y < 0)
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

                    else
                    {
                        upSwipe = true;
                        downSwipe = false;
                        rightSwipe = false;
                        leftSwipe = false;

                        upSwipe2 = true;
                        downSwipe2 = false;
                        rightSwipe2 = false;
                        leftSwipe2 = false;

                    }
                }
                // Ending the drag here means the finger must lift and press again before another
                // swipe; moving further does nothing more.
                Reset();
            }
        }

    }
    /// <summary>
    /// Clears the start point and delta and ends the drag; called on release and after each
    /// recognised swipe.
    /// </summary>
    private void Reset()
    {
        _startTouch = _swipeDelta = Vector2.zero;
        _isDragging = false;
    }

}
