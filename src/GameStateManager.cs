/*
 * Runs the in-level flow of a Unity game scene: it shows the objective, counts down an optional
 * time limit, and shows the pause, completed and failed screens, pausing and resuming play through
 * Time.timeScale. Level setup arrives through SetLevelObjective or SetLevelObjectiveForCutScene.
 * OkButton or SkipCutScene then hides the objective and starts play, and LevelCompleted,
 * LevelFailed or TimeFailed end it by freezing time. Coins, level progress, sound settings and the
 * ad and rating choices live in PlayerPrefs, so they persist across scene loads. Ads go through
 * AdsManager.instance, and Update polls its reward flags each frame, turning them into coin
 * grants, level skips or doubled cash.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using ChartboostSDK;
using ControlFreak2;

/// <summary>
/// Awake stores each new component in the static instance field, so with two of them in one scene
/// the last to wake is the one other scripts reach.
/// </summary>
public class GameStateManager : MonoBehaviour
{
    //------------------------------	References And Variables	------------------------------------

    //- References -

    public static GameStateManager instance;

	[Header("Player HUD")]

	//Player HUD

	public Text HPtext;
    
	public Text AmmoText;

    public GameObject m_gameStatePanal;
    public GameObject m_inputPanal;
    public Slider m_scopeSlider;
    /// <summary>
    /// Static, so it keeps its value across scene loads; GunScopeSlider writes the slider value
    /// here as an int.
    /// </summary>
    public static int m_ScopeZoom;


	[Header("Common Objects")][Space(2)]

	//Audio

	public AudioSource buttonAudioSource;

	public AudioSource bgMusicAudioSource;

    public static bool levelCheck;

    //- Scoring -

    float startTimeForStars;

	[Header("Objective")][Space(2)]

	//Objective

	public GameObject gameObjectiveScreen;

	public GameObject gameObjectivePanelWithoutCutScene;
	public GameObject gameObjectivePanelWithCutScene;

	public TextTyper objectiveTextTyper;
	public TextTyper objectiveTextTyperwithOutCutScene;

	public GameObject objectiveButtonSBG;

	[Header("General Game Play")][Space(2)]

	//General Game Play Objects

	public GameObject pauseButton;

	public GameObject rewardVideoBtn;

	/// <summary>
	/// Gates the countdown: Update calls TimeDown only while this is true, and every end-of-level
	/// path in this class clears it.
	/// </summary>
	bool useTimeLimit = false;

    public GameObject timeBar;

	public Text timeText; 

	/// <summary>
	/// Whole minutes left on the level timer; TimeDown takes one off each time seconds wraps past
	/// zero.
	/// </summary>
	public float minutes;

	//Sound Effects

	AudioSource source;

	public AudioClip winEffect, loseEffect, alarm;

	/// <summary>
	/// Set once the ten-second alarm has played, so it sounds only once per scene load.
	/// </summary>
	bool alarmCheck = false;

    //Control Canvas

    GameObject controlsCanvas;

	[Header("Pause Menu")][Space(2)]

	//Game Pause Menu Objects

	public GameObject gamePauseScreen;

	public Toggle ambientSound, ambientMusic;

	[Header("Level Completed")][Space(2)]

	//Level Completed Objects

	public GameObject levelCompletedScreen;

	public GameObject gameRateScreen;

	/// <summary>
	/// Static, so the count carries across scenes; LevelCompleted uses it to decide when the rate
	/// screen appears.
	/// </summary>
	public static int rateScreenCounter = 1;

	/// <summary>
	/// Reward for the current level, set during level setup; it is added to Coins on completion and
	/// added once more when doubled.
	/// </summary>
	public int levelCash;

	public Text currentEarnedCash;

	[Header("Level Failed")][Space(2)]

	//Level Failed Objects

	public GameObject levelFailScreen;

	public Text timesUpText;

	[Header("Minimap")][Space(2)]

	public GameObject miniMap;
	/// <summary>
	/// Stored at level setup and applied when OkButton starts play.
	/// </summary>
	bool useMinimap = false;

	[Header("In App Menus")][Space(2)]

	//In App Menus

	public GameObject inappScreen;

	//Menu Unitilities

	public GameObject unlockAll, yesUnlockedAll;

	public GameObject skipLevel, yesSkipLevel;

	public GameObject removeAds, yesRemoveAds;

	public GameObject doubleReward, yesDoubleReward;

	public GameObject inappFailed;

	public GameObject yesGameplayAd, noGameplayAd;

	//Ad Timers

	public static int adsCounter = 0;

	//Loading

	public GameObject loadingAd;


	[Header("Local Gameplay")][Space(2)]

	//Proprietory Gameplay without Shared Reference

	bool localGameVariables;

	[Header("Loading")][Space(2)]

	public string canvasSceneName = "CanvasScene";

	AsyncOperation ao;

	public GameObject loading;

	public Image loadingRadial;

	public Text loadingText;

	//= = = = = = = = = = = = = = = = = = = = = = = = = = ==	Base Methods	= = = = = = = = = = = = = = = = = = = = = = = = = = = = = = =

	//- Awake -

	void Awake()
	{

		//Setting this GameStateManager to Instance for the whole Game

		instance = this;

	}


	//- Starting Methods -

	void Start()
	{

		//Common Objects

		source = GetComponent<AudioSource>();

		//HUD

		m_inputPanal.SetActive (false);
        // Gameplay controls all start hidden; OkButton or SkipCutScene turns on the timer bar,
        // pause button and reward button once the objective is dismissed.
        m_gameStatePanal.SetActive(true);

		//General Game Play

		timeBar.SetActive (false);

		//Objective

		objectiveButtonSBG.SetActive (false);

		//Reward Videos

		rewardVideoBtn.SetActive (false);

		//Pause
		pauseButton.SetActive(false);

		//Minimap

		miniMap.SetActive(false);

		//Intial Gameplay Settings and Checks

		CheckSoundToggles ();

		// Reads minutes and seconds as they stand when Start runs.
		CheckTimeInitially ();

	}

	/// <summary>
	/// Opens the objective panel over a cut scene and stores the level's cash, timer and minimap
	/// settings. With canSkipCutScene the continue buttons appear after three seconds; otherwise
	/// they wait for CutSceneCompleted. Invoke counts scaled time, so the delay only runs while
	/// timeScale is above zero, which the last line ensures.
	/// </summary>
	public void SetLevelObjectiveForCutScene(int getLevelCash, bool getUseTime, float getSeconds, float getMinutes, string getLevelObj, bool canSkipCutScene, bool useMap)
	{
		gameObjectiveScreen.SetActive (true);

		gameObjectivePanelWithCutScene.SetActive (true);

		useTimeLimit = getUseTime;

		levelCash = getLevelCash;

		seconds = getSeconds;

		minutes = getMinutes;

		useMinimap = useMap;

		if (canSkipCutScene) {

			Invoke ("ObjShowButtonsBG", 3f);

		}

		objectiveTextTyper.StartTexting (getLevelObj);
        
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Stores the same settings as the cut-scene variant, but shows the continue buttons at once,
	/// with no delay and no CutSceneCompleted call needed.
	/// </summary>
	public void SetLevelObjective(int getLevelCash, bool getUseTime, float getSeconds, float getMinutes, string getLevelObj, bool useMap){
		useTimeLimit = getUseTime;

		levelCash = getLevelCash;

		seconds = getSeconds;

		minutes = getMinutes;

		useMinimap = useMap;

		gameObjectiveScreen.SetActive (true);

		gameObjectivePanelWithoutCutScene.SetActive (true);

		objectiveButtonSBG.SetActive (true);

		objectiveTextTyperwithOutCutScene.StartTexting (getLevelObj);
        
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Target of the delayed Invoke above; it is looked up by its string name, so renaming it stops
	/// the buttons from appearing.
	/// </summary>
	void ObjShowButtonsBG(){
		
		objectiveButtonSBG.SetActive (true);

	}

	public void CutSceneCompleted(){
		
		objectiveButtonSBG.SetActive (true);

	}
		
	//- Update -

	void Update()
	{

		// TimeDown both updates the clock text and ends the level at zero, so it runs only while a
		// time limit is active.
		if (useTimeLimit) {
			
			TimeDown ();

		}

		// Each reward flag on AdsManager is cleared before its handler runs, so one raised flag
		// grants exactly one reward.
		if (AdsManager.instance != null) {
			
			if (AdsManager.instance.gameplayNativeReward) {
				
				AdsManager.instance.gameplayNativeReward = false;

				GoogleRewardPlayerNative ();

			}

			if (AdsManager.instance.skipLevelReward) {
				
				AdsManager.instance.skipLevelReward = false;

				GoogleRewardSkipLevel ();

			}
			if (AdsManager.instance.doubleReward) {
				
				AdsManager.instance.doubleReward = false;

				GoogleRewardDouble ();

			}

		}

        // Pressing Delete through ControlFreak2 input erases every PlayerPrefs key: coins,
        // unlocked levels, sound settings, and the ad and rate choices.
        if (CF2Input.GetKeyDown(KeyCode.Delete))
        {
            PlayerPrefs.DeleteAll();
            
        }

    }


	//------------------------------ Game World Functions    ------------------------------------

	public void LevelFailed(){
        // Turns off scope zoom, hides on-screen input and freezes time before showing the failure
        // screen; timesUpText is cleared so only TimeFailed shows the time-out message.
        GunMecanim.instence.Zooming = false;
        m_inputPanal.SetActive(false);
        Time.timeScale = 0f;

		useTimeLimit = false;

		levelFailScreen.SetActive (true);

		timesUpText.text = string.Empty;

        m_inputPanal.SetActive(false);

    }
	/// <summary>
	/// Shows the failure screen after time seconds of scaled time; Invoke finds LevelFailed by its
	/// name. LevelCompleted(int) below works the same way.
	/// </summary>
	public void LevelFailed(int time){
		
		Invoke ("LevelFailed", time);

	}

	public void LevelCompleted(int time){
		
		Invoke ("LevelCompleted", time);

	}

	public void LevelCompleted(){
        GunMecanim.instence.Zooming = false;
        m_inputPanal.SetActive(false);
        useTimeLimit = false;

		// Until the player rates the game, the counter reaches this check as 1, 2, 3. Only 4 % 3
		// equals 1, so the rate screen shows on the third completion; the counter then resets to
		// 0, and the increment below makes it 1 again.
		if (PlayerPrefs.GetInt ("RateGame") < 1) {
			
			if (4 % rateScreenCounter == 1) {
				
				gameRateScreen.SetActive (true);

				rateScreenCounter = 0;

			}

		}

		rateScreenCounter++;

		// Unlocks the next level only when the finished one is the newest. With CarLevelID 4 and
		// CarLevelNum 5, the count becomes 6, while replaying level 2 leaves it unchanged.
		if (PlayerPrefs.GetInt ("CarLevelID") + 1 == PlayerPrefs.GetInt ("CarLevelNum")) {
			
			PlayerPrefs.SetInt ("CarLevelNum", PlayerPrefs.GetInt ("CarLevelNum") + 1);

		}

		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + levelCash);

        currentEarnedCash.text = "Cash earned : " + levelCash.ToString();

		levelCompletedScreen.SetActive (true);

		// The menu buttons on this screen set timeScale back to 1 before loading another scene.
		Time.timeScale = 0f;
        m_inputPanal.SetActive(false);
    }

	//Double the Reward

	public void DoubleTheReward(){

		inappScreen.SetActive (true);

		doubleReward.SetActive (false);

		yesDoubleReward.SetActive (true);

		// LevelCompleted already credited levelCash, so adding it once more makes the level's total
		// twice the cash. With levelCash 500, coins rise by 1000 in all, and the label shows 1000.
		int totalCash = levelCash * 2;

		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + levelCash);

		currentEarnedCash.text = "Cash earned : " + totalCash.ToString ();
	}

	/// <summary>
	/// Video-reward twin of DoubleTheReward, reached from Update when the doubleReward flag is set;
	/// it credits and labels the cash the same way.
	/// </summary>
	void GoogleRewardDouble()
	{

		inappScreen.SetActive (true);

		doubleReward.SetActive (false);

		yesDoubleReward.SetActive (true);

		int totalCash = levelCash * 2;

		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + levelCash);

		currentEarnedCash.text = "Cash earned : " + totalCash.ToString ();
	}

	//Skip the level(Win the level)

	public void SkipTheLevel(){
		
		gameObjectiveScreen.SetActive (false);

		levelFailScreen.SetActive (false);

		gamePauseScreen.SetActive (false);

		// Closes any overlay that could sit above the result and resets the in-app panels. It then
		// runs the normal completion, so a skip credits levelCash and unlocks the next level just
		// like a win.
		InappFailedButton ();

		LevelCompleted ();

	}

	/// <summary>
	/// Reached from Update through the skipLevelReward flag; it takes the same steps as
	/// SkipTheLevel.
	/// </summary>
	void GoogleRewardSkipLevel()
	{
		gameObjectiveScreen.SetActive (false);

		levelFailScreen.SetActive (false);

		gamePauseScreen.SetActive (false);

		InappFailedButton ();

		LevelCompleted ();
	}

	/// <summary>
	/// Ends the level on time-out. Unlike LevelFailed, it leaves scope zoom and input as they are,
	/// and it pins the clock text at 00:00.
	/// </summary>
	public void TimeFailed(){
		
		Time.timeScale = 0f;

		useTimeLimit = false;

		levelFailScreen.SetActive (true);

		timesUpText.text = "Time Over.";

		timeText.text = "00:00";

	}

	public void PauseGame(){
        
		// Zoom is turned off and input hidden first; the interstitial is requested before time
		// freezes.
		GunMecanim.instence.Zooming = false;
        m_inputPanal.SetActive(false);

        
        DisplayAds ();

		gamePauseScreen.SetActive (true);

		Time.timeScale = 0f;
	}

	/// <summary>
	/// Stops the countdown without hiding the timer bar, so the last shown time stays on screen.
	/// </summary>
	public void StopTimer(){
		
		useTimeLimit = false;

	}

	/// <summary>
	/// Starts play after the objective. It shows the timer bar and minimap according to the stored
	/// settings, spawns the player through LevelManager and enables input. Only then does it tell
	/// LevelManager the cut scene is over.
	/// </summary>
	public void OkButton(){
		
		Time.timeScale = 1f;

		if (useTimeLimit) {
			
			timeBar.SetActive (true);

		} else {
			
			timeBar.SetActive (false);

		}

		if (useMinimap) {
			
			miniMap.SetActive (true);

		} else {
			
			miniMap.SetActive (false);

		}

		LevelManager.instance.SpawnPlayer ();

        m_inputPanal.SetActive(true);

        rewardVideoBtn.SetActive (true);

		pauseButton.SetActive (true);

		LevelManager.instance.CutSceneCompleted ();

		gameObjectiveScreen.SetActive (false);
	}

	/// <summary>
	/// Lighter start than OkButton: it neither spawns the player nor enables the input panel or
	/// minimap, leaving them as they were.
	/// </summary>
	public void SkipCutScene(){
		
		Time.timeScale = 1f;

		if (useTimeLimit) {

			timeBar.SetActive (true);

		} else {

			timeBar.SetActive (false);

		}

		rewardVideoBtn.SetActive (true);

		pauseButton.SetActive (true);

		LevelManager.instance.CutSceneCompleted ();

		gameObjectiveScreen.SetActive (false);
	}

	public void ResumeGame(){

		Time.timeScale = 1f;

		gamePauseScreen.SetActive (false);

        m_inputPanal.SetActive(true);
    }

	//Restart

	public void RetryButton(){
		
		// Reloads the current scene by name. Instance fields start fresh from the scene, while
		// static fields such as adsCounter, rateScreenCounter and m_ScopeZoom keep their values.
		DisplayAds ();

		loading.SetActive (true);

		// Time.timeScale is global and survives scene loads, so it is reset first; otherwise the
		// new scene would open frozen.
		Time.timeScale = 1f;

		StartCoroutine (RetryMethod ());

		SceneManager.LoadScene (SceneManager.GetActiveScene().name);


        m_inputPanal.SetActive(true);

    }

	IEnumerator RetryMethod(){
		
		yield return new WaitForSeconds (2f);

	}

	//Main Menu

	public void MainMenuButton(){
		
		DisplayAds ();

		loading.SetActive (true);

		Time.timeScale = 1f;

		// Stores 1 here and 2 in LevelsButton; apart from this value, the two buttons do the same
		// thing.
		PlayerPrefs.SetInt ("WhatActive", 1);

		StartCoroutine (MainMenuMethod ());

		SceneManager.LoadScene (canvasSceneName);

	}

	IEnumerator MainMenuMethod(){
		yield return new WaitForSeconds (2f);
	}

	//Levels Menu

	public void LevelsButton(){
		
		DisplayAds ();

		loading.SetActive (true);

		Time.timeScale = 1f;

		PlayerPrefs.SetInt ("WhatActive", 2);

		StartCoroutine (MainMenuMethod ());

		SceneManager.LoadScene (canvasSceneName);

	}

	IEnumerator LevelsMethod(){
		yield return new WaitForSeconds (2f);
	}

	//Next Level

	public void NextButton(){

		DisplayAds ();

		// Advances the selected level, then returns to the canvas scene instead of loading the
		// level directly.
		PlayerPrefs.SetInt ("CarLevelID", PlayerPrefs.GetInt ("CarLevelID")+1);

		loading.SetActive (true);

		Time.timeScale = 1f;

		StartCoroutine (NextMethod ());

		SceneManager.LoadScene (canvasSceneName);

	}

	IEnumerator NextMethod(){
		yield return new WaitForSeconds (2f);
	}

	//To Rate the Game and Open Playstore

	public void YesRate(){
		
		// Any RateGame value of 1 or more turns off the rate-screen check in LevelCompleted.
		PlayerPrefs.SetInt ("RateGame", 3);

		// Builds the store link from this app's own package identifier.
		Application.OpenURL("http://play.google.com/store/apps/details?id=" + Application.identifier);


	}

	//------------------------------ Game Pause Menu Items    ------------------------------------

	//In App Menu

	public void SetTrue(GameObject target){
		
		// UI helpers that take their target as an argument, so one method can serve many buttons.
		target.SetActive (true);

	}

	public void SetFalse(GameObject target){
			
		target.SetActive (false);
	
	}

	public void ToggleObject(GameObject target){
		
		// Flips the object's own active flag; an inactive parent still keeps it hidden.
		target.SetActive (!target.activeSelf);

	}

	//To Check the Ambient Sound

	public void Set_AmbientSound(){
		
		// 3 means on and 0 means off; CheckSoundToggles treats anything but 3, including a missing
		// key, as off.
		if (ambientSound.isOn) {
			
			PlayerPrefs.SetInt ("AmbientSound", 3);

		} else {
			
			PlayerPrefs.SetInt ("AmbientSound", 0);

		}

		// Sound is muted by disabling the whole button audio object, not by changing its volume.
		buttonAudioSource.gameObject.SetActive (ambientSound.isOn);

	}

	//To Check Ambient Music

	public void Set_AmbientMusic(){
		
		if (ambientMusic.isOn) {
			
			PlayerPrefs.SetInt ("AmbientMusic", 3);

		} else {
			
			PlayerPrefs.SetInt ("AmbientMusic", 0);

		}

		bgMusicAudioSource.gameObject.SetActive (ambientMusic.isOn);

	}

    public void GunScopeSlider()
    {
        // The cast drops the fraction: a slider value of 2.7 stores 2.
        m_ScopeZoom = (int)m_scopeSlider.value;
    }

    //At the starting of the Game :- Check On Off Toggles

    void CheckSoundToggles(){
		
		// Restores the toggle states at Start from the values saved by Set_AmbientSound and
		// Set_AmbientMusic.
		if (PlayerPrefs.GetInt ("AmbientSound") == 3) {
			
			ambientSound.isOn = true;

		} else {
			
			ambientSound.isOn = false;

		}

		if (PlayerPrefs.GetInt ("AmbientMusic") == 3) {
			
			ambientMusic.isOn = true;

		} else {
			
			ambientMusic.isOn = false;

		}

	}

	//------------------------------ Multiple and Different Ads    ------------------------------------

	//Display Ads

	void DisplayAds(){
		
		// While the scene has an ad manager, any stored ShowAds value other than 3 shows
		// interstitials. adsCounter is static and cycles 0, 1, 2 across calls and scenes. Slot 0
		// uses Unity Ads, slot 1 uses AdMob, and slot 2 uses Chartboost. Slots 0 and 2 fall back to
		// AdMob when their network has nothing ready.
		if (AdsManager.instance != null && PlayerPrefs.GetInt ("ShowAds") != 3) {
			
			if (adsCounter == 0) {
				//Check if Unity is Ready
				if (Advertisement.IsReady ()) {
					//Show UnityAds Interstitial
					AdsManager.instance.ShowUnityAd ();
				} else {
					//Show Admob Interstitial
					AdsManager.instance.ShowAdmobInterstitial ();
				}

				//Set the Counter to 1 for Next Call
				adsCounter = 1;

			}

			else if (adsCounter == 1) {
				//Show Admob INterstitial
				AdsManager.instance.ShowAdmobInterstitial ();

				//Set the Counter to 2 for Next Call
				adsCounter = 2;

			}

			else if (adsCounter == 2) {
				if (Chartboost.hasInterstitial (CBLocation.Default)) {
					//If Chartboost has an interstitial Show Chartbost Interstitial Ad
					AdsManager.instance.ShowChartboostInterstitial();
				} else {
					//Else Show Admob Interstitial
					AdsManager.instance.ShowAdmobInterstitial ();
				}

				//Set the Counter to 0 for Next Call
				adsCounter = 0;

			}

		}

	}

	//Play Reward Videos

	public void PlayRewardVideos(){
		
		// Plays the click sound, then tries Unity Ads, then a loaded AdMob rewarded video, and
		// finally shows the no-ad panel. The number passed to ShowAdmobRewardBasedVideo is 1 here,
		// 2 in SkipLevelWatchVideo and 3 in DoubleRewardVideo.
		buttonAudioSource.Play ();

        if (Advertisement.IsReady()){

			AdsManager.instance.ShowUnityRewardedVideoForGameplayCoins ();
		} else {
			if (AdsManager.instance.rewardBasedVideo.IsLoaded ()) {
				// LOAD AD MOB

				AdsManager.instance.ShowAdmobRewardBasedVideo (1);
			} else {
				
				RewardedVideoFailed ();

			}

		}

	}

	public void GetRewardedForGameplayCoins()
	{
		// Grants a flat 100 coins and opens the success panel; GoogleRewardPlayerNative does the
		// same when Update sees the gameplayNativeReward flag.
		PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
		inappScreen.SetActive (true);
		yesGameplayAd.SetActive (true);
	}
	void GoogleRewardPlayerNative()
	{
		PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
		inappScreen.SetActive (true);
		yesGameplayAd.SetActive (true);
	}

	public void SkipLevelWatchVideo(){

		// Uses the same fallback order as PlayRewardVideos, without the click sound; nothing is
		// granted here.
		if (Advertisement.IsReady())
		{
				
			AdsManager.instance.ShowUnityRewardedVideoForSkipLevel ();
				
		} else {
			if (AdsManager.instance.rewardBasedVideo.IsLoaded ()) {
				
				AdsManager.instance.ShowAdmobRewardBasedVideo (2);
			
			} else {
				
				RewardedVideoFailed ();

			}

		}
	}

	public void DoubleRewardVideo(){
		
		// Same fallback order again, passing 3; no cash is credited here.
		if (Advertisement.IsReady())
		{
				
			AdsManager.instance.ShowUnityRewardedVideoForDoubleReward ();
				
		} else {
			
			if (AdsManager.instance.rewardBasedVideo.IsLoaded ()) {
				
				AdsManager.instance.ShowAdmobRewardBasedVideo (3);
			
			} else {
				
				RewardedVideoFailed ();

			}
		
		}
	}

	//------------------------------ Video Ad Status Changes    ------------------------------------

	//Inapp Failed

	public void InappFailed(){

		// Each of the next three methods sets the same eight purchase panels and turns on just
		// one: the failure panel here, then the no-ads and unlock-all success panels.
		unlockAll.SetActive (false);

		yesUnlockedAll.SetActive (false);

		skipLevel.SetActive (false);

		yesSkipLevel.SetActive (false);

		removeAds.SetActive (false);

		yesRemoveAds.SetActive (false);

		doubleReward.SetActive (false);

		yesDoubleReward.SetActive (false);

		inappFailed.SetActive (true);

	}

	//Inapp Success

	public void YesNoAdsPurchased(){

		unlockAll.SetActive (false);

		yesUnlockedAll.SetActive (false);

		skipLevel.SetActive (false);

		yesSkipLevel.SetActive (false);

		removeAds.SetActive (false);

		yesRemoveAds.SetActive (true);

		doubleReward.SetActive (false);

		yesDoubleReward.SetActive (false);

		inappFailed.SetActive (false);

	}


	public void YesUnlockAllPurchased(){

		unlockAll.SetActive (false);

		yesUnlockedAll.SetActive (true);

		skipLevel.SetActive (false);

		yesSkipLevel.SetActive (false);

		removeAds.SetActive (false);

		yesRemoveAds.SetActive (false);

		doubleReward.SetActive (false);

		yesDoubleReward.SetActive (false);

		inappFailed.SetActive (false);

	}

	public void InappFailedButton(){
		
		// Full reset: hides the in-app screen and all its panels, including the two gameplay-ad
		// panels that the purchase methods leave alone.
		inappScreen.SetActive (false);

		unlockAll.SetActive (false);

		yesUnlockedAll.SetActive (false);

		skipLevel.SetActive (false);

		yesSkipLevel.SetActive (false);

		removeAds.SetActive (false);

		yesRemoveAds.SetActive (false);

		doubleReward.SetActive (false);

		yesDoubleReward.SetActive (false);

		inappFailed.SetActive (false);

		noGameplayAd.SetActive (false);

		yesGameplayAd.SetActive (false);

	}

	//Unity Ads

	public void GameplayAdFailed(){
		
		inappScreen.SetActive (false);
		
		yesGameplayAd.SetActive (false);

		noGameplayAd.SetActive (false);

		// Also sets timeScale back to 1, which none of the other panel methods touch.
		Time.timeScale = 1f;

	}

	public void RewardedVideoFailed(){
		
		// Opens the in-app screen with only the no-ad panel shown from the purchase group;
		// yesGameplayAd is left as it was.
		inappScreen.SetActive (true);

		unlockAll.SetActive (false);

		yesUnlockedAll.SetActive (false);

		skipLevel.SetActive (false);

		yesSkipLevel.SetActive (false);

		removeAds.SetActive (false);

		yesRemoveAds.SetActive (false);

		doubleReward.SetActive (false);

		yesDoubleReward.SetActive (false);

		inappFailed.SetActive (false);

		noGameplayAd.SetActive (true);

	}

	//------------------------------ Timers of the Game    ------------------------------------

	public float seconds = 59;

	/// <summary>
	/// Called every frame while the limit is on. Seconds fall by frame time; at zero they wrap to
	/// 59 and a minute is taken off. Zero-padding keeps two digits, so 3 minutes and 7.6 seconds
	/// reads 03:07.
	/// </summary>
	public void TimeDown(){
		
		if (seconds <= 0) {
			
			seconds = 59;

			if (minutes >= 1) {
				
				minutes --;

			}
			else {
				
				minutes = 0;

				seconds = 0;

				// Reached only when no minutes are left; both fields are pinned at 0, so the
				// checks below end the level.
				timeText.text = minutes.ToString("f0") + ":0" + seconds.ToString("f0");

			}

		}
		else {
			
			seconds -= Time.deltaTime;

			string minutesText;

			if (minutes < 10) {
				minutesText = "0" + minutes.ToString();
			}
			else {
				minutesText =  minutes.ToString();
			}

			string secondsText;

			if (seconds < 10) {
				
				secondsText = "0" + Mathf.FloorToInt(seconds).ToString();

			}
			else {
				
				secondsText = Mathf.FloorToInt(seconds).ToString();

			}


			timeText.text = minutesText+":"+ secondsText;

		}

		//Alarm

		if (minutes <= 0 && seconds <= 10 && !alarmCheck) {
			
			alarmCheck = true;

			source.PlayOneShot (alarm);

			source.PlayOneShot (alarm);

		}

		// TimeFailed clears useTimeLimit, so Update stops calling this method and the lose sound
		// plays once.
		if (minutes <= 0 && seconds <= 0) {
			
			source.PlayOneShot (loseEffect);

			TimeFailed ();

		}

	}

	//------------------------------ Timers of the Game    ------------------------------------

	void CheckTimeInitially(){
		// Total starting time in whole seconds: 2 minutes and 30.4 seconds give 150. Negative
		// parts are skipped rather than subtracted.
		startTimeForStars = 0;

		if(minutes > 0){
			startTimeForStars += (minutes * 60);
		}

		if(seconds>0){
			startTimeForStars += seconds;
		}


		startTimeForStars = Mathf.Round (startTimeForStars);
	}


	//------------------------------ Loading Levels Methods    ------------------------------------

	IEnumerator LoadTheLevel(int sceneIndex)
	{
		// Shows progress on the radial image and the text every frame until the load finishes; a
		// progress of 0.45 reads 45%. Unity's async progress holds at 0.9 until activation, so 0.9
		// is shown as 100%.
		ao = SceneManager.LoadSceneAsync (sceneIndex);

		while (!ao.isDone) {
			
			loadingRadial.fillAmount = ao.progress;

			loadingText.text = (int)(ao.progress*100) + "%";

			if (ao.progress == 0.9f) {
				
				loadingRadial.fillAmount = 1f;

				loadingText.text = "100%";

				ao.allowSceneActivation = true;

			}
			yield return null;
		}
	}

	/// <summary>
	/// Variant that takes a scene name; it updates only the percentage text, not the radial image.
	/// </summary>
	IEnumerator LoadTheLevel(string sceneName)
	{
		ao = SceneManager.LoadSceneAsync (sceneName);

		while (!ao.isDone) {
			
			loadingText.text = (int)(ao.progress*100) + "%";

			if (ao.progress == 0.9f) {
				
				loadingText.text = "100%";

				ao.allowSceneActivation = true;

			}
			yield return null;
		}
	}
}
