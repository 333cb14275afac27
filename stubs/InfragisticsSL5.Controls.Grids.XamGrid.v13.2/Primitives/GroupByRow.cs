// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.Generic;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The row heading a group of rows whose value in the grouped column is <see cref="Value"/>.</summary>
	public class GroupByRow : Row
	{
		private readonly List<Row> _children = new List<Row>();
		private readonly RowCollection _rows;

		public GroupByRow(int index, RowsManager manager, object value)
			: base(index, manager, value)
		{
			_rows = new RowCollection(manager, _children);
		}

		public override RowType RowType
		{
			get { return RowType.GroupByRow; }
		}

		/// <summary>The value shared by the rows of the group.</summary>
		public object Value
		{
			get { return this.Data; }
		}

		/// <summary>The rows of the group.</summary>
		public RowCollection Rows
		{
			get { return _rows; }
		}
	}
}
