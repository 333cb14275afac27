/*
 * Supplies the cells of the project duration column with a spin editor and a styled text block,
 * following the same pattern as the date-time provider. ApplyFormatting accepts both
 * ManualProjectDuration and ProjectDuration values and formats them using the column's format and
 * duration units. InitializeEditor gives each editor the column's limits, null-spin settings,
 * units and formats, and InitializeTextBlock binds the text block's Style.
 */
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
	internal class ManualProjectDurationColumnContentProvider : SpinEditorColumnContentProvider<ManualProjectDurationEditor, ManualProjectDuration>
	{
		public ManualProjectDurationColumnContentProvider()
			: base()
		{ 
		
		}

		public override object ApplyFormatting(object value, Column column, CultureInfo culture)
		{

			if (value is ManualProjectDuration || value is ProjectDuration)
			{

				ManualProjectDurationColumn mpdc = column as ManualProjectDurationColumn;
				string format = column.FormatStringResolved;
				if (string.IsNullOrEmpty(format))
				{
					format = column.DataField.FormatString;
				}

				if (!string.IsNullOrEmpty(format))
				{
					// A ProjectDuration is wrapped in a ManualProjectDuration so that one
					// converter call handles both value types.
					ManualProjectDuration mpd = value is ManualProjectDuration ? (ManualProjectDuration)value : new ManualProjectDuration((ProjectDuration)value);
					// The units come from the column, whose defaults are 480 minutes per day, 2400
					// minutes per week and 20 days per month.
					return ManualProjectDurationConverter.ToString(mpd, format, culture, mpdc.MinutesPerDay, mpdc.MinutesPerWeek, mpdc.DaysPerMonth, mpdc.DefaultFormat);
				}
			}

			return base.ApplyFormatting(value, column, culture);
		}

		protected override void InitializeEditor(ManualProjectDurationEditor editor, Cell cell)
		{
			ManualProjectDurationColumn column = (ManualProjectDurationColumn)cell.Column;
			editor.BeginInit();

			// Copy some binding properties
			editor.Minimum = column.Minimum;
			editor.Maximum = column.Maximum;
			editor.NullSpinBehavior = column.NullSpinBehavior;
			editor.NullSpinValue = column.NullSpinValue;
			// The editor receives the same unit settings and default format that ApplyFormatting
			// passes to the converter.
			editor.DaysPerMonth = column.DaysPerMonth;
			editor.MinutesPerWeek = column.MinutesPerWeek;
			editor.MinutesPerDay = column.MinutesPerDay;
			editor.DefaultFormat = column.DefaultFormat;
			// The column's FormatStringResolved returns this same StringFormat, so the editor and
			// the display text share one format.
			editor.StringFormat = column.StringFormat;
			
			editor.EndInit();
			base.InitializeEditor(editor, cell);
		}

		protected override void InitializeTextBlock(TextBlock tb, Cell cell)
		{
			ManualProjectDurationColumn column = (ManualProjectDurationColumn)cell.Column;
			// The binding is cached on the column and cleared whenever TextBlockStyle or
			// ManualTextBlockStyle changes.
			BindingOperations.SetBinding(tb, TextBlock.StyleProperty, column.TextBlockBinding);
		}
	}
}
