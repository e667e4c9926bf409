// One test for each thing the garage does, then the rules they rest on, all through the example's
// garage scene and the engine stand-in's frame step. The engine's state is static, so the tests run
// one at a time, each from its own start.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor resets the static engine,
/// PlayerPrefs and AdManager state before every test, not once for the class.
/// </summary>
public class GarageTests
{
	/// <summary>
	/// Debug.Log writes through Console.WriteLine, so this captures the ad networks' lines and any
	/// exception the engine caught while calling a behaviour.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GarageTests()
	{
		Console.SetOut(output);
		// The cash of 1000 and chosen car 1 are set before Game.Start, so the scene's first two
		// frames read them.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetFloat("MaxScore1", 1000);
		PlayerPrefs.SetInt("ChoseCarInt", 1);
		Time.timeScale = 1;
		AdManager.isThereAnError = false;
		AdManager.loadLevelWhenAdClosed = true;
		AdManager.registerdBanners.Clear();
		// Game.Start destroys the last test's root objects except those kept by DontDestroyOnLoad.
		// Build adds an AdManager only when none is found, so one that survived the previous load
		// is reused.
		Game.Start();
	}

	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	static AdManager Ads => Find<AdManager>();
	static string Scene => SceneManager.GetActiveScene().name;
	static float Cash => PlayerPrefs.GetFloat("MaxScore1");
	/// <summary>
	/// Each car's price is the float stored under its prefab's name; a missing key reads 0, which
	/// these tests treat as bought.
	/// </summary>
	static float[] Prices => new[] { "Car0", "Car1", "Car2" }.Select(PlayerPrefs.GetFloat).ToArray();
	/// <summary>
	/// Vector3 compares exactly here, so the camera must sit on the very position of the point.
	/// </summary>
	static bool CameraAt(Transform point) => Find<Modify>().cam.transform.position == point.position;
	/// <summary>
	/// Ad stubs log lines starting with the network's name in brackets. Banner lines are left out,
	/// so only full-screen ads are counted.
	/// </summary>
	string[] AdsShown => output.ToString().Split('\n').Where(l => l.StartsWith("[") && !l.Contains("banner")).ToArray();

	/// <summary>
	/// Runs one frame after the press, as Main does, so Update and coroutines react. Tests that
	/// call Game.Press directly check state before any frame has run.
	/// </summary>
	static void Press(string line)
	{
		Game.Press(line);
		Engine.Frame();
	}

	/// <summary>Calls a message or handler that the engine or an ad network would call.</summary>
	static void Call(object target, string method, params object[] args) =>
		target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

	/// <summary>Goes to the free car 0, opens the modify panel and the category.</summary>
	static ModifyScript OpenCategory(string button)
	{
		// Geri from the starting car 1 reaches car 0, whose price is 0. Part categories stay shut
		// on the locked car 1, as LockedCarKeepsEveryPartCategoryShutAndBlocksPlay expects.
		Press("SelectCar Geri");
		Press("Modify SwitchPanel");
		Press("Modify WhatIsChange " + button);
		return Find<ModifyScript>();
	}

	static bool Quits(string line)
	{
		// The handler is removed after the press because Application.quitting is a static event
		// that would otherwise fire into later tests.
		var quit = false;
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		Press(line);
		Application.quitting -= onQuit;
		return quit;
	}

	[Fact]
	public void PriceTableGetsItsDefaultsAndIsSaved()
	{
		// After DeleteAll, the stored prices must equal the scoreList that Build gives SelectCar.
		Assert.Equal(new[] { 0f, 500, 1000 }, Prices);
	}

	[Fact]
	public void PriceTableIsCorrectedAndBoughtCarsStayBought()
	{
		// A price already at 0 counts as bought and must stay 0. Car 2's altered 700 must be put
		// back to its listed 1000.
		PlayerPrefs.SetFloat("Car1", 0);
		PlayerPrefs.SetFloat("Car2", 700);
		Game.Start();
		Assert.Equal(new[] { 0f, 0, 1000 }, Prices);
		PlayerPrefs.SetFloat("Car2", 0);
		Game.Start();
		Assert.Equal(new[] { 0f, 0, 0 }, Prices);
		PlayerPrefs.DeleteAll();
		var select = Find<SelectCar>();
		// With artir cleared and a zeroed scoreList, CheckScoreList is expected to write 0, 500
		// and 500.
		select.artir = false;
		select.scoreList = new float[3];
		select.CheckScoreList();
		Assert.Equal(new[] { 0f, 500, 500 }, Prices);
	}

	[Fact]
	public void BrowsingSpawnsTheChosenCarAndRemembersIt()
	{
		var select = Find<SelectCar>();
		// The first clone is kept so the test can check that stepping destroys it: the stub's
		// Destroy makes it read false at once.
		var shown = select.activeCar;
		Assert.Equal("Car1(Clone)", Find<ModifyScript>().gameObject.name);
		Assert.Equal(1, PlayerPrefs.GetInt("ChoseCarInt"));
		Press("SelectCar Ileri");
		Assert.False(shown);
		Assert.Equal("Car2(Clone)", Find<ModifyScript>().gameObject.name);
		// The new clone must be placed at SelectCar's own position, (0, 0, 5) in Build.
		Assert.Equal(select.transform.position, select.activeCar.transform.position);
		Assert.Equal(2, PlayerPrefs.GetInt("ChoseCarInt"));
	}

	[Fact]
	public void CarsWrapAroundBothWays()
	{
		// From car 1, the first Geri gives car 0 and the second wraps to car 2; Ileri from car 2
		// wraps back to car 0.
		Press("SelectCar Geri");
		Press("SelectCar Geri");
		Assert.Equal("Car2(Clone)", Find<ModifyScript>().gameObject.name);
		Press("SelectCar Ileri");
		Assert.Equal("Car0(Clone)", Find<ModifyScript>().gameObject.name);
	}

	[Fact]
	public void LockedCarShowsItsPriceAndTheCash()
	{
		var select = Find<SelectCar>();
		// Car 1 is locked at start, so its 500 price and the lock and buy objects show, beside the
		// 1000 cash.
		Assert.Equal("1,000 $", select.cashLabel.text);
		Assert.Equal("500 $", select.lockText.text);
		Assert.True(select.lockTexture.activeSelf && select.buy.activeSelf);
		Press("SelectCar Geri");
		Assert.False(select.lockTexture.activeSelf || select.buy.activeSelf);
		Assert.Equal("", select.lockText.text);
	}

	[Fact]
	public void BuyingACarTakesItsPrice()
	{
		// Worked case: car 1 costs 500 of the 1000 cash, leaving 500, and its price then reads 0
		// as bought.
		Press("SelectCar UnLockCar");
		Assert.Equal(500, Cash);
		Assert.Equal(0, Prices[1]);
		Assert.False(Find<SelectCar>().lockTexture.activeSelf);
	}

	[Fact]
	public void TooLittleCashBuysNeitherCarNorPart()
	{
		// 400 is below car 1's 500 and below the second hood's 500 shown as "Cash: 500" in another
		// test, so neither purchase may change the cash.
		PlayerPrefs.SetFloat("MaxScore1", 400);
		Press("SelectCar UnLockCar");
		Assert.Equal(500, Prices[1]);
		OpenCategory("HOOD");
		Press("Modify Ileri");
		Press("Modify UnLockCar");
		Assert.Equal(400, Cash);
		Assert.True(Find<Modify>().lockTexture.activeSelf);
	}

	[Fact]
	public void PlayLoadsTheCity()
	{
		Press("SelectCar Geri");
		Press("SelectCar PlayGame");
		Assert.Equal("TheCity", Scene);
	}

	[Fact]
	public void ExitQuitsTheGame()
	{
		Assert.True(Quits("SelectCar ExitGame"));
	}

	[Fact]
	public void OpenLevelShowsTheMenuThenTheLoadingPanel()
	{
		var open = Find<OpenLevel>();
		Assert.True(open.panel.activeSelf);
		Assert.False(open.loadingPanel.activeSelf);
		// Called without a frame, so the panels must have switched during the call itself.
		Game.Press("OpenLevel Open_Level");
		Assert.False(open.panel.activeSelf);
		Assert.True(open.loadingPanel.activeSelf);
	}

	[Fact]
	public void SwitchPanelTogglesTheMenuAndModifyPanels()
	{
		var modify = Find<Modify>();
		Press("Modify SwitchPanel");
		Assert.True(modify.ModifyPanel.activeSelf);
		Assert.False(modify.MenuPanel.activeSelf);
		Assert.Equal("exit", modify.Garage.sprite.name);
		Press("Modify SwitchPanel");
		Assert.False(modify.ModifyPanel.activeSelf);
		Assert.True(modify.MenuPanel.activeSelf);
		Assert.Equal("garage", modify.Garage.sprite.name);
	}

	[Fact]
	public void EachCategoryButtonMovesTheCameraToItsViewpoint()
	{
		OpenCategory("CAR");
		foreach (var button in Game.Buttons)
		{
			Press("Modify WhatIsChange " + button);
			// The viewpoint field is named from the lowered button, e.g. "HOOD" gives hoodPoint.
			Assert.True(CameraAt((Transform)typeof(Modify).GetField(button.ToLower() + "Point").GetValue(Find<Modify>())), button);
		}
	}

	[Fact]
	public void LockedCarKeepsEveryPartCategoryShutAndBlocksPlay()
	{
		var car = Find<ModifyScript>();
		Press("Modify SwitchPanel");
		foreach (var button in Game.Buttons)
		{
			Press("Modify WhatIsChange " + button);
			Press("Modify Ileri");
		}
		// On the locked car 1, no category may move the camera off carPoint or step any part away
		// from index 0.
		Assert.True(CameraAt(Find<Modify>().carPoint));
		Assert.All(new[] { car.spoiler, car.hood, car.front, car.rear, car.side, car.wheel, car.decal, car.exhaust }, part => Assert.Equal(0, part));
		Press("SelectCar PlayGame");
		Assert.Equal("Garage", Scene);
	}

	[Fact]
	public void SteppingFitsTheNextPartWheelStyleAndDecal()
	{
		var car = OpenCategory("HOOD");
		Press("Modify Ileri");
		// Each kind has two parts, so one step from 0 shows part 1 and hides part 0.
		Assert.True(car.hoods[1].activeSelf);
		Assert.False(car.hoods[0].activeSelf);
		Press("Modify WhatIsChange WHEEL");
		Press("Modify Ileri");
		// Build gives wheel style 01 the last four wheels; only those may be active after one
		// step.
		Assert.All(car._wheels, wheel => Assert.Equal(wheel.name.EndsWith("01"), wheel.activeSelf));
		Press("Modify WhatIsChange DECAL");
		Press("Modify Ileri");
		Assert.Equal("Decal1", car.rightProjector.GetComponent<Projector>().material.name);
	}

	[Fact]
	public void PartsWrapAroundBothWays()
	{
		var car = OpenCategory("SPOILER");
		// Geri from index 0 must wrap to 1, the last of the two parts.
		Press("Modify Geri");
		Engine.Frame();
		Assert.Equal(1, car.spoiler);
		Press("Modify Ileri");
		Engine.Frame();
		Assert.Equal(0, car.spoiler);
		Press("Modify WhatIsChange WHEEL");
		Press("Modify Geri");
		Engine.Frame();
		Assert.Equal(1, car.wheel);
	}

	[Fact]
	public void UnboughtPartIsLockedAndBoughtOneIsSavedAsFitted()
	{
		var modify = Find<Modify>();
		OpenCategory("HOOD");
		Press("Modify Ileri");
		// The second hood is unbought: its price shows, and the fitted hood saved under the
		// clone's name stays 0.
		Assert.Equal("Cash: 500", modify.lockText.text);
		Assert.True(modify.lockTexture.activeSelf && modify.buy.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Car0(Clone)hood"));
		// A price key of -1 marks the part as bought, the value BuyingAPartTakesItsPrice expects
		// after buying. One frame later the lock must hide and hood 1 be saved as fitted.
		PlayerPrefs.SetFloat("Car0(Clone)hood1", -1);
		Engine.Frame();
		Assert.False(modify.lockTexture.activeSelf || modify.buy.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Car0(Clone)hood"));
	}

	[Fact]
	public void LockedPartBlocksPlayAndIsDroppedOnLeaving()
	{
		var car = OpenCategory("HOOD");
		Press("Modify Ileri");
		Press("SelectCar PlayGame");
		Assert.Equal("Garage", Scene);
		// Leaving the category with an unbought hood fitted must drop it back to 0.
		Press("Modify WhatIsChange FRONT");
		Assert.Equal(0, car.hood);
		Press("Modify Ileri");
		// Leaving the panel must likewise drop the unbought front and return the camera to
		// carPoint.
		Press("Modify SwitchPanel");
		Assert.Equal(0, car.front);
		Assert.True(CameraAt(Find<Modify>().carPoint));
	}

	[Fact]
	public void BuyingAPartTakesItsPrice()
	{
		OpenCategory("HOOD");
		Press("Modify Ileri");
		Press("Modify UnLockCar");
		Assert.Equal(500, Cash);
		// The hood cost 500 of 1000, so 500 is left and its key reads -1.
		Assert.Equal(-1, PlayerPrefs.GetFloat("Car0(Clone)hood1"));
		Assert.False(Find<Modify>().lockTexture.activeSelf);
	}

	[Fact]
	public void ColourButtonsMoveTheCamera()
	{
		var modify = Find<Modify>();
		foreach (var (button, point) in new[] { ("SpoilerColorSwitch", modify.spoilerPoint), ("RimColorSwitch", modify.wheelPoint), ("DecalColorSwitch", modify.decalPoint), ("CarColorSwitch", modify.carPoint) })
		{
			Press("Modify " + button);
			Assert.True(CameraAt(point), button);
		}
	}

	[Fact]
	public void EachCarRestoresItsOwnSavedParts()
	{
		// The key carries car 1's clone name, so only car 1 restores spoiler 1; car 0, reached by
		// Geri, must not.
		PlayerPrefs.SetInt("Car1(Clone)spoiler", 1);
		Game.Start();
		Assert.True(Find<ModifyScript>().spoilers[1].activeSelf);
		Press("SelectCar Geri");
		Assert.False(Find<ModifyScript>().spoilers[1].activeSelf);
	}

	[Fact]
	public void WheelCollidersFollowTheFittedWheel()
	{
		var car = OpenCategory("WHEEL");
		car.suspensionDistance = 0.3f;
		Press("Modify Ileri");
		Assert.All(car.cols, wheel =>
		{
			// Worked case: Build scales style 01 wheels to 1.2, and the colliders must take that
			// scale. With a suspension distance of 0.3, the centre must be at -0.18, i.e. -0.6
			// times the distance.
			Assert.Equal(1.2f, wheel.transform.localScale.y);
			Assert.Equal(0.3f, wheel.suspensionDistance);
			Assert.Equal(-0.18f, wheel.center.y, 0.0001f);
		});
		car.suspensionDistance = 0.5f;
		Engine.Frame();
		// The same rule for 0.5 gives -0.3, updated by one frame without another press.
		Assert.All(car.cols, wheel => Assert.Equal(-0.3f, wheel.center.y, 0.0001f));
		// Car 2's prefab loses its spoilers before Geri wraps to it. The engine logs a thrown
		// exception instead of failing, so the output is searched for "Exception".
		Find<SelectCar>().carList[2].GetComponent<ModifyScript>().spoilers = new GameObject[0];
		Press("SelectCar Geri");
		Engine.Frame();
		Assert.NotEmpty(Find<ModifyScript>().cols);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void AdManagerStartsTheNetworksShowsItsStartAdsAndLivesAcrossScenes()
	{
		var ads = Ads;
		Assert.True(GoogleMobileAd.IsInited && Advertisement.IsReady());
		AdManager.registerdBanners.Clear();
		ads.showBannerWhenSceneLoaded = false;
		ads.showBanner = ads.showInterstitial = ads.showStartApp = true;
		// Start is called directly with the three show flags set. The stub banner loads in the
		// frame after it is made, hence the frame before IsOnScreen.
		Call(ads, "Start");
		ads.showBanner = ads.showInterstitial = ads.showStartApp = false;
		Engine.Frame();
		Assert.True(AdManager.registerdBanners["banner"].IsOnScreen);
		Assert.Equal(new[] { "[AdMob]", "[StartApp]" }, AdsShown.Select(l => l.Split(' ')[0]));
		// The AdManager must survive the scene load.
		Assert.True(ads);
		AdManager.registerdBanners.Clear();
		SceneManager.LoadScene("Garage");
		// A banner is expected per load only while showBannerWhenSceneLoaded is set.
		Assert.Empty(AdManager.registerdBanners);
		ads.showBannerWhenSceneLoaded = true;
		SceneManager.LoadScene("Garage");
		Engine.Frame();
		Assert.True(AdManager.registerdBanners["banner"].IsOnScreen);
	}

	[Fact]
	public void AdCircleShowsTheThreeNetworksInTurn()
	{
		var ads = Ads;
		for (int i = 0; i < 3; i++)
		{
			// Each round marks AdMob and StartApp as loaded; Unity Ads is ready once initialised.
			// Three rounds must show one ad from each of the three networks.
			ads.isInterstitialLoaded = AdManager.isStartAppInterstitialLoaded = true;
			ads.AdCircle();
			Engine.Frame();
		}
		Assert.Equal(3, AdsShown.Select(l => l.Split(' ')[0]).Distinct().Count());
		Assert.Equal(3, AdsShown.Length);
	}

	[Fact]
	public void AdCircleLoadsTheLevelWithoutAnAdWhenNoneIsLoadedOrAfterAnError()
	{
		var ads = Ads;
		for (int i = 0; i < 4; i++)
		{
			Game.Start();
			// Rounds 0 to 2 have nothing loaded; round 3 has everything loaded but the error flag
			// set. Each round must go to "drift 1" without an ad.
			ads.isInterstitialLoaded = ads.isUnityAdsLoaded = AdManager.isStartAppInterstitialLoaded = i == 3;
			AdManager.isThereAnError = i == 3;
			ads.AdCircle();
			Assert.Equal("drift 1", Scene);
		}
		Assert.Empty(AdsShown);
		// With circle cleared, AdCircle must neither show an ad nor leave the Garage.
		AdManager.isThereAnError = ads.circle = false;
		Game.Start();
		ads.AdCircle();
		ads.circle = true;
		Assert.Equal("Garage", Scene);
		Assert.Empty(AdsShown);
	}

	[Fact]
	public void UnityVideoPausesTheGameThenLoadsTheLevel()
	{
		// Without a frame, the stub video is still playing, so the game must be paused. The next
		// frame finishes it, restoring the time scale and loading the level.
		Game.Press("AdManager ShowAd");
		Assert.Equal(0, Time.timeScale);
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("drift 1", Scene);
		Game.Start();
		var select = Find<SelectCar>();
		Press("AdManager Reload");
		// Reload must replace the scene, destroying the old SelectCar and building a new one.
		Assert.False(select);
		Assert.True(Find<SelectCar>());
	}

	[Fact]
	public void FailuresSetTheErrorFlagAndLoadNothing()
	{
		var ads = Ads;
		// Each network's failure path must set the error flag without loading a level.
		Call(ads, "AdCallbackhandler", ShowResult.Failed);
		Assert.True(AdManager.isThereAnError);
		AdManager.isThereAnError = false;
		Call(ads, "OnInterstitialFailedLoading");
		Assert.True(AdManager.isThereAnError);
		AdManager.isThereAnError = false;
		new AdManager.AdEventListenerImplementation().onFailedToReceiveAd();
		Assert.True(AdManager.isThereAnError);
		Assert.Equal("Garage", Scene);
	}

	[Fact]
	public void BannersAreCreatedOnceAndShownAtTheirAnchor()
	{
		var banner = AdManager.registerdBanners["banner"];
		Press("AdManager HideBanner banner");
		Assert.False(banner.IsOnScreen);
		Press("AdManager ShowBanner");
		// ShowBanner must reuse the registered banner, not make a new one.
		Assert.Same(banner, AdManager.registerdBanners["banner"]);
		Assert.True(banner.IsOnScreen);
		Press("AdManager ShowBanner2");
		Assert.True(AdManager.registerdBanners["banner2"].IsOnScreen);
		Assert.Contains("[AdMob] banner shown at UpperRight", output.ToString());
	}

	[Fact]
	public void HideBannerIgnoresUnknownIdsAndDefersALoadingOne()
	{
		Press("AdManager HideBanner nope");
		Assert.True(AdManager.registerdBanners["banner"].IsOnScreen);
		// Pressed without a frame, so banner2 is still loading when HideBanner runs. After the
		// frame it must be loaded but not shown.
		Game.Press("AdManager ShowBanner2");
		Press("AdManager HideBanner banner2");
		Assert.True(AdManager.registerdBanners["banner2"].IsLoaded);
		Assert.False(AdManager.registerdBanners["banner2"].IsOnScreen);
	}

	[Fact]
	public void InterstitialShowsThenLoadsTheLevelAndTheNextOne()
	{
		var ads = Ads;
		ads.isInterstitialLoaded = false;
		Press("AdManager ShowInterstitial");
		Assert.Equal(new[] { "[AdMob] interstitial shown" }, AdsShown);
		Assert.Equal("drift 1", Scene);
		// The stub raises the loaded event as soon as a load is asked for, so the flag coming back
		// true shows the next interstitial was requested.
		Assert.True(ads.isInterstitialLoaded);
	}

	[Fact]
	public void RewardedVideoLoadsAndTheNextIsRequestedWhenClosed()
	{
		var ads = Ads;
		ads.isAdmobVideoLoaded = false;
		Press("AdManager AdmobRewardedVideoLoad");
		Assert.True(ads.isAdmobVideoLoaded);
		ads.isAdmobVideoLoaded = false;
		Press("AdManager ShowAdmobRewardedVideoAd");
		Assert.Equal(new[] { "[AdMob] rewarded video shown" }, AdsShown);
		Assert.True(ads.isAdmobVideoLoaded);
	}

	[Fact]
	public void StartAppAdShowsThenLoadsTheLevelOnce()
	{
		AdManager.isStartAppInterstitialLoaded = AdManager.isStartAppVideoLoaded = false;
		AdManager.isThereAnError = true;
		Press("AdManager StartAppLoadAd");
		Assert.True(AdManager.isStartAppInterstitialLoaded);
		AdManager.isStartAppInterstitialLoaded = false;
		Press("AdManager StartAppLoadVideoAd");
		// Loading a video must not mark the interstitial as loaded.
		Assert.False(AdManager.isStartAppInterstitialLoaded);
		Press("AdManager ShowStartApp");
		Assert.True(AdManager.isStartAppVideoLoaded);
		// Showing must clear the error flag and load the level.
		Assert.False(AdManager.isThereAnError);
		Assert.Equal("drift 1", Scene);
		// Output is cleared so only the second show's lines are checked.
		output.GetStringBuilder().Clear();
		Press("AdManager ShowStartApp");
		Assert.Equal(new[] { "[StartApp] ad shown" }, AdsShown);
		Assert.DoesNotContain("OnLevelWasLoaded", output.ToString());
	}

	[Fact]
	public void BackKeyQuitsWithoutAnExitAd()
	{
		// The StartApp stub's onBackPressed always gives false, so Escape must quit without an
		// exit ad.
		Assert.True(Quits("key Escape"));
	}

	[Fact]
	public void LoadLevelLoadsOnlyWhileLoadLevelWhenAdClosedIsSet()
	{
		var ads = Ads;
		// The banner id is the scene's name joined to "_AdManager".
		Assert.Equal("Garage_AdManager", ads.sceneBannerId);
		AdManager.loadLevelWhenAdClosed = false;
		ads.LoadLevel();
		Assert.Equal("Garage", Scene);
		AdManager.loadLevelWhenAdClosed = true;
		ads.LoadLevel();
		Assert.Equal("drift 1", Scene);
	}

	[Fact]
	public void FpsTextShowsTheCountersFrameRate()
	{
		var fps = Find<ShowFPS>();
		// The counter stub works out a rate only after half a second of real time, so frames run
		// for about 600 ms.
		for (var clock = Stopwatch.StartNew(); clock.ElapsedMilliseconds < 600; Thread.Sleep(10))
		{
			Engine.Frame();
		}
		Assert.True(fps.fps > 0);
		Assert.Equal(Mathf.RoundToInt(fps.fps) + " FPS", fps.fpsText.text);
	}

	[Fact]
	public void FpsColourChangesAt20And30()
	{
		var fps = Find<ShowFPS>();
		// Boundaries: below 20 is red, 20 up to but not including 30 is yellow, 30 and over is
		// green.
		foreach (var (rate, colour) in new[] { (19.9f, Color.red), (20f, Color.yellow), (29.9f, Color.yellow), (30f, Color.green) })
		{
			fps.fps = rate;
			// Update is called directly rather than through a frame, so no other behaviour runs
			// between setting the rate and reading the colour.
			Call(fps, "Update");
			Assert.Equal(colour, fps.fpsText.color);
		}
	}
}
