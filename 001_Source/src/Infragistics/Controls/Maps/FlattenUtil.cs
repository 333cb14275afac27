using System;
using System.Windows;
using System.Collections.Generic;
	
namespace Infragistics.Controls.Maps
{
	class FlattenUtil
	{
		#region Private Members

		#region _indecies
		private static IList<Int32> _indecies = new List<Int32>();
		
		#endregion // end _indecies

		#endregion // Private Members

		#region Public Methods

		/// <summary>
		/// Flattens source into destination, keeping only points needed to stay within
		/// flatteningError of the original path. A null destination returns without doing anything.
		/// A source with fewer than 2 points leaves destination cleared and empty.
		/// </summary>
		public static void FlattenTo( IList<Point> source, IList<Point> destination, Double flatteningError )
		{
			if( null == destination )
				return;

			destination.Clear();

			// work with a 2-point polyline as if it is a 3-point one, with second point being invalid
            if (source.Count >= 2)
			{
				// Flatten compares squared distances, so the tolerance is squared to match. An
				// error of 0.5 becomes 0.25.
				FlattenUtil.Flatten(source, _indecies, 0, source.Count - 1, flatteningError * flatteningError);

				// support 2-point polylines !!!
				// flatten returns polyline casted to indecies, which always include the last one
				// if polyline is 2 points source.Count - 1 is index of the second point, which is not included !!!
				_indecies.Add(source.Count - 1);

				// Indices come out ascending, so destination keeps the source order.
				foreach (int index in _indecies)
					destination.Add(source[index]);

				// The list is static and shared by every call, so it must be emptied before the
				// next call.
				_indecies.Clear();
			}
		}

		/// <summary>
		/// Recursive split on the point farthest from the chord between b and e. Emits b and the
		/// kept interior indices in ascending order, but never e. The caller or the next segment
		/// supplies the end index.
		/// </summary>
		private static IList<int> Flatten(IList<Point> points, IList<int> result, int b, int e, Double E2)
		{
			// A single index emits itself. A reversed range emits nothing.
			if (b >= e)
			{
				if (b == e)
					result.Add(b);

				return result;
			}

			// distance from the point to segment
			// consider segment going from A0 to A1
			// find point B on line containing the segment, such that B - A0 | A0 - A1
			// if B is outside of the segment, then distance = min((B - A0), (B - A1)) :: (B - A0) = |A0 - B|
			// else if B is inside segment, then distance = |A - C|




			Double a = points[b].X;
			Double b_ = points[b].Y;
			Double c = points[e].X;
			Double d = points[e].Y;
			Int32 k = -1;
			// Starting at E2 means only points at or beyond the tolerance can be picked. The ">="
			// also lets the later of two equal candidates win.
			Double maxDistance = E2;
			Double squaredSegmentLength = HypotSquared(c - a, d - b_);
			// A zero-length chord has no direction, so distance is measured to the endpoint
			// itself.
			if (squaredSegmentLength == 0)
			{
				// degenerate case A0 - A1 == 0
				// do not skip zero length segment,
				// for segments we may not ignore adjacent points being equal
				// !!!
				for (int i = b + 1; i < e; i++)
				{
					Double x = points[i].X;
					Double y = points[i].Y;

					// if point is not valid !!!
					if (Double.IsNaN(x) || Double.IsNaN(y))
						continue;

					Double distance = HypotSquared(c - points[i].X, d - points[i].Y);

					if (distance >= maxDistance)
					{
						maxDistance = distance;
						k = i;
					}
				}
			}
			else
			{
				Double abx = c - a;
				Double aby = d - b_;
								
				for (int i = b + 1; i < e; i++)
				{
					Double x = points[i].X;
					Double y = points[i].Y;

					// if point is not valid !!!
					if (Double.IsNaN(x) || Double.IsNaN(y))
						continue;

					Double distance = Double.NaN;
					Double bix = x - a;
					Double biy = y - b_;
					// The dot product of the chord and the vector to the point gives where the
					// point projects along the chord. A value of zero or less means it falls
					// before the start.
					Double bib = abx * bix + aby * biy;
					if (bib <= 0)
					{
						distance = FlattenUtil.HypotSquared(a - x, b_ - y);
					}
					else
					{
						
						Double ab = abx * abx + aby * aby;
						// When the projection is past the chord length, the end point is the
						// nearest.
						if (ab <= bib)
						{
							distance = FlattenUtil.HypotSquared(c - x, d - y);
						}
						else
						{
							// Example: start (0,0), end (10,0), point (4,3). Then bib is 40, ab is
							// 100 and weight is 0.4, so the foot is (4,0) and the squared distance
							// is 9.
							Double weight = bib / ab;
							distance = FlattenUtil.HypotSquared(a + weight * abx - x, b_ + weight * aby - y);
						}
					}

					if (distance >= maxDistance)
					{
						maxDistance = distance;
						k = i;
					}
				}
			}

			// No point reached the tolerance, so the chord replaces every interior point.
			if( k == -1 )
			{
				result.Add( b );
			}
			else
			{
				// k is emitted once, by the second call, because the first call never emits its
				// own end index.
				FlattenUtil.Flatten( points, result, b, k, E2 );
				FlattenUtil.Flatten( points, result, k, e, E2 );
			}

			return result;
		}

		/// <summary>
		/// Faster version of Math.Hypot(a, b). Returns squared value of result.
		/// </summary>
		/// <param name="a">The a.</param>
		/// <param name="b">The b.</param>
		public static Double HypotSquared(Double a, Double b)
		{
			// Squared distances keep the same order as real distances, so comparisons can skip the
			// square root.
			return a * a + b * b;
		}
		#endregion // Public Methods
	}
}
