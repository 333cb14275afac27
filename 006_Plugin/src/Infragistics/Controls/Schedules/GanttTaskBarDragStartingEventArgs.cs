using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised before the user starts dragging a task bar; setting <see cref="Cancel"/> stops the drag.
	/// </summary>
	public class GanttTaskBarDragStartingEventArgs : EventArgs
	{
		internal GanttTaskBarDragStartingEventArgs(IProjectTask task, GanttTaskBarDragOperation dragOperation)
		{
			this.Task = task;
			this.DragOperation = dragOperation;
		}

		public IProjectTask Task { get; private set; }

		public GanttTaskBarDragOperation DragOperation { get; private set; }

		public bool Cancel { get; set; }
	}
}
