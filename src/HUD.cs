/*
 * Draws the on-screen controls and timed notices with Unity's immediate-mode GUI: three
 * camera-view buttons, a lock-all toggle, a gravity-all toggle, and text boxes driven by many
 * public show flags. While a flag is true, OnGUI draws its box and starts a coroutine that sets
 * the flag false after a fixed wait, so other code only has to raise a flag to show a notice.
 * Camera, lock and gravity controls, and most object notices, appear only while the
 * TransitionManager object exists, the game isn't paused and the menu isn't fading. The lock and
 * gravity buttons also need at least one object tagged stdObject, and they rewrite those objects'
 * rigidbodies and MainMenu pie-menu slots. Awake must run before OnGUI so the icons and the
 * manager reference are set.
 */
using UnityEngine;
using System.Collections;
using System;
/// <summary>
/// One component holds all HUD state: OnGUI reads each show flag and the matching _wait coroutine
/// below clears it.
/// </summary>
public class  HUD : MonoBehaviour {
/// <summary>
/// The three camera icons are replaced at runtime from Resources, so the active view shows its
/// selected icon and the other two show their unselected ones.
/// </summary>
public Texture2D cameraTopTexture;
public Texture2D cameraSideTexture;
public Texture2D cameraPerspTexture;
/// <summary>
/// The lock button shows lockObjects while objects are unlocked and unlockObjects while they are
/// locked, so the icon names the action the next tap performs; currentTextureLock holds whichever
/// icon is showing.
/// </summary>
public Texture lockObjects;
public Texture unlockObjects;
private Texture currentTextureLock;
/// <summary>
/// Global lock state flipped by the lock button; that button also overwrites stdObject.isLocked on
/// every tagged object to match.
/// </summary>
public bool isLocked = false;
private bool showLockMessage = false;
private bool showUnlockMessage = false;
/// <summary>
/// Same pattern as the lock icons: gravityOff is shown while isGravity is true, because the next
/// tap turns gravity off.
/// </summary>
public Texture gravityOn;
public Texture gravityOff;
private Texture currentTextureGravity;
public bool isGravity = true;
private bool showGravityOnMessage = false;
private bool showGravityOffMessage = false;
/// <summary>
/// This class never sets these notice flags to true. It only draws them and clears them through the
/// matching _wait coroutine.
/// </summary>
public bool showCloneMessage = false;
public bool showDeleteMessage = false;
public bool showRotateMessage = false;
public bool showScaleMessage = false;
public bool showLockOneMessage = false;
public bool showUnlockOneMessage = false;
public bool showGravityOnOneMessage = false;
public bool showGravityOffOneMessage = false;
public bool showStartRaiseMessage = false;
public bool showStopRaiseMessage = false;
public bool showCamSideMessage = false;
public bool showCamTopMessage = false;
public bool showCamPerspMessage = false;
public bool showCubeMessage = false;
public bool showSphereMessage = false;
public bool showConeMessage = false;
public bool showPlaneMessage = false;
public bool showPyramidMessage = false;
public bool showPrismMessage = false;
public bool showTubeMessage = false;
public bool showCylinderMessage = false;
public bool showSliceMessage = false;
public bool showGroupMessage = false;
public bool showUngroupMessage = false;
public bool showUngroupAllMessage = false;
public bool showGroupAddMessage = false;
public bool showGroupSetMessage = false;
public bool showKillMessage = false;
public bool showLoadedMessage = false;
/// <summary>
/// showLoadingMessage and showOBJLoadMessage start no timer in OnGUI, so they stay on screen until
/// outside code sets them false.
/// </summary>
public bool showLoadingMessage = false;
public bool showLoadFailedMessage = false;
public bool showSavedMessage = false;
public bool showSaveFailedMessage = false;
public bool showOBJLoadMessage = false;
public bool showOBJLoadFailedMessage = false;
/// <summary>
/// Of these three PRO flags, only showPROMessage starts a timer in OnGUI (5 s); the save and export
/// variants stay drawn until cleared from outside.
/// </summary>
public bool showPROMessage = false;
public bool showPROSaveMessage = false;
public bool showPROExportMessage = false;
public bool showNothingSaveMessage = false;
public bool showNothingExportMessage = false;
public bool showExportedMessage = false;
public bool showSphereExportMessage = false;
/// <summary>
/// Shared style for every notice box.
/// </summary>
public GUIStyle messageStyle;
/// <summary>
/// Awake overwrites any inspector value with a lookup by name. If the result is null, OnGUI skips
/// the whole block of camera, lock and gravity controls.
/// </summary>
public GameObject TransManager;
/// <summary>
/// The lock button plays AudioLock, the gravity and free-camera buttons play AudioSelect, and the
/// side and top camera buttons play AudioDrag.
/// </summary>
public AudioSource AudioLock;
public AudioSource AudioSelect;
public AudioSource AudioDrag;
/// <summary>
/// Forces isGravity true whatever the inspector holds and picks the starting icons to match:
/// gravityOff for gravity on, and lockObjects because isLocked starts false.
/// </summary>
private void Awake () { 
isGravity = true;
currentTextureGravity = gravityOff;
currentTextureLock = lockObjects;
// GameObject.Find returns null when no active object has this name.
TransManager = GameObject.Find("TransitionManager");
}
/// <summary>
/// Tunes the gesture defaults for finger index 0 only: a long press after 0.5 s, a tap move
/// tolerance of 50, and at most 0.4 s between taps of a multi-tap.
/// </summary>
void Start() { 
	FingerGestures.Defaults.Fingers[0].LongPress.Duration = 0.5f;
	FingerGestures.Defaults.Fingers[0].Tap.MoveTolerance = 50f;
	FingerGestures.Defaults.Fingers[0].Tap.MaxDelayBetweenTaps = 0.4f;
}
/// <summary>
/// Unity can call OnGUI several times per frame for layout, repaint and input events, so a raised
/// flag starts a new wait coroutine on every call. The flag goes false when the first of those
/// timers ends, about its wait after the box first appeared. If the flag is raised again within
/// that wait, an older timer can clear it early.
/// </summary>
void OnGUI () {
	// Top-centre boxes are 660 wide and start at width/2-330. On a 1280-wide screen that is x=310
	// to 970, centred on 640. This first group of scene and file notices is drawn even while
	// paused or fading.
	if (showSphereExportMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Can't export just one sphere-type object", messageStyle); StartCoroutine(_waitSphereExportMessage()); }	
	if (showExportedMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "OBJ exported to " + Application.persistentDataPath, messageStyle); StartCoroutine(_waitExported());	}
	if (showNothingExportMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Nothing to export", messageStyle); StartCoroutine(_waitNothingExportMessage()); }	
	if (showNothingSaveMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Nothing to save", messageStyle); StartCoroutine(_waitNothingSaveMessage()); }
	if (showPROExportMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "OBJ export disabled, please purchase Sketcher3D PRO!", messageStyle);	}
	if (showPROSaveMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Saving disabled, please purchase Sketcher3D PRO!", messageStyle);	}
	if (showPROMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Object limit reached, please purchase Sketcher3D PRO!", messageStyle); StartCoroutine(_waitPROMessage()); }
	if (showLoadingMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Loading scene, please be patient...", messageStyle); }
	// Bottom-left boxes sit at y = height-64 and are 54 tall, leaving a 10-pixel margin below.
	// Their widths are sized by hand to each text.
	if (showOBJLoadMessage) {GUI.Box(new Rect(10, Screen.height-64, 400, 54), "Attempting to load OBJ, please wait...", messageStyle); }
	if (showOBJLoadFailedMessage) {GUI.Box(new Rect(10, Screen.height-64, 560, 54), "Unable to load OBJ, simplify or re-export model", messageStyle); StartCoroutine(_waitOBJLoadFailed()); }
	if (showLoadedMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Scene loaded", messageStyle); StartCoroutine(_waitLoaded());	}
	if (showLoadFailedMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Could not load scene, check path and file integrigy", messageStyle); StartCoroutine(_waitLoadFailed());	}
	if (showSavedMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Scene saved to " + Application.persistentDataPath, messageStyle); StartCoroutine(_waitSaved()); }
	if (showSaveFailedMessage) {GUI.Box(new Rect(Screen.width/2-330, 10, 660, 50), "Could not save scene, ensure write access to path", messageStyle); StartCoroutine(_waitSaveFailed()); }
	// Both TransitionManager and ingameMenu must be components of the found object, because their
	// fields are read directly from the GetComponent results.
	if (TransManager != null && TransManager.GetComponent<TransitionManager>().gamePaused == false && TransManager.GetComponent<ingameMenu>().isFading == false) {
		// The camera buttons form an L in the bottom-right corner: side at (w-120, h-60), top at
		// (w-60, h-120) and free at (w-60, h-60). They are 50-pixel squares with 10-pixel gaps.
		if (GUI.Button(new Rect(Screen.width-120, Screen.height-60, 50, 50), cameraSideTexture)) {
			AudioDrag.Play();
			// Equal min and max pitch with clamping on pins the orbit pitch at 0 degrees. The drag
			// handler then runs with a zero delta, so no user movement is added.
			Camera.main.GetComponent<TBDragOrbit>().minPitch = 0.0f;
			Camera.main.GetComponent<TBDragOrbit>().maxPitch = 0.0f;
			Camera.main.GetComponent<TBDragOrbit>().clampPitchAngle = true;
			Camera.main.GetComponent<TBDragOrbit>().FingerGestures_OnDragMove(new Vector2(0,0), new Vector2(0,0));
			Camera.main.GetComponent<TBDragOrbit>().ResetPanning();
			// The chosen view gets the icon without the "unsel" suffix and the other two get their
			// unsel versions. The top and free buttons follow the same pattern.
			cameraSideTexture = Resources.Load("icon-camside") as Texture2D;
			cameraPerspTexture = Resources.Load("icon-camperspunsel") as Texture2D;
			cameraTopTexture = Resources.Load("icon-camtopunsel") as Texture2D;
			showCamSideMessage = true;
		}
		if (GUI.Button(new Rect(Screen.width-60, Screen.height-120, 50, 50), cameraTopTexture)) {
			AudioDrag.Play();
			// Same as the side view, but the pitch is pinned at 90 degrees.
			Camera.main.GetComponent<TBDragOrbit>().minPitch = 90.0f;
			Camera.main.GetComponent<TBDragOrbit>().maxPitch = 90.0f;
			Camera.main.GetComponent<TBDragOrbit>().clampPitchAngle = true;
			Camera.main.GetComponent<TBDragOrbit>().FingerGestures_OnDragMove(new Vector2(0,0), new Vector2(0,0));
			Camera.main.GetComponent<TBDragOrbit>().ResetPanning();
			cameraSideTexture = Resources.Load("icon-camsideunsel") as Texture2D;
			cameraPerspTexture = Resources.Load("icon-camperspunsel") as Texture2D;
			cameraTopTexture = Resources.Load("icon-camtop") as Texture2D;
			showCamTopMessage = true;
		}
		if (GUI.Button(new Rect(Screen.width-60, Screen.height-60, 50, 50), cameraPerspTexture)) {
			AudioSelect.Play();
			// Clamping is turned off, and minPitch and maxPitch keep whatever a fixed view last
			// set.
			Camera.main.GetComponent<TBDragOrbit>().clampPitchAngle = false;
			Camera.main.GetComponent<TBDragOrbit>().targetObject();
			Camera.main.GetComponent<TBDragOrbit>().ResetPanning();
			cameraSideTexture = Resources.Load("icon-camsideunsel") as Texture2D;
			cameraPerspTexture = Resources.Load("icon-campersp") as Texture2D;
			cameraTopTexture = Resources.Load("icon-camtopunsel") as Texture2D;
			showCamPerspMessage = true;
		}
		// These object notices are drawn, and their timers started, only inside the gate. A flag
		// raised while paused or fading therefore waits and appears once the gate opens.
		if (showCamTopMessage) {GUI.Box(new Rect(10, Screen.height-64, 226, 54), "Top camera enabled", messageStyle); StartCoroutine(_waitCamTop()); }	
		if (showCamSideMessage) {GUI.Box(new Rect(10, Screen.height-64, 236, 54), "Side camera enabled", messageStyle); StartCoroutine(_waitCamSide()); }
		if (showCamPerspMessage) {GUI.Box(new Rect(10, Screen.height-64, 236, 54), "Free camera enabled", messageStyle); StartCoroutine(_waitCamPersp()); }
		if (showCubeMessage) {GUI.Box(new Rect(10, Screen.height-64, 160, 54), "Cube created", messageStyle);	StartCoroutine(_waitCube());	}		
		if (showTubeMessage) {GUI.Box(new Rect(10, Screen.height-64, 158, 54), "Tube created", messageStyle);	StartCoroutine(_waitTube());	}	
		if (showSphereMessage) {GUI.Box(new Rect(10, Screen.height-64, 178, 54), "Sphere created", messageStyle);	StartCoroutine(_waitSphere());	}	
		if (showPyramidMessage) {GUI.Box(new Rect(10, Screen.height-64, 190, 54), "Pyramid created", messageStyle);	StartCoroutine(_waitPyramid());	}	
		if (showPrismMessage) {GUI.Box(new Rect(10, Screen.height-64, 164, 54), "Prism created", messageStyle);	StartCoroutine(_waitPrism());	}	
		if (showPlaneMessage) {GUI.Box(new Rect(10, Screen.height-64, 160, 54), "Plane created", messageStyle);		StartCoroutine(_waitPlane());	}	
		if (showCylinderMessage) {GUI.Box(new Rect(10, Screen.height-64, 185, 54), "Cylinder created", messageStyle);	StartCoroutine(_waitCylinder());	}	
		if (showConeMessage) {GUI.Box(new Rect(10, Screen.height-64, 158, 54), "Cone created", messageStyle);	StartCoroutine(_waitCone());	}	
		if (showDeleteMessage) {GUI.Box(new Rect(10, Screen.height-64, 170, 54), "Object deleted", messageStyle);	StartCoroutine(_waitDelete());	}	
		if (showSliceMessage) {GUI.Box(new Rect(10, Screen.height-64, 300, 54), "Tilt device to adjust slice plane", messageStyle); StartCoroutine(_waitSlice()); }
		if (showKillMessage) {GUI.Box(new Rect(10, Screen.height-64, 430, 54), "Object deleted as it fell through the floor!", messageStyle);	StartCoroutine(_waitKill());	}	
		// The tagged-object lookup runs on every OnGUI call. With no tagged objects the method
		// returns here, so the lock and gravity buttons and every notice below (lock, gravity,
		// clone, group and others) are neither drawn nor timed until an object exists.
		GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
		if (objects.Length == 0) return;
		// The two blocks below test the value after the flip, so exactly one of them runs per tap.
		if (GUI.Button(new Rect(10, 10, 50, 50), currentTextureLock)) {
			AudioLock.Play();
			isLocked = !isLocked;
			if (isLocked) {
				for (int i = 0; i < objects.Length; i++) {
					// FreezeAll blocks every position and rotation axis on the rigidbody.
					objects[i].rigidbody.constraints = RigidbodyConstraints.FreezeAll;
					objects[i].GetComponent<stdObject>().isLocked = true;
					// Only pie menus named MainMenu are rewritten. Their icons and commands must
					// have at least eight entries, because indices 0 to 7 are written.
					PieMenu[] pieMenus = objects[i].GetComponents<PieMenu>() ;
					for (int w = 0; w < pieMenus.Length; ++w) {
						if (pieMenus[w].menuName=="MainMenu") {
							// Locked layout: slot 3 becomes Unlock, and slots 0 to 2 and 4 to 7
							// get icon-null and an empty command, so slot 3 is the only one left
							// with a command.
							Texture2D currentButton = Resources.Load("icon-unlock") as Texture2D;
							pieMenus[w].icons[3] = currentButton;
							pieMenus[w].commands[3] = "Unlock";
							Texture2D removeButton = Resources.Load("icon-null") as Texture2D;
							pieMenus[w].icons[0] = removeButton;
							pieMenus[w].icons[1] = removeButton;
							pieMenus[w].icons[2] = removeButton;
							pieMenus[w].icons[4] = removeButton;
							pieMenus[w].icons[5] = removeButton;
							pieMenus[w].icons[6] = removeButton;
							pieMenus[w].icons[7] = removeButton;
							pieMenus[w].commands[0] = string.Empty;
							pieMenus[w].commands[1] = string.Empty;
							pieMenus[w].commands[2] = string.Empty;
							pieMenus[w].commands[4] = string.Empty;
							pieMenus[w].commands[5] = string.Empty;
							pieMenus[w].commands[6] = string.Empty;
							pieMenus[w].commands[7] = string.Empty;
						}
					}
				}
			currentTextureLock = unlockObjects;
			showLockMessage = true;
			}
			if (!isLocked) {
			for (int i = 0; i < objects.Length; i++) {
					// Constraints are set to None, not returned to whatever they were before
					// locking.
					objects[i].rigidbody.constraints = RigidbodyConstraints.None;
					objects[i].GetComponent<stdObject>().isLocked = false;
					PieMenu[] pieMenus = objects[i].GetComponents<PieMenu>() ;
					for (int w = 0; w < pieMenus.Length; ++w) {
						if (pieMenus[w].menuName=="MainMenu") {
							// Unlocked layout: 0 group or ungroup, 1 gravity, 2 Delete, 3 Lock, 4
							// Clone, 5 RotateAxisMenu, 6 ColourMenu, 7 ScaleAxisMenu.
							Texture2D currentButton = Resources.Load("icon-lock") as Texture2D;
							pieMenus[w].icons[3] = currentButton;
							pieMenus[w].commands[3] = "Lock";
							currentButton = Resources.Load("icon-delete") as Texture2D;
							pieMenus[w].icons[2] = currentButton;
							currentButton = Resources.Load("icon-clone") as Texture2D;
							pieMenus[w].icons[4] = currentButton;
							currentButton = Resources.Load("icon-rotate") as Texture2D;
							pieMenus[w].icons[5] = currentButton;
							currentButton = Resources.Load("icon-colour") as Texture2D;
							pieMenus[w].icons[6] = currentButton;
							currentButton = Resources.Load("icon-scale") as Texture2D;
							pieMenus[w].icons[7] = currentButton;
							// An object whose stdObject.parent is set is treated as grouped and
							// offered Ungroup; any other object is offered GroupMenu.
							if (objects[i].GetComponent<stdObject>().parent != null) {
								currentButton = Resources.Load("icon-ungroup") as Texture2D;
								pieMenus[w].icons[0] = currentButton;
								pieMenus[w].commands[0] = "Ungroup";
							} else {
								currentButton = Resources.Load("icon-group") as Texture2D;
								pieMenus[w].icons[0] = currentButton;
								pieMenus[w].commands[0] = "GroupMenu";
							}
							// Slot 1 offers the opposite of the rigidbody's current gravity. For
							// example, useGravity true gives GravityOff. Reading the live state
							// keeps the slot correct even after gravity changed while the object
							// was locked.
							if (objects[i].rigidbody.useGravity) {
								currentButton = Resources.Load("icon-gravityoff") as Texture2D;
								pieMenus[w].icons[1] = currentButton;
								pieMenus[w].commands[1] = "GravityOff";
							} else {
								currentButton = Resources.Load("icon-gravityon") as Texture2D;
								pieMenus[w].icons[1] = currentButton;
								pieMenus[w].commands[1] = "GravityOn";
							}
							pieMenus[w].commands[2] = "Delete";
							pieMenus[w].commands[4] = "Clone";
							pieMenus[w].commands[5] = "RotateAxisMenu";
							pieMenus[w].commands[6] = "ColourMenu";
							pieMenus[w].commands[7] = "ScaleAxisMenu";
							
						}
					}
				}
			currentTextureLock = lockObjects;
			showUnlockMessage = true;
			}
			
		}
		// The gravity button sits at the top right (w-60, 10). It changes only objects whose
		// stdObject.isLocked is false. With three objects and one locked, turning gravity off
		// clears useGravity on two; the locked one keeps its gravity and its blank slot 1 until it
		// is unlocked.
		if (GUI.Button(new Rect(Screen.width-60, 10, 50, 50), currentTextureGravity)) {
			AudioSelect.Play();
			isGravity = !isGravity;
			if (isGravity) {
				for (int i = 0; i < objects.Length; i++) {
						if (!objects[i].GetComponent<stdObject>().isLocked) {
						objects[i].rigidbody.useGravity = true;
						PieMenu[] pieMenus = objects[i].GetComponents<PieMenu>() ;
						for (int w = 0; w < pieMenus.Length; ++w) {
							if (pieMenus[w].menuName=="MainMenu") {
							Texture2D currentButton = Resources.Load("icon-gravityoff") as Texture2D;
							pieMenus[w].icons[1] = currentButton;
							pieMenus[w].commands[1] = "GravityOff";
							}
						}
					}
				}
			// Gravity is now on, so the icon offers turning it off.
			currentTextureGravity = gravityOff;
			showGravityOnMessage = true;
			}
			if (!isGravity) {
			for (int i = 0; i < objects.Length; i++) {
					if (!objects[i].GetComponent<stdObject>().isLocked) {
						objects[i].rigidbody.useGravity = false;
						PieMenu[] pieMenus = objects[i].GetComponents<PieMenu>() ;
						for (int w = 0; w < pieMenus.Length; ++w) {
							if (pieMenus[w].menuName=="MainMenu") {
							Texture2D currentButton = Resources.Load("icon-gravityon") as Texture2D;
							pieMenus[w].icons[1] = currentButton;
							pieMenus[w].commands[1] = "GravityOn";
							}
						}
					}
				}
			// Gravity is now off, so the icon offers turning it back on.
			currentTextureGravity = gravityOn;
			showGravityOffMessage = true;
			}
		}
		// Lock notices start at x=67, just right of the 50-wide lock button at x=10.
		if (showLockMessage) {GUI.Box(new Rect(67, 8, 200, 54), "All objects locked", messageStyle);	StartCoroutine(_waitFadeLock());	}
		if (showUnlockMessage) {GUI.Box(new Rect(67, 8, 220, 54), "All objects unlocked", messageStyle);	StartCoroutine(_waitFadeUnlock());	}
		if (showStartRaiseMessage) {GUI.Box(new Rect(10, Screen.height-64, 575, 54), "Vertical movement enabled for object (gravity disabled)", messageStyle);	StartCoroutine(_waitStartRaise());	}
		if (showStopRaiseMessage) {GUI.Box(new Rect(10, Screen.height-64, 610, 54), "Vertical movement disabled for object (gravity still disabled)", messageStyle);	StartCoroutine(_waitStopRaise());	}
		// Global gravity boxes span w-468 to w-68, ending 8 pixels left of the gravity button at
		// w-60.
		if (showGravityOnMessage) {GUI.Box(new Rect(Screen.width-468, 8, 400, 54), "Gravity enabled for all unlocked objects", messageStyle); StartCoroutine(_waitGravityOn()); }
		if (showGravityOffMessage) {GUI.Box(new Rect(Screen.width-468, 8, 400, 54), "Gravity disabled for all unlocked objects", messageStyle); StartCoroutine(_waitGravityOff()); }
		// Per-object notices share the bottom-left slot, so if several flags are up at once their
		// boxes overlap.
		if (showGravityOnOneMessage) {GUI.Box(new Rect(10, Screen.height-64, 285, 54), "Gravity enabled for object", messageStyle); StartCoroutine(_waitGravityOnOne()); }
		if (showGravityOffOneMessage) {GUI.Box(new Rect(10, Screen.height-64, 285, 54), "Gravity disabled for object", messageStyle); StartCoroutine(_waitGravityOffOne()); }
		if (showCloneMessage) {GUI.Box(new Rect(10, Screen.height-64, 166, 54), "Object cloned", messageStyle);	StartCoroutine(_waitClone());	}
		if (showLockOneMessage) {GUI.Box(new Rect(10, Screen.height-64, 162, 54), "Object locked", messageStyle);	StartCoroutine(_waitLockOne());	}
		if (showUnlockOneMessage) {GUI.Box(new Rect(10, Screen.height-64, 185, 54), "Object unlocked", messageStyle); StartCoroutine(_waitUnlockOne()); }
		if (showRotateMessage) {GUI.Box(new Rect(10, Screen.height-64, 222, 54), "Tilt device to rotate", messageStyle); StartCoroutine(_waitRotate()); }
		if (showScaleMessage) {GUI.Box(new Rect(10, Screen.height-64, 218, 54), "Tilt device to scale", messageStyle); StartCoroutine(_waitScale()); }
		if (showGroupMessage) {GUI.Box(new Rect(10, Screen.height-64, 255, 54), "Select objects to group", messageStyle); StartCoroutine(_waitGroup()); }
		if (showUngroupMessage) {GUI.Box(new Rect(10, Screen.height-64, 205, 54), "Object ungrouped", messageStyle); StartCoroutine(_waitUngroup()); }
		if (showUngroupAllMessage) {GUI.Box(new Rect(10, Screen.height-64, 185, 54), "Group removed", messageStyle); StartCoroutine(_waitUngroupAll()); }
		if (showGroupAddMessage) {GUI.Box(new Rect(10, Screen.height-64, 180, 54), "Object grouped", messageStyle); StartCoroutine(_waitGroupAdd()); }
		if (showGroupSetMessage) {GUI.Box(new Rect(10, Screen.height-64, 170, 54), "Group created", messageStyle); StartCoroutine(_waitGroupSet()); }

	}
}

/// <summary>
/// Each wait coroutine sleeps in scaled game time, because WaitForSeconds follows Time.timeScale,
/// and then clears one flag. Lock notices use 1.5 s.
/// </summary>
IEnumerator _waitFadeLock() {
		yield return new WaitForSeconds(1.5f);
		showLockMessage = false;
	}

IEnumerator _waitFadeUnlock() {
		yield return new WaitForSeconds(1.5f);
		showUnlockMessage = false;
	}

/// <summary>
/// Raise notices stay 2 s.
/// </summary>
IEnumerator _waitStartRaise() {
		yield return new WaitForSeconds(2f);
		showStartRaiseMessage = false;
	}

IEnumerator _waitStopRaise() {
		yield return new WaitForSeconds(2f);
		showStopRaiseMessage = false;
	}

/// <summary>
/// The global gravity notices also stay 2 s, longer than the 1.5 s per-object gravity notices
/// below.
/// </summary>
IEnumerator _waitGravityOn() {
		yield return new WaitForSeconds(2f);
		showGravityOnMessage = false;
	}
	
IEnumerator _waitGravityOff() {
		yield return new WaitForSeconds(2f);
		showGravityOffMessage = false;
	}
	
IEnumerator _waitGravityOnOne() {
		yield return new WaitForSeconds(1.5f);
		showGravityOnOneMessage = false;
	}
	
IEnumerator _waitGravityOffOne() {
		yield return new WaitForSeconds(1.5f);
		showGravityOffOneMessage = false;
	}
	
/// <summary>
/// Clone, delete, rotate, scale and per-object lock notices each stay 1.5 s.
/// </summary>
IEnumerator _waitClone() {
		yield return new WaitForSeconds(1.5f);
		showCloneMessage = false;
	}

IEnumerator _waitDelete() {
		yield return new WaitForSeconds(1.5f);
		showDeleteMessage = false;
	}
	
IEnumerator _waitRotate() {
		yield return new WaitForSeconds(1.5f);
		showRotateMessage = false;
	}

IEnumerator _waitScale() {
		yield return new WaitForSeconds(1.5f);
		showScaleMessage = false;
	}

IEnumerator _waitLockOne() {
		yield return new WaitForSeconds(1.5f);
		showLockOneMessage = false;
	}

IEnumerator _waitUnlockOne() {
		yield return new WaitForSeconds(1.5f);
		showUnlockOneMessage = false;
	}

/// <summary>
/// Camera-view notices stay 1.5 s.
/// </summary>
IEnumerator _waitCamTop() {
		yield return new WaitForSeconds(1.5f);
		showCamTopMessage = false;
	}
	
IEnumerator _waitCamSide() {
		yield return new WaitForSeconds(1.5f);
		showCamSideMessage = false;
	}
	
IEnumerator _waitCamPersp() {
		yield return new WaitForSeconds(1.5f);
		showCamPerspMessage = false;
	}
	
	/// <summary>
	/// Shape-creation notices each stay 1.5 s.
	/// </summary>
	IEnumerator _waitCube() {
		yield return new WaitForSeconds(1.5f);
		showCubeMessage = false;
	}
	
	IEnumerator _waitSphere() {
		yield return new WaitForSeconds(1.5f);
		showSphereMessage = false;
	}
	
	IEnumerator _waitCone() {
		yield return new WaitForSeconds(1.5f);
		showConeMessage = false;
	}
	
	IEnumerator _waitPyramid() {
		yield return new WaitForSeconds(1.5f);
		showPyramidMessage = false;
	}

	IEnumerator _waitPrism() {
		yield return new WaitForSeconds(1.5f);
		showPrismMessage = false;
	}
	
	IEnumerator _waitTube() {
		yield return new WaitForSeconds(1.5f);
		showTubeMessage = false;
	}

	IEnumerator _waitPlane() {
		yield return new WaitForSeconds(1.5f);
		showPlaneMessage = false;
	}

	IEnumerator _waitCylinder() {
		yield return new WaitForSeconds(1.5f);
		showCylinderMessage = false;
	}

	/// <summary>
	/// Slice and group notices stay 1.5 s.
	/// </summary>
	IEnumerator _waitSlice() {
		yield return new WaitForSeconds(1.5f);
		showSliceMessage = false;
	}

	IEnumerator _waitGroup() {
		yield return new WaitForSeconds(1.5f);
		showGroupMessage = false;
	}

	IEnumerator _waitUngroup() {
		yield return new WaitForSeconds(1.5f);
		showUngroupMessage = false;
	}

	IEnumerator _waitGroupSet() {
		yield return new WaitForSeconds(1.5f);
		showGroupSetMessage = false;
	}

	IEnumerator _waitUngroupAll() {
		yield return new WaitForSeconds(1.5f);
		showUngroupAllMessage = false;
	}

	IEnumerator _waitGroupAdd() {
		yield return new WaitForSeconds(1.5f);
		showGroupAddMessage = false;
	}

	/// <summary>
	/// The notice for an object removed after falling through the floor stays 1.5 s.
	/// </summary>
	IEnumerator _waitKill() {
		yield return new WaitForSeconds(1.5f);
		showKillMessage = false;
	}

	/// <summary>
	/// Scene and file notices last longer: loaded 2 s, saved 3 s, and load or save failures 5 s.
	/// </summary>
	IEnumerator _waitLoaded() {
		yield return new WaitForSeconds(2f);
		showLoadedMessage = false;
	}

	IEnumerator _waitLoadFailed() {
		yield return new WaitForSeconds(5f);
		showLoadFailedMessage = false;
	}

	IEnumerator _waitSaved() {
		yield return new WaitForSeconds(3f);
		showSavedMessage = false;
	}

	IEnumerator _waitSaveFailed() {
		yield return new WaitForSeconds(5f);
		showSaveFailedMessage = false;
	}

	/// <summary>
	/// A failed OBJ load shows for 5 s. The matching "attempting" box has no timer of its own.
	/// </summary>
	IEnumerator _waitOBJLoadFailed() {
		yield return new WaitForSeconds(5f);
		showOBJLoadFailedMessage = false;
	}

	/// <summary>
	/// The object-limit notice stays 5 s.
	/// </summary>
	IEnumerator _waitPROMessage() {
		yield return new WaitForSeconds(5f);
		showPROMessage = false;
	}

	IEnumerator _waitPROSaveMessage() {
		yield return new WaitForSeconds(3f);
		showPROSaveMessage = false;
	}

	IEnumerator _waitPROExportMessage() {
		yield return new WaitForSeconds(3f);
		showPROExportMessage = false;
	}

	/// <summary>
	/// The nothing-to-save and nothing-to-export notices stay 1.5 s.
	/// </summary>
	IEnumerator _waitNothingSaveMessage() {
		yield return new WaitForSeconds(1.5f);
		showNothingSaveMessage = false;
	}

	IEnumerator _waitNothingExportMessage() {
		yield return new WaitForSeconds(1.5f);
		showNothingExportMessage = false;
	}

	/// <summary>
	/// The export notice, which includes the full persistentDataPath, stays 5 s.
	/// </summary>
	IEnumerator _waitExported() {
		yield return new WaitForSeconds(5f);
		showExportedMessage = false;
	}

	/// <summary>
	/// The sphere export refusal stays 1.5 s.
	/// </summary>
	IEnumerator _waitSphereExportMessage() {
		yield return new WaitForSeconds(1.5f);
		showSphereExportMessage = false;
	}
}
