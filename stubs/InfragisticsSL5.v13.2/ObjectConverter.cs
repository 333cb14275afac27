// Stand-in for Infragistics' shared base library (outside code): lets XAML set an object-typed property from text.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics
{
    /// <summary>
    /// Converts text written in XAML to the value of a property typed <see cref="object"/>: the text itself.
    /// </summary>
    public class ObjectConverter : TypeConverter
    {
        /// <summary>
        /// Text can be converted.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Returns the text as the value.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return value;
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
