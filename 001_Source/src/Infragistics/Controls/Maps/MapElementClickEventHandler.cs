namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Provides delegate definition for a handler used for map element click events.
	/// </summary>
	/// <param name="sender">The object raising the event.</param>
	/// <param name="e">The event arguments.</param>
	public delegate void MapElementClickEventHandler(object sender, MapElementClickEventArgs e);
}
