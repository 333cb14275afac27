using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Infragistics.Controls.Maps;
using Infragistics.Controls;
using Infragistics;
using System.Linq;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Maps values using statistical distribution.
	/// </summary>
	public sealed class DistributionScale : ValueScale
	{

		protected override void OnMinimumValueChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		protected override void OnMaximumValueChanged(DependencyPropertyChangedEventArgs e)
		{
		}

		protected override void OnValueStopCountChanged(DependencyPropertyChangedEventArgs e)
		{
			if (!this.ignoreValueStopCountChanged && this.Layer != null)
			{
				DoAutoRange();
			}
		}

		bool ignoreValueStopCountChanged;
		protected override void OnValueStopsChanged(DependencyPropertyChangedEventArgs e)
		{
			// propogate the count and fire changed events
			ignoreValueStopCountChanged = true;
			this.ValueStopCount = this.ValueStops != null ? this.ValueStops.Count : 0;
			ignoreValueStopCountChanged = false;
			this.OnMapScaleChanged(new MapValueScaleChangedEventArgs());
		}

		internal override double GetUnscaledValue(double v)
		{
			int index = (int)Math.Floor(MathUtil.Clamp(v, 0, 1) * (ValueStops.Count - 1));
			return ValueStops[index];
		}

		internal override double GetScaledValue(double v)
		{
			if (double.IsNaN(v) || double.IsInfinity(v))
			{
				return v;
			}
			if (this.ValueStops == null || this.ValueStopCount <= 2)
			{
				return 0;
			}
			int index = ArrayUtil.InsertionIndex(this.ValueStops, v);

			if (index >= this.ValueStops.Count)
			{
				return 1;
			}
			if (index <= 0)
			{
				return 0;
			}

			if (index > 0 && v < this.ValueStops[index] || index == this.ValueStops.Count - 1)
			{
				--index;
			}
			return (double)index / (ValueStopCount - 2);
		}

		internal override Brush GetScaledBrush(double v, BrushCollection brushes)
		{
			Brush result = null;
			if (brushes == null || this.ValueStops == null || this.ValueStops.Count < 2)
			{
				return null;
			}

			if (this.ValueStops.Count > brushes.Count)
			{
				result = brushes[GetScaledValue(v) * (brushes.Count - 1)];
			}
			else
			{
				int index = ArrayUtil.InsertionIndex(this.ValueStops, v);
				index = Math.Max(0, Math.Min(index, this.ValueStops.Count - 1));

				if (index > 0 && v < this.ValueStops[index])
				{
					--index;
				}

				result = brushes[index % brushes.Count];
			}
			return result;
		}


		/// <summary>
		/// Recalculates auto-range.
		/// </summary>
		public override bool DoAutoRange()
		{
			MapLayer layer = this.Layer;
			if (IsAutoRange && layer != null)
			{
				List<double> list = new List<double>();

				foreach (MapElement pt in layer.Elements)
				{
					double v = pt.Value;
					if (!double.IsNaN(v) && !double.IsInfinity(v))
					{
						list.Add(v);
					}
				}

				if (list.Count == 0)
				{
					return false;
				}

				list.Sort();

				double min = list.First();
				double max = list.Last();

				List<double> histogramValues = new List<double>() { list[0] };
				List<int> histogram = new List<int> { 1 };
				for (int i = 1; i < list.Count; i++)
				{
					if (list[i] == histogramValues.Last())
					{
						++histogram[histogramValues.Count - 1];
					}
					else
					{
						histogramValues.Add(list[i]);
						histogram.Add(1);
					}
				}

				if (histogram.Count == 1) // all elements have same values
				{
					return false;
				}


				// convert the histogram to a cumulative histogram
				for (int i = 1; i < histogram.Count; ++i)
				{
					histogram[i] = histogram[i] + histogram[i - 1];
				}

				DoubleCollection result = new DoubleCollection();

				// interpolate the histogram into ValueStopCount 
				int count = ValueStopCount - 1;
				result.Add(histogramValues[0]);
				for (int i = 1; i < count; ++i)
				{
					double percent = (double)i / count;
					double index = Math.Round(histogram[0] + percent * (histogram.Last() - histogram.First()));
					int vIndex = ArrayUtil.InsertionIndex(histogram, (int)index);
					result.Add(histogramValues[vIndex]);
				}
				result.Add(max);

				if (min == max)
				{
					return false;
				}

				ignoreMinimumValueChanged = true;
				ignoreMaximumValueChanged = true;
				ignoreValueStopsChanged = true;
				this.MinimumValue = min;
				this.MaximumValue = max;
				this.ValueStops = result;
				ignoreMinimumValueChanged = false;
				ignoreMaximumValueChanged = false;
				ignoreValueStopsChanged = false;

				this.OnMapScaleChanged(new MapValueScaleChangedEventArgs());
				return true;
			}
			return false;
		}
	}
}
