/*
 * Drives the level-select menu. On enable it sets the night toggle from the saved NightMode value
 * (3 means on), hides the locks of unlocked levels and shows the coin total. Choosing an unlocked
 * level stores CarLevelID and loads the day or night scene asynchronously while showing progress.
 * A rewarded video adds 100 coins, either through the button flow or when AdsManager raises
 * levelSelectionReward, which Update polls. The back button cycles through three ad providers
 * using a static counter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;
public class LevelSelect : MonoBehaviour {
	public GameObject[] Locks;
	public Text scoreText;
	/// <summary>
	/// Holds the unlocked-level count read in CheckLocks; LoadLevel compares level ids against it.
	/// </summary>
	[Tooltip("Used to Lock Levels.")]public int temp;
	public GameObject LevelSelectMenu, CarSelectMenu;
	public Toggle nightMode;
	public Text[] bestTime;
	public AudioSource buttonAudioSource;
	/// <summary>
	/// Static, so the ad rotation position is shared by every instance of this menu.
	/// </summary>
	public static int adsCounter=0;
	public string LevelNameDay = "MainLevel";
	public string LevelNameNight = "MainLevel";

	// Use this for initialization
	void OnEnable () {

		if(PlayerPrefs.GetInt("NightMode")==3)
		{
			nightMode.isOn=true;
		}
		else
		{
			nightMode.isOn=false;
		}
		CheckLocks();
		scoreText.text = PlayerPrefs.GetInt("Coins").ToString();

	}


	void Update()
	{

		if(AdsManager.instance!=null && AdsManager.instance.levelSelectionReward)
		{
			// The flag is cleared first, so each raised flag pays the reward once.
			AdsManager.instance.levelSelectionReward=false;
			GoogleRewardPlayer();
		}
	}
	//
	// Unlocking already opened levels
	//
	public void CheckLocks()
	{
		temp =PlayerPrefs.GetInt("CarLevelNum");

		for(int i = 0;i < Locks.Length;i++)
		{
			// With CarLevelNum 3, Locks[0] to Locks[2] are hidden; higher locks are left as they
			// are.
			if(temp > i)
			{
				Locks[i].SetActive(false);
			}
		}

	}

	//For Adding reward of selecting level
	public void GetFreeCoins()
	{
		buttonAudioSource.Play();
		// Unity Ads is tried first, then the AdMob rewarded video, and if neither is available the
		// no-reward panel is shown.
		if (Advertisement.IsReady()) 
		{
			AdsManager.instance.ShowUnityRewardedVideoForLevelSelection();
		}	
		else if(AdsManager.instance.rewardBasedVideo.IsLoaded())
		{	
			AdsManager.instance.ShowAdmobRewardBasedVideo(6);
		}
		else
		{
			NoLevelSelectReward();
		}
	}
	[Header("In App Menu")]
	[Space(2f)]
	public GameObject inappScreen,yesRewardedVideo,noRewardedVideo;

	public void YesLevelSelectReward()
	{
		PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins") + 100);
		inappScreen.SetActive(true);
		yesRewardedVideo.SetActive(true);
		scoreText.text = PlayerPrefs.GetInt("Coins").ToString();
	}
	void GoogleRewardPlayer()
	{
		PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins") + 100);
		inappScreen.SetActive(true);
		yesRewardedVideo.SetActive(true);
		scoreText.text = PlayerPrefs.GetInt("Coins").ToString();
	}
	public void NoLevelSelectReward()
	{
		
		inappScreen.SetActive(true);
		noRewardedVideo.SetActive(true);
	}

	public void  UnLockAllLevels()
	{
		PlayerPrefs.SetInt("CarLevelNum", Locks.Length);
		temp =PlayerPrefs.GetInt("CarLevelNum");

		for(int i = 0;i <= temp;i++)
		{
			// The loop reaches temp itself, but this check skips that last pass, so Locks is
			// indexed only below its length.
			if(temp > i)
			{
				Locks[i].SetActive(false);
			}
		}
	}

	public void LevelName(string levelName)
	{
		// Both names are set to the same scene, so after this call night mode no longer changes
		// which scene loads.
		LevelNameNight=levelName;
		LevelNameDay=levelName;
	}
	public void LoadLevel(int id)
	{
		buttonAudioSource.Play();
		// Only ids below the unlocked count load; with temp 3, ids 0 to 2 work and any other id
		// vibrates the device.
		if(id<temp)
		{
			PlayerPrefs.SetInt("CarLevelID", id);
			if(PlayerPrefs.GetInt("NightMode")==3)
			{
				StartCoroutine(LoadTheLevel(LevelNameNight)); 
			}
			else
			{
				StartCoroutine(LoadTheLevel(LevelNameDay)); 
			}
		}
		else
		{
			Handheld.Vibrate();
		}
	}
	public void SetNightMode()
	{
		buttonAudioSource.Play();
		StartCoroutine(SaveNightMode());
	}
	IEnumerator SaveNightMode()
	{
		// The toggle is read 0.3 seconds after the press and saved as 3 for on or 0 for off.
		yield return new WaitForSeconds(0.3f);
		if(nightMode.isOn)
		{
			PlayerPrefs.SetInt("NightMode", 3);
		}
		else
		{
			PlayerPrefs.SetInt("NightMode", 0);
		}

	}
	AsyncOperation ao;
	public GameObject Loading;
	public Image loadingRadial;
	public Text loadingText;
	IEnumerator LoadTheLevel(int sceneIndex)
	{
		ao = SceneManager.LoadSceneAsync(sceneIndex);
		
		Loading.SetActive(true);
		while(!ao.isDone)
		{
			// The radial follows the load progress and is filled to 1 once progress reaches
			// exactly 0.9.
			loadingRadial.fillAmount =ao.progress;
			loadingText.text = ((int)(ao.progress *100)).ToString()+"%";
			if(ao.progress ==0.9f)
			{
				loadingRadial.fillAmount=1;
				loadingText.text = "100%";
				ao.allowSceneActivation=true;
			}
			yield return null;
		}
	}
	IEnumerator LoadTheLevel(string sceneName)
	{
		// LoadLevel uses this overload, which updates only the percentage text.
		ao = SceneManager.LoadSceneAsync(sceneName);
		
		Loading.SetActive(true);
		while (!ao.isDone) {
			loadingText.text = ((int)(ao.progress * 100)).ToString () + "%";
			if (ao.progress == 0.9f) {
				loadingText.text = "100%";
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}


	public void AdsOnBackButton()
	{
		
		// While the counter is 0, a press only stores 3 and shows no ad; later presses go into the
		// rotation.
		if(PlayerPrefs.GetInt("backBtnAdCounter")==0)
		{
			PlayerPrefs.SetInt("backBtnAdCounter",3);
		}
		else
		{
			// A ShowAds value of 3, or no ad manager in the scene, turns off back-button ads.
			if(AdsManager.instance!=null && PlayerPrefs.GetInt("ShowAds")!=3)
			{
				// The rotation runs from 0 (Unity ad if ready, else AdMob) to 1 (AdMob) to 2
				// (Chartboost if cached, else AdMob), then back to 0.
				if(adsCounter==0)
				{
					if(Advertisement.IsReady())
					{
						AdsManager.instance.ShowUnityAd();
					}
					else
					{
						AdsManager.instance.ShowAdmobInterstitial();
					}
					adsCounter=1;
				}
				else if(adsCounter==1)
				{
					AdsManager.instance.ShowAdmobInterstitial();
					adsCounter=2;
				}
				else if(adsCounter==2)
				{
					if(Chartboost.hasInterstitial(CBLocation.Default))
					{
						AdsManager.instance.ShowChartboostInterstitial();
					}
					else
					{
						AdsManager.instance.ShowAdmobInterstitial();
						// Caching here lets a later step 2 find a Chartboost interstitial ready.
						Chartboost.cacheInterstitial(CBLocation.Default);
					}
					
					adsCounter=0;
				}
			}
		}
			
	}
}
