/*
 * Converts data values to a 0 to 1 position along a logarithmic curve and back, for colouring map
 * elements. Values are first normalized against MinimumValue and MaximumValue, then bent by the
 * curve 1 + (Base − 1)·t, whose logarithm in Base is taken. GetUnscaledValue is the exact inverse
 * of GetScaledValue, and both rely on logBase, which is kept in step with Base. DoAutoRange can
 * reset the range from the layer's element values and raises a scale-changed notification when it
 * does.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Maps
{
	public sealed class LogarithmicScale : ValueScale
	{
		/// <summary>
		/// Defaults to 10; every change passes through OnBaseChanged, which validates it and
		/// refreshes logBase.
		/// </summary>
		public static readonly DependencyProperty BaseProperty = DependencyProperty.Register("Base", typeof(double), typeof(ValueScale), new PropertyMetadata(10.0, OnBaseChanged));

		/// <summary>
		/// Natural logarithm of Base, cached so both conversions can use it without recomputing it.
		/// </summary>
		private double logBase;

		public LogarithmicScale()
		{
			// The flags are raised around the default assignments and cleared afterwards, the same
			// pattern DoAutoRange uses when it sets the range itself.
			ignoreMinimumValueChanged = true;
			ignoreMaximumValueChanged = true;
			MinimumValue = 1;
			MaximumValue = 10;
			logBase = Math.Log(Base);
			ignoreMinimumValueChanged = false;
			ignoreMaximumValueChanged = false;
		}

		public double Base
		{
			get { return (double)GetValue(BaseProperty); }
			set { SetValue(BaseProperty, value); }
		}

		private static void OnBaseChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			double newValue = (double)e.NewValue;
			// NaN, +infinity and anything at or below 1 are undone by writing the old value back;
			// that write re-enters this handler with a valid value, which recomputes logBase and
			// raises the change.
			if (double.IsNaN(newValue) || double.IsPositiveInfinity(newValue) || newValue <= 1)
			{
				(d as LogarithmicScale).Base = (double)e.OldValue;
			}
			else
			{
				(d as LogarithmicScale).logBase = Math.Log(newValue);
				(d as LogarithmicScale).OnMapScaleChanged(new MapValueScaleChangedEventArgs());
			}
		}

		internal override double GetUnscaledValue(double v)
		{
			// Math.Pow(Math.E, v·ln B) equals B^v, so (B^v − 1)/(B − 1) undoes the curve and the
			// result is mapped linearly into the range. Example: B=10, v=0.5, range 1..10 gives
			// (3.162 − 1)/9 ≈ 0.240, then 1 + 0.240·9 ≈ 3.16.
			double v1 = (Math.Pow(Math.E, v * logBase) - 1) / (Base - 1);
			return MinimumValue + v1 * (MaximumValue - MinimumValue);
		}

		internal override double GetScaledValue(double v)
		{
			// NaN and infinities are returned unchanged rather than clamped.
			if (double.IsNaN(v) || double.IsInfinity(v))
			{
				return v;
			}
			// The value is normalized to t in 0..1 and then mapped through log_B(1 + (B − 1)·t),
			// which keeps 0→0 and 1→1. Example: B=10, range 1..10, v=5.5 gives t=0.5, 1+4.5=5.5,
			// log10 5.5 ≈ 0.740.
			double v1 = MathUtil.Clamp((v - MinimumValue) / (MaximumValue - MinimumValue), 0, 1);
			return MathUtil.Clamp(Math.Log(1 + (Base - 1) * v1) / logBase, 0, 1);
		}

		internal override Brush GetScaledBrush(double v, BrushCollection brushes)
		{
			// Scaling by Count − 1 means the maximum selects the last brush; the fractional
			// position goes to the collection's double indexer.
			return brushes[GetScaledValue(v) * (brushes.Count - 1)];
		}

		protected override void OnValueStopsChanged(DependencyPropertyChangedEventArgs e)
		{
			OnMapScaleChanged(new MapValueScaleChangedEventArgs());
		}

		protected override void OnValueStopCountChanged(DependencyPropertyChangedEventArgs e)
		{
			OnMapScaleChanged(new MapValueScaleChangedEventArgs());
		}

		public override bool DoAutoRange()
		{
			var layer = Layer;
			// Returns true only when the range actually changed. No finite values, or all values
			// equal, leave the range untouched.
			if (layer == null || IsAutoRange == false)
			{
				return false;
			}
			double min = double.PositiveInfinity;
			double max = double.NegativeInfinity;
			double v;
			foreach (var e in layer.Elements)
			{
				v = e.Value;
				if (double.IsNaN(v) == false && double.IsInfinity(v) == false)
				{
					min = Math.Min(min, v);
					max = Math.Max(max, v);
				}
			}
			if (double.IsInfinity(min) == false && double.IsInfinity(max) == false && min != max)
			{
				if (min != MinimumValue || max != MaximumValue)
				{
					ignoreMinimumValueChanged = true;
					ignoreMaximumValueChanged = true;
					MinimumValue = min;
					MaximumValue = max;
					ignoreMinimumValueChanged = false;
					ignoreMaximumValueChanged = false;
					OnMapScaleChanged(new MapValueScaleChangedEventArgs());
					return true;
				}
			}
			return false;
		}
	}
}
