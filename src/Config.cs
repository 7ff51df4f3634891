/*
 * Plain data holder with two on/off flags, for ads and Google Plus.
 */
using UnityEngine;

public class Config {
	public bool isAdmobEnable;
	public bool isAutoGooglePlusEnable;
}
