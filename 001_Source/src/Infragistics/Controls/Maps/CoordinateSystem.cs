using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The coordinate system a data source's points are in: projected coordinates (easting, northing in
	/// metres) of a <see cref="Projection"/>, or geographic degrees when it has none.
	/// </summary>
	public class CoordinateSystem
	{
		/// <summary>The projection the source points are in; null for longitude and latitude.</summary>
		public Projection Projection { get; set; }

		/// <summary>The geographic point (X longitude, Y latitude, degrees) of a source point.</summary>
		public Point Unproject(Point point)
		{
			if (this.Projection == null)
				return point;
			return this.Projection.ProjectFromMap(new Point(point.X, -point.Y));
		}
	}
}
