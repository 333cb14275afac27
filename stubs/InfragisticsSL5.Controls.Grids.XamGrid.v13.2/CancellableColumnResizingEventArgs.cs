// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>Columns are about to take a new width.</summary>
	public class CancellableColumnResizingEventArgs : CancelEventArgs
	{
		public IList<Column> Columns { get; set; }

		public double Width { get; set; }
	}
}
