// Stand-in for the AppsFlyer attribution plug-in: logs each call; reaches no network.
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { Debug.Log("AppsFlyer setAppsFlyerKey"); }
	public static void setAppID(string appId) { Debug.Log("AppsFlyer setAppID " + appId); }
	public static void setCollectIMEI(bool collect) { Debug.Log("AppsFlyer setCollectIMEI " + collect); }
	public static void setCollectAndroidID(bool collect) { Debug.Log("AppsFlyer setCollectAndroidID " + collect); }
	public static void trackAppLaunch() { Debug.Log("AppsFlyer trackAppLaunch"); }
}
