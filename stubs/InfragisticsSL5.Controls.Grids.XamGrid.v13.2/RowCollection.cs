// Stand-in for Infragistics' XamGrid (outside code): the rows of a level of the grid. Adding, inserting or removing a row adds,
// inserts or removes its data item in the items source; the rows follow the source.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Controls.Grids
{
	/// <summary>The rows of the grid (or of a group); changes go to the data items of the items source.</summary>
	public class RowCollection : IList<Row>
	{
		private readonly RowsManager _manager;
		private readonly IList<Row> _rows;

		internal RowCollection(RowsManager manager, IList<Row> rows)
		{
			_manager = manager;
			_rows = rows;
		}

		public Row this[int index]
		{
			get { return _rows[index]; }
			set { throw new NotSupportedException(); }
		}

		public int Count
		{
			get { return _rows.Count; }
		}

		public bool IsReadOnly
		{
			get { return this.SourceList == null; }
		}

		private IList SourceList
		{
			get { return _manager != null && _manager.DataManager != null ? _manager.DataManager.DataSource as IList : null; }
		}

		/// <summary>Makes a row for a new data item of the rows' type, not yet added to the items source.</summary>
		public Row CreateItem()
		{
			return _manager.CreateNewRow();
		}

		/// <summary>Inserts the row's data item in the items source, before the item of the row at the index.</summary>
		public void Insert(int index, Row item)
		{
			IList source = this.SourceList;

			if (source == null || item == null)
				throw new NotSupportedException();

			int sourceIndex = index < _rows.Count ? source.IndexOf(_rows[index].Data) : -1;

			if (sourceIndex < 0)
				source.Add(item.Data);
			else
				source.Insert(sourceIndex, item.Data);

			_manager.SyncRows();
		}

		public void Add(Row item)
		{
			this.Insert(_rows.Count, item);
		}

		public bool Remove(Row item)
		{
			IList source = this.SourceList;

			if (source == null || item == null || !source.Contains(item.Data))
				return false;

			source.Remove(item.Data);
			_manager.SyncRows();
			return true;
		}

		public void RemoveAt(int index)
		{
			this.Remove(_rows[index]);
		}

		public void Clear()
		{
			IList source = this.SourceList;

			if (source == null)
				throw new NotSupportedException();

			foreach (Row row in new List<Row>(_rows))
				source.Remove(row.Data);

			_manager.SyncRows();
		}

		public int IndexOf(Row item)
		{
			return _rows.IndexOf(item);
		}

		public bool Contains(Row item)
		{
			return _rows.Contains(item);
		}

		public void CopyTo(Row[] array, int arrayIndex)
		{
			_rows.CopyTo(array, arrayIndex);
		}

		public IEnumerator<Row> GetEnumerator()
		{
			return _rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
