using System.Windows.Input;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Presentador de los cuadros de fecha: avisa de las teclas que se sueltan en ellos.
    /// </summary>
    public class DateFormatterPresenter
    {
        public delegate void OnTextBoxKeyUpHandler(object sender, KeyEventArgs e);

        public event OnTextBoxKeyUpHandler OnTextBoxKeyUp;
    }
}
