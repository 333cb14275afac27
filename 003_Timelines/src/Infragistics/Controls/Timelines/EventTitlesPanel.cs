/*
 * Holds event titles and their connector lines on one side of the timeline axis. SwitchElements
 * replaces all children: it refreshes each title against the axis and moves the title and its
 * lazily created line into this panel. Arranging either hands the titles to
 * RowBasedLayoutAlgorithm, when the timeline's title layout settings are enabled, or places each
 * title at its time's x position against the top or bottom edge. In both cases a line is then
 * drawn between each title and the axis-side edge. Timeline must be set before titles are added or
 * arranged, because both paths dereference it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A timeline's collection of <see cref="EventTitle"/> instances.
	/// </summary>
	[System.ComponentModel.DesignTimeVisibleAttribute(false)]
	public class EventTitlesPanel : Panel
    {
        #region Member Variables

        /// <summary>
        /// Assigned by the owning timeline. AddEventTitle and layout read its Axis and settings
        /// without a null check.
        /// </summary>
        private XamTimeline _timeline;
        #endregion // Member Variables

        #region Constructor
		/// <summary>
        /// Initializes a new instance of the <see cref="EventTitlesPanel"/> class.
        /// </summary>
        public EventTitlesPanel()
        {
        }

        #endregion Constructor

        #region Properties

		#region Timeline

		internal XamTimeline Timeline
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

		#endregion

        #region Position

		/// <summary>
		/// Identifies the <see cref="Position"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
			"Position", typeof(Infragistics.Controls.Timelines.Position),
			typeof(EventTitlesPanel), new PropertyMetadata(Position.TopOrLeft));

		/// <summary>
		/// Gets/sets the position of the titles within this panel.
		/// </summary>
		public Position Position
		{
			get
			{
				return (Position)GetValue(PositionProperty);
			}
			set
			{
				SetValue(PositionProperty, value);
			}
		}

        #endregion // Position

        #endregion // Properties

        #region Methods

        #region Public Methods

        /// <summary>
        /// Children.Clear also drops the old lines; each new title brings its own line back in.
        /// </summary>
        internal void SwitchElements(List<EventTitle> newTitles)
        {
			this.Children.Clear();
            foreach (EventTitle eventTitle in newTitles)
            {
                this.AddEventTitle(eventTitle);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void AddEventTitle(EventTitle eventTitle)
        {
			// Refreshes the title from its entry and the current axis before it is placed.
			eventTitle.SetProperties(eventTitle.EventEntry, this.Timeline.Axis);

            Line line = eventTitle.Line;
            // The line is created once and kept on the title, so it is reused across switches.
            // LineStyle is applied only when the line is created.
            if (line == null)
            {
                line = new Line();
                if (eventTitle.LineStyle != null)
                {
                    line.Style = eventTitle.LineStyle;
                }
                eventTitle.Line = line;
            }

			// A UIElement can have only one parent, so the line and the title are detached from
			// any previous panel before being added here.
			if (line.Parent != null && line.Parent is Panel)
			{
				var p = line.Parent as Panel;
				p.Children.Remove(line);
			}
			if (eventTitle.Parent != null && eventTitle.Parent is Panel)
			{
				var p = eventTitle.Parent as Panel;
				p.Children.Remove(eventTitle);
			}

            // The line is added before its title, so the title is drawn over the line.
            this.Children.Add(line);
            this.Children.Add(eventTitle);
        }

        #endregion Private Methods

        #region Overrides

        /// <summary>
        /// Overridden.  Measures the children.
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Only titles are measured here; lines get their size from ArrangeLine.
            foreach (EventTitle element in this.Children.OfType<EventTitle>())
            {
				element.Measure(availableSize);
            }

            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Overridden.  Arranges the children
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            this.LayoutElements(finalSize);
            // The panel always claims the whole final size.
            return finalSize;
        }

        private void LayoutElements(Size finalSize)
        {
            if (this.Children.Count == 0)
            {
                return;
            }
            // Added check to see if item is enabled
            if (this.Timeline.EventTitleLayoutSettings != null &&
				this.Timeline.EventTitleLayoutSettings.Enabled)
            {
                // Enabled settings hand positioning to PerformLayout instead of the simple
                // placement below.
                this.PerformLayout(finalSize);
                return;
            }

            double left, top;

            foreach (EventTitle eventTitle in this.Children.OfType<EventTitle>())
            {
                // In the default path every title counts as laid out, so every line is drawn.
                eventTitle.LayoutVisible = true;
				left = this.Timeline.Axis.GetWindowBasedPosition(eventTitle.EventEntry.TimeValue);
                top = 0;
                Canvas.SetLeft(eventTitle, left);

                if (this.Position == Position.BottomOrRight)
                {
                    // Bottom titles sit against the lower edge. For example, height 100 and
                    // desired height 30 give top 70.
                    top = finalSize.Height - eventTitle.DesiredSize.Height;
                }
                Canvas.SetTop(eventTitle, top);
                eventTitle.Arrange(new Rect(left, top,
					eventTitle.DesiredSize.Width, eventTitle.DesiredSize.Height));

                this.ArrangeLine(eventTitle, finalSize);
            }
        }


        private void PerformLayout(Size finalSize)
        {
            TimelineAxis axis = this.Timeline.Axis;

			// With no valid axis, nothing is arranged, not even the lines.
			if (axis == null || !axis.IsValid)
			{
				return;
			}

            Rect availableRect = new Rect(0, 0, finalSize.Width, finalSize.Height);
            IEnumerable<EventTitle> eventTitles = this.Children.OfType<EventTitle>();

			RowBasedLayoutAlgorithm layoutAlgorithm = new RowBasedLayoutAlgorithm(this);
            layoutAlgorithm.Layout(availableRect, eventTitles);

            // Lines are arranged after the algorithm runs, because ArrangeLine reads each title's
            // Canvas top.
            foreach (EventTitle element in this.Children.OfType<EventTitle>())
            {
                this.ArrangeLine(element, finalSize);
            }
        }

        private void ArrangeLine(EventTitle title, Size size)
        {
            // Lines of titles that are not visible are not touched.
            if (title == null || title.Visibility != Visibility.Visible)
            {
                return;
            }
            Line line = title.Line;
            if (line == null)
            {
                return;
            }

            if (!title.LayoutVisible)
            {
                // A title hidden by the layout gets its line arranged into an empty rectangle off
                // the panel.
                line.Arrange(new Rect(-1, -1, 0, 0));
                return;
            }

            // For example, height 100 with top and bottom line margins of 5 each gives 90.
            double actualHeight = size.Height
                - (line.Margin.Bottom + line.Margin.Top);

			double y1, y2;
			switch (this.Position)
			{
				case Position.TopOrLeft:
					// For a top panel, the line runs from near the bottom edge, on the axis side,
					// up to the title's top.
					y1 = actualHeight;
					y2 = Canvas.GetTop(title);

					break;
				default:
					// For other positions, the line runs from the top edge to the title's bottom,
					// less the line's vertical margins.
					y1 = 0;
            		y2 = Canvas.GetTop(title) + title.ActualHeight
					- (line.Margin.Bottom + line.Margin.Top);
					break;
			}

			// Uses the same x that the default layout gives the title's left edge, so the line
			// starts at the title's left.
			double x = this.Timeline.Axis.GetWindowBasedPosition(title.EventEntry.TimeValue);
			line.X1 = x;
			line.X2 = x;
			line.Y1 = y1;
			line.Y2 = y2;

            // The line is arranged over the whole panel, so X1, X2, Y1 and Y2 are in panel
            // coordinates.
            Rect bounds = new Rect(new Point(0, 0), size);
            line.Arrange(bounds);
        }
        #endregion Overrides

        #endregion Methods
    }
}
