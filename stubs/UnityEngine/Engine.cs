// Stand-in for the Unity engine's runtime: the scene list, Awake/Start/Update/LateUpdate/OnGUI,
// coroutines, delayed Destroy, scene loads through the builders a host registers, Instantiate,
// and the Application, Time, Resources, Screen and Input that the scripts read. Not Unity's API:
// Engine is how a host drives this stand-in (register scenes and resources, feed input, run frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Component> toWake = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		internal static string pendingLevel;
		internal static int frameCount;

		/// <summary>Where engine lines (sound:, url:, android:, vibrate, print) go.</summary>
		public static TextWriter Output = Console.Out;
		public static void Log(string line) { Output.WriteLine(line); }

		/// <summary>Clears every scene object, resource, scene builder, clock and stored input.</summary>
		public static void Reset()
		{
			foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
			objects.Clear(); pendingDestroy.Clear(); toWake.Clear(); scenes.Clear();
			pendingLevel = null; frameCount = 0; building = false;
			Time.Reset(); Resources.registry.Clear(); PlayerPrefs.prefs.Clear(); Input.Reset(); GUI.Reset();
			Application.loadedLevelName = string.Empty;
			AudioListener.pause = false; AudioListener.volume = 1f;
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>The objects of the scene (prefabs left out), in creation order.</summary>
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed).ToList(); }

		/// <summary>Builds a scene at once, as the first scene at start-up.</summary>
		public static void LoadLevelNow(string name)
		{
			// The OnLevelWasLoaded index sent below is the scene name's place among the registered
			// scenes, not a build index as in Unity, and only the objects that outlived the load
			// receive it.
			foreach (GameObject go in SceneObjects().Where(o => o.transform.parent == null && !o.keepOnLoad)) DestroyNow(go);
			List<GameObject> survivors = SceneObjects().ToList();
			Application.loadedLevelName = name;
			Build(scenes[name]);
			int index = scenes.Keys.ToList().IndexOf(name);
			foreach (GameObject go in survivors) go.SendMessage("OnLevelWasLoaded", index);
		}

		/// <summary>Runs a builder that creates and fills objects, then wakes them: fields are set before Awake.</summary>
		public static void Build(Action builder)
		{
			building = true;
			builder();
			building = false;
			List<Component> wake = toWake.ToList();
			toWake.Clear();
			foreach (Component c in wake) Woken(c);
		}

		internal static void Woken(Component c)
		{
			if (building) { toWake.Add(c); return; }
			// No OnEnable follows Awake here, unlike Unity, which calls it on an enabled script
			// right after Awake.
			if (c is MonoBehaviour) Invoke((MonoBehaviour)c, "Awake", null);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return SceneObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
		}

		/// <summary>Runs one frame: input, physics, Update, coroutines, LateUpdate, OnGUI, destroys, load.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.Advance();
			Input.BeginFrame();
			Physics.Step(Time.deltaTime);
			List<MonoBehaviour> list = Behaviours().Where(b => b.enabled).ToList();
			foreach (MonoBehaviour b in list.Where(b => !b.started)) { b.started = true; Invoke(b, "Start", null); }
			foreach (MonoBehaviour b in list) if (Live(b)) Invoke(b, "Update", null);
			foreach (MonoBehaviour b in Behaviours())
				foreach (Coroutine c in b.coroutines.ToList())
					if (!c.done && frameCount >= c.resumeFrame && Time.timeD >= c.resumeAt - 1e-6) Step(c);
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.started)) Invoke(b, "LateUpdate", null);
			GUI.BeginPass();
			// OnGUI runs once per frame, after LateUpdate, while Unity calls it several times a
			// frame: for layout, for each event and for the repaint.
			foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && b.started)) Invoke(b, "OnGUI", null);
			GUI.EndPass();
			while (pendingDestroy.Count > 0)
			{
				List<Object> d = pendingDestroy.ToList();
				pendingDestroy.Clear();
				foreach (Object o in d) DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && !b.gameObject.destroyed; }

		internal static MethodInfo FindMethod(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type x = t; x != null && m == null && x != typeof(MonoBehaviour); x = x.BaseType)
					m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name && i.GetParameters().Length <= 1);
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message by name; one that returns IEnumerator starts as a coroutine.</summary>
		internal static void Invoke(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, null);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Report(Exception e) { Log("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, name = name };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (c.stack.Count > 0 && !c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				// Any other yielded value, such as null, WaitForFixedUpdate or a Coroutine, only
				// waits for the next frame's coroutine pass, while Unity waits for the fixed step
				// or until the yielded Coroutine has finished.
				c.resumeFrame = frameCount + 1;
				c.resumeAt = y is WaitForSeconds ? Time.timeD + ((WaitForSeconds)y).seconds : 0;
				return;
			}
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (!(obj is Transform) && obj is Component) DestroyComponent((Component)obj);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && c.gameObject.inScene) Invoke(b, "OnDestroy", null);
			if (b != null) b.coroutines.Clear();
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.localPosition = position.Value;
			if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			foreach (Object o in map.Values.ToList()) if (o is MonoBehaviour) Woken((Component)o);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(src.name, true) { tag = src.tag };
			map[src] = copy;
			map[src.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// References into the cloned tree are remapped and arrays are rebuilt, but any other
		/// reference, such as a List or a plain class instance, stays shared with the original.
		/// NonSerialized public fields are copied too, while Unity deep-copies serializable values
		/// and skips non-serialized fields.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object mapped;
			if (o != null && map.TryGetValue(o, out mapped)) return mapped;
			Array a = v as Array;
			if (a == null) return v;
			Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
			return n;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate { }

	public static class Time
	{
		internal static double timeD, realD;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get { return (float)timeD; } }
		public static float realtimeSinceStartup { get { return (float)realD; } }
		internal const float step = 1f / 30f;

		internal static void Reset() { timeD = 0; realD = 0; timeScale = 1f; deltaTime = 0; }
		internal static void Advance()
		{
			// Each frame advances a fixed 1/30 second scaled by timeScale, whatever the real time,
			// and realtimeSinceStartup gains the same 1/30 unscaled, whereas Unity measures both
			// from the clock.
			deltaTime = step * timeScale;
			timeD += deltaTime;
			realD += step;
		}
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void OpenURL(string url) { Engine.Log("url: " + url); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		/// <summary>Not Unity's API: the host registers what Load returns.</summary>
		public static void Register(string name, Object obj) { registry[name] = obj; }
		public static Object Load(string name)
		{
			Object o;
			return registry.TryGetValue(name, out o) ? o : null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory and wiped by Engine.Reset, while Unity stores them on the device
		/// across runs.
		/// </summary>
		internal static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static string GetString(string key) { string v; return prefs.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteKey(string key) { prefs.Remove(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 800 screen, whatever the host.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
	}

	public enum KeyCode { None, Menu }

	/// <summary>
	/// The finger as the scripts see it. A touch that the host starts on a control of the last
	/// OnGUI pass belongs to the GUI alone and is not seen here.
	/// </summary>
	public static class Input
	{
		static bool queuedDown, queuedUp, down, up, held, guiTouch;
		static Vector2 queuedPos;
		static KeyCode queuedKey, key;
		public static Vector3 mousePosition { get; private set; }

		internal static void Reset() { queuedDown = queuedUp = down = up = held = guiTouch = false; queuedKey = key = KeyCode.None; mousePosition = Vector3.zero; }

		/// <summary>Not Unity's API: the host's finger for the next frame, in screen pixels from the top left.</summary>
		public static void QueueTouch(float x, float y, bool press, bool release)
		{
			queuedPos = new Vector2(x, y);
			queuedDown |= press;
			queuedUp |= release;
		}
		public static void QueueKey(KeyCode k) { queuedKey = k; }

		internal static void BeginFrame()
		{
			down = up = false;
			key = queuedKey;
			queuedKey = KeyCode.None;
			if (queuedDown) guiTouch = GUI.Press(queuedPos);
			if (guiTouch) GUI.Touch(queuedPos, queuedUp);
			else if (queuedDown || held)
			{
				mousePosition = new Vector3(queuedPos.x, Screen.height - queuedPos.y, 0);
				down = queuedDown;
				up = queuedUp;
				held = !queuedUp;
			}
			if (queuedUp) guiTouch = false;
			queuedDown = queuedUp = false;
		}

		/// <summary>
		/// All three ignore the button index, so every button reports the one finger, unlike Unity,
		/// where 1 and 2 are the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButtonUp(int button) { return up; }
		public static bool GetKeyDown(KeyCode k) { return k == key && k != KeyCode.None; }
	}
}
