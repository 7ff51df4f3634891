using UnityEngine;

/// <summary>
/// Quit dialog: OK dispatches ButtonName.OK, Cancel hides it.
/// </summary>
public class QuitManager : BaseUIManager {

	public void OnOkClick () {
		DispatchTweenForButtonFinishEvent(ButtonName.OK);
	}

	public void OnCancelClick () {
		Hide();
	}
}
