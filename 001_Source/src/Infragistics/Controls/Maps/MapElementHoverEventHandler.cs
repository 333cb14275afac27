namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Provides delegate definition for a handler used for <see cref="MapElement.MouseEnter"/> and <see cref="MapElement.MouseLeave"/> events.
	/// </summary>
	/// <param name="sender">The object raising the event.</param>
	/// <param name="e">The event arguments.</param>
	public delegate void MapElementHoverEventHandler(object sender, MapElementHoverEventArgs e);
}
