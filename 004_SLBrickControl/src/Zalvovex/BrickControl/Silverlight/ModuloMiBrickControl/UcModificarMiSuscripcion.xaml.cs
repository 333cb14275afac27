/*
 * Shows the subscription-editing screen and fills it with the child control that matches the
 * user's current subscription type. On the first Loaded it styles its controls, initializes the
 * view model with the dispatcher and ScreenId, and asks the view model to load the current type.
 * The view model reports that type by raising OnCargarTipoSuscripcion with the type string as
 * sender. The handler then adds either UcSuscripcionGratuita or UcSuscripcionDePago to
 * LayoutContent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;


namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl
{
    public partial class UcModificarMiSuscripcion : UserControl, IUserControlManager
    {
        /// <summary>
        /// Taken from the control's resources under the key "ViewModel" rather than created here,
        /// so the event handler is attached to that declared instance.
        /// </summary>
        private ModificarMiSuscripcionViewModel vm;
        private bool loaded = false;

        public UcModificarMiSuscripcion()
        {
            InitializeComponent();

            vm = (ModificarMiSuscripcionViewModel)this.Resources["ViewModel"];
            // Subscribed in the constructor so the handler is in place before
            // cargarTipoSuscripcionActual runs in UserControl_Loaded.
            this.vm.OnCargarTipoSuscripcion += ViewModel_OnCargarTipoSuscripcion;

            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire more than once; without this guard a second load would add
                // another child control to LayoutContent.
                if (loaded) return;
                // Set before regionalizar, because regionalizar does nothing while loaded is
                // false.
                loaded = true;

                this.regionalizar();

                vm.init(this.Dispatcher, ScreenId);

                vm.cargarTipoSuscripcionActual();
            }
            catch (Exception exc)
            {
                // Errors are handed to the view model through InformException instead of
                // propagating out of the event handler.
                vm.InformException = exc;
            }
        }

        private void ViewModel_OnCargarTipoSuscripcion(object sender, EventArgs e)
        {
            // A sender that is not a string becomes null, matches no branch, and so adds nothing.
            String _tipoSuscripcion = sender as String;

            // "Prueba" and "Pendiente" both get the free-subscription control, and "Suscripcion"
            // gets the paid one; any other value leaves LayoutContent unchanged.
            if (_tipoSuscripcion == "Prueba" ||
                _tipoSuscripcion == "Pendiente")
            {
                UcSuscripcionGratuita pUcSuscripcionGratuita = new UcSuscripcionGratuita();
                this.LayoutContent.Children.Add(pUcSuscripcionGratuita);
            }
            else if (_tipoSuscripcion == "Suscripcion")
            {
                UcSuscripcionDePago pUcSuscripcionDePago = new UcSuscripcionDePago();
                this.LayoutContent.Children.Add(pUcSuscripcionDePago);
            }
        }

        public Boolean Dispose()
        {
            // Only these two types refresh the status bar when the screen closes.
            if (UserInfo.TipoSuscripcion == "Prueba" || UserInfo.TipoSuscripcion == "Pendiente")
            {
                ScreenManager.Instance.setSuscripcionStatusBar();
            }
            return true;
        }

        public String getName()
        {
            return base.Name;
        }

        public void regionalizar()
        {
            if (loaded)
            {
                Estilos.Estilizar.recorrerControles(base.Content);
            }
        }

        public string ScreenId { get; set; }
    }
}
