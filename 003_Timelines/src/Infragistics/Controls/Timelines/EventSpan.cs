/*
 * Shows an event that covers a span of time. Pressing the left button on it captures the mouse and
 * sets the axis selection to the entry's TimeValue, just as a point does. EnsureContent takes the
 * entry's SpanStyle, then the series' EventSpanStyle, and otherwise the timeline's top or bottom
 * span style, chosen by series position.
 */
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Represents an element on the timeline that has a time span, e.g. it has a start time and end time.
    /// </summary>
    public class EventSpan : EventControl, IActualFill
    {
        /// <summary>
        /// Backing field for the explicit IActualFill property; it is only stored and returned
        /// here.
        /// </summary>
        private Brush _actualFill;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventSpan"/> class.
        /// </summary>
        public EventSpan()
        {
            DefaultStyleKey = typeof(EventSpan);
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
            // Capture and handling are skipped when another handler already took the press. The
            // event is marked handled only when the thumb is shown.
            if (e.Handled == false)
            {
                if (axis.ShowThumb)
                {
                    e.Handled = true;
                }

                this.CaptureMouse();
            }
            // The selection is set even for an already-handled press.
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
			// The most specific non-null style wins; if every candidate is null, Style is left
			// unchanged.
			if (entry.SpanStyle != null)
			{
				this.Style = entry.SpanStyle;
			}
			else if (entry.Series.EventSpanStyle != null)
			{
				this.Style = entry.Series.EventSpanStyle;
			}
			else
			{
				// TopOrLeft series use the timeline's top style, and every other position uses the
				// bottom style.
				switch (entry.Series.Position)
				{
					case Position.TopOrLeft:
						if (entry.Series.Timeline.EventSpanTopStyle != null)
						{
							this.Style = entry.Series.Timeline.EventSpanTopStyle;
						}
						break;
					default:
						if (entry.Series.Timeline.EventSpanBottomStyle != null)
						{
							this.Style = entry.Series.Timeline.EventSpanBottomStyle;
						}
						break;
				}
			}
        }
        #endregion // Overrides
    }
}
