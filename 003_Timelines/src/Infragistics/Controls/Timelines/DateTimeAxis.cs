using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using Infragistics.Controls.Timelines;
using System.Windows.Data;
using Infragistics.Controls.Timelines.AutomationPeers;
using System.Windows.Automation.Peers;
using Infragistics;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Axis for specifying <see cref="DateTime"/> ranges.
	/// </summary>
	public class DateTimeAxis : TimelineAxis
	{
		#region Members

		private EventHandler<DateTimeChangedEventArgs> _selectedTimeChanged;
		private DateTimeUnitType _actualUnitType;

		#endregion //Members

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DateTimeAxis"/> class.
		/// </summary>
		public DateTimeAxis()
		{
		}
		#endregion //Constructors

		#region Events

		/// <summary>
		/// Occurs when the selected time has changed.
		/// </summary>
		public event EventHandler<DateTimeChangedEventArgs> SelectedTimeChanged
		{
			add
			{
				EventHandler<DateTimeChangedEventArgs> current = _selectedTimeChanged;
				EventHandler<DateTimeChangedEventArgs> expected;
				do
				{
					expected = current;
					EventHandler<DateTimeChangedEventArgs> updated = (EventHandler<DateTimeChangedEventArgs>)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<EventHandler<DateTimeChangedEventArgs>>(ref _selectedTimeChanged, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				EventHandler<DateTimeChangedEventArgs> current = _selectedTimeChanged;
				EventHandler<DateTimeChangedEventArgs> expected;
				do
				{
					expected = current;
					EventHandler<DateTimeChangedEventArgs> updated = (EventHandler<DateTimeChangedEventArgs>)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<EventHandler<DateTimeChangedEventArgs>>(ref _selectedTimeChanged, updated, expected);
				}
				while (current != expected);
			}
		}

		#endregion //Events

		#region Public Properties

		#region SelectedTime
		/// <summary>
		/// Identifies the <see cref="SelectedTime"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register("SelectedTime", typeof(DateTime), typeof(DateTimeAxis), new PropertyMetadata(DateTime.MinValue, new PropertyChangedCallback(OnSelectedTimeChanged)));

		/// <summary>
		/// Gets or sets the selected time.
		/// </summary>
		/// <value>The selected time.</value>
		/// <seealso cref="SelectedTimeProperty"/>
		[TypeConverter(typeof(DateTimeConverter))]
		public DateTime SelectedTime
		{
			get
			{
				return (DateTime)base.GetValue(SelectedTimeProperty);
			}
			set
			{
				base.SetValue(SelectedTimeProperty, value);
			}
		}

		private static void OnSelectedTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DateTimeAxis axis = d as DateTimeAxis;
			axis.OnSelectedTimeChanged((DateTime)e.NewValue);
		}

		private void OnSelectedTimeChanged(DateTime newTime)
		{
			if (this.Timeline == null || this.SuspendPropertyUpdates)
			{
				return;
			}
			
			if (this.Timeline.Initialized)
			{
				this.ArrangeThumb();
				this.Timeline.ArrangeDetails();
			}

			DateTimeChangedEventArgs handlerArgs = new DateTimeChangedEventArgs(newTime);
			this.OnSelectedTimeChanged(handlerArgs);
		}

		/// <summary>
		/// Raises the <see cref="E:SelectedTimeChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="DateTimeChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnSelectedTimeChanged(DateTimeChangedEventArgs e)
		{
			if (this._selectedTimeChanged != null)
			{
				this._selectedTimeChanged(this, e);
			}
		}

		#endregion //SelectedTime

		#region Maximum
		/// <summary>
		/// Identifies the <see cref="Maximum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(DateTime), typeof(DateTimeAxis), new PropertyMetadata(DateTime.MinValue, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the maximum.
		/// </summary>
		/// <value>The maximum.</value>
		/// <seealso cref="MaximumProperty"/>
		[TypeConverter(typeof(DateTimeConverter))]
		public DateTime Maximum
		{
			get
			{
				return (DateTime)base.GetValue(MaximumProperty);
			}
			set
			{
				base.SetValue(MaximumProperty, value);
			}
		}
		#endregion //Maximum

		#region Minimum
		/// <summary>
		/// Identifies the <see cref="Minimum"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(DateTime), typeof(DateTimeAxis), new PropertyMetadata(DateTime.MinValue, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the minimum.
		/// </summary>
		/// <value>The minimum.</value>
		/// <seealso cref="MinimumProperty"/>
		[TypeConverter(typeof(DateTimeConverter))]
		public DateTime Minimum
		{
			get
			{
				return (DateTime)base.GetValue(MinimumProperty);
			}
			set
			{
				base.SetValue(MinimumProperty, value);
			}
		}
		#endregion //Minimum

		#region UnitType
		/// <summary>
		/// Identifies the <see cref="UnitType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty UnitTypeProperty = DependencyProperty.Register("UnitType", typeof(DateTimeUnitType), typeof(DateTimeAxis), new PropertyMetadata(DateTimeUnitType.Auto, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the unit type.
		/// </summary>
		/// <value>The type of the unit.</value>
		/// <seealso cref="UnitTypeProperty"/>
		public DateTimeUnitType UnitType
		{
			get
			{
				return (DateTimeUnitType)base.GetValue(UnitTypeProperty);
			}
			set
			{
				base.SetValue(UnitTypeProperty, value);
			}
		}
		#endregion //UnitType

		#region ActualUnitType

		/// <summary>
		/// Gets the actual unit type of the SelectedTime increment.
		/// </summary>
		/// <value>The type of the actual unit.</value>
		public DateTimeUnitType ActualUnitType
		{
			get { return _actualUnitType; }
			private set { _actualUnitType = value; }
		}

		#endregion //ActualUnitType

		#region ActualMinimum
		/// <summary>
		/// Gets the actual minimum visible in the thumb window.
		/// </summary>
		/// <value>The actual minimum.</value>
		public DateTime ActualMinimum
		{
			get
			{
				return DateTimeHelper.FromDouble(this.InternalMinimum);
			}
		}
		#endregion //ActualMinimum

		#region ActualMaximum
		/// <summary>
		/// Gets the actual maximum visible in the thumb window.
		/// </summary>
		/// <value>The actual maximum.</value>
		public DateTime ActualMaximum
		{
			get
			{
				return DateTimeHelper.FromDouble(this.InternalMaximum);
			}
		}
		#endregion //ActualMaximum

		#region VisibleMinimum
		/// <summary>
		/// Gets the visible minimum visible in the thumb window.
		/// </summary>
		/// <value>The visible minimum.</value>
		public DateTime VisibleMinimum
		{
			get
			{
				return DateTimeHelper.FromDouble(this.WindowMinimum);
			}
		}
		#endregion //VisibleMinimum

		#region VisibleMaximum
		/// <summary>
		/// Gets the visible maximum visible in the thumb window.
		/// </summary>
		/// <value>The visible maximum.</value>
		public DateTime VisibleMaximum
		{
			get
			{
				return DateTimeHelper.FromDouble(this.WindowMaximum);
			}
		}
		#endregion //VisibleMaximum
		#endregion //Public Properties

		#region Internal Properties

		#region DataType
		internal override DataType DataType
		{
			get
			{
				return DataType.DateTime;
			}
		}
		#endregion //DataType 

		#region SelectedTimeValue
		internal override double SelectedTimeValue
		{
			get
			{
				if (this.SelectedTime == DateTime.MinValue)
				{
					return double.MinValue;
				}
				return DateTimeHelper.ToDouble(this.SelectedTime);
			}

			set
			{
				this.SelectedTime = DateTimeHelper.FromDouble(value);
			}
		}
		#endregion //SelectedTimeValue 

		#endregion //Internal Properties

		#region Base Class Overrides

		#region SetDataTypeInfo
		/// <summary>
		/// Called to set any extra information for the AxisLabel.
		/// </summary>
		/// <param name="axisLabel">The axis label.</param>
		protected internal override void SetDataTypeInfo(AxisLabel axisLabel)
		{
			base.SetDataTypeInfo(axisLabel);
			axisLabel.DateTimeUnitType = this.ActualUnitType;
		}
		#endregion //SetDataTypeInfo

		#region SetMinMax

		/// <summary>
		/// Sets the Minimum and Maximum on the axis.
		/// </summary>
		protected internal override void SetMinMax()
		{
			this.InternalMinimum = DateTimeHelper.ToDouble(this.Minimum);
			this.InternalMaximum = DateTimeHelper.ToDouble(this.Maximum);
		}

		#endregion //SetMinMax 

		#region DetermineAutoInterval

		/// <summary>
		/// Automatically calculates the interval of between the data when the <see cref="TimelineAxis.Unit"/> is zero.
		/// </summary>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <returns></returns>
		protected override double DetermineAutoInterval(double minimum, double maximum)
		{
			return this.CalculateDateTimeInterval(minimum, maximum, out _actualUnitType);
		}

		#endregion //DetermineAutoInterval
		#region GetEmptyAxisRange

		/// <summary>
		/// Gets a range to use when there are no series with data.
		/// </summary>
		/// <returns>A range.</returns>
		internal override DataRange GetEmptyAxisRange()
		{
			DateTime now = DateTime.Now;
			return new DataRange(DateTimeHelper.ToDouble(now.AddDays(-1)),
				DateTimeHelper.ToDouble(DateTime.Now.AddDays(1)));
		}
		#endregion //GetEmptyAxisRange

		#region FindRoundedMaximum

		internal override double FindRoundedMaximum(DataRange range)
		{
			if (this.AutoRange)
			{
				double calculatedUnit = this.DetermineAutoInterval(range.Minimum, range.Maximum);
				double addition =
					GetNextPosition(range.Maximum, false, calculatedUnit, _actualUnitType);
				return addition;
			}

			return this.InternalMaximum;
		}

		#endregion //FindRoundedMaximum

		#region FindRoundedMinimum

		internal override double FindRoundedMinimum(DataRange range)
		{
			if (this.AutoRange)
			{
				double calculatedUnit = this.DetermineAutoInterval(range.Minimum, range.Maximum);
				double subtraction =
					GetNextPosition(range.Minimum, false, calculatedUnit, _actualUnitType);

				return range.Minimum - (subtraction - range.Minimum);
			}

			return this.InternalMinimum;
		}

		#endregion //FindRoundedMinimum

		#region CalculateDateTimeInterval
		private double CalculateDateTimeInterval(
			double minimum,
			double maximum,
			out DateTimeUnitType type)
		{
			DateTime minimumDate = DateTimeHelper.FromDouble(minimum);
			DateTime maximumDate = DateTimeHelper.FromDouble(maximum);

			TimeSpan dif = maximumDate.Subtract(minimumDate);

			double maximimumVisibleLabels = 6.4d;
			double actualWidth = Math.Max(1, this.ActualWidth);

			double pixelRatio = actualWidth / (2000 / maximimumVisibleLabels);

			dif = new TimeSpan((long)(dif.Ticks / pixelRatio));
			double totalminutes = dif.TotalMinutes;
			double ms;
			double totalseconds;
			if (totalminutes <= 1)
			{
				ms = dif.TotalMilliseconds;

				if (ms <= 10)
				{
					type = DateTimeUnitType.Milliseconds;
					return 1;
				}
				if (ms <= 50)
				{
					type = DateTimeUnitType.Milliseconds;
					return 4;
				}
				if (ms <= 200)
				{
					type = DateTimeUnitType.Milliseconds;
					return 20;
				}
				if (ms <= 500)
				{
					type = DateTimeUnitType.Milliseconds;
					return 50;
				}

				totalseconds = dif.TotalSeconds;
				if (totalseconds <= 7)
				{
					type = DateTimeUnitType.Seconds;
					return 1;
				}
				if (totalseconds <= 15)
				{
					type = DateTimeUnitType.Seconds;
					return 2;
				}
				if (totalseconds <= 30)
				{
					type = DateTimeUnitType.Seconds;
					return 5;
				}
				if (totalseconds <= 60)
				{
					type = DateTimeUnitType.Seconds;
					return 10;
				}
			}
			else
			{
				if (totalminutes <= 2)
				{
					type = DateTimeUnitType.Seconds;
					return 20;
				}
				if (totalminutes <= 3)
				{
					type = DateTimeUnitType.Seconds;
					return 30;
				}
				if (totalminutes <= 10)
				{
					type = DateTimeUnitType.Minutes;
					return 1;
				}
				if (totalminutes <= 20)
				{
					type = DateTimeUnitType.Minutes;
					return 2;
				}
				if (totalminutes <= (1 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Minutes;
					return 5;
				}
				if (totalminutes <= (2 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Minutes;
					return 10;
				}
				if (totalminutes <= (3 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Minutes;
					return 30;
				}
				if (totalminutes <= (12 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Hours;
					return 1;
				}
				if (totalminutes <= (1 * 24 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Hours;
					return 4;
				}
				if (totalminutes <= (2 * 24 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Hours;
					return 6;
				}
				if (totalminutes <= (3 * 24 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Hours;
					return 12;
				}
				if (totalminutes <= (10 * 24 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Days;
					return 1;
				}
				if (totalminutes <= (20 * 24 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Days;
					return 2;
				}
				if (totalminutes <= (30 * 24 * 60) /* # hours */)
				{
					type = DateTimeUnitType.Days;
					return 3;
				}
				if (totalminutes <= (61 * 24 * 60))
				{
					type = DateTimeUnitType.Weeks;
					return 1;
				}
				if (totalminutes <= (152.5 * 24 * 60))
				{
					type = DateTimeUnitType.Weeks;
					return 2;
				}
				if (totalminutes <= (366 * 24 * 60))
				{
					type = DateTimeUnitType.Months;
					return 1;
				}
				if (totalminutes <= (2 * 366 * 24 * 60))
				{
					type = DateTimeUnitType.Months;
					return 3;
				}
				if (totalminutes <= (4 * 366 * 24 * 60))
				{
					type = DateTimeUnitType.Months;
					return 6;
				}
			}

			type = DateTimeUnitType.Years;
			double years = totalminutes / 60 / 24 / 365;
			if (years < 5)
				return 1;
			if (years < 10)
				return 2;
			return Math.Floor(years / 5);
		}
		#endregion //CalculateDateTimeInterval

		#region GetIntervals

		internal override IEnumerable<double> GetIntervals(double interval)
		{
			List<double> intervals = new List<double>();
			if (this.SizeInPixels == 0) return intervals;

			double max = Math.Max(100, this.SizeInPixels / 5);
			int iterations = 0;
			for (
				double val = this.InternalMinimum;
				val <= this.InternalMaximum;
				val = GetNextPosition(val, false, interval, this.ActualUnitType))
			{
				if (iterations++ > max)
				{
					string message = global::SR.GetString("Error_DateTimeAxis_Intervals");
					ArgumentException ex = new ArgumentException(message);

					if (this.Timeline == null)
					{
						break;
					}

					this.Timeline.ErrorMessage(ex);
					break;
				}

				intervals.Add(val);
			}

			return intervals;
		}

		internal static double GetNextPosition(
			double current,
			bool alignToInterval,
			double interval,
			DateTimeUnitType intervalType)
		{
			double newValue = current;

			DateTime val = DateTimeHelper.FromDouble(current);
			TimeSpan diff = new TimeSpan(0);

			switch (intervalType)
			{
				case DateTimeUnitType.Days:
					diff = TimeSpan.FromDays(interval);
					break;
				case DateTimeUnitType.Hours:
					diff = TimeSpan.FromHours(interval);
					break;
				case DateTimeUnitType.Milliseconds:
					diff = TimeSpan.FromMilliseconds(interval);
					break;
				case DateTimeUnitType.Seconds:
					diff = TimeSpan.FromSeconds(interval);
					break;
				case DateTimeUnitType.Minutes:
					diff = TimeSpan.FromMinutes(interval);
					break;
				case DateTimeUnitType.Weeks:
					diff = TimeSpan.FromDays(7 * interval);
					break;

				case DateTimeUnitType.Months:
					//handle DateTime.DaysInMonth by temporarily moving to the end of a month
					bool wasMonthEnd = false;

					//if we're at the end of the current month mark for endmonth move
					if (val.Day == DateTime.DaysInMonth(val.Year, val.Month))
					{
						wasMonthEnd = true;
					}

					int daysInMonth = DateTime.DaysInMonth(val.Year, val.Month);

					#region Direction Logic
					//We need to calculate when the ticks will render as 0 in order to properly handle
					//the 'end of month' case. The IEEE floating point standard has problems with
					//work in values like 1.9999999999999923 so rounding is necessary. 
					val = val.AddMonths((int)Math.Floor(interval));
					diff = TimeSpan.FromDays(daysInMonth * (interval - Math.Floor(interval)));

					//date offset is in days * daysInMonth so we can't just do the 
					//same subtraction logic. we need to recalc the days this time since days land in diff,
					//not the time offset from val
					if (wasMonthEnd && diff.Ticks == 0)
					{
						daysInMonth = DateTime.DaysInMonth(val.Year, val.Month);
						val = val.AddDays(daysInMonth - val.Day); //completes the 'end of month' move
					}

					#endregion //Direction Logic				
					break;
				case DateTimeUnitType.Years:
					val = val.AddYears((int)Math.Floor(interval));
					diff = TimeSpan.FromDays(365 * (interval - Math.Floor(interval)));
					break;
			}

			newValue = DateTimeHelper.ToDouble(val.Add(diff));
			if (alignToInterval)
			{
				newValue = AlignIntervalStart(newValue, interval, intervalType);
			}

			return newValue;
		}

		private static double AlignIntervalStart(double start, double intervalSize, DateTimeUnitType type)
		{
			if (type == DateTimeUnitType.Auto)
			{
				return start;
			}

			//We want to align the specified date in relation to the beginning of the current interval
			//(e.g. when using days, if our position would be in the but it is currently at 1/2 way through
			//the day we want to go backwards to align at the day mark).
			DateTime begin = DateTimeHelper.FromDouble(start);

			if (intervalSize > 0 && intervalSize != 1 && 
				type == DateTimeUnitType.Months && 
				intervalSize <= 12 && intervalSize > 1)

			{
				//Allow us to handle only uneven divisions of months, which are broken down in arbitrary sizes
				//that don't land on neat intervals (e.g. 5 months per division). Everything else should assume that
				//the intervals have lined up on a divisible bounday.

				//When using months, we have to start from the beginning of a year since there's no
				//way that restricting the month of the initial date will span correctly (e.g. 5 month
				//blocks don't correctly align to start on October, just March or May - a subsequent year
				//may still occur in March, but not in May).
				DateTime alignedStart = begin;

				for (DateTime date = new DateTime(begin.Year, 1, 1, 0, 0, 0);
					date < begin;
					date = date.AddMonths((int)intervalSize))
				{
					alignedStart = date;
				}

				begin = alignedStart;
				return DateTimeHelper.ToDouble(begin);
			}

			//We have an easier time outside of uneven months because every other category is a pure division of a single
			//larger unit (e.g. 15 minutes out of 60 minutes). We can restrict the starting interval to currentInterval + interval otherwise.
			int startYear;
			int startMonth;
			int startDay;
			int startHour;
			int startMinute;
			int startSecond;
			int startMs;
			switch (type)
			{
				case DateTimeUnitType.Years:
					startYear = (int)((int)(begin.Year / intervalSize) * intervalSize);
					if (startYear <= 0)
					{
						startYear = 1;
					}
					begin = new DateTime(startYear, 1, 1, 0, 0, 0);
					break;
				case DateTimeUnitType.Months:
					startMonth = (int)((int)(begin.Month / intervalSize) * intervalSize);
					if (startMonth <= 0)
					{
						startMonth = 1;
					}
					begin = new DateTime(begin.Year, startMonth, 1, 0, 0, 0);
					break;
				case DateTimeUnitType.Days:
					startDay = (int)((int)(begin.Day / intervalSize) * intervalSize);
					if (startDay <= 0)
					{
						startDay = 1;
					}
					begin = new DateTime(begin.Year, begin.Month, startDay, 0, 0, 0);
					break;
				case DateTimeUnitType.Hours:
					startHour = (int)((int)(begin.Hour / intervalSize) * intervalSize);
					begin = new DateTime(begin.Year, begin.Month, begin.Day, startHour, 0, 0);
					break;
				case DateTimeUnitType.Minutes:
					startMinute = (int)((int)(begin.Minute / intervalSize) * intervalSize);
					begin = new DateTime(begin.Year, begin.Month, begin.Day, begin.Hour, startMinute, 0);
					break;
				case DateTimeUnitType.Seconds:
					startSecond = (int)((int)(begin.Second / intervalSize) * intervalSize);
					begin = new DateTime(begin.Year, begin.Month, begin.Day, begin.Hour,
						begin.Minute, startSecond, 0);
					break;
				case DateTimeUnitType.Milliseconds:
					startMs = (int)((int)(begin.Millisecond / intervalSize) * intervalSize);
					begin = new DateTime(begin.Year, begin.Month, begin.Day, begin.Hour,
						begin.Minute, begin.Second, startMs);
					break;
				case DateTimeUnitType.Weeks:
					begin = begin.AddDays(-(int)begin.DayOfWeek);
					begin = new DateTime(begin.Year, begin.Month, begin.Day, 0, 0, 0);
					break;
			}

			return DateTimeHelper.ToDouble(begin);
		}
		#endregion //GetIntervals

		#region CalculateRounding
		
		/// <summary>
		/// Called to calculate the padding around the min and max values.
		/// </summary>
		/// <param name="range"></param>
		/// <returns></returns>
		protected internal override DataRange CalculateRounding(DataRange range)
		{
			double min = range.Minimum;
			double max = range.Maximum;

			double diff = Math.Abs(max - min);

			if (diff == 0)
			{
				diff = TimeSpan.FromHours(1).Ticks;
				if (min - diff > 0)
				{
					min -= diff;
					max += diff;
				}
				else
				{
					max += diff;
				}
			}
			return new DataRange(min, max);
		}

		#endregion //CalculateRounding 

		#region CalculateActualUnit

		/// <summary>
		/// Calculates the actual unit.
		/// </summary>
		/// <param name="min">The min.</param>
		/// <param name="max">The max.</param>
		protected internal override void CalculateActualUnit(double min, double max)
		{
			if (this.AutoRange || this.Unit == 0 || this.UnitType == DateTimeUnitType.Auto)
			{
				this.ActualUnit = this.DetermineAutoInterval(min, max);
			}
			else
			{
				this.DetermineAutoInterval(this.InternalMinimum, this.InternalMaximum); //sets the actualtype on the basis of length, in any case
				if (this.UnitType != DateTimeUnitType.Auto)
				{
					this.ActualUnitType = this.UnitType;
				}
			}
		}
		#endregion //CalculateActualUnit	

		#region ValidateRange
		internal override bool ValidateRange()
		{
			if (this.Parent == null)
			{
				return true;
			}

			if (!this.AutoRange && this.Minimum >= this.Maximum)
			{
				string message = global::SR.GetString("Error_If_AutoRange_False");
				ArgumentException ex = new ArgumentException(message);
				this.Timeline.ErrorMessage(ex);
				return false;
			}

			return true;
		}
		#endregion //ValidateRange

		#region DrawStripes
		internal override void DrawStripes()
		{
			this.Timeline.Scene.StripesPanel.Children.Clear();
			double maxposition = this.GetWindowBasedPosition(this.WindowMaximum);
			foreach (StripeGroup stripeGroup in this.Stripes)
			{
				double stripeInterval = double.IsNaN(stripeGroup.Width) || stripeGroup.Width == 0 ?
					this.ActualUnit :
					stripeGroup.Width;

				foreach (double t in this.GetStripeIntervals(stripeGroup))
				{
					double tdValue = t;
					double ptCurrent = this.GetWindowBasedPosition(tdValue);

					double newTd = DateTimeAxis.GetNextPosition(tdValue, false, stripeInterval, this.ActualUnitType);
					double ptNew = this.GetWindowBasedPosition(newTd);
					double ptDif = ptNew - ptCurrent;
					// Get stripe's position within an interval
					double tdDifOrig = newTd - tdValue;

					// Apply offset
					double ptDifModifier = ptDif * stripeGroup.UnitOffset;
					ptCurrent = ptCurrent + ptDifModifier;

					//modify actual pixel length based on stripe width
					ptDif = ptDif * stripeInterval;

					ptNew = ptCurrent + ptDif;

					if (ptNew < 0 || ptCurrent > maxposition)
					{
						continue;
					}

					Stripe stripe = new Stripe();
					stripe.StripeValue = tdValue + (tdDifOrig * stripeGroup.UnitOffset);
					stripe.ActualUnit = tdDifOrig;

					stripe.SetBinding(StripeBase.FillProperty, new Binding("Fill") { Source = stripeGroup });
					stripe.SetBinding(StripeBase.StrokeProperty, new Binding("Stroke") { Source = stripeGroup });
					stripe.SetBinding(StripeBase.StrokeThicknessProperty, new Binding("StrokeThickness") { Source = stripeGroup });
					if (stripeGroup.Style != null)
					{
						stripe.Style = stripeGroup.Style;
					}

					this.Timeline.Scene.StripesPanel.Children.Add(stripe);
				}
			}
		}
		#endregion //DrawStripes 
		
		#region OnCreateAutomationPeer

		/// <summary>
		/// Returns class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> subclass to call the appropriate set of methods in the derived class.
		/// </summary>
		/// <returns>The class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> subclass.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new DateTimeAxisAutomationPeer(this);
		}

		#endregion //OnCreateAutomationPeer

		#region Private Methods

		private IEnumerable<double> GetStripeIntervals(StripeGroup stripeGroup)
		{
			double size = stripeGroup.Unit != 0 ? stripeGroup.Unit : (2 * this.ActualUnit);
			return this.GetIntervals(size);
		}
		#endregion //PrivateMethods

		#endregion //Base Class Overrides
	}

	#region Supporting Classes
	#region DateTimeChangedEventArgs

	/// <summary>
	/// The argument that accompanies the SelectedTimeChanged event.
	/// </summary>
	/// <seealso cref=" DateTimeAxis.SelectedTimeChanged" />
	public class DateTimeChangedEventArgs : EventArgs
	{
		private DateTime _newTime;

		/// <summary>
		/// Initializes a new instance of the <see cref="DateTimeChangedEventArgs"/> class.
		/// </summary>
		/// <param name="newTime">The new time.</param>
		public DateTimeChangedEventArgs(DateTime newTime)
		{
			this.NewTime = newTime;
		}

		/// <summary>
		/// Gets or sets the new time.
		/// </summary>
		/// <value>The new time.</value>
		public DateTime NewTime
		{
			get { return this._newTime; }
			set { this._newTime = value; }
		}
	}
	#endregion //DateTimeChangedEventArgs
	#endregion //Supporting Classes
}
