/*
 * Two attached boolean properties make text boxes select all of their text, one when focus arrives
 * through the Tab key and one on any focus. Setting either property to true on a FrameworkElement
 * hooks a shared static handler to its KeyUp or GotFocus event, and setting it to false unhooks
 * that handler. Both handlers act on whichever element currently holds keyboard focus, not on the
 * sender, and only when that element is a TextBox.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados
{
    public class TextBoxSelection
    {
        public static readonly DependencyProperty SelectAllOnTabFocusProperty =
            DependencyProperty.RegisterAttached(
                "SelectAllOnTabFocus",
                typeof(bool),
                typeof(TextBoxSelection),
                new PropertyMetadata(OnSelectAllOnTabFocusPropertyChanged));

        public static bool GetSelectAllOnTabFocus(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(SelectAllOnTabFocusProperty);
        }

        public static void SetSelectAllOnTabFocus(
            DependencyObject dependencyObject,
            bool selectAllOnTabFocus)
        {
            dependencyObject.SetValue(SelectAllOnTabFocusProperty, selectAllOnTabFocus);
        }

        private static void OnSelectAllOnTabFocusPropertyChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Attaching either property to anything that is not a FrameworkElement throws an
            // InvalidCastException here.
            System.Windows.FrameworkElement control = (System.Windows.FrameworkElement)dependencyObject;

            // The callback runs only when the value actually changes, so setting true twice does
            // not add the handler twice.
            if ((bool)e.NewValue)
            {
                control.KeyUp += control_KeyUp;
            }
            else
            {
                control.KeyUp -= control_KeyUp;
            }
        }

        /// <summary>
        /// Reads the focused element when the key is released, so after a Tab the text box that
        /// just received focus is the one selected.
        /// </summary>
        private static void control_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                var focused = System.Windows.Input.Keyboard.FocusedElement;
                // The is test is false for null, so any focused element that is not a TextBox is
                // left alone.
                if (focused != null && focused is TextBox)
                {
                    ((TextBox)focused).SelectAll();
                }
            }
        }

        public static readonly DependencyProperty SelectAllOnFocusProperty =
            DependencyProperty.RegisterAttached(
                "SelectAllOnFocus",
                typeof(bool),
                typeof(TextBoxSelection),
                new PropertyMetadata(OnSelectAllOnFocusPropertyChanged));

        public static bool GetSelectAllOnFocus(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(SelectAllOnFocusProperty);
        }

        public static void SetSelectAllOnFocus(
            DependencyObject dependencyObject,
            bool selectAllOnFocus)
        {
            dependencyObject.SetValue(SelectAllOnFocusProperty, selectAllOnFocus);
        }

        private static void OnSelectAllOnFocusPropertyChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            // Same cast rule as the Tab variant: the target must be a FrameworkElement.
            System.Windows.FrameworkElement control = (System.Windows.FrameworkElement)dependencyObject;

            if ((bool)e.NewValue)
            {
                control.GotFocus += control_GotFocus;
            }
            else
            {
                control.GotFocus -= control_GotFocus;
            }
        }

        /// <summary>
        /// GotFocus bubbles, so setting the property on a container also covers text boxes inside
        /// it, because the focused element is looked up rather than taken from the sender.
        /// </summary>
        private static void control_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            var focused = System.Windows.Input.Keyboard.FocusedElement;

            if (focused != null && focused is TextBox)
            {
                ((TextBox)focused).SelectAll();
            }
        }
    }
}
