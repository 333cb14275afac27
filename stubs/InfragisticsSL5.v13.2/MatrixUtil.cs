// Stand-in for Infragistics' shared base library (outside code): matrix helpers called by the controls.
using System.Windows;
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>Matrix helpers.</summary>
	public static class MatrixUtil
	{
		/// <summary>The inverse of matrix; the identity when matrix can't be inverted.</summary>
		public static Matrix GetInverse(this Matrix matrix)
		{
			if (!matrix.HasInverse)
				return Matrix.Identity;
			matrix.Invert();
			return matrix;
		}

		/// <summary>The bounds of rect after transforming its corners by matrix.</summary>
		public static Rect Transform(this Matrix matrix, Rect rect)
		{
			if (rect.IsEmpty)
				return rect;
			Rect result = new Rect(matrix.Transform(rect.TopLeft), matrix.Transform(rect.BottomRight));
			result.Union(matrix.Transform(rect.TopRight));
			result.Union(matrix.Transform(rect.BottomLeft));
			return result;
		}
	}
}
