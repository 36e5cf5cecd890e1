/*
 * Applies the saved ThemeInt colours to a list of objects from one place, rather than each object
 * carrying its own component. Start caches the main camera and recolours immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeParent : MonoBehaviour
{
    private Camera mainCamera;

    /// <summary>
    /// Entries tagged Blockade need a SpriteRenderer, entries tagged UIButton or UIImage need an
    /// Image, and entries tagged UIText need a Text.
    /// </summary>
    public GameObject[] objectsToChangeTheme;

    public Color[] cameraColours;
    public Color[] blockadeColours;

    private void Start()
    {
        mainCamera = Camera.main;
        ChangeTheme();
    }
    public void ChangeTheme()
    {
        for (int i = 0; i < cameraColours.Length; i++)
        {
            if (PlayerPrefs.GetInt("ThemeInt", 0) == i)
            {
                foreach (GameObject obj in objectsToChangeTheme)
                {
                    // The camera entry only triggers the change; the colour goes to the cached
                    // Camera.main, not to the entry itself.
                    if (obj.name == "Main Camera")
                    {
                        mainCamera.backgroundColor = cameraColours[i];
                    }
                    if (obj.tag == "Blockade")
                    {
                        obj.GetComponent<SpriteRenderer>().color = blockadeColours[i];
                    }
                    if (obj.tag == "UIButton")
                    {
                        obj.GetComponent<Image>().color = blockadeColours[i];
                    }
                    if (obj.tag == "UIImage")
                    {
                        obj.GetComponent<Image>().color = blockadeColours[i];
                    }
                    if (obj.tag == "UIText")
                    {
                        obj.GetComponent<Text>().color = blockadeColours[i];
                    }
                }
                break;
            }
        }
    }
}
