/*
 * Lists purchase orders in an Infragistics grid through a GridManager, with paging. Its new, edit
 * and double-click actions are raised as events for the host screen to handle. F2, F3, F4, F7 and
 * Delete map to edit, search, new and delete. The host starts the first load by calling
 * esperarCargaDatosGlobales and later loadPedidosDeCompra. Searches check the type filter before
 * reloading, and paging reloads with a different flag. A delete reaches the view model only when
 * every checked selected order passes todasLineasTotPendiente. The GridManager's
 * AfterRowsMarkedForDeletion and ConfirmDone events then run the confirmation and clear the busy
 * state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Infragistics.Controls.Grids;
using Infragistics.Collections;



namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPedidoDeCompraList : UserControl, IUserControlManager
    {
        #region public event EventHandler<GridManager.DoubleClickRowEventArgs> RowDoubleClick
        /// <summary>
        /// Forwards the GridManager's double-click event with its original sender and arguments.
        /// </summary>
        public event EventHandler<GridManager.DoubleClickRowEventArgs> RowDoubleClick;
        #endregion

        #region public event EventHandler<RoutedEventArgs> ButtonNewClick
        /// <summary>
        /// Raised by the new button and by F4.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonNewClick;
        #endregion

        #region public event EventHandler<RoutedEventArgs> ButtonEditClick
        /// <summary>
        /// Raised by the edit button, by F2, and by a click on the Numero hyperlink.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonEditClick;
        #endregion

        private PedidoDeCompraListViewModel vm;
        private String TITLE_INFO = Utility.Translator.Translate("Información");
        /// <summary>
        /// Shown when at least one selected order fails the todasLineasTotPendiente check.
        /// </summary>
        private String MESSAGE_CANNOT_DELETE = Utility.Translator.Translate("El Pedido de Compra tiene recepciones asociadas, no se puede eliminar.");

        bool loaded = false;
        public string ScreenId { get; set; }

        #region public UcPedidoDeCompraList() : base()
        /// <summary>
        /// The view model is initialized here, before Loaded, so the host can call
        /// esperarCargaDatosGlobales and loadPedidosDeCompra right after construction.
        /// </summary>
        public UcPedidoDeCompraList(string screenId)
            : base()
        {
            InitializeComponent();

            this.ScreenId = screenId;
            vm = (PedidoDeCompraListViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher, this.ScreenId);

            loaded = false;
        }
        #endregion

        #region private void UserControl_Loaded(object sender, RoutedEventArgs e)
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Makes the grid setup run only once, even if Loaded fires again.
                if (loaded) return;

                loaded = true;

                regionalizar();

                // A tutorial counts as available only when the video map exists, a screen id was
                // given and the map has an entry for it, which is the same test buttonAyuda_Click
                // uses.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // The GridManager wraps xamGridPedidos and uses xamWebGridPager for paging.
                vm.GrdMgr = new GridManager(xamGridPedidos);
                vm.GrdMgr.PagerXamWebGrid = xamWebGridPager;
                vm.GrdMgr.Grid.KeyDown += new KeyEventHandler(Grid_KeyDown);
                vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

                // A completed confirmation clears the busy state, and rows marked for deletion
                // start the view model's confirmation.
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.AfterRowsMarkedForDeletion += new EventHandler(GrdMgr_AfterRowsMarkedForDeletion);

                // Runs only after every grid handler is attached.
                vm.initGrid();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // The shortcuts call the click handlers with a null sender and null arguments, so
            // subscribers to ButtonNewClick or ButtonEditClick can receive nulls.
            switch (e.Key)
            {
                case Key.F3:       //Busqueda
                    buttonSearch_Click(null, null);            
                    break;

                case Key.F2:        //Editar
                    buttonEditar_Click(null, null);                  
                    break;

                case Key.F4:     //Crear
                    buttonNuevo_Click(null, null);
                    break;

                case Key.F7:      //Eliminar
                    buttonEliminar_Click(null, null);
                    break;

                default:
                    break;
            }
        }

        #region public void esperarCargaDatosGlobales()
        public void esperarCargaDatosGlobales()
        {
            // Sets the busy state only when loadPedidosDeCompra will actually load; otherwise
            // loadPedidosDeCompra clears it.
            if (UserInfo.CurrentUser.CargarDatosGrid == true)
                vm.IsBusy = true;
        }
        #endregion

        #region public void loadPedidosDeCompra()
        public void loadPedidosDeCompra()
        {
            // The initial load passes true, while a page change passes false.
            if (UserInfo.CurrentUser.CargarDatosGrid == true)
                vm.loadPedidosDeCompra(true);
            else vm.IsBusy = false;
        }
        #endregion

        #region private void buttonSearch_Click(object sender, RoutedEventArgs e)
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Clears any earlier error before the new search.
            vm.InformException = null;
            // The search stops while the type filter control reports an error.
            if (!isPedidoTipoOk())
            {
                return;
            }
            // Clears the type filter if its box is blank, so the reload is not filtered by a stale
            // type.
            actualizarFiltroTipoDePedido();
            vm.reloadPedidosDeCompra();
        }
        #endregion
    
        #region private bool isPedidoTipoOk()
        private bool isPedidoTipoOk()
        {
            bool isOk = true;
            // An ErrorType of "Ok" or an empty string counts as valid, and any other value blocks
            // the search.
            if (ucCodeDescriptionTipo.vm.ErrorType != "Ok" && ucCodeDescriptionTipo.vm.ErrorType != string.Empty)
            {
                isOk = false;
            }
            return isOk;
        }
        #endregion
    
        #region private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // Reloads through the view model with false; the page index argument is not passed
            // along here.
            vm.loadPedidosDeCompra(false);
        }
        #endregion

        #region private void buttonNuevo_Click(object sender, RoutedEventArgs e)
        private void buttonNuevo_Click(object sender, RoutedEventArgs e)
        {
            // The null check avoids raising an event that has no subscribers.
            if (ButtonNewClick != null)
            {
                ButtonNewClick(sender, e);
            }
        }
        #endregion

        #region private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            #region Numero
            // Reacts only to the Numero column and only while the pointer is over its
            // HyperlinkButton, and it raises the edit event with this as sender and null
            // arguments.
            if (e.Cell.Column.Key == "Numero" && ((HyperlinkButton)(e.Cell.Control.Content as HyperlinkButton)).IsMouseOver && ButtonEditClick != null)
            {
                ButtonEditClick(this, null);
            }
            #endregion
        }
        #endregion

        #region private void buttonEditar_Click(object sender, RoutedEventArgs e)
        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonEditClick != null)
            {
                ButtonEditClick(sender, e);
            }
        }
        #endregion

        #region private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            if (RowDoubleClick != null)
            {
                RowDoubleClick(sender, e);
            }
        }
        #endregion

        #region private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            // The delete button, F7 and the Delete key all use the same check-then-delete path.
            eliminarPedidosDeCompra();
        }
        #endregion

        #region private void Grid_KeyDown(object sender, KeyEventArgs e)
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                eliminarPedidosDeCompra();
            }
        }
        #endregion

        #region private void eliminarPedidosDeCompra()
        private void eliminarPedidosDeCompra()
        {
            // Nothing happens when no row is selected.
            if (xamGridPedidos.SelectionSettings.SelectedRows.Count > 0)
            {
                bool isOk = true;
                foreach (var Row in xamGridPedidos.SelectionSettings.SelectedRows)
                {
                    // A row whose Data is not a PedidoDeCompra is skipped and keeps the previous
                    // isOk value.
                    PedidoDeCompra Pedido = (Row as Infragistics.Controls.Grids.Row).Data as PedidoDeCompra;
                    if ((Pedido != null))
                    {
                        isOk = Pedido.todasLineasTotPendiente();
                    }

                    // The loop stops at the first order that fails. For example, if the second of
                    // three selected orders fails, the third is not checked and the message box is
                    // shown.
                    if (isOk == false) { break; }
                }

                if (isOk == true)
                {
                    vm.eliminarPedidosDeCompra();
                }
                else
                {
                    // Shows an error-type box with only an OK button, and no orders are deleted.
                    ChWinZalvovexMessageBox MyBox = new ChWinZalvovexMessageBox(this.TITLE_INFO, this.MESSAGE_CANNOT_DELETE, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK, default(ChWinZalvovexMessageBox.FocusButton), false);
                    MyBox.Show();
                }
            }
        }
        #endregion

        #region private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            // When the GridManager reports rows marked for deletion, the view model's confirmation
            // step runs.
            vm.confirmarEliminarPedidosDeCompra();
        }
        #endregion

        #region private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Clears the busy state once the GridManager reports that the confirmation has
            // finished.
            vm.IsBusy = false;
        }
        #endregion

        #region public PedidoDeCompra getPedidoSeleccionado()
        public PedidoDeCompra getPedidoSeleccionado()
        {
            return vm.getPedidoSeleccionado();
        }
        #endregion

        #region public void actualizarListado(PedidoDeCompra pedidoDeCompra)
        public void actualizarListado(PedidoDeCompra pedidoDeCompra)
        {
            // The host calls this after an editor saves an order.
            vm.actualizarListado(pedidoDeCompra);
        }
        #endregion

        #region public void eliminarDeListado(PedidoDeCompra pedidoDeCompra)
        public void eliminarDeListado(PedidoDeCompra pedidoDeCompra)
        {
            // The host calls this after an editor deletes an order.
            vm.eliminarDeListado(pedidoDeCompra);
        }
        #endregion

        #region actualizarFiltroTipoDePedido
        public void actualizarFiltroTipoDePedido()
        {
            try
            {
                // Only a blank box clears the type filter; non-blank text leaves the current
                // filter unchanged.
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionTipo.AutoCompleteBoxControl.Text))
                {
                    vm.setPedidoDeCompraTipoInfo(null);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region buttonAyuda_Click
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton MyLink = new ZalvovexHyperlinkButton();
                    // The tutorial URL comes from the video map, and an invalid URI throws into
                    // the catch below.
                    MyLink.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    // The "_blank" target opens the tutorial in a new browser window.
                    MyLink.TargetName = "_blank";
                    MyLink.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one shows the error in a message box instead of
                // setting InformException.
                ChWinZalvovexMessageBox MyBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK);
                MyBox.Show();
            }
        }
        #endregion

        #region public bool Dispose()
        public bool Dispose()
        {
            // Always returns true and releases nothing.
            return true;
        }
        #endregion

        #region public string getName()

        /// <summary>
        /// Devuelve el nombre del control
        /// </summary>
        /// <returns>El nombre del control</returns>
        public string getName()
        {
            return this.Name;
        }
        #endregion

        #region public void regionalizar()

        /// <summary>
        /// Método para regionalizar el control
        /// </summary>
        public void regionalizar()
        {
            // Walks the child controls only after load, so a call made from the constructor or
            // before Loaded has no effect.
            if (loaded)
                Estilizar.recorrerControles(base.Content);
        }
        #endregion
    }
}
