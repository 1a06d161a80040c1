using UnityEngine;
using System.Collections;

/// <summary>
/// Kept across scenes. The Menu key pauses and resumes the sketcher; LoadScene loads a level after
/// a short fade in real time, and the new scene starts unpaused.
/// </summary>
public class TransitionManager : MonoBehaviour
{
	public bool gamePaused;
	public float fadeTime = 0.5f;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Menu) && Application.loadedLevelName == "sketcher3d")
		{
			if (gamePaused)
			{
				SetGameUnpaused();
			}
			else
			{
				gamePaused = true;
				Time.timeScale = 0;
			}
		}
	}

	public void SetGameUnpaused()
	{
		gamePaused = false;
		Time.timeScale = 1;
	}

	public void LoadScene(string level, bool fade)
	{
		StartCoroutine(_load(level, fade));
	}

	IEnumerator _load(string level, bool fade)
	{
		// Real time, so the fade also runs while the game is paused.
		float end = Time.realtimeSinceStartup + (fade ? fadeTime : 0);
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
		Application.LoadLevel(level);
	}

	void OnLevelWasLoaded(int level)
	{
		SetGameUnpaused();
		GetComponent<ingameMenu>().isFading = false;
	}
}
