/*
 * Moves a grid box one fixed step per call in a swiped direction, stops it at borders or other
 * boxes, and handles warp pads and trail tiles. Other code calls the public Move methods over and
 * over. Each call raycasts first, then either translates the box or clears that direction's
 * SwipeScript flag and sets isMoving false. Boxes whose clone name marks them as inverted move
 * opposite to the requested direction. FixedUpdate resets firstMove and canAudio whenever
 * SwipeScript.canSwipe is true, so the first call of each swipe uses longer rays and plays the
 * move sound once. Trigger callbacks keep groundTouchingCount, teleport the box through paired
 * warps and drop trail tiles behind it.
 */
using UnityEngine;

using DG.Tweening;

public class BoxController : MonoBehaviour {
	#region Initialization

	/// <summary>
	/// Paired warp pads found by tag: touching 1, 3 or 5 sends the box to 2, 4 or 6, and touching
	/// 2, 4 or 6 sends it back the other way. Any of these may be null once its pair has been used
	/// and destroyed.
	/// </summary>
	private GameObject warp1;
	private GameObject warp2;
	private GameObject warp3;
	private GameObject warp4;
	private GameObject warp5;
	private GameObject warp6;

	private BoardSpawn boardSpawn;
	public GameObject trailBox;

	/// <summary>
	/// Set true after a call that translated the box and false after a call that was blocked.
	/// </summary>
	public bool isMoving;
	private UIManager uiManager;

	private GameManager gameManager;
	private SwipeScript swipeScript;
	private Rigidbody2D rb;

	private RaycastHit2D hit;
	public LayerMask BoarderLayer;
	public LayerMask BoxLayer;
	public LayerMask InvLayer;
	/// <summary>
	/// The step per call is boxSpeed times Time.maximumDeltaTime, which is a fixed time setting
	/// rather than the frame delta. The distance moved per call therefore does not depend on frame
	/// rate.
	/// </summary>
	public float boxSpeed = 1f;
	/// <summary>
	/// Per-call raycast results kept on fields. After a blocked call the matching border and box
	/// flags are cleared.
	/// </summary>
	public bool isUp;
	public bool isDown;
	public bool isRight;
	public bool isLeft;
	public bool isBoxLeft;
	public bool isBoxRight;
	public bool isBoxUp;
	public bool isBoxDown;

	/// <summary>
	/// Set only on the first call of a swipe, using a ray 1 unit longer than raycastLength. Later
	/// calls never recompute them, so they keep the first call's result until the next swipe.
	/// </summary>
	public bool isBoxLeftSt;
	public bool isBoxDownSt;
	public bool isBoxRightSt;
	public bool isBoxUpSt;

	public bool isMobile = true;
	public float raycastLength = 1f;
	/// <summary>
	/// Counts every trail tile spawned by this box. It is never reset here.
	/// </summary>
	public int trailTileCount;
	public float toMoveTimer;
	public float toMoveTime = 0.04f;

	public bool canMove;
	/// <summary>
	/// Number of Ground triggers the box currently overlaps: OnTriggerEnter2D adds 1 and
	/// OnTriggerExit2D subtracts 1. The box-collision rule in the Move methods reads it.
	/// </summary>
	private int groundTouchingCount;
	/// <summary>
	/// While true, the next Move call uses the longer first-move rays and then sets it false.
	/// </summary>
	private bool firstMove = true;
	private GameObject currentLastingCollider;
	private GameObject currentLastingCollider2;
	/// <summary>
	/// Lets the move sound play once per swipe. FixedUpdate sets it back to true.
	/// </summary>
	public bool canAudio = true;

	/// <summary>
	/// Returns the cached body. If it is null, falls back to the first Rigidbody2D that
	/// FindObjectOfType finds in the scene, which need not be this box's. Start fills rb with
	/// GetComponent, so the fallback matters only before Start.
	/// </summary>
	public Rigidbody2D Rb {
		get {
			if (rb == null) {
				rb = FindObjectOfType<Rigidbody2D>();
			}
			return rb;
		}
	}

	/// <summary>
	/// Runs before Start. A SwipeScript must exist in the scene, because FixedUpdate and every Move
	/// method read swipeScript.
	/// </summary>
	private void Awake(){
		firstMove = true;
		Debug.Log ("Awake");
		swipeScript = FindObjectOfType<SwipeScript>();
		swipeScript.canSwipe = false;
	}

	// Use this for initialization
	void Start () {
		// FindGameObjectWithTag returns null when no object carries the tag, so levels without
		// warps leave these fields null.
		warp1 = GameObject.FindGameObjectWithTag ("Warp1");
		warp2 = GameObject.FindGameObjectWithTag ("Warp2");

		warp3 = GameObject.FindGameObjectWithTag ("Warp3");
		warp4 = GameObject.FindGameObjectWithTag ("Warp4");

		warp5 = GameObject.FindGameObjectWithTag ("Warp5");
		warp6 = GameObject.FindGameObjectWithTag ("Warp6");


		rb = GetComponent<Rigidbody2D>();
		uiManager = FindObjectOfType<UIManager> ();
		gameManager = FindObjectOfType<GameManager> ();
		boardSpawn = FindObjectOfType<BoardSpawn> ();
		toMoveTimer = 0;
	}

	/// <summary>
	/// Whenever swiping is allowed again, the next Move call is treated as the start of a new
	/// swipe.
	/// </summary>
	private void FixedUpdate(){
		if (swipeScript.canSwipe) {
			firstMove = true;
			canAudio = true;
		}
	}
	#endregion

	#region Basic Movements
	// VERY IMPORTANT FUNCTIONS
	public void MoveUp(){
		// Inverted variants are recognised only by their instantiated clone names, so renaming
		// those prefabs switches them back to normal movement.
		if (gameObject.name == "InvertedBox(Clone)" || gameObject.name == "NoTrailBoxInverted(Clone)") {

			//Setting Up if the Box is on the Very 1st Move
			if (firstMove) {
				// The first call checks 0.2 units further. With raycastLength 1 the ray is 1.2
				// long on the first call and 1.0 on later calls.
				isDown = Physics2D.Raycast (transform.position, Vector2.down, raycastLength + 0.2f, BoarderLayer);
				firstMove = false;
			} else {
				isDown = Physics2D.Raycast (transform.position, Vector2.down, raycastLength, BoarderLayer);
			}

			//This is for Checking if there is a Blockade Below
			if(isDown){
				isMoving = false;
				Debug.Log ("Blockade");
				// Tag "Box" clears the unsuffixed flag and any other tag clears the "2" flag. This
				// is how the blocked box stops being driven in that direction.
				if (gameObject.tag == "Box") {
					swipeScript.upSwipe = false;
				} else {
					swipeScript.upSwipe2 = false;
				}
				isDown = false;
			}
			//This is for Moving
			else{
				Debug.Log ("Nothing");
				isMoving = true;
				// Plays sounds[1] on the UIManager's AudioSource once, then stays silent until
				// FixedUpdate re-arms it.
				if (canAudio) {
					uiManager.GetComponent<AudioSource> ().clip = uiManager.sounds [1];
					uiManager.GetComponent<AudioSource> ().Play ();
					canAudio = false;
				}
				// An inverted box moves down on an up request. With boxSpeed 1 it moves
				// Time.maximumDeltaTime units per call.
				transform.Translate (0, -boxSpeed * Time.maximumDeltaTime, 0);
			}

		} else {

			//Setting Up if the Box is on the Very 1st Move
			if (firstMove) {
				isUp = Physics2D.Raycast (transform.position, Vector2.up, raycastLength + 0.2f, BoarderLayer);
				// The box ray reaches further than the border ray. With raycastLength 1 it is 2.0
				// long on the first call and 1.9 on later calls.
				isBoxUpSt = Physics2D.Raycast (transform.position, Vector2.up, raycastLength + 1f, BoxLayer);
				firstMove = false;
			} else {
				isUp = Physics2D.Raycast (transform.position, Vector2.up, raycastLength, BoarderLayer);
				isBoxUp = Physics2D.Raycast (transform.position, Vector2.up, raycastLength + .9f, BoxLayer);
			}

			//This is for Checking if there is a Blockade Above
			if (((isBoxUpSt) && (gameManager.bothMoving == false)) || (isUp || (isBoxUp && gameManager.bothMoving == true && groundTouchingCount == 1))) {
				isMoving = false;
				if (gameObject.tag == "Box") {
					Debug.Log ("Blockade1");
					swipeScript.upSwipe = false;
				} else {
					Debug.Log ("Blockade2");
					swipeScript.upSwipe2 = false;
				}
				// Only the per-call flags are cleared. isBoxUpSt keeps its first-call value.
				isUp = false;
				isBoxUp = false;
			}
			//This is for Moving
			else {
				Debug.Log ("Nothing");
				isMoving = true;
				if (canAudio) {
					uiManager.GetComponent<AudioSource> ().clip = uiManager.sounds [1];
					uiManager.GetComponent<AudioSource> ().Play ();
					canAudio = false;
				}
				transform.Translate (0, boxSpeed * Time.maximumDeltaTime, 0);
			}
		}
	}

	public void MoveDown(){
		// Inverted MoveDown follows the rule of normal MoveUp and moves the box up. Its first-call
		// box ray uses InvLayer, while later calls use BoxLayer.
		if (gameObject.name == "InvertedBox(Clone)" || gameObject.name == "NoTrailBoxInverted(Clone)") {

			//Setting Up if the Box is on the Very 1st Move
			if (firstMove) {
				isUp = Physics2D.Raycast (transform.position, Vector2.up, raycastLength + 0.2f, BoarderLayer);
				isBoxUpSt = Physics2D.Raycast (transform.position, Vector2.up, raycastLength + 1f, InvLayer);
				firstMove = false;
			} else {
				isUp = Physics2D.Raycast (transform.position, Vector2.up, raycastLength, BoarderLayer);
				isBoxUp = Physics2D.Raycast (transform.position, Vector2.up, raycastLength + .9f, BoxLayer);
				Debug.Log ("OOOOO----" + isBoxUp.ToString());
			}

			//This is for Checking if there is a Blockade Above
			if (((isBoxUpSt) && (gameManager.bothMoving == false)) || (isUp || (isBoxUp && gameManager.bothMoving == true && groundTouchingCount == 1))) {
				isMoving = false;
				Debug.Log (isBoxUp.ToString());
				if (gameObject.tag == "Box") {
					swipeScript.downSwipe = false;
				} else {
					swipeScript.downSwipe2 = false;
				}
				Debug.Log ("Blockade2");
				isUp = false;
				isBoxUp = false;
			}
			//This is for Moving
			else {
				Debug.Log ("Nothing");
				isMoving = true;
				if (canAudio) {
					uiManager.GetComponent<AudioSource> ().clip = uiManager.sounds [1];
					uiManager.GetComponent<AudioSource> ().Play ();
					canAudio = false;
				}
				transform.Translate (0, boxSpeed * Time.maximumDeltaTime, 0);
			}

		} else {

			//Setting Up if the Box is on the Very 1st Move
			if (firstMove) {
				// Normal downward moves check only the border layer. There is no box ray in this
				// direction.
				isDown = Physics2D.Raycast (transform.position, Vector2.down, raycastLength + 0.2f, BoarderLayer);
				firstMove = false;
			} else {
				isDown = Physics2D.Raycast (transform.position, Vector2.down, raycastLength, BoarderLayer);
			}

			//This is for Checking if there is a Blockade Below

			if(isDown){
				isMoving = false;
				Debug.Log ("Blockade");
				if (gameObject.tag == "Box") {
					swipeScript.downSwipe = false;
				} else {
					swipeScript.downSwipe2 = false;
				}
				isDown = false;
			}
			//This is for Moving
			else{
				Debug.Log ("Nothing");
				isMoving = true;
				if (canAudio) {
					uiManager.GetComponent<AudioSource> ().clip = uiManager.sounds [1];
					uiManager.GetComponent<AudioSource> ().Play ();
					canAudio = false;
				}
				transform.Translate (0, -boxSpeed * Time.maximumDeltaTime, 0);
			}

		}
	}

	public void MoveRight(){
		// Inverted MoveRight moves left under the same three-part blocking rule, with InvLayer on
		// the first call and BoxLayer afterwards.
		if (gameObject.name == "InvertedBox(Clone)" || gameObject.name == "NoTrailBoxInverted(Clone)") {
			//Setting Up if the Box is on the Very 1st Move
			if (firstMove) {
				isLeft = Physics2D.Raycast (transform.position, Vector2.left, raycastLength + 0.2f, BoarderLayer);
				isBoxLeftSt = Physics2D.Raycast (transform.position, Vector2.left, raycastLength + 1f, InvLayer);
				firstMove = false;
			} else {
				isLeft = Physics2D.Raycast (transform.position, Vector2.left, raycastLength, BoarderLayer);
				isBoxLeft = Physics2D.Raycast (transform.position, Vector2.left, raycastLength + .9f, BoxLayer);
			}

			//This is for Checking if there is a Blockade to the Left
			if (((isBoxLeftSt) && (gameManager.bothMoving == false)) || (isLeft || (isBoxLeft && gameManager.bothMoving == true && groundTouchingCount == 1))) {
				isMoving = false;
				if (gameObject.tag == "Box") {
					swipeScript.rightSwipe = false;
				} else {
					swipeScript.rightSwipe2 = false;
				}
				Debug.Log ("Blockade2");
				isLeft = false;
				isBoxLeft = false;
			}
			//This is for Moving
			else {
				Debug.Log ("Nothing");
				isMoving = true;
				if (canAudio) {
					uiManager.GetComponent<AudioSource> ().clip = uiManager.sounds [1];
					uiManager.GetComponent<AudioSource> ().Play ();
					canAudio = false;
				}
				transform.Translate (-boxSpeed * Time.maximumDeltaTime, 0, 0);
			}

		} else {

			//Setting Up if the Box is on the Very 1st Move
			if (firstMove) {
				// Normal rightward moves check only the border layer.
				isRight = Physics2D.Raycast (transform.position, Vector2.right, raycastLength + 0.2f, BoarderLayer);
				firstMove = false;
			} else {
				isRight = Physics2D.Raycast (transform.position, Vector2.right, raycastLength, BoarderLayer);
			}

			//This is for Checking if there is a Blockade to the Right

			if(isRight){
				isMoving = false;
				Debug.Log ("Blockade");
				if (gameObject.tag == "Box") {
					swipeScript.rightSwipe = false;
				} else {
					swipeScript.rightSwipe2 = false;
				}
				isRight = false;
			}
			//This is for Moving
			else{
				Debug.Log ("Nothing");
				isMoving = true;
				if (canAudio) {
					uiManager.GetComponent<AudioSource> ().clip = uiManager.sounds [1];
					uiManager.GetComponent<AudioSource> ().Play ();
					canAudio = false;
				}
				transform.Translate (boxSpeed * Time.maximumDeltaTime, 0, 0);
			}

		}

	}

	public void MoveLeft (){
		// Inverted MoveLeft moves right and checks only the border layer on its right.
		if (gameObject.name == "InvertedBox(Clone)" || gameObject.name == "NoTrailBoxInverted(Clone)") {
			//Setting Up if the Box is on the Very 1st Move
			if (firstMove) {
				isRight = Physics2D.Raycast (transform.position, Vector2.right, raycastLength + 0.2f, BoarderLayer);
				firstMove = false;
			} else {
				isRight = Physics2D.Raycast (transform.position, Vector2.right, raycastLength, BoarderLayer);
			}

			//This is for Checking if there is a Blockade to the Right
			if(isRight){
				isMoving = false;
				Debug.Log ("Blockade");
				if (gameObject.tag == "Box") {
					swipeScript.leftSwipe = false;
				} else {
					swipeScript.leftSwipe2 = false;
				}
				isRight = false;
			}
			//This is for Moving
			else{
				Debug.Log ("Nothing");
				isMoving = true;
				if (canAudio) {
					uiManager.GetComponent<AudioSource> ().clip = uiManager.sounds [1];
					uiManager.GetComponent<AudioSource> ().Play ();
					canAudio = false;
				}
				transform.Translate (boxSpeed * Time.maximumDeltaTime, 0f, 0f);
			}

		} else {

			//Setting Up if the Box is on the Very 1st Move
			if (firstMove) {
				// Normal leftward moves use the box-aware rule with BoxLayer on both the first and
				// later calls.
				isLeft = Physics2D.Raycast (transform.position, Vector2.left, raycastLength + 0.2f, BoarderLayer);
				isBoxLeftSt = Physics2D.Raycast (transform.position, Vector2.left, raycastLength + 1f, BoxLayer);
				firstMove = false;
			} else {
				isLeft = Physics2D.Raycast (transform.position, Vector2.left, raycastLength, BoarderLayer);
				isBoxLeft = Physics2D.Raycast (transform.position, Vector2.left, raycastLength + .9f, BoxLayer);
			}

			//This is for Checking if there is a Blockade to the Left
			if (((isBoxLeftSt) && (gameManager.bothMoving == false)) || (isLeft || (isBoxLeft && gameManager.bothMoving == true && groundTouchingCount == 1))) {
				isMoving = false;
				if (gameObject.tag == "Box") {
					Debug.Log ("Blockade1");
					swipeScript.leftSwipe = false;
				} else {
					Debug.Log ("Blockade2");
					swipeScript.leftSwipe2 = false;
				}
				isLeft = false;
				isBoxLeft = false;
			}
			//This is for Moving
			else {
				Debug.Log ("Nothing");
				isMoving = true;
				if (canAudio) {
					uiManager.GetComponent<AudioSource> ().clip = uiManager.sounds [1];
					uiManager.GetComponent<AudioSource> ().Play ();
					canAudio = false;
				}
				transform.Translate (-boxSpeed * Time.maximumDeltaTime, 0f, 0f);
			}

		}
	}
		

	#endregion

	#region Utilized Functions

	public void CheckSwipe(){
		
	}

	/// <summary>
	/// Takes the codes "R", "L", "U" and "D". It uses the plain raycastLength with no first-move
	/// extension and only the border layer, and returns true when that ray hits.
	/// </summary>
	public bool CheckForBlockade(string dir){

		if (dir == "R") {
			if (Physics2D.Raycast (transform.position, Vector2.right, raycastLength, BoarderLayer)) {
				Debug.Log ("Blockade");
				return true;

			} else {
				Debug.Log ("nothing");
				return false;
			}
		} else if (dir == "L") {
			if (Physics2D.Raycast (transform.position, Vector2.left, raycastLength, BoarderLayer)) {
				Debug.Log ("Blockade");
				return true;

			} else {
				Debug.Log ("nothing");
				return false;
			}
		} else if (dir == "U") {
			if (Physics2D.Raycast (transform.position, Vector2.up, raycastLength, BoarderLayer)) {
				Debug.Log ("Blockade");
				return true;

			} else {
				Debug.Log ("nothing");
				return false;
			}
		} else if (dir == "D") {
			if (Physics2D.Raycast (transform.position, Vector2.down, raycastLength, BoarderLayer)) {
				Debug.Log ("Blockade");
				return true;

			} else {
				Debug.Log ("nothing");
				return false;
			}
		}
		// Any other string, null included, counts as blocked.
		return true;
	}


	/// <summary>
	/// Ground triggers feed groundTouchingCount. Warp triggers teleport the box to the partner pad
	/// of the same pair.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		Debug.Log ("Collided With Something");
		if (other.gameObject.tag == "Ground") {
			groundTouchingCount += 1;
		}

		// The lookups are repeated on every trigger because used pairs are destroyed. A stale
		// reference would point at a destroyed object.
		warp1 = GameObject.FindGameObjectWithTag ("Warp1");
		warp2 = GameObject.FindGameObjectWithTag ("Warp2");

		//This are for the warps
		warp3 = GameObject.FindGameObjectWithTag ("Warp3");
		warp4 = GameObject.FindGameObjectWithTag ("Warp4");

		warp5 = GameObject.FindGameObjectWithTag ("Warp5");
		warp6 = GameObject.FindGameObjectWithTag ("Warp6");
		if (other.gameObject.tag == "Warp1") {
			// Both colliders are disabled before the jump. Destroy takes effect only at the end of
			// the frame, so the partner pad the box lands on cannot send it straight back.
			warp1.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			warp2.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.position = warp2.transform.position;

			// Destroying both pads makes each pair usable only once.
			Destroy (warp1.gameObject);
			Destroy (warp2.gameObject);


		}
		if (other.gameObject.tag == "Warp2") {
            Debug.Log("Collided With Something");
			warp1.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			warp2.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			gameObject.transform.position = warp1.transform.position;

			Destroy (warp1.gameObject);
			Destroy (warp2.gameObject);

		}

		if (other.gameObject.tag == "Warp3") {
			warp3.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			warp4.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp4.transform.position;

			Destroy (warp3.gameObject);
			Destroy (warp4.gameObject);

		}

		if (other.gameObject.tag == "Warp4") {
			warp3.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			warp4.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp3.transform.position;

			Destroy (warp3.gameObject);
			Destroy (warp4.gameObject);

		}


		// Same as the other pairs: landing on 5 moves the box to 6, and the pair is then removed.
		if (other.gameObject.tag == "Warp5") {
			warp6.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			warp5.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp6.transform.position;

			Destroy (warp5.gameObject);
			Destroy (warp6.gameObject);

		}

		if (other.gameObject.tag == "Warp6") {
			warp5.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			warp6.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			gameObject.transform.position = warp5.transform.position;

			Destroy (warp6.gameObject);
			Destroy (warp5.gameObject);

		}



	}

	/// <summary>
	/// Leaving a Ground tile lowers the overlap count and leaves a trail tile on the tile just
	/// vacated.
	/// </summary>
	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.tag == "Ground") {
			groundTouchingCount -= 1;

			// No trail tiles are spawned once the GameManager reports the level finished.
			if (gameManager.isFinished == false) {

				// The NoTrail variants move like the others but never leave tiles.
				if ((gameObject.name == "NoTrailBox(Clone)") || (gameObject.name == "NoTrailBoxInverted(Clone)")) {
					//Do Nothing
				} else {
					// The tile is placed at the Ground tile's position, not the box's, so trails
					// snap to the grid even though the box moves in small steps.
					GameObject clone = Instantiate<GameObject> (trailBox, other.gameObject.transform.position, Quaternion.identity);
					// Parenting the tile under boardSpawn.currentBoard makes it part of the
					// current board, so currentBoard must be set while boxes move.
					clone.gameObject.transform.SetParent (boardSpawn.currentBoard.transform);
					trailTileCount += 1;
					// DOTween's From() animates the child's scale from 0.1 up to its current scale
					// over 0.4 seconds, so each tile pops in.
					clone.transform.FindChild ("TrailBoxChild").transform.DOScale (0.1f, 0.4f).From ();

				}
			}
		}



	}
	#endregion

}
