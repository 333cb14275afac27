using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The Mercator projection on a sphere (as web map tiles use).
	/// </summary>
	public class SphericalMercator : Projection
	{
		public SphericalMercator()
		{
			this.MinLatitude = -MercatorLatitudeLimit;
			this.MaxLatitude = MercatorLatitudeLimit;
		}

		protected override Point Forward(double longitude, double latitude)
		{
			return new Point(Radius * longitude, Radius * Math.Log(Math.Tan(Math.PI / 4 + latitude / 2)));
		}

		protected override Point Inverse(double x, double y)
		{
			return new Point(x / Radius, 2 * Math.Atan(Math.Exp(y / Radius)) - Math.PI / 2);
		}
	}
}
