namespace CompilerGenerated
{
	/// <summary>
	/// Argument-free window content, wrapped by WindowFunctionAdapter for GUI.Window.
	/// </summary>
	public delegate void WindowContent();
}
