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
    /// Represents a special case of <see cref="Infragistics.Controls.Timelines.TimelineSeries"/> that stores items with <see cref="System.Double"/> as <see cref="Infragistics.Controls.Timelines.TimelineSeries.TimeValue"/> field.
    /// </summary>
    public class NumericTimeSeries : TimelineSeries
    {
        #region Members

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericTimeSeries"/> class.
        /// </summary>
        public NumericTimeSeries()
            : base()
        {
            this.Entries = new ObservableCollection<NumericTimeEntry>();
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
            typeof(ObservableCollection<NumericTimeEntry>),
            typeof(NumericTimeSeries),
            new PropertyMetadata(null, new PropertyChangedCallback(NumericTimeSeries.OnEntriesChanged)));

        /// <summary>
        /// Gets or sets the collection of the a <see cref="NumericTimeSeries"/>.
        /// </summary>
        /// <value>The collection of the series.</value>
        /// <remarks>You can access the Entries property from an instance of <see cref="NumericTimeSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the Entries attribute.</remarks>
        public ObservableCollection<NumericTimeEntry> Entries
        {
            get
            {
                return (ObservableCollection<NumericTimeEntry>)this.GetValue(NumericTimeSeries.EntriesProperty);
            }
            set
            {
                this.SetValue(NumericTimeSeries.EntriesProperty, value);
            }
        }
        private static void OnEntriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NumericTimeSeries)d).OnEntriesChanged((ObservableCollection<NumericTimeEntry>)e.OldValue, (ObservableCollection<NumericTimeEntry>)e.NewValue);
        }

        /// <summary>
        /// Invoked when <see cref="Entries"/> value is changed.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnEntriesChanged(ObservableCollection<NumericTimeEntry> oldValue, ObservableCollection<NumericTimeEntry> newValue)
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
        public double MinTime
        {
            get
            {
                double minValue = double.MaxValue;
                foreach (NumericTimeEntry entry in this.Entries)
                {
                    if (minValue > entry.Time)
                    {
                        minValue = entry.Time;
                    }
                }
                return minValue;
            }
        }

        /// <summary>
        /// Gets the maximum value in the series.
        /// </summary>
        /// <value>The maximum value in the series.</value>
        public double MaxTime
        {
            get
            {
                double maxValue = double.MinValue;
                foreach (NumericTimeEntry entry in this.Entries)
                {
                    double currValue = entry.EndTime;
                    if (maxValue < currValue)
                    {
                        maxValue = currValue;
                    }
                }
                return maxValue;
            }
        }

        internal override DataType DataType
        {
            get { return Infragistics.Controls.Timelines.DataType.Numeric; }
        }
		
		internal override IList EventEntries
		{
			get { return this.Entries; }
		}

		internal override EventEntry CreateEntry()
		{
			return new NumericTimeEntry();
		}
        #endregion
    }
}
