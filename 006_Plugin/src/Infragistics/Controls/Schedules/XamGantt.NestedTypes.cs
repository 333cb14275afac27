/*
 * Nested helpers of the gantt control. ContextMenuHelper walks the visual tree from a clicked
 * element up to the gantt to pick a context menu area, changing row, column or cell selection
 * first unless only checking, and later restores the state a shown menu borrowed.
 * UnusedTableColumns lazily lists the task column definitions the current table lacks, and is
 * dirtied when the project, table or column settings report changes. SelectedProjectTaskCollection
 * tracks the selected tasks and queues owner invalidations as they or their properties change.
 * BindingCache, TaskExpandableInfoProvider and InternalFlags supply shared bindings, task-row
 * indentation and expansion, and the bits passed to QueueInvalidation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules
{
	public partial class XamGantt : ProjectControlBase, ICommandTarget
	{
		#region ContextMenuHelper

		private partial class ContextMenuHelper
		{
			/// <summary>
			/// Walks from originalSource through its visual parents, stopping at the gantt, and
			/// returns the result of ShowContextMenu for the first element type that claims the
			/// click. checkOnly is passed through to ShowContextMenu and also suppresses the
			/// selection changes made here.
			/// </summary>
			private bool ShowContextMenuForSource(DependencyObject originalSource, Func<FrameworkElement, Point> getPositionCallback, bool checkOnly)
			{
				// Builds a zero-size rectangle at the point the callback returns, so the menu is
				// placed at a point rather than around an area.
				Func<FrameworkElement, Rect> getPlacementRect = element => new Rect(getPositionCallback(element), new Size());

				for (DependencyObject current = originalSource; current != null && current != _gantt; current = VisualTreeHelper.GetParent(current))
				{
					// Interval presenters are passed over; continue still runs the loop step, so
					// the walk goes on to the parent.
					if (current is TimescaleIntervalPresenter)
						continue;

					if (current is TimescaleBandPresenter)
					{
						TimescaleBandPresenter bandPresenter = (TimescaleBandPresenter)current;
						bool handled;
						// The three timescale branches use the overload with handled. When the
						// menu is neither shown nor handled, the walk goes on upward, so an
						// enclosing header or timescale area can still supply the menu.
						bool shown = ShowContextMenu(GanttContextMenuArea.TimescaleBandHeader, checkOnly, PlacementMode.RelativePoint, bandPresenter, getPlacementRect(bandPresenter), null, out handled);

						if (shown || handled)
							return shown;
					}
					else if (current is TimescaleHeaderPresenter)
					{
						TimescaleHeaderPresenter headerPresenter = (TimescaleHeaderPresenter)current;
						bool handled;
						bool shown = ShowContextMenu(GanttContextMenuArea.TimescaleHeader, checkOnly, PlacementMode.RelativePoint, headerPresenter, getPlacementRect(headerPresenter), null, out handled);

						if (shown || handled)
							return shown;
					}
					else if (current is GanttTimescaleArea)
					{
						GanttTimescaleArea timescaleArea = (GanttTimescaleArea)current;
						bool handled;
						bool shown = ShowContextMenu(GanttContextMenuArea.TimescaleArea, checkOnly, PlacementMode.RelativePoint, timescaleArea, getPlacementRect(timescaleArea), null, out handled);

						if (shown || handled)
							return shown;
					}
					else if (current is GanttTaskDependencyPresenter)
					{
						GanttTaskDependencyPresenter dependencyPresenter = (GanttTaskDependencyPresenter)current;
						// Dependency lines, row selector headers, column headers and task bars end
						// the walk with whatever ShowContextMenu returns, even false.
						return ShowContextMenu(GanttContextMenuArea.TaskDependency, checkOnly, PlacementMode.RelativePoint, dependencyPresenter, getPlacementRect(dependencyPresenter), null);
					}
					else if (current is RowSelectorHeaderCellControl)
					{
						RowSelectorHeaderCellControl rowSelectorHeader = (RowSelectorHeaderCellControl)current;
						return ShowContextMenu(GanttContextMenuArea.RowSelectorHeader, checkOnly, PlacementMode.RelativePoint, rowSelectorHeader, getPlacementRect(rowSelectorHeader), null);
					}
					else if (current is HeaderCellControl)
					{
						HeaderCellControl headerCell = (HeaderCellControl)current;

						// Right-clicking an unselected column header selects that column first, so
						// the menu acts on it.
						if (!checkOnly && !headerCell.Column.IsSelected)
							headerCell.Column.IsSelected = true;

						return ShowContextMenu(GanttContextMenuArea.ColumnHeader, checkOnly, PlacementMode.RelativePoint, headerCell, getPlacementRect(headerCell), null);
					}
					else if (current is GanttTaskPresenterBase)
					{
						GanttTaskPresenterBase taskPresenter = (GanttTaskPresenterBase)current;
						// The row may be null when the task has no visible grid row; the menu is
						// still shown then, and only the selection step is skipped.
						Row taskRow = _gantt.GetVisibleGridRowFromTask(taskPresenter.Task) as Row;

						if (!checkOnly && taskRow != null)
						{
							XamGrid grid = taskRow.ColumnLayout.Grid;

							// Returns false when SelectRow fails and the row is still unselected.
							// If the row was already selected, a failed SelectRow does not stop
							// the menu.
							if (!_gantt.SelectRow(taskRow, grid, InvokeAction.Code) && !taskRow.IsSelected)
								return false;
						}

						return ShowContextMenu(GanttContextMenuArea.Task, checkOnly, PlacementMode.RelativePoint, taskPresenter, getPlacementRect(taskPresenter), taskPresenter.Task);
					}
					else if (current is CellControlBase)
					{
						CellControlBase cellControl = (CellControlBase)current;
						CellBase cell = cellControl.Cell;
						Row cellRow = cell.Row as Row;
						// Cells of rows whose data is not a task fall through, and the walk
						// continues to the parent.
						IProjectTask task = cellRow != null ? cellRow.Data as IProjectTask : null;

						if (task != null)
						{
							XamGrid grid = cellRow.ColumnLayout.Grid;
							GanttContextMenuArea area = GanttContextMenuArea.Cell;
							SelectionSettings selectionSettings = grid.SelectionSettings;

							// Area choice, in order: a selected row gives Row, a selected column
							// gives ColumnHeader, and a row selector cell gives Row after
							// selecting its row. Any other cell must be a plain CellControl.
							if (selectionSettings.SelectedRows.Contains(cellRow))
							{
								area = GanttContextMenuArea.Row;
							}
							else if (selectionSettings.SelectedColumns.Contains(cell.Column))
							{
								area = GanttContextMenuArea.ColumnHeader;
							}
							else if (cellControl is RowSelectorCellControl)
							{
								area = GanttContextMenuArea.Row;

								if (!checkOnly && !_gantt.SelectRow(cellRow, grid, InvokeAction.Code))
									return false;
							}
							else
							{
								if (!(cellControl is CellControl))
									return false;

								// An unselected cell becomes the active and selected cell before
								// the menu opens; a cell in a filler column returns false instead.
								if (!cell.IsSelected)
								{
									if (cell.Column is FillerColumn)
										return false;

									if (!checkOnly)
									{
										grid.SetActiveCell(cell, CellAlignment.NotSet, InvokeAction.Code, true);

										// Only Cell instances are selected; other CellBase kinds
										// are just made active.
										if (cell is Cell)
											grid.SelectCell((Cell)cell, InvokeAction.Code);
									}
								}
							}

							return ShowContextMenu(area, checkOnly, PlacementMode.RelativePoint, cellControl, getPlacementRect(cellControl), task);
						}
					}
					else if (current is ProjectTableGrid)
					{
						ProjectTableGrid tableGrid = (ProjectTableGrid)current;

						// The grid-surface menu is offered only when the click landed on the
						// grid's panel or inside it; otherwise the walk continues.
						if (originalSource == tableGrid.Panel || PresentationUtilities.IsAncestorOf(originalSource as UIElement, tableGrid.Panel))
							return ShowContextMenu(GanttContextMenuArea.Grid, checkOnly, PlacementMode.RelativePoint, tableGrid, getPlacementRect(tableGrid), null);
					}
				}

				// Reaching the gantt or the top of the tree without a match means no menu.
				return false;
			}

			/// <summary>
			/// Undoes the temporary setup of the menu awaiting cleanup. Any other object is
			/// ignored, so a late call for an earlier menu has no effect.
			/// </summary>
			private void CleanUpPendingMenu(object menuObject)
			{
				if (menuObject != _menuPendingCleanUp)
					return;

				XamContextMenu menu = menuObject as XamContextMenu;
				// The pending field is cleared before restoring, so a second call for the same
				// menu stops at the first check.
				_menuPendingCleanUp = null;

				Commanding.SetCommandTarget(menu, _gantt);

				// A GanttMenuDataContext holds the context the menu had before. Restoring
				// OldDataContext puts that context back; otherwise the local value is cleared.
				GanttMenuDataContext menuDataContext = menu.DataContext as GanttMenuDataContext;

				if (menuDataContext != null)
					menu.DataContext = menuDataContext.OldDataContext;
				else
					menu.ClearValue(FrameworkElement.DataContextProperty);

				// Clearing the three placement properties drops the local values set for this
				// showing.
				menu.ClearValue(XamContextMenu.PlacementProperty);
				menu.ClearValue(XamContextMenu.PlacementRectangleProperty);
				menu.ClearValue(XamContextMenu.PlacementTargetProperty);
			}
		}

		#endregion //ContextMenuHelper

		#region UnusedTableColumns

		/// <summary>
		/// Read-only list of task column definitions that the current table lacks and whose
		/// AllowShow resolves true, sorted by display name. Its listener watches the project, the
		/// table and each matching view column.
		/// </summary>
		private class UnusedTableColumns : LazyReadOnlyNotifyCollection<ProjectColumnDefinition>
		{
			private XamGantt _gantt;
			private ProjectTable _table;
			private Project _project;
			private PropertyChangeListener<UnusedTableColumns> _listener;
			private List<ProjectColumn> _unfilteredColumns;

			internal UnusedTableColumns(XamGantt gantt)
			{
				_gantt = gantt;
				// The listener is given the static OnProjectPropertyChanged, which receives the
				// owner and forwards to the instance method.
				_listener = new PropertyChangeListener<UnusedTableColumns>(this, new Action<UnusedTableColumns, object, string, object>(OnProjectPropertyChanged), false);
				_unfilteredColumns = new List<ProjectColumn>();
			}

			protected override void VerifyList(IList<ProjectColumnDefinition> list)
			{
				// Listeners from the previous build are detached and the tracked list emptied
				// first, so repeated rebuilds do not stack listeners.
				foreach (ProjectColumn unfilteredColumn in _unfilteredColumns)
					ScheduleUtilities.RemoveListener(unfilteredColumn, _listener);

				_unfilteredColumns.Clear();
				list.Clear();

				if (_project == null)
					return;

				KeyedObservableCollection<ProjectColumn, string> tableColumns = _table != null ? _table.Columns : null;
				List<ProjectColumnDefinition> availableColumns = new List<ProjectColumnDefinition>();
				ProjectViewProviderBase viewProvider = _gantt.ViewProviderResolved;

				foreach (ProjectColumnDefinition definition in _project.AllTaskColumns)
				{
					// Definitions already keyed in the table's Columns are skipped; with no table,
					// every project column is a candidate.
					if (tableColumns != null && tableColumns.ContainsKey(definition.Key))
						continue;

					// Columns the view provider returns are tracked and listened to even when
					// AllowShow then excludes them, so a settings change on them can dirty the
					// list and bring them back.
					ProjectColumn column = viewProvider != null ? viewProvider.GetColumn(definition.Key) : null;

					if (column != null)
					{
						_unfilteredColumns.Add(column);
						ScheduleUtilities.AddListener(column, _listener, true);
					}

					// AllowShow is resolved from the column, grid and definition with true as the
					// default.
					if (ProjectUtilities.ResolveColumnSettingWithDefault<bool>(settings => settings.AllowShow, column, _gantt.Grid, true, definition, null))
						availableColumns.Add(definition);
				}

				// The sort key is DisplayNameResolved, compared with the project's
				// KeyCollectionComparer, so names appear in that order rather than in project
				// order.
				Comparison<ProjectColumnDefinition> comparison = (column1, column2) => Infragistics.Controls.Schedules.Project.KeyCollectionComparer.Compare(column1.DisplayNameResolved, column2.DisplayNameResolved);

				CoreUtilities.SortMergeGeneric(availableColumns, CoreUtilities.CreateComparer(comparison));
				ProjectUtilities.AddRange(list, availableColumns);
			}

			public Project Project
			{
				get { return _project; }
				set
				{
					if (value != _project)
					{
						// ManageListenerHelper moves the listener from the old project to the new
						// one before the list is dirtied.
						ScheduleUtilities.ManageListenerHelper(ref _project, value, _listener, true);
						DirtyCollection();
					}
				}
			}

			public ProjectTable Table
			{
				get { return _table; }
				set
				{
					if (value != _table)
					{
						ScheduleUtilities.ManageListenerHelper(ref _table, value, _listener, true);
						DirtyCollection();
					}
				}
			}

			public void OnGanttColumnSettingsChanged()
			{
				// Column settings can change AllowShow for any definition, so the whole list is
				// dirtied.
				DirtyCollection();
			}

			private void OnProjectPropertyChanged(object dataItem, string property, object extraInfo)
			{
				// Collection changes matter only when they come from AllTaskColumns or the table's
				// Columns. Any notification from a ProjectColumnSettingsBase dirties the list,
				// whatever the property.
				if (extraInfo is NotifyCollectionChangedEventArgs)
				{
					if ((_project != null && dataItem == _project.AllTaskColumns) || (_table != null && dataItem == _table.Columns))
						DirtyCollection();
				}

				if (dataItem is ProjectColumnSettingsBase)
					DirtyCollection();
			}

			private static void OnProjectPropertyChanged(UnusedTableColumns owner, object dataItem, string property, object extraInfo)
			{
				owner.OnProjectPropertyChanged(dataItem, property, extraInfo);
			}
		}

		#endregion //UnusedTableColumns

		#region SelectedProjectTaskCollection

		/// <summary>
		/// Observable list of the selected tasks. Null items are rejected, each added item gets a
		/// listener that is removed again on removal, and every change queues
		/// SelectedTaskProperties on the owner.
		/// </summary>
		private class SelectedProjectTaskCollection : ObservableCollectionExtended<IProjectTask>
		{
			private XamGantt _owner;
			private PropertyChangeListener<SelectedProjectTaskCollection> _listener;
			private IEnumerable<ProjectTask> _ancestorOnlyTasks;
			private bool _ancestorOnlyTasksContainsRoot;

			internal SelectedProjectTaskCollection(XamGantt owner)
				: base(false, false)
			{
				_owner = owner;
				_listener = new PropertyChangeListener<SelectedProjectTaskCollection>(this, new Action<SelectedProjectTaskCollection, object, string, object>(OnItemPropertyChanged), false);
			}

			protected override void ClearItems()
			{
				// Clearing an empty collection returns early, so the base clear path does not run
				// for a no-op.
				if (this.Count == 0)
					return;

				base.ClearItems();
			}

			protected override bool NotifyItemsChanged
			{
				get { return true; }
			}

			protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
			{
				// The cached ancestor list is dropped before the base raises the event, so
				// handlers reading AncestorOnlyTasks get a value rebuilt from the new contents.
				_ancestorOnlyTasks = null;
				_owner.QueueInvalidation(InternalFlags.SelectedTaskProperties);
				base.OnCollectionChanged(e);
			}

			protected override void OnItemAdded(IProjectTask itemAdded)
			{
				ScheduleUtilities.AddListener(itemAdded as ISupportPropertyChangeNotifications, _listener, true);
				base.OnItemAdded(itemAdded);
			}

			protected override void OnItemAdding(IProjectTask itemAdded)
			{
				// Null is refused before insertion, so every stored item is non-null.
				if (itemAdded == null)
					throw new ArgumentNullException();

				base.OnItemAdding(itemAdded);
			}

			protected override void OnItemRemoved(IProjectTask itemRemoved)
			{
				ScheduleUtilities.RemoveListener(itemRemoved as ISupportPropertyChangeNotifications, _listener);
				base.OnItemRemoved(itemRemoved);
			}

			internal IEnumerable<ProjectTask> AncestorOnlyTasks
			{
				get
				{
					// Computed lazily and cached until the collection or an item's OutlineLevel
					// changes; the same call fills _ancestorOnlyTasksContainsRoot.
					if (_ancestorOnlyTasks == null)
						_ancestorOnlyTasks = ProjectUtilities.GetAncestorTasksOnly(this, out _ancestorOnlyTasksContainsRoot, false);

					return _ancestorOnlyTasks;
				}
			}

			internal bool AncestorOnlyTasksContainsRoot
			{
				get
				{
					// Reading AncestorOnlyTasks first ensures the flag was computed for the
					// current contents and is not left over from an older selection.
					IEnumerable<ProjectTask> ancestors = this.AncestorOnlyTasks;
					return ancestors != null && _ancestorOnlyTasksContainsRoot;
				}
			}

			private void OnItemPropertyChanged(object sender, string propName, object extraInfo)
			{
				if (!(sender is ProjectTask))
					return;

				switch (propName)
				{
					// IsActive and IsManual feed the selected-task state, so the same invalidation
					// as a selection change is queued.
					case "IsActive":
					case "IsManual":
						_owner.QueueInvalidation(InternalFlags.SelectedTaskProperties);
						break;
					case "OutlineLevel":
						// An outline change can alter which selected tasks are ancestors of
						// others, so the cache is dropped and command availability is queued for
						// re-query.
						_ancestorOnlyTasks = null;
						_owner.QueueInvalidation(InternalFlags.NotifyCanExecuteChanged);
						break;
				}
			}

			private static void OnItemPropertyChanged(SelectedProjectTaskCollection owner, object sender, string propName, object extraInfo)
			{
				owner.OnItemPropertyChanged(sender, propName, extraInfo);
			}
		}

		#endregion //SelectedProjectTaskCollection

		#region BindingCache

		/// <summary>
		/// Bindings created once per gantt and shared. Each uses the gantt as Source with a path
		/// through Project, so bound targets follow a replaced project or settings without being
		/// rebound.
		/// </summary>
		private class BindingCache
		{
			private XamGantt _gantt;

			internal readonly Binding DaysPerMonthBinding;
			internal readonly Binding MinutesPerDayBinding;
			internal readonly Binding MinutesPerWeekBinding;
			internal readonly Binding DurationFormatBinding;
			internal readonly Binding DurationStringFormatBinding;
			internal readonly Binding ManualValueTextBlockStyleBinding;
			internal readonly Binding LocalTimeZoneTokenBinding;
			internal readonly Binding DefaultStartTimeBinding;
			internal readonly Binding DefaultFinishTimeBinding;

			internal BindingCache(XamGantt gantt)
			{
				// A null gantt is rejected up front, since every binding below uses it as Source.
				CoreUtilities.ValidateNotNull(gantt);
				_gantt = gantt;

				DaysPerMonthBinding = new Binding("Project.SettingsResolved.DaysPerMonth") { Source = gantt };
				MinutesPerDayBinding = new Binding("Project.SettingsResolved.MinutesPerDay") { Source = gantt };
				MinutesPerWeekBinding = new Binding("Project.SettingsResolved.MinutesPerWeek") { Source = gantt };
				DurationFormatBinding = new Binding("Project.SettingsResolved.DurationFormat") { Source = gantt };
				DurationStringFormatBinding = new Binding("Project.SettingsResolved.DurationStringFormat") { Source = gantt };
				ManualValueTextBlockStyleBinding = new Binding("ManualValueTextBlockStyle") { Source = gantt };
				LocalTimeZoneTokenBinding = new Binding("Project.TimeZoneInfoProviderResolved.LocalToken") { Source = gantt };
				DefaultStartTimeBinding = new Binding("Project.SettingsResolved.DefaultStartTime") { Source = gantt };
				DefaultFinishTimeBinding = new Binding("Project.SettingsResolved.DefaultFinishTime") { Source = gantt };
			}
		}

		#endregion //BindingCache

		#region TaskExpandableInfoProvider

		/// <summary>
		/// Supplies the indent, expansion state and expander visibility for a grid row bound to a
		/// task. It listens to the task and its project so that changes affecting these values call
		/// DirtyState.
		/// </summary>
		private class TaskExpandableInfoProvider : ExpandableColumnInfoProvider
		{
			private Project _project;

			public TaskExpandableInfoProvider()
			{
			}

			protected internal override int GetIndentLevel()
			{
				// Example: with IsRootTaskVisible true and OutlineLevel 2, the level is 1 + 2 = 3;
				// with the root hidden, it is 2. Data that is not a task gets 0 or 1.
				int indentLevel = 0;

				if (_project != null && _project.SettingsResolved.IsRootTaskVisible)
					indentLevel++;

				IProjectTask task = this.DataItem as IProjectTask;

				if (task != null)
					indentLevel += task.OutlineLevel;

				return indentLevel;
			}

			protected internal override bool IsExpanded
			{
				get
				{
					IProjectTask task = this.DataItem as IProjectTask;
					// Data that is not a task reports collapsed, and sets on it are ignored.
					return task != null && task.IsExpanded;
				}
				set
				{
					IProjectTask task = this.DataItem as IProjectTask;

					if (task != null)
						task.IsExpanded = value;
				}
			}

			protected internal override bool IsExpansionIndicatorVisible
			{
				get
				{
					IProjectTask task = this.DataItem as IProjectTask;
					// Only summary tasks show an expansion indicator.
					return task != null && task.IsSummary;
				}
			}

			protected override void OnDataItemChanged(object oldValue, object newValue)
			{
				ISupportPropertyChangeNotifications oldNotifier = oldValue as ISupportPropertyChangeNotifications;
				ISupportPropertyChangeNotifications newNotifier = newValue as ISupportPropertyChangeNotifications;

				// The listener moves from the old item to the new one, so only the current item's
				// changes arrive here. The project follows the new task, or becomes null.
				if (oldNotifier != null)
					oldNotifier.RemoveListener(this);

				if (newNotifier != null)
					newNotifier.AddListener(this, true);

				IProjectTask newTask = newValue as IProjectTask;
				this.Project = newTask == null ? null : newTask.Project;
			}

			internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
			{
				if (sender == _project)
				{
					// A replaced Settings object, or a change to IsRootTaskVisible below, changes
					// the result of GetIndentLevel, so the state is dirtied.
					if (property == "Settings")
						DirtyState();
				}
				else if (sender is ProjectSettings)
				{
					if (property == "IsRootTaskVisible")
						DirtyState();
				}
				else if (sender is IProjectTask && sender == this.DataItem)
				{
					switch (property)
					{
						case "OutlineLevel":
						case "IsSummary":
						case "IsExpanded":
							DirtyState();
							break;
						case "Project":
							// When the task moves to another project, the listener is moved first,
							// so later settings changes come from the right project.
							this.Project = ((IProjectTask)sender).Project;
							DirtyState();
							break;
					}
				}

				// The base handler runs for every notification, whether it was handled above or
				// not.
				base.OnSubObjectPropertyChanged(sender, property, extraInfo);
			}

			internal Project Project
			{
				get { return _project; }
				private set
				{
					// Setting the same project again does nothing; otherwise the provider itself
					// is moved as listener from the old project to the new one.
					if (value != _project)
						ScheduleUtilities.ManageListenerHelper(ref _project, value, this, true);
				}
			}
		}

		#endregion //TaskExpandableInfoProvider

		#region InternalFlags

		/// <summary>
		/// Bits queued through QueueInvalidation. The 1L literals keep shifts such as 1L &lt;&lt;
		/// 33 in 64 bits, whereas an int 1 &lt;&lt; 33 would give 2.
		/// </summary>
		[Flags]
		private enum InternalFlags : long
		{
			ProjectChanged = 1L << 0,
			ViewKeyChanged = 1L << 1,
			ViewChanged = 1L << 2,
			ProjectDates = 1L << 3,
			TimescaleInfo = 1L << 4,
			GridSelectionChanged = 1L << 6,
			SelectedTaskProperties = 1L << 7,
			NotifyCanExecuteChanged = 1L << 8,
			TableColumnsChanged = 1L << 9,
			TimescaleChanged = 1L << 10,
			RowHeights = 1L << 11,
			ActiveTask = 1L << 12,
			KeyedColumnSettings = 1L << 13,
			ColumnSettings = 1L << 14,
			InitializingScrollBars = 1L << 33,

			/// <summary>
			/// Combines thirteen flags; ColumnSettings and InitializingScrollBars are not part of
			/// it. For example, ProjectChanged | ProjectDates is 1 + 8 = 9.
			/// </summary>
			AllVerifyStateFlags = ProjectChanged | ViewKeyChanged | ViewChanged | ProjectDates | TimescaleInfo |
				GridSelectionChanged | SelectedTaskProperties | NotifyCanExecuteChanged | TableColumnsChanged |
				TimescaleChanged | RowHeights | ActiveTask | KeyedColumnSettings,
		}

		#endregion //InternalFlags
	}
}
