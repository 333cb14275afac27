/*
 * Adapts a TypeConverter for one type into a binding value converter. When the target is that
 * type, the value is converted from its source form; otherwise the type's value is converted to
 * the requested target type. Convert and ConvertBack share this one rule, because the direction
 * comes only from targetType.
 */
using System;
using System.Windows.Data;
using System.ComponentModel;

using Infragistics;

namespace Infragistics.Controls.Schedules
{
    internal class TypeConverterToConverter : IValueConverter
    {
        Type _type;
        TypeConverter _tc;
        internal TypeConverterToConverter(Type type, TypeConverter tc)
        {
            CoreUtilities.ValidateNotNull(type);
            CoreUtilities.ValidateNotNull(tc);
            this._type = type;
            this._tc = tc;
        }
        /// <summary>
        /// No type descriptor context is passed; the culture goes straight to the TypeConverter.
        /// </summary>
        private object ConvertHelper(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return targetType == _type ?
                    _tc.ConvertFrom(null, culture, value) :
                    _tc.ConvertTo(null, culture, value, targetType);
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ConvertHelper(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ConvertHelper(value, targetType, parameter, culture);
        }
    }
}
