/*
 * Connects the Gantt control's dependency properties to its chart, grid, timescale manager and
 * project, and carries out Gantt commands through one check-then-run path. Property callbacks push
 * new view settings, collection views and visible ranges into the lazily created chart and grid,
 * or queue invalidations for later processing. For each command, GetCurrentState reads the
 * command's definition to compute the relevant state and to resolve a single task and a task set.
 * The private CanExecuteCommand gates on minimum state and per-command edit permissions. The
 * private ExecuteCommand re-runs that check, raises a cancellable executing event, applies the
 * change (mostly inside deferred recalculation, deferred view refresh or a transaction), and then
 * raises an executed event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Controls.Primitives;

using MessageBoxResult = System.Windows.MessageBoxResult;
using CoreGrid = Infragistics.Controls.Grids;
using System.Collections;
using System.Windows.Automation;

namespace Infragistics.Controls.Schedules
{
	public partial class XamGantt : ProjectControlBase, ICommandTarget
	{
		#region Properties

		#region Internal

		#region ViewKey

		/// <summary>
		/// Resolves no view here; it only queues the ViewKeyChanged flag, so the new key is looked
		/// up when that invalidation is processed.
		/// </summary>
		private static void OnViewKeyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			XamGantt instance = d as XamGantt;
			instance.QueueInvalidation( InternalFlags.ViewKeyChanged );
		}

		/// <summary>
		/// Returns or sets key with which to locate the appropriate view within the associated <see cref="ProjectControlBase.ViewProvider"/>.
		/// </summary>
		/// <remarks>
		/// <para class="body"><b>ViewKey</b></para>
		/// <para class="body">
		/// <b>ViewKey</b> is used to locate the appropriate view within the associated <see cref="ProjectControlBase.ViewProvider"/>.
		/// </para>
		/// </remarks>
		/// <seealso cref="ViewKeyProperty"/>
		/// <seealso cref="ViewSettings"/>
		/// <seealso cref="DataPresenterBase.View"/>
		public string ViewKey
		{
			get { return (string)this.GetValue( XamGantt.ViewKeyProperty ); }
			set { this.SetValue( XamGantt.ViewKeyProperty, value ); }
		}

		#endregion // ViewKey

		#region ViewSettings

		private static void OnViewSettingsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			// Reference comparison, so assigning the same settings instance again does nothing.
			if ( e.OldValue == e.NewValue )
				return;

			XamGantt instance = d as XamGantt;
			// Queues a timescale invalidation and notifies listeners before the new settings
			// object, which may be null, is handed to the chart and the collection view.
			instance.QueueInvalidation( InternalFlags.TimescaleChanged );
			instance.NotifyListenersHelper( e, true, false );

			ProjectViewSettings ps = (ProjectViewSettings)e.NewValue;

			// _chart is created lazily by the Chart getter and may still be null here.
			if ( null != instance._chart )
				instance._chart.ViewSettings = ps;

			// OnCollectionViewChanged also copies ViewSettings onto a newly assigned view, so the
			// view ends up with these defaults whichever of the two properties is set first.
			if ( null != instance.CollectionView )
				instance.CollectionView.DefaultViewSettings = ps;
		}

		/// <summary>
		/// Returns or sets the project view settings used to configure the grid and chart panes of the XamGantt.
		/// </summary>
		/// <remarks>
		/// <para class="body"><b>ViewSettings</b></para>
		/// <para class="body">
		/// This property defines the initial state of the chart component of the XamGantt control's UI. If changes are made to this property through user interaction with the XamGantt control, this property will be not be updated to reflect those changes. If <see cref="VisibleDateRange"/> is specified it overrides this setting.
		/// </para>		
		/// </remarks>
		/// <seealso cref="ViewSettingsProperty"/>
		/// <seealso cref="ViewKey"/>
		/// <seealso cref="ViewSettings"/>
		/// <seealso cref="VisibleDateRange"/>
		public ProjectViewSettings ViewSettings
		{
			get { return (ProjectViewSettings)this.GetValue( XamGantt.ViewSettingsProperty ); }
			set { this.SetValue( XamGantt.ViewSettingsProperty, value ); }
		}

		#endregion // ViewSettings

		#region VisibleDateRange

		private static void OnVisibleDateRangeChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			XamGantt instance = d as XamGantt;
			// Hands the nullable range to the timescale manager unchanged, null included;
			// _timescaleManager must already exist when this callback runs.
			instance._timescaleManager.SetVisibleDateRange((DateRange?)e.NewValue);
		}

		/// <summary>
		/// Returns or sets the date range rendered by the Gantt Chart area.
		/// </summary>
		/// <remarks>
		/// <para class="body"><b>VisibleDateRange</b></para>
		/// <para class="body">
		/// This property defines the initial state of the chart component of the XamGantt's UI. It will not, however, update its value to reflect the current state of the UI if changes are made through user interaction with the XamGantt control.
		/// </para>
		/// </remarks>
		/// <seealso cref="VisibleDateRange"/>
		/// <seealso cref="ViewKey"/>
		/// <seealso cref="ViewSettings"/>
		/// <seealso cref="VisibleDateRange"/>
		/// <seealso cref="VisibleDateRange"/>
		/// <seealso cref="VisibleDateRange"/>
		[TypeConverter( typeof( XamlHelper.NullableConverter<DateRange> ) )]
		public DateRange? VisibleDateRange
		{
			get { return (DateRange?)this.GetValue( XamGantt.VisibleDateRangeProperty ); }
			set { this.SetValue( XamGantt.VisibleDateRangeProperty, value ); }
		}

		#endregion // VisibleDateRange

		#region CollectionView

		private static void OnCollectionViewChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			XamGantt instance = d as XamGantt;
			ProjectTaskCollectionView cv = e.NewValue as ProjectTaskCollectionView;
			ProjectTaskCollectionView oldCv = e.OldValue as ProjectTaskCollectionView;

			// The chart and grid are retargeted only if they have already been created; both
			// receive the same view, which may be null.
			if ( null != instance._chart )
				instance._chart.Items = cv;

			if ( null != instance._grid )
				instance._grid.ItemsSource = cv;

			// The old view is unregistered from its own project's manager and loses its default
			// settings, so it keeps no reference to this control's ViewSettings.
			if ( null != oldCv )
			{
				oldCv.Project.TaskCollectionViewManager.Remove( oldCv );
				oldCv.DefaultViewSettings = null;
			}

			if ( null != cv )
			{
				// Registration uses the new view's own Project, which must be non-null for any
				// view assigned here.
				cv.Project.TaskCollectionViewManager.Add( cv );
				cv.DefaultViewSettings = instance.ViewSettings;
			}
		}

		/// <summary>
		/// Read-only to callers outside the class; writes go through CollectionViewPropertyKey in
		/// the private setter.
		/// </summary>
		internal ProjectTaskCollectionView CollectionView
		{
			get { return (ProjectTaskCollectionView)this.GetValue( XamGantt.CollectionViewProperty ); }
			private set { this.SetValue( XamGantt.CollectionViewPropertyKey, value ); }
		}

		#endregion // CollectionView

		#region Chart

		private GanttTimescaleArea Chart
		{
			get
			{
				// Created on first access and hooked exactly once; reading Chart therefore has the
				// side effect of building the chart area.
				if ( null == _chart )
				{
					_chart = new GanttTimescaleArea();
					this.HookUnhookChart( _chart, true );
				}

				return _chart;
			}
		}

		#endregion // Chart

		#region Commands

		private GanttCommandsHelper Commands { get { return _commands; } }

		#endregion // Commands

		#region Grid

		/// <summary>
		/// Reading Grid creates and hooks the grid. Code that must not create it reads _grid
		/// instead, as the InsertColumn and HideColumn table lookups do.
		/// </summary>
		internal ProjectTableGrid Grid
		{
			get
			{
				if ( null == _grid )
				{
					_grid = new ProjectTableGrid();
					this.HookUnhookGrid( _grid, true );
				}

				return _grid;
			}
		}

		#region GridActiveItem

		private static void OnGridActiveItemChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			XamGantt instance = d as XamGantt;
			IProjectTask newActiveItem = e.NewValue as IProjectTask;

            // Any value that is not an IProjectTask, not only null, clears ActiveRow; each new
            // task gets a fresh GanttGridRow wrapper.
            if ( newActiveItem != null )
            {
                instance.ActiveRow = new GanttGridRow(newActiveItem);
            }
            else
            {
                instance.ActiveRow = null;
            }
			
		}

		private object GridActiveItem
		{
			get { return this.GetValue( XamGantt.GridActiveItemProperty ); }
			set { this.SetValue( XamGantt.GridActiveItemProperty, value ); }
		}
		#endregion // GridActiveItem		

		#region GridScrollBarVisibility

		private static void OnGridScrollBarVisibilityChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			XamGantt instance = (XamGantt)d;

			// While InitializingScrollBars is set, visibility changes do not trigger a rebind of
			// the horizontal grid scroll bar.
			if ( !instance.GetFlag( InternalFlags.InitializingScrollBars ) )
			{
				instance.BindGridScrollBarHorizontal( false );
			}
		}

		#endregion // GridScrollBarVisibility

		#endregion // Grid

		#endregion // Internal

		#endregion // Properties

		#region Methods

		#region Public methods

		#region ExecuteCommand
		/// <summary>
		/// Executes the specified command.
		/// </summary>
		/// <param name="command">Identifies the command that should be invoked.</param>
		/// <param name="commandParameter">Command-specific information.</param>
		/// <returns>
		/// True if the command was executed; Otherwise false.
		/// </returns>
		public bool ExecuteCommand( GanttCommandId command, object commandParameter )
		{
			// Public entry point: no source element and no error dialog, so a
			// ProjectInvalidOperationException thrown during execution is swallowed and the result
			// reflects only what completed.
			return this.ExecuteCommand( command, commandParameter, (FrameworkElement)null, false );
		}
		#endregion //ExecuteCommand

        #endregion // Public methods

        #region Internal methods

        #region CanExecuteCommand
        internal bool CanExecuteCommand( GanttCommandId command, object commandParameter )
		{
			ProjectTask singleTask;
			System.Collections.Generic.IEnumerable<IProjectTask> multipleTasks;
			// Computes the state and resolves the tasks exactly as ExecuteCommand does, so the two
			// methods agree on whether a command is enabled.
			GanttStates currentState = this.GetCurrentState( command, commandParameter, out singleTask, out multipleTasks );

			return this.CanExecuteCommand( command, commandParameter, (long)currentState, singleTask, multipleTasks );
		}
		#endregion //CanExecuteCommand

		#region EnterEditModeHelper
		internal bool EnterEditModeHelper()
		{
			// Returns true only if the command ran and the grid actually has an edit cell
			// afterwards. For example, if ActiveCell exists but no edit cell results,
			// ExecuteCommand returns true and this method returns false.
			if ( !this.ExecuteCommand( GanttCommandId.EnterEditMode, null ) )
				return false;

			return ( null != _grid ) && ( null != _grid.CurrentEditCell );
		} 
		#endregion // EnterEditModeHelper

		#region ExecuteCommand
		internal bool ExecuteCommand( GanttCommandId command, object commandParameter, FrameworkElement sourceElement, bool showErrorMessage = false )
		{
			ProjectTask singleTask;
			System.Collections.Generic.IEnumerable<IProjectTask> multipleTasks;
			long currentState = (long)this.GetCurrentState( command, commandParameter, out singleTask, out multipleTasks );

			return this.ExecuteCommand(command, commandParameter, sourceElement, currentState, singleTask, multipleTasks, showErrorMessage );

		}
		#endregion // ExecuteCommand
		
		#region CanExecuteCommand

		private bool CanExecuteCommand( GanttCommandId command, object commandParameter, long currentState, ProjectTask singleTask, System.Collections.Generic.IEnumerable<IProjectTask> multipleTasks )
		{
			// A null result means no minimum applies; only an explicit false rejects the command
			// before any per-command check.
			bool? minimumStateMatches = Commands.DoesMinimumStateMatch( command, currentState );
			if ( null != minimumStateMatches && !minimumStateMatches.Value )
				return false;
			
			Project project = this.Project;

			switch ( command )
			{
			case GanttCommandId.DeleteLink:
				{
					// A link removal touches both the predecessor and successor sides, so both
					// text columns must be editable and the parameter must be a
					// ProjectTaskDependency.
					ProjectTableGrid projectTableGrid = this.Grid;
					ProjectViewProviderBase viewProviderBase = ViewProviderResolved;
					ProjectTaskDependency dependency = commandParameter as ProjectTaskDependency;

					if ( null == dependency )
						return false;

					if ( !ProjectUtilities.CanEditColumn( project, projectTableGrid, viewProviderBase, ProjectUtilities.GetTaskColumn( project, "PredecessorsIdText" ), null ) )
						return false;

					if ( !ProjectUtilities.CanEditColumn( project, projectTableGrid, viewProviderBase, ProjectUtilities.GetTaskColumn( project, "SuccessorsIdText" ), null ) )
						return false;

					break;
				}

			case GanttCommandId.IndentTask:
			case GanttCommandId.OutdentTask:
				{
					// Only the tasks returned by GetAncestorTasksOnly are checked; one task that
					// disallows indentation disables the command for the whole selection, and an
					// empty result passes.
					foreach ( ProjectTask t in this.GetAncestorTasksOnly( multipleTasks, false ) )
						if ( !t.AllowChangeIndentationResolved )
							return false;

					break;
				}

			case GanttCommandId.DeleteTask:
				{
					foreach ( ProjectTask t in this.GetAncestorTasksOnly( multipleTasks, false ) )
						if ( !t.AllowDeleteResolved )
							return false;

					break;
				}

			case GanttCommandId.InsertTask:
			case GanttCommandId.AddTask:
			case GanttCommandId.AddSubtask:
				{
					// Falls back from the resolved task to the parameter's task and then to the
					// project root, so an insert with nothing selected is checked against the
					// root's AllowInsertResolved.
					singleTask = singleTask ?? this.GetCommandTask( commandParameter ) ?? project.RootTask;

					if ( !singleTask.AllowInsertResolved )
						return false;

					break;
				}

			case GanttCommandId.ChangeTaskToInactive:
			case GanttCommandId.ChangeTaskToActive:
			case GanttCommandId.ToggleTaskActive:
				{
					if ( !ProjectUtilities.CanEditColumn( project, this.Grid, this.ViewProviderResolved, ProjectUtilities.GetTaskColumn( project, "IsActive" ), null ) )
						return false;

					break;
				}

			case GanttCommandId.ChangeTaskToManual:
			case GanttCommandId.ChangeTaskToAutomatic:
				{
					if ( !ProjectUtilities.CanEditColumn( project, this.Grid, this.ViewProviderResolved, ProjectUtilities.GetTaskColumn( project, "IsManual" ), null ) )
						return false;

					break;
				}

			case GanttCommandId.InsertColumn:
				{
					// Needs an existing grid table and a non-empty list; each definition must be
					// non-null, absent from the table and allowed to show.
					ProjectTable pTable = ( null != _grid ) ? _grid.ProjectTable : null;
					System.Collections.Generic.IList<ProjectColumnDefinition> columns = this.GetCommandColumnDefinitions( commandParameter );

					if ( null == pTable || null == columns || 0 == columns.Count )
						return false;

					ProjectViewProviderBase vp = this.ViewProviderResolved;

					if ( null == vp )
						return false;

					foreach ( ProjectColumnDefinition definition in columns )
					{
						if ( null == definition )
							return false;

						// A single definition already in the table rejects the whole command. For
						// example, inserting [A, B] while B is shown returns false.
						if ( pTable.Columns.TryGetItem( definition.Key, out ProjectColumn c ) )
							return false;

						// The provider's column may be null; the setting then resolves through the
						// definition and the default of true.
						c = vp.GetColumn( definition.Key );
						if ( !ProjectUtilities.ResolveColumnSettingWithDefault( s => s.AllowShow, c, this.Grid, true, definition, null ) )
							return false;
					}

					break;
				}

			case GanttCommandId.HideColumn:
				{
					// Falls back to the selected columns when the parameter names none.
					// Definitions not present in the table are skipped here rather than rejected.
					System.Collections.Generic.IList<ProjectColumnDefinition> columns = this.GetCommandColumnDefinitions( commandParameter ) ?? this.GetSelectedColumnDefinitions();
					if ( null == columns || 0 == columns.Count )
						return false;

					ProjectTable pTable = ( null != _grid ) ? _grid.ProjectTable : null;
					if ( null == pTable )
						return false;

					foreach ( ProjectColumnDefinition definition in columns )
					{
						if ( null == definition )
							return false;

						if ( pTable.Columns.TryGetItem( definition.Key, out ProjectColumn c ) )
							if ( !ProjectUtilities.ResolveColumnSettingWithDefault( s => s.AllowHide, c, this.Grid, true, definition, null ) )
								return false;
					}

					break;
				}

			case GanttCommandId.ChangeViewTable:
				{
					string key = this.GetCommandTableKey( commandParameter );
					ProjectViewProviderBase vp = this.ViewProviderResolved;

					// The table key taken from the parameter must exist in the resolved provider's
					// Tables.
					if ( null == vp || !vp.Tables.ContainsKey( key ) )
						return false;

					break;
				}
			}

			// Commands without a case here are allowed once the minimum-state test passes.
			return true;
		}
		#endregion //CanExecuteCommand

		#region ExecuteCommand

		private bool ExecuteCommand( GanttCommandId command, object commandParameter, FrameworkElement sourceElement, long currentState, ProjectTask singleTask, System.Collections.Generic.IEnumerable<IProjectTask> multipleTasks, bool showErrorMessage )
		{
			// The check is repeated here, so callers of the internal overload cannot bypass it.
			if ( !this.CanExecuteCommand( command, commandParameter, currentState, singleTask, multipleTasks ) )
				return false;

			Project project = this.Project;
			if ( null == project )
				return false;

			GanttCommandExecutingEventArgs args = new GanttCommandExecutingEventArgs( command, commandParameter, sourceElement );
			this.OnCommandExecuting( args );

			// A cancelled command counts as handled: it returns true and raises no
			// CommandExecuted.
			if ( args.Cancel )
				return true;

			// Stays false if a branch finds nothing to act on (for example ClearSort with no View)
			// or an exception is caught before it is set.
			bool retVal = false;

			try
			{
				switch ( command )
				{
				case GanttCommandId.CancelTaskBarDrag:
					{
						// Uses _chart directly, without creating it through the Chart getter.
						_chart.DragManager.CancelDrag();
						retVal = true;

						break;
					}

				case GanttCommandId.ChangeTaskToActive:
					{
						// The transaction is committed and disposed before the recalculation
						// deferral ends, so recalculation sees the committed changes.
						using ( project.DeferRecalculate() )
						{
							using ( ITransaction transaction = project.CreateTransaction() )
							{
								ProjectUtilities.ForceActive( multipleTasks, project, this.Grid, this.ViewProviderResolved );
								transaction.Commit();
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.ChangeTaskToInactive:
					{
						ProjectColumnDefinition pc = ProjectUtilities.GetTaskColumn( project, "IsActive" );
						// Returns false without raising CommandExecuted, even though
						// CommandExecuting has already fired.
						if ( null == pc )
							return false;

						using ( project.DeferRecalculate() )
						{
							using ( ITransaction transaction = project.CreateTransaction() )
							{
								ProjectTableGrid ptg = this.Grid;
								ProjectViewProviderBase vpr = this.ViewProviderResolved;

								// Each task is checked on its own; tasks whose IsActive cell
								// cannot be edited are skipped silently while the others change.
								foreach ( IProjectTask task in multipleTasks )
									if ( ProjectUtilities.CanEditColumn( project, ptg, vpr, pc, task ) )
										task.IsActive = false;

								transaction.Commit();
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.ToggleTaskActive:
					{
						ProjectColumnDefinition pc = ProjectUtilities.GetTaskColumn( project, "IsActive" );
						if ( null == pc )
							return false;

						using ( project.DeferRecalculate() )
						{
							using ( ITransaction transaction = project.CreateTransaction() )
							{
								ProjectTableGrid ptg = this.Grid;
								ProjectViewProviderBase vpr = this.ViewProviderResolved;

								// Calls GetAncestorTasksOnly with true, unlike the indent, outdent
								// and delete paths. Each task flips on its own, so a mixed
								// selection [active, inactive] becomes [inactive, active].
								foreach ( ProjectTask task in this.GetAncestorTasksOnly( multipleTasks, true ) )
									if ( ProjectUtilities.CanEditColumn( project, ptg, vpr, pc, task ) )
										task.IsActive = !( task.IsActive );

								transaction.Commit();
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.IndentTask:
					{
						// View refresh is deferred around recalculation deferral, and no
						// transaction is opened for indentation.
						using ( project.TaskCollectionViewManager.DeferRefresh() )
						{
							using ( project.DeferRecalculate() )
							{
								var toIndent = this.GetAncestorTasksOnly( multipleTasks, false );

								// GetSortedTasks is passed true here and false for outdent, which
								// sets the order in which the tasks are moved.
								foreach ( ProjectTask t in ProjectUtilities.GetSortedTasks( toIndent, true ) )
									t.Indent();
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.OutdentTask:
					{
						using ( project.TaskCollectionViewManager.DeferRefresh() )
						{
							using ( project.DeferRecalculate() )
							{
								var toOutdent = this.GetAncestorTasksOnly( multipleTasks, false );

								foreach ( ProjectTask t in ProjectUtilities.GetSortedTasks( toOutdent, false ) )
									t.Outdent();
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.ChangeTaskToManual:
				case GanttCommandId.ChangeTaskToAutomatic:
					{
						bool isManual = GanttCommandId.ChangeTaskToManual == command;
						// Reads the column through the AllTaskColumns indexer rather than
						// GetTaskColumn, and applies the change with no transaction.
						ProjectColumnDefinition pc = project.AllTaskColumns["IsManual"];

						using ( project.DeferRecalculate() )
						{
							ProjectTableGrid ptg = this.Grid;
							ProjectViewProviderBase vpr = this.ViewProviderResolved;

							foreach ( IProjectTask t in multipleTasks )
								if ( ProjectUtilities.CanEditColumn( project, ptg, vpr, pc, t ) )
									t.IsManual = isManual;
						}

						retVal = true;

						break;
					}

				case GanttCommandId.HideSubtasks:
					{
						using ( project.TaskCollectionViewManager.DeferRefresh() )
						{
							foreach ( IProjectTask t in multipleTasks )
							{
								// Only tasks that have subtasks are collapsed; ShowSubtasks below
								// expands every task in the set.
								if ( CoreUtilities.HasItems( t.Tasks ) )
									t.IsExpanded = false;
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.ShowSubtasks:
					{
						using ( project.TaskCollectionViewManager.DeferRefresh() )
						{
							foreach ( IProjectTask t in multipleTasks )
								t.IsExpanded = true;
						}

						retVal = true;

						break;
					}

				case GanttCommandId.ClearSort:
					{
						ProjectView view = this.View;

						if ( null != view )
						{
							view.SortedColumns.Clear();
							retVal = true;
						}
					}
					break;

				case GanttCommandId.ScrollToNextTimescaleItem:
					{
						// The four scroll commands map to small or large, increment or decrement
						// amounts on the timescale scroll info.
						_timescaleManager.ScrollInfo.Scroll( ScrollAmount.SmallIncrement );
						retVal = true;
						break;
					}

				case GanttCommandId.ScrollToNextTimescalePage:
					{
						_timescaleManager.ScrollInfo.Scroll( ScrollAmount.LargeIncrement );
						retVal = true;
						break;
					}

				case GanttCommandId.ScrollToPreviousTimescaleItem:
					{
						_timescaleManager.ScrollInfo.Scroll( ScrollAmount.SmallDecrement );
						retVal = true;
						break;
					}

				case GanttCommandId.ScrollToPreviousTimescalePage:
					{
						_timescaleManager.ScrollInfo.Scroll( ScrollAmount.LargeDecrement );
						retVal = true;
						break;
					}

				case GanttCommandId.ScrollToProjectStart:
				case GanttCommandId.ScrollToProjectFinish:
					{
						if (null != project)
						{
							bool isProjectStart = GanttCommandId.ScrollToProjectStart == command;
							// Uses the project's Start or Finish converted to local time via the
							// resolved time zone provider's local token; the flag tells ScrollTo
							// whether this is a start date.
							ProjectDateProperty dateProperty = isProjectStart
								? ProjectDateProperty.Start
								: ProjectDateProperty.Finish;

							this._timescaleManager.ScrollTo(project.GetLocal(dateProperty, this.TimeZoneInfoProviderResolved.LocalToken), isProjectStart);

							retVal = true;
						}

						break;
					}

				case GanttCommandId.ScrollToTaskStart:
				case GanttCommandId.ScrollToTaskFinish:
					{
						bool isTaskStart = GanttCommandId.ScrollToTaskStart == command;
						ProjectTaskDateProperty dateProperty = isTaskStart
							? ProjectTaskDateProperty.ScheduledStart
							: ProjectTaskDateProperty.ScheduledFinish;

						// singleTask is dereferenced, so GetCurrentState must have resolved one.
						// The grid's current item then moves to that task.
						this._timescaleManager.ScrollTo(singleTask.GetLocal(dateProperty, this.TimeZoneInfoProviderResolved.LocalToken), isTaskStart);

						var collectionView = this.CollectionView;
						if (collectionView != null)
						{
							((ICollectionView)collectionView).MoveCurrentTo(singleTask);
						}

						retVal = true;

						break;
					}

				case GanttCommandId.HideColumn:
					{
						ProjectTable pTable = ( null != _grid ) ? _grid.ProjectTable : null;
						// Uses the same parameter-or-selection fallback as the check, which
						// already guaranteed a non-empty list and an existing table.
						System.Collections.Generic.IList<ProjectColumnDefinition> columns = this.GetCommandColumnDefinitions( commandParameter ) ?? this.GetSelectedColumnDefinitions();

						foreach ( ProjectColumnDefinition definition in columns )
						{
							int index = pTable.Columns.IndexOfKey( definition.Key );

							if ( index >= 0 )
							{
								ProjectColumn column = pTable.Columns[index];
								// Each column can be vetoed on its own through the
								// visibility-changing event; a cancelled column stays while the
								// others are still removed.
								if ( ProjectUtilities.ResolveColumnSettingWithDefault( s => s.AllowHide, column, this.Grid, true, definition, null ) )
								{
									GanttGridColumnVisibilityChangingEventArgs changingEventArgs = new GanttGridColumnVisibilityChangingEventArgs( definition, false );
									this.OnColumnVisibilityChanging( changingEventArgs );

									if ( !changingEventArgs.Cancel )
									{
										pTable.Columns.RemoveAt( index );
										this.OnColumnVisibilityChanged( new GanttGridColumnVisibilityChangedEventArgs( definition, true ) );
									}
								}
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.InsertColumn:
					{
						System.Collections.Generic.IList<ProjectColumnDefinition> columns = this.GetCommandColumnDefinitions( commandParameter );
						var pColumns = _grid.ProjectTable.Columns;
						var selectedColumns = this.GetSelectedColumnDefinitions();
						ProjectViewProviderBase vp = this.ViewProviderResolved;

						// Without a selection, columns are appended. Otherwise this is the index
						// of the last selected column's key, and a missing key (-1) is clamped to
						// 0. With [A, B, C] and B last selected, the index is 1.
						int indexFirstAfter = ( null == selectedColumns || 0 == selectedColumns.Count ) ? pColumns.Count : Math.Max( pColumns.IndexOfKey( selectedColumns.Last().Key ), 0 );

						if ( null == vp )
							return false;

						foreach ( ProjectColumnDefinition definition in columns )
						{
							// Columns already present are skipped, and CreateColumn may return
							// null, which is skipped too.
							if ( !pColumns.ContainsKey( definition.Key ) )
							{
								ProjectColumn c = vp.CreateColumn( definition.Key );
								if ( null != c )
								{
									if ( ProjectUtilities.ResolveColumnSettingWithDefault( s => s.AllowShow, c, this.Grid, true, definition, null ) )
									{
										GanttGridColumnVisibilityChangingEventArgs changingEventArgs = new GanttGridColumnVisibilityChangingEventArgs( definition, true );
										this.OnColumnVisibilityChanging( changingEventArgs );

										if ( !changingEventArgs.Cancel )
										{
											// Post-increment keeps the inserted columns in list
											// order ahead of that column. Continuing the example,
											// X then Y gives [A, X, Y, B, C].
											pColumns.Insert( indexFirstAfter++, c );
											this.OnColumnVisibilityChanged( new GanttGridColumnVisibilityChangedEventArgs( definition, false ) );
										}
									}
								}
							}
						}

						retVal = true;
						break;
					}

				case GanttCommandId.DeleteTask:
					{
						var toDelete = this.GetAncestorTasksOnly( multipleTasks, false );

						bool verificationFailed = false;
						// All tasks are verified before any is deleted, so deletion is
						// all-or-nothing. A failed verification still returns true with nothing
						// deleted.
						foreach ( ProjectTask t in toDelete )
						{
							if ( !t.VerifyCanDelete() )
							{
								verificationFailed = true;
								break;
							}
						}

						if ( !verificationFailed )
						{
							using ( project.TaskCollectionViewManager.DeferRefresh() )
							{
								using ( project.DeferRecalculate() )
								{
									foreach ( ProjectTask t in toDelete )
										t.Delete( false );
								}
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.InsertTask:
				case GanttCommandId.AddTask:
				case GanttCommandId.AddSubtask:
					{
						// singleTask may remain null here; insertion permission is then verified
						// against the root task.
						singleTask = singleTask ?? this.GetCommandTask( commandParameter );

						project.VerifyCanInsert( singleTask ?? project.RootTask );

						ProjectTask newTask = null;

						using ( project.TaskCollectionViewManager.DeferRefresh() )
						{
							using ( project.DeferRecalculate() )
							{
								ProjectTaskRelativePosition pos;

								// InsertTask places the new task before the reference task,
								// AddSubtask places it as its last child, and AddTask places it
								// after the reference task.
								switch ( command )
								{
								case GanttCommandId.InsertTask:
									pos = ProjectTaskRelativePosition.BeforeTask;
									break;
								case GanttCommandId.AddSubtask:
									pos = ProjectTaskRelativePosition.LastChild;
									break;
								default:
									pos = ProjectTaskRelativePosition.AfterTask;
									break;
								}

								// Captured before insertion. If AddSubtask turns a leaf into a
								// summary, that task is switched to automatic; a task that was
								// already a summary is left as it was.
								bool wasSummary = null != singleTask && singleTask.IsSummary;
								newTask = project.InsertTask( singleTask, pos );

								if ( GanttCommandId.AddSubtask == command && null != singleTask && singleTask.IsSummary && !wasSummary )
									singleTask.IsManual = false;
							}
						}

						if ( null != newTask )
						{
							ProjectView view = this.View;

							if ( null != view )
							{
								ICollectionView cv = this.CollectionView;
								// The grid's layout is updated before the current item moves to
								// the new task. Then every column, cell and row selection is
								// cleared.
								if ( null != cv && !( cv.IsEmpty ) )
								{
									_grid.UpdateLayout();
									cv.MoveCurrentTo( newTask );
								}

								CoreGrid.SelectionSettings selSettings = ( null != _grid ) ? _grid.SelectionSettings : null;
								if ( null != selSettings )
								{
									selSettings.SelectedColumns.Clear();
									selSettings.SelectedCells.Clear();
									selSettings.SelectedRows.Clear();
								}
							}
						}

						retVal = true;

						break;
					}

				case GanttCommandId.DeleteLink:
				{
						ProjectTaskDependency link = commandParameter as ProjectTaskDependency;
						// The parameter was verified as a ProjectTaskDependency by the check, and
						// the link is removed from its From task's Successors.
						link.From.Successors.Remove( link );
						retVal = true;
						break;
				}

				case GanttCommandId.ChangeViewTable:
				{
					// Returns true even when no View exists and the key is not applied.
					string tableKey = GetCommandTableKey(commandParameter);
						ProjectView view = this.View;
						if (view != null)
						{
							view.TableKey = tableKey;
						}
						retVal = true;
						break;
				}

				case GanttCommandId.CalculateProject:
				{
						project.Calculate();
						retVal = true;
						break;
				}

				case GanttCommandId.RespectLinks:
				{
					using ( project.DeferRecalculate() )
					{
						// Items that are not ProjectTask instances are skipped.
						foreach ( IProjectTask task in multipleTasks )
						{
							ProjectTask t = task as ProjectTask;

							if ( null != t )
							{
								t.RespectLinks();
							}
						}
					}

					retVal = true;
					break;
				}

				case GanttCommandId.EnterEditMode:
					{
						// Requires an active cell; EnterEditModeHelper then confirms that an edit
						// cell actually exists.
						if ( null != _grid && null != _grid.ActiveCell )
						{
							_grid.EnterEditMode();
							retVal = true;
						}
					}
					break;

				case GanttCommandId.ExitEditModeAndAcceptChanges:
				case GanttCommandId.ExitEditModeAndDiscardChanges:
					{
						if ( null != _grid && null != _grid.CurrentEditCell )
						{
							// Passes true to discard the edits and false to accept them.
							_grid.ExitEditMode( GanttCommandId.ExitEditModeAndDiscardChanges == command );
							retVal = true;
						}
					}
					break;
				}
			}
			catch ( ProjectInvalidOperationException ioex )
			{
				// Raised errors are reported only when the caller asks for a dialog; otherwise
				// they are swallowed, and execution continues to CommandExecuted.
				if ( showErrorMessage )
				{
					PresentationUtilities.ShowMessageBox( this, ioex.Message, Project.GetString( "GanttErrorDialogTitle" ), MessageBoxButton.OK );
				}
			}

			// Raised after a success or a caught failure, but not after a cancel or any of the
			// early returns above.
			this.OnCommandExecuted( new GanttCommandExecutedEventArgs( command, commandParameter, sourceElement ) );

			return retVal;
		}
		#endregion //ExecuteCommand

		#region GetCurrentState

		private GanttStates GetCurrentState( GanttCommandId command, object commandParameter, out ProjectTask singleTask, out System.Collections.Generic.IEnumerable<IProjectTask> multipleTasks )
		{
			CommandsHelper<GanttCommandId>.CommandDefinition definition = _commands.GetDefinition( command );
			// The states relevant to the command are its disallowed and required states combined;
			// a command with no definition falls back to a fixed mask. The other overload
			// evaluates that mask and resolves the single task and the task set.
			GanttStates relevantStates = (GanttStates)( null == definition ? 0xFFFFFFFFL : definition._disallowedState | definition._requiredState );
			return this.GetCurrentState( relevantStates, commandParameter, out singleTask, out multipleTasks );
		}
		#endregion //GetCurrentState
		#endregion //Private

		#endregion // Methods
	}
}
