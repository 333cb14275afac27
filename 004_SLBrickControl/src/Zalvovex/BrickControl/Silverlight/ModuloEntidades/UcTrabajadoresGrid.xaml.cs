/*
 * A grid screen that lists workers and routes the user's actions to TrabajadoresGridViewModel. The
 * constructor takes the view model from the XAML resources, wraps the grid in a GridManager and
 * wires the grid, search box and pager events to it. The first Loaded event applies styles, works
 * out whether a tutorial video exists and can start the first load. Search and filter changes
 * reset paging before reloading, while pager moves reload without a reset. Opening, creating and
 * showing a backdrop are raised as events for the hosting screen to handle, and most handlers turn
 * exceptions into an error message box.
 */
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Utils;
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades {
    public partial class UcTrabajadoresGrid : UserControl, IUserControlManager {
        #region Propiedades

        /// <summary>
        /// ehMostrarFondo and ehCargarTrabajador are invoked without a null check on the
        /// double-click and edit paths, so the host needs to subscribe before those actions can
        /// run.
        /// </summary>
        public event EventHandler<GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;
        public event EventHandler ehBotonNuevoTrabajador;
        public event EventHandler ehCargarTrabajador;
        public event EventHandler ehMostrarFondo;

        private TrabajadoresGridViewModel vm;

        /// <summary>
        /// Guards the one-time setup in UserControl_Loaded, since Loaded can fire more than once.
        /// regionalizar also reads it to decide whether to apply styles.
        /// </summary>
        private bool loaded;

        #endregion Propiedades 

        #region Constructor

        /// <summary>
        /// The order matters here. vm.init receives the Dispatcher before anything else touches the
        /// view model, and GrdMgr has to exist before its events are wired and before
        /// initGridTrabajadores is given the pager.
        /// </summary>
        public UcTrabajadoresGrid(string screenId) {
            try {
                InitializeComponent();
                ScreenId = screenId;
                vm = (TrabajadoresGridViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);
                vm.GrdMgr = new GridManager(xamWebGridTrabajador);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.BeforeRowsDeleted += new GridManager.BeforeRowsDeleteEventHandler(GrdMgr_BeforeRowsDeleted);
                vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);
                vm.initGridTrabajadores(xamWebGridPager);
                loaded = false;
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }


        /// <summary>
        /// Focus is requested on every Loaded event, but everything after the guard runs only the
        /// first time.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            try {
                Focus();
                if(loaded) {
                    return;
                }
                // Set before regionalizar is called, because regionalizar styles the controls only
                // when this flag is true.
                loaded = true;
                KeyUp += new KeyEventHandler(UcTrabajadoresGrid_KeyUp);
                regionalizar();
                // A tutorial counts as available only when the video map exists, this screen has
                // an id and the map holds an entry for it. The same test gates buttonAyuda_Click.
                if(UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId)) {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                } else {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                vm.resetPagination();
                // The first load happens only if the user's settings ask for data on open;
                // otherwise the grid stays empty until a search.
                if(UserInfo.CurrentUser.CargarDatosGrid) {
                    vm.loadTrabajadores();
                }
                // Hooked up only after the first load, so selection changes made before the
                // control finishes loading do not start a reload.
                cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        #endregion Constructor

        #region ComboBox

        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            loadTrabajadores();
        }

        #endregion ComboBox

        #region Eventos del buscador

        /// <summary>
        /// Copies the typed text into the view model before searching, because the search reads
        /// TextBoxSearchText rather than the text box itself.
        /// </summary>
        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e) {
            if(e.Key == Key.Enter) {
                vm.TextBoxSearchText = textBoxSearch.Text;
                buttonSearch_Click(null, null);
            }
        }

        #endregion Eventos del buscador

        #region Callback de los eventos del Grid

        /// <summary>
        /// Pairs with GrdMgr_BeforeRowsDeleted: the busy flag is raised when rows are about to be
        /// deleted and lowered when the grid reports that its confirm finished.
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e) {
            vm.IsBusy = false;
        }

        private void GrdMgr_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e) {
            vm.IsBusy = true;
        }

        /// <summary>
        /// Reloads without resetting pagination, so the page the user chose in the pager is the one
        /// that gets fetched.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex) {
            vm.loadTrabajadores();
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e) {
            try {
                ehMostrarFondo(sender, e);
                vm.CargarTrabajador(ehCargarTrabajador);
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        /// <summary>
        /// Opens the editor only when the click lands on the hyperlink inside the
        /// TrabajadorToString cell. Clicks elsewhere in that cell, or in other columns, are
        /// ignored.
        /// </summary>
        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e) {
            if(e.Cell.Column.Key == "TrabajadorToString") {
                if((e.Cell.Control.Content as HyperlinkButton).IsMouseOver) {
                    buttonEditar_Click(this, null);
                }
            }
        }

        #endregion Callback de los eventos del Grid

        #region Control de la botonera

        /// <summary>
        /// F8 edits the selected worker, F9 runs the search and F10 asks the host for a new worker.
        /// Any other key does nothing.
        /// </summary>
        private void UcTrabajadoresGrid_KeyUp(object sender, KeyEventArgs e) {
            switch(e.Key) {
                case Key.F8:
                    buttonEditar_Click(null, null);
                    break;

                case Key.F9:
                    buttonSearch_Click(null, null);
                    break;

                case Key.F10:
                    buttonNueva_Click(null, null);
                    break;

                default:
                    break;
            }
        }

        private void loadTrabajadores() {
            try {
                vm.resetPagination();
                vm.loadTrabajadores();
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        #region Eventos de la botonera

        /// <summary>
        /// Pagination is reset first, so a new search starts from the beginning instead of keeping
        /// the current page offset.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e) {
            vm.resetPagination();
            vm.loadTrabajadores();
        }

        private void buttonNueva_Click(object sender, RoutedEventArgs e) {
            try {
                ehBotonNuevoTrabajador(sender, e);
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        /// <summary>
        /// Checks for a selected worker first and shows an information message instead of raising
        /// the host events when none is selected.
        /// </summary>
        private void buttonEditar_Click(object sender, RoutedEventArgs e) {
            try {
                if(vm.TrabajadorBCtlSelected != null) {
                    ehMostrarFondo(sender, e);
                    vm.CargarTrabajador(ehCargarTrabajador);
                } else {
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay un trabajador seleccionado."), InformMessageType.Info).Show();
                }
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e) {
            try {
                vm.EliminarTrabajador();
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        /// <summary>
        /// The confirmation and the information windows share zalvovexMessageBox_Closed as their
        /// Closed handler. Only a Result of Yes leads to deletion.
        /// </summary>
        private void eliminarTrabajador() {
            try {
                if(vm.TrabajadorBCtlSelected != null) {
                    ChWinZalvovexMessageBox confirmationWindow = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("Desea eliminar los datos del trabajador seleccionado?"), InformMessageType.Question, InformMessageButton.YesNo);
                    confirmationWindow.Closed += zalvovexMessageBox_Closed;
                    confirmationWindow.Show();
                } else {
                    ChWinZalvovexMessageBox informationWindow = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay un trabajador seleccionado."), InformMessageType.Info, InformMessageButton.OK);
                    informationWindow.Closed += zalvovexMessageBox_Closed;
                    informationWindow.Show();
                }
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        #endregion Eventos de la botonera    
        #endregion Control de la botonera

        #region Filtros, Limpiar filtros, SearchBox

        public TrabajadorBCtl trabajadorSeleccionado() {
            return vm.TrabajadorBCtlSelected;
        }

        private void zalvovexMessageBox_Closed(object sender, EventArgs e) {
            if((sender as ChWinZalvovexMessageBox).Result == MessageBoxResult.Yes) {
                vm.EliminarTrabajador();
            }
        }

        private void textBoxSearch_KeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Enter) {
                LoadTrabajadores();
            }
        }

        private void textBoxTrabajador_KeyDown(object sender, KeyEventArgs e) {
            if(e.Key == Key.Enter) {
                LoadTrabajadores();
            }
        }

        /// <summary>
        /// Unlike the private loadTrabajadores, this reloads without resetting pagination.
        /// </summary>
        public void LoadTrabajadores() {
            vm.loadTrabajadores();
        }

        #endregion

        /// <summary>
        /// Passes the changed worker and the action name to the view model, so the host can update
        /// the list after an edit.
        /// </summary>
        public void ActualizarListado(TrabajadorBCtl trabajadorBCtl, String accion) {
            vm.ActualizarListado(trabajadorBCtl, accion);
        }

        /// <summary>
        /// Opens the tutorial link for this screen in a new browser window through a hyperlink
        /// button that is clicked in code. Nothing happens when no video is registered for
        /// ScreenId.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e) {
            try {
                if(UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId)) {
                    ZalvovexHyperlinkButton link = new ZalvovexHyperlinkButton();
                    link.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    link.TargetName = "_blank";
                    link.OnClickPublic();
                }
            } catch(Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Info).Show();
            }
        }

        public void cambiarAnimacionTileView() {
        }

        #region Implementación de la interface IUserControlManager

        public string ScreenId { get; set; }

        /// <summary>
        /// Returns true without releasing anything; event handlers attached in this control are
        /// left in place.
        /// </summary>
        public bool Dispose() {
            return true;
        }

        public string getName() {
            return Name;
        }

        /// <summary>
        /// Does nothing until the first Loaded event has set the flag. After that it restyles every
        /// control under Content.
        /// </summary>
        public void regionalizar() {
            if(loaded) {
                Estilizar.recorrerControles(Content);
            }
        }
        #endregion Implementación de la interface IUserControlManager
    }
}
