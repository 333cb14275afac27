/*
 * Converts a boxed decimal to double for a binding and a double back to decimal, returning zero in
 * either direction when the value is null.
 */
#region

using System;
using System.Globalization;
using System.Windows.Data;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class AjusteTotalesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter , CultureInfo culture)
        {
            double toRet = 0.0;

            if (value != null)
            {
                // The value must be a boxed decimal; unboxing any other type throws
                // InvalidCastException.
                toRet = System.Convert.ToDouble((decimal) value);
            }

            return toRet;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal toRet = 0;

            if (value != null)
            {
                toRet = System.Convert.ToDecimal((double) value);
            }

            return toRet;
        }
    }
}
