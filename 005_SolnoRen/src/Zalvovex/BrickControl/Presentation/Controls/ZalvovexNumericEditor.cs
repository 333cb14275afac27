/*
 * A TextBox subtype that registers two attached properties, Filter and NumDigitos, which restrict
 * any text box to numeric typing. Setting either property hooks the same three handlers onto the
 * box, removing them first so that repeated sets do not stack them. On key down, the Filter value
 * picks a validator, and keys it rejects are marked handled so they are not typed. On text change,
 * MaxLength is taken from NumDigitos and an empty box is refilled with "0". On key up, the caret
 * moves to the end unless text is selected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class ZalvovexNumericEditor : TextBox
    {
        /// <summary>
        /// Registered as attached, so it can be set on any TextBox, not only this class; its change
        /// callback is what wires the input handlers.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
           DependencyProperty.RegisterAttached(
              "Filter",
                    typeof(NumericType),
                    typeof(ZalvovexNumericEditor),
                    new PropertyMetadata(OnFilterChanged));

        public static readonly DependencyProperty NumDigitosProperty =
           DependencyProperty.RegisterAttached(
              "NumDigitos",
                    typeof(int),
                    typeof(ZalvovexNumericEditor),
                    new PropertyMetadata(OnNumDigitosChanged));

        /// <summary>
        /// Written by SetNumDigitos with the latest value set on any control; the handlers instead
        /// read each control's own value through GetNumDigitos.
        /// </summary>
        public static int _numDigitos;

        public static NumericType GetFilter(DependencyObject dependencyObject)
        {
           return (NumericType)dependencyObject.GetValue(FilterProperty);
        }

        public static void SetNumDigitos(DependencyObject dependencyObject, int value)
        {
           dependencyObject.SetValue(NumDigitosProperty, value);
           _numDigitos = value;
        }

        public static int GetNumDigitos(DependencyObject dependencyObject)
        {
           return (int)dependencyObject.GetValue(NumDigitosProperty);
        }

        public static void SetFilter(DependencyObject dependencyObject, NumericType value)
        {
           dependencyObject.SetValue(FilterProperty, value);
        }

        /// <summary>
        /// Detaching before attaching leaves exactly one subscription of each handler, however
        /// often either property changes.
        /// </summary>
        private static void OnFilterChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
           TextBox textBox = dependencyObject as TextBox;
           if (textBox != null)
           {
              textBox.KeyDown -= textBox_KeyDown;
              textBox.KeyUp -= textBox_KeyUp;
              textBox.TextChanged -= textBox_TextChanged;
              textBox.KeyDown += textBox_KeyDown;
              textBox.KeyUp += textBox_KeyUp;
              textBox.TextChanged += textBox_TextChanged;
           }
        }

        /// <summary>
        /// Same wiring as OnFilterChanged, so setting only NumDigitos also turns on filtering,
        /// using whatever GetFilter returns by default.
        /// </summary>
        private static void OnNumDigitosChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
           TextBox textBox = dependencyObject as TextBox;
           if (textBox != null)
           {
              textBox.KeyDown -= textBox_KeyDown;
              textBox.KeyUp -= textBox_KeyUp;
              textBox.TextChanged -= textBox_TextChanged;
              textBox.KeyDown += textBox_KeyDown;
              textBox.KeyUp += textBox_KeyUp;
              textBox.TextChanged += textBox_TextChanged;
           }
        }

        /// <summary>
        /// MaxLength is reapplied on every change; if NumDigitos was never set it reads 0, which
        /// TextBox treats as no limit. Writing "0" into an empty box raises TextChanged again, and
        /// that second pass finds text and stops.
        /// </summary>
        private static void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
           TextBox textBox = sender as TextBox;
           if (null == textBox) textBox = e.OriginalSource as TextBox;
           textBox.MaxLength = GetNumDigitos(textBox);
           if ( (String.IsNullOrEmpty(textBox.Text)) )
           {
              textBox.Text = "0";
           }
           
        }

        /// <summary>
        /// Keeps typed digits appending by moving the caret to the end after each key. An existing
        /// selection, such as the one made when a minus replaces "0", is left alone.
        /// </summary>
        private static void textBox_KeyUp(object sender, KeyEventArgs e)
        {
           if (e.OriginalSource is TextBox)
           {
              TextBox textBox = (TextBox)e.OriginalSource;
              if (textBox.SelectionLength < 1)
              {
                 textBox.SelectionStart = textBox.Text.Length;
              }
           }
        }

        /// <summary>
        /// Keys passed by IsValidOtherKey are never filtered. Other keys are handled, and so
        /// swallowed, when the validator for the Filter value rejects them; a Filter value missing
        /// from the switch lets every key through.
        /// </summary>
        private static void textBox_KeyDown(object sender, KeyEventArgs e)
        {
           if (IsValidOtherKey(e.Key))
           {
              return;
           }

           NumericType filterType = GetFilter(((DependencyObject)(sender)));
           TextBox textBox = sender as TextBox;
           if (null == textBox) textBox = e.OriginalSource as TextBox;
           switch (filterType)
           {
              case NumericType.PositiveInteger:
                 e.Handled = !IsValidIntegerKey(textBox, e.Key, KeyInterop.VirtualKeyFromKey(e.Key), false);
                 break;
              case NumericType.Integer:
                 e.Handled = !IsValidIntegerKey(textBox, e.Key, KeyInterop.VirtualKeyFromKey(e.Key), true);
                 break;
              case NumericType.PositiveDecimal:
                 e.Handled = !IsValidDecimalKey(textBox, e.Key, KeyInterop.VirtualKeyFromKey(e.Key), false);
                 break;
              case NumericType.Decimal:
                 e.Handled = !IsValidDecimalKey(textBox, e.Key, KeyInterop.VirtualKeyFromKey(e.Key), true);
                 break;
              case NumericType.Double:
                 e.Handled = !IsValidDoubleKey(textBox, e.Key, KeyInterop.VirtualKeyFromKey(e.Key), true);
                 break;
           }
        }

        /// <summary>
        /// Passes any key with Control held, every key whose enumeration value lies below D0 other
        /// than Space, and every key between Z and NumPad0. Space, digits, letters and keys from
        /// NumPad0 upward go on to the filter.
        /// </summary>
        private static bool IsValidOtherKey(Key key)
        {
           if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
           {
              return true;
           }
           if ((key < Key.D0 && key != Key.Space) || (key > Key.Z && key < Key.NumPad0))
           {
              return true;
           }
           return false;
        }

        /// <summary>
        /// Holding Shift rejects everything, including shifted digit keys. Top-row and number-pad
        /// digits are accepted. A minus, either Subtract or key code 189, is accepted only when
        /// negatives are allowed and the box is empty or holds exactly "0"; in the "0" case the
        /// text is selected so the minus replaces it. Example: text "0" with minus is selected and
        /// accepted, while text "12" with minus is rejected.
        /// </summary>
        private static bool IsValidIntegerKey(TextBox textBox, Key key, int platformKeyCode, bool negativeAllowed)
            {
                if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                {
                    return false;
                }
                if ((Key.D0 <= key && key <= Key.D9) || (Key.NumPad0 <= key && key <= Key.NumPad9))
                {
                    return true;
                }
                if (negativeAllowed)
                {
                    if (key == Key.Subtract || (key == KeyInterop.KeyFromVirtualKey(platformKeyCode) && platformKeyCode == 189))
                    {
                        if (textBox.Text == "0")
                        {
                            textBox.SelectAll();
                            return true;
                        }
                        return textBox.Text.Length == 0;
                    }
                }
                return false;
            }

        /// <summary>
        /// Accepts what the integer check accepts, plus key code 190 at any time and key code 188
        /// only while the text has no comma. Example: "3,5" rejects another 188 but still accepts
        /// 190.
        /// </summary>
        private static bool IsValidDecimalKey(TextBox textBox, Key key, int platformKeyCode, bool negativeAllowed)
            {
                if (IsValidIntegerKey(textBox, key, platformKeyCode, negativeAllowed))
                {
                    return true;
                }
                if (key == KeyInterop.KeyFromVirtualKey(platformKeyCode) && platformKeyCode == 190)
                {
                    return true;
                }
                return (key == KeyInterop.KeyFromVirtualKey(platformKeyCode) && platformKeyCode == 188) && !textBox.Text.Contains(",");  
            }

        /// <summary>
        /// Applies the same rules as IsValidDecimalKey; KeyDown calls it only with negatives
        /// allowed.
        /// </summary>
        private static bool IsValidDoubleKey(TextBox textBox, Key key, int platformKeyCode, bool negativeAllowed)
        {
            if (IsValidIntegerKey(textBox, key, platformKeyCode, negativeAllowed))
            {
                return true;
            }
            if (key == KeyInterop.KeyFromVirtualKey(platformKeyCode) && platformKeyCode == 190)
            {
                return true;
            }
            return (key == KeyInterop.KeyFromVirtualKey(platformKeyCode) && platformKeyCode == 188) && !textBox.Text.Contains(",");  
        }

        private static bool IsValidAlphaKey(Key key)
        {
           if ((Key.A <= key && key <= Key.Z))
              return true;
           return false;
        }
    }
}
