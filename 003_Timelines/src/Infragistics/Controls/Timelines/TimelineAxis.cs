using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// The base of the axes of a <see cref="XamTimeline"/>: holds the range of the data, the visible window chosen with
	/// <see cref="ScrollScale"/> and <see cref="ScrollPosition"/>, the interval between labels, the thumb marking the
	/// selected time, the grid lines and the stripes.
	/// </summary>
	[TemplatePart(Name = ThumbElementName, Type = typeof(AxisThumb))]
	[StyleTypedProperty(Property = "MajorGridLineStyle", StyleTargetType = typeof(Mark))]
	[StyleTypedProperty(Property = "MinorGridLineStyle", StyleTargetType = typeof(Mark))]
	public abstract class TimelineAxis : RangeAxis
	{
		#region Members

		private const string ThumbElementName = "ThumbElement";

		private double _actualUnit;
		private double _windowMinimum;
		private double _windowMaximum;
		private double _internalMinimum;
		private double _internalMaximum;
		private bool _suspendPropertyUpdates;
		private AxisThumb _thumb;
		private readonly ObservableCollection<StripeGroup> _stripes = new ObservableCollection<StripeGroup>();

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TimelineAxis"/> class.
		/// </summary>
		protected TimelineAxis()
		{
			this.DefaultStyleKey = typeof(TimelineAxis);
			this._stripes.CollectionChanged += new NotifyCollectionChangedEventHandler(this.Stripes_CollectionChanged);
			this.SizeChanged += new SizeChangedEventHandler(this.TimelineAxis_SizeChanged);
		}

		#endregion //Constructor

		#region Public Properties

		#region AutoRange

		/// <summary>
		/// Identifies the <see cref="AutoRange"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register("AutoRange", typeof(bool), typeof(TimelineAxis),
			new PropertyMetadata(true, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets whether the range and the unit of the axis are taken from the data (true) or from
		/// Minimum, Maximum and <see cref="Unit"/> (false).
		/// </summary>
		public bool AutoRange
		{
			get { return (bool)this.GetValue(AutoRangeProperty); }
			set { this.SetValue(AutoRangeProperty, value); }
		}

		#endregion //AutoRange

		#region Unit

		/// <summary>
		/// Identifies the <see cref="Unit"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(double), typeof(TimelineAxis),
			new PropertyMetadata(0d, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the interval between labels; zero lets the axis choose it.
		/// </summary>
		public double Unit
		{
			get { return (double)this.GetValue(UnitProperty); }
			set { this.SetValue(UnitProperty, value); }
		}

		#endregion //Unit

		#region ScrollScale

		/// <summary>
		/// Identifies the <see cref="ScrollScale"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollScaleProperty = DependencyProperty.Register("ScrollScale", typeof(double), typeof(TimelineAxis),
			new PropertyMetadata(1d, new PropertyChangedCallback(OnScrollChanged)));

		/// <summary>
		/// Gets or sets the part of the whole range that is visible, from 0 to 1.
		/// </summary>
		public double ScrollScale
		{
			get { return (double)this.GetValue(ScrollScaleProperty); }
			set { this.SetValue(ScrollScaleProperty, value); }
		}

		#endregion //ScrollScale

		#region ScrollPosition

		/// <summary>
		/// Identifies the <see cref="ScrollPosition"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollPositionProperty = DependencyProperty.Register("ScrollPosition", typeof(double), typeof(TimelineAxis),
			new PropertyMetadata(0d, new PropertyChangedCallback(OnScrollChanged)));

		/// <summary>
		/// Gets or sets the position of the visible window in the whole range, from 0 (start) to 1 (end).
		/// </summary>
		public double ScrollPosition
		{
			get { return (double)this.GetValue(ScrollPositionProperty); }
			set { this.SetValue(ScrollPositionProperty, value); }
		}

		private static void OnScrollChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TimelineAxis)d).OnScrollChanged();
		}

		private void OnScrollChanged()
		{
			if (this.SuspendPropertyUpdates || this.Timeline == null || !this.Timeline.Initialized)
			{
				return;
			}

			// the zoombar follows the axis and reports the change back to the timeline, which arranges the scene
			if (this.Timeline.Zoombar != null)
			{
				this.Timeline.Zoombar.Range.FromScaleScroll(this.ScrollScale, this.ScrollPosition);
			}
			else
			{
				this.Timeline.SeriesChanged();
			}
		}

		#endregion //ScrollPosition

		#region ShowThumb

		/// <summary>
		/// Identifies the <see cref="ShowThumb"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowThumbProperty = DependencyProperty.Register("ShowThumb", typeof(bool), typeof(TimelineAxis),
			new PropertyMetadata(true, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets whether the thumb marking the selected time is shown.
		/// </summary>
		public bool ShowThumb
		{
			get { return (bool)this.GetValue(ShowThumbProperty); }
			set { this.SetValue(ShowThumbProperty, value); }
		}

		#endregion //ShowThumb

		#region ShowMajorGridLines

		/// <summary>
		/// Identifies the <see cref="ShowMajorGridLines"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMajorGridLinesProperty = DependencyProperty.Register("ShowMajorGridLines", typeof(bool), typeof(TimelineAxis),
			new PropertyMetadata(true, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets whether grid lines are drawn at each unit.
		/// </summary>
		public bool ShowMajorGridLines
		{
			get { return (bool)this.GetValue(ShowMajorGridLinesProperty); }
			set { this.SetValue(ShowMajorGridLinesProperty, value); }
		}

		#endregion //ShowMajorGridLines

		#region ShowMinorGridLines

		/// <summary>
		/// Identifies the <see cref="ShowMinorGridLines"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMinorGridLinesProperty = DependencyProperty.Register("ShowMinorGridLines", typeof(bool), typeof(TimelineAxis),
			new PropertyMetadata(false, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets whether grid lines are drawn at each half unit.
		/// </summary>
		public bool ShowMinorGridLines
		{
			get { return (bool)this.GetValue(ShowMinorGridLinesProperty); }
			set { this.SetValue(ShowMinorGridLinesProperty, value); }
		}

		#endregion //ShowMinorGridLines

		#region MajorGridLineStyle

		/// <summary>
		/// Identifies the <see cref="MajorGridLineStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MajorGridLineStyleProperty = DependencyProperty.Register("MajorGridLineStyle", typeof(Style), typeof(TimelineAxis),
			new PropertyMetadata(null, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the style of the major grid lines.
		/// </summary>
		public Style MajorGridLineStyle
		{
			get { return (Style)this.GetValue(MajorGridLineStyleProperty); }
			set { this.SetValue(MajorGridLineStyleProperty, value); }
		}

		#endregion //MajorGridLineStyle

		#region MinorGridLineStyle

		/// <summary>
		/// Identifies the <see cref="MinorGridLineStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinorGridLineStyleProperty = DependencyProperty.Register("MinorGridLineStyle", typeof(Style), typeof(TimelineAxis),
			new PropertyMetadata(null, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the style of the minor grid lines.
		/// </summary>
		public Style MinorGridLineStyle
		{
			get { return (Style)this.GetValue(MinorGridLineStyleProperty); }
			set { this.SetValue(MinorGridLineStyleProperty, value); }
		}

		#endregion //MinorGridLineStyle

		#region Stripes

		/// <summary>
		/// Gets the groups of stripes drawn behind the events.
		/// </summary>
		public ObservableCollection<StripeGroup> Stripes
		{
			get { return this._stripes; }
		}

		private void Stripes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (StripeGroup stripeGroup in e.OldItems)
				{
					stripeGroup.Axis = null;
				}
			}

			foreach (StripeGroup stripeGroup in this._stripes)
			{
				stripeGroup.Axis = this;
			}

			if (this.Timeline != null && this.Timeline.Initialized && !this.SuspendPropertyUpdates)
			{
				this.Timeline.SeriesChanged();
			}
		}

		#endregion //Stripes

		#region ActualUnit

		/// <summary>
		/// Gets the unit actually used between labels, tick marks and grid lines.
		/// </summary>
		public override double ActualUnit
		{
			get { return this._actualUnit; }
			protected internal set { this._actualUnit = value; }
		}

		#endregion //ActualUnit

		#endregion //Public Properties

		#region Internal Properties

		internal override double WindowMinimum
		{
			get { return this._windowMinimum; }
			set { this._windowMinimum = value; }
		}

		internal override double WindowMaximum
		{
			get { return this._windowMaximum; }
			set { this._windowMaximum = value; }
		}

		/// <summary>
		/// The start of the whole range of the axis.
		/// </summary>
		internal double InternalMinimum
		{
			get { return this._internalMinimum; }
			set { this._internalMinimum = value; }
		}

		/// <summary>
		/// The end of the whole range of the axis.
		/// </summary>
		internal double InternalMaximum
		{
			get { return this._internalMaximum; }
			set { this._internalMaximum = value; }
		}

		internal bool SuspendPropertyUpdates
		{
			get { return this._suspendPropertyUpdates; }
			set { this._suspendPropertyUpdates = value; }
		}

		internal AxisThumb Thumb
		{
			get { return this._thumb; }
			private set { this._thumb = value; }
		}

		internal abstract double SelectedTimeValue { get; set; }

		#endregion //Internal Properties

		#region Abstract and virtual members

		/// <summary>
		/// Sets the range of the axis from its Minimum and Maximum.
		/// </summary>
		protected internal abstract void SetMinMax();

		/// <summary>
		/// Calculates the interval between labels for the given range.
		/// </summary>
		protected abstract double DetermineAutoInterval(double minimum, double maximum);

		/// <summary>
		/// Sets <see cref="ActualUnit"/> for the given visible range.
		/// </summary>
		protected internal abstract void CalculateActualUnit(double min, double max);

		internal abstract DataRange GetEmptyAxisRange();

		internal abstract bool ValidateRange();

		internal abstract void DrawStripes();

		/// <summary>
		/// Called to calculate the padding around the min and max values: a range without width is widened by one on each side.
		/// </summary>
		protected internal virtual DataRange CalculateRounding(DataRange range)
		{
			if (range.Minimum == range.Maximum)
			{
				return new DataRange(range.Minimum - 1, range.Maximum + 1);
			}

			return range;
		}

		/// <summary>
		/// The end of the range: with <see cref="AutoRange"/>, the data's end rounded up to the automatic interval.
		/// </summary>
		internal virtual double FindRoundedMaximum(DataRange range)
		{
			if (this.AutoRange)
			{
				double interval = this.DetermineAutoInterval(range.Minimum, range.Maximum);
				if (interval > 0)
				{
					return TimelineAxis.RemoveNoiseFromDoubleMath(Math.Ceiling(range.Maximum / interval) * interval);
				}
				return range.Maximum;
			}

			return this.InternalMaximum;
		}

		/// <summary>
		/// The start of the range: with <see cref="AutoRange"/>, the data's start rounded down to the automatic interval.
		/// </summary>
		internal virtual double FindRoundedMinimum(DataRange range)
		{
			if (this.AutoRange)
			{
				double interval = this.DetermineAutoInterval(range.Minimum, range.Maximum);
				if (interval > 0)
				{
					return TimelineAxis.RemoveNoiseFromDoubleMath(Math.Floor(range.Minimum / interval) * interval);
				}
				return range.Minimum;
			}

			return this.InternalMinimum;
		}

		#endregion //Abstract and virtual members

		#region Positions

		/// <summary>
		/// Returns the value at the given pixel of the whole range.
		/// </summary>
		public override double GetPixelValue(double pixelPosition)
		{
			return this.InternalMinimum + pixelPosition * (this.InternalMaximum - this.InternalMinimum) / this.SizeInPixels;
		}

		/// <summary>
		/// Returns the value at the given pixel of the visible window.
		/// </summary>
		public override double GetWindowBasedPixelValue(double pixelPosition)
		{
			return this.WindowMinimum + pixelPosition * (this.WindowMaximum - this.WindowMinimum) / this.SizeInPixels;
		}

		/// <summary>
		/// Returns the pixel of the given value in the whole range.
		/// </summary>
		public override double GetPosition(double valuePosition)
		{
			return this.SizeInPixels * (valuePosition - this.InternalMinimum) / (this.InternalMaximum - this.InternalMinimum);
		}

		/// <summary>
		/// Returns the pixel of the given value in the visible window.
		/// </summary>
		public override double GetWindowBasedPosition(double valuePosition)
		{
			return this.SizeInPixels * (valuePosition - this.WindowMinimum) / (this.WindowMaximum - this.WindowMinimum);
		}

		internal bool IsPointVisible(double value)
		{
			return value >= this.WindowMinimum && value <= this.WindowMaximum;
		}

		/// <summary>
		/// Rounds away the error that floating point sums leave (0.1 + 0.2 gives 0.3), keeping twelve significant digits.
		/// </summary>
		internal static double RemoveNoiseFromDoubleMath(double value)
		{
			if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
			{
				return value;
			}

			int decimals = 11 - (int)Math.Floor(Math.Log10(Math.Abs(value)));
			if (decimals < 0 || decimals > 15)
			{
				return value;
			}

			return Math.Round(value, decimals);
		}

		#endregion //Positions

		#region Arrange

		/// <summary>
		/// Takes the thumb from the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this.Thumb = this.GetTemplateChild(ThumbElementName) as AxisThumb;
		}

		private void TimelineAxis_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			RectangleGeometry clip = new RectangleGeometry();
			clip.Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height);
			this.Clip = clip;

			this.SizeInPixels = e.NewSize.Width;

			if (this.Timeline != null && this.Timeline.Initialized)
			{
				this.Timeline.SeriesChanged();
			}
		}

		/// <summary>
		/// Sets the whole range (from the data with <see cref="AutoRange"/>), the visible window and the unit, then
		/// chooses the visible entries and draws the tick marks, labels and events.
		/// </summary>
		internal override void ArrangeElements()
		{
			if (this.Timeline == null || this.Timeline.Series == null)
			{
				return;
			}

			this.SizeInPixels = this.ActualWidth;
			this.SetMinMax();

			if (this.AutoRange)
			{
				DataRange range = this.Timeline.Series.Range;
				if (range.IsEmpty)
				{
					range = this.GetEmptyAxisRange();
				}

				range = this.CalculateRounding(range);
				this.InternalMinimum = this.FindRoundedMinimum(range);
				this.InternalMaximum = this.FindRoundedMaximum(range);
			}

			double size = this.InternalMaximum - this.InternalMinimum;
			double scale = Math.Min(1, Math.Max(0, this.ScrollScale));
			double scroll = Math.Min(1, Math.Max(0, this.ScrollPosition));
			this.WindowMinimum = this.InternalMinimum + size * (1 - scale) * scroll;
			this.WindowMaximum = this.WindowMinimum + size * scale;

			this.ActualUnit = this.Unit;
			this.CalculateActualUnit(this.WindowMinimum, this.WindowMaximum);

			if (!this.IsValid)
			{
				return;
			}

			this.Timeline.Series.UpdateVisibleEntriesData();

			if (this.AxisPane != null)
			{
				this.AxisPane.ArrangeElements();
			}
		}

		/// <summary>
		/// Places the thumb over the selected time; it is hidden when there is none or <see cref="ShowThumb"/> is false.
		/// </summary>
		internal void ArrangeThumb()
		{
			AxisThumb thumb = this.Thumb;
			if (thumb == null)
			{
				return;
			}

			// mouse positions of the timeline's tools are taken in the thumb's canvas
			Canvas canvas = thumb.Parent as Canvas;
			if (this.Timeline != null && canvas != null)
			{
				this.Timeline.SetCanvas(canvas);
			}

			if (!this.ShowThumb || !this.IsValid || this.SelectedTimeValue == double.MinValue)
			{
				thumb.Visibility = Visibility.Collapsed;
				return;
			}

			thumb.Visibility = Visibility.Visible;
			thumb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			double width = double.IsNaN(thumb.Width) ? thumb.DesiredSize.Width : thumb.Width;
			double height = double.IsNaN(thumb.Height) ? thumb.DesiredSize.Height : thumb.Height;
			double canvasHeight = canvas != null ? canvas.ActualHeight : this.ActualHeight;

			thumb.Bounds = new Rect(this.GetWindowBasedPosition(this.SelectedTimeValue) - width / 2, (canvasHeight - height) / 2, width, height);
		}

		/// <summary>
		/// Returns the top left corner of the thumb in the timeline's details pane.
		/// </summary>
		internal Point GetThumbLocation()
		{
			AxisThumb thumb = this.Thumb;
			if (thumb == null)
			{
				return new Point();
			}

			Point location = new Point(Canvas.GetLeft(thumb), Canvas.GetTop(thumb));
			UIElement parent = thumb.Parent as UIElement;
			Canvas details = this.Timeline != null ? this.Timeline.DetailsCanvas : null;

			if (parent != null && details != null && details.FindCommonVisualAncestor(parent) != null)
			{
				location = parent.TransformToVisual(details).Transform(location);
			}

			return location;
		}

		#endregion //Arrange
	}
}
