using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The oblique Mercator projection on a sphere: a Mercator map of the globe turned so that its central
	/// line is the great circle through (0°, 0°) inclined 45° to the equator (pole at 45°N, 90°W).
	/// </summary>
	public class ObliqueMercator : Projection
	{
		private const double PoleLatitude = 45 * DegreesToRadians;
		private const double PoleLongitude = -90 * DegreesToRadians;

		protected override Point Forward(double longitude, double latitude)
		{
			double dl = longitude - PoleLongitude;
			double sinLatitude = Math.Sin(latitude) * Math.Sin(PoleLatitude) + Math.Cos(latitude) * Math.Cos(PoleLatitude) * Math.Cos(dl);
			double obliqueLatitude = Math.Asin(Math.Max(-1, Math.Min(1, sinLatitude)));
			double obliqueLongitude = Math.Atan2(Math.Cos(latitude) * Math.Sin(dl),
				Math.Sin(PoleLatitude) * Math.Cos(latitude) * Math.Cos(dl) - Math.Cos(PoleLatitude) * Math.Sin(latitude));
			double limit = MercatorLatitudeLimit * DegreesToRadians;
			obliqueLatitude = Math.Max(-limit, Math.Min(limit, obliqueLatitude));
			return new Point(Radius * obliqueLongitude, Radius * Math.Log(Math.Tan(Math.PI / 4 + obliqueLatitude / 2)));
		}

		protected override Point Inverse(double x, double y)
		{
			double obliqueLongitude = x / Radius;
			double obliqueLatitude = 2 * Math.Atan(Math.Exp(y / Radius)) - Math.PI / 2;
			double sinLatitude = Math.Sin(obliqueLatitude) * Math.Sin(PoleLatitude) - Math.Cos(obliqueLatitude) * Math.Cos(PoleLatitude) * Math.Cos(obliqueLongitude);
			double latitude = Math.Asin(Math.Max(-1, Math.Min(1, sinLatitude)));
			double dl = Math.Atan2(Math.Cos(obliqueLatitude) * Math.Sin(obliqueLongitude),
				Math.Sin(PoleLatitude) * Math.Cos(obliqueLatitude) * Math.Cos(obliqueLongitude) + Math.Cos(PoleLatitude) * Math.Sin(obliqueLatitude));
			double longitude = PoleLongitude + dl;
			if (longitude < -Math.PI) longitude += 2 * Math.PI;
			if (longitude > Math.PI) longitude -= 2 * Math.PI;
			return new Point(longitude, latitude);
		}
	}
}
