namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Specifies some common actions performed when an item is hovered over.
	/// </summary>
	/// <remarks>
	/// To set the <see cref="ShapeLayerBase.ShapeMouseOverBehavior"/> property, you may use the <see cref="ElementHoverAction"/> enumeration and convert it to a <see cref="BehaviorBase"/> object using the <see cref="BehaviorHelpers.Create"/> method.
	/// </remarks>
	public enum ElementHoverAction
	{
		/// <summary>
		/// No action.
		/// </summary>
		None,

		/// <summary>
		/// Highlight element.
		/// </summary>
		Highlight,
	}
}
