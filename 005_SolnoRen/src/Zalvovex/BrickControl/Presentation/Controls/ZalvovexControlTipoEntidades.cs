using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Marco de las pantallas de edición de tipos de entidad (plantillas de documentos): contiene el panel que se le da.
    /// </summary>
    public class ZalvovexControlTipoEntidades : ContentControl
    {
    }
}
