// Stand-in for the Silverlight SDK's AutoCompleteBox (outside code): a text box that, a moment after the user types,
// raises Populating, fills a drop-down list with the items of ItemsSource that match the text (FilterMode), raises
// Populated, and puts the chosen item into SelectedItem and Text; IsTextCompletionEnabled completes the typed text
// with the first match.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows.Controls
{
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_Selector", Type = typeof(ListBox))]
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(AutoCompleteBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(AutoCompleteBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemPropertyChanged));

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(AutoCompleteBox), new PropertyMetadata(false));

        public static readonly DependencyProperty IsTextCompletionEnabledProperty =
            DependencyProperty.Register("IsTextCompletionEnabled", typeof(bool), typeof(AutoCompleteBox), new PropertyMetadata(false));

        public static readonly DependencyProperty FilterModeProperty =
            DependencyProperty.Register("FilterMode", typeof(AutoCompleteFilterMode), typeof(AutoCompleteBox), new PropertyMetadata(AutoCompleteFilterMode.StartsWith));

        public static readonly DependencyProperty MinimumPopulateDelayProperty =
            DependencyProperty.Register("MinimumPopulateDelay", typeof(int), typeof(AutoCompleteBox), new PropertyMetadata(0));

        public static readonly RoutedEvent TextChangedEvent =
            EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AutoCompleteBox));

        public static readonly RoutedEvent SelectionChangedEvent =
            EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(AutoCompleteBox));

        private readonly DispatcherTimer delayTimer;
        private TextBox textBox;
        private ListBox selector;
        private List<object> view = new List<object>();
        private string searchText = string.Empty;
        private bool updatingText;
        private bool updatingSelection;
        private bool userTyped;
        private bool deleting;

        static AutoCompleteBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoCompleteBox), new FrameworkPropertyMetadata(typeof(AutoCompleteBox)));
            FocusableProperty.OverrideMetadata(typeof(AutoCompleteBox), new FrameworkPropertyMetadata(false));
        }

        public AutoCompleteBox()
        {
            delayTimer = new DispatcherTimer();
            delayTimer.Tick += DelayTimer_Tick;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public bool IsTextCompletionEnabled
        {
            get { return (bool)GetValue(IsTextCompletionEnabledProperty); }
            set { SetValue(IsTextCompletionEnabledProperty, value); }
        }

        public AutoCompleteFilterMode FilterMode
        {
            get { return (AutoCompleteFilterMode)GetValue(FilterModeProperty); }
            set { SetValue(FilterModeProperty, value); }
        }

        // Milliseconds to wait after the last key before the list is filled.
        public int MinimumPopulateDelay
        {
            get { return (int)GetValue(MinimumPopulateDelayProperty); }
            set { SetValue(MinimumPopulateDelayProperty, value); }
        }

        public event RoutedEventHandler TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        public event SelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        public event PopulatingEventHandler Populating;

        public event PopulatedEventHandler Populated;

        public override void OnApplyTemplate()
        {
            if (textBox != null)
            {
                textBox.TextChanged -= TextBox_TextChanged;
                textBox.PreviewKeyDown -= TextBox_PreviewKeyDown;
            }
            if (selector != null)
            {
                selector.PreviewMouseLeftButtonUp -= Selector_PreviewMouseLeftButtonUp;
            }

            base.OnApplyTemplate();
            textBox = GetTemplateChild("PART_TextBox") as TextBox;
            selector = GetTemplateChild("PART_Selector") as ListBox;

            if (textBox != null)
            {
                SetTextBoxText(Text);
                textBox.TextChanged += TextBox_TextChanged;
                textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            }
            if (selector != null)
            {
                selector.ItemsSource = view;
                selector.PreviewMouseLeftButtonUp += Selector_PreviewMouseLeftButtonUp;
            }
        }

        // Shows the items for the text of the last Populating; called by a Populating handler that cancelled.
        public void PopulateComplete()
        {
            view = Filter(ItemsSource, searchText);
            if (selector != null)
            {
                selector.ItemsSource = view;
                selector.SelectedIndex = -1;
            }

            PopulatedEventHandler populated = Populated;
            if (populated != null)
            {
                populated(this, new PopulatedEventArgs(new ReadOnlyCollection<object>(view)));
            }

            bool typing = userTyped;
            userTyped = false;
            if (typing)
            {
                MatchTypedText();
            }
            IsDropDownOpen = view.Count > 0 && IsKeyboardFocusWithin;
        }

        protected virtual void OnPopulating(PopulatingEventArgs e)
        {
            PopulatingEventHandler handler = Populating;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Populate()
        {
            delayTimer.Stop();
            searchText = Text ?? string.Empty;
            if (searchText.Length == 0)
            {
                view = new List<object>();
                if (selector != null)
                {
                    selector.ItemsSource = view;
                }
                IsDropDownOpen = false;
                userTyped = false;
                return;
            }

            PopulatingEventArgs args = new PopulatingEventArgs(searchText);
            OnPopulating(args);
            if (!args.Cancel)
            {
                PopulateComplete();
            }
        }

        private List<object> Filter(IEnumerable items, string text)
        {
            List<object> result = new List<object>();
            if (items == null)
            {
                return result;
            }
            foreach (object item in items)
            {
                if (FilterMode == AutoCompleteFilterMode.None ||
                    ItemText(item).StartsWith(text ?? string.Empty, StringComparison.CurrentCultureIgnoreCase))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        // After the user typed: complete the text with the first match, or select the item the text names exactly.
        private void MatchTypedText()
        {
            string typed = Text ?? string.Empty;
            object match = null;
            foreach (object item in view)
            {
                string itemText = ItemText(item);
                if (IsTextCompletionEnabled && itemText.StartsWith(typed, StringComparison.CurrentCultureIgnoreCase))
                {
                    match = item;
                    break;
                }
                if (string.Equals(itemText, typed, StringComparison.CurrentCultureIgnoreCase))
                {
                    match = item;
                    break;
                }
            }

            SetSelectedItemOnly(match);
            if (match != null && IsTextCompletionEnabled && !deleting && textBox != null)
            {
                string itemText = ItemText(match);
                if (itemText.Length > typed.Length)
                {
                    SetTextFromControl(itemText);
                    textBox.Select(typed.Length, itemText.Length - typed.Length);
                }
            }
        }

        private void Commit(object item)
        {
            SetSelectedItemOnly(item);
            if (item != null)
            {
                SetTextFromControl(ItemText(item));
                if (textBox != null)
                {
                    textBox.CaretIndex = textBox.Text.Length;
                }
            }
            IsDropDownOpen = false;
        }

        private void SetSelectedItemOnly(object item)
        {
            updatingSelection = true;
            try
            {
                SelectedItem = item;
            }
            finally
            {
                updatingSelection = false;
            }
        }

        private void SetTextFromControl(string text)
        {
            updatingText = true;
            try
            {
                Text = text;
            }
            finally
            {
                updatingText = false;
            }
        }

        private void SetTextBoxText(string text)
        {
            if (textBox != null && textBox.Text != (text ?? string.Empty))
            {
                updatingText = true;
                try
                {
                    textBox.Text = text ?? string.Empty;
                }
                finally
                {
                    updatingText = false;
                }
            }
        }

        private static string ItemText(object item)
        {
            return item == null ? string.Empty : (item.ToString() ?? string.Empty);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (updatingText)
            {
                return;
            }
            userTyped = true;
            Text = textBox.Text;

            if (MinimumPopulateDelay > 0)
            {
                delayTimer.Stop();
                delayTimer.Interval = TimeSpan.FromMilliseconds(MinimumPopulateDelay);
                delayTimer.Start();
            }
            else
            {
                Populate();
            }
        }

        private void DelayTimer_Tick(object sender, EventArgs e)
        {
            Populate();
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The text is not completed again after the user deleted part of it.
            deleting = e.Key == Key.Back || e.Key == Key.Delete;
            if (!IsDropDownOpen || selector == null || view.Count == 0)
            {
                return;
            }
            switch (e.Key)
            {
                case Key.Down:
                    selector.SelectedIndex = Math.Min(selector.SelectedIndex + 1, view.Count - 1);
                    selector.ScrollIntoView(selector.SelectedItem);
                    e.Handled = true;
                    break;
                case Key.Up:
                    selector.SelectedIndex = Math.Max(selector.SelectedIndex - 1, 0);
                    selector.ScrollIntoView(selector.SelectedItem);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    if (selector.SelectedItem != null)
                    {
                        Commit(selector.SelectedItem);
                        e.Handled = true;
                    }
                    break;
                case Key.Escape:
                    IsDropDownOpen = false;
                    e.Handled = true;
                    break;
            }
        }

        private void Selector_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DependencyObject source = e.OriginalSource as DependencyObject;
            ListBoxItem container = null;
            while (source != null && container == null)
            {
                container = source as ListBoxItem;
                source = Media.VisualTreeHelper.GetParent(source);
            }
            if (container != null)
            {
                Commit(selector.ItemContainerGenerator.ItemFromContainer(container));
                if (textBox != null)
                {
                    textBox.Focus();
                }
            }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutoCompleteBox box = (AutoCompleteBox)d;
            box.SetTextBoxText((string)e.NewValue);
            box.RaiseEvent(new RoutedEventArgs(TextChangedEvent, box));
        }

        private static void OnSelectedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutoCompleteBox box = (AutoCompleteBox)d;
            if (!box.updatingSelection && e.NewValue != null)
            {
                box.SetTextFromControl(ItemText(e.NewValue));
            }
            IList removed = e.OldValue == null ? new object[0] : new[] { e.OldValue };
            IList added = e.NewValue == null ? new object[0] : new[] { e.NewValue };
            box.RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, removed, added));
        }
    }
}
