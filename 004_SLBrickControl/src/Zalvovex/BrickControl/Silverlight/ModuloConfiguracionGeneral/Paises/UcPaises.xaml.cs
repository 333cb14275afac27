/*
 * Shows a three-level hierarchy of countries, provinces and postal codes in one paged grid, with a
 * breadcrumb bar (tNav) for moving between levels. The Loaded handler wires the grid manager,
 * navigation and keyboard events once, then initialises and starts the view model. Search, paging,
 * navigation and closing all first ask the view model whether there are unsaved edits. If there
 * are, a dialog appears, and on Yes a one-shot ConfirmDone handler is attached before
 * vm.confirmar(), so the pending refresh, navigation or close runs only after the save ends
 * without data errors. The view model's PantallaActual and PantallaSiguiente carry the current and
 * requested level between these steps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Comunes;
using System.Windows.Input;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.CustomControls;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Paises
{
    public partial class UcPaises : UserControl, IUserControlManager
    {
        /// <summary>
        /// The view model is the instance declared as the "ViewModel" resource in XAML, so bindings
        /// and this code share one object.
        /// </summary>
        private PaisesViewModel vm;

        /// <summary>
        /// Translated once per instance at construction; used as title and text of every save
        /// prompt on this screen.
        /// </summary>
        private string TITULO_SAVE = Translator.Translate("Confirmación");
        private string MENSAJE_SAVE = Translator.Translate("¿Desea guardar los cambios?");

        private const string PROVINCIA = "Provincia";
        private const string CODIGOPOSTAL = "CodigoPostal";

        /// <summary>
        /// Untranslated keys; they go through Translator when the toggle button is built for the
        /// current level.
        /// </summary>
        private const string BUTTON_PROVINCIA = "Provincia/Estado";
        private const string BUTTON_POBLACION = "Población/Código Postal";

        /// <summary>
        /// Set by the host before Loaded; used as the key into UserInfo.FuncionesVideos for the
        /// tutorial and passed to vm.init.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Set on the first Loaded and never cleared; it blocks a second setup pass and gates
        /// regionalizar.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Constructor de pantalla
        /// </summary>
        public UcPaises()
        {
            InitializeComponent();
            // The cast throws if the XAML resource is missing or of another type, so construction
            // fails early.
            vm = (PaisesViewModel)this.Resources["ViewModel"];
            loaded = false;
        }

        /// <summary>
        /// Inicio de pantalla
        /// </summary>
        private void UcPaises_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is re-attached to the visual tree;
                // without this guard every handler below would be subscribed again and each key or
                // click would act twice.
                if (this.loaded)
                {
                    return;
                }

                loaded = true;


                // A tutorial is offered only when the video dictionary exists, ScreenId is set and
                // the dictionary has that key; buttonAyuda_Click tests the same condition.
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);                      
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // The grid manager must exist before vm.init and vm.start, since the view model
                // works through vm.GrdMgr for loading, paging and saving.
                vm.GrdMgr = new GridManager(this.xamWebGridPaises);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GridMgr_GridDoubleClickRow);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

                tNav.ButtonClick += new EventHandler<RoutedEventArgs>(tNav_ButtonClick);

                this.KeyUp += new KeyEventHandler(UcPaises_KeyUp);
                objZalvovexTextBoxBuscar.KeyUp += new KeyEventHandler(objZalvovexTextBoxBuscar_KeyUp);

                // updateToggleButton reads PantallaActual as it stands after init; regionalizar
                // runs last and only styles because loaded is already true.
                vm.init(Dispatcher, ScreenId);
                updateToggleButton();
                vm.start();
                this.regionalizar();
            }
            catch (Exception)
            {
                // Any failure during setup is reported through MsgException instead of escaping
                // the event handler.
                vm.MsgException = Utility.Translator.Translate("Error al iniciar la pantalla");
            }
        }

        /// <summary>
        /// Atajos del teclado
        /// </summary>
        void objZalvovexTextBoxBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter searches with the text as typed, copied straight into Filtro before the
                // search starts.
                vm.Filtro = objZalvovexTextBoxBuscar.Text; //Para evitar los problemas del foco
                button_search_Click(null, null);
            }
        }

        /// <summary>
        /// F3 takes the same path as the Search button (reset paging, redefine columns) and F6 the
        /// same as Save; both handlers ignore the null sender and arguments.
        /// </summary>
        void UcPaises_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    this.button_search_Click(null, null);
                    break;

                case Key.F6:
                    this.button_save_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// Evento de mayor granularidad para el cambio de página del Grid
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // Paging reuses search but passes false and skips resetPagination, so the chosen
                // page index is kept and the columns are not rebuilt.
                search(false);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de paginación");
            }
        }

        /// <summary>
        /// Evento Click del Button Buscar
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination is reset first so a new search starts from the first page;
                // search(true) then rebuilds the columns.
                vm.resetPagination();
                search(true);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al Buscar");
            }
        }

        /// <summary>
        /// Evento Click del Button Save
        /// </summary>
        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The save finishes asynchronously; completion arrives through GrdMgr.ConfirmDone,
                // which always runs GrdMgr_ConfirmDone plus any one-shot handler attached by a
                // dialog.
                vm.confirmar();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al Confirmar");
            }
        }

        /// <summary>
        /// Evento confirmacion guardado
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Clears the busy flag left from the save, and only at the province level calls
            // vm.getRegiCodProvinciasNuevas.
            vm.IsBusy = false;

            if (vm.PantallaActual == PaisesViewModel.ModoPantalla.Provincia)
            {
                vm.getRegiCodProvinciasNuevas();
            }
        }

        /// <summary>
        /// Evento cuando comienza la edición de una fila del Grid: Carga una nueva fila para ser editada
        /// </summary>
        private void xamWebGridPaises_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the grid's add-new row is prepared through initNewObject; entering edit
                // mode on an existing row does nothing here.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.initNewObject(e.Row.Data);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error en pantalla");
            }
        }

        /// <summary>
        /// Evento que gestiona la respuesta de salir de la pantalla por no guardar los datos actualizados
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                // This dialog comes from Dispose with Yes, No and Cancel; Cancel matches neither
                // test, so the screen stays open untouched.
                if (result == MessageBoxResult.Yes) //Confirmar cambios
                {
                    // With data errors nothing is saved and the screen is not closed.
                    if (vm.hasDataError())
                    {
                        return;
                    }

                    // The one-shot handler is attached before confirmar so the close waits for the
                    // save to finish; the handler removes itself.
                    vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneClosed);
                    vm.confirmar();

                    return;
                }

                if (result == MessageBoxResult.No) //Cerrar sin guardar
                {
                    vm.Close();
                    return;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla");
            }
        }

        /// <summary>
        /// Evento confirmacion guardado
        /// </summary>
        private void GrdMgr_ConfirmDoneClosed(object sender, EventArgs e)
        {
            // Removing with a new delegate instance works because delegates compare equal by
            // target and method; removing first keeps later saves from closing the screen.
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDoneClosed);
            try
            {
                // Errors are checked again after the save, and the screen closes only if none
                // remain.
                if (!vm.hasDataError())
                {
                    vm.Close();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }

        /// <summary>
        /// Evento DoubleClick sobre una fila del Grid
        /// </summary>
        private void GridMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (e.ObjectBusiness != null)
                {
                    // A double click drills down one level: a country opens its provinces and a
                    // province its postal codes; any other selected object is ignored.
                    if (vm.SelectedObject is Pais || vm.SelectedObject is Provincia)
                    {
                        vm.GrdMgr.Grid.ExitEditMode(false);

                        if (vm.SelectedObject is Pais)
                        {
                            vm.PantallaSiguiente = PaisesViewModel.ModoPantalla.Provincia;
                        }

                        if (vm.SelectedObject is Provincia)
                        {
                            vm.PantallaSiguiente = PaisesViewModel.ModoPantalla.CodigoPostal;
                        }

                        navegar();
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de navegación");
            }
        }

        /// <summary>
        /// Evento Click de la barra de navegación
        /// </summary>
        void tNav_ButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string TITULO_INFO = Translator.Translate("Información");
                string MENSAJE_INFO = Translator.Translate("Seleccione un elemento");

                // RadioButton derives from ToggleButton, so the RadioButton test must come before
                // the ToggleButton test or breadcrumb clicks would be handled as drill-down. A
                // plain Button returns to the country level.
                if (sender is Button)
                {
                    vm.PantallaSiguiente = PaisesViewModel.ModoPantalla.Pais;
                    this.navegar();
                }
                else if (sender is RadioButton)
                {
                    var rb = (RadioButton)sender;
                    // A breadcrumb item returns to the level in its DataContext and restores
                    // PaisActivo or ProvinciaActiva from its Tag; items without a Tag are ignored.
                    if (rb.Tag != null)
                    {
                        vm.PantallaSiguiente = (PaisesViewModel.ModoPantalla)rb.DataContext;

                        if (rb.Tag is Pais)
                        {
                            vm.PaisActivo = (Pais)rb.Tag;
                        }

                        if (rb.Tag is Provincia)
                        {
                            vm.ProvinciaActiva = (Provincia)rb.Tag;
                        }

                        this.navegar();
                    }
                }
                else if (sender is ToggleButton)
                {
                    var tb = (ToggleButton)sender;                   

                    // Drilling down needs a selected row; otherwise the toggle is unchecked again
                    // so it does not stay pressed, and the user is asked to pick an element.
                    if (vm.GrdMgr.Grid.SelectionSettings.SelectedRows.Count > 0 && vm.SelectedObject != null)
                    {
                        vm.PantallaSiguiente = (PaisesViewModel.ModoPantalla)tb.DataContext;
                        this.navegar();
                    }
                    else
                    {
                        (sender as ToggleButton).IsChecked = false;
                        new ChWinZalvovexMessageBox(TITULO_INFO, MENSAJE_INFO, InformMessageType.Info, InformMessageButton.OK).Show();
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de navegación");
            }
        }

        /// <summary>
        /// Navegación entre pantallas
        /// </summary>
        private void navegar()
        {
            // Unsaved edits trigger a Yes/No prompt: Yes saves and then navigates, No discards and
            // navigates. Without edits the move is immediate.
            if (vm.hasDataChanged())
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITULO_SAVE, this.MENSAJE_SAVE, InformMessageType.Info, InformMessageButton.YesNo);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxNavigate);
                messageBox.Show();
            }
            else
            {
                doNavigation();
            }
        }

        /// <summary>
        /// Gestiona la navegación entre pantallas
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxNavigate(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes) //Confirmar cambios
                {
                    // The one-shot handler makes the navigation wait for the save to complete; it
                    // removes itself on the first ConfirmDone.
                    vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneNavigate);
                    vm.confirmar();

                    return;
                }

                if (result == MessageBoxResult.No) //Cambiar pantalla sin guardar
                {
                    doNavigation();
                    return;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de navegación");
            }
        }

        private void GrdMgr_ConfirmDoneNavigate(object sender, EventArgs e)
        {
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDoneNavigate);

            try
            {
                if (!vm.hasDataError())
                {
                    doNavigation();
                }
                else
                {
                    // When the save leaves errors the requested level is dropped by resetting it
                    // to the current one, so a later action does not carry the abandoned target.
                    vm.PantallaSiguiente = vm.PantallaActual;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }

        /// <summary>
        /// Navegación entre pantallas
        /// </summary>
        private void doNavigation()
        {
            // Order matters: the level is committed first, the breadcrumb is added while
            // SelectedObject is still the drilled row, data loads with columns redefined, and the
            // toggle is rebuilt for the new level.
            vm.PantallaActual = vm.PantallaSiguiente;
            this.updateNavigationBar();
            this.loadData(true);
            this.updateToggleButton();
        }

        /// <summary>
        /// Actualiza la barra de navegación
        /// </summary>
        private void updateNavigationBar()
        {
            // A new crumb is built each call but added only when the bar lacks this level.
            // Example: at Provincia with one crumb (the root) the country is appended, giving two;
            // moving on to CodigoPostal appends the province, giving three. Returning to Pais adds
            // nothing.
            var rb = new ZalvovexRadioButtonTNav();
            rb.IsChecked = true;

            switch (vm.PantallaActual)
            {
                case PaisesViewModel.ModoPantalla.Pais:
                    // filtros keeps one search text per level: index 0 countries, 1 provinces, 2
                    // postal codes.
                    objZalvovexTextBoxBuscar.Texto = vm.filtros[0];
                    break;

                case PaisesViewModel.ModoPantalla.Provincia:

                    objZalvovexTextBoxBuscar.Texto = vm.filtros[1];

                    if (tNav.ChildrenLeft.Count == 1) //Debe haber solo un Pais en la barra
                    {
                        rb.Tag = (Pais)vm.SelectedObject;
                        rb.Content = (((Pais)vm.SelectedObject).Nombre);
                        rb.DataContext = PaisesViewModel.ModoPantalla.Provincia;
                        tNav.addItemNavegacion(rb);
                    }

                    break;

                case PaisesViewModel.ModoPantalla.CodigoPostal:

                    objZalvovexTextBoxBuscar.Texto = vm.filtros[2];

                    if (tNav.ChildrenLeft.Count == 2) //Debe haber solo un Pais y una Provincia en la barra
                    {
                        rb.Tag = (Provincia)vm.SelectedObject;
                        rb.Content = (((Provincia)vm.SelectedObject).REGIDEN);
                        rb.DataContext = PaisesViewModel.ModoPantalla.CodigoPostal;
                        tNav.addItemNavegacion(rb);
                    }

                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Actualiza los botones toggle de la barra de navegación
        /// </summary>
        private void updateToggleButton()
        {
            // The right side always holds at most one toggle, for the next level down; at
            // CodigoPostal, the deepest level, none is added.
            tNav.ChildrenRight.Clear();

            var tb = new ZalvovexToggleButtonTNav();
            tb.Width = 140;
            
            if (vm.PantallaActual == PaisesViewModel.ModoPantalla.Pais)
            {
                tb.Content = Utility.Translator.Translate(BUTTON_PROVINCIA);
                tb.DataContext = PaisesViewModel.ModoPantalla.Provincia;
            }
            else if (vm.PantallaActual == PaisesViewModel.ModoPantalla.Provincia)
            {
                tb.Content = Utility.Translator.Translate(BUTTON_POBLACION);
                tb.DataContext = PaisesViewModel.ModoPantalla.CodigoPostal;
            }

            if (vm.PantallaActual == PaisesViewModel.ModoPantalla.Pais ||
                vm.PantallaActual == PaisesViewModel.ModoPantalla.Provincia)
            {
                tNav.addItemFijo(tb);
            }
        }

        /// <summary>
        /// Gestiona el boton Buscar para actualizar los datos o solicitar confirmación de cambios pendientes
        /// </summary>
        private void search(bool redefineColumns)
        {
            try
            {
                // Without pending edits the grid reloads at once; otherwise the reload waits for
                // the user's answer in messageBox_OnChWinZalvovexMessageBoxRefresh.
                if (!vm.hasDataChanged())
                {
                    this.loadData(redefineColumns);
                    return;
                }

                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITULO_SAVE, this.MENSAJE_SAVE, InformMessageType.Info, InformMessageButton.YesNo);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxRefresh);
                messageBox.Show();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }
        
        /// <summary>
        /// Evento que gestiona la respuesta de actualizar datos sin guardar los cambios
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxRefresh(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes) //Confirmar cambios
                {
                    // With data errors nothing is saved and the grid is not reloaded.
                    if (vm.hasDataError())
                    {
                        return;
                    }

                    // One-shot handler so the reload runs after the save finishes; it unsubscribes
                    // itself.
                    vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneRefresh);
                    vm.confirmar();

                    return;
                }

                if (result == MessageBoxResult.No) //Actualizar sin guardar
                {
                    // No discards the edits by reloading with columns redefined, even when a page
                    // change started the prompt.
                    this.loadData(true);
                    return;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }

        /// <summary>
        /// Evento confirmacion guardado
        /// </summary>
        private void GrdMgr_ConfirmDoneRefresh(object sender, EventArgs e)
        {
            // Unsubscribes first so only this save triggers the reload; the grid reloads only if
            // the save left no errors.
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDoneRefresh);
            try
            {
                if (!vm.hasDataError())
                {
                    this.loadData(true);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }


        /// <summary>
        /// Writes vm.Filtro into both the textbox and the current level's filtros slot, then asks
        /// the view model for that level's data. In doNavigation this runs after
        /// updateNavigationBar, so the textbox ends up showing vm.Filtro.
        /// </summary>
        private void loadData(Boolean redefineColumns)
        {
            try
            {
                switch (vm.PantallaActual)
                {
                    case PaisesViewModel.ModoPantalla.Pais:
                        objZalvovexTextBoxBuscar.Texto = vm.filtros[0] = vm.Filtro;
                        vm.navegarRaiz(redefineColumns);
                        break;
                    case PaisesViewModel.ModoPantalla.Provincia:
                        objZalvovexTextBoxBuscar.Texto = vm.filtros[1] = vm.Filtro;
                        // A country picked in the grid wins; otherwise, as after a breadcrumb
                        // click, the remembered PaisActivo is used.
                        if (vm.SelectedObject is Pais)
                        {
                            vm.navegar((Pais)vm.SelectedObject, redefineColumns);
                        }
                        else
                        {
                            vm.navegar(vm.PaisActivo, redefineColumns);
                        }
                        break;
                    case PaisesViewModel.ModoPantalla.CodigoPostal:
                        objZalvovexTextBoxBuscar.Texto = vm.filtros[2] = vm.Filtro;
                        // Same rule one level down: a province picked in the grid, else
                        // ProvinciaActiva.
                        if (vm.SelectedObject is Provincia)
                        {
                            vm.navegar((Provincia)vm.SelectedObject, redefineColumns);
                        }
                        else
                        {
                            vm.navegar(vm.ProvinciaActiva, redefineColumns);
                        }
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }


        /// <summary>
        /// Opens the screen's tutorial URL in a new browser window through a hyperlink button;
        /// errors such as an unparsable URI are shown with the exception text.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    ZalvovexHyperlinkButton navigateButton = new ZalvovexHyperlinkButton();
                    navigateButton.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);
                    navigateButton.TargetName = "_blank";
                    navigateButton.OnClickPublic();
                }
            }
            catch (Exception exception)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exception.Message, InformMessageType.Info, InformMessageButton.OK).Show();
            }
        }


        /// <summary>
        /// Evento cerrar pantalla
        /// </summary>
        public Boolean Dispose()
        {
            // Returns true to let the host close at once when nothing changed; false defers the
            // close to the dialog handler, which calls vm.Close itself.
            var result = true;

            if (vm.hasDataChanged())
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(this.TITULO_SAVE, this.MENSAJE_SAVE, InformMessageType.Info, InformMessageButton.YesNoCancel);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();

                result = false;
            }

            return result;
        }


        /// <summary>
        /// Fixed name reported to the host for this screen.
        /// </summary>
        public string getName()
        {
            return "Paises";
        }


        public void regionalizar()
        {
            try
            {
                // Styling is skipped until Loaded has run, so a host call before loading does
                // nothing; Loaded calls this itself at the end of setup.
                if (loaded)
                {
                    Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de pantalla");
            }
        }
    }
}
