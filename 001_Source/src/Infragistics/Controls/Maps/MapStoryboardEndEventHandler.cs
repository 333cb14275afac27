namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Provides delegate definition for a handler used when a map element storyboard ends.
	/// </summary>
	/// <param name="sender">The object raising the event.</param>
	/// <param name="e">The event arguments.</param>
	internal delegate void MapStoryboardEndEventHandler(object sender, MapStoryboardEndEventArgs e);
}
