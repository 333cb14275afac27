/*
 * Runs a CRM activity report screen. Filter combos, tag lists and code pickers collect the search
 * criteria. A search checks each picker, packs the selected tags into the view model's parameter
 * list and then asks the view model to load the grid. The view model is taken from the control's
 * resources in the constructor, but its grid manager, event hooks and first tag load are set up
 * only on the first Loaded event, which the loaded flag guards. Clicking hyperlink cells opens the
 * related activity, account, opportunity or contact as a new screen, after a permission check that
 * also returns a numbered screen id.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    public partial class UcCRMInformesActividades : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// Shared view model read from the XAML resources; every handler reads and writes filter
        /// state through it.
        /// </summary>
        private CRMInformesActividadesViewModel vm;
        /// <summary>
        /// Set on the first Loaded event so the hooks wired there are attached once; regionalizar
        /// also styles nothing until it is true.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Edit screens last opened from grid links, kept so the view model's load events can push
        /// records into them.
        /// </summary>
        private ModuloCRM.Actividades.UcCRMActividades ucActividad;
        private UcCRMCuentasEdit ucCuentas;
        private UcCRMOportunidadesEdit ucOportunidad;
        private UcCRMContactosEdit ucContactos;

        public UcCRMInformesActividades()
        {
            InitializeComponent();
            vm = (CRMInformesActividadesViewModel)this.Resources["ViewModel"];
            comboBoxTipoListado.SelectionChanged += comboBoxTipoListado_SelectionChanged;
            cmbDet.SelectionChanged += cmbDet_SelectionChanged;
            comboBoxTiposActividades.SelectionChanged += comboBoxTiposActividades_SelectionChanged;
            // Called once by hand so cmbDet, spFechas and the detail list match the combo's
            // starting index before any user change.
            comboBoxTipoListado_SelectionChanged(comboBoxTipoListado, null);
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;
                loaded = true;

                vm.init(this.Dispatcher);
                // The grid manager must exist before any load; cmbDet_SelectionChanged checks
                // GrdMgr for null to skip calls that fire before this point.
                vm.GrdMgr = new Presentation.GridManager.GridManager(xamWebGridInf);
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                vm.GrdMgr.Grid.CellClicked += this.Grid_CellClicked;
                xamWebGridInf.InitializeRow += xamWebGridInf_InitializeRow;
               
                vm.ehCargarCuenta += this.vm_ehCargarCuenta;
                vm.ehCargarOportunidad += this.vm_ehCargarOportunidad;
                vm.ehCargarContacto += this.vm_ehCargarContacto;
               
                textBoxSearch.KeyUp += textBoxSearch_KeyUp;
                this.KeyUp += new KeyEventHandler(form_KeyUp);

                // LoadTags tells loadTags which tag list to reload: 0 here on first load, while
                // the clear buttons set 1 for the AND list and 2 for the OR list.
                vm.LoadTags = 0;
                vm.loadTags();
                vm.initGrid(PagerXamWebGrid);
                // Runs after loaded is set, because regionalizar does nothing while the flag is
                // false.
                regionalizar();
            }
            catch (Exception ex)
            {
                // Failures are handed to the view model rather than escaping the Loaded event.
                vm.InformException = ex;

            }
        }

        private void xamWebGridInf_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped; the rest pass their data to
                // getImageSource as CRMActividad, or as null if the data is another type.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    CRMActividad act = e.Row.Data as CRMActividad;
                    vm.getImageSource(act);
                }
            }
            catch (Exception exp)
            {
                vm.InformException = exp;
            }
        }

        private void textBoxSearch_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter in the search box runs the same search as the button, with a null sender and
            // null args.
            if (e.Key == Key.Enter) this.button_search_Click(null, null);
        }

        private void Grid_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {

            // A click navigates only when the hyperlink inside the cell is under the mouse. Asunto
            // opens the activity, NombreCompuestoRelacion opens its account or opportunity, and
            // NombreCompuestoContacto opens its contact.
            String key = e.Cell.Column.Key;
            if (key == "Asunto")
            {
                HyperlinkButton objHyperlink = (((e.Cell.Control.Content) as HyperlinkButton));
                if (objHyperlink.IsMouseOver) goToActividad();
            }
            else if (key == "NombreCompuestoRelacion")
            {
                HyperlinkButton obj = (e.Cell.Control.Content as HyperlinkButton);
                if (obj.IsMouseOver) goToRelacion();
            }

            if (key == "NombreCompuestoContacto")
            {
                HyperlinkButton obj = (e.Cell.Control.Content as HyperlinkButton);
                if (obj.IsMouseOver) goToContacto();
            }
        }

        #region Eventos y funciones

        private void form_KeyUp(object sender, KeyEventArgs e)
        {
            // F3 searches and F9 exports, the same as the two buttons.
            switch (e.Key)
            {
                case Key.F3: this.button_search_Click(null, null); break;
                case Key.F9: this.button_export_Click(null, null); break;
            }
        }

        /// <summary>
        /// Called by the grid manager when the page changes; it reloads with false, whereas a new
        /// search or a detail change passes true.
        /// </summary>
        private void GrdMgr_PaginationGridManager(Object sender, int PageIndex)
        {
            try
            {
                vm.load(false);
            }
            catch (Exception ex)
            {
                // Only the stack trace is shown, under a translated title.
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace, Util.Constantes.InformMessageType.Error, Util.Constantes.InformMessageButton.Ok);
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs before validation, so it still takes effect when a picker fails and the
                // search stops.
                vm.GrdMgr.BeginPagination();

                // Pickers are checked in turn. The first one that fails switches TabFiltros to the
                // index paired with it (0, 2 or 3) and ends the search without loading.
                if (!this.cdIdioma.dataOk())
                {
                    TabFiltros.SelectedIndex = 0;
                    return;
                }
                if (!this.cdCuenta.dataOk())
                {
                    TabFiltros.SelectedIndex = 2;
                    return;
                }
                if (!this.cdOportunidad.dataOk())
                {
                    TabFiltros.SelectedIndex = 2;
                    return;
                }
                if (!this.cdContacto.dataOk())
                {
                    TabFiltros.SelectedIndex = 2;
                    return;
                }
                if (!this.cdUsuario.dataOk())
                {
                    TabFiltros.SelectedIndex = 3;
                    return;
                }

                // Tag parameters are rebuilt before load(true) so the query uses the current
                // selections.
                cargarListaParametrosTags();
                vm.load(true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            vm.GrdMgr.ExportExcel();
        }

        /// <summary>
        /// Returns a pair of a numbered screen id and whether the link may be opened.
        /// </summary>
        private KeyValuePair<String, Boolean> PermisosLink(Int32 orden, String screenId)
        {
            KeyValuePair<String, Boolean> elem = new KeyValuePair<String, Boolean>();

            Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodo;
            Boolean activo = false;
            Int32 index = 0;
            String newScreenId = screenId;


            // The node is looked up by the first three characters of screenId, so a screenId
            // shorter than three characters throws. If no node matches, the default pair is
            // returned: a null key and false, so the caller opens nothing.
            if (BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue(newScreenId.Substring(0, 3), out nodo))
            {
                // The child at position orden allows the link only if its Tag equals the full
                // screenId and IsActivo is set.
                activo = (nodo.Hijos.getAt(orden).Tag != null
                                    && nodo.Hijos.getAt(orden).Tag == screenId && nodo.Hijos.getAt(orden).IsActivo);
                // Count is read and then incremented, and the old value is appended. For example,
                // "B110104" with Count 2 becomes "B1101042", and Count becomes 3, so each screen
                // opened gets a distinct id.
                index = nodo.Hijos.getAt(orden).Count++;
                newScreenId += index.ToString();
                elem = new KeyValuePair<String, Boolean>(newScreenId, activo);
            }
            return elem;
        }

        /// <summary>
        /// Acciones al clicar sobre un enlace en la acción.
        /// </summary>
        private void goToActividad()
        {

            // Slot 3 and this id select the activity permission; the numbered id is used both for
            // editExternal and as the new screen's key.
            KeyValuePair<String, Boolean> vPersonalizado = PermisosLink(3, "B110104");
            Boolean vConsultarActividad = vPersonalizado.Value;
            String newScreenId = vPersonalizado.Key;

            if (vConsultarActividad)
            {
                CRMActividad riesgo = vm.GrdMgr.GetSelectedObject() as CRMActividad;
                ucActividad = new ModuloCRM.Actividades.UcCRMActividades();
                ucActividad.editExternal(newScreenId, riesgo.TipoActividad, riesgo.IdActividad, null);
                Presentation.Util.ContenedorPantallasManager.addPantalla(ucActividad, newScreenId, Utility.Translator.Translate("Actividad"));
            }

        }

        private void goToRelacion()
        {
            // Nothing opens without an active cell. TipoRelacion picks the permission slot and the
            // edit screen; any value other than CUE or OPO opens nothing.
            if (vm.GrdMgr.Grid.ActiveCell!= null)
            {
                CRMActividad relacion = vm.SelectedObject;

                if (relacion.TipoRelacion == "CUE")
                {
                    KeyValuePair<String, Boolean> vPersonalizado = PermisosLink(1, "B110102");
                    Boolean vConsultarCuenta = vPersonalizado.Value;
                    String newScreenId = vPersonalizado.Key;

                    if (vConsultarCuenta)
                    {

                        // Account screens are opened by the selected row's IdCuenta.
                        ucCuentas = new UcCRMCuentasEdit(((CRMActividad)vm.GrdMgr.GetSelectedObject()).IdCuenta);
                        ucCuentas.edicionExterna(newScreenId);
                        Presentation.Util.ContenedorPantallasManager.addPantalla(ucCuentas, newScreenId, Utility.Translator.Translate("Cuenta"));
                    }
                }
                else if (relacion.TipoRelacion == "OPO")
                {
                    KeyValuePair<String, Boolean> vPersonalizado = PermisosLink(2, "B110103");
                    Boolean vConsultarOportunidad = vPersonalizado.Value;
                    String newScreenId = vPersonalizado.Key;

                    if (vConsultarOportunidad)
                    {

                        // The opportunity id is CodigoRelacion parsed as Int64, so non-numeric
                        // text throws FormatException, and nothing on this click path catches it.
                        ucOportunidad = new UcCRMOportunidadesEdit(Int64.Parse(((CRMActividad)vm.GrdMgr.GetSelectedObject()).CodigoRelacion));
                        ucOportunidad.edicionExterna(newScreenId);
                        Presentation.Util.ContenedorPantallasManager.addPantalla(ucOportunidad, newScreenId, Utility.Translator.Translate("Oportunidad"));
                    }
                }
            }
        }

        private void goToContacto()
        {
            KeyValuePair<String, Boolean> vPersonalizado = PermisosLink(0, "B110101");
            Boolean vConsultarContacto = vPersonalizado.Value;
            String newScreenId = vPersonalizado.Key;

            if (vConsultarContacto)
            {

                // CodigoContacto is parsed as Int64 and throws the same way on non-numeric text.
                ucContactos = new UcCRMContactosEdit(Int64.Parse(((CRMActividad)vm.GrdMgr.GetSelectedObject()).CodigoContacto));
                ucContactos.edicionExterna(newScreenId);
                Presentation.Util.ContenedorPantallasManager.addPantalla(ucContactos, newScreenId, Utility.Translator.Translate("Contacto"));
            }
        }

        /// <summary>
        /// Raised by the view model with the loaded account as sender. The account is marked
        /// Deleted and then passed to the account screen opened last, so ucCuentas must already
        /// exist when the event fires.
        /// </summary>
        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {

            CrmCuentas oCuenta = (CrmCuentas)sender;
            oCuenta.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Deleted;
            ucCuentas.CargarCuenta((CrmCuentas)sender);
        }

        /// <summary>
        /// Same pattern for opportunities; it relies on ucOportunidad having been created by
        /// goToRelacion.
        /// </summary>
        private void vm_ehCargarOportunidad(object sender, EventArgs e)
        {

            CrmOportunidades oOportunidad = (CrmOportunidades)sender;
            oOportunidad.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Deleted;
            ucOportunidad.CargarOportunidad((CrmOportunidades)sender);
        }

        /// <summary>
        /// Same pattern for contacts; it relies on ucContactos having been created by goToContacto.
        /// </summary>
        private void vm_ehCargarContacto(object sender, EventArgs e)
        {

            CrmContacto oContacto = (CrmContacto)sender;
            oContacto.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Deleted;
            ucContactos.CargarContacto((CrmContacto)sender);
        }

        #endregion

        # region IUserControlManager

        /// <summary>
        /// Reports success to the screen manager without releasing anything.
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
        /// Styling is skipped until the first Loaded event has run.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Estilos.Estilizar.recorrerControles(this.Content);
        }

        public string ScreenId { get; set; }

        #endregion

        #region Gestion pantalla

        public void cambiarAnimacionTileView()
        { }

        #endregion

        private void comboBoxTipoListado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Indexes 0 and 1 show the detail combo, and 2 and 3 show the date panel instead. Any
            // other index, such as -1 when nothing is selected, leaves visibility unchanged but
            // still reaches CargaListaDetalle.
            Int32 tipo = ((ComboBox)sender).SelectedIndex;
            switch (tipo)
            {
                case 0:
                case 1:
                    cmbDet.Visibility = Visibility.Visible;
                    spFechas.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                case 3:
                    cmbDet.Visibility = Visibility.Collapsed;
                    spFechas.Visibility = Visibility.Visible;
                    break;
            }
            vm.CargaListaDetalle(tipo);
        }

        private void cmbDet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Al inicio de la pantalla esta funcion salta y da un error en vm porque no ha sido creado.
            if (this.vm.GrdMgr != null)
            {
                // A detail change reruns the search at once, without the picker checks that
                // button_search_Click performs.
                cargarListaParametrosTags();
                vm.load(true);
            }

        }

        #region Tags

        private void comboBoxTiposActividades_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The chosen index builds a two-item filter that goes into the Tag of both code
                // pickers. Index 0 gives N with *, and indexes 1 to 3 give S with a type code. Any
                // other index leaves the fresh two-item array with both items null.
                Int32 tipoElegido;

                // Si se va a cambiar la opción selecionada, reiniciamos el código si se ha seleccionado alguno antes.
                ucCodeDescriptionTipo.clear();
                ucCodeDescriptionMotivoCompletado.clear();
                vm.IdActividadTipo = 0;
                vm.IdMotivoCompletado = 0;

                object[] listaNueva = null;
                listaNueva = new object[2];
                tipoElegido = ((ComboBox)sender).SelectedIndex;


                if (tipoElegido == 0)
                {
                    listaNueva = new object[2];
                    listaNueva[0] = "N";
                    listaNueva[1] = "*";


                }
                if (tipoElegido == 1)
                {
                    listaNueva = new object[2];
                    listaNueva[0] = "S";
                    listaNueva[1] = "TAR";
                }
                if (tipoElegido == 2)
                {
                    listaNueva = new object[2];
                    listaNueva[0] = "S";
                    listaNueva[1] = "LLA";
                }
                if (tipoElegido == 3)
                {
                    listaNueva = new object[2];
                    listaNueva[0] = "S";
                    listaNueva[1] = "EVE";
                }

                ucCodeDescriptionTipo.Tag = listaNueva;
                ucCodeDescriptionMotivoCompletado.Tag = listaNueva;
                ucCodeDescriptionTipo.Focus();
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }

        }

        /// <summary>
        /// Builds vm.ListaParametrosTags. The list is empty when no tag is selected in either
        /// combo. Otherwise it holds six strings in order: CRMACTIVITY, 1, the AND count, the OR
        /// count, the comma-joined AND ids and the comma-joined OR ids. For example, AND ids 4 and
        /// 9 with no OR tag give CRMACTIVITY, 1, 2, 0, "4,9", "".
        /// </summary>
        private void cargarListaParametrosTags()
        {

            // An empty picker code also resets the matching id to 0, so an erased code does not
            // keep an old id in the filter.
            if (this.ucCodeDescriptionTipo.SelectedCode.Equals(string.Empty)) this.vm.IdActividadTipo = 0;
            if (this.ucCodeDescriptionMotivoCompletado.SelectedCode.Equals(string.Empty)) this.vm.IdMotivoCompletado = 0;

            vm.ListaParametrosTags = new List<string>();
            String lista = string.Empty;
            String lista2 = string.Empty;
            Boolean first = true;

            if (this.comboEtiquetasAND.SelectedItems.Count > 0 || this.comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("CRMACTIVITY");

                // Parámetro para identificar que debe ser llamada a la función correspondiente
                vm.ListaParametrosTags.Add("1");

                // Parámetros para las operaciones de los SQL
                vm.ListaParametrosTags.Add(this.comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(this.comboEtiquetasOR.SelectedItems.Count.ToString());

                // LISTA DE ID

                if (this.comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= this.comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // Items are cast to KeyValuePair<Int64, String>, so the combos must hold
                        // such pairs. The loop counts from 1 and reads index i - 1.
                        KeyValuePair<Int64, String> selectedTag = (KeyValuePair<Int64, String>)this.comboEtiquetasAND.SelectedItems[i - 1];
                        if (first == true)
                        {
                            lista = selectedTag.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            lista = lista + "," + selectedTag.Key.ToString();
                        }
                    }
                }

                // Added even when no AND tag is chosen, so the position of each following
                // parameter stays fixed.
                vm.ListaParametrosTags.Add(lista);
                if (this.comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Reset so the OR list starts without a leading comma after the AND loop has
                    // cleared the flag.
                    first = true;

                    for (int i = 1; i <= this.comboEtiquetasOR.SelectedItems.Count; i++)
                    {

                        KeyValuePair<Int64, String> selectedTag = (KeyValuePair<Int64, String>)this.comboEtiquetasOR.SelectedItems[i - 1];
                        if (first == true)
                        {
                            lista2 = selectedTag.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            lista2 = lista2 + "," + selectedTag.Key.ToString();
                        }

                    }
                }
                // Added even when empty, so the list always has six entries once any tag is
                // selected.
                vm.ListaParametrosTags.Add(lista2);
            }
        }

        #endregion
        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the AND selections reloads only the AND list; any exception here is
                // swallowed.
                this.comboEtiquetasAND.SelectedItems.Clear();

                // Indicamos cual se ha de recargar
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception ex) { }
        }

        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the OR selections reloads only the OR list; any exception here is
                // swallowed.
                this.comboEtiquetasOR.SelectedItems.Clear();

                // Indicamos cual se ha de recargar
                vm.LoadTags = 2;
                vm.loadTags();
            }
            catch (Exception ex) { }
        }
    }
}
