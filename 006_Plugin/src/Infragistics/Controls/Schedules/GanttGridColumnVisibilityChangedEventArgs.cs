using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised after the user showed or hid a grid column.
	/// </summary>
	public class GanttGridColumnVisibilityChangedEventArgs : EventArgs
	{
		internal GanttGridColumnVisibilityChangedEventArgs(ProjectColumnDefinition columnDefinition, bool isHidden)
		{
			this.ColumnDefinition = columnDefinition;
			this.IsHidden = isHidden;
		}

		public ProjectColumnDefinition ColumnDefinition { get; private set; }

		/// <summary>Returns whether the column is now hidden (true) or shown (false).</summary>
		public bool IsHidden { get; private set; }
	}
}
