using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Caja de texto de búsqueda: muestra un texto de ayuda mientras está vacía y avisa al pulsar Intro.
    /// </summary>
    public class ZalvovexTextBoxFind : TextBox
    {
        public delegate void OnEnterKeyPressHandler(KeyEventArgs e);
        public event OnEnterKeyPressHandler OnEnterKeyPress;

        private string textDefault;

        public ZalvovexTextBoxFind()
        {
            TextChanged += (s, e) => actualizarAyuda();
            GotFocus += (s, e) => actualizarAyuda();
            LostFocus += (s, e) => actualizarAyuda();
        }

        /// <summary>
        /// Texto buscado.
        /// </summary>
        public string Texto
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Fija el texto de ayuda que se ve mientras la caja está vacía.
        /// </summary>
        public void setTextDefault(string text)
        {
            textDefault = text;
            actualizarAyuda();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Intro busca con el texto escrito: el enlace de Text se actualiza antes de avisar
            if (e.Key == Key.Enter && GetBindingExpression(TextProperty) != null)
                GetBindingExpression(TextProperty).UpdateSource();
            if (e.Key == Key.Enter && OnEnterKeyPress != null)
                OnEnterKeyPress(e);
        }

        private void actualizarAyuda()
        {
            if (string.IsNullOrEmpty(Text) && !IsKeyboardFocused && !string.IsNullOrEmpty(textDefault))
            {
                TextBlock ayuda = new TextBlock { Text = textDefault, Foreground = Brushes.Gray, Margin = new Thickness(2, 0, 0, 0) };
                Background = new VisualBrush(ayuda) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Center };
            }
            else
            {
                ClearValue(BackgroundProperty);
            }
        }
    }
}
