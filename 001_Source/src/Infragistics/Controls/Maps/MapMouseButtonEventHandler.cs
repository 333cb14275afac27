namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Delegate used to define handler for map mouse button events.
	/// </summary>
	/// <param name="sender">Source object sending the event.</param>
	/// <param name="e">Arguments for the event.</param>
	public delegate void MapMouseButtonEventHandler(object sender, MapMouseButtonEventArgs e);
}
