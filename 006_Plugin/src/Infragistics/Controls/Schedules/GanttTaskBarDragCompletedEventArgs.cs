using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised when the drag of a task bar ended.
	/// </summary>
	public class GanttTaskBarDragCompletedEventArgs : EventArgs
	{
		internal GanttTaskBarDragCompletedEventArgs(IProjectTask task, GanttTaskBarDragOperation dragOperation, bool isCancelled)
		{
			this.Task = task;
			this.DragOperation = dragOperation;
			this.IsCancelled = isCancelled;
		}

		public IProjectTask Task { get; private set; }

		public GanttTaskBarDragOperation DragOperation { get; private set; }

		/// <summary>Returns whether the drag ended without changing the task.</summary>
		public bool IsCancelled { get; private set; }
	}
}
