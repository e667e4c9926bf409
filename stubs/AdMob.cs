// Stand-in for the AdMob plugin's GoogleMobileAd API: no network. Every load succeeds (a banner
// loads in the frame after it is created), and each ad prints a line as it would appear on screen.
// OnInterstitialFailedLoading is declared for its subscriber and never raised.
using System;
using System.Collections;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }
public enum GoogleGender { Male }
public enum AndroidMonth { MARCH }

public static class GoogleMobileAd
{
	public static bool IsInited { get; private set; }
	public static readonly GoogleMobileAdController controller = new GoogleMobileAdController();
	public static event Action OnInterstitialLoaded, OnInterstitialOpened, OnInterstitialClosed, OnInterstitialFailedLoading;

	public static void Init() => IsInited = true;
	public static void SetGender(GoogleGender gender) { }
	public static void AddKeyword(string keyword) { }
	public static void SetBirthday(int year, AndroidMonth month, int day) { }
	public static void TagForChildDirectedTreatment(bool isChildDirected) { }
	public static void LoadInterstitialAd() => OnInterstitialLoaded?.Invoke();

	public static void ShowInterstitialAd()
	{
		Debug.Log("[AdMob] interstitial shown");
		OnInterstitialOpened?.Invoke();
		OnInterstitialClosed?.Invoke();
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) => new GoogleMobileAdBanner(anchor);
}

public class GoogleMobileAdController
{
	public event Action OnRewardedVideoLoaded, OnRewardedVideoAdClosed;

	public void LoadRewardedVideo() => OnRewardedVideoLoaded?.Invoke();

	public void ShowRewardedVideo()
	{
		Debug.Log("[AdMob] rewarded video shown");
		OnRewardedVideoAdClosed?.Invoke();
	}
}

public class GoogleMobileAdBanner
{
	readonly TextAnchor anchor;
	public bool IsLoaded { get; private set; }
	public bool IsOnScreen { get; private set; }
	public bool ShowOnLoad { get; set; } = true;

	public GoogleMobileAdBanner(TextAnchor anchor)
	{
		this.anchor = anchor;
		Engine.Run(null, Load());
	}

	IEnumerator Load()
	{
		yield return null;
		IsLoaded = true;
		if (ShowOnLoad)
		{
			Show();
		}
	}

	public void Show()
	{
		IsOnScreen = true;
		Debug.Log("[AdMob] banner shown at " + anchor);
	}

	public void Hide()
	{
		IsOnScreen = false;
		Debug.Log("[AdMob] banner at " + anchor + " hidden");
	}
}
