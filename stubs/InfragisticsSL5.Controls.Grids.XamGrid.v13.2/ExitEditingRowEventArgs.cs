// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.Generic;

namespace Infragistics.Controls.Grids
{
	/// <summary>A row is about to leave edit mode, with the values edited in its cells (by column key).</summary>
	public class ExitEditingRowEventArgs : CancellableRowEventArgs
	{
		public bool EditingCanceled { get; set; }

		public Dictionary<string, object> NewCellValues { get; set; }

		public Dictionary<string, object> OriginalCellValues { get; set; }
	}
}
