/*
 * Draws the pause-time toolbar in the sketcher3d scene and carries out its file actions. New,
 * Load, Save, Export and Main Menu each take two clicks: the first arms the button by swapping in
 * its "-sure" icon and disarming every other button, and the second acts. Load, Save and Export
 * open a file window through SendMessage, and OpenFile, SaveFile and ExportFile then take a chosen
 * path, reload the scene, write a text file or hand off to ObjExporter, and unpause. Notices are
 * raised as HUD flags and cleared by OnGUI three seconds later. Audio and vibration toggles sit in
 * the top corners.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ingameMenu : MonoBehaviour {
	/// <summary>
	/// Button icons are swapped at runtime between the normal and "-sure" Resources textures to
	/// show which button is armed.
	/// </summary>
	public Texture2D newTexture;
	public Texture2D loadTexture;
	public Texture2D mainmenuTexture;
	public Texture2D saveTexture;
	public Texture2D exportTexture;
		
	public Texture2D audioTexture;
	public Texture2D vibrateTexture;
	private string message = string.Empty;
	/// <summary>
	/// Reset to 1 and lowered to 0 by FadeAlpha after a 5 second hold.
	/// </summary>
	private float alpha = 1.0f;  
	
	/// <summary>
	/// Each counter is 0 when idle and 1 when armed; a second click acts and returns it to 0.
	/// Arming one button zeroes the others, so only one is armed at a time.
	/// </summary>
	private int newClick = 0;
	private int loadClick = 0;
	private int mainmenuClick = 0;
	private int saveClick = 0;
	private int exportClick = 0;
	
	/// <summary>
	/// Local copies of the HUD flags this component raised, so OnGUI knows which ones to clear
	/// after their timeout.
	/// </summary>
	private bool showSphereMessage = false;
	private bool showNothingSaveMessage = false;
	private bool showNothingExportMessage = false;
	private bool showProSaveMessage = false;
	private bool showProExportMessage = false;
	
	/// <summary>
	/// Real time at which the latest notice appeared; shared by all notices, so a new notice
	/// restarts the 3 second window for any still showing.
	/// </summary>
	private float messageTimeout = 0f;
	
	/// <summary>
	/// Set as soon as a scene load starts, which hides the whole toolbar for the rest of the
	/// transition.
	/// </summary>
	public bool isFading = false;
	
	void Awake(){
	}
	
	void OnGUI(){		
		// The toolbar is drawn only while paused, in sketcher3d and not fading.
		if (GetComponent<TransitionManager>().gamePaused && Application.loadedLevelName == "sketcher3d" && !isFading){				
			// GUI.Button runs before the file-window check, so the button is still drawn while a
			// file window is open, but its clicks are ignored.
			if (GUI.Button(new Rect((Screen.width/2)-285, Screen.height-130, 100f, 100f), newTexture) && !GetComponent<FileBrowser>().fileWindowOpen){					
				audio.Play();
				Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
				newClick++;
 				if (newClick == 1){
					newTexture = Resources.Load("icon-new-sure") as Texture2D;
					loadTexture = Resources.Load("icon-load") as Texture2D;
					loadClick = 0;
					mainmenuTexture = Resources.Load("icon-mainmenu") as Texture2D;
					mainmenuClick = 0;
					saveTexture = Resources.Load("icon-save") as Texture2D;
					saveClick = 0;
					exportTexture = Resources.Load("icon-export") as Texture2D;
					exportClick = 0;
				}
				
				else if (newClick == 2){
					// Set before LoadScene so the toolbar stops drawing during the transition.
					isFading = true;										
					GameObject.Find("Floor").GetComponent<floor>().justNew = true;
					GetComponent<TransitionManager>().SetGameUnpaused();
					newClick = 0;
					newTexture = Resources.Load("icon-new") as Texture2D;
					
					// OpenFile stores a path under this key before reloading the same scene;
					// deleting it here means the reload carries no path.
					if (PlayerPrefs.HasKey("OpenFile")){
							PlayerPrefs.DeleteKey("OpenFile");
					}
										
					GameObject.Find("TransitionManager").GetComponent<TransitionManager>().LoadScene("sketcher3d",true);
				}
			}
		
			if (GUI.Button(new Rect((Screen.width/2)-165, Screen.height-130, 100f, 100f), loadTexture) && !GetComponent<FileBrowser>().fileWindowOpen){
				audio.Play();
				Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
				loadClick++;
 				if (loadClick == 1){
					loadTexture = Resources.Load("icon-load-sure") as Texture2D;
					newTexture = Resources.Load("icon-new") as Texture2D;
					newClick = 0;
					mainmenuTexture = Resources.Load("icon-mainmenu") as Texture2D;
					mainmenuClick = 0;
					saveTexture = Resources.Load("icon-save") as Texture2D;
					saveClick = 0;
					exportTexture = Resources.Load("icon-export") as Texture2D;
					exportClick = 0;
				}
				
				else if (loadClick == 2){
					// SendMessage calls OpenFileWindow, with the extension filter, on every
					// component of this GameObject that defines it.
					SendMessage("OpenFileWindow", ".s3d");
					loadClick = 0;
					loadTexture = Resources.Load("icon-load") as Texture2D;
				}
			}			

			if (GUI.Button(new Rect((Screen.width/2)-50, Screen.height-130, 100, 100), saveTexture) && !GetComponent<FileBrowser>().fileWindowOpen){
				audio.Play();
				Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
				saveClick++;
 				if (saveClick == 1){
					saveTexture = Resources.Load("icon-save-sure") as Texture2D;
					newTexture = Resources.Load("icon-new") as Texture2D;
					newClick = 0;
					mainmenuTexture = Resources.Load("icon-mainmenu") as Texture2D;
					mainmenuClick = 0;
					loadTexture = Resources.Load("icon-load") as Texture2D;
					loadClick = 0;
					exportTexture = Resources.Load("icon-export") as Texture2D;
					exportClick = 0;
				}
				
				else if (saveClick == 2){
					GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");
					
					// With nothing tagged stdObject there is nothing to save. Returning ends this
					// OnGUI pass early, so the buttons below are not drawn and the timeout checks
					// do not run for this event.
					if (objects.Length == 0){
						saveClick = 0;
						saveTexture = Resources.Load("icon-save") as Texture2D;
						GameObject.Find("HUD").GetComponent<HUD>().showNothingSaveMessage = true;
						messageTimeout = Time.realtimeSinceStartup;
						showNothingSaveMessage = true;
						return;
					}
					
					else {
						SendMessage("SaveFileWindow");
						saveClick = 0;
						saveTexture = Resources.Load("icon-save") as Texture2D;
					}
				}	
			}
			
			if (GUI.Button(new Rect((Screen.width/2)+65, Screen.height-130, 100, 100), exportTexture) && !GetComponent<FileBrowser>().fileWindowOpen){							
				audio.Play();
				Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
				exportClick++;
 				if (exportClick == 1){
					exportTexture = Resources.Load("icon-export-sure") as Texture2D;
					loadTexture = Resources.Load("icon-load") as Texture2D;
					loadClick = 0;
					newTexture = Resources.Load("icon-new") as Texture2D;
					newClick = 0;
					saveTexture = Resources.Load("icon-save") as Texture2D;
					saveClick = 0;
					mainmenuTexture = Resources.Load("icon-mainmenu") as Texture2D;
					mainmenuClick = 0;
				}
				
				else if (exportClick == 2){										
					GameObject[] objects = GameObject.FindGameObjectsWithTag("stdObject");					

					if (objects.Length == 0){
						exportTexture = Resources.Load("icon-export") as Texture2D;
						exportClick = 0;
						
						GameObject.Find("HUD").GetComponent<HUD>().showNothingExportMessage = true;
						showNothingExportMessage = true;
						messageTimeout = Time.realtimeSinceStartup;
						return;
					}
	
					else if (objects.Length == 1 && objects[0].name.Contains("sphere_")){
						exportTexture = Resources.Load("icon-export") as Texture2D;
						exportClick = 0;
						
						GameObject.Find("HUD").GetComponent<HUD>().showSphereExportMessage = true;
						messageTimeout = Time.realtimeSinceStartup;
						showSphereMessage = true;
						return;
					}
					
					else {
						SendMessage("ExportFileWindow");
						exportClick = 0;
						exportTexture = Resources.Load("icon-export") as Texture2D;
					}
				}
			}
			
			if (GUI.Button(new Rect((Screen.width/2)+180, Screen.height-130, 100, 100), mainmenuTexture) && !GetComponent<FileBrowser>().fileWindowOpen){
				audio.Play();
				Camera.main.GetComponent<TBDragOrbit>().lastGestureTime = Time.time;
				mainmenuClick++;
 				if (mainmenuClick == 1){
					mainmenuTexture = Resources.Load("icon-mainmenu-sure") as Texture2D;
					loadTexture = Resources.Load("icon-load") as Texture2D;
					loadClick = 0;
					newTexture = Resources.Load("icon-new") as Texture2D;
					newClick = 0;
					saveTexture = Resources.Load("icon-save") as Texture2D;
					saveClick = 0;
					exportTexture = Resources.Load("icon-export") as Texture2D;
					exportClick = 0;
				}
				
				else if (mainmenuClick == 2){
					isFading = true;										
					// Both floor flags are set before the main menu scene loads.
					GameObject.Find("Floor").GetComponent<floor>().suppressFloor = true;
					GameObject.Find("Floor").GetComponent<floor>().justNew = true;
					GetComponent<ingameMenu>().resetIcons();
					mainmenuTexture = Resources.Load("icon-mainmenu") as Texture2D;
					
					GetComponent<TransitionManager>().LoadScene("mainmenu",true);
					// Restores normal time speed alongside the scene load.
					Time.timeScale = 1;
				}
			}
						
			if (GUI.Button(new Rect(Screen.width-60, 10f, 50f, 50f), audioTexture)){
				// AudioListener.pause is the toggle state; muting also zeroes the volume. The
				// click sound is played only when turning audio back on, since the listener is
				// paused otherwise.
				if (!AudioListener.pause){
					AudioListener.volume = 0.0f;
					AudioListener.pause = true;
					audioTexture = Resources.Load("icon-audiooff") as Texture2D;
				}
				
				else {
					AudioListener.volume = 1.0f;
					AudioListener.pause = false;
					audio.Play();
					audioTexture = Resources.Load("icon-audioon") as Texture2D;
				}
			}
			
			if (GUI.Button(new Rect(10f, 10f, 50f, 50f), vibrateTexture)){
				audio.Play();
				GetComponent<vibrate>().vibrateEnabled = !GetComponent<vibrate>().vibrateEnabled;
				if (!GetComponent<vibrate>().vibrateEnabled){
					vibrateTexture = Resources.Load("icon-vibrateoff") as Texture2D;
				}
				
				else {
					// Turning vibration on gives an immediate vibration as feedback.
					GetComponent<vibrate>().defaultVibrate();
					vibrateTexture = Resources.Load("icon-vibrateon") as Texture2D;
				}
			}
			
			// These checks sit inside the paused-toolbar branch, so a notice is cleared only on a
			// pass where the toolbar is drawn, at least 3 seconds after messageTimeout.
			if (showSphereMessage && (Time.realtimeSinceStartup > (messageTimeout + 3))){
				GameObject.Find("HUD").GetComponent<HUD>().showSphereExportMessage = false;				
				showSphereMessage = false;
			}

			if (showNothingSaveMessage && (Time.realtimeSinceStartup > (messageTimeout + 3))){
				GameObject.Find("HUD").GetComponent<HUD>().showNothingSaveMessage = false;
				showNothingSaveMessage = false;
			}
			
			if (showNothingExportMessage && (Time.realtimeSinceStartup > (messageTimeout + 3))){
				GameObject.Find("HUD").GetComponent<HUD>().showNothingExportMessage = false;
				showNothingExportMessage = false;
			}
			
			if (showProExportMessage && (Time.realtimeSinceStartup > (messageTimeout + 3))){
				GameObject.Find("HUD").GetComponent<HUD>().showPROExportMessage = false;
				showProExportMessage = false;
			}
			
			if (showProSaveMessage && (Time.realtimeSinceStartup > (messageTimeout + 3))){
				GameObject.Find("HUD").GetComponent<HUD>().showPROSaveMessage = false;
				showProSaveMessage = false;
			}
		}
	}
	
	/// <summary>
	/// Disarms every button and hides all five HUD notices this menu controls.
	/// </summary>
	public void resetIcons(){		
		loadTexture = Resources.Load("icon-load") as Texture2D;
		loadClick = 0;
		newTexture = Resources.Load("icon-new") as Texture2D;
		newClick = 0;
		saveTexture = Resources.Load("icon-save") as Texture2D;
		saveClick = 0;
		exportTexture = Resources.Load("icon-export") as Texture2D;
		exportClick = 0;
		mainmenuTexture = Resources.Load("icon-mainmenu") as Texture2D;
		mainmenuClick = 0;
		
		GameObject.Find("HUD").GetComponent<HUD>().showSphereExportMessage = false;
		GameObject.Find("HUD").GetComponent<HUD>().showNothingSaveMessage = false;
		GameObject.Find("HUD").GetComponent<HUD>().showNothingExportMessage = false;
		GameObject.Find("HUD").GetComponent<HUD>().showPROExportMessage = false;
		GameObject.Find("HUD").GetComponent<HUD>().showPROSaveMessage = false;
	}
	
	/// <summary>
	/// Saves the path in PlayerPrefs under OpenFile, then reloads sketcher3d.
	/// </summary>
	void OpenFile(string pathToFile){
		isFading = true;
		PlayerPrefs.SetString("OpenFile",pathToFile);
		GameObject.Find("TransitionManager").GetComponent<TransitionManager>().LoadScene("sketcher3d",true);
		Fade();
		GetComponent<TransitionManager>().SetGameUnpaused();
	}
	
	/// <summary>
	/// Writes one line per stdObject, separated by spaces: name, position x y z, rotation
	/// quaternion x y z w, localScale x y z, parent name or "null", material, isLocked, useGravity.
	/// </summary>
	void SaveFile(string pathToFile){
		StreamWriter sw = null;		
		// Becomes true only if every object was written without an exception.
		bool saved = false;
		
		try {
			sw = File.CreateText(pathToFile);
			
			GameObject[] myObjects = GameObject.FindGameObjectsWithTag("stdObject");
			
			foreach (GameObject go in myObjects){
				
				// Name
				sw.Write(go.name + " ");
				
				// Position
				sw.Write(go.transform.position.x.ToString() + " ");
				sw.Write(go.transform.position.y.ToString() + " ");
				sw.Write(go.transform.position.z.ToString() + " ");				
								
				// Rotation
				sw.Write(go.transform.rotation.x.ToString() + " ");
				sw.Write(go.transform.rotation.y.ToString() + " ");
				sw.Write(go.transform.rotation.z.ToString() + " ");
				sw.Write(go.transform.rotation.w.ToString() + " ");				
				
				// Scale
				sw.Write(go.transform.localScale.x.ToString() + " ");
				sw.Write(go.transform.localScale.y.ToString() + " ");
				sw.Write(go.transform.localScale.z.ToString() + " ");
				
				// Parent
				if (go.GetComponent<stdObject>().parent != null){
					sw.Write(go.GetComponent<stdObject>().parent.name + " ");				
				}
				
				else {
					sw.Write("null" + " ");					
				}
				
				// Material Type
				if (!go.name.Contains("obj_")){
					// Keeps the first word of the material name, so "wood (Instance)" is written
					// as "wood".
					string[] materialType = go.renderer.material.name.Split(' ');
					sw.Write(materialType[0] + " ");	
				}
				
				else {					
					// Objects whose names contain "obj_" get the fixed placeholder obj_mat instead
					// of a material name.
					sw.Write("obj_mat" + " ");	
				}
				
				// Is Static
				sw.Write(go.GetComponent<stdObject>().isLocked.ToString() + " ");

				// Gravity
				sw.Write(go.rigidbody.useGravity.ToString() + "\n");				
			}						
			saved = true;
		}
		
		catch (IOException){
			// Any failure, I/O or otherwise, raises the save-failed notice and leaves saved false.
			GameObject.Find("HUD").GetComponent<HUD>().showSaveFailedMessage = true;				
		}
		
		catch (System.Exception){
			GameObject.Find("HUD").GetComponent<HUD>().showSaveFailedMessage = true;				
		}
		
		finally {
				// If CreateText itself threw, sw is null and the saved notice is left untouched;
				// otherwise it shows whether the write finished.
				if (sw != null) {
					sw.Close();
					
					GameObject.Find("HUD").GetComponent<HUD>().showSavedMessage = saved;
				}
		}

		// Fade and unpause run whether or not the save succeeded.
		Fade();
		GetComponent<TransitionManager>().SetGameUnpaused();
	}
	
	void ExportFile(string pathToFile){
		// Only '/' counts as a separator: "a/b/model.obj" gives "model.obj", and a path without
		// '/' is used whole as the file name.
		string[] fileNameSplit = pathToFile.Split('/');
		string fileName = fileNameSplit[fileNameSplit.Length-1];
		
		GetComponent<ObjExporter>().ExportOBJ(pathToFile, fileName);		
		// The exported notice is raised as soon as ExportOBJ returns.
		GameObject.Find("HUD").GetComponent<HUD>().showExportedMessage = true;			
		Fade();
		GetComponent<TransitionManager>().SetGameUnpaused();		
	}
	
	void Fade(){
		// StopCoroutine by name stops coroutines that were started by name, as FadeAlpha is on the
		// next line, so repeated calls restart the fade instead of stacking.
		StopCoroutine("FadeAlpha"); // cancels if currently running
		StartCoroutine("FadeAlpha");
	}
	
	IEnumerator FadeAlpha(){
		// hold for 5 sec        
		alpha = 1;
		yield return new WaitForSeconds(5);  
	      
		alpha = 1;
		// Lowering by deltaTime / 4 per frame takes about 4 seconds to go from 1 to 0, so the
		// message clears about 9 seconds after Fade.
		while(alpha > 0){
			yield return 0; // holds for a frame
			alpha -= Time.deltaTime / 4.0f;  
		}
		
		message = string.Empty;
	}
}
