using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Controls;

using DependencyObject = System.Windows.DependencyObject;


namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents a basic implementation of a timeline series.
	/// </summary>
    [StyleTypedPropertyAttribute(Property = "LegendItemStyle", StyleTargetType = typeof(LegendItem))]
    [StyleTypedPropertyAttribute(Property = "TitleStyle", StyleTargetType = typeof(EventTitle))]
    [StyleTypedPropertyAttribute(Property = "DetailsStyle", StyleTargetType = typeof(EventDetails))]
    [StyleTypedPropertyAttribute(Property = "PointStyle", StyleTargetType = typeof(EventPoint))]
    [StyleTypedPropertyAttribute(Property = "SpanTopStyle", StyleTargetType = typeof(EventSpan))]
    [System.ComponentModel.DesignTimeVisibleAttribute(false)]
    [ContentPropertyAttribute("Entries")]
    public abstract class TimelineSeries : FrameworkElement
    {
        #region Private Members
        #region Data Binding
        string[] _bindColumns;
        string[] _bindProperties;
        Dictionary<string, string> _bindParams;

        Type _itemType;
        Infragistics.IFastItemColumn<double> _fastTimeColumn;
        Infragistics.IFastItemColumn<double> _fastDurationColumn;
        Infragistics.FastItemsSource _fastItemsSource;
        #endregion

        #region Members
        XamTimeline _timeline;
        bool _suspendPropertyUpdates;

        double _fastSourceMaxValue;
        double _fastSourceMinValue;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineSeries"/> class.
        /// </summary>
        protected TimelineSeries()
            : base()
        {
            this._fastSourceMaxValue = double.NaN;
            this._fastSourceMinValue = double.NaN;
            Binding visiblityBind = new Binding("Visibility");
            visiblityBind.Source = this;
            base.SetBinding(TimelineSeries.InnerVisiblityProperty, visiblityBind);
        }
        #endregion

        #region DependencyProperties
        #region Title
        /// <summary>
        /// Identifies the <see cref="Title"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="Title"/> dependency property.</value>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title",
            typeof(object),
            typeof(TimelineSeries),
            new PropertyMetadata(new PropertyChangedCallback(TimelineSeries.OnTitlePropertyChanged)));

        /// <summary>
        /// Gets or sets the title of the <see cref="TimelineSeries"/> displayed in legends or tooltips.
        /// </summary>
        /// <value>The value that represents the title of the <see cref="TimelineSeries"/> displayed in legends or tooltips.</value>
        /// <remarks>You can access the Title property from an instance of <see cref="TimelineSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the Title attribute.</remarks>
        [System.ComponentModel.TypeConverter(typeof(Infragistics.ObjectConverter))]
        public object Title
        {
            get
            {
                return this.GetValue(TimelineSeries.TitleProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.TitleProperty, value);
            }
        }
        private static void OnTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimelineSeries owner = d as TimelineSeries;
            owner.OnTitlePropertyChanged(e);
        }
        void OnTitlePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.Timeline == null || !this.Timeline.Initialized || this.SuspendPropertyUpdates || this.Timeline.Legend == null)
            {
                return;
            }
            this.Timeline.Legend.ArrangeElements();
        }
        #endregion

        #region Fill
        /// <summary>
        /// Identifies the <see cref="Fill"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="Fill"/> dependency property.</value>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            "Fill",
            typeof(Brush),
            typeof(TimelineSeries),
            new PropertyMetadata(new PropertyChangedCallback(TimelineSeries.OnPropertyChanged)));

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to paint the marker of the <see cref="TimelineSeries"/>.
        /// </summary>
        /// <value>The <see cref="Brush"/> to use to paint the marker of the <see cref="TimelineSeries"/> object. The <see cref="P:Stroke"/> property has no default value.</value>
        /// <remarks>You can access the Fill property from an instance of <see cref="TimelineSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the Fill attribute.</remarks>
        public Brush Fill
        {
            get
            {
                return (Brush)this.GetValue(TimelineSeries.FillProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.FillProperty, value);
            }
        }
        #endregion

        #region HollowFill
        /// <summary>
        /// Identifies the <see cref="HollowFill"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="HollowFill"/> dependency property.</value>
        public static readonly DependencyProperty HollowFillProperty = DependencyProperty.Register(
            "HollowFill",
            typeof(Brush),
            typeof(TimelineSeries),
            new PropertyMetadata(null, new PropertyChangedCallback(TimelineSeries.OnPropertyChanged)));

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to paint the inner part of the hollow marker of the <see cref="TimelineSeries"/>.
        /// </summary>
        /// <value>The <see cref="Brush"/> to use to paint the inner part of the hollow marker of the <see cref="TimelineSeries"/> object. The <see cref="HollowSeries"/> property has no default value.</value>
        /// <remarks>You can access the HollowFill property from an instance of <see cref="TimelineSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the HollowFill attribute.</remarks>
        public Brush HollowFill
        {
            get
            {
                return (Brush)this.GetValue(TimelineSeries.HollowFillProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.HollowFillProperty, value);
            }
        }
        #endregion

        #region Stroke
        /// <summary>
        /// Identifies the <see cref="Stroke"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="Stroke"/> dependency property.</value>
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(
            "Stroke",
            typeof(Brush),
            typeof(TimelineSeries),
            new PropertyMetadata(new PropertyChangedCallback(TimelineSeries.OnPropertyChanged)));

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to paint the outer stroke of the <see cref="TimelineSeries"/>.
        /// </summary>
        /// <value>The <see cref="Brush"/> to use to paint the outer stroke of the <see cref="TimelineSeries"/> object. The <see cref="Stroke"/> property has no default value.</value>
        /// <remarks>You can access the Stroke property from an instance of <see cref="TimelineSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the Stroke attribute.</remarks>
        public Brush Stroke
        {
            get
            {
                return (Brush)this.GetValue(TimelineSeries.StrokeProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.StrokeProperty, value);
            }
        }
        #endregion

        #region Position
        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="Position"/> dependency property.</value>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position",
            typeof(Position),
            typeof(TimelineSeries),
            new PropertyMetadata(Position.TopOrLeft, new PropertyChangedCallback(TimelineSeries.OnPositionChanged)));

        /// <summary>
        /// Gets or sets the <see cref="Position"/> of the <see cref="TimelineSeries"/>.
        /// </summary>
        /// <value>The <see cref="Position"/> of the <see cref="TimelineSeries"/> object. The default value is <b>TopOrLeft</b>.</value>
        /// <remarks>You can access the Position property from an instance of <see cref="TimelineSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the Position attribute.</remarks>
        public Position Position
        {
            get
            {
                return (Position)this.GetValue(TimelineSeries.PositionProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.PositionProperty, value);
            }
        }
        private static void OnPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineSeries)d).OnPositionChanged((Position)e.OldValue, (Position)e.NewValue);
        }
        void OnPositionChanged(Position oldValue, Position newValue)
        {
            if (this.Timeline == null || this.SuspendPropertyUpdates)
            {
                return;
            }
            this.Timeline.ArrangeElements();
        }
        #endregion

        #region Event Templates
        #region EventTitleStyle
		/// <summary>
        /// Identifies the <see cref="EventTitleStyle"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="EventTitleStyle"/> dependency property.</value>
        public static readonly DependencyProperty EventTitleStyleProperty = DependencyProperty.Register(
            "EventTitleStyle",
            typeof(Style),
            typeof(TimelineSeries),
            new PropertyMetadata(new PropertyChangedCallback(TimelineSeries.OnPropertyChanged)));

        /// <summary>
        /// Gets or sets the <see cref="T:Style"/> of <see cref="P:EventTitle"/>.
        /// </summary>
        /// <value>The <see cref="T:Style"/> of the <see cref="P:EventTitle"/>. The property has no default value.</value>
        /// <remarks>You can access the EventTitleStyle property from an instance of <see cref="XamTimeline"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the EventTitleStyle attribute.</remarks>
        /// <remarks>The property takes a value which contains the style of the event title.
        /// <para class="body">
        /// The following example shows how you can define elaborate templates and use them to apply appearance and positioning of event titles - <b>{@link ExamplesTimelineSeriesTemplates Series templates}</b>.
        /// </para>
        /// </remarks>
		public Style EventTitleStyle
        {
            get
            {
                return (Style)this.GetValue(TimelineSeries.EventTitleStyleProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.EventTitleStyleProperty, value);
            }
        }
        #endregion

        #region EventDetailsStyle
		/// <summary>
        /// Identifies the <see cref="EventDetailsStyle"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="EventDetailsStyle"/> dependency property.</value>
        public static readonly DependencyProperty EventDetailsStyleProperty = DependencyProperty.Register(
            "EventDetailsStyle",
            typeof(Style),
            typeof(TimelineSeries),
            new PropertyMetadata(new PropertyChangedCallback(TimelineSeries.OnPropertyChanged)));

        /// <summary>
        /// Gets or sets the <see cref="T:Style"/> of <see cref="P:EventDetails"/>.
        /// </summary>
        /// <value>The <see cref="T:Style"/> of <see cref="P:EventDetails"/>. The property has no default value.</value>
        /// <remarks>You can access the EventDetailsStyle property from an instance of <see cref="XamTimeline"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the EventDetailsStyle attribute.</remarks>
        /// <remarks>The property takes a value which contains the style of the event details.
        /// <para class="body">
        /// The following example shows how you can define elaborate templates and use them to apply appearance and positioning of event details - <b>{@link ExamplesTimelineSeriesTemplates Series templates}</b>.
        /// </para>
        /// </remarks>
		public Style EventDetailsStyle
        {
            get
            {
                return (Style)this.GetValue(TimelineSeries.EventDetailsStyleProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.EventDetailsStyleProperty, value);
            }
        }
        #endregion

        #region EventPointStyle
		/// <summary>
        /// Identifies the <see cref="EventPointStyle"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="EventPointStyle"/> dependency property.</value>
        public static readonly DependencyProperty EventPointStyleProperty = DependencyProperty.Register(
            "EventPointStyle",
            typeof(Style),
            typeof(TimelineSeries),
            new PropertyMetadata(new PropertyChangedCallback(TimelineSeries.OnPropertyChanged)));

        /// <summary>
        /// Gets or sets the <see cref="T:Style"/> of <see cref="P:EventPoint"/>.
        /// </summary>
        /// <value>The <see cref="T:Style"/> of <see cref="P:EventPoint"/>. The property has no default value.</value>
        /// <remarks>You can access the EventPointStyle property from an instance of <see cref="XamTimeline"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the EventPointStyle attribute.</remarks>
        /// <remarks>The property takes a value which contains the style of the event point.
        /// <para class="body">
        /// The following example shows how you can define elaborate templates and use them to apply appearance and positioning of event points - <b>{@link ExamplesTimelineSeriesTemplates Series templates}</b>.
        /// </para>
        /// </remarks>
		public Style EventPointStyle
        {
            get
            {
                return (Style)this.GetValue(TimelineSeries.EventPointStyleProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.EventPointStyleProperty, value);
            }
        }
        #endregion

        #region EventSpanStyle
		/// <summary>
        /// Identifies the <see cref="EventSpanStyle"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="EventSpanStyle"/> dependency property.</value>
        public static readonly DependencyProperty EventSpanStyleProperty = DependencyProperty.Register(
            "EventSpanStyle",
            typeof(Style),
            typeof(TimelineSeries),
            new PropertyMetadata(new PropertyChangedCallback(TimelineSeries.OnPropertyChanged)));

        /// <summary>
        /// Gets or sets the <see cref="T:Style"/> of an event instance at the time of the property set.
        /// </summary>
        /// <value>The <see cref="T:Style"/> of an event instance at the time of the property set.</value>
        /// <remarks>You can access the EventSpanStyle property from an instance of <see cref="TimelineSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the EventSpanStyle attribute.</remarks>
        /// <remarks>The property takes a value which contains the style of the event span.
        /// <para class="body">
        /// The following example shows how you can define elaborate templates and use them to apply appearance and positioning of event spans - <b>{@link ExamplesTimelineSeriesTemplates Series templates}</b>.
        /// </para>
        /// </remarks>
		public Style EventSpanStyle
        {
            get
            {
                return (Style)this.GetValue(TimelineSeries.EventSpanStyleProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.EventSpanStyleProperty, value);
            }
        }

	    #endregion

		#region LegendItemStyle
		/// <summary>
		/// Identifies the <see cref="LegendItemStyle"/> dependency property.
		/// </summary>
		/// <value>The identifier for the <see cref="LegendItemStyle"/> dependency property.</value>
		public static readonly DependencyProperty LegendItemStyleProperty = DependencyProperty.Register(
			"LegendItemStyle",
			typeof(Style),
			typeof(TimelineSeries),
			new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the <see cref="Style"/> applied to all <see cref="LegendItem"/> entries that are created for the instance of the <see cref="TimelineSeries"/> as part of a legend.
		/// </summary>
		/// <value>The <see cref="Style"/> set to each <see cref="LegendItem"/> object that is created for the instance of the <see cref="TimelineSeries"/>.</value>
		/// <remarks>
		/// 	<para>You can access the legend style from an instance of <see cref="TimelineSeries"/> when you need to programmatically get or set this property.  The name you use to set the property on the object element is the name of the <b>LegendItemStyle</b> attribute.</para>
		/// </remarks>
		public Style LegendItemStyle
		{
			get
			{
				return this.GetValue(TimelineSeries.LegendItemStyleProperty) as Style;
			}
			set
			{
				this.SetValue(TimelineSeries.LegendItemStyleProperty, value);
			}
		}
		#endregion // LegendItemStyle
		#endregion
		#endregion

        #region DataSource Dependent Properties
        #region DataMapping
        /// <summary>
        /// Identifies the <see cref="DataMapping"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="DataMapping"/> dependency property.</value>
        public static readonly DependencyProperty DataMappingProperty = DependencyProperty.Register(
            "DataMapping",
            typeof(string),
            typeof(TimelineSeries),
            new PropertyMetadata(null, new PropertyChangedCallback(TimelineSeries.OnDataMappingChanged)));

        /// <summary>
        /// Gets or sets the specification about the mapping of events properties to DataSource.
        /// </summary>
        /// <value>The specification about the mapping of events properties to DataSource.<br/> The default value is null.</value>
        /// <remarks>
        /// <para>The property takes a value which specifies what properties an event instance should have bound to when data from a data source is present.</para>
        /// <para>
        /// For specific information about <b>DataMapping</b>, see {@link ExampleTimelineSeriesDataMapping}.
        /// </para>
        /// </remarks>
        /// <seealso cref="P:DataSource">DataSource Property</seealso>
        /// <seealso cref="P:DataBinding">DataBinding Property</seealso>
        public string DataMapping
        {
            get
            {
                return (string)this.GetValue(TimelineSeries.DataMappingProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.DataMappingProperty, value);
            }
        }

        private static void OnDataMappingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineSeries)d).OnDataMappingChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnDataMappingChanged(string oldValue, string newValue)
        {
            this.SplitDataMapping();
            this.DataBind();
            if (this.Timeline != null)
            {
                this.Timeline.SeriesChanged();
            }
        }

        private void SplitDataMapping()
        {
            if (DataMapping == null)
            {
                this._bindColumns = null;
                this._bindProperties = null;
                return;
            }
            string[] mapper = DataMapping.Split(';');
            this._bindColumns = new string[mapper.Length];
            this._bindProperties = new string[mapper.Length];

            string[] temp;

            if (mapper.Length == 1)
            {
                temp = mapper[0].Split('=');
                if (temp.Length == 1)
                {
                    temp = new string[2];
                    temp[0] = "Value";
                    temp[1] = mapper[0];
                }
                else if (temp.Length != 2)
                {
                    throw new InvalidOperationException("Bad format");
                }
                this._bindProperties[0] = temp[0].Trim();
                this._bindColumns[0] = temp[1].Trim();
                if (this._bindParams == null)
                {
                    this._bindParams = new Dictionary<string, string>();
                }
                this._bindParams[this._bindProperties[0]] = this._bindColumns[0];
            }
            else
            {
                if (this._bindParams == null)
                {
                    this._bindParams = new Dictionary<string, string>();
                }
                int i = 0;

                foreach (string mapping in mapper)
                {
                    temp = mapping.Split('=');
                    if (temp.Length == 1)
                    {
                        temp = new string[2];
                        temp[0] = mapping;
                        temp[1] = string.Empty;
                    }
                    else if (temp.Length != 2)
                    {
                        throw new InvalidOperationException("Bad format");
                    }
                    this._bindProperties[i] = temp[0].Trim();
                    this._bindColumns[i] = temp[1].Trim();
                    this._bindParams[this._bindProperties[i]] = this._bindColumns[i];
                    i++;
                }
            }
            
        }
        #endregion

        #region DataSource
        /// <summary>
        /// Identifies the <see cref="DataSource"/> dependency property.
        /// </summary>
        /// <value>The identifier for the <see cref="DataSource"/> dependency property.</value>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource",
            typeof(object),
            typeof(TimelineSeries),
            new PropertyMetadata(null, new PropertyChangedCallback(TimelineSeries.OnDataSourceChanged)));

        /// <summary>
        /// Gets or sets the object that contains the data used to generate a scatter chart.
        /// </summary>
        /// <value>The object that contains the data used to generate a scatter chart.<br/>The default is null.</value>
        /// <remarks>
        /// <para>The property takes a value which is an enumerable containing objects.</para>
        /// <para>
        /// For specific information about <b>DataSource</b> and the usage of collections as a source of the data, see
        /// {@link ExampleTimelineSeriesDataSource}.
        /// </para>
        /// </remarks>
        public object DataSource
        {
            get
            {
                return this.GetValue(TimelineSeries.DataSourceProperty);
            }
            set
            {
                this.SetValue(TimelineSeries.DataSourceProperty, value);
            }
        }

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineSeries)d).OnDataSourceChanged(e.OldValue, e.NewValue);
        }

        private void OnDataSourceChanged(object oldValue, object newValue)
        {
            this.DataBind();
            if (this.Timeline != null)
            {
                this.Timeline.Series.Pool.ClearActiveEntries(this);
                this.Timeline.SeriesChanged();
            }
        }

        internal void DataBind()
        {
            if (this.FastItemsSource != null)
            {
                if (this.FastDurationColumn != null)
                {
                    this.FastItemsSource.DeregisterColumn((Infragistics.IFastItemColumnPropertyName)this.FastDurationColumn);
                    this.FastDurationColumn = null;
                }
                if (this.FastTimeColumn != null)
                {
                    this.FastItemsSource.DeregisterColumn((Infragistics.IFastItemColumnPropertyName)this.FastTimeColumn);
                    this.FastTimeColumn = null;
                }
                this.FastItemsSource.Detach();
                this.FastItemsSource = null;
                this._fastSourceMinValue = double.NaN;
                this._fastSourceMaxValue = double.NaN;
            }
            this.ItemType = null;
            IEnumerable enumerableDataSource = this.DataSource as IEnumerable;
            if (!this.IsValidDataSource || enumerableDataSource == null)
            {
                return;
            }
            this.FastItemsSource = new Infragistics.FastItemsSource();
            this.FastItemsSource.ItemsSource = enumerableDataSource;
            this.FastItemsSource.Dispatcher = base.Dispatcher;
            this.FastItemsSource.Event += new EventHandler<Infragistics.FastItemsSourceEventArgs>(this.FastItemsSource_ItemsSourceChanged);

            if (this.BindParams.ContainsKey("Time"))
            {
                this.FastTimeColumn = this.FastItemsSource.RegisterColumn(this.BindParams["Time"]);
            }

            if (this.BindParams.ContainsKey("Duration"))
            {
                this.FastDurationColumn = this.FastItemsSource.RegisterColumn(this.BindParams["Duration"]);
            }
        }
        private void FastItemsSource_ItemsSourceChanged(object sender, Infragistics.FastItemsSourceEventArgs e)
        {
            if (this.Timeline != null)
            {
                this.Timeline.Axis.AxisPane.Clear();
            }

            this.UpdateFastMinMax(e);

            if (this.Timeline != null)
            {
                if (e.Action == Infragistics.FastItemsSourceEventAction.Change &&
                    this.Timeline.Series != null && this.Timeline.Series.Pool != null)
                {
                    this.Timeline.Series.Pool.RemoveEntry(this, this.FastItemsSource[e.Position]);
                }

                this.Timeline.SeriesChanged();
            }
        }
        void UpdateFastMinMax(Infragistics.FastItemsSourceEventArgs e)
        {
            switch (e.Action)
            {
                case Infragistics.FastItemsSourceEventAction.Insert:
                    double time = 0;
                    if (this.FastTimeColumn != null)
                    {
                        time = this.FastTimeColumn[e.Position];
                    }
                    this._fastSourceMinValue = Math.Min(this._fastSourceMinValue, time);
                    if (this.FastDurationColumn != null)
                    {
                        time += this.FastDurationColumn[e.Position];
                    }
                    this._fastSourceMaxValue = Math.Max(this._fastSourceMaxValue, time);
                    break;

                case Infragistics.FastItemsSourceEventAction.Remove:
                case Infragistics.FastItemsSourceEventAction.Replace:
                case Infragistics.FastItemsSourceEventAction.Change:
                case Infragistics.FastItemsSourceEventAction.Reset:
                    this._fastSourceMinValue = double.NaN;
                    this._fastSourceMaxValue = double.NaN;
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region Internal/Private Members
        internal Type ItemType
        {
            get { return this._itemType; }
            set { this._itemType = value; }
        }

        internal EventEntry CreateEntry(object current)
        {
            EventEntry entry = this.CreateEntry();

            // If ItemType is null, and there are columns that are to be bound, the ItemType should be set now.
            entry.DataContext = current;

            for (int i = 0; i < this._bindColumns.Length; i++)
            {
                string bindColumn = this._bindColumns[i];
                string bindProperty = this._bindProperties[i];
                if (!string.IsNullOrEmpty(bindColumn))
                {
                    if (this.ItemType == null)
                    {
                        this.ItemType = current.GetType();
                    }
                    PropertyInfo earliestPropertyInfo = this.ItemType.GetProperty(bindColumn);
                    if (earliestPropertyInfo != null)
                    {
                        object value = this.ItemType.GetProperty(bindColumn).GetValue(current, null);
                        entry.GetType().GetProperty(bindProperty).SetValue(entry, value, null);
                    }
                }
            }

            entry.Series = this;
            return entry;
        }

        internal bool IsValidDataSource
        {
            get
            {
                return this.DataSource != null && this._bindProperties != null;
            }
        }

        internal IFastItemColumn<double> FastTimeColumn
        {
            get { return this._fastTimeColumn; }
            set { this._fastTimeColumn = value; }
        }

        internal IFastItemColumn<double> FastDurationColumn
        {
            get { return this._fastDurationColumn; }
            set { this._fastDurationColumn = value; }
        }

        internal FastItemsSource FastItemsSource
        {
            get { return this._fastItemsSource; }
            set { this._fastItemsSource = value; }
        }

        internal double GetTime(object item)
        {
            object val = item.GetType().GetProperty(this.BindParams["Time"]).GetValue(item, null);
            return Convert.ToDouble(val, Infragistics.CultureInfoHelper.CultureToUse);
        }

        internal double GetDuration(object item)
        {
            object val = item.GetType().GetProperty(this.BindParams["Duration"]).GetValue(item, null);
            return Convert.ToDouble(val, Infragistics.CultureInfoHelper.CultureToUse);
        }

        private Dictionary<string, string> BindParams
        {
            get { return this._bindParams; }
            set { this._bindParams = value; }
        }
        #endregion

        #region Internal
        private Visibility InnerVisiblity
        {
            get { return (Visibility)this.GetValue(TimelineSeries.InnerVisiblityProperty); }
            set { this.SetValue(TimelineSeries.InnerVisiblityProperty, value); }
        }
        private static readonly DependencyProperty InnerVisiblityProperty = DependencyProperty.Register(
            "InnerVisiblity",
            typeof(Visibility),
            typeof(TimelineSeries),
            new PropertyMetadata(new PropertyChangedCallback(TimelineSeries.OnInnerVisiblityChanged)));

        private static void OnInnerVisiblityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TimelineSeries)d).OnInnerVisiblityChanged((Visibility)e.OldValue, (Visibility)e.NewValue);
        }
        private void OnInnerVisiblityChanged(Visibility oldValue, Visibility newValue)
        {
            if (this.Timeline != null)
            {
                this.Timeline.SeriesChanged();
                if (this.Timeline.Legend != null)
                {
                    this.Timeline.Legend.ArrangeElements();
                }
            }
        }
        #endregion
        #endregion

        internal abstract DataType DataType { get; }
        internal abstract IList EventEntries { get; }
        internal abstract EventEntry CreateEntry();

        internal IList<EventEntry> GetEntries(double time)
        {
            List<EventEntry> entries = new List<EventEntry>();
            if (!this.IsValidDataSource)
            {
                if (this.EventEntries != null)
                {
                    foreach (EventEntry entry in this.EventEntries)
                    {
                        if (entry.TimeValue == time)
                        {
                            entries.Add(entry);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.FastItemsSource.Count; i++)
                {
                    if (this.FastTimeColumn[i] == time)
                    {
                        EventEntry eventEntry = this.CreateEntry(this.FastItemsSource[i]);
                        entries.Add(eventEntry);
                    }
                }
            }
            return entries;
        }

        internal XamTimeline Timeline
        {
            get { return this._timeline; }
            set { this._timeline = value; }
        }


        internal bool SuspendPropertyUpdates
        {
            get { return this._suspendPropertyUpdates; }
            set { this._suspendPropertyUpdates = value; }
        }

        internal double MaxTimeValue
        {
            get
            {
                if (this.IsValidDataSource)
                {
                    if (double.IsNaN(this._fastSourceMaxValue))
                    {
                        this._fastSourceMaxValue = double.MinValue;
                        for (int i = 0; i < this.FastItemsSource.Count; i++)
                        {
                            double current = 0d;
                            if (this.FastTimeColumn != null)
                            {
                                current = this.FastTimeColumn[i];
                            }
                            if (this.FastDurationColumn != null)
                            {
                                current += this.FastDurationColumn[i];
                            }
                            this._fastSourceMaxValue = Math.Max(this._fastSourceMaxValue, current);
                        }
                    }
                    return this._fastSourceMaxValue;
                }

                double maxValue = double.MinValue;
                if (this.EventEntries != null)
                {
                    foreach (EventEntry entry in this.EventEntries)
                    {
                        double currValue = entry.EndTimeValue;
                        if (maxValue < currValue)
                        {
                            maxValue = currValue;
                        }
                    }
                }
                return maxValue;
            }
        }

        internal double MinTimeValue
        {
            get
            {
                if (this.IsValidDataSource)
                {
                    if (double.IsNaN(this._fastSourceMinValue))
                    {
                        this._fastSourceMinValue = double.MaxValue;
                        for (int i = 0; i < this.FastItemsSource.Count; i++)
                        {
                            double current = 0d;
                            if (this.FastTimeColumn != null)
                            {
                                current = this.FastTimeColumn[i];
                            }
                            this._fastSourceMinValue = Math.Min(this._fastSourceMinValue, current);
                        }
                    }
                    return this._fastSourceMinValue;
                }

                double minValue = double.MaxValue;
                if (this.EventEntries != null)
                {
                    foreach (EventEntry entry in this.EventEntries)
                    {
                        if (minValue > entry.TimeValue)
                        {
                            minValue = entry.TimeValue;
                        }
                    }
                }
                return minValue;
            }
        }

        #region Overidden Methods
        /// <summary>
        /// Called when any part of the series is changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="T:NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
        protected internal void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedAction action = e.Action;
            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Replace:
                    foreach (EventEntry entry in e.NewItems)
                    {
                        entry.Series = this;
                    }
                    break;
            }
            if (this.Timeline != null && !this.SuspendPropertyUpdates)
            {
                if (this.Timeline.Axis != null && this.Timeline.Axis.AxisPane != null)
                {
                    this.Timeline.Axis.AxisPane.Clear();
                    this.Timeline.ArrangeElements();
                }
            }
        }
        #endregion

        #region Static Methods
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimelineSeries series = d as TimelineSeries;
            if(series != null)
            {
                series.OnPropertyChanged(e);
            }
        }

        private void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (this.Timeline != null && !this.SuspendPropertyUpdates)
            {
                this.Timeline.ArrangeElements();
            }
        }
        #endregion
    }
}
