// The host program: does the engine's part for the game's scripts on the engine stand-in. It
// registers the prefabs, materials and blank placeholder icons the scripts load, builds the scenes
// mainmenu, sketcher3d and vibration, runs frames for typed input lines and prints the screen.
// Every result comes from the project's scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the game's scripts from text lines. The constructor resets the Engine and Sensor state
/// and registers resources and scene builders. Start builds the object that persists across scenes
/// and loads the first scene. Each Run call then turns one line into queued input and frames, and
/// Screen reports the result. Start should come before Run, because Screen reads the scene and the
/// TransitionManager that only exist after it.
/// </summary>
public class Host
{
	/// <summary>
	/// Each name is registered as a blank 1x1 texture of that name, which Icon and CommandIcon look
	/// up.
	/// </summary>
	static readonly string[] Icons = { "icon-audiooff", "icon-audioon", "icon-campersp", "icon-camperspunsel", "icon-camside", "icon-camsideunsel",
		"icon-camtop", "icon-camtopunsel", "icon-clone", "icon-colour", "icon-delete", "icon-export", "icon-export-sure", "icon-gravityoff",
		"icon-gravityon", "icon-group", "icon-load", "icon-load-sure", "icon-lock", "icon-mainmenu", "icon-mainmenu-sure", "icon-new",
		"icon-new-sure", "icon-null", "icon-rotate", "icon-save", "icon-save-sure", "icon-scale", "icon-ungroup", "icon-unlock",
		"icon-vibrateoff", "icon-vibrateon" };
	/// <summary>
	/// The index fixes each colour's material in RegisterResources and the order of the ColourMenu
	/// commands.
	/// </summary>
	static readonly string[] Colours = { "Red", "Pink", "Purple", "Blue", "LBlue", "Green", "LGreen", "Yellow", "Orange", "Brown" };
	static readonly string[] Shapes = { "cube", "sphere", "cylinder", "cone", "pyramid", "tube", "prism", "plane" };

	readonly TextWriter output;

	public Host(string dataDir, TextWriter output)
	{
		this.output = output;
		Engine.Reset();
		Engine.Output = output;
		Sensor.Reset();
		// With these defaults, a press that moves no more than 5 pixels counts as a tap on
		// release, and a press held 1 second without moving gives a long press, as TBInputManager
		// reads them.
		FingerGestures.Defaults = new FingerGestures.DefaultSettings();
		iTween.Defaults.easeType = iTween.EaseType.easeInOutSine;
		Directory.CreateDirectory(dataDir);
		// FileBrowser joins this path with "/" and a file name, so any trailing slash is trimmed
		// off the absolute data folder.
		Application.persistentDataPath = Path.GetFullPath(dataDir).TrimEnd('/');
		RegisterResources();
		Engine.RegisterScene("mainmenu", BuildMainMenu);
		Engine.RegisterScene("sketcher3d", BuildSketcher);
		Engine.RegisterScene("vibration", BuildVibration);
	}

	/// <summary>Creates the persistent TransitionManager object, loads the first scene and runs its first frame.</summary>
	public void Start(string scene)
	{
		// TransitionManager calls DontDestroyOnLoad in its Awake, so this object and its menu,
		// file browser, vibration, exporter and audio components outlive scene loads. Screen finds
		// it by this name to report the pause.
		Engine.Build(() =>
		{
			GameObject tm = new GameObject("TransitionManager");
			tm.AddComponent<TransitionManager>();
			ingameMenu menu = tm.AddComponent<ingameMenu>();
			menu.newTexture = Icon("icon-new"); menu.loadTexture = Icon("icon-load"); menu.mainmenuTexture = Icon("icon-mainmenu");
			menu.saveTexture = Icon("icon-save"); menu.exportTexture = Icon("icon-export");
			menu.audioTexture = Icon("icon-audioon"); menu.vibrateTexture = Icon("icon-vibrateon");
			tm.AddComponent<FileBrowser>();
			tm.AddComponent<vibrate>();
			tm.AddComponent<ObjExporter>();
			tm.AddComponent<AudioSource>();
		});
		// One frame right after loading lets the new scene's scripts run once before the first
		// input line.
		Engine.LoadLevelNow(scene);
		Engine.Frame();
	}

	// ---- resources ----

	static Texture2D Icon(string name) { return (Texture2D)Resources.Load(name); }

	/// <summary>
	/// Order matters here: icons and the plain colour materials are registered before the shape
	/// prefabs, because ShapePrefab loads "LBlue" and the main menu icons by name.
	/// </summary>
	static void RegisterResources()
	{
		foreach (string icon in Icons) Resources.Register(icon, new Texture2D(1, 1) { name = icon });
		for (int i = 0; i < Colours.Length; i++)
		{
			// Each channel is a multiple taken mod 10 and divided by 10, so it lies between 0 and
			// 0.9. For i = 2 ("Purple") the channels are 74 % 10, 106 % 10 and 142 % 10, giving
			// (0.4, 0.6, 0.2).
			Color c = new Color((i * 37 % 10) / 10f, (i * 53 % 10) / 10f, (i * 71 % 10) / 10f);
			Resources.Register(Colours[i], new Material { name = Colours[i], color = c });
			// The "T" material keeps the same colour at alpha 0.5, for example "PurpleT".
			Resources.Register(Colours[i] + "T", new Material { name = Colours[i] + "T", color = new Color(c.r, c.g, c.b, 0.5f) });
		}
		Resources.Register("gridlineMajor", LinePrefab("gridlineMajor", 2));
		Resources.Register("gridlineMinor", LinePrefab("gridlineMinor", 2));
		// These two line objects are not registered. Every shape prefab shares them as the box and
		// side line prefabs of its calculateBounds and calculateSubBounds components.
		LineRenderer box = LinePrefab("boxLine", 5).GetComponent<LineRenderer>(), side = LinePrefab("sideLine", 2).GetComponent<LineRenderer>();
		// The plane's mesh is built with height 0, so all its vertices lie at y 0.
		foreach (string shape in Shapes) Resources.Register("stdObject_" + shape, ShapePrefab("stdObject_" + shape, UnitCube(shape == "plane" ? 0 : 1), box, side));
		// The obj prefab starts with an empty mesh. ShapePrefab gives it an OBJ component, which
		// sets the mesh from its file when it starts.
		Resources.Register("objObject", ShapePrefab("objObject", new Mesh(), box, side));
	}

	/// <summary>
	/// The points stay zero vectors until a script sets them. Screen reports only root lines that
	/// have at least one point.
	/// </summary>
	static GameObject LinePrefab(string name, int points)
	{
		GameObject go = GameObject.CreatePrefab(name);
		go.AddComponent<LineRenderer>().positions = new Vector3[points];
		return go;
	}

	/// <summary>
	/// Turns a command into an icon name: "Delete" becomes "icon-delete", which is registered. A
	/// name not in Icons, such as "icon-newcube", gets a new blank texture of that name that is not
	/// registered.
	/// </summary>
	static Texture2D CommandIcon(string command)
	{
		string name = "icon-" + command.ToLowerInvariant();
		return Icon(name) ?? new Texture2D(1, 1) { name = name };
	}

	/// <summary>
	/// The icons array is built parallel to commands, one icon per command in the same order,
	/// because the pie menu pairs icon i with command i.
	/// </summary>
	static PieMenu Menu(GameObject go, string name, params string[] commands)
	{
		PieMenu menu = go.AddComponent<PieMenu>();
		menu.menuName = name;
		menu.commands = commands;
		menu.icons = commands.Select(CommandIcon).ToArray();
		return menu;
	}

	static AudioSource Sound(GameObject parent, string name, bool prefab)
	{
		GameObject go = prefab ? GameObject.CreatePrefab(name) : new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<AudioSource>();
	}

	static GameObject ShapePrefab(string name, Mesh mesh, LineRenderer box, LineRenderer side)
	{
		GameObject go = GameObject.CreatePrefab(name);
		// Screen finds these objects by this tag, then reads the stdObject, Renderer, Rigidbody,
		// calculateBounds and calculateSubBounds of each one; all of these are added below.
		go.tag = "stdObject";
		if (name == "objObject") go.AddComponent<OBJ>();
		go.AddComponent<MeshFilter>().mesh = mesh;
		go.AddComponent<Renderer>().material = (Material)Resources.Load("LBlue");
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>();
		stdObject std = go.AddComponent<stdObject>();
		stdObjectMenuActions actions = go.AddComponent<stdObjectMenuActions>();
		calculateBounds bounds = go.AddComponent<calculateBounds>();
		calculateSubBounds sub = go.AddComponent<calculateSubBounds>();
		bounds.boxRendererPrefab = sub.boxRendererPrefab = box;
		bounds.sideRendererPrefab = sub.sideRendererPrefab = side;
		// The main menu's icons are replaced by this list, in command order, because a name like
		// "GroupMenu" would map to "icon-groupmenu", which is not registered.
		Menu(go, "MainMenu", "GroupMenu", "GravityOff", "Delete", "Lock", "Clone", "RotateAxisMenu", "ColourMenu", "ScaleAxisMenu").icons =
			new[] { "icon-group", "icon-gravityoff", "icon-delete", "icon-lock", "icon-clone", "icon-rotate", "icon-colour", "icon-scale" }.Select(Icon).ToArray();
		Menu(go, "RotateAxisMenu", "RotateMenu", "RotateMenuX", "RotateMenuY", "RotateMenuZ");
		Menu(go, "ScaleAxisMenu", "ScaleMenu", "ScaleMenuX", "ScaleMenuY", "ScaleMenuZ");
		// This gives eleven commands: "Set" plus each colour, from "SetRed" to "SetBrown", then
		// "SetTransOp".
		Menu(go, "ColourMenu", Colours.Select(c => "Set" + c).Concat(new[] { "SetTransOp" }).ToArray());
		// The empty axis gives "ScaleMenu" and "RotateMenu", and X, Y and Z give the rest. These
		// match the commands the two axis menus list, so choosing one of those commands opens the
		// menu of the same name.
		foreach (string axis in new[] { "", "X", "Y", "Z" })
		{
			Menu(go, "ScaleMenu" + axis, "SetScale" + axis, "DiscardScale" + axis);
			Menu(go, "RotateMenu" + axis, "SetRotation" + axis, "DiscardRotation" + axis);
		}
		Menu(go, "GroupMenu", "SetGroup");
		std.AudioSelect = Sound(go, "AudioSelect", true); std.AudioDrag = Sound(go, "AudioDrag", true);
		std.AudioBump = Sound(go, "AudioBump", true); std.AudioFloor = Sound(go, "AudioFloor", true);
		actions.AudioClone = Sound(go, "AudioClone", true); actions.AudioDelete = Sound(go, "AudioDelete", true);
		actions.AudioLock = Sound(go, "AudioLock", true); actions.AudioSelect = std.AudioSelect;
		actions.AudioGroup = Sound(go, "AudioGroup", true); actions.AudioUngroup = Sound(go, "AudioUngroup", true);
		return go;
	}

	/// <summary>A unit cube: four corners a face, each with the face's normal and uvs, two triangles a face; the plane's is flat (height 0).</summary>
	static Mesh UnitCube(float height)
	{
		List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> t = new List<int>();
		Vector3[] normals = { Vector3.up, Vector3.down, Vector3.forward, -Vector3.forward, new Vector3(1, 0, 0), new Vector3(-1, 0, 0) };
		foreach (Vector3 normal in normals)
		{
			// a and b span the face. a is the x axis for the top and bottom faces and up for the
			// four sides, and b is normal × a. For the top face, a = (1, 0, 0) and b = (0, 0, -1).
			Vector3 a = Mathf.Abs(normal.y) > 0 ? new Vector3(1, 0, 0) : Vector3.up, b = Vector3.Cross(normal, a);
			int first = v.Count;
			for (int i = 0; i < 4; i++)
			{
				// s and r walk the face's corners in order: i = 0, 1, 2, 3 give (s, r) = (-1, -1),
				// (1, -1), (1, 1), (-1, 1).
				float s = i == 1 || i == 2 ? 1 : -1, r = i >= 2 ? 1 : -1;
				// Each corner is half of the normal plus or minus a and b, with y then scaled by
				// height. The top face's first corner is (-0.5, 0.5, 0.5). With height 0 every y
				// becomes 0, so the side faces have no height.
				v.Add(Vector3.Scale((normal + a * s + b * r) * 0.5f, new Vector3(1, height, 1)));
				n.Add(normal);
				uv.Add(new Vector2((s + 1) / 2, (r + 1) / 2));
			}
			// Each face gets two triangles, 0-1-2 and 0-2-3 of its four corners, so six faces give
			// 24 vertices and 36 indices.
			t.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
		}
		return new Mesh { name = "cube", vertices = v.ToArray(), normals = n.ToArray(), uv = uv.ToArray(), triangles = t.ToArray() };
	}

	// ---- scenes ----

	static GameObject MainCamera(Vector3 position)
	{
		// The "MainCamera" tag makes this Camera.main, which PointOf, Screen and TBInputManager
		// use.
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.position = position;
		cam.AddComponent<Camera>();
		return cam;
	}

	static void BuildMainMenu()
	{
		MainCamera(new Vector3(0, 0, -10));
		new GameObject("Toolbox").AddComponent<TBInputManager>();
		string[] buttons = { "ButtonNew", "ButtonLoad", "ButtonHelp", "ButtonPro" };
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject b = new GameObject(buttons[i]);
			// Buttons stack downward 1.2 apart at x -6, at y 1.8, 0.6, -0.6 and -1.8.
			b.transform.position = new Vector3(-6, 1.8f - 1.2f * i, 0);
			b.AddComponent<BoxCollider>().size = new Vector3(3, 1, 0.2f);
			b.AddComponent<MenuButton>();
			b.AddComponent<AudioSource>();
			if (i == 1) { b.AddComponent<FileBrowser>(); b.AddComponent<fileboxCheck>(); }
		}
		GameObject intro = new GameObject("IntroSound");
		intro.AddComponent<introSound>();
		intro.AddComponent<AudioSource>();
		new GameObject("Light").AddComponent<lightLoop>();
		new GameObject("MouseTrail").AddComponent<mousePatricles>();
	}

	static void BuildSketcher()
	{
		GameObject grid = new GameObject("grid");
		grid g = grid.AddComponent<grid>();
		g._size = 100; g._spacing = 0.5f; g._majorThickness = 0.05f; g._minorThickness = 0.02f;
		// The camera's place comes from TBDragOrbit's pitch, yaw and distance around its pivot,
		// which overrides the zero position given here.
		MainCamera(Vector3.zero).AddComponent<TBDragOrbit>().target = grid.transform;
		new GameObject("Toolbox").AddComponent<TBInputManager>();

		GameObject hudObject = new GameObject("HUD");
		HUD hud = hudObject.AddComponent<HUD>();
		hud.cameraTopTexture = Icon("icon-camtopunsel"); hud.cameraSideTexture = Icon("icon-camsideunsel"); hud.cameraPerspTexture = Icon("icon-campersp");
		hud.lockObjects = CommandIcon("lockall"); hud.unlockObjects = CommandIcon("unlockall");
		hud.gravityOn = CommandIcon("gravityallon"); hud.gravityOff = CommandIcon("gravityalloff");
		hud.messageStyle = new GUIStyle();
		hud.AudioLock = Sound(hudObject, "HUDLock", false); hud.AudioSelect = Sound(hudObject, "HUDSelect", false); hud.AudioDrag = Sound(hudObject, "HUDDrag", false);

		GameObject instance = new GameObject("Instance");
		instance.transform.position = new Vector3(0, 1, 0);
		instance.AddComponent<instanceMenuActions>();
		instance.AddComponent<FileBrowser>();
		Menu(instance, "NewMenu", "newCube", "newSphere", "newCylinder", "newCone", "newPyramid", "newTube", "newPrism", "newPlane", "newObj");
		instance.AddComponent<AudioSource>();

		// A finite floor with its top at y 0: past its edge an object falls.
		GameObject floorObject = new GameObject("Floor");
		BoxCollider box = floorObject.AddComponent<BoxCollider>();
		// A centre of -0.1 and a height of 0.2 put the top at y 0. The floor spans x and z from -5
		// to 5.
		box.center = new Vector3(0, -0.1f, 0); box.size = new Vector3(10, 0.2f, 10);
		floorObject.AddComponent<floor>().instance = instance;
		// TBInputManager writes the finger position into these two components before it messages
		// the floor, so the floor's handlers can read where it was touched.
		floorObject.AddComponent<TBTap>();
		floorObject.AddComponent<TBLongPress>();

		GameObject kill = new GameObject("KillZone");
		kill.transform.position = new Vector3(0, -30, 0);
		BoxCollider trigger = kill.AddComponent<BoxCollider>();
		// Centred at y -30 with height 20, the trigger fills y -40 to -20 over 1000 by 1000 units.
		trigger.size = new Vector3(1000, 20, 1000); trigger.isTrigger = true;
		kill.AddComponent<KillFallen>();
	}

	static void BuildVibration()
	{
		new GameObject("Example").AddComponent<Example>().unicodearial = new Font { name = "unicodearial" };
	}

	// ---- input lines ----

	static void Frames(float seconds) { for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds * 30)); i < n; i++) Engine.Frame(); }

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one input line; false after quit.</summary>
	public bool Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return true;
		string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (p[0])
		{
			case "tap":
				// Press and release are queued on separate frames with no movement between them,
				// which TBInputManager reports as a tap.
				Input.QueueTouch(F(p[1]), F(p[2]), true, false); Engine.Frame();
				Input.QueueTouch(F(p[1]), F(p[2]), false, true); Engine.Frame();
				break;
			case "hold":
				Input.QueueTouch(F(p[1]), F(p[2]), true, false); Engine.Frame();
				// A hold of at least 1 second passes the long-press duration, so TBInputManager
				// sends OnFingerLongPress and no tap on release.
				Frames(F(p[3]));
				Input.QueueTouch(F(p[1]), F(p[2]), false, true); Engine.Frame();
				break;
			case "drag":
				Input.QueueTouch(F(p[1]), F(p[2]), true, false); Engine.Frame();
				// The drag moves in ten equal steps, one per frame. "drag 100 100 200 100" moves
				// 10 pixels a frame, which exceeds the 5-pixel tap tolerance on the first step and
				// starts the drag.
				for (int i = 1; i <= 10; i++) { Input.QueueTouch(F(p[1]) + (F(p[3]) - F(p[1])) * i / 10, F(p[2]) + (F(p[4]) - F(p[2])) * i / 10, false, false); Engine.Frame(); }
				Input.QueueTouch(F(p[3]), F(p[4]), false, true); Engine.Frame();
				break;
			case "key": Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1])); Engine.Frame(); break;
			case "tilt": Sensor.accelerometer = new Vector3(F(p[1]), F(p[2]), F(p[3])); Engine.Frame(); break;
			case "turn": Sensor.rotationQuaternion = Quaternion.Euler(F(p[1]), F(p[2]), F(p[3])); Engine.Frame(); break;
			// Substring(5) takes the trimmed line after "type ", keeping any runs of spaces that
			// the split above would drop.
			case "type": GUI.typed = line.Substring(5); Engine.Frame(); break;
			case "wait": Frames(F(p[1])); break;
			case "screen": output.Write(Screen()); break;
			case "quit":
				// Every scene object gets OnApplicationQuit before Run returns false, which ends
				// Program's read loop.
				foreach (GameObject go in Engine.SceneObjects()) go.SendMessage("OnApplicationQuit");
				return false;
			default: output.WriteLine("unknown input: " + line); break;
		}
		return true;
	}

	// ---- screen ----

	/// <summary>Where a scene object shows on the screen, in pixels from the top left.</summary>
	public static Vector2 PointOf(string objectName)
	{
		Vector3 s = UnityEngine.Camera.main.WorldToScreenPoint(GameObject.Find(objectName).transform.position);
		// The y coordinate is flipped to count from the top: on a screen 600 pixels high, a point
		// 100 pixels from the bottom becomes 500.
		return new Vector2(s.x, UnityEngine.Screen.height - s.y);
	}

	/// <summary>
	/// Adding 0.0 turns a rounded -0 into 0, so -0.001 prints as 0 and not -0; the "0.##" format
	/// then drops trailing zeros.
	/// </summary>
	static double R(float f) { return Math.Round(f, 2) + 0.0; }
	static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", R(v.x), R(v.y), R(v.z)); }

	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		GameObject tm = GameObject.Find("TransitionManager");
		sb.AppendFormat(CultureInfo.InvariantCulture, "scene: {0}  time: {1:0.00}  paused: {2}\n", Application.loadedLevelName, Time.time,
			tm != null && tm.GetComponent<TransitionManager>().gamePaused ? "yes" : "no");
		foreach (GUIControl c in GUI.LastPass) sb.Append("control: ").Append(c).Append('\n');
		Camera cam = UnityEngine.Camera.main;
		if (cam != null) sb.Append("camera: position ").Append(V(cam.transform.position)).Append(" rotation ").Append(V(cam.transform.rotation.eulerAngles)).Append('\n');
		foreach (GameObject go in Engine.SceneObjects())
		{
			LineRenderer line = go.GetComponent<LineRenderer>();
			// A line is reported only for root objects with at least one point, giving its first
			// and last points in world space.
			if (go.transform.parent == null && line != null && line.positions.Length > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "line: {0} from {1} to {2} width {3}\n", go.name, V(go.transform.TransformPoint(line.positions[0])),
					V(go.transform.TransformPoint(line.positions[line.positions.Length - 1])), R(line.startWidth));
			if (cam == null || go.transform.parent != null || line != null || go.GetComponent<Camera>() != null) continue;
			Vector3 s = cam.WorldToScreenPoint(go.transform.position);
			// An object is listed only when it is in front of the camera (z > 0) and inside the
			// screen, with y counted from the top as in PointOf.
			if (s.z > 0 && s.x >= 0 && s.x <= UnityEngine.Screen.width && s.y >= 0 && s.y <= UnityEngine.Screen.height)
				sb.AppendFormat(CultureInfo.InvariantCulture, "object: {0} at {1:0},{2:0}\n", go.name, s.x, UnityEngine.Screen.height - s.y);
		}
		// Tagged objects are listed whether or not they are roots; the parent shown is stdObject's
		// own parent field.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("stdObject"))
		{
			stdObject std = go.GetComponent<stdObject>();
			sb.Append("stdObject: ").Append(go.name).Append(" position ").Append(V(go.transform.position)).Append(" rotation ").Append(V(go.transform.rotation.eulerAngles))
				.Append(" scale ").Append(V(go.transform.localScale)).Append(" material ").Append(go.renderer.material != null ? go.renderer.material.name : "none")
				.Append(" parent ").Append(std.parent != null ? std.parent.name : "none").Append(" locked ").Append(std.isLocked ? "yes" : "no")
				.Append(" gravity ").Append(go.rigidbody.useGravity ? "yes" : "no").Append(" box ").Append(go.GetComponent<calculateBounds>().boundsEnabled ? "shown" : "hidden")
				.Append(" subbox ").Append(go.GetComponent<calculateSubBounds>().boundsEnabled ? "shown" : "hidden").Append('\n');
		}
		return sb.ToString();
	}
}
