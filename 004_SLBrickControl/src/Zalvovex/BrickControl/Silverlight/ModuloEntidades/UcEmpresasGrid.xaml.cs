/*
 * Company list control that shows companies in a paged grid and passes user actions on to a
 * hosting screen through events. All wiring waits for the first Loaded event, which sets the
 * video-tutorial state from UserInfo.FuncionesVideos, builds a GridManager over the grid and
 * pager, subscribes keyboard, search, filter and grid handlers, then initialises the view model
 * with the dispatcher and ScreenId before an optional first load. Searches and filter changes
 * reset paging, while page changes do not. Deletion takes two steps: deleteEmpresas, then
 * confirmDeleteEmpresas once the grid reports rows marked. Editing and creation are raised as
 * events, and the host calls back editarEmpresa and the list-update methods.
 */
using System;
using Utility;
using System.ServiceModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.ViewModel;


namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public partial class UcEmpresasGrid : UserControl, IUserControlManager
    {
        /// <summary>
        /// These readonly initialisers are translated once, when the control is created, so they
        /// follow the language that is active at construction.
        /// </summary>
        private readonly string TITLE_CONFIRM = Translator.Translate("Confirmación");
        private readonly string MESSAGE_CONFITM = Translator.Translate("Desea eliminar los datos de la empresa seleccionada?");
        private readonly string TITLE_INFORMATION = Translator.Translate("Información");
        private readonly string MESSAGE_INFORMATION = Translator.Translate("No hay una empresa seleccionada.");
        /// <summary>
        /// Serves as the key into UserInfo.FuncionesVideos for the tutorial link and is passed to
        /// vm.init.
        /// </summary>
        public string ScreenId { get; set; }
        /// <summary>
        /// Re-raised from the grid manager's double-click with the same sender and arguments.
        /// </summary>
        public event EventHandler<GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;
        /// <summary>
        /// Raised by the edit button or F2 once a company is selected, and by clicking the company
        /// hyperlink cell with null arguments.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonEditClickEvent;
        /// <summary>
        /// Raised by the new button and by F4; the F4 path passes null sender and arguments.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonNuevaClickEvent;
        /// <summary>
        /// Never raised here; editarEmpresa hands it to vm.editarEmpresa, possibly as null.
        /// </summary>
        public event EventHandler<ViewModelEventArgs> OnNotifyEmpresaInfoCompleta;


        private EmpresasGridViewModel vm;

        private bool loaded;

        /// <summary>
        /// Only stores ScreenId and the view model; the grid manager and all handlers are created
        /// in UserControl_Loaded.
        /// </summary>
        public UcEmpresasGrid(string screenId)
        {
            InitializeComponent();
         
            this.ScreenId = screenId;

            this.vm = (EmpresasGridViewModel)this.Resources["ViewModel"];
            this.loaded = false;
            
        }

        #region UserControl_Loaded
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Focus is taken on every Loaded, before the once-only guard, so that the F-key
                // shortcuts handled by UcEmpresasGrid_KeyUp reach this control each time it is
                // shown.
                this.Focus();

                if (this.loaded) return;
                this.loaded = true;

                regionalizar();

                // Example: when FuncionesVideos contains ScreenId, the tutorial is marked
                // available. A null dictionary or a null ScreenId falls through to the else branch
                // without throwing.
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

                // Created and subscribed inside the one-time block, so each handler is attached
                // only once even if Loaded fires again.
                this.vm.GrdMgr = new GridManager(this.xamGridEmpresas);
                this.vm.GrdMgr.PagerXamWebGrid = this.xamGridPager;
                this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                this.vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                this.vm.GrdMgr.AfterRowsMarkedForDeletion += new EventHandler(GrdMgr_AfterRowsMarkedForDeletion);
                this.vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);
                this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);

                this.KeyUp += new KeyEventHandler(UcEmpresasGrid_KeyUp);
                this.textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);

                // vm.init runs after GrdMgr is assigned and before initGridEmpresas and the first
                // load.
                this.vm.init(this.Dispatcher, this.ScreenId);
                this.vm.initGridEmpresas();

                // The initial load happens only when the current user's CargarDatosGrid flag is
                // set; otherwise the grid waits for a search.
                if (Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid) this.vm.loadEmpresas();
            }
            catch (Exception)
            {
                // The original exception is discarded and replaced by a generic translated message
                // in MsgException.
                vm.MsgException = Translator.Translate("Error al iniciar la pantalla.");
            }
        }

        /// <summary>
        /// Changing the state filter restarts at the first page, so the results are not read from a
        /// page that may no longer exist.
        /// </summary>
        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.vm.resetPagination();
            this.vm.loadEmpresas();
        }

        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Enter)
            {
                // Enter reuses the search button path, including the paging reset.
                this.buttonSearch_Click(null, null);
            } 
        }

        private void UcEmpresasGrid_KeyUp(object sender, KeyEventArgs e)
        {
            switch(e.Key)
            {
                // Shortcuts call the click handlers with null sender and args, and these values
                // are forwarded to the edit and new events; F7 deletes without going through the
                // button.
                case Key.F2: this.buttonEditar_Click(null, null); break;
                case Key.F3: this.buttonSearch_Click(null, null); break;
                case Key.F4: this.buttonNueva_Click(null, null); break;
                case Key.F7: this.eliminarEmpresas(); break;
            }
        }
        #endregion

        #region Gestores de eventos

        #region GridManager
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            if (CellDoubleClickEvent != null) CellDoubleClickEvent(sender, e);
        }

        /// <summary>
        /// The page index is not used; loadEmpresas is called without resetting paging, so the page
        /// being moved to is kept.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                this.vm.loadEmpresas();
            }
            catch (Exception)
            {
                this.vm.MsgException = Translator.Translate("Error al refrescar.");
            }
        }
        #endregion

        #region CellClicked
        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Only the EmpresaToString column counts, and only when the pointer is over its
            // hyperlink, so clicks elsewhere in the cell do not start an edit.
            if (e.Cell.Column.Key == "EmpresaToString")
            {
                HyperlinkButton button = e.Cell.Control.Content as HyperlinkButton;
                if (button.IsMouseOver)
                {
                    if (this.ButtonEditClickEvent != null) this.ButtonEditClickEvent(this, null);
                }
            }
        }
        #endregion

        #region TextBoxEmpresa
        private void textBoxEmpresa_KeyDown(object sender, KeyEventArgs e)
        {
            // Resets paging and reloads through the shared loadEmpresas helper.
            if (e.Key == Key.Enter) this.loadEmpresas();
        }
        #endregion

        #region buttonSearch
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            this.loadEmpresas();
        }

        /// <summary>
        /// Shared by the search button, Enter and F3; it resets paging first so that new results
        /// start on the first page.
        /// </summary>
        private void loadEmpresas()
        {
            try
            {
                this.vm.resetPagination();
                vm.loadEmpresas();
            }
            catch (Exception)
            {
                this.vm.MsgException = Translator.Translate("Error al cargar empresas.");
            }
        }
        #endregion

        #region buttonNueva
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            if (this.ButtonNuevaClickEvent != null) this.ButtonNuevaClickEvent(sender, e);
        }
        #endregion

        #region buttonEliminar
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            eliminarEmpresas();
        }

        /// <summary>
        /// First step of deletion; the grid's AfterRowsMarkedForDeletion event then drives
        /// confirmDeleteEmpresas.
        /// </summary>
        private void eliminarEmpresas()
        {
            try { vm.deleteEmpresas(); }
            catch (Exception) { vm.MsgException = Translator.Translate("Error al eliminar empresas."); }
        }

        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            // Second step, run once the grid manager has marked the rows; its errors share the
            // same translated message.
            try { vm.confirmDeleteEmpresas(); }
            catch (Exception) { vm.MsgException = Translator.Translate("Error al eliminar empresas."); }
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Clearing IsBusy also lets editarEmpresa run again, since it skips its work while the
            // view model is busy.
            this.vm.IsBusy = false;
        }
        #endregion

        #region buttonEditar
        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no selection, a warning is shown, ButtonEditClickEvent is not raised, and
                // focus returns to the control when the box closes.
                if (vm.EmpresaBCtlSelected == null)
                {
                    ChWinZalvovexMessageBox errorConfirm = new ChWinZalvovexMessageBox(TITLE_INFORMATION, MESSAGE_INFORMATION, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok, default(ChWinZalvovexMessageBox.FocusButton), false);
                    errorConfirm.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                    errorConfirm.Show();
                    return;
                }
                if (this.ButtonEditClickEvent != null) this.ButtonEditClickEvent(sender, e);
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al editar la empresa.");
            }
        }

        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            // Returning focus keeps the F-key shortcuts working after the dialog closes.
            this.Focus();
        }
        #endregion
        #endregion

        /// <summary>
        /// Edita una empresa
        /// </summary>
        public void editarEmpresa()
        {
            try
            {
                // Skipped while the view model is busy, so a repeated call during a pending
                // operation does nothing.
                if (!vm.IsBusy) vm.editarEmpresa(this.OnNotifyEmpresaInfoCompleta);
            }
            catch (Exception) { vm.MsgException = Translator.Translate("Error al editar la empresa."); }
        }

        public void actualizarInfoListadoEmpresas(EmpresaBCtl empresaBCtl, CodigoPostalInfo codigoPostalInfo)
        {
            // Called by the host after an edit to update the matching list entry with the company
            // and its postal-code data.
            vm.actualizarInfoListadoEmpresas(empresaBCtl, codigoPostalInfo);
        }

        public void eliminarInfoListadoEmpresas(EmpresaBCtl empresaBCtl)
        {
            vm.eliminarInfoListadoEmpresas(empresaBCtl);
        }

        public EmpresaBCtl empresaSeleccionada()
        {
            // Returns null when nothing is selected, which buttonEditar_Click checks before
            // raising the edit event.
            return vm.EmpresaBCtlSelected;
        }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the same check as Loaded; without an entry for ScreenId the button does
                // nothing.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton controlHipervinculo = new ZalvovexHyperlinkButton();
                    // The video address is opened in a new browser window through a hyperlink
                    // button created in code and clicked programmatically. The Uri constructor
                    // throws on a malformed string, which the catch below shows as a warning.
                    controlHipervinculo.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);
                    controlHipervinculo.TargetName = "_blank";
                    controlHipervinculo.OnClickPublic();
                }
            }
            catch (Exception Exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), Exc.Message, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok).Show();
            }
        }

        #region IDisposable Members
        public bool Dispose()
        {
            // Always returns true and does no other work.
            return true;
        }
        #endregion

        #region IUserControlManager Members
        public string getName()
        {
            // Returns the control's XAML Name.
            return this.Name;
        }
        #endregion

        #region Regionalizar
        /// <summary>
        /// Metodo para poner en el idioma actual los textos de los controles que no se pueden poner cargando el idioma
        /// en el contructor del control, funcionaria igual poniendolo en el constructor aunque periodo del control
        /// no estaria regionalizado hasta qie se muestra por primera vez
        /// </summary>
        public void regionalizar()
        {
            // Does nothing until the first Loaded event, which calls it right after setting
            // loaded.
            if (this.loaded) {
                Estilizar.recorrerControles(this.Content);
            }
        }
        #endregion

        #region cambiarAnimacionTileView
        /// <summary>
        /// The body is empty, so calling it has no effect.
        /// </summary>
        public void cambiarAnimacionTileView()
        {
           
        }
        #endregion

    }
}
