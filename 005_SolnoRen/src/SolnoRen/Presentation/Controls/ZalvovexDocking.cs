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
        /// Oculta los paneles auxiliares (los que no están en el área del documento).
        /// </summary>
        public void HidePanes()
        {
            ocultar(this);
        }

        private void ocultar(DependencyObject padre)
        {
            foreach (object hijo in LogicalTreeHelper.GetChildren(padre))
            {
                if (hijo == DocumentContentHost)
                    continue;
                if (hijo is ContentPane)
                    ((ContentPane)hijo).Visibility = Visibility.Collapsed;
                else if (hijo is DependencyObject)
                    ocultar((DependencyObject)hijo);
            }
        }
    }
}
