/*
 * Lists suppliers in a paged grid and turns toolbar buttons, function keys, grid clicks and filter
 * changes into view-model calls. The constructor puts a GridManager over the grid and subscribes
 * to its paging, double-click, deletion and confirmation events. The first Loaded event loads
 * tags, subscribes the key and state-combo handlers and applies styling; it loads the grid only
 * when the current user's CargarDatosGrid is set. Searches and state changes reset paging before
 * reloading, and searches also rebuild the tag filter from the AND and OR tag combos. Creating and
 * opening suppliers are handed to the host through this control's events.
 */
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Resources;
using Infragistics.Controls.Editors;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public partial class UcProveedoresGrid : IUserControlManager
    {
        /// <summary>
        /// Raised from buttonNueva_Click, which the F4 key also reaches; it is invoked directly, so
        /// a host must subscribe before either is used.
        /// </summary>
        public event EventHandler ehBotonNuevoProveedor;

        /// <summary>
        /// Passed to vm.CargarProveedor whenever a row is double-clicked or the edit action runs.
        /// </summary>
        public event EventHandler ehCargarProveedor;

        /// <summary>
        /// Raised just before vm.CargarProveedor on double-click and on edit.
        /// </summary>
        public event EventHandler ehMostrarFondo;

        ProveedoresGridViewModel vm;

        /// <summary>
        /// Set by the first Loaded event. It stops that setup from repeating, and regionalizar does
        /// nothing while it is false.
        /// </summary>
        private bool loaded;

        public UcProveedoresGrid(string screenId)
        {
            try
            {
                InitializeComponent();

                ScreenId = screenId;


                vm = (ProveedoresGridViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);

                // IsBusy is set when rows are about to be deleted and cleared on ConfirmDone. Page
                // changes reload the list.
                vm.GrdMgr = new GridManager(xamWebGridProveedores);
                vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                vm.GrdMgr.BeforeRowsDeleted += GrdMgr_BeforeRowsDeleted;
                vm.GrdMgr.Grid.CellClicked += GrdMgr_CellClicked;
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;

                vm.initGrid(xamWebGridPager);

                // Enter in the search box runs the same path as the search button.
                textBoxSearch.KeyUp += textBoxSearch_KeyUp;

                loaded = false;
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR,
                    Constantes.InformMessageButton.OK)).Show();
            }
        }

        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                buttonSearch_Click(null, null);
        }

        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        void GrdMgr_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
        {
            vm.IsBusy = true;
        }

        /// <summary>
        /// Reloads without resetting pagination, so the paging state kept by the view model and
        /// grid manager is used.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.loadProveedores();
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                ehMostrarFondo(sender, e);

                vm.CargarProveedor(ehCargarProveedor);
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR,
                    Constantes.InformMessageButton.OK)).Show();
            }
        }

        /// <summary>
        /// Editing opens only when the click lands while the mouse is over the hyperlink in the
        /// ProveedorToString column. The cell control is cast to a ContentControl whose content is
        /// a HyperlinkButton.
        /// </summary>
        void GrdMgr_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "ProveedorToString" && ((e.Cell.Control as ContentControl).Content as HyperlinkButton).IsMouseOver)
            {
                buttonEditar_Click(this, null);
            }
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

            try
            {
                // Loaded can fire again when the control is re-added to the visual tree. Returning
                // here keeps the handlers below from being subscribed twice and the tags from
                // being reloaded.
                if (loaded)
                    return;

                // LoadTags tells loadTags which load to do: 0 here, 1 after clearing the AND
                // combo, 2 after clearing the OR combo.
                vm.LoadTags = 0;
                vm.loadTags();

                // Must be set before regionalizar, which skips styling while loaded is false.
                loaded = true;
                this.KeyUp += UcProveedoresGrid_KeyUp;
                cmbEstado.SelectionChanged += cmbEstado_SelectionChanged;
                regionalizar();

                vm.resetPagination();
                // Without CargarDatosGrid the grid stays empty until a search, state change or
                // page change.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    vm.loadProveedores();
                }

            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR,
                    Constantes.InformMessageButton.OK)).Show();
            }
        }

        private void cmbEstado_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {


            // The tag filter is not rebuilt here, so vm.ListaParametrosTags keeps whatever the
            // last search built.
            vm.resetPagination();
            vm.loadProveedores();

        }

        private void UcProveedoresGrid_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Function keys mirror the toolbar: F2 edit, F3 search, F4 new and F7 delete, each
            // called with a null sender and null arguments.
            switch (e.Key)
            {
                case Key.F2:
                    buttonEditar_Click(null, null);
                    break;
                case Key.F3:
                    buttonSearch_Click(null, null);
                    break;
                case Key.F4:
                    buttonNueva_Click(null, null);
                    break;
                case Key.F7:
                    buttonEliminar_Click(null, null);
                    break;
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Order matters: paging is reset and the tag list rebuilt before loadProveedores reads
            // them.
            vm.resetPagination();
            cargarListaParametrosTags();
            vm.loadProveedores();
        }

        /// <summary>
        /// Builds the tag filter as a flat list: ENTITYSUPPLIER, the string "1", the AND count, the
        /// OR count, then comma-joined AND keys and comma-joined OR keys. For example, AND keys 3
        /// and 7 with no OR selection give ENTITYSUPPLIER, 1, 2, 0, "3,7", "". When neither combo
        /// has a selection, the list is left empty.
        /// </summary>
        private void cargarListaParametrosTags()
        {
            vm.ListaParametrosTags = new System.Collections.Generic.List<string>();
            string strListAND = string.Empty;
            string strListOR = string.Empty;

            bool first = true;

            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {

                vm.ListaParametrosTags.Add("ENTITYSUPPLIER");
                vm.ListaParametrosTags.Add("1");
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());

                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // Each selected item is cast to KeyValuePair<long, string>, and only its
                        // key goes into the string.
                        var item = (System.Collections.Generic.KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];
                        if (first)
                        {
                            strListAND = item.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            strListAND = strListAND + "," + item.Key;
                        }
                    }
                }
                vm.ListaParametrosTags.Add(strListAND);

                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // first is reset so the OR string starts without a leading comma.
                    first = true;

                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        var item = (System.Collections.Generic.KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];
                        if (first)
                        {
                            strListOR = item.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            strListOR = strListOR + "," + item.Key;
                        }
                    }

                }
                vm.ListaParametrosTags.Add(strListOR);

            }

        }

        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Clearing does not rerun the search; the cleared selection takes effect from the
                // next search.
                comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();

            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR,
                    Constantes.InformMessageButton.OK)).Show();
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
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR,
                    Constantes.InformMessageButton.OK)).Show();
            }
        }

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ehBotonNuevoProveedor(sender, e);
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR,
                    Constantes.InformMessageButton.OK)).Show();
            }
        }



        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a selected supplier, an information box is shown and nothing is loaded.
                if (vm.ProveedorBCtlSelected != null)
                {
                    ehMostrarFondo(sender, e);
                    vm.CargarProveedor(ehCargarProveedor);
                }
                else
                {
                    (new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No hay un proveedor seleccionado."), Constantes.InformMessageType.INFO,
                    Constantes.InformMessageButton.OK)).Show();
                }
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR,
                    Constantes.InformMessageButton.OK)).Show();
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Reached from the button and from F7; any exception from EliminarProveedor is
                // shown in the error box.
                vm.EliminarProveedor();

            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR,
                    Constantes.InformMessageButton.OK)).Show();
            }
        }

        private void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e)
        {
            var zalvovexMsgBox = sender as ChWinZalvovexMessageBox;
            // Deletes only when the message box closed with Yes; any other result leaves the list
            // unchanged.
            if (zalvovexMsgBox.Result == MessageBoxResult.Yes)
            {
                vm.EliminarProveedor();
            }
        }



        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
        }

        public void LoadProveedores()
        {
            vm.loadProveedores();
        }

        public void ActualizarListado(Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl objProveedorBCtl, string accion)
        {
            // Forwards the supplier and the action string unchanged to the view model's
            // ActualizarListado.
            vm.ActualizarListado(objProveedorBCtl, accion);
        }

        #region "IUserControlManager"

        public bool Dispose()
        {

            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Calls before the first Loaded are ignored, so styling first runs from
            // UserControl_Loaded.
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId
        {
            get { return ""; }
            set { }
        }

        public void cambiarAnimacionTileView()
        {
        }

        #endregion
    }
}
