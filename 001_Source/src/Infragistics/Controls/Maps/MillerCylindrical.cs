using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The Miller cylindrical projection.
	/// </summary>
	public class MillerCylindrical : Projection
	{
		/// <summary>Longitude (degrees) of the map's center.</summary>
		public double CentralMeridian { get; set; }

		protected override Point Forward(double longitude, double latitude)
		{
			return new Point(Radius * (longitude - this.CentralMeridian * DegreesToRadians), 1.25 * Radius * Math.Log(Math.Tan(Math.PI / 4 + 0.4 * latitude)));
		}

		protected override Point Inverse(double x, double y)
		{
			return new Point(x / Radius + this.CentralMeridian * DegreesToRadians, 2.5 * Math.Atan(Math.Exp(0.8 * y / Radius)) - 0.625 * Math.PI);
		}
	}
}
