/*
 * Shows an article's associated companies in a grid and passes all data work to a view model taken
 * from the resources. The constructor wraps xamGridEmpresas in a GridManager and initializes the
 * grid. From then on, objectToScreen and screenToObject copy data between an AlmArticulo and the
 * grid, and the grid manager's flags answer the validation and pending-change queries.
 */
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public partial class UcArticulosEmpresas : UserControl, IUserControlManager
    {
        ArticulosEmpresasViewModel vm;

        public UcArticulosEmpresas()
        {
            this.InitializeComponent();
            vm = this.Resources["ViewModel"] as ArticulosEmpresasViewModel;
            // ScreenId is an auto-property and is still unset when init runs here.
            vm.init(Dispatcher, ScreenId);
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(this.xamGridEmpresas);
            vm.initGridEmpresas();
        }

        #region Public Methods
        /// <summary>
        /// Counts as valid when no grid manager exists; otherwise it is valid only if the grid
        /// reports no data error.
        /// </summary>
        public bool isValidEmpresasAsociadas()
        {
            if (vm.GrdMgr == null)
                return true;
            else
                return !vm.GrdMgr.HasDataError;
        }

        /// <summary>
        /// Reports no pending changes when there is no grid manager.
        /// </summary>
        public bool existenCambiosPorConfirmar()
        {
            if (vm.GrdMgr == null)
            {
                return false;
            }
            return vm.GrdMgr.HasDataChanged;
        }

        public void loadEmptyGrid()
        {
            vm.loadEmptyGrid();
        }

        public void objectToScreen(AlmArticulo almArticulo)
        {
            vm.objectToScreen(almArticulo);
        }
        public void screenToObject(AlmArticulo almArticulo)
        {
            vm.screenToObject(almArticulo);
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
        /// Unlike UcArticulos, styling here is not gated on a loaded flag and runs on every call.
        /// </summary>
        public void regionalizar()
        {
            Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }
        #endregion
        #region Properties
        public string ScreenId
        {
            get; set;
        }
        #endregion
    }
}
