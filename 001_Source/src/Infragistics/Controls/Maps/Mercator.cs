using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The Mercator projection on the WGS84 ellipsoid.
	/// </summary>
	public class Mercator : Projection
	{
		/// <summary>Eccentricity of the WGS84 ellipsoid.</summary>
		private const double E = 0.0818191908426215;

		public Mercator()
		{
			this.MinLatitude = -MercatorLatitudeLimit;
			this.MaxLatitude = MercatorLatitudeLimit;
		}

		protected override Point Forward(double longitude, double latitude)
		{
			double es = E * Math.Sin(latitude);
			return new Point(Radius * longitude, Radius * Math.Log(Math.Tan(Math.PI / 4 + latitude / 2) * Math.Pow((1 - es) / (1 + es), E / 2)));
		}

		protected override Point Inverse(double x, double y)
		{
			double t = Math.Exp(-y / Radius);
			double latitude = Math.PI / 2 - 2 * Math.Atan(t);
			for (int i = 0; i < 15; i++)
			{
				double es = E * Math.Sin(latitude);
				double next = Math.PI / 2 - 2 * Math.Atan(t * Math.Pow((1 - es) / (1 + es), E / 2));
				if (Math.Abs(next - latitude) < 1e-12)
				{
					latitude = next;
					break;
				}
				latitude = next;
			}
			return new Point(x / Radius, latitude);
		}
	}
}
