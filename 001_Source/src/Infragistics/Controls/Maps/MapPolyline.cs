using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Represents a list of points in map coordinate representing a series of connected segments.
	/// </summary>
	[TypeConverter(typeof(Converter))]
	public class MapPolyline : List<Point>
	{

		/// <summary>
		/// Converts the list to a string representation.
		/// </summary>
		/// <returns>A string representation of the points in this list.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Point pt in this)
			{
				sb.Append(string.Format("{0:F} {1:F} ", pt.X, pt.Y));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Provides for changing <see cref="MapPolyline"/> to and from various types.
		/// </summary>
		public class Converter : TypeConverter
		{
			/// <summary>
			/// Overridden. Specifies the types this converter is able to convert from.
			/// </summary>
			/// <param name="context">A Silverlight context.</param>
			/// <param name="sourceType">The type to convert from.</param>
			/// <returns>True, if <paramref name="sourceType"/> is a <see cref="string"/> type.</returns>
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) ||
					typeof(IEnumerable<Point>).IsAssignableFrom(sourceType) ||
					base.CanConvertFrom(context, sourceType);
			}

			/// <summary>
			/// Specifies the types this converter can convert to.
			/// </summary>
			/// <param name="context">A Silverlight context.</param>
			/// <param name="destinationType">Type to convert to.</param>
			/// <returns>True, if <paramref name="destinationType"/> is a <see cref="ICollection{T}"/> of Points type.</returns>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string) ||
					typeof(ICollection<Point>).IsAssignableFrom(destinationType) ||
					base.CanConvertTo(context, destinationType);
			}

			/// <summary>
			/// Overridden. Converts the given value to the request <paramref name="destinationType"/>.
			/// </summary>
			/// <param name="context">A Silverlight context.</param>
			/// <param name="culture">Target Culture Info.</param>
			/// <param name="value">The <see cref="MapPolyline"/> to convert.</param>
			/// <param name="destinationType">The type to convert to.</param>
			/// <returns>An intance of the destination type.</returns>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				if (value != null && destinationType == typeof(string))
				{
					return (value as MapPolyline).ToString();
				}
				else if (value != null && typeof(ICollection<Point>).IsAssignableFrom(destinationType))
				{
					var ctor = destinationType.GetConstructor(System.Type.EmptyTypes);
					var list = (ctor != null ? ctor.Invoke(null) : destinationType.IsAssignableFrom(typeof(List<Point>)) ? new List<Point>() : null) as ICollection<Point>;
					if (list != null)
					{
						foreach (var point in value as MapPolyline)
						{
							list.Add(point);
						}

						return list;
					}
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}

			/// <summary>
			/// Overridden. Converts from a boxed value; a string value yields null.
			/// </summary>
			/// <param name="context">A Silverlight context.</param>
			/// <param name="culture">Target culture info.</param>
			/// <param name="value">Either a space-separated list of points or an object representing a list of points.</param>
			/// <returns>The converted value.</returns>
			public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
				if (value != null && value is string)
				{
					string[] tokens = (value as string).Split(' ');

					return null;

				}

				return base.ConvertFrom(context, culture, value);
			}
		}
	}
}
