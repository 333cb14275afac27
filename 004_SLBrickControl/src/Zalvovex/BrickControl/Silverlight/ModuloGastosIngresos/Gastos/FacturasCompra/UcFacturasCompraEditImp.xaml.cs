/*
 * Code-behind for the purchase-invoice tax grid. It takes its view model from the XAML resources
 * and passes tax types, total calculations and invoice loading through to it. Its two events are
 * handed to the view model, which signals when taxes and the total have been calculated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcFacturasCompraEditImp : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// Neither event is raised here. Both are given to the view model, which calls them when it
        /// finishes calculating.
        /// </summary>
        public event EventHandler<EventArgs> OnImpuestosCalculados;
        public event EventHandler<EventArgs> OnImporteTotalCalculado;

        public string ScreenId { get; set; }

        private FacturasCompraEditImpViewModel vm;

        private bool loaded;

        public UcFacturasCompraEditImp()
        {
            InitializeComponent();
            this.vm = (FacturasCompraEditImpViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher, this.ScreenId);
            this.loaded = false;
        }

        /// <summary>
        /// Must run before objectToScreen. It gives the view model a grid manager bound to
        /// xamGridImpuestos and builds the grid's columns.
        /// </summary>
        public void init()
        {
            this.vm.GrdMgr = new Presentation.GridManager.GridManager(this.xamGridImpuestos);
            this.vm.initGridImpuestos();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded)
                    return;

                this.loaded = true;
                this.regionalizar();
            }
            catch (Exception ex)
            {
                new Presentation.Controls.UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        public void setTiposIva(BusinessContainer<TipoIva> tiposIvaContainer)
        {
            this.vm.TiposIva = tiposIvaContainer;
        }

        public decimal calcularTotalFacturaCompra(FacturaDeCompra facturaDeCompra)
        {
            return this.vm.calcularTotalFacturaCompra(facturaDeCompra);
        }

        public void calcularTotalFacturaRecepcion(FacturaDeCompra facturaDeCompra)
        {
            this.vm.calcularTotalFacturaRecepcion(facturaDeCompra, this.OnImporteTotalCalculado);
        }

        public bool objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            // Returns false without loading anything if init has not yet created the grid manager.
            if (this.vm.GrdMgr == null) return false;

            return this.vm.objectToScreen(facturaDeCompra, this.OnImpuestosCalculados);  
        }

        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Does nothing before the first Loaded, which calls it itself.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
                Estilizar.recorrerControles(this.Content);
        }
    }
}
