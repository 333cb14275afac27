// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>An element was attached to a cell to show it.</summary>
	public class CellControlAttachedEventArgs : EventArgs
	{
		public Cell Cell { get; set; }

		public bool IsDirty { get; set; }
	}
}
