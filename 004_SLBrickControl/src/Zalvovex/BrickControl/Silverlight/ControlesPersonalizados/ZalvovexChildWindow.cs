using System.Windows;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ControlesPersonalizados
{
    /// <summary>
    /// Ventana emergente de las pantallas: muestra con su título la vista que se le da.
    /// </summary>
    public class ZalvovexChildWindow : ChildWindow
    {
        public ZalvovexChildWindow(string titulo, UIElement contenido)
        {
            Title = titulo;
            Content = contenido;
        }
    }
}
