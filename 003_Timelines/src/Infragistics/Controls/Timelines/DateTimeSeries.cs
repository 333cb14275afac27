using System;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using DependencyObject = System.Windows.DependencyObject;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Represents a special case of <see cref="Infragistics.Controls.Timelines.TimelineSeries"/> that stores items with <see cref="System.DateTime"/> as <see cref="Infragistics.Controls.Timelines.TimelineSeries.Time"/> field.
    /// </summary>
    public class DateTimeSeries : TimelineSeries
    {
        #region Members

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeSeries"/> class.
        /// </summary>
        public DateTimeSeries()
            : base()
        {
            this.Entries = new ObservableCollection<DateTimeEntry>();
        }
        #endregion

        #region DependencyProperties
        #region Series Collection
        /// <summary>
        /// Identifies the <see cref="Entries"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="Entries"/> dependency property.</value>
        public static readonly DependencyProperty EntriesProperty = DependencyProperty.Register(
            "Entries",
            typeof(ObservableCollection<DateTimeEntry>),
            typeof(DateTimeSeries),
            new PropertyMetadata(null, new PropertyChangedCallback(DateTimeSeries.OnEntriesChanged)));

        /// <summary>
        /// Gets or sets the collection of the a <see cref="DateTimeSeries"/>.
        /// </summary>
        /// <value>The collection of the series.</value>
        /// <remarks>You can access the Entries property from an instance of <see cref="DateTimeSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the Entries attribute.</remarks>
        public ObservableCollection<DateTimeEntry> Entries
        {
            get
            {
                return (ObservableCollection<DateTimeEntry>)this.GetValue(DateTimeSeries.EntriesProperty);
            }
            set
            {
                this.SetValue(DateTimeSeries.EntriesProperty, value);
            }
        }
        private static void OnEntriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimeSeries)d).OnEntriesChanged((ObservableCollection<DateTimeEntry>)e.OldValue, (ObservableCollection<DateTimeEntry>)e.NewValue);
        }

        /// <summary>
        /// Called when <see cref="Entries"/> value is changed.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnEntriesChanged(ObservableCollection<DateTimeEntry> oldValue, ObservableCollection<DateTimeEntry> newValue)
        {
            // Removed old handlers
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= new NotifyCollectionChangedEventHandler(Series_CollectionChanged);
            }
            // Added new handlers
            if (newValue != null)
            {
                this.SetProperties(newValue);
                if (this.Timeline != null)
                {
                    this.Timeline.ArrangeElements();
                }
                newValue.CollectionChanged += new NotifyCollectionChangedEventHandler(Series_CollectionChanged);
            }
        }
        private void SetProperties(IList newItems)
        {
            if (newItems == null)
            {
                return;
            }
            foreach (EventEntry entry in newItems)
            {
                entry.Series = this;
            }
        }
        #endregion
        #endregion Dependency Properties

        #region Properties
        /// <summary>
        /// Gets the minimum value in the series.
        /// </summary>
        /// <value>The minimum value in the series.</value>
        public DateTime MinTime
        {
            get
            {
                DateTime minValue = DateTime.MaxValue;
                foreach (DateTimeEntry entry in this.Entries)
                {
                    if (minValue > entry.Time)
                    {
                        minValue = entry.Time;
                    }
                }
                if (minValue == DateTime.MaxValue)
                {
                    return DateTime.MinValue;
                }
                return minValue;
            }
        }

        /// <summary>
        /// Gets the maximum value in the series.
        /// </summary>
        /// <value>The maximum value in the series.</value>
        public DateTime MaxTime
        {
            get
            {
                DateTime maxValue = DateTime.MinValue;                
                foreach (DateTimeEntry entry in this.Entries)
                {
                    DateTime currValue = entry.EndTime;                    
                    if (maxValue < currValue)
                    {
                        maxValue = currValue;
                    }
                }
                if (maxValue == DateTime.MinValue)
                {
                    return DateTime.MaxValue;
                }
                return maxValue;
            }
        }

        internal override DataType DataType
        {
            get { return Infragistics.Controls.Timelines.DataType.DateTime; }
        }
		
		internal override IList EventEntries
		{
			get { return this.Entries; }
		}

		internal override EventEntry CreateEntry()
		{
			return new DateTimeEntry();
		}
        #endregion
    }
}
