// Replacement for the third-party device Sensor plugin, written from its callers: Activate,
// Deactivate, Get(type).active (true only while that type is activated), the accelerometer vector
// and the device rotation. The host sets the readings.
using System.Collections.Generic;
using UnityEngine;

public static class Sensor
{
	public enum Type { Accelerometer, RotationVector }

	public class Information
	{
		public bool active;
	}

	static readonly HashSet<Type> activated = new HashSet<Type>();

	public static Vector3 accelerometer;
	public static Quaternion rotationQuaternion = Quaternion.identity;

	public static void Activate(Type type) { activated.Add(type); }
	public static void Deactivate(Type type) { activated.Remove(type); }
	public static Information Get(Type type) { return new Information { active = activated.Contains(type) }; }

	/// <summary>For the host: no sensor on, readings at rest.</summary>
	public static void Reset()
	{
		activated.Clear();
		accelerometer = Vector3.zero;
		rotationQuaternion = Quaternion.identity;
	}
}
