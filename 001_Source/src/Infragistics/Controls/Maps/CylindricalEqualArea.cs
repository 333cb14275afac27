using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The cylindrical equal-area projection (Lambert, Behrmann, Peters, ... by their standard parallel).
	/// </summary>
	public class CylindricalEqualArea : Projection
	{
		/// <summary>Latitude (degrees) at which the map has no distortion.</summary>
		public double StandardParallel { get; set; }

		/// <summary>Longitude (degrees) of the map's center.</summary>
		public double LongitudeOrigin { get; set; }

		protected override Point Forward(double longitude, double latitude)
		{
			double cos = Math.Cos(this.StandardParallel * DegreesToRadians);
			return new Point(Radius * (longitude - this.LongitudeOrigin * DegreesToRadians) * cos, Radius * Math.Sin(latitude) / cos);
		}

		protected override Point Inverse(double x, double y)
		{
			double cos = Math.Cos(this.StandardParallel * DegreesToRadians);
			return new Point(x / (Radius * cos) + this.LongitudeOrigin * DegreesToRadians, Math.Asin(Math.Max(-1, Math.Min(1, y * cos / Radius))));
		}
	}
}
