/*
 * Stretches its object along x and z from the accelerometer's y reading and leaves y as it is. It
 * holds only its own position fixed. On pause it turns physics back on for stdObject-tagged
 * objects and removes itself.
 */
using UnityEngine;

public class SensorScaleListenerPlane : MonoBehaviour {
	
	private Vector3 originalScale;
	private float manipulator;
	private Vector3 maintainPosition;
	
	// Use this for initialization
	void Awake () {
		Sensor.Activate(Sensor.Type.Accelerometer);
		manipulator = 1;
		
		maintainPosition = this.transform.position;
		this.originalScale = this.transform.localScale;
		
		
		Sensor.Information info = Sensor.Get (Sensor.Type.Accelerometer);
		
		if (!info.active){
			OnDestroy();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 sensorUnits = Sensor.accelerometer;
		manipulator = sensorUnits.y;
		// The factor is 1 plus 0.1 per unit, so a reading of 0.5 gives 1.05. It is used only
		// between 0.25 and 2, which means readings from -7.5 to 10.
		manipulator = manipulator*.1f + 1;
		
		if (manipulator >= 0.25f && manipulator <= 2){
			Vector3 newScale = new Vector3(originalScale.x * manipulator, originalScale.y, originalScale.z * manipulator);
			// SmoothStep(0,1,1) is 1, so the scale jumps straight to newScale.
			transform.localScale = Vector3.Lerp (transform.localScale, newScale, Mathf.SmoothStep(0,1,1));
		}
	}
	
	void LateUpdate(){
		// Puts back the Awake position every frame, after Update.
		transform.position = maintainPosition;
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
