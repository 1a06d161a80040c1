/*
 * Scales its object along x only, from the accelerometer's y reading, and keeps every
 * stdObject-tagged object at its Awake position. On pause it turns physics back on for those
 * objects and removes itself.
 */
using UnityEngine;

public class SensorScaleListenerX : MonoBehaviour {
	
	private Vector3 originalScale;
	private float manipulator;
	
	private Vector3[] maintainVectors;
	private GameObject[] stdObjects;
	
	// Use this for initialization
	void Awake () {
		Sensor.Activate(Sensor.Type.Accelerometer);
		manipulator = 1;
		
		this.originalScale = this.transform.localScale;
		
		
		Sensor.Information info = Sensor.Get (Sensor.Type.Accelerometer);
		
		if (!info.active){
			// An inactive sensor is only deactivated; the component keeps running.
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
		// The factor is 1 plus 0.15 per unit, so a reading of -0.4 gives 0.94. It is applied only
		// between 0.25 and 2, which means readings from -5 to about 6.67. Otherwise the last scale
		// stays.
		manipulator = manipulator*.15f+ 1;
		
		if (manipulator >= 0.25f && manipulator <= 2){
			Vector3 newScale = new Vector3(originalScale.x * manipulator, originalScale.y, originalScale.z);
			// SmoothStep(0,1,1) is 1, so the Lerp returns newScale directly, with no easing.
			transform.localScale = Vector3.Lerp (transform.localScale, newScale, Mathf.SmoothStep(0,1,1));
		}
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
			Sensor.Deactivate(Sensor.Type.Accelerometer);
			Destroy (this);
			
		}
	}
	
	void OnDestroy(){
		Sensor.Deactivate(Sensor.Type.Accelerometer);
	}
}
