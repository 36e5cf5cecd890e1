// Stand-in for the OneSignal push SDK: OneSignal and OSNotificationOpenedResult. There is no push
// service here; each call is logged to Player.log.
using UnityEngine;

public class OSNotificationOpenedResult { }

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static Builder StartInit(string appId)
    {
        Debug.Log("OneSignal.StartInit: " + appId);
        return new Builder();
    }

    public class Builder
    {
        public Builder HandleNotificationOpened(NotificationOpened handler)
        {
            Debug.Log("OneSignal.HandleNotificationOpened: " + handler.Method.Name);
            return this;
        }

        public void EndInit() { Debug.Log("OneSignal.EndInit"); }
    }
}
