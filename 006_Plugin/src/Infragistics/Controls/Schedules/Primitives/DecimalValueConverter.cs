/*
 * Scales decimal values by a fixed factor for text display and divides typed text back by the same
 * factor. Both binding directions share one method, which picks the direction from the requested
 * target type.
 */
using System.Windows.Data;
using System.Globalization;
using Infragistics.Controls.Grids;
using System;
using Infragistics.Collections;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class DecimalValueConverter : IValueConverter
	{
		/// <summary>
		/// The factor is multiplied in when showing text and divided out when parsing. With 100, a
		/// stored 0.25 shows as "25", and typed "25" becomes 0.25.
		/// </summary>
		private decimal _toStringFactor;

		internal DecimalValueConverter(decimal toStringFactor)
		{
			_toStringFactor = toStringFactor;
		}

		private object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{			
			if (targetType == typeof(string))
			{
				if (value == null)
				{
					return null;
				}
				if (value is decimal)
				{
					var dec = (decimal)value;
					dec *= _toStringFactor;
					return dec.ToString();
				}
			}
			else if (targetType == typeof(decimal) || targetType == typeof(decimal?))
			{

				if (value == null)
				{
					return (decimal?)null;
				}
				if (value is string)
				{
					var val = value as string;
					// NumberStyles.Any accepts the culture's signs, thousands separators and
					// currency symbols. decimal.Parse throws on text it cannot read.
					return decimal.Parse(val, NumberStyles.Any, culture) / _toStringFactor;
				}
			}
			// Any other pairing of target type and value, such as an int asked for as text, yields
			// UnsetValue.
			return DependencyProperty.UnsetValue;
		}

		#region IValueConverter Members

		object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return this.Convert(value, targetType, parameter, culture);
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return this.Convert(value, targetType, parameter, culture);
		}

		#endregion
	}
}
