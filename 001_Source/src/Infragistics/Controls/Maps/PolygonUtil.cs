/*
 * Geometry helpers for polygons given as point lists: two point-in-polygon tests, a
 * bounding-rectangle overlap test, clipping to a window through Clipper, and the area-weighted
 * centroid, signed area and winding direction. Each loop pairs the last point with the first, so
 * the polygon is treated as closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Maps
{
    internal static class PolygonUtil
    {
		// returns true, if this polygon contains point, otherwise - false. 
		public static bool PolygonContainsPoint(this IList<Point> points, Point pt)
		{
			if (points == null)
				return false;

			// a polygon needs at least 3 points (the shapefile reader drops a ring's repeated closing point).

			int count = points.Count;
			if (count < 3)
				return false;

			bool result = false;

			// Even-odd ray cast: an edge toggles the result when it straddles the horizontal line
			// through pt and crosses it right of pt; the straddle check keeps the divisor nonzero.
			// For the square (0,0),(2,0),(2,2),(0,2) and pt (1,1), only the edge at x = 2 crosses
			// right of 1, so the result is true.
			for (int i = 0, j = count - 1; i < count; j = i++)
			{
				if (points[i].Y > pt.Y != points[j].Y > pt.Y &&
					pt.X < (points[j].X - points[i].X) * (pt.Y - points[i].Y) / (points[j].Y - points[i].Y) + points[i].X)
					result = !result;
			}

			return result;
		}

		internal static bool RectIntersectsRect(Rect a, Rect b)
		{
			return !(b.Right < a.Left || b.Left > a.Right || b.Bottom < a.Top || b.Top > a.Bottom);
		}

        internal static bool PolygonHoldsPoint(IList<Point> points, Point point, Rect polygonRect)
        {
            // An empty rectangle skips the quick bounding-box rejection and goes straight to the
            // edge scan.
            if (!polygonRect.IsEmpty)
            {
                var inflated = RectUtil.GetInflated(polygonRect, 0.1, 0.1);
                if (!inflated.Contains(point))
                    return false;
            }

            var result = false;

            for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
            {
                // A point on a vertex or on a horizontal or vertical edge counts as inside; points
                // on sloped edges are left to the crossing test.
                if ((point == points[i]) || (point == points[j]) ||
                    ((points[i].Y == points[j].Y) && (points[i].Y == point.Y) &&
                        (point.X >= Math.Min(points[i].X, points[j].X)) &&
                        (point.X <= Math.Max(points[i].X, points[j].X))) ||
                    ((points[i].X == points[j].X) && (points[i].X == point.X) &&
                        (point.Y >= Math.Min(points[i].Y, points[j].Y)) &&
                        (point.Y <= Math.Max(points[i].Y, points[j].Y))))
                {
                    result = true;
                    break;
                }

                if ((points[i].X >= point.X) || (points[j].X >= point.X))
                {
                    if ((points[i].Y > point.Y) != (points[j].Y > point.Y))
                    {
                        // A vertical edge gives an infinite gradient, and dividing by it makes cx
                        // equal the edge's X, so the crossing test still holds.
                        double grad = (points[j].Y - points[i].Y) / (points[j].X - points[i].X);
                        double cx = (point.Y - points[i].Y) / grad + points[i].X;
                        if (cx > point.X)
                        {
                            result = !result;
                        }
                    }
                }
            }

            return result;
        }

		public static void ClipPolygonTo(this IList<Point> points, IList<Point> list, Rect window)
		{
			ClipPolygonTo(points, list, points.GetBounds(), window);
		}

		public static void ClipPolygonTo(this IList<Point> points, IList<Point> list, Rect rect, Rect window)
		{
			Clipper cl;

			// With empty bounds the whole window is used; otherwise only sides the bounds reach
			// past get a window coordinate and the rest get NaN.
			if (rect.IsEmpty)
				cl = new Clipper(window, true) { Target = list };
			else
			{
				double x1 = rect.Left < window.Left ? window.Left : double.NaN;
				double y1 = rect.Top < window.Top ? window.Top : double.NaN;
				double x2 = rect.Right > window.Right ? window.Right : double.NaN;
				double y2 = rect.Bottom > window.Bottom ? window.Bottom : double.NaN;

				cl = new Clipper(x1, y2, x2, y1, true) { Target = list };
			}

			foreach (Point p in points)
				cl.Add(p);

			cl.Target = null;
		}

		public static Point GetPolygonCentroid(this IList<Point> points)
		{
			int count = points.Count;
			double twiceArea = 0;
			double tcx = 0;
			double tcy = 0;

			// Shoelace sums; for the square above twiceArea is 8 and tcx and tcy are both 24,
			// giving the centroid (24/24, 24/24) = (1, 1).
			for (int j = count - 1, k = 0; k < count; )
			{
				double cross = points[j].X * points[k].Y - points[k].X * points[j].Y;
				twiceArea += cross;
				tcx += (points[k].X + points[j].X) * cross;
				tcy += (points[k].Y + points[j].Y) * cross;
				j = k++;
			}

			// Zero area, from collinear points or an empty list, would divide by zero, so the
			// point-based centroid is used.
			if (twiceArea == 0)
				return points.GetCentroid();
			else
				return new Point(tcx / (3 * twiceArea), tcy / (3 * twiceArea));
		}

		// The signed area of the simple polygon described by V  
		// is |2A| = | Sum{i=1 to n} (Xi(Yi+1 - Yi-1) )|,
		// where (Xn+1, Yn+1) = (X1, Y1), and (X0, Y0) = (Xn, Yn).  
		//
		// GRG, Vol. 13, p. 374: Area of Simple Polygons
		//
		// Computes the signed area of a simple polygon having vertices
		// P[0..n-1] = {P0,...,P_{n-1}} in the anti-clockwise direction.
		//  2*area = 
		//  S{i=0...n-1} ( (Xi-X_{i-1} )(Y_{i+1} - Yi) - (Yi -Y_{i-1} )(X_{i+1} - Xi) ).
		public static double GetPolygonSignedArea(this IList<Point> C)
		{
			int n = C.Count;
			double area = 0;

			if (n > 2)
			{
				int i, j = n - 2, k = n - 1;

				for (i = 0; i < n; i++)
				{
					// The sum is twice the signed area: for the square above the terms are 0, 0, 4
					// and 4, giving 8, which GetPolygonArea halves to 4.
					area += C[k].X * (C[i].Y - C[j].Y);
					j = k;
					k = i;
				}
			}

			return area;
		}

		public static double GetPolygonArea(this IList<Point> C)
		{
			return Math.Abs(0.5 * GetPolygonSignedArea(C));
		}

		public static SweepDirection GetPolygonSweepDirection(this IList<Point> C)
		{
			// A zero or positive sum, as for the square above, reports Counterclockwise.
			return GetPolygonSignedArea(C) < 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
		}
    }
}
