/*
 * Colours the object it sits on according to the theme index saved under ThemeInt. Start caches
 * the main camera and applies the theme once, and ChangeTheme can be called again later to reapply
 * it.
 */
using UnityEngine;
using UnityEngine.UI;


public class ThemeChange : MonoBehaviour
{
    private Camera mainCamera;

    /// <summary>
    /// Indexed by theme; the length of cameraColours bounds which theme indices are accepted, and
    /// blockadeColours must be at least as long.
    /// </summary>
    public Color[] cameraColours;
    public Color[] blockadeColours;

    private void Start()
    {
        mainCamera = Camera.main;
        ChangeTheme(PlayerPrefs.GetInt("ThemeInt", 0));

    }

    private void Update()
    {

    }
    public void ChangeTheme(int theme)
    {
        // The index comes from the ThemeInt preference, so a stored value outside the array leaves
        // every colour unchanged.
        for (int i = 0; i < cameraColours.Length; i++)
        {
            if (PlayerPrefs.GetInt("ThemeInt", 0) == i)
            {
                if (gameObject.name == "Main Camera")
                {
                    mainCamera.backgroundColor = cameraColours[i];
                }
                if (gameObject.tag == "Blockade")
                {
                    gameObject.GetComponent<SpriteRenderer>().color = blockadeColours[i];
                }
                if (gameObject.tag == "UIButton")
                {
                    gameObject.GetComponent<Image>().color = blockadeColours[i];
                }
                if (gameObject.tag == "UIImage")
                {
                    gameObject.GetComponent<Image>().color = blockadeColours[i];
                }
                if (gameObject.tag == "UIText")
                {
                    gameObject.GetComponent<Text>().color = blockadeColours[i];
                }
                break;
            }
        }
    }
    public void PickTheme(string theme)
    {

    }
}
