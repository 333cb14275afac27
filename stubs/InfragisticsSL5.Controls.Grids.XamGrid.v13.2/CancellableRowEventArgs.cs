// Stand-in for Infragistics' XamGrid (outside code).
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>Event data about a row, that the handler can cancel.</summary>
	public class CancellableRowEventArgs : CancelEventArgs
	{
		public Row Row { get; set; }
	}
}
