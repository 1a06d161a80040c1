using UnityEngine;

/// <summary>
/// Rotates the spawned slicer about its z axis by the accelerometer's y reading, keeping its
/// starting x and y angles.
/// </summary>
public class SensorSlicerListener : MonoBehaviour
{
	private Vector3 maintainPosition;
	private Vector3 originalRotation;
	private float manipulator;
	private GameObject slicer;
	
	void Awake()
	{
		// Needs a slicer instance already in the scene when this component wakes, or the next
		// lines fail.
		slicer = GameObject.Find("stdSlicer(Clone)");
		
		Sensor.Activate(Sensor.Type.Accelerometer);
		
		manipulator = 1f;
		originalRotation = slicer.transform.localEulerAngles;
		
		var accelerometer = Sensor.Get(Sensor.Type.Accelerometer);
		
		//Check if the sensor has been activated
		if (accelerometer.active==false)
		{	
			OnDestroy();
		}
	}
	
	void Update()
	{
		//Retrieve the current accelerometer values from the phone
		var acceleration = Sensor.accelerometer;
		
		manipulator = acceleration.y;
		//scaling the tilt into a rotation of the slicer around its z axis.
		manipulator = manipulator * 11f;
		
		Vector3 rotationChange = new Vector3(originalRotation.x, originalRotation.y, originalRotation.z + manipulator);
		slicer.transform.localRotation = Quaternion.Euler(rotationChange);
		
	}
	
	void OnDestroy()
	{
		Sensor.Deactivate(Sensor.Type.Accelerometer);
	}
}
