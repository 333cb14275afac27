using System;
using System.Windows;
using Infragistics;
using System.ComponentModel;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a single event point/span to display.
	/// </summary>
	public class DateTimeEntry : EventEntry
	{
        #region Dependency Properties

		#region TimeProperty

		/// <summary>
		/// Identifies the <see cref="Time"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(System.DateTime), typeof(DateTimeEntry),
            new PropertyMetadata(System.DateTime.MinValue, new PropertyChangedCallback(OnTimeChanged)));

		#endregion //TimeLineProperty

		#region DurationProperty

		/// <summary>
		/// Identifies the <see cref="Duration"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register("Duration", typeof(System.TimeSpan), typeof(DateTimeEntry),
                    new PropertyMetadata(System.TimeSpan.Zero, new PropertyChangedCallback(OnDurationChanged)));

		#endregion //DurationProperty

		#endregion //Dependency Properties

        #region Properties

		#region Public

		#region TimeLine

		/// <summary>
		/// Gets the time to follow
		/// </summary>
        [TypeConverter(typeof(DateTimeConverter))]  
		public System.DateTime Time
		{
            get { return ((System.DateTime)this.GetValue(DateTimeEntry.TimeProperty)); }
            set { this.SetValue(DateTimeEntry.TimeProperty, value); }
		}

		private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            (d as DateTimeEntry).OnTimeChanged((System.DateTime)e.OldValue, (System.DateTime)e.NewValue);
		}

        private void OnTimeChanged(System.DateTime oldValue, System.DateTime newValue)
		{
            this.EntryChanged();
		}

		#endregion //TimeLineProperty

		#region Duration

		/// <summary>
		/// Gets the duration of the span
		/// </summary>
        [TypeConverter(typeof(TimeSpanConverter))]  
        public System.TimeSpan Duration
		{
            get { return ((System.TimeSpan)this.GetValue(DateTimeEntry.DurationProperty)); }
            set { this.SetValue(DateTimeEntry.DurationProperty, value); }
		}

		private static void OnDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
            (d as DateTimeEntry).OnDurationChanged((System.TimeSpan)e.OldValue, (System.TimeSpan)e.NewValue);
		}

        private void OnDurationChanged(System.TimeSpan oldValue, System.TimeSpan newValue)
		{
            this.Control = null;
            this.PreviewAxisEvent = null;
            this.EntryChanged();
		}

		#endregion //Duration
		
		#region EndTimeLine

		/// <summary>
		/// Calculated by finding the <see cref="Time"/> 
		/// plus the <see cref="Duration"/>.
		/// </summary>
        public DateTime EndTime
		{
            get { return this.Time + this.Duration; }
		}

		#endregion //EndTimeLine

		#endregion//Public

		#region Protected

		#region TimeObject

		/// <summary>
		/// Gets the time in the territory of the data type (aka external time).
		/// </summary>
        internal override double TimeValue
		{
			get
			{
                return DateTimeHelper.ToDouble(this.Time);
			}
		}

		#endregion //TimeObject

        #region EndTimeObject

		/// <summary>
		/// Gets the end time in the territory of the data type (aka external time).
		/// </summary>
        internal override double EndTimeValue
		{
			get
			{
                return DateTimeHelper.ToDouble(this.EndTime);
			}
		}

        /// <summary>
		/// Gets a value indicating whether this instance is span or not.
		/// </summary>
        internal override bool IsSpan
		{
			get
			{
                return this.Duration != TimeSpan.Zero;
			}
		}

        internal override object TimeObject
        {
            get 
            { 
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

		#endregion //EndTimeObject

		#endregion//Protected

		#region Internal

		#endregion//Internal
		
		#endregion //Properties

        #region Methods

        /// <summary>
        /// Initializes a new instance of the DateTimeEntry class.
        /// </summary>
        public DateTimeEntry()
        {
        }

        #endregion //Methods
    }
}
