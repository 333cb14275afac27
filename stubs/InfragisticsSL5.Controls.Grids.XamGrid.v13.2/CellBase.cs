// Stand-in for Infragistics' XamGrid (outside code): a cell of a row.
using System.ComponentModel;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>The cell of a row for one column.</summary>
	public abstract partial class CellBase : INotifyPropertyChanged
	{
		private readonly RowBase _row;
		private readonly Column _column;
		private bool _isSelected;

		protected CellBase(RowBase row, Column column)
		{
			_row = row;
			_column = column;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;

			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		public RowBase Row
		{
			get { return _row; }
		}

		public Column Column
		{
			get { return _column; }
		}

		/// <summary>The element showing the cell, while the cell is shown.</summary>
		public CellControlBase Control { get; internal set; }

		public virtual object Value
		{
			get { return _column == null || _row == null ? null : _column.ResolveValue(_row.Data); }
		}

		public bool IsActive
		{
			get { XamGrid grid = _row != null ? _row.Grid : null; return grid != null && grid.ActiveCell == this; }
			set { XamGrid grid = _row != null ? _row.Grid : null; if (grid != null && value) grid.ActiveCell = this; }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value)
					return;

				_isSelected = value;
				this.OnPropertyChanged("IsSelected");

				XamGrid grid = _row != null ? _row.Grid : null;
				Cell cell = this as Cell;

				if (grid != null && cell != null)
				{
					var selected = grid.SelectionSettings.SelectedCells;

					if (value && !selected.Contains(cell))
						selected.Add(cell);
					else if (!value)
						selected.Remove(cell);
				}
			}
		}

		/// <summary>The style of the cell's editor: the column's editor style.</summary>
		public virtual Style EditorStyleResolved
		{
			get
			{
				EditableColumn column = _column as EditableColumn;
				return column != null ? column.EditorStyle : null;
			}
		}
	}
}
