/*
 * Turns a bound value's text into a SolidColorBrush by reading it as an eight-digit ARGB hex
 * string, with or without a leading '#'. Both binding directions return a brush, and any text that
 * fails to parse gives a fixed fallback color.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace SlBrickControl.GridManager.ColumnBackColor
{
    public class BackColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new SolidColorBrush(hexToColor(value.ToString()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new SolidColorBrush(hexToColor(value.ToString()));
        }

        /// <summary>
        /// Strips every '#' and reads four two-character hex pairs in the order alpha, red, green,
        /// blue. For example, "#80FF0000" gives alpha 128, red 255, green 0 and blue 0. Characters
        /// after the eighth are ignored.
        /// </summary>
        private Color hexToColor(string hexValue)
        {
            try
            {
               hexValue = hexValue.Replace("#", "");
                byte a = System.Convert.ToByte(hexValue.Substring(0, 2), 16);
                byte r = System.Convert.ToByte(hexValue.Substring(2, 2), 16);
                byte g = System.Convert.ToByte(hexValue.Substring(4, 2), 16);
                byte b = System.Convert.ToByte(hexValue.Substring(6, 2), 16);
                return Color.FromArgb(a, r, g, b);
            }
            catch
            {
                // Reached when the text is shorter than eight characters or holds a pair that is
                // not hex. The fallback color is fully opaque (alpha 255).
                return Color.FromArgb(System.Convert.ToByte(255), System.Convert.ToByte(251), System.Convert.ToByte(237), System.Convert.ToByte(187));
            }
        }
    }
}
