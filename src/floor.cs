/*
 * Reacts to long presses and taps on the floor. Each casts a ray from the finger's screen point
 * against this collider alone, moves instance to the hit point at height 1 with no rotation, and
 * hides the bounding boxes on every stdObject. It then makes the camera orbit instance and loads
 * its PieMenu. suppressFloor blocks both gestures; justNew blocks a single gesture and is then
 * cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class floor : MonoBehaviour
{
	private Camera mainCam;
	
	public GameObject instance;
	public bool suppressFloor;
	public bool justNew;
	public int tapCount;
	
	private void Awake()
	{
	}
	
	private void Start()
	{
		mainCam = Camera.main;	
	}

	private void OnFingerLongPress()
	{
		if (suppressFloor || justNew )
		{
			justNew = false;
			return;
		}
		
		//generating a casted ray at the position of the press
		var ray = Camera.main.ScreenPointToRay(gameObject.GetComponent<TBLongPress>().FingerPos);	
		RaycastHit hit;
		
		if (!collider.Raycast(ray, out hit, float.MaxValue))
		{
			return;
		}
		
		//tapping the floor will pop an object up
		Vector3 location = hit.point + 0.0f * hit.normal;
		// Only x and z come from the hit; y is always set to 1, and the zero normal offset adds
		// nothing.
		location.y = 1f;
		instance.transform.localPosition = location;
		instance.transform.rotation = Quaternion.identity;
		
		//toggling off any bounding boxes still shown on the objects
		var objects = GameObject.FindGameObjectsWithTag("stdObject");
		
		foreach (GameObject go in objects)
		{
			go.GetComponent<calculateBounds>().disableBoundingBox();
			go.GetComponent<calculateSubBounds>().disableBoundingBox();
		}
		
		mainCam.GetComponent<TBDragOrbit>().setNewTarget(instance.transform);
		// Hiding stays suppressed until _generalWait clears it 1.1 seconds later; a tap doesn't
		// set this.
		instance.GetComponent<PieMenu>().manager.suppressHide = true;
		instance.GetComponent<PieMenu>().load();
		StartCoroutine(_generalWait());
	}
	
	private void OnFingerTap()
	{
		// A tap within 0.25 seconds of the camera's last orbit gesture is ignored, and it still
		// clears justNew.
		if (suppressFloor || justNew || Time.time - mainCam.GetComponent<TBDragOrbit>().lastGestureTime < 0.25f)
		{
			justNew = false;
			return;
		}
		
		
		var ray = Camera.main.ScreenPointToRay(gameObject.GetComponent<TBTap>().FingerPos);	
		RaycastHit hit;
		
		if (!collider.Raycast(ray, out hit, float.MaxValue))
		{
			return;
		}
		
		//tapping the floor will pop an object up
		Vector3 location = hit.point + 0.0f * hit.normal;
		location.y = 1f;
		instance.transform.localPosition = location;
		instance.transform.rotation = Quaternion.identity;
		
		var objects = GameObject.FindGameObjectsWithTag("stdObject");
		
		foreach (GameObject go in objects)
		{
			go.GetComponent<calculateBounds>().disableBoundingBox();
			go.GetComponent<calculateSubBounds>().disableBoundingBox();
		}
		
		mainCam.GetComponent<TBDragOrbit>().setNewTarget(instance.transform);
		instance.GetComponent<PieMenu>().load();
	}
	
	IEnumerator _generalWait()
	{
	    yield return new WaitForSeconds(1.1f);
		instance.GetComponent<PieMenu>().manager.suppressHide = false;
	}
}
