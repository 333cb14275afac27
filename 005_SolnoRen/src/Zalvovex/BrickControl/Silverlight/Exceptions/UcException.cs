using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Zalvovex.BrickControl.Silverlight.Exceptions
{
    /// <summary>
    /// Muestra el mensaje de error del ViewModel de la pantalla (MsgException) mientras lo haya.
    /// </summary>
    public class UcException : UserControl
    {
        public UcException()
        {
            TextBlock mensaje = new TextBlock { Foreground = Brushes.DarkRed, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(3) };
            mensaje.SetBinding(TextBlock.TextProperty, new Binding("MsgException"));
            Content = new Border { Background = Brushes.LightYellow, Child = mensaje };
            SetBinding(VisibilityProperty, new Binding("MsgException") { Converter = new ConMensaje() });
        }

        private class ConMensaje : IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
            {
                return string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
            }

            public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
            {
                return Binding.DoNothing;
            }
        }
    }
}
