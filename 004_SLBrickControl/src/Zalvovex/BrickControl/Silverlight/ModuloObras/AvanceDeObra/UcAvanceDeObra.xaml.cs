/*
 * Runs a Silverlight screen for viewing and editing the progress measurements of a construction
 * budget. It connects an Infragistics XamGrid, a navigation bar, a toolbar and option menus to
 * AvanceDeObraViewModel. On its first Loaded event it finds its child controls in the docking
 * host, builds the grid manager, subscribes to grid, view-model and child-control events, and asks
 * the view model to build the screen data. Opening a record goes from the "abrir" dialog into
 * abrir(); double-clicks then drill into nodes and breadcrumb buttons navigate back.
 * Produced-quantity and percentage edits are compared with values captured when the cell enters
 * edit mode, and then passed to the view model. Optional side panes show the long description, the
 * progress lines and the project lines of the active row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    /// <summary>
    /// Interaction logic for UcAvanceDeObra.xaml
    /// </summary>
    public partial class UcAvanceDeObra : UserControl, IUserControlManager
    {
        #region Members

        /// <summary>
        /// Index of the last row whose click was handled by Grid_CellClicked. Clicks on the same
        /// row are ignored until this changes. Grid_InitializeRow resets it to -1 when row 0 is
        /// built, so after a reload the first click on any row, including row 0, is handled again.
        /// </summary>
        private int oldIndex = -1;

        /// <summary>
        /// View model
        /// </summary>
        AvanceDeObraViewModel vm;

        /// <summary>
        /// Guards the Loaded handler so setup runs only once. regionalizar also checks it and does
        /// nothing until setup has started.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Wraps the grid to raise double-click, before-delete and confirm events. It is also
        /// handed to the view model, which builds the screen data against it.
        /// </summary>
        private GridManager GridMgr;

        /// <summary>
        /// Toggle button added to the navigator's fixed items. Checking it loads the side panes for
        /// the selected row.
        /// </summary>
        private ZalvovexToggleButtonTNav buttonDetalles;

        /// <summary>
        /// Node whose produced quantity was just edited. It is kept so the confirmation callback
        /// can act on it after the dialog closes.
        /// </summary>
        private NodoMedicionProduccion nodoMedicion;

        /// <summary>
        /// Produced quantity typed by the user, kept across the asynchronous confirmation dialog.
        /// </summary>
        private decimal nuevoValorIntroducidoLineaMedicion;

        #endregion

        #region Constructor

        /// <summary>
        /// The view model is read after InitializeComponent because the XAML resources exist only
        /// once the markup has been loaded.
        /// </summary>
        public UcAvanceDeObra()
        {
            InitializeComponent();

            loaded = false;

            vm = (AvanceDeObraViewModel)Resources["ViewModel"];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the field "grid". initMainReferences reassigns that field to the grid found in
        /// the docking host, so after loading this property points at that instance.
        /// </summary>
        public Infragistics.Controls.Grids.XamGrid Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// Rows currently selected in the grid. Grid_SelectedRowsCollectionChanged rebuilds it on
        /// every selection change, and vm_EndEliminar replaces it with an empty container.
        /// </summary>
        public BusinessContainer<NodoMedicionProduccion> SelectedNodos { get; set; }

        /// <summary>
        /// Old value for MedicionPorcentage
        /// </summary>
        private decimal OldMedicionPorcentajeValue { get; set; } 
        /// <summary>
        /// Produced quantity captured when a cell enters edit mode. It is compared on exit to
        /// detect a real change, and it is restored if the user declines the confirmation.
        /// </summary>
        private decimal OldMedicionProducidaValue { get; set; } 

        /// <summary>
        /// Row being edited. It is set on entering edit mode and reset to the selected object of
        /// the production grid manager on exit. The "No" branch of the confirmation restores values
        /// on it.
        /// </summary>
        private NodoMedicionProduccion OldUnidadesNodo { get; set; } 

        #endregion

        #region Events

        /// <summary>
        /// One-time setup. Control references, the navigator button, the tutorial flags, the view
        /// model, the grid manager and the event subscriptions are all set up before
        /// crearDatosPantalla and SetViewInicial run. Any exception is passed to the view model's
        /// InformException.
        /// </summary>
        private void PresupuestosDock_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!loaded)
                {
                    // Set before regionalizar is called, because regionalizar styles the controls
                    // only when this flag is true.
                    loaded = true;                    

                    // Must run first: every later step uses fields such as Navegador, grid and the
                    // panels that this call assigns.
                    initMainReferences(sender as ZalvovexDocking);

                    this.regionalizar();

                    buttonDetalles = new ZalvovexToggleButtonTNav();
                    buttonDetalles.Width = 140;
                    buttonDetalles.Content = Translator.Translate("Ver Detalle");
                    buttonDetalles.Tag = "Detalle";
                    buttonDetalles.IsThreeState = false;
                    buttonDetalles.IsChecked = false; 
                    buttonDetalles.Checked += buttonDetalles_Checked;
                    // Added as the navigator's fixed item, which SetViewInicial reads back with
                    // getItemFijoAt(0).
                    Navegador.addItemFijo(buttonDetalles);

                    //Info para mostrar/ocultar el control de videotutorial
                    if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                    {
                        // The tutorial flag and tooltip depend on whether the user's video map has
                        // an entry keyed by ScreenId. buttonAyuda_Click checks the same condition.
                        vm.TutorialAvailable = true;
                        vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                    }
                    else
                    {
                        vm.TutorialAvailable = false;
                        vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                    } 

                    // The second argument is passed to the view model's init unchanged.
                    vm.init(Dispatcher, "B050103");

                    // The grid manager is created after initMainReferences so that it wraps the
                    // grid found in the docking host.
                    GridMgr = new GridManager(Grid);

                    Grid.InitializeRow += Grid_InitializeRow;
                    Grid.CellEnteringEditMode += Grid_CellEnteringEditMode;
                    Grid.CellExitedEditMode += Grid_CellExitedEditMode;
                    Grid.CellClicked += Grid_CellClicked;
                    Grid.SelectedRowsCollectionChanged += Grid_SelectedRowsCollectionChanged;
                    Grid.KeyUp += Grid_KeyUp;
                    
                    GridMgr.GridDoubleClickRow += GridMgr_GridDoubleClickRow;
                    GridMgr.BeforeRowsDeleted += GridMgr_BeforeRowsDeleted;
                    GridMgr.ConfirmDone += GridMgr_ConfirmDone;

                    // Runs after all grid and grid-manager handlers are attached, so rows produced
                    // while the data is built go through Grid_InitializeRow.
                    vm.crearDatosPantalla(GridMgr);

                    vm.EndEliminar += vm_EndEliminar;
                    vm.EndInsertManualLineasMedicion += vm_EndInsertManualLineasMedicion;

                    UcLineasDeProduccion.Aceptar += ucMedicionesDeProduccion_Aceptar;

                    // Created here so the selection handler and vm_EndEliminar have a container to
                    // work on.
                    SelectedNodos = new BusinessContainer<NodoMedicionProduccion>();

                    vm.SubtituloMoneda = " ";

                    SetViewInicial();
                }                
            }
            catch (Exception exc)
            {
                vm.InformException = exc; 
            }
        }

        /// <summary>
        /// Every control is found by name inside the first ContentPane of the first TabGroupPane of
        /// the docking's document host. Each lookup uses "as", so a missing name or a different
        /// pane layout leaves that field null and fails later when it is used.
        /// </summary>
        private void initMainReferences(ZalvovexDocking docking)
        {
            PanelDocumento = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelDocumento") as ContentPane;
            TopGrid = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("TopGrid") as Grid;
            gridToolbarTradicional = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("gridToolbarTradicional") as Grid;
            zalvovexToolBar = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("zalvovexToolBar") as ZalvovexControlToolBar;
            menuOpciones = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("menuOpciones") as ZalvovexMenuBoton;
            ajustesPVentaItem = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("ajustesPVentaItem") as XamMenuItem;
            menuNivel = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("menuNivel") as XamMenuItem;
            menuNivelInferior = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("menuNivelInferior") as XamMenuItem;
            menuTodo = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("menuTodo") as XamMenuItem;
            buttonAyuda = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("buttonAyuda") as Button;
            gridNavegador = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("gridNavegador") as Grid;
            Navegador = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("Navegador") as ZalvovexControlToolBarNavegacion;
            gridXamWebGrids = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("gridXamWebGrids") as Grid;
            grid = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("grid") as XamGrid;
            PanelLineasDeMedicion = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelLineasDeMedicion") as ContentPane;
            UcLineasDeProduccion = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("UcLineasDeProduccion") as UcLineasDeProduccion;
            PanelLineasDeProyecto = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelLineasDeProyecto") as ContentPane;
            UcLineasDeProyecto = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("UcLineasDeProyecto") as UcLineasDeProyecto;
            PanelDescripcionLarga = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("PanelDescripcionLarga") as ContentPane;
            ucEdicionDescripcionLarga = ((docking.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0] as ContentPane).FindName("ucEdicionDescripcionLarga") as UcEdicionDescripcionLarga;
        }

        /// <summary>
        /// Puts the screen back in its starting state: grid and toolbar visible, side panes off,
        /// panel headers without a node, and the detail toggle unchecked with its "Ver Detalle"
        /// label. Used on load, on opening a record and after deleting one.
        /// </summary>
        private void SetViewInicial()
        {
            gridToolbarTradicional.Visibility = Visibility.Visible;

            grid.Visibility = Visibility.Visible;            

            vm.UseAuxPanes = false;

            PanelDescripcionLarga.Header = Translator.Translate("Descripción Larga");
            PanelLineasDeMedicion.Header = Translator.Translate("Medición Avance");
            PanelLineasDeProyecto.Header = Translator.Translate("Medición Proyecto");

            // Only resets the toggle when it is checked, so an unchecked button keeps its state
            // and content.
            ZalvovexToggleButtonTNav auxButton = Navegador.getItemFijoAt(0);
            if (auxButton != null && auxButton.IsChecked == true)
            {
                auxButton.Content = Translator.Translate("Ver Detalle");
                auxButton.IsChecked = false;
            }            
        }

        /// <summary>
        /// Unlike SetViewInicial, this leaves UseAuxPanes and the detail toggle as they are, so the
        /// side panes stay open when navigating back home.
        /// </summary>
        private void SetViewHome()
        {
            gridToolbarTradicional.Visibility = Visibility.Visible;

            grid.Visibility = Visibility.Visible;

            PanelDescripcionLarga.Header = Translator.Translate("Descripción Larga");
            PanelLineasDeMedicion.Header = Translator.Translate("Medición Avance");
            PanelLineasDeProyecto.Header = Translator.Translate("Medición Proyecto");
        }

        /// <summary>
        /// Función que controla los eventos de navegación de menú, se quedará para añadir opciones en un futuro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Navegador_ButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.ResultadoAbrirAvanceDeObra != null)
                {
                    if (sender is Button)
                    {   
                        SetViewHome();
                        // The root is restored through the view model after the headers are reset.
                        vm.navegarNodoProduccionInit();
                    }
                    else if (sender is RadioButton)
                    {
                        RadioButton aux = sender as RadioButton;
                        // The Tag holds the node that GridMgr_GridDoubleClickRow stored when it
                        // created this breadcrumb button.
                        vm.navegarNodoMedicionProduccion((NodoMedicionProduccion)aux.Tag);
                    }
                    else
                    {
                        ZalvovexToggleButtonTNav aux = sender as ZalvovexToggleButtonTNav;
                        // The toggle's checked state decides whether the side panes are used; the
                        // Tag stays "Detalle" in both states.
                        if (aux.IsChecked == false)
                        {
                            aux.Content = Translator.Translate("Ver Detalle");
                            aux.Tag = "Detalle";
                            vm.UseAuxPanes = false;
                        }
                        else
                        {
                            aux.Content = Translator.Translate("Ocultar Detalle");
                            aux.Tag = "Detalle";
                            vm.UseAuxPanes = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error al cargar Mediciones");
            }
        }

        /// <summary>
        /// The action is read from the Tag of the button that raised the event, so each toolbar
        /// button's Tag must be one of the strings handled below. A missing Tag or a non-Button
        /// source throws and ends in the generic error message.
        /// </summary>
        private void toolbarItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                string nombreAccion = (e.OriginalSource as Button).Tag.ToString();
                switch (nombreAccion)
                {
                    case "abrir":

                        var ucAbrirAvanceDeObra = new UcAbrirAvanceDeObra();
                        // The record is opened only through this Aceptar subscription, which leads
                        // to abrir().
                        ucAbrirAvanceDeObra.Aceptar += ucAbrirAvanceDeObra_Aceptar;

                        new ZalvovexChildWindow(Translator.Translate("Abrir avance de proyecto"), ucAbrirAvanceDeObra).Show();
                        break;

                    case "actualizar":
                        vm.refrescar();
                        break;

                    case "eliminar":
                        // Delete and synchronise do nothing until a record is open. Delete first
                        // asks for confirmation, and the actual deletion happens in
                        // msgBoxQuestion_OnClosedEvent.
                        if (vm.ResultadoAbrirAvanceDeObra != null)
                        {
                            var msgBoxQuestion = new ChWinZalvovexMessageBox(Translator.Translate("Atención"), Translator.Translate("¿Desea eliminar el avance de proyecto actual?"), InformMessageType.Question,
                            InformMessageButton.YesNo);
                            msgBoxQuestion.OnChWinZalvovexMessageBoxClosed += msgBoxQuestion_OnClosedEvent;
                            msgBoxQuestion.Show();
                            
                        }                        
                        break;

                    case "sincronizar":
                        if (vm.ResultadoAbrirAvanceDeObra != null)
                        {
                            vm.sincronizar();
                        }
                        break;

                    case "imprimir":
                        var imprimirproduccion = new UserControls.UcImprimirPlantillas();
                        // Printing passes the view model's local work, budget and
                        // production-measurement data to the print control.
                        imprimirproduccion.initAvance(vm.DatosLocales.Obra, vm.DatosLocales.Presupuesto, vm.DatosLocales.MedicionProduccion);
                        new ZalvovexChildWindow(Translator.Translate("Imprimir Avance de Obra"), imprimirproduccion).Show();
                        break;

                    case "ayuda":
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error en la carga de mediciones");
            }
        }

        /// <summary>
        /// Shared completion handler for all three adjustment dialogs: once an adjustment ends, the
        /// data is reloaded.
        /// </summary>
        void ajusteTotales_EndAjusteNivel(object sender, EventArgs e)
        {
            vm.refrescar();
        }

        private void menuOpciones_ItemClicked(object sender, ItemClickedEventArgs e)
        {
            switch (e.Item.Name)
            {
                case "menuNivel":
                    var ajusteNivelAvanceDeObraNivel = new UcAjusteNivelAvanceDeObra();
                    ajusteNivelAvanceDeObraNivel.EndAjusteTotal += ajusteTotales_EndAjusteNivel;
                    ajusteNivelAvanceDeObraNivel.load(vm.DatosLocales.NodoPadre, vm.ResultadoAbrirAvanceDeObra, TipoAjuste.NivelActual);
                    new ZalvovexChildWindow(Translator.Translate("Ajustar sólo en el nivel actual"), ajusteNivelAvanceDeObraNivel).Show();
                    break;
                case "menuNivelInferior":
                    var ajusteNivelAvanceDeObra = new UcAjusteNivelAvanceDeObra();
                    ajusteNivelAvanceDeObra.EndAjusteTotal += ajusteTotales_EndAjusteNivel;
                    ajusteNivelAvanceDeObra.load(vm.DatosLocales.NodoPadre, vm.ResultadoAbrirAvanceDeObra, TipoAjuste.NivelActualInferior);
                    new ZalvovexChildWindow(Translator.Translate("Ajustar en este nivel y en los inferiores"), ajusteNivelAvanceDeObra).Show();
                    break;
                case "menuTodo":
                    var ajusteNivelAvanceDeObraTodos = new UcAjusteNivelAvanceDeObra();
                    ajusteNivelAvanceDeObraTodos.EndAjusteTotal += ajusteTotales_EndAjusteNivel;
                    ajusteNivelAvanceDeObraTodos.load(vm.DatosLocales.NodoRaiz, vm.ResultadoAbrirAvanceDeObra, TipoAjuste.Todo);
                    new ZalvovexChildWindow(Translator.Translate("Ajustar en todo el avance de proyecto"), ajusteNivelAvanceDeObraTodos).Show();
                    break;
            }
        }

        /// <summary>
        /// Each time the submenu opens, all three adjustment items are enabled again.
        /// </summary>
        private void ajustesPVentaItem_SubmenuOpened(object sender, EventArgs e)
        {
            menuNivel.IsEnabled = true;
            menuNivelInferior.IsEnabled = true;
            menuTodo.IsEnabled = true;
        }

        /// <summary>
        /// Only "Yes" deletes. When the view model finishes, it raises EndEliminar, which
        /// vm_EndEliminar handles.
        /// </summary>
        private void msgBoxQuestion_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        vm.eliminar();
                        break;
                    case MessageBoxResult.No:
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error al abrir certificación");
            }
        }

        /// <summary>
        /// Ignored while the view model is busy, for example between GridMgr_BeforeRowsDeleted and
        /// GridMgr_ConfirmDone. When navigation returns a node, a checked breadcrumb button for
        /// that node is added to the navigator.
        /// </summary>
        private void GridMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (!vm.IsBusy)
                {
                    NodoMedicionProduccion auxObjectSelected = vm.navegarNodoMedicionProduccionSeleccionado();
                    if (auxObjectSelected != null)
                    {
                        ZalvovexRadioButtonTNav auxButton = new ZalvovexRadioButtonTNav();
                        auxButton.IsChecked = true;
                        // The node is kept in the Tag so Navegador_ButtonClick can navigate back
                        // to it.
                        auxButton.Tag = auxObjectSelected;
                        auxButton.Content = auxObjectSelected.Descripcion;                        
                        auxButton.setToolTip("[" + auxObjectSelected.Codigo + "]: " + auxObjectSelected.Descripcion);
                        auxButton.Width = 150;
                        Navegador.addItemNavegacion(auxButton);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error al cargar Mediciones");
            }
        }

        private void ucAbrirAvanceDeObra_Aceptar(object sender, EventArgs e)
        {
            try
            {
                // The dialog raises Aceptar with its selected result as the sender, not the
                // control itself.
                ResultadoAbrirAvanceDeObra datosSeleccionados = (ResultadoAbrirAvanceDeObra)sender;
                abrir(datosSeleccionados);
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error al abrir Avance de Obra");
            }
        }

        /// <summary>
        /// Runs for each row the grid builds. It sets the node image, handles the first row
        /// specially and picks a cell style from the node type.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                NodoMedicionProduccion auxData = (NodoMedicionProduccion)e.Row.Data;
                auxData.Imagen = vm.getSourceImagenNodo(auxData.ElementoPresupuesto);

                // The first row being built is treated as a fresh load. The click tracker is
                // reset, row 0 is selected with its first cell active, and the side panes are
                // loaded for it when they are shown.
                if (e.Row.Index == 0)
                {
                    oldIndex = -1;
                    e.Row.IsSelected = true;
                    e.Row.Cells[0].IsActive = true;

                    if (vm.UseAuxPanes)
                    {
                        EditLineasDeMedicion(auxData);
                        EditLineasDeMedicionProyecto(auxData);
                        EditDescripcionLarga(auxData);
                    }
                }                

                switch (auxData.ElementoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        e.Row.CellStyle = Application.Current.Resources["CellStyleCapitulo"] as Style;
                        break;
                    case TipoNodoPres.Descompuesto:
                        // A Descompuesto of Tipo "1" gets the unit-of-work style. Any other
                        // Descompuesto looks disabled when its parent is a partida or is disabled.
                        // Nodes of other types keep the default style.
                        if (((auxData.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1"))
                        {
                            e.Row.CellStyle = Application.Current.Resources["CellStyleUnidadObra"] as Style;
                        }
                        else if (auxData.Padre.IsPartida || auxData.Padre.Disabled)
                        {
                            e.Row.CellStyle = Application.Current.Resources["CellStyleDescompuestoDisabled"] as Style;
                        }
                        else
                        {
                            e.Row.CellStyle = Application.Current.Resources["CellStyleDescompuesto"] as Style;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error al cargar Mediciones");
            }
        }

        /// <summary>
        /// Decides which cells may enter edit mode and records the values that
        /// Grid_CellExitedEditMode will later compare against.
        /// </summary>
        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            if (e.Cell == null)
                return;

            NodoMedicionProduccion auxNodoMedicionProd = e.Cell.Row.Data as NodoMedicionProduccion;
            if (auxNodoMedicionProd == null)
                return;

            // Rows under a partida or a disabled parent are never editable. The element is also
            // marked disabled before the edit is cancelled.
            if (auxNodoMedicionProd.Padre.IsPartida || auxNodoMedicionProd.Padre.Disabled)
            {
                auxNodoMedicionProd.ElementoPresupuesto.Disabled = true;
                e.Cancel = true;
                return;                
            }

            switch (auxNodoMedicionProd.ElementoPresupuesto.TipoNodo)
            {
                case TipoNodoPres.Capitulo:
                    // For chapter rows, each listed column is blocked; columns not listed here are
                    // allowed to edit.
                    switch (e.Cell.Column.Key)
                    {
                        case "Codigo":
                        case "Descripcion":
                        case "CostoTotal":
                        case "NumeroLinea":
                        case "Imagen":
                        case "UnidadMedida":
                        case "MedidasProyectadas":
                        case "MedidasPorEjecutar":
                        case "MedidasPorcentaje":
                        case "MedidasProducidas":
                        case "Contrato":
                            e.Cancel = true;
                            return;
                    }

                    break;
                case TipoNodoPres.Descompuesto:
                    // Previous values are captured only for rows that already exist, not for ones
                    // in the New state. These columns are not cancelled here. The first group
                    // records the percentage and MedidasProducidas records the produced quantity.
                    if(auxNodoMedicionProd.PersistenceState != PersistenceStateEnum.New)
                    {
                        switch (e.Cell.Column.Key)
                        {
                            case "Codigo":
                            case "CostoTotal":
                            case "NumeroLinea":
                            case "Imagen":
                            case "Contrato":
                            case "MedidasPorEjecutar":
                            case "MedidasPorcentaje":
                                OldUnidadesNodo = e.Cell.Row.Data as NodoMedicionProduccion;
                                OldMedicionPorcentajeValue = OldUnidadesNodo.MedidasPorcentaje;
                                break;
                            case "MedidasProducidas":
                                OldUnidadesNodo = e.Cell.Row.Data as NodoMedicionProduccion;
                                OldMedicionProducidaValue = OldUnidadesNodo.MedidasProducidas;
                                break;
                        }
                    }
                    
                    break;
            }
        }

        /// <summary>
        /// Handles only the produced-quantity and percentage columns. It works on the selected
        /// object of the production grid manager, treating it as the row just edited.
        /// </summary>
        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            if (e.Cell == null)
                return;

            var auxNodoMedicionProd = e.Cell.Row.Data as NodoMedicionProduccion;

            if (auxNodoMedicionProd != null)
            {
                switch (e.Cell.Column.Key)
                {
                    case "MedidasProducidas":
                        OldUnidadesNodo = vm.DatosLocales.GridManagerProduccion.GetSelectedObject() as NodoMedicionProduccion;

                        // Acts only for an existing Descompuesto of Tipo "1" whose value changed.
                        // Example: captured 10, typed 12 → continues; typed 10 → nothing happens.
                        if (OldUnidadesNodo.PersistenceState != PersistenceStateEnum.New && OldUnidadesNodo.ElementoPresupuesto.Elemento is Descompuesto && (decimal) e.Cell.Value != OldMedicionProducidaValue
                            && (OldUnidadesNodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
                        {
                            //Cuando escriba en medición Producida, si existen líneas de medición, preguntar si quiere sustituirlas.
                            //Si ha introducido por ella, es porque va a dejar las medidas pendientes a '0'
                            nuevoValorIntroducidoLineaMedicion = (decimal)e.Cell.Value;
                            nodoMedicion = auxNodoMedicionProd;

                            BusinessContainer<LineaMedicionProduccion> lineasMedicionProduccion = UcLineasDeProduccion.LineasMedicion;

                            // Asks for confirmation when the node has more than one measurement
                            // line, or exactly one line with dimensions. With no lines, or a
                            // single line without dimensions, the view model is updated at once.
                            if (nuevoValorIntroducidoLineaMedicion != OldMedicionProducidaValue && lineasMedicionProduccion != null && (lineasMedicionProduccion.Count > 1 || (lineasMedicionProduccion.Count == 1 && lineasMedicionProduccion[0].tieneDimensiones())))
                            {
                                var msgBoxSustituirLineasMedicion = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("La cantidad introducida no coincide\ncon la almacenada.\n¿Desea confirmar el cambio?"), InformMessageType.Question,
                                InformMessageButton.YesNo);
                                msgBoxSustituirLineasMedicion.OnChWinZalvovexMessageBoxClosed += msgBoxSustituirLineasMedicion_OnClosedEvent;
                                // The dialog is not modal for this code: the method returns and
                                // the result arrives later in
                                // msgBoxSustituirLineasMedicion_OnClosedEvent, which is why the
                                // value and node are kept in fields.
                                msgBoxSustituirLineasMedicion.Show();
                                
                            }
                            else
                            {
                                vm.actualizaMedicionProduccionConLineas(nodoMedicion);
                            }
                        }                        
                        break;
                    case "MedidasPorcentaje":
                        OldUnidadesNodo = vm.DatosLocales.GridManagerProduccion.GetSelectedObject() as NodoMedicionProduccion;

                        if (OldUnidadesNodo.PersistenceState != PersistenceStateEnum.New && OldUnidadesNodo.ElementoPresupuesto.Elemento is Descompuesto && (decimal)e.Cell.Value != OldMedicionPorcentajeValue)
                        {
                            // The previous percentage is stored on the element before the view
                            // model recalculates from the new one.
                            auxNodoMedicionProd.ElementoMedicionProduccion.MedidasPorcentajeAnterior = OldMedicionPorcentajeValue;

                            vm.actualizaMedicionPorcentaje(auxNodoMedicionProd);
                            // The produced quantity is re-captured after the percentage update, so
                            // a later produced-quantity edit is compared against the current
                            // value.
                            OldMedicionProducidaValue = OldUnidadesNodo.MedidasProducidas;
                        }
                        break;
                }
            }
        }

        //Sustituir las líneas de medición
        private void msgBoxSustituirLineasMedicion_OnClosedEvent(MessageBoxResult result)
        {
            // "Yes" applies the new quantity. Any other result restores the captured quantity,
            // marks the node unchanged so the revert is not treated as a pending edit, and
            // refreshes the grid to show the old value.
            if (result == MessageBoxResult.Yes)
            {
                vm.actualizaMedicionProduccionConLineas(nodoMedicion);
            }
            else
            {
                OldUnidadesNodo.MedidasProducidas = OldMedicionProducidaValue;
                OldUnidadesNodo.setUnchanged();
                vm.DatosLocales.GridManagerProduccion.Refresh();
            }
        }  

        /// <summary>
        /// The container is cleared and refilled from the rows in NewSelectedItems each time, so it
        /// only reflects that collection.
        /// </summary>
        private void Grid_SelectedRowsCollectionChanged(object sender, Infragistics.Controls.Grids.SelectionCollectionChangedEventArgs<Infragistics.Controls.Grids.SelectedRowsCollection> e)
        {
            SelectedNodos.Clear();
            foreach (Row item in e.NewSelectedItems)
            {
                SelectedNodos.Add((NodoMedicionProduccion)item.Data);
            }
        }

        /// <summary>
        /// Makes the clicked row's node the view model's active node. The side panes reload only
        /// when the click lands on a different row than the last handled one.
        /// </summary>
        private void Grid_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            if(e.Cell != null)
            {
                if(oldIndex != e.Cell.Row.Index)
                {
                    if (e.Cell.Row.Data != null)
                    {
                        oldIndex = e.Cell.Row.Index;

                        vm.NodoActivo = (NodoMedicionProduccion)e.Cell.Row.Data;

                        if (vm.UseAuxPanes)
                        {
                            EditLineasDeMedicion(vm.NodoActivo);
                            EditLineasDeMedicionProyecto(vm.NodoActivo);
                            EditDescripcionLarga(vm.NodoActivo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Arrow keys move the selection without a click, so when the side panes are shown the
        /// active node is taken from the current selection and the panes are reloaded.
        /// </summary>
        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            if (vm.UseAuxPanes && (e.Key == Key.Up || e.Key == Key.Down))
            {
                vm.NodoActivo = vm.DatosLocales.GridManagerProduccion.GetSelectedObject() as NodoMedicionProduccion;
                EditDescripcionLarga(vm.NodoActivo);
                EditLineasDeMedicion(vm.NodoActivo);
                EditLineasDeMedicionProyecto(vm.NodoActivo);
            }
        }

        /// <summary>
        /// Fills the side panes from the current selection when the detail toggle is checked,
        /// provided a record is open.
        /// </summary>
        private void buttonDetalles_Checked(object sender, RoutedEventArgs e)
        {
            if (vm.ResultadoAbrirAvanceDeObra != null)
            {
                var selectedObject = vm.DatosLocales.GridManagerProduccion.GetSelectedObject() as NodoMedicionProduccion;

                EditDescripcionLarga(selectedObject);
                EditLineasDeMedicion(selectedObject);
                EditLineasDeMedicionProyecto(selectedObject);
            }
        }

        /// <summary>
        /// Marks the view model busy during a row deletion. GridMgr_ConfirmDone clears the flag,
        /// and while it is set, double-click navigation is ignored.
        /// </summary>
        private void GridMgr_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
        {
            vm.IsBusy = true;
        }

        private void GridMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        #endregion

        #region MetodosPublicos

        /// <summary>
        /// Opens a record chosen in the open dialog. Breadcrumbs, view state and panes are reset
        /// first, then the result is stored, the screen tooltip is built from it, and the view
        /// model loads the data.
        /// </summary>
        public void abrir(ResultadoAbrirAvanceDeObra resultado)
        {
            try
            {
                Navegador.resetItemsNavegacion();
                SetViewInicial();

                PresupuestosDock.HidePanes();

                vm.ResultadoAbrirAvanceDeObra = resultado;
                // The tooltip lists the work description and code, the budget description and
                // code, and the production measurement, and it is keyed by ScreenId.
                ScreenManager.Instance.setTooltipPantalla(Translator.Translate("Avance de proyecto") + " : " + vm.ResultadoAbrirAvanceDeObra.ObraDescripcion + " [" + vm.ResultadoAbrirAvanceDeObra.ObraM + "] | " + vm.ResultadoAbrirAvanceDeObra.PresupuestoDescripcion + " [" + vm.ResultadoAbrirAvanceDeObra.Presupuesto + "] | " + vm.ResultadoAbrirAvanceDeObra.MedicionProduccion, ScreenId);

                vm.abrir();                
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error al abrir Avance de Obra");
            }
        }

        /// <summary>
        /// Runs after the view model deletes the open record. It clears the selection and the
        /// edit-tracking state, empties the view model and breadcrumbs, resets the tooltip and
        /// view, and rebuilds the screen data against the same grid manager.
        /// </summary>
        private void vm_EndEliminar(object sender, EventArgs e)
        {            
            SelectedNodos = new BusinessContainer<NodoMedicionProduccion>();
            
            // Replaced with an empty node rather than null, so the restore path still has an
            // object to write to.
            OldUnidadesNodo = new NodoMedicionProduccion(null, null, false);
            OldMedicionPorcentajeValue = 0;
            OldMedicionProducidaValue = 0;

            vm.clear();
            Navegador.resetItemsNavegacion();

            ScreenManager.Instance.setTooltipPantalla(Translator.Translate("Avance de proyecto"),  ScreenId);
            SetViewInicial();

            PresupuestosDock.HidePanes();

            vm.crearDatosPantalla(this.GridMgr);            
        }

        private void PresupuestosDock_PaneFloating_1(object sender, CancellablePaneEventArgs e)
        {
            //Cancelando esto, evitamos que se pueda sacar el pane de documentos fuera de su ventana contenedora
            if (e.Pane is ContentPane && (e.Pane as ContentPane).IsDocumentPane)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only Descompuesto nodes are edited; a null node or any other type clears the editor and
        /// disables it. The header joins the code in brackets directly with the description.
        /// </summary>
        public void EditDescripcionLarga(NodoMedicionProduccion nodo)
        {
            if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto)
            {
                Descompuesto auxDesc = (Descompuesto) nodo.ElementoPresupuesto.Elemento;
                PanelDescripcionLarga.Header = Translator.Translate("Descripción Larga") + ": [" + auxDesc.Codigo + "]" +
                                               auxDesc.Descripcion;
                ucEdicionDescripcionLarga.setNodoMedicionProduccion(nodo);
            }
            else
            {
                PanelDescripcionLarga.Header = Translator.Translate("Descripción Larga");
                ucEdicionDescripcionLarga.cleanAndDisable();
            }
        }

        /// <summary>
        /// Progress lines are shown only for a Descompuesto of Tipo "1". The view model's
        /// quantity-digit setting is passed both when loading and when clearing, so the control
        /// keeps the same precision.
        /// </summary>
        public void EditLineasDeMedicion(NodoMedicionProduccion nodo)
        {
            if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto && (nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
            {
                PanelLineasDeMedicion.Header = Translator.Translate("Medición Avance") + ": [" + nodo.Codigo + "] " + nodo.Descripcion;
                UcLineasDeProduccion.setNodoMedicionProduccion(nodo, vm.DatosLocales.DigitosCantidad);
            }
            else
            {
                PanelLineasDeMedicion.Header = Translator.Translate("Medición Avance");
                UcLineasDeProduccion.cleanAndDisable(vm.DatosLocales.DigitosCantidad);
            }
        }

        /// <summary>
        /// The lines control raises Aceptar with the edited node as the sender, and its measurement
        /// element is passed to the view model for updating.
        /// </summary>
        private void ucMedicionesDeProduccion_Aceptar(object sender, EventArgs e)
        {
            NodoMedicionProduccion datos = (NodoMedicionProduccion)sender;
            vm.updateMedicionProduccion(datos.ElementoMedicionProduccion);
        }

        /// <summary>
        /// After lines are inserted manually, the lines control is reloaded for the node given as
        /// the sender, but only while it is visible.
        /// </summary>
        private void vm_EndInsertManualLineasMedicion(object sender, EventArgs e)
        {
            if (UcLineasDeProduccion.Visibility == Visibility.Visible)
            {
                EditLineasDeMedicion(sender as NodoMedicionProduccion);
            }
        }

        /// <summary>
        /// Same rule as EditLineasDeMedicion, applied to the project-lines control with the same
        /// quantity-digit setting.
        /// </summary>
        public void EditLineasDeMedicionProyecto(NodoMedicionProduccion nodo)
        {
            if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto && (nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
            {
                PanelLineasDeProyecto.Header = Translator.Translate("Medición Proyecto") + ": [" + nodo.Codigo + "] " + nodo.Descripcion;
                UcLineasDeProyecto.setNodoMedicionProyecto(nodo, vm.DatosLocales.DigitosCantidad);
            }
            else
            {
                PanelLineasDeProyecto.Header = Translator.Translate("Medición de Proyecto");
                UcLineasDeProyecto.cleanAndDisable(vm.DatosLocales.DigitosCantidad);
            }
        }

        #endregion


        #region IUserControlManager

        /// <summary>
        /// Opens the tutorial address stored in the user's video map for ScreenId in a new browser
        /// target. Any error is shown in an error message box.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Abrir página con tutoriales

                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                    new ZalvovexHyperlinkButton { NavigateUri = new System.Uri(UserInfo.FuncionesVideos[ScreenId]), TargetName = "_blank" }.OnClickPublic();
            }
            catch (Exception exc)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, InformMessageType.ERROR).Show();
            }
        }


        /// <summary>
        /// Releases nothing and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Translator.Translate("Avances de Proyecto");
        }


        /// <summary>
        /// Applies styles to the whole content tree, but only after the Loaded setup has set the
        /// flag.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (loaded)
                    Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error de pantalla");
            }

        }

        /// <summary>
        /// Key for the user's video map and for the screen tooltip. If it is null, no tutorial is
        /// offered.
        /// </summary>
        public string ScreenId { get; set; }


        #endregion
    }
}
