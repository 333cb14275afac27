/*
 * Code-behind for a worker report screen that follows the same pattern as the supplier report. Its
 * first Loaded sets placeholders on six filter boxes, styles the controls, builds a GridManager,
 * initialises the view model and grid, hooks F3/F9 and starts pagination. Search restarts
 * pagination and reloads workers directly, with no tag parameters. Company and category lookups
 * use a generic search window. The view model's ActiveSearch records which of the two is open, so
 * the shared selection handler knows which box to fill.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades
{
    public partial class UcInfTrabajadores : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// Taken from the "ViewModel" XAML resource and shared by every handler.
        /// </summary>
        private InfTrabajadoresViewModel vm;

        /// <summary>
        /// Makes the Loaded setup run once and gates regionalizar.
        /// </summary>
        private bool loaded;


        public UcInfTrabajadores()
        {
            InitializeComponent();
            vm = (InfTrabajadoresViewModel)this.Resources["ViewModel"];
            loaded = false;

        }
        #region Inicializacion
        /// <summary>
        /// Indica el id de la usercontrol donde se encontrara la usercontrol en el manager
        /// </summary>
        public string ScreenId { get; set; }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                if (!loaded)
                {
                    // Set first so that regionalizar below applies styles, and so that a repeated
                    // Loaded does not add a second KeyUp handler.
                    loaded = true;

                    objZalvovexTextBoxPais.setTextDefault(Translator.Translate("País"));
                    objZalvovexTextBoxProv.setTextDefault(Translator.Translate("Provincia"));
                    objZalvovexTextBoxPob.setTextDefault(Translator.Translate("Población"));
                    objZalvovexTextBoxCP.setTextDefault(Translator.Translate("Código Postal"));
                    objZalvovexTextBoxEmpresa.setTextDefault(Translator.Translate("Empresa"));
                    objZalvovexTextBoxCategoria.setTextDefault(Translator.Translate("Categoría"));
                    
                    regionalizar();

                    vm.GrdMgr = new GridManager(xamWebGridInfTrabajadores);
                    vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                    vm.init(this.Dispatcher);
                    vm.initGridTrabajadores(PagerXamWebGrid);
                    // Attached after view model and grid initialisation, so if either throws, the
                    // F3/F9 shortcuts are never registered and loaded blocks any retry.
                    this.KeyUp += new KeyEventHandler(UcInfTrabajadores_KeyUp);
                    vm.GrdMgr.BeginPagination();
                }

            }
            catch (Exception ex)
            {
                // Setup errors are reported through the view model, not rethrown.
                vm.InformException = ex;
            }


        }

        #endregion
        /// <summary>
        /// The click handlers are invoked with null arguments, which they do not use.
        /// </summary>
        private void UcInfTrabajadores_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    button_search_Click(null, null);
                    break;
                case Key.F9:
                    button_export_Click(null, null);
                    break;

            }

        }
        #region manejadores controles
        #region Grids
        /// <summary>
        /// PageIndex is unused; loadTrabajadores relies on the view model's state.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadTrabajadores();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }
        #endregion
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the supplier screen, search calls BeginPagination and then loads
                // explicitly.
                vm.GrdMgr.BeginPagination();
                vm.loadTrabajadores();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {

            Button button = sender as Button;
            Busquedas.ChildWinBusquedaCPostal control = null;
            switch (button.Name)
            {
                case "ButtonSearchCP":

                    control = new Busquedas.ChildWinBusquedaCPostal("CodigoPostal");
                    control.OnSelected += search_OnSelected;
                    // Broader filters are joined with "|" as the lookup parameter, for example
                    // town A, province B and country C give "A|B|C".
                    control.ParameterSearch = vm.FiltroPob + "|" + vm.FiltroProv + "|" + vm.FiltroPais;
                    control.Show();
                    break;
                case "ButtonSearchPob":

                    control = new Busquedas.ChildWinBusquedaCPostal("Poblacion");
                    control.OnSelected += search_OnSelected;
                    control.ParameterSearch = vm.FiltroProv + "|" + vm.FiltroPais;
                    control.Show();
                    break;
                case "ButtonSearchProv":

                    control = new Busquedas.ChildWinBusquedaCPostal("Provincia");
                    control.OnSelected += search_OnSelected;
                    control.ParameterSearch = vm.FiltroPais;
                    control.Show();
                    break;
                case "ButtonSearchPais":

                    control = new Busquedas.ChildWinBusquedaCPostal("Pais");
                    control.OnSelected += search_OnSelected;
                    control.Show();
                    break;
                case "ButtonSearchCategoria":
                    // ActiveSearch is set before the window opens, because
                    // genericSearch_OnSelected reads it to pick the target box. If a second
                    // generic search opens before the first returns, both selections go to the box
                    // of the later one.
                    vm.ActiveSearch = "CategoriaTrabajador";
                    Busquedas.ChildWinGenericSearch controlsearch = new Busquedas.ChildWinGenericSearch("CategoriaTrabajador");
                    controlsearch.OnSelected += genericSearch_OnSelected;
                    controlsearch.Show();

                    break;
                case "ButtonSearchEmpresa":
                    vm.ActiveSearch = "Empresa";
                    Busquedas.ChildWinGenericSearch controlsearchemp = new Busquedas.ChildWinGenericSearch("Empresa");
                    controlsearchemp.OnSelected += genericSearch_OnSelected;
                    controlsearchemp.Show();
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Writes the chosen postal data into the box matching selected.Tipo and ignores other
        /// values.
        /// </summary>
        private void search_OnSelected(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo selected)
        {

            switch (selected.Tipo)
            {
                case "CodigoPostal":
                    objZalvovexTextBoxCP.Text = selected.CodigoPostal;
                    break;
                case "Poblacion":
                    objZalvovexTextBoxPob.Text = selected.Poblacion;
                    break;
                case "Provincia":
                    objZalvovexTextBoxProv.Text = selected.NomProvincia;
                    break;
                case "Pais":
                    objZalvovexTextBoxPais.Text = selected.NomPais;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The CodeDescription itself does not say which lookup produced it, so the target box
        /// comes from vm.ActiveSearch. Only the Description is copied.
        /// </summary>
        private void genericSearch_OnSelected(BrickControl.Silverlight.Busquedas.CodeDescription selected)
        {
            switch (vm.ActiveSearch)
            {
                case "Empresa":
                    objZalvovexTextBoxEmpresa.Text = selected.Description;
                    break;
                case "CategoriaTrabajador":
                    objZalvovexTextBoxCategoria.Text = selected.Description;
                    break;
                default:
                    break;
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



        /// <summary>
        /// Always returns true without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }


        /// <summary>
        /// Has no effect until the first Loaded has run.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Estilos.Estilizar.recorrerControles(this.Content);
        }

        public void cambiarAnimacionTileView() { }
    }
}
