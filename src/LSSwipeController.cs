/*
 * Turns touches into swipe flags. A touch that ends less than 0.5 s after the last Began and more
 * than 50 pixels from that start sets exactly one of the four direction bools and clears the other
 * three. The flags stay as they are until the next qualifying swipe replaces them.
 */
using UnityEngine;
/// <summary>
/// Detects swipes of fingers according to a minimum pixel distance within a certain amount of time.
/// 
/// </summary>
public class LSSwipeController : MonoBehaviour 
{
    
	private static LSSwipeController _instance;

	
	
	public static LSSwipeController Instance;
	
	/// <summary>
	/// The start position and time are shared by all touches, so with several fingers the most
	/// recent Began overwrites them.
	/// </summary>
	private Vector2 fingerStartPos = Vector2.zero;
    
    private float fingerStartTime;

    private bool isSwipe;
    
    private float minSwipeDist = 50.0f;		// Min. Pixels to swipe
    private float maxSwipeTime = 0.5f;		// Max. amount of time to swipe

	public bool upSwipe;
	public bool downSwipe;
	public bool leftSwipe;
	public bool rightSwipe;

	public bool upSwipe2;
	public bool downSwipe2;
	public bool rightSwipe2;
	public bool leftSwipe2;

    public bool canSwipe;

    void Awake(){
        Instance = this;
    }
    
    /// <summary>
    /// Set swipe bools to false
    /// 
    /// </summary>
    void Start()
    {   
		canSwipe = true;
		rightSwipe = false;
		leftSwipe = false;
    }
    
    /// <summary>
    /// Finds if we've got a touch
    /// 
    /// Finds the swipe direction within the given
    /// time.
    /// 
    /// </summary>
    void Update()
    {   
        
		// Get touches
        if (Input.touchCount > 0) 
        {
            foreach (Touch touch in Input.touches)
            {
            
		        switch (touch.phase)
		        {   
		            // Start Swipe
					case TouchPhase.Began :
						isSwipe = true;
						fingerStartTime = Time.time;
						fingerStartPos = touch.position;
					break;
		            
		            case TouchPhase.Canceled :
		            break;
					
		            // End Swipe
			        case TouchPhase.Ended :

		            // Find duration of swipe and start position/current position of Vector2
			        float gestureTime = Time.time - fingerStartTime;
					// Straight-line distance between the start and end points; the path in between
					// is ignored.
					float gestureDist = (touch.position - fingerStartPos).magnitude;
					
					// Need / Min Bounderies
					if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
					{	
						Vector2 direction = touch.position - fingerStartPos;

						Vector2 swipeType = Vector2.zero;
							
						// The larger axis wins; for example, direction (80, -30) has |x| > |y|, so
						// swipeType becomes (1, 0) and rightSwipe is set. Equal magnitudes count
						// as vertical.
						if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
						{	// Swipe left/right
							swipeType = Vector2.right * Mathf.Sign(direction.x);
						}
						else
						{	// Swipe up/down
							swipeType = Vector2.up * Mathf.Sign(direction.y);
						}
						
						// Only one of these two blocks runs, because swipeType always has exactly
						// one non-zero component.
						if (swipeType.x != 0.0f) // == Vector2.right or Left
						{
							if (swipeType.x > 0.0f) // Right
							{
								upSwipe = false;
								downSwipe = false;
								rightSwipe = true;
								leftSwipe = false;
							}
							else // Left
							{
								upSwipe = false;
								downSwipe = false;
								rightSwipe = false;
								leftSwipe = true;
							}
						}
							    
						if (swipeType.y != 0.0f) // == Vector2.up or Down
						{
							if (swipeType.y > 0.0f) // UP
							{
								upSwipe = true;
								downSwipe = false;
								rightSwipe = false;
								leftSwipe = false;
							}
							else // DOWN
							{
								upSwipe = false;
								downSwipe = true;
								rightSwipe = false;
								leftSwipe = false;
							}
						}

							
					}         
		        break;
		        }
			}
		}
    }
}
