/*
 * Code-behind for the free-subscription screen. On its first load while visible, it applies
 * styling, chooses the terms-of-service link by the user's language, initializes and loads the
 * view model, and hides the subscription status bar. The subscribe button starts a paid
 * subscription only after the view model validates the data. Exceptions from both handlers are
 * handed to the view model's InformException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Seguridad;

namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl
{
    public partial class UcSuscripcionGratuita : UserControl, IUserControlManager
    {
        private SuscripcionGratuitaViewModel vm;
        private bool loaded;

        public string ScreenId { get; set; }

        public UcSuscripcionGratuita()
        {
            InitializeComponent();
            // The view model is the instance declared under the "ViewModel" key in the XAML
            // resources.
            vm = (SuscripcionGratuitaViewModel)Resources["ViewModel"];
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs once; if the control is collapsed, setup waits for a later Loaded event.
                if (loaded || Visibility == Visibility.Collapsed) return;

                loaded = true;
				
                // Called after loaded is set, because regionalizar skips styling while loaded is
                // false.
                regionalizar();
                // Users whose language is "ES" in any case get the Spanish terms page; every other
                // language gets the default one.
                hyperlinkTerminosServicio.NavigateUri = ((Usuario)UserInfo.CurrentUser).Idioma.ToUpper() == "ES" ? new Uri("http://www.vendor.example/es/terms-of-service/") : new Uri("http://www.vendor.example/terms-of-service/");

                vm.init(this.Dispatcher, ScreenId);
                vm.cargaDeDatos();

				ScreenManager.Instance.setOcultarSuscripcionStatusBar();
            }
            catch (Exception exception)
            {
                // Errors are reported through the view model instead of escaping the event
                // handler.
                vm.InformException = exception;
            }
        }

        private void buttonSuscribirme_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The paid subscription starts only when validation returns true.
                if (vm.validarDatos())
                {
					vm.iniciarSuscripcionDePago();
                }
            }
            catch (Exception exception)
            {
                vm.InformException = exception;
            }
        }

        public bool Dispose()
        {
            // Holds nothing to release and always reports success.
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Before the first load, restyling is skipped.
            if (this.loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Selects the whole value on focus so that typing replaces it.
        /// </summary>
        private void numericEditorCantUsuariosNueva_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as XamNumericInput).SelectAll();
        }
    }
}
