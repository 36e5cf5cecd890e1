using UnityEngine;

/// <summary>
/// Starts OneSignal push notifications when the scene starts.
/// </summary>
public class OneSignalManager : MonoBehaviour
{

	private static OneSignal.NotificationOpened notificationOpenedHandler;

    // Start is called before the first frame update
    void Start()
    {
		// Replace 'YOUR_ONESIGNAL_APP_ID' with your OneSignal App ID.
      OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
      .HandleNotificationOpened(HandleNotificationOpened)
      .EndInit();

		// Sets foreground iOS notification behavior. Pass in an iOSNotificationDisplayType Notification:Shows notification in foreground popup
    OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    /// <summary>
    /// Tapped notifications need no handling beyond opening the app.
    /// </summary>
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
  {
  }
}
