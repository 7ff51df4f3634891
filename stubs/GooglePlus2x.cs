// Stand-in for the Google+ plug-in (GooglePlus2x): logs the page it would open.
using UnityEngine;

public static class GooglePlus2x
{
	public static void showGooglePlus(string url) { Debug.Log("GooglePlus " + url); }
}
