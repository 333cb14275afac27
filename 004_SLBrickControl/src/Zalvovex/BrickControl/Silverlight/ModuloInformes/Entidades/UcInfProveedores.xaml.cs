/*
 * Code-behind for a supplier report screen. On its first Loaded event it sets placeholder text on
 * four address filter boxes, asks the view model to load tags, applies styling, puts a GridManager
 * over the results grid and starts pagination. Every pagination event reloads suppliers through
 * the view model. Search, by button or F3, rebuilds the tag parameter list from the AND and OR tag
 * combos before reloading. Address lookups open a child search window seeded with the broader
 * filters already entered and copy the chosen value back into the matching box. Load errors go to
 * the view model's InformException instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades
{
    public partial class UcInfProveedores : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// Taken from the control's XAML resources and shared by every handler below; it is the
        /// place where filters, tag parameters and the GridManager live.
        /// </summary>
        private InfProveedoresViewModel vm;

        /// <summary>
        /// Guards the one-time setup in UserControl_Loaded, since Loaded can fire again whenever
        /// the control re-enters the visual tree, and gates regionalizar.
        /// </summary>
        private bool loaded;

        public UcInfProveedores()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because the "ViewModel" resource only exists
            // once the XAML has been loaded.
            vm = (InfProveedoresViewModel)this.Resources["ViewModel"];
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
                    // Set before any other setup so that regionalizar, called a few lines down,
                    // actually styles the controls. It also stops a later Loaded from adding a
                    // second KeyUp handler or a second GridManager.
                    loaded = true;
                    objZalvovexTextBoxPais.setTextDefault(Translator.Translate("País"));
                    objZalvovexTextBoxProv.setTextDefault(Translator.Translate("Provincia"));
                    objZalvovexTextBoxPob.setTextDefault(Translator.Translate("Población"));
                    objZalvovexTextBoxCP.setTextDefault(Translator.Translate("Código Postal"));
                    // A selector for loadTags. The AND and OR clear buttons use 1 and 2 in the
                    // same way.
                    vm.LoadTags = 0;
                    vm.loadTags();
                    regionalizar();
                    // The pagination handler is attached before BeginPagination is called at the
                    // end of this block.
                    vm.GrdMgr = new GridManager(xamWebGridInfProveedores);
                    vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                    this.KeyUp += new KeyEventHandler(UcInfProveedores_KeyUp);
                    vm.init(this.Dispatcher);
                    vm.initGridProveedores(PagerXamWebGrid);
                    vm.GrdMgr.BeginPagination();
                }

            }
            catch (Exception ex)
            {
                // A failure skips the remaining setup steps, and because loaded is already true, a
                // later Loaded will not retry them.
                vm.InformException = ex;
            }
        }
        

        #endregion

        /// <summary>
        /// The shortcuts call the click handlers with null sender and args, which those handlers
        /// never read.
        /// </summary>
        private void UcInfProveedores_KeyUp(object sender, KeyEventArgs e)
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
        /// PageIndex is not passed on; loadProveedores works only from the state held in the view
        /// model.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadProveedores();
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
                // Pagination is reset and the tag list rebuilt before loading, so the query uses
                // the current tag selection.
                vm.resetPagination();
                cargarListaParametrosTags();
                vm.loadProveedores();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Always replaces the list, so a search with no tags sends an empty list rather than stale
        /// parameters. Example: AND keys 5 and 8 with no OR tags gives
        /// ["ENTITYSUPPLIER","1","2","0","5,8",""].
        /// </summary>
        private void cargarListaParametrosTags()
        {
            vm.ListaParametrosTags = new List<string>();
            //La lista de parametros se compondra de estos componentes
            // 1- La entidad del informe
            // 2- El tipo de informe 1 para proveedores 2 para trabajadores
            // 3- El número de parámetros que informan las variables de los tags tanto And como OR 
            // 4- La lista de parametros And, la cadena con los TAGS and separados por comas
            // 5- La lista de parametros Or, la cadena con los TAGS or separados por comas
            string strorand = string.Empty;
            string stror = string.Empty;
            bool first = true;
            // When neither combo has a selection, nothing is added and the list stays empty.
            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("ENTITYSUPPLIER"); 
                vm.ListaParametrosTags.Add("1"); //Proveedor
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString()); 
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());
                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {

                        // Selected items must be KeyValuePair<long,string>. Any other type throws
                        // InvalidCastException, which the search handler reports through
                        // InformException.
                        KeyValuePair<long, string> oitem = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];
                        if (first)
                        {
                            strorand = oitem.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            strorand = strorand + "," + oitem.Key.ToString();
                        }

                    }

                }
                // Added even when empty, so whenever tags are used the list always has five
                // entries in fixed positions.
                vm.ListaParametrosTags.Add(strorand);
                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Reset because the AND loop left first as false; without this the OR string
                    // would begin with a comma.
                    first = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> oitem = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];
                        if (first)
                        {
                            stror = oitem.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            stror = stror + "," + oitem.Key.ToString();
                        }

                    }

                }
                vm.ListaParametrosTags.Add(stror);
            }
        }

        /// <summary>
        /// Clears the AND selection, then reloads tags with selector 1. Any exception is swallowed
        /// without being reported.
        /// </summary>
        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception) { }
        }
        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasOR.SelectedItems.Clear();
                vm.LoadTags =2 ;
                vm.loadTags();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Chooses the lookup by the clicked button's Name. An unmatched name does nothing.
        /// </summary>
        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            
            Button button = sender as Button;
            Busquedas.ChildWinBusquedaCPostal control = null;
            switch (button.Name)
            {
                case "ButtonSearchCP":

                    control = new Busquedas.ChildWinBusquedaCPostal("CodigoPostal");
                    control.OnSelected += search_OnSelected;
                    // The narrower lookups get the broader filters joined with "|". For example,
                    // town A, province B and country C give "A|B|C". The country lookup gets no
                    // parameter.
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
                
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Copies the field that matches selected.Tipo into its text box. Any other Tipo is
        /// ignored.
        /// </summary>
        private  void search_OnSelected(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo selected)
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

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            // Also reached through F9 from the KeyUp handler.
            vm.GrdMgr.ExportExcel();
        }

        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {
            vm.Imprimir();
        }

        /// <summary>
        /// Always returns true and releases nothing; the GridManager and event subscriptions are
        /// left as they are.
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
        /// Does nothing until the first Loaded has set loaded.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Estilos.Estilizar.recorrerControles(this.Content);
        }


        /// <summary>
        /// Empty implementation required by IUserControlManager.
        /// </summary>
        public void cambiarAnimacionTileView() { }
    }
}
