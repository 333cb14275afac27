// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>
	/// The child rows of a row: one item of a collection of the row's data, shown with the child column layout whose key
	/// is the name of that collection.
	/// </summary>
	public class ChildBand
	{
		private readonly List<Row> _rows = new List<Row>();

		public ChildBand(Row parentRow, ColumnLayout columnLayout, IEnumerable items)
		{
			this.ParentRow = parentRow;
			this.ColumnLayout = columnLayout;

			if (items != null)
			{
				int i = 0;

				foreach (object item in items)
					_rows.Add(new Row(i++, parentRow.Manager, item));
			}

			this.Rows = new RowCollection(null, _rows);
		}

		public Row ParentRow { get; private set; }

		public ColumnLayout ColumnLayout { get; private set; }

		public RowCollection Rows { get; private set; }
	}
}
