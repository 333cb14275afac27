// Stand-in for Infragistics' XamDataChart (outside code): draws column, stacked column and line series over a
// category X axis and a numeric Y axis, and fills its legend.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Charts
{
	/// <summary>A chart of category series.</summary>
	public class XamDataChart : Control
	{
		private const double LeftMargin = 60, BottomMargin = 24, TopMargin = 8, RightMargin = 8;

		public static readonly DependencyProperty LegendProperty = DependencyProperty.Register(
			"Legend", typeof(LegendBase), typeof(XamDataChart), new PropertyMetadata(null, (d, e) => ((XamDataChart)d).Refresh()));

		public XamDataChart()
		{
			Axes = new ObservableCollection<Axis>();
			Series = new ObservableCollection<Series>();
			Axes.CollectionChanged += (s, e) => Refresh();
			Series.CollectionChanged += (s, e) => Refresh();
		}

		public ObservableCollection<Axis> Axes { get; private set; }
		public ObservableCollection<Series> Series { get; private set; }

		public LegendBase Legend
		{
			get { return (LegendBase)GetValue(LegendProperty); }
			set { SetValue(LegendProperty, value); }
		}

		/// <summary>The series as drawn: stacked series stand for their fragments.</summary>
		private IList<CategorySeries> Drawn
		{
			get
			{
				List<CategorySeries> drawn = new List<CategorySeries>();
				foreach (CategorySeries series in Series.OfType<CategorySeries>())
				{
					StackedColumnSeries stacked = series as StackedColumnSeries;
					if (stacked != null)
						drawn.AddRange(stacked.Fragments);
					else
						drawn.Add(series);
				}
				for (int i = 0; i < drawn.Count; i++)
				{
					drawn[i].ActualBrush = ChartPalette.Brush(i);
					drawn[i].ActualMarkerOutline = Brushes.White;
				}
				return drawn;
			}
		}

		private void Refresh()
		{
			IList<CategorySeries> drawn = Drawn;
			if (Legend != null)
				Legend.Fill(drawn.Select(s => new LegendItem { Series = s, Brush = s.ActualBrush, Title = Convert.ToString(s.Title, CultureInfo.CurrentCulture) }));
			InvalidateVisual();
		}

		protected override void OnRender(DrawingContext dc)
		{
			base.OnRender(dc);
			IList<CategorySeries> drawn = Drawn;
			CategoryXAxis xAxis = Axes.OfType<CategoryXAxis>().FirstOrDefault();
			Rect plot = new Rect(LeftMargin, TopMargin, Math.Max(0, ActualWidth - LeftMargin - RightMargin), Math.Max(0, ActualHeight - TopMargin - BottomMargin));
			if (xAxis == null || plot.Width <= 0 || plot.Height <= 0)
				return;
			IList<object> categories = xAxis.Items;
			int n = Math.Max(1, categories.Count);
			double slot = plot.Width / n;

			// range of the Y axis: 0 and every value (stacked fragments summed per category)
			List<double> values = new List<double> { 0 };
			List<StackedFragmentSeries> fragments = drawn.OfType<StackedFragmentSeries>().ToList();
			for (int i = 0; i < n; i++)
				values.Add(fragments.Sum(f => Value(f, i) ?? 0));
			foreach (CategorySeries s in drawn.Where(s => !(s is StackedFragmentSeries)))
				values.AddRange(s.Values.Where(v => v.HasValue).Select(v => v.Value));
			double min = values.Min(), max = values.Max();
			if (max == min)
				max = min + 1;
			Func<double, double> y = v => plot.Bottom - (v - min) / (max - min) * plot.Height;

			Pen axisPen = new Pen(Brushes.Gray, 1);
			dc.DrawLine(axisPen, plot.BottomLeft, plot.TopLeft);
			dc.DrawLine(axisPen, new Point(plot.Left, y(0)), new Point(plot.Right, y(0)));
			for (int t = 0; t <= 5; t++)
			{
				double v = min + (max - min) * t / 5;
				dc.DrawLine(axisPen, new Point(plot.Left - 4, y(v)), new Point(plot.Left, y(v)));
				Text(dc, v.ToString("#,##0.##", CultureInfo.CurrentCulture), new Point(plot.Left - 6, y(v)), true);
			}
			for (int i = 0; i < categories.Count; i++)
				Text(dc, MemberPath.Format(xAxis.Label, categories[i]), new Point(plot.Left + slot * (i + 0.5), plot.Bottom + 4), false);

			List<ColumnSeries> columns = drawn.OfType<ColumnSeries>().ToList();
			for (int c = 0; c < columns.Count; c++)
			{
				double width = slot * 0.8 / columns.Count;
				for (int i = 0; i < n; i++)
				{
					double? v = Value(columns[c], i);
					if (v.HasValue)
						dc.DrawRectangle(columns[c].ActualBrush, null, Bar(plot.Left + slot * (i + 0.1) + width * c, y(0), y(v.Value), width));
				}
			}
			for (int i = 0; i < n; i++)
			{
				double bottom = 0;
				foreach (StackedFragmentSeries f in fragments)
				{
					double v = Value(f, i) ?? 0;
					dc.DrawRectangle(f.ActualBrush, null, Bar(plot.Left + slot * (i + 0.1), y(bottom), y(bottom + v), slot * 0.8));
					bottom += v;
				}
			}
			foreach (LineSeries line in drawn.OfType<LineSeries>())
			{
				Pen pen = new Pen(line.ActualBrush, line.Thickness);
				Point? last = null;
				for (int i = 0; i < n; i++)
				{
					double? v = Value(line, i);
					if (!v.HasValue)
					{
						if (line.UnknownValuePlotting == UnknownValuePlotting.DontPlot)
							last = null;
						continue;
					}
					Point p = new Point(plot.Left + slot * (i + 0.5), y(v.Value));
					if (last.HasValue)
						dc.DrawLine(pen, last.Value, p);
					if (line.MarkerTemplate != null)
						dc.DrawEllipse(line.ActualBrush, new Pen(line.ActualMarkerOutline, 1), p, 4, 4);
					last = p;
				}
			}
		}

		private static double? Value(CategorySeries series, int index)
		{
			IList<double?> values = series.Values;
			return index < values.Count ? values[index] : null;
		}

		private static Rect Bar(double x, double y0, double y1, double width)
		{
			return new Rect(x, Math.Min(y0, y1), width, Math.Abs(y1 - y0));
		}

		private void Text(DrawingContext dc, string text, Point at, bool rightAligned)
		{
			FormattedText ft = new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
				new Typeface("Segoe UI"), 10, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);
			dc.DrawText(ft, rightAligned ? new Point(at.X - ft.Width, at.Y - ft.Height / 2) : new Point(at.X - ft.Width / 2, at.Y));
		}
	}
}
