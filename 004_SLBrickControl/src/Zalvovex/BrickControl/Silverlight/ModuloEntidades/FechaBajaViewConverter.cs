namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    using System;
    using System.Windows.Data;

    /// <summary>
    /// Convertidor
    /// </summary>
    public class FechaBajaViewConverter : IValueConverter
    {
        /// <summary>
        /// Metodo de conversion
        /// </summary>
        /// <param name="value">Valor a convertir</param>
        /// <param name="targetType">Tipo de valor a convertir</param>
        /// <param name="parameter">Parametro de entrada</param>
        /// <param name="culture">Informacion de cultura</param>
        /// <returns>Valor convertido</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing needs a DateTime. A null value throws NullReferenceException instead of
            // returning an empty string.
            DateTime dateValue = (DateTime)value;

            // The literal is parsed with the current culture, and 01/01/0001 reads the same
            // day-first or month-first. Only that exact date at midnight is hidden; the same day
            // with a time of day still displays.
            if (dateValue != DateTime.Parse("01/01/0001"))
            {
                // The short date format follows the current thread culture, not the culture
                // parameter.
                return dateValue.ToShortDateString();
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Metodo de convertion inversa
        /// </summary>
        /// <param name="value">Valor a convertir</param>
        /// <param name="targetType">Tipo de valor a convertir</param>
        /// <param name="parameter">Parametro de entrada</param>
        /// <param name="culture">Informacion de cultura</param>
        /// <returns>Valor convertido</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Convertidor para la edición del campo Fecha Baja del Trabajador
    /// </summary>
    public class FechaBajaEditConverter : IValueConverter
    {
        /// <summary>
        /// Metodo de conversion
        /// </summary>
        /// <param name="value">Valor a convertir</param>
        /// <param name="targetType">Tipo de valor a convertir</param>
        /// <param name="parameter">Parametro de entrada</param>
        /// <param name="culture">Informacion de cultura</param>
        /// <returns>Valor convertido</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime dateValue = (DateTime)value;

            // A date equal to 01/01/0001 is returned as DateTime.MinValue. Any other date passes
            // through with its time of day.
            return dateValue == DateTime.Parse("01/01/0001") ? DateTime.MinValue : dateValue;
        }

        /// <summary>
        /// Metodo de convertion inversa
        /// </summary>
        /// <param name="value">Valor a convertir</param>
        /// <param name="targetType">Tipo de valor a convertir</param>
        /// <param name="parameter">Parametro de entrada</param>
        /// <param name="culture">Informacion de cultura</param>
        /// <returns>Valor convertido</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null maps to DateTime.MinValue. Formatting to a short date and parsing it back drops
            // the time of day, and both steps use the current culture.
            return value == null ? DateTime.MinValue : DateTime.Parse(((DateTime)value).ToShortDateString());
        }
    }
}
