/*
 * Creates and lays out a task-bar generator for each visible row of a Gantt timescale area.
 * Measure walks Items from the row given by the vertical scroll position, reuses generators keyed
 * by task, disposes the ones that scrolled away, writes each bar height into the shared
 * desired-extents tracker and stops once the rows fill the height. Arrange then stacks the kept
 * generators in the same order, pulling the first row up by the fractional scroll part. One
 * listener watches the area, its drag manager, the items, min extents, project and view, and turns
 * their changes into remeasures or version bumps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class GanttRowTaskGenerator : LayerContentGenerator<TimescaleAreaBase>
	{
		/// <summary>
		/// Measured in rows: 3.25 means the first visible item is index 3, shifted up by a quarter
		/// of its height.
		/// </summary>
		private double _scrollPosition;

		/// <summary>
		/// Holds only the generators created or kept by the last measure pass; Arrange lays out
		/// tasks found here and stops at the first task that is missing.
		/// </summary>
		private Dictionary<IProjectTask, GanttTaskBarGeneratorBase> _generators;
		private IList<IProjectTask> _items;
		/// <summary>
		/// A single listener serves every watched source; OnSubObjectPropertyChanged tells them
		/// apart by the dataItem it receives.
		/// </summary>
		private PropertyChangeListener<GanttRowTaskGenerator> _itemsListener;

		/// <summary>
		/// Written by Measure with each bar's height, and set back to null for a task whose
		/// generator is disposed.
		/// </summary>
		private ExtentTracker<IProjectTask> _desiredExtents;
		/// <summary>
		/// Supplies the per-task minimum row heights; a change to the tracker marks bar info as
		/// changed.
		/// </summary>
		private ExtentTracker<IProjectTask> _minExtents;

		private RectangleGeometry _clipGeometry;
		private ProjectView _view;
		private int _globalTaskStateVersion;
		private Project _project;
		/// <summary>
		/// Stays null until a measure pass with items runs, and CanEditLinks treats null as false.
		/// </summary>
		private bool? _canEditLinks;

		/// <summary>
		/// Gets a value indicating whether links can be created, edited and deleted for this generation's task bars.
		/// </summary>
		internal bool CanEditLinks
		{
			get { return _canEditLinks.HasValue && _canEditLinks.Value; }
		}

		/// <summary>
		/// Properties are assigned before the listeners are attached; their OnBarInfoChanged calls
		/// do nothing yet because _isBarInfoDirty starts as true.
		/// </summary>
		public GanttRowTaskGenerator(GanttTimescaleArea ganttArea, ElementLayerInfo layerInfo)
			: base(ganttArea, layerInfo)
		{
			_itemsListener = new PropertyChangeListener<GanttRowTaskGenerator>(this, OnSubObjectPropertyChanged, false);
			_generators = new Dictionary<IProjectTask, GanttTaskBarGeneratorBase>();

			this.DesiredExtents = ganttArea.TaskRowDesiredExtents;
			this.MinExtents = ganttArea.GridRowDesiredExtents;
			this.Items = ganttArea.Items;
			this.ScrollPosition = ganttArea.VerticalScrollOffset;

			ganttArea.AddListener(_itemsListener, true);
			ganttArea.DragManager.AddListener(_itemsListener, true);

			// Because _view and _project start null, any view or project already on the area is
			// attached here.
			VerifyView();
			VerifyProject();
		}

		/// <summary>
		/// Starts true so no invalidation is requested before the first MeasureOverride clears it.
		/// </summary>
		private bool _isBarInfoDirty = true;

		/// <summary>
		/// <see cref="Infragistics.Controls.Primitives.LayerContentGenerator.ArrangeOverride"/>
		/// </summary>
		protected internal override Rect ArrangeOverride(Size finalSize)
		{
            // The full final size is both the clip rectangle and the seed of the union, so the
            // returned rect covers at least the panel.
            Rect bounds = new Rect(0, 0, finalSize.Width, finalSize.Height);

            Rect union = bounds;
			var slot = new Rect(0, 0, finalSize.Width, 0);
            

			if (_items != null)
			{
				int iniialIndex = (int)_scrollPosition;
				double scrollOffset = _scrollPosition - iniialIndex;

				// clean up items
				HashSet<GanttTaskBarGeneratorBase> generatorsToClean = 
					new HashSet<GanttTaskBarGeneratorBase>(_generators.Values);

				
				
				for (int i = iniialIndex, count = _items.Count; i < count; i++)
				{
					IProjectTask taskBag = _items[i];

					GanttTaskBarGeneratorBase generator = null;
					// check current generators
					if (!_generators.TryGetValue(taskBag, out generator))
					{
						// A task without a generator is where Measure stopped, so no row after it
						// is arranged.
						break;
					}
					generatorsToClean.Remove(generator);

					// Uses the same larger-of-minimum-and-desired height that Measure added to its
					// extent, keeping rows aligned with the grid.
					slot.Height = Math.Max(generator.MinHeight, generator.DesiredSize.Height);

					if ((i == iniialIndex) &&
						(scrollOffset != 0))
					{
						// Example: a first row 20 high with scroll offset 0.25 starts at Y = -5.
						slot.Y -= slot.Height * scrollOffset;
					}

					

					Rect elementBounds = generator.Arrange(slot);
					
					
					union.Union(elementBounds);

					slot.Y += slot.Height;
				}
				// Generators not reached by the loop are placed 10000 units above the top, outside
				// the clipped area.
				slot.Y = -10000;
				foreach (GanttTaskBarGeneratorBase item in generatorsToClean)
				{
					slot.Height = Math.Max(item.MinHeight, item.DesiredSize.Height);
					item.Arrange(slot);
				}
				



			}
			// The clip geometry is created in MeasureOverride, so arranging relies on a measure
			// pass having run first.
			_clipGeometry.Rect = bounds;

			PanelHelper.ArrangeReleasedElements(this.Panel);

			return union;
        }

		/// <summary>
		/// <see cref="Infragistics.Controls.Primitives.LayerContentGenerator.MeasureOverride"/>
		/// </summary>
		protected internal override Size MeasureOverride(Size availableSize)
		{
			if (_clipGeometry == null)
				this.Panel.Clip = _clipGeometry = new RectangleGeometry();

			Size itemExtent = new Size();
			// Unbounded height lets each bar report its natural height.
			Size measureSize = new Size(availableSize.Width, double.PositiveInfinity);

			Dictionary<IProjectTask, GanttTaskBarGeneratorBase> oldGenerators = _generators;

			// The previous dictionary becomes a pool: generators taken from it are kept, and
			// whatever remains afterwards is disposed.
			if (oldGenerators.Count > 0 ||
				null != _items)
			{
				_generators = new Dictionary<IProjectTask, GanttTaskBarGeneratorBase>();

				if (null != _items)
				{

					int iniialIndex = (int)_scrollPosition;
					double scrollOffset = _scrollPosition - iniialIndex;

					double slotLength = 0d;

					// Measure from the top running down
					var gantt = this.GanttArea.Gantt;
					var project = gantt == null ? null : gantt.Project;
					// Links are editable only when a project exists and both the predecessor and
					// successor id columns can be edited; the result is cached for CanEditLinks.
					_canEditLinks = (project != null) &&
						ProjectUtilities.CanEditColumn(project, gantt.Grid, gantt.ViewProviderResolved, project.AllTaskColumns["PredecessorsIdText"], null) &&
						ProjectUtilities.CanEditColumn(project, gantt.Grid, gantt.ViewProviderResolved, project.AllTaskColumns["SuccessorsIdText"], null);

					for (int i = iniialIndex, count = _items.Count; i < count; i++)
					{
						IProjectTask taskBag = _items[i];

						GanttTaskBarGeneratorBase generator = null;
						// check current generators
						if (oldGenerators.TryGetValue(taskBag, out generator))
						{
							// Removing the reused generator from the pool keeps it from being
							// disposed below.
							oldGenerators.Remove(taskBag);
						}
						else
						{
							generator = new TypeSpecificTaskBarGenerator(this, taskBag);
						}

						_generators[taskBag] = generator;

						double minHeight = 0d;
						if (_minExtents != null)
						{
							minHeight = _minExtents[taskBag] ?? 0d;
						}

						generator.MinHeight = minHeight;
						Size s = generator.Measure(measureSize);

						// slotLength counts only the visible part: with 100 available, rows 30
						// high and offset 0.5, it runs 15, 45, 75, 105, so four rows are measured.
						slotLength += s.Height;

						if ((i == iniialIndex) &&
							(scrollOffset != 0))
						{
							slotLength -= s.Height * (scrollOffset);
						}

						_desiredExtents[taskBag] = s.Height;

						itemExtent.Width = Math.Max(s.Width, itemExtent.Width);
						// Unlike slotLength this sums full row heights, which are clamped to the
						// available size below.
						itemExtent.Height += Math.Max(s.Height, minHeight);

						// The row that crosses the bottom edge is measured before stopping, so a
						// partly visible last row still gets a bar.
						if (slotLength > availableSize.Height)
							break;
					}
				}

				// Tasks that are no longer visible lose their recorded extent and their generator.
				foreach (GanttTaskBarGeneratorBase generator in oldGenerators.Values)
				{
					_desiredExtents[generator.Task] = null;
					generator.Dispose();
				}
			}

			// Clearing the flag lets the next bar-info change request a new measure.
			_isBarInfoDirty = false;

			if (itemExtent.Width > availableSize.Width)
			{
				itemExtent.Width = availableSize.Width;
			}

			if (itemExtent.Height > availableSize.Height)
			{
				itemExtent.Height = availableSize.Height;
			}

			return itemExtent;
		}

		#region OnUnloaded

		protected internal override void OnUnloaded()
		{			
			GanttTimescaleArea gantt = this.GanttArea;

			// Mirrors the constructor: listeners come off the area and drag manager, and the null
			// property values detach the collection and min-extent listeners.
			gantt.RemoveListener(_itemsListener);
			gantt.DragManager.RemoveListener(_itemsListener);

			this.DesiredExtents = null;
			this.MinExtents = null;
			this.Items = null;
		}
		#endregion //OnUnloaded

		#region Properties

		public double ScrollPosition
		{
			get { return _scrollPosition; }
			private set
			{
				// Changes within the AreClose tolerance are ignored and do not trigger a
				// remeasure.
				if (!CoreUtilities.AreClose(value, _scrollPosition))
				{
					_scrollPosition = value;
					this.OnBarInfoChanged();
				}
			}
		}

		internal int GlobalTaskStateVersion
		{
			get { return _globalTaskStateVersion; }
		}

		public IList<IProjectTask> Items 
		{
			get { return _items; }
			private set
			{
				if (!Object.ReferenceEquals(_items, value))
				{
					// The listener moves from the old collection to the new one when either
					// supports change notifications.
					if (_items is ISupportPropertyChangeNotifications)
					{
						((ISupportPropertyChangeNotifications)_items).RemoveListener(_itemsListener);
					}

					_items = value;

					if (_items is ISupportPropertyChangeNotifications)
					{
						((ISupportPropertyChangeNotifications)_items).AddListener(_itemsListener, true);
					}

					this.OnBarInfoChanged();
				}
			}
        }

		private ExtentTracker<IProjectTask> DesiredExtents
		{
			get { return _desiredExtents; }
			set
			{
				if (!Object.ReferenceEquals(value, _desiredExtents))
				{
					_desiredExtents = value;
				}
			}
		}

		private ExtentTracker<IProjectTask> MinExtents
		{
			get { return _minExtents; }
			set
			{
				if (!Object.ReferenceEquals(value, _minExtents))
				{
					// The old and new trackers go to ManageListenerHelper together with the shared
					// listener before bar info is flagged as changed.
					ScheduleUtilities.ManageListenerHelper(ref _minExtents, value, _itemsListener, true);

					this.OnBarInfoChanged();
				}
			}
        }

		internal GanttTimescaleArea GanttArea
		{
			get { return this.Control as GanttTimescaleArea; }
        }
        #endregion //Properties

        #region Public Properties
        /// <summary>
		/// Gets <see cref="ProjectView"/> that this generator is operating on. In calculations, this instance
		/// is used to find tasks based on levels applied in the view.
		/// </summary>
		public ProjectView View
		{
			get { return _view; }
        }

        #endregion Public Properties

        /// <summary>
        /// Bumps the version that GlobalTaskStateVersion reports, then marks bar info dirty so
        /// every bar is remeasured.
        /// </summary>
        private void BumpGlobalTaskStateVersion()
        {
            _globalTaskStateVersion++;
            this.OnBarInfoChanged();
        }

        #region Methods

        #region Private Methods

        internal void OnBarInfoChanged()
		{
			// Coalesces changes: only the first call after a measure pass invalidates and bumps
			// the task bar version of VisibleRowsManager; later calls wait for MeasureOverride to
			// reset the flag.
			if (!_isBarInfoDirty)
			{
				_isBarInfoDirty = true;
				this.InvalidateMeasure();

				((GanttTimescaleArea)this.Control).VisibleRowsManager.BumpTaskBarVersion();
			}
		}

		private void OnSubObjectPropertyChanged(object dataItem, string propertyName, object extraInfo)
		{
			// A collection change on the items, or any notification from the min-extent tracker,
			// alters which rows exist or how high they are.
			if (extraInfo is NotifyCollectionChangedEventArgs &&
				dataItem == _items)
			{
				OnBarInfoChanged();

				return;
			}

			if (dataItem == _minExtents)
			{
				OnBarInfoChanged();

				return;
			}

			if (dataItem == this.Control)
			{
				var gantt = this.Control as GanttTimescaleArea;

				switch (propertyName)
				{
					case "Project":
						VerifyProject();
						break;
					case "TaskBarRoundingBehavior":
					case "TaskBarHeight":
					case "LocalTimeZoneToken":
					case "TaskRowUnderMouse":
					case "TaskDependencyLineType":
						InvalidateMeasure();
						break;
					// These settings change the state of every bar at once, so a version bump is
					// used instead of a plain remeasure.
					case "AreCriticalTasksHighlighted":
					case "IsSlackVisible":
					case "AreSummaryTasksVisible":
						BumpGlobalTaskStateVersion();
						break;
					// Re-reading the area's properties routes them through the setters, which swap
					// listeners and mark bar info changed.
					case "GridRowDesiredExtents":
						this.MinExtents = gantt.GridRowDesiredExtents;
						break;
					case "Items":
						this.Items = gantt.Items;
						break;
					case "VerticalScrollOffset":
						this.ScrollPosition = gantt.VerticalScrollOffset;
						break;
					case "View":
						VerifyView();
						break;
				}
				return;
			}

			if (dataItem is Project)
			{
				switch (propertyName)
				{
					
					case "TaskSettings":
					case "IsReadOnly":
						InvalidateMeasure();
						return;

				}
			}
			else if (dataItem is ProjectTaskSettings)
			{
				switch (propertyName)
				{
					case "AllowDragTask":
					case "AllowDragMilestone":
					case "AllowDragSummary":
					case "AllowDragPercentComplete":
					case "AllowDragDeadline":
					case "AllowResizeTask":
					case "AllowResizeSummary":
						InvalidateMeasure();
						return;

				}
			}
			else if (dataItem is GanttTaskBarDragManager)
			{
				switch (propertyName)
				{
					case "DragInfo":
						InvalidateMeasure();
						return;
				}
			}
		}

		#region PropertyChangeListener Callbacks
		/// <summary>
		/// Static form expected by PropertyChangeListener; it forwards to the owner's instance
		/// handler.
		/// </summary>
		private static void OnSubObjectPropertyChanged(GanttRowTaskGenerator owner, object dataItem, string propertyName, object extraInfo)
		{
			owner.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);
		}
		#endregion //PropertyChangeListener Callbacks

		private void VerifyProject()
		{
			var gantt = this.Control as GanttTimescaleArea;
			var project = gantt == null ? null : gantt.Project;
			// Only a different project instance moves the listener and triggers a remeasure.
			if (!Object.ReferenceEquals(_project, project))
			{
				ScheduleUtilities.ManageListenerHelper(ref _project, project, _itemsListener, true);
				this.InvalidateMeasure();
			}
		}

		private void VerifyView()
		{
			var gantt = this.Control as GanttTimescaleArea;
			ProjectView view = gantt == null ? null : gantt.View;
			// A new view instance moves the listener and bumps the global version, since
			// calculations look up tasks through the view.
			if (!Object.ReferenceEquals(_view, view))
			{
				ScheduleUtilities.ManageListenerHelper(ref _view, view, _itemsListener, true);

				this.BumpGlobalTaskStateVersion();
			}
		}
		#endregion //Private Methods

		#endregion //Methods
	}
}
