/*
 * Shows a dialog for adjusting a certification's date. `load` copies the shared
 * `DatosLocalesCertificacion` into the view model, and date changes are validated as they happen.
 * On accept, the view model saves, and only a successful save writes the date back to the shared
 * object and closes the parent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
	public partial class UcAjusteFechaCertificacion : UserControl
	{
		private AjusteFechaCertificacionViewModel vm;
		private DatosLocalesCertificacion datosLocales;


		public UcAjusteFechaCertificacion()
        {
            this.InitializeComponent();
            this.vm = (AjusteFechaCertificacionViewModel)Resources["ViewModel"];

            // The view model gets this control's Dispatcher, presumably so its work can reach the
            // UI thread.
            this.vm.init(Dispatcher);
            
            this.estilizar();

            this.editor_fecha.Focus();
            
            
        }
        /// <summary>
        /// Must run before the accept button is clicked, because it stores `datosLocales`, which
        /// `Button_Click` writes to. The flags are reset before `vm.load()` so no state carries
        /// over from an earlier use.
        /// </summary>
        public void load(DatosLocalesCertificacion datosLocales)
        {
            vm.Obra = datosLocales.Obra;
            vm.Presupuesto = datosLocales.Presupuesto;
            vm.Certificacion = datosLocales.Certificacion;
            vm.FechaCertificacion = datosLocales.MedicionCertificacionFecha;
            this.datosLocales = datosLocales;
            vm.EstaFacturada = string.Empty;
            vm.IsDateEnabled = false;
            vm.IsOK = false;
            vm.load();
        }


        public void estilizar()
        {
            Estilizar.recorrerControles(Content);
        }

        private void editor_fecha_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            vm.validarFecha();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // `guadar` decides `IsOK`, and `IsOK` gates whether the shared date is updated.
            vm.guadar();
            if (vm.IsOK)
            {
                datosLocales.MedicionCertificacionFecha = vm.FechaCertificacion;
                // Uses reflection, so `Parent` must have a settable `DialogResult` property;
                // otherwise `GetProperty` returns null and the call throws.
                Parent.GetType().GetProperty("DialogResult").SetValue(Parent, true, null);
            }
        }
    }              
}
