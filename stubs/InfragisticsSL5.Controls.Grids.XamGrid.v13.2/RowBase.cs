// Stand-in for Infragistics' XamGrid (outside code): a row of the grid.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>A row of the grid, showing one data item through the columns of its layout.</summary>
	public abstract partial class RowBase : INotifyPropertyChanged
	{
		private readonly RowsManager _manager;
		private readonly object _data;
		private readonly CellBaseCollection _cells;
		private double? _minimumRowHeight;
		private bool _isMouseOver;

		protected RowBase(int index, RowsManager manager, object data)
		{
			this.Index = index;
			_manager = manager;
			_data = data;
			_cells = new CellBaseCollection(this);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;

			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		public int Index { get; internal set; }

		public object Data
		{
			get { return _data; }
		}

		public RowsManager Manager
		{
			get { return _manager; }
		}

		public XamGrid Grid
		{
			get { return _manager != null ? _manager.Grid : null; }
		}

		public ColumnLayout ColumnLayout
		{
			get { return _manager != null ? _manager.ColumnLayout : null; }
		}

		public abstract RowType RowType { get; }

		public CellBaseCollection Cells
		{
			get { return _cells; }
		}

		/// <summary>The cells of the visible columns.</summary>
		public IList<CellBase> VisibleCells
		{
			get { return _cells.Where(c => c.Column.Visibility == System.Windows.Visibility.Visible).ToList(); }
		}

		/// <summary>The element showing the row, while the row is shown.</summary>
		public CellsPanel Control { get; internal set; }

		/// <summary>The height the row takes on screen.</summary>
		public double ActualHeight
		{
			get { return this.Control != null ? this.Control.ActualHeight : 0; }
			// setting it (to 0) drops the measured height: the row is measured again
			internal set
			{
				if (this.Control != null)
					this.Control.InvalidateMeasure();
			}
		}

		/// <summary>The minimum height of the row (null: no minimum).</summary>
		public double? MinimumRowHeight
		{
			get { return _minimumRowHeight; }
			set
			{
				if (_minimumRowHeight != value)
				{
					_minimumRowHeight = value;
					this.OnPropertyChanged("MinimumRowHeight");

					if (this.Control != null)
						this.Control.InvalidateMeasure();
				}
			}
		}

		public bool IsMouseOver
		{
			get { return _isMouseOver; }
			internal set { _isMouseOver = value; this.OnPropertyChanged("IsMouseOver"); }
		}

		public bool IsAlternateRow
		{
			get { return this.Index % 2 == 1; }
		}

		public bool IsActive
		{
			get { XamGrid grid = this.Grid; return grid != null && grid.ActiveCell != null && grid.ActiveCell.Row == this; }
		}

		internal virtual CellBase CreateCell(Column column)
		{
			return new Cell(this, column);
		}
	}
}
