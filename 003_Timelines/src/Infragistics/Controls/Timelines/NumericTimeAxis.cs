using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using Infragistics.Controls.Timelines.AutomationPeers;
using System.Windows.Automation.Peers;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Axis for specifying a range values.
	/// </summary>
	public class NumericTimeAxis : TimelineAxis
	{
		private EventHandler<NumericTimeChangedEventArgs> _selectedTimeChanged;
		/// <summary>
		/// Initializes a new instance of the <see cref="NumericTimeAxis"/> class.
		/// </summary>
		public NumericTimeAxis()
		{
		}

		/// <summary>
		/// Occurs when the selected time has changed.
		/// </summary>
		public event EventHandler<NumericTimeChangedEventArgs> SelectedTimeChanged
		{
			add
			{
				EventHandler<NumericTimeChangedEventArgs> current = _selectedTimeChanged;
				EventHandler<NumericTimeChangedEventArgs> expected;
				do
				{
					expected = current;
					EventHandler<NumericTimeChangedEventArgs> updated = (EventHandler<NumericTimeChangedEventArgs>)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange<EventHandler<NumericTimeChangedEventArgs>>(ref _selectedTimeChanged, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				EventHandler<NumericTimeChangedEventArgs> current = _selectedTimeChanged;
				EventHandler<NumericTimeChangedEventArgs> expected;
				do
				{
					expected = current;
					EventHandler<NumericTimeChangedEventArgs> updated = (EventHandler<NumericTimeChangedEventArgs>)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange<EventHandler<NumericTimeChangedEventArgs>>(ref _selectedTimeChanged, updated, expected);
				}
				while (current != expected);
			}
		}

		#region SelectedTime
		/// <summary>
		/// Identifies the <see cref="SelectedTime"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedTimeProperty = DependencyProperty.Register("SelectedTime", 
			typeof(double), 
			typeof(NumericTimeAxis), 
			new PropertyMetadata(double.MinValue, new PropertyChangedCallback(OnSelectedTimeChanged)));

		/// <summary>
		/// Gets or sets the selected time.
		/// </summary>
		/// <value>The selected time.</value>
		/// <seealso cref="SelectedTimeProperty"/>
		public double SelectedTime
		{
			get
			{
				return (double)base.GetValue(SelectedTimeProperty);
			}
			set
			{
				base.SetValue(SelectedTimeProperty, value);
			}
		}

		private static void OnSelectedTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			NumericTimeAxis axis = d as NumericTimeAxis;
			axis.OnSelectedTimeChanged((double)e.NewValue);
		}

		private void OnSelectedTimeChanged(double newTime)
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

			NumericTimeChangedEventArgs handlerArgs = new NumericTimeChangedEventArgs(newTime);
			this.OnSelectedTimeChanged(handlerArgs);
		}

		/// <summary>
		/// Raises the <see cref="E:SelectedTimeChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="NumericTimeChangedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnSelectedTimeChanged(NumericTimeChangedEventArgs e)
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
		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", 
			typeof(double), 
			typeof(NumericTimeAxis), 
			new PropertyMetadata(0d, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the maximum. 
		/// </summary>
		/// <value>The maximum.</value>
		/// <seealso cref="MaximumProperty"/>
		public double Maximum
		{
			get
			{
				return (double)base.GetValue(MaximumProperty);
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
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum",
			typeof(double),
			typeof(NumericTimeAxis), 
			new PropertyMetadata(0d, new PropertyChangedCallback(RangeAxis.OnPropertyChanged)));

		/// <summary>
		/// Gets or sets the minimum.
		/// </summary>
		/// <value>The minimum.</value>
		/// <seealso cref="MinimumProperty"/>
		public double Minimum
		{
			get
			{
				return (double)base.GetValue(MinimumProperty);
			}
			set
			{
				base.SetValue(MinimumProperty, value);
			}
		}
		#endregion //Minimum

		#region ActualMinimum


		/// <summary>
		/// Gets the actual minimum visible in the thumb window.
		/// </summary>
		/// <value>The actual minimum.</value>
		public double ActualMinimum
		{
			get
			{
				return this.InternalMinimum;
			}
		}
		#endregion //ActualMinimum

		#region ActualMaximum
		/// <summary>
		/// Gets the actual maximum visible in the thumb window.
		/// </summary>
		/// <value>The actual maximum.</value>
		public double ActualMaximum
		{
			get
			{
				return this.InternalMaximum;
			}
		}
		#endregion //ActualMaximum

		#region VisibleMinimum
		/// <summary>
		/// Gets the visible minimum visible in the thumb window.
		/// </summary>
		/// <value>The visible minimum.</value>
		public double VisibleMinimum
		{
			get
			{
				return this.WindowMinimum;
			}
		}
		#endregion //VisibleMinimum

		#region VisibleMaximum
		/// <summary>
		/// Gets the visible maximum visible in the thumb window.
		/// </summary>
		/// <value>The visible maximum.</value>
		public double VisibleMaximum
		{
			get
			{
				return this.WindowMaximum;
			}
		}
		#endregion //VisibleMaximum

		#region Base class overrides
		/// <summary>
		/// Sets the Minimum and Maximum on the axis.
		/// </summary>
		protected internal override void SetMinMax()
		{
			this.InternalMinimum = this.Minimum;
			this.InternalMaximum = this.Maximum;
		}

		#region DetermineAutoInterval

		/// <summary>
		/// Automatically calculates the interval of between the data when the <see cref="TimelineAxis.Unit"/> is zero.
		/// </summary>
		/// <param name="minimum">The minimum.</param>
		/// <param name="maximum">The maximum.</param>
		/// <returns></returns>
		protected override double DetermineAutoInterval(double minimum, double maximum)
		{
			Func<double, double> Exponent = (double x) => Math.Ceiling(Math.Log(x, 10));
			Func<double, double> commonmult = (double x) => { return x / Math.Pow(10, Exponent(x) - 1); };
			double maximimumVisibleLabels = 6.4d;
			double actualWidth = Math.Max(1, this.ActualWidth);
			double labelWidth = actualWidth / 200 * maximimumVisibleLabels;

			double dif = Math.Abs(minimum - maximum);

			double calculatedUnit = Math.Pow(10, Exponent(dif));
			double workingUnit = calculatedUnit;
			while (true)
			{
				int k = (int)commonmult(workingUnit);

				switch (k)
				{
					case 5:
						workingUnit = workingUnit / 2.5;
						break;
					case 2:
					case 1:
					case 10:
						workingUnit = workingUnit / 2;
						break;
					default:
						return calculatedUnit;
				}

				workingUnit = TimelineAxis.RemoveNoiseFromDoubleMath(workingUnit);

				if (dif / workingUnit > labelWidth)
				{
					break;
				}

				calculatedUnit = workingUnit;
			}

			return calculatedUnit;
		}

		#endregion //DetermineAutoInterval

		/// <summary>
		/// Calculates the actual unit.
		/// </summary>
		/// <param name="min">The min.</param>
		/// <param name="max">The max.</param>
		protected internal override void CalculateActualUnit(double min, double max)
		{
			if (this.AutoRange || this.Unit == 0)
			{
				this.ActualUnit = this.DetermineAutoInterval(min, max);
			}
		}
		#endregion //Base class overrides

		#region Internal Properties
		internal override DataType DataType
		{
			get { return Controls.Timelines.DataType.Numeric; }
		}

		internal override double SelectedTimeValue
		{
			get
			{
				if (this.SelectedTime == double.MinValue)
				{
					return double.MinValue;
				}
				return this.SelectedTime;
			}
			set
			{
				this.SelectedTime = value;
			}
		}
		#endregion

		#region GetEmptyAxisRange
		internal override DataRange GetEmptyAxisRange()
		{
			return new DataRange(0, 100);
		}
		#endregion //GetEmptyAxisRange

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
				val = TimelineAxis.RemoveNoiseFromDoubleMath(val + interval))
			{
				if (iterations++ > max)
				{
					string message = global::SR.GetString("Error_NumericTimeAxis_Intervals");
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


		private static double GetNextPosition(
			double current,
			bool forward,
			bool alignToInterval,
			double interval)
		{
			double newValue = current;
			if (alignToInterval == false)
			{
				double dir = forward ? -1 : 1;
				newValue = TimelineAxis.RemoveNoiseFromDoubleMath(current + TimelineAxis.RemoveNoiseFromDoubleMath(dir * interval));
			}
			else
			{
				if (forward)
				{
					newValue = TimelineAxis.RemoveNoiseFromDoubleMath(TimelineAxis.RemoveNoiseFromDoubleMath(Math.Ceiling(current / interval)) * interval);
				}
				else
				{
					newValue = TimelineAxis.RemoveNoiseFromDoubleMath(TimelineAxis.RemoveNoiseFromDoubleMath(Math.Floor(current / interval)) * interval);
				}
			}

			return newValue;
		}

		#endregion //GetIntervals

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
			double zeroPosition = this.GetWindowBasedPosition(0);
			foreach (StripeGroup stripeGroup in this.Stripes)
			{
				double stripeInterval = double.IsNaN(stripeGroup.Width) || stripeGroup.Width == 0 ?
					this.ActualUnit :
					stripeGroup.Width;

				double widthModifier = Math.Abs(this.GetWindowBasedPosition(stripeInterval) - zeroPosition);

				foreach (double t in this.GetStripeIntervals(stripeGroup))
				{
					double tdValue = t;
					double newTd = tdValue + stripeGroup.UnitOffset;
					double ptNew = this.GetWindowBasedPosition(newTd);

					ptNew += widthModifier;
					if (ptNew < 0 || newTd > this.WindowMaximum)
					{
						continue;
					}

					Stripe stripe = new Stripe();

					stripe.StripeValue = newTd;
					stripe.ActualUnit = stripeInterval;

					stripe.Fill = stripeGroup.Fill;
					stripe.Stroke = stripeGroup.Stroke;
					stripe.StrokeThickness = stripeGroup.StrokeThickness;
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
			return new NumericTimeAxisAutomationPeer(this);
		}

		#endregion //OnCreateAutomationPeer

		#region Private methods
		private IEnumerable<double> GetStripeIntervals(StripeGroup stripeGroup)
		{
			double size = stripeGroup.Unit != 0 ? stripeGroup.Unit : (2 * this.ActualUnit);
			return this.GetIntervals(size);
		}
		#endregion //PrivateMethods
	}
}
