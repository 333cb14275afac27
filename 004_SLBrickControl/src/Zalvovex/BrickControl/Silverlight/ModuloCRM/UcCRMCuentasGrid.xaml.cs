/*
 * Drives an accounts grid screen. The constructor takes the view model from the control's XAML
 * resources, wraps the grid in a GridManager and routes its paging, double-click, delete and
 * cell-click events to view-model calls. The first Loaded event sets the tutorial button state,
 * loads tags and account types, hooks the function keys and the status combo, and styles the
 * content. Searches, status changes and the public LoadCuentas first rebuild the tag filter list
 * from the two tag combos and then ask the view model to reload. Opening and creating accounts are
 * signalled outward through the ehMostrarFondo, ehCargarCuenta and ehBotonNuevoCuenta events,
 * which are raised without a null check, so a host must subscribe to them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Layouts;
using Infragistics.Controls.Menus;

using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Auxiliares;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMCuentasGrid : UserControl, IUserControlManager
    {
        #region "Atributos Privados"

        /// <summary>
        /// Comes from the XAML resource "ViewModel", so the bindings and this code share one
        /// instance.
        /// </summary>
        CRMCuentasGridViewModel vm;
        /// <summary>
        /// Lets UserControl_Loaded run its setup once, even if Loaded fires again; regionalizar
        /// also reads it.
        /// </summary>
        private Boolean loaded = false;

        #endregion

        #region "Propiedas Públicas"
        /// <summary>
        /// Key into UserInfo.FuncionesVideos that decides whether a tutorial video exists for this
        /// screen.
        /// </summary>
        public String ScreenId { get; set; } //Identificador de la pantolla
        #endregion

        #region "Constructores"

        public UcCRMCuentasGrid(String screenId)
        {
            try
            {
                InitializeComponent();
                ScreenId = screenId;
                vm = (CRMCuentasGridViewModel)Resources["ViewModel"];
                // The view model gets this control's Dispatcher before any grid setup.
                vm.init(Dispatcher);

                // GrdMgr must exist before the handlers below subscribe to its events and before
                // initGrid runs.
                vm.GrdMgr = new GridManager(this.xamWebGridCRMCuentas);
                vm.GrdMgr.GridDoubleClickRow += new Presentation.GridManager.GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.PaginationGridManager += new Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.BeforeRowsDeleted += new GridManager.BeforeRowsDeleteEventHandler(GrdMgr_BeforeRowsDeleted);
                vm.GrdMgr.Grid.CellClicked += GrdMgr_CellClicked;
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                this.xamWebGridCRMCuentas.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(xamWebGridCRMCuentas_InitializeRow);

                // initGrid receives the pager control, so paging is driven from the view model
                // side.
                vm.initGrid(xamWebGridPager);

                this.textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);

                // Starts false so that the first Loaded event performs the full setup.
                loaded = false;
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok)).Show();
            }
        }

        void xamWebGridCRMCuentas_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data carry no account record, so they are skipped.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    // The as cast yields null when the row data is not a CrmCuentas.
                    vm.getImageSource(e.Row.Data as CrmCuentas);
                }
            }
            catch (Exception ex)
            {
                // Errors raised per row go to the view model's InformException rather than to a
                // message box.
                vm.InformException = ex;
            }
        }

        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the search box behaves like the search button.
            if (e.Key == Key.Enter)
                buttonSearch_Click(null, null);
        }


        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Clears the busy flag set in GrdMgr_BeforeRowsDeleted once the delete confirmation
            // finishes.
            this.vm.IsBusy = false;
        }

        void GrdMgr_BeforeRowsDeleted(object sender, Presentation.GridManager.GridManager.CancellableRowsEventArgs e)
        {
            // Marks the view model busy while the delete confirmation is pending;
            // GrdMgr_ConfirmDone clears it.
            this.vm.IsBusy = true;
        }

        //GRIDMANAGER
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // Paging reloads with false and does not rebuild ListaParametrosTags, so the last
            // search's tag filter stays in effect.
            vm.loadCuentas(false);
        }

        void GrdMgr_GridDoubleClickRow(object sender, Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                // Unlike buttonEditar_Click, this path does not check CRMCuentaBCtlSelected before
                // raising ehMostrarFondo.
                ehMostrarFondo(sender, e);
                // ehCargarCuenta is handed to the view model, which decides when to raise it.
                vm.CargarCuenta(this.ehCargarCuenta);
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok)).Show();
            }
        }

        void GrdMgr_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            // Only clicks in the Nombre_CodigoNombre column whose hyperlink is under the pointer
            // open the account; other clicks in that cell are ignored.
            if (e.Cell.Column.Key == "Nombre_CodigoNombre")
            {
                if ((e.Cell.Control.Content as HyperlinkButton).IsMouseOver == true)
                {
                    buttonEditar_Click(this, null);
                }
            }
        }


        //FIN GRIDMANAGER

        #endregion

        #region "Eventos Públicos"
        public event EventHandler ehBotonNuevoCuenta;
        public event EventHandler ehCargarCuenta;
        public event EventHandler ehMostrarFondo;
        #endregion


        #region "Eventos Privados"

        /// <summary>
        /// One-time screen setup; later Loaded events return at once because of the loaded flag.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }
                loaded = true;

                //********** GESTIÓN DE BOTÓN VIDEO-TUTORIAL **********//
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    // The tutorial is available only when the video map exists, ScreenId is set
                    // and the map has an entry for it, which is the same test buttonAyuda_Click
                    // uses.
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                //******************************************************//

                vm.LoadTags = 0;
                // LoadTags is set to 0 just before this call, while the AND and OR clear buttons
                // use 1 and 2, so the value tells loadTags which load is wanted.
                vm.loadTags();

                vm.loadTiposCuenta();
                // Function keys are hooked here rather than in the constructor, and the loaded
                // guard keeps them from being hooked twice.
                this.KeyUp += new KeyEventHandler(UcCuentasGrid_KeyUp);

                // Runs after loaded is set to true, because regionalizar styles nothing while the
                // flag is false.
                regionalizar();

                // The status combo is hooked only at the end of the first load; after that, each
                // change rebuilds the tag filter and reloads.
                this.cmbEstado.SelectionChanged += cmbEstado_SelectionChanged;
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok)).Show();
            }
        }

        void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cargarListaParametrosTags();
            vm.loadCuentas(true);
        }

        void UcCuentasGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Shortcuts are F2 edit, F3 search, F4 new and F7 delete; the handlers are called with
            // null sender and arguments.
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

        /// <summary>
        ///  CARGA LAS CUENTAS DESDE EL CLICK DEL BOTON.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            cargarListaParametrosTags();
            vm.loadCuentas(true);
        }

        /// <summary>
        /// Builds the tag filter parameters. With no tags selected the list stays empty. Otherwise
        /// it holds six entries: "CRMACCOUNT", "1", the AND count, the OR count, the comma-joined
        /// AND ids and the comma-joined OR ids. For example, AND tags with keys 4 and 9 and no OR
        /// tags give "CRMACCOUNT","1","2","0","4,9","".
        /// </summary>
        private void cargarListaParametrosTags()
        {
            // A new list each call, so the filters from a previous search never carry over.
            vm.ListaParametrosTags = new List<string>();

            string idsTagAND = string.Empty;
            string idsTagOR = string.Empty;
            bool first = true;

            if (comboEtiquetasAND.SelectedItems.Count > 0 || comboEtiquetasOR.SelectedItems.Count > 0)
            {
                vm.ListaParametrosTags.Add("CRMACCOUNT");
                vm.ListaParametrosTags.Add("1");
                vm.ListaParametrosTags.Add(comboEtiquetasAND.SelectedItems.Count.ToString());
                vm.ListaParametrosTags.Add(comboEtiquetasOR.SelectedItems.Count.ToString());
                if (comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    for (int i = 1; i <= comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        // Combo items are expected to be KeyValuePair<long, string>; the key is
                        // the tag id that gets joined.
                        KeyValuePair<long, string> Item = (KeyValuePair<long, string>)comboEtiquetasAND.SelectedItems[i - 1];
                        if (first)
                        {
                            idsTagAND = Item.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            idsTagAND += ',' + Item.Key.ToString();
                        }
                    }
                }

                // Added even when empty so the OR ids always sit in the last position.
                vm.ListaParametrosTags.Add(idsTagAND);

                if (comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Resets the flag so the OR ids start without a leading comma.
                    first = true;
                    for (int i = 1; i <= comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> Item = (KeyValuePair<long, string>)comboEtiquetasOR.SelectedItems[i - 1];
                        if (first)
                        {
                            idsTagOR = Item.Key.ToString();
                            first = false;
                        }
                        else
                        {
                            idsTagOR += ',' + Item.Key.ToString();
                        }
                    }
                }

                vm.ListaParametrosTags.Add(idsTagOR);

            }
        }

        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasAND.SelectedItems.Clear();
                // After the AND selection is cleared, the tags are reloaded with LoadTags 1.
                vm.LoadTags = 1;
                vm.loadTags();
            }

            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok)).Show();
            }
        }

        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasOR.SelectedItems.Clear();
                // Same as the AND clear, but with LoadTags 2.
                vm.LoadTags = 2;
                vm.loadTags();
            }

            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok)).Show();
            }
        }

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If no host has subscribed, the call throws and the catch shows the error.
                ehBotonNuevoCuenta(sender, e);
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok)).Show();
            }
        }

        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Editing needs a selected account; otherwise an information message is shown.
                if (vm.CRMCuentaBCtlSelected != null)
                {
                    ehMostrarFondo(sender, e);
                    vm.CargarCuenta(this.ehCargarCuenta);
                }
                else
                {
                    (new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No hay una cuenta seleccionado."), InformMessageType.INFO, InformMessageButton.Ok)).Show();
                }
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok)).Show();
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The view model handles the delete; the busy flag is set and cleared through the
                // GrdMgr delete events.
                vm.EliminarCuenta();
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok)).Show();
            }
        }

        #endregion

        #region "Metodos Publicos"
        /// <summary>
        /// Public entry point that does the same as the search button.
        /// </summary>
        public void LoadCuentas()
        {
            cargarListaParametrosTags();
            vm.loadCuentas(true);
        }

        /// <summary>
        /// Passes the changed account and the action string to the view model to update the list.
        /// </summary>
        public void ActualizarListado(CrmCuentas objCRMCuentaBCtl, string accion)
        {
            vm.ActualizarListado(objCRMCuentaBCtl, accion);
        }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the same test as the tutorial setup in UserControl_Loaded; when it fails,
                // nothing happens.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton uri = new ZalvovexHyperlinkButton();
                    // A malformed stored address makes new Uri throw, which the catch reports.
                    uri.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    uri.TargetName = "_blank";
                    // TargetName "_blank" makes the link open the video in a new browser window.
                    uri.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                (new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.INFO, InformMessageButton.Ok)).Show();
            }
        }

        #endregion

        #region IUserControlManager

        /// <summary>
        /// Required by IUserControlManager; this screen has no tile animation to change.
        /// </summary>
        public void cambiarAnimacionTileView()
        {

        }

        /// <summary>
        /// Releases nothing and always reports success.
        /// </summary>
        public Boolean Dispose()
        {
            return true;
        }

        public String getName()
        {
            return this.Name;
        }

        #endregion IUserControlManager


        #region "Regionalizar"
        /// <summary>
        /// Styles the content only when loaded is true, so calls made before the first Loaded do
        /// nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded) //Si el usercontrol ya está cargado (traspasamos información del content actual)
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
        }
        #endregion
    }
}
