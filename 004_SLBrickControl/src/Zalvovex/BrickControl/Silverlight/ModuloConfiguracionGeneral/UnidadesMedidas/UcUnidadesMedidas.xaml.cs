/*
 * Code-behind for a unit-of-measure maintenance screen with a paged grid and a search box. The
 * Loaded handler connects the grid manager, the pager and the keys, and loads the first page only
 * when the user's CargarDatosGrid setting is on. The search button, F7, Enter in the search box
 * and page changes all reach search(), which asks about unsaved edits before reloading. Saving
 * from the button, from F10 or from a Yes answer goes through vm.confirmar, and the grid manager's
 * ConfirmDone clears the busy flag afterwards.
 */
using System.Diagnostics.CodeAnalysis;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.UnidadesMedidas
{
    public partial class UcUnidadesMedidas : UserControl, IUserControlManager
    {

        #region Atributos
        /// <summary>
        /// The view model declared under the "ViewModel" key in this control's XAML resources.
        /// </summary>
        private UnidadesMedidasViewModel vm;
        /// <summary>
        /// Reset in the constructor; it keeps the Loaded handler to a single run and turns
        /// regionalizar on only after Loaded.
        /// </summary>
        private bool loaded;
        private String TITLE_SAVE = Utility.Translator.Translate("Confirmación");
        private String MESSAGE_SAVE = Utility.Translator.Translate("¿Desea guardar los cambios?");

        #endregion

        #region Constructor

        public UcUnidadesMedidas()
        {
            InitializeComponent();

            // Fetched in the constructor so vm exists before any handler runs.
            vm = (UnidadesMedidasViewModel)Resources["ViewModel"];
            loaded = false;
        }

        #endregion

        #region Menu Superior

        private void UcUnidadesMedidas_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                // A repeated Loaded returns here, so no handler is attached twice.
                if (loaded) return;
                loaded = true;

                regionalizar();

                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                vm.GrdMgr = new GridManager(xamGridUnidadMedida);
                // The pager is attached before any page is loaded. PaginationGridManager is raised
                // on page changes and leads back to search().
                vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);


                KeyUp += new KeyEventHandler(UcUnidadesMedidas_KeyUp);
                textBoxSearch.OnEnterKeyPress += new ZalvovexTextBoxFind.OnEnterKeyPressHandler(textBoxSearch_OnEnterKeyPress);

                // init runs before initGridUnidadesMedidas, which configures the GrdMgr created
                // above.
                vm.init(Dispatcher, ScreenId);
                vm.initGridUnidadesMedidas();

                // Loads at once only if the user's setting asks for it; otherwise the grid stays
                // empty until a search.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                    vm.loadUnidadesMedidas();
            }
            catch (GridManagerColumnaDuplicada)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla, columna duplicada");
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla.");
            }
        }

        /// <summary>
        /// Teclas rapidas de la pantalla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcUnidadesMedidas_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F7:
                    buttonSearch_Click(null, null);
                    break;
                case Key.F10:
                    buttonSave_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ignored while the view model is busy with a load or a save, so a second save
                // cannot start over the first.
                if (!vm.IsBusy)
                {
                    vm.confirmar();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al confirmar.");
            }
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Raised when a save finishes; it clears the busy flag that confirmar set.
            vm.IsBusy = false;
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A search from the button or F7 calls BeginPagination first; page changes and the
                // Enter key call search() without it.
                vm.GrdMgr.BeginPagination();
                search();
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
                search();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }

        }

        private void textBoxSearch_OnEnterKeyPress(KeyEventArgs e)
        {
            // Has no try block of its own; search() catches its own failures.
            search();
        }

        private void search()
        {
            try
            {

                // Unlike the close prompt, this one puts the focus on No.
                if (vm.GrdMgr.HasDataChanged)
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE,
                                                                            MESSAGE_SAVE,
                                                                            Constantes.InformMessageType.DEFAULT,
                                                                            Constantes.InformMessageButton.YESNOCANCEL,
                                                                            ChWinZalvovexMessageBox.FocusButton.NO,
                                                                            false);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageSearchClosed);
                    messageBox.Show();
                }
                else

                    vm.loadUnidadesMedidas();
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void messageBox_OnChWinZalvovexMessageSearchClosed(MessageBoxResult result)
        {

            try
            {

                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // Yes saves only when there are no validation errors and does not reload
                        // here. With errors the method returns and nothing happens.
                        if (!vm.GrdMgr.HasDataError)
                        {
                            vm.confirmar();
                        }
                        else
                            return;
                        break;
                    case MessageBoxResult.No:

                        // No drops the edits by reloading with the current filter.
                        vm.loadUnidadesMedidas();

                        break;
                    case MessageBoxResult.Cancel:
                        break;

                    default:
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
                // Opens this screen's tutorial video address in a new window. Any failure, such as
                // an invalid address, is shown in an error box with the exception's message.
                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    new ZalvovexHyperlinkButton()
                    {
                        NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]),
                        TargetName = "_blank"
                    }.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                        Constantes.InformMessageType.ERROR,
                                        Constantes.InformMessageButton.OK
                                        ).Show();
            }
        }

        #endregion

        #region Métodos Interfaz

        /// <summary>
        /// Returns true when there is nothing to save. Otherwise it returns false so the caller
        /// keeps the screen open, and the quit prompt decides whether to close it.
        /// </summary>
        public bool Dispose()
        {
            Boolean dispose = true;
            if (vm.GrdMgr.HasDataChanged)
            {
                dispose = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE,
                                                                        MESSAGE_SAVE,
                                                                        Constantes.InformMessageType.DEFAULT,
                                                                        Constantes.InformMessageButton.YESNOCANCEL,
                                                                        ChWinZalvovexMessageBox.FocusButton.YES,
                                                                        false);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxQuitClosed);
                messageBox.Show();
            }
            return dispose;
        }

        private void messageBox_OnChWinZalvovexMessageBoxQuitClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.GrdMgr.HasDataError)
                        {
                            // Attached before confirmar so the screen closes once the save
                            // completes.
                            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneQuitClosed);
                            vm.confirmar();
                        }
                        else
                            return;
                        break;
                    case MessageBoxResult.No:
                        vm.Close();
                        break;
                    case MessageBoxResult.Cancel:
                        break;

                    default:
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
            // Removes itself first, so only this save closes the screen; a delegate for the same
            // method and target compares equal, so the new delegate matches. The screen closes
            // only if no data errors remain.
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDoneQuitClosed);
            try
            {
                if (!vm.GrdMgr.HasDataError)
                {
                    vm.Close();
                }
            }
            catch (Exception)
            {

                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }

        }

        public string getName()
        {
            // Returns the control's XAML Name.
            return Name;
        }

        public void regionalizar()
        {
            // Does nothing until Loaded has run.
            if (!loaded) return;

            Estilizar.recorrerControles(base.Content);
        }

        public String ScreenId { get; set; }

        /// <summary>
        /// Empty body; the screen has nothing to do for this call.
        /// </summary>
        public void cambiarAnimacionTileView()
        {
        }
        #endregion

    }

}
