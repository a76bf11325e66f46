// A stand-in for the Unity engine: the host's side (scenes, frames, input, the GUI pass) and the
// engine's static services that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the engine does for a game that has no public name there: builds objects, runs
	/// frames, loads scenes, holds the player's input and reads back the GUI.
	/// </summary>
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> scripts = new List<Component>();
		internal static List<Component> pending = new List<Component>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, float> streamProgress = new Dictionary<string, float>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool building;
		static string levelToLoad;
		internal static int frameCount;

		/// <summary>Seconds of real time one frame takes; a physics step takes 0.02.</summary>
		public static float frameTime = 0.02f;
		public static List<string> OpenedURLs = new List<string>();
		public static bool QuitCalled;
		/// <summary>Exceptions that scripts threw; the engine logs them and goes on.</summary>
		public static List<Exception> Errors = new List<Exception>();

		/// <summary>Forgets every object, scene, input and setting, as a fresh start of the game.</summary>
		public static void Reset()
		{
			objects.Clear(); scripts.Clear(); pending.Clear(); destroyQueue.Clear(); coroutines.Clear();
			scenes.Clear(); streamProgress.Clear(); OpenedURLs.Clear(); Errors.Clear();
			building = false; levelToLoad = null; QuitCalled = false; frameCount = 0; frameTime = 0.02f;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			AudioListener.volume = 1;
			Physics.Reset();
			Gizmos.icons.Clear();
			Random.generator = new System.Random(1);
		}

		/// <summary>Runs build as a scene's loading: its components are woken when it has finished, in creation order.</summary>
		public static void Build(Action build)
		{
			bool outer = building;
			building = true;
			try { build(); }
			finally { building = outer; }
			WakePending();
		}

		/// <summary>Registers the builder that Application.LoadLevel runs for a scene name.</summary>
		public static void Scene(string name, Action build) { scenes[name] = build; }

		public static void SetStreamProgress(object level, float progress) { streamProgress[level.ToString()] = progress; }
		internal static float StreamProgress(object level)
		{
			float p;
			return streamProgress.TryGetValue(level.ToString(), out p) ? p : 1f;
		}

		/// <summary>Calls OnDrawGizmos on every script, as the editor does; the icons drawn are in Gizmos.icons.</summary>
		public static void DrawGizmos() { CallAll("OnDrawGizmos"); }

		/// <summary>Runs frames.</summary>
		public static void Run(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Runs the frames of so many seconds.</summary>
		public static void RunFor(float seconds) { Run((int)Math.Round(seconds / frameTime)); }

		static void Frame()
		{
			WakePending();
			frameCount++;
			Time.BeginFrame(frameTime);
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.enabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 0.0001f)
			{
				Time.BeginFixedStep();
				CallAll("FixedUpdate");
				Physics.Step();
				Time.inFixedStep = false;
			}
			CallAll("Update");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.lastFrame != frameCount && Ready(co)) Advance(co);
			coroutines.RemoveAll(co => co.done);
			CallAll("LateUpdate");
			GUI.BeginPass();
			CallAll("OnGUI");
			GUI.EndPass();
			Input.EndFrame();
			EndOfFrame();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (Component c in scripts.ToArray())
				if (c && c.gameObject.active && c is MonoBehaviour b) yield return b;
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour b in Live())
				if (b.enabled && b.started) Call(b, message);
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			if (levelToLoad == null) return;
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			Action build;
			if (scenes.TryGetValue(name, out build)) Build(build);
		}

		internal static void LoadLevel(string name) { levelToLoad = name; }

		static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				foreach (GameObject g in go.transform.Hierarchy().ToList())
				{
					foreach (Component c in g.components) { c.destroyed = true; scripts.Remove(c); }
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				scripts.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static void Created(Component c)
		{
			if (c is MonoBehaviour) scripts.Add(c);
			pending.Add(c);
		}

		/// <summary>Wakes the components created since the last call with Awake and then Main, unless a scene is being built.</summary>
		internal static void WakePending()
		{
			if (building) return;
			while (pending.Count > 0)
			{
				Component c = pending[0];
				pending.RemoveAt(0);
				if (!c) continue;
				Call(c, "Awake");
				Call(c, "Main");
			}
		}

		/// <summary>Calls a script's method if it has one; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour b) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e) { Fail(e.InnerException); }
			return true;
		}

		internal static MethodInfo Method(Type type, string name, int argCount)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name, argCount), out m))
			{
				m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
				methods[(type, name, argCount)] = m;
			}
			return m;
		}

		static void Fail(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		/// <summary>Sends a message to every script of an active object, as SendMessage does.</summary>
		internal static bool Send(Component c, string name, params object[] args)
		{
			return c is MonoBehaviour && c.gameObject.active && Call(c, name, args);
		}

		/// <summary>The mouse: sends OnMouseEnter, OnMouseOver, OnMouseExit, OnMouseDown or OnMouseUp to an object.</summary>
		public static void Mouse(GameObject target, string message)
		{
			foreach (Component c in target.components.ToArray()) Send(c, message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static bool Ready(Coroutine co)
		{
			if (!co.owner) { co.done = true; return false; }
			object w = co.waitFor;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt - 0.0001f;
			if (w is Coroutine inner) return inner.done;
			if (w is WWW www) return www.isDone;
			return true;
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = frameCount;
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; Fail(e); return; }
			co.waitFor = co.routine.Current;
			if (co.waitFor is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
		}

		// Input held by the player.
		public static void Hold(object keyOrButton) { Input.held.Add(keyOrButton.ToString()); }
		public static void Release(object keyOrButton) { Input.held.Remove(keyOrButton.ToString()); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		/// <summary>Text typed during the next frame.</summary>
		public static void Type(string text) { Input.inputString = text; }

		// The GUI.
		/// <summary>What the last OnGUI pass drew, in order.</summary>
		public static List<GUI.Drawn> Drawn { get { return GUI.lastPass; } }
		/// <summary>Presses, in the next pass, the button with this text (the order-th of those with it).</summary>
		public static void Press(string text, int order = 0) { GUI.actions[(text, order)] = true; }
		/// <summary>Gives, in the next pass, a toggle, slider or toolbar with this text (sliders have none) a new value.</summary>
		public static void Set(string text, object value, int order = 0) { GUI.actions[(text, order)] = value; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return false; } }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		public static float GetStreamProgressForLevel(string levelName) { return Host.StreamProgress(levelName); }
		public static float GetStreamProgressForLevel(int levelIndex) { return Host.StreamProgress(levelIndex); }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return Host.StreamProgress(levelName) >= 1; }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return Host.StreamProgress(levelIndex) >= 1; }
		public static void OpenURL(string url) { Host.OpenedURLs.Add(url); }
		public static void Quit() { Host.QuitCalled = true; }
	}

	public static class Time
	{
		static float frameDelta;
		static float now;
		internal static bool inFixedStep;
		public static float timeScale = 1;
		public static float fixedTime { get; private set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float time { get { return inFixedStep ? fixedTime : now; } }

		internal static void Reset() { frameDelta = now = fixedTime = 0; timeScale = 1; inFixedStep = false; }
		internal static void BeginFrame(float realSeconds) { frameDelta = realSeconds * timeScale; now += frameDelta; }
		internal static void BeginFixedStep() { fixedTime += fixedDeltaTime; inFixedStep = true; }
	}

	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>();
		static HashSet<string> previous = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static string inputString { get; internal set; } = "";

		internal static void Reset() { held.Clear(); previous.Clear(); axes.Clear(); inputString = ""; }
		internal static void EndFrame() { previous = new HashSet<string>(held); inputString = ""; }

		public static bool anyKey { get { return held.Count > 0 || inputString != ""; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
		public static bool GetKeyDown(string name) { return GetButtonDown(name); }
		public static bool GetKeyUp(KeyCode key) { return GetButtonUp(key.ToString()); }
		public static bool GetKeyUp(string name) { return GetButtonUp(name); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return held.Contains(name) && !previous.Contains(name); }
		public static bool GetButtonUp(string name) { return !held.Contains(name) && previous.Contains(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
	}

	public enum KeyCode { Escape, UpArrow, DownArrow, RightArrow, LeftArrow, Keypad1, Keypad2, Keypad3, Keypad4, RightShift, LeftShift }

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName { get; set; } = "Stand-in Renderer";
		public static string graphicsDeviceVendor { get; set; } = "Stand-in";
		public static bool supportsShadows { get; set; } = true;
		public static bool supportsRenderTextures { get; set; } = true;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random(1);
		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}

	/// <summary>Kept in a plain text file, one "key&lt;tab&gt;value" a line, at the path in UNITY_PLAYERPREFS.</summary>
	public static class PlayerPrefs
	{
		static string Path { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-playerprefs.txt"); } }

		static Dictionary<string, string> Load()
		{
			var prefs = new Dictionary<string, string>();
			if (File.Exists(Path))
				foreach (string line in File.ReadAllLines(Path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return prefs;
		}

		static void Store(string key, string value)
		{
			var prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(Path, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		static string Get(string key) { string v; return Load().TryGetValue(key, out v) ? v : null; }

		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue)
		{
			float v;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Store(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Store(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Store(key, value.Replace("\n", " ")); }
	}
}
