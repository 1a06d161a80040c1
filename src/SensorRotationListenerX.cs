/*
 * Tilts its object about local x from the accelerometer's y reading. Each LateUpdate it pins every
 * stdObject-tagged object to its Awake position. On pause it turns physics back on for those
 * objects and removes itself.
 */
using UnityEngine;

public class SensorRotationListenerX : MonoBehaviour {
	
	private Vector3 originalRotation;
	private float manipulator;
		private Vector3[] maintainVectors;
	private GameObject[] stdObjects;
	
	// Use this for initialization
	void Awake () {
		Sensor.Activate(Sensor.Type.Accelerometer);
		manipulator = 1;
		
		this.originalRotation = this.transform.localEulerAngles;
		
		
		Sensor.Information info = Sensor.Get (Sensor.Type.Accelerometer);
		
		// An inactive sensor is only deactivated; the component keeps running and reading
		// Sensor.accelerometer.
		if (!info.active){
			OnDestroy();
		}
		
		stdObjects = GameObject.FindGameObjectsWithTag("stdObject");
		maintainVectors = new Vector3[stdObjects.Length];
		
		for (int i = 0; i < stdObjects.Length; i++){
			maintainVectors[i] = stdObjects[i].transform.position;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 sensorUnits = Sensor.accelerometer;
		manipulator = sensorUnits.y;
		// Each unit of reading is 13 degrees, added to the x angle saved in Awake. A reading of
		// 0.5 gives 6.5°, so the angle follows the current reading and never builds up.
		manipulator = manipulator * 13;
		Vector3 newRotation = new Vector3(originalRotation.x + manipulator, originalRotation.y, originalRotation.z);
		transform.localRotation = Quaternion.Euler(newRotation);
	}
	
	void LateUpdate(){
		// Runs after Update, so any move made to these objects this frame is undone.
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
			Sensor.Deactivate(Sensor.Type.Accelerometer);
			Destroy (this);
			
		}
	}
	
	void OnDestroy(){
		Sensor.Deactivate(Sensor.Type.Accelerometer);
	}
}
