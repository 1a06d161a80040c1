using UnityEngine;
using Xunit;

public class TiltTests
{
	/// <summary>A sketch with cube_0 and cube_1 on the floor, then cube_0's pie menu with the given submenu showing.</summary>
	private static Session CubeMenu(string icon, string beforeSelect = "wait 0")
	{
		Session s = Session.Sketcher().Do("tap 400 500", "wait 0.5").Press("icon-newcube").Do("wait 2", "tap 640 500", "wait 0.5")
			.Press("icon-newcube").Do("wait 2", beforeSelect, "wait 0.5").Tap("cube_0").Do("wait 0.5").Tap("cube_0").Do("wait 0.5");
		return s.Press(icon).Do("wait 0.5");
	}

	private static Transform Cube(string name) { return GameObject.Find(name).transform; }

	private static void AssertPhysicsBack()
	{
		Assert.All(GameObject.FindGameObjectsWithTag("stdObject"), o => Assert.True(!o.rigidbody.isKinematic && o.collider.enabled));
		Assert.False(GameObject.Find("Floor").GetComponent<floor>().suppressFloor);
	}

	[Fact]
	public void ScaleYFollowsTiltAndSetKeepsIt()
	{
		Session s = CubeMenu("icon-scale").Press("icon-scalemenuy").Do("wait 0.1");
		Vector3 other = Cube("cube_1").position;
		Assert.True(s.Shows("Tilt device to scale"));
		Assert.All(GameObject.FindGameObjectsWithTag("stdObject"), o => Assert.True(o.rigidbody.isKinematic && !o.collider.enabled));
		s.Do("tilt 0 2 0", "wait 0.5");
		Session.Near(new Vector3(1, 1.3f, 1), Cube("cube_0").localScale);
		Assert.Equal(other, Cube("cube_1").position);
		s.Press("icon-setscaley").Do("wait 1");
		Session.Near(new Vector3(1, 1.3f, 1), Cube("cube_0").localScale);
		Session.RestsOnFloor("cube_0");
		AssertPhysicsBack();
	}

	[Fact]
	public void DiscardScaleRestoresScaleAndPosition()
	{
		Session s = CubeMenu("icon-scale").Press("icon-scalemenu");
		Vector3 start = Cube("cube_0").position;
		s.Do("tilt 0 -2 0", "wait 0.5");
		Session.Near(new Vector3(0.7f, 0.7f, 0.7f), Cube("cube_0").localScale);
		s.Press("icon-discardscale").Do("wait 0.1");
		Assert.Equal(Vector3.one, Cube("cube_0").localScale);
		Assert.Equal(start, Cube("cube_0").position);
		AssertPhysicsBack();
	}

	[Fact]
	public void PausingEndsTheScaleEdit()
	{
		Session s = CubeMenu("icon-scale").Press("icon-scalemenux").Do("tilt 0 2 0", "key Menu", "wait 0.5", "tilt 0 4 0");
		Assert.Null(GameObject.Find("cube_0").GetComponent<SensorScaleListenerX>());
		Assert.False(GameObject.Find("cube_0").GetComponent<stdObject>().inAction);
		Session.Near(new Vector3(1.3f, 1, 1), Cube("cube_0").localScale);
		AssertPhysicsBack();
	}

	[Fact]
	public void ScaleFactorOutsideQuarterToTwoKeepsLastScale()
	{
		Session s = CubeMenu("icon-scale").Press("icon-scalemenuz").Do("tilt 0 6 0", "tilt 0 7 0");
		Session.Near(new Vector3(1, 1, 1.9f), Cube("cube_0").localScale);
		s.Do("tilt 0 -4.9 0", "tilt 0 -5.5 0");
		Session.Near(new Vector3(1, 1, 0.265f), Cube("cube_0").localScale);
	}

	[Fact]
	public void RotateZFollowsTiltAndSetKeepsIt()
	{
		Session s = CubeMenu("icon-rotate").Press("icon-rotatemenuz").Do("wait 0.1");
		Assert.True(s.Shows("Tilt device to rotate"));
		s.Do("tilt 0 2 0", "wait 0.5").Press("icon-setrotationz").Do("wait 1");
		Session.Near(new Vector3(0, 0, 26), Cube("cube_0").rotation.eulerAngles);
		Session.RestsOnFloor("cube_0");
		AssertPhysicsBack();
	}

	[Fact]
	public void RotateFollowsTurnFromCameraYawAndDiscardRestores()
	{
		Session s = CubeMenu("icon-rotate", "drag 100 750 300 750").Do("turn 0 30 0").Press("icon-rotatemenu").Do("turn 0 50 0");
		float yaw = Camera.main.transform.rotation.eulerAngles.y;
		Assert.NotEqual(0f, yaw, 1);
		Session.Near(new Vector3(0, yaw + 20, 0), Cube("cube_0").rotation.eulerAngles);
		s.Press("icon-discardrotation").Do("wait 0.5");
		Assert.Equal(Quaternion.identity, Cube("cube_0").rotation);
		Assert.False(Sensor.Get(Sensor.Type.RotationVector).active);
		AssertPhysicsBack();
	}

	[Fact]
	public void SlicerAndPlaneListenersFollowTilt()
	{
		Session s = Session.Sketcher().Do("tap 640 500", "wait 0.5").Press("icon-newcube").Do("wait 2");
		Vector3 start = Cube("cube_0").position;
		Engine.Build(() =>
		{
			new GameObject("stdSlicer(Clone)").transform.localEulerAngles = new Vector3(10, 20, 30);
			new GameObject("SlicerControl").AddComponent<SensorSlicerListener>();
			GameObject.Find("cube_0").AddComponent<SensorScaleListenerPlane>();
		});
		s.Do("tilt 0 2 0", "wait 0.5");
		Session.Near(new Vector3(10, 20, 52), Cube("stdSlicer(Clone)").localEulerAngles);
		Session.Near(new Vector3(1.2f, 1, 1.2f), Cube("cube_0").localScale);
		s.Do("tilt 0 11 0");
		Session.Near(new Vector3(1.2f, 1, 1.2f), Cube("cube_0").localScale);
		Assert.Equal(start, Cube("cube_0").position);
	}
}
