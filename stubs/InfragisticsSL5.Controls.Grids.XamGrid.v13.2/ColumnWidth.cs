// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Controls.Grids
{
	/// <summary>The width of a column: a number of pixels, a star share, or an automatic width.</summary>
	[TypeConverter(typeof(ColumnWidthTypeConverter))]
	public struct ColumnWidth : IEquatable<ColumnWidth>
	{
		private readonly double _value;
		private readonly ColumnWidthType _widthType;

		public ColumnWidth(double value, bool isStar)
		{
			_value = value;
			_widthType = isStar ? ColumnWidthType.Star : ColumnWidthType.Numeric;
		}

		private ColumnWidth(ColumnWidthType type)
		{
			_value = type == ColumnWidthType.Star ? 1 : 0;
			_widthType = type;
		}

		public double Value { get { return _value; } }

		public ColumnWidthType WidthType { get { return _widthType; } }

		public static ColumnWidth Auto { get { return new ColumnWidth(ColumnWidthType.Auto); } }

		public static ColumnWidth SizeToHeader { get { return new ColumnWidth(ColumnWidthType.SizeToHeader); } }

		public static ColumnWidth SizeToCells { get { return new ColumnWidth(ColumnWidthType.SizeToCells); } }

		public static ColumnWidth InitialAuto { get { return new ColumnWidth(ColumnWidthType.InitialAuto); } }

		public static ColumnWidth Star { get { return new ColumnWidth(ColumnWidthType.Star); } }

		public bool Equals(ColumnWidth other) { return _value == other._value && _widthType == other._widthType; }

		public override bool Equals(object obj) { return obj is ColumnWidth && this.Equals((ColumnWidth)obj); }

		public override int GetHashCode() { return _value.GetHashCode() ^ (int)_widthType; }

		public static bool operator ==(ColumnWidth x, ColumnWidth y) { return x.Equals(y); }

		public static bool operator !=(ColumnWidth x, ColumnWidth y) { return !x.Equals(y); }

		public override string ToString()
		{
			switch (_widthType)
			{
				case ColumnWidthType.Numeric:
					return _value.ToString(CultureInfo.InvariantCulture);
				case ColumnWidthType.Star:
					return _value == 1 ? "*" : _value.ToString(CultureInfo.InvariantCulture) + "*";
				default:
					return _widthType.ToString();
			}
		}

		/// <summary>Parses "120", "2*", "*", "Auto", "SizeToHeader", "SizeToCells", "InitialAuto".</summary>
		public static ColumnWidth Parse(string text)
		{
			text = (text ?? string.Empty).Trim();

			if (text.EndsWith("*", StringComparison.Ordinal))
			{
				string number = text.Substring(0, text.Length - 1);
				return new ColumnWidth(number.Length == 0 ? 1 : double.Parse(number, CultureInfo.InvariantCulture), true);
			}

			ColumnWidthType type;

			if (Enum.TryParse(text, true, out type) && type != ColumnWidthType.Numeric && type != ColumnWidthType.Star)
				return new ColumnWidth(type);

			return new ColumnWidth(double.Parse(text, CultureInfo.InvariantCulture), false);
		}
	}

	/// <summary>Converts text written in XAML to a <see cref="ColumnWidth"/>.</summary>
	public class ColumnWidthTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			return text != null ? ColumnWidth.Parse(text) : base.ConvertFrom(context, culture, value);
		}
	}
}
