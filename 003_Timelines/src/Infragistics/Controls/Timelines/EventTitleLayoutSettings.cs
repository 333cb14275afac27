/*
 * Holds the spacing and the on/off switch used when event titles are laid out in rows. Each of the
 * three properties has a change handler that asks the owning timeline's scene to rearrange its
 * elements. This happens only after Timeline is assigned and reports Initialized; before that, a
 * change just stores the value. The row layout reads HorizontalOffset and VerticalOffset on each
 * pass and adds them to each title's desired size.
 */
using System.Windows;
using System.ComponentModel;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Class representing the layout settings associated with an XamTimeline's EventTitles.
    /// </summary>
    [DesignTimeVisible(false)]
    public class EventTitleLayoutSettings : FrameworkElement
    {
        /// <summary>
        /// While this is null, property changes store their values but trigger no rearrange.
        /// </summary>
        XamTimeline _timeline;

        #region Horizontal Offset

        
        /// <summary>
        /// Identifies the <see cref="HorizontalOffset"/> dependency property
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset",
                            typeof(double), 
                            typeof(EventTitleLayoutSettings), 
                            new PropertyMetadata(10.0d, OnHorizontalOffsetChanged));

        /// <summary>
        /// Get/set the distance in pixels between EventTitles horizontally that are below one another.
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                return (double)this.GetValue(EventTitleLayoutSettings.HorizontalOffsetProperty);
            }
            set
            {
                this.SetValue(EventTitleLayoutSettings.HorizontalOffsetProperty, value);
            }
        }

        private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventTitleLayoutSettings)d).OnHorizontalOffsetChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// Example with the default 10: a title 80 pixels wide reserves 90 in its row. The layout
        /// window is widened by the same 10, so a title whose text ends exactly at the right edge
        /// still passes the fit check.
        /// </summary>
        private void OnHorizontalOffsetChanged(double oldValue, double newValue)
        {
            // The Initialized check stops values applied before the timeline finishes setting up,
            // such as those from markup, from calling ArrangeElements early.
            if (this.Timeline != null && this.Timeline.Initialized)
            {
                this.Timeline.Scene.ArrangeElements();
            }
        }
        #endregion // Horizontal Offset


        #region Vertical Offset

        
        /// <summary>
        /// Identifies the <see cref="VerticalOffset"/> dependency property
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset",
                            typeof(double), 
                            typeof(EventTitleLayoutSettings), 
                            new PropertyMetadata(6.0d, OnVerticalOffsetChanged));

        /// <summary>
        /// Get/set the distance in pixels between EventTitles vertically that are below one another.
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                return (double)this.GetValue(EventTitleLayoutSettings.VerticalOffsetProperty);
            }
            set
            {
                this.SetValue(EventTitleLayoutSettings.VerticalOffsetProperty, value);
            }
        }

        private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventTitleLayoutSettings)d).OnVerticalOffsetChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// With the default 6, a title 20 pixels tall takes 26 of row height. For titles below the
        /// axis, the first row ends at the window bottom plus this offset, and the rows stack
        /// upward from there.
        /// </summary>
        private void OnVerticalOffsetChanged(double oldValue, double newValue)
        {
            if (this.Timeline != null && this.Timeline.Initialized)
            {
                this.Timeline.Scene.ArrangeElements();
            }

        }
        #endregion // Vertical Offset


        
        #region Enabled

        /// <summary>
        /// Identifies the <see cref="Enabled"/> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty EnabledProperty = DependencyProperty.Register("Enabled",
                            typeof(bool),
                            typeof(EventTitleLayoutSettings),
                            new PropertyMetadata(true, OnEnabledChanged));

        /// <summary>
        /// Gets or sets the value of the Enabled dependency property. 
        /// </summary>
        public bool Enabled
        {
            get
            {
                return (bool)this.GetValue(EventTitleLayoutSettings.EnabledProperty);
            }
            set
            {
                this.SetValue(EventTitleLayoutSettings.EnabledProperty, value);
            }
        }
        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((EventTitleLayoutSettings)d).OnEnabledChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Uses the same rearrange as the offset handlers; neither the old nor the new value is
        /// looked at here.
        /// </summary>
        private void OnEnabledChanged(bool oldValue, bool newValue)
        {
            if (this.Timeline != null && this.Timeline.Initialized)
            {
                this.Timeline.Scene.ArrangeElements();
            }
        }
        #endregion // Enabled

        /// <summary>
        /// Internal link back to the timeline. Nothing in this class sets it, so it must be
        /// assigned from outside before any change can trigger a rearrange.
        /// </summary>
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

        /// <summary>
        /// Constructs an instance of an EventTitleLayoutSettings
        /// </summary>
        public EventTitleLayoutSettings()
        {
            
        }
    }
}
