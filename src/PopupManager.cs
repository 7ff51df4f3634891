/*
 * Yes/no confirmation popup: ShowPopup sets the texts, shows the panel and registers the callback,
 * which OnYesClick and OnNoClick call with Yes or No.
 */
using UnityEngine;

using System;

public class PopupManager : BaseUIManager
{
    public UILabel titleLabel;
    public UILabel contentLable;

    public void ShowPopup(string title, string content, Action<ButtonName> buttonClickCallback)
    {
        titleLabel.text = title;
        contentLable.text = content;
        this.Show(null);
        RegisterTweenForButtonFinish(buttonClickCallback);
    }

    public void OnYesClick()
    {
        DispatchTweenForButtonFinishEvent(ButtonName.Yes);
    }

    public void OnNoClick()
    {
        DispatchTweenForButtonFinishEvent(ButtonName.No);
    }
}
