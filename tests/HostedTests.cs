/*
 * Drives two hosted components through a Session and checks only what they leave behind. The
 * vibration screen's button presses and slider taps must reach the plugin as one exact sequence of
 * log lines. saveScene must list the .s3d files placed in the data folder into test.s3d, then
 * rewrite that file once the Menu key is pressed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Hosted components: the vibration example screen (J21) and saveScene's file list (J22).</summary>
public class HostedTests
{
	const string Plugin = "android: com.unity3d.Plugin.VibratorPluginActivity.";

	static string[] VibrationLines(Session s)
	{
		// Keeps only plugin calls and bare vibrate lines, with any trailing carriage return
		// dropped so that Windows line ends still compare equal.
		return s.Output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l == "vibrate" || l.StartsWith("android: com.unity3d.Plugin")).ToArray();
	}

	/// <summary>Touches the index-th slider of the last GUI pass at the given fraction of its width.</summary>
	static void Slide(Session s, int index, float fraction)
	{
		Rect r = GUI.LastPass.Where(c => c.kind == "slider").ElementAt(index).rect;
		// Invariant formatting keeps a dot as the decimal point whatever the current culture, so
		// the tap command parses; the y value is the slider's vertical middle.
		s.Do(FormattableString.Invariant($"tap {r.x + r.width * fraction} {r.y + r.height / 2}"));
	}

	[Fact]
	public void VibrationScreenButtonsAndSlidersReachThePlugin()
	{
		Session s = new Session("vibration").Do("wait 0.1");
		s.Press("Standard iPhoneUtils.Vibrate()").Press("Native 50 ms vibrate").Press("Native 200 ms vibrate");
		Slide(s, 0, 0.5f);
		s.Press("Native 1025 ms vibrate");
		Slide(s, 1, 0.41f);
		s.Press("Native vibrate pattern loop at:3").Press("Native vibration Cancel").Do("quit");

		Assert.Equal(new[]
		{
			Plugin + "Init(com.unity3d.player.UnityPlayer.currentActivity)",
			"vibrate", Plugin + "Vibrate(50)", Plugin + "Vibrate(200)", Plugin + "Vibrate(1025)",
			Plugin + "VibratePattern([20,50,20,50,20,100,25,100,25,100,25,150,50,150,50,150,50,150,20,100,20,150,10], 3)",
			Plugin + "Cancel()", Plugin + "Cancel()", "android: com.unity3d.Plugin.VibratorPluginActivity disposed",
		}, VibrationLines(s));
		Assert.DoesNotContain("exception", s.Output);
	}

	[Fact]
	public void SaveSceneListsTheSketchesThenWritesAgainOnMenu()
	{
		Session s = new Session(prepareData: d => { File.WriteAllText(Path.Combine(d, "a.s3d"), ""); File.WriteAllText(Path.Combine(d, "b.s3d"), ""); });
		saveScene saver = new GameObject("SceneList").AddComponent<saveScene>();
		string test = Path.Combine(s.Data, "test.s3d");

		s.Do("wait 0.5");
		// Sorted so the check does not depend on the order in which the files are listed.
		Assert.Equal(new[] { "a.s3d", "b.s3d" }, File.ReadAllLines(test).OrderBy(n => n).ToArray());

		s.Do("key Menu", "wait 0.1");
		Assert.Equal(new[] { "hi" }, File.ReadAllLines(test));
		Assert.False(saver.writeFile);
		Assert.DoesNotContain("exception", s.Output);
	}
}
