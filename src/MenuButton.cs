/*
 * A menu button driven by finger events. A press plays a sound and bounces the button down and
 * back up. A release runs an action picked by the object's name. OpenFile takes the chosen path,
 * stores it and loads the sketcher3d scene. Each action is skipped while ButtonLoad's fileboxCheck
 * reports that its file manager is open.
 */
using UnityEngine;
using System.Collections;

public class MenuButton : MonoBehaviour {

	string message = string.Empty;
	float alpha = 1f;
	private char pathChar = '/';
	private bool buttonEnabled = true;
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	/// <summary>
	/// The branches test the GameObject's name, so one script serves each menu button. The Load
	/// branch flags the input manager as file managing before it asks for a file window for .s3d
	/// files.
	/// </summary>
	public void OnFingerUp(){
		if (name == "ButtonNew"  && GameObject.Find("ButtonLoad").GetComponent<fileboxCheck>().isFileManagerOpen == false){
			GameObject.Find("TransitionManager").GetComponent<TransitionManager>().LoadScene("sketcher3d", true);
		}
		
		if (name == "ButtonLoad" && GameObject.Find("ButtonLoad").GetComponent<fileboxCheck>().isFileManagerOpen == false){
			GameObject.Find("Toolbox").GetComponent<TBInputManager>().isFileManaging = true;
			SendMessage("OpenFileWindow", ".s3d");
		}
		if (name == "ButtonHelp" && GameObject.Find("ButtonLoad").GetComponent<fileboxCheck>().isFileManagerOpen == false){
			Application.OpenURL("http://www.youtube.com/playlist?list=PL0CD44347CCCEB2CA");
		}
		if (name == "ButtonPro" && GameObject.Find("ButtonLoad").GetComponent<fileboxCheck>().isFileManagerOpen == false){
			Application.OpenURL("https://market.android.com/details?id=com.MiteRel.Sketcher3D_Pro");
		}
	}
	
	public void OnFingerDown(){
		// buttonEnabled stays false from the press until _waiterButtonUp and _waiterButtonEnable
		// finish, about 0.7 s, so any press in that time is ignored.
		if (GameObject.Find("ButtonLoad").GetComponent<fileboxCheck>().isFileManagerOpen == false && buttonEnabled == true){
			this.audio.Play();
			buttonEnabled = false;
			Vector3 butMove = new Vector3(transform.position.x, transform.position.y-.15f, transform.position.z);
			iTween.Defaults.easeType = iTween.EaseType.spring;
			iTween.MoveTo(gameObject, butMove, .3f);
			StartCoroutine(_waiterButtonUp());
		}
	}
	
	void OpenFile(string pathToFile){
		// Only the text after the last '/' is shown. For "/sd/a.s3d", startIndex is 3 and the
		// message shows "a.s3d". With no '/', startIndex is -1 and the whole path is shown.
		int startIndex = pathToFile.LastIndexOf(pathChar);
		message = "You selected file: " + pathToFile.Substring(startIndex + 1, pathToFile.Length - startIndex - 1);
		PlayerPrefs.SetString("OpenFile", pathToFile);
		
		GameObject.Find("TransitionManager").GetComponent<TransitionManager>().LoadScene("sketcher3d", true);

		Fade();
		GameObject.Find("Toolbox").GetComponent<TBInputManager>().isFileManaging = false;
	}
	
	void Fade(){
		StopCoroutine("FadeAlpha");
		StartCoroutine("FadeAlpha");
	}
	
	IEnumerator _waiterNew(){
		yield return new WaitForSeconds(1);
		GameObject.Find("TransitionManager").GetComponent<TransitionManager>().LoadScene("sketcher3d", true);
	}
	
	IEnumerator _waiterButtonUp(){
		yield return new WaitForSeconds(.4f);
		Vector3 butMove = new Vector3(transform.position.x, transform.position.y+.15f, transform.position.z);
		iTween.Defaults.easeType = iTween.EaseType.spring;
		this.audio.Play();
		iTween.MoveTo(gameObject, butMove, .3f);
		StartCoroutine(_waiterButtonEnable());
	}
	
	IEnumerator _waiterButtonEnable(){
		yield return new WaitForSeconds(.3f);
		buttonEnabled = true;
	}
	
	/// <summary>
	/// Holds alpha at 1 for 5 s, then takes a quarter of each frame's time off it, so it reaches 0
	/// after about 4 s. The message is cleared at the end.
	/// </summary>
	IEnumerator FadeAlpha(){
		
		alpha = 1;
		
		yield return new WaitForSeconds(5);
		
		alpha = 1;
		while(alpha > 0){
			yield return null;
			alpha -= Time.deltaTime/4;
		}
		
		message = string.Empty;
	}
}
