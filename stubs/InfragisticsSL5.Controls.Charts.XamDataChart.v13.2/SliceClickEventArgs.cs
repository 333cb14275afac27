// Stand-in for Infragistics' XamDataChart (outside code): event data of a click on a pie slice.
using System;

namespace Infragistics.Controls.Charts
{
	/// <summary>Event data of <see cref="XamPieChart.SliceClick"/>: the handler may explode or restore the slice.</summary>
	public class SliceClickEventArgs : EventArgs
	{
		internal SliceClickEventArgs(bool isExploded)
		{
			IsExploded = isExploded;
		}

		/// <summary>Gets or sets whether the slice is drawn pulled out of the pie.</summary>
		public bool IsExploded { get; set; }
	}
}
