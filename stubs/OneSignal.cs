// Stand-in for the OneSignal push plug-in: logs each call; reaches no network.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		Debug.Log("OneSignal Init " + appId);
	}

	public static void EnableInAppAlertNotification(bool enable) { Debug.Log("OneSignal EnableInAppAlertNotification " + enable); }
}
