/*
 * Drives a CRM contacts report screen. On first load it wires the grid manager, the pager, the
 * filter controls, the keyboard shortcuts and the view model's load events. A search first checks
 * each code-description filter and both date ranges, then builds the tag parameter list and asks
 * the view model to load. Clicking a cell in the grid opens the contact or account edit screen
 * when the user holds the permission, or opens a map for an address column. The selected contact
 * class is kept in the shared UcCodeDescription.Session under two keys, which this control writes
 * and clears.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using System.Windows.Browser;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    public partial class UcCRMInformesContactos : UserControl, IUserControlManager
    {
        /// <summary>
        /// Taken from the XAML resources rather than created here, so data bindings in the markup
        /// and every handler below use the same instance.
        /// </summary>
        CRMInformesContactosViewModel vm;
        /// <summary>
        /// Guards against Loaded firing again, for example when the control is re-added to the
        /// visual tree, which would wire every handler twice. regionalizar also checks it.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// Assigned only in goToContacto and goToCuenta. The view model's load events later push
        /// data into whichever screen was opened last.
        /// </summary>
        UcCRMContactosEdit ucContactos;
        UcCRMCuentasEdit ucCuentas;

        #region Constructores

        public UcCRMInformesContactos()
        {
            InitializeComponent();

            // A missing "ViewModel" resource or one of another type makes the constructor throw.
            vm = (CRMInformesContactosViewModel)Resources["ViewModel"];
            loaded = false;
        }

        #endregion Constructores

        #region eventos pagina

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;
                // The value is set before each loadTags call: 0 here, and 1 and 2 in the AND and
                // OR clear buttons.
                vm.LoadTags = 0;
                vm.loadTags();
                vm.init(Dispatcher);

                // The grid manager must exist before initGrid and before any search, because
                // button_search_Click and the link handlers go through vm.GrdMgr.
                this.vm.GrdMgr = new GridManager(xamWebGridInf);
                this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(this.GrdMgr_PaginationGridManager);
                this.vm.GrdMgr.Grid.CellClicked += Grid_CellClicked;
                this.ucCodeDescriptionClase1.OnSelect += new EventHandler(this.ucCodeDescriptionClase1_OnSelect);

                // Lets a manual edit of the class text discard the stored selection (see
                // AutoCompleteBoxControlClase1_TextChanged).
                this.ucCodeDescriptionClase1.AutoCompleteBoxControl.TextChanged += AutoCompleteBoxControlClase1_TextChanged;

                vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
                vm.ehCargarContacto += new EventHandler(vm_ehCargarContacto);

                this.textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);

                // Handles F3 and F9 for the whole control. Enter from the search box bubbles here
                // too but matches no case, so it triggers only one search.
                base.KeyUp += new KeyEventHandler(form_KeyUp);
                vm.initGrid(PagerXamWebGrid);

                // Runs after loaded is set to true, because regionalizar styles the controls only
                // when that flag is set.
                this.regionalizar();
            }
            // Captura excepciones no controladas en el código (provocan error en lenguaje)
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClase1_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    // If SelectedObject is not a CrmContactosClase1, objClase1 is null and reading
                    // Nombre throws. The catch below hands that to the view model.
                    CodeDescription objCodeDescription = sender as CodeDescription;

                    if (objCodeDescription != null)
                    {
                        CrmContactosClase1 objClase1 = objCodeDescription.SelectedObject as CrmContactosClase1;

                        // Add-or-overwrite for both keys, so the latest selection always replaces
                        // the previous one. The name and the code are stored as strings.
                        if (!Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("CrmDescContactoClase1"))
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Add("CrmDescContactoClase1", objClase1.Nombre);
                        else
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session["CrmDescContactoClase1"] = objClase1.Nombre;

                        if (!Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.ContainsKey("CrmContactoClase1"))
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session.Add("CrmContactoClase1", objClase1.Codigo.ToString());
                        else
                            Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription.Session["CrmContactoClase1"] = objClase1.Codigo.ToString();
                    }
                }
            }
            // Captura excepciones no controladas en el código (provocan error en lenguaje)
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void AutoCompleteBoxControlClase1_TextChanged(object sender, RoutedEventArgs e)
        {
            try 
            { 
                // Runs only when the typed text no longer matches the selected item. For example,
                // selecting "X" and then typing "Xy" removes both session keys, so an outdated
                // class code is not left in the session.
                if (ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem != null && ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionClase1.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("CrmContactoClase1"))
                    {
                        UcCodeDescription.Session.Remove("CrmContactoClase1");
                    }

                    if (UcCodeDescription.Session.ContainsKey("CrmDescContactoClase1"))
                    {
                        UcCodeDescription.Session.Remove("CrmDescContactoClase1");
                    }
                }
            }
            catch
            {
                // The exception is dropped and only a generic translated message reaches the view
                // model.
                this.vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            } 
        }

        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the state filter re-runs the search at once, with the same validation as
            // the button.
            this.button_search_Click(null, null);
        }

        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.button_search_Click(null, null);
            }
        }

        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "NombreCompuesto")
            {
                // Opens the screen only when the hyperlink inside the cell is under the mouse, so
                // a click on the cell's empty area does nothing.
                if ((e.Cell.Control.Content as HyperlinkButton).IsMouseOver == true)
                {
                    goToContacto();
                }
            }
            else if (e.Cell.Column.Key == "NombreCuentaUnica")
            {
                if ((e.Cell.Control.Content as HyperlinkButton).IsMouseOver == true)
                {
                    goToCuenta();
                }
            }

            else if (e.Cell.Column.Key == "Direccion1")
            {
                // Out of browser, HtmlPage navigation is not available, so a hyperlink button is
                // clicked from code to open the map in a new window.
                if (Application.Current.IsRunningOutOfBrowser == true)
                {
                    MyHyperlinkButton proceso = new MyHyperlinkButton();
                    proceso.NavigateUri = MapaManager.getUriLocation(vm.SelectedObject.Direccion1, vm.SelectedObject.Provincia_CodigoProvincia, vm.SelectedObject.CodigoPostal);
                    proceso.TargetName = "_blank";
                    proceso.ClickMe();
                }
                else
                {
                    HtmlPage.Window.Navigate(MapaManager.getUriLocation(vm.SelectedObject.Direccion1, vm.SelectedObject.Provincia_CodigoProvincia, vm.SelectedObject.CodigoPostal), "_blank");
                }
            }
            else if (e.Cell.Column.Key == "Direccion2")
            {
                if (Application.Current.IsRunningOutOfBrowser == true)
                {
                    MyHyperlinkButton proceso = new MyHyperlinkButton();
                    // The second address pairs with the second province and postal code fields.
                    proceso.NavigateUri = MapaManager.getUriLocation(vm.SelectedObject.Direccion2, vm.SelectedObject.Provincia_CodigoProvincia2, vm.SelectedObject.CodigoPostal2);
                    proceso.TargetName = "_blank";
                    proceso.ClickMe();
                }
                else
                {
                    HtmlPage.Window.Navigate(MapaManager.getUriLocation(vm.SelectedObject.Direccion2, vm.SelectedObject.Provincia_CodigoProvincia2, vm.SelectedObject.CodigoPostal2), "_blank");
                }
            } 
        }

        private void form_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3: // Buscar
                    {
                        this.button_search_Click(null, null);
                        break;
                    }
                case Key.F9: // Exportar Excel
                    {
                        this.button_export_Click(null, null);
                        break;
                    }
            }
        }

        #endregion eventos pagina

        #region eventos gridmanager

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // Page changes reload with false, while a new search uses true.
                this.vm.load(false);
            }
            // Captura excepciones no controladas en el código (provocan error en lenguaje)
            catch (Exception ex)
            {
                // Unlike the other handlers, this path shows the stack trace in a message box
                // instead of setting InformException.
                this.vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
            }
        }

        #endregion eventos gridmanager

        #region eventos barra y filtros

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination is begun before validation, so it also runs when a filter check below
                // stops the search.
                vm.GrdMgr.BeginPagination();

                // The filters are checked in a fixed order. The first invalid one selects the tab
                // that holds it (0, 2 or 3) and ends the search without loading.
                if (!this.cdOrigen.dataOk())
                {
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }

                if (!this.cdIdioma.dataOk())
                {
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }

                if (!this.ucCodeDescriptionClase1.dataOk())
                {
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }

                if (!this.ucCodeDescriptionSubClase1.dataOk())
                {
                    this.TabFiltros.SelectedIndex = 0;
                    return;
                }

                if (!this.cdCuenta.dataOk())
                {
                    this.TabFiltros.SelectedIndex = 2;
                    return;
                }
                if (!this.cdOportunidad.dataOk())
                {
                    this.TabFiltros.SelectedIndex = 2;
                    return;
                }
                if (!this.cdActividad.dataOk())
                {
                    this.TabFiltros.SelectedIndex = 2;
                    return;
                }

                if (!this.cdUsuario.dataOk())
                {
                    this.TabFiltros.SelectedIndex = 3;
                    return;
                }

                // An unset date is DateTime.MinValue, so a range with one open end passes. Only
                // Desde = 10 March with Hasta = 5 March is rejected. Desde set with Hasta unset
                // goes through.
                if (vm.FechaNacDesde != DateTime.MinValue && vm.FechaNacHasta != DateTime.MinValue && vm.FechaNacHasta < vm.FechaNacDesde)
                {
                    this.TabFiltros.SelectedIndex = 0;
                    String text = Utility.Translator.Translate(Mensajes.get("B0911"));
                    ChWinZalvovexMessageBox msg = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Mensaje"), text, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                    msg.Show();
                    return;

                }
                if (vm.FechaAltaDesde != DateTime.MinValue && vm.FechaAltaHasta != DateTime.MinValue && vm.FechaAltaHasta < vm.FechaAltaDesde)
                {
                    this.TabFiltros.SelectedIndex = 3;
                    String text = Utility.Translator.Translate(Mensajes.get("B0911"));
                    ChWinZalvovexMessageBox msg = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Mensaje"), text, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                    msg.Show();
                    return;
                }

                // Builds the tag list just before the load so the view model reads the current
                // combo selection.
                cargarListaParametrosTags();

                vm.load(true);
            }
            // Captura excepciones no controladas en el código (provocan error en lenguaje)
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            this.vm.GrdMgr.ExportExcel();
        }

        /// <summary>
        /// If neither combo has a selection, the list stays empty. Otherwise it holds six entries
        /// in this order: "CRMCONTACT", "1", the AND count, the OR count, the AND keys joined by
        /// commas, and the OR keys joined by commas. For example, AND keys 4 and 9 with no OR keys
        /// give "CRMCONTACT","1","2","0","4,9","".
        /// </summary>
        private void cargarListaParametrosTags()
        {
            #region Tags seleccionados en la busqueda

            this.vm.ListaParametrosTags = new List<string>();

            String parametrosAND = String.Empty;
            String parametrosOR = String.Empty;

            Boolean esElPrimerParametro = true;

            if ((this.comboEtiquetasAND.SelectedItems.Count > 0) || (this.comboEtiquetasOR.SelectedItems.Count > 0))
            {
                this.vm.ListaParametrosTags.Add("CRMCONTACT");
                this.vm.ListaParametrosTags.Add("1"); //ELTIPO de tag

                this.vm.ListaParametrosTags.Add(this.comboEtiquetasAND.SelectedItems.Count.ToString());
                this.vm.ListaParametrosTags.Add(this.comboEtiquetasOR.SelectedItems.Count.ToString());

                if (this.comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= this.comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // Each selected item must be a KeyValuePair<long, String>. Only its Key
                        // goes into the parameter string.
                        KeyValuePair<long, String> kvp = (KeyValuePair<long, String>)this.comboEtiquetasAND.SelectedItems[i - 1];

                        if (esElPrimerParametro)
                        {
                            parametrosAND = kvp.Key.ToString();
                            esElPrimerParametro = false;
                        }
                        else
                        {
                            parametrosAND = parametrosAND + "," + kvp.Key.ToString();
                        }
                    }
                }
                this.vm.ListaParametrosTags.Add(parametrosAND);

                if (this.comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Reset so the OR list starts without a leading comma, since the AND loop left
                    // the flag false.
                    esElPrimerParametro = true;

                    for (int i = 1; i <= this.comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, String> kvp = (KeyValuePair<long, String>)this.comboEtiquetasOR.SelectedItems[i - 1];
                        if (esElPrimerParametro)
                        {
                            parametrosOR = kvp.Key.ToString();
                            esElPrimerParametro = false;
                        }
                        else
                        {
                            parametrosOR = parametrosOR + "," + kvp.Key.ToString();
                        }
                    }
                }
                this.vm.ListaParametrosTags.Add(parametrosOR);
            }
            #endregion Tags seleccionados en la busqueda
        }

        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the selection, then reloads the tags with the value that marks the AND
                // combo.
                this.comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                this.vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msg = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msg.Show();
            }
        }

        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasOR.SelectedItems.Clear();
                vm.LoadTags = 2;
                this.vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msg = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                msg.Show();
            }
        }

        #endregion eventos barra y filtros

        #region enlaces externos


        /// <summary>
        /// Finds the parent node by the first three characters of screenId. The child at position
        /// orden grants access only if its Tag equals screenId and it is active. The child's Count
        /// is post-incremented, and the old value is appended to make a unique screen identifier.
        /// For example, "B110101" with Count 2 yields "B1101012" and leaves Count at 3. Count
        /// advances even when access is denied. If no node is found, the default pair (null key,
        /// false) is returned.
        /// </summary>
        private KeyValuePair<String, Boolean> PermisosLink(int orden, String screenId)
        {
            KeyValuePair<String, Boolean> res = new KeyValuePair<String, Boolean>();
            NodoInfoBCtl nodo;
            bool esPermitido = false;
            int count = 0;
            String identificador = screenId;

            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodo))
            {
                esPermitido = nodo.Hijos.getAt(orden).Tag != null && nodo.Hijos.getAt(orden).Tag == identificador && nodo.Hijos.getAt(orden).IsActivo == true;
                count = nodo.Hijos.getAt(orden).Count++;
                identificador += count;
                res = new KeyValuePair<String, Boolean>(identificador, esPermitido);
            }

            return res;
        }

        private void goToContacto()
        {
            // Position 0 is checked for the contact screen, and position 1 for the account screen
            // in goToCuenta.
            KeyValuePair<String, Boolean> permiso = this.PermisosLink(0, "B110101");
            bool esPermitido = permiso.Value;
            String identificador = permiso.Key;

            if (esPermitido == true)
            {
                // The selected grid row is treated as a CrmContacto. Its Codigo opens the editor,
                // which is then registered in the screen container under the unique identifier.
                ucContactos = new UcCRMContactosEdit(((CrmContacto)vm.GrdMgr.GetSelectedObject()).Codigo);
                ucContactos.edicionExterna(identificador);
                ContenedorPantallasManager.addPantalla(ucContactos, identificador, Utility.Translator.Translate("Contacto"));
            }
        }

        private void goToCuenta()
        {
            KeyValuePair<String, Boolean> permiso = this.PermisosLink(1, "B110102");
            bool esPermitido = permiso.Value;
            String identificador = permiso.Key;

            if (esPermitido == true)
            {
                // Opens the account through the contact's IdCuentaActiva, not through a code of
                // its own.
                ucCuentas = new UcCRMCuentasEdit(((CrmContacto)vm.GrdMgr.GetSelectedObject()).IdCuentaActiva);
                ucCuentas.edicionExterna(identificador);
                ContenedorPantallasManager.addPantalla(ucCuentas, identificador, Utility.Translator.Translate("Cuenta"));
            }
        }

        void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // The event sender is the loaded account. It is marked Updated before being handed to
            // the account screen opened most recently.
            CrmCuentas newCuenta = (CrmCuentas)sender;
            newCuenta.PersistenceState = PersistenceStateEnum.Updated;
            ucCuentas.CargarCuenta(newCuenta);
        }

        void vm_ehCargarContacto(object sender, EventArgs e)
        {
            // Same as for accounts: the sender is the contact, marked Updated, and passed to the
            // last contact screen opened.
            CrmContacto newContacto = (CrmContacto)sender;
            newContacto.PersistenceState = PersistenceStateEnum.Updated;
            ucContactos.CargarContacto(newContacto);
        }

        #endregion enlaces externos

        #region metodos IUserControlManager

        /// <summary>
        /// Releases nothing and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public String getName()
        {
            return base.Name;
        }

        public void regionalizar()
        {
            if (loaded)
            {
                // Styles every control under the content, only once Loaded has run.
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(base.Content);
            }
        }

        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {
        }

        #endregion metodos IUserControlManager

        private void cdActividad_OnSelect(object sender, EventArgs e)
        {
            // Uses a direct cast, so a selected object of another type throws, and this handler
            // has no catch.
            CRMActividad objActividad = (CRMActividad)this.cdActividad.SelectedObject;

            vm.TipoActividad = objActividad.TipoActividad;
        }
    }
}
