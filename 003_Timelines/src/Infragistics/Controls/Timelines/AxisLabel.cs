/*
 * AxisLabel is a templated control whose FormattedText comes from a binding rather than being set
 * directly. UpdateFormattedText reads DataType and, for date-time labels, DateTimeUnitType. It
 * then binds FormattedText to a source object through a StringFormatConverter, passing a format
 * string as the converter parameter. A non-null StringFormat wins over the per-unit formats;
 * without one, the date-time path picks the format for the current unit, while numeric labels pass
 * StringFormat as it is, null included. Each format property's change callback rebuilds the
 * binding, but DataType and DateTimeUnitType are plain fields, so after changing them a caller
 * must go through SetFormatting or UpdateFormattedText for the text to follow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Instances are set up by a RangeAxis through SetFormatting, which lets the axis write into
    /// this label and then rebuilds the text binding.
    /// </summary>
    public class AxisLabel : Control
    {
        /// <summary>
        /// The default metadata of the unit format properties below repeats these strings as
        /// literals, so editing a constant here alone does not change a registered default.
        /// </summary>
        private const string DefaultYearsUnitStringFormat = "{0:yyyy}";
        private const string DefaultMonthsUnitStringFormat = "{0:d}";
        private const string DefaultWeeksUnitStringFormat = "{0:d}";
        private const string DefaultDaysUnitStringFormat = "{0:d}";
        private const string DefaultHoursUnitStringFormat = "{0:t}";
        private const string DefaultMinutesUnitStringFormat = "{0:t}";
        private const string DefaultSecondsUnitStringFormat = "{0:T}";
        /// <summary>
        /// Applied as a composite format, this gives minutes, seconds and milliseconds without the
        /// hour; 10:05:07.250 renders as 05:07.250.
        /// </summary>
        private const string DefaultMillisecondsUnitStringFormat = "{0:mm:ss.fff}";

        public AxisLabel()
        {
			// Makes the control look up its default template under the AxisLabel type key, so a
			// subclass that sets no key of its own still gets the AxisLabel style.
			DefaultStyleKey = typeof(AxisLabel);
		}

        #region DateTime
        /// <summary>
        /// Holds the rendered label text, normally filled by the binding that UpdateFormattedText
        /// installs on it rather than assigned directly.
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty =
            DependencyProperty.Register("FormattedText", typeof(string), typeof(AxisLabel),
            new PropertyMetadata(null));
        public string FormattedText
        {
            get { return GetValue(FormattedTextProperty) as string; }
            // Outside code cannot assign the text; a derived label may, but the next
            // UpdateFormattedText installs a fresh binding on this property.
            protected set { SetValue(FormattedTextProperty, value); }
        }

        /// <summary>
        /// When non-null, this one format overrides every per-unit format for date-time labels and
        /// is the only format numeric labels use; the default null lets the date-time path choose
        /// by unit.
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register("StringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata(null, OnStringFormatPropertyChanged));
        public string StringFormat
        {
            get { return GetValue(StringFormatProperty) as string; }
            set { SetValue(StringFormatProperty, value); }
        }
        /// <summary>
        /// PropertyMetadata needs a static callback; this one forwards to the instance virtual so
        /// subclasses can react by overriding it. The cast holds because the property is registered
        /// on AxisLabel.
        /// </summary>
        private static void OnStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            string newValue = (string)e.NewValue;
            obj.OnStringFormatPropertyChanged(newValue);
        }
        /// <summary>
        /// Rebuilds the binding at once so a new format shows without waiting for the axis;
        /// newValue is not needed because UpdateFormattedText rereads StringFormat.
        /// </summary>
        protected virtual void OnStringFormatPropertyChanged(string newValue)
        {
            UpdateFormattedText();
        }

        /// <summary>
        /// Each per-unit format is used only when StringFormat is null, DataType is DateTime and
        /// DateTimeUnitType matches its unit. Its change callback rebuilds the binding in every
        /// case, even when another format is in effect.
        /// </summary>
        public static readonly DependencyProperty YearsUnitStringFormatProperty =
            DependencyProperty.Register("YearsUnitStringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata("{0:yyyy}", OnYearsUnitStringFormatPropertyChanged));
        public string YearsUnitStringFormat
        {
            get { return GetValue(YearsUnitStringFormatProperty) as string; }
            set { SetValue(YearsUnitStringFormatProperty, value); }
        }
        private static void OnYearsUnitStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            obj.OnYearsUnitStringFormatPropertyChanged();
        }
        protected virtual void OnYearsUnitStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        public static readonly DependencyProperty MonthsUnitStringFormatProperty =
            DependencyProperty.Register("MonthsUnitStringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata("{0:d}", OnMonthsUnitStringFormatPropertyChanged));
        public string MonthsUnitStringFormat
        {
            get { return GetValue(MonthsUnitStringFormatProperty) as string; }
            set { SetValue(MonthsUnitStringFormatProperty, value); }
        }
        private static void OnMonthsUnitStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            obj.OnMonthsUnitStringFormatPropertyChanged();
        }
        protected virtual void OnMonthsUnitStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        public static readonly DependencyProperty WeeksUnitStringFormatProperty =
            DependencyProperty.Register("WeeksUnitStringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata("{0:d}", OnWeeksUnitStringFormatPropertyChanged));
        public string WeeksUnitStringFormat
        {
            get { return GetValue(WeeksUnitStringFormatProperty) as string; }
            set { SetValue(WeeksUnitStringFormatProperty, value); }
        }
        private static void OnWeeksUnitStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            obj.OnWeeksUnitStringFormatPropertyChanged();
        }
        protected virtual void OnWeeksUnitStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        public static readonly DependencyProperty DaysUnitStringFormatProperty =
            DependencyProperty.Register("DaysUnitStringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata("{0:d}", OnDaysUnitStringFormatPropertyChanged));
        public string DaysUnitStringFormat
        {
            get { return GetValue(DaysUnitStringFormatProperty) as string; }
            set { SetValue(DaysUnitStringFormatProperty, value); }
        }
        private static void OnDaysUnitStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            obj.OnDaysUnitStringFormatPropertyChanged();
        }
        protected virtual void OnDaysUnitStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        public static readonly DependencyProperty HoursUnitStringFormatProperty =
            DependencyProperty.Register("HoursUnitStringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata("{0:t}", OnHoursUnitStringFormatPropertyChanged));
        public string HoursUnitStringFormat
        {
            get { return GetValue(HoursUnitStringFormatProperty) as string; }
            set { SetValue(HoursUnitStringFormatProperty, value); }
        }
        private static void OnHoursUnitStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            obj.OnHoursUnitStringFormatPropertyChanged();
        }
        protected virtual void OnHoursUnitStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        public static readonly DependencyProperty MinutesUnitStringFormatProperty =
            DependencyProperty.Register("MinutesUnitStringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata("{0:t}", OnMinutesUnitStringFormatPropertyChanged));
        public string MinutesUnitStringFormat
        {
            get { return GetValue(MinutesUnitStringFormatProperty) as string; }
            set { SetValue(MinutesUnitStringFormatProperty, value); }
        }
        private static void OnMinutesUnitStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            obj.OnMinutesUnitStringFormatPropertyChanged();
        }
        protected virtual void OnMinutesUnitStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        public static readonly DependencyProperty SecondsUnitStringFormatProperty =
            DependencyProperty.Register("SecondsUnitStringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata("{0:T}", OnSecondsUnitStringFormatPropertyChanged));
        public string SecondsUnitStringFormat
        {
            get { return GetValue(SecondsUnitStringFormatProperty) as string; }
            set { SetValue(SecondsUnitStringFormatProperty, value); }
        }
        private static void OnSecondsUnitStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            obj.OnSecondsUnitStringFormatPropertyChanged();
        }
        protected virtual void OnSecondsUnitStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        public static readonly DependencyProperty MillisecondsUnitStringFormatProperty =
            DependencyProperty.Register("MillisecondsUnitStringFormat", typeof(string), typeof(AxisLabel),
            new PropertyMetadata("{0:mm:ss.fff}", OnMillisecondsUnitStringFormatPropertyChanged));
        public string MillisecondsUnitStringFormat
        {
            get { return GetValue(MillisecondsUnitStringFormatProperty) as string; }
            set { SetValue(MillisecondsUnitStringFormatProperty, value); }
        }
        private static void OnMillisecondsUnitStringFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AxisLabel obj = (AxisLabel)d;
            obj.OnMillisecondsUnitStringFormatPropertyChanged();
        }
        protected virtual void OnMillisecondsUnitStringFormatPropertyChanged()
        {
            UpdateFormattedText();
        }

        /// <summary>
        /// This is a plain field, not a dependency property, so assigning it fires no callback and
        /// takes effect only at the next UpdateFormattedText.
        /// </summary>
        private DateTimeUnitType _dateTimeUnitType;
        internal DateTimeUnitType DateTimeUnitType
        {
            get { return _dateTimeUnitType; }
            set { _dateTimeUnitType = value; }
        }
        #endregion //DateTime

        #region Data
        /// <summary>
        /// Chooses the formatting path in UpdateFormattedText. Like DateTimeUnitType, it needs a
        /// later UpdateFormattedText call for a change to show.
        /// </summary>
        private DataType _dataType;
        internal DataType DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        private double _labelValue;
        internal double LabelValue
        {
            get { return _labelValue; }
            set { _labelValue = value; }
        }
        #endregion // Data

        #region Update Formatted Text

        /// <summary>
        /// The order matters: the axis writes into this label first, then the binding is rebuilt
        /// from whatever it set.
        /// </summary>
        internal void SetFormatting(RangeAxis axis)
        {
            axis.SetDataTypeInfo(this);
            UpdateFormattedText();
        }

        /// <summary>
        /// Binds FormattedText to the label's own DataContext, so that object is the value being
        /// formatted. Source is fixed when the binding is built, so a later DataContext change is
        /// not followed until this runs again.
        /// </summary>
        protected virtual void UpdateFormattedText()
        {
            UpdateFormattedText(FormattedTextProperty, DataContext);
        }

        /// <summary>
        /// Lets derived classes apply the same choice of format to another dependency property or
        /// another source object.
        /// </summary>
        protected void UpdateFormattedText(DependencyProperty property, object source)
        {
            switch (DataType)
            {
                case DataType.DateTime:
                    SetDateTimeStringFormatting(property, source);
                    break;
                case DataType.Numeric:
                    SetNumericTimeStringFormatting(property, source);
                    break;
                // Unknown, and any DataType not listed, leaves the property untouched, keeping any
                // earlier binding or value.
                case DataType.Unknown:
                default:
                    break;
            }
        }

        /// <summary>
        /// The binding has no Path, so the converter gets the source object itself, with the chosen
        /// format as ConverterParameter. For example, with StringFormat null and unit Hours it
        /// passes HoursUnitStringFormat, by default {0:t}; with StringFormat set it passes that
        /// string whatever the unit.
        /// </summary>
        private void SetDateTimeStringFormatting(DependencyProperty p, object source)
        {
            // Only a null StringFormat falls back to the per-unit formats.
            if (StringFormat == null)
            {
                // There is no default case, so a unit outside these eight leaves the current
                // binding in place.
                switch (DateTimeUnitType)
                {
                    case DateTimeUnitType.Years:
                        {
                            // Each case builds a new converter and binding; SetBinding replaces
                            // whatever binding the property had.
                            SetBinding(p, new Binding()
                            {
                                Converter = new StringFormatConverter(),
                                Source = source,
                                ConverterParameter = YearsUnitStringFormat
                            });
                        }
                        break;
                    case DateTimeUnitType.Months:
                        {
                            SetBinding(p, new Binding()
                            {
                                Converter = new StringFormatConverter(),
                                Source = source,
                                ConverterParameter = MonthsUnitStringFormat
                            });
                        }
                        break;
                    case DateTimeUnitType.Weeks:
                        {
                            SetBinding(p, new Binding()
                            {
                                Converter = new StringFormatConverter(),
                                Source = source,
                                ConverterParameter = WeeksUnitStringFormat
                            });
                        }
                        break;
                    case DateTimeUnitType.Days:
                        {
                            SetBinding(p, new Binding()
                            {
                                Converter = new StringFormatConverter(),
                                Source = source,
                                ConverterParameter = DaysUnitStringFormat
                            });
                        }
                        break;
                    case DateTimeUnitType.Hours:
                        {
                            SetBinding(p, new Binding()
                            {
                                Converter = new StringFormatConverter(),
                                Source = source,
                                ConverterParameter = HoursUnitStringFormat
                            });
                        }
                        break;
                    case DateTimeUnitType.Minutes:
                        {
                            SetBinding(p, new Binding()
                            {
                                Converter = new StringFormatConverter(),
                                Source = source,
                                ConverterParameter = MinutesUnitStringFormat
                            });
                        }
                        break;
                    case DateTimeUnitType.Seconds:
                        {
                            SetBinding(p, new Binding()
                            {
                                Converter = new StringFormatConverter(),
                                Source = source,
                                ConverterParameter = SecondsUnitStringFormat
                            });
                        }
                        break;
                    case DateTimeUnitType.Milliseconds:
                        {
                            SetBinding(p, new Binding()
                            {
                                Converter = new StringFormatConverter(),
                                Source = source,
                                ConverterParameter = MillisecondsUnitStringFormat
                            });
                        }
                        break;
                }
            }
            else
            {
                SetBinding(p, new Binding()
                {
                    Converter = new StringFormatConverter(),
                    Source = source,
                    ConverterParameter = StringFormat
                });
            }
        }

        /// <summary>
        /// Numeric labels have no per-unit formats, so StringFormat is passed as it is and may be
        /// null, leaving the result to StringFormatConverter.
        /// </summary>
        private void SetNumericTimeStringFormatting(DependencyProperty p, object source)
        {
            SetBinding(p, new Binding()
            {
                Converter = new StringFormatConverter(),
                Source = source,
                ConverterParameter = StringFormat
            });
        }

        #endregion // Update Formatted Text
    }
}
