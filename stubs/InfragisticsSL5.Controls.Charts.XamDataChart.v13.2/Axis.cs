// Stand-in for Infragistics' XamDataChart (outside code): the axes of a chart.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Charts
{
	/// <summary>An axis of a <see cref="XamDataChart"/>.</summary>
	public abstract class Axis
	{
		public AxisLabelSettings LabelSettings { get; set; }
	}

	/// <summary>An axis of categories: one slot per item of <see cref="ItemsSource"/>, labeled by <see cref="Label"/>.</summary>
	public class CategoryXAxis : Axis
	{
		public IEnumerable ItemsSource { get; set; }

		/// <summary>Gets or sets the label, e.g. "{Key}" (a member of the item) or "{}" (the item itself).</summary>
		public object Label { get; set; }

		internal IList<object> Items
		{
			get { return ItemsSource == null ? new List<object>() : ItemsSource.Cast<object>().ToList(); }
		}
	}

	/// <summary>An axis of numbers, whose range covers the values of the series drawn on it.</summary>
	public class NumericYAxis : Axis
	{
	}
}
