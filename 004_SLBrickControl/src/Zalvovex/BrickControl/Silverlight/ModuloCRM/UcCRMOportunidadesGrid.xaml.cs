/*
 * Shows a paged, filterable grid of CRM opportunities whose data and state live in a view model
 * taken from the control's XAML resources. The constructor wires grid-manager and view-model
 * events, and the Loaded handler runs once to set up tutorial state, tags, states, shortcuts and
 * styling. Every search, page change and host-requested reload first rebuilds the tag filter
 * parameters from the AND/OR combos and then asks the view model to load opportunities. Opening or
 * creating an opportunity is handed to the host through public events. Clicking an account link
 * opens an account edit screen, which is later filled when the view model raises its
 * account-loaded event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Infragistics.Controls.Editors;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMOportunidadesGrid : UserControl, IUserControlManager
    {
        /// <summary>
        /// Key looked up in UserInfo.FuncionesVideos both when the control loads and when help is
        /// pressed; a null ScreenId means no tutorial is offered.
        /// </summary>
        public string ScreenId { get; set; }

        #region Eventos

        /// <summary>
        /// These events are raised without a null check, so the host must subscribe to them before
        /// the grid or buttons are used; otherwise the surrounding catch blocks show the resulting
        /// exception in an error box.
        /// </summary>
        public event EventHandler ehBotonNuevaOportunidad;
        public event EventHandler ehCargarOportunidad;
        public event EventHandler ehMostrarFondo;

        #endregion

        #region Declaracion de variables
        
        /// <summary>
        /// Not created here: it is the instance declared as the "ViewModel" resource, so it is the
        /// same object the XAML bindings see.
        /// </summary>
        CRMOportunidadesGridViewModel vm;
        /// <summary>
        /// Assigned by goToCuenta and used later by vm_ehCargarCuenta, so an account can only be
        /// filled after a link click has created this screen.
        /// </summary>
        UcCRMCuentasEdit ucCuentas;
        /// <summary>
        /// Guards the one-time setup in UserControl_Loaded and gates regionalizar; Loaded can fire
        /// again when the control re-enters the visual tree.
        /// </summary>
        bool loaded;

        #endregion

        #region Constructores

        public UcCRMOportunidadesGrid(String screenId)
        {
            try
            {
                // Must run first: the resource lookup and the named grid, pager and text box below
                // only exist after it.
                InitializeComponent();

                ScreenId = screenId;
                vm = (CRMOportunidadesGridViewModel)this.Resources["ViewModel"];
                vm.init(this.Dispatcher);

                // The grid manager is attached to the view model before initGrid runs, because
                // initGrid works through it together with the pager.
                vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamWebGridCRMOportunidades);
                vm.GrdMgr.GridDoubleClickRow += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.PaginationGridManager += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.BeforeRowsDeleted += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.BeforeRowsDeleteEventHandler(GrdMgr_BeforeRowsDeleted);
                vm.GrdMgr.Grid.CellClicked += GrdMgr_CellClicked;
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                // vm_ehCargarCuenta depends on ucCuentas, which goToCuenta sets.
                vm.ehCargarCuenta += vm_ehCargarCuenta;

                vm.initGrid(xamWebGridPager);

                this.textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);
                // Cleared last so the first Loaded event performs the full setup.
                loaded = false;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Enter in the search box does the same as the search button; null sender and args are
        /// passed because the handler does not read them.
        /// </summary>
        void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                buttonSearch_Click(null, null);
        }

        /// <summary>
        /// Pairs with GrdMgr_BeforeRowsDeleted: busy is set when a delete starts and cleared when
        /// the grid manager reports the confirmation done.
        /// </summary>
        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        void GrdMgr_BeforeRowsDeleted(object sender, Zalvovex.BrickControl.Presentation.GridManager.GridManager.CancellableRowsEventArgs e)
        {
            vm.IsBusy = true;
        }
               

        /// <summary>
        /// Rebuilds the tag filter before loading so the new page uses the current combo
        /// selections; passes false where the search paths pass true.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            cargarListaParametrosTags();
            vm.loadOportunidades(false);
        }

        /// <summary>
        /// Lets the host show its background, then has the view model load the selected
        /// opportunity, passing ehCargarOportunidad for it to raise.
        /// </summary>
        void GrdMgr_GridDoubleClickRow(object sender, Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                ehMostrarFondo(sender, e);
                vm.CargarOportunidad(ehCargarOportunidad);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
            }
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setup runs once; without this, a second Loaded would add duplicate KeyUp and
                // SelectionChanged handlers.
                if (loaded)
                    return;

                loaded = true;

                // Same condition as buttonAyuda_Click, so the tooltip matches whether the help
                // button can open a video.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE); 
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // Mode 0 here; the clear buttons use 1 and 2 before calling the same loadTags.
                vm.LoadTags = 0;
                vm.loadTags();
                vm.loadEstados();

                this.KeyUp += new KeyEventHandler(UcOportunidadGrid_KeyUp);

                // Runs after loaded is set to true, so the styling pass inside regionalizar is
                // applied.
                regionalizar();

                // Attached last, after loadEstados is called, and only once thanks to the loaded
                // guard.
                cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);

            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Reloads without rebuilding the tag list, so the filter built by the last search or page
        /// change is reused.
        /// </summary>
        void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.loadOportunidades(true);
        }

        /// <summary>
        /// Shortcuts: F2 edit, F3 search, F4 new, F7 delete, each calling the button handler with
        /// null arguments.
        /// </summary>
        void UcOportunidadGrid_KeyUp(object sender, KeyEventArgs e)
        {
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

        #endregion

        /// <summary>
        /// Search always rebuilds tag parameters first; loadOportunidades reads
        /// vm.ListaParametrosTags.
        /// </summary>
        void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            cargarListaParametrosTags();
            vm.loadOportunidades(true);
        }

        void buttonNueva_Click(object sender, RoutedEventArgs e)
        {   
            try
            {
                ehBotonNuevaOportunidad(sender, e);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
            }
        }        

        void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Editing needs a selected opportunity; otherwise an info box is shown and no host
                // event is raised.
                if (vm.CRMOportunidadSelected != null)
                {
                    ehMostrarFondo(sender, e);
                    vm.CargarOportunidad(ehCargarOportunidad);
                }
                else
                {
                    ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(
                        Utility.Translator.Translate("Información"),
                        Utility.Translator.Translate("No hay una cuenta seleccionado."),
                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Info,
                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                    zalvovexMessageBox.Show();
                }

            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
            }
        }
        
            
        /// <summary>
        /// Unlike edit, no selection check is made here before delegating to the view model.
        /// </summary>
        void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.EliminarOportunidad();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Public entry point for the host, following the same path as the search button.
        /// </summary>
        public void LoadOportunidades()
        {
            cargarListaParametrosTags();
            vm.loadOportunidades(true);
        }

        /// <summary>
        /// Lets the host push a changed opportunity and an action string back into the grid after
        /// editing.
        /// </summary>
        public void ActualizarListado(Zalvovex.Renrerix.Core.CRM.CrmOportunidades objCRMOportunidad, string accion)
        {
            vm.ActualizarListado(objCRMOportunidad, accion);
        }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                // Opens the tutorial link in a new window through a hyperlink button; a malformed
                // URL makes the Uri constructor throw, which is shown as an Info box.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton sh = new ZalvovexHyperlinkButton();                    
                    sh.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    sh.TargetName = "_blank";
                    sh.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Info,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
            }
        }

        #region IUserControlManager Members

        public void cambiarAnimacionTileView()
        {
        }

        /// <summary>
        /// Releases nothing and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return (true);
        }

        /// <summary>
        /// Returns the control's Name set in XAML.
        /// </summary>
        public String getName()
        {
            return (Name);
        }

        #endregion
        
        /// <summary>
        /// Styling is skipped until the one-time Loaded setup has begun, so calls made before
        /// loading do nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(Content);
        }

        /// <summary>
        /// Builds the tag filter list. It is replaced by an empty list when neither combo has a
        /// selection. Otherwise it holds six entries: entity, operator flag, AND count, OR count,
        /// comma-separated AND ids and OR ids. Example: AND keys 5 and 9 with no OR gives
        /// "CRMOPPORTUNITY", "1", "2", "0", "5,9", "".
        /// </summary>
        private void cargarListaParametrosTags()
        {
            vm.ListaParametrosTags = new List<string>();

            string etiquetasAND = String.Empty;
            string etiquetasOR = String.Empty;
            bool first = true;

            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                //Añadimos el tipo ENTIDAD
                vm.ListaParametrosTags.Add("CRMOPPORTUNITY");

                //Añadimos el operador definido al ser distinto de vacío el dato
                vm.ListaParametrosTags.Add("1");

                //Número de elementos AND y OR
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());

                //serie de AND
                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    // One-based counter indexed with i - 1. Each selected item must be a
                    // KeyValuePair<long, string>, or the cast throws. The first flag keeps a
                    // leading comma off the list.
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> item = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];
                        if (first)
                        {
                            etiquetasAND = item.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            etiquetasAND = etiquetasAND + "," + item.Key.ToString();
                        }
                    }
                }
                vm.ListaParametrosTags.Add(etiquetasAND);
                
                //serie de OR
                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Reset because the AND loop left first false; without it, the OR list would
                    // start with a comma.
                    first = true;

                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> item = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];
                        if (first)
                        {
                            etiquetasOR = item.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            etiquetasOR = etiquetasOR + "," + item.Key.ToString();
                        }
                    }
                }
                vm.ListaParametrosTags.Add(etiquetasOR);
            }
        }

        /// <summary>
        /// Clears only the AND selection and reloads tags in mode 1; opportunities are not reloaded
        /// until the next search or page change.
        /// </summary>
        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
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
                ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                    ex.Message,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                zalvovexMessageBox.Show();
            }
        }

        private void xamWebGridCRMOportunidades_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped, since only real opportunities
                // have an image to resolve.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.getImageSource(e.Row.Data as Zalvovex.Renrerix.Core.CRM.CrmOportunidades);
                }
            }

            catch (Exception ex)
            {
                // Row errors go to the view model instead of a message box, so one bad row does
                // not open a dialog while the grid draws.
                vm.InformException = ex;
            }
        }

        private void GrdMgr_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            // Acts only when the pointer is over the hyperlink inside the cell, so clicking
            // elsewhere in the cell only selects the row. The content is cast with as, so these
            // columns must hold a HyperlinkButton.
            if (e.Cell.Column.Key == "Nombre_CodigoNombre")
            {
                HyperlinkButton link = (e.Cell.Control.Content as HyperlinkButton);
                if (link.IsMouseOver)
                {
                    buttonEditar_Click(null, null);
                }
            }
            else if (e.Cell.Column.Key == "Cliente_DescCuenta")
            {
                HyperlinkButton link = (e.Cell.Control.Content as HyperlinkButton);
                if (link.IsMouseOver)
                {
                    goToCuenta();
                }
            }

        }

        /// <summary>
        /// Finds the menu node named by the first three characters of screenId and checks its child
        /// at position orden. Access needs that child's Tag to equal screenId and the child to be
        /// active. The child's counter is post-incremented, so each call yields a new id. Example:
        /// with Count 0, "B110102" becomes "B1101020", then "B1101021". If no node is found, the
        /// default pair (null key, false) is returned.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> r = new KeyValuePair<string, bool>();
            NodoInfoBCtl node;

            bool tieneAcceso = false;
            int conta = 0;
            string idScreen = screenId;
            if (UserInfo.Pantallas.TryGetValue(idScreen.Substring(0, 3), out node))
            {
                tieneAcceso = (node.Hijos.getAt(orden).Tag != null
                    && node.Hijos.getAt(orden).Tag == idScreen
                    && node.Hijos.getAt(orden).IsActivo);

                conta = node.Hijos.getAt(orden).Count++;
                idScreen += conta.ToString();
                r = new KeyValuePair<string, bool>(idScreen, tieneAcceso);

            }
            return r;
        }

        private void goToCuenta()
        {
            // Child 1 of the "B11" node controls whether the account screen may be opened from
            // this grid.
            KeyValuePair<string, bool> kv = PermisosLink(1, "B110102");
            bool habilitado = kv.Value;
            string idScreen = kv.Key;

            if (habilitado)
            {
                // Uses the currently selected grid row's account id. Keeping the screen in
                // ucCuentas lets vm_ehCargarCuenta fill it later.
                ucCuentas = new UcCRMCuentasEdit((vm.GrdMgr.GetSelectedObject() as Zalvovex.Renrerix.Core.CRM.CrmOportunidades).Cliente_IdCuenta);
                ucCuentas.edicionExterna(idScreen);
                // The generated id is used both to prepare the edit screen and to register it with
                // the screen container, so repeated clicks open separate screens.
                Presentation.Util.ContenedorPantallasManager.addPantalla(ucCuentas, idScreen, Utility.Translator.Translate("Cuenta"));
            }
        }

        void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // The view model passes the loaded account as sender. Its state is reset to Unchanged
            // before it goes into the screen created by goToCuenta.
            Zalvovex.Renrerix.Core.CRM.CrmCuentas cuenta = (Zalvovex.Renrerix.Core.CRM.CrmCuentas)sender;
            cuenta.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
            ucCuentas.CargarCuenta(cuenta);
        }

    }
}
