using System;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Helper class to handle parsing DateTime and double data.
	/// </summary>
	internal static class DateTimeHelper
	{
		/// <summary>
        /// Converts a DateTime value to its double representation.
		/// </summary>
        /// <param name="dateTime">DateTime value to convert.</param>
        /// <returns>Returns the double value representing the DataTime object.</returns>
		public static double ToDouble(DateTime dateTime)
		{
			// Time values are DateTime ticks (100 ns units), so one day is 864,000,000,000.
			return dateTime.Ticks;
		}

		/// <summary>
        /// Converts a double value to its DateTime representation.
		/// </summary>
        /// <param name="value">Double value to convert.</param>
        /// <returns>Returns the DateTime value representing the double time value.</returns>
		public static DateTime FromDouble(double value)
		{
			// DateTime rejects negative ticks, so negative values clamp to DateTime.MinValue.
			if (value < 0)
            {
				value = 0;
            }

			return new DateTime((long)value);
		}
	}
}
