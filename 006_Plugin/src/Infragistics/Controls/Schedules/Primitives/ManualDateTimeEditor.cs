namespace Infragistics.Controls.Schedules.Primitives
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using Infragistics.Controls.Editors;
    using Infragistics.Controls.Editors.Primitives;

    /// <summary>
    /// Used to edit a <see cref="ManualDateTime"/> instance.
    /// </summary>
    [TemplatePart(Name = CalendarPart, Type = typeof(XamCalendar))]
    public class ManualDateTimeEditor : SpinEditorWithDropDown<ManualDateTime>
    {
        #region Constants
        private const string CalendarPart = "Calendar";
        #endregion // Constants

        #region Events

        /// <summary>
        /// Event raised when the <see cref="Value"/> of the editor has changed.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<ManualDateTime> ValueChanged;

        #endregion //Events

        #region Member Variables
        private XamCalendar _calendar;
        private bool _initializingSelectedDate;
        #endregion // Member Variables

        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="ConvertValueToLocal"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ConvertValueToLocalProperty = DependencyPropertyUtilities.Register("ConvertValueToLocal",
            typeof(bool), typeof(ManualDateTimeEditor), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.FalseBox,
            new PropertyChangedCallback(OnConvertValueToLocalChanged)));

        /// <summary>
        /// Identifies the <see cref="DefaultTimeOfDay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultTimeOfDayProperty = DependencyPropertyUtilities.Register("DefaultTimeOfDay",
            typeof(TimeSpan?), typeof(ManualDateTimeEditor), DependencyPropertyUtilities.CreateMetadata(null,
            new PropertyChangedCallback(OnDefaultTimeOfDayChanged)));

        /// <summary>
        /// Identifies the <see cref="LocalTimeZoneToken"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LocalTimeZoneTokenProperty = DependencyPropertyUtilities.Register("LocalTimeZoneToken",
            typeof(TimeZoneToken), typeof(ManualDateTimeEditor), DependencyPropertyUtilities.CreateMetadata(null,
            new PropertyChangedCallback(OnLocalTokenChanged)));

        /// <summary>
        /// Identifies the <see cref="SmallChange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SmallChangeProperty = DependencyPropertyUtilities.Register("SmallChange",
            typeof(TimeSpan), typeof(ManualDateTimeEditor), DependencyPropertyUtilities.CreateMetadata(TimeSpan.FromDays(1)));

        /// <summary>
        /// Identifies the <see cref="StringFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty = DependencyPropertyUtilities.Register("StringFormat",
            typeof(string), typeof(ManualDateTimeEditor), DependencyPropertyUtilities.CreateMetadata("d",
            new PropertyChangedCallback(OnStringFormatChanged)));

        /// <summary>
        /// Identifies the <see cref="TreatStringOutsideMinMaxAsText"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty TreatStringOutsideMinMaxAsTextProperty = DependencyPropertyUtilities.Register("TreatStringOutsideMinMaxAsText",
            typeof(bool), typeof(ManualDateTimeEditor), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.FalseBox,
            new PropertyChangedCallback(OnTreatStringOutsideMinMaxAsTextChanged)));

        #endregion // Dependency Properties
        #region Constructor
        static ManualDateTimeEditor()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ManualDateTimeEditor"/>.
        /// </summary>
        public ManualDateTimeEditor()
        {
            this.DefaultStyleKey = typeof(ManualDateTimeEditor);
        }
        #endregion // Constructor

        #region Base Class Overrides

        #region CompareValues
        /// <summary>
        /// Returns an integer that indicates whether one instance of a <see cref="ManualDateTime"/> is greater than, equal to, or less than another.
        /// </summary>
        /// <param name="value1">The first value.</param>
        /// <param name="value2">The second value.</param>
        /// <returns>A value greater than zero if value1 is larger than value2; a value of zero if value1 is equal to value2; or a value less than zero if value1 is smaller than value2.</returns>
        protected override int CompareValues(ManualDateTime value1, ManualDateTime value2)
        {
            return Comparer<DateTime?>.Default.Compare(value1.Value, value2.Value);
        }
        #endregion // CompareValues

        #region ConvertFromText
        /// <summary>
        /// Returns a <see cref="ManualDateTime"/> from the specified text.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        protected override ManualDateTime ConvertFromText(string text)
        {
            ManualDateTime value = ManualDateTimeConverter.FromString(text, System.Globalization.CultureInfo.CurrentCulture, StringFormat, DefaultTimeOfDay, LocalTimeZoneToken);

            if (value.Type == ManualValueType.Value)
            {
                if (TreatStringOutsideMinMaxAsText &&
                    (CompareValues(value, Minimum) < 0 || CompareValues(value, Maximum) > 0))
                {
                    value = new ManualDateTime(text);
                }
                else if (ConvertValueToLocal)
                    value = this.ToUtc(value.Value.Value);
            }
            return value;
        }
        #endregion // ConvertFromText

        #region ConvertToText
        /// <summary>
        /// Converts a <see cref="ManualDateTime"/> to a <see cref="String"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected override string ConvertToText(ManualDateTime value)
        {
            if (ConvertValueToLocal && value.Type == ManualValueType.Value)
                value = this.ToLocal(value.Value.Value);

            return ManualDateTimeConverter.ToString(value, StringFormat, System.Globalization.CultureInfo.CurrentCulture);
        }
        #endregion // ConvertToText

        #region GetDefaultNullSpinValue
        internal override ManualDateTime GetDefaultNullSpinValue()
        {
            DateTime dt = DateTime.Today;
            if (this.DefaultTimeOfDay != null)
                dt = dt.Add(this.DefaultTimeOfDay.Value);
            return new ManualDateTime(dt);
        }
        #endregion // GetDefaultNullSpinValue

        #region IsNullValue
        internal override bool IsNullValue(ManualDateTime value)
        {
            return value.Type != ManualValueType.Value;
        }
        #endregion // IsNullValue

        #region OnApplyTemplate
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (this._calendar != null)
            {
                this._calendar.SelectionCommitted -= new EventHandler(this.OnSelectionCommitted);
                this._calendar.SelectedDatesChanged -= new EventHandler<SelectedDatesChangedEventArgs>(this.OnCalendarSelectedDatesChanged);
            }

            this._calendar = this.GetTemplateChild(CalendarPart) as XamCalendar;

            if (this._calendar != null)
            {
                this.InitializeSelectedDate(this.Value.Value);

                this._calendar.SelectionCommitted += new EventHandler(this.OnSelectionCommitted);
                this._calendar.SelectedDatesChanged += new EventHandler<SelectedDatesChangedEventArgs>(this.OnCalendarSelectedDatesChanged);
            }
        }
        #endregion // OnApplyTemplate

        #region OnGotFocus
        /// <summary>
        /// Called before the <see cref="FrameworkElement.GotFocus"/> event occurs.
        /// </summary>
        /// <param name="e">A <see cref="RoutedEventArgs"/> that contains the event data.</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (this.IsDropDownOpen && this._calendar != null)
                this._calendar.Focus();
        }
        #endregion // OnGotFocus

        #region OnPopupOpened
        /// <summary>
        /// Called when the drop down is opened.
        /// </summary>
        protected override void OnPopupOpened()
        {
            base.OnPopupOpened();

            if (this._calendar != null)
            {
                this._calendar.Focus();

                this.InitializeCalendarStateInPopup();
            }

            if (this._calendar != null)
            {
                if (this._calendar.SelectedDate != null)
                {
                    this._calendar.ActiveDate = this._calendar.SelectedDate;
                }
            }
        }
        #endregion // OnPopupOpened

        #region OnValueChanged
        /// <summary>
        /// Called when the value has been changed.
        /// </summary>
        /// <param name="oldValue">Previous value.</param>
        /// <param name="newValue">New value.</param>
        protected override void OnValueChanged(ManualDateTime oldValue, ManualDateTime newValue)
        {
            RoutedPropertyChangedEventHandler<ManualDateTime> handler = this.ValueChanged;
            if (handler != null)
                handler(this, new RoutedPropertyChangedEventArgs<ManualDateTime>(oldValue, newValue));

            this.InitializeSelectedDate(this.Value.Value);
        }
        #endregion // OnValueChanged

        #region SpinValue

        /// <summary>
        /// Called to obtain a new spun value based on the current value when user interaction
        /// spins up or down.
        /// </summary>
        /// <param name="value">Current <see cref="Value"/>.</param>
        /// <param name="up"><b>true</b> when user interaction spins up; otherwise <b>false</b>.</param>
        /// <returns>New value in response to a spin action.</returns>
        protected override ManualDateTime SpinValue(ManualDateTime value, bool up)
        {
            ManualValueType type = value.Type;
            if (type == ManualValueType.Text)
            {
                value = this.NullSpinValue;

                if (value.Type == ManualValueType.Null)
                    value = up ? this.GetMinimum(value) : this.GetMaximum(value);

                return value;
            }
            else if (type == ManualValueType.Null)
            {
                return this.NullSpinValue;
            }

            // we know at this point the Value.Value is not null
            DateTime? dt = value.Value;
            TimeSpan delta = this.SmallChange;

            DateTime date = up
                ? dt.Value.Add(delta)
                : dt.Value.Subtract(delta);

            return new ManualDateTime(date);
        }
        #endregion // SpinValue
        #endregion // Base Class Overrides

        #region OnPropertyChanged

        /// <summary>
        /// Called when the property changed.
        /// </summary>
        /// <param name="d">Dependency object on which the change occurred.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnConvertValueToLocalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualDateTimeEditor owner = (ManualDateTimeEditor)d;
            owner.UpdateTextFromValue();
        }

        /// <summary>
        /// Called when the DefaultTimeOfDay property changed.
        /// </summary>
        /// <param name="d">Dependency object on which the change occurred.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnDefaultTimeOfDayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is TimeSpan)
            {
                TimeSpan? value = (TimeSpan?)e.NewValue;

                ProjectUtilities.ValidateTimeOfDay(value.Value);
            }
        }

        /// <summary>
        /// Called when the property changed.
        /// </summary>
        /// <param name="d">Dependency object on which the change occurred.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnLocalTokenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualDateTimeEditor owner = (ManualDateTimeEditor)d;
            owner.UpdateTextFromValue();
        }

        /// <summary>
        /// Called when the property changed.
        /// </summary>
        /// <param name="d">Dependency object on which the change occurred.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualDateTimeEditor owner = (ManualDateTimeEditor)d;
            owner.UpdateTextFromValue();
        }

        /// <summary>
        /// Called when the property changed.
        /// </summary>
        /// <param name="d">Dependency object on which the change occurred.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnTreatStringOutsideMinMaxAsTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ManualDateTimeEditor owner = (ManualDateTimeEditor)d;
            owner.UpdateValueFromText(true);
        }
        #endregion // OnPropertyChanged

        #region Infrastructure

        private class ManualDateToDateTimeTimeConverter : System.Windows.Data.IValueConverter
        {
            private ManualDateTimeEditor _owner;

            internal ManualDateToDateTimeTimeConverter(ManualDateTimeEditor owner)
            {
                _owner = owner;
            }


            #region IValueConverter Members

            object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value == null)
                    return null;
                else if (value is ManualDateTime)
                {
                    return ((ManualDateTime)value).Value;
                }

                return DependencyProperty.UnsetValue;
            }

            object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value == null)
                {
                    return _owner.ConvertFromText(_owner.ConvertToText(default(ManualDateTime)));
                }
                else if (value is DateTime)
                {
                    DateTime dt = (DateTime)value;

                    if (this._owner.DefaultTimeOfDay != null)
                        dt = dt.Add(this._owner.DefaultTimeOfDay.Value);

                    return _owner.ConvertFromText(_owner.ConvertToText(new ManualDateTime(dt)));
                }

                return DependencyProperty.UnsetValue;
            }
            #endregion
        }
        #endregion // Infrastructure

        #region Properties

        #region Public

        #region ConvertValueToLocal
        /// <summary>
        /// Gets/sets whether to always convert the time value to local time.
        /// </summary>
        public bool ConvertValueToLocal
        {
            get
            {
                return (bool)this.GetValue(ConvertValueToLocalProperty);
            }
            set
            {
                this.SetValue(ConvertValueToLocalProperty, value);
            }
        }
        #endregion // ConvertValueToLocal

        #region DefaultTimeOfDay
        /// <summary>
        /// Gets or sets the default time of day to use if the user only specifies the date in the input string.
        /// </summary>
        /// <value>The default time of day.</value>
        public TimeSpan? DefaultTimeOfDay
        {
            get
            {
                return (TimeSpan?)this.GetValue(DefaultTimeOfDayProperty);
            }
            set
            {
                this.SetValue(DefaultTimeOfDayProperty, value);
            }
        }
        #endregion // DefaultTimeOfDay

        #region LocalTimeZoneToken
        /// <summary>
        /// Gets or sets the TimeZoneToken that represents the local time zone.
        /// </summary>
        public TimeZoneToken LocalTimeZoneToken
        {
            get
            {
                return (TimeZoneToken)this.GetValue(LocalTimeZoneTokenProperty);
            }
            set
            {
                this.SetValue(LocalTimeZoneTokenProperty, value);
            }
        }
        #endregion //LocalTimeZoneToken

        #region SmallChange
        /// <summary>
        /// Gets or sets a time interval. The default value is one day.
        /// </summary>
        public TimeSpan SmallChange
        {
            get
            {
                return (TimeSpan)this.GetValue(SmallChangeProperty);
            }
            set
            {
                this.SetValue(SmallChangeProperty, value);
            }
        }
        #endregion // SmallChange

        #region StringFormat
        /// <summary>
        /// The one- or two-letter format specifier for ToString method.
        /// The default value is "d" (which corresponds to the short date pattern).
        /// </summary> 
        public string StringFormat
        {
            get
            {
                return (string)this.GetValue(StringFormatProperty);
            }
            set
            {
                this.SetValue(StringFormatProperty, value);
            }
        }
        #endregion // StringFormat

        #endregion // Public

        #region Internal

        #region TreatStringOutsideMinMaxAsText
        /// <summary>
        /// Gets/sets whether entered text whose date lies outside the minimum/maximum is kept as text.
        /// </summary>
        internal bool TreatStringOutsideMinMaxAsText
        {
            get
            {
                return (bool)this.GetValue(TreatStringOutsideMinMaxAsTextProperty);
            }
            set
            {
                this.SetValue(TreatStringOutsideMinMaxAsTextProperty, value);
            }
        }
        #endregion // TreatStringOutsideMinMaxAsText

        #endregion // Internal

        #endregion // Properties

        #region Methods

        #region Private

        #endregion // Private

        #region Internal

        #region InitializeCalendarStateInPopup
        private void InitializeCalendarStateInPopup()
        {
            this._calendar.CurrentMode = this._calendar.MinCalendarMode;

            // initialize the view to display the selected value
            if (this._calendar.SelectedDate != null)
                this._calendar.BringDateIntoView((DateTime)this._calendar.SelectedDate);
        }
        #endregion // InitializeCalendarStateInPopup

        #region InitializeSelectedDate
        private void InitializeSelectedDate(DateTime? date)
        {
            if (this._calendar == null)
                return;

            if (date.HasValue && this.ConvertValueToLocal)
                date = this.ToLocal(date.Value);

            bool verify = this._initializingSelectedDate;

            try
            {
                this._initializingSelectedDate = true;

                this._calendar.SelectedDate = date.HasValue
                    ? date.Value.Date
                    : (DateTime?)null;
            }
            finally
            {
                this._initializingSelectedDate = verify;
            }
        }
        #endregion // InitializeSelectedDate

        #region ToLocal / ToUtc
        // The value is kept in UTC when ConvertValueToLocal is set; what the user reads and picks is in the local time zone.
        private DateTime ToLocal(DateTime utc)
        {
            TimeZoneToken timeZoneToken = this.LocalTimeZoneToken;
            return timeZoneToken != null ? timeZoneToken.ConvertFromUtc(utc) : utc.ToLocalTime();
        }

        private DateTime ToUtc(DateTime local)
        {
            TimeZoneToken timeZoneToken = this.LocalTimeZoneToken;
            return timeZoneToken != null ? timeZoneToken.ConvertToUtc(local) : local.ToUniversalTime();
        }
        #endregion // ToLocal / ToUtc

        #endregion // Internal

        #endregion // Methods

        #region Event Handlers
        private void OnCalendarSelectedDatesChanged(object sender, SelectedDatesChangedEventArgs e)
        {
            if (this._initializingSelectedDate)
                return;

            XamCalendar calendar = (XamCalendar)sender;
            this.ProcessCalendarSelectionCommitted(calendar);
        }

        #region OnSelectionCommitted
        private void OnSelectionCommitted(object sender, EventArgs e)
        {
            if (sender == this._calendar && this.IsDropDownOpen)
            {
                this.ToggleDropDown();
                this.ProcessCalendarSelectionCommitted(this._calendar);
            }
        }

        #region ProcessCalendarSelectionCommitted
        private void ProcessCalendarSelectionCommitted(XamCalendar calendar)
        {
            if (calendar == null || calendar != this._calendar)
                return;

            ManualDateTime value = this.Value;

            DateTime? date = calendar.SelectedDates.Count > 0 ? calendar.SelectedDates[0] : (DateTime?)null;
            if (date != null)
            {
                DateTime dt = date.Value.Date;

                if (value.Value != null)
                {
                    // we already know that the DateTime? isn't null so we have a value
                    DateTime dt2 = value.Value.Value;

                    if (this.ConvertValueToLocal)
                        dt2 = this.ToLocal(dt2);

                    // only preserve the portion that is time of day from the existing value. we will pull the date portion from the 
                    // one that was selected. (the date portion of the DateTime may be for the week before or after the current).
                    dt = dt.Add(dt2.TimeOfDay);
                }
                else
                {
                    TimeSpan? timeOfDay = this.DefaultTimeOfDay;
                    dt = dt.Add(timeOfDay != null ? timeOfDay.Value : TimeSpan.Zero);
                }

                if (this.ConvertValueToLocal)
                    dt = this.ToUtc(dt);

                this.Value = new ManualDateTime(dt);
            }
            else
            {
                // we couldn't determine a date for some reason so default to null - that should
                // be different from the current value or why are we here?
                this.Value = date;
            }
        }
        #endregion // ProcessCalendarSelectionCommitted
        #endregion // OnSelectionCommitted

        #endregion // Event Handlers
    }
}
