/*
 * Adapts a WindowContent's parameterless Invoke into a Unity GUI.WindowFunction, and declares the
 * FileType enum.
 */
using System;
using UnityEngine;

namespace CompilerGenerated
{
	[Serializable]
	internal sealed class WindowFunctionAdapter
	{
		private WindowContent Source;
		
		public WindowFunctionAdapter(WindowContent from)
		{
			Source = from;
		}		

		/// <summary>
		/// Unity passes the window id here, but it is ignored and only the stored content is
		/// invoked.
		/// </summary>
		public void Invoke(int id)
		{
			Source.Invoke();
		}

		public static GUI.WindowFunction Adapt(WindowContent from)
		{
			// Each call creates a new adapter bound to from.
			return new GUI.WindowFunction(new WindowFunctionAdapter(from).Invoke);
		}
	}
}

[Serializable]
public enum FileType
{
	Open,
	Save,
	Folder,
	Export,
}
