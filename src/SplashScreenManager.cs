/*
 * Shows the splash for a fixed time, plays its sound, then loads the next scene by build index:
 * the first launch goes to index 5, later launches to index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SplashScreenManager : MonoBehaviour
{
    public Text titleText1;
    public Text titleText2;
    public Text titleText3;

    private AudioSource sSAudio;

    // Start is called before the first frame update
    void Start()
    {
        sSAudio = GetComponent<AudioSource>();

        if (PlayerPrefs.GetInt("FirstOpen", 0 ) == 0)
        {
            // Any nonzero FirstOpen marks the app as opened, so only the very first launch routes
            // to MainGame.
            PlayerPrefs.SetInt("FirstOpen", 4);
            if (PlayerPrefs.GetInt("Membership", 0 ) == 0)
            {
            }
            SSWork("MainGame");
        }
        else
        {
            SSWork("MainMenu");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SSWork(string sceneName)
    {
        StartCoroutine(SSTimer(sceneName));
    }

    IEnumerator SSTimer(string sceneName)
    {
        // The scene load starts about 4 seconds after Start: 2.4 seconds before the sound and 1.6
        // seconds after it.
        yield return new WaitForSeconds(2.4f);

        sSAudio.Play();
        yield return new WaitForSeconds(1.6f);
        // Any name other than MainGame loads index 1.
        if (sceneName == "MainGame")
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(5);
            yield return async;
        }
        else
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(1);
            yield return async;
        }
    }
}
