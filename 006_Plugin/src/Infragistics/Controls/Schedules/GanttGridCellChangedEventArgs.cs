using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised after the value of a grid cell changed.
	/// </summary>
	public class GanttGridCellChangedEventArgs : EventArgs
	{
		internal GanttGridCellChangedEventArgs(IProjectTask task, GanttGridCell cell, ProjectColumnDefinition columnDefinition, object oldValue)
		{
			this.Task = task;
			this.Cell = cell;
			this.ColumnDefinition = columnDefinition;
			this.OldValue = oldValue;
		}

		public IProjectTask Task { get; private set; }

		public GanttGridCell Cell { get; private set; }

		public ProjectColumnDefinition ColumnDefinition { get; private set; }

		public object OldValue { get; private set; }
	}
}
