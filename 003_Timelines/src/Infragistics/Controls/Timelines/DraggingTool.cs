using System;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Interactor for draggin the thumb on the xamTimeline.
    /// </summary>
	public class DraggingTool : Tool
	{
		#region Member Variables

		private XamTimeline _timeline;

		#endregion Member Variables

		#region Constructor

            /// <summary>
            /// Creates an instance of the tool, bound to the instance of the specified xamTimeline
            /// </summary>
            /// <param name="timeline">An instance of the xamTimeline to which the interactor applies</param>
        public DraggingTool(XamTimeline timeline) : base(timeline)
		{
			this.Timeline = timeline;
		}

		#endregion Constructor

		#region Properties

            #region Timeline
        private XamTimeline Timeline
		{
			get
			{
				return this._timeline;
			}
			set
			{
				this._timeline = value;
			}
		}
            #endregion Timeline

		#endregion Properties

		#region Methods
        /// <summary>
        /// Determines whether the tool can be invoked..
        /// </summary>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data for a <see cref="System.Windows.Input.Mouse.LeftButtonDown"/> event</param>
        /// <returns></returns>
		public override bool  CanStart(MouseButtonEventArgs e)
		{
			// With no visible thumb there is nothing to drag, so the tool never starts.
			if (!Timeline.Axis.ShowThumb || Timeline.Axis.Thumb == null)
			{
				return false;
			}

			// Starts only when the press falls inside the thumb, and claims the event so other
			// handlers skip it.
			if (Timeline.Axis.Thumb.Bounds.Contains(base.LastInput.DocMousePosition))
			{
				if (!e.Handled)
				{
					e.Handled = true;
				}
				return true;
			}

			return false;
		}

        ///<inheritdoc/>
		public override void MouseMove()
		{
			
			Point mousePoint = base.LastInput.DocMousePosition;

			double value = Timeline.Axis.GetWindowBasedPixelValue(mousePoint.X);

			double time = this.GetClosestEntryTime(value);

			// A snapped time outside the visible window is ignored, leaving the thumb at its last
			// value.
			if (!Timeline.Axis.IsPointVisible(time))
			{
				return;
			}

			// Assigns only on change, so moving within one entry's range does not reassign.
			if (Timeline.Axis.SelectedTimeValue != time)
			{
				this.Timeline.Axis.SelectedTimeValue = time;
			}
		}

        ///<inheritdoc/>
		public override void MouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.StopTool();

			if (!e.Handled)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Snaps to the nearest visible entry, starting from InternalMinimum. Ties keep the earlier
		/// candidate: time 50 with min 0 and entries 40, 60 gives 40. A null list returns the time
		/// unsnapped, and an empty one returns InternalMinimum.
		/// </summary>
		private double GetClosestEntryTime(double time)
		{
			double closest = Timeline.Axis.InternalMinimum;
			double currentDistance = Math.Abs(time - closest);

			if (Timeline.Axis.VisibleEntries == null)
            {
				return time;
            }

			foreach (var entry in Timeline.Axis.VisibleEntries)
			{
				var distance = Math.Abs(time - entry.TimeValue);
				if (currentDistance > distance)
				{
					currentDistance = distance;
					closest = entry.TimeValue;
				}
			}

			return closest;
		}

        #endregion Methods
	}



}
