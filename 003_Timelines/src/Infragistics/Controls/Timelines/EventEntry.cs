using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a single event point/span to display.
	/// </summary>
    [StyleTypedProperty(Property = SpanStyleName, StyleTargetType = typeof(EventSpan))]
    [StyleTypedProperty(Property = PointStyleName, StyleTargetType = typeof(EventPoint))]
    [StyleTypedProperty(Property = DetailsStyleName, StyleTargetType = typeof(EventDetails))]
    [StyleTypedProperty(Property = TitleStyleName, StyleTargetType = typeof(EventTitle))]
    [DesignTimeVisible(false)]
	public abstract class EventEntry : FrameworkElement
	{
        #region Dependency Properties

        #region TitleProperty

        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(EventEntry), new PropertyMetadata(null));

        #endregion //TitleProperty

        #region DetailsProperty

        /// <summary>
        /// Identifies the <see cref="Details"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DetailsProperty = DependencyProperty.Register("Details", typeof(object), typeof(EventEntry), new PropertyMetadata(null));

        #endregion //DetailsProperty

        #region ToolTipProperty

        /// <summary>
        /// Identifies the <see cref="ToolTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(object), typeof(EventEntry), new PropertyMetadata(null));

        #endregion //ToolTipProperty

        #region TitleStyleProperty

        /// <summary>
        /// Identifies the <see cref="TitleStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register("TitleStyle",
            typeof(System.Windows.Style), typeof(EventEntry), new PropertyMetadata((Style)null, new PropertyChangedCallback(OnTitleStyleChanged)));

        #endregion //TitleStyleProperty

        #region DetailsStyleProperty

        /// <summary>
        /// Identifies the <see cref="DetailsStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DetailsStyleProperty = DependencyProperty.Register("DetailsStyle",
            typeof(System.Windows.Style), typeof(EventEntry), new PropertyMetadata((Style)null, new PropertyChangedCallback(OnDetailsStyleChanged)));

        #endregion //DetailsStyleProperty

        #region PointStyleProperty

        /// <summary>
        /// Identifies the <see cref="PointStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointStyleProperty = DependencyProperty.Register("PointStyle",
            typeof(System.Windows.Style), typeof(EventEntry), new PropertyMetadata((Style)null, new PropertyChangedCallback(OnPointStyleChanged)));

        #endregion //PointStyleProperty

        #region SpanStyleProperty

        /// <summary>
        /// Identifies the <see cref="SpanStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SpanStyleProperty = DependencyProperty.Register("SpanStyle",
            typeof(System.Windows.Style), typeof(EventEntry), new PropertyMetadata((Style)null, new PropertyChangedCallback(OnSpanStyleChanged)));

        #endregion //SpanStyleProperty

        #endregion //Dependency Properties

        #region Styles

        /// <summary>
        /// Name of the style used for Titles.
        /// </summary>
        private const string TitleStyleName = "TitleStyle";

        /// <summary>
        /// Name of the style used for Details.
        /// </summary>
        private const string DetailsStyleName = "DetailsStyle";

        /// <summary>
        /// Name of the style used for Points.
        /// </summary>
        private const string PointStyleName = "PointStyle";

        /// <summary>
        /// Name of the style used for Spans
        /// </summary>
        private const string SpanStyleName = "SpanStyle";

        #endregion //Styles

        #region Members

        /// <summary>
        /// Links to the owning series and to the visuals created for this entry. NumericTimeEntry
        /// clears the two control references whenever its Duration changes.
        /// </summary>
        TimelineSeries _series = null;
        EventTitle _eventTitle = null;
        EventDetails _eventDetails = null;
        EventControl _axisEvent = null;
        EventControl _previewAxisEvent = null;

        #endregion //Members

        #region Properties

        #region Public

        #region Title

        /// <summary>
        /// Gets or sets the range's title.
        /// </summary>
        [TypeConverter(typeof(ObjectConverter))]
        public object Title
        {
            get { return this.GetValue(EventEntry.TitleProperty); }
            set { this.SetValue(EventEntry.TitleProperty, value); }
        }

        #endregion //Title


        #region Details

        /// <summary>
        /// Gets or sets the event details.
        /// </summary>
        [TypeConverter(typeof(ObjectConverter))]
        public object Details
        {
            get { return this.GetValue(EventEntry.DetailsProperty); }
            set { this.SetValue(EventEntry.DetailsProperty, value); }
        }
        #endregion //Details

        #region ToolTip

        /// <summary>
        /// Gets or sets the tool tip of the event.
        /// </summary>
        [TypeConverter(typeof(ObjectConverter))]
        public object ToolTip
        {
            get { return this.GetValue(EventEntry.ToolTipProperty); }
            set { this.SetValue(EventEntry.ToolTipProperty, value); }
        }

        #endregion //ToolTip

        #region TitleStyle

        /// <summary>
        /// Gets or sets the style used to display the title of an event
        /// </summary>
        public Style TitleStyle
        {
            get { return (Style)this.GetValue(EventEntry.TitleStyleProperty); }
            set { this.SetValue(EventEntry.TitleStyleProperty, value); }
        }

        private static void OnTitleStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EventEntry).OnTitleStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        /// <summary>
        /// The old and new styles are not used. Any style change simply re-notifies the timeline
        /// through EntryChanged, and the other three style callbacks do the same.
        /// </summary>
        private void OnTitleStyleChanged(Style oldValue, Style newValue)
        {
            EntryChanged();
        }
        #endregion //TitleStyle

        #region DetailsStyle

        /// <summary>
        /// Gets or sets the style used to display the details of an event
        /// </summary>
        public Style DetailsStyle
        {
            get { return (Style)this.GetValue(EventEntry.DetailsStyleProperty); }
            set { this.SetValue(EventEntry.DetailsStyleProperty, value); }
        }

        private static void OnDetailsStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EventEntry).OnDetailsStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnDetailsStyleChanged(Style oldValue, Style newValue)
        {
            EntryChanged();
        }

        #endregion //DetailsStyle

        #region PointStyle

        /// <summary>
        /// Gets or sets the style used to display the point of an event
        /// </summary>
        public Style PointStyle
        {
            get { return (Style)this.GetValue(EventEntry.PointStyleProperty); }
            set { this.SetValue(EventEntry.PointStyleProperty, value); }
        }

        private static void OnPointStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EventEntry).OnPointStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnPointStyleChanged(Style oldValue, Style newValue)
        {
            EntryChanged();
        }

        #endregion //PointStyle

        #region SpanStyle

        /// <summary>
        /// Gets or sets the style used to display the span of an event
        /// </summary>
        public Style SpanStyle
        {
            get { return (Style)this.GetValue(EventEntry.SpanStyleProperty); }
            set { this.SetValue(EventEntry.SpanStyleProperty, value); }
        }

        private static void OnSpanStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as EventEntry).OnSpanStyleChanged((Style)e.OldValue, (Style)e.NewValue);
        }

        private void OnSpanStyleChanged(Style oldValue, Style newValue)
        {
            EntryChanged();
        }

        #endregion //SpanStyle

        #region Series

        /// <summary>
        /// Gets the series that this range belongs to.
        /// </summary>
        public TimelineSeries Series
        {
            // Only code in this assembly can set this. Until it is set, EntryChanged does nothing.
            get { return this._series; }
            internal set { this._series = value; }
        }

        #endregion //Series

        #endregion //Public

        #region Protected

        #region EndTimeObject

        /// <summary>
        /// Gets the time as a double value
        /// </summary>
        internal abstract double TimeValue
        {
            // The entry's start as a double on the series axis. For a span, EndTimeValue gives the
            // other end.
            get;
        }

        /// <summary>
        /// Gets the end time if there is time or duration
        /// </summary>
        internal abstract double EndTimeValue
        {
            get;
        }

        /// <summary>
        /// True when the entry is drawn as a span and false when it is drawn as a point. Each
        /// subclass decides what qualifies.
        /// </summary>
        internal abstract bool IsSpan
        {
            get;
        }

        internal abstract object TimeObject
        {
            get;
        }

        /// <summary>
        /// Gets the duration to be used in the series axis (aka external duration).
        /// </summary>
        internal abstract object DurationObject
        {
            get;
        }

        internal abstract object EndTimeObject
        {
            get;
        }

        #endregion
        
        #endregion //Protected

        #region Internal

        #region EventTitle 

        /// <summary>
        /// Gets or sets the associated 'Infragistics.Timelines.EventTitle' instance.   
        /// </summary>
        internal EventTitle EventTitle
        {
            get { return this._eventTitle; }
            set { this._eventTitle = value; }
        }

        #endregion //EventTitle 

        #region EventDetails 

        /// <summary>
        /// Gets or sets the associated 'Infragistics.Timelines.EventDetails' instance.
        /// </summary>
        internal EventDetails EventDetails
        {
            get { return this._eventDetails; }
            set { this._eventDetails = value; }
        }

        #endregion //EventDetails 

        #region Control

        /// <summary>
        /// Gets or sets the associated 'Infragistics.Timelines.EventPoint' or 'Infragistics.Timelines.EventSpan' instance. 
        /// </summary>
        public EventControl Control
        {
            // Holds either an EventPoint or an EventSpan, matching IsSpan. The getter is public,
            // but only this assembly can replace the value.
            get { return this._axisEvent; }
            internal set { this._axisEvent = value; }
        }

        #endregion //Control

        #region PreviewAxisEvent

        /// <summary>
        /// Gets or sets the associated preview axis event.
        /// </summary>
        internal EventControl PreviewAxisEvent
        {
            // A second control, separate from Control, that is kept for the preview axis.
            get { return this._previewAxisEvent; }
            set { this._previewAxisEvent = value; }
        }

        #endregion //PreviewAxisEvent

        #endregion//Internal

        #endregion //Properties

        #region Methods

        #region Protected

        /// <summary>
        /// Notifies the timeline that this object has changed
        /// </summary>
        protected internal void EntryChanged()
        {
            // A change is forwarded only when the entry belongs to a series whose timeline exists
            // and is initialized. Otherwise it is dropped silently, so changes made before
            // initialization never reach the timeline through this path.
            if (this.Series != null)
            {
	            XamTimeline xamTimeLine = this.Series.Timeline;
	            if (xamTimeLine != null && xamTimeLine.Initialized)
	            {
	                xamTimeLine.EntryChanged(this);
	            }
            }
        }

        #endregion //Protected

        #region Internal

        /// <summary>
        /// Reports whether a title should be shown. The result is false when Title is null, when
        /// the entry is Hidden or Collapsed, or when Title is the empty string.
        /// </summary>
        internal bool HasTitle()
        {
            if (this.Title == null || this.Visibility != Visibility.Visible)
            {
                return false;
            }

            // The string equality operator compares values here. A Title that is not a string
            // becomes null after the cast, so it passes this check and counts as a title. A
            // whitespace-only string such as " " also counts as a title.
            if (this.Title as string == string.Empty)
            {
                return false;
            }

            return true;
        }
        #endregion //Internal

        #endregion //Methods
	}
}
