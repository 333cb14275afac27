namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    using System;
    using System.Windows.Data;

    /// <summary>
    /// Convertidor
    /// </summary>
    public class AjusteTotalesConverter : IValueConverter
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
            // A null value converts to 0 rather than null, so the target always receives a double.
            double retValue = 0;

            if (value != null)
            {
                // This unboxing cast needs a boxed decimal. Any other numeric type, such as a
                // boxed double or int, throws InvalidCastException.
                retValue = System.Convert.ToDouble((decimal)value);
            }

            return retValue;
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
            decimal retValue = 0;

            if (value != null)
            {
                // The value must be a boxed double. NaN, infinities or values outside the decimal
                // range throw OverflowException. Other values keep at most 15 significant digits.
                retValue = System.Convert.ToDecimal((double)value);
            }

            return retValue;
        }
    }
}
