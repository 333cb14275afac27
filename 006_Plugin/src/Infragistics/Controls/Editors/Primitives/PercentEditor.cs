/*
 * Edits a nullable decimal shown as a percentage, on top of the SpinEditor base class, which calls
 * back into the conversion, comparison and spin overrides here. Typed text loses the culture's
 * percent and per-mille symbols and is parsed, then multiplied by FromStringFactor to get the
 * stored value. For display, the value is multiplied by ToStringFactor and formatted with
 * StringFormat. Spinning adds or subtracts SmallChange, and can first snap to a multiple of it
 * when SpinToNearestSmallChange is set. Changing the format, the factors or IsNullable either
 * re-renders the text or recomputes the value through base-class update methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Globalization;




namespace Infragistics.Controls.Editors.Primitives
{
    /// <summary>
    /// Used for inputting percent, for example: discount
    /// </summary>
    public class PercentEditor : SpinEditor<decimal?>
    {




        #region FromStringFactor
        /// <summary>
        /// Identifies the <see cref="FromStringFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FromStringFactorProperty = DependencyPropertyUtilities.Register(
                "FromStringFactor",
                typeof(decimal),
                typeof(PercentEditor),
                DependencyPropertyUtilities.CreateMetadata(1m, new PropertyChangedCallback(OnFromStringFactorChanged))
        );

        /// <summary>
        /// Gets or sets the factor by which the user input to will be multiplied by. The typicaly scale would be 1/100
        /// </summary>
        public decimal FromStringFactor
        {
            get { return (decimal)this.GetValue(FromStringFactorProperty); }
            set { this.SetValue(FromStringFactorProperty, value); }
        }

        private static void OnFromStringFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PercentEditor editor = (PercentEditor)d;

            // Zero is rejected because it would turn every parsed entry into 0 and lose the typed
            // number.
            if (0m == (decimal)e.NewValue)
                throw new System.ArgumentException("The FromStringFactor cannot be set to 0.");
            
        }
        #endregion //FromStringFactor

        #region IsNullable


        internal static readonly DependencyProperty IsNullableProperty = DependencyPropertyUtilities.Register(
                "IsNullable",
                typeof(bool),
                typeof(PercentEditor),
                DependencyPropertyUtilities.CreateMetadata(Infragistics.KnownBoxes.TrueBox, new PropertyChangedCallback(OnIsNullableChanged)));







        /// <summary>
        /// ConvertFromText's result for empty text depends on this flag, so the value is recomputed
        /// from the current text whenever the flag changes.
        /// </summary>
        private static void OnIsNullableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = (PercentEditor)d;
            editor.UpdateValueFromText(true);
        }

        internal bool IsNullable
        {
            get { return (bool)this.GetValue(IsNullableProperty); }
            set { this.SetValue(IsNullableProperty, value); }
        }
        #endregion //IsNullable



        #region SmallChange
        /// <summary>
        /// Identifies the <see cref="SmallChange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SmallChangeProperty = DependencyPropertyUtilities.Register(
            "SmallChange",
            typeof(decimal),
            typeof(PercentEditor),
            DependencyPropertyUtilities.CreateMetadata(1m)
        );

        /// <summary>
        /// Gets or sets the amount by which the value is increased or decreased with spinning. The default value is 1.
        /// </summary>
        public decimal SmallChange
        {
            get
            {
                return (decimal)this.GetValue(SmallChangeProperty);
            }
            set
            {
                this.SetValue(SmallChangeProperty, value);
            }
        }
        #endregion //SmallChange

        #region SpinToNearestSmallChange

        /// <summary>
        /// When true, SpinValue first snaps a value that is not a multiple of SmallChange onto the
        /// grid before stepping.
        /// </summary>
        internal static readonly DependencyProperty SpinToNearestSmallChangeProperty = DependencyPropertyUtilities.Register(
                    "SpinToNearestSmallChange",
                    typeof(bool),
                    typeof(PercentEditor),
                    DependencyPropertyUtilities.CreateMetadata(Infragistics.KnownBoxes.FalseBox));

        internal bool SpinToNearestSmallChange
        {
            get { return (bool)this.GetValue(SpinToNearestSmallChangeProperty); }
            set { this.SetValue(SpinToNearestSmallChangeProperty, value); }
        }
        #endregion //SpinToNearestSmallChange



        #region StringFormat
        /// <summary>
        /// Identifies the <see cref="StringFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty = DependencyPropertyUtilities.Register(
                "StringFormat",
                typeof(string),
                typeof(PercentEditor),
                DependencyPropertyUtilities.CreateMetadata("G", new PropertyChangedCallback(OnStringFormatChanged))
        );

        /// <summary>
        /// The shown text depends on StringFormat, so the text is rebuilt from the current value as
        /// soon as the format changes.
        /// </summary>
        private static void OnStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PercentEditor editor = (PercentEditor)d;
            editor.UpdateTextFromValue();
        }

        /// <summary>
        /// Gets or sets the string format that determines how the text will be displayed
        /// </summary>
        public string StringFormat
        {
            get { return (string)this.GetValue(StringFormatProperty); }
            set { this.SetValue(StringFormatProperty, value); }
        }
        #endregion //StringFormat





        #region ToStringFactor
        /// <summary>
        /// Identifies the <see cref="ToStringFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToStringFactorProperty = DependencyPropertyUtilities.Register(
                "ToStringFactor",
                typeof(decimal),
                typeof(PercentEditor),
                DependencyPropertyUtilities.CreateMetadata(1m, new PropertyChangedCallback(OnToStringFactorChanged))
        );

        /// <summary>
        /// Gets or sets the factor by which the value will be multiplied for formatting to a string. The typicaly scale would by 100.
        /// </summary>
        public decimal ToStringFactor
        {
            get { return (decimal)this.GetValue(ToStringFactorProperty); }
            set { this.SetValue(ToStringFactorProperty, value); }
        }

        private static void OnToStringFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PercentEditor editor = (PercentEditor)d;

            // Zero is rejected because every value would then display as 0.
            if (0m == (decimal)e.NewValue)
                throw new System.ArgumentException("The ToStringFactor cannot be set to 0.");
        }
        #endregion //ToStringFactor




        #region ValueChanged
        /// <summary>
        /// Occurs when <see cref="Value"/> changes.
        /// </summary>
		public event RoutedPropertyChangedEventHandler<decimal?> ValueChanged;
        #endregion //ValueChanged

        #region Methods




        #region Public

        /// <summary>
        /// The default nullable comparer orders null before any number, and two nulls compare as
        /// equal.
        /// </summary>
        protected override int CompareValues(decimal? value1, decimal? value2)
        {
            return Comparer<decimal?>.Default.Compare(value1, value2);
        }

        /// <summary>
        /// Empty or null text gives null when IsNullable is true, and otherwise keeps the current
        /// Value. So clearing a non-nullable editor leaves its value as it was.
        /// </summary>
        protected override decimal? ConvertFromText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                if (this.IsNullable)
                    return null;

                return this.Value;
            }

            CultureInfo culture = CultureInfo.CurrentCulture;
            // Symbols are stripped using the current culture, so "15 %" becomes "15 " before
            // parsing. NumberStyles.Any then accepts the leftover spaces, group separators and
            // currency symbol. Text that still fails to parse makes decimal.Parse throw
            // FormatException.
            text = text.Replace(culture.NumberFormat.PercentSymbol, string.Empty);
            text = text.Replace(culture.NumberFormat.PerMilleSymbol, string.Empty);

            decimal convertedValue = decimal.Parse(text, System.Globalization.NumberStyles.Any, culture);
            decimal factor = this.FromStringFactor;
            // With FromStringFactor 0.01, the entry "15" is stored as 0.15.
            return convertedValue * factor;
        }

        /// <summary>
        /// Null shows as an empty string. Otherwise, with ToStringFactor 100, a stored 0.15 becomes
        /// 15.00 before being formatted with StringFormat, which is "G" by default.
        /// </summary>
        protected override string ConvertToText(decimal? value)
        {
            if (!value.HasValue)
                return string.Empty;

            decimal valueDecimal = value.Value;
            valueDecimal *= ToStringFactor;
            return valueDecimal.ToString(this.StringFormat);
        }

        /// <summary>
        /// Returns the value that should be assigned to the value if it is null when the user trys to spin the value. 
        /// </summary>
        internal override decimal? GetDefaultNullSpinValue()
        {
            // A null value spun up or down starts from Minimum.
            return this.Minimum;
        }

		internal override bool IsNullValue(decimal? value)
		{
			return value == null;
		}

        protected override void OnValueChanged(decimal? oldValue, decimal? newValue)
        {
            var handler = ValueChanged;
            if (handler != null)
                handler(this, new RoutedPropertyChangedEventArgs<decimal?>(oldValue, newValue));
        }

        /// <summary>
        /// A null value is not stepped; the base class's NullSpinValue is returned instead.
        /// </summary>
        protected override decimal? SpinValue(decimal? value, bool up)
        {
            if (value == null)
                return this.NullSpinValue;

            decimal doubleValue = value.Value;
            decimal smallChange = this.SmallChange;

            decimal resultValue;
            // Worked example with SmallChange 2 and value 7.5: the remainder is 1.5, so the value
            // snaps down to 6. Spinning up then yields 8 and spinning down yields 6, landing on
            // the nearest multiple in the spin direction. A value already on a multiple, or
            // snapping turned off, simply gets plus or minus SmallChange, so 6 becomes 8 or 4.
            if (this.SpinToNearestSmallChange && 0 != doubleValue % smallChange)
            {
                resultValue = doubleValue - (doubleValue % smallChange);

                if (up)
                    resultValue += smallChange;
            }
            else
            {
                decimal change = smallChange * (up ? 1 : -1);
                resultValue = doubleValue + change;
            }

            return resultValue;
        }
        #endregion //Public

        #region Private

        /// <summary>
        /// Reports whether StringFormat is a "P" or "p" specifier with an optional integer
        /// precision, ignoring surrounding whitespace. For example, "P", " p2 " and "P10" are
        /// accepted, while "P2x", "N2" and an empty format are not.
        /// </summary>
        private bool IsPercentFormat()
        {
            var format = this.StringFormat;
            if (string.IsNullOrWhiteSpace(format))
                return false;

            format = format.Trim();

            if (!format.StartsWith("p", StringComparison.InvariantCultureIgnoreCase))
                return false;

            var precision = format.Substring(1);
            int digit;
            if (!string.IsNullOrWhiteSpace(precision) && !int.TryParse(precision, out digit))
                    return false;

            return true;
        }
        #endregion //Private

        #endregion //Methods


    }
}
