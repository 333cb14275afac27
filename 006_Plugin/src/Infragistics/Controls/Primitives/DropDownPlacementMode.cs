namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Indicates where to position a drop down relative to its owner.
	/// </summary>
	internal enum DropDownPlacementMode
	{
		/// <summary>
		/// Indicates the drop down should be aligned relative to the owner's parent.
		/// </summary>
		Relative = 1,

		/// <summary>
		/// Indicates the drop down should be aligned to the bottom edge of the owner's available area.
		/// </summary>
		Bottom = 2,

		/// <summary>
		/// Indicated the the drop down should be aligned to the right edge of the owner's available area.
		/// </summary>
		Right = 4
	}
}
