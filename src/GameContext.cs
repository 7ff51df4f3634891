/*
 * A lazily created singleton that survives scene loads. Awake quits the app if the package name or
 * signing certificate hash does not match Const. It then initialises DOTween once for this
 * instance, loads saved player data and reads the current day's level and a random money-wall
 * level. LoadLevel can be called again to reload both levels.
 */
using UnityEngine;
using DG.Tweening;

public class GameContext : MonoBehaviour {

	public PlayerData playerData;

	public Level Level {
		get;
		set;
	}

	// belong wall money in the way
	public Level MoneyLevel {
		get;
		set;
	}

	private static GameContext mInstance = null;
	public static GameContext Instance {
		get {
			// Only this getter assigns mInstance, creating a persistent GameObject the first time.
			if (mInstance == null) {
				GameObject gameContext = new GameObject ("[GameContext]");
                DontDestroyOnLoad(gameContext);
                mInstance = gameContext.AddComponent<GameContext>();
			}
			return mInstance;
		}
	}

	private bool doTweenInit;

	public void Awake()
	{
		CheckSignaturePackage();

		// Instance field, so it guards initialisation only within this component.
		if (!doTweenInit) {
			doTweenInit = true;
			DOTween.Init(true, true, LogBehaviour.ErrorsOnly);
			DOTween.useSafeMode = false;
			DOTween.defaultAutoKill = true;
		}

		playerData = PrefManager.GetPlayerData();
		LoadLevel();
	}

	public void LoadLevel() {
		// Day 3 loads the resource "level_3".
		string levelName = "level_" + PrefManager.CurrentDay;
		this.Level = LevelLoader.ReadJsonFromResources<Level>(levelName);
		string[] moneyWallNames = {"money_level", "money_level_1", "money_level_2"};
		// The int Random.Range excludes its upper bound, so the index is 0, 1 or 2.
		MoneyLevel = LevelLoader.ReadJsonFromResources<Level>(moneyWallNames[Random.Range(0, moneyWallNames.Length)]);
	}

	public void CheckSignaturePackage() {
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		string packageName = currentActivity.Call<string>("getPackageName");
		if (packageName != Const.PACKAGE_NAME) {
			// Quit does not stop this method, so the signature check still runs.
			Application.Quit();
		}
		// Android's PackageManager.GET_SIGNATURES flag.
		int GET_SIGNATURES = 64;
		AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
		AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
		string hashCode = string.Empty;
		// Each pass overwrites hashCode, so only the last signature is compared.
		for (int i = 0; i < signatures.Length; i++) {
			hashCode = signatures[i].Call<int>("hashCode").ToString("X");
		}
		if (hashCode != Const.SIGNATURE_HASHCODE) {
			Application.Quit();
		}
	}
}
