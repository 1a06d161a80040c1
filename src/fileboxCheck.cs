/*
 * Mirrors the FileBrowser's fileWindowOpen flag on ButtonLoad into isFileManagerOpen, setting it
 * at once on open, but on close only rereading it after 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class fileboxCheck : MonoBehaviour
{
	public bool isFileManagerOpen;
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (GameObject.Find("ButtonLoad").GetComponent<FileBrowser>().fileWindowOpen != isFileManagerOpen)
		{
			if (GameObject.Find("ButtonLoad").GetComponent<FileBrowser>().fileWindowOpen == true)
			{
				isFileManagerOpen = true;
			}
			else
			{
				StartCoroutine(_waiterClose());
			}
		}
		
	}
	
	IEnumerator _waiterClose() {
		yield return new WaitForSeconds(0.1f);
		isFileManagerOpen = GameObject.Find("ButtonLoad").GetComponent<FileBrowser>().fileWindowOpen;
    }
}
