using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Control que muestra varios contenidos (las etiquetas del formulario de edición de clientes, obras y
    /// proveedores); EtiquetasAux lo regionaliza recorriendo sus controles.
    /// </summary>
    public class ZalvovexMultipleContentControl : ItemsControl
    {
    }
}
