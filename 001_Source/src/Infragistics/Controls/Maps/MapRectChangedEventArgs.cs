using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Arguments of the <see cref="XamMap.ZoomRectChanged"/> and <see cref="XamMap.DragRectChanged"/> events.
	/// </summary>
	public class MapRectChangedEventArgs : EventArgs
	{
		public MapRectChangedEventArgs(Rect rect)
		{
			this.Rect = rect;
		}

		/// <summary>The new rectangle, in world coordinates; empty when it is hidden.</summary>
		public Rect Rect { get; private set; }
	}
}
