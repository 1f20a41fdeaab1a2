using UnityEngine;

/// <summary>
/// The game's ads front over the AdMob controller: interstitials and a banner. Ads are locked on
/// every platform but Android and iPhone, where no ad service runs; locked, nothing here shows or
/// loads an ad.
/// </summary>
public class MaxiAds {
	public static TextAnchor alignment = TextAnchor.LowerCenter;	// where the banner shows

	public static bool lockAds
	{
		get
		{
			return Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer;
		}
	}

	/// <summary>
	/// Starts the ad service.
	/// </summary>
	public static void Init()
	{
		if (lockAds)
			return;

		// The controller is made on first use and kept across levels.
		AndroidAdMobController controller = Singletone<AndroidAdMobController>.instance;
	}

	/// <summary>
	/// Asks for the next interstitial; AddCS sets GlobalDefines.IsInterstitialReady when it loads.
	/// </summary>
	public static void RequestInterstitialAds()
	{
		if (lockAds)
			return;

		Singletone<AndroidAdMobController>.instance.LoadInterstitialAd();
	}

	/// <summary>
	/// Shows the interstitial if one is ready. With quitAfter the game quits when it closes, or at
	/// once when none is ready or ads are locked.
	/// </summary>
	public static void ShowInterstitialAds(bool quitAfter)
	{
		if (lockAds || !GlobalDefines.Instance.IsInterstitialReady)
		{
			if (quitAfter)
				Application.Quit();
			return;
		}

		if (quitAfter)
			Singletone<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_closed", QuitAfterAds);
		Singletone<AndroidAdMobController>.instance.ShowInterstitialAd();
	}

	static void QuitAfterAds()
	{
		Singletone<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_closed", QuitAfterAds);
		Application.Quit();
	}

	/// <summary>
	/// Shows the banner at alignment, or hides it.
	/// </summary>
	public static void SetVisible(bool visible)
	{
		if (lockAds)
			return;

		if (visible)
			Singletone<AndroidAdMobController>.instance.ShowBanner(alignment);
		else
			Singletone<AndroidAdMobController>.instance.HideBanner();
	}
}
