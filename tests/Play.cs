using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// A new game with the example's scenes, and what the stand-ins printed since.
/// </summary>
static class Play {

	public static StringWriter Log;

	public static void NewGame () {
		Engine.Reset ();
		Scenes.Register ();
		LevelSelect.adsCounter = 0;
		GameStateManager.adsCounter = 0;
		GameStateManager.rateScreenCounter = 1;
		Log = new StringWriter ();
		Console.SetOut (Log);
	}

	public static T Live<T> () where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T> ();
	}

	public static bool Shown (string name) {
		return Engine.Objects.First (go => go.name == name).activeSelf;
	}

	/// <summary>
	/// What the stand-ins print while the action runs.
	/// </summary>
	public static string Said (Action action) {
		int from = Log.GetStringBuilder ().Length;
		action ();
		return Log.ToString ().Substring (from);
	}

	public static int Count (string line) {
		return Log.ToString ().Split (line).Length - 1;
	}
}
