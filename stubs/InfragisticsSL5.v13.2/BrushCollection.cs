// Stand-in for Infragistics' shared base library (outside code): an ordered color scale of brushes.
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>An ordered list of brushes that can also be read at fractional positions.</summary>
	public class BrushCollection : ObservableCollection<Brush>
	{
		/// <summary>
		/// The brush at a fractional position between 0 and Count - 1: solid colors next to each other are
		/// blended, other brushes are taken from the nearest position.
		/// </summary>
		public Brush this[double index]
		{
			get
			{
				if (Count == 0 || double.IsNaN(index))
					return null;
				index = MathUtil.Clamp(index, 0, Count - 1);
				int i = (int)Math.Floor(index);
				if (i == Count - 1)
					return this[i];
				double p = index - i;
				if (this[i] is SolidColorBrush && this[i + 1] is SolidColorBrush)
					return BrushUtil.GetInterpolation(this[i], p, this[i + 1], InterpolationMode.RGB);
				return this[p < 0.5 ? i : i + 1];
			}
		}
	}
}
