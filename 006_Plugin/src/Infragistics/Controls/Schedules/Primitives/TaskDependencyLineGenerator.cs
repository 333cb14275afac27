/*
 * Builds and places the lines drawn between dependent tasks in the gantt area's dependency-line
 * layer. Measure collects every dependency that touches a visible row, plus links whose two ends
 * lie on opposite sides of the visible rows. It keeps one TaskLinkGenerator per dependency,
 * reusing those from the previous pass and calling OnRemoved on the rest; Arrange then lets each
 * one place itself. One listener is attached to the gantt area, its visible rows manager, the
 * items list, the project and its flat task collection. Each notification either dirties the link
 * cache, flags bar info as changed or simply invalidates layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Controls.Primitives;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Determines how <see cref="TaskDependencyLinePresenter"/> objects are to be created and parented to the GanttArea broken up into rows.
	/// </summary>
	internal class TaskDependencyLineGenerator : LayerContentGenerator<TimescaleAreaBase>
	{
		#region Member Variables

		/// <summary>
		/// A single listener is shared by every subscription; OnSubObjectPropertyChanged tells the
		/// sources apart by the sender's type or identity.
		/// </summary>
		private PropertyChangeListener<TaskDependencyLineGenerator> _itemsListener;
		/// <summary>
		/// Holds the line generators built in the last measure pass, keyed by dependency; Arrange
		/// walks this map.
		/// </summary>
		private Dictionary<ProjectTaskDependency, TaskLinkGenerator> _dependencies;
		private ProjectTaskDependencyLineType _lineType;
		private Project _project;
		private IList<IProjectTask> _items;
		private LinkCache _linkCache;
		/// <summary>
		/// True while a measure has been requested for bar changes and not yet run. Starting at
		/// true keeps the Items assignment in the constructor from invalidating a second time.
		/// </summary>
		private bool _isBarInfoDirty = true;

		#endregion //Member Variables

		#region Constructor
		public TaskDependencyLineGenerator(GanttTimescaleArea ganttArea, ElementLayerInfo layerInfo)
			: base(ganttArea, layerInfo)
		{
			// Created first because the Items setter below dirties this cache.
			_linkCache = new LinkCache(this);

			_itemsListener = new PropertyChangeListener<TaskDependencyLineGenerator>(this, OnSubObjectPropertyChanged, false);

			ganttArea.AddListener(_itemsListener, true);
			ganttArea.VisibleRowsManager.AddListener(_itemsListener, true);

			_dependencies = new Dictionary<ProjectTaskDependency, TaskLinkGenerator>();

			// The listener must exist before this call, which attaches it to the project's flat
			// task collection.
			this.VerifyProject();
			this.Items = ganttArea.Items;
		}
		#endregion Constructor

		#region Base Overrides

		#region ArrangeOverride
		/// <summary>
		/// Arranges the dependency lines.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The area occupied by the arranged lines.</returns>
		protected internal override Rect ArrangeOverride(Size finalSize)
		{
			Rect finalRect = new Rect(0, 0, finalSize.Width, finalSize.Height);
			Rect aggregateRect = finalRect;

			foreach (KeyValuePair<ProjectTaskDependency, TaskLinkGenerator> pair in _dependencies)
			{
				// Each link gets the whole area and returns the rectangle it used. Their union is
				// returned, so lines running past the final size enlarge the result.
				Rect linkRect = pair.Value.Arrange(finalRect);
				aggregateRect.Union(linkRect);
			}

			return aggregateRect;
		}
		#endregion //ArrangeOverride

		#region MeasureOverride
		/// <summary>
		/// Measures the dependency lines of the visible rows and of the links crossing the visible area.
		/// </summary>
		/// <param name="availableSize">The size available to the lines.</param>
		/// <returns>An empty size.</returns>
		protected internal override Size MeasureOverride(Size availableSize)
		{
			Size desiredSize = new Size();
			GanttTimescaleArea ganttArea = (GanttTimescaleArea)this.Control;
			Dictionary<ProjectTaskDependency, TaskLinkGenerator> oldDependencies = _dependencies;
			Dictionary<ProjectTaskDependency, TaskLinkGenerator> newDependencies = new Dictionary<ProjectTaskDependency, TaskLinkGenerator>();

			// With no gantt area or a line type of None, the new map stays empty, and every
			// generator from the last pass is removed below.
			_lineType = ganttArea != null ? ganttArea.TaskDependencyLineType : ProjectTaskDependencyLineType.None;

			if (_lineType != ProjectTaskDependencyLineType.None)
			{
				foreach (GanttRow row in ganttArea.VisibleRowsManager.VisibleRows)
				{
					IProjectTask task = row.Task;

					// Both dependency collections of the task are visited, the one fetched with
					// true first and then the one fetched with false; a null collection is
					// skipped.
					for (int i = 0; i < 2; i++)
					{
						ProjectTaskDependencyCollection deps = ProjectUtilities.GetDependenciesIfAllocated(task, 0 == i);

						if (null != deps)
						{
							foreach (ProjectTaskDependency dep in deps)
								this.MeasureLinkHelper(availableSize, oldDependencies, newDependencies, dep);
						}
					}
				}

				// Links whose two tasks are both outside the visible rows, but whose line crosses
				// them, are added too. Without this, such lines would vanish while the view is
				// scrolled between their ends.
				foreach (ProjectTaskDependency dep in _linkCache.GetOverlappingLinks())
					this.MeasureLinkHelper(availableSize, oldDependencies, newDependencies, dep);
			}

			_dependencies = newDependencies;
			// Clearing the flag re-enables OnBarInfoChanged, so the next bar change requests
			// another measure.
			_isBarInfoDirty = false;

			// Generators still in the old map were not reused by any current link, so they are
			// told they were removed.
			foreach (KeyValuePair<ProjectTaskDependency, TaskLinkGenerator> pair in oldDependencies)
				pair.Value.OnRemoved();

			// The layer asks for no space of its own.
			return desiredSize;
		}
		#endregion //MeasureOverride

		#region OnUnloaded
		/// <summary>
		/// Stops listening to the gantt area and releases the project.
		/// </summary>
		protected internal override void OnUnloaded()
		{
			GanttTimescaleArea ganttArea = this.Control as GanttTimescaleArea;
			ganttArea.RemoveListener(_itemsListener);
			ganttArea.VisibleRowsManager.RemoveListener(_itemsListener);
			this.Items = null;
			this.VerifyProject(true);
		}
		#endregion //OnUnloaded

		#endregion //Base Overrides

		#region Properties

		#region Items
		/// <summary>
		/// Returns the tasks whose dependency lines are generated.
		/// </summary>
		public IList<IProjectTask> Items
		{
			get { return _items; }
			private set
			{
				if (_items != value)
				{
					// The listener moves from the old list to the new one only when a list raises
					// change notifications.
					ISupportPropertyChangeNotifications notifier = _items as ISupportPropertyChangeNotifications;
					if (null != notifier)
						notifier.RemoveListener(_itemsListener);

					_items = value;

					notifier = _items as ISupportPropertyChangeNotifications;
					if (null != notifier)
						notifier.AddListener(_itemsListener, true);

					// The crossing links depend on the order of the items, so the cache is rebuilt
					// on its next use.
					_linkCache.DirtyLinkCache();
					this.OnBarInfoChanged();
				}
			}
		}
		#endregion //Items

		#region LineType
		internal ProjectTaskDependencyLineType LineType
		{
			get { return _lineType; }
		}
		#endregion //LineType

		#endregion //Properties

		#region Internal Methods

		#region OnBarInfoChanged
		internal void OnBarInfoChanged(IProjectTask task = null)
		{
			// While already dirty, a measure is pending, so repeated changes cost nothing. A task
			// passed in with no dependencies in either direction cannot move any line.
			if (!_isBarInfoDirty)
			{
				// a task without any dependencies doesn't affect the lines
				if (task != null && !ProjectUtilities.HasDependencies(task, true) && !ProjectUtilities.HasDependencies(task, false))
					return;

				_isBarInfoDirty = true;
				this.InvalidateMeasure();
			}
		}
		#endregion //OnBarInfoChanged

		#endregion //Internal Methods

		#region Private Methods

		#region MeasureLinkHelper
		private void MeasureLinkHelper(Size availableSize, Dictionary<ProjectTaskDependency, TaskLinkGenerator> oldDependencies, Dictionary<ProjectTaskDependency, TaskLinkGenerator> newDependencies, ProjectTaskDependency link)
		{
			// A dependency reached from both of its tasks, or from a visible row and the crossing
			// list, is measured only once per pass.
			if (!newDependencies.ContainsKey(link))
			{
				TaskLinkGenerator linkGenerator;

				// reuse the generator from the last pass if there is one
				if (oldDependencies.TryGetValue(link, out linkGenerator))
					oldDependencies.Remove(link);
				else
					linkGenerator = new TaskLinkGenerator(this);

				newDependencies[link] = linkGenerator;
				linkGenerator.Measure(availableSize, _lineType, link);
			}
		}
		#endregion //MeasureLinkHelper

		#region OnSubObjectPropertyChanged

		private void OnSubObjectPropertyChanged(object dataItem, string propertyName, object extraInfo)
		{
			// Own property changes of the gantt area: a new project is rewired, a new line type
			// remeasures the links, a rounding change remeasures, and a replaced items list goes
			// through the Items setter.
			if (dataItem == this.Control)
			{
				switch (propertyName)
				{
					case "Project":
						this.VerifyProject();
						break;
					case "TaskDependencyLineType":
						this.OnBarInfoChanged();
						break;
					case "TaskBarRoundingBehavior":
						this.InvalidateMeasure();
						break;
					case "Items":
						this.Items = ((GanttTimescaleArea)dataItem).Items;
						break;
				}
			}
			else if (extraInfo is NotifyCollectionChangedEventArgs)
			{
				// Changes to the membership of the visible rows, the items list or any dependency
				// collection all make the cached crossing links stale.
				if (dataItem is IList<GanttRow>)
				{
					_linkCache.DirtyVisibleRowCache();
					this.OnBarInfoChanged();
				}
				else if (dataItem == _items)
				{
					_linkCache.DirtyLinkCache();
					this.OnBarInfoChanged();
				}
				else if (dataItem is ProjectTaskDependencyCollection)
				{
					_linkCache.DirtyLinkCache();
					this.OnBarInfoChanged();
				}
			}
			else if (dataItem is VisibleRowsManager)
			{
				// TaskBarVersion affects every bar. RelativePrimaryBarPositions carries the task
				// in extraInfo, so a task without dependencies can be ignored.
				if (propertyName == "TaskBarVersion")
					this.OnBarInfoChanged();
				else if (propertyName == "RelativePrimaryBarPositions")
					this.OnBarInfoChanged(extraInfo as IProjectTask);
			}
			else if (dataItem is GanttRow)
			{
				// A row that moves vertically moves the ends of its task's lines.
				if (propertyName == "Position")
					this.OnBarInfoChanged(((GanttRow)dataItem).Task);
			}
			else if (dataItem is FlatProjectTaskCollection)
			{
				if (propertyName == "LinkVersion")
				{
					_linkCache.DirtyLinkCache();
					this.OnBarInfoChanged();
				}
			}
			else if (dataItem == _project)
			{
				switch (propertyName)
				{
					case "SettingsResolved":
					case "TimeZoneInfoProviderResolved":
						this.InvalidateMeasure();
						break;
				}
			}
			else if (dataItem is TimeZoneInfoProvider)
			{
				if (propertyName == "Version")
					this.InvalidateMeasure();
			}
		}

		private static void OnSubObjectPropertyChanged(TaskDependencyLineGenerator owner, object dataItem, string propertyName, object extraInfo)
		{
			owner.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);
		}

		#endregion //OnSubObjectPropertyChanged

		#region VerifyProject
		private void VerifyProject(bool clearProject = false)
		{
			GanttTimescaleArea ganttArea = this.Control as GanttTimescaleArea;
			// When clearProject is true the project becomes null, so unloading detaches from the
			// current project and its flat tasks.
			Project project = ganttArea != null && !clearProject ? ganttArea.Project : null;

			if (_project != project)
			{
				if (null != _project)
					ScheduleUtilities.RemoveListener(_project.TaskCollectionViewManager.FlatTasks, _itemsListener);

				if (null != project)
					ScheduleUtilities.AddListener(project.TaskCollectionViewManager.FlatTasks, _itemsListener, true);

				ScheduleUtilities.ManageListenerHelper(ref _project, project, _itemsListener, true);
				this.InvalidateMeasure();
			}
		}
		#endregion //VerifyProject

		#endregion //Private Methods

		#region LinkCache

		// Contains the cached lines so we don't need to generate them each time they're needed.
		class LinkCache
		{
			TaskDependencyLineGenerator _generator;
			/// <summary>
			/// Null means stale; GetOverlappingLinks rebuilds the list on its first use after
			/// either dirty call.
			/// </summary>
			WeakList<ProjectTaskDependency> _cachedList;
			internal LinkCache(TaskDependencyLineGenerator generator)
			{
				_generator = generator;
			}

			internal void DirtyLinkCache()
			{
				_cachedList = null;
			}

			internal void DirtyVisibleRowCache()
			{
				_cachedList = null;
			}

			internal IEnumerable<ProjectTaskDependency> GetOverlappingLinks()
			{
				if (null == _cachedList)
				{
					_cachedList = this.CreateOverlappingLinksList();
				}
				return _cachedList;
			}

			private WeakList<ProjectTaskDependency> CreateOverlappingLinksList()
			{
				IList<IProjectTask> items = _generator._items;
				WeakList<ProjectTaskDependency> linkList = new WeakList<ProjectTaskDependency>();
				if (null != items && items.Count > 0)
				{
					GanttTimescaleArea gantt = (GanttTimescaleArea)_generator.Control;

					ReadOnlyNotifyCollection<GanttRow> visibleRows = gantt.VisibleRowsManager.VisibleRows;
					int itemsCount = items.Count;
					if (visibleRows.Count > 0)
					{
						int firstVisibleIndex;
						int lastVisibleIndex;

						GanttRow visibleTopRow = visibleRows.First();
						GanttRow visibleBottomRow = visibleRows.Last();
						// The positions of the first and last visible tasks in the items list
						// bound the visible range.
						firstVisibleIndex = items.IndexOf(visibleTopRow.Task);
						lastVisibleIndex = items.IndexOf(visibleBottomRow.Task);

						// If there are more items below the visible ones than above the visible we will start at 0
						// and go up to the first visible.
						bool isBelowVisibleBigger = (firstVisibleIndex) < (itemsCount - lastVisibleIndex);

						// Only the shorter side is scanned, since a crossing link has one end on
						// each side. For 100 items with rows 10 to 19 visible, 10 < 100 - 19, so
						// indices 0 to 9 are scanned. With rows 85 to 94 visible, 85 is not below
						// 6, so indices 95 to 99 are scanned.
						int firstIndex;
						int lastIndex;
						if (isBelowVisibleBigger)
						{
							firstIndex = 0;
							lastIndex = firstVisibleIndex;
						}
						else
						{
							firstIndex = lastVisibleIndex + 1;
							lastIndex = items.Count;
						}

						// A link seen from both of its tasks within the scanned range is checked
						// only once.
						HashSet<ProjectTaskDependency> dequeMap = new HashSet<ProjectTaskDependency>();

						for (int i = firstIndex; i < lastIndex; i++)
						{
							ProjectTask task = items[i] as ProjectTask;
							if (null != task)
							{
								for (int j = 0; j < 2; j++)
								{
									ProjectTaskDependencyCollection deps = task.GetDependenciesIfAllocated(0 == j);
									if (null == deps)
										continue;

									foreach (ProjectTaskDependency deque in deps)
									{
										if (dequeMap.Add(deque))
										{
											// For the collection fetched with true the far end is
											// From; for the other it is To.
											ProjectTask otherTask = 0 == j ? deque.From : deque.To;
											int otherIndex = items.IndexOf(otherTask);
											// A far end missing from items (index -1) is skipped.
											// When scanning above, links whose far end is at or
											// above the last visible row are dropped; when
											// scanning below, those at or below the first visible
											// row. What remains spans the whole visible range:
											// with rows 10 to 19 visible, a link from 3 to 25 is
											// kept, but one from 3 to 15 is not.
											if (otherIndex >= 0)
											{
												if (isBelowVisibleBigger && otherIndex <= lastVisibleIndex)
													continue;
												else if (!isBelowVisibleBigger && otherIndex >= firstVisibleIndex)
													continue;
												linkList.Add(deque);
											}
										}
									}
								}
							}
						}
					}
				}
				// The list is empty when there are no items or no visible rows.
				return linkList;
			}
		}

		#endregion //LinkCache
	}


	/// <summary>
	/// Creates a TaskDependencyLineGenerator when the presenter passed to the
	/// CreateContentGenerator method is a GanttTimescaleArea
	/// </summary>
	internal class TaskDependencyLineGeneratorProvider : LayerContentGeneratorProvider<TimescaleAreaBase>
	{
		/// <summary>
		/// Overridden to create a TaskDependencyLineGenerator only for GanttTimescaleArea presenters.
		/// </summary>
		/// <param name="presenter">The presenter for the generator.</param>
		/// <returns>A TaskDependencyLineGenerator instance</returns>
		public override LayerContentGenerator<TimescaleAreaBase> CreateContentGenerator(TimescaleAreaBase presenter)
		{
			GanttTimescaleArea ganttArea = presenter as GanttTimescaleArea;
			// Only a GanttTimescaleArea can host this layer; any other presenter raises
			// NotSupportedException.
			if (null == ganttArea)
				throw new NotSupportedException(string.Format("The generator is only supported for a '{0}'.", typeof(GanttTimescaleArea).Name));
			return new TaskDependencyLineGenerator(ganttArea, PredefinedGanttLayers.TaskDependencyLines);
		}
	}
}
