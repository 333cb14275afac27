using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using Infragistics;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Primitives;
using Infragistics.Collections;
using Infragistics.Controls.Menus;

namespace Infragistics.Controls.Schedules
{
	public partial class XamGantt : ProjectControlBase, ICommandTarget
	{
		#region Methods

		internal override void VerifyStateOverride()
		{
			base.VerifyStateOverride();

			Project project = this.Project;
			ProjectViewProviderBase pvp = this.ViewProviderResolved;

			if (this.GetFlag(InternalFlags.ViewKeyChanged))
			{
				this.SetFlag(InternalFlags.ViewKeyChanged, false);

				ProjectView view = null;

				if (pvp != null)
				{
					string viewKey = this.ViewKey;
					var pvs = pvp.Views;
					
					if (viewKey == null && pvs.Count > 0)
						view = pvs[0];
					else
						pvs.TryGetItem(this.ViewKey, out view);
				}

				this.View = view;
			}

			var view1 = this.View;

			if (this.GetFlag(InternalFlags.ViewChanged) || this.GetFlag(InternalFlags.ProjectChanged))
			{
				this.SetFlag(InternalFlags.ViewChanged, false);
                this.SetFlag(InternalFlags.ProjectChanged, false);

				ProjectTable table = null;
				IKeyedList<ProjectColumnDefinition, string> projectColumns = null;

				if (view1 != null &&  project != null && pvp != null)
				{
					pvp.Tables.TryGetItem(view1.TableKey, out table);
					projectColumns = project.AllTaskColumns;
				}

				this.Table = table;

				if (_grid != null || _chart != null)
				{
					var grid = _grid;

					if (grid != null)
					{
						grid.ColumnDefinitions = projectColumns;
						grid.ProjectTable = table;
					}

					if (project != null)
					{
						var cv = this.CollectionView;

						if (cv == null || cv.Project != project)
						{
							var newCV = new ProjectTaskCollectionView(project);
							newCV.View = view1;
							this.CollectionView = cv = newCV;
						}

						cv.View = view1;
					}

					var taskColl = this.CollectionView;

					if (grid != null)
					{
						grid.ItemsSource = taskColl;
						grid.VerifyState();
					}

					if (_chart != null)
					{
						_chart.Items = (IList<IProjectTask>)taskColl;
					}
				}
                this.SetFlag(InternalFlags.NotifyCanExecuteChanged, true);
			}

			if (this.GetFlag(InternalFlags.TimescaleInfo))
			{
				this.SetFlag(InternalFlags.TimescaleInfo, false);

				if (project == null)
					_timescaleManager.TimescaleInfo = null;
				else
				{
					TimeZoneToken tzt = this.TimeZoneInfoProviderResolved.LocalToken;
					DateRange dr = ScheduleUtilities.ConvertFromUtc(tzt, new DateRange(project.Start, project.Finish));

					_timescaleManager.TimescaleInfo = new TimescaleInfo(project.SettingsResolved.FirstDayOfWeek, null, CultureInfo.CurrentCulture)
					{
						Start = dr.Start,
						Finish = dr.End
					};
				}
			}

			if (this.GetFlag(InternalFlags.TimescaleChanged))
			{
				this.SetFlag(InternalFlags.TimescaleChanged, false);
				this.VerifyTimescale();
			}

			if (this.GetFlag(InternalFlags.ProjectDates))
			{
				this.SetFlag(InternalFlags.ProjectDates, false);

				TimeZoneToken tzt = this.TimeZoneInfoProviderResolved.LocalToken;

				DateTime anchorDate = (project == null)
					? DateTime.Today.ToUniversalTime()
					: (project.IsScheduledFromStart ? project.Start : project.Finish);

				_timescaleManager.AnchorDate = ScheduleUtilities.ConvertFromUtc(tzt, anchorDate);

				if (project != null)
				{
					DateRange tsir = ScheduleUtilities.ConvertFromUtc(tzt, new DateRange(project.Start, project.Finish));
					DateRange tmr = tsir;

					ProjectTask root = project.RootTask;

					if (root != null)
					{
						if (root.Start != null && project.IsScheduledFromStart)
							tmr.Start = ProjectUtilities.Min(tmr.Start, root.GetLocal(ProjectTaskDateProperty.Start, tzt).Value);

						if (root.Finish != null && !project.IsScheduledFromStart)
							tmr.End = ProjectUtilities.Max(tmr.End, root.GetLocal(ProjectTaskDateProperty.Finish, tzt).Value);
					}

					_timescaleManager.MinimumRange = tmr;
					_timescaleManager.TimescaleInfo.Start = tsir.Start;
					_timescaleManager.TimescaleInfo.Finish = tsir.End;
				}
                this.SetFlag(InternalFlags.NotifyCanExecuteChanged, true);
			}

			if (this.GetFlag(InternalFlags.RowHeights))
			{
				this.SetFlag(InternalFlags.RowHeights, false);

				var chart = _chart;
				var rh = chart != null ? chart.TaskRowDesiredExtents : null;

				var grid = _grid;

				var rowsPanel = grid != null ? grid.Panel as Infragistics.Controls.Schedules.Primitives.ProjectTableGridRowsPanel : null;

				if (rowsPanel != null && rh != null)
				{
					bool refresh = false;

					foreach (RowBase row in rowsPanel.VisibleRows)
					{
						IProjectTask task = row.Data as IProjectTask;

						if (task != null)
						{
							double? newMinHeight = rh[task];
							double? currentMinHeight = row.MinimumRowHeight;

							if (currentMinHeight != newMinHeight)
							{
								refresh = ApplyMinRowHeight(row, newMinHeight) || refresh;
							}
						}
					}

					if (refresh)
					{
						rowsPanel.InvalidateMeasure();
					}
				}
			}

			if (this.GetFlag(InternalFlags.ActiveTask))
			{
				this.SetFlag(InternalFlags.ActiveTask, false);

				var ar = this.ActiveRow;
				var task = ar.HasValue ? ar.Value.Task : null;

				var chart = _chart;

				if (chart != null)
				{
					foreach (var gr in chart.VisibleRowsManager.VisibleRows)
					{
						gr.IsActive = task != null && object.ReferenceEquals(gr.Task, task);
					}
				}
			}

			if (this.GetFlag(InternalFlags.TableColumnsChanged))
			{
				this.SetFlag(InternalFlags.TableColumnsChanged, false);

				if (_grid != null && _grid.SelectionSettings != null)
				{
					var pt = this.Table;
					var gsc = _grid.SelectionSettings.SelectedColumns;

					var cols = gsc.ToArray();

					foreach (var column in cols)
					{
						var pc = Infragistics.Controls.Schedules.Primitives.ProjectTableGrid.GetColumnDefinition(column);

						if (pc == null || pt == null || !pt.Columns.ContainsKey(pc.Key))
							gsc.Remove(column);
					}
				}
			}

			if (this.GetFlag(InternalFlags.GridSelectionChanged))
			{
				this.SetFlag(InternalFlags.GridSelectionChanged, false);

				this.InitializeSelectedTasksFromGrid();

				var chart = _chart;

				if (chart != null)
				{
					foreach (var gr in chart.VisibleRowsManager.VisibleRows)
					{
						var gridRow = gr.GridRow as Row;

						// Use the GridRow's IsSelected property to determine if the
						// associated task row is selected
						gr.IsSelected = gridRow != null && gridRow.IsSelected;
					}
				}
			}
				

			if (this.GetFlag(InternalFlags.SelectedTaskProperties))
			{
				this.SetFlag(InternalFlags.SelectedTaskProperties, false);

				var tasks = _selectedTasks;

				if (tasks.Count == 0)
				{
					this.ClearValue(AreSelectedTasksActivePropertyKey);
					this.ClearValue(AreSelectedTasksManualPropertyKey);
				}
				else
				{
					var tasksEnum = tasks.GetEnumerator();

					tasksEnum.MoveNext();

					bool? isActive = tasksEnum.Current.IsActive;
					bool? isManual = tasksEnum.Current.IsManual;

					while (tasksEnum.MoveNext() && (isActive != null || isManual != null))
					{
						var task = tasksEnum.Current;

						if (isActive != task.IsActive)
							isActive = null;

						if (isManual != task.IsManual)
							isManual = null;
					}

					this.AreSelectedTasksActive = isActive;
					this.AreSelectedTasksManual = isManual;
				}
                this.SetFlag(InternalFlags.NotifyCanExecuteChanged, true);
			}

			_timescaleManager.VerifyScrollRange();

            if (this.GetFlag(InternalFlags.NotifyCanExecuteChanged))
            {
                this.SetFlag(InternalFlags.NotifyCanExecuteChanged, false);
                CommandSourceManager.NotifyCanExecuteChanged(typeof(Primitives.GanttCommand));
            }

			
			if (this.GetFlag(InternalFlags.KeyedColumnSettings))
			{
				this.SetFlag(InternalFlags.KeyedColumnSettings, false);

			    var columnSettings = this.ColumnSettings;

				if (null != columnSettings && Debugger.IsAttached && Debugger.IsLogging())
				{
                    foreach (ProjectKeyedColumnSettings columnSetting in columnSettings)
                    {
                        if (String.IsNullOrEmpty(columnSetting.ColumnKey))
						{
							Debugger.Log(20, "Global", Project.GetString("LE_Diagnostics_InvalidKeyedColumnSettings"));
							break;
						}
					}

					if (project != null)
						ProjectUtilities.DebugColumnKeys(columnSettings, project.AllTaskColumns, c => c.ColumnKey, "ColumnSettings", "XamGantt", this.Name);
				}
			}

			if (this.GetFlag(InternalFlags.ColumnSettings))
			{
				this.SetFlag(InternalFlags.ColumnSettings, false);
				_unusedTaskColumns.OnGanttColumnSettingsChanged();
			}
		}

		#endregion Methods

		#region Properties

		#region Public Properties

		#region ActiveCell

		private static void OnActiveCellChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamGantt instance = (XamGantt)d;

			GanttGridCell? newActiveElement = (GanttGridCell?)e.NewValue;

			instance.ActiveRow = newActiveElement != null
				? new GanttGridRow?(newActiveElement.Value.Row)
				: null;

			instance.ActiveColumn = newActiveElement != null
				? new GanttGridColumn?(newActiveElement.Value.Column)
				: null;

			var grid = instance._grid;
			var project = instance.Project;

			if (grid != null && project != null)
			{

			var targetGridCell = grid.ActiveCell;
			GanttGridCell? actualCell = targetGridCell != null
				? new GanttGridCell?(CreateGanttGridCell(targetGridCell))
				: null;

			if (actualCell.Equals(newActiveElement) == false)
			{
				if (newActiveElement == null)
				{
					grid.SetActiveCell(null, CellAlignment.OnScreen, InvokeAction.SyncManager, false);
				}
				else
				{
					RowBase targetRow = null;

					if (actualCell != null)
					{
						GanttGridCell ac = actualCell.Value;

						if (ac.Task == newActiveElement.Value.Task && targetGridCell != null)
							targetRow = targetGridCell.Row;
					}

					if (targetRow == null)
					{
						RowsManager rm = grid.RowsManager;
						DataManagerBase dm = rm.DataManager;

						if (dm != null)
						{
							int index = dm.ResolveIndexForRecord(newActiveElement.Value.Task);
							if (0 <= index)
							{
								targetRow = grid.Rows[index];
							}
						}
					}

					if (targetRow != null)
					{
						ProjectColumnDefinition projectColumn;
						if (project.AllTaskColumns.TryGetItem(newActiveElement.Value.ColumnKey, out projectColumn))
						{
                            string fieldName = Primitives.ProjectTableGrid.GetGridColumnKey(projectColumn);
                            // Get the column using the ColumnLayout, which resolves to the actual bound column.
							Column targetColumn = grid.RowsManager.ColumnLayout.Columns[fieldName] as Column;

							if (targetColumn != null && targetColumn.Visibility == System.Windows.Visibility.Visible)
							{
								grid.SetActiveCell(targetRow.Cells[targetColumn], CellAlignment.OnScreen, InvokeAction.SyncManager, false);
							}
						}

						Infragistics.Controls.Grids.CellBase actualCellActual = grid.ActiveCell;
						if (actualCellActual == null || string.IsNullOrEmpty(newActiveElement.Value.ColumnKey) == false || actualCellActual.Column is Infragistics.Controls.Grids.Primitives.FillerColumn == false)
						{
							instance.ActiveCell = actualCellActual != null
								? new GanttGridCell?(CreateGanttGridCell(actualCellActual))
								: null;
						}
					}
				}
			}

			}

			instance.QueueInvalidation(InternalFlags.NotifyCanExecuteChanged);

			instance.OnActiveCellChanged();
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.ActiveCell"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.ActiveCell"/>
		/// <seealso cref="XamGantt.ActiveColumn"/>
		/// <seealso cref="XamGantt.ActiveRow"/>
		/// <seealso cref="XamGantt.ActiveCellChanged"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty ActiveCellProperty = DependencyProperty.Register ("ActiveCell",
			// typeof(GanttGridCell?), typeof(XamGantt), new ValueAssignedAwarePropertyMetadata((GanttGridCell?)null , OnActiveCellChanged));
   

		/// <summary>
		/// Gets or sets the currently active cell.
		/// </summary>
		/// <value>A <see cref="GanttGridCell?"/> that contains information about the currently active cell.</value>
		/// <remarks>
		/// <para class="body">
		/// Setting this property allows the programmatic selection and deselection of cells. To remove all 
		/// selection from cells, set this property to <b>null</b>.
		/// </para>
		/// </remarks>
		/// <seealso cref="XamGantt.ActiveColumnProperty"/>
		/// <seealso cref="XamGantt.ActiveRowProperty"/>
		/// <seealso cref="XamGantt.ActiveCellProperty"/>
		/// <seealso cref="XamGantt.ActiveCellChanged"/>
		public GanttGridCell? ActiveCell
		{
			get
			{
				return (GanttGridCell?)this.GetValue(XamGantt.ActiveCellProperty);
			}
			set
			{
				this.SetValue(XamGantt.ActiveCellProperty, value);
			}
		}

		#endregion // ActiveCell

		#region ActiveColumn

		private static void OnActiveColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamGantt instance = (XamGantt)d;

			GanttGridCell? oldActiveCell = instance.ActiveCell;
			GanttGridRow? actualActiveRow = oldActiveCell != null
				? new GanttGridRow?(oldActiveCell.Value.Row)
				: instance.ActiveRow;

			GanttGridColumn? newActiveColumn = (GanttGridColumn?)e.NewValue;

			if (actualActiveRow != null && newActiveColumn != null)
			{
				instance.ActiveCell = new GanttGridCell?(
					new GanttGridCell(actualActiveRow.Value.Task, newActiveColumn.Value.Key));
			}
			else if (oldActiveCell != null)
			{
				instance.ActiveCell = null;
			}
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.ActiveColumn"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.ActiveCell"/>
		/// <seealso cref="XamGantt.ActiveColumn"/>
		/// <seealso cref="XamGantt.ActiveRow"/>
		/// <seealso cref="XamGantt.ActiveCellChanged"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty ActiveColumnProperty = DependencyProperty.Register ("ActiveColumn",
			// typeof(GanttGridColumn?), typeof(XamGantt), new ValueAssignedAwarePropertyMetadata((GanttGridColumn?)null , OnActiveColumnChanged));

		/// <summary>
		/// Retrieves the column that contains the currently active cell.
		/// </summary>
		/// <seealso cref="XamGantt.ActiveColumnProperty"/>
		/// <seealso cref="XamGantt.ActiveCell"/>
		/// <seealso cref="XamGantt.ActiveCellProperty"/>
		/// <seealso cref="XamGantt.ActiveRow"/>
		/// <seealso cref="XamGantt.ActiveRowProperty"/>
		public GanttGridColumn? ActiveColumn
		{
			get
			{
				return (GanttGridColumn?)this.GetValue(XamGantt.ActiveColumnProperty);
			}
			set
			{
				this.SetValue(XamGantt.ActiveColumnProperty, value);
			}
		}

		#endregion // ActiveColumn

		#region ActiveRow

		private static void OnActiveRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamGantt instance = (XamGantt)d;

			var newActiveRow = (GanttGridRow?)e.NewValue;
			IProjectTask activeRow = newActiveRow != null ? newActiveRow.Value.Task : null;

			Project project = instance.Project;

			var projectTask = activeRow as ProjectTask;

			if (projectTask != null && project != null)
			{
				ProjectView view = instance.View;

				if (ProjectUtilities.GetUncollapsedTask(activeRow, view) != activeRow)
				{
					var deferRefresh = project.TaskCollectionViewManager.DeferRefresh();

					try
					{
						for (ProjectTask task = projectTask.Parent; task != null; task = task.Parent)
						{
							task.IsExpanded = true;
						}
					}
					finally
					{
						if (deferRefresh != null)
							deferRefresh.Dispose();
					}
				}
			}

			GanttGridCell? oldActiveCell = instance.ActiveCell;

			if (oldActiveCell != null && activeRow != null)
			{
				instance.ActiveCell = new GanttGridCell?(
					new GanttGridCell(activeRow, oldActiveCell.Value.ColumnKey));
			}
			else if (oldActiveCell != null)
			{
				instance.ActiveCell = null;
			}

			var grid = instance._grid;

			if (grid != null)
				grid.ActiveItem = activeRow;

			instance.QueueInvalidation(InternalFlags.ActiveTask);
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.ActiveRow"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.ActiveCell"/>
		/// <seealso cref="XamGantt.ActiveColumn"/>
		/// <seealso cref="XamGantt.ActiveRow"/>
		/// <seealso cref="XamGantt.ActiveCellChanged"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty ActiveRowProperty = DependencyProperty.Register ("ActiveRow",
			// typeof(GanttGridRow?), typeof(XamGantt), new ValueAssignedAwarePropertyMetadata((GanttGridRow?)null , OnActiveRowChanged));

		/// <summary>
		/// Gets or sets the row that contains the currently active cell.
		/// </summary>
		/// <seealso cref="XamGantt.ActiveColumnProperty"/>
		/// <seealso cref="XamGantt.ActiveCell"/>
		/// <seealso cref="XamGantt.ActiveCellProperty"/>
		/// <seealso cref="XamGantt.ActiveRow"/>
		/// <seealso cref="XamGantt.ActiveRowProperty"/>
		public GanttGridRow? ActiveRow
		{
			get
			{
				return (GanttGridRow?)this.GetValue(XamGantt.ActiveRowProperty);
			}
			set
			{
				this.SetValue(XamGantt.ActiveRowProperty, value);
			}
		}

		#endregion // ActiveRow

		#region AreSelectedTasksActive

		/// <summary>
		/// Identifies the <see cref="XamGantt.AreSelectedTasksActive"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.AreSelectedTasksActive"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty AreSelectedTasksActiveProperty = AreSelectedTasksActivePropertyKey.DependencyProperty;

		/// <summary>
		/// Indicates whether the selected tasks are active.
		/// </summary>
		/// <value>
		/// If some of the selected tasks are active and some are inactive this property will return <b>null</b>. If all the selected tasks are
		/// active this property will return <b>true</b>. If all the selected tasks are inactive this property will return <b>false</b>.
		/// </value>
		/// <seealso cref="XamGantt.AreSelectedTasksActiveProperty"/>
		/// <seealso cref="ProjectTask.IsActive"/>
		public bool? AreSelectedTasksActive
		{
			get
			{
				return (bool?)this.GetValue(XamGantt.AreSelectedTasksActiveProperty);
			}
		
			private set
			{
				this.SetValue(XamGantt.AreSelectedTasksActivePropertyKey, value);
			}
		}

		#endregion // AreSelectedTasksActive

		#region AreSelectedTasksManual

		/// <summary>
		/// Identifies the <see cref="XamGantt.AreSelectedTasksManual"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.AreSelectedTasksManual"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty AreSelectedTasksManualProperty = AreSelectedTasksManualPropertyKey.DependencyProperty;

		/// <summary>
		/// Indicates whether the selected tasks are manual.
		/// </summary>
		/// <value>
		/// If some of the selected tasks are manual and some are automatic this property will return <b>null</b>. If all the selected tasks are
		/// manual this property will return <b>true</b>. If all the selected tasks are automatic this property will return <b>false</b>.
		/// </value>
		/// <seealso cref="XamGantt.AreSelectedTasksManualProperty"/>
		/// <seealso cref="ProjectTask.IsManual"/>
		public bool? AreSelectedTasksManual
		{
			get
			{
				return (bool?)this.GetValue(XamGantt.AreSelectedTasksManualProperty);
			}
		
			private set
			{
				this.SetValue(XamGantt.AreSelectedTasksManualPropertyKey, value);
			}
		}

		#endregion // AreSelectedTasksManual

		#region ColumnSettings
		/// <summary>
		/// Gets a collection of settings that customize columns within the gantt.
		/// </summary>
		/// <value>A list of <see cref="ProjectKeyedColumnSettings"/> objects that allow customization based on a unique column definition key.</value>
		/// <remarks>
		/// <para class="body">
		/// Each grid column for the XamGantt control is based on a column defined its associated project. The
		/// column definitions for a project include a unique key. The key is used to map the settings objects
		/// in this collection with the corresponding project column.
		/// </para>
		/// </remarks>
		public IKeyedList<ProjectKeyedColumnSettings, string> ColumnSettings
		{
			get
			{
				return _columnSettings;
			}
		}

		#endregion //ColumnSettings		

		#region ContextMenuProvider
		private static void OnContextMenuProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;

			instance.ContextMenuProviderResolved = (GanttContextMenuProvider)e.NewValue ?? new GanttContextMenuProvider();
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.ContextMenuProvider"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.ContextMenuProvider"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty ContextMenuProviderProperty = DependencyProperty.Register("ContextMenuProvider", typeof(GanttContextMenuProvider), typeof(XamGantt), new PropertyMetadata(null, new PropertyChangedCallback(OnContextMenuProviderChanged)));

		/// <summary>
		/// Gets or sets the <see cref="GanttContextMenuProvider"/> that programmatically provides content for context menus in the gantt.
		/// </summary>
		/// <value>
		/// A <see cref="GanttContextMenuProvider"/> that programmatically supplies the collection of strings to use as content for the context menus in
		/// the gantt. The default value is null.
		/// </value>
		/// <seealso cref="XamGantt.ContextMenuProviderProperty"/>
		public GanttContextMenuProvider ContextMenuProvider
		{
			get
			{
				return (GanttContextMenuProvider)this.GetValue(XamGantt.ContextMenuProviderProperty);
			}
			set
			{
				this.SetValue(XamGantt.ContextMenuProviderProperty, value);
			}
		}
		#endregion // ContextMenuProvider

		#region ContextMenuProviderResolved
		private static void OnContextMenuProviderResolvedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;
			instance._contextMenuHelper.MenuProvider = (GanttContextMenuProvider)e.NewValue;
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.ContextMenuProviderResolved"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.ContextMenuProviderResolved"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty ContextMenuProviderResolvedProperty = ContextMenuProviderResolvedPropertyKey.DependencyProperty;

		/// <summary>
		/// Gets the resolved context menu provider to use content for context menus in the gantt.
		/// </summary>
		/// <value>A <see cref="GanttContextMenuProvider"/> that can be used to get the collection of strings to use as content for the context menus in
		/// the gantt.</value>
		/// <seealso cref="XamGantt.ContextMenuProviderResolvedProperty"/>
		[System.ComponentModel.Browsable(false)]
		public GanttContextMenuProvider ContextMenuProviderResolved
		{
			get
			{
				return (GanttContextMenuProvider)this.GetValue(XamGantt.ContextMenuProviderResolvedProperty);
			}
		
			private set
			{
				this.SetValue(XamGantt.ContextMenuProviderResolvedPropertyKey, value);
			}
		}
		#endregion // ContextMenuProviderResolved

		#region DefaultColumnSettings
		private static void OnDefaultColumnSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue == e.NewValue)
				return;

			var instance = (XamGantt)d;

			ScheduleUtilities.ManageListenerHelper(
				ref instance._defaultColumnSettings,
				(ProjectColumnSettings)e.NewValue,
				instance.Listener,
				true);

			instance.NotifyListenersHelper(e, false, false);

			Infragistics.Controls.Schedules.Primitives.ProjectTableGrid gridControl =
				instance._grid;
			if (gridControl != null)
			{
				instance._grid.DefaultColumnSettings = instance.DefaultColumnSettings;
			}

		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.DefaultColumnSettings"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.DefaultColumnSettings"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty DefaultColumnSettingsProperty = DependencyProperty.Register("DefaultColumnSettings", typeof(ProjectColumnSettings), typeof(XamGantt), new PropertyMetadata(null, new PropertyChangedCallback(OnDefaultColumnSettingsChanged)));

		/// <summary>
		/// Gets or sets the default column settings for the gantt.
		/// </summary>
		/// <value>A <see cref="ProjectColumnSettings"/> that specifies the default <see cref="ProjectColumnSettings"/> for all columns in the data table grid.</value>
		/// <seealso cref="XamGantt.DefaultColumnSettingsProperty"/>
		/// <seealso cref="XamGantt.ColumnSettings"/>
		public ProjectColumnSettings DefaultColumnSettings
		{
			get
			{
				return _defaultColumnSettings;
			}
			set
			{
				this.SetValue(XamGantt.DefaultColumnSettingsProperty, value);
			}
		}

		#endregion //DefaultColumnSettings

		#region ExpansionIndicatorStyle

		/// <summary>
		/// Identifies the <see cref="XamGantt.ExpansionIndicatorStyle"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.ExpansionIndicatorStyle"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty ExpansionIndicatorStyleProperty = DependencyProperty.Register("ExpansionIndicatorStyle", typeof(Style), typeof(XamGantt), new ValueAssignedAwarePropertyMetadata(null));

		/// <summary>
		/// Gets or sets the style applied to the project row primitive's indicator.
		/// </summary>
		/// <value>A <see cref="Style"/> that will override the project row primitives's indicator template. Should target the type <see cref="Infragistics.Controls.Primitives.ExpansionIndicator"/>.</value>
		/// <seealso cref="XamGantt.ExpansionIndicatorStyleProperty"/>
		/// <seealso cref="Infragistics.Controls.Primitives.ExpansionIndicator"/>
		public System.Windows.Style ExpansionIndicatorStyle
		{
			get
			{
				return (Style)this.GetValue(XamGantt.ExpansionIndicatorStyleProperty);
			}
			set
			{
				this.SetValue(XamGantt.ExpansionIndicatorStyleProperty, value);
			}
		}

		#endregion // ExpansionIndicatorStyle		
        
		#region ManualValueTextBlockStyle

		/// <summary>
		/// Identifies the <see cref="XamGantt.ManualValueTextBlockStyle"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.ManualValueTextBlockStyle"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty ManualValueTextBlockStyleProperty = DependencyProperty.Register("ManualValueTextBlockStyle", typeof(Style), typeof(XamGantt), new ValueAssignedAwarePropertyMetadata(null));

		/// <summary>
		/// Gets or sets the style applied for manual values.
		/// </summary>
		/// <value>A <see cref="Style"/> that is used to format the value displayed for manually scheduled tasks. Should target type <see cref="TextBlock"/>.</value>
		/// <seealso cref="XamGantt.ManualValueTextBlockStyleProperty"/>
		public Style ManualValueTextBlockStyle
		{
			get
			{
				return (Style)this.GetValue(XamGantt.ManualValueTextBlockStyleProperty);
			}
			set
			{
				this.SetValue(XamGantt.ManualValueTextBlockStyleProperty, value);
			}
		}

		#endregion // ManualValueTextBlockStyle			

		#region SelectedCells

		/// <summary>
		/// Retrieves the currently selected cells in the gantt.
		/// </summary>
		/// <value>Returns a <see cref="IList{T}"/> of type <see cref="GanttGridCell"/> that is a list of the currently selected cells in the gantt.</value>
		/// <remarks>
		/// <para class="body">
		/// Note: this property does not provide a notification mechanism for changes.
		/// </para>
		/// </remarks>
		/// <seealso cref="XamGantt.SelectedColumns"/>
		/// <seealso cref="XamGantt.SelectedRows"/>
		[System.ComponentModel.Browsable(false)]
		public IList<GanttGridCell> SelectedCells
		{
			get
			{
				if (_selectedCells == null)
				{
					_selectedCells = this.CreateGridCellAdapterCollection(this.Grid.SelectionSettings.SelectedCells);
				}
				return _selectedCells;
			}
		}

		#endregion //SelectedCells			
    
		#region SelectedColumns

		/// <summary>
		/// Retrieves the currently selected columns in the gantt.
		/// </summary>
		/// <value>Returns a <see cref="IList{T}"/> of type <see cref="GanttGridColumn"/> that is a list of the currently selected columns in the gantt.</value>
		/// <remarks>
		/// <para class="body">
		/// Note: this property does not provide a notification mechanism for changes.
		/// </para>
		/// </remarks>
		/// <seealso cref="XamGantt.SelectedCells"/>
		/// <seealso cref="XamGantt.SelectedRows"/>
		[System.ComponentModel.Browsable(false)]
		public IList<GanttGridColumn> SelectedColumns
		{
			get
			{
				if (_selectedColumns == null)
				{
					_selectedColumns = this.CreateGridColumnAdapterCollection(this.Grid.SelectionSettings.SelectedColumns);
				}
				return _selectedColumns;
			}
		}

		#endregion //SelectedColumns			
    
		#region SelectedRows

		/// <summary>
		/// Retrieves the currently selected rows in the gantt.
		/// </summary>
		/// <value>[Read Only] Returns a <see cref="IList{T}"/> of type <see cref="GanttGridRow"/> that is a list of the currently selected rows in the gantt.</value>
		/// <remarks>
		/// <para class="body">
		/// Note: this property does not provide a notification mechanism for changes.
		/// </para>
		/// </remarks>
		/// <seealso cref="XamGantt.SelectedCells"/>
		/// <seealso cref="XamGantt.SelectedColumns"/>
		[System.ComponentModel.Browsable(false)]
		public IList<GanttGridRow> SelectedRows
		{
			get
			{
				if (_selectedRows == null)
				{
					_selectedRows = this.CreateGridRowAdapterCollection(this.Grid.SelectionSettings.SelectedRows);
				}
				return _selectedRows;
			}
		}

		#endregion //SelectedRows	
        
		#region Table

		private static void OnTableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;
			instance._unusedTaskColumns.Table = (ProjectTable)e.NewValue;

			instance.QueueInvalidation(InternalFlags.TableColumnsChanged);
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.Table"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.Table"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty TableProperty = TablePropertyKey.DependencyProperty;	

		/// <summary>
		/// Gets the project table used by the gantt.
		/// </summary>
		/// <seealso cref="XamGantt.TableProperty"/>
		public ProjectTable Table
		{
			get
			{
				return (ProjectTable)this.GetValue(XamGantt.TableProperty);
			}
		
			private set
			{
				this.SetValue(XamGantt.TablePropertyKey, value);
			}
		}

		#endregion //Table

		#region TaskBarHeight
		private static void OnTaskBarHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;

			Infragistics.Controls.Schedules.Primitives.GanttTimescaleArea chartControl =
				instance._chart;
			if (chartControl != null)
			{
				chartControl.TaskBarHeight = instance.TaskBarHeight;
			}

		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.TaskBarHeight"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.TaskBarHeight"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty TaskBarHeightProperty = DependencyProperty.Register("TaskBarHeight", typeof(double), typeof(XamGantt), new PropertyMetadata(16.0, new PropertyChangedCallback(OnTaskBarHeightChanged)));

		/// <summary>
		/// Gets or sets the height of the gantt chart task bars.
		/// </summary>
		/// <value>A <see cref="Double"/> that specifies height of the gantt chart task bars.</value>
		/// <seealso cref="XamGantt.TaskBarHeightProperty"/>
		public double TaskBarHeight
		{
			get
			{
				return (double)this.GetValue(XamGantt.TaskBarHeightProperty);
			}
			set
			{
				this.SetValue(XamGantt.TaskBarHeightProperty, value);
			}
		}

		#endregion // TaskBarHeight

		#region TaskBarRoundingBehavior

		private static void OnTaskBarRoundingBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;

			Infragistics.Controls.Schedules.Primitives.GanttTimescaleArea chartControl =
				instance._chart;
			if (chartControl != null)
			{
				chartControl.TaskBarRoundingBehavior = (GanttTaskBarRoundingBehavior)e.NewValue;
			}

		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.TaskBarRoundingBehavior"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.TaskBarRoundingBehavior"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty TaskBarRoundingBehaviorProperty = DependencyProperty.Register("TaskBarRoundingBehavior", typeof(GanttTaskBarRoundingBehavior), typeof(XamGantt), new PropertyMetadata(GanttTaskBarRoundingBehavior.Normal, new PropertyChangedCallback(OnTaskBarRoundingBehaviorChanged)));

		/// <summary>
		/// Gets or sets whether and how task bars are rounded to the time scale.
		/// </summary>
		/// <value>A <see cref="GanttTaskBarRoundingBehavior"/> value that defines whether and how task bars are rounded to the time scale.</value>
		/// <seealso cref="XamGantt.TaskBarRoundingBehaviorProperty"/>
		public GanttTaskBarRoundingBehavior TaskBarRoundingBehavior
		{
			get
			{
				return (GanttTaskBarRoundingBehavior)this.GetValue(XamGantt.TaskBarRoundingBehaviorProperty);
			}
			set
			{
				this.SetValue(XamGantt.TaskBarRoundingBehaviorProperty, value);
			}
		}

		#endregion // TaskBarRoundingBehavior

		#region TaskDependencyLineType

		private static void OnTaskDependencyLineTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;

			Infragistics.Controls.Schedules.Primitives.GanttTimescaleArea chartControl =
				instance._chart;
			if (chartControl != null)
			{
				chartControl.TaskDependencyLineType = instance.TaskDependencyLineType;
			}

		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.TaskDependencyLineType"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.TaskDependencyLineType"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty TaskDependencyLineTypeProperty = DependencyProperty.Register("TaskDependencyLineType", typeof(ProjectTaskDependencyLineType), typeof(XamGantt), new PropertyMetadata(ProjectTaskDependencyLineType.RightAngle, new PropertyChangedCallback(OnTaskDependencyLineTypeChanged)));

		/// <summary>
		/// Gets or sets the shape of the task dependency line in the chart.
		/// </summary>
		/// <value>A <see cref="ProjectTaskDependencyLineType"/> value that defines the shape of the task dependency line in the chart.</value>
		/// <seealso cref="XamGantt.TaskDependencyLineTypeProperty"/>
		public ProjectTaskDependencyLineType TaskDependencyLineType
		{
			get
			{
				return (ProjectTaskDependencyLineType)this.GetValue(XamGantt.TaskDependencyLineTypeProperty);
			}
			set
			{
				this.SetValue(XamGantt.TaskDependencyLineTypeProperty, value);
			}
		}

		#endregion // TaskDependencyLineType

		#region TaskModeResourceProvider

		private static void OnTaskModeResourceProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.TaskModeResourceProvider"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.TaskModeResourceProvider"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty TaskModeResourceProviderProperty = DependencyProperty.Register("TaskModeResourceProvider", typeof(ProjectTaskModeResourceProvider), typeof(XamGantt), new PropertyMetadata(new ProjectTaskModeResourceProvider(), new PropertyChangedCallback(OnTaskModeResourceProviderChanged)));

		/// <summary>
		/// Gets or sets an object which can be used to customize the graphical appearance and labels used for manual task.
		/// </summary>
		/// <value>A <see cref="ProjectTaskModeResourceProvider"/> which can be used to customize the graphical appearance and labels used for manual task.</value>
		/// <seealso cref="XamGantt.TaskModeResourceProviderProperty"/>
		public ProjectTaskModeResourceProvider TaskModeResourceProvider
		{
			get
			{
				return (ProjectTaskModeResourceProvider)this.GetValue(XamGantt.TaskModeResourceProviderProperty);
			}
			set
			{
				this.SetValue(XamGantt.TaskModeResourceProviderProperty, value);
			}
		}

		#endregion // TaskModeResourceProvider

		#region TimescaleResolved

		private static void OnTimescaleResolvedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;
			instance._timescaleManager.Timescale = (TimescaleBase)e.NewValue;
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.TimescaleResolved"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.TimescaleResolved"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty TimescaleResolvedProperty = TimescaleResolvedPropertyKey.DependencyProperty;

		/// <summary>
		/// Gets the resolved chart timescale to use.
		/// </summary>
		/// <value>A <see cref="TimescaleBase"/> that is used to layout the chart times.</value>
		/// <seealso cref="XamGantt.TimescaleResolvedProperty"/>
		public TimescaleBase TimescaleResolved
		{
			get
			{
				return (TimescaleBase)this.GetValue(XamGantt.TimescaleResolvedProperty);
			}
		
			private set
			{
				this.SetValue(XamGantt.TimescaleResolvedPropertyKey, value);
			}
		}

		#endregion // TimescaleResolved

		#region UnusedTaskColumns
		
		/// <summary>
		/// Gets the read-only collection of <see cref="ProjectColumnDefinition"/> objects that are not currently in use by the gantt.
		/// </summary>
		/// <value>A <see cref="IList{T}"/> of type <see cref="ProjectColumnDefinition"/> that contains the currently unused columns.</value>
		/// <remarks>
		/// <para class="body">
		/// Columns that are not currently in use by the gantt are available in this collection. It allows the user to configure 
		/// the set of columns in the control such that not all columns defined in the <see cref="Project"/> are part of 
		/// <see cref="XamGantt"/>. This collection is read-only and only indicates the columns that are currently not in use.
		/// </para>
		/// </remarks>
		/// <seealso cref="XamGantt.Table"/>
		/// <seealso cref="Infragistics.Controls.Schedules.ProjectColumnSettings"/>
		[System.ComponentModel.Browsable(false)]
		public IList<ProjectColumnDefinition> UnusedTaskColumns
		{
			get
			{
				return _unusedTaskColumns;
			}
		}

		#endregion //UnusedTaskColumns

		#region View

		private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = (XamGantt)d;
			ProjectView view = (ProjectView)e.NewValue;

			instance.QueueInvalidation(InternalFlags.ViewChanged | InternalFlags.TimescaleChanged);
			instance.NotifyListenersHelper(e, true, false);

			Infragistics.Controls.Schedules.Primitives.GanttTimescaleArea chartControl =
				instance._chart;
			if (chartControl != null)
			{
				chartControl.View = view;
			}
		}

		/// <summary>
		/// Identifies the <see cref="XamGantt.View"/> dependency property
		/// </summary>
		/// <seealso cref="XamGantt.View"/>
		// declared once, in XamGantt.cs: public static readonly DependencyProperty ViewProperty = ViewPropertyKey.DependencyProperty;

		/// <summary>
		/// Gets the resolved project view used by the gantt.
		/// </summary>
		/// <seealso cref="XamGantt.ViewProperty"/>
		[System.ComponentModel.Browsable(false)]
		public ProjectView View
		{
			get
			{
				return (ProjectView)this.GetValue(XamGantt.ViewProperty);
			}
		
			private set
			{
				this.SetValue(XamGantt.ViewPropertyKey, value);
			}
		}
		#endregion //View

		#endregion // Public Properties

		#endregion // Properties
	}
}
