// Stand-in for Infragistics' XamGrid (outside code).
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>Event data about a cell, that the handler can cancel.</summary>
	public class CancellableCellEventArgs : CancelEventArgs
	{
		public Cell Cell { get; set; }
	}
}
