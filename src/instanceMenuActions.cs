/*
 * Restores a saved scene when the scene starts, and spawns new objects in response to menu
 * commands. In Awake, if the OpenFile preference holds a path, each line of that file becomes one
 * object: it is instantiated from Resources and given its saved scale, material and gravity state.
 * Parent links and lock flags are collected in lists and applied in two later passes, once every
 * named object exists. OnSelect spawns a primitive at this object's position, names it with the
 * shared objectIndex counter, and starts _waitBeforeVisBB to show its bounds and aim the camera at
 * it. The newObj command turns off input, orbiting and the floor before asking for the file
 * window, and Update turns them back on once that window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class instanceMenuActions : MonoBehaviour
{
	/// <summary>
	/// Suffix added to each spawned object's name, then incremented: with a value of 3 the next
	/// cube is named cube_3 and the counter becomes 4. The loader's GameObject.Find passes resolve
	/// objects by these names.
	/// </summary>
	public int objectIndex;
	/// <summary>
	/// Scratch reference to the most recently instantiated object, reused by Awake, OnSelect and
	/// OpenFile.
	/// </summary>
	private GameObject tmp;
	private Camera mainCam;
	private GameObject hud;
	/// <summary>
	/// Last seen value of the FileBrowser's fileWindowOpen, so Update reacts only when it changes.
	/// </summary>
	private bool fileManOpen;
	/// <summary>
	/// Text cleared and faded out by FadeAlpha.
	/// </summary>
	private string message = String.Empty;
	private float alpha = 1f;
	/// <summary>
	/// Separator OpenFile uses to take the file name from the chosen path.
	/// </summary>
	private char pathChar = '/';

	void Awake()
	{
		hud = GameObject.Find("HUD");
		
		mainCam = Camera.main;
		tmp = (GameObject)Instantiate(Resources.Load("stdObject_cube"), transform.localPosition, Quaternion.identity);
		DestroyImmediate(tmp);
		
		// OpenFile is a one-shot request: the key is deleted at the end of this block whether or
		// not loading succeeds, so the next Awake does not load the same file again.
		if(PlayerPrefs.HasKey("OpenFile"))
		{
			hud.GetComponent<HUD>().showLoadingMessage = true;
			
			string path = PlayerPrefs.GetString("OpenFile");
			try
			{
				// Any exception while reading or parsing lands in the catch below and skips the
				// parent and lock passes, while objects already built from earlier lines stay in
				// the scene. Causes include a missing file, a line with fewer than 15 fields, bad
				// number or boolean text, or a resource that cannot be loaded.
				using (StreamReader sr = new StreamReader(path))
				{
					string line;
					// Parenting and locking wait until after the read loop because a parent named
					// on one line may only be created by a later line, and GameObject.Find can
					// resolve only objects that already exist.
					List<KeyValuePair<string, string>> goNameToParent = new List<KeyValuePair<string, string>>();
					List<KeyValuePair<string, bool>> goNameToLock = new List<KeyValuePair<string, bool>>();
					while ((line = sr.ReadLine()) != null)
					{
						// name posX posY posZ rotX rotY rotZ rotW scaleX scaleY scaleZ parentName material locked gravity
						string[] spl_line = line.Split(new char[] { ' ' });
						
						string obj_name = String.Empty;
						// Names like "obj_my_file.obj_3" (or a clone's "obj_my_file.obj_3_5") hold
						// the mesh file name from after "obj_" to the end of its ".obj".
						string[] objNameSplit = spl_line[0].Split(new char[] { '_' });
						bool isObjFile = false;
						// Any name containing obj_ is treated as an imported mesh. Any other name
						// uses the text before its first underscore as the primitive type, so
						// cube_4 loads the stdObject_cube resource.
						if(spl_line[0].Contains("obj_"))
						{
							obj_name = spl_line[0].Substring(4, spl_line[0].LastIndexOf(".obj"));
							isObjFile = true;
						}
						else
						{
							obj_name = objNameSplit[0];
						}
						Vector3 vec3_pos = new Vector3((float)Convert.ToDouble(spl_line[1]), (float)Convert.ToDouble(spl_line[2]), (float)Convert.ToDouble(spl_line[3]));
						Quaternion quat_rot = new Quaternion((float)Convert.ToDouble(spl_line[4]), (float)Convert.ToDouble(spl_line[5]), (float)Convert.ToDouble(spl_line[6]), (float)Convert.ToDouble(spl_line[7]));
						Vector3 vec3_scale = new Vector3((float)Convert.ToDouble(spl_line[8]), (float)Convert.ToDouble(spl_line[9]), (float)Convert.ToDouble(spl_line[10]));
						string parentName = spl_line[11];
						string materialName = spl_line[12];
						// Convert.ToBoolean accepts True or False in any letter case; any other
						// text throws into the catch.
						bool isLocked = Convert.ToBoolean(spl_line[13]);
						bool isGravity = Convert.ToBoolean(spl_line[14]);
						
						print(Application.persistentDataPath + "/" + obj_name);
						// An OBJ entry whose mesh file is not in persistentDataPath falls through
						// to the else branch, which asks Resources for stdObject_ followed by that
						// mesh name.
						if(isObjFile && File.Exists(Application.persistentDataPath + "/" + obj_name))
						{
							tmp = (GameObject)Instantiate(Resources.Load("objObject"), vec3_pos, quat_rot);
							tmp.GetComponent<OBJ>().objPath = Application.persistentDataPath + "/" + obj_name;
						}
						else
						{
							tmp = (GameObject)Instantiate(Resources.Load("stdObject_" + obj_name), vec3_pos, quat_rot);
						}
						// The saved name is restored unchanged, including its index suffix, so the
						// parent names recorded in the file match these objects.
						tmp.name = spl_line[0];
						tmp.transform.localScale = vec3_scale;
						// Imported meshes keep their own materials; only primitives take the saved
						// material name, loaded from Resources.
						if(!isObjFile)
						{
							tmp.renderer.material = Resources.Load(materialName) as Material;
						}
						goNameToParent.Add(new KeyValuePair<string, string>(tmp.name, parentName));
						goNameToLock.Add(new KeyValuePair<string, bool>(tmp.name, isLocked));
						
						// Only objects saved without gravity are changed: gravity is switched off
						// and MainMenu slot 1 becomes the GravityOn command.
						if(!isGravity)
						{
							tmp.rigidbody.useGravity = false;
							PieMenu[] pieMenus = tmp.GetComponents<PieMenu>();
							foreach(PieMenu pieMenu in pieMenus)
							{
								if(pieMenu.menuName == "MainMenu")
								{
									Texture2D gravityOnIcon = Resources.Load("icon-gravityon") as Texture2D;
									pieMenu.icons[1] = gravityOnIcon;
									pieMenu.commands[1] = "GravityOn";
								}
							}
						}
					}
					
					// Second pass. A parent field holding the literal text null means no parent.
					// Otherwise the named object is stored in this object's stdObject.parent
					// field, not in the Transform hierarchy, and MainMenu slot 0 becomes Ungroup.
					foreach(KeyValuePair<string, string> parentmenu in goNameToParent)
					{
						if(parentmenu.Value != "null")
						{
							GameObject.Find(parentmenu.Key).GetComponent<stdObject>().parent = GameObject.Find(parentmenu.Value).transform;
							PieMenu[] pieMenus = GameObject.Find(parentmenu.Key).GetComponents<PieMenu>();
							foreach(PieMenu pieMenu in pieMenus)
							{
								if(pieMenu.menuName == "MainMenu")
								{
									Texture2D ungroupIcon = Resources.Load("icon-ungroup") as Texture2D;
									pieMenu.icons[0] = ungroupIcon;
									pieMenu.commands[0] = "Ungroup";
								}
							}
						}
					}
					
					// Third pass. Locked objects have all rigidbody motion frozen and isLocked
					// set, and their MainMenu keeps only slot 3 (Unlock); slots 0 to 2 and 4 to 7
					// get the empty icon and command. Because this runs after the parenting pass,
					// a locked child's Ungroup entry is blanked as well.
					foreach(KeyValuePair<string, bool> lockObjs in goNameToLock)
					{
						if(lockObjs.Value)
						{
							GameObject.Find(lockObjs.Key).GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
							GameObject.Find(lockObjs.Key).GetComponent<stdObject>().isLocked = true;
							PieMenu[] pieMenus = GameObject.Find(lockObjs.Key).GetComponents<PieMenu>();
							foreach(PieMenu pieMenu in pieMenus)
							{
								if(pieMenu.menuName == "MainMenu")
								{
									Texture2D unlockIcon = Resources.Load("icon-unlock") as Texture2D;
									pieMenu.icons[3] = unlockIcon;
									pieMenu.commands[3] = "Unlock";
									
									Texture2D nullIcon = Resources.Load("icon-null") as Texture2D;
									pieMenu.icons[0] = nullIcon;
									pieMenu.icons[1] = nullIcon;
									pieMenu.icons[2] = nullIcon;
									pieMenu.icons[4] = nullIcon;
									pieMenu.icons[5] = nullIcon;
									pieMenu.icons[6] = nullIcon;
									pieMenu.icons[7] = nullIcon;

									pieMenu.commands[0] = String.Empty;
									pieMenu.commands[1] = String.Empty;
									pieMenu.commands[2] = String.Empty;
									pieMenu.commands[4] = String.Empty;
									pieMenu.commands[5] = String.Empty;
									pieMenu.commands[6] = String.Empty;
									pieMenu.commands[7] = String.Empty;
								}
							}
						}
					}
				}
			}
			catch(Exception)
			{
				// On failure only this flag is set. The code below still runs, so the loading
				// message is cleared and the OpenFile key is removed.
				hud.GetComponent<HUD>().showLoadFailedMessage = true;
			}
			// The first tagged object found gets the bounding box and camera focus; the loaded
			// message is shown only when no failure was reported.
			GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
			if(objects.Length > 0)
			{
				StartCoroutine(_waitBeforeVisBB(objects[0]));
			}
			hud.GetComponent<HUD>().showLoadingMessage = false;
			hud.GetComponent<HUD>().showLoadedMessage = !hud.GetComponent<HUD>().showLoadFailedMessage;
			PlayerPrefs.DeleteKey("OpenFile");
		}
	}

	// Called when a menu command is triggered
	void OnSelect(string command)
	{
		// Check which menu command was triggered
		if(command == "newCube")
		{
			// Play sound
			audio.Play();
			hud.GetComponent<HUD>().showCubeMessage = true;
			// Spawn in a new cube object
			tmp = (GameObject)Instantiate(Resources.Load("stdObject_cube"), transform.localPosition, Quaternion.identity);
			// Each primitive branch follows the same steps: play the sound, show the HUD message,
			// instantiate at this object's position, name the object with the counter, reset the
			// camera's gesture clock, then show its bounds after a delay.
			tmp.name = "cube_" + objectIndex++;
			// Stamping lastGestureTime with the current time makes stdObject.OnFingerUp ignore any
			// finger-up within the next 0.25 s, so the tap that picked this menu entry does not
			// also select or group an object.
			mainCam.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			StartCoroutine(_waitBeforeVisBB(tmp));
		}
		if(command == "newSphere")
		{
			// Play sound
			audio.Play();
			hud.GetComponent<HUD>().showSphereMessage = true;
			// Spawn in a new sphere object
			tmp = (GameObject)Instantiate(Resources.Load("stdObject_sphere"), transform.localPosition, Quaternion.identity);
			tmp.name = "sphere_" + objectIndex++;
			mainCam.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			StartCoroutine(_waitBeforeVisBB(tmp));
		}
		if(command == "newCylinder")
		{
			// Play sound
			audio.Play();
			hud.GetComponent<HUD>().showCylinderMessage = true;
			// Spawn in a new cylinder object
			tmp = (GameObject)Instantiate(Resources.Load("stdObject_cylinder"), transform.localPosition, Quaternion.identity);
			tmp.name = "cylinder_" + objectIndex++;
			mainCam.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			StartCoroutine(_waitBeforeVisBB(tmp));
		}
		if(command == "newCone")
		{
			// Play sound
			audio.Play();
			hud.GetComponent<HUD>().showConeMessage = true;
			// Spawn in a new cone object
			tmp = (GameObject)Instantiate(Resources.Load("stdObject_cone"), transform.localPosition, Quaternion.identity);
			tmp.name = "cone_" + objectIndex++;
			mainCam.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			StartCoroutine(_waitBeforeVisBB(tmp));
		}
		if(command == "newPyramid")
		{
			// Play sound
			audio.Play();
			hud.GetComponent<HUD>().showPyramidMessage = true;
			// Spawn in a new pyramid object
			tmp = (GameObject)Instantiate(Resources.Load("stdObject_pyramid"), transform.localPosition, Quaternion.identity);
			tmp.name = "pyramid_" + objectIndex++;
			mainCam.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			StartCoroutine(_waitBeforeVisBB(tmp));
		}
		if(command == "newTube")
		{
			// Play sound
			audio.Play();
			hud.GetComponent<HUD>().showTubeMessage = true;
			// Spawn in a new tube object
			tmp = (GameObject)Instantiate(Resources.Load("stdObject_tube"), transform.localPosition, Quaternion.identity);
			tmp.name = "tube_" + objectIndex++;
			mainCam.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			StartCoroutine(_waitBeforeVisBB(tmp));
		}
		if(command == "newPrism")
		{
			// Play sound
			audio.Play();
			hud.GetComponent<HUD>().showPrismMessage = true;
			// Spawn in a new prism object
			tmp = (GameObject)Instantiate(Resources.Load("stdObject_prism"), transform.localPosition, Quaternion.identity);
			tmp.name = "prism_" + objectIndex++;
			mainCam.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			StartCoroutine(_waitBeforeVisBB(tmp));
		}
		if(command == "newPlane")
		{
			// Play sound
			audio.Play();
			hud.GetComponent<HUD>().showPlaneMessage = true;
			// Spawn in a new plane object
			Vector3 pos = new Vector3(transform.localPosition.x, 0.03f, transform.localPosition.z);
			tmp = (GameObject)Instantiate(Resources.Load("stdObject_plane"), pos, Quaternion.identity);
			tmp.name = "plane_" + objectIndex++;
			mainCam.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
			StartCoroutine(_waitBeforeVisBB(tmp));
		}
		if(command == "newObj")
		{
			// Touch input, drag tracking, orbiting and floor handling are switched off here.
			// Update switches them back on when the FileBrowser reports that its window has
			// closed.
			GameObject.Find("Toolbox").GetComponent<TBInputManager>().isFileManaging = true;
			GameObject.Find("Toolbox").GetComponent<TBInputManager>().trackDrag = false;
			GameObject.Find("Toolbox").GetComponent<TBInputManager>().enabled = false;
			GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
			Camera.main.GetComponent<TBDragOrbit>().enabled = false;
			
			// SendMessage reaches OpenFileWindow on the components of this same GameObject and
			// passes .obj as the extension.
			SendMessage("OpenFileWindow", ".obj");
		}
	}

	void OpenFile(string pathToFile)
	{
		hud.GetComponent<HUD>().showOBJLoadMessage = true;
		audio.Play();
		string[] split = pathToFile.Split(pathChar);
		// The name is obj_, then the last path segment, then the counter: /data/chair.obj with
		// objectIndex 7 gives obj_chair.obj_7, the form Awake's loader parses back.
		string newName = "obj_" + split[split.Length - 1] + "_" + objectIndex++;
		tmp = (GameObject)Instantiate(Resources.Load("objObject"), transform.localPosition, Quaternion.identity);
		tmp.GetComponent<OBJ>().objPath = pathToFile;
		tmp.name = newName;
	}

	void Update()
	{
		// Comparing against the cached flag makes the re-enabling run once, on the frame the
		// window goes from open to closed.
		if(GetComponent<FileBrowser>().fileWindowOpen != fileManOpen)
		{
			fileManOpen = GetComponent<FileBrowser>().fileWindowOpen;
			if(!fileManOpen)
			{
				GameObject.Find("Toolbox").GetComponent<TBInputManager>().isFileManaging = false;
				GameObject.Find("Toolbox").GetComponent<TBInputManager>().trackDrag = true;
				GameObject.Find("Toolbox").GetComponent<TBInputManager>().enabled = true;
				GameObject.Find("Floor").GetComponent<floor>().suppressFloor = false;
				Camera.main.GetComponent<TBDragOrbit>().enabled = true;
			}
		}
	}

	// Fades the text alpha to 0 after a delay
	IEnumerator FadeAlpha()
	{
		alpha = 1;
		
		// Wait five seconds
		yield return new WaitForSeconds(5.0f);
		
		// Make sure alpha is at 1
		alpha = 1;
		
		// Fade alpha to zero linearly over 4 seconds
		while(alpha > 0.0f)
		{
			yield return 0;
			// Each frame removes deltaTime/4, so at 60 fps alpha drops by about 0.0042 per frame
			// and reaches zero after about 4 s. The last step can leave it slightly below zero.
			alpha = alpha - (Time.deltaTime / 4);
		}
		
		// Clear the message
		message = String.Empty;
	}

	IEnumerator _waitBeforeVisBB(GameObject go)
	{
		// After 0.3 s, the object's bounds are initialised and shown, and the camera takes it as a
		// new target with focus.
		yield return new WaitForSeconds(0.3f);
		go.transform.GetComponent<calculateBounds>().Initialise();
		go.transform.GetComponent<calculateBounds>().enableBoundingBox();
		mainCam.GetComponent<TBDragOrbit>().setNewTarget(go.transform);
	}

	IEnumerator _generalWait()
	{
		// Only waits 1.1 s and does nothing afterwards.
		yield return new WaitForSeconds(1.1f);
	}
}
