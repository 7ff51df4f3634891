// Stand-in for the on-screen debug console (DebugLog): keeps the log lines written while it is
// enabled; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class DebugLog : MonoBehaviour
{
	public readonly List<string> lines = new List<string>();

	void OnEnable() { Application.logMessageReceived += Keep; }
	void OnDisable() { Application.logMessageReceived -= Keep; }
	void Keep(string condition, string stackTrace, LogType type) { lines.Add(condition); }
}
