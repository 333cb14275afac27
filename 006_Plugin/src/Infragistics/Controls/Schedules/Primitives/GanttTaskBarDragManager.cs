/*
 * Drives drag gestures on a Gantt timescale area: moving or resizing a task bar, moving a
 * deadline, changing percent complete, or dragging a dependency link from one task's start or
 * finish to another task. BeginDrag screens the pressed element and area, builds a tooltip, a
 * cursor helper and a drag-info object, and InitiateDragHelper stores it in DragInfo, hooks the
 * area's mouse events and captures the mouse. Every mouse move, and every auto-scroll timer tick,
 * goes through ProcessDrag, which clamps the point, turns it into a date or a candidate
 * dependency, and sets TargetDateTime or TargetDependency. Changes to those two properties refresh
 * the tooltip through VerifyInfoTipContent. Mouse up, lost capture or cancellation reach EndDrag,
 * which clears the shared state first and then writes the result to the task and raises the
 * completion event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Collections;
using Infragistics.Controls.Primitives;
// using Infragistics.Controls.Menus.Primitives; (no library holds this namespace; nothing the file uses lives there)

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Holds at most one active drag at a time in DragInfo; a null DragInfo means no drag is
	/// running, and every entry point checks or resets it.
	/// </summary>
	internal class GanttTaskBarDragManager : Infragistics.PropertyChangeNotifierExtended
	{
		#region Member Variables

		/// <summary>
		/// The area whose coordinates, date conversions, mouse events and capture every drag uses;
		/// set once by the constructor.
		/// </summary>
		private GanttTimescaleArea _timescaleArea;
		/// <summary>
		/// Backing field of TargetDateTime, a local-time display date, not the UTC value written to
		/// the task.
		/// </summary>
		private DateTime? _targetDateTime;
		private DragOperationInfoBase _dragInfo;
		/// <summary>
		/// Backing field of TargetDependency; the dependency is only built here, and is added to
		/// the task only in EndDrag.
		/// </summary>
		private ProjectTaskDependency _targetDependency;
		private Point _targetPoint;

		#endregion //Member Variables

		#region Constructor

		internal GanttTaskBarDragManager(GanttTimescaleArea timescaleArea)
		{
			_timescaleArea = timescaleArea;
		}

		#endregion //Constructor

		#region Events

		#region OnSubObjectPropertyChanged

		/// <summary>
		/// Only notifications whose sender is the manager itself are inspected, so tooltip
		/// refreshes follow TargetDateTime and TargetDependency changes; changes to DragInfo or
		/// TargetPoint do not refresh the tooltip.
		/// </summary>
		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (sender == this)
			{
				switch (property)
				{
					case "TargetDateTime":
					case "TargetDependency":
						this.VerifyInfoTipContent();
						break;
				}
			}

			base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}

		#endregion //OnSubObjectPropertyChanged

		#endregion //Events

		#region Properties

		#region DragInfo

		/// <summary>
		/// The state of the running drag; only InitiateDragHelper sets it and only EndDrag clears
		/// it, and the other methods compare references to it to detect that a drag ended while
		/// they ran.
		/// </summary>
		internal DragOperationInfoBase DragInfo
		{
			get { return _dragInfo; }
			private set { this.SetField(ref _dragInfo, value, "DragInfo"); }
		} 

		#endregion //DragInfo

		#region TargetDateTime

		/// <summary>
		/// The constrained date shown to the user in the local time zone, set by the task bar
		/// ProcessDrag; it becomes null when the pointer has no date or the drag would not produce
		/// a change.
		/// </summary>
		internal DateTime? TargetDateTime
		{
			get { return _targetDateTime; }
			private set { this.SetField(ref _targetDateTime, value, "TargetDateTime"); }
		} 

		#endregion //TargetDateTime

		#region TargetDependency

		/// <summary>
		/// The dependency the drop would create, or null when the pointer is not over a valid link
		/// target.
		/// </summary>
		internal ProjectTaskDependency TargetDependency
		{
			get { return _targetDependency; }
			set { this.SetField(ref _targetDependency, value, "TargetDependency"); }
		} 

		#endregion //TargetDependency

		#region TargetPoint

		/// <summary>
		/// The last unclamped pointer position in timescale area coordinates, taken from the drag
		/// info after each ProcessDrag.
		/// </summary>
		internal Point TargetPoint
		{
			get { return _targetPoint; }
			set { this.SetField(ref _targetPoint, value, "TargetPoint"); }
		} 

		#endregion //TargetPoint

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region BeginDrag

		/// <summary>
		/// Maps the allowed area flag to one of the two private overloads; returns false without
		/// touching any state when the task or timescale is missing or the area is None or
		/// unrecognised, so the link overload relies on this timescale check.
		/// </summary>
		internal bool BeginDrag(GanttTaskPresenterBase sourceElement, AllowedGanttTaskDragAreaTypes areaType, Point sourceElementPoint, bool isForAutomationPeer = false)
		{
			IProjectTask sourceTask = sourceElement.Task;

			TimescaleBase timescale = _timescaleArea.Timescale;
			if (sourceTask == null || timescale == null)
				return false;

			// Move, percent and resize areas go to the task bar overload; the two link areas go to
			// the dependency overload with the matching start or finish end.
			switch (areaType)
			{
				case AllowedGanttTaskDragAreaTypes.None:
					return false;
				case AllowedGanttTaskDragAreaTypes.MoveTaskBar:
					return this.BeginDrag(sourceElement, GanttTaskDragAreaType.MoveTaskBar, sourceElementPoint, isForAutomationPeer);
				case AllowedGanttTaskDragAreaTypes.ChangePercentComplete:
					return this.BeginDrag(sourceElement, GanttTaskDragAreaType.ChangePercentComplete, sourceElementPoint, isForAutomationPeer);
				case AllowedGanttTaskDragAreaTypes.ResizeTaskBarEnd:
					return this.BeginDrag(sourceElement, GanttTaskDragAreaType.ResizeTaskBarEnd, sourceElementPoint, isForAutomationPeer);
				case AllowedGanttTaskDragAreaTypes.StartLink:
					return this.BeginDrag(sourceElement, GanttTaskDependencyDragAreaType.Start, sourceElementPoint,isForAutomationPeer);
				case AllowedGanttTaskDragAreaTypes.FinishLink:
					return this.BeginDrag(sourceElement, GanttTaskDependencyDragAreaType.Finish, sourceElementPoint, isForAutomationPeer);
				default:
					return false;
			}
		}

		/// <summary>
		/// Starts a dependency link drag. Unlike the task bar overload, it raises no starting event
		/// and does not mark the source element as the drag source; the link is only evaluated as
		/// the pointer moves.
		/// </summary>
		private bool BeginDrag(GanttTaskPresenterBase sourceElement, GanttTaskDependencyDragAreaType areaType, Point sourceElementPoint, bool isForAutomationPeer)
		{
			IProjectTask sourceTask = sourceElement.Task;
			XamGantt gantt = _timescaleArea.Gantt;

			if (gantt == null)
				return false;

			// get the information needed to prime the drag operation
			//
			if (!PresentationUtilities.Focus(gantt))
				return false;

			// The press point in timescale area coordinates; its date becomes the drag's
			// mouse-down date and the point seeds CurrentPoint.
			Point sourceElementPoint_TaskArea = sourceElement.TransformToVisual(_timescaleArea).Transform(sourceElementPoint);
			DateTime? currentDate = _timescaleArea.GetPosition(sourceElementPoint_TaskArea.X);

			// build a tooltip rect that spans the entire row of the task
			// this is in the coordinate system of the timescale area
			ItemPosition? taskPosition = _timescaleArea.VisibleRowsManager.GetRowPosition(sourceTask);
			// Stays empty when the task row is not among the visible rows, so the tooltip then has
			// no row rectangle to avoid.
			Rect toolTipRelativeRect = Rect.Empty;
			if (taskPosition != null)
			{
				// Row positions are in root panel coordinates, so the row start is mapped into the
				// timescale area; for example a row starting at 120 in a panel offset by 30 gives
				// a top of 150, and the rectangle spans the full area width and the row height.
				double taskRowTop = _timescaleArea.ContentLayerManager.RootPanel.TransformToVisual(_timescaleArea).Transform(new Point(0, taskPosition.Value.Start)).Y;
				toolTipRelativeRect = new Rect(0, taskRowTop, _timescaleArea.ActualWidth, taskPosition.Value.Extent);
			}

			// prepare information for the target tooltip to be shown to the user
			//
			string toolTipTitle = areaType == GanttTaskDependencyDragAreaType.Start ? "TaskBarDragDependencyToolTip_StartTitle" : "TaskBarDragDependencyToolTip_FinishTitle";
			GanttTaskDependencyDragToolTipPresenter toolTipPresenter = new GanttTaskDependencyDragToolTipPresenter
			{
				SourceTask = sourceTask,
				SourceLabel = Project.GetString(areaType == GanttTaskDependencyDragAreaType.Start ? "TaskBarDragDependencyToolTip_FromStartLabel" : "TaskBarDragDependencyToolTip_FromFinishLabel"),
				SourceAreaType = areaType,
				SourceTaskIdText = Project.GetString("TaskBarDragDependencyToolTip_TaskId", sourceTask.Id),
				TargetLabel = Project.GetString("TaskBarDragDependencyToolTip_ToUnknownLabel"),
				Title = Project.GetString(toolTipTitle)
			};

			// The link tooltip sits left of the row rectangle and above the pointer, starting at
			// the press point.
			InfoTipHelper toolTip = new InfoTipHelper(toolTipPresenter, _timescaleArea, _timescaleArea.RootPanel, toolTipRelativeRect, sourceElementPoint_TaskArea, InfoTipPlacement.LeftOfExclusionAndAboveMouse);

			// hook up the drag cursors
			//
			CustomCursorHelper cursorHelper = new CustomCursorHelper(this._timescaleArea, true);
			// A cursor helper is created even for automation drags because EndDrag clears it
			// unconditionally; only the cursor states are skipped.
			if (!isForAutomationPeer)
			{
				// The cursor states come from the allowed drag states for the link end being
				// dragged.
				GanttCursors.InitializeCursorHelper(ProjectUtilities.GetAllowableTaskDragStates(areaType), cursorHelper);
			}

			// prepare the drag operation info
			//
			TaskLinkDragOperationInfo newDragInfo = new TaskLinkDragOperationInfo(
				areaType,
				this,
				gantt,
				sourceTask,
				sourceElement,
				sourceElementPoint,
				currentDate,
				toolTip,
				toolTipPresenter,
				this._timescaleArea.LocalTimeZoneToken,
				cursorHelper,
				isForAutomationPeer);

			// call our helper method to try and initiate the drag operation
			//
			return InitiateDragHelper(sourceElement, sourceElementPoint_TaskArea, newDragInfo);
		}

		/// <summary>
		/// Starts a task bar drag. dragType is what the starting, dragging and completed events
		/// report, while dragTypeInternal decides which date the pointer drives and which value
		/// EndDrag writes; the visibility flags choose which fields the tooltip shows.
		/// </summary>
		private bool BeginDrag(GanttTaskPresenterBase sourceElement, GanttTaskDragAreaType areaType, Point sourceElementPoint, bool isForAutomationPeer)
		{
			#region Pre-screening

			IProjectTask sourceTask = sourceElement.Task;
			ProjectTaskStates sourceTaskStates = sourceElement.TaskStates;

			TimeSpan breakDuration = TimeSpan.Zero;

			// Every accepted branch below assigns both drag types; every other path returns false
			// before they are read.
			GanttTaskBarDragOperation dragType;
			GanttTaskBarDragOperation dragTypeInternal;

			Visibility taskStartVisibility = Visibility.Collapsed;
			Visibility taskFinishVisibility = Visibility.Collapsed;
			Visibility taskDeadlineVisibility = Visibility.Collapsed;
			Visibility taskCompleteThroughVisibility = Visibility.Collapsed;
			Visibility taskDurationVisibility = Visibility.Collapsed;

			// be very paranoid to ensure that the area the user clicked actually
			// is able to perform the desired operation
			//
			if (sourceElement is GanttTaskDeadlinePresenter)
			{
				// A deadline marker can only be moved.
				if (areaType != GanttTaskDragAreaType.MoveTaskBar)
					return false;

				dragType = dragTypeInternal = GanttTaskBarDragOperation.MoveDeadline;

				taskDeadlineVisibility = Visibility.Visible;

				taskStartVisibility =
				taskFinishVisibility =
				taskCompleteThroughVisibility =
				taskDurationVisibility = Visibility.Collapsed;
			}
			else if (sourceElement is GanttTaskProgressPresenter)
			{
				// A progress element can only change percent complete.
				if (areaType != GanttTaskDragAreaType.ChangePercentComplete)
					return false;

				dragType = dragTypeInternal = GanttTaskBarDragOperation.ChangePercentComplete;

				taskCompleteThroughVisibility = Visibility.Visible;

				taskStartVisibility =
				taskFinishVisibility =
				taskDeadlineVisibility =
				taskDurationVisibility = Visibility.Collapsed;
			}
			else if (sourceElement is GanttTaskPresenter)
			{
				// Start and finish are shown by default for bars; each branch below hides what
				// does not apply.
				taskDeadlineVisibility = Visibility.Collapsed;

				taskStartVisibility = 
				taskFinishVisibility = Visibility.Visible;

				// A task whose start is a placeholder can only be moved, and only its start
				// changes.
				if ((sourceTaskStates & ProjectTaskStates.PlaceholderStart) == ProjectTaskStates.PlaceholderStart)
				{
					if (areaType != GanttTaskDragAreaType.MoveTaskBar)
						return false;

					dragType = dragTypeInternal = GanttTaskBarDragOperation.MoveStartOnly;

					taskFinishVisibility = Visibility.Collapsed;
				}
				else if ((sourceTaskStates & ProjectTaskStates.PlaceholderFinish) == ProjectTaskStates.PlaceholderFinish)
				{
					if (areaType != GanttTaskDragAreaType.MoveTaskBar)
						return false;

					dragType = dragTypeInternal = GanttTaskBarDragOperation.MoveFinishOnly;

					taskStartVisibility = Visibility.Collapsed;
				}
				else if (sourceTask.IsMilestone)
				{
					if (areaType != GanttTaskDragAreaType.MoveTaskBar)
						return false;

					dragTypeInternal = GanttTaskBarDragOperation.MoveFinishOnly;
					dragType = GanttTaskBarDragOperation.MoveTask;

					taskStartVisibility = Visibility.Collapsed;
				}
				else
				{
					switch (areaType)
					{
						case GanttTaskDragAreaType.MoveTaskBar:
							dragType = GanttTaskBarDragOperation.MoveTask;
							// In a project scheduled from finish, moving the bar drives the finish
							// date; otherwise, including when the task has no project, it drives
							// the start.
							if (sourceTask.Project != null && !sourceTask.Project.IsScheduledFromStart)
								dragTypeInternal = GanttTaskBarDragOperation.MoveFinishOnly;
							else
								dragTypeInternal = GanttTaskBarDragOperation.MoveStartOnly;
							break;
						case GanttTaskDragAreaType.ChangePercentComplete:
							// Percent complete on a normal bar shows only the complete-through
							// date.
							taskFinishVisibility = taskStartVisibility = taskDurationVisibility = Visibility.Collapsed;
							taskCompleteThroughVisibility = Visibility.Visible;
							dragType = dragTypeInternal = GanttTaskBarDragOperation.ChangePercentComplete;
							break;
						case GanttTaskDragAreaType.ResizeTaskBarEnd:
							// Resizing keeps the start fixed, so the tooltip shows finish and
							// duration instead.
							taskStartVisibility = Visibility.Collapsed;
							taskDurationVisibility = Visibility.Visible;
							dragType = dragTypeInternal = GanttTaskBarDragOperation.ResizeTask;
							break;
						default:
							return false;
					}

					// The calendar span of the bar, used in the tooltip to move the opposite end
					// with the dragged one; it needs both calculated dates and stays zero for
					// deadlines, progress elements, placeholders and milestones, which makes
					// VerifyInfoTipContent leave the opposite end alone.
					breakDuration = sourceTask.CalculatedFinish.Value.Subtract(sourceTask.CalculatedStart.Value);
				}
			}
			else
			{
				// we should not encounter other element types - this file is confined
				// to the task bar area so it should be impossible to hit a different element type
				//
				return false;
			}

			#endregion //Pre-Screening

			#region Initialize Common State

			// ensure the gantt is the current focus to receive key events, etc.
			XamGantt gantt = _timescaleArea.Gantt;
			if (gantt == null)
				return false;

			// raise the event that asks the user if we can perform this drag operation
			//
			GanttTaskBarDragStartingEventArgs startingArgs = new GanttTaskBarDragStartingEventArgs(sourceTask, dragType);
			gantt.OnTaskBarDragStarting(startingArgs);
			if (startingArgs.Cancel)
				return false;

			// Focus is required so the gantt receives keyboard input during the drag; failure
			// aborts it.
			if (!PresentationUtilities.Focus(gantt))
				return false;

			// get the information needed to prime the drag operation
			//
			Point sourceElementPoint_TaskArea = sourceElement.TransformToVisual(_timescaleArea).Transform(sourceElementPoint);
			DateTime? currentDate = _timescaleArea.GetPosition(sourceElementPoint_TaskArea.X);

			// build a tooltip rect that spans the entire row of the task
			// this is in the coordinate system of the timescale area
			ItemPosition? taskPosition = _timescaleArea.VisibleRowsManager.GetRowPosition(sourceTask);
			Rect toolTipRelativeRect = Rect.Empty;
			if (taskPosition != null)
			{
				double taskRowTop = _timescaleArea.ContentLayerManager.RootPanel.TransformToVisual(_timescaleArea).Transform(new Point(0, taskPosition.Value.Start)).Y;
				toolTipRelativeRect = new Rect(0, taskRowTop, this._timescaleArea.ActualWidth, taskPosition.Value.Extent);
			}

			// we need to create a separate instance of our preview control
			// because we can't base it directly on the element the user clicked
			//
			GanttTaskPresenterBase taskPreviewElement = sourceElement.CloneForDragOperation();

			taskPreviewElement.IsHitTestVisible = false;
			taskPreviewElement.TaskAdornmentVisibility = Visibility.Collapsed;

			// Binds the clone's progress extent to its own width so the preview draws progress
			// across its full width without depending on the source element.
			if (taskPreviewElement is GanttTaskProgressPresenter)
			{
				// kind of a hack, we could derive from the element and try and store the
				// actual source element reference (let's not overkill until we need it)
				//
				((GanttTaskProgressPresenter)taskPreviewElement).SetBinding(
					GanttTaskProgressPresenter.ProgressExtentProperty,
					new Binding { Path = new PropertyPath("ActualWidth"), RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
			}

			// check if the task has a bar shape
			// we will have a width of null in all other cases
			//
			GanttTaskContentPositionInfo positionInfo = sourceElement.PositionInfo;
			// Only elements with position info take part; a width limit is applied only when there
			// is no middle bar.
			if (positionInfo != null)
			{
				// determine if the task has a mid-bar shape or start and finish
				// end caps - if the latter, limit our preview to the smaller width
				// of the end caps
				//
				Rect middleBarPosition = positionInfo.MiddleBarPosition;
				if (middleBarPosition.IsEmpty)
				{
					Rect leftShapePosition = positionInfo.LeftShapePosition;
					bool tookLeftCap = leftShapePosition.IsEmpty,
						tookRightCap = positionInfo.RightShapePosition.IsEmpty;

					// When exactly one of the two cap rectangles is empty, the preview is limited
					// to the width of the other cap and aligned left; for example an empty left
					// cap and a 12 wide right cap give a max width of 12.
					if (tookLeftCap != tookRightCap)
					{
						taskPreviewElement.MaxWidth =
							(positionInfo.LeftShapePosition.IsEmpty ? positionInfo.RightShapePosition : positionInfo.LeftShapePosition).Width;

						taskPreviewElement.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
					}
				}
			}

			// prepare information for the target tooltip to be shown to the user
			//
			string toolTipTitle;
			// The checks run in this order, so a deadline wins over everything and a milestone
			// title wins over a summary title for the same task.
			if (dragType == GanttTaskBarDragOperation.MoveDeadline)
			{
				toolTipTitle = "TaskBarDragToolTip_DeadlineTitle";
			}
			else if (sourceElement is GanttTaskProgressPresenter)
			{
				toolTipTitle = "TaskBarDragToolTip_ProgressTitle";
			}
			else if (sourceTask.IsMilestone)
			{
				toolTipTitle = "TaskBarDragToolTip_MilestoneTitle";
			}
			else if ((sourceTaskStates & ProjectTaskStates.ProjectSummary) == ProjectTaskStates.ProjectSummary)
			{
				toolTipTitle = "TaskBarDragToolTip_ProjectSummaryTitle";
			}
			else if ((sourceTaskStates & ProjectTaskStates.Summary) == ProjectTaskStates.Summary)
			{
				toolTipTitle = "TaskBarDragToolTip_SummaryTitle";
			}
			else
			{
				toolTipTitle = "TaskBarDragToolTip_TaskTitle";
			}

			// The tooltip starts from the task's current values; ManualStart, ManualFinish and
			// ManualDuration must have values here.
			GanttTaskDragToolTipPresenter toolTipPresenter = new GanttTaskDragToolTipPresenter
			{
				Task = sourceTask,
				TaskStates = sourceTaskStates,
				TaskStart = sourceTask.ManualStart.Value,
				TaskFinish = sourceTask.ManualFinish.Value,
				TaskDeadline = sourceTask.Deadline,
				TaskPreviewElement = taskPreviewElement,
				DragOperation = dragType,
				Title = Project.GetString(toolTipTitle),
				ComputedTaskDeadlineVisibility = taskDeadlineVisibility,
				ComputedTaskFinishVisibility = taskFinishVisibility,
				ComputedTaskStartVisibility = taskStartVisibility,
				ComputedTaskCompleteThroughVisibility = taskCompleteThroughVisibility,
				ComputedTaskDurationVisibility = taskDurationVisibility,
				TaskDuration = sourceTask.ManualDuration.Value,
				TaskCompleteThrough = sourceTask.CompleteThrough
			};

			// The task bar tooltip sits above the row rectangle and left of the pointer, the
			// reverse of the link tooltip placement.
			InfoTipHelper toolTip = new InfoTipHelper(toolTipPresenter, this._timescaleArea, _timescaleArea.RootPanel, toolTipRelativeRect, sourceElementPoint_TaskArea, InfoTipPlacement.AboveExclusionAndLeftOfMouse);

			// hook up the drag cursors
			//
			CustomCursorHelper cursorHelper = new CustomCursorHelper(this._timescaleArea, true);
			if (!isForAutomationPeer)
			{
				// Cursor states for bars are keyed by the drag area itself.
				GanttCursors.InitializeCursorHelper(areaType, cursorHelper);
			}

			// Marks the element as the drag source; EndDrag clears this before applying the
			// result.
			sourceElement.IsDragSource = true;

			// prepare the drag operation info
			//
			TaskBarDragOperationInfo newDragInfo = new TaskBarDragOperationInfo(
				this,
				gantt,
				sourceTask,
				sourceElement,
				sourceElementPoint,
				sourceElement.ActualWidth,
				dragType,
				dragTypeInternal,
				currentDate,
				toolTip,
				toolTipPresenter,
				breakDuration,
				this._timescaleArea.LocalTimeZoneToken,
				cursorHelper,
				isForAutomationPeer,
				sourceElementPoint_TaskArea.Y);

			// call our helper method to try and initiate the drag operation
			//
			return InitiateDragHelper(sourceElement, sourceElementPoint_TaskArea, newDragInfo);

			#endregion //Initialize Common State
		}

		#endregion //BeginDrag

		#region CancelDrag

		/// <summary>
		/// Ends the drag as cancelled and releases capture; also used when a dragging handler
		/// cancels.
		/// </summary>
		internal void CancelDrag()
		{
			this.EndDrag(true, true);
		} 

		#endregion //CancelDrag

		#region PerformAutomationDrag

		/// <summary>
		/// Runs a whole drag without the mouse: it begins an automation drag, which skips cursors,
		/// tooltip display and scroll timers, moves the press point by the given deltas, processes
		/// one drag step and commits. For example a press at 10,5 in an element 200 to the right
		/// gives 210,5, and a delta of 40,0 processes 250,5.
		/// </summary>
		internal bool PerformAutomationDrag(
			GanttTaskPresenterBase sourceElement,
			AllowedGanttTaskDragAreaTypes areaType,
			Point mouseDownPoint,
			double deltaX,
			double deltaY)
		{
			GeneralTransform transformToRoot;
			bool foundTransform = PresentationUtilities.TryTransformToRoot(
				sourceElement,
				this._timescaleArea,
				out transformToRoot);

			// Fails before any drag starts when the element cannot be mapped into the timescale
			// area.
			if (!foundTransform)
			{
				return false;
			}

			if (!this.BeginDrag(sourceElement, areaType, mouseDownPoint, true))
			{
				return false;
			}

			Point rootCenterSource = transformToRoot.Transform(mouseDownPoint);
			rootCenterSource.X += deltaX;
			rootCenterSource.Y += deltaY;

			var dragInfo = this.DragInfo;

			this.ProcessDrag(dragInfo, rootCenterSource);

			// ProcessDrag can cancel the drag through a dragging handler, which clears DragInfo;
			// ending again only happens while the same drag is still active, and the method still
			// reports success.
			if (this.DragInfo == dragInfo)
			{
				this.EndDrag(false, true);
			}

			return true;
		}

		#endregion //PerformAutomationDrag

		#endregion //Public Methods

		#region Private Methods

		#region AdjustBarDragDateBeforeRounding

		/// <summary>
		/// Turns the pointer date into the date of the edge being dragged, because the bar was
		/// grabbed somewhere inside it. With one hour per pixel and a 100 wide bar grabbed at x 30,
		/// a finish drag adds 70 hours and a start or deadline drag subtracts 30 hours. Other drag
		/// types keep the pointer date; the input must not be null.
		/// </summary>
		private DateTime? AdjustBarDragDateBeforeRounding(TaskBarDragOperationInfo dragInfo, DateTime? currentPointDate)
		{
			switch (dragInfo.DragTypeInternal)
			{
				case GanttTaskBarDragOperation.MoveFinishOnly:
					currentPointDate = currentPointDate.Value.Add(TimeSpan.FromTicks((long)((dragInfo.SourceElementExtent - dragInfo.SourceElementPoint.X) * _timescaleArea.PreferredTicksPerPixel)));
					break;
				case GanttTaskBarDragOperation.MoveStartOnly:
				case GanttTaskBarDragOperation.MoveDeadline:
					currentPointDate = currentPointDate.Value.Add(TimeSpan.FromTicks(-(long)(dragInfo.SourceElementPoint.X * (double)_timescaleArea.PreferredTicksPerPixel)));
					break;
			}

			return currentPointDate;
		}

		#endregion //AdjustBarDragDateBeforeRounding

		#region ConstrainDragBarDate

		/// <summary>
		/// Keeps a local date inside the task's bounds for the drag type: a resize finish cannot go
		/// before the earlier of the start and its day-rounded value, and a percent date is clamped
		/// between start and finish, using day-rounded bounds when it is the display date. Task
		/// dates are converted from UTC to the local zone before comparing; other drag types pass
		/// through unchanged.
		/// </summary>
		private DateTime? ConstrainDragBarDate(
			TaskBarDragOperationInfo dragInfo,
			DateTime? localDate,
			IProjectTask task,
			bool isDisplayDate)
		{
			switch (dragInfo.DragTypeInternal)
			{
				case GanttTaskBarDragOperation.ResizeTask:
					DateTime? taskTimeLineStart = _timescaleArea.RoundToDays(task.CalculatedStart, false);
					if (taskTimeLineStart.HasValue)
					{
						localDate = ScheduleUtilities.Max(
												localDate.Value,
												ScheduleUtilities.ConvertFromUtc(dragInfo.LocalTimeZoneToken, ScheduleUtilities.Min(taskTimeLineStart.Value, task.CalculatedStart.Value)));
					}

					break;
				case GanttTaskBarDragOperation.ChangePercentComplete:
					DateTime? taskStart = task.CalculatedStart;
					DateTime? taskFinish = task.CalculatedFinish;

					if (isDisplayDate)
					{
						taskStart = _timescaleArea.RoundToDays(taskStart, false);
						taskFinish = _timescaleArea.RoundToDays(taskFinish, true);
					}

					if (taskStart.HasValue)
					{
						localDate = ScheduleUtilities.Max(localDate.Value, ScheduleUtilities.ConvertFromUtc(dragInfo.LocalTimeZoneToken, taskStart.Value));
					}

					if (taskFinish.HasValue)
					{
						localDate = ScheduleUtilities.Min(localDate.Value, ScheduleUtilities.ConvertFromUtc(dragInfo.LocalTimeZoneToken, taskFinish.Value));
					}
					break;
			}

			return localDate;
		}

		#endregion //ConstrainDragBarDate

		#region EndDrag

		/// <summary>
		/// Tears down the drag in an order that matters: handlers are unhooked before releasing
		/// capture so the lost-capture handler cannot re-enter as a cancel, timers stop, the
		/// targets are read and then cleared while DragInfo is already null so the resulting
		/// tooltip refresh does nothing, and only then is the result applied.
		/// </summary>
		private void EndDrag(bool cancel, bool releaseCapture)
		{
			var originalDragInfo = this.DragInfo;
			// Repeated calls, such as lost capture after a mouse up, find no drag and return.
			if (originalDragInfo == null)
				return;

			this.HookEvents(false);

			// The lost-capture path passes false because capture is already gone.
			if (releaseCapture)
				_timescaleArea.ReleaseMouseCapture();

			originalDragInfo.StopTimers();

			DateTime? targetDateTime = this.TargetDateTime;
			ProjectTaskDependency targetDependency = this.TargetDependency;

			this.DragInfo = null;
			this.TargetDateTime = null;
			this.TargetDependency = null;

			originalDragInfo.InfoTip.Dispose();
			originalDragInfo.CursorHelper.Clear();

			if (originalDragInfo is TaskBarDragOperationInfo)
			{
				this.EndDrag(cancel, (TaskBarDragOperationInfo)originalDragInfo, targetDateTime);
			}
			else if (originalDragInfo is TaskLinkDragOperationInfo)
			{
				this.EndDrag(cancel, (TaskLinkDragOperationInfo)originalDragInfo, targetDependency);
			}
		}

		/// <summary>
		/// Commits a link only when not cancelled and a dependency was found; the dependency is
		/// added to the source task's successors and the completion event is raised only in that
		/// case, so a cancelled link drag raises nothing.
		/// </summary>
		private void EndDrag(bool cancel, TaskLinkDragOperationInfo dragInfo, ProjectTaskDependency dependency)
		{
			if (!cancel && dependency != null)
			{
				ProjectTask task = dragInfo.SourceTask as ProjectTask;
				task.Successors.Add(dependency);

				XamGantt gantt = _timescaleArea.Gantt;
				if (gantt != null)
					gantt.OnTaskDependencyDragCompletedInternal(new GanttTaskDependencyDragCompletedEventArgs(dependency));
			}
		}

		/// <summary>
		/// Applies the committed date held in the drag info's NewDateTime rather than the display
		/// date, and raises the completed event in every case, with the cancelled flag set when the
		/// drag was cancelled or produced no date.
		/// </summary>
		private void EndDrag(bool cancel, TaskBarDragOperationInfo dragInfo, DateTime? targetDate)
		{
			targetDate = dragInfo.NewDateTime;

			bool result = !cancel && targetDate != null;

			IProjectTask task = dragInfo.SourceTask;

			// finally clear the source element from the drag state - this resets the preview
			// icon, plus any other handlers that may have subscribed to the change
			//
			dragInfo.SourceElement.ClearValue(GanttTaskPresenterBase.IsDragSourcePropertyKey);

			if (result == true)
			{
				// apply the change - the reason we don't share this logic with the gantt
				// view here is that the dragging logic is too specialized - we are able
				// to make assumptions that the gantt view can't when dragging
				//
				Project project = task.Project;
				// Drag dates are local; task dates are stored in UTC.
				DateTime utcTargetDate = ScheduleUtilities.ConvertToUtc(dragInfo.LocalTimeZoneToken, targetDate.Value);

				TimeZoneToken projectCalculationTimeZoneToken;

				switch (dragInfo.DragTypeInternal)
				{
					case GanttTaskBarDragOperation.MoveDeadline:
						task.Deadline = utcTargetDate;
						break;
					case GanttTaskBarDragOperation.MoveStartOnly:
						task.ManualStart = utcTargetDate;
						break;
					case GanttTaskBarDragOperation.MoveFinishOnly:
						// For a non-placeholder task in a project scheduled from start, the finish
						// is not written directly; the start is moved so the task keeps its total
						// duration and ends at the target finish. This is the path a milestone
						// drag takes in such a project.
						if (ProjectUtilities.GetPlaceholderState(task) == ProjectTaskStates.None && project.IsScheduledFromStart)
						{
							projectCalculationTimeZoneToken = project.CalculationTimeZoneToken;
							DateTime targetFinishDateInProjectCalendar = ScheduleUtilities.ConvertFromUtc( projectCalculationTimeZoneToken, utcTargetDate ); 

							// if the project is scheduled from start, keep the total duration of the
							// task and derive the new start from the target finish
							ProjectDuration originalDuration = task.ActualDuration;
							// Total duration is actual plus remaining, for example 2 days actual
							// and 3 remaining give 5 days, keeping the task's duration format and
							// estimated flag.
							ProjectDuration newDuration = new ProjectDuration(originalDuration.Duration.Add(task.RemainingDuration.Duration), task.DurationFormat, task.IsEstimated);

							// Subtracting in the project calculation zone lets the date calculator
							// count working time backwards from the target finish.
							DateTime? newStart = project.DateCalculator.Subtract(                                                                                     
								targetFinishDateInProjectCalendar, newDuration, task, true, false);
							task.ManualStart = ScheduleUtilities.ConvertToUtc( projectCalculationTimeZoneToken, newStart.Value );
						}
						else
						{
							task.ManualFinish = utcTargetDate;
						}

						break;
					// Percent is the working time from start to the dragged date over the
					// scheduled duration, all in the project calculation zone; dates at or before
					// the start give 0 and at or after the finish give 100.
					case GanttTaskBarDragOperation.ChangePercentComplete:
						projectCalculationTimeZoneToken = project.CalculationTimeZoneToken;
						DateTime pctDateInProjectCalendar = ScheduleUtilities.ConvertFromUtc( projectCalculationTimeZoneToken, utcTargetDate );
						DateTime startInProjectCalendar = ScheduleUtilities.ConvertFromUtc( projectCalculationTimeZoneToken, task.CalculatedStart.Value );
						DateTime finishInProjectCalendar = ScheduleUtilities.ConvertFromUtc( projectCalculationTimeZoneToken, task.CalculatedFinish.Value );
						decimal percentComplete;

						if (pctDateInProjectCalendar <= startInProjectCalendar)
						{
							percentComplete = 0m;
						}
						else if (pctDateInProjectCalendar >= finishInProjectCalendar)
						{
							percentComplete = 100m;
						}
						else
						{
							ProjectDuration? dragDuration = project.DateCalculator.Subtract(
								pctDateInProjectCalendar, startInProjectCalendar, task, true, false);

							TimeSpan returned = dragDuration.Value.Duration;

							// For example 10 working hours dragged into a task scheduled for 40
							// hours gives 25; the result is clamped to 0 through 100.
							percentComplete = ((decimal)returned.Ticks * 100m) / (decimal)task.ScheduledDuration.Duration.Ticks;

							percentComplete = Math.Max(Math.Min(percentComplete, 100m), 0m);
						}

						task.PercentComplete = percentComplete;
						break;
					case GanttTaskBarDragOperation.ResizeTask:
						// For placeholders, we should let them set the duration because their duration is
						// not really calculated and the duration that's displayed is the absolute duration,
						// not the calculated duration (as tasks have calculated duration).
						// 
						bool isPlaceholderDuration = ( ProjectUtilities.GetPlaceholderState( task ) & ProjectTaskStates.PlaceholderDuration ) == ProjectTaskStates.PlaceholderDuration;
						// A manual task without a placeholder duration gets its finish set, never
						// earlier than its calculated start; all other tasks get the working
						// duration computed during the drag.
						if ( task.IsManual && !isPlaceholderDuration )
						{
							if (utcTargetDate < task.CalculatedStart)
								utcTargetDate = task.CalculatedStart.Value;

							task.ManualFinish = utcTargetDate;
						}
						else
						{
							task.ManualDuration = dragInfo.DragDuration;
						}

						break;
				}
			}

			// trigger the completed event
			dragInfo.Gantt.OnTaskBarDragCompleted(new GanttTaskBarDragCompletedEventArgs(task, dragInfo.DragType, !result));
		}

		#endregion //EndDrag

		#region GetMiddleWorkingTime

		/// <summary>
		/// Returns the time of day at the midpoint of the working time ranges, using the default
		/// ranges when none are given. With 8 to 12 and 13 to 17 the total is 8 hours and the
		/// midpoint 4 hours, which is not past the first 4 hour block, so the result is 12:00; with
		/// 8 to 12 and 13 to 18 the remaining half hour gives 13:30. An empty list gives zero.
		/// </summary>
		private static TimeSpan GetMiddleWorkingTime(IList<TimeRange> workingTimes)
		{
			if (workingTimes == null)
				workingTimes = ProjectCalendar.DefaultWorkingTimeRanges;

			long totalWorkingTicks = 0;

			foreach (TimeRange workingTime in workingTimes)
				totalWorkingTicks += workingTime.End.Subtract(workingTime.Start).Ticks;

			long middleTime = totalWorkingTicks / 2;

			foreach (TimeRange workingTime in workingTimes)
			{
				long blockLength = workingTime.End.Subtract(workingTime.Start).Ticks;

				// if the middle point isn't here yet,
				// check the next block.
				if (middleTime > blockLength)
				{
					middleTime -= blockLength;
					continue;
				}

				// if we're here, then the middle point
				// is inside the block.
				return workingTime.Start.Add(TimeSpan.FromTicks(middleTime));				
			}

			// this point shouldn't ever be reached - 
			// it should always find a block.
			return TimeSpan.Zero;
		}

		#endregion //GetMiddleWorkingTime

		#region HookEvents

		/// <summary>
		/// Adds or removes the same three handlers; removing handlers that are not attached has no
		/// effect, so EndDrag can unhook unconditionally.
		/// </summary>
		private void HookEvents(bool hook)
		{
			if (!hook)
			{
				this._timescaleArea.LostMouseCapture -= OnTimescaleLostMouseCapture;
				this._timescaleArea.MouseMove -= OnTimescaleMouseMove;
				this._timescaleArea.MouseLeftButtonUp -= OnTimescaleLeftMouseButtonUp;
			}
			else
			{
				this._timescaleArea.LostMouseCapture += OnTimescaleLostMouseCapture;
				this._timescaleArea.MouseMove += OnTimescaleMouseMove;
				this._timescaleArea.MouseLeftButtonUp += OnTimescaleLeftMouseButtonUp;
			}
		}

		#endregion //HookEvents

		#region InitiateDragHelper

		/// <summary>
		/// Publishes the drag and hooks the handlers before capturing, so the handlers already find
		/// an active drag when capture begins; returns whether the drag is still active afterwards.
		/// </summary>
		private bool InitiateDragHelper(
			GanttTaskPresenterBase sourceElement,
			Point timescaleAreaPoint, DragOperationInfoBase dragInfo)
		{
			this.DragInfo = dragInfo;
			dragInfo.CurrentPoint = timescaleAreaPoint;

			this.HookEvents(true);

			// disable the source element from receiving further mouse input
			sourceElement.IsHitTestVisible = false;

			// The source element is excluded from hit testing only while capture is taken.
			bool captured = this._timescaleArea.CaptureMouse();

			// Clear the value after capturing mouse because the mouse enter event causes the stacked items
			// to become the drag source otherwise.
			// 
			sourceElement.ClearValue( UIElement.IsHitTestVisibleProperty );

			if ( !captured )
				return false;

			// The drag can be ended during capture, so the tooltip and template cursor are shown
			// only if this drag is still the active one and it is not an automation drag.
			if ( this.DragInfo == dragInfo && ! dragInfo.IsForAutomationPeer)
			{
				dragInfo.InfoTip.Show();
				dragInfo.CursorHelper.ShowTemplate();
			}

			return this.DragInfo != null;
		}

		#endregion //InitiateDragHelper

		#region OnTimescaleLeftMouseButtonUp

		/// <summary>
		/// Releasing the left button commits the drag and releases capture.
		/// </summary>
		private void OnTimescaleLeftMouseButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.EndDrag(false, true);
		}

		#endregion //OnTimescaleLeftMouseButtonUp

		#region OnTimescaleMouseMove

		/// <summary>
		/// Mouse moves arrive only while the handlers are hooked, but the drag may already have
		/// been cleared.
		/// </summary>
		private void OnTimescaleMouseMove(object sender, MouseEventArgs e)
		{
			if (this.DragInfo == null)
				return;

			DragOperationInfoBase dragInfo = this.DragInfo;
			this.ProcessDrag(dragInfo, e);
		}

		#endregion //OnTimescaleMouseMove

		#region OnTimescaleLostMouseCapture

		/// <summary>
		/// Losing capture cancels the drag; capture is not released again since it is already gone.
		/// </summary>
		private void OnTimescaleLostMouseCapture(object sender, MouseEventArgs e)
		{
			this.EndDrag(true, false);
		}

		#endregion //OnTimescaleLostMouseCapture

		#region ProcessDrag

		/// <summary>
		/// Stores the mouse event so the scroll timers can replay the last pointer position while
		/// the mouse is still.
		/// </summary>
		private void ProcessDrag(DragOperationInfoBase dragInfo, MouseEventArgs e)
		{
			if (dragInfo == null)
				return;

			dragInfo.MouseMoveArgs = e;

			Point currentPoint = e.GetPosition(_timescaleArea);

			this.ProcessDrag(dragInfo, currentPoint);
		}

		/// <summary>
		/// Applies auto-scroll and clamping, then dispatches to the handler for the drag kind.
		/// Horizontally, a pointer at or past either edge is clamped to that edge and starts the
		/// scroll timer in that direction; vertically the root panel bounds are used. Each flag
		/// ends up true when its timer should stop, meaning scrolling is not allowed or the pointer
		/// is inside the bounds.
		/// </summary>
		private void ProcessDrag(DragOperationInfoBase dragInfo, Point timescaleRelativePt)
		{
			if (dragInfo == null)
				return;

			// get the current position
			double positionX = timescaleRelativePt.X,
				positionY = timescaleRelativePt.Y;

			// see if we are in auto-scroll zone 1 (horizontal)
			bool performHorizontalScroll = !dragInfo.AllowScrollHorizontally;
			// Automation drags neither clamp nor start timers, so their point is used as given.
			if (!performHorizontalScroll && !dragInfo.IsForAutomationPeer)
			{
				if (positionX <= 0)
				{
					positionX = 0;
					dragInfo.StartTimescaleScrollTimer(false);
				}
				else if (positionX >= _timescaleArea.ActualWidth)
				{
					positionX = _timescaleArea.ActualWidth;
					dragInfo.StartTimescaleScrollTimer(true);
				}
				else
				{
					performHorizontalScroll = true;
				}
			}

			if (performHorizontalScroll)
				dragInfo.StopTimescaleScrollTimer();

			// see if we are in auto-scroll zone 2 (vertical)
			bool performVerticalScroll = !dragInfo.AllowScrollVertically;
			if (!performVerticalScroll && !dragInfo.IsForAutomationPeer)
			{
				if (positionY <= dragInfo.TimescaleAreaRootPanelTop)
				{
					positionY = dragInfo.TimescaleAreaRootPanelTop;
					dragInfo.StartVerticalScrollTimer(false);
				}
				else if (positionY >= dragInfo.TimescaleAreaRootPanelBottom)
				{
					positionY = dragInfo.TimescaleAreaRootPanelBottom;
					dragInfo.StartVerticalScrollTimer(true);
				}
				else
				{
					performVerticalScroll = true;
				}
			}

			if (performVerticalScroll)
				dragInfo.StopVerticalScrollTimer();

			// CurrentPoint keeps the raw point; the clamped point goes to the typed handler, while
			// the link handler and TargetPoint read the raw one.
			dragInfo.CurrentPoint = timescaleRelativePt;

			Point constrainedPoint = new Point(positionX, positionY);

			// Process the current drag operation
			if (dragInfo is TaskBarDragOperationInfo)
			{
				this.ProcessDrag((TaskBarDragOperationInfo)dragInfo, constrainedPoint);
			}
			else if (dragInfo is TaskLinkDragOperationInfo)
			{
				this.ProcessDrag((TaskLinkDragOperationInfo)dragInfo, constrainedPoint);
			}

			this.TargetPoint = dragInfo.CurrentPoint;

			// Only real mouse moves update the cursor; automation drags have no mouse event.
			if (dragInfo.MouseMoveArgs != null)
				dragInfo.CursorHelper.ProcessMouseMove(dragInfo.MouseMoveArgs);
		}

		/// <summary>
		/// Finds the task presenter under the raw pointer in the bars layer and decides which end
		/// of it the link would attach to. An explicit drag area under the pointer decides
		/// directly; otherwise the cached allowances decide, and when both ends are allowed the
		/// pointer's half of the task rectangle decides.
		/// </summary>
		private void ProcessDrag(TaskLinkDragOperationInfo dragInfo, Point constrainedPoint)
		{
			// get the current position compared to the content layer manager that holds
			// the task presenters
			Point currentPoint = dragInfo.CurrentPoint;

			ElementLayerPanel<TimescaleAreaBase> bars = this._timescaleArea.ContentLayerManager.GetLayer(PredefinedTimescaleLayers.Bars);
			Point transformedPoint = this._timescaleArea.TransformToVisual(bars).Transform(currentPoint);
			GanttTaskPresenter newTarget = PresentationUtilities.GetVisualDescendantFromRelativePoint<GanttTaskPresenter>(bars, transformedPoint);
			GanttTaskDependencyDragAreaType? linkTargetArea = null;
			var newTargetTask = newTarget != null ? newTarget.Task as ProjectTask : null;
			// The source task itself is never a target; the area stays null so the candidate
			// dependency is cleared.
			if (newTarget != null && newTargetTask != dragInfo.SourceTask)
			{
				// determine if we are dropping relative to the start/finish area of the target task
				//
				Point taskPresenterPoint = bars.TransformToVisual(newTarget).Transform(transformedPoint);
				GanttTaskDependencyDragArea hitArea = PresentationUtilities.GetVisualDescendantFromRelativePoint<GanttTaskDependencyDragArea>(newTarget, taskPresenterPoint);

				if (hitArea != null)
				{
					linkTargetArea = hitArea.AreaType;
				}
				else
				{
					// get the cached allowed link states of the target task
					// 
					Visibility startVisibility;
					Visibility finishVisibility;
					dragInfo.GetLinkVisibility(newTargetTask, out startVisibility, out finishVisibility);

					// When exactly one end of the target accepts the link, that end is chosen
					// wherever the pointer is; when neither accepts, there is no target.
					if (startVisibility != finishVisibility)
					{
						linkTargetArea = startVisibility == Visibility.Visible
							? GanttTaskDependencyDragAreaType.Start
							: GanttTaskDependencyDragAreaType.Finish;
					}
					else if (startVisibility == Visibility.Visible)
					{
						// the result would have been vague (both allowances were the same) - to reduce confusion
						// we will attempt to snap the result to the left or right presenter decorator area
						//
						Rect? allowableRect = this._timescaleArea.VisibleRowsManager.GetDependencyLinkRect(newTargetTask, true);

						Panel rootPanel = this._timescaleArea.ContentLayerManager.RootPanel;
						if (rootPanel != null)
						{
							if (allowableRect == null)
							{
								try
								{
									allowableRect = newTarget.TransformToVisual(rootPanel).TransformBounds(new Rect(0, 0, newTarget.ActualWidth, newTarget.ActualHeight));
								}
								catch (InvalidOperationException)
								{
								}
							}

							if (allowableRect != null)
							{
								Rect rect = allowableRect.Value;
								Point mouseDownRootRelativePoint = this._timescaleArea.TransformToVisual(rootPanel).Transform(dragInfo.CurrentPoint);

								// For example a rectangle with left 100 and width 60 has its
								// middle at 130, so a pointer at 120 is on the left half and picks
								// Start; right-to-left flow swaps the halves and picks Finish.
								bool mouseDownIsOnLeftHalf = mouseDownRootRelativePoint.X < rect.Left + rect.Width / 2;

								if (rootPanel.FlowDirection == FlowDirection.RightToLeft)
									mouseDownIsOnLeftHalf = !mouseDownIsOnLeftHalf;

								if (mouseDownIsOnLeftHalf)
								{
									linkTargetArea = GanttTaskDependencyDragAreaType.Start;
								}
								else
								{
									linkTargetArea = GanttTaskDependencyDragAreaType.Finish;
								}
							}
						}
					}
				}
			}

			// build a new link if we are deciding that we have a valid link target
			if (newTargetTask != null && linkTargetArea != null)
			{
				this.TargetDependency = dragInfo.CreateDependency(newTargetTask, (GanttTaskDependencyDragAreaType)linkTargetArea);
			}
			else
			{
				this.TargetDependency = null;
			}
		}

		/// <summary>
		/// Turns the clamped pointer into the committed date and the display date. The pointer date
		/// is shifted to the dragged edge, rounded to the smallest band unless Ctrl is held, and
		/// constrained; the display date skips rounding. Then the commit date can be dropped, a
		/// dragging handler can replace it or cancel, and a resize computes its working duration.
		/// </summary>
		private void ProcessDrag(TaskBarDragOperationInfo dragInfo, Point constrainedPoint)
		{
			double positionX = constrainedPoint.X;

			DateTime? currentPointDate = this._timescaleArea.GetPosition(positionX);

			DateTime? finalNewDateTime = currentPointDate;
			// Three pixels expressed as ticks; with one hour per pixel the window is three hours
			// on either side of the press date.
			TimeSpan verticalThreshold = TimeSpan.FromTicks(3 * (long)this._timescaleArea.PreferredTicksPerPixel);

			IProjectTask task = dragInfo.SourceTask;
			Project project = task.Project;
			DateTime? displayDate = finalNewDateTime;

			// A pointer with no date leaves both dates null, so the drop would change nothing.
			if (finalNewDateTime != null)
			{
				// adjust the drag date in certain cases, for example in the case where we want to
				// move the finish by moving one side of a bar.  depending on what drag and
				// item type we use, this can get a little complicated, because we need
				// to deal with the case where the user won't have to position directly at the start
				// of the task boundaries as drawn in the task area
				//
				// the only really cheesey case is the task start calculation - due to the
				// rounding logic depending on the size of each bar it isn't possible to use
				// this method to differentiate the day that was clicked on
				//
				finalNewDateTime = AdjustBarDragDateBeforeRounding(dragInfo, finalNewDateTime);
				displayDate = finalNewDateTime;

				// pressing CTRL disables rounding to the smallest band of the timescale
				if (dragInfo.SmallestIntervalBand != null && !PresentationUtilities.IsModifierPressed(ModifierKeys.Control))
				{
					finalNewDateTime = RoundBarDateForBand(dragInfo, finalNewDateTime, project);
				}

				// adjust percentages, etc.
				finalNewDateTime = ConstrainDragBarDate(dragInfo, finalNewDateTime, task, false);
				displayDate = ConstrainDragBarDate(dragInfo, displayDate, task, true);

				bool nullifyDate = finalNewDateTime == null;

				if (!nullifyDate)
				{
					// Task bar drags do not scroll vertically, so moving 50 or more units above or
					// below the press point drops the commit date; the raw pointer Y is compared,
					// not the clamped one.
					if (!dragInfo.AllowScrollVertically &&
						Math.Abs(dragInfo.CurrentPoint.Y - dragInfo.OriginalTimescaleAreaMouseDownY) >= TaskBarDragOperationInfo.VerticalDragThreshold)
					{
						nullifyDate = true;
					}
					else if (dragInfo.MouseDownDateTime != null &&
						new DateRange(
						dragInfo.MouseDownDateTime.Value.Add(verticalThreshold.Negate()),
						dragInfo.MouseDownDateTime.Value.Add(verticalThreshold)).ContainsExclusive(currentPointDate.Value))
					{
						nullifyDate = true;
					}
				}

				if (nullifyDate)
					finalNewDateTime = null;

				// Handlers see the raw pointer date and the proposed date, and the date they leave
				// in the arguments is the one used.
				GanttTaskBarDraggingEventArgs draggingArgs = new GanttTaskBarDraggingEventArgs(
					dragInfo.SourceTask, dragInfo.DragType, currentPointDate.Value, finalNewDateTime);

				dragInfo.Gantt.OnTaskBarDragging(draggingArgs);
				finalNewDateTime = draggingArgs.NewDateTime;

				// Cancelling ends the drag at once; returning avoids writing state into the drag
				// that was just cleared.
				if (draggingArgs.Cancel)
				{
					this.CancelDrag();
					return;
				}

				// calculate the work durations for the task, if they are expected
				if (finalNewDateTime == null)
				{
					displayDate = null;
					dragInfo.DragDuration = null;
				}
				else
				{
					// Only a resize needs a duration; the end is converted from the local zone to
					// the project calculation zone when they differ, so the calculator works in
					// project calendar time.
					if (dragInfo.DragTypeInternal == GanttTaskBarDragOperation.ResizeTask)
					{
						DateTime taskStart;
						DateTime? taskEnd_PreBumpUp;

						TimeZoneToken taskEndZone;

						taskEnd_PreBumpUp = finalNewDateTime;

						// get the date in the local time zone - here should be considered a "calendar" date
						taskEndZone = project.CalculationTimeZoneToken;
						if (taskEndZone != dragInfo.LocalTimeZoneToken)
						{
							taskEnd_PreBumpUp = ScheduleUtilities.ConvertToUtc(dragInfo.LocalTimeZoneToken, taskEnd_PreBumpUp.Value);
							taskEnd_PreBumpUp = ScheduleUtilities.ConvertFromUtc(taskEndZone, taskEnd_PreBumpUp.Value);
						}

						taskStart = ScheduleUtilities.ConvertFromUtc(taskEndZone, task.CalculatedStart.Value);

						// handle the case where the task end in the target timezone was before the task start - change
						// the task start so that it matches the task end because we can't ask the calculator
						// to calculate a duration using a negative timespan.
						//
						if (taskStart >= taskEnd_PreBumpUp.Value)
							taskStart = taskEnd_PreBumpUp.Value;

						dragInfo.DragDuration = project.DateCalculator.Subtract(taskEnd_PreBumpUp.Value, taskStart, task, true, false);
					}
				}
			}

			// update drag operation info and display information
			//
			dragInfo.NewDateTime = finalNewDateTime;
			this.TargetDateTime = displayDate;
		}

		#endregion //ProcessDrag

		#region RoundBarDateForBand

		/// <summary>
		/// Snaps a local date to the unit of the timescale's smallest band; the date must not be
		/// null. Seconds and minutes are floored, and hours with a count of 1 are floored to the
		/// minute. For larger hour bands, deadline and resize drags round up to the hour and the
		/// others round down, so 09:40 becomes 10:00 or 09:00.
		/// </summary>
		private static DateTime? RoundBarDateForBand(TaskBarDragOperationInfo dragInfo, DateTime? currentPointDate, Project project)
		{
			TimescaleBandBase smallestIntervalBand = dragInfo.SmallestIntervalBand;
			if (smallestIntervalBand == null)
				return currentPointDate;

			DateTime utcDate = currentPointDate.Value;
			switch (smallestIntervalBand.UnitResolved)
			{
				case TimescaleUnit.Seconds:
					currentPointDate = utcDate.Date.AddSeconds(Math.Floor(utcDate.TimeOfDay.TotalSeconds));
					break;
				case TimescaleUnit.Minutes:
					currentPointDate = utcDate.Date.AddMinutes(Math.Floor(utcDate.TimeOfDay.TotalMinutes));
					break;
				case TimescaleUnit.Hours:

					if (smallestIntervalBand.UnitCountResolved == 1)
					{
						// If the unit count was 1 then round to the previous minute
						currentPointDate = utcDate.Date.AddMinutes(Math.Floor(utcDate.TimeOfDay.TotalMinutes));
					}
					else
					{
						switch (dragInfo.DragTypeInternal)
						{
							case GanttTaskBarDragOperation.MoveDeadline:
							case GanttTaskBarDragOperation.ResizeTask:
								currentPointDate = utcDate.Date.AddHours( Math.Ceiling( utcDate.TimeOfDay.TotalHours ) );
								break;
							case GanttTaskBarDragOperation.ChangePercentComplete:
							default:
								currentPointDate = utcDate.Date.AddHours(Math.Floor(utcDate.TimeOfDay.TotalHours));
								break;
						}
					}
					break;
				// Day bands use the band's own range containing the date; finish, deadline and
				// percent drags land on the project's default finish time of that day, and start
				// and move drags on its default start time.
				case TimescaleUnit.Days:
					{
						DateRange dayRange = smallestIntervalBand.GetStart(currentPointDate.Value, dragInfo.AnchorDate, dragInfo.TimescaleInfo);

						ProjectSettings projectSettings = project.SettingsResolved;

						switch (dragInfo.DragTypeInternal)
						{
							case GanttTaskBarDragOperation.ChangePercentComplete:
								currentPointDate = dayRange.Start.Date.Add(projectSettings.DefaultFinishTime);
								break;
							case GanttTaskBarDragOperation.MoveFinishOnly:
							case GanttTaskBarDragOperation.MoveDeadline:
								currentPointDate = dayRange.Start.Date.Add(projectSettings.DefaultFinishTime);
								break;
							case GanttTaskBarDragOperation.MoveStartOnly:
							case GanttTaskBarDragOperation.MoveTask:
								currentPointDate = dayRange.Start.Date.Add(projectSettings.DefaultStartTime);
								break;
							// A resize in the second half of the range lands on the default finish
							// time of the range's last day; for a 00:00 to 24:00 range, 14:00 is
							// past 12:00 and snaps that way. Earlier points land mid-workday.
							case GanttTaskBarDragOperation.ResizeTask:
								DateTime taskEnd = ScheduleUtilities.GetNonInclusiveEnd(dayRange.End);
								DateTime midpointStart_day = taskEnd.Date;
								if (currentPointDate >= dayRange.Start.AddTicks(ProjectUtilities.GetDuration(dayRange).Ticks / 2))
								{
									currentPointDate = midpointStart_day.Add(projectSettings.DefaultFinishTime);
								}
								else if (dragInfo.LocalTimeZoneToken != project.CalculationTimeZoneToken)
								{
									TimeSpan defaultWorkingSpan = projectSettings.DefaultFinishTime.Subtract(projectSettings.DefaultStartTime);
									currentPointDate = midpointStart_day.AddTicks(Math.Abs(defaultWorkingSpan.Ticks / 2));
								}
								else
								{
									// Otherwise the midpoint comes from that day's working times
									// in the area's working time cache.
									IList<TimeRange> workDay = DateCalculator.GetWorkingTimes(midpointStart_day, dragInfo.Owner._timescaleArea.ProjectWorkingTimeCache, true);

									currentPointDate = midpointStart_day.Add(GetMiddleWorkingTime(workDay));
								}
								break;
						}
					}
					break;
				// Any other unit snaps to the date itself: percent to midnight, finish and
				// deadline to the default finish time, start and move to the default start time,
				// and resize to the next midnight.
				default:
					switch (dragInfo.DragTypeInternal)
					{
						case GanttTaskBarDragOperation.ChangePercentComplete:
							currentPointDate = currentPointDate.Value.Date;
							break;
						case GanttTaskBarDragOperation.MoveFinishOnly:
						case GanttTaskBarDragOperation.MoveDeadline:
							currentPointDate = currentPointDate.Value.Date.Add(project.SettingsResolved.DefaultFinishTime);
							break;
						case GanttTaskBarDragOperation.MoveStartOnly:
						case GanttTaskBarDragOperation.MoveTask:
							currentPointDate = currentPointDate.Value.Date.Add(project.SettingsResolved.DefaultStartTime);
							break;
						case GanttTaskBarDragOperation.ResizeTask:
							currentPointDate = currentPointDate.Value.Date.AddDays(1);
							break;
					}
					break;
			}
			return currentPointDate;
		}

		#endregion //RoundBarDateForBand

		#region VerifyInfoTipContent

		/// <summary>
		/// Refreshes the tooltip from the current drag result. For bar drags the committed date is
		/// shown; when there is none, the task's current value is shown instead. For link drags the
		/// target fields are reset to the unknown state or filled from the candidate dependency.
		/// </summary>
		private void VerifyInfoTipContent()
		{
			TaskBarDragOperationInfo taskBarDragInfo = this.DragInfo as TaskBarDragOperationInfo;

			if (taskBarDragInfo != null)
			{
				// the date on ProjectTask instances are expected to be in UTC format
				//
				DateTime? targetDate = taskBarDragInfo.NewDateTime;
				if (targetDate != null)
					targetDate = ScheduleUtilities.ConvertToUtc(taskBarDragInfo.LocalTimeZoneToken, targetDate.Value);

				switch (taskBarDragInfo.DragTypeInternal)
				{
					case GanttTaskBarDragOperation.MoveTask:
						break;
					case GanttTaskBarDragOperation.MoveDeadline:
						taskBarDragInfo.InfoTipContent.TaskDeadline = targetDate != null ? targetDate.GetValueOrDefault() : taskBarDragInfo.SourceTask.Deadline;
						break;
					case GanttTaskBarDragOperation.MoveStartOnly:
						taskBarDragInfo.InfoTipContent.TaskStart = targetDate != null ? targetDate.GetValueOrDefault() : taskBarDragInfo.SourceTask.ManualStart.Value;
						// A move keeps the bar length in the preview by shifting the opposite end
						// by the original calendar span, for example a start moved to 10:00 with a
						// two-day span shows a finish two days later; a zero span leaves the
						// opposite end as it is.
						if (taskBarDragInfo.OriginalCalendarDuration.Ticks != 0)
						{
							taskBarDragInfo.InfoTipContent.TaskFinish = targetDate != null ? targetDate.Value.Add(taskBarDragInfo.OriginalCalendarDuration) : taskBarDragInfo.SourceTask.ManualFinish.Value;
						}
						break;
					case GanttTaskBarDragOperation.MoveFinishOnly:
						taskBarDragInfo.InfoTipContent.TaskFinish = targetDate != null ? targetDate.GetValueOrDefault() : taskBarDragInfo.SourceTask.ManualFinish.Value;
						if (taskBarDragInfo.OriginalCalendarDuration.Ticks != 0)
						{
							taskBarDragInfo.InfoTipContent.TaskStart = targetDate != null ? targetDate.Value.Subtract(taskBarDragInfo.OriginalCalendarDuration) : taskBarDragInfo.SourceTask.ManualStart.Value;
						}

						break;
					case GanttTaskBarDragOperation.ChangePercentComplete:
						// The complete-through date falls back first to the task's
						// complete-through date and then to its calculated start.
						taskBarDragInfo.InfoTipContent.TaskCompleteThrough = targetDate != null ? targetDate.GetValueOrDefault() : taskBarDragInfo.SourceTask.CompleteThrough != null ? taskBarDragInfo.SourceTask.CompleteThrough.GetValueOrDefault() : taskBarDragInfo.SourceTask.CalculatedStart;
						break;
					case GanttTaskBarDragOperation.ResizeTask:
						taskBarDragInfo.InfoTipContent.TaskFinish = targetDate != null ? targetDate.GetValueOrDefault() : taskBarDragInfo.SourceTask.CalculatedFinish;
						// The duration is whatever ProcessDrag computed, and is null when there is
						// no committed date.
						taskBarDragInfo.InfoTipContent.TaskDuration = taskBarDragInfo.DragDuration;
						break;
				}
			}
			else
			{
				TaskLinkDragOperationInfo dependencyDragInfo = this.DragInfo as TaskLinkDragOperationInfo;

				if (dependencyDragInfo != null)
				{
					ProjectTaskDependency targetDependency = this.TargetDependency;

					GanttTaskDependencyDragToolTipPresenter uiTaskDependency = dependencyDragInfo.InfoTipContent;
					if (targetDependency == null)
					{
						uiTaskDependency.TargetTask = null;
						uiTaskDependency.TargetAreaType = null;
						uiTaskDependency.TargetLabel = Project.GetString("TaskBarDragDependencyToolTip_ToUnknownLabel");
						uiTaskDependency.TargetLinkType = null;
						uiTaskDependency.TargetTaskIdText = null;
						uiTaskDependency.Title = Project.GetString(dependencyDragInfo.DragType == GanttTaskDependencyDragAreaType.Start ? "TaskBarDragDependencyToolTip_StartTitle" : "TaskBarDragDependencyToolTip_FinishTitle");
					}
					else
					{
						ProjectTask newTarget = targetDependency.To;
						// Links ending at the target's finish map to the finish area, all others
						// to the start area.
						GanttTaskDependencyDragAreaType linkTargetType = dependencyDragInfo.GetTargetAreaType(targetDependency.Link);
						uiTaskDependency.TargetTask = newTarget;
						uiTaskDependency.TargetAreaType = linkTargetType;
						uiTaskDependency.TargetLabel = Project.GetString(linkTargetType == GanttTaskDependencyDragAreaType.Start ? "TaskBarDragDependencyToolTip_ToStartLabel" : "TaskBarDragDependencyToolTip_ToFinishLabel");
						uiTaskDependency.TargetLinkType = targetDependency.Link;
						uiTaskDependency.TargetTaskIdText = Project.GetString("TaskBarDragDependencyToolTip_TaskId", newTarget.Id);
						// The title resource key is built from the link type name.
						uiTaskDependency.Title = Project.GetString(string.Format("TaskBarDragDependencyToolTip_{0}Title", targetDependency.Link));
					}
				}
			}
		} 

		#endregion //VerifyInfoTipContent

		#endregion //Private Methods

		#endregion //Methods

		#region Base Class

		/// <summary>
		/// Per-drag state shared by both drag kinds: the source, the press data, the tooltip and
		/// cursor helpers, the last pointer and mouse event, the vertical bounds used for clamping,
		/// and two lazily created auto-scroll timers that replay the last mouse event through the
		/// owner's ProcessDrag.
		/// </summary>
		internal abstract class DragOperationInfoBase
		{
			#region Fields

			internal readonly XamGantt Gantt;
			internal readonly GanttTaskBarDragManager Owner;
			internal readonly IProjectTask SourceTask;
			internal readonly GanttTaskPresenterBase SourceElement;
			internal readonly Point SourceElementPoint;
			/// <summary>
			/// Date under the press point; null when the press point had no date, which disables
			/// the press-date window test.
			/// </summary>
			internal readonly DateTime? MouseDownDateTime;
			internal readonly InfoTipHelper InfoTip;
			/// <summary>
			/// The raw latest pointer in timescale area coordinates.
			/// </summary>
			internal Point CurrentPoint;
			DispatcherTimer _timescaleScrollTimer;
			private bool _scrollTimescaleBack;
			/// <summary>
			/// The last real mouse event, replayed by the timer ticks; automation drags never set
			/// it.
			/// </summary>
			internal MouseEventArgs MouseMoveArgs;
			internal readonly TimeZoneToken LocalTimeZoneToken;
			internal readonly CustomCursorHelper CursorHelper;
			DispatcherTimer _verticalScrollTimer;
			private bool _scrollUp;
			/// <summary>
			/// Root panel top and bottom in timescale area coordinates, used as the vertical clamp
			/// and scroll zone limits.
			/// </summary>
			internal readonly double TimescaleAreaRootPanelTop;
			internal readonly double TimescaleAreaRootPanelBottom;
			/// <summary>
			/// Both flags start false; each derived type turns on the directions it scrolls.
			/// </summary>
			internal bool AllowScrollHorizontally;
			internal bool AllowScrollVertically;
			internal readonly bool IsForAutomationPeer;

			#endregion //Fields

			#region Constructor

			internal DragOperationInfoBase(
				GanttTaskBarDragManager owner,
				XamGantt gantt,
				IProjectTask sourceTask,
				GanttTaskPresenterBase sourceElement,
				Point sourceElementPoint,
				DateTime? mouseDownDateTime,
				InfoTipHelper infoTip,
				TimeZoneToken localToken,
				CustomCursorHelper cursorHelper,
				bool isForAutomationPeer)
			{
				this.SourceTask = sourceTask;
				this.SourceElement = sourceElement;
				this.SourceElementPoint = sourceElementPoint;
				this.MouseDownDateTime = mouseDownDateTime;
				this.InfoTip = infoTip;
				this.Owner = owner;
				this.LocalTimeZoneToken = localToken;
				this.CursorHelper = cursorHelper;
				this.Gantt = gantt;

				this.IsForAutomationPeer = isForAutomationPeer;

				// Owner is assigned above, so the timescale area can be read through it here.
				GanttTimescaleArea timescaleArea = this.Owner._timescaleArea;
				
				Panel rootPanel = timescaleArea.ContentLayerManager.RootPanel;
				// Defaults cover the whole area height when there is no root panel or its
				// transform throws; otherwise, for example, a panel offset by 40 with height 300
				// gives 40 and 340.
				double timescaleMouseDownYThreshold = 0,
					timescaleMouseDownYThreshold2 = timescaleArea.ActualHeight;
				if (rootPanel != null)
				{
					try
					{
						Rect rootPanelRect = rootPanel.TransformToVisual(timescaleArea).TransformBounds(new Rect(0, 0, rootPanel.ActualWidth, rootPanel.ActualHeight));
						timescaleMouseDownYThreshold = rootPanelRect.Top;
						timescaleMouseDownYThreshold2 = rootPanelRect.Bottom;
					}
					catch
					{
						// Just catch generic exceptions and leave values untouched.
					}
				}

				this.TimescaleAreaRootPanelTop = timescaleMouseDownYThreshold;
				this.TimescaleAreaRootPanelBottom = timescaleMouseDownYThreshold2;
			}

			#endregion //Constructor

			#region Methods

			#region StartTimescale/VerticalScrollTimer

			/// <summary>
			/// Direction is updated on every call while the timer keeps running; the timer is
			/// created once per drag, and its interval is computed only when it starts.
			/// </summary>
			internal void StartTimescaleScrollTimer(bool forward)
			{
				if (this.IsForAutomationPeer)
					return;

				this._scrollTimescaleBack = !forward;

				if (this._timescaleScrollTimer == null)
				{
					this._timescaleScrollTimer = new DispatcherTimer();
					this._timescaleScrollTimer.Tick += this.OnTimescaleScrollTimerTick;
				}

				if (this._timescaleScrollTimer.IsEnabled == false)
				{
					// Half a second is not used; the default interval is one tenth of a second
					// when no band range is available.
					double interval = .1;

					// if we can get a hold of the timescale, calculate our auto-scroll
					// time based off the smallest band of the timescale - looks nicer
					// to scroll across a band in 1 second
					TimescaleManager manager = this.Owner._timescaleArea.TimescaleManager;
					if (manager != null)
					{
						DateRange? visibleDateRange = manager.VisibleDateRange;
						if (visibleDateRange != null)
						{
							DateTime anchorDate = manager.VisibleDateRange.Value.Start;
							DateRange? smallestBandRange = manager.GetSmallestRange(anchorDate);
							if (smallestBandRange != null)
							{
								// turn the time range into a pixel range - now we know, based on the smallest band
								// how many pixels will reflect the distance that will be covered in 1 second at 
								// the current auto-scroll speed.
								//
								double totalTime = ProjectUtilities.GetDuration(smallestBandRange.Value).Ticks / this.Owner._timescaleArea.PreferredTicksPerPixel;

								// The interval is the band's width in pixels divided by 400; for
								// example a one-day band at one hour per pixel is 24 pixels wide
								// and gives 0.06 seconds.
								interval = totalTime / (10 * 40);
							}
						}
					}

					this._timescaleScrollTimer.Interval = TimeSpan.FromSeconds(interval);
					this._timescaleScrollTimer.Start();
				}
			}

			internal void StopTimescaleScrollTimer()
			{
				if (this._timescaleScrollTimer != null)
				{
					this._timescaleScrollTimer.Stop();
				}
			}

			internal void StartVerticalScrollTimer(bool scrollDown)
			{
				if (this.IsForAutomationPeer)
					return;

				this._scrollUp = !scrollDown;

				if (this._verticalScrollTimer == null)
				{
					this._verticalScrollTimer = new DispatcherTimer();
					this._verticalScrollTimer.Tick += this.OnVerticalScrollTimerTick;
				}

				if (this._verticalScrollTimer.IsEnabled == false)
				{
					// Vertical auto-scroll ticks every 80 milliseconds regardless of zoom.
					this._verticalScrollTimer.Interval = TimeSpan.FromMilliseconds(80);
					this._verticalScrollTimer.Start();
				}
			}

			internal void StopVerticalScrollTimer()
			{
				if (this._verticalScrollTimer != null)
				{
					this._verticalScrollTimer.Stop();
				}
			}

			#endregion //StartTimescale/VerticalScrollTimer

			#region StopTimers

			/// <summary>
			/// Called by EndDrag so no tick fires after the drag has been cleared.
			/// </summary>
			internal void StopTimers()
			{
				this.StopTimescaleScrollTimer();
				this.StopVerticalScrollTimer();
			}

			#endregion //StopTimers

			#region OnTimescaleScrollTimerTick

			/// <summary>
			/// Scrolls one step back or forward, preferring the gantt's page scroll command; if the
			/// command is not executed, the tick stops without replaying. Without a gantt, the
			/// scroll info takes a small step instead.
			/// </summary>
			private void OnTimescaleScrollTimerTick(object sender, EventArgs e)
			{
				TimescaleManager manager = this.Owner._timescaleArea.TimescaleManager;
				if (manager != null)
				{
					XamGantt gantt = this.Owner._timescaleArea.Gantt;
					if ( gantt != null )
					{
						if ( ! gantt.ExecuteCommand( _scrollTimescaleBack ? GanttCommandId.ScrollToPreviousTimescalePage : GanttCommandId.ScrollToNextTimescalePage,
							null, this.Owner._timescaleArea, true ) )
						{
							return;
						}
					}
					else
					{
						ScrollAmount scrollAmount = this._scrollTimescaleBack ? ScrollAmount.SmallDecrement : ScrollAmount.SmallIncrement;
						manager.ScrollInfo.Scroll( scrollAmount );
					}

					// re-process the drag with the last mouse args to ensure the new time gets picked up
					this.Owner.ProcessDrag(this, this.MouseMoveArgs);
				}
			}

			#endregion //OnTimescaleScrollTimerTick

			#region OnVerticalScrollTimerTick

			/// <summary>
			/// Moves the touch helper's vertical value by one in the scroll direction and updates
			/// layout so the replayed event hits the rows at their new positions; the replay runs
			/// even when there is no touch helper.
			/// </summary>
			private void OnVerticalScrollTimerTick(object sender, EventArgs e)
			{
				var timescaleArea = this.Owner._timescaleArea;
				var touchHelper = timescaleArea.TimelineTouchHelper;

				if (touchHelper != null)
				{
					touchHelper.VerticalValue += this._scrollUp ? -1 : 1;
					timescaleArea.UpdateLayout();
				}

				// re-process the drag with the last mouse args to ensure the new position gets picked up
				this.Owner.ProcessDrag(this, this.MouseMoveArgs);
			}

			#endregion //OnVerticalScrollTimerTick

			#endregion //Methods
		}

		#endregion //Base Class

		#region TaskBarDragOperationInfo

		/// <summary>
		/// Task bar drag state: horizontal auto-scroll only, the element extent and drag types, the
		/// original calendar span, and the band, anchor and culture information used by day
		/// rounding. NewDateTime is the local committed date that EndDrag applies, and DragDuration
		/// is the resize duration.
		/// </summary>
		internal class TaskBarDragOperationInfo : DragOperationInfoBase
		{
			#region Constants

			// When the owner cannot scroll vertically and the mouse moves this far vertically
			// from the mouse down position, the drag operation no longer produces a date.
			// 
			internal const double VerticalDragThreshold = 50.0;

			#endregion //Constants

			#region Fields

			internal readonly double SourceElementExtent;
			internal readonly GanttTaskBarDragOperation DragType;
			internal readonly GanttTaskBarDragOperation DragTypeInternal;
			internal readonly TimeSpan OriginalCalendarDuration;
			internal ProjectDuration? DragDuration;
			internal readonly GanttTaskDragToolTipPresenter InfoTipContent;
			internal readonly TimescaleBandBase SmallestIntervalBand;
			internal readonly TimescaleInfo TimescaleInfo;
			internal readonly DateTime AnchorDate;
			internal DateTime? NewDateTime;
			internal readonly double OriginalTimescaleAreaMouseDownY;

			#endregion //Fields

			#region Constructor

			internal TaskBarDragOperationInfo(
				GanttTaskBarDragManager owner,
				XamGantt gantt,
				IProjectTask sourceTask,
				GanttTaskPresenterBase sourceElement,
				Point sourceElementPoint,
				double sourceElementExtent,
				GanttTaskBarDragOperation dragType,
				GanttTaskBarDragOperation dragTypeInternal,
				DateTime? mouseDownDateTime,
				InfoTipHelper infoTip,
				GanttTaskDragToolTipPresenter infoTipContent,
				TimeSpan originalCalendarDuration,
				TimeZoneToken localToken,
				CustomCursorHelper cursorHelper,
				bool isForAutomationPeer,
				double originalTimescaleAreaMouseDownY)
				: base(owner, gantt, sourceTask, sourceElement, sourceElementPoint, mouseDownDateTime, infoTip, localToken, cursorHelper, isForAutomationPeer)
			{
				// Vertical scrolling stays off, which enables the vertical distance test in
				// ProcessDrag.
				this.AllowScrollHorizontally = true;
				this.SourceElementExtent = sourceElementExtent;
				this.DragType = dragType;
				this.DragTypeInternal = dragTypeInternal;
				this.OriginalCalendarDuration = originalCalendarDuration;
				this.InfoTipContent = infoTipContent;

				this.OriginalTimescaleAreaMouseDownY = originalTimescaleAreaMouseDownY;

				TimescaleManager manager = owner._timescaleArea.TimescaleManager;

				// Falls back to the current culture when there is no timescale manager or it has
				// no timescale info.
				this.TimescaleInfo = manager != null
					? manager.TimescaleInfo
					: null;				

				if (this.TimescaleInfo == null)
					this.TimescaleInfo = TimescaleInfo.CurrentCulture;

				TimescaleBase timescale = owner._timescaleArea.Timescale;
				TimescaleBandBase smallestIntervalBand = timescale != null
					? timescale.SmallestIntervalBand
					: null;

				this.SmallestIntervalBand = smallestIntervalBand;
				// The anchor date is computed even when the manager or band is null.
				this.AnchorDate = TimescaleManager.GetAnchorDate(manager, smallestIntervalBand);
			} 
			#endregion //Constructor
		}
		#endregion //TaskBarDragOperationInfo

		#region TaskLinkDragOperationInfo 

		/// <summary>
		/// Link drag state: both auto-scroll directions, the dragged end of the source task, and a
		/// per-drag cache of which ends of each target task accept a link.
		/// </summary>
		internal class TaskLinkDragOperationInfo : DragOperationInfoBase
		{
			#region Fields

			internal readonly GanttTaskDependencyDragAreaType DragType;
			internal readonly GanttTaskDependencyDragToolTipPresenter InfoTipContent;

			// the allowed link states are cached per target task so they are not
			// recalculated on every mouse move
			private Dictionary<IProjectTask, Tuple<Visibility, Visibility>> _cachedAllowStates;

			#endregion //Fields

			#region Constructor

			internal TaskLinkDragOperationInfo(
				GanttTaskDependencyDragAreaType dragType,
				GanttTaskBarDragManager owner,
				XamGantt gantt,
				IProjectTask sourceTask,
				GanttTaskPresenterBase sourceElement,
				Point sourceElementPoint,
				DateTime? mouseDownDateTime,
				InfoTipHelper infoTip,
				GanttTaskDependencyDragToolTipPresenter infoTipContent,
				TimeZoneToken localToken,
				CustomCursorHelper cursorHelper,
				bool isForAutomationPeer)
				: base(
					owner,
					gantt,
					sourceTask,
					sourceElement,
					sourceElementPoint,
					mouseDownDateTime,
					infoTip,
					localToken,
					cursorHelper,
					isForAutomationPeer)
			{
				// Link drags scroll both ways, so they never hit the vertical distance test used
				// by bar drags.
				this.AllowScrollHorizontally = this.AllowScrollVertically = true;

				this.DragType = dragType;
				this.InfoTipContent = infoTipContent;

				this._cachedAllowStates = new Dictionary<IProjectTask, Tuple<Visibility, Visibility>>();
			} 
			#endregion //Constructor

			#region Methods

			/// <summary>
			/// Builds a dependency from the source task to the target: start to start, finish to
			/// start, start to finish or finish to finish, chosen by the dragged end and the target
			/// end. Returns null for the source task itself.
			/// </summary>
			internal ProjectTaskDependency CreateDependency(ProjectTask target, GanttTaskDependencyDragAreaType targetArea)
			{
				if (this.SourceTask == target)
					return null;

				bool isStartDrag = this.DragType == GanttTaskDependencyDragAreaType.Start;
				ProjectTaskLinkType newLink;

				if (targetArea == GanttTaskDependencyDragAreaType.Start)
				{
					newLink = isStartDrag
								  ? ProjectTaskLinkType.StartToStart
								  : ProjectTaskLinkType.FinishToStart;
				}
				else
				{
					newLink = isStartDrag
								  ? ProjectTaskLinkType.StartToFinish
								  : ProjectTaskLinkType.FinishToFinish;
				}

				return new ProjectTaskDependency(this.SourceTask as ProjectTask, target, newLink);
			}

			/// <summary>
			/// Computes each target's allowances once per drag and then serves them from the cache
			/// on later mouse moves.
			/// </summary>
			internal void GetLinkVisibility(IProjectTask targetTask, out Visibility startVisibility, out Visibility finishVisibility)
			{
				Tuple<Visibility, Visibility> result;

				if (!this._cachedAllowStates.TryGetValue(targetTask, out result))
				{
					this.CalculateLinkVisibility(targetTask, out startVisibility, out finishVisibility);

					result = Tuple.Create(startVisibility, finishVisibility);

					this._cachedAllowStates[targetTask] = result;
				}

				startVisibility = result.Item1;
				finishVisibility = result.Item2;
			}

			/// <summary>
			/// Links that end at the target's finish map to the finish area; every other link type
			/// maps to the start area.
			/// </summary>
			internal GanttTaskDependencyDragAreaType GetTargetAreaType(ProjectTaskLinkType linkType)
			{
				switch (linkType)
				{
					case ProjectTaskLinkType.FinishToFinish:
					case ProjectTaskLinkType.StartToFinish:
						return GanttTaskDependencyDragAreaType.Finish;
					default:
						return GanttTaskDependencyDragAreaType.Start;
				}
			}

			/// <summary>
			/// A task that is not a ProjectTask accepts neither end, and the source task shows only
			/// the dragged end. Any other target accepts each end whose candidate dependency its
			/// predecessor collection would allow.
			/// </summary>
			private void CalculateLinkVisibility(IProjectTask task, out Visibility startVisibility, out Visibility finishVisibility)
			{
				ProjectTask target = task as ProjectTask;
				if (target == null)
				{
					startVisibility = finishVisibility = Visibility.Collapsed;
					return;
				}

				bool isStartDrag = this.DragType == GanttTaskDependencyDragAreaType.Start;

				if (target == this.SourceTask)
				{
					if (isStartDrag)
					{
						startVisibility = Visibility.Visible;
						finishVisibility = Visibility.Collapsed;
					}
					else
					{
						finishVisibility = Visibility.Visible;
						startVisibility = Visibility.Collapsed;
					}

					return;
				}

				finishVisibility = startVisibility = Visibility.Collapsed;

				if (target.Predecessors.CanItemBeAdded(this.CreateDependency(target, GanttTaskDependencyDragAreaType.Start)))
				{
					startVisibility = Visibility.Visible;
				}

				if (target.Predecessors.CanItemBeAdded(this.CreateDependency(target, GanttTaskDependencyDragAreaType.Finish)))
				{
					finishVisibility = Visibility.Visible;
				}
			}

			#endregion //Methods
		}
		#endregion //TaskLinkDragOperationInfo
	}
}
