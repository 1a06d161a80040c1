/*
 * Plays the sketcher through Session commands and checks the HUD, the pause menu, scene save and
 * load, OBJ and MTL export, and falling objects, by reading GameObjects, components and files in
 * the session's data folder. A pause-menu action needs two taps: the first arms the button and the
 * second, on its "-sure" icon, acts. Twice wraps that after opening the menu with the Menu key.
 * Some tests bypass the GUI and send SaveFile or OpenFile to the TransitionManager, or call
 * ObjExporter directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HudFilesTests
{
	private static GameObject Find(string name) { return GameObject.Find(name); }
	private static TBDragOrbit Orbit() { return Camera.main.GetComponent<TBDragOrbit>(); }

	/// <summary>Pauses, then taps a pause button twice (arm, act).</summary>
	private static Session Twice(Session s, string icon) { return s.Do("key Menu", "wait 0.1").Press(icon).Do("wait 0.1").Press(icon + "-sure").Do("wait 0.1"); }

	[Fact]
	public void HudLocksAllTogglesGravityAndPinsTheCamera()
	{
		Session s = Session.Cubes(0, 0).Press("icon-lockall").Do("wait 0.1");
		Assert.Equal(RigidbodyConstraints.FreezeAll, Find("cube_0").rigidbody.constraints);
		// A locked cube's main menu shows only Unlock, in the fourth slot, with every other slot
		// empty.
		Assert.Equal(new[] { "", "", "", "Unlock", "", "", "", "" }, Session.MainMenu("cube_0"));
		Assert.True(s.Shows("All objects locked"));
		s.Press("icon-unlockall").Do("wait 0.1");
		Assert.Equal("Lock", Session.MainMenu("cube_0")[3]);
		s.Press("icon-gravityalloff").Do("wait 0.1");
		Assert.False(Find("cube_0").rigidbody.useGravity);
		Assert.Equal("GravityOn", Session.MainMenu("cube_0")[1]);
		s.Press("icon-camtopunsel").Do("wait 0.1");
		Assert.Equal(90f, Orbit().pitch);
		Assert.True(s.Shows("icon-camtop") && s.Shows("Top camera enabled"));
		s.Press("icon-camsideunsel").Do("wait 0.1");
		Assert.Equal(0f, Orbit().pitch);
		s.Press("icon-camperspunsel");
		Assert.False(Orbit().clampPitchAngle);
		s.Do("key Menu", "wait 0.1");
		Assert.False(s.Shows("icon-lockall") || s.Shows("icon-camside"));
	}

	[Fact]
	public void PauseMenuArmsOnFirstTapMutesVibratesAndLeaves()
	{
		Session s = Session.Cubes(0, 0).Do("key Menu", "wait 0.1");
		// Game time must stand still while the pause menu is open, even through the 0.5 s wait
		// below.
		float t = Time.time;
		s.Press("icon-new").Do("wait 0.1").Press("icon-load").Do("wait 0.5");
		Assert.Equal(t, Time.time);
		// Tapping load after new moves the armed state from new to load, so only one button is
		// armed at a time.
		Assert.True(s.Shows("icon-load-sure") && !s.Shows("icon-new-sure"));
		s.Press("icon-audioon").Do("wait 0.1");
		Assert.True(AudioListener.pause);
		s.Press("icon-audiooff").Press("icon-vibrateon").Do("wait 0.1");
		Assert.False(AudioListener.pause);
		// Splitting on the text gives the number of occurrences plus one; turning vibration back
		// on must add exactly one 50 ms buzz.
		int before = s.Output.Split("Vibrate(50)").Length;
		s.Press("icon-vibrateoff");
		Assert.Equal(before + 1, s.Output.Split("Vibrate(50)").Length);
		s.Press("icon-new").Do("wait 0.1").Press("icon-new-sure").Do("wait 1");
		Assert.Equal("sketcher3d", Application.loadedLevelName);
		Assert.Null(Find("cube_0"));
		Twice(s, "icon-mainmenu").Do("wait 1");
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void SaveWritesTheSceneAndLoadRebuildsIt()
	{
		Session s = Session.Cubes(0, 2);
		Twice(s, "icon-save").Do("type mine").Press("Save").Do("wait 0.1");
		string[] f = File.ReadAllLines(Path.Combine(s.Data, "mine.s3d")).Single().Split(' ');
		// The saved line is split on spaces. Field 0 is the name and fields 11 onward are the
		// parent (null here), the colour and two booleans; the fields in between are not checked.
		Assert.Equal(new[] { "cube_0", "null", "LBlue", "False", "True" }, f.Take(1).Concat(f.Skip(11)));
		Assert.True(s.Shows("Scene saved to " + s.Data));
		Assert.False(Find("TransitionManager").GetComponent<TransitionManager>().gamePaused);
		// Moving the cube away before loading shows that load restores the saved position (2, 0.5,
		// 0) rather than keeping the live one.
		Find("cube_0").transform.position = new Vector3(-1, 0.5f, 0);
		Twice(s, "icon-load").Press("mine.s3d").Do("wait 1");
		Assert.Equal(new Vector3(2, 0.5f, 0), Find("cube_0").transform.position);
	}

	[Fact]
	public void SaveRefusesAnEmptySceneAndAnEmptyNameAndReportsAFailedWrite()
	{
		Session s = Twice(Session.Sketcher(), "icon-save");
		Assert.True(s.Shows("Nothing to save"));
		Assert.False(s.Shows("Save"));
		s.Do("key Menu", "wait 0.5");
		// A cube is added but no name is typed, so pressing Save must leave the data folder empty
		// and the Save dialog still showing.
		Twice(s.Add("icon-newcube", 0, 0), "icon-save").Press("Save").Do("wait 0.1");
		Assert.True(s.Shows("Save"));
		Assert.Empty(Directory.GetFiles(s.Data));
		// A tagged object without the sketch components stops the write midway.
		GameObject bare = new GameObject("bare") { tag = "stdObject" };
		Find("TransitionManager").SendMessage("SaveFile", Path.Combine(s.Data, "broken.s3d"));
		UnityEngine.Object.DestroyImmediate(bare);
		s.Do("wait 0.1");
		Assert.True(s.Shows("Could not save scene, ensure write access to path"));
		Assert.False(s.Shows("Scene saved to " + s.Data));
	}

	[Fact]
	public void ExportWritesObjAndMtl()
	{
		Session s = Session.Cubes(0, 2);
		Find("cube_0").transform.rotation = Quaternion.Euler(0, 90, 0);
		// A locale whose decimal separator is a comma.
		CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		// The comma locale is set for the export only and restored in finally, so a failing export
		// cannot leave it on the thread for later tests.
		CultureInfo.CurrentCulture = comma;
		try { Twice(s, "icon-export").Do("type model").Press("Export").Do("wait 0.1"); }
		finally { CultureInfo.CurrentCulture = culture; }
		string[] obj = File.ReadAllLines(Path.Combine(s.Data, "model.obj"));
		Assert.Contains("mtllib model.mtl", obj);
		// The bounds -2.51 to -1.49 are x = 2 ± 0.5 mirrored to negative x, with 0.01 of slack; a
		// comma-separated number would not parse to a value in this range.
		Assert.All(obj.Where(l => l.StartsWith("v ")), l => Assert.InRange(float.Parse(l.Split(' ')[1], CultureInfo.InvariantCulture), -2.51f, -1.49f));
		Assert.Contains("f 2/2/2 1/1/1 3/3/3", obj);
		string[] mtl = File.ReadAllLines(Path.Combine(s.Data, "model.mtl"));
		Assert.Contains("newmtl LBlue", mtl);
		Assert.Contains("Kd  0.8 0.2 0.4", mtl);
		// Normals turn with the object, then are mirrored in x as the positions are.
		GameObject cube = Find("cube_0");
		// The expected lines are built with invariant formatting, so the file must be written that
		// way even under the comma locale.
		Assert.Equal(cube.GetComponent<MeshFilter>().mesh.normals.Select(m => cube.transform.rotation * m).Select(n => FormattableString.Invariant($"vn {-n.x} {n.y} {n.z}")),
			obj.Where(l => l.StartsWith("vn ")));
		Assert.True(s.Shows("OBJ exported to " + s.Data));
	}

	[Fact]
	public void ExportRefusesNothingAndOneSphere()
	{
		Session s = Twice(Session.Sketcher(), "icon-export");
		Assert.True(s.Shows("Nothing to export"));
		s.Do("key Menu", "wait 0.5");
		Twice(s.Add("icon-newsphere", 0, 0), "icon-export");
		Assert.True(s.Shows("Can't export just one sphere-type object"));
		s.Do("key Menu", "wait 2");
		Assert.False(s.Shows("Can't export just one sphere-type object"));
	}

	[Fact]
	public void AnObjectDraggedOffTheFloorFallsAndIsDeleted()
	{
		Session s = Session.Cubes(0, 0).Do("wait 0.5");
		Vector2 p = Host.PointOf("cube_0");
		s.Do(FormattableString.Invariant($"drag {p.x} {p.y} 10 {p.y}"));
		string fell = "Object deleted as it fell through the floor!";
		// Polls at most 60 times at 0.1 s, giving the fall about 6 s of game time to be reported.
		for (int i = 0; i < 60 && !s.Shows(fell); i++) s.Do("wait 0.1");
		Assert.True(s.Shows(fell));
		s.Do("wait 0.2");
		Assert.Null(Find("cube_0"));
		Assert.Equal("Instance", Orbit().target.name);
	}

	[Fact]
	public void ASavedSceneReadsBackWithParentsLocksAndGravity()
	{
		Session s = Session.Cubes(0, -2, 2);
		GameObject child = Find("cube_0");
		child.GetComponent<stdObject>().parent = Find("cube_1").transform;
		child.transform.rotation = Quaternion.Euler(0, 30, 0);
		child.rigidbody.useGravity = false;
		Find("cube_1").GetComponent<stdObject>().isLocked = true;
		string file = Path.Combine(s.Data, "pair.s3d");
		GameObject tm = Find("TransitionManager");
		// Save and open are sent back to back; the one-second wait lets the reload finish before
		// the checks run.
		tm.SendMessage("SaveFile", file);
		tm.SendMessage("OpenFile", file);
		s.Do("wait 1");
		// NotSame proves the scene was rebuilt from the file rather than left in place.
		Assert.NotSame(child, Find("cube_0"));
		Assert.Same(Find("cube_1").transform, Find("cube_0").GetComponent<stdObject>().parent);
		Assert.Equal(new[] { "Ungroup", "GravityOn", "Delete", "Lock" }, Session.MainMenu("cube_0").Take(4));
		Assert.Equal(30, Find("cube_0").transform.rotation.eulerAngles.y, 2);
		Assert.Equal(RigidbodyConstraints.FreezeAll, Find("cube_1").rigidbody.constraints);
		Assert.Equal(new[] { "", "", "", "Unlock" }, Session.MainMenu("cube_1").Take(4));
	}

	[Fact]
	public void ExportOffsetsFaceIndicesByTheObjectsBefore()
	{
		Session s = Session.Cubes(0, -2, 2);
		string file = Path.Combine(s.Data, "two.obj");
		Find("TransitionManager").GetComponent<ObjExporter>().ExportOBJ(file, "two.obj");
		// Splitting at cube_1's group header leaves cube_0's faces in the first part and cube_1's
		// in the second.
		string[] groups = File.ReadAllText(file).Split("g cube_1");
		Func<string, int[]> indices = t => t.Split('\n').Where(l => l.StartsWith("f ")).SelectMany(l => l.Substring(2).Split(' '))
			.Select(v => int.Parse(v.Split('/')[0])).Distinct().OrderBy(i => i).ToArray();
		// Each cube's faces use 24 distinct vertices, so cube_0 takes 1 to 24 and cube_1 must
		// continue at 25 to 48 rather than restart at 1.
		Assert.Equal(Enumerable.Range(1, 24), indices(groups[0]));
		Assert.Equal(Enumerable.Range(25, 24), indices(groups[1]));
	}

	[Fact]
	public void TheFallenLeaderLeavesItsMembersUnlinked()
	{
		Session s = Session.Cubes(0, -2, 2);
		Find("cube_1").GetComponent<stdObject>().parent = Find("cube_0").transform;
		// The drag takes cube_0 off the floor, and the 3 s wait gives it time to fall and be
		// deleted.
		s.Do(Session.Drag("cube_0", -450, 0), "wait 3");
		Assert.Null(Find("cube_0"));
		// The member must lose its link to the deleted leader and stay resting on the floor rather
		// than fall with it.
		Assert.Null(Find("cube_1").GetComponent<stdObject>().parent);
		Session.RestsOnFloor("cube_1");
	}
}
