using Infragistics.Controls.Menus;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Menú de botón (ZalvovexMenuBotonItem / XamMenuItem) que avisa con ItemClicked del item pulsado.
    /// </summary>
    public class ZalvovexMenuBoton : XamMenu
    {
        public ZalvovexMenuBoton()
            : base()
        {
        }
    }
}
