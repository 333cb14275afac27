/*
 * Shows the opportunity states in a paged, editable grid with a search box and an active/inactive
 * combo, and returns a double-clicked state to the caller. The window fetches
 * OportunidadEstadoViewModel from its XAML resources, gives it a grid manager over the grid and
 * lets initGrid set up columns and paging. Searching, paging, combo changes and a completed
 * confirm all end in vm.load, and a search restarts pagination first. Saving goes through vm.Save
 * only when the grid has changes. The view model numbers new rows both when the add-new row enters
 * edit mode and when the row is added.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.ViewModel;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;

namespace SolnoRen
{
    public partial class UcOportunidadEstado : ChildWindow
    {
        #region Delegados / Eventos
        /// <summary>
        /// Never raised by this window; its subscribers are handed to vm.aceptar, which raises it
        /// with the chosen state as sender.
        /// </summary>
        public event EventHandler ConfirmDone;
        #endregion

        private OportunidadEstadoViewModel vm;

        #region Declaracion de variables
        /// <summary>
        /// Set by the first Loaded event; it limits setup to one run and gates regionalizar.
        /// </summary>
        private Boolean loaded;
        #endregion

        #region Constructor
        /// <summary>
        /// Inicializa los componentes graficos de la ventana y las propiedades
        /// </summary>
        public UcOportunidadEstado()
        {
            // Any failure while building the window is shown in an error message box instead of
            // being thrown to the caller.
            try
            {
                InitializeComponent();

                base.Title = Translator.Translate("Estados");

                // The view model is a XAML resource, so it is fetched only after
                // InitializeComponent has created it.
                vm = (OportunidadEstadoViewModel)Resources["ViewModel"];
                vm.init(this.Dispatcher);

                // The grid manager must exist before initGrid, which clears columns and binds the
                // source through vm.GrdMgr.
                vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamWebGrid);
                vm.GrdMgr.PaginationGridManager += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

                vm.initGrid(xamWebGridPager);

                // After the grid manager confirms, the grid is searched again with pagination
                // restarted.
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);
                vm.GrdMgr.GridDoubleClickRow += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                textBoxSearch.KeyUp += new KeyEventHandler(objZalvovexButtonBuscar_KeyUp);
                loaded = false;
            }
            catch (Exception ex) { new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show(); }
        }
        #endregion

        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            try
            {
                // initClases gives the new row an id one above the highest in the loaded page;
                // errors are reported through MsgException.
                vm.initClases(e.Row.Data);
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al insertar");
            }
        }
        private void GrdMgr_GridDoubleClickRow(object sender, Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            // DialogResult true closes the child window as accepted; aceptar then raises
            // ConfirmDone only if a row is selected and a handler exists.
            DialogResult = true;
            vm.aceptar(ConfirmDone);
        }
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Null arguments are fine because buttonSearch_Click ignores them.
            buttonSearch_Click(null, null);
        }
        #region Metodos Publicos
        /// <summary>
        /// Metodo que regionaliza los controles
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Styling is skipped until the first Loaded event; failures go to the view model's
                // InformException.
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
                // Loaded can fire more than once; the flag limits the subscription and the first
                // load to one time.
                if (!loaded)
                {
                    loaded = true;
                    // Subscribing only here means combo selection changes before the first Loaded
                    // do not start a load.
                    this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                    this.regionalizar();
                    // With AutoLoadGrid off, the grid stays empty until the user searches.
                    if (UserData.AutoLoadGrid)
                    {
                        vm.load();
                    }
                }
            }
            catch (Exception ex) { new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show(); }
        }
        /// <summary>
        /// Evento que ejecuta el paginado
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // PageIndex is not used; load reads the page bounds from the grid manager in
                // countCallback.
                vm.load();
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
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination restarts before loading so a new filter is not read with the old page
                // bounds.
                vm.resetPagination();
                vm.load();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al buscar");
            }
        }
        /// <summary>
        /// Envia a guardar los datos de la grilla especificada
        /// </summary>
        private void buttonGrabar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no changes nothing is sent; IsBusy is raised before Save, which clears it
                // only on failure.
                if (vm.GrdMgr.HasDataChanged)
                {
                    vm.IsBusy = true;
                    vm.Save();
                }
            }
            catch
            {
                vm.IsBusy = false;
                vm.MsgException = Translator.Translate("Error al confirmar");
            }
        }
        /// <summary>
        /// Evento que se ejecuta al presionar ENTER sobre el cuadro de busqueda
        /// Busca los registros en el BBDD y los devuelve
        /// </summary>
        private void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == System.Windows.Input.Key.Enter))
            {
                this.buttonSearch_Click(null, null);
            }
        }
        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Works like a search, so a new state filter starts over with pagination reset.
            vm.resetPagination();
            vm.load();
        }

        private void xamWebGrid_RowEnteredEditMode(object sender, Infragistics.Controls.Grids.EditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row is numbered here; setSelectedObject takes the highest id in
                // the grid's data source plus one and marks the row Unchanged.
                if (e.Row is AddNewRow)
                {
                    vm.setSelectedObject(e.Row.Data);
                }
            }
            catch (Exception ex) { new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show(); }
        }
        #endregion
    }
}
