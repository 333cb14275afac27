/*
 * Shows a paged, filterable grid of CRM accounts, backed by a view model taken from the control's
 * own resources. On first load it attaches the grid, filter, keyboard and view-model events, then
 * asks the view model to load tags and account types. A search can start from the button, Enter in
 * the search box, F3 or a status change; it checks each code-description filter in turn, jumps to
 * the tab holding the first invalid one, checks the registration date range, builds the tag
 * parameters and calls vm.load(true), while page changes call vm.load(false). Selections in the
 * two class pickers are copied into the shared UcCodeDescription.Session dictionary, and clicking
 * certain cells opens the account editor or a map in a new window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Utility;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.CRM;
using Infragistics.Controls.Editors;
using System.Collections.Generic;
using Telerik.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Browser;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.Util;
using Mensajes = Zalvovex.BrickControl.Presentation.Mensajes;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    public partial class UcCRMInformesCuentas : UserControl, IUserControlManager
    {
        /// <summary>
        /// View model read from the XAML resources in the constructor; every handler below reads or
        /// writes its state.
        /// </summary>
        CRMInformesCuentasViewModel vm;
        /// <summary>
        /// Makes UserControl_Loaded do its wiring only once if Loaded fires again, and gates
        /// regionalizar.
        /// </summary>
        bool loaded;
        /// <summary>
        /// Contact editor last opened by goToContacto; vm_ehCargarContacto loads data into it, so
        /// it must exist before that event fires.
        /// </summary>
        UcCRMContactosEdit ucContactos;
        /// <summary>
        /// Account editor last opened by goToCuenta; vm_ehCargarCuenta loads data into it, so it
        /// must exist before that event fires.
        /// </summary>
        UcCRMCuentasEdit ucCuentas;

        public UcCRMInformesCuentas()
        {
            InitializeComponent();
            // Taking the instance from the "ViewModel" resource means the code-behind and the XAML
            // bindings share one view model.
            vm = (CRMInformesCuentasViewModel)this.Resources["ViewModel"];
            // Attached in the constructor so the handler is in place before any row is
            // initialized.
            this.xamWebGridInf.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(xamWebGridInf_InitializeRow);
            this.loaded = false;
        }

        /// <summary>
        /// For every data row except summary rows, asks the view model to prepare that row's image;
        /// if the row data is not a CrmCuentas the cast gives null and null is passed on. Errors go
        /// to vm.InformException so a bad row does not break grid rendering.
        /// </summary>
        void xamWebGridInf_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.getImageSource(e.Row.Data as CrmCuentas); //aqui te va la imgen
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }

        /// <summary>
        /// Order matters: vm.init receives the dispatcher first, then the GridManager is created
        /// over the grid before its pagination and click events are used, and initGrid with the
        /// pager runs only after all handlers are attached. Errors go to vm.InformException.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded == true)
                    return;
                // Set before any setup work, so a later Loaded returns early even if the setup
                // below throws partway through.
                this.loaded = true;

                vm.init(this.Dispatcher);
                vm.GrdMgr = new GridManager(this.xamWebGridInf);
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                vm.GrdMgr.Grid.CellClicked += new EventHandler<Infragistics.Controls.Grids.CellClickedEventArgs>(Grid_CellClicked);
                this.ucCodeDescriptionClase1.OnSelect += new EventHandler(ucCodeDescriptionClase1_OnSelect);
                this.ucCodeDescriptionClase2.OnSelect += new EventHandler(ucCodeDescriptionClase2_OnSelect);

                this.ucCodeDescriptionClase1.AutoCompleteBoxControl.TextChanged += AutoCompleteBoxControlClase1_TextChanged;
                this.ucCodeDescriptionClase2.AutoCompleteBoxControl.TextChanged += AutoCompleteBoxControlClase2_TextChanged;
                vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
                vm.ehCargarContacto += new EventHandler(vm_ehCargarContacto);
                this.textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);
                this.cmbEstado.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                this.KeyUp += new KeyEventHandler(form_KeyUp);

                vm.initGrid(PagerXamWebGrid);
                // Runs after loaded is true, so the styling pass in regionalizar actually happens.
                this.regionalizar();
                // LoadTags is set before each loadTags call: 0 here, 1 after clearing the AND tag
                // combo, 2 after clearing the OR tag combo.
                vm.LoadTags = 0;
                vm.loadTags();
                vm.loadTiposCuenta();

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// When the typed text no longer matches the selected item's text, the class-1 code and
        /// description are removed from the shared session so a stale selection is not reused; for
        /// example, selecting "A" and then typing "AB" removes both keys. Errors show a translated
        /// message instead of the exception.
        /// </summary>
        private void AutoCompleteBoxControlClase1_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem != null
                    && this.ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClase1.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase1"))
                    {
                        UcCodeDescription.Session.Remove("CrmCuentaClase1");
                    }
                    if (UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase1"))
                    {
                        UcCodeDescription.Session.Remove("CrmDescCuentaClase1");
                    }
                }
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Same as the class-1 handler, but for the class-2 picker and its two session keys.
        /// </summary>
        private void AutoCompleteBoxControlClase2_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ucCodeDescriptionClase2.AutoCompleteBoxControl.SelectedItem != null
                    && this.ucCodeDescriptionClase2.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClase2.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase2"))
                    {
                        UcCodeDescription.Session.Remove("CrmCuentaClase2");
                    }
                    if (UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase2"))
                    {
                        UcCodeDescription.Session.Remove("CrmDescCuentaClase2");
                    }
                }
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al actualizar datos");
            }
        }

        /// <summary>
        /// Stores the chosen class-1 item's Nombre and its Codigo as a string in the shared
        /// session, adding each key or overwriting it. If SelectedObject is not a CrmCuentasClase1,
        /// claseTmp is null, and the resulting exception goes to vm.InformException. The lock only
        /// serializes against other code that locks this same instance.
        /// </summary>
        private void ucCodeDescriptionClase1_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription cc = sender as CodeDescription;

                    if (cc != null)
                    {
                        CrmCuentasClase1 claseTmp = cc.SelectedObject as CrmCuentasClase1;

                        if (!UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase1"))
                            UcCodeDescription.Session.Add("CrmDescCuentaClase1", claseTmp.Nombre);
                        else
                            UcCodeDescription.Session["CrmDescCuentaClase1"] = claseTmp.Nombre;
                        if (!UcCodeDescription.Session.ContainsKey("CrmCuentaClase1"))
                            UcCodeDescription.Session.Add("CrmCuentaClase1", claseTmp.Codigo.ToString());
                        else
                            UcCodeDescription.Session["CrmCuentaClase1"] = claseTmp.Codigo.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Same as the class-1 select handler, but writes the class-2 keys from a CrmCuentasClase2
        /// selection.
        /// </summary>
        private void ucCodeDescriptionClase2_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription cc = sender as CodeDescription;
                    if (cc != null)
                    {
                        CrmCuentasClase2 claseTmp = cc.SelectedObject as CrmCuentasClase2;
                        if (!UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase2"))
                            UcCodeDescription.Session.Add("CrmDescCuentaClase2", claseTmp.Nombre);
                        else
                            UcCodeDescription.Session["CrmDescCuentaClase2"] = claseTmp.Nombre;
                        if (!UcCodeDescription.Session.ContainsKey("CrmCuentaClase2"))
                            UcCodeDescription.Session.Add("CrmCuentaClase2", claseTmp.Codigo.ToString());
                        else
                            UcCodeDescription.Session["CrmCuentaClase2"] = claseTmp.Codigo.ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        /// <summary>
        /// Any change of the status filter reruns the full search right away, including all filter
        /// validation.
        /// </summary>
        void cmbEstado_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            button_search_Click(null, null);
        }

        /// <summary>
        /// Enter in the search box works like pressing the search button; other keys are ignored.
        /// </summary>
        void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                button_search_Click(null, null);
            }
        }

        /// <summary>
        /// Three columns react to clicks. The name column opens the account only when its hyperlink
        /// is under the mouse, so a click elsewhere in that cell does nothing here. The two address
        /// columns open a map in a new window, built from vm.SelectedObject's address, province and
        /// matching real postal code.
        /// </summary>
        void Grid_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "Nombre_CodigoNombre")
            {
                //comprobar si hemos sido nosotros los que lo hemos mualto
                if ((((ContentControl)e.Cell.Control).Content as HyperlinkButton).IsMouseOver)
                    goToCuenta();
            }
            else if (e.Cell.Column.Key == "DireccionFactura")
            {
                // Out of browser there is no host page to navigate, so a hyperlink is clicked in
                // code; in the browser, HtmlPage opens the window directly.
                if (Application.Current.IsRunningOutOfBrowser)
                {
                    MyHyperlinkButton link = new MyHyperlinkButton();
                    link.NavigateUri = MapaManager.getUriLocation(vm.SelectedObject.DireccionFactura, vm.SelectedObject.Provincia_CodigoProvincia, vm.SelectedObject.FacturaCodigoPostalReal);
                    link.TargetName = "_blank";
                    link.ClickMe();
                }
                else
                {
                    HtmlPage.Window.Navigate(MapaManager.getUriLocation(vm.SelectedObject.DireccionFactura, vm.SelectedObject.Provincia_CodigoProvincia, vm.SelectedObject.FacturaCodigoPostalReal), "_blank");
                }
            }
            else if (e.Cell.Column.Key == "DireccionEntrega")
            {
                if (Application.Current.IsRunningOutOfBrowser)
                {
                    MyHyperlinkButton link = new MyHyperlinkButton();
                    link.NavigateUri = MapaManager.getUriLocation(vm.SelectedObject.DireccionEntrega, vm.SelectedObject.Provincia_CodigoProvincia, vm.SelectedObject.EntregaCodigoPostalReal);
                    link.TargetName = "_blank";
                    link.ClickMe();
                }
                else
                {
                    HtmlPage.Window.Navigate(MapaManager.getUriLocation(vm.SelectedObject.DireccionEntrega, vm.SelectedObject.Provincia_CodigoProvincia, vm.SelectedObject.EntregaCodigoPostalReal), "_blank");
                }
            }
        }

        /// <summary>
        /// Attached to the control's own KeyUp, so F3 (search) and F9 (Excel export) work wherever
        /// focus is inside it.
        /// </summary>
        void form_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    button_search_Click(null, null);
                    break;
                case Key.F9:
                    button_export_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Page changes reload with load(false), while a new search uses load(true). Errors are
        /// shown as a danger message containing the stack trace.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.load(false);
            }
            catch (Exception ex)
            {
                vm.procesarMensaje(Translator.Translate("Excepción"), ex.StackTrace, Constantes.InformMessageType.danger, Constantes.InformMessageButton.Aceptar);
            }
        }

        /// <summary>
        /// Filters are checked in a fixed order, and the first one whose dataOk fails selects its
        /// tab and stops the search: tab 0 for origin, language, currency, classes and subclasses,
        /// tab 2 for account, opportunity and activity, tab 3 for user and dates. The sender and
        /// event arguments are not used, so other handlers pass null.
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs before validation, so it happens even when the search then stops at an
                // invalid filter.
                this.vm.GrdMgr.BeginPagination();

                if (!cdOrigen.dataOk())
                    this.TabFiltros.SelectedIndex = 0;
                else if (!cdIdioma.dataOk())
                    this.TabFiltros.SelectedIndex = 0;
                else if (!cdMoneda.dataOk())
                    this.TabFiltros.SelectedIndex = 0;
                else if (!this.ucCodeDescriptionClase1.dataOk())
                    this.TabFiltros.SelectedIndex = 0;
                else if (!this.ucCodeDescriptionSubClase1.dataOk())
                    this.TabFiltros.SelectedIndex = 0;
                else if (!this.ucCodeDescriptionClase2.dataOk())
                    this.TabFiltros.SelectedIndex = 0;
                else if (!this.ucCodeDescriptionSubClase2.dataOk())
                    this.TabFiltros.SelectedIndex = 0;
                else if (!cdCuenta.dataOk())
                    this.TabFiltros.SelectedIndex = 2;
                else if (!cdOportunidad.dataOk())
                    this.TabFiltros.SelectedIndex = 2;
                else if (!cdActividad.dataOk())
                    this.TabFiltros.SelectedIndex = 2;
                else if (!cdUsuario.dataOk())
                    this.TabFiltros.SelectedIndex = 3;

                else if (vm.FechaAltaDesde != DateTime.MinValue && vm.FechaAltaHasta != DateTime.MinValue && vm.FechaAltaHasta < vm.FechaAltaDesde)
                {
                    // The date check applies only when both dates are set (not MinValue); for
                    // example, from 10 March to 1 March fails and shows message B0911 on tab 3.
                    this.TabFiltros.SelectedIndex = 3;
                    string strMessage;
                    strMessage = Translator.Translate(Mensajes.Mensajes.get("B0911"));

                    ChWinZalvovexMessageBox objZalvovexMessageBox = new ChWinZalvovexMessageBox(Translator.Translate("Mensaje"), strMessage, Constantes.InformMessageType.danger, Constantes.InformMessageButton.Aceptar);
                    objZalvovexMessageBox.Show();
                }
                else
                {
                    // The tag parameters must be built before load runs, because it reads
                    // ListaParametrosTags.
                    cargarListaParametrosTags();
                    vm.load(true);
                }

            }

            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Rebuilds ListaParametrosTags from scratch. It stays empty when neither combo has a
        /// selection; otherwise it holds six entries: "CRMACCOUNT", "1", the AND count, the OR
        /// count, the comma-joined AND keys and the comma-joined OR keys. For example, AND keys 4
        /// and 9 with no OR tags give "CRMACCOUNT","1","2","0","4,9","". Selected items must be
        /// KeyValuePair&lt;long, string&gt;, or the cast throws.
        /// </summary>
        private void cargarListaParametrosTags()
        {
            vm.ListaParametrosTags = new List<string>();

            string etiquetasAND = string.Empty;
            string etiquetasOR = string.Empty;
            bool inicial = true;

            if (this.comboEtiquetasAND.SelectedItems.Count > 0 || this.comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("CRMACCOUNT");
                vm.ListaParametrosTags.Add("1");
                vm.ListaParametrosTags.Add(this.comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(this.comboEtiquetasOR.SelectedItems.Count.ToString());

                if (this.comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    // The index runs from 1 to Count and reads item i - 1, so every selected item
                    // is visited once.
                    for (int i = 1; i <= this.comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> claseTmp = (KeyValuePair<long, string>)this.comboEtiquetasAND.SelectedItems[i - 1];
                        if (inicial)
                        {
                            etiquetasAND = claseTmp.Key.ToString();
                            inicial = false;
                        }
                        else
                            etiquetasAND = etiquetasAND + "," + claseTmp.Key.ToString();
                    }
                }
                vm.ListaParametrosTags.Add(etiquetasAND);
                if (this.comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Reset so the OR list also starts without a leading comma.
                    inicial = true;
                    for (int i = 1; i <= this.comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> claseTmp = (KeyValuePair<long, string>)this.comboEtiquetasOR.SelectedItems[i - 1];
                        if (inicial)
                        {
                            etiquetasOR = claseTmp.Key.ToString();
                            inicial = false;
                        }
                        else
                            etiquetasOR = etiquetasOR + "," + claseTmp.Key.ToString();
                    }
                }
                vm.ListaParametrosTags.Add(etiquetasOR);
            }
        }

        /// <summary>
        /// Clears the AND tag selection, then reloads tags with LoadTags set to 1. Errors are shown
        /// directly in a message box.
        /// </summary>
        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox2 = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.danger, Constantes.InformMessageButton.Aceptar);
                msgBox2.Show();
            }
        }

        /// <summary>
        /// Clears the OR tag selection, then reloads tags with LoadTags set to 2. Errors are shown
        /// directly in a message box.
        /// </summary>
        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasOR.SelectedItems.Clear();
                vm.LoadTags = 2;
                vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox2 = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.danger, Constantes.InformMessageButton.Aceptar);
                msgBox2.Show();
            }
        }

        /// <summary>
        /// Export goes through the GridManager created in UserControl_Loaded; F9 calls this handler
        /// too.
        /// </summary>
        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            this.vm.GrdMgr.ExportExcel();
        }



        #region Menu

        /// <summary>
        /// Finds the parent screen node by the first three characters of screenId (for example
        /// "B11" from "B110102"). It then checks that the child at position orden has that exact id
        /// as its Tag and is active. It also increments that child's Count and appends the old
        /// value, so successive calls give "B1101020", then "B1101021", a distinct key for each
        /// opened screen. With no matching node it returns the default pair: a null key and false.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> resultado = new KeyValuePair<string, bool>();
            NodoInfoBCtl nodoGeneral;
            bool condicion = false;
            int incremento = 0;
            string sc = screenId;
            if (UserInfo.Pantallas.TryGetValue(sc.Substring(0, 3), out nodoGeneral))
            {
                condicion = (nodoGeneral.Hijos.getAt(orden).Tag != null && nodoGeneral.Hijos.getAt(orden).Tag == sc && nodoGeneral.Hijos.getAt(orden).IsActivo);
                incremento = nodoGeneral.Hijos.getAt(orden).Count++;
                sc = sc + incremento.ToString();
                resultado = new KeyValuePair<string, bool>(sc, condicion);
            }
            return resultado;
        }


        /// <summary>
        /// Opens a contact editor for the grid's selected object, cast to CrmContacto, only when
        /// child 0 of the "B11" node permits "B110101". The editor gets the numbered screen key and
        /// is added to the screen container under a translated title.
        /// </summary>
        private void goToContacto()
        {
            KeyValuePair<string, bool> resultado = new KeyValuePair<string, bool>();
            resultado = PermisosLink(0, "B110101");
            bool condicion = resultado.Value;
            string sc = resultado.Key;
            if (condicion)
            {
                ucContactos = new UcCRMContactosEdit(((CrmContacto)this.vm.GrdMgr.GetSelectedObject()).Codigo);
                ucContactos.edicionExterna(sc);
                ContenedorPantallasManager.addPantalla(ucContactos, sc, Translator.Translate("Contacto"));
            }
        }

        /// <summary>
        /// Opens an account editor for the grid's selected CrmCuentas, only when child 1 permits
        /// "B110102". Each call creates a new editor with its own numbered key and replaces the
        /// reference that vm_ehCargarCuenta uses.
        /// </summary>
        private void goToCuenta()
        {
            KeyValuePair<string, bool> resultado = new KeyValuePair<string, bool>();
            resultado = PermisosLink(1, "B110102");
            bool condicion = resultado.Value;
            string sc = resultado.Key;
            if (condicion)
            {
                ucCuentas = new UcCRMCuentasEdit(((CrmCuentas)this.vm.GrdMgr.GetSelectedObject()).Codigo);
                ucCuentas.edicionExterna(sc);
                ContenedorPantallasManager.addPantalla(ucCuentas, sc, Translator.Translate("Cuenta"));
            }
        }

        /// <summary>
        /// The sender is the account itself; its persistence state is reset to Unchanged before it
        /// is passed to the editor that goToCuenta created.
        /// </summary>
        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            CrmCuentas Cuenta = ((CrmCuentas)(sender));
            Cuenta.PersistenceState = PersistenceStateEnum.Unchanged;
            ucCuentas.CargarCuenta(Cuenta);
        }

        /// <summary>
        /// The sender is the contact itself; its persistence state is reset to Unchanged before it
        /// is passed to the editor that goToContacto created.
        /// </summary>
        private void vm_ehCargarContacto(object sender, EventArgs e)
        {
            CrmContacto Contacto = ((CrmContacto)(sender));
            Contacto.PersistenceState = PersistenceStateEnum.Unchanged;
            ucContactos.CargarContacto(Contacto);
        }
        #endregion


        /// <summary>
        /// Returns true without detaching any of the handlers attached in UserControl_Loaded.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        /// <summary>
        /// Returns the control's Name as set in XAML.
        /// </summary>
        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Restyles every child control, but only after the first Loaded; calls before that do
        /// nothing.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Plain auto-property; nothing in this class reads or sets it.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Empty implementation; this control has no tile-view animation to change.
        /// </summary>
        public void cambiarAnimacionTileView() { }
    }
}
