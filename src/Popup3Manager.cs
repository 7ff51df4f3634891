/*
 * Purchase popup that offers coin, gem or no. ShowPopup writes the title, the text and both
 * prices, shows the panel and registers the callback; each button method sends its own ButtonName
 * to that callback.
 */
using UnityEngine;

using System;

public class Popup3Manager : BaseUIManager
{
    public UILabel titleLabel;
    public UILabel coinLabel;
    public UILabel gemLabel;
    public UILabel contentLable;

    /// <summary>
    /// Both prices are shown as plain integer text.
    /// </summary>
    public void ShowPopup(string title, string content, int coinCost, int gemCost, Action<ButtonName> buttonClickCallback)
    {
        titleLabel.text = title;
        coinLabel.text = coinCost.ToString();
        gemLabel.text = gemCost.ToString();
        contentLable.text = content;
        this.Show(null);
        RegisterTweenForButtonFinish(buttonClickCallback);
    }

    public void OnBuyWithCoinClick()
    {
        DispatchTweenForButtonFinishEvent(ButtonName.BuyWithCoin);
    }

    public void OnBuyWithGemClick()
    {
        DispatchTweenForButtonFinishEvent(ButtonName.BuyWithGem);
    }

    public void OnNoClick()
    {
        DispatchTweenForButtonFinishEvent(ButtonName.No);
    }
}
