/*
 * Single-button information popup: ShowPopup fills the title and text, shows the panel and
 * registers the callback, which OnOkClick fires with ButtonName.Yes.
 */
using UnityEngine;

using System;

public class Popup1Manager : BaseUIManager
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

    public void OnOkClick()
    {
        DispatchTweenForButtonFinishEvent(ButtonName.Yes);
    }
}
