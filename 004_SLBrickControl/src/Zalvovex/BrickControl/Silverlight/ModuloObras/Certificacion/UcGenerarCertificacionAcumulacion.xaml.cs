/*
 * Shows the dialog that generates a project certification. `load` parses and copies the project
 * data into the view model, and the main button either starts generation or copies the error list.
 * The view model reports when generation ends. On success, an information box is shown, and
 * closing it calls `vm.aceptar` with the `Aceptar` event and closes the parent dialog. On failure,
 * the layout is enlarged to show the errors and the button switches to copy mode.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.ServiceModel;
using System.Windows.Controls.Primitives;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcGenerarCertificacionAcumulacion : UserControl
    {
        /// <summary>
        /// Handed to `vm.aceptar` when the success message closes; it is not raised directly here.
        /// </summary>
        public event EventHandler Aceptar;

        private GenerarCertificacionAcumulacionViewModel vm;

        

        public UcGenerarCertificacionAcumulacion()
        {
            this.InitializeComponent();
            this.vm = (GenerarCertificacionAcumulacionViewModel)Resources["ViewModel"];

            this.vm.init(Dispatcher);
            // Subscribed before any `load`, so the end of every generation run reaches this
            // control.
            this.vm.EndGenerarCertificacionDeProyecto += new System.EventHandler(vm_EndGenerarCertificacionDeProyecto);
            this.estilizar();

            
        }
        
        public void load(string codProyecto,string codProyectoM, string descProyecto, string nroCertificacion, DateTime fechaAvancePoyecto,
            DateTime? fechaCertificacionPoyecto, string presupuestoCosto,string presupuestoVenta)
        {
            vm.CodProyecto = codProyecto;
            vm.CodProyectoM = codProyectoM;
            vm.DescProyecto = descProyecto;
            double  intNumeroCertificacion;
            // The parse result is ignored, so unparsable text gives 0. For example, "3" gives 3.0
            // and "abc" gives 0.
            double.TryParse(nroCertificacion, out intNumeroCertificacion);
            vm.NumeroCertificacion = intNumeroCertificacion;
            vm.FechaAvanceProyecto = fechaAvancePoyecto;
            // The certification date is required: `.Value` throws `InvalidOperationException` when
            // it is null.
            vm.FechaCertificacionProyecto = fechaCertificacionPoyecto.Value;
            vm.PresupuestoCosto = presupuestoCosto;
            vm.PresupuestoCertificacion = presupuestoVenta;
            vm.load();          
        }

        public void estilizar()
        {
            Estilizar.recorrerControles(Content);
        }


        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // `EstadoBoton` switches the button's role. "GENERAR" starts generation; after a
            // failure it is set to "COPIAR", and clicking then copies the error text to the
            // clipboard.
            if (vm.EstadoBoton == "GENERAR")
            {
                vm.crearCertificacionDeProyecto();                
            }
            else
            {
                Clipboard.SetText(txtListaErrores.Text);
            }            
        }
             
        void vm_EndGenerarCertificacionDeProyecto(object sender, System.EventArgs e)
        {
            if (vm.IsOk)
            {
                ChWinZalvovexMessageBox msgBoxInformation = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("La Certificación de Proyecto ha sido generada"), InformMessageType.Information, InformMessageButton.OK);
                msgBoxInformation.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxInformation_OnClosedEvent);
                msgBoxInformation.Show();
            }
            else
            {
                // Enlarges the layout to 420 and moves the error group to a top margin of 213, so
                // the error list becomes visible below the main content.
                LayoutRoot.Height = 420;
                LayoutRoot.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                GridPrincipal.Height = 420;
                GroupErroresProceso.Margin = new Thickness(0,213,-2,0);

                vm.EstadoBoton = "COPIAR";
                btn_generar.Width = 80;
            }
            
        }

        /// <summary>
        /// Runs only after the success message is dismissed, whatever button result it returns. As
        /// with the other dialogs, `Parent` must expose a settable `DialogResult`.
        /// </summary>
        private void msgBoxInformation_OnClosedEvent(MessageBoxResult result)
        {
            vm.aceptar(Aceptar);
            Parent.GetType().GetProperty("DialogResult").SetValue(Parent, true, null);
        }
    }
}
