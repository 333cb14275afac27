/*
 * Shows an event that has a single moment. Pressing the left button on it captures the mouse and
 * moves the axis selection to the entry's time. Its style comes from the entry, then the series,
 * then the timeline.
 */
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents an element on a timeline that has a specific moment of time rather than a time span.
	/// </summary>
	public class EventPoint : EventControl, IActualFill
	{
		/// <summary>
		/// Backing field for the explicit IActualFill property; it is only stored and returned
		/// here.
		/// </summary>
		private Brush _actualFill;

		#region Constructor

		/// <summary>
        /// Initializes a new instance of the <see cref="EventPoint"/> class.
		/// </summary>
		public EventPoint()
		{
			DefaultStyleKey = typeof(EventPoint);
		}
        #endregion // Constructor

		#region Overrides

		Brush IActualFill.ActualFill
		{
			get
			{
				return this._actualFill;
			}
			set
			{
				this._actualFill = value;
			}
		}

        #region OnMouseLeftButtonDown

        ///<inheritdoc/>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			TimelineAxis axis = this.Axis as TimelineAxis;
			if (axis == null)
			{
				return;
			}

			// An event that is already handled is neither captured nor marked. It is marked
			// handled only when the axis shows its thumb.
			if (e.Handled == false)
			{
				if (axis.ShowThumb)
				{
					e.Handled = true;
				}

                this.CaptureMouse();
            }

			// The selection moves to this entry even when the event had already been handled.
			axis.SelectedTimeValue = this.EventEntry.TimeValue;
		}

        ///<inheritdoc/>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
        }

        #endregion // OnMouseLeftButtonDown

        internal override void EnsureContent(EventEntry entry)
        {
			// The base content is set before the style is chosen.
			base.EnsureContent(entry);

			if (entry.PointStyle != null)
			{
				this.Style = entry.PointStyle;
			}
			else if (entry.Series.EventPointStyle != null)
			{
				this.Style = entry.Series.EventPointStyle;
			}
			else if (entry.Series.Timeline.EventPointStyle != null)
			{
				this.Style = entry.Series.Timeline.EventPointStyle;
			}
        }
		#endregion // Overrides
    }
}
