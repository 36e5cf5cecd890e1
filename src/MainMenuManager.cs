using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu's buttons. "WC" opens the game on the weekly challenge board, which AssetLoader
/// chooses by setting WCLevel to 4444 first; "MainGame" plays the normal levels.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    public static MainMenuManager Instance;

    public GameObject wCButton;
    public GameObject networkText;
    public GameObject networkBox;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // LevelSelect and Garage read this to know where their Back button goes.
        PlayerPrefs.SetString("LastScene", "MainMenu");
    }

    public void OnInfoPress(GameObject box)
    {
        box.SetActive(true);
    }

    public void OnButtonPress(string scene)
    {
        if (scene == "WC")
        {
            scene = "MainGame";
        }
        else if (scene == "MainGame")
        {
            PlayerPrefs.SetInt("WCLevel", 1);
        }
        SceneManager.LoadSceneAsync(scene);
    }
}
