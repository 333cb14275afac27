using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// A map projection: turns geographic points (X longitude, Y latitude, in degrees) into map (world)
	/// coordinates, in metres on the WGS84 equatorial sphere with Y growing southward as on the screen,
	/// and back.
	/// </summary>
	public abstract class Projection
	{
		/// <summary>Equatorial radius of the WGS84 ellipsoid, in metres.</summary>
		protected const double Radius = 6378137.0;

		/// <summary>Latitude where a Mercator map becomes square.</summary>
		protected const double MercatorLatitudeLimit = 85.0511287798066;

		protected const double DegreesToRadians = Math.PI / 180.0;

		protected Projection()
		{
			this.MinLongitude = -180;
			this.MaxLongitude = 180;
			this.MinLatitude = -90;
			this.MaxLatitude = 90;
		}

		/// <summary>Westmost longitude the projection shows.</summary>
		public double MinLongitude { get; protected set; }

		/// <summary>Eastmost longitude the projection shows.</summary>
		public double MaxLongitude { get; protected set; }

		/// <summary>Southmost latitude the projection shows.</summary>
		public double MinLatitude { get; protected set; }

		/// <summary>Northmost latitude the projection shows.</summary>
		public double MaxLatitude { get; protected set; }

		/// <summary>Projects a geographic point (degrees) to map coordinates.</summary>
		public Point ProjectToMap(Point geographic)
		{
			double latitude = Math.Max(this.MinLatitude, Math.Min(this.MaxLatitude, geographic.Y));
			Point p = this.Forward(geographic.X * DegreesToRadians, latitude * DegreesToRadians);
			return new Point(p.X, -p.Y);
		}

		/// <summary>Turns map coordinates back into a geographic point (degrees).</summary>
		public Point ProjectFromMap(Point map)
		{
			Point p = this.Inverse(map.X, -map.Y);
			return new Point(p.X / DegreesToRadians, p.Y / DegreesToRadians);
		}

		/// <summary>Easting and northing (metres) of a longitude and latitude (radians).</summary>
		protected abstract Point Forward(double longitude, double latitude);

		/// <summary>Longitude and latitude (radians) of an easting and northing (metres).</summary>
		protected abstract Point Inverse(double x, double y);

		/// <summary>
		/// Draws the graticule (meridians and parallels at a round spacing) over the part of worldRect that
		/// clipRect shows, into path.
		/// </summary>
		public void RenderGrid(Path path, Rect worldRect, Rect clipRect)
		{
			PathGeometry geometry = new PathGeometry();
			path.Data = geometry;
			Rect area = Rect.Intersect(worldRect, clipRect);
			if (area.IsEmpty || area.Width <= 0 || area.Height <= 0)
				return;

			double minLongitude = double.MaxValue, maxLongitude = double.MinValue;
			double minLatitude = double.MaxValue, maxLatitude = double.MinValue;
			const int samples = 8;
			for (int i = 0; i <= samples; i++)
			{
				for (int j = 0; j <= samples; j++)
				{
					Point g = this.ProjectFromMap(new Point(area.Left + area.Width * i / samples, area.Top + area.Height * j / samples));
					if (double.IsNaN(g.X) || double.IsNaN(g.Y))
						continue;
					minLongitude = Math.Min(minLongitude, g.X);
					maxLongitude = Math.Max(maxLongitude, g.X);
					minLatitude = Math.Min(minLatitude, g.Y);
					maxLatitude = Math.Max(maxLatitude, g.Y);
				}
			}
			minLongitude = Math.Max(minLongitude, this.MinLongitude);
			maxLongitude = Math.Min(maxLongitude, this.MaxLongitude);
			minLatitude = Math.Max(minLatitude, this.MinLatitude);
			maxLatitude = Math.Min(maxLatitude, this.MaxLatitude);
			if (minLongitude >= maxLongitude || minLatitude >= maxLatitude)
				return;

			double step = MathUtil.NiceCeiling(Math.Max(maxLongitude - minLongitude, maxLatitude - minLatitude) / samples);
			for (double longitude = Math.Ceiling(minLongitude / step) * step; longitude <= maxLongitude; longitude += step)
				AddLine(geometry, i => new Point(longitude, minLatitude + (maxLatitude - minLatitude) * i / 32), 32);
			for (double latitude = Math.Ceiling(minLatitude / step) * step; latitude <= maxLatitude; latitude += step)
				AddLine(geometry, i => new Point(minLongitude + (maxLongitude - minLongitude) * i / 32, latitude), 32);
		}

		private void AddLine(PathGeometry geometry, Func<int, Point> geographic, int segments)
		{
			List<Point> points = new List<Point>();
			for (int i = 0; i <= segments; i++)
				points.Add(this.ProjectToMap(geographic(i)));
			PathFigure figure = new PathFigure { StartPoint = points[0], IsClosed = false, IsFilled = false };
			figure.Segments.Add(new PolyLineSegment(points, true));
			geometry.Figures.Add(figure);
		}
	}
}
