using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Identifies a row of the gantt's grid: the task it shows.
	/// </summary>
	public struct GanttGridRow : IEquatable<GanttGridRow>
	{
		private readonly IProjectTask _task;

		public GanttGridRow(IProjectTask task)
		{
			_task = task;
		}

		public IProjectTask Task
		{
			get { return _task; }
		}

		public bool Equals(GanttGridRow other)
		{
			return object.Equals(_task, other._task);
		}

		public override bool Equals(object obj)
		{
			return obj is GanttGridRow && this.Equals((GanttGridRow)obj);
		}

		public override int GetHashCode()
		{
			return _task != null ? _task.GetHashCode() : 0;
		}
	}
}
