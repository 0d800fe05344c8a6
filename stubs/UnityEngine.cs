// Stand-in for the Unity engine (UnityEngine): objects and components, the script lifecycle, the
// frame loop with Invoke and coroutines, prefs, time and the few helpers that the scripts call.
// It is not the engine: nothing is drawn, and a host (the example, the tests) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public string name;
		internal bool destroyed;

		/// <summary>
		/// As in the engine, a missing or destroyed object tests false.
		/// </summary>
		public static implicit operator bool (Object o) {
			return o != null && !o.destroyed;
		}

		public static T FindObjectOfType<T> () where T : Object {
			foreach (GameObject go in Engine.objects) {
				T found = go.GetComponent<T> ();
				if (go.activeSelf && found != null)
					return found;
			}
			return null;
		}
	}

	public class GameObject : Object {

		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;
		public string tag = "Untagged";
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			Engine.objects.Add (this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public void SetActive (bool value) {
			// Calling this on a destroyed object does nothing in this stub, whereas Unity throws a
			// MissingReferenceException.
			if (value == active || destroyed)
				return;
			active = value;
			if (Engine.building)
				return;
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour b) {
					if (value)
						Engine.Wake (b);
					else
						Engine.Sleep (b);
				}
			}
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			// The name is copied once here; in Unity a component's name always reads and writes
			// its GameObject's name.
			c.name = name;
			components.Add (c);
			if (c is MonoBehaviour b) {
				if (Engine.building)
					Engine.pending.Add (b);
				else if (active)
					Engine.Wake (b);
			}
			return c;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		/// <summary>
		/// The Transform is not in the component list, so asking for it gives null here, unlike
		/// Unity, where every GameObject has its Transform as a component.
		/// </summary>
		public Component GetComponent (Type type) {
			return components.Find (type.IsInstanceOfType);
		}

		public T GetComponent<T> () {
			return (T)(object)GetComponent (typeof (T));
		}

		/// <summary>
		/// This stub defines no tags, so an unknown tag just finds nothing, unlike Unity, which
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.Find (go => go.activeSelf && go.tag == tag);
		}
	}

	public class Component : Object {

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
	}

	public struct Vector3 {
		public float x, y, z;
	}

	public struct Quaternion {
		public float x, y, z, w;
	}

	public class MonoBehaviour : Component {

		internal bool awoken, started, live;

		public static void print (object message) {
			Console.WriteLine (message);
		}

		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, -1);
		}

		/// <summary>
		/// A negative rate, which the engine does not take, is how Invoke asks for a single call.
		/// </summary>
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add (new Engine.Timer { target = this, method = methodName, due = Engine.now + time, rate = repeatRate });
		}

		/// <summary>
		/// Unity returns a Coroutine and refuses to start one on an inactive object. This stub
		/// returns nothing and always runs the routine's first step, keeping it going only while
		/// the owner is live.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (new Engine.Routine { owner = this, body = routine });
		}
	}

	/// <summary>
	/// The stand-in's own entry, which the engine keeps to itself: the host registers the scene
	/// builders and runs the frames through it.
	/// </summary>
	public static class Engine {

		internal class Timer {
			public MonoBehaviour target;
			public string method;
			public float due, rate;
		}

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public int frame;
			public float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour> ();
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour> ();
		internal static readonly List<Timer> invokes = new List<Timer> ();
		static readonly List<Routine> routines = new List<Routine> ();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation> ();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static bool building;
		internal static float now;
		internal static int frame;
		internal static string activeScene = "", nextScene;

		public static IReadOnlyList<GameObject> Objects {
			get { return objects; }
		}

		public static void Register (string scene, Action build) {
			builders [scene] = build;
		}

		/// <summary>
		/// Forgets the scene, the timers, the prefs, the time scale and the ad networks' fill, as a
		/// new start of the game would.
		/// </summary>
		public static void Reset () {
			objects.Clear ();
			pending.Clear ();
			live.Clear ();
			invokes.Clear ();
			routines.Clear ();
			loads.Clear ();
			PlayerPrefs.values.Clear ();
			Time.timeScale = 1f;
			activeScene = "";
			nextScene = null;
			Advertisements.Advertisement.fill = false;
			GoogleMobileAds.Api.AdRequest.fill = false;
			ChartboostSDK.Chartboost.fill = false;
			ChartboostSDK.Chartboost.cached = false;
		}

		public static void Frame (float length) {
			frame++;
			Time.deltaTime = length * Time.timeScale;
			now += Time.deltaTime;
			Input.current = Input.pressed;
			Input.pressed = null;
			foreach (MonoBehaviour b in live.ToArray ()) {
				if (b.live && !b.started) {
					b.started = true;
					Send (b, "Start");
				}
			}
			foreach (MonoBehaviour b in live.ToArray ()) {
				if (b.live && b.started)
					Send (b, "Update");
			}
			foreach (Timer t in invokes.ToArray ()) {
				if (t.due <= now && invokes.Contains (t)) {
					if (t.rate < 0 || t.target.destroyed)
						invokes.Remove (t);
					else
						t.due += t.rate;
					Send (t.target, t.method);
				}
			}
			foreach (Routine r in routines.ToArray ()) {
				if (routines.Contains (r) && (r.wait is AsyncOperation op ? op.isDone : r.wait is WaitForSeconds ? r.due <= now : r.frame < frame)) {
					routines.Remove (r);
					Step (r);
				}
			}
			// A load shows 0.9 a frame after it was asked for, and the scene comes a frame later.
			foreach (AsyncOperation op in loads.ToArray ()) {
				if (op.frame < frame && op.progress < 0.9f) {
					op.progress = 0.9f;
					op.frame = frame;
				} else if (op.frame < frame && op.allowSceneActivation) {
					loads.Remove (op);
					nextScene = op.scene;
					op.isDone = true;
				}
			}
			Input.current = null;
			if (nextScene != null)
				Load ();
		}

		static void Load () {
			string scene = nextScene;
			nextScene = null;
			if (!builders.ContainsKey (scene)) {
				Console.WriteLine ("[exception] scene " + scene + " is not in the build");
				return;
			}
			foreach (MonoBehaviour b in live.ToArray ())
				Sleep (b);
			foreach (GameObject go in objects) {
				go.destroyed = true;
				go.components.ForEach (c => c.destroyed = true);
			}
			objects.Clear ();
			invokes.Clear ();
			loads.Clear ();
			activeScene = scene;
			building = true;
			Run (builders [scene]);
			building = false;
			foreach (MonoBehaviour b in pending.ToArray ()) {
				if (b.gameObject.activeSelf)
					Wake (b);
			}
			pending.Clear ();
		}

		internal static void Wake (MonoBehaviour b) {
			if (b.live || b.destroyed)
				return;
			b.live = true;
			live.Add (b);
			if (!b.awoken) {
				b.awoken = true;
				Send (b, "Awake");
			}
			Send (b, "OnEnable");
		}

		internal static void Sleep (MonoBehaviour b) {
			if (!b.live)
				return;
			b.live = false;
			live.Remove (b);
			routines.RemoveAll (r => r.owner == b);
			Send (b, "OnDisable");
		}

		internal static void Step (Routine r) {
			bool more = false;
			Run (() => more = r.body.MoveNext ());
			if (!more || !r.owner.live)
				return;
			r.wait = r.body.Current;
			r.frame = frame;
			if (r.wait is WaitForSeconds w)
				r.due = now + w.seconds;
			routines.Add (r);
		}

		/// <summary>
		/// Calls a script's parameterless method by name, private ones too, as the engine sends its
		/// messages.
		/// </summary>
		static void Send (MonoBehaviour b, string method) {
			if (b.destroyed)
				return;
			for (Type t = b.GetType (); t != typeof (MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) {
					Run (() => m.Invoke (b, null));
					return;
				}
			}
		}

		/// <summary>
		/// An exception in a script is printed, and the frame goes on.
		/// </summary>
		public static void Run (Action action) {
			try {
				action ();
			} catch (Exception e) {
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Console.WriteLine ("[exception] " + e.GetType ().Name + ": " + e.Message);
			}
		}
	}

	public class AsyncOperation {
		public float progress;
		public bool isDone;
		public bool allowSceneActivation = true;
		internal string scene;
		internal int frame;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {

		public void Play () {
			Say ("");
		}

		public void PlayOneShot (AudioClip clip) {
			Say (" " + clip.name);
		}

		void Say (string clip) {
			if (gameObject.activeSelf)
				Console.WriteLine ("[audio] " + gameObject.name + " plays" + clip);
		}
	}

	public static class PlayerPrefs {

		internal static readonly Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key) {
			values.TryGetValue (key, out int value);
			return value;
		}

		public static void SetInt (string key, int value) {
			values [key] = value;
			// Unity writes no log line; this stub prints every change.
			Console.WriteLine ("[prefs] " + key + " = " + value);
		}

		public static void DeleteAll () {
			values.Clear ();
			Console.WriteLine ("[prefs] all deleted");
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
	}

	public static class Mathf {

		public static int FloorToInt (float f) {
			return (int)Math.Floor (f);
		}

		public static float Round (float f) {
			return (float)Math.Round (f);
		}
	}

	public static class Application {

		/// <summary>
		/// The identifier is fixed here; in Unity it comes from the player settings.
		/// </summary>
		public static string identifier = "com.Company.ProductName";

		public static void OpenURL (string url) {
			Console.WriteLine ("[url] " + url);
		}
	}

	public static class Handheld {

		public static void Vibrate () {
			Console.WriteLine ("[vibrate]");
		}
	}

	/// <summary>
	/// Only these two keys exist here; Unity's KeyCode has many more.
	/// </summary>
	public enum KeyCode {
		None,
		Delete
	}

	public static class Input {

		internal static KeyCode? pressed, current;

		public static bool GetKeyDown (KeyCode key) {
			return current == key;
		}

		/// <summary>
		/// The host's key press, seen by GetKeyDown during the next frame.
		/// </summary>
		public static void Press (KeyCode key) {
			pressed = key;
		}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {
		}
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) {
		}
	}

	public class TooltipAttribute : Attribute {
		public TooltipAttribute (string tooltip) {
		}
	}
}
