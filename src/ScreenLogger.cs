/*
 * Forwards each message unchanged to Debug.Log.
 */
using UnityEngine;

public class ScreenLogger {

	public static void LogMessage(string message) {
		Debug.Log(message);
	}
}
