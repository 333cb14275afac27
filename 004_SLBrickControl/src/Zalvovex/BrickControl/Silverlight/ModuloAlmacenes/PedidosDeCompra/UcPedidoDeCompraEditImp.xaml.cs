/*
 * User control for a purchase order's tax grid that passes its work to the view model taken from
 * its "ViewModel" resource. The constructor initializes that view model with the control's
 * dispatcher and ScreenId. init must then be called to create the grid manager over
 * xamGridImpuestos and its columns. Until init runs, objectToScreen does nothing. The first Loaded
 * event applies styling once; later loads skip it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPedidoDeCompraEditImp : UserControl, IUserControlManager
    {
        private PedidoDeCompraEditImpViewModel vm;

        public UcPedidoDeCompraEditImp()
        {
            InitializeComponent();
            vm = (PedidoDeCompraEditImpViewModel)Resources["ViewModel"];
            vm.init(base.Dispatcher, ScreenId);
            loaded = false;
        }

        public void init()
        {
            // Creates the grid manager before initGridImpuestos so the column setup has a grid to
            // work on.
            vm.GrdMgr = new Presentation.GridManager.GridManager(xamGridImpuestos);
            vm.initGridImpuestos();
        }

        bool loaded;
        public string ScreenId { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded is raised each time the control enters the visual tree; the flag limits
                // styling to the first time.
                if (loaded)
                    return;

                loaded = true;
                regionalizar();
            }
            catch (System.Exception ex)
            {
                // Errors while loading are shown in a message window instead of propagating.
                Presentation.Controls.UcZalvovexMessageBox zalvovex = new Presentation.Controls.UcZalvovexMessageBox();
                zalvovex.showChildWindow(ex.Message);
            }
        }      

        public void setTiposIva(BusinessContainer<TipoIva> tiposIvaContainer)
        {
            vm.TiposIva = tiposIvaContainer;
        }

        public decimal calcularTotal(PedidoDeCompra pedidoDeCompra)
        {
            return vm.calcularTotal(pedidoDeCompra);
        }

        public void objectToScreen(PedidoDeCompra pedidoDeCompra)
        {
            // Without the grid manager from init, the order is not shown.
            if (null != vm.GrdMgr)
                vm.objectToScreen(pedidoDeCompra);
        }

        public bool Dispose()
        {
            // Nothing to release; always reports success.
            return true;
        }
                
        public string getName()
        {
            return base.Name;
        }

        public void regionalizar()
        {
            // Styling runs only after the first load, so a call before the control is loaded has
            // no effect.
            if (loaded)
                Estilizar.recorrerControles(this.Content);
        }
    }
}
