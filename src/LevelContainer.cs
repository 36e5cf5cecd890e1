/*
 * Exposes two board arrays and a weekly challenge board through a static Instance set in Awake.
 */
using UnityEngine;

public class LevelContainer : MonoBehaviour {

    public static LevelContainer Instance;

    public GameObject[] boards;
    public GameObject[] boards2;


    public GameObject currentWeeklyChallengeBoard;

    void Awake(){
        Instance = this;
    }
}
