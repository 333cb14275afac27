// Stand-in for Infragistics' XamDataChart (outside code): a pie of the items' values, with exploding slices and an
// item legend.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Controls.Charts
{
	/// <summary>A pie chart: one slice per item, sized by <see cref="ValueMemberPath"/>, named by <see cref="LabelMemberPath"/>.</summary>
	public class XamPieChart : Control
	{
		public static readonly DependencyProperty LegendProperty = DependencyProperty.Register(
			"Legend", typeof(LegendBase), typeof(XamPieChart), new PropertyMetadata(null, (d, e) => ((XamPieChart)d).Refresh()));

		private IEnumerable itemsSource;
		private string labelMemberPath, valueMemberPath;
		private readonly HashSet<int> exploded = new HashSet<int>();

		public event EventHandler<SliceClickEventArgs> SliceClick;

		public IEnumerable ItemsSource { get { return itemsSource; } set { itemsSource = value; exploded.Clear(); Refresh(); } }
		public string LabelMemberPath { get { return labelMemberPath; } set { labelMemberPath = value; Refresh(); } }
		public string ValueMemberPath { get { return valueMemberPath; } set { valueMemberPath = value; Refresh(); } }

		public LegendBase Legend
		{
			get { return (LegendBase)GetValue(LegendProperty); }
			set { SetValue(LegendProperty, value); }
		}

		private IList<object> Items
		{
			get { return itemsSource == null ? new List<object>() : itemsSource.Cast<object>().Where(i => i != null).ToList(); }
		}

		private void Refresh()
		{
			IList<object> items = Items;
			if (Legend != null)
				Legend.Fill(items.Select((item, i) => new LegendItem
				{
					Brush = ChartPalette.Brush(i), Title = Convert.ToString(MemberPath.Read(item, LabelMemberPath), CultureInfo.CurrentCulture)
				}));
			InvalidateVisual();
		}

		/// <summary>The start and sweep angle (degrees) of each slice.</summary>
		private IList<Tuple<double, double>> Angles(IList<object> items)
		{
			List<double> values = items.Select(i => Math.Max(0, MemberPath.Number(i, ValueMemberPath) ?? 0)).ToList();
			double total = values.Sum();
			List<Tuple<double, double>> angles = new List<Tuple<double, double>>();
			double start = -90;
			foreach (double v in values)
			{
				double sweep = total > 0 ? v / total * 360 : 0;
				angles.Add(Tuple.Create(start, sweep));
				start += sweep;
			}
			return angles;
		}

		private Point Center { get { return new Point(ActualWidth / 2, ActualHeight / 2); } }
		private double Radius { get { return Math.Max(0, Math.Min(ActualWidth, ActualHeight) / 2 - 12); } }

		private static Point OnCircle(Point center, double radius, double degrees)
		{
			double r = degrees * Math.PI / 180;
			return new Point(center.X + radius * Math.Cos(r), center.Y + radius * Math.Sin(r));
		}

		protected override void OnRender(DrawingContext dc)
		{
			base.OnRender(dc);
			dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, ActualWidth, ActualHeight));
			IList<object> items = Items;
			IList<Tuple<double, double>> angles = Angles(items);
			for (int i = 0; i < items.Count; i++)
			{
				double start = angles[i].Item1, sweep = angles[i].Item2;
				if (sweep <= 0)
					continue;
				Point center = exploded.Contains(i) ? OnCircle(Center, 10, start + sweep / 2) : Center;
				Brush brush = ChartPalette.Brush(i);
				if (sweep >= 360)
				{
					dc.DrawEllipse(brush, null, center, Radius, Radius);
					continue;
				}
				StreamGeometry slice = new StreamGeometry();
				using (StreamGeometryContext g = slice.Open())
				{
					g.BeginFigure(center, true, true);
					g.LineTo(OnCircle(center, Radius, start), true, false);
					g.ArcTo(OnCircle(center, Radius, start + sweep), new Size(Radius, Radius), 0, sweep > 180, SweepDirection.Clockwise, true, false);
				}
				dc.DrawGeometry(brush, new Pen(Brushes.White, 1), slice);
			}
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			Point p = e.GetPosition(this);
			Vector v = p - Center;
			if (v.Length > Radius + 10)
				return;
			double degrees = Math.Atan2(v.Y, v.X) * 180 / Math.PI;
			IList<object> items = Items;
			IList<Tuple<double, double>> angles = Angles(items);
			for (int i = 0; i < items.Count; i++)
			{
				double from = angles[i].Item1, rel = ((degrees - from) % 360 + 360) % 360;
				if (angles[i].Item2 > 0 && rel < angles[i].Item2)
				{
					SliceClickEventArgs args = new SliceClickEventArgs(exploded.Contains(i));
					if (SliceClick != null)
						SliceClick(this, args);
					if (args.IsExploded) exploded.Add(i); else exploded.Remove(i);
					InvalidateVisual();
					return;
				}
			}
		}
	}
}
