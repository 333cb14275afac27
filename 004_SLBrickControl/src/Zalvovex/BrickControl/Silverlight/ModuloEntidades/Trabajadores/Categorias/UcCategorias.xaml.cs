/*
 * Hosts the categories grid screen. On its first load it builds a GridManager around the XAML
 * grid, wires the pager, confirm and search events, and passes the dispatcher and ScreenId to the
 * view model declared in the control's resources. Searches, page changes and closing all check
 * GrdMgr.HasDataChanged first. When edits are pending, they ask Yes/No/Cancel before reloading or
 * closing. Saving goes through vm.confirmar, the grid's ConfirmDone event clears the busy flag,
 * and a close that follows a save waits for that event.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Trabajadores.Categorias
{
	using System.Windows;
	using System.Windows.Controls;
	using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
	using System;

	public partial class UcCategorias : UserControl, IUserControlManager
    {

        /// <summary>
        /// Translated once for each instance, when the control is constructed.
        /// </summary>
        private String TITLE_SAVE = Utility.Translator.Translate("Confirmación");
        private String MESSAGE_SAVE = Utility.Translator.Translate("¿Desea guardar los cambios?");

        /// <summary>
        /// Taken from the "ViewModel" resource, so it is the same instance the XAML bindings use.
        /// </summary>
        private CategoriasViewModel vm;

        /// <summary>
        /// Guards the Loaded handler, which can fire again when the control is re-added to the
        /// visual tree.
        /// </summary>
        private Boolean loaded;

        public UcCategorias()
        {
            InitializeComponent();
            vm = (CategoriasViewModel)this.Resources["ViewModel"];
            loaded = false;
        }

        #region Eventos generales
        private void UcCategorias_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setup runs only once. The flag is set before regionalizar, which does nothing
                // unless the flag is true.
                if (this.loaded == true) return;

                loaded = true;
                this.regionalizar();

                #region Aviso de videoTutorial disponible
                // A tutorial counts as available only when ScreenId has an entry in the user's
                // video dictionary. The null checks keep ContainsKey from being called on a null
                // dictionary or with a null key.
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null
                    && ScreenId != null
                    && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    this.vm.TutorialAvailable = true;
                    this.vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    this.vm.TutorialAvailable = false;
                    this.vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                #endregion
                // GrdMgr must exist before init and initGridCategorias, which configure columns on
                // it.
                this.vm.GrdMgr = new Presentation.GridManager.GridManager(this.xamGridCategorias);
                this.vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
                this.vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                this.vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                this.textBoxSearch.OnEnterKeyPress += textBoxSearch_OnEnterKeyPress;

                // The grid layout is built before any data load is requested.
                this.vm.init(base.Dispatcher, this.ScreenId);
                this.vm.initGridCategorias();

                //Si se activa esta propiedad el formulario cargara automaticamente los datos grid de inicio
                //Si se desactiva aparecera vacio para no cargar el volumen de datos
                if (BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid == true)
                {
                    this.vm.loadCategorias();
                }
            }
            catch (Presentation.GridManager.GridManagerColumnaDuplicada)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla, columna duplicada");
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla.");
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clicks are ignored while a load or save is running.
                if (this.vm.IsBusy==false)
                {
                    this.vm.confirmar();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al confirmar.");
            }
        }

        /// <summary>
        /// Ends the busy state after every confirm, including one started from the close dialog.
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination is reset before searching, so a new filter is fetched through a fresh
                // pagination state.
                this.vm.GrdMgr.BeginPagination();
                this.search();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                this.search();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void textBoxSearch_OnEnterKeyPress(System.Windows.Input.KeyEventArgs e)
        {
            search();
        }

        /// <summary>
        /// Reloads at once only when there are no pending edits; otherwise the dialog's answer
        /// decides.
        /// </summary>
        void search()
        {
            try
            {

                if (this.vm.GrdMgr.HasDataChanged == false)
                {
                    this.vm.loadCategorias();
                }
                else
                {
                    Presentation.Controls.ChWinZalvovexMessageBox oMessageChild = new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_SAVE, MESSAGE_SAVE, Util.Constantes.InformMessageType.Question, Util.Constantes.InformMessageButton.YesNoCancel, Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.Ok, false);
                    oMessageChild.OnChWinZalvovexMessageBoxClosed += new Presentation.Controls.ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageSearchClosed);
                    oMessageChild.Show();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void messageBox_OnChWinZalvovexMessageSearchClosed(MessageBoxResult result)
        {
            try
            {
                // No discards the edits by reloading. Yes saves only when the grid has no
                // validation errors, and does not reload afterwards. Cancel leaves everything as
                // it is.
                switch (result)
                {
                    case MessageBoxResult.No:
                        this.vm.loadCategorias();
                        break;
                    case MessageBoxResult.Yes:
                        if (this.vm.GrdMgr.HasDataError == false)
                        {
                            this.vm.confirmar();    // Se comprueba HasDataError al volver de guardar
                        }
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null
                    && ScreenId != null
                    && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    // The stored value is parsed as a URI and opened in a new window. A malformed
                    // address makes the Uri constructor throw, and the message is shown in an
                    // error box.
                    Uri uri = new Uri(BrickControl.Auxiliares.UserInfo.FuncionesVideos[ScreenId]);
                    CustomControls.ZalvovexHyperlinkButton linkVideoForm = new CustomControls.ZalvovexHyperlinkButton();
                    linkVideoForm.NavigateUri = uri;
                    linkVideoForm.TargetName = "_blank";
                    linkVideoForm.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox oMessageChild = new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Util.Constantes.InformMessageType.Error);
                oMessageChild.Show();
            }
        }

        #endregion Eventos generales

        /// <summary>
        /// Returns true when the screen can close at once. With pending edits it returns false, and
        /// the dialog handler finishes or cancels the close.
        /// </summary>
        public Boolean Dispose()
        {
            Boolean bFormactivo = true;
            if (this.vm.GrdMgr.HasDataChanged == true)
            {
                bFormactivo = false;
                Presentation.Controls.ChWinZalvovexMessageBox oMessageChild = new Presentation.Controls.ChWinZalvovexMessageBox(TITLE_SAVE, MESSAGE_SAVE, Util.Constantes.InformMessageType.Question, Util.Constantes.InformMessageButton.YesNoCancel, Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.No, false);
                oMessageChild.OnChWinZalvovexMessageBoxClosed += new Presentation.Controls.ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxQuitClosed);
                oMessageChild.Show();
            }
            return bFormactivo;
        }

        private void messageBox_OnChWinZalvovexMessageBoxQuitClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.No:
                        this.vm.Close();
                        break;
                    case MessageBoxResult.Yes:
                        if (this.vm.GrdMgr.HasDataError == false)
                        {
                            // Subscribed before confirmar, so the close waits for the save to
                            // finish.
                            this.vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDoneQuitClosed;
                            this.vm.confirmar();
                        }
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        private void GrdMgr_ConfirmDoneQuitClosed(object sender, EventArgs e)
        {
            // Unsubscribes first, so this handler acts for this one close only. The screen then
            // closes only if the save left no data errors.
            this.vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneQuitClosed;
            try
            {
                if (this.vm.GrdMgr.HasDataError == false)
                {
                    this.vm.Close();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        #region IUserControlManager Members

        /// <summary>
        /// Returns the control's Name.
        /// </summary>
        public String getName()
        {
            return this.Name;
        }
        #endregion


        #region Habilitador Pantalla
        /// <summary>
        /// Applies styles to the content tree only after the control has loaded.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Not assigned in this class. It is the key for tutorial availability and for the help
        /// video address.
        /// </summary>
        public String ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {
        }
        #endregion
    }
}
