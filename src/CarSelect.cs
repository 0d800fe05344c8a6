/*
 * Drives a car-picking screen that shows one object from cars at a time. The shown car's index,
 * ID, is saved in PlayerPrefs under "CarID". Each change of car refreshes four stat bars, the
 * price label and the lock and buy overlays. Ownership is stored as 3 under "Car" plus the index,
 * and the balance under "Coins". BuyCar spends coins to set that flag, and SelectCar moves on to
 * level selection only for an owned car. Free coins come from rewarded videos through AdsManager,
 * and a flag polled in Update grants them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CarSelect : MonoBehaviour {

	public GameObject[] cars;
	/// <summary>
	/// Indexed in parallel with cars, so it needs at least as many entries as cars.
	/// </summary>
	public int[] price;


	public GameObject gunSelection;
	public GameObject levelSelection;
	public GameObject carRotCamera;

	public GameObject Lock;
	public GameObject Shop;
	public GameObject Buy;

	public Image topSpeed;
	public Image handling; 
	public Image acceleration;
	public Image power;

	/// <summary>
	/// Index of the car currently shown; every handler reads and updates it.
	/// </summary>
	private int ID;

	public Text TotalScore;
	public Text CarValue;
	public AudioSource buttonAudioSource;

	[Header("Rewarded Video")]
	[Space(2)]
	public GameObject inappScreen;
	public GameObject yesRewardedVideo;
	public GameObject noRewardedVideo;


	void Start () {

		// On first run car 0 is granted as owned and level 1 is opened, so the screen always opens
		// with at least one usable car and one playable level.
		if (PlayerPrefs.GetInt("FirstRun") != 3) {
			PlayerPrefs.SetInt ("Car0", 3);
			PlayerPrefs.SetInt ("CarLevelNum", 1);
			PlayerPrefs.SetInt ("FirstRun", 3);
		}

		// PlayerPrefs returns 0 for a key never saved, so a fresh install opens on car 0.
		ID = PlayerPrefs.GetInt ("CarID");
		SetGunProperties (ID);
		cars [ID].SetActive(true);

		TotalScore.text = PlayerPrefs.GetInt ("Coins").ToString();
		CarValue.text = price [ID].ToString ();

		// Lock and Buy are toggled together: both are hidden for an owned car and both are shown
		// otherwise.
		if (PlayerPrefs.GetInt ("Car" + ID.ToString()) == 3) {
			Lock.SetActive (false);
			Buy.SetActive (false);
		} else {
			Lock.SetActive (true);
			Buy.SetActive (true);
		}

	}

	void OnEnable () {
		// The rotation camera is live only while this screen is enabled.
		carRotCamera.SetActive (true);
	}

	void OnDisable() {
		carRotCamera.SetActive (false);
	}

	private void Update () {

		// AdsManager raises this flag. Clearing it before granting means each raise pays out
		// exactly once.
		if (AdsManager.instance != null && AdsManager.instance.playerSelectionReward)
        {
            AdsManager.instance.playerSelectionReward = false;
            GoogleRewardPlayer();
        }
	}

	public void NextCar () {
		
		buttonAudioSource.Play ();
		cars [ID].SetActive(false);
		// Clamps instead of wrapping: with 5 cars and ID 4, the same car stays shown.
		if (ID < cars.Length - 1) {
			ID++;
		}

		cars [ID].SetActive(true);
		SetGunProperties (ID);
			// The choice is saved while browsing, even for locked cars, so Start reopens on it.
			PlayerPrefs.SetInt ("CarID", ID);
		if (PlayerPrefs.GetInt ("Car" + ID.ToString()) == 3) {
			Lock.SetActive (false);
			Buy.SetActive (false);
		} else {
			Lock.SetActive (true);
			Buy.SetActive (true);
		}

		CarValue.text = price [ID].ToString ();
	}

	public void UnLockAllCharacters () {

		for (int i = 0; i < cars.Length; i++) {
			PlayerPrefs.SetInt ("Car" + i.ToString (), 3);
		}

		// Every car was just marked owned, so this branch always hides the overlays.
		if (PlayerPrefs.GetInt ("Car" + ID.ToString()) == 3) {
			Lock.SetActive (false);
			Buy.SetActive (false);
		} else {
			Lock.SetActive (true);
			Buy.SetActive (true);
		}

		CarValue.text = price [ID].ToString ();

	}

	public void PrevCar () {

		buttonAudioSource.Play ();
		cars [ID].SetActive(false);
		// Clamps at the first car.
		if (ID > 0) {
			ID--;
		}
		cars [ID].SetActive(true);
		SetGunProperties (ID);
			PlayerPrefs.SetInt ("CarID", ID);
		if (PlayerPrefs.GetInt ("Car" + ID.ToString()) == 3) {
			Lock.SetActive (false);
			Buy.SetActive (false);
		} else {
			Lock.SetActive (true);
			Buy.SetActive (true);
		}

		CarValue.text = price [ID].ToString ();
	}

	public void GetGunIndex (int carID) {

		buttonAudioSource.Play ();
		cars [ID].SetActive(false);
		// carID comes from the UI and is not range-checked against cars.
		ID = carID;
		cars [ID].SetActive(true);
		SetGunProperties (ID);
		PlayerPrefs.SetInt ("CarID", ID);

		if (PlayerPrefs.GetInt ("Car" + ID.ToString()) == 3) {
			Lock.SetActive (false);
			Buy.SetActive (false);
		} else {
			Lock.SetActive (true);
			Buy.SetActive (true);
		}

		CarValue.text = price [ID].ToString ();

	}

	/// <summary>
	/// Fixed bar fractions are set for indices 0 to 4. Any other index leaves the bars at their
	/// previous values.
	/// </summary>
	public void SetGunProperties (int carID) {
		if (carID == 0) {
			topSpeed.fillAmount = 0.35f;
			handling.fillAmount = 0.4f;
			acceleration.fillAmount = 0.4f;
			power.fillAmount = 0.8f;
		}

		if (carID == 1) {
			topSpeed.fillAmount = 0.45f;
			handling.fillAmount = 0.5f;
			acceleration.fillAmount = 0.46f;
			power.fillAmount = 0.7f;
		}

		if (carID == 2) {
			topSpeed.fillAmount = 0.52f;
			handling.fillAmount = 0.55f;
			acceleration.fillAmount = 0.54f;
			power.fillAmount = 0.73f;
		}

		if (carID == 3) {
			topSpeed.fillAmount = 0.8f;
			handling.fillAmount = 0.8f;
			acceleration.fillAmount = 0.8f;
			power.fillAmount = 0.4f;
		}

		if (carID == 4) {
			topSpeed.fillAmount = 0.9f;
			handling.fillAmount = 0.8f;
			acceleration.fillAmount = 1f;
			power.fillAmount = 0.6f;
		}
	}

	public void SelectCar () {
		// Unlike the browsing handlers, this plays no button sound.
		if (PlayerPrefs.GetInt ("Car" + ID.ToString()) == 3) {
			PlayerPrefs.SetInt ("CarID", ID);
			gunSelection.SetActive (false);
			levelSelection.SetActive (true);
		} else {
			Shop.SetActive (true);
			Handheld.Vibrate ();
		}
	}

	public void BuyCar () {

		buttonAudioSource.Play ();
		// An equal balance is enough: with a price of 500 and 700 coins, the car becomes owned and
		// 200 coins remain.
		if (price [ID] <= PlayerPrefs.GetInt("Coins")) {
			PlayerPrefs.SetInt ("Car" + ID.ToString(), 3);
			PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt("Coins") - price [ID]);
			Lock.SetActive (false);
			Buy.SetActive (false);
			TotalScore.text = PlayerPrefs.GetInt ("Coins").ToString();
		} else {
			Shop.SetActive (true);
			Handheld.Vibrate();
		}
	}

	public void GetFreeCoins() {
		buttonAudioSource.Play ();
		// Unity Ads is tried first, then the AdMob video. If neither is ready, the failure panel
		// is shown.
		if (Advertisement.IsReady())
        {
            AdsManager.instance.ShowUnityRewardedVideoForCharacterSelectCoins();
        }
        else if (AdsManager.instance.rewardBasedVideo.IsLoaded())
        {
            AdsManager.instance.ShowAdmobRewardBasedVideo(4);
        }
        else
        {
            NoCharacterSelectionReward();
        }
	}

	/// <summary>
	/// Has the same effect as YesCharacterSelectionReward, but runs from the flag polled in Update.
	/// </summary>
	void GoogleRewardPlayer()
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
        Shop.SetActive(false);
        inappScreen.SetActive(true);
        yesRewardedVideo.SetActive(true);
        TotalScore.text = PlayerPrefs.GetInt("Coins").ToString();
    }

	public void YesCharacterSelectionReward()
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 100);
        Shop.SetActive(false);
        inappScreen.SetActive(true);
        yesRewardedVideo.SetActive(true);
        TotalScore.text = PlayerPrefs.GetInt("Coins").ToString();
    }

    /// <summary>
    /// Leaves coins unchanged and only shows the failure panel.
    /// </summary>
    public void NoCharacterSelectionReward()
    {
        Shop.SetActive(false);
        inappScreen.SetActive(true);
        noRewardedVideo.SetActive(true);
    }
}
