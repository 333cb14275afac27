// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>A cell was clicked (or double clicked).</summary>
	public class CellClickedEventArgs : EventArgs
	{
		public Cell Cell { get; set; }
	}
}
