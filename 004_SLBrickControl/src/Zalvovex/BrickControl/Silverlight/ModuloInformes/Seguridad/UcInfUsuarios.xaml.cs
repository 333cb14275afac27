/*
 * Code-behind for the user report screen, driving the `InfUsuariosViewModel` held in its XAML
 * resources. First load sets placeholder texts on the three filter boxes, builds the grid manager,
 * hooks page changes to `loadUsuarios`, configures the grid and starts pagination. Three lookup
 * buttons share one handler that opens a generic search window per entity and records the entity
 * key in `vm.ActiveSearch`. The shared selection handler then reads that key to choose which
 * filter box receives the chosen code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Utils;
using Utility;

using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Seguridad
{
    public partial class UcInfUsuarios : UserControl, IUserControlManager
    {
        /// <summary>
        /// Taken from the resource named "ViewModel" right after `InitializeComponent` creates it.
        /// </summary>
        InfUsuariosViewModel vm;

        /// <summary>
        /// Guards setup, since `Loaded` can fire again when the control re-enters the visual tree.
        /// </summary>
        bool loaded = false;

        public UcInfUsuarios()
        {
            InitializeComponent();
            vm = (InfUsuariosViewModel)Resources["ViewModel"];

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;

                // Placeholder texts are set before `regionalizar` walks the controls.
                objZalvovexTextBoxObra.setTextDefault(Translator.Translate("Proyecto"));
                objZalvovexTextBoxEmp.setTextDefault(Translator.Translate("Empresa"));
                objZalvovexTextBoxRol.setTextDefault(Translator.Translate("Rol"));

                regionalizar();

                // `GrdMgr` must be assigned before `initGridUsuarios`, which configures it without
                // creating it.
                vm.GrdMgr = new GridManager(xamWebGridInfUsuarios);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.init(Dispatcher);
                vm.initGridUsuarios(PagerXamWebGrid);
                KeyUp += new KeyEventHandler(UcInfUsuarios_KeyUp);
                vm.GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// F3 searches and F9 exports; null arguments are fine because neither handler reads them.
        /// </summary>
        void UcInfUsuarios_KeyUp(object sender, KeyEventArgs e)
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
        /// <summary>
        /// Each page change re-runs the count-then-read chain with the current filters.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadUsuarios();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Resets paging before loading, so new filters start from the first page's bounds.
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.GrdMgr.BeginPagination();
                vm.loadUsuarios();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Buttons are told apart by their XAML name; any other name falls through and opens
        /// nothing. The string stored in `ActiveSearch` matches the entity key given to the window,
        /// and `search_OnSelected` depends on that match. Only the project window is regionalised
        /// before it is shown.
        /// </summary>
        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            var name = ((sender as Button) as FrameworkElement).Name;
            switch (name)
            {
                case "ButtonSearchRol":
                    vm.ActiveSearch = "RolBCtl";
                    var childSearch = new ChildWinGenericSearch("RolBCtl");
                    childSearch.OnSelected += search_OnSelected;
                    childSearch.Show();
                    break;
                case "ButtonSearchEmp":
                    vm.ActiveSearch = "Empresa";
                    var childSearch1 = new ChildWinGenericSearch("Empresa");
                    childSearch1.OnSelected += search_OnSelected;
                    childSearch1.Show();
                    break;
                case "ButtonSearchObra":
                    vm.ActiveSearch = "ObraBCtl";
                    var childSearch2 = new ChildWinGenericSearch("ObraBCtl");
                    childSearch2.OnSelected += search_OnSelected;
                    childSearch2.regionalizar();
                    childSearch2.Show();
                    break;
            }
        }
        /// <summary>
        /// Writes the selected code into the filter box for the recorded entity; an unmatched
        /// `ActiveSearch` changes nothing.
        /// </summary>
        void search_OnSelected(CodeDescription selected)
        {
            switch (vm.ActiveSearch)
            {
                case "RolBCtl":
                    this.objZalvovexTextBoxRol.Text = selected.Code;
                    break;
                case "Empresa":
                    this.objZalvovexTextBoxEmp.Text = selected.Code;
                    break;
                case "ObraBCtl":
                    this.objZalvovexTextBoxObra.Text = selected.Code;
                    break;
            }
        }

        /// <summary>
        /// Exports through the grid manager, so it needs the setup done in `UserControl_Loaded`.
        /// </summary>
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
