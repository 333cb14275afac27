// Stand-in for Infragistics' XamGrid (outside code): a data grid showing the items of its items source in
// rows, one cell per column, with an active cell, selection and cell editing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// A grid showing the items of <see cref="ItemsSource"/> in rows, with the columns of the layout of the
	/// items' type. It keeps an active cell, the selected cells/rows/columns, and edits cells through the
	/// content providers of their columns.
	/// </summary>
	[TemplatePart(Name = "RowsPanel", Type = typeof(RowsPanel))]
	public partial class XamGrid : Control, IProvideScrollInfo
	{
		#region Dependency properties

		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
			typeof(IEnumerable), typeof(XamGrid), new PropertyMetadata(null, OnItemsSourceChanged));

		public static readonly DependencyProperty IsTouchSupportEnabledProperty = DependencyProperty.Register("IsTouchSupportEnabled",
			typeof(bool), typeof(XamGrid), new PropertyMetadata(false));

		public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register("CellStyle",
			typeof(Style), typeof(XamGrid), new PropertyMetadata(null));

		public static readonly DependencyProperty HeaderStyleProperty = DependencyProperty.Register("HeaderStyle",
			typeof(Style), typeof(XamGrid), new PropertyMetadata(null));

		public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register("AutoGenerateColumns",
			typeof(bool), typeof(XamGrid), new PropertyMetadata(true, OnAutoGenerateColumnsChanged));

		public static readonly DependencyProperty ActiveItemProperty = DependencyProperty.Register("ActiveItem",
			typeof(object), typeof(XamGrid), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActiveItemChanged));

		#endregion //Dependency properties

		#region Member variables

		private readonly ColumnLayout _rootColumnLayout;
		private readonly ColumnLayoutCollection _columnLayouts;
		private XamGridRowsManager _rowsManager;
		private RowsPanel _panel;
		private CellBase _activeCell;
		private Cell _currentEditCell;
		private FrameworkElement _currentEditor;
		private SelectionSettings _selectionSettings;
		private EditingSettings _editingSettings = new EditingSettings();
		private ColumnMovingSettings _columnMovingSettings = new ColumnMovingSettings();
		private ColumnChooserSettings _columnChooserSettings = new ColumnChooserSettings();
		private ColumnResizingSettings _columnResizingSettings = new ColumnResizingSettings();
		private RowSelectorSettings _rowSelectorSettings = new RowSelectorSettings();
		private readonly FillerColumnSettings _fillerColumnSettings = new FillerColumnSettings();
		private readonly ScrollBar _horizontalScrollBar = new ScrollBar { Orientation = Orientation.Horizontal };
		private readonly ScrollBar _verticalScrollBar = new ScrollBar { Orientation = Orientation.Vertical };
		private bool _syncingActiveItem;

		#endregion //Member variables

		public XamGrid()
		{
			this.DefaultStyleKey = typeof(XamGrid);
			_rootColumnLayout = new ColumnLayout(this);
			_columnLayouts = new ColumnLayoutCollection(this);
			this.SelectionSettings = new SelectionSettings();
		}

		#region Properties

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
			set { this.SetValue(ItemsSourceProperty, value); }
		}

		public bool IsTouchSupportEnabled
		{
			get { return (bool)this.GetValue(IsTouchSupportEnabledProperty); }
			set { this.SetValue(IsTouchSupportEnabledProperty, value); }
		}

		public Style CellStyle
		{
			get { return (Style)this.GetValue(CellStyleProperty); }
			set { this.SetValue(CellStyleProperty, value); }
		}

		public Style HeaderStyle
		{
			get { return (Style)this.GetValue(HeaderStyleProperty); }
			set { this.SetValue(HeaderStyleProperty, value); }
		}

		public bool AutoGenerateColumns
		{
			get { return (bool)this.GetValue(AutoGenerateColumnsProperty); }
			set { this.SetValue(AutoGenerateColumnsProperty, value); }
		}

		/// <summary>The data item of the active row.</summary>
		public object ActiveItem
		{
			get { return this.GetValue(ActiveItemProperty); }
			set { this.SetValue(ActiveItemProperty, value); }
		}

		/// <summary>The columns of the root level.</summary>
		public ColumnBaseCollection Columns
		{
			get { return _rootColumnLayout.Columns; }
		}

		internal ColumnLayout RootColumnLayout
		{
			get { return _rootColumnLayout; }
		}

		public ColumnLayoutCollection ColumnLayouts
		{
			get { return _columnLayouts; }
		}

		/// <summary>The rows manager of the root level.</summary>
		public XamGridRowsManager RowsManager
		{
			get
			{
				if (_rowsManager == null)
					_rowsManager = this.CreateRootRowsManager();

				return _rowsManager;
			}
		}

		/// <summary>The rows of the root level.</summary>
		public RowCollection Rows
		{
			get { return this.RowsManager.Rows; }
		}

		/// <summary>The panel showing the rows (from the template, or made by the grid).</summary>
		public RowsPanel Panel
		{
			get { return _panel; }
		}

		public CellBase ActiveCell
		{
			get { return _activeCell; }
			set { this.SetActiveCell(value, CellAlignment.NotSet, InvokeAction.Code, true); }
		}

		/// <summary>The cell in edit mode, or null.</summary>
		public Cell CurrentEditCell
		{
			get { return _currentEditCell; }
		}

		/// <summary>The row of the cell in edit mode, or null.</summary>
		public Row CurrentEditRow
		{
			get { return _currentEditCell != null ? _currentEditCell.Row as Row : null; }
		}

		public SelectionSettings SelectionSettings
		{
			get { return _selectionSettings; }
			set
			{
				if (_selectionSettings != null)
				{
					_selectionSettings.SelectedCells.Changed -= this.OnSelectedCellsChanged;
					_selectionSettings.SelectedRows.Changed -= this.OnSelectedRowsChanged;
					_selectionSettings.SelectedColumns.Changed -= this.OnSelectedColumnsChanged;
				}

				_selectionSettings = value ?? new SelectionSettings();
				_selectionSettings.SelectedCells.Changed += this.OnSelectedCellsChanged;
				_selectionSettings.SelectedRows.Changed += this.OnSelectedRowsChanged;
				_selectionSettings.SelectedColumns.Changed += this.OnSelectedColumnsChanged;
			}
		}

		public EditingSettings EditingSettings
		{
			get { return _editingSettings; }
			set { _editingSettings = value ?? new EditingSettings(); }
		}

		public ColumnMovingSettings ColumnMovingSettings
		{
			get { return _columnMovingSettings; }
			set { _columnMovingSettings = value ?? new ColumnMovingSettings(); }
		}

		public ColumnChooserSettings ColumnChooserSettings
		{
			get { return _columnChooserSettings; }
			set { _columnChooserSettings = value ?? new ColumnChooserSettings(); }
		}

		public ColumnResizingSettings ColumnResizingSettings
		{
			get { return _columnResizingSettings; }
			set { _columnResizingSettings = value ?? new ColumnResizingSettings(); }
		}

		public RowSelectorSettings RowSelectorSettings
		{
			get { return _rowSelectorSettings; }
			set { _rowSelectorSettings = value; }
		}

		public FillerColumnSettings FillerColumnSettings
		{
			get { return _fillerColumnSettings; }
		}

		public DeleteKeyAction DeleteKeyAction { get; set; } = DeleteKeyAction.DeleteSelectedRows;

		/// <summary>The horizontal scroll bar of the rows.</summary>
		internal ScrollBar HorizontalScrollBar
		{
			get { return _horizontalScrollBar; }
		}

		/// <summary>The vertical scroll bar of the rows.</summary>
		internal ScrollBar VerticalScrollBar
		{
			get { return _verticalScrollBar; }
		}

		ScrollBar IProvideScrollInfo.HorizontalScrollBar
		{
			get { return _horizontalScrollBar; }
		}

		ScrollBar IProvideScrollInfo.VerticalScrollBar
		{
			get { return _verticalScrollBar; }
		}

		#endregion //Properties

		#region Events

		public event KeyEventHandler KeyDownInternal;

		public event EventHandler<ColumnAutoGeneratedEventArgs> ColumnAutoGenerated;

		public event EventHandler<BeginEditingCellEventArgs> CellEnteringEditMode;

		public event EventHandler<ExitEditingCellEventArgs> CellExitingEditMode;

		public event EventHandler<CellExitedEditingEventArgs> CellExitedEditMode;

		public event EventHandler<CellValidationErrorEventArgs> CellEditingValidationFailed;

		public event EventHandler<EventArgs> ActiveCellChanged;

		public event EventHandler<SelectionCollectionChangedEventArgs<SelectedCellsCollection>> SelectedCellsCollectionChanged;

		public event EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>> SelectedRowsCollectionChanged;

		public event EventHandler<SelectionCollectionChangedEventArgs<SelectedColumnsCollection>> SelectedColumnsCollectionChanged;

		public event EventHandler<SortingCancellableEventArgs> ColumnSorting;

		#endregion //Events

		#region Overridable members

		internal virtual XamGridRowsManager CreateRootRowsManager()
		{
			return new XamGridRowsManager(this);
		}

		internal virtual Style GetToolTipStyle(Column column)
		{
			return null;
		}

		protected internal virtual void OnColumnAutoGenerated(ColumnAutoGeneratedEventArgs e)
		{
			var handler = this.ColumnAutoGenerated;

			if (handler != null)
				handler(this, e);
		}

		protected internal virtual void OnColumnDropped(Column column, DropOperationType type, int newIndex, int previousIndex)
		{
			this.InvalidateScrollPanel(false);
		}

		protected internal virtual void OnDataObjectRequested(HandleableObjectGenerationEventArgs args, ColumnLayout columnLayout, Row parentRow, RowType? typeOfRowPopulated)
		{
		}

		internal virtual void OnGridMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			CellControlBase cellControl = PresentationUtilitiesHelper.GetAncestor<CellControlBase>(e.OriginalSource as DependencyObject, this);

			if (cellControl != null && cellControl.Cell != null)
			{
				this.SetActiveCell(cellControl.Cell, CellAlignment.NotSet, InvokeAction.MouseClick, true);
				this.RaiseCellClicked(cellControl.Cell as Cell, e.ClickCount);

				Row row = cellControl.Cell.Row as Row;

				if (row != null && (_selectionSettings.CellClickAction == CellSelectionAction.SelectRow || cellControl is RowSelectorCellControl))
					this.SelectRow(row, (Keyboard.Modifiers & ModifierKeys.Control) == 0);
				else if (cellControl.Cell is Cell)
					this.SelectCell((Cell)cellControl.Cell, (Keyboard.Modifiers & ModifierKeys.Control) == 0);

				if (e.ClickCount == 2 && _editingSettings.IsMouseActionEditingEnabled == MouseEditingAction.DoubleClick
					|| e.ClickCount == 1 && _editingSettings.IsMouseActionEditingEnabled == MouseEditingAction.SingleClick)
				{
					Cell cell = cellControl.Cell as Cell;

					if (cell != null)
						this.EnterEditMode(cell);
				}
			}
		}

		internal virtual void OnGridMouseLeftButtonUp(MouseButtonEventArgs e)
		{
		}

		internal virtual bool ShouldAddColumnLayouts(ColumnLayout columnLayout)
		{
			return true;
		}

		#endregion //Overridable members

		#region Base class overrides

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			RowsPanel panel = this.GetTemplateChild("RowsPanel") as RowsPanel;

			if (panel != null)
				this.SetPanel(panel);
		}

		// Without a template (no theme holds one here) the grid shows its own rows panel as its only child.
		private bool UsesOwnPanel
		{
			get { return this.Template == null; }
		}

		private void EnsureOwnPanel()
		{
			if (this.UsesOwnPanel && _panel == null)
			{
				this.SetPanel(new RowsPanel());
				this.AddVisualChild(_panel);
			}
		}

		protected override Size MeasureOverride(Size constraint)
		{
			this.EnsureOwnPanel();

			if (this.UsesOwnPanel)
			{
				_panel.Measure(constraint);
				return _panel.DesiredSize;
			}

			return base.MeasureOverride(constraint);
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			if (this.UsesOwnPanel && _panel != null)
			{
				_panel.Arrange(new Rect(arrangeBounds));
				return arrangeBounds;
			}

			return base.ArrangeOverride(arrangeBounds);
		}

		protected override int VisualChildrenCount
		{
			get { return this.UsesOwnPanel && _panel != null ? 1 : base.VisualChildrenCount; }
		}

		protected override System.Windows.Media.Visual GetVisualChild(int index)
		{
			if (this.UsesOwnPanel && _panel != null)
				return _panel;

			return base.GetVisualChild(index);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			var handler = this.KeyDownInternal;

			if (handler != null)
				handler(this, e);

			if (e.Handled)
				return;

			switch (e.Key)
			{
				case Key.F2:
					if (_editingSettings.IsF2EditingEnabled && _activeCell is Cell && _currentEditCell == null)
					{
						this.EnterEditMode((Cell)_activeCell);
						e.Handled = true;
					}
					break;
				case Key.Enter:
					if (_currentEditCell != null)
					{
						this.ExitEditMode(false);
						e.Handled = true;
					}
					break;
				case Key.Escape:
					if (_currentEditCell != null)
					{
						this.ExitEditMode(true);
						e.Handled = true;
					}
					break;
				case Key.Up:
				case Key.Down:
					if (_currentEditCell == null && _activeCell != null)
					{
						int index = _activeCell.Row.Index + (e.Key == Key.Up ? -1 : 1);

						if (index >= 0 && index < this.Rows.Count)
							this.SetActiveCell(this.Rows[index].Cells[_activeCell.Column], CellAlignment.OnScreen, InvokeAction.Keyboard, true);

						e.Handled = true;
					}
					break;
			}

			base.OnKeyDown(e);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			this.OnGridMouseLeftButtonDown(e);
			base.OnMouseLeftButtonDown(e);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			this.OnGridMouseLeftButtonUp(e);
			base.OnMouseLeftButtonUp(e);
		}

		#endregion //Base class overrides

		#region Methods

		private void SetPanel(RowsPanel panel)
		{
			if (_panel == panel)
				return;

			if (_panel != null)
				_panel.Grid = null;

			_panel = panel;

			if (_panel != null)
				_panel.Grid = this;
		}

		/// <summary>Makes the cell the active one (null: no active cell).</summary>
		public void SetActiveCell(CellBase cell, CellAlignment alignment, InvokeAction action, bool allowSelection)
		{
			if (_activeCell == cell)
				return;

			if (!this.OnActiveCellChanging(cell))
				return;

			if (_currentEditCell != null && _currentEditCell != cell)
				this.ExitEditMode(false, false);

			_activeCell = cell;

			if (!_syncingActiveItem)
			{
				_syncingActiveItem = true;

				try
				{
					this.ActiveItem = cell != null && cell.Row != null ? cell.Row.Data : null;
				}
				finally
				{
					_syncingActiveItem = false;
				}
			}

			var handler = this.ActiveCellChanged;

			if (handler != null)
				handler(this, EventArgs.Empty);

			this.InvalidateScrollPanel(false);
		}

		/// <summary>Selects the row as the user action does (clearing the other selected rows); returns whether it is selected.</summary>
		internal bool SelectRow(Row row, InvokeAction action)
		{
			this.SelectRow(row, true);
			return row != null && row.IsSelected;
		}

		/// <summary>Selects the cell as the user action does (clearing the other selected cells).</summary>
		internal void SelectCell(Cell cell, InvokeAction action)
		{
			this.SelectCell(cell, true);
		}

		public void SelectRow(Row row, bool clearExisting)
		{
			if (clearExisting)
			{
				foreach (Row r in _selectionSettings.SelectedRows.ToArray())
				{
					if (r != row)
						r.IsSelected = false;
				}
			}

			if (row != null)
				row.IsSelected = true;
		}

		public void SelectCell(Cell cell, bool clearExisting)
		{
			if (clearExisting)
			{
				foreach (Cell c in _selectionSettings.SelectedCells.ToArray())
				{
					if (c != cell)
						c.IsSelected = false;
				}
			}

			if (cell != null)
				cell.IsSelected = true;
		}

		/// <summary>Puts the cell into edit mode, showing its column's editor.</summary>
		public bool EnterEditMode(Cell cell)
		{
			if (cell == null || _editingSettings.AllowEditing == EditingType.None || cell.Column == null || !cell.Column.IsEditable)
				return false;

			if (_currentEditCell != null)
				this.ExitEditMode(false);

			var args = new BeginEditingCellEventArgs { Cell = cell };
			var handler = this.CellEnteringEditMode;

			if (handler != null)
				handler(this, args);

			if (args.Cancel)
				return false;

			if (_activeCell != cell)
				this.SetActiveCell(cell, CellAlignment.OnScreen, InvokeAction.Code, true);

			if (!this.BeginRowEditing(cell))
				return false;

			_currentEditCell = cell;

			if (cell.Control != null)
				_currentEditor = cell.Control.EnterEditMode();

			this.RaiseCellEnteredEditMode(cell, _currentEditor);
			return true;
		}

		/// <summary>Leaves edit mode, keeping (or, when cancelled, dropping) the edited value.</summary>
		public bool ExitEditMode(bool cancel)
		{
			return this.ExitEditMode(cancel, true);
		}

		/// <summary>Leaves the cell's edit mode and, when asked, the row's.</summary>
		internal bool ExitEditMode(bool cancel, bool endRowEditing)
		{
			Cell cell = _currentEditCell;

			if (cell == null)
				return !endRowEditing || this.EndRowEditing(cancel);

			object newValue = null;
			ColumnContentProviderBase provider = cell.Control != null ? cell.Control.ContentProvider : null;

			if (!cancel && provider != null)
				newValue = cell.Column.ConvertEditorValueBack(provider.ResolveValueFromEditor(cell));

			var args = new ExitEditingCellEventArgs { Cell = cell, EditingCanceled = cancel, NewValue = newValue, Editor = _currentEditor };
			var exiting = this.CellExitingEditMode;

			if (exiting != null)
				exiting(this, args);

			if (args.Cancel)
				return false;

			if (!cancel && !args.PreventEvaluateBindings)
			{
				try
				{
					DataManagerBaseWriter.SetValue(cell.Row.Data, cell.Column.Key, args.NewValue);
				}
				catch (Exception ex)
				{
					var failed = this.CellEditingValidationFailed;
					var failArgs = new CellValidationErrorEventArgs { Cell = cell, Exception = ex };

					if (failed != null)
						failed(this, failArgs);

					if (!failArgs.Handled)
						throw;
				}
			}

			_currentEditCell = null;
			_currentEditor = null;

			if (cell.Control != null)
				cell.Control.ExitEditMode();

			if (provider != null)
				provider.EditorRemoved();

			var exited = this.CellExitedEditMode;

			if (exited != null)
				exited(this, new CellExitedEditingEventArgs { Cell = cell });

			return !endRowEditing || this.EndRowEditing(cancel);
		}

		/// <summary>Asks the rows panel to measure and show the rows again.</summary>
		public void InvalidateScrollPanel(bool resetRows, bool resetColumns)
		{
			this.InvalidateScrollPanel(resetRows || resetColumns);
		}

		/// <summary>Has the rows panel create the row elements again (<paramref name="releaseRows"/>) or only measure them again.</summary>
		internal void ResetPanelRows(bool releaseRows)
		{
			this.InvalidateScrollPanel(releaseRows);
		}

		/// <summary>Asks the rows panel to measure and show the rows again.</summary>
		public void InvalidateScrollPanel(bool resetRows)
		{
			if (_panel != null)
			{
				if (resetRows)
					_panel.ResetRows();

				_panel.InvalidateMeasure();
			}

			this.InvalidateMeasure();
		}

		internal void OnRowRemoved(Row row)
		{
			if (_activeCell != null && _activeCell.Row == row)
				this.SetActiveCell(null, CellAlignment.NotSet, InvokeAction.Code, false);

			if (row.IsSelected)
				row.IsSelected = false;

			foreach (Cell cell in _selectionSettings.SelectedCells.Where(c => c.Row == row).ToArray())
				cell.IsSelected = false;
		}

		internal void ResetSelectionAndActivation()
		{
			if (_currentEditCell != null)
				this.ExitEditMode(true);

			this.SetActiveCell(null, CellAlignment.NotSet, InvokeAction.Code, false);
			_selectionSettings.SelectedCells.Clear();
			_selectionSettings.SelectedRows.Clear();
		}

		internal void RaiseColumnSorting(SortingCancellableEventArgs args)
		{
			var handler = this.ColumnSorting;

			if (handler != null)
				handler(this, args);
		}

		private void OnSelectedCellsChanged(object sender, EventArgs e)
		{
			var handler = this.SelectedCellsCollectionChanged;

			if (handler != null)
				handler(this, new SelectionCollectionChangedEventArgs<SelectedCellsCollection>(null, _selectionSettings.SelectedCells));
		}

		private void OnSelectedRowsChanged(object sender, EventArgs e)
		{
			var handler = this.SelectedRowsCollectionChanged;

			if (handler != null)
				handler(this, new SelectionCollectionChangedEventArgs<SelectedRowsCollection>(null, _selectionSettings.SelectedRows));

			this.InvalidateScrollPanel(false);
		}

		private void OnSelectedColumnsChanged(object sender, EventArgs e)
		{
			var handler = this.SelectedColumnsCollectionChanged;

			if (handler != null)
				handler(this, new SelectionCollectionChangedEventArgs<SelectedColumnsCollection>(null, _selectionSettings.SelectedColumns));
		}

		private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamGrid)d).RowsManager.Reset();
		}

		private static void OnAutoGenerateColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamGrid grid = (XamGrid)d;
			grid._rootColumnLayout.AutoGenerateColumns = (bool)e.NewValue;
		}

		private static void OnActiveItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamGrid grid = (XamGrid)d;

			if (grid._syncingActiveItem)
				return;

			Row row = e.NewValue == null ? null : grid.Rows.FirstOrDefault(r => object.Equals(r.Data, e.NewValue));

			grid._syncingActiveItem = true;

			try
			{
				if (row == null)
					grid.SetActiveCell(null, CellAlignment.NotSet, InvokeAction.Code, false);
				else if (grid._activeCell == null || grid._activeCell.Row != row)
				{
					Column column = grid._activeCell != null ? grid._activeCell.Column : row.ColumnLayout != null ? row.ColumnLayout.Columns.DataColumns.FirstOrDefault() : null;

					if (column != null)
						grid.SetActiveCell(row.Cells[column], CellAlignment.OnScreen, InvokeAction.Code, false);
				}
			}
			finally
			{
				grid._syncingActiveItem = false;
			}
		}

		#endregion //Methods
	}
}
