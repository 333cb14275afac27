/*
 * Holds value converters for data binding. Each converter turns a bound value into display form in
 * Convert and parses or transforms user input back in ConvertBack. WindowStateConverter maps a
 * boolean to a window state. EncryptTextConverter masks text and encrypts new input. The four
 * numeric converters share one pattern: a numeric format whose decimal count comes from the
 * binding parameter, and parsing back that yields null for empty input.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;
using Infragistics.Controls.Interactions;

namespace Zalvovex.BrickControl.ViewModel
{
    /// <summary>
    /// Maps a boolean visibility flag onto the window state of the Interactions library.
    /// </summary>
    public class WindowStateConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // True gives Normal; false gives Hidden. A non-boolean value makes the cast throw.
            return ((bool)value) ? WindowState.Normal : WindowState.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Normal maps back to true, so any other state, such as Minimized, reads as
            // false.
            return ((WindowState)value == WindowState.Normal);
        }

        #endregion
    }

    /// <summary>
    /// Shows a stored value as a mask and encrypts text the user types before it goes back to the
    /// source.
    /// </summary>
    public class EncryptTextConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value != null)
            {
                // The mask has one asterisk per character, so "abc" displays as "***" and only the
                // length is visible.
                int length = (value as String).Length;
                string resp = string.Empty;
                for (int i = 0; i < length; i++)
                {
                    resp += "*";
                }
                return resp;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string text = string.Empty;
            if (value != null)
            {
                text = value as string;
                // Text that still holds an asterisk is taken as the unchanged mask and sent back
                // as empty rather than encrypted.
                if (text.Contains("*"))
                {
                    text = string.Empty;
                }
                else
                {
                    // New text is encrypted with the encrypter's default key before it is written
                    // back.
                    text = Zalvovex.Renrerix.Utils.Config.Encrypters.EncrypterSilverlight.EncryptString(text, Zalvovex.Renrerix.Utils.Config.Encrypters.EncrypterSilverlight.getDefaultKey());
                }
            }
            return text;
        }

        #endregion
    }

    public class DoubleConverter : IValueConverter
    {

        /// <summary>
        /// Builds the fractional part of the format pattern: 3 gives "000", and 0 falls back to
        /// "00" instead of no decimals.
        /// </summary>
        private string QuantityDecimal(int quantity)
        {
            StringBuilder builder = new StringBuilder();
            if (quantity != 0)
            {
                for (int i = 0; i < quantity; i++)
                {
                    builder.Append("0");
                }
            }
            else
            {
                builder.Append("00");
            }
            return builder.ToString();

        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = string.Empty;
            if (result != null && value != null && value.ToString() != String.Empty)
            {
                // A string parameter sets a fixed decimal count. Parsing and formatting use the
                // current thread culture, not the culture argument.
                if (parameter is String)
                {
                    int quantity = System.Convert.ToInt32(parameter);
                    double d = Double.Parse(value.ToString());
                    // For value 1234.5 and parameter "3", the pattern is "#,##0.000", which yields
                    // "1,234.500" with invariant-style separators.
                    result = d.ToString("#,##0." + QuantityDecimal(quantity));
                }
                else
                {
                    double d = Double.Parse(value.ToString());
                    // Without a parameter, up to two optional decimals are shown: 1234.5 gives
                    // "1,234.5" and 7 gives "7".
                    result = d.ToString("#,##0.##");
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Empty or null input goes back as null. Text that cannot be parsed throws, so the
                // binding reports the failure.
                if (value != null && value.ToString() != String.Empty)
                    return Double.Parse(value.ToString());
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion
    }

    public class LongConverter : IValueConverter
    {

        private string QuantityDecimal(int quantity)
        {
            StringBuilder builder = new StringBuilder();
            if (quantity != 0)
            {
                for (int i = 0; i < quantity; i++)
                {
                    builder.Append("0");
                }
            }
            else
            {
                builder.Append("00");
            }
            return builder.ToString();

        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = string.Empty;
            if (result != null && value != null && value.ToString() != String.Empty)
            {
                if (parameter is String)
                {
                    int quantity = System.Convert.ToInt32(parameter);
                    // The value is parsed as a 64-bit integer, so it must be a whole number; 1234
                    // with parameter "2" formats as "1,234.00".
                    result = Int64.Parse(value.ToString()).ToString("#,##0." + QuantityDecimal(quantity));
                }
                else
                {
                    result = Int64.Parse(value.ToString()).ToString("#,##0.##");
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Input with a fractional part, such as "12.5", fails to parse as Int64 and
                // throws.
                if (value != null && value.ToString() != String.Empty)
                    return Int64.Parse(value.ToString());
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion
    }

    public class DecimalConverter : IValueConverter
    {

        private string QuantityDecimal(int quantity)
        {
            StringBuilder builder = new StringBuilder();
            if (quantity != 0)
            {
                for (int i = 0; i < quantity; i++)
                {
                    builder.Append("0");
                }
            }
            else
            {
                builder.Append("00");
            }
            return builder.ToString();

        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = string.Empty;
            if (result != null && value != null && value.ToString()!=String.Empty)
            {
                if (parameter is String)
                {
                    int quantity = System.Convert.ToInt32(parameter);
                    // Same format as the double converter, but decimal parsing keeps exact
                    // base-ten digits: "0.1" with parameter "2" gives "0.10".
                    result = Decimal.Parse(value.ToString()).ToString("#,##0." + QuantityDecimal(quantity));
                }
                else
                {
                    result = Decimal.Parse(value.ToString()).ToString("#,##0.##");
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Empty input maps back to null, so the bound property must accept a null decimal.
                if (value != null && value.ToString() != String.Empty)
                   return Decimal.Parse(value.ToString());
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion
    }

    public class FloatConverter : IValueConverter
    {

        private string QuantityDecimal(int quantity)
        {
            StringBuilder builder = new StringBuilder();
            if (quantity != 0)
            {
                for (int i = 0; i < quantity; i++)
                {
                    builder.Append("0");
                }
            }
            else
            {
                builder.Append("00");
            }
            return builder.ToString();

        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = string.Empty;
            if (result != null && value != null && value.ToString() != String.Empty)
            {
                if (parameter is String)
                {
                    int quantity = System.Convert.ToInt32(parameter);
                    // The value is parsed as single precision, so long inputs lose digits before
                    // formatting: "123456789" shows as about "123,456,800".
                    result = float.Parse(value.ToString()).ToString("#,##0." + QuantityDecimal(quantity));
                }
                else
                {
                    result = float.Parse(value.ToString()).ToString("#,##0.##");
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Empty input gives null; other text is parsed as a float and throws on a bad
                // format.
                if (value != null && value.ToString() != String.Empty)
                    return float.Parse(value.ToString());
                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

    }
}
