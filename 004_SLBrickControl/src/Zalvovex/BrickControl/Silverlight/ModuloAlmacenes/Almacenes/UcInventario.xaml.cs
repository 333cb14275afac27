/*
 * A Silverlight user control that shows the articles of one inventory in a paged grid, lets the
 * user edit real stock and value on some rows, and reports selections and stock adjustments to its
 * host through events. The constructor binds the XAML view model to a GridManager over the grid
 * and pager and hooks the grid and filter-lookup events. The first Loaded event styles the control
 * and loads the first page. A row edit runs in steps: on entering, the current StockReal is saved;
 * on exiting a modified row, the row is kept in currentRow and the view model is asked for the
 * adjustment difference. That difference comes back through OnVerificarAjustes, and a nonzero
 * value asks the user to confirm before the row is confirmed or reverted. The filter lookups write
 * their chosen ids and names into the static UcCodeDescription.Session dictionary and reset the
 * dependent sub-filters in the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SolnoRen.CustomControls.Busquedas.Almacenes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public partial class UcInventario : UserControl, IUserControlManager
    {
        /// <summary>
        /// Raised when the link in the AjusteInventario column is clicked; the sender is that row's
        /// data object and the args are null.
        /// </summary>
        public event EventHandler<EventArgs> OnVerAjustes;
        /// <summary>
        /// Raised with the first newly selected row's data, cast to InventarioArticulo (null if the
        /// cast fails), as sender.
        /// </summary>
        public event EventHandler<EventArgs> OnSelectedChanged;
        /// <summary>
        /// Raised after the grid manager confirms a row; the sender is the boxed decimal adjustment
        /// difference.
        /// </summary>
        public event EventHandler<EventArgs> OnDiferenciaAjuste;
        /// <summary>
        /// Taken from the XAML resource "ViewModel"; every handler that catches exceptions hands
        /// them to its InformException instead of rethrowing.
        /// </summary>
        private InventarioViewModel vm;
        /// <summary>
        /// Makes the Loaded setup run only once even if Loaded fires again, and gates the styling
        /// in regionalizar.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Row whose edit is waiting for the adjustment check and possible confirmation dialog; set
        /// on row exit, read when the dialog closes and by actualizarDetalle, and cleared after a
        /// confirm.
        /// </summary>
        private Row currentRow;

        public string ScreenId { set; get; }
        
        /// <summary>
        /// The inventario argument must not be null, because its Descripcion is read during
        /// construction.
        /// </summary>
        public UcInventario(string filtro,Inventario inventario)
        {
            InitializeComponent();

            // InitializeComponent must run first so the resource exists; the view model is then
            // given this control's Dispatcher.
            vm = (InventarioViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);
            vm.Filtro = filtro;
            vm.InventarioSeleccionado = inventario;
            vm.Descripcion = inventario.Descripcion;
            // The GridManager wraps xamGridArticulos and its pager; all grid handlers below are
            // attached to its Grid property.
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamGridArticulos);
            vm.GrdMgr.PagerXamWebGrid = xamGridPagerArticulos;
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
            vm.GrdMgr.Grid.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
            vm.GrdMgr.Grid.RowEnteredEditMode += new EventHandler<EditingRowEventArgs>(Grid_RowEnteredEditMode);
            vm.GrdMgr.Grid.RowExitedEditMode += new EventHandler<EditingRowEventArgs>(Grid_RowExitedEditMode);
            vm.GrdMgr.Grid.SelectedRowsCollectionChanged += new EventHandler<Infragistics.Controls.Grids.SelectionCollectionChangedEventArgs<Infragistics.Controls.Grids.SelectedRowsCollection>>(Grid_SelectedRowsCollectionChanged);
            // Each page change reloads articles with false, while the first load and
            // loadArticulos(string) pass true.
            vm.GrdMgr.PaginationGridManager += new Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            // Receives the adjustment difference requested in Grid_RowExitedEditMode and continues
            // the edit flow there.
            vm.OnVerificarAjustes += new EventHandler<EventArgs>(ViewModel_OnVerificarAjustes);

            // Each parent lookup (family, general class, classification) gets both OnSelect and
            // TextChanged; its sub lookup only gets TextChanged, which resets the sub filter.
            ucCodeDescriptionFamilia.OnSelect += new EventHandler(ucCodeDescriptionFamilia_OnSelect);
            ucCodeDescriptionFamilia.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionFamilia_TextChanged);

            ucCodeDescriptionFamiliaSub.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionFamiliaSub_TextChanged);

            ucCodeDescriptionClase.OnSelect += new EventHandler(ucCodeDescriptionClaseGeneral_OnSelect);
            ucCodeDescriptionClase.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionClaseGeneral_TextChanged);

            ucCodeDescriptionClaseSub.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionClaseGeneralSub_TextChanged);

            ucCodeDescriptionClasificacion.OnSelect += new EventHandler(ucCodeDescriptionClasificacion_OnSelect);
            ucCodeDescriptionClasificacion.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionClasificacion_TextChanged);

            ucCodeDescriptionClasificacionSub.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionClasificacionSub_TextChanged);

            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Repeated Loaded events return here without reloading or re-styling.
                if (loaded)
                    return;

                loaded = true;
                // Runs after loaded is set, because regionalizar only styles the control when
                // loaded is true.
                regionalizar();
                vm.initGridArticulos();
                vm.loadArticulos(true);
            }
            catch (Exception ex)
            {
                // Load errors are reported through the view model rather than thrown into the
                // Silverlight event loop.
                vm.InformException = ex;
            }
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadArticulos(false);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Public reload with a new filter text; always reloads with true, as on first load.
        /// </summary>
        public void loadArticulos(string filtro)
        {
            try
            {
                vm.Filtro = filtro;
                vm.loadArticulos(true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void agregarArticulos()
        {
            try
            {
                // The child window is opened for the selected inventory; the chosen articles
                // arrive later through its ConfirmDone event.
                ChildWinArticulos childWin = new ChildWinArticulos("AlmArticulo_FueraDeInventario", vm.InventarioSeleccionado);
                childWin.ConfirmDone += new EventHandler(childWinArticulos_ConfirmDone);
                childWin.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void childWinArticulos_ConfirmDone(object sender, EventArgs e)
        {
            try
            {
                // The sender carries the selected list, not the window; any other sender type is
                // ignored.
                List<AlmArticulo> articulos = sender as List<AlmArticulo>;
                if (articulos != null)
                {
                    vm.agregarArticulos(articulos);                   
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Unlike the other public entry points, this has no try/catch, so exceptions from the view
        /// model reach the caller.
        /// </summary>
        public void guardarInventario()
        {
            vm.guardarInventario();
        }        

        /// <summary>
        /// Only the Valor and StockReal columns are gated: they become editable only when the
        /// selected row's EsFinal is true, and editing is cancelled when nothing is selected; for
        /// example, EsFinal false gives Cancel true. Other columns are left as the grid decides.
        /// The check uses the selected object, not e.Cell.Row.
        /// </summary>
        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "Valor")
                {
                    var item = vm.GrdMgr.GetSelectedObject() as InventarioArticulo;
                    if (item != null)
                        e.Cancel = !item.EsFinal;
                    else
                        e.Cancel = true;
                }

                if (e.Cell.Column.Key == "StockReal")
                {
                    var item = vm.GrdMgr.GetSelectedObject() as InventarioArticulo;
                    if (item != null)
                        e.Cancel = !item.EsFinal;
                    else
                        e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        private void Grid_RowEnteredEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                // The add-new row is skipped because it holds no existing article whose stock
                // could be saved.
                if (e.Row != null)
                    if (!(e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow))
                    {
                        InventarioArticulo inventarioArticulo = vm.GrdMgr.GetSelectedObject() as InventarioArticulo;
                        if (inventarioArticulo != null)
                        {
                            // Snapshot of the stock before editing, used to restore the row if the
                            // user cancels the confirmation dialog.
                            vm.StockRealPrevio = inventarioArticulo.StockReal;
                        }                    
                    }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void Grid_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                if (e.Row != null)
                    if (!(e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow))
                    {
                        InventarioArticulo inventarioArticulo = vm.GrdMgr.GetSelectedObject() as InventarioArticulo;
                        // Only rows whose PersistenceState became Modified continue; leaving an
                        // unchanged row does nothing.
                        if (inventarioArticulo != null && inventarioArticulo.PersistenceState == PersistenceStateEnum.Modified)
                        {
                            // The row is stored before the request because the answer arrives in
                            // ViewModel_OnVerificarAjustes, which confirms or reverts currentRow.
                            currentRow = e.Row;
                            vm.getAjusteDiferencia(inventarioArticulo);
                        }
                    }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ViewModel_OnVerificarAjustes(object sender, EventArgs e)
        {
            try
            {
                // The sender must be a boxed decimal; any other type throws an
                // InvalidCastException, which is caught and reported below.
                vm.AjusteDiferencia = (decimal)sender;
                // A nonzero difference, for example 3, opens an OK/Cancel question with Cancel
                // focused; a difference of 0 confirms the row at once through actualizarDetalle.
                if (vm.AjusteDiferencia != 0)
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Consulta"),
                        Utility.Translator.Translate("La cantidad introducida en Stock Real no coincide con los ajustes detallados ¿desea confirmar el cambio?"), Constantes.InformMessageType.Question, Constantes.InformMessageButton.OKCancel, ChWinZalvovexMessageBox.FocusButton.Cancel, false);

                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                    messageBox.Show();

                    
                }
                else
                {
                    actualizarDetalle();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// OK confirms the pending row. Any other result restores StockReal from the snapshot,
        /// marks the article Unchanged and clears the row selector.
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.OK)
                {
                    actualizarDetalle();
                }
                else
                {
                    InventarioArticulo inventarioArticulo = currentRow.Data as InventarioArticulo;
                    if (inventarioArticulo != null)
                    {
                        inventarioArticulo.StockReal = vm.StockRealPrevio;
                        // Resetting the state to Unchanged keeps the reverted row from passing
                        // later Modified checks.
                        inventarioArticulo.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
                        vm.GrdMgr.setRowSelectorClear(currentRow);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Confirms currentRow only when it is still Modified. It stamps the user and time, copies
        /// the view model's difference into the article, asks the grid manager to confirm the row,
        /// then clears currentRow. It has no try/catch of its own, so errors go to the caller's
        /// handler.
        /// </summary>
        private void actualizarDetalle()
        {
            InventarioArticulo inventarioArticulo = currentRow.Data as InventarioArticulo;
            if (inventarioArticulo != null && inventarioArticulo.PersistenceState == PersistenceStateEnum.Modified)
            {
                vm.GrdMgr.setRowSelectorClear(currentRow);
                inventarioArticulo.UsuarioModificacion = UserInfo.CurrentUser.Codigo;
                // Keeps the local clock reading but labels it Utc; no time-zone conversion is
                // done.
                inventarioArticulo.FechaModificacion = new DateTime(DateTime.Now.Ticks, DateTimeKind.Utc);

                inventarioArticulo.AjusteDiferencia = vm.AjusteDiferencia;
                vm.GrdMgr.Confirm(currentRow);
                currentRow = null;
            }
        }

        /// <summary>
        /// The event is raised and AjusteDiferencia reset to 0 only when a subscriber exists;
        /// without one, the last difference stays in the view model.
        /// </summary>
        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            if (OnDiferenciaAjuste != null)
            {
                OnDiferenciaAjuste(vm.AjusteDiferencia, null);
                vm.AjusteDiferencia = 0;
            }
        }

        /// <summary>
        /// Sets the selected article's real stock to its calculated stock plus the given
        /// adjustment, for example 10 + (-2) = 8, zeroes its AjusteDiferencia, stamps user and
        /// time, and confirms the grid's active-cell row. Nothing happens when no
        /// InventarioArticulo is selected. There is no try/catch, so errors reach the caller.
        /// </summary>
        public void actualizarAjusteInventario(decimal ajusteInventario)
        {
            InventarioArticulo inventarioArticulo = vm.GrdMgr.GetSelectedObject() as InventarioArticulo;
            if (inventarioArticulo != null)
            {
                inventarioArticulo.AjusteDiferencia = 0;
                inventarioArticulo.StockReal = inventarioArticulo.StockCalculado + ajusteInventario;
                inventarioArticulo.UsuarioModificacion = UserInfo.CurrentUser.Codigo;
                inventarioArticulo.FechaModificacion = new DateTime(DateTime.Now.Ticks, DateTimeKind.Utc);
                vm.GrdMgr.Confirm((Row)vm.GrdMgr.Grid.ActiveCell.Row);
            }
        }

        /// <summary>
        /// A click acts only when the hyperlink in the cell is under the mouse, so clicks elsewhere
        /// in the cell are ignored.
        /// </summary>
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "ArticuloDescr")
                {
                    HyperlinkButton link = (e.Cell.Control as ContentControl).Content as HyperlinkButton;

                    if (link.IsMouseOver)
                    {
                        // Checks child 0 of the screen group for "B120101"; the returned key is
                        // the screen id with a per-screen counter appended.
                        var keyNode = hasAccessToScreen(0, "B120101");
                        if (keyNode.Value)
                        {
                            var inventarioArticulo = vm.GrdMgr.GetSelectedObject() as InventarioArticulo;
                            if(inventarioArticulo != null)
                            {
                                // The edit screen is opened for the clicked row's IdArticulo and
                                // registered in the screen container under the generated key.
                                var articulosEdit = new UcArticulosEdit(false,inventarioArticulo.IdArticulo);
                                articulosEdit.edicionExterna(keyNode.Key);                            
                                ContenedorPantallasManager.addPantalla(articulosEdit, keyNode.Key, Utility.Translator.Translate("Artículo"));
                            }                          
                        }
                    }
                } else if (e.Cell.Column.Key == "AjusteInventario")
                {
                    HyperlinkButton link = (e.Cell.Control as ContentControl).Content as HyperlinkButton;

                    if (link.IsMouseOver)
                    {
                        if (OnVerAjustes != null)
                        {
                            OnVerAjustes(e.Cell.Row.Data, null);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Looks up the group by the first three characters of screenId in UserInfo.Pantallas. When
        /// it is found, access is granted if the child at orden has a non-null Tag equal to
        /// screenId and IsActivo is true. If the group is missing, the default pair is returned: a
        /// null key and false, so no screen opens.
        /// </summary>
        private KeyValuePair<string, bool> hasAccessToScreen(int orden, string screenId)
        {
            var res = new KeyValuePair<string, bool>();
            NodoInfoBCtl infoPantalla;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out infoPantalla))
            {
                bool isActive = infoPantalla.Hijos.getAt(orden).Tag != null && infoPantalla.Hijos.getAt(orden).Tag == screenId && infoPantalla.Hijos.getAt(orden).IsActivo;
                // The counter is post-incremented, so each call makes a new key; a Count of 2
                // gives "B1201012" and leaves Count at 3.
                screenId += infoPantalla.Hijos.getAt(orden).Count++;
                res = new KeyValuePair<string, bool>(screenId, isActive);
            }
            return res;
        }

        private void ucCodeDescriptionFamilia_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // Stores the chosen family's id and name in the shared Session under fixed keys,
                // replacing older values. It then resets the sub-family filter so a stale
                // sub-family does not survive a parent change.
                CodeDescription ucCodeDescription = sender as CodeDescription;
                if (ucCodeDescription != null)
                {
                    // If the selected object is not an AlmArticuloFamilia, selItem is null and the
                    // id read below throws; the catch reports it.
                    var selItem = ucCodeDescription.SelectedObject as AlmArticuloFamilia;

                    if (!UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        UcCodeDescription.Session.Add("AlmArticuloFamilia", selItem.IdArticuloFamilia.ToString());
                    else
                        UcCodeDescription.Session["AlmArticuloFamilia"] = selItem.IdArticuloFamilia.ToString();

                    if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        UcCodeDescription.Session.Add("AlmDescArticuloFamilia", selItem.Nombre);
                    else
                        UcCodeDescription.Session["AlmDescArticuloFamilia"] = selItem.Nombre;

                    vm.FamiliaSub = 0; //Limpiar filtro de subfamilia
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionFamilia_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Text that is empty or only whitespace counts as cleared: both Session keys are
                // removed and both the family and sub-family filters go back to 0.
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionFamilia.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        UcCodeDescription.Session.Remove("AlmArticuloFamilia");

                    if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");

                    vm.Familia = 0;
                    vm.FamiliaSub = 0;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionFamiliaSub_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the sub lookup resets only its own filter; the parent family filter
                // stays.
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionFamiliaSub.AutoCompleteBoxControl.Text))
                    vm.FamiliaSub = 0;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClaseGeneral_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    // Same pattern as the family lookup, under the general-class keys, and it
                    // resets the general-class sub filter.
                    CodeDescription ucCodeDescriptionClaseGen = sender as CodeDescription;
                    if (ucCodeDescriptionClaseGen != null)
                    {

                        var selItem = ucCodeDescriptionClaseGen.SelectedObject as AlmClaseGeneral;

                        if (!UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                            UcCodeDescription.Session.Add("AlmDescClaseGeneral", selItem.Nombre);
                        else
                            UcCodeDescription.Session["AlmDescClaseGeneral"] = selItem.Nombre;

                        if (!UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                            UcCodeDescription.Session.Add("AlmClaseGeneral", selItem.IdClaseGeneral.ToString());
                        else
                            UcCodeDescription.Session["AlmClaseGeneral"] = selItem.IdClaseGeneral.ToString();

                        vm.ClaseGeneralSub = 0; //Limpiar filtro

                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClaseGeneral_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the general-class text removes both of its Session keys and zeroes the
                // class and sub-class filters.
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClase.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                        UcCodeDescription.Session.Remove("AlmClaseGeneral");

                    if (UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                        UcCodeDescription.Session.Remove("AlmDescClaseGeneral");

                    vm.ClaseGeneral = 0;
                    vm.ClaseGeneralSub = 0;
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClaseGeneralSub_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClaseSub.AutoCompleteBoxControl.Text))
                    vm.ClaseGeneralSub = 0;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClasificacion_OnSelect(object sender, EventArgs e)
        {
            try
            {
                CodeDescription ucCodeDescClasif = sender as CodeDescription;
                if (ucCodeDescClasif != null)
                {
                    // Same pattern for the classification lookup, using the AlmArticuloClase1
                    // keys, and it resets the classification sub filter.
                    var selItem = ucCodeDescClasif.SelectedObject as AlmArticuloClase1;

                    if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                        UcCodeDescription.Session.Add("AlmDescArticuloClase1", selItem.Nombre);
                    else
                        UcCodeDescription.Session["AlmDescArticuloClase1"] = selItem.Nombre;

                    if (!UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                        UcCodeDescription.Session.Add("AlmArticuloClase1", selItem.IdArticuloClase1.ToString());
                    else
                        UcCodeDescription.Session["AlmArticuloClase1"] = selItem.IdArticuloClase1.ToString();

                    vm.ClasificacionSub = 0; //Limpiar filtro
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClasificacion_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the classification text removes both of its Session keys and zeroes the
                // classification and sub-classification filters.
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClasificacion.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
                        UcCodeDescription.Session.Remove("AlmArticuloClase1");

                    if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloClase1"))
                        UcCodeDescription.Session.Remove("AlmDescArticuloClase1");

                    vm.Clasificacion = 0;
                    vm.ClasificacionSub = 0;
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClasificacionSub_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(ucCodeDescriptionClasificacionSub.AutoCompleteBoxControl.Text))
                    vm.ClasificacionSub = 0;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Returns null when there is no grid manager, no selection, or a selected object that is
        /// not an InventarioArticulo.
        /// </summary>
        public InventarioArticulo getSelectedInventarioArticulo()
        {
            if (vm.GrdMgr != null && vm.GrdMgr.GetSelectedObject() != null)
            {
                return vm.GrdMgr.GetSelectedObject() as InventarioArticulo;
            }
            return null;
        }

        void Grid_SelectedRowsCollectionChanged(object sender, Infragistics.Controls.Grids.SelectionCollectionChangedEventArgs<Infragistics.Controls.Grids.SelectedRowsCollection> e)
        {
            try
            {
                // Only the first newly selected row is reported; changes that only deselect rows
                // raise nothing.
                if (e.NewSelectedItems.Count > 0 && OnSelectedChanged != null)
                    OnSelectedChanged(e.NewSelectedItems[0].Data as InventarioArticulo, null);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public string getName()
        {
            // Returns an empty string for every instance.
            return string.Empty;
        }

        public void regionalizar()
        {
            try
            {
                // Does nothing until the control has loaded, and any styling error is swallowed
                // without being reported.
                if (loaded)
                    Estilizar.recorrerControles(this.Content);
            }
            catch { }
        }

        public bool Dispose()
        {
            // Returns true without detaching any of the handlers attached in the constructor.
            return true;
        }
    }
}
