using System;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Identifies a column of the gantt's grid: the key of its column definition.
	/// </summary>
	public struct GanttGridColumn : IEquatable<GanttGridColumn>
	{
		private readonly string _key;

		public GanttGridColumn(string key)
		{
			_key = key;
		}

		public string Key
		{
			get { return _key; }
		}

		public bool Equals(GanttGridColumn other)
		{
			return Project.KeyCollectionComparer.Equals(_key ?? string.Empty, other._key ?? string.Empty);
		}

		public override bool Equals(object obj)
		{
			return obj is GanttGridColumn && this.Equals((GanttGridColumn)obj);
		}

		public override int GetHashCode()
		{
			return Project.KeyCollectionComparer.GetHashCode(_key ?? string.Empty);
		}
	}
}
