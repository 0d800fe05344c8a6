/*
 * Drives the menu scene end to end: each test starts a fresh game through Play.NewGame, seeds
 * PlayerPrefs, opens CanvasScene and then calls the live CarSelect, LevelSelect or
 * CarControlsSettings handlers as button presses would. Results are checked through PlayerPrefs
 * values, which objects are active, label texts, and the console output Play captures, so
 * Play.Count and Play.Said only see text written since the last NewGame. Timed behaviour is
 * advanced with Scenes.Wait, and each ad provider is switched on or off through its fill flag.
 */
using System.Linq;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuSceneTests {

	/// <summary>
	/// Line written once per button click sound; Play.Count counts it to check how many presses
	/// made a sound.
	/// </summary>
	const string Click = "[audio] buttonAudioSource plays";

	/// <summary>
	/// Coins are set before Scenes.Open so the opened scene starts with that balance; for example
	/// OpenMenu(299) leaves a purchase one coin short of the 300 that buying Car1 costs below.
	/// </summary>
	static CarSelect OpenMenu (int coins = 0) {
		Play.NewGame ();
		PlayerPrefs.SetInt ("Coins", coins);
		Scenes.Open ("CanvasScene");
		return Play.Live<CarSelect> ();
	}

	/// <summary>
	/// Selecting car 0, which a new game owns, is what switches to the level screen.
	/// </summary>
	static LevelSelect OpenLevelSelect () {
		OpenMenu ().SelectCar ();
		return Play.Live<LevelSelect> ();
	}

	[Fact]
	public void NewGameOpensCarSelectionWithCarZeroOwnedAndLevelOneOpened () {
		CarSelect carSelect = OpenMenu ();
		// After a new game Car0 and FirstRun hold 3 and CarLevelNum holds 1; 3 marks an owned car,
		// as Car1 also holds after it is bought.
		Assert.Equal (new[] { 3, 3, 1 }, new[] { PlayerPrefs.GetInt ("Car0"), PlayerPrefs.GetInt ("FirstRun"), PlayerPrefs.GetInt ("CarLevelNum") });
		Assert.True (Play.Shown ("Car0") && Play.Shown ("carRotCamera"));
		Assert.False (Play.Shown ("Lock") || Play.Shown ("Buy"));
		Assert.Equal (0.35f, carSelect.topSpeed.fillAmount);
		Assert.Equal ("0", carSelect.CarValue.text);
		Assert.Equal ("0", carSelect.TotalScore.text);
	}

	[Fact]
	public void BrowsingShowsEachCarWithItsBarsPriceAndLockWithinTheEnds () {
		CarSelect carSelect = OpenMenu ();
		// Jumping to index 4 and then pressing NextCar still shows Car4, so browsing stops at the
		// last car instead of wrapping.
		carSelect.GetGunIndex (4);
		carSelect.NextCar ();
		Assert.True (Play.Shown ("Car4") && Play.Shown ("Lock") && Play.Shown ("Buy"));
		Assert.Equal (1f, carSelect.acceleration.fillAmount);
		Assert.Equal ("1500", carSelect.CarValue.text);
		Assert.Equal (4, PlayerPrefs.GetInt ("CarID"));
		// Four steps back already reach car 0; the fifth checks that the first car is a floor as
		// well.
		for (int i = 0; i < 5; i++)
			carSelect.PrevCar ();
		Assert.True (Play.Shown ("Car0"));
		Assert.False (Play.Shown ("Car4") || Play.Shown ("Lock") || Play.Shown ("Buy"));
		Assert.Equal (0, PlayerPrefs.GetInt ("CarID"));
		// Seven clicks: GetGunIndex, NextCar and the five PrevCar calls each play the sound,
		// including presses that hit an end.
		Assert.Equal (7, Play.Count (Click));
	}

	[Fact]
	public void BuyingNeedsCoinsUpToThePriceElseOpensTheShop () {
		// 299 coins is one below Car1's price, so the first buy opens the shop and vibrates; with
		// 300 the purchase leaves exactly 0 coins.
		CarSelect carSelect = OpenMenu (299);
		carSelect.NextCar ();
		carSelect.BuyCar ();
		Assert.True (Play.Shown ("Shop") && Play.Shown ("Lock"));
		Assert.Contains ("[vibrate]", Play.Log.ToString ());
		PlayerPrefs.SetInt ("Coins", 300);
		carSelect.BuyCar ();
		Assert.Equal (new[] { 3, 0 }, new[] { PlayerPrefs.GetInt ("Car1"), PlayerPrefs.GetInt ("Coins") });
		Assert.False (Play.Shown ("Lock") || Play.Shown ("Buy"));
		Assert.Equal ("0", carSelect.TotalScore.text);
	}

	[Fact]
	public void ChoosingAnOwnedCarOpensLevelSelectionAndALockedOneTheShop () {
		CarSelect carSelect = OpenMenu ();
		carSelect.NextCar ();
		carSelect.SelectCar ();
		Assert.True (Play.Shown ("Shop") && Play.Shown ("CarSelect"));
		Assert.Contains ("[vibrate]", Play.Log.ToString ());
		carSelect.PrevCar ();
		// Play.Said limits the search to output from this call, so the CarID line must come from
		// this selection.
		Assert.Contains ("[prefs] CarID = 0", Play.Said (carSelect.SelectCar));
		Assert.False (Play.Shown ("CarSelect") || Play.Shown ("carRotCamera"));
		Assert.True (Play.Shown ("LevelSelect"));
	}

	[Fact]
	public void UnlockingAllCarsOwnsEveryCar () {
		CarSelect carSelect = OpenMenu ();
		carSelect.NextCar ();
		// Called while a locked car is showing, so the current view must also drop its lock and
		// buy buttons.
		carSelect.UnLockAllCharacters ();
		Assert.All (Enumerable.Range (0, 5), i => Assert.Equal (3, PlayerPrefs.GetInt ("Car" + i)));
		Assert.False (Play.Shown ("Lock") || Play.Shown ("Buy"));
	}

	[Fact]
	public void EachControlButtonClicks () {
		OpenMenu ();
		CarControlsSettings controls = Play.Live<CarControlsSettings> ();
		controls.SteeringControls ();
		controls.TiltControl ();
		controls.ButtonsControls ();
		Assert.Equal (3, Play.Count (Click));
	}

	[Fact]
	public void FreeCoinsOnBothScreensComeFromAWatchedUnityVideoElseTheNoVideoPanel () {
		CarSelect carSelect = OpenMenu ();
		carSelect.GetFreeCoins ();
		Assert.True (carSelect.noRewardedVideo.activeSelf);
		// With Unity fill on, each watched video adds 100 coins: 100 here, then 200 after the
		// second one on the level screen.
		Advertisement.fill = true;
		carSelect.GetFreeCoins ();
		Assert.True (carSelect.yesRewardedVideo.activeSelf);
		Assert.Equal ("100", carSelect.TotalScore.text);
		carSelect.SelectCar ();
		LevelSelect levelSelect = Play.Live<LevelSelect> ();
		levelSelect.GetFreeCoins ();
		Assert.True (levelSelect.yesRewardedVideo.activeSelf);
		Assert.Equal ("200", levelSelect.scoreText.text);
		Advertisement.fill = false;
		levelSelect.GetFreeCoins ();
		Assert.True (levelSelect.noRewardedVideo.activeSelf);
		Assert.Equal (200, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void AnAdmobRewardOnEitherScreenGrantsOnceOnTheNextFrame () {
		CarSelect carSelect = OpenMenu ();
		AdRequest.fill = true;
		carSelect.GetFreeCoins ();
		// The AdMob reward is not granted during the call; coins stay 0 until a later frame, which
		// the 0.2 second wait provides.
		Assert.Equal (0, PlayerPrefs.GetInt ("Coins"));
		Scenes.Wait (0.2f);
		Assert.Equal ("100", carSelect.TotalScore.text);
		carSelect.SelectCar ();
		Play.Live<LevelSelect> ().GetFreeCoins ();
		Scenes.Wait (0.2f);
		Assert.Equal ("200", Play.Live<LevelSelect> ().scoreText.text);
		Assert.Equal (200, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void LevelSelectionAfterTheLastLevelWasWonShowsEveryLevelOpened () {
		Play.NewGame ();
		PlayerPrefs.SetInt ("FirstRun", 3);
		PlayerPrefs.SetInt ("Car0", 3);
		// 11 is one past the last level, the state after the final level is won; NightMode 3 means
		// on, as the toggle check below expects.
		PlayerPrefs.SetInt ("CarLevelNum", 11);
		PlayerPrefs.SetInt ("NightMode", 3);
		PlayerPrefs.SetInt ("Coins", 250);
		Scenes.Open ("CanvasScene");
		Play.Live<CarSelect> ().SelectCar ();
		LevelSelect levelSelect = Play.Live<LevelSelect> ();
		Assert.True (levelSelect.nightMode.isOn);
		Assert.DoesNotContain (levelSelect.Locks, lockIcon => lockIcon.activeSelf);
		Assert.Equal ("250", levelSelect.scoreText.text);
	}

	[Fact]
	public void NightModeIsSavedFromTheToggleAfterAPause () {
		LevelSelect levelSelect = OpenLevelSelect ();
		levelSelect.nightMode.isOn = true;
		levelSelect.SetNightMode ();
		// The pref is still 0 after 0.25 s and 3 after 0.35 s, so the save happens after a delay
		// between those two times.
		Scenes.Wait (0.25f);
		Assert.Equal (0, PlayerPrefs.GetInt ("NightMode"));
		Scenes.Wait (0.1f);
		Assert.Equal (3, PlayerPrefs.GetInt ("NightMode"));
		Assert.Equal (1, Play.Count (Click));
	}

	[Fact]
	public void AnOpenedLevelLoadsThroughTheLoadingPanelAndALockedOneVibrates () {
		LevelSelect levelSelect = OpenLevelSelect ();
		// Level 1 is locked in a fresh game, because CarLevelNum starts at 1 and only level 0 is
		// open.
		levelSelect.LoadLevel (1);
		Assert.Contains ("[vibrate]", Play.Log.ToString ());
		Assert.False (levelSelect.Loading.activeSelf);
		PlayerPrefs.SetInt ("NightMode", 3);
		levelSelect.LoadLevel (0);
		Assert.True (levelSelect.Loading.activeSelf);
		Assert.Contains ("[prefs] CarLevelID = 0", Play.Log.ToString ());
		// Loading is not immediate: after 0.05 s the menu scene is still active, and after 0.1 s
		// the night level is active because NightMode was set to 3.
		Scenes.Wait (0.05f);
		Assert.Equal ("CanvasScene", SceneManager.GetActiveScene ().name);
		Scenes.Wait (0.05f);
		Assert.Equal ("100%", levelSelect.loadingText.text);
		Assert.Equal ("MainLevelNight", SceneManager.GetActiveScene ().name);
		Assert.Equal (2, Play.Count (Click));
	}

	[Fact]
	public void UnlockingAllLevelsOpensEveryLevel () {
		LevelSelect levelSelect = OpenLevelSelect ();
		levelSelect.UnLockAllLevels ();
		// UnLockAllLevels stores 10 where the won-all state above uses 11; both leave no lock
		// shown.
		Assert.Equal (10, PlayerPrefs.GetInt ("CarLevelNum"));
		Assert.DoesNotContain (levelSelect.Locks, lockIcon => lockIcon.activeSelf);
	}

	[Fact]
	public void BackButtonAdsTakeTheirTurnAfterTheFirstPressAndStayOffWhileShowAdsIs3OrNoAdManager () {
		LevelSelect levelSelect = OpenLevelSelect ();
		AdRequest.fill = Chartboost.fill = true;
		// The first back press shows no ad; later presses go AdMob, AdMob, Chartboost, then a
		// Unity video once it has fill, relying on the ad counter that NewGame resets to 0.
		Assert.DoesNotContain ("[ad]", Play.Said (levelSelect.AdsOnBackButton));
		Assert.Contains ("[ad] admob InterstitialAd", Play.Said (levelSelect.AdsOnBackButton));
		Assert.Contains ("[ad] admob InterstitialAd", Play.Said (levelSelect.AdsOnBackButton));
		Assert.Contains ("[ad] chartboost interstitial", Play.Said (levelSelect.AdsOnBackButton));
		Advertisement.fill = true;
		Assert.Contains ("[ad] unity video", Play.Said (levelSelect.AdsOnBackButton));
		// ShowAds 3 blocks ads, and once it is back at 0 a null AdsManager.instance blocks them
		// too.
		PlayerPrefs.SetInt ("ShowAds", 3);
		Assert.DoesNotContain ("[ad]", Play.Said (levelSelect.AdsOnBackButton));
		PlayerPrefs.SetInt ("ShowAds", 0);
		AdsManager.instance = null;
		Assert.DoesNotContain ("[ad]", Play.Said (levelSelect.AdsOnBackButton));
	}
}
