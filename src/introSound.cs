/*
 * Plays the attached audio once, on the first Update.
 */
using UnityEngine;

public class introSound : MonoBehaviour
{
	private bool played;

	void Start()
	{

	}

	void Update()
	{
		if(!played)
		{
			audio.Play();
			played = true;
		}
	}
}
