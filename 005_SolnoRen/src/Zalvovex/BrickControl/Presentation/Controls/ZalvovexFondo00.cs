using System.Windows;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Fondo de las pantallas de lista y de las tablas maestras: contiene la vista que se le da.
    /// </summary>
    public class ZalvovexFondo00 : ContentControl
    {
        public ZalvovexFondo00()
        {
        }

        public ZalvovexFondo00(UIElement contenido)
        {
            Content = contenido;
        }
    }
}
