// Stand-in for Infragistics' XamNumericInput (outside code): edits a number whose mask "{double:-I.F}" (or
// "{number:I.F}") gives the digits of its integer part (I; a minus sign allows negative numbers) and of its fraction (F);
// with no mask, the number keeps its decimals as typed.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Infragistics.Controls.Editors
{
	/// <summary>An editor of a number.</summary>
	public class XamNumericInput : XamMaskedInput
	{
		public XamNumericInput()
		{
			this.TextAlignment = System.Windows.TextAlignment.Right;
		}

		private static readonly Regex MaskPattern = new Regex(@"\{\w+:(-?)(\d+)(?:\.(\d+))?\}");

		private void ResolveMask(out bool allowNegative, out int integerDigits, out int fractionDigits)
		{
			Match match = MaskPattern.Match(this.Mask ?? string.Empty);
			allowNegative = !match.Success || match.Groups[1].Value == "-";
			integerDigits = match.Success ? int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) : 15;
			fractionDigits = string.IsNullOrEmpty(this.Mask) ? -1 : match.Success && match.Groups[3].Success ? int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
		}

		protected override string FormatValue(object value)
		{
			if (value == null || value is string && ((string)value).Length == 0)
				return string.Empty;

			bool allowNegative;
			int integerDigits, fractionDigits;
			this.ResolveMask(out allowNegative, out integerDigits, out fractionDigits);

			double number = Convert.ToDouble(value, CultureInfo.CurrentCulture);
			return number.ToString(fractionDigits < 0 ? "G" : "F" + fractionDigits, CultureInfo.CurrentCulture);
		}

		protected override bool TryParseText(string text, out object value)
		{
			value = null;

			if (string.IsNullOrWhiteSpace(text))
				return true;

			bool allowNegative;
			int integerDigits, fractionDigits;
			this.ResolveMask(out allowNegative, out integerDigits, out fractionDigits);

			decimal number;

			if (!decimal.TryParse(text.Replace(this.PromptChar.ToString(), string.Empty).Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out number))
				return false;

			if (number < 0 && !allowNegative || (double)Math.Abs(Math.Truncate(number)) >= Math.Pow(10, integerDigits))
				return false;

			// the number in the type of the value edited (decimal, int, long, or nullable of these), otherwise a double
			Type type = this.EditedValueType ?? typeof(double);
			type = Nullable.GetUnderlyingType(type) ?? type;
			bool integral = type == typeof(int) || type == typeof(long);

			if (fractionDigits >= 0 || integral)
				number = Math.Round(number, integral ? 0 : fractionDigits, MidpointRounding.AwayFromZero);

			try
			{
				value = integral || type == typeof(decimal) ? Convert.ChangeType(number, type, CultureInfo.InvariantCulture) : (double)number;
			}
			catch (OverflowException)
			{
				// out of the range of the type edited
				return false;
			}

			return true;
		}
	}
}
