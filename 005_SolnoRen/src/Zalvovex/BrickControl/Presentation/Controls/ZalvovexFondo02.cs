using System.Windows;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Fondo del área de pantallas (y de las pantallas de suscripción): contiene la vista que se le da.
    /// </summary>
    public class ZalvovexFondo02 : ContentControl
    {
        public ZalvovexFondo02()
        {
        }

        public ZalvovexFondo02(UIElement contenido)
        {
            Content = contenido;
        }
    }
}
