using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Auxiliares.ControlesUsuario;
using Zalvovex.BrickControl.Presentation.IoC;
using Zalvovex.Renrerix.Core.Contabilidad;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.RecursosHumanos;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Schedules;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils.Textos;
using Zalvovex.Renrerix.Utils.Mensajes;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using System.IO.IsolatedStorage;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.ServiceAPI;
using Zalvovex.ServiceAPI.BrickServices.ComunesServices;
using WCFBrickControlServices;
using System.Security.Cryptography;
using Zalvovex.Renrerix.Utils.Regionalizar;
using Zalvovex.Renrerix.Core.AplicacionCliente;
using Zalvovex.BrickControl.Silverlight.Configuracion;
using Zalvovex.Renrerix.Core.ConsolaAdmin;

namespace Zalvovex.BrickControl.Silverlight.UserControls.ArchivosAdjuntos
{
    public partial class ChildRutaDescarga : ChildWindow
    {

        public ChildRutaDescarga()
        {
            InitializeComponent();
            Estilizar.recorrerControles(LayoutRoot);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(txtUrl.Text);
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(txtUrl.Text);
        }
    }
}
