using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Panel raíz de las pantallas de informes (una rejilla; GraficosManager la recorre como a un Grid).
    /// </summary>
    public class ZalvovexGrid : Grid
    {
    }
}
