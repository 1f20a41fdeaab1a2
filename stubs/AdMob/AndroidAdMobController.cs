// Stand-in for the AdMob plug-in's AndroidAdMobController: a plain ad service. An interstitial loads one
// frame after it is asked for while the phone is online (offline nothing loads), and once shown closes
// after a few seconds as if a person watched it; the banner shows or hides. Each ad event prints one
// line "ad: WHAT".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidAdMobController : Singletone<AndroidAdMobController>
{
	private const string INTERSTITIAL_LOADED = "on_interstitial_ad_loaded";
	private const string INTERSTITIAL_CLOSED = "on_interstitial_ad_closed";
	/// <summary>Unscaled seconds an interstitial stays on screen.</summary>
	public const float INTERSTITIAL_SECONDS = 3f;

	private Dictionary<string, List<Action>> listeners = new Dictionary<string, List<Action>>();
	private bool loading;
	private bool loaded;
	private bool showing;
	private bool bannerShown;

	public void addEventListener(string eventName, Action handler)
	{
		if (!listeners.ContainsKey(eventName))
		{
			listeners[eventName] = new List<Action>();
		}
		listeners[eventName].Add(handler);
	}

	public void removeEventListener(string eventName, Action handler)
	{
		if (listeners.ContainsKey(eventName))
		{
			listeners[eventName].Remove(handler);
		}
	}

	public void LoadInterstitialAd()
	{
		if (loading || loaded || showing || Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		loading = true;
		StartCoroutine(LoadLater());
	}

	/// <summary>Shows the loaded interstitial; without one nothing happens.</summary>
	public void ShowInterstitialAd()
	{
		if (!loaded)
		{
			return;
		}
		loaded = false;
		showing = true;
		Print("interstitial shown");
		StartCoroutine(CloseLater());
	}

	public void ShowBanner(TextAnchor anchor)
	{
		bannerShown = true;
		Print("banner shown " + anchor);
	}

	public void HideBanner()
	{
		if (bannerShown)
		{
			bannerShown = false;
			Print("banner hidden");
		}
	}

	private IEnumerator LoadLater()
	{
		yield return null;
		loading = false;
		loaded = true;
		Print("interstitial loaded");
		Dispatch(INTERSTITIAL_LOADED);
	}

	private IEnumerator CloseLater()
	{
		float end = Time.realtimeSinceStartup + INTERSTITIAL_SECONDS;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
		showing = false;
		Print("interstitial closed");
		Dispatch(INTERSTITIAL_CLOSED);
	}

	private void Dispatch(string eventName)
	{
		if (listeners.ContainsKey(eventName))
		{
			foreach (Action handler in listeners[eventName].ToArray())
			{
				handler();
			}
		}
	}

	private static void Print(string what)
	{
		EngineHost.Print("ad: " + what);
	}
}
