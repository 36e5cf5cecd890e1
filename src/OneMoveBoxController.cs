/*
 * Moves one grid box a tile at a time, driven by swipe flags held on a SwipeScript. Each move is
 * stopped by border colliders, and the box jumps between paired warp tiles and leaves a trail tile
 * behind. Update re-centres the four one-unit targets only while swiping is allowed. Each Move
 * method raycasts for a border and then steps toward its fixed target, clearing the swipe flag
 * when blocked or on arrival. Trigger callbacks count ground overlaps, perform warps, and spawn a
 * trail tile on each ground tile the box leaves.
 */
using DG.Tweening;
using UnityEngine;

public class OneMoveBoxController : MonoBehaviour {

	/// <summary>
	/// Warp endpoints found by tag; they pair as 1 with 2, 3 with 4 and 5 with 6.
	/// </summary>
	GameObject warp1;
	GameObject warp2;
	GameObject warp3;
	GameObject warp4;
	GameObject warp5;
	GameObject warp6;

	private BoardSpawn boardSpawn;
	/// <summary>
	/// Prefab spawned on each ground tile the box leaves; its child named TrailBoxChild is the part
	/// that receives the scale-in tween.
	/// </summary>
	public GameObject trailBox;
	public bool isMoving = false;

	UIManager uiManager;
	GameManager gameManager;

	SwipeScript swipeScript;
    Rigidbody2D rb;

	RaycastHit2D hit;
	public bool isMobile = true;
	/// <summary>
	/// Full ray length used by CheckForBlockade; the Move methods cast only raycastLength/1.6, so
	/// with the default 1 they look 0.625 units ahead.
	/// </summary>
	public float raycastLength = 1f;
	/// <summary>
	/// Only colliders on this mask count as a blockade in every raycast this class makes.
	/// </summary>
	public LayerMask BoarderLayer;
	public LayerMask BoxLayer;
	public LayerMask InvLayer;


	/// <summary>
	/// Each Move call advances boxSpeed times Time.maximumDeltaTime, a fixed amount rather than the
	/// frame's elapsed time; if that product were 0.25, four calls would cover a one-unit move.
	/// </summary>
	public float boxSpeed = 1;

	/// <summary>
	/// Hold the result of the last border raycast, but each is reset to false right after a hit, so
	/// they read true only inside the Move call.
	/// </summary>
	public bool isUp = false;
	public bool isDown = false;
	public bool isRight = false;
	public bool isLeft = false;
	public bool isBoxLeft = false;
	public bool isBoxDown = false;

	public bool isBoxLeftSt = false;
	public bool isBoxDownSt = false;

	/// <summary>
	/// Number of trail tiles this box has spawned; it is raised in OnTriggerExit2D and not reset in
	/// this class.
	/// </summary>
	public int trailTileCount = 0;


	/// <summary>
	/// Returns the cached body; if it is null it falls back to the first Rigidbody2D found anywhere
	/// in the scene, which need not be this object's.
	/// </summary>
	public Rigidbody2D Rb
    {
        get
        {
            if (rb == null)
            {
                rb = FindObjectOfType<Rigidbody2D>();
            }
            return rb;
        }
    }

	public bool canMove = false;
	/// <summary>
	/// Lets the move sound play once per move: the Move methods clear it after playing, and Update
	/// sets it again only while swiping is allowed.
	/// </summary>
	public bool canAudio = true;

	public float toMoveTimer;
	public float toMoveTime = .04f;
	/// <summary>
	/// Ground triggers currently overlapped: raised on enter, lowered on exit.
	/// </summary>
	int groundTouchingCount = 0;
	GameObject currentLastingCollider;
	GameObject currentLastingCollider2;

	/// <summary>
	/// One-unit targets in each direction, recomputed only while swiping is allowed; while it is
	/// not, they stay where the last refresh put them, so a move cannot run past one tile.
	/// </summary>
	private Vector3 desiredPositionU;
	private Vector3 desiredPositionD;
	private Vector3 desiredPositionL;
	private Vector3 desiredPositionR;

	void Awake(){

		Debug.Log("Awake");

		// Requires a SwipeScript in the scene; swiping starts disabled, so Update will not refresh
		// targets until something enables it.
		swipeScript = FindObjectOfType<SwipeScript>();
		swipeScript.canSwipe = false;
	}
	void Start () {
		// Cached here, but OnTriggerEnter2D looks them up again because warps are destroyed after
		// use; a missing tag leaves the field null.
		warp1 = GameObject.FindGameObjectWithTag("Warp1");
		warp2 = GameObject.FindGameObjectWithTag("Warp2");
		warp3 = GameObject.FindGameObjectWithTag("Warp3");
		warp4 = GameObject.FindGameObjectWithTag("Warp4");
		warp5 = GameObject.FindGameObjectWithTag("Warp5");
		warp6 = GameObject.FindGameObjectWithTag("Warp6");
		rb = GetComponent<Rigidbody2D>();
		uiManager = FindObjectOfType<UIManager>();
		gameManager = FindObjectOfType<GameManager>();
		boardSpawn = FindObjectOfType<BoardSpawn>();
		toMoveTimer = 0;
		// Seeds the targets so that a Move call made before Update's first refresh still aims one
		// unit from the spawn position.
		desiredPositionU = transform.position + Vector3.up;
		desiredPositionD = transform.position + Vector3.down;
		desiredPositionL = transform.position + Vector3.left;
		desiredPositionR = transform.position + Vector3.right;
	}
	
	void Update () {

		// Re-arms the move sound and re-centres all four targets on the current position, but only
		// while swiping is allowed.
		if (swipeScript.canSwipe)
		{
			canAudio = true;
			desiredPositionU = transform.position + Vector3.up;
			desiredPositionD = transform.position + Vector3.down;
			desiredPositionL = transform.position + Vector3.left;
			desiredPositionR = transform.position + Vector3.right;
		}

		
	}

	/// <summary>
	/// Moves at most one step per call, so it has to be called repeatedly until the box reaches
	/// desiredPositionU.
	/// </summary>
	public void MoveUp()
	{
		
		Debug.Log("Didn't Made It");

			// A hit cancels the up swipe: an object tagged Box clears upSwipe, any other tag
			// clears upSwipe2.
			isUp = Physics2D.Raycast(transform.position, Vector2.up, raycastLength/1.6f, BoarderLayer);
			if(isUp)
			{
				Debug.Log("Blockade");
				
				if(gameObject.tag == "Box")
				{
					swipeScript.upSwipe = false;
				}
				else
				{
					swipeScript.upSwipe2 = false;
				}
				isUp = false;
			}
			else
			{
				
				Debug.Log("Nothing");
				isMoving = true;

				// Sound index 1 plays on the first step only, because canAudio stays false until
				// Update re-arms it.
				if (canAudio)
				{
					uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[1];
					uiManager.GetComponent<AudioSource>().Play();
					canAudio = false;
				}
				
				// MoveTowards never overshoots, so the box lands on the target and the equality
				// check below can succeed; upSwipe is cleared only then.
				transform.position = Vector3.MoveTowards(transform.position, desiredPositionU, boxSpeed * Time.maximumDeltaTime);
				if(transform.position == desiredPositionU)
				{
					swipeScript.upSwipe = false;
				}
				
			}
		
	}
	public void MoveDown()
	{
		// Same flow as MoveUp for the down direction: a hit clears downSwipe or downSwipe2 by tag,
		// otherwise the box steps toward desiredPositionD.
		isDown = Physics2D.Raycast(transform.position, Vector2.down, raycastLength/1.6f, BoarderLayer);
			if(isDown)
			{
				Debug.Log("Blockade");
				if(gameObject.tag == "Box")
				{
					swipeScript.downSwipe = false;
				}
				else
				{
					swipeScript.downSwipe2 = false;
				}
				isDown = false;
			}
			else
			{
				
				Debug.Log("Nothing");
				isMoving = true;

				if (canAudio)
				{
					uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[1];
					uiManager.GetComponent<AudioSource>().Play();
					canAudio = false;
				}

				transform.position = Vector3.MoveTowards(transform.position, desiredPositionD, boxSpeed * Time.maximumDeltaTime);
				if(transform.position == desiredPositionD)
				{
					swipeScript.downSwipe = false;
				}
				
			}
	}
	public void MoveRight()
	{
		// Same flow as MoveUp toward the right, using rightSwipe or rightSwipe2 and
		// desiredPositionR.
		isRight = Physics2D.Raycast(transform.position, Vector2.right, raycastLength/1.6f, BoarderLayer);
			if(isRight)
			{
				Debug.Log("Blockade");
				if(gameObject.tag == "Box")
				{
					swipeScript.rightSwipe = false;
				}
				else
				{
					swipeScript.rightSwipe2 = false;
				}
				isRight = false;
			}
			else
			{
				Debug.Log("Nothing");
				isMoving = true;

				if (canAudio)
				{
					uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[1];
					uiManager.GetComponent<AudioSource>().Play();
					canAudio = false;
				}

				
				transform.position = Vector3.MoveTowards(transform.position, desiredPositionR, boxSpeed * Time.maximumDeltaTime);
				if(transform.position == desiredPositionR)
				{
					swipeScript.rightSwipe = false;
				}
				
			}
	}

	public void MoveLeft()
	{
		// Same flow as MoveUp toward the left, using leftSwipe or leftSwipe2 and desiredPositionL.
		isLeft = Physics2D.Raycast(transform.position, Vector2.left, raycastLength/1.6f, BoarderLayer);
			if(isLeft)
			{
				if(gameObject.tag == "Box")
				{
					Debug.Log("Blockade1");
					swipeScript.leftSwipe = false;
				}
				else
				{
					Debug.Log("Blockade2");
					swipeScript.leftSwipe2 = false;
				}
				isLeft = false;
			}
			else
			{
				
				Debug.Log("Nothing");
				isMoving = true;

				if (canAudio)
				{
					uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[1];
					uiManager.GetComponent<AudioSource>().Play();
					canAudio = false;
				}

				transform.position = Vector3.MoveTowards(transform.position, desiredPositionL, boxSpeed * Time.maximumDeltaTime);
				if(transform.position == desiredPositionL)
				{
					swipeScript.leftSwipe = false;
				}
				
			}
	}

	public void CheckSwipe()
	{
	}

	/// <summary>
	/// Casts the full raycastLength in the direction named by U, D, L or R and reports whether a
	/// border was hit; any other string falls through to the final return and counts as blocked.
	/// </summary>
	public bool CheckForBlockade(string dir)
	{

		if(dir == "R")
		{
			if(Physics2D.Raycast(transform.position, Vector2.right, raycastLength, BoarderLayer))
			{
				Debug.Log("Blockade");
				return true;
			}
			else
			{
				Debug.Log("nothing");
				return false;
			}
		}

		if(dir == "L")
		{
			if(Physics2D.Raycast(transform.position, Vector2.left, raycastLength, BoarderLayer))
			{
				Debug.Log("Blockade");
				return true;
			}
			else
			{
				Debug.Log("nothing");
				return false;
			}
		}

		if(dir == "U")
		{
			if(Physics2D.Raycast(transform.position, Vector2.up, raycastLength, BoarderLayer))
			{
				Debug.Log("Blockade");
				return true;
			}
			else
			{
				Debug.Log("nothing");
				return false;
			}
		}

		if(dir == "D")
		{
			if(Physics2D.Raycast(transform.position, Vector2.down, raycastLength, BoarderLayer))
			{
				Debug.Log("Blockade");
				return true;
			}
			else
			{
				Debug.Log("nothing");
				return false;
			}
		}

		return true;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Ground")
		{
			groundTouchingCount += 1;
		}



		// Looked up again on every trigger so that a destroyed pair reads null rather than a stale
		// object; the partner of an entered warp must still exist.
		warp1 = GameObject.FindGameObjectWithTag("Warp1");
		warp2 = GameObject.FindGameObjectWithTag("Warp2");
		warp3 = GameObject.FindGameObjectWithTag("Warp3");
		warp4 = GameObject.FindGameObjectWithTag("Warp4");
		warp5 = GameObject.FindGameObjectWithTag("Warp5");
		warp6 = GameObject.FindGameObjectWithTag("Warp6");

			

		// Warp1 sends the box to Warp2 and Warp2 back to Warp1, and the other pairs work the same
		// way. Both colliders are disabled first because Destroy takes effect only at the end of
		// the frame, so landing on the partner must not trigger a jump back.
		if(other.gameObject.tag == "Warp1")
		{
			
			warp1.GetComponent<BoxCollider2D>().enabled = false;
			warp2.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp2.transform.position;
			// Clears the four Box direction flags, ending the current move at the arrival tile.
			swipeScript.upSwipe =  false;
			swipeScript.downSwipe = false;
			swipeScript.rightSwipe =  false;
			swipeScript.leftSwipe =  false;
			Destroy(warp1.gameObject);
			Destroy(warp2.gameObject);
		// Sound index 3 marks a warp, distinct from index 1 used for steps.
		uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[3];
		uiManager.GetComponent<AudioSource>().Play();
		}

		if(other.gameObject.tag == "Warp2")
		{
			
			warp1.GetComponent<BoxCollider2D>().enabled = false;
			warp2.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp1.transform.position;
			swipeScript.upSwipe =  false;
			swipeScript.downSwipe = false;
			swipeScript.rightSwipe =  false;
			swipeScript.leftSwipe =  false;
			Destroy(warp1.gameObject);
			Destroy(warp2.gameObject);
		uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[3];
		uiManager.GetComponent<AudioSource>().Play();
		}

		if(other.gameObject.tag == "Warp3")
		{
			
			warp3.GetComponent<BoxCollider2D>().enabled = false;
			warp4.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp4.transform.position;
			swipeScript.upSwipe =  false;
			swipeScript.downSwipe = false;
			swipeScript.rightSwipe =  false;
			swipeScript.leftSwipe =  false;
			Destroy(warp3.gameObject);
			Destroy(warp4.gameObject);
			uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[3];
			uiManager.GetComponent<AudioSource>().Play();
		}

		if(other.gameObject.tag == "Warp4")
		{
			
			warp3.GetComponent<BoxCollider2D>().enabled = false;
			warp4.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp3.transform.position;
			swipeScript.upSwipe =  false;
			swipeScript.downSwipe = false;
			swipeScript.rightSwipe =  false;
			swipeScript.leftSwipe =  false;
			Destroy(warp3.gameObject);
			Destroy(warp4.gameObject);
		uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[3];
		uiManager.GetComponent<AudioSource>().Play();
		}

		if(other.gameObject.tag == "Warp5")
		{
			
			warp5.GetComponent<BoxCollider2D>().enabled = false;
			warp6.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp6.transform.position;
			swipeScript.upSwipe =  false;
			swipeScript.downSwipe = false;
			swipeScript.rightSwipe =  false;
			swipeScript.leftSwipe =  false;
			Destroy(warp5.gameObject);
			Destroy(warp6.gameObject);
			uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[3];
			uiManager.GetComponent<AudioSource>().Play();
		}

		if(other.gameObject.tag == "Warp6")
		{
			
			warp5.GetComponent<BoxCollider2D>().enabled = false;
			warp6.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp5.transform.position;
			swipeScript.upSwipe =  false;
			swipeScript.downSwipe = false;
			swipeScript.rightSwipe =  false;
			swipeScript.leftSwipe =  false;
			Destroy(warp5.gameObject);
			Destroy(warp6.gameObject);
		uiManager.GetComponent<AudioSource>().clip = uiManager.sounds[3];
		uiManager.GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Everything below runs only when leaving a Ground tile, since the game-state check is nested
	/// inside that branch.
	/// </summary>
	private void OnTriggerExit2D(Collider2D other)
	{

		if (other.gameObject.tag == "Ground")
		{
			groundTouchingCount -= 1;
		

		

		// No trail is spawned once the game is finished, and boxes cloned from the two NoTrailBox
		// prefabs never leave one.
		if(gameManager.isFinished == false)
		{

			if(gameObject.name == "NoTrailBox(Clone)" || gameObject.name == "NoTrailBoxInverted(Clone)")
					return;

			// The trail sits at the exited tile's position, not the box's, and is parented to the
			// current board so it stays with that board.
			GameObject currentTrail = Instantiate(trailBox, other.gameObject.transform.position, Quaternion.identity);
			currentTrail.gameObject.transform.SetParent(boardSpawn.currentBoard.transform);
			trailTileCount++;
			// From() makes the child grow from scale 0.1 to its prefab scale over 0.4 seconds.
			currentTrail.transform.FindChild("TrailBoxChild").transform.DOScale(0.1f, 0.4f).From();
		}
		}
	}
}
