using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Static internal class implementing extension methods for List of Point.
	/// </summary>
	internal static class PointCollectionUtil
	{
		/// <summary>
		/// Flattens a List of Point based on a tolerance. Returns the flattened Points to a passed list.
		/// </summary>
		/// <param name="points">The list of points.</param>
		/// <param name="list">The list to fill with the results of flattening.</param>
		/// <param name="E">The maximum perpendicular displacement of the flattened line's interpolated vertices from the actual vertices (in projected units).</param>
		public static void FlattenTo(this IList<Point> points, IList<Point> list, double E)
		{
			if (list == null)
			{
				return;
			}

			// The list is cleared first so that it holds only this result. With fewer than two
			// points it stays empty.
			list.Clear();

			if (points.Count >= 2)
			{
				// Flatten returns indices into points, and the matching points are copied in that
				// order.
				IList<int> indicesToUse = Flattener.Flatten(points.Count, i => points[i].X, i => points[i].Y, E);
				foreach (int index in indicesToUse)
				{
					list.Add(points[index]);
				}
			}
		}


		/// <summary>
		/// Gets a bounding rectangle for the Points in the collection.
		/// </summary>
		/// <param name="points">The points to check.</param>
		/// <returns>A Rect that enclosed the passed points.</returns>
		public static Rect GetBounds(this IEnumerable<Point> points)
		{
			double minX = double.PositiveInfinity;
			double minY = double.PositiveInfinity;
			double maxX = double.NegativeInfinity;
			double maxY = double.NegativeInfinity;
			foreach (var pt in points)
			{
				minX = Math.Min(minX, pt.X);
				minY = Math.Min(minY, pt.Y);
				maxX = Math.Max(maxX, pt.X);
				maxY = Math.Max(maxY, pt.Y);
			}

			// With no points the limits stay infinite, so Rect.Empty is returned.
			if (double.IsInfinity(minX) ||
				double.IsInfinity(minY) ||
				double.IsInfinity(minY) ||
				double.IsInfinity(maxY))
			{
				return Rect.Empty;
			}

			// A single point gives a rectangle with zero width and height.
			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		/// Gets centroid point (average of all X and Y coordinates) for given set of points.
		/// </summary>
		/// <param name="points">List of points.</param>
		/// <returns>Point defining as a centroid.</returns>
		public static Point GetCentroid(this IEnumerable<Point> points)
		{
			double sumX = 0;
			double sumY = 0;
			double count = 0;
			foreach (Point p in points)
			{
				sumX += p.X;
				sumY += p.Y;
				count += 1;
			}
			// With no points count is zero, so both coordinates are NaN. Example: (0,0) and (2,4)
			// give (1,2).
			return new Point(sumX / count, sumY / count);
		}
	}
}
