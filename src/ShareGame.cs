/*
 * Shares the subject and body as plain text by building an Android ACTION_SEND intent, wrapping it
 * in a chooser and starting it from the current Unity activity.
 */
using UnityEngine;
public class ShareGame : MonoBehaviour
{
    public string subject = "eg. subject";
    public string body = "eg. body text";
    public void ShareText()
    {
        // Relies on Android Java classes, so this works only in an Android build.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

        AndroidJavaObject intentObject = new
       AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction",
intentClass.GetStatic<string>("ACTION_SEND"));

        intentObject.Call<AndroidJavaObject>("setType",
       "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra",
       intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra",
       intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        AndroidJavaClass unity = new
       AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        // Wrapping the intent in a chooser makes the system ask which app receives the share each
        // time.
        AndroidJavaObject jChooser =
        intentClass.CallStatic<AndroidJavaObject>("createChooser",
        intentObject, "Share Brain Blocks!");
        currentActivity.Call("startActivity", jChooser);
    }
}
