// Stand-in for Telerik's RadDatePicker (outside code): WPF's DatePicker, with Telerik's names for its value
// (SelectedValue), its typed text (CurrentDateTimeText), its empty-text watermark, the tooltip shown when the typed
// text is not a date, and SelectionChanged raised when the date changes.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadDatePicker : DatePicker
    {
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof(DateTime?), typeof(RadDatePicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValueChanged));

        public static readonly DependencyProperty CurrentDateTimeTextProperty =
            DependencyProperty.Register("CurrentDateTimeText", typeof(string), typeof(RadDatePicker),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCurrentDateTimeTextChanged));

        public static readonly DependencyProperty DateTimeWatermarkContentProperty =
            DependencyProperty.Register("DateTimeWatermarkContent", typeof(object), typeof(RadDatePicker), new PropertyMetadata(null, OnWatermarkChanged));

        public static readonly DependencyProperty ErrorTooltipContentProperty =
            DependencyProperty.Register("ErrorTooltipContent", typeof(object), typeof(RadDatePicker), new PropertyMetadata(null));

        public static readonly DependencyProperty InputModeProperty =
            DependencyProperty.Register("InputMode", typeof(InputMode), typeof(RadDatePicker), new PropertyMetadata(InputMode.DatePicker));

        private bool syncing;

        static RadDatePicker()
        {
            TextProperty.OverrideMetadata(typeof(RadDatePicker), new FrameworkPropertyMetadata(OnTextChanged));
        }

        public RadDatePicker()
        {
            DateValidationError += (s, e) => ToolTip = ErrorTooltipContent;
            Loaded += (s, e) => ApplyWatermark();
        }

        public DateTime? SelectedValue
        {
            get { return (DateTime?)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public string CurrentDateTimeText
        {
            get { return (string)GetValue(CurrentDateTimeTextProperty); }
            set { SetValue(CurrentDateTimeTextProperty, value); }
        }

        public object DateTimeWatermarkContent
        {
            get { return GetValue(DateTimeWatermarkContentProperty); }
            set { SetValue(DateTimeWatermarkContentProperty, value); }
        }

        public object ErrorTooltipContent
        {
            get { return GetValue(ErrorTooltipContentProperty); }
            set { SetValue(ErrorTooltipContentProperty, value); }
        }

        public InputMode InputMode
        {
            get { return (InputMode)GetValue(InputModeProperty); }
            set { SetValue(InputModeProperty, value); }
        }

        public event SelectionChangedEventHandler SelectionChanged;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ApplyWatermark();
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            ToolTip = null;
            Sync(() => SelectedValue = SelectedDate);
            SelectionChangedEventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        // The watermark is the content shown by the text box of the date picker's template while it is empty.
        private void ApplyWatermark()
        {
            if (DateTimeWatermarkContent == null || Template == null)
            {
                return;
            }
            Control textBox = Template.FindName("PART_TextBox", this) as Control;
            if (textBox == null)
            {
                return;
            }
            textBox.ApplyTemplate();
            ContentControl watermark = textBox.Template == null ? null : textBox.Template.FindName("PART_Watermark", textBox) as ContentControl;
            if (watermark != null)
            {
                watermark.Content = DateTimeWatermarkContent;
            }
        }

        private void Sync(Action action)
        {
            if (syncing)
            {
                return;
            }
            syncing = true;
            try
            {
                action();
            }
            finally
            {
                syncing = false;
            }
        }

        private static void OnSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadDatePicker picker = (RadDatePicker)d;
            picker.Sync(() => picker.SelectedDate = (DateTime?)e.NewValue);
        }

        private static void OnCurrentDateTimeTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadDatePicker picker = (RadDatePicker)d;
            picker.Sync(() => picker.Text = (string)e.NewValue);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadDatePicker picker = (RadDatePicker)d;
            picker.Sync(() => picker.CurrentDateTimeText = (string)e.NewValue);
        }

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadDatePicker)d).ApplyWatermark();
        }
    }
}
