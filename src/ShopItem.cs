/*
 * Displays one purchasable pack. SetCallback stores the click handler and then fills the labels
 * and icon from the public fields, so set those fields before calling it. OnClick passes the
 * item's Index to that handler.
 */
using UnityEngine;

public enum Money { Coin, Gem };

public class ShopItem : MonoBehaviour {
    public UILabel cost;
    public UISprite icon;    
    public UILabel realCost;

    private OnItemClick onClickDel;    
    public float costValue;    
    public float realCostValue;   

    public string sku;    
    public Money itemType;
    
    public int Index { get; set; }

	public void SetCallback(OnItemClick onClickCallback) {
		onClickDel = onClickCallback;
        UpdateView();
	}

    public void OnClick() {
		if (onClickDel != null) {
            onClickDel(Index);
		}
	}

    private void UpdateView() {
        cost.text = costValue.ToString();        
        realCost.text = realCostValue.ToString();
        // Any itemType other than Coin, which here means Gem, shows the diamond sprite.
        icon.spriteName = (itemType == Money.Coin) ? "coin_icon" : "diamond_icon";
    }	
}
