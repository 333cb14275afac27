// Stand-in for Infragistics' shared base library (outside code): rectangle helpers called by the controls.
using System.Windows;

namespace Infragistics
{
	/// <summary>Rectangle helpers.</summary>
	public static class RectUtil
	{
		/// <summary>A copy of rect grown by dx on the left and right and by dy at the top and bottom.</summary>
		public static Rect Inflate(Rect rect, double dx, double dy)
		{
			return GetInflated(rect, dx, dy);
		}

		/// <summary>A copy of rect grown by dx on the left and right and by dy at the top and bottom.</summary>
		public static Rect GetInflated(this Rect rect, double dx, double dy)
		{
			if (rect.IsEmpty)
				return rect;
			double width = rect.Width + 2 * dx;
			double height = rect.Height + 2 * dy;
			if (width < 0 || height < 0)
				return new Rect(rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0, 0);
			return new Rect(rect.X - dx, rect.Y - dy, width, height);
		}

		/// <summary>Area of rect; 0 for an empty rect.</summary>
		public static double GetArea(Rect rect)
		{
			return rect.IsEmpty ? 0 : rect.Width * rect.Height;
		}

		/// <summary>Whether the two rects overlap.</summary>
		public static bool IntersectsWith(Rect a, Rect b)
		{
			return a.IntersectsWith(b);
		}

		/// <summary>Whether a wholly holds b.</summary>
		public static bool Contains(Rect a, Rect b)
		{
			return a.Contains(b);
		}

		/// <summary>Center point of rect.</summary>
		public static Point GetCenter(this Rect rect)
		{
			return new Point(rect.X + 0.5 * rect.Width, rect.Y + 0.5 * rect.Height);
		}

		/// <summary>A copy of rect.</summary>
		public static Rect Duplicate(this Rect rect)
		{
			return new Rect(rect.Location, rect.Size);
		}
	}
}
