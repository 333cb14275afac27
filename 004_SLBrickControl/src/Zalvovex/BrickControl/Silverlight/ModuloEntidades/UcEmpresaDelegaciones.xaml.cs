/*
 * Code-behind for the company branches grid. It wraps xamGridDelegaciones in a GridManager handed
 * to EmpresaDelegacionesViewModel and fills defaults on the add-new row. From the lookup buttons
 * it opens a postal code picker and writes the choice back through the view model. It also
 * re-raises the grid's confirm result as ehConfirmDone, while the public data methods only forward
 * to the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    #region Documentacion
    /// <summary>
    /// UcEmpresaDelegaciones.xaml
    /// </summary>
    #endregion    
    public partial class UcEmpresaDelegaciones : UserControl
    {
        #region Atributos
        public EmpresaDelegacionesViewModel vm;
        #endregion

        #region Eventos
        public event EventHandler ehConfirmDone;
        #endregion
        

        #region Constructor
        public UcEmpresaDelegaciones()
        {
            InitializeComponent();

            vm = (EmpresaDelegacionesViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            // GrdMgr must be set before initGridDelegaciones, which calls methods on it. Both
            // handlers are attached before that call starts the grid.
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamGridDelegaciones);
            vm.GrdMgr.CellTextButtonClick += new EventHandler(GrdMgr_CellTextButtonClick);
            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);            
            vm.initGridDelegaciones();
        }
        #endregion

        #region Metodos
        public void regionalizar()
        {
            try
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (System.Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion
        #region Metodo Grid
        private void xamGridDelegaciones_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row gets defaults; opening an existing branch for editing
                // leaves its codes untouched.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setValoresPorDefecto(e.Row.Data);
                }
            }
            catch (System.Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Raised by any lookup-button column (postal code, country, province, town), and each
        /// opens the same postal code window for the selected branch. The window is preloaded with
        /// the branch address, and with its postal code only when that is above zero.
        /// </summary>
        private void GrdMgr_CellTextButtonClick(object sender, EventArgs e)
        {
            if (vm.GrdMgr.GetSelectedObject() is Delegacion delegacion)
            {
                var codigosPostales = new ChildWinCodigoPostal();
                codigosPostales.ucCodigosPostales.SelectedAddress = delegacion.Direccion;
                codigosPostales.ucCodigosPostales.DireccionMaxLength = 80;
                if (delegacion.CodigoPostal > 0)
                {
                    codigosPostales.ucCodigosPostales.SelectedCPostal = delegacion.CodigoPostal;
                }

                // A new window and subscription are made on every click. The picked result goes to
                // setCodigoPostalInfo, which writes onto whichever branch is selected at that
                // moment.
                codigosPostales.OnSelected += childWinCodigoPostal_OnSelected;
                codigosPostales.Show();
            }
        }
        private void childWinCodigoPostal_OnSelected(CodigoPostalInfo codigoPostalInfo)
        {
            try
            {
                vm.setCodigoPostalInfo(codigoPostalInfo);
            }
            catch (System.Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        #region Metodos Datos
        public void reset()
        {
            vm.reset();
        }
        public void delegacionesClearRowSelector()
        {
            vm.delegacionesClearRowSelector();
        }
        public void loadGridDelegaciones(EmpresaBCtl empresaBCtl)
        {
            vm.loadGridDelegaciones(empresaBCtl);
        }
        public bool dataOk()
        {
            return vm.dataOk();
        }
        public bool HasDataError()
        {
            return vm.HasDataError();
        }
        public void ConfirmGrid()
        {
            this.vm.GrdMgr.Confirm();
        }
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // The grid's error flag, boxed, is passed as the sender argument, so listeners of
            // ehConfirmDone receive true when the confirmed data has errors.
            this.ehConfirmDone(vm.GrdMgr.HasDataError, e);
        }
        #endregion
    }
}
