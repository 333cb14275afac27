namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Used with <see cref="MultiScaleImageMap.ColorSwatchPaneLabelMode"/> to indicate
	/// where labels are displayed with respect to tick marks in a color range swatch panel.
	/// </summary>
	public enum MapColorSwatchPaneLabelMode
	{
		/// <summary>
		/// Labels are displayed above the swatch.
		/// </summary>
		Top,

		/// <summary>
		/// Labels are displayed below the swatch.
		/// </summary>
		Bottom,

		/// <summary>
		/// Labels are displayed on alternate sides of the swatch.
		/// </summary>
		Alternate
	}
}
