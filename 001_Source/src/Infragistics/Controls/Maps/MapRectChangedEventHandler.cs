namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Defines a method used for <see cref="MapLayerCollection.WorldRectChanged"/> and <see cref="MapLayerCollection.WindowRectChanged"/> events.
	/// </summary>
	/// <param name="sender">The object raising the event.</param>
	/// <param name="e">The event arguments.</param>
	public delegate void MapRectChangedEventHandler(object sender, MapRectChangedEventArgs e);
}
