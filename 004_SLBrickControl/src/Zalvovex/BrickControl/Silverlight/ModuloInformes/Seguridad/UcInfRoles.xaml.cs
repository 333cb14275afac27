/*
 * Code-behind for the roles report screen, driving an `InfRolesViewModel` taken from the XAML
 * resources. On first load it wraps the grid in a `GridManager`, hooks page changes to
 * `loadRoles`, gives the view model the dispatcher, configures the grid with the pager, and starts
 * pagination. That order matters because the grid setup uses the manager assigned just before it.
 * F3 runs a search and F9 exports the grid to Excel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Seguridad
{
    public partial class UcInfRoles : UserControl, IUserControlManager
    {
        /// <summary>
        /// Taken from the resource named "ViewModel" right after `InitializeComponent` creates it.
        /// </summary>
        InfRolesViewModel vm;

        /// <summary>
        /// Guards setup, since `Loaded` can fire again when the control re-enters the visual tree.
        /// </summary>
        bool loaded = false;

        public UcInfRoles()
        {
            InitializeComponent();
            vm = (InfRolesViewModel)Resources["ViewModel"];

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;

                // Called after `loaded` is set, because `regionalizar` does nothing while it is
                // false.
                regionalizar();

                vm.GrdMgr = new GridManager(xamWebGridInfRoles);
                // Every page change the grid manager raises reloads the roles.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.init(Dispatcher);
                vm.initGridRoles(PagerXamWebGrid);
                KeyUp += new KeyEventHandler(UcInfRoles_KeyUp);
                vm.GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Passes null sender and arguments, which both target handlers ignore.
        /// </summary>
        void UcInfRoles_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    button_search_Click(null, null);
                    break;
                case Key.F9:
                    button_export_Click(null, null);
                    break;
                default:
                    break;
            }
        }
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadRoles();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Resets paging to its start before loading, so a new search does not reuse the old page
        /// bounds.
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.GrdMgr.BeginPagination();
                vm.loadRoles();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            vm.GrdMgr.ExportExcel();
        }

        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {
            vm.Imprimir();
        }
        #region IUserControlManager Members

        /// <summary>
        /// Returns true without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Restyles every child control of `Content`, but only once first-load setup has run.
        /// </summary>
        public void regionalizar()
        {
            // Metodo para poner a mano todos los literales.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {
        }

        #endregion


    }
}
