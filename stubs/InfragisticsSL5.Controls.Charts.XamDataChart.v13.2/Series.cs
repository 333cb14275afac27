// Stand-in for Infragistics' XamDataChart (outside code): the series a chart draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Charts
{
	/// <summary>A series of a <see cref="XamDataChart"/>.</summary>
	public abstract class Series
	{
		protected Series()
		{
			Thickness = 1;
		}

		public object Title { get; set; }
		public IEnumerable ItemsSource { get; set; }
		public double Thickness { get; set; }
		public DataTemplate MarkerTemplate { get; set; }
		public DataTemplate LegendItemBadgeTemplate { get; set; }

		/// <summary>Gets the brush the chart gave the series.</summary>
		public Brush ActualBrush { get; internal set; }

		/// <summary>Gets the outline of the series' markers.</summary>
		public Brush ActualMarkerOutline { get; internal set; }

		internal IList<object> Items
		{
			get { return ItemsSource == null ? new List<object>() : ItemsSource.Cast<object>().ToList(); }
		}
	}

	/// <summary>A series of one value per category.</summary>
	public abstract class CategorySeries : Series
	{
		public string ValueMemberPath { get; set; }
		public CategoryXAxis XAxis { get; set; }
		public NumericYAxis YAxis { get; set; }

		/// <summary>The value of each item (null where missing).</summary>
		internal IList<double?> Values
		{
			get { return Items.Select(i => MemberPath.Number(i, ValueMemberPath)).ToList(); }
		}
	}

	/// <summary>Columns, side by side with the other column series of the chart.</summary>
	public class ColumnSeries : CategorySeries
	{
	}

	/// <summary>A line through the values, with a marker on each when a marker template is set.</summary>
	public class LineSeries : CategorySeries
	{
		public UnknownValuePlotting UnknownValuePlotting { get; set; }
	}

	/// <summary>A fragment of a <see cref="StackedColumnSeries"/>: one value column of its items.</summary>
	public class StackedFragmentSeries : CategorySeries
	{
	}

	/// <summary>Event data of <see cref="StackedColumnSeries.SeriesCreated"/> (the sender is the new fragment).</summary>
	public class StackedSeriesCreatedEventArgs : EventArgs
	{
	}

	/// <summary>Columns stacked from fragments; with <see cref="AutoGenerateSeries"/> one fragment per value column of
	/// a <see cref="GroupBy"/> items source.</summary>
	public class StackedColumnSeries : CategorySeries
	{
		private readonly List<StackedFragmentSeries> series = new List<StackedFragmentSeries>();
		private IEnumerable generatedFrom;

		public bool AutoGenerateSeries { get; set; }

		/// <summary>Raised for each fragment generated (the sender is the fragment).</summary>
		public event EventHandler<StackedSeriesCreatedEventArgs> SeriesCreated;

		/// <summary>The fragments, generated from the items source the first time it is drawn.</summary>
		internal IList<StackedFragmentSeries> Fragments
		{
			get
			{
				GroupBy groupBy = ItemsSource as GroupBy;
				if (AutoGenerateSeries && groupBy != null && generatedFrom != ItemsSource)
				{
					generatedFrom = ItemsSource;
					series.Clear();
					foreach (string column in groupBy.ValueColumns)
					{
						StackedFragmentSeries fragment = new StackedFragmentSeries
						{
							ItemsSource = ItemsSource, ValueMemberPath = column, Title = column, XAxis = XAxis, YAxis = YAxis
						};
						series.Add(fragment);
						if (SeriesCreated != null)
							SeriesCreated(fragment, new StackedSeriesCreatedEventArgs());
					}
				}
				return series;
			}
		}
	}
}
