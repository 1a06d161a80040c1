/*
 * Builds an on-screen test panel for a native vibration wrapper: Start creates and initializes one
 * shared Vibrator, and OnGUI draws buttons and sliders that send fixed durations, a slider-chosen
 * duration, or the stored pattern with a chosen loop index. Pause and quit cancel any vibration,
 * and quit also disposes the wrapper and clears the field. Buttons use the wrapper without null
 * checks, so Start must run first.
 */
using UnityEngine;
using System.Collections;

public class Example : MonoBehaviour {

	/// <summary>
	/// Static, so all instances share one wrapper, which quit sets back to null.
	/// </summary>
	private static Vibrator vibration;
	private Vector2 scrollPosition;

	public Font unicodearial;
	float duration = 250;
	float loop_at_index = -1;

	/// <summary>
	/// Has 23 entries, but the loop slider only reaches index 10.
	/// </summary>
	long[] pattern = new long[]{20, 50, 20, 50, 20, 100, 25, 100, 25, 100, 25, 150, 50, 150, 50, 150, 50, 150, 20, 100, 20, 150, 10};

	void Start() {

		vibration = new Vibrator();
		vibration.Init();

	}
		
	// user interface
	void OnGUI() {

		GUI.color = Color.white;
		GUI.skin.font =unicodearial;
	
			// Insets the area by a twentieth of the width on each side: at 800 pixels wide, x is
			// 40 and the width is 720.
			GUILayout.BeginArea(new Rect(Screen.width/20, 0, Screen.width - ((Screen.width/20)*2), Screen.height-(Screen.height/8)));

			GUILayout.Label("Native vibration plugin example");
			scrollPosition = GUILayout.BeginScrollView(scrollPosition);


				// Integer division sets the button width; at 800 pixels wide it is 800 - 80*2 =
				// 640.
				if (GUILayout.Button("Standard iPhoneUtils.Vibrate()", GUILayout.Height(50), GUILayout.Width((Screen.width-(Screen.width/10)*2)))){
					iPhoneUtils.Vibrate();
				}			
			GUILayout.Space(20);
				if (GUILayout.Button("Native 50 ms vibrate", GUILayout.Height(50), GUILayout.Width((Screen.width-(Screen.width/10)*2)))){
					vibration.Vibrate(50);
				}			
				GUILayout.Space(20);
				if (GUILayout.Button("Native 200 ms vibrate", GUILayout.Height(50), GUILayout.Width((Screen.width-(Screen.width/10)*2)))){
					vibration.Vibrate(200);
				}			


				GUILayout.Space(30); GUILayout.Label("Set the vibration duration");
				GUILayout.Space(20);
				duration = GUILayout.HorizontalSlider(duration, 50, 2000, GUILayout.Height(30), GUILayout.Width((Screen.width-(Screen.width/10)*2)));

				if (GUILayout.Button("Native " + (int)duration + " ms vibrate", GUILayout.Height(50), GUILayout.Width((Screen.width-(Screen.width/10)*2)))){

					vibration.Vibrate((long)duration);

				}			
			
				GUILayout.Space(30);
				GUILayout.Label("Set the loop start index, -1 disable loop");
				GUILayout.Space(20);
				// The (int) cast truncates toward zero, so -0.5 becomes 0, and -1 (no loop) is
				// sent only at the slider's left end.
				loop_at_index = GUILayout.HorizontalSlider(loop_at_index, -1, 10, GUILayout.Height(30), GUILayout.Width((Screen.width-(Screen.width/10)*2)));

				if (GUILayout.Button("Native vibrate pattern loop at:" + (int)loop_at_index, GUILayout.Height(50), GUILayout.Width((Screen.width-(Screen.width/10)*2)))){
					
					vibration.VibratePattern(pattern, (int)loop_at_index);
					
				}			
			
				GUILayout.Space(30);
				if (GUILayout.Button("Native vibration Cancel", GUILayout.Height(60), GUILayout.Width((Screen.width-(Screen.width/10)*2)))){
					vibration.Cancel();
				}
				


			GUILayout.EndScrollView();
		GUILayout.EndArea();
		
	}
	
	#region Unity event functions
	
	IEnumerator OnApplicationPause() {
		vibration.Cancel();
		// pause for the moment
		yield return new WaitForFixedUpdate();
	}

	/// <summary>
	/// Cancel runs before Dispose because Dispose releases the Java class proxy that Cancel calls
	/// through.
	/// </summary>
	void OnApplicationQuit(){
		vibration.Cancel();
		vibration.Dispose();
		vibration = null;
	}
		#endregion
}
