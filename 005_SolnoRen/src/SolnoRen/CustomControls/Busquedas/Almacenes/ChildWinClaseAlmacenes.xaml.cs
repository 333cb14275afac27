#region Version

// TalrarexPresentation

#endregion Version

using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;

namespace SolnoRen.CustomControls.Busquedas.Almacenes
{
    public partial class ChildWinClaseAlmacenes
    {
        /// <summary>
        /// View model read from the XAML resource dictionary under the key "ViewModel", so the
        /// handlers below work on the same instance the bindings use.
        /// </summary>
        private SearchClaseAlmacenesViewModel vm;
        /// <summary>
        /// False until the first Loaded event has run. It stops UserControl_Loaded from repeating
        /// its work, and regionalizar does nothing while it is false.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Its current subscribers are handed to the view model's aceptar when a row is
        /// double-clicked.
        /// </summary>
        public event EventHandler ConfirmDone;

        /// <summary>
        /// The entidad string picks the window title from seven known values and is also stored on
        /// the view model; any other value leaves the title as it is. For example "CompraTipo"
        /// gives the translated "Compra Tipos".
        /// </summary>
        public ChildWinClaseAlmacenes(string entidad)
        {
            try
            {
                switch (entidad)
                {
                    case "AlmArticuloFamilia":
                        this.Title = Utility.Translator.Translate("Familia");
                        break;
                    case "AlmArticuloClase1":
                        this.Title = Utility.Translator.Translate("Clasificaci\u00f3n 1");
                        break;
                    case "AlmClaseGeneral":
                        this.Title = Utility.Translator.Translate("Clase General");
                        break;
                    case "AjusteInventario":
                        this.Title = Utility.Translator.Translate("Clasificación de Ajustes de Inventario");
                        break;
                    case "PedidoDeCompraTipo":
                        this.Title = Utility.Translator.Translate("Pedidos de Compra Tipos");
                        break;
                    case "PedidoDeCompraEmbalajeTipo":
                        this.Title = Utility.Translator.Translate("Pedidos de Compra Embalaje Tipos");
                        break;
                    case "CompraTipo":
                        this.Title = Utility.Translator.Translate("Compra Tipos");
                        break;
                    default:
                        break;

                }
                // The "ViewModel" resource exists only after InitializeComponent, so the view
                // model cannot be read before this call.
                this.InitializeComponent();
                this.vm = (SearchClaseAlmacenesViewModel)this.Resources["ViewModel"];
                // init receives this window's Dispatcher before any other view model member is
                // used.
                this.vm.init(this.Dispatcher);
                this.vm.Entidad = entidad;
                // The grid manager wraps objXamWebGrid and must exist before the pagination
                // handler is attached and before initGrid runs, since both go through vm.GrdMgr.
                this.vm.GrdMgr = new GridManager(this.objXamWebGrid);
                // Moving to another page in the pager calls GrdMgr_PaginationGridManager, which
                // reloads without resetting pagination.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                this.vm.initGrid(this.PagerXamWebGrid);
                // Once the grid manager has confirmed changes, the search runs again from a reset
                // pagination.
                this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                this.vm.GrdMgr.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);
                this.vm.GrdMgr.GridDoubleClickRow += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                // Pressing Enter in the search box runs the same search as the search button.
                this.objZalvovexTextBoxBuscar.KeyUp += new System.Windows.Input.KeyEventHandler(this.objZalvovexButtonBuscar_KeyUp);
                this.loaded = false;
            }
            catch (Exception AEx)
            {
                // A failure while building the window is shown to the user in a modal error box
                // with the exception text instead of being rethrown.
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), AEx.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// A new row gets its starting values from the view model's initClases, which receives the
        /// row's data object; a failure only sets a translated message.
        /// </summary>
        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            try
            {
                vm.initClases(((Row)e.Row).Data);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al insertar");
            }
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // DialogResult is set to true before aceptar runs.
            this.DialogResult = true;
            // ConfirmDone is passed as it stands, which is null when nobody has subscribed.
            vm.aceptar(this.ConfirmDone);
        }

        private void GrdMgr_ConfirmDone(object sender, System.EventArgs e)
        {
            button_search_Click(null, null);
        }

        private void objZalvovexButtonBuscar_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Enter starts a search; every other key is ignored.
            if (e.Key == (System.Windows.Input.Key.Enter))
            {
                button_search_Click(null, null);
            }
        }

        #region Regionalizar
        /// <summary>
        /// Walks the window content with Estilizar to apply styles, but only once loaded is true;
        /// any exception is handed to the view model's InformException.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (loaded)
                {
                    //recorremos los controles xml y los estilizamos
                    Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception e)
            {
                vm.InformException = e;
            }
        }
        #endregion

        #region Eventos

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire more than once for the same window; this guard keeps the combo
                // handler from being attached twice and the data from loading again.
                if (loaded) return;
                // Set before regionalizar, which checks this flag and would otherwise skip the
                // styling.
                loaded = true;
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                regionalizar();
                // With AutoLoadGrid off the grid stays empty until the user searches.
                if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
                {
                    vm.loadDatosGrid();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al abrir formulario");
            }
        }

        /// <summary>
        /// PageIndex is not read here; loadDatosGrid is called without arguments.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadDatosGrid();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination is restarted before loading so a new search does not carry over the
                // pager state of the previous one.
                vm.resetPagination();
                vm.loadDatosGrid();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When the grid holds no changes nothing is sent and IsBusy is left untouched.
                if (vm.GrdMgr.HasDataChanged)
                {
                    // IsBusy is raised before confirmar; in this handler it is lowered again only
                    // if that call throws.
                    vm.IsBusy = true;
                    vm.confirmar();
                }
            }
            catch (Exception)
            {
                vm.IsBusy = false;
                vm.MsgException = Utility.Translator.Translate("Error al confirmar");
            }
        }

        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the estado selection restarts pagination and reloads, the same steps as a
            // new search.
            vm.resetPagination();
            vm.loadDatosGrid();
        }

        private void objXamWebGrid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                //Control de situacion no controlada en la que asigna la 1ª fila
                if (e.Row is AddNewRow)
                {
                    // Only the add-new row has its data object passed to setSelectedObject;
                    // existing rows entering edit mode are left alone.
                    vm.setSelectedObject(((Row)e.Row).Data);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error interno");
            }
        }
        #endregion

       
    }
}
