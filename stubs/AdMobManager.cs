// Stand-in for the AdMob ads wrapper (AdMobManager): logs each request and show; no ad is
// fetched or shown.
using UnityEngine;

public class AdMobManager
{
	static AdMobManager instance;
	bool interstitialRequested;

	public static AdMobManager Instance { get { return instance ?? (instance = new AdMobManager()); } }

	public void RequestInterstitial()
	{
		interstitialRequested = true;
		Debug.Log("AdMob RequestInterstitial");
	}

	public void ShowInterstitial() { Debug.Log("AdMob ShowInterstitial" + (interstitialRequested ? string.Empty : " (none requested)")); }
}
