/*
 * Lists CRM activities in a paged grid and turns user actions into view-model calls or outward
 * events. The constructor takes the view model from the control's resources and applies the
 * initial list-type filter; the first Loaded creates the grid manager, wires grid and view-model
 * events, builds the New menu and then either loads data or shows an empty grid. Searches rebuild
 * the tag filter with cargarListaParametrosTags before asking the view model to reload, and
 * deletion goes through the view model and the grid manager's mark-then-confirm events. Creating
 * and editing activities is left to subscribers of the public events, while related accounts and
 * opportunities open in editors added to the screen container.
 */
using System;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core;
using Infragistics.Controls.Menus;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using SlBrickControl.Imagenes;
using Utility;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using System.Collections.Generic;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public partial class UcCRMActividadesList : UserControl, IUserControlManager
    {
        /// <summary>
        /// Account editor opened by goToRelacion; kept in a field so ViewModel_ehCargarCuenta can
        /// later hand it the account data loaded by the view model.
        /// </summary>
        private UcCRMCuentasEdit ucCuentas;
        /// <summary>
        /// Opportunity editor opened by goToRelacion; ViewModel_ehCargarOportunidad fills it once
        /// the view model raises ehCargarOportunidad.
        /// </summary>
        private UcCRMOportunidadesEdit ucOportunidad;
        /// <summary>
        /// View model declared as the "ViewModel" resource in XAML; it owns the grid manager, the
        /// filters and every load and delete operation this control triggers.
        /// </summary>
        private CRMActividadesListViewModel vm;
        /// <summary>
        /// Guards UserControl_Loaded so its one-time setup runs once even if Loaded fires again,
        /// and lets regionalizar skip styling before that setup has happened.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Evento realizado al hacer doble click sobre una fila de la grid
        /// </summary>
        public event EventHandler<GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;
        /// <summary>
        /// Evento realizado al hacer click sobre una opción del botón nueva.
        /// Envía como sender el código del tipo de actividad a crear
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonNuevaClickEvent;
        /// <summary>
        /// Evento realizado al hacer click sobre el botón editar
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonEditClickEvent;

        /// <summary>
        /// Propiedad que devuelve la actividad seleccionada en la grid
        /// </summary>
        public CRMActividad SelectedCRMActividad
        {
            // Returns null when nothing is selected or the selected row is not a CRMActividad; it
            // can only be read after UserControl_Loaded has created vm.GrdMgr.
            get { return vm.GrdMgr.GetSelectedObject() as CRMActividad; }
        }

        /// <summary>
        /// Clase que controla la lista de actividades
        /// </summary>
        /// <param name="screenId"></param>
        public UcCRMActividadesList(string screenId)
        {
            // InitializeComponent must run first, because the view-model resource and the combo
            // boxes used below are created by it.
            InitializeComponent();
            ScreenId = screenId;
            vm = (CRMActividadesListViewModel)this.Resources["ViewModel"];
            // The screen id is assigned before init so the view model receives it together with
            // the dispatcher.
            vm.init(Dispatcher, ScreenId);
            comboBoxTipoListado.SelectionChanged += new SelectionChangedEventHandler(comboBoxTipoListado_SelectionChanged);
            comboBoxTiposActividades.SelectionChanged += new SelectionChangedEventHandler(comboBoxTiposActividades_SelectionChanged);
            // Invoked by hand with the combo as sender so the initial selection sets
            // cmbDet/spFechas visibility and the detail list before the user changes anything; the
            // handler only reads the sender, so null event args are enough.
            comboBoxTipoListado_SelectionChanged(comboBoxTipoListado, null);
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can be raised again when the control is put back into the visual tree;
                // returning here keeps the handlers below from being attached twice.
                if (loaded) return;
                loaded = true;
                // LoadTags 0 is the value used on first load, while the clear buttons use 1 and 2
                // before calling loadTags.
                vm.LoadTags = 0;
                vm.loadTags();
                // Runs after loaded is set to true, because regionalizar does nothing while loaded
                // is false.
                this.regionalizar();
                // The tutorial flag and tooltip depend only on whether UserInfo.FuncionesVideos
                // has an entry for this screen; buttonAyuda_Click repeats the same check before
                // opening the video.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                // The grid manager is only created here, so members that touch vm.GrdMgr
                // (SelectedCRMActividad, editing, relation links) work only after the first
                // Loaded.
                vm.GrdMgr = new GridManager(xamGridActividades);
                vm.GrdMgr.PagerXamWebGrid = xamWebGridPager;
                vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
                // Each page change reloads through loadActividades(false), while filter changes
                // call it with true.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                vm.GrdMgr.AfterRowsMarkedForDeletion += GrdMgr_AfterRowsMarkedForDeletion;

                vm.GrdMgr.Grid.CellClicked += new EventHandler<Infragistics.Controls.Grids.CellClickedEventArgs>(GrdMgr_CellClicked);
                vm.GrdMgr.Grid.KeyDown += new KeyEventHandler(xamGridActividades_KeyDown);
                vm.GrdMgr.Grid.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(xamGridActividades_InitializeRow);

                // These view-model events deliver the loaded account or opportunity to the editors
                // that goToRelacion opens.
                vm.ehCargarCuenta += ViewModel_ehCargarCuenta;
                vm.ehCargarOportunidad += ViewModel_ehCargarOportunidad;

                crearMenuContextualNuevaActividad();
                vm.initGrid();
                // When the user's CargarDatosGrid setting is not true the grid starts empty and
                // data appears only after a search or a filter change.
                if (UserInfo.CurrentUser.CargarDatosGrid == true)
                {
                    cargarListaParametrosTags();
                    vm.loadActividades(true);
                }
                else
                {
                    vm.loadEmpty();
                }
                // Subscribed last, so changes that the constructor's CargaListaDetalle call made
                // to cmbDet cannot start a load before the grid manager exists.
                cmbDet.SelectionChanged += new SelectionChangedEventHandler(cmbDet_SelectionChanged);
            }
            catch (Exception ex)
            {
                // Failures are passed to the view model through InformException instead of
                // propagating out of the event handler.
                vm.InformException = ex;
            }
        }
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Keyboard shortcuts: F2 edits the selected activity, F3 searches and F7 deletes;
                // other keys are ignored. The click handlers are called with null arguments.
                switch (e.Key)
                {
                    case Key.F2://Editar
                        buttonEditar_Click(null, null);
                        break;
                    case Key.F3://Buscar
                        buttonSearch_Click(null, null);
                        break;
                    case Key.F7://Eliminar
                        buttonEliminar_Click(null, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void textBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Enter starts a search; the tag filter is rebuilt first so the reload uses
                // the current tag selection.
                if (e.Key == Key.Enter)
                {
                    cargarListaParametrosTags();
                    vm.reloadActividades();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            cargarListaParametrosTags();
            vm.reloadActividades();
        }

        /// <summary>
        /// Carga la lista de etiquetas AND y OR en la lista ListaParametrosTags. Además también carga los datos de los ucCodedescription
        /// </summary>
        private void cargarListaParametrosTags()
        {
            // An empty activity-type code resets the type filter to 0; a non-empty code leaves
            // IdActividadTipo as the view model already has it.
            if (ucCodeDescriptionTipo.SelectedCode.Equals(string.Empty))
            { vm.IdActividadTipo = 0; }

            // A new list is created on each call, so with no tags selected the list stays empty.
            // With AND tags keyed 5 and 9 and no OR tags it becomes "CRMACTIVITY", "1", "2", "0",
            // "5,9", "" in that order.
            vm.ListaParametrosTags = new List<string>();
            string ids = string.Empty;
            string idsOR = string.Empty;
            bool first = true;
            // When at least one tag is chosen, six entries are always added: the fixed
            // "CRMACTIVITY" and "1", the AND and OR counts, then the AND and OR id lists, either
            // of which may be empty.
            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("CRMACTIVITY");
                vm.ListaParametrosTags.Add("1");
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());
                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    // The loop runs from 1 to Count and reads index i - 1, so it visits every
                    // selected item; the first flag keeps a leading comma out of the joined ids.
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // Selected items are cast to KeyValuePair<long, string>; only the long key
                        // goes into the id list.
                        KeyValuePair<long, string> pair = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];
                        if (first)
                        {
                            ids = pair.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            ids = ids + "," + pair.Key.ToString();
                        }
                    }
                }
                vm.ListaParametrosTags.Add(ids);
                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // The first flag is reset because the AND loop has already set it to false.
                    first = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> pair = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];
                        if (first)
                        {
                            idsOR = pair.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            idsOR = idsOR + "," + pair.Key.ToString();
                        }
                    }
                }
                vm.ListaParametrosTags.Add(idsOR);
            }
        }
        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the selection and reloading the tags with LoadTags 1 affects only the
                // AND combo; the OR button does the same for its combo with 2. Any exception here
                // is discarded without being reported.
                comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception) { }
        }

        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasOR.SelectedItems.Clear();
                vm.LoadTags = 2;
                vm.loadTags();
            }
            catch (Exception) { }
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // The page index argument is not used; loadActividades(false) is asked for the
                // rows of the page.
                vm.loadActividades(false);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void xamGridActividades_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped, so getImageSource is only called
                // for rows holding an activity.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    CRMActividad actividad = e.Row.Data as CRMActividad;
                    vm.getImageSource(actividad);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento de click sobre la grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Only the Asunto and AsuntoRelacion columns react, and only while the mouse is
                // over the hyperlink inside the cell; a click elsewhere in the cell just selects
                // it.
                if (e.Cell.Column.Key == "Asunto")
                {
                    if (((e.Cell.Control.Content as HyperlinkButton))
                          .IsMouseOver == true)
                    {
                        // Asunto links go through the same edit path as the Edit button and F2.
                        this.buttonEditar_Click(this, null);
                    }
                }
                else if (e.Cell.Column.Key == "AsuntoRelacion")
                {
                    if (((e.Cell.Control.Content as HyperlinkButton))
                          .IsMouseOver == true)
                    {
                        // AsuntoRelacion links open the related account or opportunity screen.
                        this.goToRelacion();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Uso de la información del combobox para definir que información se cargará en el grid de actividades.
        /// Según la opción seleccionada se muestra el combobox cmbDet o el panel spFechas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxTipoListado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                int index = ((ComboBox)sender).SelectedIndex;
                // Indexes 0 and 1 show the detail combo and 2 and 3 the date panel; any other
                // index, such as -1 with no selection, leaves visibility as it was but still
                // passes the index to CargaListaDetalle.
                if (index == 0 || index == 1)
                {
                    cmbDet.Visibility = Visibility.Visible;
                    spFechas.Visibility = Visibility.Collapsed;
                }
                if (index == 2 || index == 3)
                {
                    cmbDet.Visibility = Visibility.Collapsed;
                    spFechas.Visibility = Visibility.Visible;
                }
                vm.CargaListaDetalle(index);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void cmbDet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                cargarListaParametrosTags();
                vm.loadActividades(true);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método que prepara el filtro del tipo de actividad según la opción seleccionada. Por defecto admite todos.
        /// </summary>
        /// <param name="sender">ComboBox</param>
        /// <param name="e">SelectionChangedEventArgs</param>
        private void comboBoxTiposActividades_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Changing the activity kind clears the chosen type and its filter, since a type
                // picked for the previous kind may not apply.
                ucCodeDescriptionTipo.clear();
                vm.IdActividadTipo = 0;

                // The two-element array set as the Tag of ucCodeDescriptionTipo carries the
                // argument pair that control uses: "N" and "*" for index 0, otherwise "S" with the
                // same codes TAR, LLA and EVE that name the New menu items.
                object[] argumentos = null;
                argumentos = new object[2];

                int index = ((ComboBox)sender).SelectedIndex;
                if (index == 0)
                {
                    argumentos[0] = "N";
                    argumentos[1] = "*";
                }
                if (index == 1)
                {
                    argumentos[0] = "S";
                    argumentos[1] = "TAR";
                }
                if (index == 2)
                {
                    argumentos[0] = "S";
                    argumentos[1] = "LLA";
                }
                if (index == 3)
                {
                    argumentos[0] = "S";
                    argumentos[1] = "EVE";
                }

                ucCodeDescriptionTipo.Tag = argumentos;
                // Focus is moved to the type selector so the user can pick a type for the new kind
                // straight away.
                ucCodeDescriptionTipo.Focus();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método que crea el menú contextual como del menú de Nueva actividad
        /// </summary>
        private void crearMenuContextualNuevaActividad()
        {
            // The menu opens on a plain left click on buttonNueva, with no modifier key.
            Infragistics.Controls.Menus.ContextMenuManager menuManager = new Infragistics.Controls.Menus.ContextMenuManager();
            menuManager.OpenMode = Infragistics.Controls.Menus.OpenMode.LeftClick;
            menuManager.ModifierKeys = System.Windows.Input.ModifierKeys.None;
            Infragistics.Controls.Menus.ContextMenuService.SetManager(buttonNueva, menuManager);

            Infragistics.Controls.Menus.XamContextMenu contextMenu = new Infragistics.Controls.Menus.XamContextMenu();
            menuManager.ContextMenu = contextMenu;

            Infragistics.Controls.Menus.XamMenuItem item;

            // Each item's Name is the activity-type code that xamMenuItem_Click passes on as the
            // event sender.
            item = new Infragistics.Controls.Menus.XamMenuItem { Header = Translator.Translate("Tarea"), Name = "TAR", Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Task.png") };
            item.Click += new EventHandler(xamMenuItem_Click);
            contextMenu.Items.Add(item);

            item = new Infragistics.Controls.Menus.XamMenuItem { Header = Translator.Translate("Llamado"), Name = "LLA", Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Call.png") };
            item.Click += new EventHandler(xamMenuItem_Click);
            contextMenu.Items.Add(item);

            item = new Infragistics.Controls.Menus.XamMenuItem { Header = Translator.Translate("Evento"), Name = "EVE", Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Event.png") };
            item.Click += new EventHandler(xamMenuItem_Click);
            contextMenu.Items.Add(item);
        }

        /// <summary>
        /// Elemento del menú contextual que se clicka
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void xamMenuItem_Click(object sender, EventArgs e)
        {
            Infragistics.Controls.Menus.XamMenuItem item = sender as Infragistics.Controls.Menus.XamMenuItem;

            // Subscribers receive the type code (for example "TAR") as sender and null event args;
            // nothing happens when no one subscribes.
            if (item != null && ButtonNuevaClickEvent != null)
                ButtonNuevaClickEvent(item.Name, (RoutedEventArgs)null);
        }

        /// <summary>
        /// Ejecución del click sobre el botón de editar
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            // Subscribers get the selected activity's TipoActividad as sender; without a selection
            // or a subscriber the click does nothing.
            if (ButtonEditClickEvent != null && SelectedCRMActividad != null)
                ButtonEditClickEvent(SelectedCRMActividad.TipoActividad, e);
        }

        /// <summary>
        /// Ejecución del doble click sobre la grid
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // Same pattern as editing: the sender is the selected activity's type and the grid
            // manager's double-click args are passed unchanged.
            if (CellDoubleClickEvent != null && SelectedCRMActividad != null)
                CellDoubleClickEvent(SelectedCRMActividad.TipoActividad, e);
        }

        /// <summary>
        /// Click sobre el botón de eliminar
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            // Starts deletion through the view model; the grid manager then raises
            // AfterRowsMarkedForDeletion and ConfirmDone to finish it.
            vm.borrarActividades();
        }

        /// <summary>
        /// KeyDown sobre la grid
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void xamGridActividades_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Delete on the grid takes the same path as the Eliminar button and F7.
            if (e.Key == System.Windows.Input.Key.Delete)
            {
                vm.borrarActividades();
            }
        }

        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            // Once rows are marked for deletion the view model is asked to confirm and carry out
            // the delete.
            vm.confirmarBorradoActividades();
        }

        /// <summary>
        /// Lets the screen that edits an activity remove it from this list after it has been
        /// deleted there.
        /// </summary>
        public void borrarActividadDeListado(CRMActividad cRMActividad)
        {
            vm.borrarActividadDeListado(cRMActividad);
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // ConfirmDone ends the delete sequence, so the busy indicator is turned off here.
            vm.IsBusy = false;
        }

        /// <summary>
        /// Lets an editing screen push a saved activity back into this list through the view model.
        /// </summary>
        public void actualizarListado(CRMActividad cRMActividad)
        {
            vm.actualizarListado(cRMActividad);
        }

        /// <summary>
        /// Looks up the screen group by the first three characters of screenId and checks the child
        /// at position orden. For "B110102" it looks up "B11"; if that child's Tag equals
        /// "B110102", it is active and its Count is 4, the result is ("B1101024", true) and Count
        /// becomes 5. Without the group the default pair (null, false) is returned.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> valor = new KeyValuePair<string, bool>();
            NodoInfoBCtl hijo;
            bool activo = false;
            int count = 0;
            string denom = screenId;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out hijo))
            {
                activo = hijo.Hijos.getAt(orden).Tag != null && hijo.Hijos.getAt(orden).Tag == screenId && hijo.Hijos.getAt(orden).IsActivo;
                // The post-increment returns the current Count for the name and leaves the counter
                // one higher, so each call produces a different screen name.
                count = hijo.Hijos.getAt(orden).Count++;

                denom += count;

                valor = new KeyValuePair<string, bool>(denom, activo);
            }
            return valor;
        }

        private void goToRelacion()
        {
            // Nothing happens without an active cell, as when the grid has no focus.
            if (vm.GrdMgr.Grid.ActiveCell != null)
            {
                CRMActividad actividad = (CRMActividad)vm.SelectedObject;
                // Only CUE (account) and OPO (opportunity) relations open a screen, and only when
                // PermisosLink reports the linked screen as active; other relation types are
                // ignored.
                if (actividad.TipoRelacion == "CUE")
                {
                    KeyValuePair<string, bool> pair = PermisosLink(1, "B110102");
                    bool activo = pair.Value;
                    string denom = pair.Key;
                    {
                        if (activo)
                        {
                            // The editor is created with the related id, switched to external
                            // editing under the generated name and added as a new screen; its data
                            // arrives later through ehCargarCuenta.
                            ucCuentas = new UcCRMCuentasEdit(((CRMActividad)vm.GrdMgr.GetSelectedObject()).IdCuenta);
                            ucCuentas.edicionExterna(denom);
                            ContenedorPantallasManager.addPantalla(ucCuentas, denom, Translator.Translate("Cuenta"));
                        }

                    }
                }
                else if (actividad.TipoRelacion == "OPO")
                {
                    KeyValuePair<string, bool> pair = PermisosLink(2, "B110103");
                    bool activo = pair.Value;
                    string denom = pair.Key;
                    {
                        if (activo)
                        {
                            // Same flow as for accounts, using the opportunity id and
                            // ehCargarOportunidad.
                            ucOportunidad = new UcCRMOportunidadesEdit(((CRMActividad)vm.GrdMgr.GetSelectedObject()).IdOportunidad);
                            ucOportunidad.edicionExterna(denom);
                            ContenedorPantallasManager.addPantalla(ucOportunidad, denom, Translator.Translate("Oportunidad"));
                        }
                    }
                }
            }
        }

        private void ViewModel_ehCargarCuenta(object sender, EventArgs e)
        {
            // The view model sends the loaded account as the event sender; it is marked Unchanged
            // before being handed to the editor opened by goToRelacion.
            CrmCuentas cuenta = (CrmCuentas)sender;
            cuenta.PersistenceState = PersistenceStateEnum.Unchanged;
            ucCuentas.CargarCuenta(cuenta);
        }

        private void ViewModel_ehCargarOportunidad(object sender, EventArgs e)
        {
            // The loaded opportunity arrives as the sender and is passed to the editor stored in
            // ucOportunidad, with its persistence state left as it is.
            CrmOportunidades oportunidad = (CrmOportunidades)sender;
            ucOportunidad.CargarOportunidad(oportunidad);
        }

        /// <summary>
        /// Manejador del botón de Ayuda: si existe un vídeo tutorial asociado a esta pantalla (por su ScreenId en el diccionario)
        /// se abre en una nueva ventana. Si no existe, no hacemos nada.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An invalid address makes the Uri constructor throw, and the catch below reports
                // that through the view model.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                    new ZalvovexHyperlinkButton() { NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]), TargetName = "_blank" }.OnClickPublic();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Returns true without releasing anything; the event subscriptions made in
        /// UserControl_Loaded stay attached.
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
        /// Applies the shared styles to every control in Content, but only once the first Loaded
        /// has run.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Estilizar.recorrerControles(Content);
        }

        /// <summary>
        /// Set by the constructor and used both to initialise the view model and to look up this
        /// screen's tutorial video.
        /// </summary>
        public string ScreenId { get; set; }
    }
}
