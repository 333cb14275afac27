/*
 * Code-behind for a currency screen with two modes that share one grid: the currency list
 * (Monedas) and the currencies associated with one selected currency (MonedasAsociadas). On the
 * first Loaded event it creates the GridManager, wires grid, keyboard and navigation-bar events,
 * initialises the view model and may load data. Every refresh, page change and mode switch goes
 * through trySearch. If edits are pending, trySearch asks whether to save first. doSearch then
 * switches the mode when needed and reloads. Saving before continuing relies on one-shot
 * ConfirmDone handlers that unsubscribe themselves. SignoConverterText maps key/value entries to
 * display text for the Signo column.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.Estilos;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using System.Windows.Data;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Silverlight.CustomControls;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Monedas
{
    #region ConverterTextoSigno
    /// <summary>
    /// Convert shows the entry's Value and ConvertBack returns its Key. The value must be a
    /// KeyValuePair&lt;object, object&gt;: any other type fails the cast, and null fails the
    /// unboxing.
    /// </summary>
    public class SignoConverterText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((KeyValuePair<object, object>)value).Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((KeyValuePair<object, object>)value).Key;
        }
    }
    #endregion
    public partial class UcMonedas : UserControl, IUserControlManager
    {
        /// <summary>
        /// Taken from the XAML resource named "ViewModel", so the view and its bindings share this
        /// single instance.
        /// </summary>
        private MonedasViewModel vm;
        /// <summary>
        /// Guards the Loaded handler, which Silverlight can raise more than once for the same
        /// control; regionalizar also checks it.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Set on every trySearch call. Only the search button and its shortcut pass true; when
        /// true, doSearch calls BeginPagination before reloading.
        /// </summary>
        private bool isSearching = false;

        /// <summary>
        /// These texts are translated once, when the control is constructed.
        /// </summary>
        private String TITLE_SAVE = Utility.Translator.Translate("Confirmación");
        private String MESSAGE_SAVE = Utility.Translator.Translate("¿Desea guardar los cambios?");
        private String TEXT_NAV_BUTTON = Utility.Translator.Translate("Monedas Asociadas");

        public UcMonedas()
        {
            InitializeComponent();

            this.vm = (MonedasViewModel)Resources["ViewModel"];
            loaded = false;
        }

        #region Eventos

        private void UcMonedas_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                loaded = true;

                regionalizar();

                // A tutorial counts as available only when this screen's ScreenId has an entry in
                // the user's video table; the same lookup is repeated in buttonAyuda_Click.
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

                // A new GridManager is created over this control's grid; every handler below and
                // the view model's load methods depend on it.
                vm.GrdMgr = new GridManager(xamGridMonedas);
                vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;

                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GridMgr_GridDoubleClickRow);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                // These grid-level handlers put the Signo templates in place and hook the
                // MonedaOrigen editor; each of them acts only in the associated-currencies mode.
                vm.GrdMgr.Grid.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(Grid_InitializeRow);
                vm.GrdMgr.Grid.RowEnteringEditMode += new EventHandler<Infragistics.Controls.Grids.BeginEditingRowEventArgs>(Grid_RowEnteringEditMode);
                this.vm.GrdMgr.Grid.CellEnteredEditMode += new EventHandler<Infragistics.Controls.Grids.EditingCellEventArgs>(Grid_CellEnteredEditMode);

                this.KeyUp += UcMonedas_KeyUp;
                this.objZalvovexTextBoxBuscar.KeyUp += objZalvovexTextBoxBuscar_KeyUp;
                this.tNav.ButtonClick += new EventHandler<RoutedEventArgs>(tNav_ButtonClick);

                // vm.init runs before the grid is built and before any load.
                vm.init(Dispatcher, ScreenId);

                createNavigateButton();

                vm.initGridMonedas();
                // Rows are loaded automatically only when the user's CargarDatosGrid setting is
                // on; otherwise the grid stays empty until a search.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    vm.loadGridMonedas();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla.");
            }
        }

        /// <summary>
        /// Pressing Enter in the search box behaves exactly like the search button.
        /// </summary>
        private void objZalvovexTextBoxBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.button_search_Click(null, null);
            }
        }

        //para poder usar teclas de acceso rapido
        void UcMonedas_KeyUp(object sender, KeyEventArgs e)
        {
            // F1 searches and F4 saves; null sender and args are passed because neither handler
            // reads them.
            switch (e.Key)
            {
                case Key.F1: this.button_search_Click(null, null);
                    break;
                case Key.F4: this.button_save_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// The templates are applied both when a row is initialised and when it enters edit mode,
        /// so they are in place before the combo is used.
        /// </summary>
        void Grid_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e) { createComboTipoConversion(e.Row); }

        void Grid_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e) { createComboTipoConversion(e.Row); }

        private void createComboTipoConversion(Infragistics.Controls.Grids.Row row)
        {
            try
            {
                // Both templates are set on the Signo column itself, not on one cell, so they
                // apply to every row of that column; in the currency-list mode nothing is touched.
                if (vm.PantallaActiva == MonedasViewModel.Pantalla.MonedasAsociadas)
                {
                    ((Infragistics.Controls.Grids.TemplateColumn)(row.Cells["Signo"].Column)).EditorTemplate = this.Resources["EditSignoCombo"] as DataTemplate;
                    ((Infragistics.Controls.Grids.TemplateColumn)(row.Cells["Signo"].Column)).ItemTemplate = this.Resources["ItemSignoTexto"] as DataTemplate;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void Grid_CellEnteredEditMode(object sender, Infragistics.Controls.Grids.EditingCellEventArgs e)
        {
            try
            {
                // Only the MonedaOrigen cell in the associated-currencies mode gets the select
                // hook; the editor has to be a UcCodeDescription, otherwise nothing is subscribed.
                if (vm.PantallaActiva == MonedasViewModel.Pantalla.MonedasAsociadas && e.Cell.Column.Key == "MonedaOrigen")
                {
                    UcCodeDescription ucCodeDescription = e.Editor as UcCodeDescription;
                    if (ucCodeDescription != null)
                        ucCodeDescription.OnSelect += new EventHandler(ucCodeDescription_OnSelect);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al editar la celda.");
            }
        }

        void ucCodeDescription_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // If the sender is not a CodeDescription, the access throws and the catch shows a
                // message. A null or non-Moneda selection leaves the row as it is; otherwise the
                // chosen currency is passed to setValoresPorDefecto.
                Moneda item = (sender as CodeDescription).SelectedObject as Moneda;
                if (item != null)
                {
                    vm.setValoresPorDefecto(item);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al iniciarlizar la fila.");
            } 
        }

        /// <summary>
        /// A double-click leaves edit mode and then opens the associated-currencies view of the
        /// clicked row, but only from the currency list; in the other mode it is ignored.
        /// </summary>
        private void GridMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (vm.PantallaActiva == MonedasViewModel.Pantalla.Monedas)
                {
                    vm.GrdMgr.Grid.ExitEditMode(false);
                    trySearch(true, false);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de navegación");
            }
        }

        //BUTTON NAVIGATE
        void tNav_ButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender's type tells the navigation items apart. RadioButton derives from
                // ToggleButton, so its branch must be tested before the ToggleButton one, or radio
                // buttons would take the toggle path.
                if (sender is Button)
                {
                    // Button and RadioButton switch modes only when that switch leads away from
                    // the current mode. For example, a radio button clicked while already showing
                    // associated currencies passes false and just reloads.
                    trySearch((vm.PantallaActiva != MonedasViewModel.Pantalla.Monedas), false);
                }
                else if (sender is RadioButton)
                {
                    trySearch(vm.PantallaActiva != MonedasViewModel.Pantalla.MonedasAsociadas, false);
                }
                else if (sender is ToggleButton)
                {
                    // The toggle button, added by createNavigateButton, switches to associated
                    // currencies only when a row is selected.
                    if (vm.GrdMgr.Grid.SelectionSettings.SelectedRows.Count > 0)
                    {
                        trySearch(true, false);
                    }
                    else
                    {
                        string title = Utility.Translator.Translate("Información");
                        string msgEmptySelect = Utility.Translator.Translate("Seleccione un elemento");
                        ((ToggleButton)sender).IsChecked = false;
                        new ChWinZalvovexMessageBox(title, msgEmptySelect, Constantes.InformMessageType.INFORM_Error, Constantes.InformMessageButton.INFORM_OK).Show();
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de navegación");
            }
        }
       
        /// <summary>
        /// Cancel keeps the edits and stays put. Yes saves and switches only after the save
        /// completes. No switches without saving.
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxNavigate(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Cancel:
                        break;
                    case MessageBoxResult.Yes:
                        //CUALQUIER COLUMNA NO SOLO EN LA QUE ESTOY, GUARDA TODO
                        if (!vm.GrdMgr.HasDataError)
                        {
                            // The one-shot handler is attached before confirmar so it sees this
                            // save's completion. doSearch does nothing while vm.IsBusy is true, so
                            // the switch also depends on IsBusy being cleared, which
                            // GrdMgr_ConfirmDone does.
                            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneNavigate);
                            vm.confirmar();
                        }
                        break;
                    case MessageBoxResult.No:
                        doSearch(true);
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        void GrdMgr_ConfirmDoneNavigate(object sender, EventArgs e)
        {
            // It unsubscribes first, so it runs once per save even if the code below throws.
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneNavigate;
            try
            {
                if (!vm.GrdMgr.HasDataError)
                {
                    doSearch(true);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An explicit search keeps the current mode and sets isSearching, so the load
                // restarts pagination.
                trySearch(false, true);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // A page change keeps the current mode and does not call BeginPagination.
                trySearch(false, false);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Same choices as the navigation dialog, but the follow-up reloads the current mode
        /// instead of switching it.
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxRefresh(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Cancel:
                        break;
                    case MessageBoxResult.Yes:
                        //CUALQUIER COLUMNA NO SOLO EN LA QUE ESTOY, GUARDA TODO
                        if (!vm.GrdMgr.HasDataError)
                        {
                            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneRefresh);
                            vm.confirmar();
                        }
                        break;
                    case MessageBoxResult.No:
                        doSearch(false);
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        private void GrdMgr_ConfirmDoneRefresh(object sender, EventArgs e)
        {
            // It unsubscribes first, so a later save does not trigger another refresh.
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneRefresh;
            try
            {
                if (!vm.GrdMgr.HasDataError)
                {
                    doSearch(false);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// redefineColumns true means switch modes and false means reload the current one. It also
        /// picks which dialog handler will finish the action when edits are pending. isSearching is
        /// kept in a field so it still holds when the dialog is answered later.
        /// </summary>
        private void trySearch(bool redefineColumns, bool isSearching)
        {
            try
            {
                this.isSearching = isSearching;
                if (!vm.GrdMgr.HasDataChanged)
                {
                    doSearch(redefineColumns);
                }
                else
                {
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE, MESSAGE_SAVE, Constantes.InformMessageType.INFORM_Alerta, Constantes.InformMessageButton.INFORM_YES_NO_CANCEL, ChWinZalvovexMessageBox.FocusButton.YES, false);
                    if (redefineColumns)
                    {
                        messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxNavigate);
                    }
                    else
                    {
                        messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxRefresh);
                    }
                    messageBox.Show();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// The request is dropped, not queued, while the view model is busy. When redefineColumns
        /// is true the mode flips first, so the switch below acts on the new mode.
        /// </summary>
        private void doSearch(bool redefineColumns)
        {
            try
            {
                if (!vm.IsBusy)
                {
                    if (redefineColumns)
                    {
                        // For example, a double-click on the list changes PantallaActiva from
                        // Monedas to MonedasAsociadas, and the second case below then runs with
                        // redefineColumns true.
                        vm.PantallaActiva = vm.PantallaActiva == MonedasViewModel.Pantalla.Monedas ? MonedasViewModel.Pantalla.MonedasAsociadas : MonedasViewModel.Pantalla.Monedas;
                    }
                    switch (vm.PantallaActiva)
                    {
                        case MonedasViewModel.Pantalla.Monedas:
                            if (redefineColumns)
                            {
                                // Returning to the list adds the toggle navigation button again
                                // and lets the view model rebuild the list view through navegar.
                                createNavigateButton();
                                vm.navegar();
                            }
                            else
                            {
                                if (this.isSearching)
                                {
                                    vm.GrdMgr.BeginPagination();
                                }

                                vm.loadGridMonedas();
                            }
                            break;
                        case MonedasViewModel.Pantalla.MonedasAsociadas:
                            if (redefineColumns)
                            {
                                // Earlier navigation items on the right are removed, so only the
                                // item for the newly chosen currency remains.
                                this.tNav.ChildrenRight.Clear(); //borra los botones anteriores y deja el ultimo

                                // MonedaActiva has to be set by now; a null value fails here or in
                                // the label below, and the catch shows the refresh error.
                                vm.loadGridMonedasAsociadas(vm.MonedaActiva);

                                ZalvovexRadioButtonTNav principalButton = new ZalvovexRadioButtonTNav();
                                principalButton.IsChecked = true;
                                principalButton.Tag = vm.MonedaActiva;
                                // The label is the currency's description followed by its code in
                                // brackets.
                                principalButton.Content = vm.MonedaActiva.Descripcion + " [" + vm.MonedaActiva.Codigo + "]";
                                principalButton.Width = 150;
                                this.tNav.addItemNavegacion(principalButton);
                            }
                            else
                            {
                                if (this.isSearching)
                                {
                                    vm.GrdMgr.BeginPagination();
                                }

                                vm.loadGridMonedasAsociadas();
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Adds the fixed toggle button used to open the associated currencies of the selected row;
        /// it is called at load and on each return to the list.
        /// </summary>
        private void createNavigateButton()
        {
            ZalvovexToggleButtonTNav button = new ZalvovexToggleButtonTNav();
            button.Content = TEXT_NAV_BUTTON;
            button.Width = 150;
            this.tNav.addItemFijo(button);
        }

        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A save is not started while a load or a previous save is in progress.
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

        /// <summary>
        /// Subscribed once at load, so the busy flag is cleared after every completed save,
        /// including saves started from the confirmation dialogs.
        /// </summary>
        void GrdMgr_ConfirmDone(object sender, EventArgs e) { vm.IsBusy = false; }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    // The video address for this ScreenId is opened in a new browser window; a
                    // malformed address throws, and its message is shown in an error box.
                    ZalvovexHyperlinkButton zalvovexHyperlinkButton = new ZalvovexHyperlinkButton() { NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]), TargetName = "_blank" };
                    zalvovexHyperlinkButton.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.INFORM_Error, Constantes.InformMessageButton.INFORM_OK).Show();
            }
        }
        #endregion

        #region Interfaz
        /// <summary>
        /// Returns true only when there are no pending edits. Otherwise it returns false, asks the
        /// user, and the dialog handlers decide whether the view model closes the screen.
        /// </summary>
        public bool Dispose()
        {
            bool close = true;
            if (vm.GrdMgr.HasDataChanged)
            {
                close = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITLE_SAVE, MESSAGE_SAVE, Constantes.InformMessageType.INFORM_Alerta, Constantes.InformMessageButton.INFORM_YES_NO_CANCEL, ChWinZalvovexMessageBox.FocusButton.YES, false);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();
            }
            return (close);
        }

        //Mostrar mensaje de guardar y navegar al cerrar la pantalla
        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Cancel:
                        break;
                    case MessageBoxResult.Yes:
                        //CUALQUIER COLUMNA NO SOLO EN LA QUE ESTOY, GUARDA TODO
                        if (!vm.GrdMgr.HasDataError)
                        {
                            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneClosed);
                            vm.confirmar();
                        }
                        break;
                    case MessageBoxResult.No:
                        vm.Close();
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        void GrdMgr_ConfirmDoneClosed(object sender, EventArgs e)
        {
            // It unsubscribes first so the close runs at most once per save.
            vm.GrdMgr.ConfirmDone -= GrdMgr_ConfirmDoneClosed;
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

        public string getName() { return (this.Name); }

        public void regionalizar()
        {
            // Styling walks the content only after the first load, so a call made earlier has no
            // effect.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }
        public String ScreenId { get; set; }

        public void cambiarAnimacionTileView() { }

        #endregion
    }
}
