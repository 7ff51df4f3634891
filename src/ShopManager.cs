/*
 * Connects the shop's item views to in-app billing. Start gives each ShopItem its array index and
 * the click callback, then initialises the billing manager and subscribes to its purchase events.
 * A click purchases the item's sku. On a success event, the item with the matching sku has its
 * costValue added to the saved coin or gem total and a confirmation popup is shown. Any
 * HomeManager in the scene then refreshes its money display.
 */
using UnityEngine;
using OnePF;
using System;

public class ShopManager : BaseUIManager {
    public ShopItem[] itemList;

    private void Start() {
        for (int i = 0; i < itemList.Length; i++ ) {
            var item = itemList[i];
            item.SetCallback(OnItemClick);
            // Index is set after SetCallback, which works because OnClick reads Index only at
            // click time.
            item.Index = i;
        }
      
        IABManager.GetInstance.Init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
        IABManager.GetInstance.RegisterEventListener(OnBuyEvent);
    }

    public void OnItemClick(int index) {
        var item = itemList[index];
        IABManager.GetInstance.Purchase(item.sku);
    }

    public void OnBuyEvent(PurchaseEvent eventId, string msg, Purchase purchase) {
        ScreenLogger.LogMessage(msg + "::" + eventId.ToString());
        if (eventId == PurchaseEvent.PURCHASE_SUCCESS) {
            foreach (var item in itemList) {
                if (item.sku == purchase.Sku) {
                    Popup1Manager popup = Utils.FindOrLoadResource<Popup1Manager>("Popup1Manager");
                    popup.ShowPopup("System", "Buy successful, you received " + item.costValue + " " + item.itemType.ToString() + "s", (ButtonName) => {
                        popup.Hide();
                    }); 
                    if (item.itemType == Money.Coin) {                        
                        // costValue is cast to int and so truncated; for example, 99.9 adds 99
                        // coins.
                        PrefManager.SaveCurrentCoin(PrefManager.CurrentCoin + (int)item.costValue);
                    } else {
                        PrefManager.SaveCurrentGem(PrefManager.CurrentGem + (int)item.costValue);
                    }

                    HomeManager homeManager = FindObjectOfType<HomeManager>();
                    if (homeManager != null) {
                        homeManager.UpdateMoney();
                    }
                    // The loop stops at the first matching sku, so items that share a sku are
                    // credited only once.
                    break;
                }
            }
        }
    }
}
