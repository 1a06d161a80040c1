using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the host, as the program runs it, on a fresh data folder and captured output.</summary>
public sealed class Session
{
	public readonly StringWriter Out = new StringWriter();
	public readonly string Data = Path.Combine(Path.GetTempPath(), "s3d-" + Guid.NewGuid().ToString("N"));
	public readonly Host Host;

	public Session(string scene = "mainmenu", Action<string> prepareData = null)
	{
		Directory.CreateDirectory(Data);
		if (prepareData != null) prepareData(Data);
		Host = new Host(Data, Out);
		Host.Start(scene);
	}

	public string Output { get { return Out.ToString(); } }

	public Session Do(params string[] lines)
	{
		foreach (string line in lines) Host.Run(line);
		return this;
	}

	static string At(Vector2 p) { return FormattableString.Invariant($"{p.x} {p.y}"); }

	public Session Tap(string objectName) { return Do("tap " + At(Host.PointOf(objectName))); }
	public Session Hold(string objectName, float seconds) { return Do(FormattableString.Invariant($"hold {At(Host.PointOf(objectName))} {seconds}")); }

	/// <summary>Taps the centre of the first control of the last GUI pass whose text is given.</summary>
	public Session Press(string text)
	{
		GUIControl c = GUI.LastPass.FirstOrDefault(x => x.text == text);
		Assert.True(c != null, "no control " + text + " in:\n" + Host.Screen());
		return Do("tap " + At(new Vector2(c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2)));
	}

	public bool Shows(string text) { return GUI.LastPass.Any(c => c.text == text); }

	/// <summary>The screen point "X Y" of the floor at world point (x, 0, z).</summary>
	public static string AtFloor(float x, float z)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
		return At(new Vector2(p.x, Screen.height - p.y));
	}

	public static string TapFloor(float x, float z) { return "tap " + AtFloor(x, z); }

	/// <summary>A drag line from the object's screen point, by (dx, dy) pixels.</summary>
	public static string Drag(string objectName, float dx, float dy)
	{
		Vector2 p = Host.PointOf(objectName);
		return "drag " + At(p) + " " + At(new Vector2(p.x + dx, p.y + dy));
	}

	/// <summary>Taps the floor at (x, 0, z), chooses the shape's icon from the menu shown and lets the shape rest.</summary>
	public Session Add(string icon, float x, float z)
	{
		return Do(TapFloor(x, z), "wait 0.5").Press(icon).Do("wait 2");
	}

	/// <summary>The sketcher with a cube_N rested at (x, 0.5, z) for each x.</summary>
	public static Session Cubes(float z, params float[] xs)
	{
		Session s = Sketcher();
		foreach (float x in xs) s.Add("icon-newcube", x, z);
		return s;
	}

	/// <summary>The commands of the object's MainMenu pie.</summary>
	public static string[] MainMenu(string objectName)
	{
		return GameObject.Find(objectName).GetComponents<PieMenu>().First(m => m.menuName == "MainMenu").commands;
	}

	public static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}

	/// <summary>Asserts the object is still there and its box rests on the floor's top (y 0).</summary>
	public static void RestsOnFloor(string objectName)
	{
		Assert.Equal(0, GameObject.Find(objectName).collider.bounds.min.y, 2);
	}

	/// <summary>The sketcher with a new empty scene, reached from the main menu.</summary>
	public static Session Sketcher()
	{
		Session s = new Session();
		return s.Tap("ButtonNew").Do("wait 1");
	}
}
