namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Describes how a map element relates to the visible area.
	/// </summary>
	internal enum MapCullFlag
	{
		/// <summary>
		/// The element lies outside the visible area.
		/// </summary>
		Culled,

		/// <summary>
		/// The element lies partly within the visible area.
		/// </summary>
		Clipped,

		/// <summary>
		/// The element lies within the visible area.
		/// </summary>
		Visible
	}
}
