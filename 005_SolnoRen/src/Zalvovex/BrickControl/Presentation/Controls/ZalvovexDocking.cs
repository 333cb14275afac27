using System.Windows;
using Infragistics.Controls.Layouts;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    /// <summary>
    /// Área de paneles de las pantallas de presupuesto: el documento y los paneles auxiliares que lo acompañan.
    /// </summary>
    public class ZalvovexDocking : XamDockManager
    {
        /// <summary>
        /// Oculta los paneles auxiliares (los de los grupos que rodean el área del documento).
        /// </summary>
        public void HidePanes()
        {
            foreach (SplitPane grupo in Panes)
            {
                foreach (ContentPane panel in grupo.Panes)
                    panel.SetCurrentValue(UIElement.VisibilityProperty, Visibility.Collapsed);   // a pane bound to its view model shows again when it says so
            }
        }
    }
}
