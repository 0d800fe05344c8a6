// The start: opens CanvasScene, then reads one command a line from standard input until the input
// ends, and prints what each command changed. See the README for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program {

	static void Main () {
		Scenes.Register ();
		Scenes.Open ("CanvasScene");
		Console.WriteLine ("scene " + SceneManager.GetActiveScene ().name);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0)
				continue;
			// The command is judged by comparing this snapshot of each object's shown state and
			// Text with the state after it, in Report.
			Dictionary<GameObject, (bool shown, string text)> before = Snapshot ();
			bool known;
			try {
				// Splitting on the first space only keeps the rest as one argument, so "ads unity
				// on" gives "ads" and "unity on". An exception thrown here, such as from a missing
				// or unreadable argument, makes the command unknown. An exception inside a script
				// method is printed by Engine.Run instead and never reaches this catch.
				known = Command (line.Split (' ', 2));
			} catch (Exception) {
				known = false;
			}
			if (known)
				Report (before);
			else
				Console.WriteLine ("unknown command or name: " + line);
		}
	}

	static bool Command (string[] words) {
		string arg = words.Length > 1 ? words [1].Trim () : null;
		if (words [0] == "wait") {
			// The wait runs in whole frames; Scenes.Wait rounds the count.
			Scenes.Wait (float.Parse (arg, CultureInfo.InvariantCulture));
			return true;
		} else if (words [0] == "key") {
			Input.Press (Enum.Parse<KeyCode> (arg));
			// GetKeyDown sees a press only during the next frame, so one frame runs here.
			Engine.Frame (Scenes.FrameLength);
			return true;
		} else if (words [0] == "ads") {
			string[] ads = arg.Split (' ');
			// A missing second word throws here and ends as an unknown command.
			if (ads [1] != "on" && ads [1] != "off")
				return false;
			bool fill = ads [1] == "on";
			if (ads [0] == "unity")
				Advertisement.fill = fill;
			else if (ads [0] == "admob")
				AdRequest.fill = fill;
			else if (ads [0] == "chartboost")
				Chartboost.fill = fill;
			// A network name not in this list, with a valid on or off, changes nothing and counts
			// as unknown.
			return ads [0] == "unity" || ads [0] == "admob" || ads [0] == "chartboost";
		}

		string[] names = words [0].Split ('.');
		// Script commands take the form Type.Member. The type is looked up in the assembly that
		// holds GameStateManager.
		Type type = names.Length == 2 ? typeof (GameStateManager).Assembly.GetType (names [0]) : null;
		// OrderBy sorts false first and is stable. Active objects therefore come first in scene
		// order, and a hidden holder of the script is used only when no active one has it.
		Component script = type == null ? null : Engine.Objects.OrderBy (go => !go.activeSelf)
			.Select (go => go.GetComponent (type)).FirstOrDefault (c => c != null);
		if (script == null)
			return false;

		// A method is matched by name and by parameter count: none without an argument, one with
		// it. Among matches the first found is used.
		MethodInfo method = type.GetMethods ().FirstOrDefault (m => m.Name == names [1] && m.GetParameters ().Length == (arg == null ? 0 : 1));
		if (method != null) {
			object[] args = arg == null ? null : new[] { Argument (arg, method.GetParameters () [0].ParameterType) };
			// Engine.Run prints an exception from the method, so the command still counts as
			// known.
			Engine.Run (() => method.Invoke (script, args));
			return true;
		}
		// With no such method, a public field holding a Toggle or Slider is set from the argument.
		// Any other field, or no field, makes the command unknown.
		object field = type.GetField (names [1])?.GetValue (script);
		if (field is Toggle toggle)
			toggle.isOn = bool.Parse (arg);
		else if (field is Slider slider)
			slider.value = float.Parse (arg, CultureInfo.InvariantCulture);
		return field is Toggle || field is Slider;
	}

	static object Argument (string arg, Type type) {
		if (type == typeof (int))
			return int.Parse (arg);
		if (type == typeof (float))
			return float.Parse (arg, CultureInfo.InvariantCulture);
		if (type == typeof (GameObject))
			return Engine.Objects.FirstOrDefault (go => go.name == arg) ?? throw new ArgumentException (arg);
		// Any other parameter type receives the raw string.
		return arg;
	}

	static Dictionary<GameObject, (bool shown, string text)> Snapshot () {
		return Engine.Objects.ToDictionary (go => go, go => (go.activeSelf, go.GetComponent<Text> ()?.text));
	}

	static void Report (Dictionary<GameObject, (bool shown, string text)> before) {
		// A scene load destroys every old object, so all of them test false; only the new scene's
		// name is printed then. Objects created by the command are not in the snapshot and are
		// never reported.
		if (before.Keys.Any (go => !go)) {
			Console.WriteLine ("scene " + SceneManager.GetActiveScene ().name);
			return;
		}
		List<string> shown = new List<string> (), hidden = new List<string> ();
		foreach (KeyValuePair<GameObject, (bool shown, string text)> was in before) {
			GameObject go = was.Key;
			if (go.activeSelf != was.Value.shown)
				(go.activeSelf ? shown : hidden).Add (go.name);
			string text = go.GetComponent<Text> ()?.text;
			if (text != was.Value.text)
				Console.WriteLine ("text " + go.name + ": " + text);
		}
		if (shown.Count > 0)
			Console.WriteLine ("shown: " + string.Join (", ", shown));
		if (hidden.Count > 0)
			Console.WriteLine ("hidden: " + string.Join (", ", hidden));
	}
}
