/*
 * Divides a bound double by 100 for display, so 50 becomes 0.5. Zero and negative values pass
 * through unchanged. Converting back is not supported.
 */
using System;
using System.Windows.Data;

namespace Zalvovex.BrickControl.Presentation.Controls.Charts
{
    public class PercentValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The incoming value must be a boxed double, because the unboxing cast throws for any
            // other type.
            var val = (double)value;
            if(val > 0)
            {
                return val / 100;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
