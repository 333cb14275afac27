using System;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Delegate used to define hanlder for ShapeLayer MapWorldRectChanged event.
	/// </summary>
	/// <param name="sender">Source object sending the event.</param>
	/// <param name="e">Arguments for the event.</param>
	public delegate void MapWorldRectChangedEventHandler(object sender, MapWorldRectChangedEventArgs e);
}
