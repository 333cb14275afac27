// Stand-in for Infragistics' shared base library (outside code): numeric helpers called by the controls.
using System;

namespace Infragistics
{
	/// <summary>Numeric helpers.</summary>
	public static class MathUtil
	{
		/// <summary>The golden ratio, used for default aspect ratios.</summary>
		public const double PHI = 1.6180339887498948482;

		/// <summary>Length of the hypotenuse of a right triangle with sides x and y.</summary>
		public static double Hypot(double x, double y)
		{
			return Math.Sqrt(x * x + y * y);
		}

		/// <summary>Limits value to the range [minimum, maximum].</summary>
		public static double Clamp(double value, double minimum, double maximum)
		{
			return Math.Min(maximum, Math.Max(minimum, value));
		}

		/// <summary>Smallest number of the form {1, 2, 5} * 10^n that is not less than value.</summary>
		public static double NiceCeiling(double value)
		{
			if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value))
				return value;
			double magnitude = Math.Pow(10, Math.Floor(Math.Log10(value)));
			double fraction = value / magnitude;
			double nice = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
			return nice * magnitude;
		}

		/// <summary>Number of the form {1, 2, 5} * 10^n nearest to value.</summary>
		public static double NiceRound(double value)
		{
			if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value))
				return value;
			double magnitude = Math.Pow(10, Math.Floor(Math.Log10(value)));
			double fraction = value / magnitude;
			double nice = fraction < 1.5 ? 1 : fraction < 3 ? 2 : fraction < 7 ? 5 : 10;
			return nice * magnitude;
		}
	}
}
