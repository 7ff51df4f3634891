/*
 * Runs the opening screen. Start downloads a remote Config in a coroutine, sets the music and
 * sound toggle objects from the mute flags, and calls GameContext.Instance.LoadLevel when no
 * GameContext object exists. Once Show invokes its callback, Start launches analytics, push
 * notifications, install tracking and home music. The button handlers toggle audio, log in to
 * Facebook, open the Google+ page or load HomeScene. Escape opens the quit dialog.
 */
using UnityEngine;

using OnePF;
using System.Security.Cryptography;

using System.Collections.Generic;

public class SplashManager : BaseUIManager {
	public GameObject toggleMusicActive;
    public GameObject toggleMusicDisable;
    public GameObject toggleSoundActive;
    public GameObject toggleSoundDisable;

    /// <summary>
    /// This stays null until the download succeeds, and Update checks it before reading the Google+
    /// flag.
    /// </summary>
    private Config remoteConfig;
    public QuitManager quitManager;

	void Start () {
        GoogleAnalyticManager.Instance.Init();

        StartCoroutine(BPNetworkUtils.DownloadTxt<Config>("http://game-config.example/config_1_4_5.txt", (result) => {
            remoteConfig = result;
            PrefManager.SaveActiveAdmob(result.isAdmobEnable);
        }, (errorMessage) => {
             // On failure the error is only logged, so remoteConfig stays null and the quit dialog
             // simply quits.
             Debug.Log(errorMessage);
        }));

        // Each active/disabled pair shows exactly one object, chosen by the current mute flag.
        toggleMusicActive.SetActive(!SoundManager.IsMusicMute);
        toggleMusicDisable.SetActive(SoundManager.IsMusicMute);
        toggleSoundActive.SetActive(!SoundManager.IsSoundMute);
        toggleSoundDisable.SetActive(SoundManager.IsSoundMute);       

        var context = FindObjectOfType<GameContext>();
        if (context == null) {
            GameContext.Instance.LoadLevel();
        }

        // These services start only when Show invokes this callback, not directly in Start.
        Show(() => {
            GoogleAnalyticManager.Instance.ReportCompainEvent();

            OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GCM_SENDER_ID", HandleNotification);
            OneSignal.EnableInAppAlertNotification(true);

            StartAppFlyer();            

            SoundManager.PlayMusic("homemusic");
        });
	}

    void StartAppFlyer() {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("com.calratix.zombie_war");
        AppsFlyer.setCollectIMEI(false);
        AppsFlyer.setCollectAndroidID(false);
        AppsFlyer.trackAppLaunch();
    }

    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
    }	

	public void OnToggleMusic() {
		SoundManager.PlaySfx("buttonclick");
        SoundManager.ToggleMusic();
        // The toggle runs first, so reading IsMusicMute afterwards makes the icons match the new
        // state.
        toggleMusicActive.SetActive(!SoundManager.IsMusicMute);
        toggleMusicDisable.SetActive(SoundManager.IsMusicMute);
	}
	
	public void OnToggleSound() {
		SoundManager.PlaySfx("buttonclick");
        SoundManager.ToggleSound();
        toggleSoundActive.SetActive(!SoundManager.IsSoundMute);
        toggleSoundDisable.SetActive(SoundManager.IsSoundMute);
	}

    public void OnFacebookClick() {
        Debug.Log("OnFacebookClick");
        SoundManager.PlaySfx("buttonclick");
        // Login runs as a coroutine, and its callback reports the returned message to analytics
        // and shows it in a popup.
        StartCoroutine(BPSocial.Instance.Login((message) => {
            GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "LoginAtHome:" + message);
            Popup1Manager popup = Utils.FindOrLoadResource<Popup1Manager>("Popup1Manager");
            popup.ShowPopup("System", "Login facebook" + message, (ButtonName button) => {
                popup.Hide();
            }); 
        }));
    }

    public void OnGoogleClick() {
        SoundManager.PlaySfx("buttonclick");
        GooglePlus2x.showGooglePlus("https://play.google.com/store/apps/details?id=com.calratix.zombie_war");
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.GooglePlus, "GooglePlusAtHomeClick");
    }

	public void OnPlayClick() {
        SoundManager.PlaySfx("buttonclick");
		Application.LoadLevel("HomeScene");
	}

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            quitManager.Show(null);
            quitManager.RegisterTweenForButtonFinish((name) => {
                if (name == ButtonName.OK) {
                    // firstQuit defaults to 1. With the remote flag on, the first OK opens the
                    // Google+ page and sets the key to 0. Every later OK quits, as does any OK
                    // while the config is missing or the flag is off.
                    if (remoteConfig != null && remoteConfig.isAutoGooglePlusEnable && PlayerPrefs.GetInt("firstQuit", 1) == 1) {
                        PlayerPrefs.SetInt("firstQuit", 0);
                        GooglePlus2x.showGooglePlus("https://play.google.com/store/apps/details?id=com.calratix.zombie_war");
                    } else {
                        Application.Quit();
                    }
                }
            });
        }
    }
}
