/*
 * Runs a drill-down screen for warehouse data. Level 1 is a paged warehouse grid, level 2 offers
 * "Stock" or "Inventarios" for the chosen warehouse, level 3 shows that warehouse's stock or
 * inventories, and level 4 shows one article's movements or one inventory's articles with an
 * optional adjustments panel. The Loaded handler does the setup once: it looks up named elements
 * in the dock manager's first document pane, wires grid and toolbar events, and loads warehouses.
 * Every level change goes through navegarANivel. It copies the outgoing level's selections into
 * the shared view model, removes the outgoing child control and builds the incoming one. When
 * moving forward it also pushes a history button whose Tag routes back through the same method.
 */
using FirstFloor.Documents.Controls;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public partial class UcAlmacenes : UserControl, IUserControlManager
    {
        /// <summary>
        /// Shared state for every handler: filters, selected warehouse, article and inventory, busy
        /// flag, tutorial flags and error reporting through InformException. It comes from the XAML
        /// resources in the constructor.
        /// </summary>
        AlmacenesViewModel vm;
        /// <summary>
        /// Set on the first Loaded event so that the setup in dockingAlmacenes_Loaded runs once per
        /// instance. regionalizar also checks it, so translation before setup does nothing.
        /// </summary>
        bool loaded;
        /// <summary>
        /// Nivel1 is the warehouse grid and Nivel2 is the "Trabajar con" choice. The _1 levels are
        /// the stock branch (stock, then an article's movements) and the _2 levels are the
        /// inventory branch (inventories, then an inventory's articles). Values are stored boxed in
        /// history button Tags and cast back when clicked.
        /// </summary>
        enum NivelActivo { Nivel1 = 0, Nivel2 = 1, Nivel3_1 = 2, Nivel3_2 = 3, Nivel4_1 = 4, Nivel4_2 = 5 }
        /// <summary>
        /// The level currently shown. navegarANivel reads it before overwriting it, to decide which
        /// selections to capture and which child control to tear down.
        /// </summary>
        NivelActivo nivelActivo;

        /// <summary>
        /// Each level-3 and level-4 child control is created when its level is entered and removed
        /// and set to null when it is left. It is therefore non-null only while its level is
        /// active. Toolbar handlers call them without null checks and rely on the matching toolbar
        /// being visible only at that level.
        /// </summary>
        UcAlmacenStock ucAlmacenStock;
        UcAlmacenInventarios ucAlmacenInventarios;
        UcAlmacenMovimientos ucAlmacenMovimientos;
        UcInventario ucInventario;
        UcInventarioAjustes ucInventarioAjustes;
        /// <summary>
        /// Built in code during Loaded and added to the navigation toolbar as a fixed item.
        /// navegarANivel makes it visible only at Nivel4_2. When checked, it shows the adjustments
        /// panel for the selected inventory article.
        /// </summary>
        ZalvovexToggleButtonTNav buttonDetallesAjuste;

        /// <summary>
        /// Utilizado para navegaciones.
        /// </summary>
        public class OpcionAlmacen
        {
            /// <summary>
            /// Holds a translated label. xamGridAlmacenSeleccionado_CellClicked compares cell
            /// values with the same Translate("Stock") and Translate("Inventarios") results to
            /// choose the level, so the keys here and there must stay identical.
            /// </summary>
            public string TrabajarCon { get; set; }

            /// <summary>
            /// Builds a new two-item list on each call, Stock first and Inventarios second. It is
            /// used as the ItemsSource of the level-2 grid every time that level is entered.
            /// </summary>
            public static List<OpcionAlmacen> GetOpcionesAlmacen()
            {
                List<OpcionAlmacen> listOpcionesAlmacen = new List<OpcionAlmacen>()
                {
                    new OpcionAlmacen() { TrabajarCon = Translator.Translate("Stock") },
                    new OpcionAlmacen() { TrabajarCon = Translator.Translate("Inventarios") }
                };

                return listOpcionesAlmacen;
            }
        }

        #region Init

        /// <summary>
        /// Resources declared in XAML exist only after InitializeComponent, so the lookup must
        /// follow it. If the "ViewModel" resource is missing or of another type, the as cast yields
        /// null and the init call throws a NullReferenceException.
        /// </summary>
        public UcAlmacenes()
        {
            InitializeComponent();
            //Crear Viewmodel
            vm = this.Resources["ViewModel"] as AlmacenesViewModel;
            vm.init(this.Dispatcher);
        }

        /// <summary>
        /// Does one-time setup. It resolves elements, wires grid events, creates the details
        /// toggle, hides panes, sets level 1, sets tutorial availability, prepares and optionally
        /// loads the warehouse grid, hooks the filter combo and translates. Any exception is handed
        /// to vm.InformException, and the remaining steps are skipped. Because loaded is already
        /// true, setup is not retried on a later Loaded event.
        /// </summary>
        private void dockingAlmacenes_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded)
                    return;

                // Set before any work, so an exception partway through still prevents a second
                // run.
                this.loaded = true;

                // Must come first. Every later step uses fields such as xamGridAlmacenes and
                // toolbarNavegacion that this call reassigns from the dock pane.
                initMainReferences(sender as XamDockManager);

                //Inicilizar grid
                vm.GrdMgrAlmacenes = new GridManager(xamGridAlmacenes);
                // Page changes reach GrdMgrAlmacenes_PaginationGridManager, which reloads with
                // false. Filter and combo changes reload with true.
                vm.GrdMgrAlmacenes.PagerXamWebGrid = xamGridPagerAlmacenes;
                // InitializeRow sets each row's image type. CellClicked and GridDoubleClickRow are
                // the two ways to move from the warehouse grid to level 2.
                vm.GrdMgrAlmacenes.Grid.InitializeRow += GridAlmacenes_InitializeRow;
                vm.GrdMgrAlmacenes.Grid.CellClicked += GridAlmacenes_CellClicked;
                vm.GrdMgrAlmacenes.GridDoubleClickRow += GrdMgrAlmacenes_GridDoubleClickRow;
                vm.GrdMgrAlmacenes.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgrAlmacenes_PaginationGridManager);

                //Cellclicked de grilla Que Trabajar Con
                xamGridAlmacenSeleccionado.CellClicked += xamGridAlmacenSeleccionado_CellClicked;

                //Boton para ocultar/ver detalles de ajuste de inventario
                buttonDetallesAjuste = new ZalvovexToggleButtonTNav()
                {
                    Width = 140,
                    Content = Translator.Translate("Ver Detalle"),
                    Tag = "Detalle",
                    IsThreeState = false,
                    IsChecked = false,
                    Visibility = Visibility.Collapsed
                };
                // Checking the toggle, whether by the user or when ucInventario_OnVerAjustes sets
                // IsChecked, opens the adjustments panel for the currently selected inventory
                // article.
                buttonDetallesAjuste.Checked += buttonDetallesAjuste_Checked;
                // Fixed items are added through addItemFijo. History buttons are added through
                // addItemNavegacion in addButtonHistorialNavegador.
                toolbarNavegacion.addItemFijo(buttonDetallesAjuste);
                //Fin Init

                dockingAlmacenes.HidePanes();
                // Navigation starts at the warehouse grid. No history button is added for level 1.
                nivelActivo = NivelActivo.Nivel1;

                //Para habilitar o deshabilitar el botón de video tutorial
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    // The tutorial is enabled only when the user's video map exists, ScreenId is
                    // set and the map has an entry for it. buttonAyuda_Click repeats this check
                    // before opening the link.
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                } else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // Grid preparation happens before any load. The load itself depends on the user's
                // CargarDatosGrid setting, so the grid may start empty until a filter or combo
                // change triggers loadAlmacenes(true).
                vm.initAlmacenesGrid();

                //Traer los Datos
                if (UserInfo.CurrentUser.CargarDatosGrid)
                    vm.loadAlmacenes(true);
                //Fin Traer los Datos

                //Inicializar busqueda de almacenes            
                comboBoxAlmacenesAVer.SelectionChanged += comboBoxAlmacenesAVer_SelectionChanged;

                // loaded is already true at this point, so regionalizar actually walks and
                // translates the control tree.
                regionalizar();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Each lookup follows the same path: the first pane of DocumentContentHost, cast to
        /// TabGroupPane, then its first pane, then FindName. A missing name leaves that field null.
        /// A first pane that is not a TabGroupPane throws a NullReferenceException, which the
        /// Loaded handler reports through InformException.
        /// </summary>
        private void initMainReferences(XamDockManager xamDockManager)
        {
            //Botones de grillas de Almacenes
            this.gridToolbarAlmacenes = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridToolbarAlmacenes") as Grid;
            this.textBoxFiltroAlmacenes = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("textBoxFiltroAlmacenes") as TextBox;
            this.buttonFiltroAlmacenes = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonFiltroAlmacenes") as Button;
            this.buttonAyuda = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonAyuda") as Button;
            //Botones de almacen seleccioando
            this.gridToolbarAlmacenSeleccionado = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridToolbarAlmacenSeleccionado") as Grid;
            this.buttonAlmacenSeleccionado = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonAlmacenSeleccionado") as Button;
            //Botones de grillas de Stock
            this.gridToolbarAlmacenStock = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridToolbarAlmacenStock") as Grid;
            this.textBoxFiltroStock = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("textBoxFiltroStock") as TextBox;
            this.buttonFiltroStock = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonFiltroStock") as Button;
            //Botones de grillas de Inventarios
            this.gridToolbarInventarios = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridToolbarInventarios") as Grid;
            this.textBoxFiltroInventarios = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("textBoxFiltroInventarios") as TextBox;
            this.buttonFiltroInventarios = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonFiltroInventarios") as Button;
            this.buttonNuevoInventario = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonNuevoInventario") as Button;
            this.buttonBorrarInventario = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonBorrarInventario") as Button;
            //Botones de grillas de Movimientos
            this.gridToolbarMovimientos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridToolbarMovimientos") as Grid;
            this.textBoxFiltroMovimientos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("textBoxFiltroMovimientos") as TextBox;
            this.buttonFiltroMovimientos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonFiltroMovimientos") as Button;
            //Botones de grillas de Articulos (Inventario)
            this.gridToolbarInventarioArticulos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridToolbarInventarioArticulos") as Grid;
            this.textBoxFiltroInventarioArticulos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("textBoxFiltroInventarioArticulos") as TextBox;
            this.buttonFiltroInventarioArticulos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonFiltroInventarioArticulos") as Button;
            this.buttonGuardarInventarioArticulos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("buttonGuardarInventarioArticulos") as Button;

            //Contenido Niveles
            this.gridNavegador = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridNavegador") as Grid;
            this.toolbarNavegacion = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("toolbarNavegacion") as ZalvovexControlToolBarNavegacion;
            this.gridAlmacenes = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridAlmacenes") as Grid;
            this.toolBarFiltroAlmacenes = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("toolBarFiltroAlmacenes") as ZalvovexControlToolBarSearch;
            this.comboBoxAlmacenesAVer = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("comboBoxAlmacenesAVer") as ComboBox;
            this.ucCodeDescriptionEmpresa = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("ucCodeDescriptionEmpresa") as Busquedas.UcCodeDescription;
            this.xamGridAlmacenes = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("xamGridAlmacenes") as XamGrid;
            this.xamGridPagerAlmacenes = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("xamGridPagerAlmacenes") as XamWebGridPager;
            this.gridAlmacenSeleccionado = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridAlmacenSeleccionado") as Grid;
            this.xamGridAlmacenSeleccionado = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("xamGridAlmacenSeleccionado") as XamGrid;
            this.gridAlmacenStock = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridAlmacenStock") as Grid;
            this.gridAlmacenInventarios = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridAlmacenInventarios") as Grid;
            this.gridAlmacenMovimientos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridAlmacenMovimientos") as Grid;
            this.gridInventarioArticulos = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridInventarioArticulos") as Grid;
            // The only element here resolved as a ContentPane rather than a Grid, TextBox, Button
            // or custom toolbar.
            this.PanelDetalles = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("PanelDetalles") as ContentPane;
            this.gridInventarioAjustes = (xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0].FindName("gridInventarioAjustes") as Grid;
        }

        #endregion Init

        #region Eventos Grillas

        #region Grilla Almacenes

        /// <summary>
        /// Only Enter copies the typed text into FiltroAlmacenes and reloads with true. Other keys
        /// neither copy the text nor reload, and the filter button below reloads with whatever
        /// vm.FiltroAlmacenes already holds.
        /// </summary>
        private void textBoxFiltroAlmacenes_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.FiltroAlmacenes = textBoxFiltroAlmacenes.Text;
                vm.loadAlmacenes(true);
            }
        }

        /// <summary>
        /// Subscribed at the end of Loaded, after the optional initial load, so that load does not
        /// trigger this handler as well.
        /// </summary>
        private void comboBoxAlmacenesAVer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.loadAlmacenes(true);
        }

        private void buttonFiltroAlmacenes_Click(object sender, RoutedEventArgs e)
        {
            vm.loadAlmacenes(true);
        }

        /// <summary>
        /// Reloads with false for a page change. PageIndex is not read here.
        /// </summary>
        private void GrdMgrAlmacenes_PaginationGridManager(object sender, int PageIndex)
        {
            vm.loadAlmacenes(false);
        }

        /// <summary>
        /// Fires for each row the grid initializes. Rows with no data and summary rows are skipped.
        /// Data that is not an AlmacenInfo reaches setTipoImagen as null because of the as cast.
        /// </summary>
        private void GridAlmacenes_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setTipoImagen(e.Row.Data as AlmacenInfo);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Grilla Almacenes

        #region Botones de Grilla Stock

        /// <summary>
        /// Enter stores the stock filter in the view model and reloads the level-3 stock control.
        /// That control exists only at Nivel3_1, where this toolbar is visible. The stored filter
        /// is also passed to the next UcAlmacenStock that navegarANivel creates.
        /// </summary>
        private void textBoxFiltroStock_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.FiltroStock = textBoxFiltroStock.Text;
                ucAlmacenStock.loadAlmacenStock(vm.FiltroStock);
            }
        }

        /// <summary>
        /// Reloads with the stored FiltroStock and does not read the textbox.
        /// </summary>
        private void buttonFiltroStock_Click(object sender, RoutedEventArgs e)
        {
            ucAlmacenStock.loadAlmacenStock(vm.FiltroStock);
        }

        #endregion Botones de Grilla Stock

        #region Eventos de Inventario y Movimientos

        #region Botones de Grilla Inventario y Movimientos

        /// <summary>Cuando estamos parados en el nivel de almacén seleccionada y trabajar con inventarios:
        /// F3: Buscar inventario.
        /// F4: Nuevo Inventario.
        /// F7: Borrar Inventario.
        /// </summary>
        private void UcAlmacenes_KeyUp(object sender, KeyEventArgs e)
        {
            // The shortcut keys act only while the inventories list is shown, which is the only
            // level where ucAlmacenInventarios is non-null. The button handlers are called with
            // null sender and args, which they do not read.
            if (nivelActivo == NivelActivo.Nivel3_2)
            {
                switch(e.Key)
                {
                    case Key.F3:
                        buttonFiltroInventarios_Click(null, null);
                        break;

                    case Key.F4:
                        buttonNuevoInventario_Click(null, null);
                        break;

                    case Key.F7:
                        buttonBorrarInventario_Click(null, null);
                        break;
                }
            }    
        }

        #region Inventario

        /// <summary>
        /// Enter stores the inventory filter and reloads the inventories list. The stored value
        /// also seeds the next UcAlmacenInventarios created on entering Nivel3_2.
        /// </summary>
        private void textBoxFiltroInventarios_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.FiltroInventarios = textBoxFiltroInventarios.Text;
                ucAlmacenInventarios.loadInventarios(this.vm.FiltroInventarios);
            }
        }

        private void buttonFiltroInventarios_Click(object sender, RoutedEventArgs e)
        {
            ucAlmacenInventarios.loadInventarios(this.vm.FiltroInventarios);
        }

        /// <summary>
        /// Uses the warehouse captured by navegarANivel when Nivel3_2 was entered, not the current
        /// warehouse grid selection.
        /// </summary>
        private void buttonNuevoInventario_Click(object sender, RoutedEventArgs e)
        {
            ucAlmacenInventarios.nuevoInventario(this.vm.AlmacenSeleccionado);
        }

        /// <summary>
        /// Asks for confirmation only when the inventories control reports an inventory to delete.
        /// Otherwise it shows an information message. The actual deletion happens in the dialog's
        /// closed callback, not here.
        /// </summary>
        private void buttonBorrarInventario_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Inventario inventarioSeleccionado = ucAlmacenInventarios.getInventarioABorrar();
                if (inventarioSeleccionado != null)
                {
                    // The dialog is a Yes/No confirmation with No focused by default.
                    ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), 
                        Translator.Translate("¿Desea borrar el Inventario seleccionado?"), InformMessageType.Confirm, InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.No, false);
                    msgBox.OnChWinZalvovexMessageBoxClosed += messageBoxDelete_OnChWinZalvovexMessageBoxClosed;
                    msgBox.Show();
                }
                else
                {
                    ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"),
                        Translator.Translate("Debe seleccionar el Inventario a borrar"), InformMessageType.Information);
                    msgBox.Show();
                }
            } 
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Re-reads the inventory to delete when the dialog closes instead of keeping the one read
        /// before showing it. The deletion therefore applies to whatever is selected at close time,
        /// and nothing happens if that selection is null. It proceeds only when the result equals
        /// MessageBoxResult.OK.
        /// </summary>
        private void messageBoxDelete_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.OK)
                {
                    Inventario inventarioSeleccionado = ucAlmacenInventarios.getInventarioABorrar();
                    if(inventarioSeleccionado != null)
                    {
                        ucAlmacenInventarios.borrarInventario(inventarioSeleccionado);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Inventario

        #region Movimientos

        /// <summary>
        /// Enter stores the movements filter and reloads the article's movements. That control
        /// exists only at Nivel4_1, and the filter also seeds the next UcAlmacenMovimientos.
        /// </summary>
        private void textBoxFiltroMovimientos_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.FiltroMovimientos = textBoxFiltroMovimientos.Text;
                ucAlmacenMovimientos.loadMovimientosDeArticulo(vm.FiltroMovimientos);
            }
        }

        private void buttonFiltroMovimientos_Click(object sender, RoutedEventArgs e)
        {
            ucAlmacenMovimientos.loadMovimientosDeArticulo(vm.FiltroMovimientos);
        }
        #endregion Movimientos

        #region Inventario (Articulos)

        /// <summary>
        /// Enter stores the inventory-article filter and reloads the articles of the open
        /// inventory. ucInventario exists only at Nivel4_2.
        /// </summary>
        private void textBoxFiltroInventarioArticulos_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.FiltroInventarioArticulos = textBoxFiltroInventarioArticulos.Text;
                ucInventario.loadArticulos(this.vm.FiltroInventarioArticulos);
            }
        }

        private void buttonFiltroInventarioArticulos_Click(object sender, RoutedEventArgs e)
        {
            ucInventario.loadArticulos(this.vm.FiltroInventarioArticulos);
        }

        private void buttonAgregarInventarioArticulos_Click(object sender, RoutedEventArgs e)
        {
            //Agregar El Articulo Y Sus Series Si Los Tiene 
            ucInventario.agregarArticulos();
        }

        private void buttonGuardarInventarioArticulos_Click(object sender, RoutedEventArgs e)
        {
            //Guardar El Inventario Seleccionado
            ucInventario.guardarInventario();
        }

        /// <summary>
        /// The sender is expected to be the InventarioArticulo whose adjustments were requested. If
        /// the toggle is already checked, Checked will not fire again, so the panel is filled
        /// directly. Otherwise setting IsChecked raises Checked, and buttonDetallesAjuste_Checked
        /// fills the panel using ucInventario's current selection instead of the sender.
        /// </summary>
        private void ucInventario_OnVerAjustes(object sender, EventArgs e)
        {
            buttonDetallesAjuste.Content = Translator.Translate("Ocultar Detalle");
            buttonDetallesAjuste.Tag = "Detalle";
            vm.VerDetallesAjuste = true;

            if (buttonDetallesAjuste.IsChecked == true)
            {
                mostrarAjustesDeInventario(sender as InventarioArticulo);
            }
            else
            {
                buttonDetallesAjuste.IsChecked = true;
            }
        }

        private void buttonDetallesAjuste_Checked(object sender, RoutedEventArgs e)
        {
            mostrarAjustesDeInventario(ucInventario.getSelectedInventarioArticulo());
        }

        /// <summary>
        /// Follows the article selection in the inventory only while the adjustments panel exists.
        /// The header and panel content switch to the newly selected article, and a sender that is
        /// not an InventarioArticulo is ignored.
        /// </summary>
        private void ucInventario_OnSelectedChanged(object sender, EventArgs e)
        {
            try
            {
                if(ucInventarioAjustes != null)
                {
                    InventarioArticulo invArticulo = sender as InventarioArticulo;
                    if (invArticulo != null)
                    {
                        vm.HeaderDetallesAjuste = invArticulo.ArticuloDescr;
                        ucInventarioAjustes.nuevoArticuloSeleccionado(invArticulo);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender carries the adjustment difference as a boxed decimal. The unboxing cast
        /// throws if it is anything else, and the catch reports it. A non-zero difference reloads
        /// the adjustments, while zero calls setAjusteInventario. Nothing happens unless the
        /// details are shown and the panel exists.
        /// </summary>
        private void ucInventario_OnDiferenciaAjuste(object sender, EventArgs e)
        {
            try
            {
                if(vm.VerDetallesAjuste && ucInventarioAjustes != null)
                {
                    if((decimal)sender != 0)
                        ucInventarioAjustes.loadAjustes();
                    else
                        ucInventarioAjustes.setAjusteInventario();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Inventario (Articulos)

        #endregion Botones de Grilla Inventario y Movimientos

        #endregion Eventos de Inventario y Movimientos

        #endregion Eventos Grillas

        #region Navegacion

        #region Eventos de los 4 Niveles

        #region Nivel 3

        #region Grilla de Almacenes

        /// <summary>
        /// Moves to level 2 only for a click on the Almacen column while its hyperlink is under the
        /// mouse. A click elsewhere in that cell does nothing. If the cell control is not a
        /// ContentControl holding a HyperlinkButton, the chained casts throw and the exception is
        /// reported. The warehouse itself is read from the grid selection inside navegarANivel.
        /// </summary>
        private void GridAlmacenes_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "Almacen" && (((e.Cell.Control as ContentControl).Content as HyperlinkButton).IsMouseOver))
                {
                    navegarANivel(NivelActivo.Nivel2, true);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Double-clicking any row also opens level 2 for the selected warehouse.
        /// </summary>
        private void GrdMgrAlmacenes_GridDoubleClickRow(object sender, Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            navegarANivel(NivelActivo.Nivel2, true);
        }

        #endregion Grilla de Almacenes

        #region Grilla Almacén Seleccionado (Que Trabajar Con)

        /// <summary>
        /// Chooses the branch by comparing the cell text with the same translated labels that
        /// GetOpcionesAlmacen produced. For example, a cell showing Translate("Stock") opens
        /// Nivel3_1, and any text matching neither label does nothing.
        /// </summary>
        private void xamGridAlmacenSeleccionado_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "TrabajarCon" 
                    && ((e.Cell.Control as ContentControl).Content as HyperlinkButton).IsMouseOver)
                {
                    //Seleccionar que abrir
                    if (e.Cell.Value.ToString() == Translator.Translate("Stock")) //Stock
                        navegarANivel(NivelActivo.Nivel3_1, true);
                    else if (e.Cell.Value.ToString() == Translator.Translate("Inventarios")) // Inventarios
                        navegarANivel(NivelActivo.Nivel3_2, true);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Grilla Almacén Seleccionado (Que Trabajar Con)

        #region Grilla Stock

        /// <summary>
        /// Raised by the stock control when an article is chosen. navegarANivel then reads that
        /// article and its date range from the still-present stock control before removing it.
        /// </summary>
        private void ucAlmacenStock_NavegarNivel4_1(object sender, EventArgs e)
        {
            try
            {
                navegarANivel(NivelActivo.Nivel4_1, true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Grilla Stock

        #region Grilla Inventarios

        /// <summary>
        /// Raised by the inventories control when an inventory is opened. navegarANivel reads the
        /// selection from ucAlmacenInventarios before tearing it down.
        /// </summary>
        private void ucAlmacenInventarios_NavegarNivel4_2(object sender, EventArgs e)
        {
            try
            {
                navegarANivel(NivelActivo.Nivel4_2, true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        #endregion Grilla Inventarios

        #endregion Nivel 3

        #endregion Eventos de los 4 Niveles

        #region Método que recibe navegar desde eventos de los 4 niveles

        /// <summary>
        /// The single route for every level change. It captures selections, tears down the old
        /// level's control, switches nivelActivo, builds the new control, records history when
        /// haciaAdelante is true and updates visibility. For example, going from Nivel3_1 to
        /// Nivel4_1 copies the stock control's article and dates into the view model, removes the
        /// stock control, creates UcAlmacenMovimientos with them and adds a history button labelled
        /// with the article description.
        /// </summary>
        private void navegarANivel(NivelActivo nivelActivoNuevo, bool haciaAdelante)
        {
            // Re-read from the warehouse grid on every move except to Nivel1. Deeper levels
            // therefore depend on that grid's selection still being the warehouse originally
            // clicked. Moving to Nivel1 clears it.
            vm.AlmacenSeleccionado = nivelActivoNuevo == NivelActivo.Nivel1 ? null : vm.GrdMgrAlmacenes.GetSelectedObject() as AlmacenInfo;
            // These captures compare the old nivelActivo with the target, so they must run before
            // nivelActivo is overwritten below. The article and date range are kept only on the
            // Nivel3_1 to Nivel4_1 step and reset on any other move, for example back to Nivel3_1.
            vm.ArticuloSeleccionado = nivelActivo == NivelActivo.Nivel3_1 && nivelActivoNuevo == NivelActivo.Nivel4_1 ? ucAlmacenStock.getArticuloSeleccionado() : null;
            vm.MovimientosRangoFechas = nivelActivo == NivelActivo.Nivel3_1 && nivelActivoNuevo == NivelActivo.Nivel4_1 ? ucAlmacenStock.getRangoFechas() : null;
            // When not moving from stock to movements, both dates are reset to
            // DateUtil.NullValueGenexus rather than null.
            vm.MovimientosDesde = nivelActivo == NivelActivo.Nivel3_1 && nivelActivoNuevo == NivelActivo.Nivel4_1 ? ucAlmacenStock.getFechaDesde() : DateUtil.NullValueGenexus;
            vm.MovimientosHasta = nivelActivo == NivelActivo.Nivel3_1 && nivelActivoNuevo == NivelActivo.Nivel4_1 ? ucAlmacenStock.getFechaHasta() : DateUtil.NullValueGenexus;
            // The inventory is kept only on the Nivel3_2 to Nivel4_2 step and cleared by any other
            // move.
            vm.InventarioSeleccionado = nivelActivo == NivelActivo.Nivel3_2 && nivelActivoNuevo == NivelActivo.Nivel4_2 ? ucAlmacenInventarios.getInventarioSeleccionado() : null;

            // Teardown is chosen by the old level. Nivel1 and Nivel2 have no dynamic control to
            // remove because their grids stay in place and are only hidden.
            switch (nivelActivo)
            {
                //Borrar controles del nivel 3
                case NivelActivo.Nivel3_1:
                    gridAlmacenStock.Children.Remove(ucAlmacenStock);
                    ucAlmacenStock = null;
                    break;
                case NivelActivo.Nivel3_2:
                    gridAlmacenInventarios.Children.Remove(ucAlmacenInventarios);
                    ucAlmacenInventarios = null;
                    break;

                //Borrar controles del nivel 4
                case NivelActivo.Nivel4_1:
                    gridAlmacenMovimientos.Children.Remove(ucAlmacenMovimientos);
                    ucAlmacenMovimientos = null;
                    break;

                // Leaving the inventory articles also closes the adjustments panel and resets the
                // toggle label and VerDetallesAjuste. A later visit then starts with the details
                // hidden.
                case NivelActivo.Nivel4_2:
                    gridInventarioArticulos.Children.Remove(ucInventario);
                    ucInventario = null;

                    //Ver ajustes de inventario
                    buttonDetallesAjuste.Content = Translator.Translate("Ver Detalle");
                    gridInventarioAjustes.Children.Remove(ucInventarioAjustes);
                    ucInventarioAjustes = null;
                    vm.VerDetallesAjuste = false;
                    break;
            }

            // From here on, nivelActivo is the new level. addButtonHistorialNavegador depends on
            // this because it reads nivelActivo to choose the button's label and Tag.
            nivelActivo = nivelActivoNuevo;

            // Setup is chosen by the new level. Each level-3 and level-4 control is built fresh
            // with the stored filter and selections, so returning to a level does not restore its
            // previous control instance.
            switch (nivelActivo)
            {
                //Setear los conmtroles de los distintos niveles
                case NivelActivo.Nivel1:
                    // Returning to the warehouse grid reloads with false, the same argument used
                    // for page changes.
                    vm.loadAlmacenes(false);
                    break;

                case NivelActivo.Nivel2:
                    vm.TrabajarConHeader = Translator.Translate("Trabajar con");
                    xamGridAlmacenSeleccionado.ItemsSource = OpcionAlmacen.GetOpcionesAlmacen();
                    // Only forward moves add history buttons. Moves made from the history toolbar
                    // pass false, so they do not push duplicates.
                    if (haciaAdelante)
                        addButtonHistorialNavegador(vm.AlmacenSeleccionado);
                    break;

                case NivelActivo.Nivel3_1:
                    // The stock control is created with the stored stock filter and warehouse. Its
                    // NavegarNivel4_1 event is the only way into the movements level.
                    ucAlmacenStock = new UcAlmacenStock(vm.FiltroStock, vm.AlmacenSeleccionado);
                    ucAlmacenStock.NavegarNivel4_1 += ucAlmacenStock_NavegarNivel4_1;
                    gridAlmacenStock.Children.Add(ucAlmacenStock);
                    if (haciaAdelante)
                        addButtonHistorialNavegador(null);
                    break;

                case NivelActivo.Nivel3_2:
                    ucAlmacenInventarios = new UcAlmacenInventarios(vm.FiltroInventarios, vm.AlmacenSeleccionado);
                    ucAlmacenInventarios.NavegarNivel4_2 += ucAlmacenInventarios_NavegarNivel4_2;
                    gridAlmacenInventarios.Children.Add(ucAlmacenInventarios);
                    if (haciaAdelante)
                        addButtonHistorialNavegador(null);
                    break;

                case NivelActivo.Nivel4_1:
                    // The movements control receives everything captured on the Nivel3_1 to
                    // Nivel4_1 step: filter, range, from/to dates, article and warehouse.
                    ucAlmacenMovimientos = new UcAlmacenMovimientos(
                        vm.FiltroMovimientos, vm.MovimientosRangoFechas, vm.MovimientosDesde, vm.MovimientosHasta, vm.ArticuloSeleccionado, vm.AlmacenSeleccionado);
                    gridAlmacenMovimientos.Children.Add(ucAlmacenMovimientos);
                    if (haciaAdelante)
                        addButtonHistorialNavegador(vm.ArticuloSeleccionado);
                    break;

                case NivelActivo.Nivel4_2:
                    // The inventory control is created with the stored article filter and selected
                    // inventory. Its three events drive the adjustments panel: open, follow
                    // selection, and react to difference changes.
                    ucInventario = new UcInventario(vm.FiltroInventarioArticulos, vm.InventarioSeleccionado);
                    ucInventario.OnVerAjustes += ucInventario_OnVerAjustes;
                    ucInventario.OnSelectedChanged += ucInventario_OnSelectedChanged;
                    ucInventario.OnDiferenciaAjuste += ucInventario_OnDiferenciaAjuste;
                    gridInventarioArticulos.Children.Add(ucInventario);
                    if (haciaAdelante)
                        addButtonHistorialNavegador(vm.InventarioSeleccionado);
                    break;
            }

            //Setear visibility de Toolbars
            gridToolbarAlmacenes.Visibility = nivelActivo == NivelActivo.Nivel1 ? Visibility.Visible : Visibility.Collapsed;
            gridAlmacenes.Visibility = nivelActivo == NivelActivo.Nivel1 ? Visibility.Visible : Visibility.Collapsed;

            gridToolbarAlmacenSeleccionado.Visibility = nivelActivo == NivelActivo.Nivel2 ? Visibility.Visible : Visibility.Collapsed;
            gridAlmacenSeleccionado.Visibility = nivelActivo == NivelActivo.Nivel2 ? Visibility.Visible : Visibility.Collapsed;

            gridToolbarAlmacenStock.Visibility = nivelActivo == NivelActivo.Nivel3_1 ? Visibility.Visible : Visibility.Collapsed;
            gridAlmacenStock.Visibility = nivelActivo == NivelActivo.Nivel3_1 ? Visibility.Visible : Visibility.Collapsed;
            gridToolbarInventarios.Visibility = nivelActivo == NivelActivo.Nivel3_2 ? Visibility.Visible : Visibility.Collapsed;
            gridAlmacenInventarios.Visibility = nivelActivo == NivelActivo.Nivel3_2 ? Visibility.Visible : Visibility.Collapsed;

            gridToolbarMovimientos.Visibility = nivelActivo == NivelActivo.Nivel4_1 ? Visibility.Visible : Visibility.Collapsed;
            gridAlmacenMovimientos.Visibility = nivelActivo == NivelActivo.Nivel4_1 ? Visibility.Visible : Visibility.Collapsed;
            gridToolbarInventarioArticulos.Visibility = nivelActivo == NivelActivo.Nivel4_2 ? Visibility.Visible : Visibility.Collapsed;
            gridInventarioArticulos.Visibility = nivelActivo == NivelActivo.Nivel4_2 ? Visibility.Visible : Visibility.Collapsed;

            // The details toggle is shown only at Nivel4_2 and is collapsed everywhere else.
            buttonDetallesAjuste.Visibility = nivelActivo == NivelActivo.Nivel4_2 ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion Método que recibe navegar desde eventos de los 4 niveles

        #region Añadir a Navegador de Historias
        /// <summary>
        /// Builds a checked history button whose Tag is the current level, which
        /// toolbarNavegacion_ButtonClick casts back to navigate. It must be called after
        /// nivelActivo is updated. If businessObject is not of the type the level expects, the
        /// button is still added, but without content, tooltip or width.
        /// </summary>
        private void addButtonHistorialNavegador(BusinessObject businessObject)
        {
            ZalvovexRadioButtonTNav buttonHistNav = new ZalvovexRadioButtonTNav();
            buttonHistNav.IsChecked = true;
            buttonHistNav.Tag = nivelActivo;
            switch (nivelActivo)
            {
                case NivelActivo.Nivel2:
                    AlmacenInfo almacenInfo = businessObject as AlmacenInfo;
                    if (almacenInfo != null)
                    {
                        // A warehouse button shows its name with the row's image type and is 250
                        // wide.
                        buttonHistNav.ContentImage(almacenInfo.Almacen, almacenInfo.TipoImagen);
                        buttonHistNav.setToolTip(almacenInfo.Almacen);
                        buttonHistNav.Width = 250;
                    }
                    break;
                case NivelActivo.Nivel3_1: //Stock
                    // The Stock and Inventarios buttons ignore businessObject, which navegarANivel
                    // passes as null for these levels.
                    buttonHistNav.Content = Translator.Translate("Stock");
                    buttonHistNav.setToolTip(Translator.Translate("Stock"));
                    buttonHistNav.Width = 100;
                    break;
                case NivelActivo.Nivel3_2: // Inventarios
                    buttonHistNav.Content = Translator.Translate("Inventarios");
                    buttonHistNav.setToolTip(Translator.Translate("Inventarios"));
                    buttonHistNav.Width = 100;
                    break;
                case NivelActivo.Nivel4_1: // Movimientos de Articulo
                    ArticuloStockInfo artStockInfo = businessObject as ArticuloStockInfo;
                    if (artStockInfo != null)
                    {
                        buttonHistNav.Content = artStockInfo.DescrArticulo;
                        buttonHistNav.setToolTip(artStockInfo.DescrArticulo);
                        buttonHistNav.Width = 250;
                    }
                    break;
                case NivelActivo.Nivel4_2: //Articulos de inventario
                    Inventario inventario = businessObject as Inventario;
                    if (inventario != null)
                    {
                        // The label joins the inventory's date string and id with " | ". For
                        // example, date text D and id 12 give "D | 12".
                        buttonHistNav.Content = inventario.FechaToStr + " | " + inventario.IdInventario;
                        // A Tipo of "TOT" gets the total-inventory tooltip. Any other value,
                        // including null, gets the partial one.
                        buttonHistNav.setToolTip(inventario.Tipo == "TOT" ? 
                            Translator.Translate("Inventario Total") : Translator.Translate("Inventario Parcial"));
                        buttonHistNav.Width = 110;
                    }
                    break;
            }
            // addItemNavegacion receives the new history button.
            this.toolbarNavegacion.addItemNavegacion(buttonHistNav);
        }
        #endregion Añadir a Navegador de Historias

        #region Navegación desde Navegador de Historias

        /// <summary>
        /// Routes toolbar clicks by sender type. A plain Button returns to Nivel1 unless already
        /// there. A RadioButton navigates to the level stored in its Tag. The details toggle opens
        /// or closes the adjustments panel. All these moves pass haciaAdelante as false, so no new
        /// history button is added.
        /// </summary>
        private void toolbarNavegacion_ButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is Button)
                {
                    if (nivelActivo != NivelActivo.Nivel1)
                        navegarANivel(NivelActivo.Nivel1, false);          
                }
                else if (sender is RadioButton)
                {
                    RadioButton rb = (RadioButton)sender;
                    // The Tag was set to a boxed NivelActivo in addButtonHistorialNavegador.
                    // Clicking the button of the level already shown does nothing.
                    if (nivelActivo != (NivelActivo)rb.Tag)
                    {
                        // Only the Nivel2, Nivel3_1 and Nivel3_2 tags navigate. A Nivel4_1 or
                        // Nivel4_2 tag falls through this switch without action.
                        switch ((NivelActivo)rb.Tag)
                        {
                            case NivelActivo.Nivel2:
                                navegarANivel(NivelActivo.Nivel2, false);
                                break;
                            case NivelActivo.Nivel3_1:
                                navegarANivel(NivelActivo.Nivel3_1, false);
                                break;
                            case NivelActivo.Nivel3_2:
                                navegarANivel(NivelActivo.Nivel3_2, false);
                                break;
                        }
                    }
                }
                else if (sender is ZalvovexToggleButtonTNav)
                {
                    //Ocultar y mostrar ajustes
                    ZalvovexToggleButtonTNav tb = (ZalvovexToggleButtonTNav)sender;
                    // Unchecking hides the details. It resets the label and flag, then removes and
                    // drops the adjustments control, so the next opening builds a new one.
                    if (tb.IsChecked == false)
                    {
                        tb.Content = Translator.Translate("Ver Detalle");
                        tb.Tag = "Detalle";
                        vm.VerDetallesAjuste = false;
                        gridInventarioAjustes.Children.Remove(ucInventarioAjustes);
                        ucInventarioAjustes = null;
                    }
                    else if (ucInventario != null && ucInventario.getSelectedInventarioArticulo() != null)
                    {
                        // Checking with an article selected only updates the label and
                        // VerDetallesAjuste. This branch does not build the panel.
                        tb.Content = Translator.Translate("Ocultar Detalle");
                        tb.Tag = "Detalle";
                        vm.VerDetallesAjuste = true;
                    }
                    else
                    {
                        // With no inventory control or no selected article, the check is undone,
                        // so the toggle never stays checked with nothing to show.
                        tb.IsChecked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion Navegación desde Navegador de Historias

        #region Mostrar 

        #region Mostrar ajustes de Inventario

        /// <summary>
        /// Does nothing for a null article. It sets the header, reuses the existing adjustments
        /// control or creates one for this article, wires its loading and saving events and loads
        /// the adjustments. The control is added to the grid only when the grid is empty, so it is
        /// not inserted twice.
        /// </summary>
        private void mostrarAjustesDeInventario(InventarioArticulo inventarioArticulo)
        {
            try
            {
                if (inventarioArticulo != null)
                {
                    vm.HeaderDetallesAjuste = inventarioArticulo.ArticuloDescr;
                    if (ucInventarioAjustes == null)
                        ucInventarioAjustes = new UcInventarioAjustes(inventarioArticulo);

                    ucInventarioAjustes.OnLoadingAjustes += ucInventarioAjustes_OnLoadingAjustes;
                    ucInventarioAjustes.OnSavingAjustes +=  ucInventarioAjustes_OnSavingAjustes;
                    ucInventarioAjustes.loadAjustes();

                    if (this.gridInventarioAjustes.Children.Count < 1)
                        this.gridInventarioAjustes.Children.Add(ucInventarioAjustes);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender carries a boxed bool that sets the view model's busy flag while adjustments
        /// load. A non-bool sender makes the cast throw, and the catch reports it.
        /// </summary>
        private void ucInventarioAjustes_OnLoadingAjustes(object sender, EventArgs e)
        {
            try
            {
                vm.IsBusy = (bool)sender;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender carries a boxed bool busy flag. When saving finishes (false), the saved
        /// adjustment is pushed back to the inventory control so its article row reflects it.
        /// </summary>
        private void ucInventarioAjustes_OnSavingAjustes(object sender, EventArgs e)
        {
            try
            {
                vm.IsBusy = (bool)sender;
                if(!vm.IsBusy)
                    ucInventario.actualizarAjusteInventario(ucInventarioAjustes.getAjusteInventario());
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion Mostrar ajustes de Inventario

        #endregion Mostrar

        #endregion Navegacion

        #region Ayuda
        /// <summary>
        /// Opens the screen's tutorial video in a new browser window through a code-created
        /// hyperlink button. Errors are shown in a message box here rather than through
        /// vm.InformException. One example is a null or relative URL string, which new Uri rejects.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    ZalvovexHyperlinkButton hlb = new ZalvovexHyperlinkButton();
                    hlb.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);
                    hlb.TargetName = "_blank";
                    hlb.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msm = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Information, InformMessageButton.Ok);
                msm.Show();
            }
        }
        #endregion Ayuda

        #region Interface IUserControlManager

        /// <summary>
        /// The key into UserInfo.FuncionesVideos. While it is null, the tutorial stays disabled and
        /// the help button does nothing.
        /// </summary>
        public string ScreenId { get; set; }
        /// <summary>
        /// Returns the translated screen title.
        /// </summary>
        public string getName()
        {
            return Translator.Translate("Almacenes");
        }

        /// <summary>
        /// Runs Estilizar.recorrerControles over the content tree only after setup has run. Calls
        /// made before the Loaded setup have no effect.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (this.loaded)
                {
                    //metodo encargado de traducir un control
                    Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Returns true and does nothing else. Child controls and event subscriptions are left as
        /// they are.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        #endregion Interface IUserControlManager
    }
}
