using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using ChartboostSDK;

/// <summary>
/// One in each scene, reached through the static instance. It shows the interstitials and rewarded
/// videos of Unity Ads, AdMob and Chartboost. A Unity video's result goes straight to the screen
/// that asked for it; an AdMob reward only raises that screen's flag, which the screen polls in its
/// Update.
/// </summary>
public class AdsManager : MonoBehaviour {

	public static AdsManager instance;

	[Header("Reward Flags")]
	public bool playerSelectionReward;
	public bool levelSelectionReward;
	public bool gameplayNativeReward;
	public bool skipLevelReward;
	public bool doubleReward;

	public RewardBasedVideoAd rewardBasedVideo;

	InterstitialAd interstitial;

	// The screen that asked for the AdMob video: 1 gameplay coins, 2 skip level, 3 double reward,
	// 4 car selection coins, 6 level selection coins.
	int rewardIndex;

	void Awake () {
		instance = this;

		rewardBasedVideo = new RewardBasedVideoAd ();
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

		interstitial = new InterstitialAd ();
		interstitial.OnAdClosed += HandleInterstitialClosed;
	}

	void Start () {
		rewardBasedVideo.LoadAd (new AdRequest ());
		interstitial.LoadAd (new AdRequest ());
		Chartboost.cacheInterstitial (CBLocation.Default);
	}

	//Interstitials

	public void ShowUnityAd () {
		if (Advertisement.IsReady ("video")) {
			Advertisement.Show ("video");
		}
	}

	public void ShowAdmobInterstitial () {
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		} else {
			interstitial.LoadAd (new AdRequest ());
		}
	}

	public void ShowChartboostInterstitial () {
		Chartboost.showInterstitial (CBLocation.Default);
	}

	void HandleInterstitialClosed (object sender, EventArgs args) {
		interstitial.LoadAd (new AdRequest ());
	}

	//AdMob Rewarded Video

	public void ShowAdmobRewardBasedVideo (int index) {
		rewardIndex = index;
		rewardBasedVideo.Show ();
	}

	void HandleRewardBasedVideoRewarded (object sender, EventArgs args) {
		if (rewardIndex == 1) {
			gameplayNativeReward = true;
		} else if (rewardIndex == 2) {
			skipLevelReward = true;
		} else if (rewardIndex == 3) {
			doubleReward = true;
		} else if (rewardIndex == 4) {
			playerSelectionReward = true;
		} else if (rewardIndex == 6) {
			levelSelectionReward = true;
		}
	}

	void HandleRewardBasedVideoClosed (object sender, EventArgs args) {
		rewardBasedVideo.LoadAd (new AdRequest ());
	}

	//Unity Rewarded Videos

	public void ShowUnityRewardedVideoForCharacterSelectCoins () {
		CarSelect carSelect = FindObjectOfType<CarSelect> ();
		ShowUnityRewardedVideo (carSelect.YesCharacterSelectionReward, carSelect.NoCharacterSelectionReward);
	}

	public void ShowUnityRewardedVideoForLevelSelection () {
		LevelSelect levelSelect = FindObjectOfType<LevelSelect> ();
		ShowUnityRewardedVideo (levelSelect.YesLevelSelectReward, levelSelect.NoLevelSelectReward);
	}

	public void ShowUnityRewardedVideoForGameplayCoins () {
		ShowUnityRewardedVideo (GameStateManager.instance.GetRewardedForGameplayCoins, GameStateManager.instance.RewardedVideoFailed);
	}

	public void ShowUnityRewardedVideoForSkipLevel () {
		ShowUnityRewardedVideo (GameStateManager.instance.SkipTheLevel, GameStateManager.instance.RewardedVideoFailed);
	}

	public void ShowUnityRewardedVideoForDoubleReward () {
		ShowUnityRewardedVideo (GameStateManager.instance.DoubleTheReward, GameStateManager.instance.RewardedVideoFailed);
	}

	// A watched video pays; any other result goes to the screen's failed-video panel.
	void ShowUnityRewardedVideo (Action reward, Action failed) {
		Advertisement.Show ("rewardedVideo", new ShowOptions { resultCallback = result => {
			if (result == ShowResult.Finished) {
				reward ();
			} else {
				failed ();
			}
		} });
	}
}
