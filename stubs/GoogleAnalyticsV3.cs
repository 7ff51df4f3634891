// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3, ScreenTrack): keeps and logs
// the session and the events it is given; reaches no network.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public readonly List<string> events = new List<string>();
	public bool sessionStarted;

	public void StartSession()
	{
		sessionStarted = true;
		Debug.Log("Analytics StartSession");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		events.Add(eventCategory + "/" + eventAction);
		Debug.Log("Analytics " + eventCategory + "/" + eventAction);
	}

	public void Dispose()
	{
		sessionStarted = false;
		Debug.Log("Analytics Dispose");
	}
}

/// <summary>The plug-in's screen tracker; the game only holds a reference.</summary>
public class ScreenTrack : MonoBehaviour { }
