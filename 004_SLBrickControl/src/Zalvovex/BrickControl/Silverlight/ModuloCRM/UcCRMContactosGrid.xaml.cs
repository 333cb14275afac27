/*
 * Shows CRM contacts in a paged grid with a search box, a state combo and two tag filter combos,
 * one for AND tags and one for OR tags. The constructor builds the view model and grid manager and
 * wires their events. The Loaded handler does one-time setup and subscribes the state combo last.
 * Searches first rebuild the tag parameter list from the combos, then ask the view model to reload
 * with true; pager changes reload with false. Opening, creating and overlay display are handed to
 * the host through public events. The account link opens an account editor kept in a field, which
 * the view model's ehCargarCuenta event later fills.
 */
using Infragistics.Controls.Grids;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Interactions;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using SolnoRen;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.CustomControls;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMContactosGrid : UserControl, IUserControlManager
    {

        /// <summary>
        /// Taken from the XAML resource "ViewModel"; every handler reads and drives the screen
        /// through this instance.
        /// </summary>
        CRMContactosGridViewModel vm;
        /// <summary>
        /// Set by goToCuenta and read by vm_ehCargarCuenta; it stays null until an account link has
        /// been followed.
        /// </summary>
        UcCRMCuentasEdit ucCuentas;
        /// <summary>
        /// Guards the one-time setup in UserControl_Loaded, because Loaded can be raised again when
        /// the control is re-added to the visual tree; regionalizar also checks it.
        /// </summary>
        bool loaded;

        public string ScreenId { get; set; }

        #region Constructor
        public UcCRMContactosGrid(string screenId)
        {
            try
            {
                InitializeComponent();

                ScreenId = screenId;

                // With "as", a missing or wrongly typed resource leaves vm null, and the next line
                // throws; the catch below shows that as an error box.
                vm = Resources["ViewModel"] as CRMContactosGridViewModel;
                vm.init(Dispatcher);

                // The grid manager has to exist before the subscriptions below and before
                // initGrid, which all reach it through vm.GrdMgr.
                vm.GrdMgr = new GridManager(xamWebGridCRMContactos);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                // Row deletion sets IsBusy true, and GrdMgr_ConfirmDone clears it again.
                vm.GrdMgr.BeforeRowsDeleted += new GridManager.BeforeRowsDeleteEventHandler(GrdMgr_BeforeRowsDeleted);
                vm.GrdMgr.Grid.CellClicked += GrdMgr_CellClicked;
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);

                // Binds the pager control to the grid setup in the view model.
                vm.initGrid(xamWebGridPager);

                textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);
                vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
                loaded = false;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                sm.Show();
            }
        }

        /// <summary>
        /// These events are invoked without a null check, so the host must subscribe before the
        /// user can edit, create or double-click; otherwise the invoking handler's catch shows the
        /// exception message.
        /// </summary>
        public event EventHandler ehBotonNuevoContacto,
                                  ehCargarContacto,
                                  ehMostrarFondo;
        #endregion Constructor

        #region Eventos

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                // LoadTags picks which load loadTags performs: 0 at first load, 1 after the AND
                // combo is cleared, 2 after the OR combo is cleared.
                vm.LoadTags = 0;
                vm.loadTags();

                loaded = true;

                // Added after the loaded guard, so the screen-level shortcut handler is attached
                // only once.
                KeyUp += new KeyEventHandler(UcContactosGrid_KeyUp);

                //Regionalizar el contenido de la aplicación	
                regionalizar();

                // Obtener funciones de ayuda en video y configurar el tooltip
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    // This is the same ScreenId lookup that buttonAyuda_Click uses, so the tooltip
                    // matches whether the help button will open a video.
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }


                // Cargar datos al abrir la pantalla en función del valor del campo de Config. Usuario:
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    // When the user setting is off, the grid stays empty until a search, a state
                    // change or a pager change.
                    vm.loadContactos(true);
                }
                // Subscribed here, after the guarded setup, so it is attached once and no
                // selection change before this point triggers a reload.
                cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                sm.Show();
            }
        }

        void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Rebuilds the tag parameters so that a state change also filters by the current tag
            // selections.
            cargarListaParametrosTags();
            vm.loadContactos(true);
        }

        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the same path as the search button; the null arguments are fine because
            // buttonSearch_Click does not read them.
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

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // The page index argument is unused; this reloads with false, whereas searches and
            // state changes pass true.
            vm.loadContactos(false);
        }

        void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                ehMostrarFondo(sender, e);
                // The host's ehCargarContacto delegate is passed to the view model, which decides
                // when to raise it.
                vm.CargarContacto(ehCargarContacto);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                sm.Show();
            }
        }

        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            //Vista de datos: Columna con los campos Nombre y Apellidos del Contacto
            if (e.Cell.Column.Key == "NombreCompuesto")
            {
                // A click anywhere in the cell raises CellClicked, so the IsMouseOver test limits
                // the action to clicks on the hyperlink itself.
                var cellButton = ((e.Cell.Control).Content as HyperlinkButton);
                if (cellButton.IsMouseOver)
                {
                    // Goes through the edit button path, which warns when no contact is selected.
                    buttonEditar_Click(this, null);
                }
            }

            if (e.Cell.Column.Key == "NombreCuentaUnica")
            {
                var cellButton = ((e.Cell.Control).Content as HyperlinkButton);
                if (cellButton.IsMouseOver)
                {
                    goToCuenta();
                }
            }
        }

        private void UcContactosGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Each shortcut calls the matching button handler with null arguments, so it behaves
            // exactly like a click.
            switch (e.Key)
            {
                // Editar
                case Key.F2:
                    buttonEditar_Click(null, null);
                    break;
                // Buscar
                case Key.F3:
                    buttonSearch_Click(null, null);
                    break;
                // Nuevo
                case Key.F4:
                    buttonNueva_Click(null, null);
                    break;
                // Eliminar
                case Key.F7:
                    buttonEliminar_Click(null, null);
                    break;
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            cargarListaParametrosTags();
            vm.loadContactos(true);
        }

        /// <summary>
        /// Leaves ListaParametrosTags empty when neither tag combo has a selection; otherwise it
        /// always holds six entries. Example: AND keys 5 and 9 with no OR tags gives "CRMCONTACT",
        /// "1", "2", "0", "5,9", "".
        /// </summary>
        private void cargarListaParametrosTags()
        {
            vm.ListaParametrosTags = new List<string>();
            string strAND = string.Empty;
            string strOR = string.Empty;

            // Shared by both loops and reset to true before the OR loop, so each list starts
            // without a leading comma.
            bool first = true;
            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("CRMCONTACT");
                vm.ListaParametrosTags.Add("1");
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());
                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // The loop counts from 1 and indexes with i - 1. Each selected item must
                        // be a KeyValuePair<long, string>, or the cast throws.
                        KeyValuePair<long, string> tag = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];
                        if (first)
                        {
                            strAND = tag.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            strAND = strAND + "," + tag.Key.ToString();
                        }
                    }
                }
                // Added even when empty so that the OR keys always stay at the last position.
                vm.ListaParametrosTags.Add(strAND);

                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    first = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> tag = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];
                        if (first)
                        {
                            strOR = tag.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            strOR = strOR + "," + tag.Key.ToString();
                        }
                    }
                }
                vm.ListaParametrosTags.Add(strOR);
            }
        }

        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selection is cleared first, then the tags are reloaded with mode 1; mode 2
                // is used for the OR combo below.
                comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                sm.Show();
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
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                sm.Show();
            }
        }

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Se lanza el evento OVERLAY
                ehBotonNuevoContacto(sender, e);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                sm.Show();
            }
        }

        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Editing needs a selected contact; without one a translated warning is shown and
                // no event is raised.
                if (vm.CRMContactoBCtlSelected != null)
                {
                    // Se lanza el evento OVERLAY
                    ehMostrarFondo(sender, e);
                    vm.CargarContacto(ehCargarContacto);
                }
                else
                {
                    ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay un contacto seleccionado."), InformMessageType.Warning, InformMessageButton.Ok);
                    sm.Show();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                sm.Show();
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Deletion is left to the view model; the grid manager's BeforeRowsDeleted and
                // ConfirmDone handlers above toggle the busy flag.
                vm.EliminarContacto();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                sm.Show();
            }
        }

        /// <summary>
        /// Lets the host pass back a saved contact and its action string so the view model can
        /// update the list.
        /// </summary>
        public void ActualizarListado(CrmContacto objCRMContactoBCtl, string accion)
        {
            vm.ActualizarListado(objCRMContactoBCtl, accion);
        }

        /// <summary>
        /// Returns a default pair, with a null key and false, when the first three characters of
        /// screenId are not a key in UserInfo.Pantallas. Otherwise it returns the screen id with a
        /// number appended, and the flag is true only if the child node at orden is tagged with
        /// screenId and is active.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> objPermiso = new KeyValuePair<string, bool>();

            if (UserInfo.Pantallas.ContainsKey(screenId.Substring(0, 3)))
            {

                bool permiso = false;
                int permisoRepetido = 0;
                string screenIdFinal = screenId;

                NodoInfoBCtl nodoPrincipalPantallas;
                // A screenId shorter than three characters would make Substring throw; the caller
                // passes "B110102", so the lookup key is "B11".
                UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodoPrincipalPantallas);

                // 1. Comprobamos si el ScreenId de ese addOn es el adecuado y el AddOn está activo para el usuario
                permiso = (nodoPrincipalPantallas.Hijos.getAt(orden).Tag != null && nodoPrincipalPantallas.Hijos.getAt(orden).Tag == screenIdFinal && nodoPrincipalPantallas.Hijos.getAt(orden).IsActivo);

                // 2. Verificar si ha lanzado anteriormente esta ventana
                permisoRepetido = nodoPrincipalPantallas.Hijos.getAt(orden).Count++;

                // Cuando haya más de una pestaña de Contacto salen dos iconos en la pantalla y hay que añadir un número en el ScreenId
                // para distinguirlos. El número se agrega sólo si ya se ha lanzado esta ventana anteriormente y no es la primera vez
                screenIdFinal += permisoRepetido.ToString();

                objPermiso = new KeyValuePair<string, bool>(screenIdFinal, permiso);
            }

            return objPermiso;
        }

        private void goToCuenta()
        {
            // Child position 1 under the "B11" node must carry the tag "B110102" for the account
            // link to work.
            KeyValuePair<string, bool> objPermiso = PermisosLink(1, "B110102");
            bool permiso = objPermiso.Value;
            string screenId = objPermiso.Key;

            if (permiso)
            {
                // Uses the grid's selected contact, cast to CrmContacto, for its active account
                // id; the editor is kept in ucCuentas so vm_ehCargarCuenta can fill it later.
                ucCuentas = new UcCRMCuentasEdit(((CrmContacto)vm.GrdMgr.GetSelectedObject()).IdCuentaActiva);
                ucCuentas.edicionExterna(screenId);
                // The numbered id from PermisosLink is used both for the editor and as the tab
                // key, so repeated links open separate tabs.
                ContenedorPantallasManager.addPantalla(ucCuentas, screenId, Utility.Translator.Translate("Cuenta"));
            }
        }

        void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // The view model raises this event with the loaded account as sender, and its state is
            // set to Unchanged before the editor receives it.
            CrmCuentas objCuentabCtl = (CrmCuentas)sender;
            objCuentabCtl.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
            // Depends on goToCuenta having created ucCuentas; the last editor opened receives the
            // account.
            ucCuentas.CargarCuenta(objCuentabCtl);
        }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton hpb = new ZalvovexHyperlinkButton();
                    // An invalid URL makes the Uri constructor throw; unlike the other handlers,
                    // the catch reports it as a warning.
                    hpb.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    hpb.TargetName = "_blank";
                    // Navigation goes through the hyperlink button with target "_blank", which
                    // opens the video in a new browser window.
                    hpb.OnClickPublic();
                }
            }
            catch (System.Exception ex)
            {
                ChWinZalvovexMessageBox sm = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Warning, InformMessageButton.Ok);
                sm.Show();
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Has no body; calling it does nothing.
        /// </summary>
        public void cambiarAnimacionTileView()
        {

        }

        /// <summary>
        /// Releases nothing and always reports success; the event subscriptions made by the
        /// constructor and Loaded stay in place.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }
        #endregion

        #region Funciones Auxiliares
        /// <summary>
        /// Does nothing before the first Loaded; UserControl_Loaded calls it right after setting
        /// loaded, so the styling walk over Content runs at that point.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }
        #endregion

    }
}
