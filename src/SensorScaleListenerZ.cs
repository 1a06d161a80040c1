using UnityEngine;

/// <summary>
/// Stretches this object along its local z axis from the accelerometer's y reading, while pinning
/// every stdObject in place so the stretch never moves them.
/// </summary>
public class SensorScaleListenerZ : MonoBehaviour
{
	private Vector3[] maintainVectors;
	private GameObject[] stdObjects;
	private Vector3 originalScale;
	private float manipulator;
	
	void Awake()
	{
		Sensor.Activate(Sensor.Type.Accelerometer);
		
		manipulator = 1f;
		originalScale = transform.localScale;
		
		var accelerometer = Sensor.Get(Sensor.Type.Accelerometer);
		
		//Check if the sensor has been activated
		if (accelerometer.active==false)
		{	
			// Only deactivates the sensor; the script keeps running and still reads the
			// accelerometer in Update.
			OnDestroy();
		}
		//finding any in-scene objects, mostly for loaded models.
		stdObjects = GameObject.FindGameObjectsWithTag("stdObject");
		
		// One stored position per object found here, by index; objects tagged later are not
		// pinned.
		maintainVectors = new Vector3[stdObjects.Length];
		//storing the positions of all the objects to maintain
		for (var i = 0; i < stdObjects.Length; i++)
		{
			maintainVectors[i] = stdObjects[i].transform.position;
		}
	}
	
	void Update()
	{
		//Retrieve the current accelerometer values from the phone
		var acceleration = Sensor.accelerometer;
		
		manipulator = acceleration.y;
		// Maps tilt to a scale factor around 1, so y = 0 gives 1, y = 1 gives 1.15 and y = -1
		// gives 0.85.
		manipulator = manipulator * 0.15f + 1f;
		
		//so negative sloping lets you squish/negate the model, axis can be changed to account for whatever axis you wish. In order to change other properties change it in the accelerometer settings, x,y,z.
		if (manipulator >= 0.25f && manipulator <= 2f)
		{
			Vector3 newScale = new Vector3(originalScale.x, originalScale.y, (originalScale.z * manipulator));
			// SmoothStep(0, 1, 1) is 1, so the Lerp lands straight on newScale.
			transform.localScale = Vector3.Lerp(transform.localScale, newScale, Mathf.SmoothStep(0, 1, 1f));
		}
	}
	
	/// <summary>
	/// Runs after every Update, so any position drift from scaling this frame is undone before
	/// rendering.
	/// </summary>
	void LateUpdate()
	{
		//reset the position of the objects.
		for (var i = 0; i < stdObjects.Length; i++)
		{
			stdObjects[i].transform.position = maintainVectors[i];
		}
		
		//if the game has just been exited.
		if (GameObject.Find("TransitionManager").GetComponent<TransitionManager>().gamePaused)
		{	
			//just reset everything
			GetComponent<stdObject>().inAction = false;
			//main manager, reset to false
			GetComponent<PieMenu>().manager.suppressHide = false;
			
			//finding and getting the objects in the scene and making sure their physics and collider attributes are enabled again
			var objects = GameObject.FindGameObjectsWithTag("stdObject");
			
			for (var obj = 0; obj < objects.Length; obj++)
			{
				objects[obj].rigidbody.isKinematic = false;
				objects[obj].collider.enabled = true;	
			}
			
			//resetting the floor to allow adding of new models 
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
			//deactivate the accelerometer and destroy this script
			Sensor.Deactivate(Sensor.Type.Accelerometer);
			// Destroying the component also triggers OnDestroy, so the sensor is deactivated a
			// second time there.
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		Sensor.Deactivate(Sensor.Type.Accelerometer);
	}
}
