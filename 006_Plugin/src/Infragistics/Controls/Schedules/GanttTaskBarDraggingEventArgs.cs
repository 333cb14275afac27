using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Raised while the user drags a task bar: <see cref="NewDateTime"/> is the date the drag gives, which a handler may change
	/// (null: no date); setting <see cref="Cancel"/> ends the drag.
	/// </summary>
	public class GanttTaskBarDraggingEventArgs : EventArgs
	{
		internal GanttTaskBarDraggingEventArgs(IProjectTask task, GanttTaskBarDragOperation dragOperation, DateTime pointerDateTime, DateTime? newDateTime)
		{
			this.Task = task;
			this.DragOperation = dragOperation;
			this.PointerDateTime = pointerDateTime;
			this.NewDateTime = newDateTime;
		}

		public IProjectTask Task { get; private set; }

		public GanttTaskBarDragOperation DragOperation { get; private set; }

		/// <summary>Returns the date under the mouse.</summary>
		public DateTime PointerDateTime { get; private set; }

		public DateTime? NewDateTime { get; set; }

		public bool Cancel { get; set; }
	}
}
