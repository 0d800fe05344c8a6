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
		Log = new StringWriter ();
		System.Console.SetOut (Log);
	}

	public static T Live<T> () where T : Object {
		return Object.FindObjectOfType<T> ();
	}

	public static bool Shown (string name) {
		return Engine.Objects.First (go => go.name == name).activeSelf;
	}
}
