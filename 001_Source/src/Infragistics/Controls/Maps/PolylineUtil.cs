/*
 * Clips open polylines to a window through Clipper and measures their length as the sum of
 * straight segment lengths.
 */
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	internal static class PolylineUtil
	{
		public static void ClipPolylineTo(this IList<Point> points, IList<Point> list, Rect rect, Rect window)
		{
			Clipper cl;

			// Chooses the clip sides as ClipPolygonTo does, passing false to Clipper where the
			// polygon clip passes true.
			if (rect.IsEmpty)
				cl = new Clipper(window, false) { Target = list };
			else
			{
				double x1 = rect.Left < window.Left ? window.Left : double.NaN;
				double y1 = rect.Top < window.Top ? window.Top : double.NaN;
				double x2 = rect.Right > window.Right ? window.Right : double.NaN;
				double y2 = rect.Bottom > window.Bottom ? window.Bottom : double.NaN;

				cl = new Clipper(x1, y2, x2, y1, false) { Target = list };
			}

			foreach (Point p in points)
				cl.Add(p);

			cl.Target = null;
		}

        public static double GetPolylineLength(this IList<Point> points)
        {
            double result = 0.0;
            // Fewer than two points give 0; for (0,0),(3,4),(3,10) the segments are 5 and 6,
            // totalling 11.
            for (int i = 1; i < points.Count; ++i)
                result += MathUtil.Hypot(points[i].X - points[i - 1].X, points[i].Y - points[i - 1].Y);
            return result;
        }

        public static bool PolylineLengthExceeds(this IList<Point> points, double len)
        {
            double result = 0.0;
            for (int i = 1; i < points.Count; ++i)
            {
                result += MathUtil.Hypot(points[i].X - points[i - 1].X, points[i].Y - points[i - 1].Y);
                // Returns as soon as the running sum passes len, so long lines need not be walked
                // fully; a length exactly equal to len returns false.
                if (result > len)
                    return true;
            }
            return false;
        }
	}
}
