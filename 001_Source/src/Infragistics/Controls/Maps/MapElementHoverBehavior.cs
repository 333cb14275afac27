namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Specifies the behavior of a map element when hovered over.
	/// </summary>
	public enum MapElementHoverBehavior
	{
		/// <summary>
		/// No hover behavior.
		/// </summary>
		None,

		/// <summary>
		/// A default storyboard behavior, where the hover action is animated by calling the <see cref="MapElement.HoverStoryboard"/> Storyboard.
		/// </summary>
		/// <remarks>
		/// There are also two other built-in behavior behaviors. They are: <see cref="ElementHoverAction.Highlight"/>.
		/// </remarks>
		DefaultStoryboard
	}
}
