/*
 * Draws a button centered at the top that sends a Facebook invite analytics event.
 */
using UnityEngine;

public class GoogleAnalyticExample : MonoBehaviour {

	void OnGUI(){
		if (GUI.Button (new Rect (Screen.width / 2 - 50, 0, 100, 100), "Send Invite Event")) {
			GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "Invite friend at homeScene");
		}
	}
}
