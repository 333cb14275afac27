// Stand-in for the Document Toolkit's sample StringToSolidColorBrushConverter (outside code): a colour name or
// "#AARRGGBB" text into a brush of that colour.
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FirstFloor.Documents.Samples.Converters
{
    public class StringToSolidColorBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value as string;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(text));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush = value as SolidColorBrush;
            return brush == null ? null : brush.Color.ToString(culture);
        }
    }
}
