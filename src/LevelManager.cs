/*
 * Holds one scene's level settings and publishes itself as the static instance in Awake. In Start
 * it hides the player and spawn point, then passes cash, timer, objective and minimap settings to
 * GameStateManager, either as a normal objective or as a cut-scene one. SpawnPlayer later shows
 * the player at the spawn point and starts a repeating refresh of the HP and ammo texts.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public static LevelManager instance;

	public bool useMinimap=true;

	//Player HUd
	[Header("Player HUd")]
	DamageManager damageManager;
	GunHanddle gunHanddle;

	public GameObject m_player;

	public Transform spawnPoint;
	public bool useTime=true;

	public float seconds = 59;
	public float minutes;
	public string objective;
	public int levelCash;

	public GameObject cutSceneCam;

	public bool haveCutScene = false;
	public bool canSkipCutScene;

	void Awake()
	{
		instance = this;
	}
	void Start()
	{
		// The player stays hidden until SpawnPlayer shows it.
		m_player.SetActive(false);
		spawnPoint.gameObject.SetActive(false);

		if(!haveCutScene)
			{
			// With no cut scene, completion is reported before the objective is set.
			CutSceneCompleted();
			GameStateManager.instance.SetLevelObjective(levelCash,useTime,seconds,minutes,objective,useMinimap);
			}
		else
			GameStateManager.instance.SetLevelObjectiveForCutScene(levelCash,useTime,seconds,minutes,objective,canSkipCutScene,useMinimap);

		// Components are cached here only when a player is assigned; otherwise the repeating
		// refresh looks the player up.
		if (m_player) {
			damageManager = m_player.GetComponent<DamageManager>();
			gunHanddle = m_player.GetComponent<GunHanddle>();
		}
	}

	public void CutSceneCompleted()
	{
		GameStateManager.instance.CutSceneCompleted();
	}

	public void SpawnPlayer()
	{
		cutSceneCam.SetActive(false);
		m_player.SetActive(true);
		m_player.transform.position = spawnPoint.position;
		m_player.transform.rotation = spawnPoint.rotation;
		spawnPoint.gameObject.SetActive(false);

		// The first refresh runs five seconds after spawning, then once every second.
		InvokeRepeating("PlayerPropertiesHealthAndAmo",5,1);

	}
	void PlayerPropertiesHealthAndAmo () 
	{
		if (m_player) {
			if (GameStateManager.instance.HPtext)
				GameStateManager.instance.HPtext.text = damageManager.hp.ToString ();

			if (GameStateManager.instance.AmmoText)
				GameStateManager.instance.AmmoText.text = gunHanddle.CurrentGun.Clip.ToString () + " / " + gunHanddle.CurrentGun.ClipSize;
		} else {
			// While no player is assigned, it is looked up by the Player tag, with its damage and gun
			// components, and the mouse lock is released.
			m_player = GameObject.FindGameObjectWithTag ("Player");
			if (m_player) {
				damageManager = m_player.GetComponent<DamageManager>();
				gunHanddle = m_player.GetComponent<GunHanddle>();
			}
			MouseLock.MouseLocked = false;
		}
		
	}


}
