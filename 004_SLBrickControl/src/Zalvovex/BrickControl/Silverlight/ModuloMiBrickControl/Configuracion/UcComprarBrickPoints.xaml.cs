/*
 * Code-behind for the point-card purchase screen. It takes its view model from the XAML resources
 * and hands it the control's Dispatcher. It forwards load, currency, card, quantity and buy events
 * to that view model. Every handler catches exceptions and shows the stack trace in an error
 * message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Infragistics;
using System.Windows.Browser;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.Seguridad;
using Utility;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;
using SolnoRen;

namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl.Configuracion
{
    public partial class UcComprarBrickPoints : UserControl, IUserControlManager
    {
        private ComprarBrickPointsViewModel vm;

        public UcComprarBrickPoints()
        {
            this.InitializeComponent();

            // The view model is declared as the "ViewModel" resource, so it exists only after
            // InitializeComponent. init must run before Loaded triggers the service calls.
            this.vm = (ComprarBrickPointsViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Styles are applied before loading, and the data then arrives asynchronously.
                Estilizar.recorrerControles(this.Content);
                this.vm.loadSuscripcionesYTarjetas();
            }
            catch (Exception exc)
            {
                // The box shows the exception's stack trace, not its message.
                new ChWinZalvovexMessageBox("Excepción", exc.StackTrace, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Rebuilds the card list for the newly chosen currency. The total is then recomputed by
        /// comboBoxTarjetas_SelectionChanged when the card selection changes.
        /// </summary>
        private void comboBoxMonedas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.vm.loadTarjetasDePuntos();
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox("Excepción", exc.StackTrace, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        private void numberEditorCantidad_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // The editor's value is passed directly, so the total uses whatever the editor
                // currently shows.
                this.vm.calcularImporteTotal(Convert.ToInt32(this.numberEditorCantidad.Value));
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox("Excepción", exc.StackTrace, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        private void comboBoxTarjetas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.vm.calcularImporteTotal(Convert.ToInt32(this.numberEditorCantidad.Value));
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox("Excepción", exc.StackTrace, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        private void buttonComprar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.vm.comprarTarjetasDePuntos();
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox("Excepción", exc.StackTrace, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        #region IUserControlManager Members

        /// <summary>
        /// Nothing is released here; it always reports success.
        /// </summary>
        bool IUserControlManager.Dispose()
        {
            return true;
        }

        string IUserControlManager.getName()
        {
            return (this.Name);
        }

        /// <summary>
        /// Reapplies the styling traversal when regional settings change, and rethrows any
        /// exception to the caller.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        #endregion

        #region IUserControlManager Members

        public string ScreenId { get; set; }

        #endregion

        public void cambiarAnimacionTileView()
        {
        }
    }
}
