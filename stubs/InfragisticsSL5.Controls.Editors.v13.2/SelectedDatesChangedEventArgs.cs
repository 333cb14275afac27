// Stand-in for Infragistics' editors library (outside code).
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Editors
{
	/// <summary>The dates selected and unselected by a change of a calendar's selection.</summary>
	public class SelectedDatesChangedEventArgs : EventArgs
	{
		public SelectedDatesChangedEventArgs(IList<DateTime> addedDates, IList<DateTime> removedDates)
		{
			this.AddedDates = addedDates;
			this.RemovedDates = removedDates;
		}

		public IList<DateTime> AddedDates { get; private set; }

		public IList<DateTime> RemovedDates { get; private set; }
	}
}
