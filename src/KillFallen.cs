/*
 * When any collider enters this trigger, every object tagged stdObject loses its bounding boxes
 * and any parent link to the entering object. The HUD then shows its kill message and the orbit
 * camera goes back to its previous target. The entering object is destroyed a tenth of a second
 * later.
 */
using UnityEngine;
using System.Collections;

public class KillFallen : MonoBehaviour {
	void OnTriggerEnter(Collider other){
		GameObject[] stdObjectsStuff = GameObject.FindGameObjectsWithTag("stdObject");
		foreach (GameObject go in stdObjectsStuff){
			go.GetComponent<calculateBounds>().disableBoundingBox();
			go.GetComponent<calculateSubBounds>().disableBoundingBox();
			
			if (go.GetComponent<stdObject>().parent == other.transform){
				go.GetComponent<stdObject>().parent = null;
			}
		}
		GameObject.Find("HUD").GetComponent<HUD>().showKillMessage = true;
		GameObject.Find("Main Camera").GetComponent<TBDragOrbit>().setPreviousTarget();
		if(Camera.main.GetComponent<TBDragOrbit>().target.tag =="stdObject"){
			Camera.main.GetComponent<TBDragOrbit>().target.GetComponent<calculateBounds>().enableBoundingBox();
			Camera.main.GetComponent<TBDragOrbit>().ResetFocus();
			Camera.main.GetComponent<TBDragOrbit>().ResetPanning();
		}
		StartCoroutine(_waitBeforeKill(other.gameObject));
	}
	
	IEnumerator _waitBeforeKill(GameObject go){
		yield return new WaitForSeconds(.1f);
		Destroy(go);
	}

}
