namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Provides delegate definition for a handler used for <see cref="MapElement.Rendered"/> event.
	/// </summary>
	/// <param name="sender">The object raising the event.</param>
	/// <param name="e">The event arguments with data about the rendered element.</param>
	public delegate void MapElementRenderEventHandler(object sender, MapElementRenderEventArgs e);
}
