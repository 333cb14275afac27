using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Marco con título que agrupa controles de un formulario.
    /// </summary>
    public class ZalvovexGroupBox : GroupBox
    {
    }
}
