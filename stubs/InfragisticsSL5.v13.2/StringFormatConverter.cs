// Stand-in for Infragistics' shared base library (outside code): formats a bound value with the format given as parameter.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics
{
    /// <summary>
    /// Formats the value with the composite format given as the converter parameter ("{0}" when none).
    /// </summary>
    public class StringFormatConverter : IValueConverter
    {
        /// <summary>
        /// Formats the value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string format = parameter as string;
            if (string.IsNullOrEmpty(format))
            {
                format = "{0}";
            }

            return string.Format(culture ?? CultureInfo.CurrentCulture, format, value);
        }

        /// <summary>
        /// Returns the value unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
