// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>Whether the rows can be grouped by the values of columns, and the columns they are grouped by.</summary>
	public class GroupBySettings
	{
		private readonly ObservableCollection<Column> _groupByColumns = new ObservableCollection<Column>();

		public GroupByAreaLocation AllowGroupByArea { get; set; }

		/// <summary>What the group-by area shows while no column is dropped on it.</summary>
		public object EmptyGroupByAreaContent { get; set; }

		public bool IsGroupByAreaExpanded { get; set; } = true;

		public ObservableCollection<Column> GroupByColumns
		{
			get { return _groupByColumns; }
		}
	}
}
