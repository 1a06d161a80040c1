using System;
using UnityEngine;

/// <summary>
/// Wrapper for native vibration plugin
/// </summary>
public class Vibrator : System.IDisposable {

    /// <summary>
    /// Proxy object for briding between C# and Java
    /// </summary>
    private AndroidJavaClass cls_Vibrator = new AndroidJavaClass("com.unity3d.Plugin.VibratorPluginActivity");
    private bool calledInit;
    /// <summary>
    /// Initializes vibration service. Must be called before other methods!
    /// </summary>
    public void Init() {

        // Initialize native service by providing context/activity object of the current
        // app running.
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {

            // The using blocks release only the local Java references, after Init has received the
            // activity.
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {

                cls_Vibrator.CallStatic("Init", obj_Activity);

            }

        }
        // Set only after the native Init call returns, so it stays false if that call throws. The
        // other methods never check it.
        calledInit = true;
    }

    /// <summary>
    /// Returns True if the vibrator has been initialized
    /// </summary>
    /// <returns></returns>
    public bool isInitialized() {
        return calledInit;
    }

    /// <summary>
    /// Triggers vibration pattern with native device.
    /// </summary>
    /// <param name="pattern">Pattern.</param>
    /// <param name="repeat_index">Loops the pattern from here. Use -1 to play once</param>
    public void VibratePattern(long[] pattern, int repeat_index) {

        // repeat_index is passed through unchecked; -1 plays the pattern once.
        cls_Vibrator.CallStatic("VibratePattern", pattern, repeat_index);

    }

    /// <summary>
    /// Triggers vibration with native device.
    /// </summary>
    public void Vibrate(long milliseconds) {

        cls_Vibrator.CallStatic("Vibrate", milliseconds);

    }

    /// <summary>
    /// Cancels vibration on native device.
    /// </summary>
    public void Cancel() {

        cls_Vibrator.CallStatic("Cancel");

    }
    /// <summary>
    /// INTERNAL USAGE
    /// </summary>
    public void Dispose() {
        // This releases the proxy, so every other method must be called before it.
        cls_Vibrator.Dispose();
    }

}
