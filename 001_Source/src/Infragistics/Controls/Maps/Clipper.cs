using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Clips a stream of points against up to four edges of a rectangle (Sutherland-Hodgman), writing
	/// the clipped points to <see cref="Target"/>. An edge given as NaN is not clipped against. A closed
	/// clipper treats the points as a polygon (its closing edge is clipped when the target is released).
	/// </summary>
	internal class Clipper
	{
		private readonly Edge first;
		private IList<Point> target;

		public Clipper(Rect window, bool isClosed)
			: this(window.Left, window.Bottom, window.Right, window.Top, isClosed)
		{
		}

		public Clipper(double left, double bottom, double right, double top, bool isClosed)
		{
			Edge last = new Edge(this, null, 0, double.NaN, isClosed);
			last = new Edge(this, last, 3, top, isClosed);
			last = new Edge(this, last, 2, right, isClosed);
			last = new Edge(this, last, 1, bottom, isClosed);
			this.first = new Edge(this, last, 0, left, isClosed);
		}

		/// <summary>
		/// The list the clipped points go to. Setting it to null finishes the current figure.
		/// </summary>
		public IList<Point> Target
		{
			get { return this.target; }
			set
			{
				if (value == null && this.target != null)
					this.first.Close();
				this.target = value;
			}
		}

		/// <summary>Adds the next point of the figure.</summary>
		public void Add(Point point)
		{
			this.first.Add(point);
		}

		private class Edge
		{
			private readonly Clipper clipper;
			private readonly Edge next;
			private readonly int side; // 0 left, 1 bottom, 2 right, 3 top
			private readonly double value;
			private readonly bool isClosed;
			private bool hasFirst;
			private Point firstPoint;
			private Point previous;

			public Edge(Clipper clipper, Edge next, int side, double value, bool isClosed)
			{
				this.clipper = clipper;
				this.next = next;
				this.side = side;
				this.value = value;
				this.isClosed = isClosed;
			}

			public void Add(Point point)
			{
				if (this.next == null)
				{
					if (this.clipper.target != null)
						this.clipper.target.Add(point);
					return;
				}
				if (double.IsNaN(this.value))
				{
					this.next.Add(point);
					return;
				}
				if (!this.hasFirst)
				{
					this.hasFirst = true;
					this.firstPoint = point;
					if (!this.isClosed && Inside(point))
						this.next.Add(point);
				}
				else
				{
					Clip(this.previous, point);
				}
				this.previous = point;
			}

			public void Close()
			{
				if (this.next == null)
					return;
				if (this.hasFirst && this.isClosed && !double.IsNaN(this.value))
					Clip(this.previous, this.firstPoint);
				this.hasFirst = false;
				this.next.Close();
			}

			private void Clip(Point from, Point to)
			{
				bool fromInside = Inside(from);
				bool toInside = Inside(to);
				if (fromInside != toInside)
					this.next.Add(Intersection(from, to));
				if (toInside)
					this.next.Add(to);
			}

			private bool Inside(Point point)
			{
				switch (this.side)
				{
					case 0: return point.X >= this.value;
					case 1: return point.Y <= this.value;
					case 2: return point.X <= this.value;
					default: return point.Y >= this.value;
				}
			}

			private Point Intersection(Point a, Point b)
			{
				if (this.side == 0 || this.side == 2)
					return new Point(this.value, a.Y + (b.Y - a.Y) * (this.value - a.X) / (b.X - a.X));
				return new Point(a.X + (b.X - a.X) * (this.value - a.Y) / (b.Y - a.Y), this.value);
			}
		}
	}
}
