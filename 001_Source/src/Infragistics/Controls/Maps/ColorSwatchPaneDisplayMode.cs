namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Used with <see cref="MultiScaleImageMap.ColorSwatchPaneDisplayMode"/> 
	/// to indicate the appearance of the color swatch pane.
	/// </summary>
	public enum ColorSwatchPaneDisplayMode
	{
		/// <summary>
		/// Display a color swatch as a continuous gradient.
		/// </summary>
		Swatch,

		/// <summary>
		/// Display a color swatch as a continuous gradient. This is currently the equivalent of 
		/// the <see cref="Swatch"/> display mode.
		/// </summary>
		Sample,

		/// <summary>
		/// Display a color range swatch as discrete rectangles.
		/// </summary>
		Range
	}
}
