/*
 * Runs the paid-subscription screen: loads its data, lets the user change the subscription, and
 * can switch to a manual-subscription notice. On the first Loaded while visible, it styles its
 * controls, points the terms-of-service link at a page chosen by the user's language, initializes
 * the view model with the dispatcher and ScreenId, and loads the data. The view model can raise
 * MostrarMensajeSuscripcionManual, which hides the editing form and shows only the
 * manual-subscription message. The modify button applies changes only after the view model's
 * validation passes, and exceptions from loading or modifying are passed to the view model's
 * InformException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.Seguridad;


namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl
{
    public partial class UcSuscripcionDePago : UserControl, IUserControlManager
    {
        /// <summary>
        /// Taken from the control's resources under the key "ViewModel", so the event subscription
        /// below targets that declared instance.
        /// </summary>
        private SuscripcionDePagoViewModel vm;
        private bool loaded = false;


        public UcSuscripcionDePago()
        {
            InitializeComponent();

            vm = (SuscripcionDePagoViewModel)this.Resources["ViewModel"];
            // Subscribed in the constructor so the handler is already attached when cargaDeDatos
            // runs during UserControl_Loaded.
            this.vm.MostrarMensajeSuscripcionManual += ViewModel_MostrarMensajeSuscripcionManual;

            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A collapsed control returns without setting loaded, so a later Loaded event can
                // still run the setup.
                if (loaded || this.Visibility == Visibility.Collapsed) return;
                loaded = true;
                // Called after loaded is set, because regionalizar skips styling while loaded is
                // false.
                this.regionalizar();

                // The language code is uppercased, so "es" and "Es" also select the Spanish page,
                // and every other language gets the default page. The cast and ToUpper run inside
                // the try, so an exception here is reported through InformException and the view
                // model is not initialized.
                hyperlinkTerminosServicio.NavigateUri = ((Usuario)UserInfo.CurrentUser).Idioma.ToUpper() == "ES" ? new Uri("http://www.terms-site.example/es/terms-of-service/") : new Uri("http://www.terms-site.example/terms-of-service/");
                
                // The view model must be initialized before cargaDeDatos runs.
                vm.init(this.Dispatcher, ScreenId);

                vm.cargaDeDatos();
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        private void ViewModel_MostrarMensajeSuscripcionManual(object sender, EventArgs e)
        {

            // The handler collapses every field of the new-subscription form: the contact,
            // product, pricing, tax, total, country, tax ID, payment, date and change-type
            // controls, the modify button and the terms link. It also collapses the current
            // next-charge date.
            groupBoxSituacionNueva.Visibility = System.Windows.Visibility.Collapsed;
            textBoxEstadoNueva.Visibility = System.Windows.Visibility.Collapsed;
            textBoxNombreNueva.Visibility = System.Windows.Visibility.Collapsed;
            textBoxEmailNueva.Visibility = System.Windows.Visibility.Collapsed;
            textBoxEmailConfNueva.Visibility = System.Windows.Visibility.Collapsed;
            comboBoxMonedas.Visibility = System.Windows.Visibility.Collapsed;
            comboBoxProductosEdiciones.Visibility = System.Windows.Visibility.Collapsed;
            numericEditorCantUsuariosNueva.Visibility = System.Windows.Visibility.Collapsed;
            numericValorSuscripcionNueva.Visibility = System.Windows.Visibility.Collapsed;
            comboBoxTiposSoporte.Visibility = System.Windows.Visibility.Collapsed;
            numericValorSoporteNueva.Visibility = System.Windows.Visibility.Collapsed;
            textBoxPromocionNueva.Visibility = System.Windows.Visibility.Collapsed;
            numericValorPromocionNueva.Visibility = System.Windows.Visibility.Collapsed;
            labelIvaNueva1.Visibility = System.Windows.Visibility.Collapsed;
            numericIvaPorcentajeNueva.Visibility = System.Windows.Visibility.Collapsed;
            labelIvaNueva2.Visibility = System.Windows.Visibility.Collapsed;
            numericIvaValorNueva.Visibility = System.Windows.Visibility.Collapsed;
            labelValorTotalSuscripcionNueva.Visibility = System.Windows.Visibility.Collapsed;
            numericValorTotalSuscripcionNueva.Visibility = System.Windows.Visibility.Collapsed;
            checkBoxAhorro.Visibility = System.Windows.Visibility.Collapsed;
            ucCodeDescriptionPaises.Visibility = System.Windows.Visibility.Collapsed;
            textBoxIdFiscalNueva.Visibility = System.Windows.Visibility.Collapsed;
            comboBoxMediosPago.Visibility = System.Windows.Visibility.Collapsed;
            hyperlinkButtonPaypal.Visibility = System.Windows.Visibility.Collapsed;
            textFechaInicioNueva.Visibility = System.Windows.Visibility.Collapsed;
            textFechaProxCobroNueva.Visibility = System.Windows.Visibility.Collapsed;
            comboBoxTiposModificacion.Visibility = System.Windows.Visibility.Collapsed;
            labelAplicarCambio.Visibility = System.Windows.Visibility.Collapsed;
            buttonModificarSuscripcion.Visibility = System.Windows.Visibility.Collapsed;
            labelTerminosServicio.Visibility = System.Windows.Visibility.Collapsed;
            hyperlinkTerminosServicio.Visibility = System.Windows.Visibility.Collapsed;
            this.labelFechaProxCobroActual.Visibility = System.Windows.Visibility.Collapsed;
            this.textFechaProxCobroActual.Visibility = System.Windows.Visibility.Collapsed;

            // Only the manual-subscription message is made visible; nothing here restores the
            // hidden controls.
            mensajeSuscripcionManual.Visibility = System.Windows.Visibility.Visible;
            
        }

        private void buttonModificarSuscripcion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When validation returns false, no modification is sent and the form stays as it
                // is.
                if (vm.validarDatos())
                {
                    vm.modificarSuscripcionDePago();
                }
            }
            catch (Exception exc)
            {
                // Failures from validation or modification go to InformException, just like
                // failures during loading.
                vm.InformException = exc;
            }

        }

        /// <summary>
        /// Unlike UcModificarMiSuscripcion, this screen does no cleanup on close and always reports
        /// true.
        /// </summary>
        public Boolean Dispose()
        {

            return true;
        }

        public String getName()
        {
            return base.Name;
        }

        public void regionalizar()
        {
            // This does nothing before the first completed Loaded, so styling runs only once the
            // control has been set up.
            if (loaded)
            {
                Estilos.Estilizar.recorrerControles(base.Content);
            }
        }

        public string ScreenId { get; set; }
        
    }
}
