/*
 * Connects the Gantt control to its table grid and timescale chart, and translates between the
 * two. Gantt cell and column wrappers are mapped to grid cells and columns through the project's
 * column definitions and the grid's own column keys. Each hook method wires the chart, grid or
 * task to this control when called with true and undoes that wiring when called with false, so
 * each attached instance should later be passed back with false. Grid events feed the selected
 * task list and the active cell. The chart's mouse wheel drives the vertical scroll bar, and typed
 * text is replayed into a cell's editor once editing has begun.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules
{
    #region XamGantt Control

    partial class XamGantt
    {
        #region Methods

            #region Public/Internal

        #region GetTaskConstraintFilter

        /// <summary>
        /// Rows whose data is a summary task get a filter delegate bound to this control; any other
        /// row, including one whose data is not an IProjectTask, gets null.
        /// </summary>
        internal Func<object, bool> GetTaskConstraintFilter(Grids.Cell cell)
        {
            IProjectTask task = cell.Row.Data as IProjectTask;
            if (task != null && task.IsSummary)
                return new Func<object, bool>(this.ShouldIncludeSummaryConstraint);

            return null;
        }
        #endregion // GetTaskConstraintFilter

            #endregion // Public/Internal

            #region Private

                #region Member methods

        #region GetGridCellFromGanttCell

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "task")]
        private Grids.Cell GetGridCellFromGanttCell(GanttGridCell cell)
        {
            // The field is read once into a local, so every later step works with the same grid
            // instance.
            ProjectTableGrid grid = _grid;
            if (grid == null || cell.Task == null)
                return null;

            Project project = this.Project;
            if (project == null)
                return null;

            // The task must have a row in the grid; without one there is no cell to return.
            Grids.RowBase gridRow = this.RowFromTask(cell.Task);
            if (gridRow == null)
                return null;

            ProjectColumnDefinition column;
            // The mapping runs in two steps. The Gantt column key looks up a
            // ProjectColumnDefinition in AllTaskColumns, and that definition is turned into the
            // grid's own column key. An unknown key or a missing grid column gives null.
            if (project.AllTaskColumns.TryGetItem(cell.ColumnKey, out column))
            {
                string columnKey = ProjectTableGrid.GetGridColumnKey(column);
                Grids.Column gridCol = grid.RowsManager.ColumnLayout.Columns[columnKey] as Grids.Column;
                if (gridCol != null)
                {
                    // The cell is looked up by column on the task's row, and the as-cast gives
                    // null when the entry is not a Grids.Cell.
                    return gridRow.Cells[gridCol] as Grids.Cell;
                }
            }

            return null;
        }

        #endregion // GetGridCellFromGanttCell

        #region GetGridColumnFromGanttColumn

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "column")]
        private Grids.Column GetGridColumnFromGanttColumn(GanttGridColumn column)
        {
            // Follows the same key translation as GetGridCellFromGanttCell but stops at the
            // column, so no row lookup is needed.
            ProjectTableGrid grid = _grid;
            if (grid == null || column.Key == null)
                return null;

            Project project = this.Project;
            if (project == null)
                return null;

            ProjectColumnDefinition c;
            if (project.AllTaskColumns.TryGetItem(column.Key, out c))
            {
                string columnKey = ProjectTableGrid.GetGridColumnKey(c);
                // The as-cast gives null when the entry in the column layout is not a plain
                // Grids.Column.
                return grid.RowsManager.ColumnLayout.Columns[columnKey] as Grids.Column;
            }

            return null;
        }

        #endregion // GetGridColumnFromGanttColumn

        #region GetSelectedColumnDefinitions

        /// <summary>
        /// Returns null, not an empty list, when there is no grid or no column is selected.
        /// Selected columns without a ProjectColumnDefinition are skipped, so the returned list can
        /// still be empty.
        /// </summary>
        private IList<ProjectColumnDefinition> GetSelectedColumnDefinitions()
        {
            ProjectTableGrid grid = _grid;
            if (grid == null)
                return null;

            SelectedColumnsCollection columns = grid.SelectionSettings.SelectedColumns;
            if (columns == null || columns.Count == 0)
                return null;

            List<ProjectColumnDefinition> list = new List<ProjectColumnDefinition>();
            foreach (Grids.Column column in columns)
            {
                ProjectColumnDefinition column2 = ProjectTableGrid.GetColumnDefinition(column);
                if (column2 != null)
                    list.Add(column2);
            }

            return list;
        }

        #endregion // GetSelectedColumnDefinitions

        #region GetVisibleGridRowFromTask

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "task")]
        private RowBase GetVisibleGridRowFromTask(IProjectTask task)
        {
            // Only rows currently held in the rows panel's VisibleRows are searched, so a task
            // whose row is not among them gives null even if the task belongs to the project.
            ProjectTableGridRowsPanel panel = _grid == null ? null : _grid.Panel as ProjectTableGridRowsPanel;
            if (panel == null)
                return null;

            Collection<RowBase> rows = panel.VisibleRows;
            for (int i = 0, count = rows.Count; i < count; i++)
            {
                RowBase row = rows[i];
                IProjectTask rowTask = row.Data as IProjectTask;
                // Interface operands compare by reference, so the row must hold this exact task
                // instance.
                if (rowTask == task)
                    return row;
            }

            return null;
        }

        #endregion // GetVisibleGridRowFromTask

        #region HookUnhookChart

        /// <summary>
        /// Hooking copies this control's project, view, view settings and task bar settings onto
        /// the chart. It also gives the chart this control's row extents, timescale manager, touch
        /// helper and vertical scroll info, so the chart and grid share that state. Unhooking
        /// clears each of these again.
        /// </summary>
        private void HookUnhookChart(GanttTimescaleArea chart, bool hook)
        {
            if (chart != null)
            {
                if (hook)
                {
                    chart.Gantt = this;
                    chart.Project = this.Project;
                    chart.View = this.View;

                    chart.ViewSettings = this.ViewSettings;

                    chart.TaskBarRoundingBehavior = this.TaskBarRoundingBehavior;
                    chart.TaskBarHeight = this.TaskBarHeight;
                    chart.TaskDependencyLineType = this.TaskDependencyLineType;
                    chart.GridRowDesiredExtents = _rowDesiredExtents;
                    // The chart's task row extents report changes through this control's listener
                    // until unhooking removes it.
                    ScheduleUtilities.AddListener(chart.TaskRowDesiredExtents, this.Listener, false);
                    chart.TimescaleManager = _timescaleManager;
                    chart.TimelineTouchHelper = _chartTouchHelper;
                    chart.VerticalScrollInfo = _verticalScrollInfoManager.ScrollInfo;
                    // The binding comes from _bindingCache, so the grid and the chart use one
                    // shared binding for the time zone token.
                    chart.SetBinding(TimescaleAreaBase.LocalTimeZoneTokenProperty, _bindingCache.LocalTimeZoneTokenBinding);

                    chart.HeaderPresenterDesiredSizeChanged += new EventHandler(OnTimescaleHeaderDesiredSizeChanged);

                    chart.MouseWheel += new MouseWheelEventHandler(OnChartMouseWheel);

                    return;
                }

                // Removal works with a new delegate because delegates that wrap the same method on
                // the same target compare equal.
                chart.MouseWheel -= new MouseWheelEventHandler(OnChartMouseWheel);

                chart.HeaderPresenterDesiredSizeChanged -= new EventHandler(OnTimescaleHeaderDesiredSizeChanged);

                chart.ClearValue(TimescaleAreaBase.LocalTimeZoneTokenProperty);

                // Remove the listener so the row desired extents are not left
                // in a bad state once the grid is shown again
                ScheduleUtilities.RemoveListener(chart.TaskRowDesiredExtents, this.Listener);

                chart.GridRowDesiredExtents = null;
                chart.TimescaleManager = null;
                chart.Gantt = null;
                chart.Project = null;
                chart.View = null;

                chart.ViewSettings = null;

                chart.TimelineTouchHelper = null;
                chart.VerticalScrollInfo = null;
            }
        }
        #endregion // HookUnhookChart

        #region HookUnhookGrid

        /// <summary>
        /// Hooking installs callbacks, bindings, event handlers and a fixed set of grid behaviour
        /// settings. Unhooking removes the handlers and callbacks and clears the local values this
        /// control owns on the grid.
        /// </summary>
        private void HookUnhookGrid(ProjectTableGrid grid, bool hook)
        {
            if (grid != null)
            {
                if (hook)
                {
                    // These callbacks let the grid call back into this control while it renders
                    // rows, measures its rows panel and handles mouse buttons.
                    grid.BeforeRenderRowCallback = this.BeforeRenderRow;
                    grid.AfterRenderRowCallback = this.AfterRenderRow;
                    grid.AfterRowsPanelMeasure = this.AfterRowsPanelMeasure;
                    grid.MouseButtonEventCallback = this.OnGridMouseButtonEvent;

                    grid.RemoveRangeDisposeCreator = this.CreateSuspendProjectHelper;

                    grid.OnTemplateAppliedCallback = this.OnGridTemplateChanged;

                    // The path starts at this control, so the grid's default date format follows
                    // Project.SettingsResolved.DateStringFormat and updates when the Project
                    // changes.
                    grid.SetBinding(ProjectTableGrid.DefaultDateStringFormatProperty, new Binding("Project.SettingsResolved.DateStringFormat") { Source = this });
                    grid.SetBinding(ProjectTableGrid.LocalTimeZoneTokenProperty, _bindingCache.LocalTimeZoneTokenBinding);
                    grid.SetBinding(XamGrid.IsTouchSupportEnabledProperty, new Binding(DependencyPropertyUtilities.GetName(ProjectControlBase.IsTouchSupportEnabledProperty)) { Source = this });

                    grid.KeyDownInternal += new KeyEventHandler(this.OnGridKeyDownInternal);

                    grid.ColumnAutoGenerated += new EventHandler<ColumnAutoGeneratedEventArgs>(this.OnGridColumnAutoGenerated);
                    grid.CellExitingEditMode += new EventHandler<ExitEditingCellEventArgs>(this.OnGridCellExitingEditMode);
                    grid.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(this.OnGridCellExitedEditMode);
                    grid.TextInput += new TextCompositionEventHandler(this.OnGridTextInput);
                    grid.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(this.OnGridCellEnteringEditMode);
                    grid.SelectedCellsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedCellsCollection>>(this.OnGridSelectedCellsChanged);
                    grid.SelectedColumnsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedColumnsCollection>>(this.OnGridSelectedColumnsChanged);
                    grid.SelectedRowsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(OnGridSelectedRowsChanged);
                    grid.ColumnSorting += new EventHandler<SortingCancellableEventArgs>(this.OnGridColumnSorting);
                    grid.CellEditingValidationFailed += new EventHandler<CellValidationErrorEventArgs>(this.OnGridCellEditingValidationFailed);

                    grid.ActiveCellChanged += new EventHandler<EventArgs>(this.OnGridActiveCellChanged);

                    // The chart touch helper is tied to the grid here, and unhooking resets it
                    // with null.
                    _chartTouchHelper.Initialize(grid);

                    // Editing is per cell and starts only on double-click, with F2 editing turned
                    // off. This settings object and the ones that follow replace any the grid
                    // already had.
                    grid.EditingSettings = new EditingSettings()
                    {
                        AllowEditing = EditingType.Cell,
                        IsF2EditingEnabled = false,
                        IsMouseActionEditingEnabled = MouseEditingAction.DoubleClick,
                    };

                    grid.ColumnMovingSettings = new ColumnMovingSettings()
                    { 
                        AllowColumnMoving = ColumnMovingType.Indicator 
                    };

                    grid.ColumnChooserSettings = new ColumnChooserSettings()
                    { 
                        AllowHiddenColumnIndicator = false,
                        AllowHideColumnIcon = false,
                    };

                    grid.ColumnResizingSettings = new ColumnResizingSettings()
                    { 
                        AllowMultipleColumnResize = false 
                    };

                    // Unlike the other settings, an existing row selector settings object is
                    // reused and only changed, so it is created only when missing.
                    RowSelectorSettings rowSelectorSettings = grid.RowSelectorSettings;
                    if (rowSelectorSettings == null)
                        grid.RowSelectorSettings = rowSelectorSettings = new RowSelectorSettings();
                    rowSelectorSettings.Visibility = Visibility.Visible;
                    rowSelectorSettings.EnableRowNumbering = false;

                    // A click on a cell selects its whole row, and rows, cells and columns all
                    // allow multiple selection. InitializeSelectedTasksFromGrid reads both rows
                    // and cells from this selection.
                    grid.SelectionSettings = new SelectionSettings()
                    {
                        CellClickAction = CellSelectionAction.SelectRow,
                        ColumnSelection = SelectionType.Multiple,
                        CellSelection = SelectionType.Multiple,
                        RowSelection = SelectionType.Multiple,
                    };

                    // Make the default operation on the delete key to not do anything.
                    grid.DeleteKeyAction = DeleteKeyAction.None;

                    // The grid uses the same column settings objects as this control rather than
                    // copies made here.
                    grid.DefaultColumnSettings = this.DefaultColumnSettings;
                    grid.ColumnSettings = this.ColumnSettings;

                    // The binding is two-way, so a change to the grid's ActiveItem reaches
                    // GridActiveItemProperty and the reverse.
                    this.SetBinding(XamGantt.GridActiveItemProperty, new Binding("ActiveItem") { Source = _grid, Mode = BindingMode.TwoWay });

                    return;
                }

                // Unhooking runs in a different order from hooking: the touch helper is reset
                // first and the handlers are removed before any values are cleared.
                _chartTouchHelper.Initialize(null);

                grid.KeyDownInternal -= new KeyEventHandler(this.OnGridKeyDownInternal);
                grid.ColumnAutoGenerated -= new EventHandler<ColumnAutoGeneratedEventArgs>(this.OnGridColumnAutoGenerated);
                grid.CellExitingEditMode -= new EventHandler<ExitEditingCellEventArgs>(this.OnGridCellExitingEditMode);
                grid.CellExitedEditMode -= new EventHandler<CellExitedEditingEventArgs>(this.OnGridCellExitedEditMode);
                grid.TextInput -= new TextCompositionEventHandler(this.OnGridTextInput);
                grid.CellEnteringEditMode -= new EventHandler<BeginEditingCellEventArgs>(this.OnGridCellEnteringEditMode);
                grid.SelectedCellsCollectionChanged -= new EventHandler<SelectionCollectionChangedEventArgs<SelectedCellsCollection>>(this.OnGridSelectedCellsChanged);
                grid.SelectedColumnsCollectionChanged -= new EventHandler<SelectionCollectionChangedEventArgs<SelectedColumnsCollection>>(this.OnGridSelectedColumnsChanged);
                grid.SelectedRowsCollectionChanged -= new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(this.OnGridSelectedRowsChanged);
                grid.ColumnSorting -= new EventHandler<SortingCancellableEventArgs>(this.OnGridColumnSorting);
                grid.CellEditingValidationFailed -= new EventHandler<CellValidationErrorEventArgs>(this.OnGridCellEditingValidationFailed);
                grid.ActiveCellChanged -= new EventHandler<EventArgs>(this.OnGridActiveCellChanged);

                // Only local values are cleared here, including the item source, column
                // definitions and project table, so the detached grid keeps no data or bindings
                // from this control.
                grid.ClearValue(XamGrid.ItemsSourceProperty);
                grid.ClearValue(ProjectTableGrid.ColumnDefinitionsProperty);
                grid.ClearValue(ProjectTableGrid.ProjectTableProperty);
                grid.ClearValue(ProjectTableGrid.DefaultDateStringFormatProperty);
                grid.ClearValue(ProjectTableGrid.LocalTimeZoneTokenProperty);

                // Just unhook our binding.
                grid.ClearValue(XamGrid.IsTouchSupportEnabledProperty);

                grid.BeforeRenderRowCallback = null;
                grid.AfterRenderRowCallback = null;
                grid.AfterRowsPanelMeasure = null;
                grid.MouseButtonEventCallback = null;

                grid.RemoveRangeDisposeCreator = null;

                grid.OnTemplateAppliedCallback = null;

                // This removes the two-way active item binding made while hooking.
                this.ClearValue(XamGantt.GridActiveItemProperty);
            }
        }
        #endregion // HookUnhookGrid

        #region HookUnhookTask

        /// <summary>
        /// A null task is ignored. Otherwise this control's listener is added to or removed from
        /// the task.
        /// </summary>
        private void HookUnhookTask(ProjectTask task, bool hook)
        {
            if (task != null)
            {
                if (hook)
                {
                    task.AddListener(this.Listener, true);
                    return;
                }

                task.RemoveListener(this.Listener);
            }
        }
        #endregion // HookUnhookTask

        #region InitializeSelectedTasksFromGrid

        /// <summary>
        /// Rebuilds _selectedTasks from the grid's selection. Tasks from selected rows come first,
        /// then the tasks of rows that own selected cells, and each task appears once. For example,
        /// with rows A and B selected and cells selected in rows B and C, the result is A, B, C.
        /// BeginUpdate and EndUpdate sit in try/finally so the update batch is closed even if
        /// reading the selection throws.
        /// </summary>
        private void InitializeSelectedTasksFromGrid()
        {
            try
            {
                _selectedTasks.BeginUpdate();
                _selectedTasks.Clear();

                // Use a set to store the list of unique tasks.
                HashSet<IProjectTask> uniqueTasks = new HashSet<IProjectTask>();

                // With no grid or no selection settings the list is simply left empty after Clear.
                if (_grid != null && _grid.SelectionSettings != null)
                {
                    foreach (Grids.Row item in _grid.SelectionSettings.SelectedRows)
                    {
                        IProjectTask dataItem = item.Data as IProjectTask;
                        if (dataItem != null && uniqueTasks.Add(dataItem))
                            _selectedTasks.Add(dataItem);
                    }

                    foreach (Grids.Cell cell in _grid.SelectionSettings.SelectedCells)
                    {
                        IProjectTask dataItem = cell.Row.Data as IProjectTask;
                        if (dataItem != null && uniqueTasks.Add(dataItem))
                            _selectedTasks.Add(dataItem);
                    }
                }
            }
            finally
            {
                _selectedTasks.EndUpdate();
            }
        }

        #endregion //InitializeSelectedTasksFromGrid

        #region OnChartMouseWheel

        // Handle mouse wheel events over the chart by scrolling vertically.
        private void OnChartMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // there's nothing to scroll so don't handle it.
            if (_verticalScrollBar == null)
                return;

            // Only the sign of Delta matters. A negative delta, such as -240, moves down by one
            // SmallChange, and a positive one moves up by one SmallChange. The scroll bar's range
            // coerces Value to its minimum and maximum, and marking the event handled stops it
            // from going further.
            _verticalScrollBar.Value += _verticalScrollBar.SmallChange * (e.Delta < 0 ? 1 : -1);
            e.Handled = true;
        }

        #endregion // OnChartMouseWheel

        #region OnChartScrollBarExtendedAction

        /// <summary>
        /// The scroll amount and the value from before the scroll are both passed to the timescale
        /// manager's scroll info.
        /// </summary>
        private void OnChartScrollBarExtendedAction(ScrollAmount amount, double preScrollValue)
        {
            _timescaleManager.ScrollInfo.Scroll(amount, preScrollValue);
        }
        #endregion // OnChartScrollBarExtendedAction

        #region OnDeferredTextInput

        /// <summary>
        /// The cell must still be the grid's active cell and its current edit cell; otherwise the
        /// text is dropped. When performAsync is true the method queues itself on the dispatcher
        /// with performAsync set to false, so it requeues at most once and all checks run again
        /// when it executes.
        /// </summary>
        private void OnDeferredTextInput(Grids.Cell cell, string text, bool performAsync)
        {
            if (_grid == null || _grid.ActiveCell != cell || _grid.CurrentEditCell != cell)
                return;

            Grids.Primitives.CellControlBase cellControl = cell.Control;
            if (cellControl == null)
                return;

            if (performAsync)
            {
                base.Dispatcher.BeginInvoke(new Action<Grids.Cell, string, bool>(this.OnDeferredTextInput), cell, text, false);
                return;
            }


            // The text is applied only when keyboard focus is inside this cell's control, so an
            // editor outside the cell is never changed.
            DependencyObject focused = PresentationUtilities.GetElementWithKeyboardFocus();

            if (focused != null && PresentationUtilities.IsAncestorOf(cellControl, focused))
            {
                if (focused is TextBox)
                {
                    TextBox txt = focused as TextBox;
                    // The typed text replaces the editor content and the caret moves to the end.
                    // For example, typing "5" gives Text "5" and SelectionStart 1.
                    txt.Text = text;
                    txt.SelectionStart = txt.Text.Length;
                }
                else if (focused is CheckBox)
                {
                    // Only a space toggles a check box: true becomes false, false becomes true,
                    // and null stays null.
                    if (text == " ")
                    {
                        CheckBox cb = (CheckBox)focused;
                        cb.IsChecked = ((CheckBox)focused).IsChecked == null ? (bool?)null : !((CheckBox)focused).IsChecked == true;
                    }
                }
                else if (focused is PasswordBox)
                {
                    ((PasswordBox)focused).Password = text;
                }
                else if (focused is ComboBox)
                {
                    ComboBox combo = focused as ComboBox;
                    // Matching runs only when there is no DisplayMemberPath. The first string item
                    // that starts with the text, ignoring case under the current culture, is
                    // selected, and null items are passed over. For example, with items "Low",
                    // "Medium", "High" and text "m", index 1 is selected.
                    if (String.IsNullOrEmpty(combo.DisplayMemberPath))
                    {
                        // only lists of strings are matched against the text; stop
                        // as soon as an item that isn't a string is found
                        ItemCollection ic = combo.Items;

                        for (int i = 0, count = ic.Count; i < count; i++)
                        {
                            object o = ic[i];
                            string s = o as string;

                            if (o != null && s == null)
                                return;

                            if (s != null && s.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                            {
                                combo.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion // OnDeferredTextInput

        #region OnGridActiveCellChanged

        /// <summary>
        /// The sender is taken to be the grid. Its active cell is wrapped in a new GanttGridCell
        /// through CreateGanttGridCell, and a null active cell clears this control's ActiveCell.
        /// </summary>
        private void OnGridActiveCellChanged(object sender, EventArgs e)
        {
            XamGrid grid = sender as XamGrid;
            Grids.CellBase cell = grid.ActiveCell;

            if (cell != null)
                this.ActiveCell = CreateGanttGridCell(cell);
            else
                this.ActiveCell = null;
        }
        #endregion // OnGridActiveCellChanged

                #endregion // Member methods


            #endregion // Private
        
        #endregion // Methods
    }

    #endregion // XamGantt Control
}
