// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Grids
{
	/// <summary>Columns took a new width.</summary>
	public class ColumnResizedEventArgs : EventArgs
	{
		public IList<Column> Columns { get; set; }
	}
}
