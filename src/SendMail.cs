/*
 * Opens the device mail app with a feedback message whose body carries the device model and
 * operating system.
 */
using UnityEngine;
 
public class SendMail : MonoBehaviour {
    public void EmailUs(){
        string email = "feedback@mail.example";
        string subject = MyEscapeURL("Feedback/Suggestions");
        string body = MyEscapeURL("\n\n\n\n" + SystemInfo.deviceModel + "\n\nOS: " + SystemInfo.operatingSystem
        + "\n\n");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
 
 
    string MyEscapeURL (string url)
    {
        // EscapeURL encodes spaces as plus signs, which mailto does not treat as spaces, so they
        // become %20.
        return WWW.EscapeURL(url).Replace("+","%20");
    }
}
