using System.Globalization;
using System.Windows.Data;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Event Span Converter
    /// </summary>
    public class SpanStringFormatConverter : IValueConverter
    {
        /// <summary>
        /// Converts from a span to a formatted string.
        /// </summary>
        /// <param name="value">Value of span.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">Span string format.</param>
        /// <param name="culture">Culture Info.</param>
        /// <returns>Returns a formatted string containing span start and end.</returns>
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Only a string array is formatted. Any other value, including null, yields an empty
            // string.
            string[] valueArray = value as string[];

            if (valueArray == null)
            {
                return string.Empty;
            }

            // Elements 0 and 1 are always read, so a shorter array throws. The format comes from
            // the parameter, e.g. "{0} - {1}" with {"Jan","Feb"} gives "Jan - Feb". CurrentCulture
            // is used rather than the culture argument.
            return string.Format(
                CultureInfo.CurrentCulture,
                parameter as string ?? "{0}",
                valueArray[0],
                valueArray[1]);
        }

        /// <summary>
        /// Converts from a formatted string back to its original values.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Returns the original values.</returns>
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the value through unchanged, with no parsing.
            return value;
        }
    }
}
