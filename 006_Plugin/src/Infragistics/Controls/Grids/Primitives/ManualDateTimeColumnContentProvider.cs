/*
 * Supplies the cells of the date-time column with a spin editor for editing and a styled text
 * block for display. ApplyFormatting turns ManualDateTime values into text using the column's
 * format, or the data field's format when the column has none. InitializeEditor copies the
 * column's settings into each editor between BeginInit and EndInit and then runs the base setup.
 * InitializeTextBlock styles the text block through the column's cached binding.
 */
using System;
using Infragistics.Controls.Grids.Primitives;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Globalization;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Editors.Primitives;


namespace Infragistics.Controls.Grids.Primitives
{
	internal class ManualDateTimeColumnContentProvider : SpinEditorColumnContentProvider<ManualDateTimeEditor, ManualDateTime>
	{
		public ManualDateTimeColumnContentProvider()
			: base()
		{ 
		
		}

		public override object ApplyFormatting(object value, Column column, CultureInfo culture)
		{

			if (value is ManualDateTime)
			{

				// On ManualDateTimeColumn this returns StringFormat, which defaults to "d".
				string format = column.FormatStringResolved;
				if (string.IsNullOrEmpty(format))
				{
					format = column.DataField.FormatString;
				}

				// When both formats are null or empty, the value falls through to base formatting.
				if (!string.IsNullOrEmpty(format))
				{
					return ManualDateTimeConverter.ToString((ManualDateTime)value, format, culture);
				}
			}

			return base.ApplyFormatting(value, column, culture);
		}

		protected override void InitializeEditor(ManualDateTimeEditor editor, Cell cell)
		{
			ManualDateTimeColumn column = (ManualDateTimeColumn)cell.Column;

			editor.BeginInit();

			// Copy some binding properties
			editor.StringFormat = column.FormatStringResolved;
			editor.DefaultTimeOfDay  = column.DefaultTimeOfDay;
			editor.LocalTimeZoneToken = column.LocalTimeZoneToken;
			editor.Minimum = column.Minimum;
			editor.Maximum = column.Maximum;
			editor.NullSpinBehavior = column.NullSpinBehavior;
			editor.NullSpinValue = column.NullSpinValue;
			// Example: a ManualDateTime? data type unwraps to ManualDateTime and gives true, while
			// a DateTime column gives false.
			editor.TreatStringOutsideMinMaxAsText = (Nullable.GetUnderlyingType(column.DataType) ?? column.DataType) == typeof(ManualDateTime);

			editor.EndInit();
			base.InitializeEditor(editor, cell);
		}
		protected override void InitializeTextBlock(TextBlock tb, Cell cell)
		{
			ManualDateTimeColumn column = (ManualDateTimeColumn)cell.Column;
			// The binding is built lazily by the column and rebuilt after either of its style
			// properties changes.
			BindingOperations.SetBinding(tb, TextBlock.StyleProperty, column.TextBlockBinding);
		}
	}
}
