using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised before the user shows or hides a grid column; setting <see cref="Cancel"/> keeps it as it is.
	/// </summary>
	public class GanttGridColumnVisibilityChangingEventArgs : EventArgs
	{
		internal GanttGridColumnVisibilityChangingEventArgs(ProjectColumnDefinition columnDefinition, bool isVisible)
		{
			this.ColumnDefinition = columnDefinition;
			this.IsVisible = isVisible;
		}

		public ProjectColumnDefinition ColumnDefinition { get; private set; }

		/// <summary>Returns whether the column is about to be shown (true) or hidden (false).</summary>
		public bool IsVisible { get; private set; }

		public bool Cancel { get; set; }
	}
}
