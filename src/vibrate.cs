using UnityEngine;

/// <summary>
/// One short vibration through the native Vibrator, while vibration is on.
/// </summary>
public class vibrate : MonoBehaviour
{
	public bool vibrateEnabled = true;
	private Vibrator vibrator;

	public void defaultVibrate()
	{
		if (!vibrateEnabled)
		{
			return;
		}
		if (vibrator == null)
		{
			vibrator = new Vibrator();
			vibrator.Init();
		}
		vibrator.Vibrate(50);
	}
}
