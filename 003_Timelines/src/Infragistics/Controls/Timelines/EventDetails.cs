/*
 * Places a details block next to the axis thumb and picks its style. Each size change re-runs
 * EnsureLocation, which puts the block above or below the thumb depending on the series position.
 * It sets the block's height to the height of the titles panel on that side. It then shifts the
 * left edge away from the thumb's left according to HorizontalAlignment, so the block stays within
 * the scene width. EnsureContent sets the style from the entry first, then the series, then the
 * timeline's top or bottom style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents an infoblock that displays details about an event point represented on a timeline.
	/// </summary>
	public class EventDetails : EventControl
	{
		#region Constructor

		/// <summary>
        /// Initializes a new instance of the <see cref="EventDetails"/> class.
		/// </summary>
		public EventDetails()
		{
			DefaultStyleKey = typeof(EventDetails);
            // Placement uses ActualWidth, so it is recomputed whenever the block's size changes.
            SizeChanged += EventDetails_SizeChanged;
        }
        #endregion // Constructor

        private void EventDetails_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            EnsureLocation();
        }

        internal void EnsureLocation()
        {
            var axis = Axis as TimelineAxis;
            
            // Nothing is moved when Axis is null or not a TimelineAxis.
            if (axis is TimelineAxis)
            {
                var position = axis.GetThumbLocation();
                Panel titlesPanel;
                double top;
                if (this.EventEntry.Series.Position == Position.TopOrLeft)
                {
                    titlesPanel = Axis.Timeline.Scene.TitlesPanelTopOrLeft;
                    // For a top series, the block ends at the thumb. For example, thumb Y 200 and
                    // panel height 80 give top 120.
                    top = position.Y - titlesPanel.ActualHeight;
                }
                else
                {
                    titlesPanel = Axis.Timeline.Scene.TitlesPanelBottomOrRight;
                    // For other positions, the block starts just under the thumb.
                    top = position.Y + axis.Thumb.Height;
                }

                Height = titlesPanel.ActualHeight;
                Canvas.SetTop(this, top);

                var scene = Axis.Timeline.Scene;
                var width = scene.ActualWidth;

                var thumbLeft = Canvas.GetLeft(axis.Thumb);
                var thumbWidth = axis.Thumb.Width;

                switch (this.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        // Keeps the right edge inside the scene. For example, width 500, thumb
                        // left 450 and ActualWidth 100 overflow by 50, so the left becomes 400.
                        if ((thumbLeft + ActualWidth) > width)
                        {
                            thumbLeft -= thumbLeft + ActualWidth - width;
                        }
                        break;
                    case HorizontalAlignment.Center:
                        // Centers the block on the thumb. For example, ActualWidth 100 and thumb
                        // width 20 move the left edge 40 to the left, and it is then clamped at 0.
                        thumbLeft -= (ActualWidth - thumbWidth) / 2;
                        if (thumbLeft < 0)
                        {
                            thumbLeft = 0;
                        }
                        if (thumbLeft + ActualWidth - thumbWidth > width)
                        {
                            thumbLeft -= thumbLeft + ActualWidth - thumbWidth - width;
                        }
                        break;
                    case HorizontalAlignment.Right:
                        // For example, thumb left 300, ActualWidth 100 and thumb width 20 give 300
                        // - (100 - 40) = 240. The result is clamped at 0.
                        thumbLeft -= ActualWidth - thumbWidth * 2;
                        if (thumbLeft < 0)
                        {
                            thumbLeft = 0;
                        }
                        break;
                    case HorizontalAlignment.Stretch:
                        // Stretch keeps the thumb's own left edge.
                        break;
                }

                Canvas.SetLeft(this, thumbLeft);
            }
        }

        internal override void EnsureContent(EventEntry entry)
        {
			// The most specific non-null style wins; if every candidate is null, Style is left as
			// it was.
			if (entry.DetailsStyle != null)
			{
				this.Style = entry.DetailsStyle;
			}
			else if (entry.Series.EventDetailsStyle != null)
			{
				this.Style = entry.Series.EventDetailsStyle;
			}
			else
			{
				// TopOrLeft uses the timeline's top style, and every other position uses the
				// bottom style.
				switch (entry.Series.Position)
				{
					case Position.TopOrLeft:
						if (entry.Series.Timeline.EventDetailsTopStyle != null)
						{
							this.Style = entry.Series.Timeline.EventDetailsTopStyle;
						}
						break;
					default:
						if (entry.Series.Timeline.EventDetailsBottomStyle != null)
						{
							this.Style = entry.Series.Timeline.EventDetailsBottomStyle;
						}
						break;
				}
			}
        }
	}
}
