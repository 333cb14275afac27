/*
 * Hosts a paged, editable grid of entries for the entity name passed to the constructor, and hands
 * the data work to a view model taken from the XAML resources. The constructor builds a grid
 * manager over the grid and wires its pagination, confirm, row-adding and double-click events. The
 * Loaded handler finishes setup once. Searching, paging, combo changes and a completed confirm all
 * go back to the view model's loadDatosGrid, and a search restarts pagination first.
 * Double-clicking a row closes the window as accepted and passes the caller's ConfirmDone
 * subscribers to the view model's aceptar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Utility;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Util;

namespace SolnoRen.CustomControls.Busquedas.Obras
{
    public partial class ChildWinObraTipo : ChildWindow
    {
        #region Delegados / Eventos
        /// <summary>
        /// The window never raises this itself; its subscribers are handed to the view model's
        /// aceptar when a row is double-clicked.
        /// </summary>
        public event EventHandler ConfirmDone;
        #endregion

        private SearchObraTipoViewModel vm;

        #region Declaracion de variables
        /// <summary>
        /// False until the first Loaded event; it limits setup to one run and lets regionalizar
        /// style controls only after the window has loaded.
        /// </summary>
        private Boolean loaded;
        #endregion

        #region Constructor

        /// <summary>
        /// Inicializa los componentes graficos de la ventana y las propiedades
        /// </summary>
        public ChildWinObraTipo(String entidad)
        {
            // Only the "ObraTipo" entity gets a translated title here; for any other value this
            // code leaves the title untouched.
            if (entidad == "ObraTipo")
            {
                this.Title = Translator.Translate("Tipo");
            }
            InitializeComponent();

            // The view model is a XAML resource, so it can only be fetched after
            // InitializeComponent has loaded the resources.
            vm = (SearchObraTipoViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);
            vm.Entidad = entidad;

            // The grid manager is created and its pagination handler attached before initGrid
            // receives the pager.
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(objXamWebGrid);
            vm.GrdMgr.PaginationGridManager += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

            vm.initGrid(PagerXamWebGrid);

            // After the grid manager confirms its changes, the grid is searched again with
            // pagination restarted.
            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            vm.GrdMgr.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);
            vm.GrdMgr.GridDoubleClickRow += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
            // Pressing Enter in the search box runs the same search as the search button.
            objZalvovexTextBoxBuscar.KeyUp += new KeyEventHandler(objZalvovexButtonBuscar_KeyUp);
            loaded = false;
        }
        #endregion

        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            try
            {
                // The new row's data goes to the view model before the row is added; any failure
                // becomes a translated message instead of reaching the grid.
                vm.initClases(e.Row.Data);
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al insertar");
            }
        }
        private void GrdMgr_GridDoubleClickRow(object sender, Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            // Setting DialogResult closes the child window as accepted before the selection is
            // passed back.
            DialogResult = true;
            vm.aceptar(ConfirmDone);
        }
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Sender and arguments are null because button_search_Click does not use them.
            button_search_Click(null, null);
        }
        private void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == System.Windows.Input.Key.Enter))
            {
                this.button_search_Click(null, null);
            }
        }
        #region Metodos Publicos/Privados
        /// <summary>
        /// Metodo que regionaliza los controles
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Before the first Loaded event loaded is false and no styling happens; errors go
                // to the view model's InformException.
                if (this.loaded)
                {
                    Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception ex) { vm.InformException = ex; }
        }
        #endregion
        #region Eventos de Controles
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire more than once for a window; the flag limits the subscription
                // and the initial load to the first time.
                if (!loaded)
                {
                    loaded = true;
                    // Subscribing here rather than in the constructor means combo selection
                    // changes before the first Loaded do not start a search.
                    this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                    this.regionalizar();
                    // The grid is filled on open only when the user setting AutoLoadGrid is on;
                    // otherwise it waits for a search.
                    if (UserData.AutoLoadGrid)
                    {
                        vm.loadDatosGrid();
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al abrir formulario");
            }
        }
        /// <summary>
        /// Evento que ejecuta el paginado
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // The page index argument is not passed on; the view model reloads by itself.
                vm.loadDatosGrid();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al buscar");
            }
        }
        /// <summary>
        /// Evento que se ejecuta ejecuta al clickear sobre el botton de busqueda
        /// Busca los registros en el BBDD y los devuelve
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination is restarted before loading so a new search does not keep the
                // previous paging position.
                vm.resetPagination();
                vm.loadDatosGrid();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al buscar");
            }
        }
        /// <summary>
        /// Envia a guardar los datos de la grilla especificada
        /// </summary>
        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing is sent when the grid has no changes; IsBusy is raised before confirmar
                // and cleared here only if it throws.
                if (vm.GrdMgr.HasDataChanged)
                {
                    vm.IsBusy = true;
                    vm.confirmar();
                }
            }
            catch
            {
                vm.IsBusy = false;
                vm.MsgException = Translator.Translate("Error al confirmar");
            }
        }
        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A change of state filter restarts pagination and reloads, like a search, but without
            // the error handling of button_search_Click.
            vm.resetPagination();
            vm.loadDatosGrid();
        }
        private void objXamWebGrid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row is passed on, so entering edit mode on existing rows leaves
                // their data alone.
                if (e.Row is AddNewRow)
                {
                    vm.setSelectedObject(e.Row.Data);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error interno");
            }
        }
        #endregion

    }
}
