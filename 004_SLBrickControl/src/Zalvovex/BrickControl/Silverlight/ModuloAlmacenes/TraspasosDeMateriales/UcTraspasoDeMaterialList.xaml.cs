/*
 * Lists material transfers in a paged grid and lets the user filter them by origin, destination
 * and article family. The view model comes from the XAML resources and is initialised in the
 * constructor, while grid wiring and event hooks happen once, on the first Loaded. Picking an
 * origin or destination kind in either combo box opens a child window. That window's accept
 * handler passes the chosen entity to the view model with "filtro_origen" or "filtro_destino", and
 * any other kind clears that side's filter. New and edit requests are raised as events for the
 * host, and deletion runs through the grid manager's mark-then-confirm cycle.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Util;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Auxiliares;
using Orathor = Zalvovex.Renrerix;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    public partial class UcTraspasoDeMaterialList : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// View model taken from the control's XAML resources under the key "ViewModel". It holds
        /// the grid manager, the filters and the loaded data, and nearly every handler here
        /// forwards to it.
        /// </summary>
        private TraspasoDeMaterialListViewModel vm;
        /// <summary>
        /// Guards the Loaded handler so grid wiring and event subscriptions run only once, since
        /// Loaded can fire again each time the control re-enters the visual tree. It also gates
        /// regionalizar.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Raised with a null sender and null args when the user asks for a new transfer, from the
        /// button or F4.
        /// </summary>
        public event EventHandler<EventArgs> OnCreateNew;
        /// <summary>
        /// Raised with a null sender. The event carries no transfer, so the selection must be read
        /// through getTraspasoSelected.
        /// </summary>
        public event EventHandler<EventArgs> OnEditSelected;
        /// <summary>
        /// Key into UserInfo.FuncionesVideos that decides whether a tutorial video exists for this
        /// screen.
        /// </summary>
        public string ScreenId { get; set; }

        public UcTraspasoDeMaterialList(String screenId)
        {
            InitializeComponent();
            this.ScreenId = screenId;
            // Using the instance declared in XAML means bindings and this code share one object. A
            // missing key or an object of another type throws here.
            vm = (TraspasoDeMaterialListViewModel)this.Resources["ViewModel"];
            // The dispatcher and screen id are handed over before anything else touches the view
            // model.
            vm.init(this.Dispatcher, ScreenId);
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                // Set before the rest of the block, so a failure later on does not cause the
                // wiring to repeat on the next Loaded.
                loaded = true;
                // regionalizar checks loaded, so it must come after the assignment above or it
                // would do nothing.
                regionalizar();
                // Tutorial availability needs all three conditions: the map exists, a screen id
                // was given, and the map has an entry for it. The same test is repeated in
                // buttonAyuda_Click.
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Orathor.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Orathor.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }                

                // The grid manager wraps the XAML grid and pager. Handlers are attached only once
                // because of the loaded guard; subscribing again would run each handler several
                // times per event.
                vm.GrdMgr = new GridManager(xamGridTraspasos);
                vm.GrdMgr.PagerXamWebGrid = xamWebGridPager;
                vm.GrdMgr.Grid.KeyDown += Grid_KeyDown;                
                vm.GrdMgr.Grid.InitializeRow += Grid_InitializeRow;
                vm.GrdMgr.Grid.CellClicked += Grid_CellClicked;
                vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                vm.GrdMgr.AfterRowsMarkedForDeletion += GrdMgr_AfterRowsMarkedForDeletion;
                // Both combo boxes share one handler, which tells origin from destination by the
                // control's Name.
                comboBoxTipoOrigen.DropDownClosed += comboBoxTipoOriDest_DropDownClosed;
                comboBoxTipoDestino.DropDownClosed += comboBoxTipoOriDest_DropDownClosed;
                // Selecting a family and typing in its box both maintain the family entries in the
                // static UcCodeDescription.Session.
                ucCodeDescriptionFamilia.OnSelect += new EventHandler(ucCodeDescriptionFamilia_OnSelect);
                ucCodeDescriptionFamilia.AutoCompleteBoxControl.TextChanged += ucCodeDescriptionFamilia_TextChanged;

                // The grid is initialised after the handlers are attached. Data loads at once,
                // with false, only when the user's CargarDatosGrid setting is on; otherwise the
                // grid waits for a search.
                vm.initGrid();
                if (UserInfo.CurrentUser.CargarDatosGrid)
                    vm.loadTraspasosDeMateriales(false);
            }
            catch (Exception ex)
            {
                // Any failure during setup goes to the view model's InformException instead of
                // propagating out of the Loaded event.
                vm.InformException = ex;
            }
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Shortcuts call the button handlers directly with null arguments, so those handlers
            // must not depend on sender or args. F2 therefore raises OnEditSelected with null
            // args.
            switch (e.Key)
            {
                case Key.F2: buttonEditar_Click(null, null); break;
                case Key.F3: buttonSearch_Click(null, null); break;
                case Key.F4: buttonNuevo_Click(null, null); break;
                case Key.F7: buttonEliminar_Click(null, null); break;
            }
        }

        /// <summary>
        /// Because of the as cast, this returns null whenever the selected object is not a
        /// TraspasoDeMaterial, including when it is null.
        /// </summary>
        public TraspasoDeMaterial getTraspasoSelected()
        {
            return vm.GrdMgr.GetSelectedObject() as TraspasoDeMaterial;
        }

        void ucCodeDescriptionFamilia_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // Locks on the control instance while the shared session dictionary is updated.
                lock (this)
                {
                    var controlCodeDescription = sender as CodeDescription;
                    if (controlCodeDescription != null)
                    {
                        Orathor.Core.Almacenes.AlmArticuloFamilia familia = controlCodeDescription.SelectedObject as Orathor.Core.Almacenes.AlmArticuloFamilia;
                        // Stores the family name and its id, as a string, under fixed keys. Each
                        // key is added or overwritten, so a repeated selection replaces the
                        // previous family.
                        if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                            UcCodeDescription.Session.Add("AlmDescArticuloFamilia", familia.Nombre);
                        else
                            UcCodeDescription.Session["AlmDescArticuloFamilia"] = familia.Nombre;

                        if (!UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                            UcCodeDescription.Session.Add("AlmArticuloFamilia", familia.IdArticuloFamilia.ToString());
                        else
                            UcCodeDescription.Session["AlmArticuloFamilia"] = familia.IdArticuloFamilia.ToString();                        
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void ucCodeDescriptionFamilia_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs only when the box text no longer matches the selected item, that is, the
                // user edited after choosing. For example, picking "Ladrillos" and then typing
                // "Ladr" removes both entries, so no stale family stays in the session.
                if (ucCodeDescriptionFamilia.AutoCompleteBoxControl.SelectedItem != null && ucCodeDescriptionFamilia.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionFamilia.AutoCompleteBoxControl.Text)
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        UcCodeDescription.Session.Remove("AlmArticuloFamilia");
                    if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");
                }
            }
            catch
            {
                // Failures are reported with a translated generic message rather than with the
                // exception itself.
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }
        private void comboBoxTipoOriDest_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                ComboBox comboBox = sender as ComboBox;
                if (sender == null)
                    return;

                ZalvovexChildWindow wi = null;
                // The selected item is unboxed as a string pair, and its key chooses which picker
                // window to open.
                KeyValuePair<string, string> kvp = (KeyValuePair<string, string>)comboBox.SelectedItem;
                switch (kvp.Key)
                {
                    case "almacen_de_empresa":
                        // The constructor argument is true for the destination combo and false for
                        // the origin one.
                        var ucEmp = new UcAlmacenDeEmpresa(comboBox.Name != "comboBoxTipoOrigen");
                        if (comboBox.Name == "comboBoxTipoOrigen")
                            ucEmp.OnAccept += new EventHandler(ucAlmacenDeEmpresaOri_OnAccept);
                        else
                            ucEmp.OnAccept += new EventHandler(ucAlmacenDeEmpresaDest_OnAccept);
                        wi = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación a Almacén de Empresa"), ucEmp);
                        break;
                    case "almacen_de_delegacion":
                        var ucDele = new UcAlmacenDeDelegacion(comboBox.Name != "comboBoxTipoOrigen");
                        if (comboBox.Name == "comboBoxTipoOrigen")
                            ucDele.OnAccept += new EventHandler(ucAlmacenDeDelegacionOri_OnAccept);
                        else
                            ucDele.OnAccept += new EventHandler(ucAlmacenDeDelegacionDest_OnAccept);
                        wi = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación a Almacén de Delegación"), ucDele);
                        break;
                    case "almacen_de_proyecto":
                        var ucAlmProy = new UcAlmacenDeProyecto(comboBox.Name != "comboBoxTipoOrigen");
                        if (comboBox.Name == "comboBoxTipoOrigen")
                            ucAlmProy.OnAccept += new EventHandler(ucAlmacenDeProyectoOri_OnAccept);
                        else
                            ucAlmProy.OnAccept += new EventHandler(ucAlmacenDeProyectoDest_OnAccept);
                        wi = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación a Almacén de Proyecto"), ucAlmProy);
                        break;
                    case "proyecto":
                        // The project and personal pickers come from the expenses module. They
                        // raise Aceptar with a ResultadoImputacion as sender, instead of OnAccept.
                        var ucCosteProyecto = new ModuloGastosIngresos.Gastos.UcImputacionObraCodeDes(false);
                        if (comboBox.Name == "comboBoxTipoOrigen")
                            ucCosteProyecto.Aceptar += new EventHandler(ucImputacionObraCodeDesOri_Aceptar);
                        else
                            ucCosteProyecto.Aceptar += new EventHandler(ucImputacionObraCodeDesDest_Aceptar);
                        wi = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación de Proyecto"), ucCosteProyecto);
                        break;
                    case "personal":
                        var ucPersonal = new ModuloGastosIngresos.Gastos.UcImputacionGastoPersonal();
                        if (comboBox.Name == "comboBoxTipoOrigen")
                            ucPersonal.Aceptar += new EventHandler(ucImputacionGastoPersonalOri_Aceptar);
                        else
                            ucPersonal.Aceptar += new EventHandler(ucImputacionGastoPersonalDest_Aceptar);
                        wi = new ZalvovexChildWindow(Utility.Translator.Translate("Asignación de Personal"), ucPersonal);
                        break;
                    // Any other key clears the filter of the side that raised the event and opens
                    // no window.
                    default:
                        if (comboBox.Name == "comboBoxTipoOrigen")
                            vm.clearFiltro("filtro_origen");
                        else
                            vm.clearFiltro("filtro_destino");
                        wi = null;
                        break;
                }
                // Only the picker cases reach here with a window. Its Closed handler is empty, so
                // the filter is set solely by the accept handlers.
                if (wi != null)
                {
                    wi.Closed += new EventHandler(childWindow_Closed);
                    wi.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Each accept handler receives the chosen entity as the sender. It casts the sender,
        /// ignores anything of another type, and passes the entity to the view model with
        /// "filtro_origen".
        /// </summary>
        private void ucAlmacenDeEmpresaOri_OnAccept(object sender, EventArgs e)
        {
            var obrabctl = sender as Orathor.Core.Comunes.EmpresaBCtl;
            if (obrabctl != null)
                vm.setAlmacenDeEmpresa(obrabctl, "filtro_origen");
        }
        private void ucAlmacenDeDelegacionOri_OnAccept(object sender, EventArgs e)
        {
            var delebctl = sender as Orathor.Core.Comunes.Delegacion;
            if (delebctl != null)
                vm.setAlmacenDeDelegacion(delebctl, "filtro_origen");
        }
        private void ucAlmacenDeProyectoOri_OnAccept(object sender, EventArgs e)
        {
            var obraBCtl = sender as Orathor.Core.PresupuestosObra.Obras.ObraBCtl;
            if (obraBCtl != null)
                vm.setAlmacenDeProyecto(obraBCtl, "filtro_origen");
        }
        private void ucImputacionObraCodeDesOri_Aceptar(object sender, EventArgs e)
        {
            var result = sender as ModuloGastosIngresos.Gastos.ResultadoImputacion;
            if (result != null)
                vm.setProyecto(result, "filtro_origen");
        }
        private void ucImputacionGastoPersonalOri_Aceptar(object sender, EventArgs e)
        {
            var result = sender as ModuloGastosIngresos.Gastos.ResultadoImputacion;
            if (result != null)
                vm.setPersonal(result, "filtro_origen");
        }
        /// <summary>
        /// Destination counterparts of the origin handlers above, identical except that they pass
        /// "filtro_destino".
        /// </summary>
        private void ucAlmacenDeEmpresaDest_OnAccept(object sender, EventArgs e)
        {
            var obrabctl = sender as Orathor.Core.Comunes.EmpresaBCtl;
            if (obrabctl != null)
                vm.setAlmacenDeEmpresa(obrabctl, "filtro_destino");
        }
        private void ucAlmacenDeDelegacionDest_OnAccept(object sender, EventArgs e)
        {
            var delebctl = sender as Orathor.Core.Comunes.Delegacion;
            if (delebctl != null)
                vm.setAlmacenDeDelegacion(delebctl, "filtro_destino");
        }
        private void ucAlmacenDeProyectoDest_OnAccept(object sender, EventArgs e)
        {
            var obraBCtl = sender as Orathor.Core.PresupuestosObra.Obras.ObraBCtl;
            if (obraBCtl != null)
                vm.setAlmacenDeProyecto(obraBCtl, "filtro_destino");
        }
        private void ucImputacionObraCodeDesDest_Aceptar(object sender, EventArgs e)
        {
            var result = sender as ModuloGastosIngresos.Gastos.ResultadoImputacion;
            if (result != null)
                vm.setProyecto(result, "filtro_destino");
        }
        private void ucImputacionGastoPersonalDest_Aceptar(object sender, EventArgs e)
        {
            var result = sender as ModuloGastosIngresos.Gastos.ResultadoImputacion;
            if (result != null)
                vm.setPersonal(result, "filtro_destino");
        }
        /// <summary>
        /// Target of the child windows' Closed subscription; it has no effect.
        /// </summary>
        private void childWindow_Closed(object sender, EventArgs e)
        {
        }


        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Explicit searches pass true, while paging and the initial load pass false.
            vm.loadTraspasosDeMateriales(true);
        }

        /// <summary>
        /// Any page change reloads with false; PageIndex is not read here.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.loadTraspasosDeMateriales(false);
        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped. Each data row's transfer is
                // passed to setImgTipoTraspaso as the row is initialised.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setImgTipoTraspaso(e.Row.Data as TraspasoDeMaterial);                
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void buttonNuevo_Click(object sender, RoutedEventArgs e)
        {
            if (OnCreateNew != null)
                OnCreateNew(null, null);
        }

        /// <summary>
        /// The args forwarded differ by path: RoutedEventArgs from the button, null from F2, and
        /// cell-click or double-click args from the grid.
        /// </summary>
        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            if (OnEditSelected != null)
                OnEditSelected(null, e);
        }

        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Only clicks on the IdTraspaso column's hyperlink open the editor, and only when the
            // mouse is over the link itself rather than elsewhere in the cell.
            if (e.Cell.Column.Key == "IdTraspaso")
            {
                HyperlinkButton button = e.Cell.Control.Content as System.Windows.Controls.HyperlinkButton;
                if (button.IsMouseOver)
                {
                    if (OnEditSelected != null)
                        OnEditSelected(null, e);
                }
            }
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            if (OnEditSelected != null)
                OnEditSelected(null, e);
        }

        /// <summary>
        /// The button, F7 and the grid's Delete key all start the same deletion. Confirmation
        /// follows in GrdMgr_AfterRowsMarkedForDeletion, and ConfirmDone clears IsBusy.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            vm.borrarTrapasosDeMateriales();
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
                vm.borrarTrapasosDeMateriales();
        }

        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            // Second deletion step, run once the grid manager reports that rows were marked for
            // deletion.
            vm.confirmarBorrarTrapasosDeMateriales();
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Clears the busy state when the grid manager reports that its confirmation has
            // finished.
            vm.IsBusy = false;
        }

        /// <summary>
        /// Lets the host push a changed transfer into the list; the view model does the update.
        /// </summary>
        public void actualizarListado(TraspasoDeMaterial traspasoDeMaterial)
        {
            vm.actualizarListado(traspasoDeMaterial);
        }
        /// <summary>
        /// Lets the host remove a transfer from the list through the view model.
        /// </summary>
        public void eliminarDeListado(TraspasoDeMaterial traspasoDeMaterial)
        {
            vm.eliminarDeListado(traspasoDeMaterial);
        }
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same three-part check as on load. The tutorial URL opens in a new browser window
                // through a hyperlink control clicked from code.
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    var hl = new Zalvovex.BrickControl.Silverlight.CustomControls.ZalvovexHyperlinkButton();
                    hl.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);
                    hl.TargetName = "_blank";
                    hl.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                // Errors such as a malformed URL in the video map are shown in a message box
                // rather than sent to the view model.
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.ERROR, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Always returns true and releases nothing.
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
        /// Passes Content to the styling routine. It does nothing before the first Loaded, since
        /// loaded is still false then.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Silverlight.Estilos.Estilizar.recorrerControles(Content);
            }
        }

        /// <summary>
        /// No effect; the check box state is not read anywhere in this control.
        /// </summary>
        private void chkValidarNivelImputacion_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void chkValidarNivelImputacion_Unchecked(object sender, RoutedEventArgs e)
        {

        }
    }
}
