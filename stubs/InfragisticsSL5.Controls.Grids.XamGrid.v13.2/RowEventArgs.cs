// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>Event data about a row.</summary>
	public class RowEventArgs : EventArgs
	{
		public Row Row { get; set; }
	}
}
