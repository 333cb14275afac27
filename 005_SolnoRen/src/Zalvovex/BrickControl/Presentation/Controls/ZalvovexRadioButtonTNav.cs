using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Botón del historial de la barra de navegación: un nivel al que se ha navegado.
    /// </summary>
    public class ZalvovexRadioButtonTNav : RadioButton
    {
        public ZalvovexRadioButtonTNav()
            : base()
        {
        }

        public void setToolTip(string text)
        {
            if (text.Length > 0)
            {
                System.Windows.Controls.ToolTipService.SetToolTip(this, Utility.Translator.Translate(text));
            }
        }

        /// <summary>
        /// Muestra el texto precedido de la imagen indicada.
        /// </summary>
        public void ContentImage(string text, string imageSource)
        {
            StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };
            if (!string.IsNullOrEmpty(imageSource))
                panel.Children.Add(new Image() { Source = new BitmapImage(new Uri(imageSource, UriKind.RelativeOrAbsolute)), Width = 16, Height = 16, Margin = new Thickness(0, 0, 4, 0) });
            panel.Children.Add(new TextBlock() { Text = text });
            Content = panel;
        }
    }
}
