using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Identifies a cell of the gantt's grid: the task of its row and the key of its column.
	/// </summary>
	public struct GanttGridCell : IEquatable<GanttGridCell>
	{
		private readonly IProjectTask _task;
		private readonly string _columnKey;

		public GanttGridCell(IProjectTask task, string columnKey)
		{
			_task = task;
			_columnKey = columnKey;
		}

		public IProjectTask Task
		{
			get { return _task; }
		}

		public string ColumnKey
		{
			get { return _columnKey; }
		}

		public GanttGridRow Row
		{
			get { return new GanttGridRow(_task); }
		}

		public GanttGridColumn Column
		{
			get { return new GanttGridColumn(_columnKey); }
		}

		public bool Equals(GanttGridCell other)
		{
			return this.Row.Equals(other.Row) && this.Column.Equals(other.Column);
		}

		public override bool Equals(object obj)
		{
			return obj is GanttGridCell && this.Equals((GanttGridCell)obj);
		}

		public override int GetHashCode()
		{
			return this.Row.GetHashCode() ^ this.Column.GetHashCode();
		}
	}
}
