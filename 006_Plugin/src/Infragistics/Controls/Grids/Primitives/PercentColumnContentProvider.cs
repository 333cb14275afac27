/*
 * Supplies the display and editing content for percent column cells. Formatted text shows decimal
 * values multiplied by the column's ToStringFactor, and the spin editor receives the column's
 * range, spin and factor settings before the base class applies the editor style and binds the
 * value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Editors.Primitives;
using System.Globalization;

namespace Infragistics.Controls.Grids.Primitives
{
	internal class PercentColumnContentProvider : SpinEditorColumnContentProvider<PercentEditor, decimal?>
	{
		/// <summary>
		/// Creates an instance of a <see cref="PercentColumnContentProvider"/>
		/// </summary>
		public PercentColumnContentProvider()
		{ 
		}

		/// <summary>
		/// Only decimal values with a format string are handled here; the column's resolved format
		/// wins over the data field's. Example: value 0.25, ToStringFactor 100, format "0.##" gives
		/// "25". Other values, or no format at all, fall through to the base formatting.
		/// </summary>
		public override object ApplyFormatting(object value, Column column, CultureInfo culture)
		{
			if (value is decimal)
			{
				string format = column.FormatStringResolved;
				if (string.IsNullOrEmpty(format))
					format = column.DataField.FormatString;
				if (!string.IsNullOrEmpty(format))
				{
					decimal decValue = (decimal)value;
					decValue *= ((PercentColumn)column).ToStringFactor;
					return decValue.ToString(format, culture);
				}
			}

			return base.ApplyFormatting(value, column, culture);
		}

		protected override void InitializeEditor(PercentEditor editor, Cell cell)
		{
			PercentColumn column = (PercentColumn)cell.Column;

			editor.BeginInit();
			// The editor accepts null for Nullable<T> data types (decimal? gives true, decimal
			// gives false) and for object.
			editor.IsNullable = (Nullable.GetUnderlyingType(column.DataType) != null) || column.DataType == typeof(object);
			editor.StringFormat = column.FormatStringResolved;
			editor.Minimum = column.Minimum;
			editor.Maximum = column.Maximum;
			editor.NullSpinBehavior = column.NullSpinBehavior;
			editor.NullSpinValue = column.NullSpinValue;
			editor.ToStringFactor = column.ToStringFactor;
			editor.FromStringFactor = column.FromStringFactor;
			editor.SmallChange = column.SmallChange;
			editor.SpinToNearestSmallChange = column.SpinToNearestSmallChange;
			editor.EndInit();

			// Runs after the column settings so the base class can apply the resolved editor style
			// on top of them.
			base.InitializeEditor(editor, cell);
		}

		protected override void InitializeTextBlock(TextBlock tb, Cell cell)
		{
			PercentColumn column = (PercentColumn)cell.Column;
			// Assigned on every call, so a null TextBlockStyle clears a style left by an earlier
			// cell.
			tb.Style = column.TextBlockStyle;
		}
	}
}
