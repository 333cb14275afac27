using System;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Arguments of a map's selection change.
	/// </summary>
	public class MapSelectionChangedEventArgs : EventArgs
	{
	}
}
