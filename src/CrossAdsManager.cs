/*
 * Downloads the cross-ads config once and drives two displays from it: a float icon that cycles
 * through the ads on a timer, and a grid with one row per ad. LoadConfig keeps the parsed config
 * so later loads reuse it. LoadCrossAds also shows a one-time upgrade prompt when the config's
 * version is newer. adsIndex points at the next ad to show, so the ad on screen sits one slot
 * back.
 */
using UnityEngine;
using System;

public class CrossAdsManager : MonoBehaviour {

	public UIGrid crossAdsGrid;
	public CrossAdsItem crossAdsItemPrefab;

	public UITexture adsIcon;
	public GameObject adsScroolView;

	private Texture2D[] cachedTextures;
	private string adsUrl;
	private int adsIndex;

	public static string configHost = "http://crossads.example";
	private CrossAdsConfig crossAdsConfig;

	void Start(){
		// Only the float icon is shown; the list view is switched off.
		LoadCrossAds (CrossAdsManager.configHost+"/CrossAdsConfigAndroid.txt", true, false);
	}

	public void LoadCrossAds(string configFileUrl, bool showFloatAdsIcon, bool showAdsList){
		LoadConfig (configFileUrl,(CrossAdsConfig result)=>{
			crossAdsConfig = result;
			cachedTextures = new Texture2D[crossAdsConfig.adsList.Length];
			adsScroolView.SetActive(false);
			// The pref is set before the popup opens, so the prompt shows only once while the pref
			// stays set.
			if(result.upgradeVersion > Const.VERSION && PlayerPrefs.GetInt("upgradeShow", 0) == 0){
				PlayerPrefs.SetInt("upgradeShow", 1);
				PopupManager popup = Utils.FindOrLoadResource<PopupManager>("PopupManager");
				popup.ShowPopup("System", result.upgradeMessage, (ButtonName button)=>{
					popup.Hide(()=>{
						// Declining a forced upgrade quits the app; declining an optional one only
						// closes the popup.
						if(button == ButtonName.Yes){
							Application.OpenURL(result.upgradeUrl);
						}
						else if(result.forceUpgrade){
							Application.Quit();
						}
					});
				});
			}
			if(showFloatAdsIcon){
				// Runs at once and then every changeAdsDuration seconds, moving on by one ad per
				// call.
				InvokeRepeating("SequenceShowFloatAds", 0, result.changeAdsDuration);
			}
			if(showAdsList){
				adsScroolView.SetActive(true);
				ShowCrossAdsList();
			}
		});
	}

	public void LoadConfig(string configFileUrl, Action<CrossAdsConfig> onAdsLoaded) {
		// A cached config is handed back at once; if the download fails, the error is only logged
		// and the callback never runs.
		if (crossAdsConfig == null) {
			StartCoroutine (BPNetworkUtils.DownloadTxt<CrossAdsConfig> (configFileUrl, 
			                                                           (CrossAdsConfig result) => {
				if (onAdsLoaded != null) {
					onAdsLoaded (result);
				}
			}, (string error)=> {
				ScreenLogger.LogMessage (error);
			}));
		} else
		{
			if (onAdsLoaded != null)
				onAdsLoaded(crossAdsConfig);
		}
	}

	public void SequenceShowFloatAds(){
		if (crossAdsConfig != null && crossAdsConfig.adsList.Length > 0 && adsIndex < crossAdsConfig.adsList.Length) {
			AdsItem adsItem = crossAdsConfig.adsList [adsIndex];
			if (cachedTextures[adsIndex] == null) {
				// The index is copied because adsIndex moves on before the download finishes.
				int textureIndex = adsIndex;
				StartCoroutine (BPNetworkUtils.DownloadImage (adsIcon, adsItem.floatAdsImageUrl, (Texture2D tex) => {
					cachedTextures[textureIndex] = tex;
					adsIcon.MakePixelPerfect();
					adsIcon.ResizeCollider();
				}));
			} else {
				adsIcon.mainTexture = cachedTextures[adsIndex];
				adsIcon.MakePixelPerfect();
				adsIcon.ResizeCollider();
			}

			adsUrl = adsItem.adsUrl;
			// With 3 ads the calls show 0, 1 and 2, then wrap back to 0.
			adsIndex++;
			if (adsIndex >= crossAdsConfig.adsList.Length) {
				adsIndex = 0;
			}
		}
	}

	public void ShowCrossAdsList(){
		for (int i = 0; i < crossAdsConfig.adsList.Length; ++i) {
			AdsItem adsItem = crossAdsConfig.adsList [i];
			CrossAdsItem crossAdsItem = Instantiate (crossAdsItemPrefab, Vector3.zero, Quaternion.identity) as CrossAdsItem;
			crossAdsItem.name = i.ToString();
			crossAdsItem.transform.parent = crossAdsGrid.transform ;
			crossAdsItem.SetAdapter(adsItem, OnClickAdsItem, i);
			crossAdsItem.transform.localScale = Vector3.one;
		}
		crossAdsGrid.repositionNow = true;
	}

	#region Unity Event Handler
	public void OnClickAdsItem(int index){
		Application.OpenURL(crossAdsConfig.adsList[index].adsUrl);
	}

	public void OnClickFloatAds(){
		if (adsIndex < crossAdsConfig.adsList.Length) {
			// adsIndex has already moved past the shown ad, so 0 means the last ad was the one
			// shown.
			if(adsIndex == 0){
				Application.OpenURL(crossAdsConfig.adsList[crossAdsConfig.adsList.Length - 1].adsUrl);
			}else
			{
				Application.OpenURL(crossAdsConfig.adsList[adsIndex -1].adsUrl);
			}
		}
	}
	#endregion
}
