/*
 * Dialog body that assigns the cost of one purchase invoice line to an advance. The constructor
 * takes the view model declared in XAML resources, starts it on this control's dispatcher and
 * gives it the invoice line. It then has the model copy the line, fill the movement-type combo and
 * report back through AsignacionCorrecta. The accept button only asks the view model to validate.
 * When the model then raises AsignacionCorrecta, the control passes its own Aceptar event to the
 * model to deliver the result and closes the hosting ChildWindow. The remaining handlers copy
 * radio button, checkbox and combo choices into the view model, and any exception is shown in a
 * message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Silverlight.Busquedas;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos {
    public partial class UcImputacionAnticipo : UserControl {
        private ImputacionAnticipoViewModel vm;

        public event EventHandler Aceptar;
   
      
        public UcImputacionAnticipo(FacturaDeCompraLinea facturaDeCompraLinea)
        {
            InitializeComponent();

            // Uses the same instance that the XAML bindings use; the cast throws if that resource
            // has another type.
            vm = (ImputacionAnticipoViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);

            vm.LineaSeleccionada = facturaDeCompraLinea;
            // Set the line before copying it, since the copy is made from LineaSeleccionada.
            vm.CrearCopiaDeLineaDeFactura();

            vm.InicializarComboTipoMovimiento();

            vm.AsignacionCorrecta += new EventHandler(vm_AsignacionCorrecta);

            // Runs after InitializeComponent, so Content already holds the controls to walk.
            Estilizar.recorrerControles(this.Content);
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e) {
            try {
                // Success is not handled here; it arrives through AsignacionCorrecta.
                vm.aceptar();
            } catch (Exception ex) {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Fatal, InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Passes the public Aceptar event so the view model can call the caller's handlers. The
        /// parent must be a ChildWindow; setting DialogResult to true closes it. A failed cast or
        /// delivery error is caught and shown, and the window stays open.
        /// </summary>
        private void vm_AsignacionCorrecta(object sender, EventArgs e)
        {
            try
            {
                vm.devolverResultadoAsignacionDeCoste(Aceptar);

                ((ChildWindow)this.Parent).DialogResult = true;
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Fatal, InformMessageButton.Ok).Show();
            }
           
        }
  
        #region Eventos Controles

        /// <summary>
        /// Key "A" shows the number text box and "D" shows the advance combo, each hiding the
        /// other; any other key leaves both as they are.
        /// </summary>
        private void comboTipoMovimiento_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (vm.TiposMovimientosSel.Key == "A") {
                comboAnticipoSeleccionado.Visibility = Visibility.Collapsed;
                textBoxNumeroAnticipo.Visibility = Visibility.Visible;
            }

            if (vm.TiposMovimientosSel.Key == "D") {
                comboAnticipoSeleccionado.Visibility = Visibility.Visible;
                textBoxNumeroAnticipo.Visibility = Visibility.Collapsed;
            }
        }

        private void comboAnticipoSeleccionado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           vm.ObtenerDatosAnticipoSeleccionado();
        }
        private void comboAnticipoRelacionPedidoCompra_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void comboTipoDocumentoCartera_SelectionChanged(object sender, SelectionChangedEventArgs e) {
           

        }

        private void rdbRelacionProyecto_Checked(object sender, RoutedEventArgs e)
        {
            vm.RelacionadoConProyecto = true;
        }

        private void rdbRelacionProyecto_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears the project code so an earlier entry does not stay once the project relation
            // is off.
            vm.RelacionadoConProyecto = false;
            vm.CodigoDeProyecto = string.Empty;
        }

        private void rdbRelacionPedidoDeCompra_Checked(object sender, RoutedEventArgs e)
        {
            vm.RelacionadoConPedidoDeCompra = true;
        }

        private void rdbRelacionPedidoDeCompra_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.RelacionadoConPedidoDeCompra = false;
            // Resets the purchase order choice to the first entry of PedidosDeCompra, so that list
            // must not be empty.
            vm.PedidosDeCompraSel = vm.PedidosDeCompra[0];
        }

        private void cbxFusionarVencimiento_Checked(object sender, RoutedEventArgs e)
        {
            // The flag is set before the due-date data is recomputed, so the recalculation sees
            // the new state; the unchecked handler follows the same order.
            vm.FusionarVencimientos = true;
            vm.datosVencimientosEnDeduccion();
        }

        private void cbxFusionarVencimiento_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.FusionarVencimientos = false;
            vm.datosVencimientosEnDeduccion();
        }
        #endregion


    }
}
