/*
 * Hosts one company's sales invoices grid and hands almost all of its work to an
 * EmpresaFacturasVentaViewModel declared in the control's resources. The constructor wraps the
 * grid in a GridManager. That manager's ConfirmDone event is passed outward through ehConfirmDone
 * together with its HasDataError value. A parent therefore calls loadGridFacturasVenta, then
 * ConfirmGrid, and reads the outcome from that event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using System.Windows.Browser;



namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public partial class UcEmpresaFacturasVenta : UserControl
    {

        public EmpresaFacturasVentaViewModel vm;


        public UcEmpresaFacturasVenta()
        {

            InitializeComponent();

            // The view model is the instance declared in the markup resources, so this code and
            // the markup work on the same object; init receives the UI thread's Dispatcher.
            vm = (EmpresaFacturasVentaViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);

            vm.GrdMgr = new GridManager(this.xamWebGridFacturasVentas);
            this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            vm.initGridFacturasVenta();
        }

        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        private void xamWebGridFacturasVentas_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {

                // Only the grid's add-new row gets default values, so starting to edit an existing
                // invoice leaves its data untouched.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setValoresPorDefecto(e.Row.Data);

                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        #region EVENTO CONFIRM Y RESET
        public event EventHandler ehConfirmDone;
        public void reset()
        {
            vm.reset();
        }

        public void facturasVentaClearRowSelector()
        {
            vm.facturasVentaClearRowSelector();
        }

        #endregion


        #region CARGA GRIDS

        public void loadGridFacturasVenta(EmpresaBCtl empresaBCtl)
        {
            vm.loadGridFacturasVenta(empresaBCtl);
        }

        #endregion

        #region  VALIDACIONES
        internal bool HasDataError()
        {
            return vm.HasDataError();
        }

        public void ConfirmGrid()
        {
            vm.GrdMgr.Confirm();
        }
        #endregion

        #region HANDLER
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {

            // The sender slot carries the boxed HasDataError flag instead of this control.
            // ehConfirmDone is invoked directly, so it needs a subscriber by the time a confirm
            // finishes.
            ehConfirmDone(vm.GrdMgr.HasDataError, e);
        }
        #endregion
    }
}
