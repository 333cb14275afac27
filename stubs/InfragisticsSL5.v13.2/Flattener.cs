// Stand-in for Infragistics' shared base library (outside code): polyline simplification.
using System;
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>Simplifies a polyline (Douglas-Peucker), keeping the vertices needed for a given tolerance.</summary>
	public static class Flattener
	{
		/// <summary>
		/// Indices of the points to keep from the polyline of count points given by x(i), y(i), so that no
		/// dropped point lies further than resolution from the simplified line. The first and last points
		/// are always kept; points with a NaN coordinate are dropped.
		/// </summary>
		public static IList<int> Flatten(int count, Func<int, double> x, Func<int, double> y, double resolution)
		{
			List<int> result = new List<int>();
			if (count <= 0)
				return result;
			Flatten(result, x, y, 0, count - 1, resolution * resolution);
			result.Add(count - 1);
			return result;
		}

		private static void Flatten(List<int> result, Func<int, double> x, Func<int, double> y, int b, int e, double e2)
		{
			if (b >= e)
				return;
			double ax = x(b), ay = y(b), dx = x(e) - ax, dy = y(e) - ay;
			double length2 = dx * dx + dy * dy;
			int k = -1;
			double max = e2;
			for (int i = b + 1; i < e; i++)
			{
				double px = x(i), py = y(i);
				if (double.IsNaN(px) || double.IsNaN(py))
					continue;
				double t = length2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((px - ax) * dx + (py - ay) * dy) / length2));
				double qx = ax + t * dx - px, qy = ay + t * dy - py;
				double distance2 = qx * qx + qy * qy;
				if (distance2 > max)
				{
					max = distance2;
					k = i;
				}
			}
			if (k == -1)
			{
				result.Add(b);
				return;
			}
			Flatten(result, x, y, b, k, e2);
			Flatten(result, x, y, k, e, e2);
		}
	}
}
