/*
 * Binds one ad entry to a list row, showing its title and description and the icon it loads, then
 * passes its index to the click delegate.
 */
using UnityEngine;

/// <summary>
/// Cross ads item.
/// </summary>
public class CrossAdsItem : MonoBehaviour {

	public UITexture icon;
	public UILabel title;
	public UILabel description;

	private OnItemClick onClickDel;
	private Texture2D cachedTexture;
	private int index;

	public void SetAdapter(AdsItem adsItem, OnItemClick onClickDel, int index){
		this.onClickDel = onClickDel;
		this.title.text = adsItem.adsTitle;
		this.description.text = adsItem.adsDescription;
		this.index = index;
		// The texture is cached only when its download completes, so binding again before that
		// starts a second download.
		if (cachedTexture == null) {
			StartCoroutine(BPNetworkUtils.DownloadImage(icon, adsItem.adsIconUrl,(Texture2D tex)=>{
				cachedTexture = tex;
			}));
		} else
		{
			icon.mainTexture = cachedTexture;
		}
	}

	#region UnityEvent
	public void OnButtonClick(){
		if (onClickDel != null) {
			onClickDel(index);
		}
	}
	#endregion
}
