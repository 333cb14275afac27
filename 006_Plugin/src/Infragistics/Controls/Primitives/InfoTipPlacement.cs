namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Describes how an <see cref="InfoTipContainer"/> should be positioned relative to its created placement rectangle.
	/// </summary>
	internal enum InfoTipPlacement
	{
		/// <summary>
		/// Attempts to position the infotip on top of the element and to the left of the mouse.
		/// </summary>
		AboveExclusionAndLeftOfMouse, 

		/// <summary>
		/// Attempts to position the infotip on the right of the element and above the mouse.
		/// </summary>
		LeftOfExclusionAndAboveMouse
	}
}
