using System;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Arguments of the mouse entering or leaving a <see cref="MapElement"/>.
	/// </summary>
	public class MapElementHoverEventArgs : EventArgs
	{
		public MapElementHoverEventArgs(MapElement element)
		{
			this.Element = element;
		}

		/// <summary>The element hovered over.</summary>
		public MapElement Element { get; private set; }
	}
}
