// Stand-in for Infragistics' XamGrid (outside code).
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>The active cell is about to change.</summary>
	public class ActiveCellChangingEventArgs : CancelEventArgs
	{
		public CellBase PreviousActiveCell { get; set; }

		public CellBase NewActiveCell { get; set; }
	}
}
