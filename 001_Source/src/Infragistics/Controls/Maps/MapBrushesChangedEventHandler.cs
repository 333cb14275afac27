using System;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Delegate used to define hanlder for <see cref="BrushBinding.BrushesChanged"/> event.
	/// </summary>
	/// <param name="sender">Source object sending the event.</param>
	/// <param name="e">Arguments for the event.</param>
	public delegate void MapBrushesChangedEventHandler(object sender, MapBrushesChangedEventArgs e);
}
