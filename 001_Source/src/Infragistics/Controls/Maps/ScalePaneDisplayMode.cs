namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Enumerates scale pane values.
	/// </summary>
	public enum ScalePaneDisplayMode
	{
		/// <summary>
		/// Draw a line with tick marks and labels.
		/// </summary>
		Line,

		/// <summary>
		/// Draw a scale bar.
		/// </summary>
		Bar
	}
}
