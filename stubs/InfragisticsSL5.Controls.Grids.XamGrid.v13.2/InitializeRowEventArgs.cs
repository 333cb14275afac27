// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>A row was made for a data item (or made again: <see cref="ReInitialize"/>).</summary>
	public class InitializeRowEventArgs : RowEventArgs
	{
		public bool ReInitialize { get; set; }
	}
}
