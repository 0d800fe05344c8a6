using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelSceneTests {

	/// <summary>
	/// Stage 1 (CarLevelID 0): 0:30, cash 500. Stage 2 (1): cut scene that can be skipped, no time
	/// limit. Stage 3 (8): cut scene that can't be skipped, 1:00.
	/// </summary>
	static GameStateManager OpenLevel (int carLevelID, Action setup = null) {
		Play.NewGame ();
		// The prefs are saved before Scenes.Open, so the scripts find them when they wake.
		PlayerPrefs.SetInt ("CarLevelID", carLevelID);
		// Level number 1 with level ID 0 makes stage one the highest opened, so completing it
		// raises the number to 2, as the completion test expects.
		PlayerPrefs.SetInt ("CarLevelNum", 1);
		// The setup runs after the defaults, so it can overwrite them, as the replay test does
		// with CarLevelNum 5.
		setup?.Invoke ();
		Scenes.Open ("MainLevel");
		return GameStateManager.instance;
	}

	static int Coins {
		get { return PlayerPrefs.GetInt ("Coins"); }
	}

	[Fact]
	public void LevelLoaderOpensTheStageThatTheSavedLevelMapsTo () {
		// Level ID 7 falls in the group of stage index 1, so only the middle stage is shown.
		OpenLevel (7);
		GameObject[] stages = Play.Live<LevelLoader> ().Levels;
		Assert.Equal (new[] { false, true, false }, Array.ConvertAll (stages, stage => stage.activeSelf));
	}

	/// <summary>
	/// The cases pin the grouping: IDs 1, 3 and 5 (and 7 above) share stage index 1, 8 has index 2,
	/// and 9 and 12 get index 0, as 0 does.
	/// </summary>
	[Theory]
	[InlineData (1, 1)]
	[InlineData (3, 1)]
	[InlineData (5, 1)]
	[InlineData (8, 2)]
	[InlineData (9, 0)]
	[InlineData (12, 0)]
	public void EachSavedLevelOpensTheStageOfItsGroup (int carLevelID, int stage) {
		OpenLevel (carLevelID);
		Assert.True (Play.Live<LevelLoader> ().Levels [stage].activeSelf);
	}

	[Fact]
	public void TestingGameOpensTheStageOfLevelNumber () {
		Play.NewGame ();
		// The builder sets testingGame and levelNumber before the build ends and the scripts wake,
		// so LevelLoader sees them; level 3 shows stage index 2.
		Engine.Register ("Testing", () => {
			Scenes.BuildMainLevel ();
			Play.Live<LevelLoader> ().testingGame = true;
			Play.Live<LevelLoader> ().levelNumber = 3;
		});
		Scenes.Open ("Testing");
		Assert.True (Play.Live<LevelLoader> ().Levels [2].activeSelf);
	}

	[Fact]
	public void CutSceneThatCantBeSkippedShowsTheButtonsWhenItEndsThenOkStartsTheLevel () {
		GameStateManager game = OpenLevel (8);
		Scenes.Wait (4);
		Assert.Equal ("Escape the city in a minute.", game.objectiveTextTyper.GetComponent<Text> ().text);
		Assert.False (game.objectiveButtonSBG.activeSelf);
		// A cut scene that can't be skipped keeps its buttons hidden until LevelManager reports it
		// done, whatever the time.
		LevelManager.instance.CutSceneCompleted ();
		Assert.True (game.objectiveButtonSBG.activeSelf);
		game.OkButton ();
		Assert.True (Play.Shown ("Player") && game.m_inputPanal.activeSelf && game.timeBar.activeSelf && game.miniMap.activeSelf);
		Assert.False (game.gameObjectiveScreen.activeSelf);
		Scenes.Wait (5.1f);
		Assert.Equal ("100", game.HPtext.text);
		Assert.Equal ("30 / 30", game.AmmoText.text);
	}

	[Fact]
	public void ASkippableCutSceneShowsTheButtonsAfter3SecondsAndSkipStartsPlay () {
		GameStateManager game = OpenLevel (1);
		// 2.9 seconds is 58 frames, just short of the 3 seconds; the 0.2 more below makes 62
		// frames and crosses it.
		Scenes.Wait (2.9f);
		Assert.False (game.objectiveButtonSBG.activeSelf);
		Scenes.Wait (0.2f);
		Assert.True (game.objectiveButtonSBG.activeSelf);
		game.SkipCutScene ();
		// Skipping goes straight to play, so the time bar stays hidden on this stage.
		Assert.True (game.pauseButton.activeSelf && game.rewardVideoBtn.activeSelf);
		Assert.False (game.timeBar.activeSelf || game.gameObjectiveScreen.activeSelf);
	}

	[Fact]
	public void TheTimerCountsDownSoundsTheAlarmOnceAndEndsInTimeOver () {
		GameStateManager game = OpenLevel (0);
		// Stage 1 allows 0:30, so after ten seconds the display reads 00:19.
		Scenes.Wait (10);
		Assert.Equal ("00:19", game.timeText.text);
		Scenes.Wait (15);
		Assert.Equal (2, Play.Count ("plays alarm"));
		// This brings the total to 31 seconds, past the 30-second limit.
		Scenes.Wait (6);
		Assert.Equal (1, Play.Count ("plays loseEffect"));
		Assert.True (game.levelFailScreen.activeSelf);
		Assert.Equal ("Time Over.", game.timesUpText.text);
		Assert.Equal ("00:00", game.timeText.text);
		// The fail screen stops time by setting the time scale to 0.
		Assert.Equal (0f, Time.timeScale);
	}

	[Fact]
	public void AMinuteRollsOverTo59SecondsAndStopTimerHoldsTheTime () {
		GameStateManager game = OpenLevel (8);
		Scenes.Wait (0.5f);
		Assert.Equal ("00:58", game.timeText.text);
		// After StopTimer the frames still run, but the text stays where it stopped.
		game.StopTimer ();
		Scenes.Wait (2);
		Assert.Equal ("00:58", game.timeText.text);
	}

	[Fact]
	public void PauseShowsAnInterstitialAndStopsTimeUntilResumeAlsoWithNoAdManager () {
		GameStateManager game = OpenLevel (0);
		// Only AdMob has fill, so the pause can only show the AdMob interstitial.
		AdRequest.fill = true;
		Assert.Contains ("[ad] admob InterstitialAd", Play.Said (game.PauseGame));
		Assert.True (game.gamePauseScreen.activeSelf);
		string time = game.timeText.text;
		// With the time scale at 0 the stub frames add no time, so the timer text can't move.
		Scenes.Wait (2);
		Assert.Equal (time, game.timeText.text);
		game.ResumeGame ();
		Assert.Equal (1f, Time.timeScale);
		Assert.False (game.gamePauseScreen.activeSelf);
		Assert.True (game.m_inputPanal.activeSelf);
		// Clearing the static instance checks that pausing still works with no AdsManager.
		AdsManager.instance = null;
		game.PauseGame ();
		Assert.True (game.gamePauseScreen.activeSelf);
		Assert.Equal (0f, Time.timeScale);
	}

	[Fact]
	public void InterstitialsTakeTheirTurnFallBackToAdmobAndStayOffWhileShowAdsIs3 () {
		GameStateManager game = OpenLevel (0);
		// With Unity and AdMob filled and Chartboost empty, the expected order is the Unity video
		// first, then AdMob twice.
		Advertisement.fill = AdRequest.fill = true;
		Assert.Contains ("[ad] unity video", Play.Said (game.PauseGame));
		Assert.Contains ("[ad] admob InterstitialAd", Play.Said (game.PauseGame));
		Assert.Contains ("[ad] admob InterstitialAd", Play.Said (game.PauseGame));
		// A ShowAds value of 3 turns the interstitials off altogether.
		PlayerPrefs.SetInt ("ShowAds", 3);
		Assert.DoesNotContain ("[ad]", Play.Said (game.PauseGame));
	}

	[Fact]
	public void TheLevelFailsAfterTheGivenSecondsOfPlay () {
		GameStateManager game = OpenLevel (1);
		// The failure comes 2 seconds later: 1.9 seconds (38 frames) is not enough, 2.1 is. The
		// empty timesUpText tells it apart from a time-over failure.
		game.LevelFailed (2);
		Scenes.Wait (1.9f);
		Assert.False (game.levelFailScreen.activeSelf);
		Scenes.Wait (0.2f);
		Assert.True (game.levelFailScreen.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal ("", game.timesUpText.text);
	}

	[Fact]
	public void CompletingTheHighestLevelPaysItsCashOpensTheNextAndRatingOpensTheStore () {
		GameStateManager game = OpenLevel (0);
		// A 1-second delay, so the 1.05-second wait (21 frames) is just past it. The stage's cash
		// of 500 is paid and level number 1 becomes 2.
		game.LevelCompleted (1);
		Scenes.Wait (1.05f);
		Assert.True (game.levelCompletedScreen.activeSelf);
		Assert.Equal (new[] { 500, 2 }, new[] { Coins, PlayerPrefs.GetInt ("CarLevelNum") });
		Assert.Equal ("Cash earned : 500", game.currentEarnedCash.text);
		Assert.Equal (0f, Time.timeScale);
		// Rating saves 3 under RateGame and opens the store page built from
		// Application.identifier.
		game.YesRate ();
		Assert.Equal (3, PlayerPrefs.GetInt ("RateGame"));
		Assert.Contains ("[url] http://play.google.com/store/apps/details?id=" + Application.identifier, Play.Log.ToString ());
	}

	[Fact]
	public void ReplayingALowerLevelOpensNoNewLevel () {
		// The saved level number 5 is higher than this level, so completing it leaves 5.
		GameStateManager game = OpenLevel (2, () => PlayerPrefs.SetInt ("CarLevelNum", 5));
		game.LevelCompleted ();
		Assert.Equal (5, PlayerPrefs.GetInt ("CarLevelNum"));
	}

	[Fact]
	public void TheRateScreenComesOnEveryThirdCompletionUntilRated () {
		GameStateManager game = OpenLevel (0);
		bool[] rateShown = new bool[6];
		for (int i = 0; i < rateShown.Length; i++) {
			// The screen is hidden before each completion, so each entry shows only what that
			// completion did.
			game.gameRateScreen.SetActive (false);
			// Rating before the sixth completion stops the screen that every third completion
			// would bring.
			if (i == 5)
				game.YesRate ();
			game.LevelCompleted ();
			rateShown [i] = game.gameRateScreen.activeSelf;
		}
		Assert.Equal (new[] { false, false, true, false, false, false }, rateShown);
	}

	[Fact]
	public void DoubleRewardLeavesTheLevelTotalAtTwiceTheCash () {
		GameStateManager game = OpenLevel (0);
		game.LevelCompleted ();
		Advertisement.fill = true;
		// The filled Unity video pays through its callback at once, adding another 500 to the 500
		// already paid.
		game.DoubleRewardVideo ();
		Assert.Equal (1000, Coins);
		Assert.Equal ("Cash earned : 1000", game.currentEarnedCash.text);
	}

	[Fact]
	public void SkippingTheLevelWithAnAdmobVideoCompletesIt () {
		GameStateManager game = OpenLevel (0);
		AdRequest.fill = true;
		// The AdMob stub rewards inside Show, which only raises AdsManager's flag; the 0.1-second
		// wait (two frames) lets the Update that polls it complete the level.
		game.SkipLevelWatchVideo ();
		Scenes.Wait (0.1f);
		Assert.True (game.levelCompletedScreen.activeSelf);
		Assert.Equal (500, Coins);
	}

	[Fact]
	public void CoinsInPlayComeFromAVideoOnceElseTheFailedPanel () {
		GameStateManager game = OpenLevel (0);
		// With no fill at all the failed-video panel opens.
		game.PlayRewardVideos ();
		Assert.True (game.inappScreen.activeSelf && game.noGameplayAd.activeSelf);
		AdRequest.fill = true;
		game.PlayRewardVideos ();
		// The AdMob reward is only a flag, so frames must run before the 100 coins arrive.
		Scenes.Wait (0.2f);
		Assert.Equal (100, Coins);
		Advertisement.fill = true;
		// The Unity video pays in its callback, so the coins rise to 200 with no wait.
		game.PlayRewardVideos ();
		Assert.Equal (200, Coins);
		Assert.True (game.yesGameplayAd.activeSelf);
	}

	/// <summary>
	/// Each button leaves for its scene after saving the pref shown: Retry reloads MainLevel, the
	/// others go back to CanvasScene.
	/// </summary>
	[Theory]
	[InlineData ("RetryButton", "MainLevel", "CarLevelID", 0)]
	[InlineData ("MainMenuButton", "CanvasScene", "WhatActive", 1)]
	[InlineData ("LevelsButton", "CanvasScene", "WhatActive", 2)]
	[InlineData ("NextButton", "CanvasScene", "CarLevelID", 1)]
	public void LeavingShowsAnAdAndTheLoadingPanelThenLoadsTheScene (string button, string scene, string pref, int value) {
		GameStateManager game = OpenLevel (0);
		AdRequest.fill = true;
		// Time is stopped first to show that leaving sets the time scale back to 1.
		Time.timeScale = 0f;
		Assert.Contains ("[ad] admob", Play.Said (() => typeof (GameStateManager).GetMethod (button).Invoke (game, null)));
		Assert.True (game.loading.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (value, PlayerPrefs.GetInt (pref));
		// One frame is enough for the load; the old objects are destroyed, so game tests false.
		Scenes.Wait (0.05f);
		Assert.False (game);
		Assert.Equal (scene, SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void SoundAndMusicFollowTheSavedValuesAndTheirTogglesAndTheSliderSetsTheZoom () {
		// AmbientSound 3 reads as on; AmbientMusic, never saved, reads 0 and so off.
		GameStateManager game = OpenLevel (0, () => PlayerPrefs.SetInt ("AmbientSound", 3));
		Assert.True (game.ambientSound.isOn);
		Assert.False (game.ambientMusic.isOn);
		game.ambientSound.isOn = false;
		game.Set_AmbientSound ();
		game.ambientMusic.isOn = true;
		game.Set_AmbientMusic ();
		// Switching the toggles saves 0 for off and 3 for on.
		Assert.Equal (new[] { 0, 3 }, new[] { PlayerPrefs.GetInt ("AmbientSound"), PlayerPrefs.GetInt ("AmbientMusic") });
		Assert.False (game.buttonAudioSource.gameObject.activeSelf);
		Assert.True (game.bgMusicAudioSource.gameObject.activeSelf);
		// 2.7 gives a zoom of 2, so the slider value is cut down, not rounded.
		game.m_scopeSlider.value = 2.7f;
		game.GunScopeSlider ();
		Assert.Equal (2, GameStateManager.m_ScopeZoom);
	}

	[Fact]
	public void PanelButtonsShowAndHideTheirPanels () {
		GameStateManager game = OpenLevel (0);
		game.SetTrue (game.unlockAll);
		game.ToggleObject (game.removeAds);
		Assert.True (game.unlockAll.activeSelf && game.removeAds.activeSelf);
		game.SetFalse (game.unlockAll);
		Assert.False (game.unlockAll.activeSelf);
		// Each result panel hides the one shown before it, as the following checks trace.
		game.InappFailed ();
		Assert.True (game.inappFailed.activeSelf && !game.removeAds.activeSelf);
		game.YesNoAdsPurchased ();
		Assert.True (game.yesRemoveAds.activeSelf && !game.inappFailed.activeSelf);
		game.YesUnlockAllPurchased ();
		Assert.True (game.yesUnlockedAll.activeSelf && !game.yesRemoveAds.activeSelf);
		game.RewardedVideoFailed ();
		Assert.True (game.inappScreen.activeSelf && game.noGameplayAd.activeSelf && !game.yesUnlockedAll.activeSelf);
		Time.timeScale = 0f;
		// Closing the failed gameplay ad also sets the time scale back to 1.
		game.GameplayAdFailed ();
		Assert.False (game.inappScreen.activeSelf || game.noGameplayAd.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		game.RewardedVideoFailed ();
		game.InappFailedButton ();
		Assert.False (game.inappScreen.activeSelf || game.noGameplayAd.activeSelf);
	}

	[Fact]
	public void TheDeleteKeyClearsEverySavedPref () {
		OpenLevel (0);
		// The press is seen only during the next frame, so one 0.05-second wait is enough;
		// deleting every pref turns CarLevelNum from 1 to 0.
		Input.Press (KeyCode.Delete);
		Scenes.Wait (0.05f);
		Assert.Equal (0, PlayerPrefs.GetInt ("CarLevelNum"));
	}
}
