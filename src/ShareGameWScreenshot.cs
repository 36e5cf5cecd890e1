using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// Takes a screenshot with the finish panel hidden, saves it as a PNG and hands it to the Android
/// share sheet.
/// </summary>
public class ShareGameWScreenshot : MonoBehaviour
{
    #region ##### Public Variables #####
    public string subject;
    public string body;
    #endregion

    #region ##### Private Variables ######
    private AndroidJavaClass intentClass;
    private AndroidJavaObject intentObject;

    private AndroidJavaClass uriClass;
    private AndroidJavaObject uriObject;


    private AndroidJavaClass unity;
    private AndroidJavaObject currentActivity;
    private AndroidJavaObject jChooser;

    byte[] data;
    string destination;
    Texture2D texture;

    #endregion
    public void OnSharePress()
    {
        StartCoroutine(ShareScreenshot());
    }

    public IEnumerator ShareScreenshot()
    {

        // The panel is closed first and the end of the frame awaited, so the captured frame no
        // longer shows it.
        GameManager.Instance.CloseFinishCanvasForScreenshot();

        // ReadPixels must run after rendering finishes, which WaitForEndOfFrame ensures.
        yield return new WaitForEndOfFrame();
        // This variable is used to take ScreenShot from the Camera
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

        // This function is used to set the starting position of  ScreenShot
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        // This function is used to Encode the Texture
        byte[] data = texture.EncodeToPNG();
        Destroy(texture);

        // This path gives you the save location to where the screenshot image should be saved and the name of the Image
        string destination =
          Path.Combine(Application.persistentDataPath,
          System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

        // This function writes all the bytes in the specified array to the file specified you pass the path where to save and the name
        File.WriteAllBytes(destination, data);

        // Nothing is shared in the Editor, and the finish panel is reopened only on device.
        if (!Application.isEditor)
        {
            // This variable is used to Instantiate the Class for Intent Called intentClass
            intentClass = new AndroidJavaClass("android.content.Intent");

            // This variable is used to Instantiate the Object for Intent Called intentObject  and with ActionSend
            intentObject = new
                   AndroidJavaObject("android.content.Intent");
            // setAction() Setter that updates the Intent action.
            intentObject.Call<AndroidJavaObject>("setAction",
                   intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic
                   <AndroidJavaObject>
                   ("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra",
            intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            // The extending app determines how to react to the added extended data(DATA)
            intentObject.Call<AndroidJavaObject>("putExtra",
                   intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra",
                   intentClass.GetStatic<string>("EXTRA_TEXT"), body);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new
                   AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.
                   GetStatic<AndroidJavaObject>("currentActivity");

            // options to chose the method of sharing
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>
                   ("createChooser", intentObject, "Share Brain Blocks!");
            currentActivity.Call("startActivity", jChooser);

            GameManager.Instance.OpenFinishCanvasForScreenshot();


        }
    }
    // To Call Android for sharing Screenshot or Options For Social Media
    // Used  if needed
    public void CallAndroidChooser()
    {
        if (!Application.isEditor)
        {
            unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            jChooser =
            intentClass.CallStatic<AndroidJavaObject>
            ("createChooser", intentObject, "Share Brain Blocks!");
            currentActivity.Call("startActivity", jChooser);
        }
    }
}
