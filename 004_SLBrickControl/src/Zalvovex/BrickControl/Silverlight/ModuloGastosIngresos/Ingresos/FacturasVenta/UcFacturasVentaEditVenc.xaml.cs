/*
 * Code-behind for an invoice due-date grid: it takes its view model from the "ViewModel" resource,
 * builds a GridManager over xamGridVencimientos in init, and passes the parent screen's load,
 * save, confirmation and query calls to the view model. Editing of the document-type column is
 * refused while the view model reports a payment on the line. Styling waits for the first Loaded
 * event.
 */
using System;
using Infragistics.Controls.Grids;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core.Facturacion;
using System.Windows;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Comunes;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta {

    public partial class UcFacturasVentaEditVenc {

        private FacturasVentaEditVencViewModel vm;
        public string ScreenId { get; set; }
        /// <summary>
        /// Keeps UserControl_Loaded to a single run and gates regionalizar.
        /// </summary>
        private bool loaded;
        
        public UcFacturasVentaEditVenc() {
            InitializeComponent();
            vm = (FacturasVentaEditVencViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher, this.ScreenId);            
            loaded = false;
        }

        /// <summary>
        /// Must run before objectToScreen or existenCambiosEnVencimientos can do anything, since
        /// both check for a null grid manager.
        /// </summary>
        public void init() {
            vm.GrdMgr = new GridManager(this.xamGridVencimientos);
            vm.GrdMgr.Grid.CellEnteringEditMode += new System.EventHandler<Infragistics.Controls.Grids.BeginEditingCellEventArgs>(this.Grid_CellEnteringEditMode);
            vm.initGridVencimientos();
            
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e) {
            try {
                if(loaded)
                    return;
                loaded = true;
                this.regionalizar();
            } catch(Exception ex) {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void Grid_CellEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingCellEventArgs e) {
            try {
                // Only the IdTipoDocumento column is locked, and vm.existeVencimientoPagoEnLinea
                // decides whether it is.
                if(e.Cell.Column.Key == "IdTipoDocumento")
                    e.Cancel = vm.existeVencimientoPagoEnLinea();
            } catch(Exception ex) {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        public bool existenVencimientosPagos() {
            return vm.existenVencimientosPagos();            
        }

        public void setTiposDocumentos(ObservableCollection<KeyValuePair<Object, Object>> tiposDocumentos) {
            vm.TiposDocumentos = tiposDocumentos;            
        }

        public void setFacturaConfirmada(long nroFactura) {
            vm.setFacturaConfirmada(nroFactura);
        }

        public bool existenCambiosEnVencimientos() {
            return (vm.GrdMgr != null && vm.GrdMgr.HasDataChanged);
        }

        public void objectToScreen(FacturaDeVenta facturaDeVenta) {
            // Before init this call does nothing.
            if(vm.GrdMgr != null)
                vm.objectToScreen(facturaDeVenta);
        }

        public void screenToObject(ref FacturaDeVenta facturaDeVenta) {
            vm.screenToObject(ref facturaDeVenta);
        }

        public bool Dispose() {
            return true;
        }

        public string getName() {
            return this.Name;
        }

        /// <summary>
        /// Does nothing until the first Loaded event has set loaded.
        /// </summary>
        public void regionalizar() {
            if(loaded)
                Estilizar.recorrerControles(this.Content);
        }
    }
}
