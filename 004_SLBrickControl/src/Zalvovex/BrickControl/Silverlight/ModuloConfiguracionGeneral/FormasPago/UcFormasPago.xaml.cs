/*
 * Drives a screen that lists payment forms in a paged grid and lets the user drill into one form's
 * due dates. Navigation works through a bar with a home button, left entries for visited forms and
 * right toggle buttons. The Loaded handler wires the grid manager, the navigation bar and the
 * shortcut keys, then initialises the view model. Any action that could drop edits (search,
 * navigation, closing) first checks vm.HasDataChanged and, if it is set, asks whether to save. On
 * Yes it subscribes a one-shot handler to GrdMgr.ConfirmDone and calls vm.confirmar(), continuing
 * only if HasDataError is false. Navigation is two-step: a target is put in PantallaSiguiente, and
 * doNavigation later copies it into PantallaActual and rebuilds the buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.FormasPago
{
    public partial class UcFormasPago : UserControl, IUserControlManager
    {
        #region Private Members

        #region Fields

        /// <summary>
        /// View model taken from the XAML resource "ViewModel"; every handler reads and writes its
        /// state, so it is the only state shared across the asynchronous dialog callbacks.
        /// </summary>
        private FormasPagoViewModel vm;
        /// <summary>
        /// Holds the latest save prompt; search, navegar and Dispose each replace it with a new
        /// dialog and their own closed handler.
        /// </summary>
        private ChWinZalvovexMessageBox messageBox;
        /// <summary>
        /// Translation key for the label of the fixed right-hand toggle button shown on the payment
        /// form list.
        /// </summary>
        private const string VENCIMIENTOS = "Vencimientos";
        /// <summary>
        /// Guards the Loaded handler so the wiring below runs once; if Loaded were raised again
        /// without it, every handler would be subscribed twice and fire twice.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Translated once when the control is built and shared by all save prompts;
        /// tNav_ButtonClick declares locals with the same names that hide these.
        /// </summary>
        private string titulo = Utility.Translator.Translate("Confirmación");
        private string mensaje = Utility.Translator.Translate("¿Desea guardar los cambios?");

        #endregion        

		#endregion

        #region Construcctor

        public UcFormasPago()
        {
            InitializeComponent();
            // Resources is only filled by InitializeComponent, so this lookup must follow it; a
            // resource of another type makes the cast throw here.
            vm = (FormasPagoViewModel)Resources["ViewModel"];
            loaded = false;
        }

        #endregion

        #region Events

        private void UcFormasPago_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                // Set before the rest of the setup, so a failure further down still prevents a
                // second run on the next Loaded event.
                loaded = true;

                // regionalizar only styles controls when loaded is true, so it has to be called
                // after the flag is set.
                regionalizar();

                // A video tutorial is offered only when the user's video map exists, the host has
                // set ScreenId and the map has that id as a key; the same test gates
                // buttonAyuda_Click.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // The grid manager must exist on the view model before the subscriptions below,
                // and every later handler reaches the grid through vm.GrdMgr.
                vm.GrdMgr = new GridManager(xamWebGridFormasPago);
                // This permanent handler clears IsBusy after each confirm; the one-shot handlers
                // added by the save prompts run alongside it.
                vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
                vm.GrdMgr.GridDoubleClickRow += GridMgr_GridDoubleClickRow;
                vm.GrdMgr.CellComboButtonClick += GrdMgr_CellComboButtonClick;
                vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;

                tNav.ButtonClick += tNav_ButtonClick;
                objZalvovexTextBoxBuscar.KeyUp += objZalvovexTextBoxBuscar_KeyUp;
                this.KeyUp += UcFormasPago_KeyUp;

                // Inicializamos el ViewModel
                vm.init(this.Dispatcher, ScreenId);

                // init receives the UI dispatcher and ScreenId before start is called.
                vm.start();
                // Built after start so the toggle buttons match the screen stored in
                // vm.PantallaActual.
                updateToggleButton();
            }
            catch (Exception)
            {
                // Setup failures are not rethrown; they only surface as a translated message on
                // the view model.
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla");
            }
        }

        private void objZalvovexTextBoxBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the search box takes the same path as the search button, including the
            // unsaved-changes prompt; the null arguments are never read by the handler.
            if (e.Key == Key.Enter)
            {
                button_search_Click(null, null);
            }
        }

        private void UcFormasPago_KeyUp(object sender, KeyEventArgs e)
        {
            // F3 searches and F6 saves from anywhere in the control; all other keys are ignored.
            switch (e.Key)
            {
                case Key.F3:
                    button_search_Click(null, null);
                    break;
                case Key.F6:
                    button_save_Click(null, null);
                    break;
            }
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Runs after every confirm, whether started by F6, the save button or a prompt.
            vm.IsBusy = false;
        }

        /// <summary>
        /// The page index argument is not used here; the view model search is simply re-run.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.search(false);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de paginación");
            }
        }

        private void GrdMgr_CellComboButtonClick(object sender, EventArgs e)
        {
            try
            {
                // A new child window is created on each click, and its ConfirmDone handler is
                // attached to that instance only.
                ChildWinTiposDocumentosCartera childTiposDocumentos = new ChildWinTiposDocumentosCartera();
                childTiposDocumentos.ConfirmDone += childTiposDocumentos_ConfirmDone;
                childTiposDocumentos.regionalizar();
                childTiposDocumentos.Show();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciar subpantalla");
            }
        }

        void childTiposDocumentos_ConfirmDone(object sender, EventArgs e)
        {
            // When the child window confirms, the view model reloads its payment type data.
            vm.reloadDatosTiposDePago();
        }

        /// <summary>
        /// Saves straight away without a prompt; IsBusy is cleared later by GrdMgr_ConfirmDone.
        /// </summary>
        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.confirmar();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al Confirmar");
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no pending edits the paging is reset and doNavigation reloads the screen
                // held in PantallaSiguiente, which normally equals PantallaActual.
                if (!vm.HasDataChanged)
                {
                    vm.resetPagination();
                    doNavigation(true);
                }
                else
                {
                    messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, InformMessageType.WARNING, InformMessageButton.YESNO);
                    messageBox.OnChWinZalvovexMessageBoxClosed += messageBox_OnChWinZalvovexMessageBoxRefresh;
                    messageBox.Show();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al Buscar");
            }
        }

        /// <summary>
        /// Yes saves only when the view model reports no data errors; otherwise nothing happens and
        /// the edits stay on screen. No discards the edits by reloading.
        /// </summary>
        void messageBox_OnChWinZalvovexMessageBoxRefresh(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.HasDataError)
                        {
                            // Subscribed just before confirmar so this handler catches the
                            // ConfirmDone of this save; the handler removes itself.
                            vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDoneRefresh;
                            vm.confirmar();
                        }
                        break;
                    case MessageBoxResult.No:
                        vm.resetPagination();
                        doNavigation(true);
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }

        void GrdMgr_ConfirmDoneRefresh(object sender, EventArgs e)
        {
            // Unsubscribed first and outside the try, so later saves (F6, save button) do not also
            // trigger a reload, even if the reload throws.
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneRefresh;

            try
            {
                if (!vm.HasDataError)
                {
                    vm.resetPagination();
                    doNavigation(true);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }

        /// <summary>
        /// Handles the prompt opened by Dispose, which has Yes, No and Cancel; Cancel matches no
        /// case, so the control stays open.
        /// </summary>
        void msgBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (!vm.HasDataError)
                        {
                            vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDoneClosed;
                            vm.confirmar();
                        }
                        break;
                    case MessageBoxResult.No:
                        // Closes without saving, discarding the edits.
                        vm.Close();
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla");
            }
        }

        void GrdMgr_ConfirmDoneClosed(object sender, EventArgs e)
        {
            // One-shot: removed first so later confirms do not close the screen.
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneClosed;

            try
            {
                if (!vm.HasDataError)
                {
                    // Closes only if the save left no data errors; otherwise the screen stays open
                    // with its edits.
                    vm.Close();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }

        private void GridMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                // Only payment form rows drill down; double-clicks on other row objects are
                // ignored.
                if (e.ObjectBusiness is FormaDePago)
                {
                    // Ends any cell edit in progress without cancelling it, before navegar reads
                    // HasDataChanged.
                    vm.GrdMgr.Grid.ExitEditMode(false);
                    vm.PantallaSiguiente = FormasPagoViewModel.ModoPantalla.FormaDePagoVencimientos;
                    navegar();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de navegación");
            }
        }

        private void tNav_ButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string titulo = Utility.Translator.Translate("Información");
                string mensaje = Utility.Translator.Translate("Seleccione una Forma de Pago");
                // The order of tests matters: RadioButton derives from ToggleButton, so the
                // RadioButton branch must come before the ToggleButton branch or left-hand entries
                // would be treated as right-hand buttons.
                if (sender is Button)
                {
                    // Es el botón de inicio, se va directamente a la pantalla de formas de pago
                    vm.PantallaSiguiente = FormasPagoViewModel.ModoPantalla.FormaDePago;
                    navegar();

                    // Desmarcamos los ToggleButton hijos del TNav
                    foreach (ToggleButton radioButtonTNav in tNav.ChildrenRight)
                    {
                        radioButtonTNav.IsChecked = false;
                    }
                }
                else if (sender is RadioButton)
                {
                    // Es un botón "hijo" del TNav que representa a una forma de pago
                    RadioButton radioButtonTNav = sender as RadioButton;

                    // Left-hand entries without a Tag are ignored; the entries built by
                    // doNavigation carry the payment form in Tag and the target screen in
                    // DataContext.
                    if (radioButtonTNav.Tag != null)
                    {
                        vm.PantallaSiguiente = (FormasPagoViewModel.ModoPantalla)radioButtonTNav.DataContext;

                        if (radioButtonTNav.Tag is FormaDePago)
                            vm.FormaDePagoSelected = (FormaDePago)radioButtonTNav.Tag;

                        navegar();
                    }
                }
                else if (sender is ToggleButton)
                {
                    // Es un botón "hijo" (de la derecha) del TNav
                    ToggleButton radioButtonTNav = sender as ToggleButton;

                    // On the due dates screen a click only keeps the button checked, with no
                    // navigation.
                    if (vm.PantallaActual != FormasPagoViewModel.ModoPantalla.FormaDePagoVencimientos)
                    {
                        // Moving to due dates needs a selected row; without one the button is
                        // unchecked and a warning is shown instead.
                        if (vm.GrdMgr.Grid.SelectionSettings.SelectedRows.Count > 0)
                        {
                            vm.PantallaSiguiente = (FormasPagoViewModel.ModoPantalla)radioButtonTNav.DataContext;
                            navegar();
                        }
                        else
                        {
                            (sender as ToggleButton).IsChecked = false;
                            // Uses the local title and message declared at the top of this method,
                            // not the save-prompt fields.
                            ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(titulo, mensaje, InformMessageType.WARNING, InformMessageButton.OK);
                            msgBox.Show();
                        }
                    }
                    else
                        (sender as ToggleButton).IsChecked = true;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de navegación");
            }
        }

        /// <summary>
        /// Navega a la pantalla solicitada. Si se han realizado cambios, avisa y ofrece guardar. Si el guardado
        /// falla, permanece en la pantalla actual.
        /// </summary>
        private void navegar()
        {
            // Goes straight to doNavigation when nothing is pending; otherwise the move waits for
            // the user's answer.
            if (!vm.HasDataChanged)
            {
                doNavigation(true);
            }
            else
            {
                messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, InformMessageType.WARNING,
                                                    InformMessageButton.YESNO);
                // The answer is handled in msgBox_OnChWinZalvovexMessageBoxNavigate, which either
                // saves first or discards.
                messageBox.OnChWinZalvovexMessageBoxClosed += msgBox_OnChWinZalvovexMessageBoxNavigate;
                messageBox.Show();
            }
        }

        void msgBox_OnChWinZalvovexMessageBoxNavigate(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // Whether the save worked is checked in GrdMgr_ConfirmDoneNavigate, which
                        // decides whether to move.
                        vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDoneNavigate;
                        vm.confirmar();
                        break;
                    case MessageBoxResult.No:
                        // No moves on and leaves the unsaved edits to the reload of the target
                        // screen.
                        doNavigation(true);
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de navegación");
            }        
        }

        void GrdMgr_ConfirmDoneNavigate(object sender, EventArgs e)
        {
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneNavigate;

            try
            {
                if (!vm.HasDataError)
                {
                    doNavigation(true);
                }
                else
                {
                    // On a failed save the target is reset to the current screen, so a later
                    // search reload stays where the user is.
                    vm.PantallaSiguiente = vm.PantallaActual;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }

        /// <summary>
        /// Efectua la navegación despues de que se hayan realizado (o no) los cambios de datos en base de datos
        /// </summary>
        private void doNavigation(bool redefineColumns)
        {
            // PantallaActual must be set before updateToggleButton, which builds the right-hand
            // buttons from it.
            vm.PantallaActual = vm.PantallaSiguiente;
            updateToggleButton();

            switch (vm.PantallaActual)
            {
                case FormasPagoViewModel.ModoPantalla.FormaDePago:
                    vm.navegarRaiz(redefineColumns);
                    break;
                case FormasPagoViewModel.ModoPantalla.FormaDePagoVencimientos:
                    // Uses the same width of 140 as the right-hand toggle button.
                    ZalvovexRadioButtonTNav boton = new ZalvovexRadioButtonTNav();
                    boton.IsChecked = true;
                    boton.Width = 140;

                    // With a single left entry, no payment form entry exists yet, so one is added
                    // for vm.SelectedObject, which must be a FormaDePago. Its Tag and DataContext
                    // are what the RadioButton branch of tNav_ButtonClick reads to return here.
                    // With more entries, the form chosen earlier through that branch is used.
                    if (tNav.ChildrenLeft.Count == 1)
                    {
                        boton.Tag = vm.SelectedObject as FormaDePago;
                        boton.Content = (vm.SelectedObject as FormaDePago).Descripcion;
                        boton.DataContext = FormasPagoViewModel.ModoPantalla.FormaDePagoVencimientos;
                        tNav.addItemNavegacion(boton);

                        vm.navegar(vm.SelectedObject as FormaDePago, redefineColumns);
                    }
                    else
                    {
                        vm.navegar(vm.FormaDePagoSelected, redefineColumns);
                    }
                    break;
            }
        }

        /// <summary>
        /// Actualiza los ToggleButton del TNav
        /// </summary>
        private void updateToggleButton()
        {
            // Limpiamos los botones de la derecha
            tNav.ChildrenRight.Clear();

            // Añadimos los botones fijos (ahora se crean uno a uno para no reutilizar los mismos botones dentro del 
            // TNav, ya que Silverlight no lo soporta bien, sólo Firefox que los mueve arrastrando "parents")
            ZalvovexToggleButtonTNav buttonVencimientos = new ZalvovexToggleButtonTNav();
            // Buttons are recreated on each call instead of reused; a control can only have one
            // parent in the visual tree.
            buttonVencimientos.Width = 140;

            // Only the payment form list gets the due dates button; on the due dates screen the
            // right side stays empty after the Clear above.
            switch (vm.PantallaActual)
            {
                case FormasPagoViewModel.ModoPantalla.FormaDePago:
                    buttonVencimientos.Content = Utility.Translator.Translate(VENCIMIENTOS);
                    buttonVencimientos.DataContext = FormasPagoViewModel.ModoPantalla.FormaDePagoVencimientos;
                    break;
            }
            switch (vm.PantallaActual)
            {
                case FormasPagoViewModel.ModoPantalla.FormaDePago:
                    tNav.addItemFijo(buttonVencimientos);
                    break;
            }
        }

        #endregion

        #region Public Methods

        #region IUserControlManager

        /// <summary>
        /// Returns true when nothing is pending, so the host may close now. Otherwise it shows the
        /// three-button prompt and returns false; any close then happens later through vm.Close in
        /// msgBox_OnChWinZalvovexMessageBoxClosed.
        /// </summary>
        public bool Dispose()
        {
            bool allow = true;
            if (vm.HasDataChanged)
            {
                messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, InformMessageType.WARNING, InformMessageButton.YESNOCANCEL);
                messageBox.OnChWinZalvovexMessageBoxClosed += msgBox_OnChWinZalvovexMessageBoxClosed;
                messageBox.Show();
                allow = false;
            }

            return allow;
        }

        public string getName()
        {
            // Translated title the host shows for this screen.
            return Utility.Translator.Translate("Formas de Pago");
        }

        #endregion

        #region Regionalizar

		/// <summary>
		/// Public so the host can re-apply styling; before the first Loaded it does nothing,
		/// because loaded is still false.
		/// </summary>
		public void regionalizar()
		{
            try
            {
                if (loaded)
                {
                    Estilizar.recorrerControles(Content);
                }
			}
            catch (Exception ex)
            {
                // Errors reach the caller; from the Loaded handler they become its "Error al
                // iniciar la pantalla" message.
                throw ex;    
            }
		}

		#endregion

		#region ScreenId

		/// <summary>
		/// Set by the host before Loaded; it is passed to vm.init and used as the key into the
		/// user's video map.
		/// </summary>
		public string ScreenId { get; set; }

		#endregion

		#region Ayuda

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    // Opens the tutorial URL for this screen in a new browser window; a malformed
                    // URL makes the Uri constructor throw, and its message is shown in the catch.
                    new ZalvovexHyperlinkButton { NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]), TargetName = "_blank" }.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chLoad = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.WARNING, InformMessageButton.OK);
                chLoad.Show();
            }
        }

		#endregion

        #endregion
    }
}
