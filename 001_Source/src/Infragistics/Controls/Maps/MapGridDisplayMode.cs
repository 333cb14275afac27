namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Specifies the possible grid display modes for the map.
	/// </summary>
	public enum MapGridDisplayMode
	{
		/// <summary>
		/// Neigher grid is displayed.
		/// </summary>
		None,

		/// <summary>
		/// Draws the front grid.
		/// </summary>
		Front,

		/// <summary>
		/// Draws the back grid.
		/// </summary>
		Back
	}
}
