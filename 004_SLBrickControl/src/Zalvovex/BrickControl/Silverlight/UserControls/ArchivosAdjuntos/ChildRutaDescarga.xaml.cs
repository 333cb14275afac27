/*
 * A child window that shows a URL in txtUrl and copies that text to the clipboard both when the
 * window finishes loading and when OK is clicked. The constructor applies the shared styling to
 * every control under LayoutRoot.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using System.IO.IsolatedStorage;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using System.Security.Cryptography;

namespace Zalvovex.BrickControl.Silverlight.UserControls.ArchivosAdjuntos
{
    public partial class ChildRutaDescarga : ChildWindow
    {

        public ChildRutaDescarga()
        {
            InitializeComponent();
            // This runs after InitializeComponent so that LayoutRoot and its children already
            // exist when the styling pass walks them.
            Estilizar.recorrerControles(LayoutRoot);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(txtUrl.Text);
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The same copy as the OK button, so the URL is on the clipboard without a click.
            Clipboard.SetText(txtUrl.Text);
        }
    }
}
