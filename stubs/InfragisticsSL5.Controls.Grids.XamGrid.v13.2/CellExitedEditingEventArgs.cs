// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>A cell left edit mode.</summary>
	public class CellExitedEditingEventArgs : EventArgs
	{
		public Cell Cell { get; set; }
	}
}
