using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// This control provides the ability to display a sequence of events over time.
	/// </summary>
	/// <remarks>
	/// <p class="body">XamTimeline allows users to zoom and scroll through a data set using
	/// a XamZoombar and the mouse.
	/// </p>
	/// </remarks>
	[TemplatePart(Name = LegendElementName, Type = typeof(TimelineLegend))]
	[TemplatePart(Name = DetailsPaneElementName, Type = typeof(Canvas))]
	[TemplatePart(Name = ZoombarPanelElementName, Type = typeof(Panel))]
	[TemplatePart(Name = MessageControlElementName, Type = typeof(MessageControl))]
	[StyleTypedProperty(Property = "TitleStyle", StyleTargetType = typeof(Title))]
	[StyleTypedProperty(Property = "LegendStyle", StyleTargetType = typeof(TimelineLegend))]
	[StyleTypedProperty(Property = "ZoombarStyle", StyleTargetType = typeof(XamZoombar))]
	[StyleTypedProperty(Property = "SceneStyle", StyleTargetType = typeof(Scene))]
	[StyleTypedProperty(Property = "EventPointStyle", StyleTargetType = typeof(EventPoint))]
	[StyleTypedProperty(Property = "EventTitleTopStyle", StyleTargetType = typeof(EventTitle))]
	[StyleTypedProperty(Property = "EventTitleBottomStyle", StyleTargetType = typeof(EventTitle))]
	[StyleTypedProperty(Property = "EventSpanTopStyle", StyleTargetType = typeof(EventSpan))]
	[StyleTypedProperty(Property = "EventSpanBottomStyle", StyleTargetType = typeof(EventSpan))]
	[StyleTypedProperty(Property = "EventDetailsTopStyle", StyleTargetType = typeof(EventDetails))]
	[StyleTypedProperty(Property = "EventDetailsBottomStyle", StyleTargetType = typeof(EventDetails))]
	[StyleTypedProperty(Property = "MessageControlStyle", StyleTargetType = typeof(MessageControl))]
	[TemplatePart(Name = SceneElementName, Type = typeof(Scene))]
	public class XamTimeline : InteractiveControl
	{
		#region Members

		const string LegendElementName = "LegendElement";
		const string SceneElementName = "SceneElement";
		const string DetailsPaneElementName = "DetailsPaneElement";
		const string ZoombarPanelElementName = "ZoombarPanelElement";
		const string MessageControlElementName = "MessageControlElement";

		const int VerticalPreviewMargin = 2;
		const int DefaultZoombarHeight = 70; // this is the default zoombar height (in zoom bar)

		XamZoombar _zoombar;

		int _initialized;
		Scene _scene;
		Canvas _detailsCanvas;
		TimelineLegend _legend;
		Panel _zoombarPanel;
		MessageControl _messageControl;

		bool _exceptionOccurred;
		#endregion //Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="XamTimeline"/> class.
		/// </summary>
		public XamTimeline()
		{
			this.DefaultStyleKey = typeof(XamTimeline);

			this.MouseDownTools.Add(new DraggingTool(this));

			this.Initialized = false;
			this.Series = new TimelineSeriesCollection();
			this.EventTitleLayoutSettings = new EventTitleLayoutSettings();
			this.PreviewAxis = new PreviewAxis();
		}

		#endregion //Constructor

		#region Properties

		#region Axis

		/// <summary>
		/// Identifies the Axis dependency property.
		/// </summary>
		public static readonly DependencyProperty AxisProperty =
			DependencyProperty.Register("Axis", typeof(TimelineAxis), typeof(XamTimeline), new PropertyMetadata(null, OnAxisPropertyChanged));

		/// <summary>
		/// Axis defining a data type and unit of time.
		/// </summary>
		public TimelineAxis Axis
		{
			get
			{
				return (TimelineAxis)this.GetValue(AxisProperty);
			}
			set
			{
				this.SetValue(AxisProperty, value);
			}
		}

		static void OnAxisPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamTimeline control = (XamTimeline)d;
			control.OnAxisPropertyChanged((TimelineAxis)e.NewValue, e.OldValue as TimelineAxis);
		}

		void OnAxisPropertyChanged(TimelineAxis newAxis, TimelineAxis oldAxis)
		{
			if (oldAxis != null)
				oldAxis.Timeline = null;
			
			if (newAxis == null)
				return;

			if (this.PreviewAxis != null)
				this.PreviewAxis.SetAxisBindings(newAxis);

			newAxis.Timeline = this;

			// we suspend property updates because setting the Scale and ScrollPosition to the same value 
			// raise two events, and one of them will be overridden (there will be one only send)
			newAxis.SuspendPropertyUpdates = true;

			if (Initialized == true)
			{				
				ValidateData();

				// update the Scene only if there is no error
				if (ExceptionOccured == false)
				{
					// Sets the new axis to the scene
					if (this.Scene != null)
					{
						this.Scene.Axis = newAxis;
					}

					// the zoombar events are ignored while its range is being set
					Initialized = false;

					if (Zoombar != null)
						Zoombar.Range.FromScaleScroll(newAxis.ScrollScale, newAxis.ScrollPosition);

					Initialized = true;
				}
			}

			newAxis.SuspendPropertyUpdates = false;

			if (this.PreviewAxis != null)
				this.PreviewAxis.ArrangeElements();
		}

		#endregion //Axis

		#region PreviewAxis

		/// <summary>
		/// Identifies the PreviewAxis dependency property. 
		/// </summary>
		public static readonly DependencyProperty PreviewAxisProperty =
			DependencyProperty.Register("PreviewAxis", typeof(PreviewAxis), typeof(XamTimeline), new PropertyMetadata(null, OnPreviewAxisChanged));

		/// <summary>
		/// Gets or sets the preview axis.
		/// </summary>
		/// <value>The preview axis.</value>
		public PreviewAxis PreviewAxis
		{
			get { return (PreviewAxis)GetValue(PreviewAxisProperty); }
			set { SetValue(PreviewAxisProperty, value); }
		}

		private static void OnPreviewAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamTimeline)d).OnPreviewAxisChanged((PreviewAxis)e.OldValue, (PreviewAxis)e.NewValue);
		}

		private void OnPreviewAxisChanged(PreviewAxis oldValue, PreviewAxis newValue)
		{
			if (newValue == null)
				return;

			newValue.Timeline = this;

			if (this.Zoombar != null)
				Zoombar.HorizontalPreviewContent = newValue;

			if (this.Axis != null)
				newValue.SetAxisBindings(this.Axis);

			newValue.ArrangeElements();
		}

		#endregion //PreviewAxis

		#region Series

		/// <summary>
		/// Identifies the Series dependency property.
		/// </summary>
		public static readonly DependencyProperty SeriesProperty =
			DependencyProperty.Register("Series", typeof(TimelineSeriesCollection), typeof(XamTimeline), new PropertyMetadata(null, OnSeriesChanged));

		/// <summary>
		/// A collection of TimelineSeries describing groupings of events.
		/// </summary>
		public TimelineSeriesCollection Series
		{
			get
			{
				return (TimelineSeriesCollection)GetValue(SeriesProperty);
			}
			set
			{
				SetValue(SeriesProperty, value);
			}
		}

		private static void OnSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamTimeline)d).OnSeriesChanged((TimelineSeriesCollection)e.OldValue, (TimelineSeriesCollection)e.NewValue);
		}

		/// <summary>
		/// This method is invoked when the Series property changes.
		/// </summary>
		/// <param name="oldValue">The old value of the Series property.</param>
		/// <param name="newValue">The new value of the Series property.</param>
		protected virtual void OnSeriesChanged(TimelineSeriesCollection oldValue, TimelineSeriesCollection newValue)
		{
			if (oldValue != null)
			{
				oldValue.CollectionChanged -= new NotifyCollectionChangedEventHandler(Series_CollectionChanged);
				RemoveSeriesFromVisualTree(oldValue);
			}

			if (newValue != null)
			{
				newValue.Timeline = this; 
				AddSeriesToVisualTree(newValue);
				newValue.CollectionChanged += new NotifyCollectionChangedEventHandler(Series_CollectionChanged);
			}

			this.ArrangeElements();
		}

		void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Replace:
					AddSeriesToVisualTree(e.NewItems);

					foreach (TimelineSeries series in e.NewItems)
					{
						series.Timeline = this;
					}

					break;
			}

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
					RemoveSeriesFromVisualTree(e.OldItems);
					break;
				case NotifyCollectionChangedAction.Reset:
					ClearSeriesFromVisualTree();
					break;
			}
			
			this.ArrangeElements();
		}

		void AddSeriesToVisualTree(System.Collections.IList newSeries)
		{
			if (this.ZoombarPanel == null || newSeries == null)
				return;

			foreach (TimelineSeries series in newSeries)
			{
				if (series.Parent == null)
					this.ZoombarPanel.Children.Add(series);
			}
		}

		void RemoveSeriesFromVisualTree(System.Collections.IList oldSeries)
		{
			if (this.ZoombarPanel == null || oldSeries == null)
				return;

			foreach (TimelineSeries series in oldSeries)
			{
				this.ZoombarPanel.Children.Remove(series);
			}
		}

		/// <summary>
		/// This method is invoked when the Series collection is cleared.
		/// </summary>
		private void ClearSeriesFromVisualTree()
		{
			if (this.ZoombarPanel == null)
				return;

			for (int i = this.ZoombarPanel.Children.Count - 1; i >= 0; i--)
			{
				TimelineSeries series = this.ZoombarPanel.Children[i] as TimelineSeries;
				if (series != null)
					this.ZoombarPanel.Children.RemoveAt(i);
			}
		}

		#endregion //Series

		#region Title

		/// <summary>
		/// Identifies the Title dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register("Title", typeof(object), typeof(XamTimeline), null);

		/// <summary>Gets or sets the Title dependency property.
		/// Content of title header.
		/// </summary>
		/// <value name="string">
		/// A string value or possibly another UIElement.
		/// </value>
		/// <remarks>
		/// <p class="body">Typically this is simply a string but it may also be another UIElement.</p>
		/// </remarks>
		[TypeConverter(typeof(ObjectConverter))]
		public object Title
		{
			get
			{
				return GetValue(TitleProperty);
			}
			set
			{
				SetValue(TitleProperty, value);
			}
		}

		#endregion //Title

		#region TitleStyle

		/// <summary>
		/// Identifies the TitleStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty TitleStyleProperty =
			DependencyProperty.Register("TitleStyle", typeof(Style), typeof(XamTimeline), null);

		/// <summary>Gets or sets the TitleStyle dependency property.
		/// Style to apply to Title control.
		/// </summary>
		/// <value name="Style">
		/// A <see cref="Style"/> to apply to title element.
		/// </value>
		public Style TitleStyle
		{
			get
			{
				return (Style)GetValue(TitleStyleProperty);
			}
			set
			{
				SetValue(TitleStyleProperty, value);
			}
		}

		#endregion //TitleStyle

		#region LegendStyle
		/// <summary>
		/// Identifies the LegendStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty LegendStyleProperty =
			DependencyProperty.Register("LegendStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(null, OnLegendStyleChanged));

		/// <summary>
		/// Gets or sets the style of the legend.
		/// </summary>
		/// <value>The style of the legend.</value>
		public Style LegendStyle
		{
			get
			{
				return (Style)GetValue(LegendStyleProperty);
			}
			set
			{
				SetValue(LegendStyleProperty, value);
			}
		}

		private static void OnLegendStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamTimeline)d).OnLegendStyleChanged((Style)e.OldValue, (Style)e.NewValue);
		}

		private void OnLegendStyleChanged(Style oldValue, Style newValue)
		{
			if (this.Legend != null)
			{
				if (newValue != null)
					((FrameworkElement)this.Legend).Style = newValue;
				else
					((FrameworkElement)this.Legend).ClearValue(FrameworkElement.StyleProperty);
			}
		}
		#endregion //LegendStyle

		#region LegendTitle

		/// <summary>
		/// Identifies the LegendTitle dependency property.
		/// </summary>
		public static readonly DependencyProperty LegendTitleProperty =
			DependencyProperty.Register("LegendTitle", typeof(object), typeof(XamTimeline), null);

		/// <summary>Gets or sets the LegendTitle dependency property.
		/// Title of the legend.
		/// </summary>
		/// <value name="string">
		/// A string value or possibly another UIElement.
		/// </value>
		/// <remarks>
		/// <p class="body">Typically this is simply a string but it may also be another element and contain formatting.</p>
		/// </remarks>
		[TypeConverter(typeof(ObjectConverter))]
		public object LegendTitle
		{
			get
			{
				return GetValue(LegendTitleProperty);
			}
			set
			{
				SetValue(LegendTitleProperty, value);
			}
		}
		#endregion //LegendTitle

		#region ZoombarStyle
		/// <summary>
		/// Identifies the ZoombarStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty ZoombarStyleProperty =
			DependencyProperty.Register("ZoombarStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(null, OnZoombarStyleChanged));

		/// <summary>
		/// Gets or sets the style of the zoombar.
		/// </summary>
		/// <value>The style.</value>
		public Style ZoombarStyle
		{
			get
			{
				return (Style)GetValue(ZoombarStyleProperty);
			}
			set
			{
				SetValue(ZoombarStyleProperty, value);
			}
		}

		private static void OnZoombarStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamTimeline)d).OnZoombarStyleChanged((Style)e.OldValue, (Style)e.NewValue);
		}

		private void OnZoombarStyleChanged(Style oldValue, Style newValue)
		{
			if (this.Zoombar != null)
			{
				this.Zoombar.HorizontalPreviewContent = null;

				if (this.ZoombarStyle != null)
					((FrameworkElement)this.Zoombar).Style = this.ZoombarStyle;
				else
					((FrameworkElement)this.Zoombar).ClearValue(FrameworkElement.StyleProperty);

				this.Zoombar.HorizontalPreviewContent = this.PreviewAxis;

				this.ZoombarPanel.Visibility = this.Zoombar.Visibility;
				this.ZoombarPanel.Height = DefaultZoombarHeight;

				if (!double.IsNaN(this.Zoombar.Height))
					this.ZoombarPanel.Height = this.Zoombar.Height;
			}
		}
		#endregion //ZoombarStyle

		#region SceneStyle
		/// <summary>
		/// Identifies the SceneStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty SceneStyleProperty =
			DependencyProperty.Register("SceneStyle", typeof(Style), typeof(XamTimeline), null);

		/// <summary>Gets or sets the SceneStyle dependency property.
		/// Style to apply to Scene control.
		/// </summary>
		/// <value name="Style">
		/// A <see cref="Style"/> to apply to Scene.
		/// </value>
		public Style SceneStyle
		{
			get
			{
				return (Style)GetValue(SceneStyleProperty);
			}
			set
			{
				SetValue(SceneStyleProperty, value);
			}
		}
		#endregion //SceneStyle

		#region MessageControlStyle

		/// <summary>
		/// Identifies the MessageControlStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty MessageControlStyleProperty =
			DependencyProperty.Register("MessageControlStyle", typeof(Style), typeof(XamTimeline), null);

		/// <summary>
		/// Gets or sets the style of the warning.
		/// </summary>
		/// <value>The style.</value>
		public Style MessageControlStyle
		{
			get
			{
				return (Style)GetValue(MessageControlStyleProperty);
			}
			set
			{
				SetValue(MessageControlStyleProperty, value);
			}
		}
		#endregion //MessageControlStyle

		#region EventTitleTopStyle

		/// <summary>
		/// Identifies the EventTitleTopStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty EventTitleTopStyleProperty =
			DependencyProperty.Register("EventTitleTopStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(OnEntryStylePropertyChanged));

		/// <summary>
		/// Gets or sets the style of EventTitle for the top detail area.
		/// </summary>
		public Style EventTitleTopStyle
		{
			get
			{
				return (Style)GetValue(EventTitleTopStyleProperty);
			}
			set
			{
				SetValue(EventTitleTopStyleProperty, value);
			}
		}

		#endregion //EventTitleTopStyle

		#region EventTitleBottomStyle

		/// <summary>
		/// Identifies the EventTitleBottomStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty EventTitleBottomStyleProperty =
			DependencyProperty.Register("EventTitleBottomStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(OnEntryStylePropertyChanged));

		/// <summary>
		/// Gets or sets the style of EventTitle for the bottom detail area.
		/// </summary>
		public Style EventTitleBottomStyle
		{
			get
			{
				return (Style)GetValue(EventTitleBottomStyleProperty);
			}
			set
			{
				SetValue(EventTitleBottomStyleProperty, value);
			}
		}

		#endregion //EventTitleBottomStyle

		#region EventSpanTopStyle

		/// <summary>
		/// Identifies the EventSpanTopStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty EventSpanTopStyleProperty =
			DependencyProperty.Register("EventSpanTopStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(OnEntryStylePropertyChanged));

		/// <summary>
		/// Gets or sets the style of EventSpan for the top detail area.
		/// </summary>
		public Style EventSpanTopStyle
		{
			get
			{
				return (Style)GetValue(EventSpanTopStyleProperty);
			}
			set
			{
				SetValue(EventSpanTopStyleProperty, value);
			}
		}

		#endregion //EventSpanTopStyle

		#region EventSpanBottomStyle

		/// <summary>
		/// Identifies the EventSpanBottomStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty EventSpanBottomStyleProperty =
			DependencyProperty.Register("EventSpanBottomStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(OnEntryStylePropertyChanged));

		/// <summary>
		/// Gets or sets the style of EventSpan for the bottom detail area.
		/// </summary>
		public Style EventSpanBottomStyle
		{
			get
			{
				return (Style)GetValue(EventSpanBottomStyleProperty);
			}
			set
			{
				SetValue(EventSpanBottomStyleProperty, value);
			}
		}

		#endregion //EventSpanBottomStyle

		#region EventDetailsBottomStyle

		/// <summary>
		/// Identifies the EventDetailsBottomStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty EventDetailsBottomStyleProperty =
			DependencyProperty.Register("EventDetailsBottomStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(OnEntryStylePropertyChanged));

		/// <summary>
		/// Gets or sets the style of EventDetails for the bottom detail area.
		/// </summary>
		public Style EventDetailsBottomStyle
		{
			get
			{
				return (Style)GetValue(EventDetailsBottomStyleProperty);
			}
			set
			{
				SetValue(EventDetailsBottomStyleProperty, value);
			}
		}

		#endregion //EventDetailsBottomStyle

		#region EventDetailsTopStyle

		/// <summary>
		/// Identifies the EventDetailsTopStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty EventDetailsTopStyleProperty =
			DependencyProperty.Register("EventDetailsTopStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(OnEntryStylePropertyChanged));

		/// <summary>
		/// Gets or sets the style of EventDetails for the top detail area.
		/// </summary>
		public Style EventDetailsTopStyle
		{
			get
			{
				return (Style)GetValue(EventDetailsTopStyleProperty);
			}
			set
			{
				SetValue(EventDetailsTopStyleProperty, value);
			}
		}

		#endregion //EventDetailsTopStyle

		#region EventPointStyle

		/// <summary>
		/// Identifies the EventPointStyle dependency property.
		/// </summary>
		public static readonly DependencyProperty EventPointStyleProperty =
			DependencyProperty.Register("EventPointStyle", typeof(Style), typeof(XamTimeline), new PropertyMetadata(OnEntryStylePropertyChanged));

		/// <summary>
		/// Gets or sets the style of EventPoint.
		/// </summary>
		public Style EventPointStyle
		{
			get
			{
				return (Style)GetValue(EventPointStyleProperty);
			}
			set
			{
				SetValue(EventPointStyleProperty, value);
			}
		}

		#endregion //EventPointStyle

		#region EventTitleLayoutSettings

		/// <summary>
		/// Identifies the EventTitleLayoutSettings dependency property.
		/// </summary>
		public static readonly DependencyProperty EventTitleLayoutSettingsProperty =
			DependencyProperty.Register("EventTitleLayoutSettings", typeof(EventTitleLayoutSettings), typeof(XamTimeline), new PropertyMetadata(null, OnEventTitleLayoutSettingsChanged));

		/// <summary>
		/// A EventTitleLayoutSettings object that defines the alignment of event titles.
		/// </summary>
		public EventTitleLayoutSettings EventTitleLayoutSettings
		{
			get
			{
				return (EventTitleLayoutSettings)GetValue(EventTitleLayoutSettingsProperty);
			}
			set
			{
				SetValue(EventTitleLayoutSettingsProperty, value);
			}
		}

		private static void OnEventTitleLayoutSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamTimeline)d).OnEventTitleLayoutSettingsChanged((EventTitleLayoutSettings)e.OldValue, (EventTitleLayoutSettings)e.NewValue);
		}

		private void OnEventTitleLayoutSettingsChanged(EventTitleLayoutSettings oldValue, EventTitleLayoutSettings newValue)
		{
			if (newValue != null)
			{
				newValue.Timeline = this;
			}

			if (this.Initialized)
				this.Scene.ArrangeElements();
		} 
		#endregion //EventTitleLayoutSettings

		#region Zoombar
		/// <summary>
		/// Gets XamZoombar instance associated with the control.
		/// </summary>
		public XamZoombar Zoombar
		{
			get
			{
				return this._zoombar;
			}
			private set
			{
				this._zoombar = value;
			}
		}
		#endregion //Zoombar

		#region Initialized

		internal bool Initialized
		{
			get
			{
				return this._initialized == 0;
			}
			set
			{
				if (value == true)
					this._initialized--;
				else
					this._initialized++;
			}
		}
		#endregion //Initialized

		#region Scene
		internal Scene Scene
		{
			get
			{
				return this._scene;
			}
			private set
			{
				if (this._scene != value)
					this._scene = value;
			}
		}
		#endregion //Scene

		#region DetailsCanvas
		internal Canvas DetailsCanvas
		{
			get
			{
				return this._detailsCanvas;
			}
			private set
			{
				if (this._detailsCanvas != value)
					this._detailsCanvas = value;
			}
		}
		#endregion //DetailsCanvas

		#region Legend
		internal TimelineLegend Legend
		{
			get
			{
				return this._legend;
			}
			set
			{
				if (this._legend != value)
					this._legend = value;
			}
		}
		#endregion //Legend

		#region ZoombarPanel

		internal Panel ZoombarPanel
		{
			get
			{
				return this._zoombarPanel;
			}
			set
			{
				if (this._zoombarPanel != value)
					this._zoombarPanel = value;
			}
		}
		#endregion //ZoombarPanel

		#region SeriesDataType
		internal DataType SeriesDataType
		{
			get
			{
				foreach (TimelineSeries series in this.Series)
				{
					return series.DataType;
				}

				return DataType.Numeric;
			}
		}
		#endregion //SeriesDataType

		#region MessageControl
		private MessageControl MessageControl
		{
			get
			{
				return this._messageControl;
			}
			set
			{
				if (this._messageControl != value)
					this._messageControl = value;
			}	
		}
		#endregion MessageControl
		#region ExceptionOccurred
		internal bool ExceptionOccured
		{
			get
			{
				return this._exceptionOccurred;
			}
			set
			{
				if (this._exceptionOccurred != value)
					this._exceptionOccurred = value;
			}
		}
		#endregion //ExceptionOccurred

		#region ErrorMessage
		internal void ErrorMessage(Exception e)
		{
			this.ExceptionOccured = true;

			if (this.MessageControl != null)
			{
				this.MessageControl.Visibility = Visibility.Visible;
				this.MessageControl.Content = global::SR.GetString("WarningString") + e.Message;
			}
		}
		#endregion //ErrorMessage

		#region ClearWarnings

		internal void ClearWarnings()
		{
			this.ExceptionOccured = false;

			if (this.MessageControl != null)
			{
				this.MessageControl.Visibility = Visibility.Collapsed;
			}
		}
		#endregion

		#endregion //Properties

		#region Internal Methods

		#region SetCanvas
		internal void SetCanvas(Canvas canvas)
		{
			this.Canvas = canvas;
		}
		#endregion //SetCanvas

		#region ArrangeDetails
		internal void ArrangeDetails()
		{
			if (this.ExceptionOccured)
				return;

			var selectedEntries = this.GetEntries(this.Axis.SelectedTimeValue);

			this.Scene.ArrangeDetailses(selectedEntries);
		}
		#endregion //ArrangeDetails

		#region ArrangeElements
		internal void ArrangeElements()
		{
			if (this.Series != null)
				foreach (TimelineSeries series in this.Series)
					this.Series.Pool.ClearActiveEntries(series);

			if (!this.Initialized || this.Axis == null || this.Scene == null)
				return;

			this.ValidateData();

			if (this.ExceptionOccured)
				return;

			this.SeriesChanged();

            if (this.Legend != null)
                this.Legend.ArrangeElements();
		}
		#endregion //ArrangeElements

		#region SeriesChanged

		internal void SeriesChanged()
		{
			if (!this.Initialized || this.Axis == null || this.Scene == null)
				return;

			this.Scene.ArrangeElements();

			if (this.PreviewAxis != null)
				this.PreviewAxis.ArrangeElements();
		}
		#endregion

		#region EntryChanged
		internal void EntryChanged(EventEntry entry)
		{			
			this.SeriesChanged();
		}
		#endregion //EntryChanged

		#endregion //Internal Methods

		#region Protected overrides

		#region InitAxis

		private void InitAxis()
		{
			if (this.Axis == null)
			{
				switch (this.SeriesDataType)
				{
					case DataType.Numeric:
						this.Axis = new NumericTimeAxis();
						break;
					case DataType.DateTime:
						this.Axis = new DateTimeAxis();
						break;
				}
			}

			if (this.Zoombar != null)
			{
				this.Zoombar.Range.FromScaleScroll(this.Axis.ScrollScale, this.Axis.ScrollPosition);
			}
		}
		#endregion //InitAxis

		#region OnApplyTemplate
		/// <summary>
		/// Called when the <see cref="XamTimeline"/> control is initialized.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (this.Series != null)
			{
				this.Series.Pool.Clear();
				this.Series.CleanAddedEntries();
			}

			if (this.Scene != null)
				this.Scene.ClearElements();

			this.Scene = base.GetTemplateChild(SceneElementName) as Scene;
			if (this.Scene != null)
				this.Scene.Timeline = this;

			this.Legend = base.GetTemplateChild(LegendElementName) as TimelineLegend;
			if (this.Legend != null)
			{
				this.Legend.Timeline = this;
				if (this.LegendStyle != null) this.Legend.Style = this.LegendStyle;
			}

			if (this.ZoombarPanel != null)
			{
				if (this.Zoombar != null)
				{
					this.Zoombar.ZoomChanged -= Zoombar_ZoomChanged;
					this.Zoombar.HorizontalPreviewContent = null;
					this.Zoombar = null;

					this.PreviewAxis.AxisPane.AxisEventsPanel.Children.Clear();
				}

				this.ZoombarPanel.Children.Clear();
			}
			this.ZoombarPanel = base.GetTemplateChild(ZoombarPanelElementName) as Panel;

			this.MessageControl = base.GetTemplateChild(MessageControlElementName) as MessageControl;
			
			this.DetailsCanvas = base.GetTemplateChild(DetailsPaneElementName) as Canvas;

			AddZoombar();
			AddSeriesToVisualTree(Series);
			InitAxis();
			ValidateData();

			if (this.Initialized == false)
				this.Initialized = true;
		}
		#endregion //OnApplyTemplate

		#region MeasureOverride

		/// <summary>
		/// Provides the behavior for the Measure pass of Silverlight layout.
		/// Classes can override this method to define their own Measure pass behavior.
		/// </summary>
		/// <param name="availableSize">The available size that was given by the XamTimeline's parent (often another control).</param>
		/// <returns>The size that XamTimeline determined it needed during the Measure pass.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			Size measured = base.MeasureOverride(availableSize);

			if (double.IsInfinity(availableSize.Width))
				availableSize.Width = measured.Width; 
			
			if (double.IsInfinity(availableSize.Height))
				availableSize.Height = measured.Height;

			return availableSize;
		}
		#endregion //MeasureOverride

		#region OnCreateAutomationPeer
		/// <summary>
		/// Creates a <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> for this control.
		/// </summary>
		/// <returns>The automation peer for XamTimeline.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new Infragistics.Controls.Timelines.AutomationPeers.XamTimelineAutomationPeer(this);
		}
		#endregion //OnCreateAutomationPeer

		#endregion //Protected overrides	
	
		#region Public Methods

		#region GetEntries
		/// <summary>
		/// Returns a collection of events within a specified time from any of the visible series.
		/// </summary>
		/// <param name="time">A specified time.</param>
		public IList<EventEntry> GetEntries(double time)
		{
			List<EventEntry> entries = new List<EventEntry>();

			foreach (TimelineSeries series in this.Series)
			{
				if (series.Visibility == System.Windows.Visibility.Visible)
				{
					IList<EventEntry> seriesEntries = series.GetEntries(time);

					entries.AddRange(seriesEntries);
				}
			}

			return entries;
		}

		/// <summary>
		/// Returns a collection of events within a specified time from any of the visible series.
		/// </summary>
		/// <param name="time">A specified time.</param>
		public IList<EventEntry> GetEntries(DateTime time)
		{
			return this.GetEntries(DateTimeHelper.ToDouble(time));
		}
		#endregion //GetEntries

		#region GetClosestEntry
		/// <summary>
		/// Returns the event that is displayed the closest to the specified time. Doesn't consider the visibility of the series.
		/// </summary>
		/// <param name="time">Returns the event closest to the time specified.</param>
		public EventEntry GetClosestEntry(double time)
		{
			EventEntry closestEntry = null;
			double dist = double.MaxValue;

			foreach (EventEntry entry in this.Axis.VisibleEntries)
			{
				double tempDist = time - entry.TimeValue;

				if (tempDist < 0) tempDist = -tempDist;

				if (dist > tempDist) { dist = tempDist; closestEntry = entry; }
			}

			return closestEntry;
		}

		/// <summary>
		/// Returns the event that is displayed the closest to the specified time. Doesn't consider the visibility of the series.
		/// </summary>
		/// <param name="time">Returns the event closest to the time specified.</param>
		public EventEntry GetClosestEntry(DateTime time)
		{
			return this.GetClosestEntry(DateTimeHelper.ToDouble(time));
		}
		#endregion //GetClosestEntry

		#endregion

		#region Private Methods

		#region AddZoombar
		private void AddZoombar()
		{
			try
			{
				if (ZoombarPanel == null)
					return;

				this.Zoombar = new XamZoombar();

				if (this.ZoombarStyle != null)
					this.Zoombar.Style = this.ZoombarStyle;

				this.ZoombarPanel.Children.Add(this.Zoombar);

				if (this.Zoombar.Visibility == Visibility.Collapsed)
					this.ZoombarPanel.Visibility = Visibility.Collapsed;

				if (!double.IsNaN(this.Zoombar.Height))
					this.ZoombarPanel.Height = this.Zoombar.Height;

				Zoombar.HorizontalPreviewContent = this.PreviewAxis;
				this.Zoombar.ZoomChanged += new EventHandler<ZoomChangedEventArgs>(Zoombar_ZoomChanged);
			}
			catch
			{
				// the zoombar could not be created, show a warning in its place
				TextBlock warningControl = new TextBlock();
				warningControl.Text = global::SR.GetString("Error_Zoombar_Reference");
				warningControl.TextWrapping = TextWrapping.Wrap;
				warningControl.VerticalAlignment = VerticalAlignment.Center;
				this.ZoombarPanel.Children.Add(warningControl);
			}
		}
		#endregion //AddZoombar

		#region ValidateData
		internal void ValidateData()
		{
			DataType arg = this.Axis.DataType;

			foreach (TimelineSeries series in this.Series)
			{
				if (arg != series.DataType)
				{
					string message = global::SR.GetString("Error_DifferentDataTypes");
					this.ErrorMessage(new ArgumentException(message));
					return;
				}
			}

			if (this.Axis.ValidateRange() == true)
			{
				this.ClearWarnings();
			}
		}
		#endregion //ValidateData

		private void Zoombar_ZoomChanged(object sender, ZoomChangedEventArgs e)
		{
			if (!this.Initialized)
				return;

			this.Axis.SuspendPropertyUpdates = true;
			this.Axis.ScrollPosition = e.NewRange.Scroll;
			this.Axis.ScrollScale = e.NewRange.Scale;
			this.Axis.SuspendPropertyUpdates = false;

			this.Axis.AxisPane.Clear();

			if (this.Scene != null && this.Initialized)
				this.Scene.ArrangeElements();
		}

		private static void OnEntryStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamTimeline timeline = d as XamTimeline;
			timeline.ArrangeElements();
		}

		#endregion //Private Methods

		#region public static methods

		#region RegisterResources

		/// <summary>
		/// Allows to register satellite localization resources.
		/// </summary>
		/// <param name="name">The name of the localization resource e.g. "Infragistics.Controls.Timelines.XamTimeline.v13.2.Messages.de"</param>
		/// <param name="assembly">The assembly that contains the localization resource nrmally Assembly.GetExecutingAssembly()</param>
		public static void RegisterResources(string name, System.Reflection.Assembly assembly)
		{
			global::SR.AddResource(name, assembly);
		}
		#endregion

		#region UnregisterResources

		/// <summary>
		/// Allows to unregister satellite localization resources.
		/// </summary>
		/// <param name="name">The name of the localization resource e.g. "Infragistics.Controls.Timelines.XamTimeline.v13.2.Messages.de"</param>
		public static void UnregisterResources(string name)
		{
			global::SR.RemoveResource(name);
		}
		#endregion

		#endregion

		
	}

	internal enum DataType
	{
		Numeric,
		DateTime,
		Unknown
	}
}
