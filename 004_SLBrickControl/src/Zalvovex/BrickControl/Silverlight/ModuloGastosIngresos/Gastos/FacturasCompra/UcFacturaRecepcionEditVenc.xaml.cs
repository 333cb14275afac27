/*
 * Shows the payment due dates of a purchase invoice in a grid, with a
 * FacturaRecepcionEditVencViewModel taken from the XAML resources. Callers run init() after
 * construction to create the GridManager, hook edit-mode entry and set up the grid; before that,
 * objectToScreen does nothing. The document type of a line cannot be edited when the view model
 * reports a payment on it. The remaining members pass key values, document types, confirmation and
 * invoice mapping on to the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Silverlight.Busquedas.GastosIngresos;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcFacturaRecepcionEditVenc : UserControl, IUserControlManager
    {
        private FacturaRecepcionEditVencViewModel vm;
        /// <summary>
        /// Stays false until the first Loaded event, so regionalizar does nothing before then.
        /// </summary>
        private bool loaded;


        public UcFacturaRecepcionEditVenc()
        {
            this.InitializeComponent();
            vm = (FacturaRecepcionEditVencViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher, ScreenId);
            this.loaded = false;
        }

        /// <summary>
        /// The grid manager is assigned and the edit-mode handler hooked before the view model
        /// initializes the grid on it.
        /// </summary>
        public void init()
        {
            vm.GrdMgr = new GridManager(xamGridVencimientos);
            vm.GrdMgr.Grid.CellEnteringEditMode += Grid_CellEnteringEditMode;
            vm.initGridVencimientos();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                loaded = true;
                regionalizar();
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox msgBox = new UcZalvovexMessageBox();
                msgBox.showChildWindow(ex.Message);
            }
        }

        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                // Entering edit mode on the document type column is cancelled whenever the view
                // model finds a payment on the line.
                if (e.Cell.Column.Key == "IdTipoDocumento")
                   e.Cancel = vm.existeVencimientoPagoEnLinea(); 
            }
            catch (Exception ex)
            {
                // Errors from the check are shown in a message box and the edit is not cancelled.
                UcZalvovexMessageBox msgBox = new UcZalvovexMessageBox();
                msgBox.showChildWindow(ex.Message);
            }
        }

        public void setTiposDocumentos(ObservableCollection<KeyValuePair<object, object>> tiposDocumentos)
        {
            vm.TiposDocumentos = tiposDocumentos;
        }

        public void setFacturaConfirmada()
        {
            vm.setFacturaConfirmada();
        }
 
        public bool existenCambiosEnVencimientos()
        {
            // False when init has not yet created the grid manager.
            return vm.GrdMgr != null && vm.GrdMgr.HasDataChanged;
        }

        public bool existeVencimientoPago()
        {
            return vm.existeVencimientoPago();
        }

        public void actualizarValoresClaveEnVencimientos(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, string nroFactura, DateTime fechaFactura)
        {
            vm.actualizarValoresClaveEnVencimientos(empresaBCtl, proveedorBCtl, nroFactura, fechaFactura);
        }

        public void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            // Skipped before init, since the view model's grid manager does not yet exist.
            if (vm.GrdMgr != null)
            {
                vm.objectToScreen(facturaDeCompra);
            }
        }

        public void screenToObject(ref FacturaDeCompra facturaDeCompra)
        {
            vm.screenToObject(ref facturaDeCompra);
        }

        public void habilitarGridVencimientos(bool habilitar)
        {
            // The flag is inverted: passing true sets GridEnabled to false, and false sets it to
            // true.
            vm.GridEnabled = !habilitar;
        }

        public bool Dispose()
        {
            // Nothing is released; it always reports success.
            return true;
        }

        public string getName()
        {
            return Name;
        }

        public void regionalizar()
        {
            // Styling runs only after Loaded, walking the control's content with
            // Estilizar.recorrerControles.
            if (loaded)
                Estilizar.recorrerControles(this.Content);
        }

        public string ScreenId { get; set; }

    }
}
