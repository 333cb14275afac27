/*
 * Builds and lays out the chart visuals for one task row: a primary bar that takes a milestone,
 * summary or normal form, plus optional progress, deadline and slack presenters. MeasureOverride
 * decides on each pass which presenters should exist, from the task's flags and dates. It creates
 * or removes them, measures them, evens out their top, middle and bottom section heights, and
 * reports the primary bar's geometry to the control's visible rows manager. ArrangeOverride then
 * turns task dates into horizontal positions through the timescale control and only places
 * presenters that a measure pass left in the fields. Position-info listeners are hooked when an
 * element is added and unhooked when it is removed; their change notices trigger a new measure.
 */
namespace Infragistics.Controls.Schedules.Primitives
{
    using Infragistics.Controls.Primitives;
    using Infragistics.Controls.Schedules;
    // using Infragistics.DateTimeHelpers; (no library holds this namespace; nothing the file uses lives there)
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Owns one task's bar visuals on the timescale and keeps them in step with the task's dates
    /// and with the hover and drag state of its row.
    /// </summary>
    internal class TypeSpecificTaskBarGenerator : GanttTaskBarGeneratorBase
    {
        #region Private/Internal Members

        #region Member Variables

        /// <summary>
        /// Primary bar for the task. Its concrete type follows the task kind and is replaced when
        /// the kind changes. It is null while bars are hidden or the task has no usable date range.
        /// </summary>
        private GanttTaskPresenterBase _barPresenter;
        /// <summary>
        /// Deadline marker. It exists only while the task has a Deadline and bars are shown.
        /// </summary>
        private GanttTaskDeadlinePresenter _deadlinePresenter;
        /// <summary>
        /// Progress overlay. It exists only alongside a primary bar, and only when the task has
        /// started and CompleteThrough differs from ActualStart.
        /// </summary>
        private GanttTaskProgressPresenter _progressPresenter;
        /// <summary>
        /// Free-slack indicator. It exists only when the free slack is positive, a calculated
        /// finish is known and the control shows slack.
        /// </summary>
        private GanttTaskSlackPresenter _slackPresenter;

        #endregion // Member Variables

        #region Constants

        /// <summary>
        /// Passed as the second argument to every GetPosition call in this class, so that all four
        /// presenters share the same value when a date range is mapped to a pixel extent.
        /// </summary>
        internal const double MinTaskBarExtent = 3d;

        #endregion // Constants

        #endregion // Private/Internal Members

        #region Constructor
        /// <summary>
        /// Hands the row generator and task to the base, which exposes them as Control, Task and
        /// related members. Presenters are not created until the first measure pass.
        /// </summary>
        internal TypeSpecificTaskBarGenerator(GanttRowTaskGenerator generator, IProjectTask task)
            : base(generator, task)
        { }
        #endregion // Constructor

        #region Base class overrides

        #region AddElement
        /// <summary>
        /// Adds an element to the pool of managed elements.
        /// </summary>
        /// <param name="element">The element to be added.</param>
        protected override void AddElement(UIElement element)
        {
            // The `as` cast also matches types derived from GanttNormalTaskPresenter. Other
            // presenter types are added without a listener on their position info.
            GanttNormalTaskPresenter barPresenter = element as GanttNormalTaskPresenter;

            // Listening lets a change inside the position info reach OnSubObjectPropertyChanged,
            // which then invalidates measure.
            if (null != barPresenter)
                this.HookPositionInfo(barPresenter.PositionInfo);

            base.AddElement(element);
        }
        #endregion //AddElement

        #region ArrangeOverride
        /// <summary>
        /// Arranges content within a specific area.
        /// </summary>
        /// <param name="finalRect">The final area assigned to the object.</param>
        /// <returns>The actual size of the content.</returns>
        protected override Rect ArrangeOverride(Rect finalRect)
        {
            // Dates are stored in UTC and shown in the control's local time zone. The token
            // gathered here is used for every conversion to screen time in this method.
            GanttTimescaleArea parent = this.Control;
            TimeZoneToken token = parent.LocalTimeZoneToken;
            IProjectTask task = this.Task;
            Project project = task.Project;
            // Starts empty so that the final check can tell when no presenter got a visible
            // rectangle.
            Rect result = Rect.Empty;

            if (null != _barPresenter)
            {
                // The range is recomputed here instead of reused from measure, so the bar follows
                // the task's current dates.
                DateRange? primaryBarRange = GetPrimaryBarRange(task, token, parent);
                var primaryBarPosition = primaryBarRange.HasValue == false ? null : parent.GetPosition(primaryBarRange.Value, MinTaskBarExtent, true);
                ItemPosition? barPosition = primaryBarPosition;
                // A range with no position on the timescale sends the bar out of view instead of
                // leaving it at a stale position.
                if (!barPosition.HasValue)
                    PanelHelper.ArrangeOutOfView(_barPresenter);
                else
                {
                    // Horizontal placement comes from the timescale. Vertical placement always
                    // spans the full row slot given in finalRect.
                    Rect position = new Rect(barPosition.Value.Start, finalRect.Y, barPosition.Value.Extent, finalRect.Height);
                    _barPresenter.Arrange(position);
                    result = position;
                }
            }

            if (null != _progressPresenter)
            {
                // Progress depends on the bar. Without a placed bar it goes out of view; otherwise
                // it gets the bar's exact rectangle, and its own ProgressExtent limits how much of
                // that rectangle the measured progress covers.
                if (result.IsEmpty)
                    PanelHelper.ArrangeOutOfView(_progressPresenter);
                else
                    _progressPresenter.Arrange(result);
            }

            #region Arrange deadline presenter if it exists
            if (null != _deadlinePresenter)
            {
                DateTime? deadline = task.Deadline;
                // The deadline can be cleared between measure and arrange, so a missing value
                // removes the presenter here as well.
                if (!deadline.HasValue)
                {
                    this.RemoveElement(ref _deadlinePresenter);
                }
                else
                {
                    // The deadline is rounded in UTC before conversion to screen time. `true` is
                    // the same rounding flag used for range ends elsewhere in this class.
                    DateTime d = parent.RoundToDays(task.Deadline, true).Value;
                    d = ScheduleUtilities.ConvertFromUtc(token, d);
                    // A single-instant range; the shared minimum extent passed to GetPosition
                    // gives it a width.
                    DateRange deadlineRange = new DateRange(d);
                    ItemPosition? deadlinePosition = parent.GetPosition(deadlineRange, MinTaskBarExtent, true);
                    if (!deadlinePosition.HasValue)
                    {
                        PanelHelper.ArrangeOutOfView(_deadlinePresenter);
                    }
                    else
                    {
                        Rect position = new Rect(deadlinePosition.Value.Start, finalRect.Y, deadlinePosition.Value.Extent, finalRect.Height);
                        _deadlinePresenter.Arrange(position);

                        // The returned rectangle grows to cover the deadline as well as the bar.
                        result = ProjectUtilities.Union(result, position);
                    }
                }
            }
            #endregion // Arrange deadline presenter if it exists

            #region Arrange slack presenter if it exists
            if (null != _slackPresenter)
            {
                DateTime? calculatedFinish = task.CalculatedFinish;
                if (!calculatedFinish.HasValue)
                {
                    // Without a calculated finish there is no point for slack to start from, so
                    // the presenter is dropped.
                    this.RemoveElement(ref _slackPresenter);
                }
                else
                {
                    // Slack is worked out in the project's calculation zone, which can differ from
                    // the display zone held in token.
                    TimeZoneToken calculationTimeZone = project != null ? project.CalculationTimeZoneToken : null;

                    // Slack starts at the calculated finish. FreeSlack is then added by the
                    // project's date calculator, which receives the task and so can follow its
                    // working time, not simply add a fixed span.
                    DateTime possibleStart = ScheduleUtilities.ConvertFromUtc(calculationTimeZone, calculatedFinish.Value);
                    DateTime possibleFinish = project.DateCalculator.Add(possibleStart, task.FreeSlack, task, true, false).Value;

                    // When rounding is disabled and both zones are the same, the calculation-zone
                    // times are already display times and are used as they are.
                    if (GanttTaskBarRoundingBehavior.Never != parent.TaskBarRoundingBehavior || calculationTimeZone != token)
                    {
                        // Returning to UTC first means RoundToDays always receives UTC values, the
                        // same form the deadline and progress paths pass to it.
                        possibleStart = ScheduleUtilities.ConvertToUtc(calculationTimeZone, possibleStart);
                        possibleFinish = ScheduleUtilities.ConvertToUtc(calculationTimeZone, possibleFinish);

                        possibleStart = parent.RoundToDays(possibleStart, false).Value;
                        possibleFinish = parent.RoundToDays(possibleFinish, true).Value;

                        // Converted to display time only after rounding, so day boundaries are
                        // decided before the shift into the display zone.
                        possibleStart = ScheduleUtilities.ConvertFromUtc(token, possibleStart);
                        possibleFinish = ScheduleUtilities.ConvertFromUtc(token, possibleFinish);
                    }

                    DateRange slackRange = new DateRange(possibleStart, possibleFinish);

                    ItemPosition? slackPosition = parent.GetPosition(slackRange, MinTaskBarExtent, true);
                    if (!slackPosition.HasValue)
                    {
                        PanelHelper.ArrangeOutOfView(_slackPresenter);
                    }
                    else
                    {
                        Rect position = new Rect(slackPosition.Value.Start, finalRect.Y, slackPosition.Value.Extent, finalRect.Height);
                        _slackPresenter.Arrange(position);

                        result = ProjectUtilities.Union(result, position);
                    }
                }
            }
            #endregion // Arrange slack presenter if it exists

            // If no presenter was placed, the whole slot is reported as used.
            if (result.IsEmpty)
                return finalRect;

            return result;
        }
        #endregion // ArrangeOverride

        #region MeasureOverride
        /// <summary>
        /// Measures the child elements and positions the bar relative to its extents.
        /// </summary>
        /// <param name="availableSize">The size available for rendering the content.</param>
        /// <returns>The size required by the UIElements owned by this cell generator.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Everything this pass needs is read once up front. The presenters receive their
            // states, height and hover flag each time, not only when they are created.
            GanttTimescaleArea parent = this.Control;
            IProjectTask task = this.Task;
            ProjectView view = View;
            // Reference equality: the row counts as hovered only if the control's hovered row is
            // this very task object.
            bool isRowMouseOver = System.Object.ReferenceEquals(task, parent.TaskRowUnderMouse);
            TimeZoneToken token = parent.LocalTimeZoneToken;

            Project project = task.Project;
            if (null != project)
            {
                var settingsResolved = project.SettingsResolved;
            }

            // recreatePresenter starts equal to hideBars, so a hidden bar always discards the
            // current primary presenter.
            bool hideBars = task.IsBarHidden;
            bool recreatePresenter = hideBars;
            DateRange? itemAsTypedRange = null;

            ProjectTaskStates taskStates = this.TaskStates;
            object barHeight = parent.GetValue(GanttTimescaleArea.TaskBarHeightProperty);

            // The masked value must equal Placeholder exactly. A task that also carries
            // PlaceholderStart, PlaceholderFinish or PlaceholderDuration is not hidden by this
            // test and goes on to the range checks.
            if (ProjectTaskStates.Placeholder == (taskStates & (ProjectTaskStates.PlaceholderStart | ProjectTaskStates.PlaceholderFinish | ProjectTaskStates.PlaceholderDuration | ProjectTaskStates.Placeholder)))
            {
                hideBars = recreatePresenter = true;
            }
            
            // Chooses whether the current primary presenter still fits. A missing range forces
            // removal. A milestone needs a milestone presenter. An empty range that is not caused
            // by a missing start or end date hides the bars. Summary and normal tasks need their
            // own presenter types.
            if (!recreatePresenter)
            {
                bool noStartOrEndDate;
                itemAsTypedRange = GetPrimaryBarRange(task, token, parent, out noStartOrEndDate);

                if (!itemAsTypedRange.HasValue)
                    recreatePresenter = true;
                else if (task.IsMilestone)
                    recreatePresenter = (_barPresenter as GanttMilestoneTaskPresenter) == null;
                else if (itemAsTypedRange.Value.IsEmpty && false == noStartOrEndDate)
                    hideBars = recreatePresenter = true;
                else if (task.IsSummary)
                    recreatePresenter = (_barPresenter as GanttSummaryTaskPresenter) == null;
                else if (false == task.IsSummary)
                    recreatePresenter = (_barPresenter as GanttNormalTaskPresenter) == null;
            }

            #region Initialize the bar presenter
            // Removal happens before creation so that a kind change, for example normal to
            // milestone, swaps the presenter in a single pass.
            if (recreatePresenter)
                this.RemoveElement(ref _barPresenter);

            if ((null == _barPresenter) && itemAsTypedRange.HasValue && (hideBars == false))
            {
                if (task.IsMilestone)
                    _barPresenter = new GanttMilestoneTaskPresenter();
                else if (task.IsSummary)
                    _barPresenter = new GanttSummaryTaskPresenter();
                else
                    _barPresenter = new GanttNormalTaskPresenter();

                // Task is set before AddElement, so the presenter is already bound when it joins
                // the managed pool and AddElement hooks its position info.
                _barPresenter.Task = task;
                this.AddElement(_barPresenter);
            }

            // The empty rectangles stay empty when there is no bar, and the final union then
            // covers nothing.
            Size desiredSize = new Size();
            Rect secondaryRect = Rect.Empty;
            Rect middleRect = secondaryRect;
            Rect primaryRect = secondaryRect;

            if (_barPresenter != null)
            {
                DateRange barDateRange = itemAsTypedRange.Value;
                var barRangeItemPosition = parent.GetPosition(barDateRange, MinTaskBarExtent, true);
                ItemPosition? barRange = barRangeItemPosition;
                // The bar is measured at its timescale width, not at the width offered to the
                // generator.
                if (true == barRange.HasValue)
                    availableSize.Width = barRange.Value.Extent;

                _barPresenter.TaskStates = taskStates;
                _barPresenter.SetValue(GanttTaskPresenterBase.BarHeightProperty, barHeight);

                AllowedGanttTaskDragAreaTypes allowableDragAreas = ProjectUtilities.GetAllowableTaskDragStates(task, _barPresenter);

                // When link editing is turned off, link drag areas are removed even if the task
                // itself would allow them.
                if (false == this.CanEditLinks)
                    allowableDragAreas &= ~(AllowedGanttTaskDragAreaTypes.StartLink | AllowedGanttTaskDragAreaTypes.FinishLink);

                GanttTaskPresenter taskPresenter = _barPresenter as GanttTaskPresenter;

                // Link handles start out visible only when the matching drag area survived the
                // masks above.
                Visibility startLinkVisibility = 0 != (AllowedGanttTaskDragAreaTypes.StartLink & allowableDragAreas) ? Visibility.Visible : Visibility.Collapsed;
                Visibility finishLinkVisibility = 0 != (AllowedGanttTaskDragAreaTypes.FinishLink & allowableDragAreas) ? Visibility.Visible : Visibility.Collapsed;

                ProjectTask projectTask = task as ProjectTask;

                GanttTaskBarDragManager.DragOperationInfoBase dragInfo = parent.DragManager.DragInfo;
                bool isRowOnSourceEnd = dragInfo != null && dragInfo.SourceTask == task;

                // Link handles are shown only for a ProjectTask whose row is hovered or is the
                // source of the current drag, and only while dependency lines are drawn at all.
                if (projectTask == null || (false == isRowMouseOver && false == isRowOnSourceEnd) || ProjectTaskDependencyLineType.None == parent.TaskDependencyLineType)
                {
                    finishLinkVisibility = startLinkVisibility = Visibility.Collapsed;
                }
                else
                {
                    // During a link drag the drag operation decides each handle's visibility; for
                    // other drags the mask-based values stay.
                    GanttTaskBarDragManager.TaskLinkDragOperationInfo dragInfoAsLinkInfo = dragInfo as GanttTaskBarDragManager.TaskLinkDragOperationInfo;
                    if (dragInfoAsLinkInfo != null)
                        dragInfoAsLinkInfo.GetLinkVisibility(task, out startLinkVisibility, out finishLinkVisibility);
                }

                taskPresenter.ComputedFinishLinkVisibility = finishLinkVisibility;
                taskPresenter.ComputedStartLinkVisibility = startLinkVisibility;

                _barPresenter.AllowedDragAreaTypes = allowableDragAreas;

                _barPresenter.IsMouseOverRow = isRowMouseOver;
                // Every property above is set before Measure, so the presenter's template sees the
                // current state when it computes its desired size and position info.
                _barPresenter.Measure(availableSize);
                
                desiredSize = _barPresenter.DesiredSize;

                GanttTaskContentPositionInfo barPositionInfo = _barPresenter.PositionInfo;
                // These three rectangles come from the measured presenter and describe its left
                // shape, middle bar and right shape.
                middleRect = null == barPositionInfo ? Rect.Empty : barPositionInfo.MiddleBarPosition;
                primaryRect = null == barPositionInfo ? Rect.Empty : barPositionInfo.RightShapePosition;

                // The right shape is moved by the bar's width so that it sits at the bar's far
                // end. For example, a width of 120 and a shape X of 0 give X 120. If the range had
                // no position, the width is the one passed into this method.
                if (false == primaryRect.IsEmpty)
                    primaryRect.X += availableSize.Width;

                secondaryRect = null == barPositionInfo ? Rect.Empty : barPositionInfo.LeftShapePosition;
            }
            #endregion // Initialize the bar presenter

            #region Initialize the progress presenter
            DateTime? actualStart = task.ActualStart;
            DateTime? completeThrough = task.CompleteThrough;

            // Progress is dropped when there is nothing to fill: hidden bars, no actual start,
            // completion still at the start (for example both on the same date), milestones, no
            // primary bar, or placeholders.
            if (hideBars || false == actualStart.HasValue ||
                (actualStart == completeThrough) ||
                task.IsMilestone ||
                _barPresenter == null || 
                task.IsPlaceholder)
            {
                this.RemoveElement(ref _progressPresenter);
            }
            else
            {
                if (null == _progressPresenter)
                {
                    _progressPresenter = new GanttTaskProgressPresenter();
                    _progressPresenter.Task = task;
                    this.AddElement(_progressPresenter);
                }
                // Its extent is recomputed on every pass, so progress follows edits to ActualStart
                // and CompleteThrough.
                InitializeProgressPresenter(_progressPresenter, parent, token, actualStart, completeThrough);
                _progressPresenter.TaskStates = taskStates;
                _progressPresenter.SetValue(GanttTaskPresenterBase.BarHeightProperty, barHeight);
                _progressPresenter.AllowedDragAreaTypes = ProjectUtilities.GetAllowableTaskDragStates(task, (GanttTaskPresenterBase)_progressPresenter);
                _progressPresenter.IsMouseOverRow = isRowMouseOver;
                // This uses the width left by the bar step, either the bar's extent or the
                // incoming width.
                _progressPresenter.Measure(availableSize);
                Size progressDesiredSize = _progressPresenter.DesiredSize;
                // Only height is merged. The width reported by the method stays the bar's desired
                // width.
                desiredSize.Height = Math.Max(progressDesiredSize.Height, desiredSize.Height);
            }

            #endregion // Initialize the progress presenter

            #region Initialize the deadline presenter
            if (hideBars || false == task.Deadline.HasValue)
            {
                this.RemoveElement(ref _deadlinePresenter);
            }
            else
            {
                if (null == _deadlinePresenter)
                {
                    _deadlinePresenter = new GanttTaskDeadlinePresenter();
                    _deadlinePresenter.Task = task;
                    this.AddElement(_deadlinePresenter);
                }

                DateTime d = parent.RoundToDays(task.Deadline, true).Value;
                d = ScheduleUtilities.ConvertFromUtc(token, d);
                DateRange deadlineRange = new DateRange(d);
                var deadlineItemPosition = parent.GetPosition(deadlineRange, MinTaskBarExtent, true);
                ItemPosition? deadlineRangeItemPosition = deadlineItemPosition;
                // availableSize is overwritten here. If the slack range below has no position, the
                // slack presenter is measured with the deadline's width or whatever width was left
                // earlier.
                if (true == deadlineRangeItemPosition.HasValue)
                    availableSize.Width = deadlineRangeItemPosition.Value.Extent;

                _deadlinePresenter.TaskStates = taskStates;
                _deadlinePresenter.SetValue(GanttTaskPresenterBase.BarHeightProperty, barHeight);
                _deadlinePresenter.AllowedDragAreaTypes = ProjectUtilities.GetAllowableTaskDragStates(task, (GanttTaskPresenterBase)_deadlinePresenter);
                _deadlinePresenter.IsMouseOverRow = isRowMouseOver;
                _deadlinePresenter.Measure(availableSize);
                Size deadlineDesiredSize = _deadlinePresenter.DesiredSize;
                desiredSize.Height = Math.Max(deadlineDesiredSize.Height, desiredSize.Height);
            }

            #endregion // Initialize the deadline presenter

            #region Initialize the slack presenter
            // Zero or negative free slack draws nothing, and hidden slack in the control removes
            // the presenter just as a missing calculated finish does.
            if (hideBars || task.FreeSlack.Duration.Ticks <= 0 || false == task.CalculatedFinish.HasValue || false == parent.IsSlackVisible)
            {
                this.RemoveElement(ref _slackPresenter);
            }
            else
            {
                if (null == _slackPresenter)
                {
                    _slackPresenter = new GanttTaskSlackPresenter();
                    _slackPresenter.Task = task;
                    this.AddElement(_slackPresenter);
                }

                TimeZoneToken calculationTimeZone = project != null ? project.CalculationTimeZoneToken : null;

                DateTime possibleStart = ScheduleUtilities.ConvertFromUtc(calculationTimeZone, task.CalculatedFinish.Value);
                // The same slack range is computed in ArrangeOverride. Both places have to stay
                // identical, or the measured and arranged widths will differ.
                DateTime possibleFinish = project.DateCalculator.Add(possibleStart, task.FreeSlack, task, true, false).Value;

                if (GanttTaskBarRoundingBehavior.Never != parent.TaskBarRoundingBehavior || calculationTimeZone != token)
                {
                    possibleStart = ScheduleUtilities.ConvertToUtc(calculationTimeZone, possibleStart);
                    possibleFinish = ScheduleUtilities.ConvertToUtc(calculationTimeZone, possibleFinish);

                    possibleStart = parent.RoundToDays(possibleStart, false).Value;
                    possibleFinish = parent.RoundToDays(possibleFinish, true).Value;

                    possibleStart = ScheduleUtilities.ConvertFromUtc(token, possibleStart);
                    possibleFinish = ScheduleUtilities.ConvertFromUtc(token, possibleFinish);
                }

                DateRange slackRange = new DateRange(possibleStart, possibleFinish);
                var slackItemPosition = parent.GetPosition(slackRange, MinTaskBarExtent, true);
                ItemPosition? slackPosition = (slackItemPosition);

                if (true == slackPosition.HasValue)
                    availableSize.Width = slackPosition.Value.Extent;

                _slackPresenter.TaskStates = taskStates;
                _slackPresenter.SetValue(GanttTaskPresenterBase.BarHeightProperty, barHeight);
                _slackPresenter.AllowedDragAreaTypes = ProjectUtilities.GetAllowableTaskDragStates(task, (GanttTaskPresenterBase)_slackPresenter);
                _slackPresenter.IsMouseOverRow = isRowMouseOver;
                _slackPresenter.Measure(availableSize);
                Size slackDesiredSize = _slackPresenter.DesiredSize;
                desiredSize.Height = Math.Max(slackDesiredSize.Height, desiredSize.Height);
            }

            #endregion // Initialize the slack presenter

            // Null entries stand for presenters that do not exist this pass; both loops below skip
            // them.
            GanttTaskPresenterBase[] elements = new GanttTaskPresenterBase[]
            {
                _barPresenter,
                _progressPresenter,
                _slackPresenter,
                _deadlinePresenter
            };

            double topHeight, bottomHeight, middleHeight;
            topHeight = bottomHeight = middleHeight = 0;

            #region First pass to get highest desired heights
            // Finds the tallest top, middle and bottom sections across all presenters. For
            // example, tops of 4 and 6 give a topHeight of 6.
            foreach (var presenter in elements)
            {
                GanttTaskContentPositionInfo positionInfo = null == presenter ? null : presenter.PositionInfo;
                if (null != positionInfo)
                {
                    topHeight = Math.Max(positionInfo.DesiredHeightTop, topHeight);
                    bottomHeight = Math.Max(positionInfo.DesiredHeightBottom, bottomHeight);
                    middleHeight = Math.Max(positionInfo.DesiredHeightMiddle, middleHeight);
                }
            }
            #endregion // First pass to get highest desired heights

            #region Second pass to apply heights
            // Every presenter gets the same minimums, so the sections line up vertically across
            // bar, progress, slack and deadline.
            foreach (var presenter in elements)
            {
                GanttTaskContentPositionInfo positionInfo = null == presenter ? null : presenter.PositionInfo;
                if (null != positionInfo)
                {
                    positionInfo.MinHeightTop = topHeight;
                    positionInfo.MinHeightBottom = bottomHeight;
                    positionInfo.MinHeightMiddle = middleHeight;
                }
            }
            #endregion // Second pass to apply heights

            #region Finish up posting

            if (null != _barPresenter)
            {
                #region Calculate the bar positions

                GanttTaskContentPositionInfo barPositionInfo = _barPresenter.PositionInfo;
                // Clearing the stored position tells the visible rows manager that this task has
                // no primary bar geometry.
                if (null == barPositionInfo)
                {
                    parent.VisibleRowsManager.SetRelativePrimaryBarPosition(task, null);
                }
                else
                {
                    Thickness margin = _barPresenter.Margin;
                    // The bar's margins grow by the shared top and bottom heights, so its middle
                    // part lines up with the middle part of the other presenters.
                    margin.Top += topHeight;
                    margin.Bottom += bottomHeight;

                    // The room left for the middle once both margins are taken from MinHeight,
                    // never below zero.
                    double middleExtent = Math.Max(MinHeight - (margin.Top + margin.Bottom), 0d);

                    Rect barRect = ProjectUtilities.Union(secondaryRect, ProjectUtilities.Union(middleRect, primaryRect));

                    // Any height still missing from the bar shapes is split evenly above and
                    // below. With MinHeight 20, margins 4 and 2, a middleHeight of 12 and a bar
                    // height of 10, the result is max(14,12) − 10 = 4, so 2 goes above and 2
                    // below.
                    double extraHeight = Math.Max(Math.Max(middleHeight, middleExtent) - barRect.Height, 0d);

                    margin.Top += (extraHeight / 2d);
                    // The bottom share is computed as the rest after the top share, so the two
                    // always add up to extraHeight.
                    margin.Bottom += ((extraHeight) - (extraHeight / 2d));

                    // Published geometry is relative to the bar. The rows manager holds it per
                    // task for other code that needs the primary bar's shape.
                    parent.VisibleRowsManager.SetRelativePrimaryBarPosition(task, new BarPositionInfo(secondaryRect, middleRect, primaryRect, margin));
                }
                #endregion // Calculate the bar positions
            }
            else
            {
                parent.VisibleRowsManager.SetRelativePrimaryBarPosition(task, null);
            }

            #endregion // Finish up posting

            return desiredSize;
        }
        #endregion // MeasureOverride

        #region OnSubObjectPropertyChanged

        internal override void OnSubObjectPropertyChanged(object dataItem, string property, object extraInfo)
        {
            // The base handles the notice first; this override only adds re-hooking and measure
            // invalidation.
            base.OnSubObjectPropertyChanged(dataItem, property, extraInfo);

            GanttTaskPresenterBase taskPresenter = dataItem as GanttTaskPresenterBase;
            if (null != taskPresenter)
            {
                // When a presenter swaps its position info, extraInfo is taken as the old object.
                // It is unhooked and the new one is hooked, so the generator never listens to a
                // replaced instance.
                if (property == "PositionInfo")
                {
                    GanttTaskPresenterBase presenter = dataItem as GanttTaskPresenterBase;
                    this.UnhookPositionInfo(extraInfo as GanttTaskContentPositionInfo);
                    this.HookPositionInfo(presenter.PositionInfo);
                }

                // Any other presenter property change also calls for a new measure, since measure
                // copies state from the task into the presenters.
                this.InvalidateMeasure();
                return;
            }

            // Changes inside a hooked position info, such as desired section heights, affect the
            // shared minimum heights and the bar margins, so measure is run again.
            GanttTaskContentPositionInfo positionInfo = dataItem as GanttTaskContentPositionInfo;
            if (positionInfo != null)
            {
                this.InvalidateMeasure();
                return;
            }
        }

        #endregion // OnSubObjectPropertyChanged

        #region RemoveElement
        /// <summary>
        /// Removes an element from the pool of managed elements.
        /// </summary>
        /// <typeparam name="T">The <see cref="System.Type"/> of UIElement being removed.</typeparam>
        /// <param name="element">The element to remove.</param>
        protected override void RemoveElement<T>(ref T element)
        {
            // Mirrors AddElement: only presenters matched by this cast had a listener to remove.
            GanttNormalTaskPresenter barPresenter = element as GanttNormalTaskPresenter;

            if (null != barPresenter)
                this.UnhookPositionInfo(barPresenter.PositionInfo);

            // The element is passed by ref, so the base works on the caller's field itself;
            // MeasureOverride then checks that field for null before creating a replacement.
            base.RemoveElement(ref element);
        }
        #endregion // RemoveElement

        #region RemoveElements
        /// <summary>
        /// Removes the elements associated with this generator from the visual tree.
        /// </summary>
        protected override void RemoveElements()
        {
            // Each removal goes through the override above, so the primary bar's position info is
            // unhooked before the element leaves.
            this.RemoveElement(ref _barPresenter);
            this.RemoveElement(ref _deadlinePresenter);
            this.RemoveElement(ref _progressPresenter);
            this.RemoveElement(ref _slackPresenter);
        }
        #endregion // RemoveElements

        #endregion // Base class overrides

        #region Methods

        #region InitializeProgressPresenter
        /// <summary>
        /// Sets the progress presenter's ProgressExtent to the pixel width of the span from
        /// ActualStart to CompleteThrough. The caller must pass an actualStart with a value,
        /// because .Value is read after rounding. canRoundEndDate lets a caller skip rounding the
        /// end; this class always uses the default.
        /// </summary>
        internal static void InitializeProgressPresenter(GanttTaskProgressPresenter presenter, GanttTimescaleArea ctrl, TimeZoneToken token, DateTime? actualStart, DateTime? completeThrough, bool canRoundEndDate = true)
        {
            // Stays 0 when the span has no position on the timescale, so an off-screen span draws
            // no fill.
            double progressExtent = 0d;

            DateTime start = ctrl.RoundToDays(actualStart, false).Value;
            DateTime? end = completeThrough;
            if (canRoundEndDate)
                end = ctrl.RoundToDays(end, true);

            // A missing completion date gives a zero-length range at the start, which GetPosition
            // still maps using the shared minimum extent.
            DateRange barDateRange = new DateRange(start, end ?? start);
            // Rounding happens on the UTC values; the whole range is then moved into display time
            // before the lookup.
            barDateRange = ScheduleUtilities.ConvertFromUtc(token, barDateRange);

            var itemPosition = ctrl.GetPosition(barDateRange, MinTaskBarExtent, true);
            ItemPosition? barRange = itemPosition;
            if (true == barRange.HasValue)
                progressExtent = barRange.Value.Extent;

            presenter.ProgressExtent = progressExtent;
        }
        #endregion // InitializeProgressPresenter

        #region (Private) Methods

        #region HookPositionInfo

        /// <summary>
        /// A null position info is skipped, so presenters that have not built one yet can be added
        /// without a check at the call site.
        /// </summary>
        private void HookPositionInfo(GanttTaskContentPositionInfo position)
        {
            if (null != position)
                position.AddListener(this, true);
        }

        #endregion // HookPositionInfo

        #region UnhookPositionInfo

        /// <summary>
        /// A null position info is skipped, which covers the first PositionInfo change, when there
        /// is no old value to release.
        /// </summary>
        private void UnhookPositionInfo(GanttTaskContentPositionInfo position)
        {
            if (null != position)
                position.RemoveListener(this);
        }

        #endregion // UnhookPositionInfo

        #endregion // (Private) Methods

        #endregion // Methods
    }
}
