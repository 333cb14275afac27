using System.Windows;
using Infragistics;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a single numeric event point/span to display.
	/// </summary>
    public class NumericTimeEntry : EventEntry
	{
        #region Dependency Properties

		#region TimeProperty

		/// <summary>
		/// Identifies the <see cref="Time"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(double), typeof(NumericTimeEntry),
            new PropertyMetadata(0.0, new PropertyChangedCallback(OnTimeChanged)));

		#endregion //TimeLineProperty

		#region DurationProperty

		/// <summary>
		/// Identifies the <see cref="Duration"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(double), typeof(NumericTimeEntry),
                    new PropertyMetadata(0.0, new PropertyChangedCallback(OnDurationChanged)));

		#endregion //DurationProperty

        #endregion //Dependency Properties

        #region Properties

		#region Public

		#region TimeLine

		/// <summary>
		/// Gets the time to follow
		/// </summary>
		public double Time
		{
            get { return ((double)this.GetValue(NumericTimeEntry.TimeProperty)); }
            set { this.SetValue(NumericTimeEntry.TimeProperty, value); }
		}

		private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            (d as NumericTimeEntry).OnTimeChanged((double)e.OldValue, (double)e.NewValue);
		}

        /// <summary>
        /// Moving the start keeps the existing controls. Only the timeline is notified.
        /// </summary>
        private void OnTimeChanged(double oldValue, double newValue)
		{
            this.EntryChanged();
		}

		#endregion //TimeLineProperty

		#region Duration

		/// <summary>
		/// Gets the duration of the span
		/// </summary>
        public double Duration
		{
            get { return ((double)this.GetValue(NumericTimeEntry.DurationProperty)); }
            set { this.SetValue(NumericTimeEntry.DurationProperty, value); }
		}

		private static void OnDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            (d as NumericTimeEntry).OnDurationChanged((double)e.OldValue, (double)e.NewValue);
		}

        /// <summary>
        /// Duration decides IsSpan, so a change can turn a point into a span or a span into a
        /// point. Both control references are cleared before EntryChanged so that the timeline is
        /// never told about the change while the old controls are still attached.
        /// </summary>
        private void OnDurationChanged(double oldValue, double newValue)
		{
            this.Control = null;
            this.PreviewAxisEvent = null;
            this.EntryChanged();
		}
        #endregion

        #endregion//Public
		
		#region Protected
		#region EndTimeLine

		/// <summary>
		/// Calculated by finding the <see cref="Time"/> 
		/// plus the <see cref="Duration"/>.
		/// </summary>
        public double EndTime
		{
            // For example, Time 3 and Duration 2 give 5. A Duration of 0 gives EndTime equal to
            // Time, and a negative Duration puts EndTime before Time.
            get { return this.Time + this.Duration; }
		}

		#endregion //EndTimeLine

        #region TimeObject

		/// <summary>
		/// Gets the time in the series axis' data type.
		/// </summary>
        internal override double TimeValue
        {
            get
            {
                return this.Time;
            }
        }

        /// <summary>
        /// Gets the end time in the territory of the data type (aka external time).
        /// </summary>
        internal override double EndTimeValue
		{
			get
			{
                return this.EndTime;
			}
		}

        /// <summary>
        /// Gets a value indicating whether this instance is span or not.
        /// </summary>
        internal override bool IsSpan
		{
			get
			{
                // This is an exact comparison with zero. Any nonzero Duration makes the entry a
                // span, including negative values and NaN.
                return this.Duration != 0.0;
			}
		}

        internal override object TimeObject
        {
            get
            {
                // Time is boxed here, so callers receive an object wrapping a double.
                return this.Time;
            }
        }

        internal override object DurationObject
        {
            get
            {
                return this.Duration;
            }
        }

        internal override object EndTimeObject
        {
            get
            {
                return this.EndTime;
            }
        }

		#endregion //TimeObject
		#endregion //Protected

		#region Internal

		#endregion//Internal
		
		#endregion //Properties

        #region Methods

        /// <summary>
        /// Initializes a new instance of the NumericTimeEntry class.
        /// </summary>
        public NumericTimeEntry()
        {
        }

        #endregion //Methods
    }
}
