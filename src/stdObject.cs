/*
 * Gives each scene object its touch behaviour: tap to select or refocus, long press to toggle
 * vertical dragging, drag to move, and tap in grouping mode to attach to or detach from the
 * camera's current target. Grouping is kept in the parent field rather than the Transform
 * hierarchy. While the parent is being dragged, Update copies the parent's change in position,
 * rotation and scale each frame. The camera's TBDragOrbit target and lastGestureTime, and the
 * Toolbox's TBInputManager state, are shared between the handlers, so a drag's gesture stamp makes
 * the following finger-up be ignored.
 */
using UnityEngine;

public class stdObject : MonoBehaviour
{
	// Reference to the main camera - set in the Awake function
	private Camera mainCam;
	// Reference to the Tool Box - set in the Awake function
	private GameObject Toolbox;
	private GameObject HUD;

	// stdObject's parent
	public Transform parent;
	// record the location of subobject
	private Vector3 parentLastPosition;
	/// <summary>
	/// Together with parentLastPosition and parentLastScale, this holds the parent's state as of
	/// the last Update or grouping. Update applies only the change since this snapshot, so it is
	/// refreshed whenever parent is set, as OnFingerUp and primeClone do.
	/// </summary>
	private Quaternion parentLastRotation;
	private Vector3 parentLastScale;
	//Determine if Child is manipulating parent
	public bool inAction;
	//determine if Child cannot be manipulated
	public bool isLocked;
	//Supress SetNewTargetFocus When Cube is Manipulation
	private bool supressFingerUp;
	//Soundeffects
	public AudioSource AudioSelect;
	public AudioSource AudioDrag;
	public AudioSource AudioBump;
	public AudioSource AudioFloor;
	private GameObject TransManager;

	void Awake()
	{
		// parent starts null. The scene loader in instanceMenuActions assigns it after
		// instantiation.
		parent = null;
		
		mainCam = Camera.main;
		Toolbox = GameObject.Find("Toolbox");
		this.HUD = GameObject.Find("HUD");
		TransManager = GameObject.Find("TransitionManager");
	}

	// Function called when the  finger releases
	public void OnFingerUp()
	{
		TBDragOrbit camScript = mainCam.GetComponent<TBDragOrbit>();
		// No finger-up is handled while the file browser on the Instance object has its window
		// open.
		if(GameObject.Find("Instance").GetComponent<FileBrowser>().fileWindowOpen)
		{
			return;
		}
		// Group other standard objects to this one
		if(Toolbox.GetComponent<TBInputManager>().isGrouping && (Time.time - camScript.lastGestureTime) > 0.25f && camScript.target.gameObject != this.gameObject)
		{
			// Enabled sub-bounds mark this object as already grouped, so the same tap toggles: it
			// attaches when they are off and detaches when they are on.
			if(!GetComponent<calculateSubBounds>().boundsEnabled)
			{
				GetComponent<stdObjectMenuActions>().AudioGroup.Play();
				parent = null;
				GetComponent<calculateSubBounds>().enableBoundingBox();
				parent = camScript.target;
				// Taking the snapshot now makes the first following Update measure change from the
				// moment of grouping.
				parentLastPosition = parent.localPosition;
				parentLastRotation = parent.rotation;
				parentLastScale = parent.localScale;
				
				// A locked object keeps its reduced menu, so slot 0 is not set to Ungroup.
				if(!isLocked)
				{
					PieMenu[] pieMenuList = GetComponents<PieMenu>();
					foreach(PieMenu pieMenu in pieMenuList)
					{
						if(pieMenu.menuName == "MainMenu")
						{
							Texture2D tx2d = Resources.Load("icon-ungroup") as Texture2D;
							pieMenu.icons[0] = tx2d;
							pieMenu.commands[0] = "Ungroup";
						}
					}
				}
			}
			else
			{
				// Ungrouping restores slot 0 to GroupMenu whether or not the object is locked.
				GetComponent<stdObjectMenuActions>().AudioUngroup.Play();
				//Ungroup
				GetComponent<calculateSubBounds>().disableBoundingBox();
				parent = null;
				
				PieMenu[] pieMenuList = GetComponents<PieMenu>();
				foreach(PieMenu pieMenu in pieMenuList)
				{
					if(pieMenu.menuName == "MainMenu")
					{
						Texture2D tx2d = Resources.Load("icon-group") as Texture2D;
						pieMenu.icons[0] = tx2d;
						pieMenu.commands[0] = "GroupMenu";
					}
				}
			}
			// A grouping tap ends here without selecting the object.
			return;
		}
		
		// Finger-ups are ignored while a menu is open, when supressFingerUp is set by a drag or by
		// a long press on the current target, or within 0.25 s of the last gesture. Clearing the
		// flag means only one finger-up is swallowed.
		if(Toolbox.GetComponent<TBInputManager>().inMenu || supressFingerUp || (Time.time - camScript.lastGestureTime) < 0.25f)
		{
			supressFingerUp = false;
			return;
		}

		// Disable Counter-Child's Active Bounds
		GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
		foreach(GameObject go in objects)
		{
			// Objects grouped under this one show their sub-bounds; every other tagged object has
			// its sub-bounds hidden.
			if(go.GetComponent<stdObject>().parent == transform && go != gameObject)
			{
				go.GetComponent<calculateSubBounds>().enableBoundingBox();
			}
			else
			{
				go.GetComponent<calculateSubBounds>().disableBoundingBox();
			}
		}
		
		// The previous target's main bounds are hidden. The tag check covers targets that are not
		// tagged stdObject.
		if(camScript.target.tag == "stdObject")
		{
			camScript.target.GetComponent<calculateBounds>().disableBoundingBox();
		}
		// A first tap selects this object without moving the camera. A tap on the object that is
		// already selected refocuses on it and reloads its pie menu.
		if(camScript.target != transform)
		{
			AudioSelect.Play();
			// Set a new target
			camScript.setNewTargetNoFocus(transform);
			
			camScript.ResetPanning();
		}
		else
		{
			AudioDrag.Play();
			// If it's already the target - then center on it (this also RESETS the bounding box back to normal colours)
			camScript.ResetFocus();
			camScript.ResetPanning();
			GetComponent<PieMenu>().load();
		}
		gameObject.GetComponent<calculateBounds>().enableBoundingBox();
	}

	// Function called when the  finger touches the control
	void OnFingerDown()
	{
		// Touching a different object while in Y drag mode returns to collider dragging.
		if(Toolbox.GetComponent<TBInputManager>().dragPlaneType == TBInputManager.DragPlaneType.Y
		&& mainCam.GetComponent<TBDragOrbit>().target != transform)
		{
			Toolbox.GetComponent<TBInputManager>().dragPlaneType = TBInputManager.DragPlaneType.UseCollider;
		}

		// A fresh touch clears any earlier suppression so the coming finger-up can be handled.
		supressFingerUp = false;
	}


	// Function called when long pressed
	void OnFingerLongPress()
	{
		// A long press does nothing in grouping mode, on a locked object, or while the file window
		// is open.
		if(Toolbox.GetComponent<TBInputManager>().isGrouping || isLocked || GameObject.Find("Instance").GetComponent<FileBrowser>().fileWindowOpen)
		{
			return;
		}

		AudioSelect.Play();
		
		// deactivate other child menu
		GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
		foreach(GameObject go in objects)
		{
			go.GetComponent<calculateBounds>().disableBoundingBox();
			go.GetComponent<calculateSubBounds>().disableBoundingBox();
			if(go.GetComponent<stdObject>().parent == transform && go != gameObject)
			{
				// Gravity is switched off on every object grouped under this one.
				go.rigidbody.useGravity = false;
				go.GetComponent<calculateSubBounds>().enableBoundingBox();
			}
		}
		gameObject.GetComponent<calculateBounds>().enableBoundingBox();
		
		if(mainCam.GetComponent<TBDragOrbit>().target.name == name)
		{
			// make the user lift hand first then down again to drag - to avoid accidental drag
			supressFingerUp = true;
		}

		// A long press toggles raise mode. In Y mode it goes back to collider dragging; otherwise
		// it switches to Y dragging and turns off this object's gravity.
		if(Toolbox.GetComponent<TBInputManager>().dragPlaneType == TBInputManager.DragPlaneType.Y)
		{
			Toolbox.GetComponent<TBInputManager>().dragPlaneType = TBInputManager.DragPlaneType.UseCollider;
			this.HUD.GetComponent<HUD>().showStopRaiseMessage = true;
		}
		else
		{
			this.HUD.GetComponent<HUD>().showStartRaiseMessage = true;
			rigidbody.useGravity = false;
			Toolbox.GetComponent<TBInputManager>().dragPlaneType = TBInputManager.DragPlaneType.Y;
		}
		// In both cases MainMenu slot 1 becomes GravityOn, even when raise mode is being left.
		PieMenu[] pieMenuList = GetComponents<PieMenu>();
			Texture2D tx2d = Resources.Load("icon-gravityon") as Texture2D;
			foreach(PieMenu pieMenu in pieMenuList)
			{
				if(pieMenu.menuName == "MainMenu")
				{
					pieMenu.icons[1] = tx2d;
					pieMenu.commands[1] = "GravityOn";
				}
			}
	}

	// Function called when the script manager detects a finger beginning to drag
	void OnDragBegin()
	{
		// inAction tells the Update of grouped children to follow this object's transform changes
		// for as long as the drag lasts.
		inAction = true;
		
		// Deactivate old bounding box enabled
		GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
		foreach(GameObject go in objects)
		{
			go.GetComponent<calculateBounds>().disableBoundingBox();
			go.GetComponent<calculateSubBounds>().disableBoundingBox();
			if(go.GetComponent<stdObject>().parent == transform && go != gameObject)
			{
				go.GetComponent<calculateSubBounds>().enableBoundingBox();
			}
		}
		gameObject.GetComponent<calculateBounds>().enableBoundingBox();
		
		TBDragOrbit camScript = mainCam.GetComponent<TBDragOrbit>();
		camScript.setNewTargetNoFocus(transform);
		// Orbit control stays off until OnDragEnd turns it back on.
		mainCam.GetComponent<TBDragOrbit>().enabled = false;
	}

	// Function called when the script manager detects a finger dragging
	void OnDragMove()
	{
		TBDragOrbit camScript = mainCam.GetComponent<TBDragOrbit>();
		camScript.targetObject();
		
		// Setting supressFingerUp and lastGestureTime here makes OnFingerUp ignore the lift that
		// ends this drag.
		supressFingerUp = true;
		camScript.lastGestureTime = Time.time;
	}

	// Function called when the script manager detects a finger lifting
	void OnDragEnd()
	{
		AudioDrag.Play();
		inAction = false;
		mainCam.GetComponent<TBDragOrbit>().enabled = true;
		TBDragOrbit camScript = mainCam.GetComponent<TBDragOrbit>();
		// Stamping the time at drag end starts the 0.25 s window in which OnFingerUp ignores taps
		// and grouping.
		camScript.lastGestureTime = Time.time;
	}

	public void primeClone()
	{
		// parent must be non-null before this is called; its current transform becomes the
		// snapshot.
		parentLastPosition = parent.localPosition;
		parentLastRotation = parent.rotation;
		parentLastScale = parent.localScale;
	}

	void Update()
	{
		// Runs only for grouped objects; an object whose parent is itself is skipped.
		if(parent != null && parent != transform)
		{
			// Sub-bounds mirror the parent's main bounds every frame.
			if(parent.gameObject.GetComponent<calculateBounds>().boundsEnabled)
			{
				GetComponent<calculateSubBounds>().enableBoundingBox();
			}
			else if(GetComponent<calculateSubBounds>().boundsEnabled)
			{
				GetComponent<calculateSubBounds>().disableBoundingBox();
			}
			
			
			// Follows the parent only while the parent is being dragged and this object is not
			// locked.
			if(parent.gameObject.GetComponent<stdObject>().inAction && !isLocked)
			{
				if(parent.localPosition != parentLastPosition)
				{
					// Position follows the parent's frame-to-frame offset: if the parent moves
					// from (1,0,0) to (1.5,0,0), this object also moves +0.5 on x.
					transform.localPosition += parent.localPosition - parentLastPosition;
				}
				if(parent.rotation != parentLastRotation)
				{
					// The difference in Euler angles is added to this object's own angles, so it
					// turns in place rather than around the parent's pivot.
					transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + (parent.rotation.eulerAngles - parentLastRotation.eulerAngles));
				}
				if(parent.localScale != parentLastScale)
				{
					// Each scale axis is multiplied by the parent's ratio on that axis: if the
					// parent's x scale goes from 2 to 3, a child x scale of 1 becomes 1.5.
					Vector3 tmp = transform.localScale;
					if(parent.localScale.x != parentLastScale.x)
					{
						tmp.x = transform.localScale.x * (parent.localScale.x / parentLastScale.x);
					}
					if(parent.localScale.y != parentLastScale.y)
					{
						tmp.y = transform.localScale.y * (parent.localScale.y / parentLastScale.y);
					}
					if(parent.localScale.z != parentLastScale.z)
					{
						tmp.z = transform.localScale.z * (parent.localScale.z / parentLastScale.z);
					}
					transform.localScale = tmp;
				}
			}
			
			// The snapshot is refreshed every frame, even when not following, so a drag that
			// starts later measures only its own motion.
			parentLastPosition = parent.localPosition;
			parentLastRotation = parent.rotation;
			parentLastScale = parent.localScale;
		}
	}

	void OnCollisionEnter(Collision collisions)
	{
		ContactPoint[] contacts = collisions.contacts;
		// Play is called once per contact point. Contact with another object of the same tag plays
		// the bump sound, contact with the object named Floor plays the floor sound, and both
		// vibrate when a TransitionManager exists.
		foreach(ContactPoint col in contacts)
		{
			if(col.otherCollider.tag == gameObject.tag)
			{
				AudioBump.Play();
				if(TransManager != null)
					TransManager.GetComponent<vibrate>().defaultVibrate();
			}
			else if(col.otherCollider.name == "Floor")
			{
				AudioFloor.Play();
				if(TransManager != null)
					TransManager.GetComponent<vibrate>().defaultVibrate();
			}
		}
	}
}
