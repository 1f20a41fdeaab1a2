/*
 * Keeps a shared interstitial-ready flag in step with AdMob events: while enabled and ads are not
 * locked, it listens for load and close. A load marks the ad ready; a close clears the flag and
 * requests another. The object survives scene loads.
 */
using UnityEngine;

public class AddCS : MonoBehaviour {

	private void OnEnable()
	{
		if( !MaxiAds.lockAds )
		{
			Singletone<AndroidAdMobController>.instance.addEventListener( "on_interstitial_ad_loaded", LoadedInterstitialAd );
			Singletone<AndroidAdMobController>.instance.addEventListener( "on_interstitial_ad_closed", ClosedInterstitialAd );
		}
	}

	private void OnDisable()
	{
		if( !MaxiAds.lockAds )
		{
			Singletone<AndroidAdMobController>.instance.removeEventListener( "on_interstitial_ad_loaded", LoadedInterstitialAd );
			Singletone<AndroidAdMobController>.instance.removeEventListener( "on_interstitial_ad_closed", ClosedInterstitialAd );
		}
	}

	void LoadedInterstitialAd()
	{
		GlobalDefines.Instance.IsInterstitialReady = true;
	}

	void ClosedInterstitialAd()
	{
		GlobalDefines.Instance.IsInterstitialReady = false;
		// Asks for the next interstitial at once, so a later load event can set the flag again.
		MaxiAds.RequestInterstitialAds();
	}

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
