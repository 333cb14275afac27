using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised after the selected rows, columns or cells of the grid changed.
	/// </summary>
	public class GanttGridSelectionChangedEventArgs<T> : EventArgs
	{
		internal GanttGridSelectionChangedEventArgs(IList<T> previouslySelectedItems, IList<T> newSelectedItems)
		{
			this.PreviouslySelectedItems = previouslySelectedItems;
			this.NewSelectedItems = newSelectedItems;
		}

		public IList<T> PreviouslySelectedItems { get; private set; }

		public IList<T> NewSelectedItems { get; private set; }
	}
}
