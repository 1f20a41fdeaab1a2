/*
 * Startup scene logic: hides the cursor, loads the configured language, and on Android or iOS
 * picks full or demo status from a saved flag. It keeps the screen awake, loads settings, then
 * switches to the splash scene.
 */
using System;
using UnityEngine;

using EventType = System.String;

public class ACheckingSystem : MonoBehaviour
{
    public Transform spawnNoSoundCard;

    void Start()
    {
        Screen.showCursor = false;
        TextManager.LoadLanguage( GlobalDefines.Instance.GameLanguage );
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
			// A stored 1 unlocks the full game; a missing key reads as 0, so a fresh install
			// starts in demo.
			if (PlayerPrefs.GetInt("STP_UnlockPremium", 0) == 1)
			{
				GlobalDefines.Instance.GameStatus = GameStatus.Full; 
			}
			else
			{
    			GlobalDefines.Instance.GameStatus = GameStatus.Demo; 
    			// Only demo installs set up ads and ask for the first interstitial.
    			MaxiAds.Init();
    			MaxiAds.RequestInterstitialAds();
			}
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		 }

		 SettingStructure.Load();

		 CheckSoundCard();
	}

	void CheckSoundCard()
	{
		// Runs last in Start, after settings are loaded, and leaves this scene for the splash
		// scene.
		Application.LoadLevel("ASplashScreen");
    }

    void LateUpdate()
    {
    }
}
