// Stand-in for the Unity engine's sound and device access: AudioSource.Play prints
// "sound: <object>", AndroidJavaClass stands in for the Android Java runtime and prints
// "android: <class>.<method>(<args>)", iPhoneUtils.Vibrate prints "vibrate".
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Writes a sound line through Engine.Log instead of playing the clip, and stays silent
		/// while AudioListener.pause is set.
		/// </summary>
		public void Play() { if (!AudioListener.pause) Engine.Log("sound: " + name); }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(className + "." + fieldName); }

		public void CallStatic(string methodName, params object[] args)
		{
			Engine.Log("android: " + className + "." + methodName + "(" + string.Join(", ", args.Select(Format)) + ")");
		}

		static string Format(object a)
		{
			IEnumerable list = a as IEnumerable;
			return a is string || list == null ? a.ToString() : "[" + string.Join(",", list.Cast<object>()) + "]";
		}

		public void Dispose() { Engine.Log("android: " + className + " disposed"); }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class iPhoneUtils
	{
		public static void Vibrate() { Engine.Log("vibrate"); }
	}
}
