using System.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Botón de la aplicación (toma el estilo de botón del tema activo).
    /// </summary>
    public class ZalvovexButton : Button
    {
    }
}
