using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// A generic collection of <see cref="UltraUnit"/> objects.
    /// </summary>
    [TypeConverter(typeof(LinearUnitCollection.Converter))]
    public class LinearUnitCollection : List<UltraUnit>
    {      
        /// <summary>
        /// Creates an instance of this collection
        /// </summary>
        public LinearUnitCollection()
            : base()
        {
        }

        /// <summary>
        /// This is a custom converter that will create a <see cref="LinearUnitCollection"/> from the enum values specified.
        /// </summary>
        public class Converter : TypeConverter
        {
            /// <summary>
            /// Returns whether the type converter can convert an object from the specified type to the type of this converter.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                // Only strings are accepted here; any other source type is left to the base
                // converter.
                if (sourceType == typeof(string))
                    return true;

                return base.CanConvertFrom(context, sourceType);
            }

            /// <summary>
            /// Converts from the specified type to the type of this converter.
            /// </summary>
            /// <remarks>
            /// The parameter should be a set of space separated enum values of type <see cref="LinearUnitType"/>.
            /// </remarks>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value is string)
                {
                    LinearUnitCollection results = new LinearUnitCollection();
                    try
                    {
                        string text = value as string;

                        // wrap in a try/catch because the string may specify an invalid enum.
                        foreach (string s in text.Split(' '))
                        {
                            // Names match case-insensitively, so "km" gives LinearUnitType.KM.
                            // Split(' ') turns a doubled space into an empty token, which
                            // Enum.Parse rejects.
                            LinearUnitType eval = (LinearUnitType)Enum.Parse(typeof(LinearUnitType), s.Trim(), true);
                            results.Add(eval.GetUnit());
                        }
                    }
                    catch
                    {
                        // One bad token discards the whole list, so the caller gets null rather
                        // than a partial collection or an exception.
                        results = null;
                    }
                    return results;
                }

                // The base call drops context and culture.
                return base.ConvertFrom(value);
            }

            /// <summary>
            /// Returns whether the type converter can convert an object from the type of this converter to the type specified.
            /// </summary>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                    return true;

                return base.CanConvertTo(context, destinationType);
            }

        }
    }
}
