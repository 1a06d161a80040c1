/*
 * Turns its object with the device's rotation-vector sensor and pins every stdObject-tagged object
 * to its Awake position. When the game pauses, it gives those objects back their physics and
 * removes itself.
 */
using UnityEngine;

public class SensorRotationListener : MonoBehaviour {
	
	public Quaternion initialCameraRotation = Quaternion.identity;
	public Quaternion initialSensorRotation;
	public Quaternion initialObjectRotation;
	
	private Vector3[] maintainVectors;
	private GameObject[] stdObjects;
	
	// Use this for initialization
	void Awake () {
		Sensor.Activate(Sensor.Type.RotationVector);
		Sensor.Information info = Sensor.Get (Sensor.Type.RotationVector);
		
		// An inactive sensor is only deactivated. The component stays, and the positions below are
		// still recorded.
		if (!info.active){
			OnDestroy();
		}
		else{
			// The offset keeps the camera's yaw and removes the sensor's. With a camera yaw of 90°
			// and a sensor yaw of 30°, the offset is 60°, so the first yaw in Update is 60 + 30 =
			// 90°.
			this.initialCameraRotation = Quaternion.Euler(0, Camera.main.transform.rotation.eulerAngles.y, 0);
			this.initialSensorRotation = Sensor.rotationQuaternion;
			this.initialCameraRotation *= Quaternion.Euler (0, -this.initialSensorRotation.eulerAngles.y, 0);
			
			this.initialObjectRotation = transform.rotation;
			
			
		}
		
		stdObjects = GameObject.FindGameObjectsWithTag("stdObject");
		maintainVectors = new Vector3[stdObjects.Length];
		
		for (int i = 0; i < stdObjects.Length; i++){
			maintainVectors[i] = stdObjects[i].transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		this.transform.rotation = initialCameraRotation * Sensor.rotationQuaternion;

	}
	
	void LateUpdate(){
		for (int i = 0; i < stdObjects.Length; i++){
			stdObjects[i].transform.position = maintainVectors[i];
		}
		if (GameObject.Find("TransitionManager").GetComponent<TransitionManager>().gamePaused){
			this.GetComponent<stdObject>().inAction = false;
			this.GetComponent<PieMenu>().manager.suppressHide = false;
			
			GameObject[] go = GameObject.FindGameObjectsWithTag("stdObject");
			for (int i = 0; i < go.Length; i++){
				go[i].rigidbody.isKinematic = false;
				go[i].collider.enabled = true;
			}
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			Sensor.Deactivate(Sensor.Type.RotationVector);
			// Destroy(this) removes only this component, and OnDestroy then deactivates the sensor
			// again.
			Destroy (this);
			
		}
	}
	
	void OnDestroy(){
		Sensor.Deactivate(Sensor.Type.RotationVector);
	}
}
