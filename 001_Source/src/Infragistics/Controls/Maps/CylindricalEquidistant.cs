using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The equidistant cylindrical projection (equirectangular, plate carrée, Miller's 37/43/50).
	/// </summary>
	public class CylindricalEquidistant : Projection
	{
		/// <summary>Latitude (degrees) at which the map has no distortion.</summary>
		public double StandardParallel { get; set; }

		/// <summary>Longitude (degrees) of the map's center.</summary>
		public double CentralMeridian { get; set; }

		protected override Point Forward(double longitude, double latitude)
		{
			double cos = Math.Cos(this.StandardParallel * DegreesToRadians);
			return new Point(Radius * (longitude - this.CentralMeridian * DegreesToRadians) * cos, Radius * latitude);
		}

		protected override Point Inverse(double x, double y)
		{
			double cos = Math.Cos(this.StandardParallel * DegreesToRadians);
			return new Point(x / (Radius * cos) + this.CentralMeridian * DegreesToRadians, y / Radius);
		}
	}
}
