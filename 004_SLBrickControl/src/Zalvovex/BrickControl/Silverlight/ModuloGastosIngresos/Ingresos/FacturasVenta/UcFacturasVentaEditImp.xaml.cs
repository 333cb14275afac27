/*
 * Tax panel of the sales invoice editor, a thin wrapper that forwards to the
 * FacturasVentaEditImpViewModel from the XAML resources. The host must call init to bind a
 * GridManager to xamGridImpuestos and prepare the tax grid; until then objectToScreen does
 * nothing. VAT types are stored on and read from the view model, which also computes the taxes for
 * a set of invoice lines.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public partial class UcFacturasVentaEditImp : UserControl
    {
        public string ScreenId { get; set; }

        private FacturasVentaEditImpViewModel vm;
        private Boolean loaded;

        public UcFacturasVentaEditImp()
        {
            InitializeComponent();
            vm = (FacturasVentaEditImpViewModel)Resources["ViewModel"];
            vm.init(Dispatcher, ScreenId);
            loaded = false;
        }

        public void init()
        {
            // GrdMgr is assigned before initGridImpuestos; objectToScreen treats its non-null
            // value as the sign that init has run.
            vm.GrdMgr = new GridManager(xamGridImpuestos);
            vm.initGridImpuestos();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;

                loaded = true;
                regionalizar();
            }
            catch (Exception ex)
            {

                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        public BusinessContainer<TipoIva> getTiposIva()
        {
            return vm.TiposIva;
        }

        public void setTiposIva(BusinessContainer<TipoIva> tiposIvaContainer)
        {
            vm.TiposIva = tiposIvaContainer;
        }

        public BusinessContainer<ImpuestoFactura> calcularImpuestosFactura(BusinessContainer<FacturaDeVentaLinea> lineas)
        {
            return vm.calcularImpuestosFactura(lineas);
        }

        public void objectToScreen(FacturaDeVenta facturaDeVenta)
        {
            // Skipped before init, so loading an invoice too early leaves the grid unchanged
            // without raising an error.
            if(vm.GrdMgr != null)
            {
                vm.objectToScreen(facturaDeVenta);
            }
        }

        #region BrickControlAbstract
        public Boolean Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Does nothing until the first Loaded event has set loaded.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        #endregion
    }
}
