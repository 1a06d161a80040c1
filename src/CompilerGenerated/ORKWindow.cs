using System;
using UnityEngine;
using CompilerGenerated;

namespace CompilerGenerated
{
	[global::System.Serializable()]
	internal sealed class WindowFunctionAdapter : object
	{
		protected WindowContent Source;
		
		public WindowFunctionAdapter(WindowContent from)
		{
			this.Source = from;
			return;
		}		

		public void Invoke(int id)
		{
			// The window id is dropped, so every window using this adapter draws the same content.
			Source.Invoke();
			return;
		}

		/// <summary>
		/// Wraps argument-free content as the id-taking delegate GUI.Window expects.
		/// </summary>
		public static UnityEngine.GUI.WindowFunction Adapt(WindowContent from)
		{
			return new UnityEngine.GUI.WindowFunction(new CompilerGenerated.WindowFunctionAdapter(from).Invoke);
		}
	}
}

[global::System.Serializable()]
public enum FileType
{
	Open,
	Save,
	Folder,
	Export,
}
