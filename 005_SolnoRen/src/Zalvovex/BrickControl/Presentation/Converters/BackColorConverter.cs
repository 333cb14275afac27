using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Zalvovex.BrickControl.Presentation.Converters
{
    /// <summary>
    /// Converter que convierte un hexadecimal en SolidColorBrush
    /// </summary>
    public class BackColorConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Metodo que realiza la conversion de un hexadecimal en SolidColorBrush.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new SolidColorBrush(hexToColor(System.Convert.ToString(value)));
        }

        /// <summary>
        /// Metodo que realiza la conversion de un hexadecimal en SolidColorBrush.
        /// </summary>
        /// <param name="value">valor a convertir</param>
        /// <param name="targetType">tipo tipo de dato de la propiedad que esta siendo enlazada</param>
        /// <param name="parameter">valor addicional a ser usado en la conversión</param>
        /// <param name="culture">localización</param>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new SolidColorBrush(hexToColor(value.ToString()));
        }

        /// <summary>
        /// Convierte un string de texto hexadecimal en color.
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
                return Color.FromArgb(255, 251, 237, 187);
            }
        }
    }
}
