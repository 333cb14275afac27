/*
 * Shows a projects report with filters for country, province, town, postcode, company, client and
 * AND/OR tag lists, and fills a paged Infragistics grid through the view model held in the XAML
 * resources. The first Loaded event sets the filter placeholders, wraps the grid in a GridManager,
 * subscribes to its pagination event and key presses, and then starts pagination. Every page
 * change or search rebuilds the tag parameter list from the two tag combos and then asks the view
 * model to load projects. showProyectosDeCliente and showProyectosDeEmpresa preset a fixed filter
 * on the view model, and when called before the first Loaded their name becomes that filter's
 * placeholder text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public partial class UcInfProyectos : UserControl, IUserControlManager
    {
        #region Props
        /// <summary>
        /// Shared view model: every load, export, print and error report in this control goes
        /// through it.
        /// </summary>
        private InfProyectosViewModel vm;
        /// <summary>
        /// Guards the one-time setup in UserControl_Loaded and gates regionalizar, which does
        /// nothing until this is true.
        /// </summary>
        private bool loaded = false;
        public string ScreenId { get; set; }
        #endregion Props

        #region Constructor
        public UcInfProyectos()
        {
            InitializeComponent();
            // Uses the instance declared under the resource key "ViewModel", so the XAML bindings
            // and this code work on the same object; the cast throws if that resource is another
            // type.
            vm = (InfProyectosViewModel)this.Resources["ViewModel"];
            loaded = false;
        }
        #endregion Constructor

        #region Eventos
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is re-added to the visual tree; without
                // this return the handlers below would be subscribed twice and the grid manager
                // rebuilt.
                if (loaded)
                {
                    return;
                }
                // Set before the setup work, so a failure further down is not retried on a later
                // Loaded.
                loaded = true;

                // LoadTags is 0 here, 1 from the AND clear button and 2 from the OR clear button
                // before each loadTags call.
                vm.LoadTags = 0;
                vm.loadTags();

                objZalvovexTextBoxPais.setTextDefault(Utility.Translator.Translate("País"));
                objZalvovexTextBoxProv.setTextDefault(Utility.Translator.Translate("Provincia"));
                objZalvovexTextBoxPob.setTextDefault(Utility.Translator.Translate("Población"));
                objZalvovexTextBoxCP.setTextDefault(Utility.Translator.Translate("Código Postal"));

                // When showProyectosDeEmpresa preset the filter, the company box shows that
                // company's name instead of the generic "Empresa" label.
                if(vm.TipoBusqueda == Constants.BUSQUEDA_EMPRESA)
                {
                    objZalvovexTextBoxEmp.setTextDefault(vm.FiltroEmp);
                }
                else
                {
                    objZalvovexTextBoxEmp.setTextDefault(Utility.Translator.Translate("Empresa"));
                }

                if (vm.TipoBusqueda == Constants.BUSQUEDA_CLIENTE)
                {
                    objZalvovexTextBoxCli.setTextDefault(vm.FiltroCli);
                }
                else
                {
                    objZalvovexTextBoxCli.setTextDefault(Utility.Translator.Translate("Cliente"));
                }

                // Runs only now because it checks loaded, which was set above.
                regionalizar();

                vm.GrdMgr = new GridManager(xamWebGridInfProyectos);
                // Subscribed before BeginPagination below, so every page request after setup
                // reaches GrdMgr_PaginationGridManager.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

                // init receives the dispatcher and runs before the grid and pager are set up and
                // before pagination starts.
                vm.init(this.Dispatcher);
                vm.initGridProyectos(PagerXamWebGrid);

                // Subscribed only once, because the loaded guard stops this line from running
                // again.
                this.KeyUp += UcInfProyectos_KeyUp;

                vm.GrdMgr.BeginPagination();
            }
            catch (Exception ee)
            {
                // Errors are handed to the view model instead of propagating out of the event
                // handler.
                vm.InformException = ee;
            }
        }

        /// <summary>
        /// Evento para gestionar key's
        /// </summary>
        private void UcInfProyectos_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Search -> F3
                case Key.F3:
                    // The click handlers ignore their arguments, so passing nulls from the
                    // keyboard path is enough.
                    button_search_Click(null, null);
                    break;

                // Export -> F9
                case Key.F9:
                    button_export_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the tag parameters from the current combo selection before each page load, so
        /// paging keeps the tags that are on screen now.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                cargarListaParametrosTags();
                vm.loadProyectos();
            }
            catch (Exception e)
            {
                vm.InformException = e;
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination is restarted before the explicit load, so a new search does not keep
                // the earlier page position.
                vm.GrdMgr.BeginPagination();
                cargarListaParametrosTags();
                vm.loadProyectos();
            }
            catch (Exception ee)
            {
                vm.InformException = ee;
            }
        }

        /// <summary>
        /// Builds ListaParametrosTags as six strings: "PROJECT", "1", the AND count, the OR count,
        /// the comma-joined AND keys and the comma-joined OR keys. For example, AND keys 5 and 9
        /// with no OR tags give "PROJECT","1","2","0","5,9","". With no tags selected the list
        /// stays empty.
        /// </summary>
        private void cargarListaParametrosTags()
        {
            // Cargo el listado de tags AND y OR
            vm.ListaParametrosTags = new List<string>();
            string tagsAND = string.Empty;
            string tagsOR = string.Empty;
            // Marks the first key so that no comma goes before it.
            bool first = true;

            // Si se ha seleccionado algún tag, informo la lista de parámetros
            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("PROJECT");
                vm.ListaParametrosTags.Add("1"); // siempre a 1
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());

                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // The combo items must be KeyValuePair<long, string>, or the cast throws;
                        // only the key goes into the parameter.
                        KeyValuePair<long, string> objComboEditorItem = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];
                        if (first)
                        {
                            tagsAND = objComboEditorItem.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            tagsAND = tagsAND + "," + objComboEditorItem.Key.ToString();
                        }
                    }
                }
                // Added even when empty, so the OR keys always stay in the sixth position.
                vm.ListaParametrosTags.Add(tagsAND);

                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Needed when AND keys were joined above, because first is false by then.
                    first = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> objComboEditorItem = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];
                        if (first)
                        {
                            tagsOR = objComboEditorItem.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            tagsOR = tagsOR + "," + objComboEditorItem.Key.ToString();
                        }
                    }
                }
                vm.ListaParametrosTags.Add(tagsOR);
            }
        }

        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the selection and then asks the view model to reload tags with code 1;
                // any exception here is swallowed.
                comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception)
            {
            }
        }

        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasOR.SelectedItems.Clear();
                vm.LoadTags = 2;
                vm.loadTags();
            }
            catch (Exception)
            {
            }
        }

        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            Button clickedButton = sender as Button;

            ChildWinBusquedaCPostal searchCp = null;

            // Stores the button name so that searchGeneric_OnSelected, whose result carries no
            // type, knows which box to fill.
            vm.ActiveSearch = clickedButton.Name;
            switch (clickedButton.Name)
            {
                case "ButtonSearchCP":
                    searchCp = new ChildWinBusquedaCPostal("CodigoPostal");
                    searchCp.OnSelected += new ChildWinBusquedaCPostal.OnSelectedHandler(search_OnSelected);
                    // Passes the narrower filters already chosen as "town|province|country", so
                    // the postcode search is limited by them; empty filters still keep their place
                    // between the pipes.
                    searchCp.ParameterSearch = vm.FiltroPob + "|" + vm.FiltroProv + "|" + vm.FiltroPais;
                    searchCp.Show();
                    break;
                case "ButtonSearchPob":
                    searchCp = new ChildWinBusquedaCPostal("Poblacion");
                    searchCp.OnSelected += new ChildWinBusquedaCPostal.OnSelectedHandler(search_OnSelected);
                    // Same pattern for towns: "province|country".
                    searchCp.ParameterSearch = vm.FiltroProv + "|" + vm.FiltroPais;
                    searchCp.Show();
                    break;
                case "ButtonSearchProv":
                    searchCp = new ChildWinBusquedaCPostal("Provincia");
                    searchCp.OnSelected += new ChildWinBusquedaCPostal.OnSelectedHandler(search_OnSelected);
                    searchCp.ParameterSearch = vm.FiltroPais;
                    searchCp.Show();
                    break;
                case "ButtonSearchPais":
                    searchCp = new ChildWinBusquedaCPostal("Pais");
                    searchCp.OnSelected += new ChildWinBusquedaCPostal.OnSelectedHandler(search_OnSelected);
                    searchCp.Show();
                    break;
                case "ButtonSearchEmp":
                    ChildWinGenericSearch searchE = new ChildWinGenericSearch("Empresa");
                    searchE.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(searchGeneric_OnSelected);
                    searchE.Show();
                    break;
                case "ButtonSearchCli":
                    ChildWinGenericSearch searchC = new ChildWinGenericSearch("Cliente");
                    searchC.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(searchGeneric_OnSelected);
                    searchC.Show();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tipo matches the string given to the ChildWinBusquedaCPostal constructor, which chooses
        /// the box to fill.
        /// </summary>
        private void search_OnSelected(CodigoPostalInfo selected)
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
            }
        }

        private void searchGeneric_OnSelected(CodeDescription selected)
        {
            // Uses the last button clicked, so if another search button is pressed before this
            // window returns, the result goes to that button's box.
            switch (vm.ActiveSearch)
            {
                case "ButtonSearchEmp":
                    objZalvovexTextBoxEmp.Text = selected.Description;
                    break;
                case "ButtonSearchCli":
                    objZalvovexTextBoxCli.Text = selected.Description;
                    break;
                default:
                    break;
            }
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            // Export is handled entirely by the grid manager created at load.
            vm.GrdMgr.ExportExcel();
        }

        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {
            vm.Imprimir();
        }
        #endregion Eventos

        #region UI Designer
        /// <summary>
        /// Returns true without releasing anything; the grid and key handlers stay subscribed.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName() { return this.Name; }

        /// <summary>
        /// Método para estilizar en función del idioma seleccionado
        /// </summary>
        public void regionalizar()
        {
            // Calls made before the first Loaded apply no styles.
            if (loaded)
            {
                //ESTILOS PROPIOS DE CADA CONTROL
                #region estilos propios
                Estilizar.recorrerControles(this.Content);

                #endregion estilos propios
            }
        }

        /// <summary>
        /// Redefinir en los Controlers que se ejecuten desde el TileView para que lancen su animación (show, focus, etc.)
        /// </summary>
        public void cambiarAnimacionTileView()
        {

        }

        /// <summary>
        /// Fixes the report to one client and disables the client filter on the view model; codes
        /// of zero or less are ignored.
        /// </summary>
        public void showProyectosDeCliente(int codCliente, string descrCliente)
        {
            if (vm != null && codCliente > 0)
            {
                vm.CodCliente = codCliente;
                vm.FiltroCli = descrCliente;
                vm.FiltroClienteEnabled = false;
                vm.TipoBusqueda = Constants.BUSQUEDA_CLIENTE;
            }
        }

        /// <summary>
        /// Same as the client case for a company; a null or empty code leaves the view model
        /// unchanged.
        /// </summary>
        public void showProyectosDeEmpresa(String codEmpresa, String descrEmpresa)
        {
            if (vm != null && !String.IsNullOrEmpty(codEmpresa))
            {
                vm.CodEmpresa = codEmpresa;
                vm.FiltroEmp = descrEmpresa;
                vm.FiltroEmpresaEnabled = false;
                vm.TipoBusqueda = Constants.BUSQUEDA_EMPRESA;
            }
        }
        #endregion UI Designer
    }
}
