using System.Windows;


namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Delegate used to define handler for map mouse events.
	/// </summary>
	/// <param name="sender">Source object sending the event.</param>
	/// <param name="e">Arguments for the event.</param>
	public delegate void MapMouseEventHandler(object sender, MapMouseEventArgs e);
}
