using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised before the value of a grid cell changes; setting <see cref="Cancel"/> keeps the old value.
	/// </summary>
	public class GanttGridCellChangingEventArgs : EventArgs
	{
		internal GanttGridCellChangingEventArgs(IProjectTask task, GanttGridCell cell, ProjectColumnDefinition columnDefinition, object newValue)
		{
			this.Task = task;
			this.Cell = cell;
			this.ColumnDefinition = columnDefinition;
			this.NewValue = newValue;
		}

		public IProjectTask Task { get; private set; }

		public GanttGridCell Cell { get; private set; }

		public ProjectColumnDefinition ColumnDefinition { get; private set; }

		public object NewValue { get; private set; }

		public bool Cancel { get; set; }
	}
}
