// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin). Nothing
// is drawn: each OnGUI pass records its controls (kind, screen rect, text or texture name). A touch
// the host starts on a recorded button, slider, field or window belongs to the GUI: a button
// answers true on the release, a slider takes its value from the finger's x, a field takes the
// text the host types. GUILayout stacks its controls top to bottom.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyle { }

	public class GUISkin
	{
		public Font font;
	}

	public sealed class GUILayoutOption
	{
		internal bool isWidth;
		internal float value;
	}

	/// <summary>One control of an OnGUI pass, as the host's screen print shows it.</summary>
	public sealed class GUIControl
	{
		public string kind, text;
		public Rect rect;
		internal bool inWindow;
		public override string ToString() { return kind + " " + rect + (string.IsNullOrEmpty(text) ? "" : " " + text); }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();

		static List<GUIControl> pass = new List<GUIControl>();
		/// <summary>Not Unity's API: the controls of the last finished OnGUI pass.</summary>
		public static List<GUIControl> LastPass { get; private set; }
		/// <summary>Not Unity's API: text the host typed, taken by the next text field drawn.</summary>
		public static string typed;

		static GUIControl active;
		static Vector2 touch;
		static bool released, answered;
		static Vector2 origin;
		static bool inWindow;

		internal static void Reset() { pass = new List<GUIControl>(); LastPass = new List<GUIControl>(); active = null; typed = null; released = answered = inWindow = false; origin = Vector2.zero; }

		/// <summary>Hit-tests a new touch against the last pass: window contents first, then the topmost control.</summary>
		internal static bool Press(Vector2 p)
		{
			IEnumerable<GUIControl> order = LastPass.Where(c => c.inWindow).Reverse().Concat(LastPass.Where(c => !c.inWindow).Reverse());
			active = order.FirstOrDefault(c => c.kind != "box" && c.kind != "label" && c.rect.Contains(p));
			return active != null;
		}

		internal static void Touch(Vector2 p, bool release) { touch = p; released = release; }

		internal static void BeginPass() { pass = new List<GUIControl>(); answered = false; origin = Vector2.zero; inWindow = false; area = new Rect(0, 0, Screen.width, Screen.height); cursor = 0; }
		internal static void EndPass()
		{
			LastPass = pass;
			if (released) { active = null; released = false; }
		}

		static Rect Record(string kind, Rect r, string text)
		{
			Rect abs = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
			pass.Add(new GUIControl { kind = kind, rect = abs, text = text, inWindow = inWindow });
			return abs;
		}

		static bool Mine(string kind, Rect abs)
		{
			return active != null && active.kind == kind && Math.Abs(active.rect.x - abs.x) < 0.5f && Math.Abs(active.rect.y - abs.y) < 0.5f && Math.Abs(active.rect.width - abs.width) < 0.5f;
		}

		static string Name(Texture t) { return t == null ? "(none)" : t.name; }

		public static bool Button(Rect r, Texture image) { return Clicked(Record("button", r, Name(image))); }
		public static bool Button(Rect r, string text) { return Clicked(Record("button", r, text)); }

		static bool Clicked(Rect abs)
		{
			if (!released || answered || !Mine("button", abs) || !abs.Contains(touch)) return false;
			answered = true;
			return true;
		}

		internal static float Slider(Rect r, float value, float left, float right)
		{
			Rect abs = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
			if (Mine("slider", abs)) value = Mathf.Clamp(left + (touch.x - abs.x) / abs.width * (right - left), Math.Min(left, right), Math.Max(left, right));
			Record("slider", r, value.ToString("0.##"));
			return value;
		}

		public static void Box(Rect r, string text, GUIStyle style) { Record("box", r, text); }
		public static void Label(Rect r, string text) { Record("label", r, text); }

		public static string TextField(Rect r, string text)
		{
			if (typed != null) { text = typed; typed = null; }
			Record("field", r, text);
			return text;
		}

		public static Rect Window(int id, Rect r, WindowFunction func, string title)
		{
			Record("window", r, title);
			Vector2 saved = origin;
			bool savedIn = inWindow;
			origin = new Vector2(origin.x + r.x, origin.y + r.y);
			inWindow = true;
			func(id);
			origin = saved;
			inWindow = savedIn;
			return r;
		}

		// GUILayout's area: its origin, width and the running y of the next control.
		internal static Rect area;
		internal static float cursor;

		internal static Rect Next(float defaultHeight, GUILayoutOption[] options)
		{
			float w = area.width, h = defaultHeight;
			foreach (GUILayoutOption o in options) { if (o.isWidth) w = o.value; else h = o.value; }
			Rect r = new Rect(area.x, area.y + cursor, w, h);
			cursor += h;
			return r;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float w) { return new GUILayoutOption { isWidth = true, value = w }; }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption { value = h }; }

		public static void BeginArea(Rect r) { GUI.area = r; GUI.cursor = 0; }
		public static void EndArea() { GUI.area = new Rect(0, 0, Screen.width, Screen.height); }
		public static Vector2 BeginScrollView(Vector2 position) { return position; }
		public static void EndScrollView() { }
		public static void Space(float pixels) { GUI.cursor += pixels; }
		public static void Label(string text) { GUI.Label(GUI.Next(20, new GUILayoutOption[0]), text); }

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.Button(GUI.Next(20, options), text);
		}

		public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] options)
		{
			return GUI.Slider(GUI.Next(20, options), value, left, right);
		}
	}
}
