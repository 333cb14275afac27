// Stand-in for Infragistics' XamGrid (outside code): the row and cell events of the grid, the editing of whole
// rows (with the add-new row), and the settings of the grid's features.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	public partial class XamGrid
	{
		#region Member variables

		private Row _rowInEdit;
		private Dictionary<string, object> _rowOriginalValues;
		private bool _endingRowEditing;
		private AddNewRowSettings _addNewRowSettings = new AddNewRowSettings();
		private GroupBySettings _groupBySettings = new GroupBySettings();
		private SortingSettings _sortingSettings = new SortingSettings();
		private FixedColumnSettings _fixedColumnSettings = new FixedColumnSettings();
		private DeferredScrollingSettings _deferredScrollingSettings = new DeferredScrollingSettings();
		private SummaryRowSettings _summaryRowSettings = new SummaryRowSettings();
		private FilteringSettings _filteringSettings = new FilteringSettings();
		private double _minimumRowHeight;

		#endregion //Member variables

		#region Properties

		/// <summary>The default width of the columns.</summary>
		public ColumnWidth ColumnWidth { get; set; } = ColumnWidth.InitialAuto;

		/// <summary>The height the rows take at least.</summary>
		public double MinimumRowHeight
		{
			get { return _minimumRowHeight; }
			set { _minimumRowHeight = value; this.InvalidateScrollPanel(false); }
		}

		/// <summary>The height of the rows.</summary>
		public RowHeight RowHeight { get; set; } = RowHeight.SizeToLargestCell;

		public bool IsAlternateRowsEnabled { get; set; }

		public AddNewRowSettings AddNewRowSettings
		{
			get { return _addNewRowSettings; }
			set { _addNewRowSettings = value ?? new AddNewRowSettings(); this.InvalidateScrollPanel(false); }
		}

		public GroupBySettings GroupBySettings
		{
			get { return _groupBySettings; }
			set { _groupBySettings = value ?? new GroupBySettings(); }
		}

		public SortingSettings SortingSettings
		{
			get { return _sortingSettings; }
			set { _sortingSettings = value ?? new SortingSettings(); }
		}

		public FixedColumnSettings FixedColumnSettings
		{
			get { return _fixedColumnSettings; }
			set { _fixedColumnSettings = value ?? new FixedColumnSettings(); }
		}

		public DeferredScrollingSettings DeferredScrollingSettings
		{
			get { return _deferredScrollingSettings; }
			set { _deferredScrollingSettings = value ?? new DeferredScrollingSettings(); }
		}

		public SummaryRowSettings SummaryRowSettings
		{
			get { return _summaryRowSettings; }
			set { _summaryRowSettings = value ?? new SummaryRowSettings(); }
		}

		public FilteringSettings FilteringSettings
		{
			get { return _filteringSettings; }
			set { _filteringSettings = value ?? new FilteringSettings(); }
		}

		#endregion //Properties

		#region Events

		public event EventHandler<CellClickedEventArgs> CellClicked;

		public event EventHandler<CellClickedEventArgs> CellDoubleClicked;

		public event EventHandler<InitializeRowEventArgs> InitializeRow;

		public event EventHandler<CellControlAttachedEventArgs> CellControlAttached;

		public event EventHandler<EditingCellEventArgs> CellEnteredEditMode;

		public event EventHandler<ActiveCellChangingEventArgs> ActiveCellChanging;

		public event EventHandler<BeginEditingRowEventArgs> RowEnteringEditMode;

		public event EventHandler<EditingRowEventArgs> RowEnteredEditMode;

		public event EventHandler<ExitEditingRowEventArgs> RowExitingEditMode;

		public event EventHandler<EditingRowEventArgs> RowExitedEditMode;

		public event EventHandler<CancellableRowAddingEventArgs> RowAdding;

		public event EventHandler<RowEventArgs> RowAdded;

		public event EventHandler<CancellableColumnResizingEventArgs> ColumnResizing;

		public event EventHandler<ColumnResizedEventArgs> ColumnResized;

		#endregion //Events

		#region Methods

		/// <summary>Puts the active cell into edit mode.</summary>
		public void EnterEditMode()
		{
			Cell cell = _activeCell as Cell;

			if (cell != null)
				this.EnterEditMode(cell);
		}

		/// <summary>Puts the row into edit mode, at its active cell or else at its first editable cell.</summary>
		public void EnterEditMode(Row row)
		{
			if (row == null)
				return;

			Cell cell = _activeCell != null && _activeCell.Row == row ? _activeCell as Cell : null;

			if (cell == null && row.ColumnLayout != null)
			{
				Column column = row.ColumnLayout.Columns.DataColumns.FirstOrDefault(c => c.IsEditable && c.Visibility == Visibility.Visible);

				if (column != null)
					cell = row.Cells[column] as Cell;
			}

			if (cell != null)
				this.EnterEditMode(cell);
		}

		/// <summary>Puts the row into edit mode at the given cell.</summary>
		public void EnterEditMode(Row row, CellBase cell)
		{
			if (cell is Cell && cell.Row == row)
				this.EnterEditMode((Cell)cell);
			else
				this.EnterEditMode(row);
		}

		/// <summary>Makes the columns take the width, unless a ColumnResizing handler cancels it.</summary>
		public void ResizeColumns(IList<Column> columns, double width)
		{
			var args = new CancellableColumnResizingEventArgs { Columns = columns, Width = width };
			var resizing = this.ColumnResizing;

			if (resizing != null)
				resizing(this, args);

			if (args.Cancel)
				return;

			foreach (Column column in columns)
				column.Width = new ColumnWidth(args.Width, false);

			this.InvalidateScrollPanel(false);

			var resized = this.ColumnResized;

			if (resized != null)
				resized(this, new ColumnResizedEventArgs { Columns = columns });
		}

		internal void RaiseCellClicked(Cell cell, int clickCount)
		{
			if (cell == null)
				return;

			var handler = clickCount >= 2 ? this.CellDoubleClicked : this.CellClicked;

			if (handler != null)
				handler(this, new CellClickedEventArgs { Cell = cell });
		}

		internal void RaiseCellEnteredEditMode(Cell cell, FrameworkElement editor)
		{
			var handler = this.CellEnteredEditMode;

			if (handler != null)
				handler(this, new EditingCellEventArgs { Cell = cell, Editor = editor });
		}

		internal void OnInitializeRow(InitializeRowEventArgs args)
		{
			var handler = this.InitializeRow;

			if (handler != null)
				handler(this, args);
		}

		internal void OnCellControlAttached(Cell cell)
		{
			var handler = this.CellControlAttached;

			if (handler != null)
				handler(this, new CellControlAttachedEventArgs { Cell = cell });
		}

		internal void OnRowAdding(CancellableRowAddingEventArgs args)
		{
			var handler = this.RowAdding;

			if (handler != null)
				handler(this, args);
		}

		internal void OnRowAdded(RowEventArgs args)
		{
			var handler = this.RowAdded;

			if (handler != null)
				handler(this, args);
		}

		/// <summary>Raises ActiveCellChanging; leaving the row in edit ends its editing. False: the change is cancelled.</summary>
		private bool OnActiveCellChanging(CellBase newCell)
		{
			var handler = this.ActiveCellChanging;

			if (handler != null)
			{
				var args = new ActiveCellChangingEventArgs { PreviousActiveCell = _activeCell, NewActiveCell = newCell };
				handler(this, args);

				if (args.Cancel)
					return false;
			}

			if (_rowInEdit != null && (newCell == null || newCell.Row != _rowInEdit))
				return this.ExitEditMode(false, true);

			return true;
		}

		private bool IsRowEditing
		{
			get { return _editingSettings.AllowEditing == EditingType.Row; }
		}

		/// <summary>Starts the editing of the cell's row (when not yet in edit). False: a RowEnteringEditMode handler cancelled it.</summary>
		private bool BeginRowEditing(Cell cell)
		{
			Row row = cell.Row as Row;

			if (row is SummaryRow)
				return false;

			if (row == null || row == _rowInEdit)
				return true;

			if (this.IsRowEditing)
			{
				var args = new BeginEditingRowEventArgs { Row = row };
				var entering = this.RowEnteringEditMode;

				if (entering != null)
					entering(this, args);

				if (args.Cancel)
					return false;
			}

			_rowInEdit = row;
			_rowOriginalValues = this.ReadCellValues(row);

			if (this.IsRowEditing)
			{
				var entered = this.RowEnteredEditMode;

				if (entered != null)
					entered(this, new EditingRowEventArgs { Row = row });
			}

			return true;
		}

		/// <summary>
		/// Ends the editing of the row in edit: the values edited in its cells are kept (or, when cancelled, set back);
		/// the item of the add-new row is added to the items source. False: a RowExitingEditMode handler kept the row in edit.
		/// </summary>
		private bool EndRowEditing(bool cancel)
		{
			Row row = _rowInEdit;

			if (row == null || _endingRowEditing)
				return true;

			Dictionary<string, object> original = _rowOriginalValues;
			Dictionary<string, object> current = this.ReadCellValues(row);
			var changed = current.Where(p => !object.Equals(p.Value, original[p.Key])).ToDictionary(p => p.Key, p => p.Value);

			if (this.IsRowEditing)
			{
				var args = new ExitEditingRowEventArgs { Row = row, EditingCanceled = cancel, NewCellValues = changed, OriginalCellValues = original };
				var exiting = this.RowExitingEditMode;

				if (exiting != null)
					exiting(this, args);

				if (args.Cancel)
					return false;
			}

			_endingRowEditing = true;

			try
			{
				_rowInEdit = null;
				_rowOriginalValues = null;

				AddNewRow addNewRow = row as AddNewRow;

				if (cancel)
				{
					if (addNewRow != null)
						row.Manager.ResetAddNewRow();
					else
					{
						foreach (string key in changed.Keys)
							DataManagerBaseWriter.SetValue(row.Data, key, original[key]);
					}
				}

				if (this.IsRowEditing)
				{
					var exited = this.RowExitedEditMode;

					if (exited != null)
						exited(this, new EditingRowEventArgs { Row = row });
				}

				if (addNewRow != null && !cancel && changed.Count > 0)
					row.Manager.CommitAddNewRow(addNewRow);

				this.InvalidateScrollPanel(false);
			}
			finally
			{
				_endingRowEditing = false;
			}

			return true;
		}

		/// <summary>The values of the row's data columns, by column key.</summary>
		private Dictionary<string, object> ReadCellValues(Row row)
		{
			var values = new Dictionary<string, object>();

			if (row.ColumnLayout != null)
			{
				foreach (Column column in row.ColumnLayout.Columns.DataColumns)
				{
					if (!string.IsNullOrEmpty(column.Key) && !(column is UnboundColumn) && !values.ContainsKey(column.Key))
						values[column.Key] = column.ResolveValue(row.Data);
				}
			}

			return values;
		}

		#endregion //Methods
	}
}
