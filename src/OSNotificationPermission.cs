/*
 * Enum of three notification permission states, numbered 0 to 2.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public enum OSNotificationPermission
{
    NotDetermined = 0,
    Authorized = 1,
    Denied = 2
}
