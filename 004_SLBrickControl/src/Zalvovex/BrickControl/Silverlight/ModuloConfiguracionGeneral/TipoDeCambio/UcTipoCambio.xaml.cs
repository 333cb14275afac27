/*
 * Drives an exchange-rate style screen: a grid wrapped in a GridManager, a view model taken from
 * the control's resources, and search, save, help and close actions. The Loaded handler wires
 * everything once. Search and close both check the grid for unsaved changes and ask the user
 * first. When the user answers Yes, a one-shot ConfirmDone handler is attached before vm.confirmar
 * runs, so the search or close continues only after the confirmation finishes and only if the grid
 * reports no errors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.TipoDeCambio
{
    public partial class UcTipoCambio : UserControl, IUserControlManager
    {
        /// <summary>
        /// Resolved from the control's resource dictionary; the as-cast gives null if the resource
        /// has another type, and every handler below dereferences it.
        /// </summary>
        private TipoCambioViewModel vm;
        /// <summary>
        /// Set by the first Loaded run; it also gates styling in regionalizar.
        /// </summary>
        private bool loaded;
        public UcTipoCambio()
        {
            InitializeComponent();

            vm = this.Resources["ViewModel"] as TipoCambioViewModel;
            loaded = false;
        }
        
        #region TERMINACION DEL MODULO
       
        /// <summary>
        /// Translated once per instance when fields initialize, then reused as titles and texts for
        /// the info and save prompts.
        /// </summary>
        private string TITLE_INFO = Utility.Translator.Translate("Información");
        private string MESSAGE_INFO = Utility.Translator.Translate("Seleccione una moneda base y una fecha para realizar la búsqueda.");

        private string TITLE_SAVE = Utility.Translator.Translate("Confirmación");
        private string MESSAGE_SAVE = Utility.Translator.Translate("¿Desea guardar los cambios?");

        #endregion

        public string ScreenId { get; set; }

        #region Eventos
        private void UcTipoCambio_Loaded(object sender, RoutedEventArgs e)
        {
            try 
            {
                // Loaded can fire again if the control re-enters the visual tree; without this
                // guard ConfirmDone and KeyUp would be subscribed twice and each handler would run
                // twice.
                if (loaded)
                    return;
                else
                    loaded = true;

                // Runs after loaded is set, so regionalizar actually applies the styles here.
                this.regionalizar();

                // Same three-part check as buttonAyuda_Click; the short-circuit skips the lookup
                // when the map or ScreenId is null.
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                
                // The grid manager must exist before vm.init and initGridTipoCambio run.
                // GrdMgr_ConfirmDone stays subscribed for the control's lifetime and clears IsBusy
                // after every confirmation.
                vm.GrdMgr = new GridManager(xamGridTipoCambio);
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;

                this.KeyUp += UcTipoCambio_KeyUp;
                vm.init(this.Dispatcher, this.ScreenId);
                vm.initGridTipoCambio();
            }
            catch (GridManagerColumnaDuplicada)
            {
                // This catch must come before the general one so a duplicate-column failure gets
                // its specific message.
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla, columna duplicada");                
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla.");                
            }
        }
        private void UcTipoCambio_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Null sender and args are passed because neither click handler reads them.
                case System.Windows.Input.Key.F3: this.buttonSearch_Click(null, null); break;
                case System.Windows.Input.Key.F6: this.buttonSave_Click(null, null); break;
            }
        }
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try 
            {
                // Skips confirming while vm.IsBusy is set; GrdMgr_ConfirmDone clears it when the
                // grid reports the confirmation done.
                if (!vm.IsBusy)
                    vm.confirmar();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al confirmar.");  
            }
        }
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }
        #region BUSCAR TIPO DE CAMBIO

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try 
            {
                // With no pending changes, the currency and date are validated in trySearch; the
                // prompt paths below call doSearch directly and skip that validation.
                if (!vm.GrdMgr.HasDataChanged)
                {
                    this.trySearch();
                }
                else
                {
                    // Cancel leaves the grid untouched, because
                    // messageBox_OnMessageBoxClosedSearch acts only on Yes or No.
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITLE_SAVE, this.MESSAGE_SAVE, Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No);
                    messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnMessageBoxClosedSearch);
                    messageBox.Show();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");  
            }
        }
        private void messageBox_OnMessageBoxClosedSearch(MessageBoxResult result)
        {
            try 
            {
                // No discards nothing explicitly, it just reloads; Yes with grid errors does
                // nothing further.
                if (MessageBoxResult.No == result)
                    this.doSearch();
                else if (MessageBoxResult.Yes == result)
                {
                    if (!vm.GrdMgr.HasDataError)
                    {
                        // Subscribed only for this request; GrdMgr_ConfirmDone also fires for the
                        // same confirmation.
                        vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDoneSearch;
                        vm.confirmar();
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }
        private void GrdMgr_ConfirmDoneSearch(object sender, EventArgs e)
        {
            // Detach first so a later confirmation, for example from F6, does not trigger a
            // search.
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneSearch;
            try 
            {
                // Errors are rechecked after confirming; the search runs only when the grid came
                // back clean.
                if (!vm.GrdMgr.HasDataError)
                    this.doSearch();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }
        private void trySearch()
        {
            // For example, an empty MonedaCode or a null Fecha shows the info box and loads
            // nothing.
            if (string.IsNullOrEmpty(vm.MonedaCode) || vm.Fecha == null)
            {
                new ChWinZalvovexMessageBox(this.TITLE_INFO, this.MESSAGE_INFO, Constantes.InformMessageType.Info, Constantes.InformMessageButton.OK, ChWinZalvovexMessageBox.FocusButton.No).Show();
                return;
            }
            this.doSearch();
        }

        private void doSearch()
        {
            try
            {
                // Shared by trySearch and both prompt paths, so load failures always end in the
                // same message.
                vm.loadGridTipoCambio();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");    
            }
            
        }
        #endregion

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the screen's tutorial address in a new window through a hyperlink button.
                // A malformed string makes the Uri constructor throw, and its message is shown in
                // the error box.
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    ZalvovexHyperlinkButton buton = new ZalvovexHyperlinkButton();
                    buton.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);
                    buton.TargetName = "_blank";
                    buton.OnClickPublic();
                }
            }
            catch(Exception ex)
            {
                ChWinZalvovexMessageBox mb = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Info, Constantes.InformMessageButton.OK);
                mb.Show();
            }
        }
        #endregion

        #region interfaz
        /// <summary>
        /// Present only to satisfy IUserControlManager; it does nothing here.
        /// </summary>
        public void cambiarAnimacionTileView()
        {
        }

        /// <summary>
        /// Returns true when nothing changed, so the caller can close at once. Otherwise it returns
        /// false and shows the prompt; any close then happens later through vm.Close in the prompt
        /// handlers.
        /// </summary>
        public bool Dispose()
        {
            bool result = true;
            if (vm.GrdMgr.HasDataChanged)
            {
                result = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE, MESSAGE_SAVE, Constantes.InformMessageType.Question, Constantes.InformMessageButton.OKNoCancel, ChWinZalvovexMessageBox.FocusButton.OK);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();
            }
            return result;
        }

        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                // No closes without confirming the pending edits.
                if (MessageBoxResult.No == result)
                    vm.Close();
                else if (MessageBoxResult.Yes == result)
                {
                    if (!vm.GrdMgr.HasDataError)
                    {
                        // One-shot subscription, removed in GrdMgr_ConfirmDoneClosed.
                        vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDoneClosed;
                        vm.confirmar();
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }
        private void GrdMgr_ConfirmDoneClosed(object sender, EventArgs e)
        {
            // Detach first so later confirmations do not close the screen.
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneClosed;
            try
            {
                // Closes only if the confirmation left no grid errors.
                if (!vm.GrdMgr.HasDataError)
                    vm.Close();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            try
            {
                // Before the first Loaded run this is a no-op, because the content is not styled
                // until loaded is true.
                if (loaded)
                    Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
