/*
 * Code-behind for a screen that edits a paged grid of TiposIva rows through an IVAsViewModel taken
 * from the control's XAML resources. On the first load it styles the controls and sets the
 * tutorial state. It then builds a GridManager over xamGridTipoIva and its pager and hooks the
 * search, paging and confirm events. Last, it initialises the view model and loads rows if the
 * user's settings ask for it. Search, paging and closing all pass through one guard: when the grid
 * holds unsaved edits, a Yes/No/Cancel prompt decides whether to save, discard by reloading, or do
 * nothing. Dispose returns false while that prompt is pending, and the answer later saves, closes,
 * or leaves the screen open.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using System.Windows.Browser;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.IVAs
{
    public partial class UcIVAs : UserControl, IUserControlManager
    {
        /// <summary>
        /// Key into UserInfo.FuncionesVideos that selects this screen's tutorial video; when it is
        /// null, no tutorial is offered.
        /// </summary>
        public string ScreenId { get; set; }

        private IVAsViewModel vm;

        /// <summary>
        /// Set on the first Loaded event; it guards the one-time setup and gates regionalizar,
        /// which does nothing until this is true.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Prompt title and text, translated once per instance at construction and shared by the
        /// search prompt and the close prompt.
        /// </summary>
        private string TITLE_SAVE = Utility.Translator.Translate("Confirmación");
        private string MESSAGE_SAVE = Utility.Translator.Translate("¿Desea guardar los cambios?");

        public UcIVAs()
        {
            InitializeComponent();

            // The view model is the instance declared under the key ViewModel in the XAML
            // resources, so the bindings and this code share one object; the cast throws if that
            // resource has another type.
            this.vm = (IVAsViewModel)this.Resources["ViewModel"];
            this.loaded = false;
        }

        private void UcIVAs_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is re-added to the visual tree; returning
                // here keeps the event handlers from being attached twice.
                if (this.loaded == true)
                {
                    return;
                }

                // Must be set before regionalizar, which returns early while loaded is false.
                this.loaded = true;

                regionalizar();

                // The tutorial counts as available only when the video map exists, a screen id was
                // assigned and the map has an entry for it; buttonAyuda_Click repeats the same
                // test.
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && this.ScreenId != null && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    this.vm.TutorialAvailable = true;
                    this.vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    this.vm.TutorialAvailable = false;
                    this.vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // The grid manager wraps xamGridTipoIva and its pager; its pagination event drives
                // search and its ConfirmDone event clears the busy flag.
                this.vm.GrdMgr = new GridManager(xamGridTipoIva);
                this.vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);

                this.textBoxSearch.OnEnterKeyPress += new ZalvovexTextBoxFind.OnEnterKeyPressHandler(textBoxSearch_OnEnterKeyPress);
                this.KeyUp += new KeyEventHandler(UcIVAs_KeyUp);

                // init receives the Dispatcher and screen id before initGridTiposIva and any load,
                // so the view model is set up before the grid columns are defined.
                vm.init(this.Dispatcher, this.ScreenId);
                this.vm.initGridTiposIva();

                // Rows are fetched at load only when the current user's CargarDatosGrid setting is
                // on; otherwise the grid stays empty until a search.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    vm.loadTiposIva();
                }
            }
            catch (GridManagerColumnaDuplicada)
            {
                // Raised by the grid setup when a column is defined twice; any other failure gets
                // the generic message below.
                this.vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla, columna duplicada");
            }
            catch (Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla.");
            }
        }

        /// <summary>
        /// F3 acts like the search button and F6 like the save button; both handlers ignore sender
        /// and args, so nulls are passed.
        /// </summary>
        private void UcIVAs_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    {
                        buttonSearch_Click(null, null);
                        break;
                    }
                case Key.F6:
                    {
                        buttonSave_Click(null, null);
                        break;
                    }
            }
        }

        private void buttonSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // While a confirm is in flight, further save requests are dropped;
                // GrdMgr_ConfirmDone clears IsBusy when the grid manager reports completion.
                if (this.vm.IsBusy)
                    return;

                vm.confirmar();
            }
            catch (Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al confirmar.");
            }
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        private void buttonSearch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Only an explicit search calls BeginPagination first; page changes from the pager
                // go straight to search.
                this.vm.GrdMgr.BeginPagination();
                search();
            }
            catch (System.Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                search();
            }
            catch (System.Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void textBoxSearch_OnEnterKeyPress(KeyEventArgs e)
        {
            search();
        }

        /// <summary>
        /// Shared by the search button, F3, Enter in the search box and page changes. With unsaved
        /// edits it asks Yes/No/Cancel with Yes focused and lets
        /// messageBox_OnChWinZalvovexMessageSearchClosed decide; otherwise it reloads at once.
        /// </summary>
        private void search()
        {
            try
            {
                if (this.vm.GrdMgr.HasDataChanged)
                {
                    ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(TITLE_SAVE, MESSAGE_SAVE, InformMessageType.Question, InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.Yes);
                    chWinZalvovexMessageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageSearchClosed);
                    chWinZalvovexMessageBox.Show();
                }
                else
                {
                    this.vm.loadTiposIva();
                }
            }
            catch (System.Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Yes saves only when the grid reports no data errors and does not reload afterwards. No
        /// discards the edits by reloading. Cancel, or any other result, leaves the grid and its
        /// edits untouched.
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageSearchClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            if (!this.vm.GrdMgr.HasDataError)
                            {
                                this.vm.confirmar();
                            }
                            break;
                        }
                    case MessageBoxResult.No:
                        {
                            this.vm.loadTiposIva();
                            break;
                        }
                }
            }
            catch (System.Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Opens the tutorial URL mapped to ScreenId in a new window by triggering a hyperlink
        /// button from code; a malformed URL makes the Uri constructor throw, and its message is
        /// shown in an error box.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && this.ScreenId != null && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    ZalvovexHyperlinkButton zalvovexHyperlinkButton = new ZalvovexHyperlinkButton();

                    zalvovexHyperlinkButton.NavigateUri = new Uri(BrickControl.Auxiliares.UserInfo.FuncionesVideos[this.ScreenId]);
                    zalvovexHyperlinkButton.TargetName = "_blank";

                    zalvovexHyperlinkButton.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                messageBox.Show();
            }
        }

        /// <summary>
        /// Returns true when the screen may close now. With unsaved edits it returns false and
        /// shows a Yes/No/Cancel prompt with No focused; closing then happens, if at all, from
        /// messageBox_OnChWinZalvovexMessageBoxQuitClosed.
        /// </summary>
        public bool Dispose()
        {
            bool ret = true;

            if (this.vm.GrdMgr.HasDataChanged)
            {
                ret = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE, MESSAGE_SAVE, InformMessageType.Question, InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxQuitClosed);
                messageBox.Show();
            }

            return ret;
        }

        private void messageBox_OnChWinZalvovexMessageBoxQuitClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        {
                            if (!this.vm.GrdMgr.HasDataError)
                            {
                                // Subscribed before confirmar so the completion event is not
                                // missed even if it is raised during the call; GrdMgr_ConfirmDone
                                // also runs and clears IsBusy.
                                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneQuitClosed);
                                vm.confirmar();
                            }
                            break;
                        }
                    case MessageBoxResult.No:
                        {
                            // No closes through the view model without saving; Cancel matches no
                            // case and keeps the screen open.
                            vm.Close();
                            break;
                        }
                }
            }
            catch (System.Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        private void GrdMgr_ConfirmDoneQuitClosed(object sender, EventArgs e)
        {
            // One-shot handler. Removing a new delegate for the same method and target detaches
            // the earlier subscription, so later saves from the button do not close the screen.
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDoneQuitClosed);

            try
            {
                // The screen closes only if the save left no data errors in the grid; otherwise it
                // stays open with the edits.
                if (!this.vm.GrdMgr.HasDataError)
                {
                    vm.Close();
                }
            }
            catch (System.Exception ex)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Applies Estilizar to every control under Content; it does nothing until the first Loaded
        /// event has set loaded.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded == false)
            {
                return;
            }

            Estilizar.recorrerControles(this.Content);
        }

        public void cambiarAnimacionTileView()
        {
        }
    }
}
