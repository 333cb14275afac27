using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Defines a collection of <see cref="MapPolyline"/> objects.
    /// </summary>
    [TypeConverter(typeof(MapPolylineCollection.Converter))]
    public class MapPolylineCollection : List<MapPolyline>
    {
        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            foreach (MapPolyline pmc in this)
            {
                s.Append(pmc.ToString());
                s.Append("; ");
            }
            return s.ToString();
        }

        /// <summary>
        /// Gets the smallest rectangle (world coordinates) that bounds these points.
        /// </summary>
        /// <returns>The world bounds of these points.</returns>
        public Rect GetWorldRect()
        {
            Rect wr = Rect.Empty;
            foreach (MapPolyline pc in this)
            {
                wr.Union(PointCollectionUtil.GetBounds(pc));
            }
            return wr;
        }

        #region Converter

        /// <summary>
        /// Defines a <see cref="TypeConverter"/> for <see cref="MapPolylineCollection"/>.
        /// </summary>
        public class Converter : TypeConverter
        {
            /// <summary>
            /// Determines whether this instance [can convert from] the specified context.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="sourceType">The source type.</param>
            /// <returns>
            ///   <c>true</c> if this object can be converted from a certain <see cref="T:System.Type"/>, else <c>false</c>.
            /// </returns>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
            }

            /// <summary>
            /// Determines whether this instance [can convert to] the specified context.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="destinationType">Type of the destination.</param>
            /// <returns>
            ///   <c>true</c> if this object can be converted to a certain <see cref="T:System.Type"/>, else <c>false</c>.
            /// </returns>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// Converts the given value object to the specified type, using the specified context and culture information.
            /// </summary>
            /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context. You can use this object to get additional information about the environment this converter is being invoked from. This may be null, so you should always check. Also, properties on the context object may also return null.</param>
            /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"></see> to use as the current culture.</param>
            /// <param name="value">The value to convert a specified type.</param>
            /// <param name="destinationType">The <see cref="T:System.Type"></see> to convert the value parameter to.</param>
            /// <returns>
            /// An <see cref="T:System.Object"></see> that represents the converted value.
            /// </returns>
            /// <exception cref="T:System.ArgumentNullException">The destinationType parameter is null. </exception>
            /// <exception cref="T:System.NotSupportedException">The conversion cannot be performed.</exception>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (value != null && destinationType == typeof(string))
                {
                    return (value as MapPolylineCollection).ToString();
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }

            /// <summary>
            /// Converts the given value to the type of this converter.
            /// </summary>
            /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
            /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"></see> to use as the current culture.</param>
            /// <param name="value">The <see cref="T:System.Object"></see> to convert.</param>
            /// <returns>An <see cref="T:System.Object"></see> that represents the converted value.</returns>
            /// <exception cref="T:System.ArgumentException">The conversion cannot be performed. </exception>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value != null && value is string)
                {
                    MapPolylineCollection points = new MapPolylineCollection();
                    string vals = value as string;
                    foreach (string point in vals.Split(new char[] { ';' }))
                    {
                        MapPolyline polyline = (Infragistics.TypeUtil.ChangeType(typeof(MapPolyline), point) as MapPolyline);
                        points.Add(polyline);
                    }
                    return points;
                }
                return base.ConvertFrom(context, culture, value);
            }
        }
        #endregion //Converter
    }
}
