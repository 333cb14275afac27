/*
 * Implements a worker-categories screen as a user control that forwards most work to a
 * CategoriasViewModel2 instance taken from its own resources. Load, search, paging, cell edits and
 * saving are all routed to that view model. When the view model reports a message, the control
 * opens a message box whose answer comes back to messageBox_OnChWinZalvovexMessageBoxClosed. That
 * handler uses the bCloseUC flag to decide whether a "save changes?" answer belongs to a close
 * request or to a search. Closing, including through Dispose, can therefore be deferred until the
 * user answers.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Trabajadores.Categorias {
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Util.Constantes;
    using System;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;

    public partial class UcCategorias2 : UserControl, Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.IUserControlManager {
        /// <summary>
        /// Read from the "ViewModel" resource declared for this control, so the constructor must
        /// run InitializeComponent first or the lookup finds nothing.
        /// </summary>
        private CategoriasViewModel2 vm;
        private ChWinZalvovexMessageBox messageBox;
        private string titulo = Utility.Translator.Translate("Confirmación");
        private string mensaje = Utility.Translator.Translate("¿Desea guardar los cambios?");
        /// <summary>
        /// True only while an open save question was raised by closing the pane rather than by a
        /// search; reset after every message box answer.
        /// </summary>
        private bool bCloseUC = false;
        /// <summary>
        /// Guards against Loaded running its setup twice, and also gates regionalizar, which does
        /// nothing until this is true.
        /// </summary>
        private bool loaded;

        public UcCategorias2() {
            InitializeComponent();
            this.vm = (CategoriasViewModel2)this.Resources["ViewModel"];
            // Each message raised by the view model, including save questions and errors, is shown
            // through vm_OnMessageError.
            this.vm.OnMessageError += new CategoriasViewModel2.OnMessageErrorHandler(this.vm_OnMessageError);
            this.loaded = false;
        }

        private void vm_OnMessageError(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button) {
            // A new box is built per message and wired to the closed handler, so every answer,
            // even Ok on an error, reaches messageBox_OnChWinZalvovexMessageBoxClosed.
            this.messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            this.messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.messageBox_OnChWinZalvovexMessageBoxClosed);
            this.messageBox.Show();
        }

        /// <summary>
        /// Carga inicial de la pantalla.
        /// </summary>
        /// <param name="sender">Objeto invocador.</param>
        /// <param name="e">Argumento.</param>
        private void UcCategorias_Loaded(object sender, RoutedEventArgs e) {
            try {
                if (this.loaded) {
                    return;
                }
                // Set before regionalizar because regionalizar only styles the content once loaded
                // is true.
                this.loaded = true;

                regionalizar();

                // The tutorial is offered only when the video map exists, ScreenId is set and the
                // map has an entry for that ScreenId; the same test guards buttonAyuda_Click.
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null &&
                    this.ScreenId != null &&
                    BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(this.ScreenId)) {
                    this.vm.TutorialAvailable = true;
                    this.vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else {
                    this.vm.TutorialAvailable = false;
                    this.vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // Pager events from the grid manager are routed to GrdMgr_PaginationGridManager,
                // which runs the same search as the search button.
                this.vm.GrdMgr = new Presentation.GridManager.GridManager(this.xamWebGridCategoria);
                this.vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
                this.vm.GrdMgr.PaginationGridManager += new Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

                // Iniciar el view model de la pantalla.
                //
                this.vm.init(this.Dispatcher);
            }
            catch (Exception ex) {
                // Setup failures are reported with the exception's stack trace as the message
                // text.
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
            }
        }

        /// <summary>
        /// Evento que peta desde el caption de apertura de ventana.
        /// </summary>
        /// <param name="sender">Objeto invocador.</param>
        /// <param name="e">Argumento.</param>
        private void UcCategorias_OnTilePaneClosing(object sender, Infragistics.CancellableEventArgs e) {
            // When vm.end() returns true, the close is cancelled and the save question is asked;
            // bCloseUC records that the answer concerns closing.
            if (vm.end()) {
                vm.procesarMensaje(this.titulo, this.mensaje, InformMessageType.Question, InformMessageButton.OK_NO_CANCEL);
                this.bCloseUC = true;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Opens the UcBusquedaMonedas popup; failures go to the view model's InformException
        /// rather than a message box.
        /// </summary>
        void GrdMgr_CellTextAndButtonClick(object sender, Presentation.GridManager.GridManager.CellButtonClickEventArgs e) {
            try {
                this.UcBusquedaMonedas.show();
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que guarda los cambios.
        /// </summary>
        /// <param name="sender">Objeto invocador.</param>
        /// <param name="e">Argumento.</param>
        private void ZalvovexBtnsave_Click(object sender, RoutedEventArgs e) {
            try {
                vm.confirmar();
            }
            catch (Exception ex) {
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
            }
        }

        /// <summary>
        /// Evento que busca los registros.
        /// </summary>
        /// <param name="sender">Objeto invocador.</param>
        /// <param name="e">Argumento.</param>
        private void ZalvovexBtnsearch_Click(object sender, RoutedEventArgs e) {
            try {
                // Pagination is reset before searching, while the pager path calls search without
                // resetting. PageIndex is not read there, so paging state is taken from the view
                // model.
                vm.resetPaginationCategorias();
                search();
            }
            catch (Exception ex) {
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
            }
        }

        void GrdMgr_PaginationGridManager(object sender, Int32 PageIndex) {
            try {
                search();
            }
            catch (Exception ex) {
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
            }
        }

        /// <summary>
        /// Evento que marca un registro como modificado.
        /// </summary>
        /// <param name="sender">Objeto invocador.</param>
        /// <param name="e">Argumento.</param>
        private void xamWebGridCategoria_CellExitedEditMode(object sender, Infragistics.Controls.Grids.CellExitedEditingEventArgs e) {
            try {
                // The row data is cast directly, so a row of another type throws and ends up in
                // InformException.
                Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros.CategoriaTrabajador categoria = (Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros.CategoriaTrabajador)e.Cell.Row.Data;
                if (categoria != null) {
                    // The column key lets the view model tell which field of the category was
                    // edited.
                    this.vm.xamWebGridCategoria_CellExitedEditMode(e.Cell.Column.Key, categoria);
                }
            }
            catch (Exception ex) {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que al cerrar el messagebox se realizan una operación dentro o fuera del programa.
        /// </summary>
        /// <param name="result">Valor de la ventana messagebox.</param>
        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result) {
            try {
                switch (result) {
                    // Yes saves only when HasDataError is false; with data errors nothing is saved
                    // and the screen stays open. After a save from a close request the list is not
                    // reloaded and the pane is not closed here.
                    case MessageBoxResult.Yes:
                        if (!this.vm.HasDataError()) {
                            vm.confirmar();
                            if (!this.bCloseUC) {
                                this.vm.showCategorias();
                            }
                        }
                        break;
                    // No discards changes: it reloads the list for a search, or closes the screen
                    // identified by ScreenId for a close request.
                    case MessageBoxResult.No:
                        if (!this.bCloseUC) {
                            this.vm.showCategorias();
                        }
                        else {
                            Presentation.Util.ContenedorPantallasManager.cerrarPantalla(this.ScreenId);
                        }
                        break;
                    default:
                        break;
                }
                // Cleared after any answer, Cancel included, so a later search question is not
                // mistaken for a close.
                this.bCloseUC = false;
            }
            catch (Exception ex) {
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
            }
        }

        /// <summary>
        /// Búsqueda de las categorias de acuerdo a los filtros indicados.
        /// </summary>
        private void search() {
            try {
                // Reloads at once only when nothing has changed; otherwise the reload waits for
                // the Yes or No answer in the closed handler, and Cancel leaves the grid as it is.
                if (!vm.HasDataChanged()) {
                    this.vm.showCategorias();
                }
                else {
                    vm.procesarMensaje(this.titulo, this.mensaje, InformMessageType.Question, InformMessageButton.OK_NO_CANCEL);
                }
            }
            catch (Exception ex) {
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
            }
        }
        #region "Help & video buttons"
        /// <summary>
        /// "Ayuda" button. Opens a html window.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Arguments.</param>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e) {
            try {
                // A hidden hyperlink button is clicked in code to open the screen's video URL in a
                // new browser window; with no entry for ScreenId nothing happens.
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null &&
                    this.ScreenId != null &&
                    BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(this.ScreenId)) {
                    CustomControls.ZalvovexHyperlinkButton objBtn = new CustomControls.ZalvovexHyperlinkButton();
                    objBtn.NavigateUri = new Uri(BrickControl.Auxiliares.UserInfo.FuncionesVideos[this.ScreenId]);
                    objBtn.TargetName = "_blank";
                    objBtn.OnClickPublic();
                }
            }
            catch (Exception ex) {
                ChWinZalvovexMessageBox child = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Question, InformMessageButton.Ok);
                child.Show();
            }
        }

        #endregion

        #region IUserControlManager Members

        /// <summary>
        /// Runs the same close check as the tile pane with fresh arguments. It returns false when a
        /// save question was raised, for example with vm.end() true, so the caller keeps the screen
        /// open until the user answers.
        /// </summary>
        public bool Dispose() {
            Infragistics.CancellableEventArgs cancel = new Infragistics.CancellableEventArgs();
            this.UcCategorias_OnTilePaneClosing(this, cancel);
            return !cancel.Cancel;
        }

        public void regionalizar() {
            try {
                if (this.loaded) {
                    // Walks the control's content to apply styling; before loading this is skipped
                    // and Loaded applies it later.
                    Estilos.Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// Key for both the video lookup and ContenedorPantallasManager.cerrarPantalla, so it must
        /// be set before the screen loads for either to work.
        /// </summary>
        public string ScreenId { get; set; }

        public string getName() {
            return this.Name;
        }

        public void cambiarAnimacionTileView() {
        }

        #endregion
    }
}
