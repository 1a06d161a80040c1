/*
 * Runs the pie-menu commands for one object tagged "stdObject". OnSelect matches a command string
 * and changes this object and, for group-wide commands, every tagged object whose stdObject.parent
 * equals this transform. A group is kept in stdObject.parent: the leader points at its own
 * transform and each member points at the leader's transform. Scale and rotate work in pairs of
 * calls: a "...Menu" command saves the transform into the old* fields and adds a listener
 * component, and a later "Set..." or "Discard..." call with the same suffix removes it. Coroutines
 * wait a short time before they destroy objects, show bounding boxes, link clones or rewrite menu
 * slots.
 */
using UnityEngine;
using System.Collections;

public class stdObjectMenuActions : MonoBehaviour {
	
	/// <summary>
	/// Holds the latest clone made by the Clone command, which also becomes the leader that member
	/// clones are linked to.
	/// </summary>
	private GameObject tmp;
	
	/// <summary>
	/// Saved by every ScaleMenu* and RotateMenu* command and written back by every Discard*
	/// command.
	/// </summary>
	private Vector3 oldPosition;
	/// <summary>
	/// Saved only by the RotateMenu* commands and restored only by DiscardRotation*.
	/// </summary>
	private Quaternion oldRotation;	
	/// <summary>
	/// Saved only by the ScaleMenu* commands and restored only by DiscardScale*. If no ScaleMenu
	/// call came first, it keeps its default of zero, so a Discard would set the scale to (0,0,0).
	/// </summary>
	private Vector3 oldScale;
	
	public float lastMenuTime;

	/// <summary>
	/// Cached from Camera.main in Awake. Its TBDragOrbit component holds the camera target, focus
	/// and panning that several commands reset.
	/// </summary>
	private Camera mainCam;
	/// <summary>
	/// Found by name once in Awake. Commands show messages by setting boolean show* flags on its
	/// HUD component.
	/// </summary>
	private GameObject HUD;
	
	// Audio
	public AudioSource AudioClone;
	public AudioSource AudioDelete;
	public AudioSource AudioLock;
	public AudioSource AudioSelect;
	public AudioSource AudioGroup;
	public AudioSource AudioUngroup;
	
	/// <summary>
	/// Awake runs on every new instance, including each one made by Instantiate in the Clone
	/// branch, so AudioClone plays whenever such a copy appears. It also caches the scene lookups.
	/// </summary>
	void Awake() {
		
		AudioClone.Play();
		
		HUD = GameObject.Find("HUD");

		mainCam = Camera.main;
		
		lastMenuTime = 0;
		
	}
	
	/// <summary>
	/// Each branch is a separate if that compares the string exactly. Because the literals differ,
	/// at most one branch runs, and an unknown or empty string does nothing. The coroutines below
	/// write strings such as "Lock", "Unlock", "GravityOff" and "Ungroup" into PieMenu.commands,
	/// and those strings are handled here.
	/// </summary>
	void OnSelect(string command) {
		
		if(command == "Delete")
		{					
			AudioDelete.Play();
			
			// Every tagged object has its bounding boxes hidden, not only this object and its
			// group.
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objects)
			{
				o.GetComponent<calculateBounds>().disableBoundingBox();
				o.GetComponent<calculateSubBounds>().disableBoundingBox();

				// Delete any grouped children too
				if(o.GetComponent<stdObject>().parent == transform)
				{					
					// Group members are released, the camera steps back one target for each of
					// them, and each is destroyed after the same 0.5 s delay as this object. A
					// leader also matches here, because its parent is its own transform.
					o.GetComponent<calculateSubBounds>().disableBoundingBox();
					o.GetComponent<stdObject>().parent = null;
					mainCam.GetComponent<TBDragOrbit>().setPreviousTarget();
					StartCoroutine(_waitBeforeDelete(o, 0.5f));
				}
			}			
			
			// After the loop the camera steps back once more. If the new target is another
			// stdObject, that object's bounding box is shown and the camera focus and panning are
			// reset.
			HUD.GetComponent<HUD>().showDeleteMessage = true;
			mainCam.GetComponent<TBDragOrbit>().setPreviousTarget();
			if(mainCam.GetComponent<TBDragOrbit>().target.tag == "stdObject")
			{
				mainCam.GetComponent<TBDragOrbit>().target.GetComponent<calculateBounds>().enableBoundingBox();
				mainCam.GetComponent<TBDragOrbit>().ResetFocus();
				mainCam.GetComponent<TBDragOrbit>().ResetPanning();
			}
						
			// Destroy runs only after the 0.5 s wait, through a coroutine on this component.
			StartCoroutine(_waitBeforeDelete(gameObject, 0.5f));
			
		}
		
		if(command == "Clone")
		{			
			AudioClone.Play();
			
			HUD.GetComponent<HUD>().showCloneMessage = true;
			
			// Calucate where directly below the selected object is so we can make an accurate location copy
			Vector3 down = GameObject.Find("grid").transform.TransformDirection(Vector3.down);
			RaycastHit hit;
			// The ray starts at y = 10000 straight above the object and points in the grid's down
			// direction, so hit.point.y is the height of the first surface below. If the ray hits
			// nothing, hit keeps its default point of (0,0,0).
			Physics.Raycast(new Vector3(transform.position.x,10000,transform.position.z), down, out hit);			

			// Disable any bounding box visualisatiosn
			if(mainCam.GetComponent<TBDragOrbit>().target.tag == "stdObject")
			{
				// Only the camera's current target has its main bounding box hidden. The loop
				// below hides the sub-bounds on every tagged object.
				Camera.main.GetComponent<TBDragOrbit>().target.GetComponent<calculateBounds>().disableBoundingBox();
			}

			// This list is taken before any clone exists and is reused by the member loop below.
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				o.GetComponent<calculateSubBounds>().disableBoundingBox();
			}
			
			// Create the new object appropriately depending on whether it is a plane or not
			if(!GetComponent<MeshFilter>().name.Contains("plane"))
			{
				// The test reads the MeshFilter's name, which in Unity is the GameObject's name. A
				// non-plane copy is lifted by the length of its bounds' half-diagonal. Example:
				// surface at y = 0 and extents (1,1,1) gives y ≈ 1.732.
				tmp = (GameObject)Instantiate(gameObject, new Vector3(transform.position.x, hit.point.y + renderer.bounds.extents.magnitude, transform.position.z), transform.rotation);
			}
			else
			{
				// Objects whose name contains "plane" are placed at a fixed height of 0.03 instead
				// of using the raycast.
				tmp = (GameObject)Instantiate(gameObject, new Vector3(transform.position.x, 0.03f, transform.position.z), transform.rotation);
			}
						
			// Name object accordingly so we have a clone key for binary ops		
			tmp.name = gameObject.name + "_" + GameObject.Find("Instance").GetComponent<instanceMenuActions>().objectIndex++;
			
			// We're also going to give it the same parent as the original clone as not to mess with any groups
			if(GetComponent<stdObject>().parent == transform)
			{
				// A clone of a leader becomes the leader of its own new group.
				tmp.GetComponent<stdObject>().parent = tmp.transform;
			}			
			// A clone of a member joins the same leader as the original.
			if(GetComponent<stdObject>().parent != null && GetComponent<stdObject>().parent != transform)
			{
				tmp.GetComponent<stdObject>().parent = GetComponent<stdObject>().parent;
			}
			
			// LOOP THROUGH OBJECTS
			foreach(GameObject o in objs)
			{
				// if there are other objects with the same parent, clone all those objects too !!!
				if(o.GetComponent<stdObject>().parent == transform && o != gameObject && o != tmp)
				{
					down = GameObject.Find("grid").transform.TransformDirection(Vector3.down);
					Physics.Raycast(new Vector3(o.transform.position.x,10000,o.transform.position.z), down, out hit);

					// Create the new object appropriately depending on whether it is a plane or not
					if(!o.GetComponent<MeshFilter>().name.Contains("plane"))
					{
						GameObject co = (GameObject)Instantiate(o.gameObject, new Vector3(o.transform.position.x, hit.point.y + o.renderer.bounds.extents.magnitude, o.transform.position.z), o.transform.rotation);
						co.name = o.name + "_" + GameObject.Find("Instance").GetComponent<instanceMenuActions>().objectIndex++;					
						StartCoroutine(_waitClone(co, tmp));
					}
					else
					{
						GameObject co = (GameObject)Instantiate(o.gameObject, new Vector3(o.transform.position.x, 0.03f, o.transform.position.z), o.transform.rotation);
						co.name = o.name + "_" + GameObject.Find("Instance").GetComponent<instanceMenuActions>().objectIndex++;					
						StartCoroutine(_waitClone(co, tmp));
					}
				}
			}
			
			// Pan
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			
			// After 0.2 s the clone's bounding box is set up and shown, and the camera retargets
			// to it.
			StartCoroutine(_waitBeforeVisBB(tmp));
			
		}

		// Starts a uniform scale edit. It must be closed by SetScale or DiscardScale, because
		// those destroy only a SensorScaleListener.
		if(command == "ScaleMenu")
		{			
			AudioSelect.Play();
			
			HUD.GetComponent<HUD>().showScaleMessage = true;
			
			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Suppress from hiding menu
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			// These saved values are what DiscardScale writes back.
			oldScale = transform.localScale;
			oldPosition = transform.position;
						
			// While the edit runs, every tagged object is made kinematic and has its collider
			// turned off. A Set or Discard command reverses this for all of them.
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = true;
				objects[i].collider.enabled = false;
			}
			
			GetComponent<stdObject>().inAction = true;
			// Adds the component through the string-name overload of AddComponent. The listener
			// stays on the object until the matching Set or Discard command destroys it.
			gameObject.AddComponent("SensorScaleListener");
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
		}
		
		// Same as ScaleMenu, but adds SensorScaleListenerX; close it with SetScaleX or
		// DiscardScaleX.
		if(command == "ScaleMenuX")
		{			
			AudioSelect.Play();
			
			HUD.GetComponent<HUD>().showScaleMessage = true;
			
			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Suppress from hiding menu
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			oldScale = transform.localScale;
			oldPosition = transform.position;
						
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = true;
				objects[i].collider.enabled = false;
			}
			
			GetComponent<stdObject>().inAction = true;
			gameObject.AddComponent("SensorScaleListenerX");
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
		}
		
		// Same as ScaleMenu, but adds SensorScaleListenerY; close it with SetScaleY or
		// DiscardScaleY.
		if(command == "ScaleMenuY")
		{			
			AudioSelect.Play();
			
			HUD.GetComponent<HUD>().showScaleMessage = true;
			
			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Suppress from hiding menu
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			oldScale = transform.localScale;
			oldPosition = transform.position;
						
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = true;
				objects[i].collider.enabled = false;
			}
			
			GetComponent<stdObject>().inAction = true;
			gameObject.AddComponent("SensorScaleListenerY");
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
		}
		
		// Same as ScaleMenu, but adds SensorScaleListenerZ; close it with SetScaleZ or
		// DiscardScaleZ.
		if(command == "ScaleMenuZ")
		{			
			AudioSelect.Play();
			
			HUD.GetComponent<HUD>().showScaleMessage = true;
			
			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Suppress from hiding menu
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			oldScale = transform.localScale;
			oldPosition = transform.position;
						
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = true;
				objects[i].collider.enabled = false;
			}
			
			GetComponent<stdObject>().inAction = true;
			gameObject.AddComponent("SensorScaleListenerZ");
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
		}
		
		// Starts a rotation edit. It saves rotation and position but not scale, and must be closed
		// by SetRotation or DiscardRotation.
		if(command == "RotateMenu")
		{			
			AudioSelect.Play();
			
			HUD.GetComponent<HUD>().showRotateMessage = true;

			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			// Store last rotation
			oldRotation = transform.rotation;
			oldPosition = transform.position;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = true;
				objects[i].collider.enabled = false;
			}
			
			GetComponent<stdObject>().inAction = true;
			// Only SetRotation or DiscardRotation destroy this exact component type.
			gameObject.AddComponent("SensorRotationListener");
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			
		}
		
		// Same as RotateMenu with SensorRotationListenerX, which SetRotationX or DiscardRotationX
		// remove.
		if(command == "RotateMenuX")
		{			
			AudioSelect.Play();
			
			HUD.GetComponent<HUD>().showRotateMessage = true;

			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			// Store last rotation
			oldRotation = transform.rotation;
			oldPosition = transform.position;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = true;
				objects[i].collider.enabled = false;
			}
			
			GetComponent<stdObject>().inAction = true;
			gameObject.AddComponent("SensorRotationListenerX");
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			
		}
		
		// Same as RotateMenu with SensorRotationListenerY, which SetRotationY or DiscardRotationY
		// remove.
		if(command == "RotateMenuY")
		{			
			AudioSelect.Play();
			
			HUD.GetComponent<HUD>().showRotateMessage = true;

			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			// Store last rotation
			oldRotation = transform.rotation;
			oldPosition = transform.position;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = true;
				objects[i].collider.enabled = false;
			}
			
			GetComponent<stdObject>().inAction = true;
			gameObject.AddComponent("SensorRotationListenerY");
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			
		}
		
		// Same as RotateMenu with SensorRotationListenerZ, which SetRotationZ or DiscardRotationZ
		// remove.
		if(command == "RotateMenuZ")
		{			
			AudioSelect.Play();
			
			HUD.GetComponent<HUD>().showRotateMessage = true;

			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			// Store last rotation
			oldRotation = transform.rotation;
			oldPosition = transform.position;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = true;
				objects[i].collider.enabled = false;
			}
			
			GetComponent<stdObject>().inAction = true;
			gameObject.AddComponent("SensorRotationListenerZ");
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			
		}
		
		// Keeps the edited scale. It clears inAction and the menu-hide suppression, removes the
		// listener, restores physics and colliders on every tagged object, lifts the floor
		// suppression and recentres the camera.
		if(command == "SetScale")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			// Unity's Destroy takes effect at the end of the frame, so the listener may still run
			// for the rest of this frame.
			Destroy(gameObject.GetComponent<SensorScaleListener>());			
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}

			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 

			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
			mainCam.GetComponent<TBDragOrbit>().ResetFocus();
			mainCam.GetComponent<TBDragOrbit>().ResetPanning();
		}
		
		// Same as SetScale for the X listener.
		if(command == "SetScaleX")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorScaleListenerX>());			
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}

			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 

			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
			mainCam.GetComponent<TBDragOrbit>().ResetFocus();
			mainCam.GetComponent<TBDragOrbit>().ResetPanning();
		}
		
		// Same as SetScale for the Y listener.
		if(command == "SetScaleY")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorScaleListenerY>());			
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}

			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 

			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			mainCam.GetComponent<TBDragOrbit>().ResetFocus();
			mainCam.GetComponent<TBDragOrbit>().ResetPanning();
		}
		
		// Same as SetScale for the Z listener.
		if(command == "SetScaleZ")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorScaleListenerZ>());			
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}

			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 

			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			mainCam.GetComponent<TBDragOrbit>().ResetFocus();
			mainCam.GetComponent<TBDragOrbit>().ResetPanning();
		}

		// Keeps the edited rotation, with the same cleanup as SetScale but for
		// SensorRotationListener.
		if(command == "SetRotation")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorRotationListener>());			
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
			
			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
			mainCam.GetComponent<TBDragOrbit>().ResetFocus();
			mainCam.GetComponent<TBDragOrbit>().ResetPanning();
		}

		// Same as SetRotation for the X listener.
		if(command == "SetRotationX")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorRotationListenerX>());			
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
			
			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
			mainCam.GetComponent<TBDragOrbit>().ResetFocus();
			mainCam.GetComponent<TBDragOrbit>().ResetPanning();
		}
		
		// Same as SetRotation for the Y listener.
		if(command == "SetRotationY")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorRotationListenerY>());			
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
			
			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
			mainCam.GetComponent<TBDragOrbit>().ResetFocus();
			mainCam.GetComponent<TBDragOrbit>().ResetPanning();
		}
		
		// Same as SetRotation for the Z listener.
		if(command == "SetRotationZ")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorRotationListenerZ>());			
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
			
			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
			mainCam.GetComponent<TBDragOrbit>().ResetFocus();
			mainCam.GetComponent<TBDragOrbit>().ResetPanning();
		}
	
		// Drops a uniform scale edit. It does the same cleanup as SetScale, but first writes back
		// the saved position and scale. Unlike the Set commands, it does not reset camera focus or
		// panning.
		if(command == "DiscardScale")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorScaleListener>());			
			
			// Writes back the values from the most recent ScaleMenu* call on this instance,
			// whichever axis it used.
			transform.position = oldPosition;
			transform.localScale = oldScale;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 

			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
		}
		
		// Same as DiscardScale for the X listener.
		if(command == "DiscardScaleX")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorScaleListenerX>());			
			
			transform.position = oldPosition;
			transform.localScale = oldScale;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 

			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
		}
		
		// Same as DiscardScale for the Y listener.
		if(command == "DiscardScaleY")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorScaleListenerY>());			
			
			transform.position = oldPosition;
			transform.localScale = oldScale;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 

			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
		}
		
		// Same as DiscardScale for the Z listener.
		if(command == "DiscardScaleZ")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorScaleListenerZ>());			
			
			transform.position = oldPosition;
			transform.localScale = oldScale;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 

			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
		}
		
		// Drops a rotation edit. It writes back the position and rotation saved by the last
		// RotateMenu* call and re-enables physics, without resetting the camera.
		if(command == "DiscardRotation")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorRotationListener>());			
			
			transform.position = oldPosition;
			transform.rotation = oldRotation;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
			
			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
		}

		// Same as DiscardRotation for the X listener.
		if(command == "DiscardRotationX")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorRotationListenerX>());			
			
			transform.position = oldPosition;
			transform.rotation = oldRotation;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
			
			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
		}
		
		// Same as DiscardRotation for the Y listener.
		if(command == "DiscardRotationY")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorRotationListenerY>());			
			
			transform.position = oldPosition;
			transform.rotation = oldRotation;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
			
			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
		}
		
		// Same as DiscardRotation for the Z listener.
		if(command == "DiscardRotationZ")
		{			
			AudioSelect.Play();
			
			GetComponent<stdObject>().inAction = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
		
			Destroy(gameObject.GetComponent<SensorRotationListenerZ>());			
			
			transform.position = oldPosition;
			transform.rotation = oldRotation;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			for(int i = 0; i < objects.Length; i++)
			{
				objects[i].rigidbody.isKinematic = false;
				objects[i].collider.enabled = true;
			}
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time; 
			
			// Resume floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
		}
		
		// Loads a colour material from Resources and keeps the current T-suffix state. The
		// material name is split at spaces and the first part is checked. Example: "BlueT
		// (Instance)" gives "BlueT", which ends in T, so "RedT" is loaded.
		if(command == "SetRed")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material red;
			
			// The check takes the last character, so an empty first part would give Substring a
			// start index of -1, which throws.
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				red = Resources.Load("RedT") as Material;
				renderer.material = red;
			}
			else
			{
				red = Resources.Load("Red") as Material;
				renderer.material = red;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					// Every group member gets the same Material object loaded for this command.
					// Members always get the variant chosen from this object's material, whatever
					// their own material was.
					o.renderer.material = red;
				}
			}
		}
	
		// Same pattern as SetRed, using Pink or PinkT.
		if(command == "SetPink")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material pink;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				pink = Resources.Load("PinkT") as Material;
				renderer.material = pink;
			}
			else
			{
				pink = Resources.Load("Pink") as Material;
				renderer.material = pink;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = pink;
				}
			}			
		}
		
		// Same pattern as SetRed, using Purple or PurpleT.
		if(command == "SetPurple")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material purple;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				purple = Resources.Load("PurpleT") as Material;
				renderer.material = purple;
			}
			else
			{
				purple = Resources.Load("Purple") as Material;
				renderer.material = purple;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = purple;
				}
			}			
		}
		
		// Same pattern as SetRed, using Blue or BlueT.
		if(command == "SetBlue")
		{		
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material blue;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				blue = Resources.Load("BlueT") as Material;
				renderer.material = blue;
			}
			else
			{
				blue = Resources.Load("Blue") as Material;
				renderer.material = blue;
			}				
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = blue;
				}
			}
			
		}
		
		// Same pattern as SetRed, using LBlue or LBlueT.
		if(command == "SetLBlue")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material lblue;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				lblue = Resources.Load("LBlueT") as Material;
				renderer.material = lblue;
			}
			else
			{
				lblue = Resources.Load("LBlue") as Material;
				renderer.material = lblue;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = lblue;
				}
			}						
		}
		
		// Same pattern as SetRed, using Green or GreenT.
		if(command == "SetGreen")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material green;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				green = Resources.Load("GreenT") as Material;
				renderer.material = green;
			}
			else
			{
				green = Resources.Load("Green") as Material;
				renderer.material = green;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = green;
				}
			}			
		}
		
		// Same pattern as SetRed, using LGreen or LGreenT.
		if(command == "SetLGreen")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material lgreen;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				lgreen = Resources.Load("LGreenT") as Material;
				renderer.material = lgreen;
			}
			else
			{
				lgreen = Resources.Load("LGreen") as Material;
				renderer.material = lgreen;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = lgreen;
				}
			}
			
		}
		
		// Same pattern as SetRed, using Yellow or YellowT.
		if(command == "SetYellow")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material yellow;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				yellow = Resources.Load("YellowT") as Material;
				renderer.material = yellow;
			}
			else
			{
				yellow = Resources.Load("Yellow") as Material;
				renderer.material = yellow;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = yellow;
				}
			}			
		}
		
		// Same pattern as SetRed, using Orange or OrangeT.
		if(command == "SetOrange")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material orange;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				orange = Resources.Load("OrangeT") as Material;
				renderer.material = orange;
			}
			else
			{
				orange = Resources.Load("Orange") as Material;
				renderer.material = orange;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = orange;
				}
			}			
		}
		
		// Same pattern as SetRed, using Brown or BrownT.
		if(command == "SetBrown")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			Material brown;
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				brown = Resources.Load("BrownT") as Material;
				renderer.material = brown;
			}
			else
			{
				brown = Resources.Load("Brown") as Material;
				renderer.material = brown;
			}
			
			// Propogate to any subsidiaries
			GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objs)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.renderer.material = brown;
				}
			}			
		}
		
		// Switches between the plain and T-suffixed version of the current colour and applies it
		// to this object and its group members.
		if(command == "SetTransOp")
		{			
			AudioSelect.Play();
			
			string lastCol = renderer.material.name;
			string[] cleanName = lastCol.Split(' ');
			string nameToCheck = cleanName[0];
			
			if(nameToCheck.Substring(nameToCheck.Length - 1) == "T")
			{
				// TrimEnd removes every trailing T, not just one. Example: "RedT" becomes "Red",
				// and a name ending in "TT" would lose both.
				nameToCheck = nameToCheck.TrimEnd('T');
				print(nameToCheck);
				Material opcol = Resources.Load(nameToCheck) as Material;
				renderer.material = opcol;
				
				// Propogate to any subsidiaries
				GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
				foreach(GameObject o in objs)
				{
					if(o.GetComponent<stdObject>().parent == transform)
					{
						o.renderer.material = opcol;
					}
				}
			}
			else
			{
				// Example: "Green (Instance)" gives "Green", which becomes "GreenT" for the load.
				nameToCheck += "T";
				print(nameToCheck);
				Material tcol = Resources.Load(nameToCheck) as Material;
				renderer.material = tcol;
				
				// Propogate to any subsidiaries
				GameObject[] objs = GameObject.FindGameObjectsWithTag("stdObject");
				foreach(GameObject o in objs)
				{
					if(o.GetComponent<stdObject>().parent == transform)
					{
						o.renderer.material = tcol;
					}
				}
			}			
		}
		
		// Freezes all rigidbody motion on this object and its group members and marks them
		// isLocked. After 0.5 s each object's main menu is reduced to a single Unlock slot.
		if(command == "Lock")
		{
			AudioLock.Play();			
			
			HUD.GetComponent<HUD>().showLockOneMessage = true;
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			GetComponent<stdObject>().isLocked = true;
			StartCoroutine(_waitLock(gameObject));
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objects)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					o.GetComponent<stdObject>().isLocked = true;
					StartCoroutine(_waitLock(o));
				}
			}
			
		}

		// Setting RigidbodyConstraints.None removes every constraint, not just the ones Lock
		// added. After 0.5 s each object's main menu is rebuilt by _waitUnlock.
		if(command == "Unlock")
		{
			AudioLock.Play();
			
			HUD.GetComponent<HUD>().showUnlockOneMessage = true;
			rigidbody.constraints = RigidbodyConstraints.None;
			GetComponent<stdObject>().isLocked = false;
			StartCoroutine(_waitUnlock(gameObject));
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objects)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.rigidbody.constraints = RigidbodyConstraints.None;
					o.GetComponent<stdObject>().isLocked = false;
					StartCoroutine(_waitUnlock(o));
				}
			}
			
		}
		
		// Turns gravity on for this object and its group members. After 0.5 s menu slot 1 on each
		// becomes GravityOff.
		if(command == "GravityOn")
		{
			AudioSelect.Play();

			HUD.GetComponent<HUD>().showGravityOnOneMessage = true;
			rigidbody.useGravity = true;
			StartCoroutine(_waitGravityOn(gameObject));
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objects)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.rigidbody.useGravity = true;
					StartCoroutine(_waitGravityOn(o));
				}
			}
		}
		
		// Turns gravity off for this object and its group members. After 0.5 s menu slot 1 on each
		// becomes GravityOn.
		if(command == "GravityOff")
		{
			AudioSelect.Play();

			HUD.GetComponent<HUD>().showGravityOffOneMessage = true;
			rigidbody.useGravity = false;
			StartCoroutine(_waitGravityOff(gameObject));
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objects)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.rigidbody.useGravity = false;
					StartCoroutine(_waitGravityOff(o));
				}
			}
		}
		
		// Starts grouping. It sets TBInputManager.isGrouping and suppresses the floor and menu
		// hiding, and these stay in effect until SetGroup clears them. This branch does not change
		// any stdObject.parent.
		if(command == "GroupMenu")
		{			
			AudioGroup.Play();
			
			HUD.GetComponent<HUD>().showGroupMessage = true;
			
			// Suppress floor
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			
			// Make exclusive
			GameObject.Find("Toolbox").GetComponent<TBInputManager>().isGrouping = true;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = true;
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
		}
		
		if(command == "Ungroup")
		{
			AudioUngroup.Play();
			
			// Starts true and is cleared if any other object still points at the old parent.
			bool parentHasNoMembers = true;
			// This line needs a non-null parent. The menus here only offer "Ungroup" when parent
			// is set, either in SetGroup or in _waitUnlock. The old leader is saved before the
			// link is cleared.
			GameObject _parent = GetComponent<stdObject>().parent.gameObject;
			GetComponent<stdObject>().parent = null;
			
			GetComponent<calculateSubBounds>().disableBoundingBox();
			
			// Change back my associated let pie
			PieMenu[] myPies = GetComponents<PieMenu>();
			foreach(PieMenu mPie in myPies)
			{
				if(mPie.menuName == "MainMenu")
				{
					Texture2D groupIcon = Resources.Load("icon-group") as Texture2D;					
					// Main-menu slot 0 goes back to the group icon and the "GroupMenu" command.
					mPie.icons[0] = groupIcon;
					mPie.commands[0] = "GroupMenu";				
				}
			}
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
						
			// This only finds objects when this object is the leader. Each member is then released
			// and its slot 0 reset. This object no longer matches, because its parent was just
			// cleared.
			foreach(GameObject o in objects)
			{
				// Found child
				if(o.GetComponent<stdObject>().parent == transform)
				{
					o.GetComponent<calculateSubBounds>().disableBoundingBox();
					o.GetComponent<stdObject>().parent = null;
					
					// Change back associated let pie
					myPies = o.GetComponents<PieMenu>();
					foreach(PieMenu mPie in myPies)
					{
						if(mPie.menuName == "MainMenu")
						{
							Texture2D groupIcon = Resources.Load("icon-group") as Texture2D;					
							mPie.icons[0] = groupIcon;
							mPie.commands[0] = "GroupMenu";				
						}
					}
				}
			}
			
			// Want to affect the parent's pie too?	
			foreach(GameObject o in objects)
			{
				// Found child
				if(o.GetComponent<stdObject>().parent == _parent.transform && o != _parent)
				{
					parentHasNoMembers = false;
				}
			}
			
			// Change associated let pie for the parent
			if(parentHasNoMembers)
			{
				_parent.GetComponent<stdObject>().parent = null;
				myPies = _parent.GetComponents<PieMenu>();
				foreach(PieMenu mPie in myPies)
				{
					if(mPie.menuName == "MainMenu")
					{
						Texture2D groupIcon = Resources.Load("icon-group") as Texture2D;					
						mPie.icons[0] = groupIcon;
						mPie.commands[0] = "GroupMenu";				
					}
				}
			
				HUD.GetComponent<HUD>().showUngroupAllMessage = true;
			}
			else
			{
				HUD.GetComponent<HUD>().showUngroupMessage = true;
			}
			
		}
			
		// Ends grouping mode and clears this object's own link first. If any tagged object now
		// points at this transform, this object becomes a leader: its parent is set to itself and
		// main-menu slot 0 becomes "Ungroup". If none do, it stays ungrouped.
		if(command == "SetGroup")
		{
			AudioGroup.Play();
			
			GetComponent<stdObject>().parent = null;

			// Resume Floor Allow movements again
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
			
			// Make exclusive
			GameObject.Find("Toolbox").GetComponent<TBInputManager>().isGrouping = false;
			
			// Suppress from hiding
			GetComponent<PieMenu>().manager.suppressHide = false;
			
			Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			
			HUD.GetComponent<HUD>().showGroupSetMessage = true;
			
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			foreach(GameObject o in objects)
			{
				if(o.GetComponent<stdObject>().parent == transform)
				{
					// The pies read here belong to this object, not to o. This inner loop runs
					// again for each member it finds, writing the same values each time.
					PieMenu[] myPies = GetComponents<PieMenu>();
					foreach(PieMenu mPie in myPies)
					{
						if(mPie.menuName == "MainMenu")
						{
							GetComponent<stdObject>().parent = transform;
							Texture2D groupIcon = Resources.Load("icon-ungroup") as Texture2D;					
							mPie.icons[0] = groupIcon;
							mPie.commands[0] = "Ungroup";				
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The clone gets 0.2 s to settle before Initialise computes its bounds. Initialise must run
	/// before enableBoundingBox, and the camera then targets the clone.
	/// </summary>
	private IEnumerator _waitBeforeVisBB(GameObject go)
	{
		yield return new WaitForSeconds(0.2f);

		go.transform.GetComponent<calculateBounds>().Initialise();
		go.transform.GetComponent<calculateBounds>().enableBoundingBox();
		Camera.main.GetComponent<TBDragOrbit>().setNewTarget(go.transform);		
	}
	
	/// <summary>
	/// A general delayed destroy, used for deleted objects and their group members.
	/// </summary>
	private IEnumerator _waitBeforeDelete(GameObject go, float t)
	{
		yield return new WaitForSeconds(t);
		Destroy(go);
	}
	
	/// <summary>
	/// After 0.5 s, slot 3 of the object's main menu becomes Unlock and the other seven slots get
	/// the null icon and an empty command. OnSelect ignores an empty command. Both arrays need at
	/// least 8 entries.
	/// </summary>
	private IEnumerator _waitLock(GameObject go)
	{
		yield return new WaitForSeconds(0.5f);
			
			PieMenu[] allPies = go.GetComponents<PieMenu>();
			foreach(PieMenu pie in allPies)
			{
				if(pie.menuName == "MainMenu")
				{					
					Texture2D unlockIcon = Resources.Load("icon-unlock") as Texture2D;
					pie.icons[3] = unlockIcon;
					pie.commands[3] = "Unlock";	
					
					Texture2D nullIcon = Resources.Load("icon-null") as Texture2D;
					pie.icons[0] = nullIcon;
					pie.icons[1] = nullIcon;
					pie.icons[2] = nullIcon;
					pie.icons[4] = nullIcon;
					pie.icons[5] = nullIcon;
					pie.icons[6] = nullIcon;
					pie.icons[7] = nullIcon;
					
					pie.commands[0] = string.Empty;
					pie.commands[1] = string.Empty;
					pie.commands[2] = string.Empty;
					pie.commands[4] = string.Empty;
					pie.commands[5] = string.Empty;
					pie.commands[6] = string.Empty;
					pie.commands[7] = string.Empty;
				}
			}
	}
	
	/// <summary>
	/// After 0.5 s, all eight main-menu slots are rebuilt. Slot 3 gets Lock, and slots 2 and 4 to 7
	/// get fixed icons and commands.
	/// </summary>
	private IEnumerator _waitUnlock(GameObject go)
	{
		yield return new WaitForSeconds(0.5f);
			
			PieMenu[] allPies = go.GetComponents<PieMenu>();
			foreach(PieMenu pie in allPies)
			{
				if(pie.menuName == "MainMenu")
				{					
					Texture2D lockIcon = Resources.Load("icon-lock") as Texture2D;
					pie.icons[3] = lockIcon;
					pie.commands[3] = "Lock";					
					
					Texture2D restoreIcon = Resources.Load("icon-delete") as Texture2D;
					pie.icons[2] = restoreIcon;
					
					restoreIcon = Resources.Load("icon-clone") as Texture2D;
					pie.icons[4] = restoreIcon;					
					
					restoreIcon = Resources.Load("icon-rotate") as Texture2D;
					pie.icons[5] = restoreIcon;					
					
					restoreIcon = Resources.Load("icon-colour") as Texture2D;
					pie.icons[6] = restoreIcon;					
					
					restoreIcon = Resources.Load("icon-scale") as Texture2D;
					pie.icons[7] = restoreIcon;					
					
					// Slots 0 and 1 depend on the state of the object running this coroutine,
					// meaning this component's stdObject.parent and rigidbody.useGravity, not on
					// go.
					if(GetComponent<stdObject>().parent != null)
					{
						restoreIcon = Resources.Load("icon-ungroup") as Texture2D;					
						pie.icons[0] = restoreIcon;
						pie.commands[0] = "Ungroup";
					}
					else
					{
						restoreIcon = Resources.Load("icon-group") as Texture2D;					
						pie.icons[0] = restoreIcon;
						pie.commands[0] = "GroupMenu";
					}
					
					if(rigidbody.useGravity)
					{
						restoreIcon = Resources.Load("icon-gravityoff") as Texture2D;					
						pie.icons[1] = restoreIcon;
						pie.commands[1] = "GravityOff";
					}
					else
					{
						restoreIcon = Resources.Load("icon-gravityon") as Texture2D;					
						pie.icons[1] = restoreIcon;
						pie.commands[1] = "GravityOn";
					}
					
					// Slots 5 to 7 open submenus. Their command strings are not among those
					// OnSelect handles.
					pie.commands[2] = "Delete";
					pie.commands[4] = "Clone";
					pie.commands[5] = "RotateAxisMenu";
					pie.commands[6] = "ColourMenu";
					pie.commands[7] = "ScaleAxisMenu";
				}
			}
	}
	
	/// <summary>
	/// After 0.5 s, slot 1 of go's main menu becomes the GravityOff toggle.
	/// </summary>
	private IEnumerator _waitGravityOn(GameObject go)
	{
		yield return new WaitForSeconds(0.5f);
			PieMenu[] allPies = go.GetComponents<PieMenu>();
			foreach(PieMenu pie in allPies)
			{
				if(pie.menuName == "MainMenu")
				{
					Texture2D turnGravOffIcon = Resources.Load("icon-gravityoff") as Texture2D;
					pie.icons[1] = turnGravOffIcon;
					pie.commands[1] = "GravityOff";
				}
			}
	}
	
	/// <summary>
	/// After 0.5 s, slot 1 of go's main menu becomes the GravityOn toggle.
	/// </summary>
	private IEnumerator _waitGravityOff(GameObject go)
	{
		yield return new WaitForSeconds(0.5f);
			PieMenu[] allPies = go.GetComponents<PieMenu>();
			foreach(PieMenu pie in allPies)
			{
				if(pie.menuName == "MainMenu")
				{
					Texture2D turnGravOnIcon = Resources.Load("icon-gravityon") as Texture2D;
					pie.icons[1] = turnGravOnIcon;
					pie.commands[1] = "GravityOn";
				}
			}
	}
	
	/// <summary>
	/// After 0.2 s, the member clone is linked to the new leader clone and primeClone is called on
	/// it. The clones copied their parent from the originals, so this wait gives the leader clone
	/// time to exist before the link is replaced.
	/// </summary>
	private IEnumerator _waitClone(GameObject go, GameObject leader)
	{			
		yield return new WaitForSeconds(0.2f);

		go.GetComponent<stdObject>().parent = leader.transform;
		go.GetComponent<stdObject>().primeClone();
	}
}
