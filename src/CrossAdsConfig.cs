/*
 * Plain data holders for the downloaded cross-promotion config: display flags, upgrade prompt
 * settings, the ad rotation interval and the ads, whose strings default to empty.
 */
using UnityEngine;

/// <summary>
/// Cross ads config.
/// </summary>
public class CrossAdsConfig
{
	public bool showFloatAds;
	public bool showListAds;
	public int upgradeVersion;
	public string upgradeMessage;

	public string upgradeUrl;
	public bool forceUpgrade;
	public float changeAdsDuration;
	public AdsItem[] adsList;
}

public class AdsItem{
	public string adsTitle = string.Empty;
	public string adsDescription = string.Empty;
	public string floatAdsImageUrl = string.Empty;
	public string adsIconUrl = string.Empty;
	public string adsUrl = string.Empty;
}
