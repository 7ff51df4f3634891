/*
 * Singleton front for the analytics component. Instance finds a manager in the scene or, failing
 * that, creates the GAv3 resource prefab, which is kept across scene loads. Events go out as
 * category and action with an empty label and a value of zero. The session starts in Start and the
 * component is disposed in OnDestroy.
 */
using UnityEngine;
using System;

public class GoogleAnalyticManager : MonoBehaviour {

	public ScreenTrack screen;

	public GoogleAnalyticsV3 googleAnalytic;

	private static GoogleAnalyticManager instance = null;

	public static GoogleAnalyticManager Instance{
		get{
			if(instance == null){
				instance = FindObjectOfType<GoogleAnalyticManager>();
			}
			if (instance == null) {
				instance = LoadPrefab<GoogleAnalyticManager>("GAv3", true, true);
			}
			return instance;
		}
	}
	public void Init(){}

	public void ReportEvent( EventCategory eventType, string message ){
		googleAnalytic.LogEvent (eventType.ToString (), message, string.Empty, 0);
	}

	public void ReportEvent( string eventType, string message ){
		ScreenLogger.LogMessage (eventType+": "+message);
		googleAnalytic.LogEvent (eventType, message, string.Empty, 0);
	}

	public void ReportCompainEvent(){}

	public void ReportAdsCampain(){
	}

	private static T LoadPrefab<T>(string path, bool setActive, bool dontDetroyOnLoad )where T :MonoBehaviour
	{
		GameObject instance = Instantiate(Resources.Load(path)) as GameObject;
		// The object is named after the last path segment, so "UI/GAv3" would become "GAv3".
		string[] parts = path.Split(new char[]{'/'}, StringSplitOptions.RemoveEmptyEntries);
		instance.name = parts[parts.Length-1];
		if(dontDetroyOnLoad)
			DontDestroyOnLoad(instance);
		T res = instance.GetComponent<T>();		
		instance.SetActive(setActive);
		
		return res;
	}

	void Start(){

		googleAnalytic.StartSession ();

	}

	public void OnDestroy(){

		googleAnalytic.Dispose ();
		
	}
}
