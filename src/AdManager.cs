using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using StartApp;

/// <summary>
/// Kept alive across scene loads; one instance preloads ads from three networks, rotates them
/// between levels and loads the next level when an ad ends.
/// </summary>
public class AdManager : MonoBehaviour {

	#region Unity Ads

	[Header("Unity Ads")]
	public string androidGameID = "YOUR_ANDROID_GAME_ID";
	public string iOSGameID = "YOUR_IOS_GAME_ID";
	public bool isTest;

	[Header("Circle")]
	static int circleCounter = 1;
	/// <summary>
	/// Static so the nested StartApp listeners, which hold no AdManager reference, can set it.
	/// </summary>
	public static bool isThereAnError;

	public OpenLevel opnLvl;
	public static string rewardedZone = "rewardedVideoZone";
	/// <summary>
	/// Static, like levelname, so the nested StartApp display listener reads the same values.
	/// </summary>
	public static bool loadLevelWhenAdClosed = true;
	public static string levelname = "drift 1";

	#endregion

	#region Admob

	public bool showBannerWhenSceneLoaded = true;

	[Header("Banner Ad size and Anchor")]
	public GADBannerSize size = GADBannerSize.SMART_BANNER;
	public TextAnchor anchor = TextAnchor.LowerCenter;

	[Header("Show On start")]
	public bool showBanner;
	public bool showInterstitial;
	public bool showStartApp;

	[Header("is Loaded")]
	public bool isAdmobVideoLoaded;
	public bool isInterstitialLoaded;
	public static bool isStartAppInterstitialLoaded;
	public static bool isStartAppVideoLoaded;
	public bool isUnityAdsLoaded;

	private GoogleMobileAdBanner banner;
	private GoogleMobileAdBanner banner2;
	private static Dictionary<string, GoogleMobileAdBanner> _registerdBanners;
	[Header("load On Start")]
	public bool loadAdmobVideo;
	public bool loadAdmob;
	public bool loadStartAppVideo;
	public bool loadStartApp;
	public bool loadUnityAds;
	public bool circle;
	/// <summary>
	/// Static and created on first use, so banners survive scene loads and are never created twice
	/// under one key.
	/// </summary>
	public static Dictionary<string, GoogleMobileAdBanner> registerdBanners
	{
		get
		{
			if (_registerdBanners == null)
			{
				_registerdBanners = new Dictionary<string, GoogleMobileAdBanner>();
			}
			return _registerdBanners;
		}
	}

	#endregion

	#region Startapp
	private StartAppWrapper.AdDisplayListener adDisplayListener;
	private StartAppWrapper.AdEventListener adEventListener;
	private StartAppWrapper.VideoListener videoListener;
	#endregion

	void Awake()
	{
		// Handlers below are subscribed once here; the object is not rebuilt on scene load.
		DontDestroyOnLoad(gameObject);

		if (loadUnityAds == true)
		{
#if UNITY_IOS
			Advertisement.Initialize(iOSGameID, isTest);
#else
			Advertisement.Initialize(androidGameID, isTest);
#endif
		}

		if (!GoogleMobileAd.IsInited) { GoogleMobileAd.Init(); }

		GoogleMobileAd.SetGender(GoogleGender.Male);
		GoogleMobileAd.AddKeyword("VR");
		GoogleMobileAd.SetBirthday(2000, AndroidMonth.MARCH, 18);
		GoogleMobileAd.TagForChildDirectedTreatment(false);
		GoogleMobileAd.OnInterstitialClosed += OnInterstitialClosed;
		GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;
		GoogleMobileAd.OnInterstitialOpened += OnInterstitialOpened;
		GoogleMobileAd.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
		GoogleMobileAd.controller.OnRewardedVideoLoaded += HandleOnRewardedVideoLoaded;
		GoogleMobileAd.controller.OnRewardedVideoAdClosed += HandleOnRewardedVideoAdClosed;

		SceneManager.sceneLoaded += OnLevelFinishedLoading;


		if (loadAdmob)
		{
			GoogleMobileAd.LoadInterstitialAd();
		}

		if (loadAdmobVideo)
		{
			GoogleMobileAd.controller.LoadRewardedVideo();
		}

		
		this.adEventListener = new AdEventListenerImplementation();
		this.videoListener = new VideoListenerImplementation();
		this.adDisplayListener = new AdDisplayListenerImplementation();

		// The listener must be set before any StartApp load so its callbacks are delivered.
		StartAppWrapper.setVideoListener(this.videoListener);
		if (loadStartApp == true) { StartAppLoadAd(); } 
		if (loadStartAppVideo == true) { StartAppLoadVideoAd(); }
			
	}

	/// <summary> 
	//	Start Function
	/// </summary> 
	void Start()
	{
		if (showBanner) { ShowBanner(); }
		if (showInterstitial) { ShowInterstitial(); }
		if (showStartApp) { ShowStartApp(); }
	}// End of start

	void Update()
	{
		// Polled every frame so AdCircle reads current Unity Ads readiness.
		isUnityAdsLoaded = Advertisement.IsReady();
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// A true result means StartApp will show an ad instead of quitting.
			if (StartAppWrapper.onBackPressed(gameObject.name))
			{
				// StartApp - Interstitial ad will be displayed
			}
			else
			{
				// Exit Application
				exit();
			}
		}
	}


	void OnLevelFinishedLoading(Scene scene, LoadSceneMode m)
	{
		Debug.Log("OnLevelWasLoaded");
		Debug.Log("circleCounter " + circleCounter);
		Debug.Log("isAdmobVideoLoaded" + isAdmobVideoLoaded);
		Debug.Log("isStartAppInterstitialLoaded" + isStartAppInterstitialLoaded);
		Debug.Log("isUnityAdsLoaded" + isUnityAdsLoaded);

		if (showBannerWhenSceneLoaded) { ShowBanner(); }

	}

	/// <summary>
	/// Shows the next network's ad in the rotation. If any network reported an error, this skips
	/// the ad and loads the level without advancing the counter. With circle off and no error, this
	/// neither shows an ad nor loads a level.
	/// </summary>
	public void AdCircle()
	{
		if(isThereAnError == true)
		{
			LoadLevel();
		}
		else if(isThereAnError == false	&& circle == true)
		{

			circleCounter += 1;
			switch (circleCounter)
			{
				case 1:
				Debug.Log("Time to Admob");
					if (isInterstitialLoaded)
					{
						if (isTest == false)
						{
							ShowInterstitial();
						}
						else { LoadLevel(); }
						Debug.Log("ShowInterstitial();");
					}
					else
					{
						LoadLevel();
						Debug.Log("admob return onlevelwasloaded");
					}
						break;

				case 2:
					Debug.Log("Time to StartApp");
					if (isStartAppInterstitialLoaded)
					{
						if (isTest == false)
						{
							ShowStartApp();
						}
						else { LoadLevel(); }
						Debug.Log("ShowStartApp();");
					}
					else
					{
						LoadLevel();
						Debug.Log("showStartApp return onlevelwasloaded");
					}
						break;

				case 3:
					Debug.Log("Time to UnityAds");
					if (isUnityAdsLoaded)
					{
						if (isTest == false)
						{
							ShowAd();
						}
						else { LoadLevel(); }
						Debug.Log("ShowAd();");
					}
					else
					{
						LoadLevel();
						Debug.Log("unity video return onlevelwasloaded");
					}
					// Reset to 0 so the next increment lands on case 1.
					circleCounter = 0;
					break;
			}
		}
		
		
	}// AdCircle

	//------------------------------------------- Unity Ads
	public void Reload()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		Debug.Log("Reloaded Level");
	}

	public void ShowAd(string zone = "")
	{
		// An empty zone becomes null so Unity Ads uses its default placement.
		if (string.Equals(zone, string.Empty))
		{
			zone = null;
		}

		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackhandler;

		// When not ready, nothing is shown and no callback follows.
		if (Advertisement.IsReady(zone))
		{
			Advertisement.Show(zone, options);
			StartCoroutine(WaitForAd());
		}
	}// UnityAds show Ad

	void AdCallbackhandler(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("Ad Finished. Rewarding player...");
				LoadLevel();
				isThereAnError = false;
				break;
			case ShowResult.Skipped:
				Debug.Log("Ad skipped. Son, I am dissapointed in you");
				LoadLevel();
				isThereAnError = false;
				break;
			// No level load here; the error flag makes the next AdCircle call go straight to
			// LoadLevel.
			case ShowResult.Failed:
				Debug.Log("I swear this has never happened to me before");
				isThereAnError = true;
				break;
		}
	}// AdCallbackhandler

	IEnumerator WaitForAd()
	{
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;

		// Waits one frame before polling isShowing, then restores the saved time scale.
		yield return null;

		while (Advertisement.isShowing)
			yield return null;

		Time.timeScale = currentTimeScale;
	}// waitforad

	//------------------------------------------- Admob

	public void ShowBanner()
	{
		if (registerdBanners.ContainsKey("banner"))
		{
			banner = registerdBanners["banner"];
		}
		else
		{
			banner = GoogleMobileAd.CreateAdBanner(anchor, size);
			registerdBanners.Add("banner", banner);
		}
		// Show It, but dont Add it, if it is already showing and added
		if (banner.IsLoaded && !banner.IsOnScreen)
		{
			banner.Show();
		}
	}// ShowBanner

	public void ShowBanner2()
	{
		if (registerdBanners.ContainsKey("banner2"))
		{
			banner2 = registerdBanners["banner2"];
		}
		else
		{
			banner2 = GoogleMobileAd.CreateAdBanner(TextAnchor.UpperRight, size);
			registerdBanners.Add("banner2", banner2);
		}
		// Show It, but dont Add it, if it is already showing and added
		if (banner2.IsLoaded && !banner2.IsOnScreen)
		{
			banner2.Show();
		}
	}// ShowSecondBanner

	/// <summary>
	/// Unknown ids are ignored.
	/// </summary>
	public void HideBanner(string id)
	{
		if (registerdBanners.ContainsKey(id))
		{
			var ad = registerdBanners[id];
			if (ad.IsLoaded)
			{
				if (ad.IsOnScreen)
				{
					ad.Hide();
				}
			}
			else
			{
				// Hide the Banner later once it gets loaded
				ad.ShowOnLoad = false;
			}
		}
	}// hide banner

	public void AdmobRewardedVideoLoad()
	{
		GoogleMobileAd.controller.LoadRewardedVideo();
	}// end of admob reward load

	public void ShowAdmobRewardedVideoAd()
	{
		GoogleMobileAd.controller.ShowRewardedVideo();
	}// end of admob reward video

	public void HandleOnRewardedVideoLoaded()
	{
		isAdmobVideoLoaded = true;
	}// handle on rewarded video loaded

	/// <summary>
	/// Clears the flag and requests the next video so one is ready for the following show.
	/// </summary>
	public void HandleOnRewardedVideoAdClosed()
	{
		isAdmobVideoLoaded = false;
		AdmobRewardedVideoLoad();
	}// HandleOnRewardedVideoAdClosed

	public void ShowInterstitial()
	{
		GoogleMobileAd.ShowInterstitialAd();
		Debug.Log("ShowInterstitial");
		
	}// ShowInterstitial

	void OnInterstitialLoaded()
	{
		isInterstitialLoaded = true;
		Debug.Log("OnInterstitialLoaded");
		isThereAnError = false;
	}// on loaded

	void OnInterstitialOpened()
	{
		isInterstitialLoaded = false;
		GoogleMobileAd.LoadInterstitialAd();
		Debug.Log("OnInterstitialOpened");
	}// On open

	void OnInterstitialClosed()
	{
		isInterstitialLoaded = false;
		GoogleMobileAd.LoadInterstitialAd();
		Debug.Log("OnInterstitialClosed");
		LoadLevel();
	}// on closed

	/// <summary>
	/// Requests a new interstitial and flags an error so the rotation falls back to loading the
	/// level.
	/// </summary>
	void OnInterstitialFailedLoading()
	{
		isInterstitialLoaded = false;
		GoogleMobileAd.LoadInterstitialAd();
		Debug.Log("OnInterstitialFailedLoading");
		isThereAnError = true;
	}// On Failed

	public string sceneBannerId
	{
		get
		{
			// For example, scene "drift 1" and object "Ads" give "drift 1_Ads".
			return SceneManager.GetActiveScene().name + "_" + gameObject.name;
		}
	}

	/// <summary>
	/// Does nothing while loadLevelWhenAdClosed is false.
	/// </summary>
	public void LoadLevel()
	{
		if (loadLevelWhenAdClosed == true)
		{
			SceneManager.LoadScene(levelname);
		}
	}

	//------------------------------------------- Startapp

	void exit()
	{
		Application.Quit();
	}// exit

	#region StartappReward

	public void StartAppLoadVideoAd()
	{
		StartAppWrapper.loadAd(StartAppWrapper.AdMode.REWARDED_VIDEO, new AdEventListenerImplementation { isVideo = true });
		Debug.Log("StartAppLoadVideoAd");
	}

	#endregion

	#region StartappInterstitial

	public void StartAppLoadAd()
	{
		StartAppWrapper.loadAd(this.adEventListener);
		Debug.Log("StartAppLoadAd");
	}

	public void ShowStartApp()
	{
		StartAppWrapper.showAd(this.adDisplayListener);
		Debug.Log("ShowStartApp");
	}

	#endregion

	public class AdEventListenerImplementation : StartAppWrapper.AdEventListener
	{
		public bool isVideo;
		public void onReceiveAd()
		{
			Debug.Log("Ad received");
			if (!isVideo) { isStartAppInterstitialLoaded = true; }
		}// end of onReceiveAd
		public void onFailedToReceiveAd()
		{
			Debug.Log("Ad failed to receive");
			isThereAnError = true;
		}// end of onFailedToReceiveAd
	}// Helper Classes

	public class AdDisplayListenerImplementation : StartAppWrapper.AdDisplayListener
	{
		/// <summary>
		/// Its own listener instance; the flags it sets are static, so the state is shared.
		/// </summary>
		StartAppWrapper.AdEventListener adEventListener = new AdEventListenerImplementation();

		public void adHidden()
		{
			Debug.Log("Ad Hidden");
			if (loadLevelWhenAdClosed == true)
			{
				// Avoids reloading when the target level is already active.
				if (SceneManager.GetActiveScene().name != levelname)
				{
					SceneManager.LoadScene(levelname);
				}
			}
		}

		public void adDisplayed()
		{
			Debug.Log("Ad Displayed");
			isStartAppInterstitialLoaded = false;
			StartAppWrapper.loadAd(adEventListener);
			isThereAnError = false;
		}

		public void adClicked()
		{
			Debug.Log("Ad Clicked");
		}

	}// Startapp display listener

	public class VideoListenerImplementation : StartAppWrapper.VideoListener
	{
		public void onVideoCompleted()
		{
			Debug.Log("Rewarded Video Completed");
			isStartAppVideoLoaded = true;

		}// end of onVideoCompleted
	}// Startapp events listener
}
