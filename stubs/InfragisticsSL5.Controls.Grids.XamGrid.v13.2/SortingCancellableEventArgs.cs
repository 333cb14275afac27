// Stand-in for Infragistics' XamGrid (outside code).
using System.ComponentModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column is about to be sorted.</summary>
	public class SortingCancellableEventArgs : CancelEventArgs
	{
		public Column Column { get; set; }

		public ListSortDirection? NewSortDirection { get; set; }

		public ListSortDirection? PreviousSortDirection { get; set; }
	}
}
