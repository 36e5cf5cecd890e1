/*
 * Builds a level board at a spawn point, replaces its marker objects with tile and box prefabs,
 * and later animates it away before loading a scene. Start picks a numbered level or the weekly
 * challenge board from PlayerPrefs and calls SpawnBoard. SpawnBoard instantiates the board, then
 * swaps each tagged marker for the matching prefab, and most of them pop in over 0.6 seconds.
 * Swiping stays off from Awake until a 0.8 second coroutine turns it back on and clears
 * isSpawning. SwapBoard and FadeBoard find the board again by its stored name, shrink it, slide
 * the level and currency UI to anchors, then reload the current scene or load a named one.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BoardSpawn : MonoBehaviour
{
    private ScalableCamera scalableCamera;
    public GameObject[] boards;
    public GameObject[] boards2;
    public GameObject mainBox;
    public GameObject mainBox2;
    public GameObject invertedBox;
    public GameObject noTrailBox;
    public GameObject noTrailBoxInverted;
    public GameObject groundTile;
    public GameObject blockadeTile;
    public GameObject boarderTile;
    public GameObject warp1;
    public GameObject warp2;
    public GameObject warp3;
    public GameObject warp4;
    public GameObject warp5;
    public GameObject warp6;
    public GameObject oneMoveBox;

    public GameObject levelText;
    public GameObject currencyIcon;
    public GameObject vipIconSold;
    public GameObject currencyText;
    public RectTransform levelTextTween;
    public RectTransform currencyTween;

    /// <summary>
    /// Scratch array filled by GetComponentsInChildren in SpawnBoard and in both exit coroutines;
    /// it holds the board root as well as its descendants.
    /// </summary>
    private Transform[] pieces;
    private GameObject[] children;
    public GameObject currentBoard;

    private SwipeScript swipeScript;
    public Transform boardSpawnPoint;

    /// <summary>
    /// Name of the instantiated board, kept so the exit coroutines can look it up again with
    /// GameObject.Find.
    /// </summary>
    private string currentBoardName;

    /// <summary>
    /// Net count of ground markers minus blockade markers seen by SpawnBoard; nothing here resets
    /// it, so each call adds to the previous total.
    /// </summary>
    public int groundTileCount;

    /// <summary>
    /// True from Awake until TimeUntilCanSwipe finishes, marking the time while the board is still
    /// appearing.
    /// </summary>
    public bool isSpawning = true;

    private void Awake()
    {
        // Swiping is disabled before the first frame, so no input is taken while the board is
        // built; this needs a SwipeScript in the scene.
        swipeScript = FindObjectOfType<SwipeScript>();
        swipeScript.canSwipe = false;

        isSpawning = true;
    }

    private void Start()
    {
        // When the stored WCLevel equals 4444 the weekly challenge board is spawned, otherwise the
        // board for CurrentLevel; a missing key reads as 1 and takes the normal path.
        if (PlayerPrefs.GetInt("WCLevel", 1) == 4444)
        {
            SpawnBoard(true);
        }
        else
        {
            SpawnBoard(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void SpawnBoard(bool isWC)
    {
        // Started first, so the 0.8 second wait runs alongside the 0.6 second pop-in tweens.
        StartCoroutine(TimeUntilCanSwipe());
        isSpawning = true;

        if (isWC == false)
        {
            // Levels 1 to 200 index boards, and later levels index boards2 from zero: level 1
            // gives boards[0], level 200 gives boards[199], and level 205 gives boards2[4].
            if (PlayerPrefs.GetInt("CurrentLevel", 1) < 201)
            {
                currentBoard = Instantiate(LevelContainer.Instance.boards[PlayerPrefs.GetInt("CurrentLevel", 1) - 1], boardSpawnPoint.position, Quaternion.identity);
            }
            else
            {
                currentBoard = Instantiate(LevelContainer.Instance.boards2[PlayerPrefs.GetInt("CurrentLevel", 1) - 201], boardSpawnPoint.position, Quaternion.identity);
            }
        }
        else
        {
            currentBoard = Instantiate(LevelContainer.Instance.currentWeeklyChallengeBoard, boardSpawnPoint.position, Quaternion.identity);
        }

        currentBoardName = currentBoard.gameObject.name;

        // The array is taken before the loop, so tiles parented to the board inside the loop are
        // not visited.
        pieces = currentBoard.GetComponentsInChildren<Transform>();

        // Each tag gets its own if; an object has one tag, so at most one prefab is spawned per
        // marker, and markers with other tags are left as they are.
        foreach (Transform piece in pieces)
        {
            if (piece.gameObject.tag == "GroundSpawn")
            {
                // Ground markers add one and blockade markers take one away, so a board with 10
                // ground and 2 blockade markers adds 8.
                groundTileCount++;
                GameObject tile = Instantiate(groundTile, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                // From() makes the tween start at scale 0 and grow to the tile's own scale over
                // 0.6 seconds.
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }

            if (piece.gameObject.tag == "BoarderSpawn")
            {
                // Border tiles are placed without the pop-in tween and do not change
                // groundTileCount.
                GameObject tile = Instantiate(boarderTile, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
            }

            if (piece.gameObject.tag == "BlockadeSpawn")
            {
                groundTileCount--;
                GameObject tile = Instantiate(blockadeTile, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
            if (piece.gameObject.tag == "BoxSpawn")
            {
                GameObject tile = Instantiate(mainBox, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
            if (piece.gameObject.tag == "BoxSpawn2")
            {
                GameObject tile = Instantiate(mainBox2, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
            if (piece.gameObject.tag == "InvertedSpawn")
            {
                GameObject tile = Instantiate(invertedBox, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
            if (piece.gameObject.tag == "NoTrailSpawn")
            {
                GameObject tile = Instantiate(noTrailBox, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }

            if (piece.gameObject.tag == "Warp1Spawn")
            {
                GameObject tile = Instantiate(warp1, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
            if (piece.gameObject.tag == "Warp2Spawn")
            {
                GameObject tile = Instantiate(warp2, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
            if (piece.gameObject.tag == "Warp3Spawn")
            {
                GameObject tile = Instantiate(warp3, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }

            if (piece.gameObject.tag == "Warp4Spawn")
            {
                GameObject tile = Instantiate(warp4, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
            if (piece.gameObject.tag == "Warp5Spawn")
            {
                GameObject tile = Instantiate(warp5, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
            if (piece.gameObject.tag == "Warp6Spawn")
            {
                GameObject tile = Instantiate(warp6, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }

            if (piece.gameObject.tag == "OMBSpawn")
            {
                GameObject tile = Instantiate(oneMoveBox, piece.transform.position, Quaternion.identity);
                tile.gameObject.transform.SetParent(currentBoard.transform);
                tile.gameObject.transform.DOScale(0, 0.6f).From();
            }
        }
    }

    IEnumerator TimeUntilCanSwipe()
    {
        // 0.8 seconds outlasts every 0.6 second spawn tween, so input resumes only after the board
        // has fully grown.
        yield return new WaitForSeconds(0.8f);
        isSpawning = false;
        swipeScript.canSwipe = true;
    }

    /// <summary>
    /// Both public exits play the same shrink and slide animation; they differ only in which scene
    /// they load afterwards.
    /// </summary>
    public void SwapBoard()
    {
        StartCoroutine(BoardSwapTimer());
    }

    public void FadeBoard(string sceneName)
    {
        StartCoroutine(BoardFadeTimer(sceneName));
    }

    IEnumerator BoardFadeTimer(string sceneName)
    {
        // The board is looked up by the name stored in SpawnBoard, not taken from the currentBoard
        // field.
        currentBoard = GameObject.Find(currentBoardName);

        pieces = currentBoard.GetComponentsInChildren<Transform>();

        foreach (Transform piece in pieces)
        {
            // Only tagged descendants shrink; Untagged objects and those tagged ExtraLarge keep
            // their size until the scene is replaced.
            if (piece.gameObject.tag != "Untagged" && piece.gameObject.tag != "ExtraLarge")
            {
                piece.DOScale(0, 0.6f);
            }
        }

        // The level text and three currency elements slide to their anchor transforms; the VIP
        // icon and the currency text share the currency icon's anchor.
        levelText.transform.DOMove(levelTextTween.position, 0.6f);
        currencyIcon.transform.DOMove(currencyTween.position, 0.6f);
        vipIconSold.transform.DOMove(currencyTween.position, 0.6f);
        currencyText.transform.DOMove(currencyTween.position, 0.6f);

        // Waiting the same 0.6 seconds as the tweens lets the shrink and slide finish before
        // LoadScene replaces the scene.
        yield return new WaitForSeconds(0.6f);

        SceneManager.LoadScene(sceneName);
    }

    IEnumerator BoardSwapTimer()
    {
        currentBoard = GameObject.Find(currentBoardName);

        pieces = currentBoard.GetComponentsInChildren<Transform>();

        foreach (Transform piece in pieces)
        {
            if (piece.gameObject.tag != "Untagged" && piece.gameObject.tag != "ExtraLarge")
            {
                piece.DOScale(0, 0.6f);
            }
        }

        levelText.transform.DOMove(levelTextTween.position, 0.6f);
        currencyIcon.transform.DOMove(currencyTween.position, 0.6f);
        vipIconSold.transform.DOMove(currencyTween.position, 0.6f);
        currencyText.transform.DOMove(currencyTween.position, 0.6f);

        yield return new WaitForSeconds(0.6f);

        // Reloading the active scene runs Awake and Start again, so a board is spawned anew from
        // the current PlayerPrefs values.
        Scene scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);
    }
}
