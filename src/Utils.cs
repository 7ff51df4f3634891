using UnityEngine;
using System;

public class Utils {

	public static void RegisterButtonListener(UIButton button, EventDelegate.Callback callback) {
		EventDelegate.Add(button.onClick, callback);
	}

	public static void UnRegisterButtonListener(UIButton button, EventDelegate.Callback callback) {
		EventDelegate.Remove(button.onClick, callback);
	}

	public static void RegisterTweenFinishListener(UITweener tween, EventDelegate.Callback callback) {
		EventDelegate.Add(tween.onFinished, callback);
	}

	/// <summary>
	/// The scene's T when there is one, else a new instance of the Resources prefab of that name.
	/// </summary>
	public static T FindOrLoadResource<T>(string name) where T : Component {
		T result = UnityEngine.Object.FindObjectOfType<T>();
		if (result == null) {
			GameObject instance = UnityEngine.Object.Instantiate(Resources.Load(name)) as GameObject;
			instance.name = name;
			result = instance.GetComponent<T>();
		}
		return result;
	}

	/// <summary>
	/// Hides a showing panel and returns true; returns false when it was not showing.
	/// </summary>
	public static bool HideManager(BaseUIManager manager) {
		if (manager.IsShowed) {
			manager.Hide();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 150 gives "02:30".
	/// </summary>
	public static string NumberToTimeFormat(int seconds) {
		return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
	}

	public static void SaveDate(string key, DateTime date) {
		PlayerPrefs.SetString(key, DateUtils.DateTimeToMillis(date).ToString());
	}

	/// <summary>
	/// An unset key reads as Jan 1st 1970.
	/// </summary>
	public static DateTime GetDate(string key) {
		string millis = PlayerPrefs.GetString(key, string.Empty);
		if (millis == string.Empty) {
			return DateUtils.Jan1St1970;
		}
		return DateUtils.Jan1St1970.AddMilliseconds(long.Parse(millis));
	}

	public class DateUtils {
		public const long DayInMiliSeconds = 24L * 60 * 60 * 1000;
		public static readonly DateTime Jan1St1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long DateTimeToMillis(DateTime date) {
			return (long)(date.ToUniversalTime() - Jan1St1970).TotalMilliseconds;
		}

		public static long CurrentTimeMilliseconds {
			get {
				return DateTimeToMillis(DateTime.UtcNow);
			}
		}
	}
}
