using UnityEngine;

/// <summary>
/// Lazy singleton: the first access to Instance creates a holder object, whose Awake sets vibrator
/// at once.
/// </summary>
public class Vibrate : MonoBehaviour {

	AndroidJavaObject vibrator;
	
	static Vibrate instance;
	public static Vibrate Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject holder = new GameObject("[Vibrator]");
				instance = holder.AddComponent<Vibrate>();
			}
			
			return instance;
		}
	}
	
	// Run once on Awake, as the component is added.
	void Awake () {
		// Link jni vibrator.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		vibrator = activity.Call<AndroidJavaObject>("getSystemService", "vibrator");
		
	}
	
	public static void Vibrator(long time)
	{
		Instance.vibrator.Call("vibrate", time);
	}
}
