// The engine's part of the start: the two scenes as their scene files would hold them, and the
// frames. Tests build the very same scenes.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Every wait runs frames of this length, 20 to a second.
	/// </summary>
	public const float FrameLength = 0.05f;

	public static void Register () {
		Engine.Register ("CanvasScene", BuildCanvasScene);
		Engine.Register ("MainLevel", BuildMainLevel);
		// The night level is built by the same builder as MainLevel.
		Engine.Register ("MainLevelNight", BuildMainLevel);
	}

	/// <summary>
	/// Loads the scene and runs the frame that starts its scripts.
	/// </summary>
	public static void Open (string scene) {
		SceneManager.LoadScene (scene);
		// The load happens at the end of the first frame, which builds the scene and wakes its
		// active scripts. Start is sent only at the beginning of the next frame, hence two frames.
		Wait (2 * FrameLength);
	}

	public static void Wait (float seconds) {
		// The count is rounded to the nearest whole frame: 2.9 seconds runs 58 frames, and a wait
		// under half a frame runs none.
		for (int i = (int)Math.Round (seconds / FrameLength); i > 0; i--)
			Engine.Frame (FrameLength);
	}

	public static void BuildCanvasScene () {
		Wire (new GameObject ("AdsManager").AddComponent<AdsManager> ());

		GameObject carScreen = new GameObject ("CarSelect");
		CarSelect carSelect = carScreen.AddComponent<CarSelect> ();
		// The car screen serves as its own gun selection panel.
		carSelect.gunSelection = carScreen;
		carSelect.cars = Row ("Car", 5, false);
		// Prices line up with the five cars by index, and the first car costs nothing.
		carSelect.price = new[] { 0, 300, 600, 1000, 1500 };

		GameObject levelScreen = new GameObject ("LevelSelect");
		// The screen is hidden while the scene is built, so LevelSelect is not woken when the
		// build ends and waits until the screen is shown.
		levelScreen.SetActive (false);
		LevelSelect levelSelect = levelScreen.AddComponent<LevelSelect> ();
		levelSelect.Locks = Row ("Lock", 10, true);
		levelSelect.bestTime = new Text[0];
		levelSelect.LevelNameNight = "MainLevelNight";
		carSelect.levelSelection = levelScreen;

		// Wire runs after the fields above are set, since it only fills fields that are still
		// null.
		Wire (carSelect);
		Wire (levelSelect);
		Wire (new GameObject ("CarControlsSettings").AddComponent<CarControlsSettings> ());
	}

	public static void BuildMainLevel () {
		GameObject gameState = new GameObject ("GameStateManager");
		gameState.AddComponent<AudioSource> ();
		Wire (gameState.AddComponent<GameStateManager> ());
		Wire (new GameObject ("AdsManager").AddComponent<AdsManager> ());

		GameObject player = new GameObject ("Player") { tag = "Player" };
		player.AddComponent<DamageManager> ().hp = 100;
		GunMecanim gun = player.AddComponent<GunMecanim> ();
		// The chained assignment sets both the clip and the clip size to 30, which the tests read
		// back as "30 / 30".
		gun.Clip = gun.ClipSize = 30;
		player.AddComponent<GunHanddle> ().CurrentGun = gun;

		// LevelLoader shows one of these stages by its index in this array; all three start
		// hidden.
		new GameObject ("LevelLoader").AddComponent<LevelLoader> ().Levels = new[] {
			Stage (1, player, false, false, true, 0, 30, 500, "Reach the checkpoint before time runs out."),
			Stage (2, player, true, true, false, 0, 0, 800, "Destroy the enemy convoy."),
			Stage (3, player, true, false, true, 1, 0, 1000, "Escape the city in a minute."),
		};
	}

	static GameObject Stage (int number, GameObject player, bool cutScene, bool canSkip, bool useTime, float minutes, float seconds, int cash, string objective) {
		GameObject stage = new GameObject ("Stage" + number);
		// The stage is hidden so its LevelManager sleeps until LevelLoader shows this one stage.
		stage.SetActive (false);
		LevelManager level = stage.AddComponent<LevelManager> ();
		level.m_player = player;
		level.haveCutScene = cutScene;
		level.canSkipCutScene = canSkip;
		level.useTime = useTime;
		level.minutes = minutes;
		level.seconds = seconds;
		level.levelCash = cash;
		level.objective = objective;
		Wire (level);
		// Wire must have run first, because it makes cutSceneCam a new hidden object. The camera
		// is then shown only for stages with a cut scene.
		level.cutSceneCam.SetActive (cutScene);
		return stage;
	}

	static GameObject[] Row (string name, int count, bool shown) {
		GameObject[] row = new GameObject[count];
		for (int i = 0; i < count; i++) {
			// Objects are named with their index, such as Car0 to Car4 or Lock0 to Lock9.
			row [i] = new GameObject (name + i);
			row [i].SetActive (shown);
		}
		return row;
	}

	/// <summary>
	/// Gives each public GameObject, component or clip field that is still empty a new object named
	/// after the field. A GameObject starts hidden, as the panels do; a typer gets its Text.
	/// </summary>
	static void Wire (MonoBehaviour script) {
		foreach (FieldInfo field in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			Type type = field.FieldType;
			// A value already set is kept. A value-type field boxes to non-null and is skipped
			// here too.
			if (field.GetValue (script) != null) {
				continue;
			} else if (type == typeof (GameObject)) {
				GameObject panel = new GameObject (field.Name);
				panel.SetActive (false);
				field.SetValue (script, panel);
			} else if (type == typeof (Transform)) {
				field.SetValue (script, new GameObject (field.Name).transform);
			} else if (type == typeof (AudioClip)) {
				field.SetValue (script, new AudioClip { name = field.Name });
			} else if (typeof (Component).IsAssignableFrom (type)) {
				GameObject holder = new GameObject (field.Name);
				// TextTyper looks up the Text on its own object in Awake, so the holder gets one
				// beside it.
				if (type == typeof (TextTyper))
					holder.AddComponent<Text> ();
				// The holder stays active, so a script added here is woken with the rest once the
				// build ends.
				field.SetValue (script, holder.AddComponent (type));
			}
		}
	}
}
