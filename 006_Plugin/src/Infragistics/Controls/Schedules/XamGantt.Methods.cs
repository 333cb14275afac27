/*
 * Links a project grid (_grid) and a timeline chart (_chart) inside one control. It reports which
 * command states currently hold, runs keyboard commands, and resolves command parameters into
 * tasks, columns or table keys. After each grid layout pass it syncs the chart's visible rows with
 * the grid's visible rows. It trades row heights between the two sides through _rowDesiredExtents
 * and the chart's desired extents. It mirrors the grid's scroll bars onto the control's own bars
 * and adapts grid rows, cells and columns into lightweight Gantt wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A control for viewing and editing projects.
	/// </summary>
	public partial class XamGantt : ProjectControlBase, ICommandTarget
	{
		#region Methods

		#region GetCurrentState

		/// <summary>
		/// Builds a GanttStates bit mask, testing only the flags set in statesToQuery. The out
		/// tasks are filled only when ProjectTask or ProjectTasks is queried and stay null
		/// otherwise. For example, querying SelectedRows|Project with two selected rows and a
		/// loaded project returns both flags and leaves both tasks null.
		/// </summary>
		private GanttStates GetCurrentState(GanttStates statesToQuery, object commandParameter,
			out ProjectTask singleTask, out IEnumerable<IProjectTask> multipleTasks)
		{
			GanttStates states = 0;
			singleTask = null;
			multipleTasks = null;

			if ((statesToQuery & GanttStates.IsInEditMode) != 0)
			{
				if (_grid != null && _grid.CurrentEditCell != null)
					states |= GanttStates.IsInEditMode;
			}

			if ((statesToQuery & GanttStates.ActiveCell) != 0)
			{
				// Both the control's ActiveCell and the grid's own active cell must exist.
				if (this.ActiveCell != null && _grid != null && _grid.ActiveCell != null)
					states |= GanttStates.ActiveCell;
			}

			if ((statesToQuery & GanttStates.SelectedRows) != 0)
			{
				if (this.SelectedRows.Count > 0)
					states |= GanttStates.SelectedRows;
			}

			if ((statesToQuery & GanttStates.SelectedCells) != 0)
			{
				if (this.SelectedCells.Count > 0)
					states |= GanttStates.SelectedCells;
			}

			if ((statesToQuery & GanttStates.SelectedColumns) != 0)
			{
				if (this.SelectedColumns.Count > 0)
					states |= GanttStates.SelectedColumns;
			}

			if ((statesToQuery & GanttStates.Project) != 0)
			{
				if (this.Project != null)
					states |= GanttStates.Project;
			}

			if ((statesToQuery & GanttStates.ProjectIsReadOnly) != 0)
			{
				var project = this.Project;

				if (project != null && project.IsReadOnly)
					states |= GanttStates.ProjectIsReadOnly;
			}

			if ((statesToQuery & GanttStates.ProjectTask) != 0)
			{
				// With a null parameter, GetCommandTask falls back to the grid's active row, so
				// this flag can still be set.
				singleTask = GetCommandTask(commandParameter);

				if (singleTask != null)
					states |= GanttStates.ProjectTask;
			}

			if ((statesToQuery & GanttStates.ProjectTasks) != 0)
			{
				// The flag is set whenever the result is non-null, including an empty sequence
				// passed in as the parameter.
				multipleTasks = GetCommandTasks(commandParameter);

				if (multipleTasks != null)
					states |= GanttStates.ProjectTasks;
			}

			if ((statesToQuery & GanttStates.IsDraggingTaskBar) != 0)
			{
				// Dragging is reported only while the chart's drag manager holds drag info.
				if (_chart != null && _chart.DragManager.DragInfo != null)
					states |= GanttStates.IsDraggingTaskBar;
			}

			return states;
		}

		#endregion //GetCurrentState	
    
		#region GetParameter

		/// <summary>
		/// GanttCommand sources get the control itself as their parameter; any other command gets
		/// null.
		/// </summary>
		internal virtual object GetParameter(CommandSource source)
		{
			if (source.Command is GanttCommand)
				return this;
			return null;
		}

		#endregion //GetParameter	
    
		#region OnGridTemplateChanged

		/// <summary>
		/// Rebinds the display scroll bars to whatever scroll bars the grid exposes after the
		/// template change.
		/// </summary>
		internal void OnGridTemplateChanged(ProjectTableGrid grid)
		{
			this.BindGridScrollBars();
		}

		#endregion //OnGridTemplateChanged	
    
		#region ProcessKeyDown

		/// <summary>
		/// Takes one state snapshot with every flag and a null parameter, so tasks come from the
		/// selection or active cell. The snapshot is passed as a long to match key gestures. The
		/// event is marked handled only if at least one command matched.
		/// </summary>
		internal void ProcessKeyDown(KeyEventArgs args)
		{
			bool handled = false;

			var key = PresentationUtilities.GetKey(args);
			var modifierKeys = Keyboard.Modifiers;

			ProjectTask singleTask;
			IEnumerable<IProjectTask> multipleTasks;

			var currentCommandState = (long)this.GetCurrentState(GanttStates.All, null, out singleTask, out multipleTasks);
			var commandIds = this.Commands.GetMatchingCommands(key, modifierKeys, currentCommandState);

			if (commandIds != null)
			{
				foreach (var commandId in commandIds)
				{
					// Each matched command receives the same snapshot, so later commands do not
					// see state changes made by earlier ones.
					ExecuteCommand(commandId, null, this, currentCommandState, singleTask, multipleTasks, true);
					handled = true;
				}
			}

			if (handled)
				args.Handled = true;
		}

		#endregion //ProcessKeyDown	
    
		#region SelectRow

		/// <summary>
		/// A task that maps to no Row makes the private overload return false, so nothing is
		/// selected.
		/// </summary>
		internal void SelectRow(IProjectTask task, InvokeAction action = InvokeAction.DataPresenter)
		{
			var row = RowFromTask(task) as Row;

			this.SelectRow(row, _grid, action);
		}

		/// <summary>
		/// Returns false when the row or grid is null or the grid refuses the new active cell;
		/// otherwise returns the grid's SelectRow result.
		/// </summary>
		private bool SelectRow(Row row, XamGrid grid, InvokeAction action = InvokeAction.DataPresenter)
		{
			if (row == null || grid == null)
				return false;

			// make sure a cell is active (if the row has at least one cell) before calling SelectRow
			if (row.VisibleCells.Count > 0)
			{
				// Keeps the current column: with an active cell in column "Duration", selecting
				// another row activates that row's Duration cell. With no active cell, the row's
				// first visible cell is used.
				CellBase c = grid.ActiveCell;
				if (c == null)
					c = row.VisibleCells[0];
				else
					c = row.Cells[grid.ActiveCell.Column];
				if (c != grid.ActiveCell)
				{
					grid.SetActiveCell(c, CellAlignment.Default, action, false);

					// make sure the call went through
					if (grid.ActiveCell != c)
						return false;
				}
			}

			return grid.SelectRow(row, action);
		}

		#endregion //SelectRow	
    
		#region ShowContextMenu

		/// <summary>
		/// Finds the presenter for this dependency in the dependency-lines layer and opens the
		/// TaskDependency context menu at a point on it. A null dependency fails validation.
		/// Nothing is shown if there is no chart, no such layer or no matching presenter.
		/// </summary>
		internal void ShowContextMenu(ProjectTaskDependency dependency)
		{
			CoreUtilities.ValidateNotNull(dependency, "dependency");

			if (_chart != null)
			{
				var layer = _chart.ContentLayerManager.GetLayer(PredefinedGanttLayers.TaskDependencyLines);

				if (layer != null)
				{
					foreach (var child in layer.Children)
					{
						var presenter = child as GanttTaskDependencyPresenter;

						if (presenter != null && presenter.Dependency == dependency)
						{
							// get the center point since we need some point to 
							// anchor the context menu
							FrameworkElement relativeTo = presenter;
							Point p = new Point(relativeTo.ActualWidth / 2, relativeTo.ActualHeight / 2);

							// but try to find the path based on the center point of the
							// underlying path (where the user probably clicked)
							var paths = presenter.GetLines();

							if (paths != null)
							{
								foreach (var path in paths)
								{
									if (path.Data != null)
									{
										// Clips the path's geometry bounds to the layer's area
										// mapped into path coordinates. Path bounds (0,0,200,10)
										// clipped to a layer rect (50,0,100,40) give
										// (50,0,100,10), so the anchor is (100,5).
										var bounds = path.Data.Bounds;
										Rect layerBounds = layer.TransformToVisual(path).TransformBounds(new Rect(0, 0, layer.ActualWidth, layer.ActualHeight));

										bounds.Intersect(layerBounds);

										// Only the first path with a visible part moves the
										// anchor; otherwise the presenter's center stays.
										if (!bounds.IsEmpty)
										{
											p = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
											relativeTo = path;
											break;
										}
									}
								}
							}

							// The anchor is converted into presenter coordinates and passed as a
							// zero-size rectangle.
							_contextMenuHelper.ShowContextMenu(GanttContextMenuArea.TaskDependency,
								false, 
								Infragistics.Controls.Menus.PlacementMode.Mouse,
								presenter,
								new Rect(relativeTo.TransformToVisual(presenter).Transform(p), new Size()),
								null);
							// Stops after the first presenter for this dependency.
							break;
						}
					}
				}
			}
		}

		#endregion //ShowContextMenu	
    
		#region SupportsCommand

		/// <summary>
		/// Only GanttCommand instances are supported.
		/// </summary>
		internal virtual bool SupportsCommand(ICommand command)
		{
			return command is GanttCommand;
		}

		#endregion //SupportsCommand	
    
		#region AfterRenderRow

		/// <summary>
		/// A header row's actual height becomes the chart's minimum timescale header height. A task
		/// row's desired height is recorded under its task. The desired size is returned unchanged.
		/// </summary>
		private Size AfterRenderRow(RowBase row, Size desired)
		{
			var hr = row as Infragistics.Controls.Grids.Primitives.HeaderRow;

			if (hr != null && _chart != null)
			{
				_chart.MinTimescaleHeaderHeight = row.ActualHeight;
			}
			else if (row.Data is IProjectTask)
			{
				_rowDesiredExtents[row.Data as IProjectTask] = desired.Height;
			}

			return desired;
		}

		#endregion //AfterRenderRow	
    
		#region AfterRowsPanelMeasure

		/// <summary>
		/// Syncs the chart's GanttRow list with the grid panel's visible rows. The fast path walks
		/// both in step and updates rows in place while tasks match in order. Any mismatch, or
		/// running out of chart rows, triggers a full rebuild instead. If every grid row matched
		/// and chart rows remain, the extras are trimmed.
		/// </summary>
		private void AfterRowsPanelMeasure()
		{
			var rowsPanel = _grid == null ? null : _grid.Panel as ProjectTableGridRowsPanel;

			if (rowsPanel != null)
			{
				HashSet<IProjectTask> renderedTasks = new HashSet<IProjectTask>();

				IEnumerator<GanttRow> enumerator = _chart != null ? _chart.VisibleRowsManager.VisibleRows.GetEnumerator() : null;

				var items = rowsPanel.VisibleRows;
				var activeRowTask = ActiveRow?.Task;

				bool needsReload = enumerator == null;
				// y is the fraction of the first row scrolled off the top. With Value 4.25 and a
				// first row 20 high, vo starts at -5, so the second row sits at 15.
				double y = _verticalScrollBar != null ? _verticalScrollBar.Value % 1 : 0;

				// start at the top of the panel. it will change if there is a 
				// fractional offset
				double vo = _verticalScrollBar != null ? _verticalScrollBar.Value % 1 : 0;

				int count = items.Count;

				for (int i = 0; i < count; i++)
				{
					var row = items[i];
					var task = row.Data as IProjectTask;
					double h = row.ActualHeight;

					// The first row should be offset by the fractional
					// offset of the scrollbar
					if (i == 0)
						vo = -h * y;

					// Rows without task data still advance vo but neither consume a chart row nor
					// produce one.
					if (task != null)
					{
						// record the task so we can remove any from the colleciton
						renderedTasks.Add(task);

						if (!needsReload)
						{
							if (enumerator.MoveNext() == false || enumerator.Current.Task != task)
							{
								needsReload = true;
							}
							else
							{
								var gr = enumerator.Current;
								gr.IsAlternate = row.IsAlternateRow;
								gr.IsActive = task == activeRowTask;
								gr.Position = new Infragistics.Controls.Primitives.ItemPosition(vo, h);
								gr.IsSelected = (row is Row) && ((Row)row).IsSelected;
								gr.GridRow = row;
							}
						}
					}

					vo += h;
				}

				// Every grid row matched, yet the chart has more rows, so everything from the
				// first unmatched row to the end is removed.
				if (!needsReload && enumerator != null && enumerator.MoveNext())
				{
					// we're presenting too many rows since we didn't enumerated all
					// of them and there are more items available so remove them
					var rows = _chart.VisibleRowsManager.VisibleRowsSource;
					int index = rows.IndexOf(enumerator.Current);
					rows.RemoveRange(index, rows.Count - index);
				}

				// Rebuilds the list inside BeginUpdate/EndUpdate. Existing GanttRow objects are
				// reused by task, and new ones are created only for tasks not already present.
				if (needsReload && _chart != null)
				{
					var rows = _chart.VisibleRowsManager.VisibleRowsSource;

					// if we got here then our enumerator was 
					// not at the starting index so we need 
					// to rebuild from scratch
					var rowLookup = new Dictionary<IProjectTask, GanttRow>();

					foreach (var vr in rows)
						rowLookup[vr.Task] = vr;

					rows.BeginUpdate();
					{
						rows.Clear();

						for (int i = 0; i < count; i++)
						{
							var row = items[i];
							var task = row.Data as IProjectTask;
							double h = row.ActualHeight;

							// Uses the same first-row offset as the fast pass so positions agree.
							if (i == 0)
								vo = -h * y;

							if (task != null)
							{
								GanttRow vr;

								if (rowLookup.TryGetValue(task, out vr) == false)
									vr = new GanttRow(task);

								vr.IsAlternate = row.IsAlternateRow;
								vr.IsActive = task == activeRowTask;
								vr.Position = new Infragistics.Controls.Primitives.ItemPosition(vo, h);
								vr.IsSelected = (row is Row) && ((Row)row).IsSelected;
								vr.GridRow = row;

								rows.Add(vr);
							}

							vo += h;
						}					
					}
					rows.EndUpdate();
				}

				// now clean up desired heights
				_rowDesiredExtents.ClearExcept(renderedTasks);
			}
		}

		#endregion //AfterRowsPanelMeasure	
    
		#region BeginDrag

		/// <summary>
		/// Returns false without a chart, or when leaving grid edit mode fails. Automation moves
		/// pass their deltas to PerformAutomationDrag; other calls start an interactive drag at
		/// mouseDownPoint.
		/// </summary>
		internal bool BeginDrag(GanttTaskPresenterBase sourceElement, AllowedGanttTaskDragAreaTypes areaType, Point mouseDownPoint, bool isAutomationPeerMove = false, double deltaX = 0, double deltaY = 0)
		{
			if (_chart == null)
				return false;

			if (_grid != null)
			{
				if (_grid.CurrentEditCell != null)
				{
					// exit out of edit mode before performing the drag operation
					if (!_grid.ExitEditMode(false))
						return false;
				}
			}

			if (isAutomationPeerMove)
				return _chart.DragManager.PerformAutomationDrag(
							sourceElement, areaType, mouseDownPoint, deltaX, deltaY);
			else
				return _chart.DragManager.BeginDrag(
							sourceElement, areaType, mouseDownPoint, false);
		}

		#endregion //BeginDrag	
    
		#region ShouldIncludeSummaryConstraint

		/// <summary>
		/// Items that are not constraint types are always included. With no project, both ASAP and
		/// ALAP are included.
		/// </summary>
		internal bool ShouldIncludeSummaryConstraint(object item)
		{
			if (!(item is ProjectTaskConstraintType))
				return true;

			var taskConstraint = (ProjectTaskConstraintType)item;

			switch (taskConstraint)
			{
                // AsSoonAsPossible and AsLateAsPossible are summary constraints.
				case ProjectTaskConstraintType.AsSoonAsPossible:
                case ProjectTaskConstraintType.AsLateAsPossible:
                    var proj = this.Project;

                    if (proj == null)
                        return true;

                    // ASAP is kept only for projects scheduled from start and ALAP only for
                    // projects scheduled from finish. For example, ALAP with IsScheduledFromStart
                    // false gives false == false, which is true.
                    return proj.IsScheduledFromStart == (taskConstraint == ProjectTaskConstraintType.AsSoonAsPossible);

				// make sure constraints that are based on a single
				// date field are included
                case ProjectTaskConstraintType.StartNoEarlierThan:
				case ProjectTaskConstraintType.FinishNoLaterThan:
					return true;

                // All the "strict" constraint types do not apply to summaries, since summary start and 
                // finish dates are determined by their descendants.
				default:
					return false;
			}
		}

		#endregion //ShouldIncludeSummaryConstraint	
    
		#endregion //Methods

		#region Private Sub-Methods

		/// <summary>
		/// True when any bit of flag is set in _flags.
		/// </summary>
		private bool GetFlag(InternalFlags flag) 
		{ 
			return ((this._flags & flag) != 0); 
		}
		#endregion //Private Sub-Methods

		#region Private Methods

		#region ApplyMinRowHeight

		/// <summary>
		/// Negative heights become null, meaning no minimum; a null height is not below zero and
		/// stays null. Returns false when the minimum is unchanged. Otherwise it sets the minimum,
		/// resets ActualHeight to 0 and returns true.
		/// </summary>
		private bool ApplyMinRowHeight(RowBase row, double? height)
		{
			if (height < 0)
				height = null;

			if (height == row.MinimumRowHeight)
				return false;

			row.MinimumRowHeight = height;
			row.ActualHeight = 0;
			return true;
		}

		#endregion //ApplyMinRowHeight	
    
		#region BeforeRenderRow

		/// <summary>
		/// Counterpart of AfterRenderRow: the chart's desired heights are applied as grid row
		/// minimums before rendering. A header row takes the timescale header height, or has its
		/// minimum cleared when there is no chart.
		/// </summary>
		private void BeforeRenderRow(RowBase row)
		{
			if (row is Infragistics.Controls.Grids.Primitives.HeaderRow)
			{
				ApplyMinRowHeight(row, 
					_chart == null ? 
						(double?)null : 
						_chart.TimescaleHeaderDesiredSize.Height);
			}
			else if (row.Data is IProjectTask && _chart != null)
			{
				var rowDesiredHeights = _chart.TaskRowDesiredExtents;
				ApplyMinRowHeight(row, rowDesiredHeights[row.Data as IProjectTask]);
			}
		}

		#endregion //BeforeRenderRow	
    
		#region BindGridScrollBarHorizontal

		/// <summary>
		/// Raises InitializingScrollBars and restores the earlier value in finally, so nested calls
		/// leave the outer caller's flag intact. When resetVisibilityBinding is set,
		/// GridScrollBarVisibilityProperty follows the grid's horizontal bar, or is cleared if
		/// there is none.
		/// </summary>
		private void BindGridScrollBarHorizontal(bool resetVisibilityBinding)
		{
			bool oldInitializingScrollbars = GetFlag(InternalFlags.InitializingScrollBars);
			SetFlag(InternalFlags.InitializingScrollBars, true);
			try
			{
				var horizontalScrollBar = _grid == null ? null : ((IProvideScrollInfo)_grid).HorizontalScrollBar;

				if (resetVisibilityBinding == true)
				{
					if (horizontalScrollBar != null)
						this.SetBinding(GridScrollBarVisibilityProperty, new System.Windows.Data.Binding("Visibility") { Source = horizontalScrollBar });
					else
						this.ClearValue(GridScrollBarVisibilityProperty);
				}

				if (horizontalScrollBar != null && Visibility.Visible.Equals(horizontalScrollBar.Visibility))
				{
					// The grid's bar is visible, so _gridScrollBar mirrors it. Clearing IsEnabled
					// undoes a false set by the else branch earlier.
					this.BindGridScrollBars(_gridScrollBar, horizontalScrollBar, false);

					if (_grid != null)
						_gridScrollBar.ClearValue(System.Windows.Controls.Control.IsEnabledProperty);
				}
				else
				{
					// The grid's bar is missing or hidden, so _gridScrollBar is unbound, disabled
					// and given a 0..0 range.
					this.BindGridScrollBars(_gridScrollBar, null, false);

					if (_gridScrollBar != null)
					{
						_gridScrollBar.IsEnabled = false;
						_gridScrollBar.Minimum = 0;
						_gridScrollBar.Maximum = 0;
					}
				}
			}
			finally
			{
				SetFlag(InternalFlags.InitializingScrollBars, oldInitializingScrollbars);
			}
		}

		#endregion //BindGridScrollBarHorizontal	
    
		#region BindGridScrollBars

		/// <summary>
		/// Rebinds the horizontal bar first, including its visibility binding, then the vertical
		/// bar with its visibility bound, all under the InitializingScrollBars flag.
		/// </summary>
		private void BindGridScrollBars()
		{
			bool oldInitializingScrollbars = GetFlag(InternalFlags.InitializingScrollBars);
			SetFlag(InternalFlags.InitializingScrollBars, true);
			try
			{
				// Set this up before we attempt to bind the grid's scrollbars.
				this.BindGridScrollBarHorizontal(true);

				this.BindGridScrollBars(
					_verticalScrollBar,
					_grid == null ? null : ((IProvideScrollInfo)_grid).VerticalScrollBar,
					true);
			}
			finally
			{
				SetFlag(InternalFlags.InitializingScrollBars, oldInitializingScrollbars);
			}
		}

		#endregion //BindGridScrollBars	
    
		#region BindGridScrollBars

		/// <summary>
		/// A null grid bar clears every range, viewport and optionally visibility value on the
		/// display bar. Otherwise these follow the grid bar, with Value bound TwoWay so moving
		/// either bar scrolls the other.
		/// </summary>
		private void BindGridScrollBars(ScrollBar displayScrollBar, ScrollBar gridScrollBar, bool bindVisibility)
		{
			if (gridScrollBar == null)
			{
				if (displayScrollBar == null)
					return;

				displayScrollBar.ClearValue(RangeBase.ValueProperty);
				displayScrollBar.ClearValue(RangeBase.MaximumProperty);
				displayScrollBar.ClearValue(RangeBase.MinimumProperty);
				displayScrollBar.ClearValue(RangeBase.LargeChangeProperty);
				displayScrollBar.ClearValue(RangeBase.SmallChangeProperty);
				displayScrollBar.ClearValue(ScrollBar.ViewportSizeProperty);

				if (bindVisibility)
					displayScrollBar.ClearValue(ScrollBar.VisibilityProperty);
			}
			else
			{
				displayScrollBar.SetBinding(ScrollBar.ViewportSizeProperty, new System.Windows.Data.Binding("ViewportSize") { Source = gridScrollBar });
				displayScrollBar.SetBinding(RangeBase.LargeChangeProperty, new System.Windows.Data.Binding("LargeChange") { Source = gridScrollBar });
				displayScrollBar.SetBinding(RangeBase.SmallChangeProperty, new System.Windows.Data.Binding("SmallChange") { Source = gridScrollBar });
				displayScrollBar.SetBinding(RangeBase.MinimumProperty, new System.Windows.Data.Binding("Minimum") { Source = gridScrollBar });
				displayScrollBar.SetBinding(RangeBase.MaximumProperty, new System.Windows.Data.Binding("Maximum") { Source = gridScrollBar });
				displayScrollBar.SetBinding(RangeBase.ValueProperty, new System.Windows.Data.Binding("Value") { Source = gridScrollBar, Mode = System.Windows.Data.BindingMode.TwoWay });

				if (bindVisibility)
					displayScrollBar.SetBinding(ScrollBar.VisibilityProperty, new System.Windows.Data.Binding("Visibility") { Source = gridScrollBar });
			}
		}

		#endregion //BindGridScrollBars	
    
		#region CreateGridCellAdapterCollection

		/// <summary>
		/// Wraps grid cells as GanttGridCell values, converting with CreateGanttGridCell and back
		/// with GetGridCellFromGanttCell.
		/// </summary>
		private AdapterNotifyCollection<GanttGridCell, Cell> CreateGridCellAdapterCollection(IList<Cell> source = null)
		{
			return new AdapterNotifyCollection<GanttGridCell, Cell>(source,
				CreateGanttGridCell, GetGridCellFromGanttCell);
		}

		#endregion //CreateGridCellAdapterCollection	
    
		#region CreateGridColumnAdapterCollection

		/// <summary>
		/// Wraps grid columns as GanttGridColumn values, converting in both directions the same way
		/// as the cell adapter.
		/// </summary>
		private AdapterNotifyCollection<GanttGridColumn, Column> CreateGridColumnAdapterCollection(IList<Column> source = null)
		{
			return new AdapterNotifyCollection<GanttGridColumn, Column>(source,
				CreateGanttGridColumn, GetGridColumnFromGanttColumn);
		}

		#endregion //CreateGridColumnAdapterCollection	

		#region CreateGridRowAdapterCollection

		/// <summary>
		/// Rows convert to GanttGridRow through TaskFromRow, and back through RowFromTask, which
		/// yields null for non-Row results.
		/// </summary>
		private AdapterNotifyCollection<GanttGridRow, Row> CreateGridRowAdapterCollection(IList<Row> source = null)
		{
			return new AdapterNotifyCollection<GanttGridRow, Row>(source,
				r => new GanttGridRow(TaskFromRow(r)), r => RowFromTask(r.Task) as Row);
		}

		#endregion //CreateGridRowAdapterCollection

		#region CreateGanttGridCell

		/// <summary>
		/// A null cell gives the default value. Otherwise the row's task is paired with the column
		/// definition key, which is null when the column has no definition.
		/// </summary>
		private static GanttGridCell CreateGanttGridCell(CellBase cell)
		{
			return cell == null ? default(GanttGridCell) : new GanttGridCell(
				cell.Row.Data as IProjectTask,
				ProjectTableGrid.GetColumnDefinition(cell.Column)?.Key);
		}

		#endregion //CreateGanttGridCell

		#region CreateGanttGridColumn

		/// <summary>
		/// A null column gives the default value; otherwise it carries the column definition key,
		/// or null.
		/// </summary>
		private static GanttGridColumn CreateGanttGridColumn(ColumnBase column)
		{
			return column == null ? default(GanttGridColumn) : new GanttGridColumn(
				ProjectTableGrid.GetColumnDefinition(column)?.Key);
		}

		#endregion //CreateGanttGridColumn

		#region CreateSuspendProjectHelper

		/// <summary>
		/// Returns the project's deferred-recalculation handle, or a shared empty disposable when
		/// there is no project, so callers can always dispose the result.
		/// </summary>
		private IDisposable CreateSuspendProjectHelper()
		{
			Project project = this.Project;

			if (project == null)
				return ProjectUtilities.EmptyDisposable.Instance;

			return project.DeferRecalculate();
		}

		#endregion //CreateSuspendProjectHelper

		#region GetAncestorTasksOnly

		/// <summary>
		/// Reuses the precomputed AncestorOnlyTasks of a selection collection unless the root must
		/// be ignored and is among them. Otherwise it copies the tasks into a HashSet if needed and
		/// computes the result.
		/// </summary>
		private IEnumerable<ProjectTask> GetAncestorTasksOnly(IEnumerable<IProjectTask> tasks, bool ignoreProjectSummary = false)
		{
			var selectedTasks = tasks as SelectedProjectTaskCollection;

			if (selectedTasks != null)
			{
				if (!ignoreProjectSummary || !selectedTasks.AncestorOnlyTasksContainsRoot)
					return selectedTasks.AncestorOnlyTasks;
			}

			if (!(tasks is ISet<IProjectTask>))
				tasks = new HashSet<IProjectTask>(tasks);

			return ProjectUtilities.GetAncestorTasksOnly(tasks, ignoreProjectSummary);
		}

		#endregion //GetAncestorTasksOnly

		#region GetColumnDefinition

		/// <summary>
		/// Returns null when there is no project or the key is not among the project's task
		/// columns.
		/// </summary>
		private ProjectColumnDefinition GetColumnDefinition(string columnKey)
		{
			Project project = this.Project;

			ProjectColumnDefinition colDef = null;
			if (project != null)
				project.AllTaskColumns.TryGetItem(columnKey, out colDef);

			return colDef;
		}
		#endregion //GetColumnDefinition

		#region GetCommandColumnDefinitions

		/// <summary>
		/// Order of precedence: a definition list is returned as is. A single definition, grid
		/// column or GanttGridColumn becomes a one-element array. A GanttGridColumn list is mapped
		/// with unknown keys dropped, which can leave it empty. Anything else gives null.
		/// </summary>
		private IList<ProjectColumnDefinition> GetCommandColumnDefinitions(object commandParameter)
		{
			var coll = commandParameter as IList<ProjectColumnDefinition>;

			if (coll != null)
				return coll;

			var col = commandParameter as ProjectColumnDefinition;

			if (col == null)
			{
				var column = commandParameter as ColumnBase;

				if (column != null)
					col = ProjectTableGrid.GetColumnDefinition(column);
				else if (commandParameter is GanttGridColumn)
					col = GetColumnDefinition(((GanttGridColumn)commandParameter).Key);
			}

			if (col != null)
				return new[] { col };

			var grdColl = commandParameter as IList<GanttGridColumn>;

			if (grdColl != null)
				return grdColl.Select(c => GetColumnDefinition(c.Key)).Where(c => c != null).ToArray();

			return null;
		}

		#endregion //GetCommandColumnDefinitions

		#region GetCommandTableKey

		/// <summary>
		/// Returns a ProjectTable's key, the parameter itself if it is a string, and null
		/// otherwise.
		/// </summary>
		private string GetCommandTableKey(object commandParameter)
		{
			if (commandParameter is ProjectTable)
				return ((ProjectTable)commandParameter).Key;
			return commandParameter as string;
		}

		#endregion //GetCommandTableKey

		#region GetCommandTask

		/// <summary>
		/// Only ProjectTask instances are returned. A row or cell holding another IProjectTask type
		/// yields null without falling back to the active cell.
		/// </summary>
		private ProjectTask GetCommandTask(object commandParameter)
		{
			var task = commandParameter as ProjectTask;

			if (task == null)
			{
				if (commandParameter is GanttGridRow)
					task = ((GanttGridRow)commandParameter).Task as ProjectTask;
				else if (commandParameter is GanttGridCell)
					task = ((GanttGridCell)commandParameter).Task as ProjectTask;
				else if (_grid != null && _grid.ActiveCell != null)
				{
					var row = _grid.ActiveCell.Row;

					if (row != null)
						task = row.Data as ProjectTask;
				}
			}

			return task;
		}

		#endregion //GetCommandTask

		#region GetCommandTasks

		/// <summary>
		/// Order of precedence: task, cell or row sequences, then a single task, row or cell
		/// wrapped in an array. Next comes the selected-task collection itself (not a copy) when
		/// non-empty, then the active row's task. Anything else gives null.
		/// </summary>
		private IEnumerable<IProjectTask> GetCommandTasks(object commandParameter)
		{
			var multiTask = commandParameter as IEnumerable<IProjectTask>;

			if (multiTask != null)
				return multiTask;

			if (commandParameter is IEnumerable<GanttGridCell>)
				return ((IEnumerable<GanttGridCell>)commandParameter).Select(c => c.Task);

			if (commandParameter is IEnumerable<GanttGridRow>)
				return ((IEnumerable<GanttGridRow>)commandParameter).Select(c => c.Task);

			IProjectTask singleTask = null;

			if (commandParameter is IProjectTask)
				singleTask = commandParameter as IProjectTask;
			else if (commandParameter is GanttGridRow)
				singleTask = ((GanttGridRow)commandParameter).Task;
			else if (commandParameter is GanttGridCell)
				singleTask = ((GanttGridCell)commandParameter).Task;

			if (singleTask != null)
				return new[] { singleTask };

			if (_selectedTasks != null && _selectedTasks.Count > 0)
				return _selectedTasks;

			if (_grid != null && _grid.ActiveCell != null)
			{
				var row = _grid.ActiveCell.Row;
				var task = row.Data as IProjectTask;

				if (task != null)
					return new[] { task };
			}

			return null;
		}

		#endregion //GetCommandTasks

		#endregion //Private Methods	
	}
}
