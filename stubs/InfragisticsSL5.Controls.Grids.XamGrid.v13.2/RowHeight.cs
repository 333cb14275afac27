// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Controls.Grids
{
	/// <summary>The height of a row: a number of pixels, or sized to its content.</summary>
	[TypeConverter(typeof(RowHeightTypeConverter))]
	public struct RowHeight
	{
		private readonly double _value;
		private readonly RowHeightType _heightType;

		public RowHeight(double value)
		{
			_value = value;
			_heightType = RowHeightType.Numeric;
		}

		private RowHeight(RowHeightType type)
		{
			_value = 0;
			_heightType = type;
		}

		public double Value { get { return _value; } }

		public RowHeightType HeightType { get { return _heightType; } }

		public static RowHeight SizeToLargestCell { get { return new RowHeight(RowHeightType.SizeToLargestCell); } }

		public static RowHeight Dynamic { get { return new RowHeight(RowHeightType.Dynamic); } }
	}

	/// <summary>Converts text written in XAML ("30", "SizeToLargestCell", "Dynamic") to a <see cref="RowHeight"/>.</summary>
	public class RowHeightTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;

			if (text == null)
				return base.ConvertFrom(context, culture, value);

			RowHeightType type;

			if (Enum.TryParse(text.Trim(), true, out type) && type != RowHeightType.Numeric)
				return type == RowHeightType.Dynamic ? RowHeight.Dynamic : RowHeight.SizeToLargestCell;

			return new RowHeight(double.Parse(text, CultureInfo.InvariantCulture));
		}
	}

	public enum RowHeightType
	{
		Numeric,
		SizeToLargestCell,
		Dynamic,
	}
}
