using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J9-J11: commands from the pie menu of a selected object.</summary>
public class ObjectMenuTests
{
	static readonly string[] Colours = { "Red", "Pink", "Purple", "Blue", "LBlue", "Green", "LGreen", "Yellow", "Orange", "Brown" };


	/// <summary>Closes any menu (a tap on the sky), then taps the object until its main menu shows.</summary>
	static Session Open(Session s, string name)
	{
		return s.Do("tap 640 40", "wait 0.5").Tap(name).Do("wait 0.5").Tap(name).Do("wait 0.5");
	}

	static void Group(Session s, string leader, params string[] members)
	{
		Open(s, leader).Press("icon-group").Do("wait 0.5");
		foreach (string m in members) s.Tap(m).Do("wait 0.5");
		s.Press("icon-setgroup").Do("wait 0.5");
	}

	static Vector3 At(string name) { return GameObject.Find(name).transform.position; }
	static stdObject Std(string name) { return GameObject.Find(name).GetComponent<stdObject>(); }

	[Fact]
	public void CloneGravityLockAndDeleteActOnTheChosenObject()
	{
		Session s = Session.Cubes(-1, 0);
		Open(s, "cube_0").Press("icon-clone").Do("wait 0.1");
		Assert.True(s.Shows("Object cloned"));
		Vector3 clone = At("cube_0_1");
		Assert.Equal(0f, clone.x, 3); Assert.Equal(-1f, clone.z, 3); Assert.True(clone.y > 1.5f);

		Open(s, "cube_0").Press("icon-gravityoff").Do("wait 0.6");
		Assert.False(GameObject.Find("cube_0").rigidbody.useGravity);
		Assert.Equal("GravityOn", Session.MainMenu("cube_0")[1]);
		Open(s, "cube_0").Press("icon-lock").Do("wait 0.6");
		Assert.Equal(RigidbodyConstraints.FreezeAll, GameObject.Find("cube_0").rigidbody.constraints);
		Assert.Equal(new[] { "", "", "", "Unlock", "", "", "", "" }, Session.MainMenu("cube_0"));
		Open(s, "cube_0").Press("icon-unlock").Do("wait 0.6");
		Assert.Equal(new[] { "GroupMenu", "GravityOn", "Delete", "Lock", "Clone", "RotateAxisMenu", "ColourMenu", "ScaleAxisMenu" }, Session.MainMenu("cube_0"));

		Open(s, "cube_0_1").Press("icon-delete").Do("wait 0.3");
		Assert.True(s.Shows("Object deleted"));
		Assert.NotNull(GameObject.Find("cube_0_1"));
		s.Do("wait 0.3");
		Assert.Null(GameObject.Find("cube_0_1"));
		Assert.Equal("cube_0", Camera.main.GetComponent<TBDragOrbit>().target.name);
	}

	[Fact]
	public void ColoursReachTheGroupAndKeepTransparency()
	{
		Session s = Session.Cubes(-1, 0, -2.5f);
		Group(s, "cube_0", "cube_1");
		Open(s, "cube_0").Press("icon-colour").Do("wait 0.3").Press("icon-settransop").Do("wait 0.5");
		foreach (string c in Colours)
		{
			Open(s, "cube_0").Press("icon-colour").Do("wait 0.3").Press("icon-set" + c.ToLowerInvariant()).Do("wait 0.5");
			Assert.Equal(c + "T", GameObject.Find("cube_0").renderer.material.name);
			Assert.Equal(c + "T", GameObject.Find("cube_1").renderer.material.name);
		}
		Open(s, "cube_0").Press("icon-colour").Do("wait 0.3").Press("icon-settransop").Do("wait 0.5");
		Assert.Equal("Brown", GameObject.Find("cube_0").renderer.material.name);
		Assert.Equal("Brown", GameObject.Find("cube_1").renderer.material.name);
	}

	[Fact]
	public void GroupDragAndUngroup()
	{
		Session s = Session.Cubes(-1, 0, -2.5f, 2.5f);
		Open(s, "cube_0").Press("icon-group").Do("wait 0.1");
		Assert.True(s.Shows("Select objects to group"));
		s.Do("wait 0.4").Tap("cube_1").Do("wait 0.5").Tap("cube_2").Do("wait 0.5");
		foreach (string m in new[] { "cube_1", "cube_2" })
		{
			Assert.Equal("cube_0", Std(m).parent.name);
			Assert.Contains(" subbox shown", s.Host.Screen().Split('\n').Single(l => l.StartsWith("stdObject: " + m + " ")));
			Assert.Equal("Ungroup", Session.MainMenu(m)[0]);
		}
		s.Press("icon-setgroup").Do("wait 0.1");
		Assert.True(s.Shows("Group created"));
		Assert.Equal("Ungroup", Session.MainMenu("cube_0")[0]);

		Open(s, "cube_1").Press("icon-ungroup").Do("wait 0.1");
		Assert.True(s.Shows("Object ungrouped"));
		Assert.Null(Std("cube_1").parent);
		Open(s, "cube_2").Press("icon-ungroup").Do("wait 0.1");
		Assert.True(s.Shows("Group removed"));
		Assert.Equal("GroupMenu", Session.MainMenu("cube_0")[0]);
	}

	[Fact]
	public void DraggedLeaderMovesItsUnlockedMembersOnly()
	{
		Session s = Session.Cubes(-1, 0, -2.5f, 2.5f);
		Group(s, "cube_0", "cube_1", "cube_2");
		Open(s, "cube_2").Press("icon-lock").Do("wait 0.6");
		Vector3 leader = At("cube_0"), free = At("cube_1"), locked = At("cube_2");
		s.Do("tap 640 40", "wait 0.5");
		s.Do(Session.Drag("cube_0", 100, 40), "wait 0.5");
		Vector3 moved = At("cube_0") - leader;
		Assert.True(moved.magnitude > 0.5f);
		Assert.True((At("cube_1") - free - moved).magnitude < 0.01f);
		Assert.Equal(locked, At("cube_2"));
	}

	[Fact]
	public void UnlockRebuildsTheMenuFromGroupAndGravity()
	{
		Session s = Session.Cubes(-1, 0, -2.5f);
		Group(s, "cube_0", "cube_1");
		// A tap on a locked object while grouping joins it but leaves its locked menu.
		Open(s, "cube_1").Press("icon-ungroup").Do("wait 0.5");
		Open(s, "cube_1").Press("icon-lock").Do("wait 0.6");
		Group(s, "cube_0", "cube_1");
		Assert.Equal("cube_0", Std("cube_1").parent.name);
		Assert.Equal(new[] { "", "", "", "Unlock", "", "", "", "" }, Session.MainMenu("cube_1"));
		Open(s, "cube_1").Press("icon-unlock").Do("wait 0.6");
		Assert.Equal("Ungroup", Session.MainMenu("cube_1")[0]);

		// Once its last member leaves, the leader is a lone object again.
		Open(s, "cube_1").Press("icon-ungroup").Do("wait 0.5");
		Assert.Null(Std("cube_0").parent);
		Open(s, "cube_0").Press("icon-lock").Do("wait 0.6");
		Open(s, "cube_0").Press("icon-unlock").Do("wait 0.6");
		Assert.Equal(new[] { "GroupMenu", "GravityOff" }, Session.MainMenu("cube_0").Take(2));
	}
}
