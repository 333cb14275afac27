// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>The cells of a row, one for each data column of its layout, made when first asked for.</summary>
	public partial class CellBaseCollection : IEnumerable<CellBase>
	{
		private readonly RowBase _row;
		private readonly Dictionary<Column, CellBase> _cells = new Dictionary<Column, CellBase>();

		internal CellBaseCollection(RowBase row)
		{
			_row = row;
		}

		public CellBase this[Column column]
		{
			get
			{
				if (column == null)
					return null;

				CellBase cell;

				if (!_cells.TryGetValue(column, out cell))
					_cells[column] = cell = _row.CreateCell(column);

				return cell;
			}
		}

		public CellBase this[string key]
		{
			get
			{
				ColumnLayout layout = _row.ColumnLayout;
				Column column = layout != null ? layout.Columns[key] as Column : null;
				return this[column];
			}
		}

		public int Count
		{
			get { return this.Columns.Count(); }
		}

		private IEnumerable<Column> Columns
		{
			get
			{
				ColumnLayout layout = _row.ColumnLayout;
				return layout != null ? layout.Columns.OfType<Column>() : Enumerable.Empty<Column>();
			}
		}

		public IEnumerator<CellBase> GetEnumerator()
		{
			foreach (Column column in this.Columns.ToArray())
				yield return this[column];
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
