using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SketchingTests
{
	private static GameObject Find(string name) { return GameObject.Find(name); }
	private static Transform Target() { return Camera.main.GetComponent<TBDragOrbit>().target; }
	private static bool Box(string name) { return Find(name).GetComponent<calculateBounds>().boundsEnabled; }

	private const string Vibrate = "android: com.unity3d.Plugin.VibratorPluginActivity.Vibrate(50)\n";


	[Fact]
	public void TapOrHoldOnTheFloorPlacesTheSpawnPoint()
	{
		Session s = Session.Cubes(0, -2).Tap("cube_0").Do("wait 0.5");
		Assert.True(Box("cube_0"));
		s.Do(Session.TapFloor(1, 2));
		Session.Near(new Vector3(1, 1, 2), Find("Instance").transform.position);
		Assert.False(Box("cube_0"));
		Assert.Equal("Instance", Target().name);
		Assert.True(s.Shows("icon-newcube"));

		s.Do("wait 0.5", "tap 1000 100", "wait 0.5");
		Assert.False(s.Shows("icon-newcube"));
		s.Do("hold " + Session.AtFloor(-1, 1) + " 1");
		Session.Near(new Vector3(-1, 1, 1), Find("Instance").transform.position);
		Assert.True(s.Shows("icon-newplane"));
	}

	[Fact]
	public void AFloorTapRightAfterAnOrbitIsIgnored()
	{
		Session s = Session.Sketcher().Do("drag 100 100 300 150");
		s.Do(Session.TapFloor(2, 2));
		Session.Near(new Vector3(0, 1, 0), Find("Instance").transform.position);
		Assert.False(s.Shows("icon-newcube"));
		s.Do("wait 0.3", Session.TapFloor(2, 2));
		Session.Near(new Vector3(2, 1, 2), Find("Instance").transform.position);
	}

	[Fact]
	public void EachShapeCommandMakesItsShape()
	{
		string[] shapes = { "Cube", "Sphere", "Cylinder", "Cone", "Pyramid", "Tube", "Prism", "Plane" };
		Session s = Session.Sketcher();
		for (int i = 0; i < shapes.Length; i++)
		{
			float x = -4.2f + 1.2f * i;
			string name = shapes[i].ToLowerInvariant() + "_" + i;
			s.Do(Session.TapFloor(x, 0), "wait 0.5").Press("icon-new" + shapes[i].ToLowerInvariant());
			Session.Near(new Vector3(x, i == 7 ? 0.03f : 1, 0), Find(name).transform.position);
			s.Do("wait 0.1");
			Assert.True(s.Shows(shapes[i] + " created"));
			Assert.False(Box(name));
			s.Do("wait 0.3");
			Assert.True(Box(name));
			Assert.Equal(name, Target().name);
			s.Do("wait 1.5");
			Assert.Equal(0, Find(name).renderer.bounds.min.y, 3);
		}
	}

	[Fact]
	public void AnObjFileBecomesAnObject()
	{
		Session s = Session.Sketcher();
		File.WriteAllText(Path.Combine(s.Data, "tri.obj"), "v 0 0 0\nv 1 0 0\nv 0 1 0\nv 0 0 2\nf 1 2 3\nf 1 2 4 3\n");
		s.Do(Session.TapFloor(0, 0), "wait 0.5").Press("icon-newobj").Do("wait 0.1");
		TBInputManager input = Find("Toolbox").GetComponent<TBInputManager>();
		floor f = Find("Floor").GetComponent<floor>();
		HUD hud = Find("HUD").GetComponent<HUD>();
		Assert.True(input.isFileManaging && !input.enabled && f.suppressFloor && !Camera.main.GetComponent<TBDragOrbit>().enabled);
		Assert.True(s.Shows("Open .obj"));
		s.Press("tri.obj").Do("wait 0");
		Assert.True(s.Shows("Attempting to load OBJ, please wait..."));
		s.Do("wait 0.5");
		Mesh mesh = Find("obj_tri.obj_0").GetComponent<MeshFilter>().mesh;
		Assert.Equal(4, mesh.vertexCount);
		Assert.Contains(new Vector3(0, 0, 2), mesh.vertices);
		Assert.Equal(9, mesh.triangles.Length);
		Assert.False(hud.showOBJLoadMessage);
		Assert.True(!input.isFileManaging && input.enabled && input.trackDrag && !f.suppressFloor && Camera.main.GetComponent<TBDragOrbit>().enabled);
	}

	[Fact]
	public void AnUnreadableObjFileIsReported()
	{
		Session s = Session.Sketcher();
		File.WriteAllText(Path.Combine(s.Data, "bad.obj"), "v 0 0 0\nf 1 2 x\n");
		s.Do(Session.TapFloor(0, 0), "wait 0.5").Press("icon-newobj").Do("wait 0.1").Press("bad.obj").Do("wait 0.5");
		Assert.True(s.Shows("Unable to load OBJ, simplify or re-export model"));
		Assert.Null(Find("obj_bad.obj_0"));
	}

	[Fact]
	public void SelectFocusDragAndRaise()
	{
		Session s = Session.Cubes(0, -2, 2).Tap("cube_0").Do("wait 0.5");
		Assert.Contains("sound: AudioSelect", s.Output);
		Assert.True(Box("cube_0") && !Box("cube_1"));
		Assert.Equal("cube_0", Target().name);
		s.Tap("cube_0").Do("wait 0.5");
		Assert.True(s.Shows("icon-gravityoff") && s.Shows("icon-clone"));

		s.Do(Session.Drag("cube_0", 100, 50), "wait 0.5");
		Vector3 moved = Find("cube_0").transform.position;
		Assert.True(moved.x > -1.8f && moved.z < -0.3f, "moved to " + moved);
		Assert.Equal(0.5f, moved.y, 3);
		Assert.True(Box("cube_0") && !Box("cube_1"));

		s.Hold("cube_0", 1).Do("wait 0.1");
		Assert.True(s.Shows("Vertical movement enabled for object (gravity disabled)"));
		Assert.False(Find("cube_0").rigidbody.useGravity);
		Assert.Equal("GravityOn", Find("cube_0").GetComponent<PieMenu>().commands[1]);
		s.Do("wait 0.5", Session.Drag("cube_0", 0, -150), "wait 0.5");
		Assert.True(Find("cube_0").transform.position.y > 1.5f);
		Assert.Equal(moved.x, Find("cube_0").transform.position.x, 3);
		s.Do("wait 2").Hold("cube_0", 1).Do("wait 0.1");
		Assert.True(s.Shows("Vertical movement disabled for object (gravity still disabled)"));
	}

	[Fact]
	public void TheGridHasItsMajorAndMinorLines()
	{
		string screen = Session.Sketcher().Host.Screen();
		Assert.Equal(2, screen.Split('\n').Count(l => l.StartsWith("line: gridlineMajor") && l.EndsWith("width 0.05")));
		Assert.Contains("line: gridlineMinor(Clone) from (-5, 0, -0.5) to (5, 0, -0.5) width 0.02\n", screen);
		GameObject[] lines = Find("grid").GetComponent<grid>().gridlines;
		Assert.Equal(42, lines.Length);
		Assert.Equal(2, lines.Count(l => l.name.StartsWith("gridlineMajor")));
		Assert.All(lines, l => Assert.Equal(new[] { new Vector3(-5, 0, 0), new Vector3(5, 0, 0) }, l.GetComponent<LineRenderer>().positions));
		Assert.Contains(lines, l => l.transform.position == new Vector3(0, 0, -5));
		Assert.Contains(lines, l => l.transform.position == new Vector3(5, 0, 0));
	}

	[Fact]
	public void AGridSpacedPastItsHalfSizeHasOnlyMajorLines()
	{
		Session s = Session.Sketcher();
		grid g = new GameObject("grid2").AddComponent<grid>();
		g._size = 99; g._spacing = 5;
		s.Do("wait 0.1");
		Assert.Equal(2, g.gridlines.Length);
		Assert.Equal(new Vector3(4, 0, 0), g.gridlines[1].GetComponent<LineRenderer>().positions[1]);
	}

	[Fact]
	public void LandingAndBumpingPlaySoundsAndVibrate()
	{
		Session s = Session.Cubes(0, 0);
		Assert.Contains(Vibrate, s.Output.Substring(s.Output.IndexOf("sound: AudioFloor")));
		s.Tap("cube_0").Do("wait 0.5").Tap("cube_0").Do("wait 0.5").Press("icon-clone").Do("wait 2");
		Assert.EndsWith("sound: AudioBump\n" + Vibrate, s.Output);
	}

	[Fact]
	public void NoVibrationWhileItIsOff()
	{
		Session s = Session.Sketcher();
		Find("TransitionManager").GetComponent<vibrate>().vibrateEnabled = false;
		s.Add("icon-newcube", 0, 0);
		Assert.Contains("sound: AudioFloor", s.Output);
		Assert.DoesNotContain("android:", s.Output);
	}
}
