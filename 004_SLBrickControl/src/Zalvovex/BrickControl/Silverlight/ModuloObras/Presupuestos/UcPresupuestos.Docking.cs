/*
 * Wires up the budgets screen the first time its docking layout loads, then opens it on the
 * projects list. PresupuestosDock_Loaded first calls initMainReferences, which fills fields with
 * named controls from the first document pane. It then attaches event handlers to three grids and
 * wraps each grid in its own GridManager, and passes the three managers to the view model. It also
 * subscribes to the view model's completion events and to the side panels' accept events. Last, it
 * calls SwitchViewProyectos to show only the projects toolbar and grid, and may start loading
 * projects. PresupuestosDock_PaneFloating stops document panes from being floated.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Utils;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    /// <summary>
    /// Lógica de interacción para UcPresupuestos.xaml
    /// </summary>
    public partial class UcPresupuestos : UserControl, IUserControlManager
    {
        /// <summary>
        /// Evento ejecutado una vez la ventana haya cargado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresupuestosDock_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception during setup is caught and only reported through vm.MsgException.
            // Because loaded is already true by then, a failure halfway leaves the screen partly
            // wired and a later Loaded will not retry.
            try
            {
                // Loaded can fire again, for example when the control is added to the visual tree
                // once more. The flag keeps every handler below from being subscribed a second
                // time, which would make each event run its handler twice.
                if (!loaded)
                {
                    loaded = true;
                    // Copies this control's ScreenId onto the view model and resets LoadTags to 0
                    // before loadTags is called.
                    vm.ScreenId = ScreenId;
                    vm.LoadTags = 0;
                    vm.loadTags();
                    // If sender is not a XamDockManager, the cast gives null and
                    // initMainReferences throws, which ends in the catch below. Every field it
                    // fills is read further down, so this call must stay ahead of them.
                    initMainReferences(sender as XamDockManager);
                    Estilizar.recorrerControles(Content);
                    #region Pesata del gestor de grids
                    PresupuestosDock.HidePanes();
                    // Each grid gets its own GridManager. The three instances (mgr,
                    // mgrPresupuestos, mgrNodosPresupuesto) are later handed to
                    // vm.crearDatosPantalla, so they must be created and wired before that call.
                    GridManager mgr = new GridManager(GridProyectos);

                    GridProyectos.InitializeRow += GridProyectos_InitializeRow;
                    GridProyectos.RowEnteringEditMode += GridProyectos_RowEnteringEditMode;
                    this.GridProyectos.CellEnteringEditMode += GridProyectos_CellEnteringEditMode;
                    this.GridProyectos.CellEnteredEditMode += GridProyectos_CellEnteredEditMode;

                    mgr.GridDoubleClickRow += GridMgrProyectos_GridDoubleClickRow;
                    mgr.PaginationGridManager += GridMgrProyectos_PaginationGridManager;
                    mgr.ConfirmDone += GridMgrProyectos_ConfirmDone;
                    // Only the projects manager gets a pager. PagerXamWebGrid comes from
                    // initMainReferences, so it is null if that lookup failed.
                    mgr.PagerXamWebGrid = this.PagerXamWebGrid;

                    // The budgets grid listens for CellExitingEditMode, while the projects grid
                    // listens for CellEnteredEditMode. Its manager has no pager and adds a handler
                    // for combo buttons in cells.
                    GridManager mgrPresupuestos = new GridManager(GridPresupuestos);
                    GridPresupuestos.InitializeRow += GridPresupuestos_InitializeRow;
                    GridPresupuestos.RowEnteringEditMode += GridPresupuestos_RowEnteringEditMode;
                    this.GridPresupuestos.CellEnteringEditMode += GridPresupuestos_CellEnteringEditMode;
                    GridPresupuestos.CellExitingEditMode += GridPresupuestos_CellExitingEditMode;
                    mgrPresupuestos.GridDoubleClickRow += GridMgrPresupuestos_GridDoubleClickRow;
                    mgrPresupuestos.CellComboButton_Click += GridMgrPresupuestos_CellComboButton_Click;

                    // The nodes grid has the widest set of hooks: selection changes, key presses,
                    // cell clicks and attached cell controls on the grid itself. On its manager it
                    // also handles context menu creation, before and after row deletion,
                    // confirmation and reordering.
                    GridManager mgrNodosPresupuesto = new GridManager(GridNodosPresupuesto);
                    GridNodosPresupuesto.InitializeRow += GridNodosPresupuesto_InitializeRow;
                    GridNodosPresupuesto.RowEnteringEditMode += GridNodosPresupuesto_RowEnteringEditMode;
                    GridNodosPresupuesto.CellEnteringEditMode += GridNodosPresupuesto_CellEnteringEditMode;
                    GridNodosPresupuesto.CellExitedEditMode += GridNodosPresupuesto_CellExitedEditMode;
                    GridNodosPresupuesto.CellControlAttached += GridNodosPresupuesto_CellControlAttached;
                    GridNodosPresupuesto.CellClicked += GridNodosPresupuesto_CellClicked;
                    GridNodosPresupuesto.SelectedRowsCollectionChanged += GridNodosPresupuesto_SelectedRowsCollectionChanged;
                    GridNodosPresupuesto.KeyUp += GridNodosPresupuesto_KeyUp;


                    mgrNodosPresupuesto.GridDoubleClickRow += GridMgrNodosPresupuesto_GridDoubleClickRow;
                    mgrNodosPresupuesto.EndCreateContextMenu += GridMgrNodosPresupuesto_EndCreateContextMenu;
                    mgrNodosPresupuesto.BeforeRowsDeleted += GridMgrNodosPresupuesto_BeforeRowsDeleted;
                    mgrNodosPresupuesto.AfterRowsDeleted += GridMgrNodosPresupuesto_AfterRowsDeleted;
                    mgrNodosPresupuesto.ConfirmDone += GridMgrNodosPresupuesto_ConfirmDone;
                    mgrNodosPresupuesto.AfterReordering += GridManagerNodosPresupuesto_AfterReordering;
                    #endregion


                    // These three view model events are subscribed before crearDatosPantalla runs.
                    // The remaining view model events are subscribed after it.
                    vm.EndCrearCapitulo += vm_EndCrearCapitulo;
                    vm.EndCambiarTarea += vm_EndCambiarTarea;
                    vm.EndSePuedeCambiarTarea += vm_EndSePuedeCambiarTarea;


                    //Boton qqueno pertenece a ningun menu
                    buttonDetalles = new ZalvovexToggleButtonTNav() { Width = 140, Content = Translator.Translate("Ver Detalle"), Tag = "Detalle", IsThreeState = false, IsChecked = false };
                    // Navegador is a field set by initMainReferences. The button is created here,
                    // before SwitchViewProyectos runs, because that method sets
                    // buttonDetalles.Visibility and would throw on a null field.
                    Navegador.addItemFijo(buttonDetalles);
                    


                    //Creamos los gestores de grids, instancias ya inicializadas, y se pasan al Grid
                    vm.crearDatosPantalla(mgr, mgrPresupuestos, mgrNodosPresupuesto);

                    // These completion events of the view model are handled by methods of this
                    // partial class.
                    vm.EndNavegar += vm_EndNavegar;
                    vm.EndRecalculoTotales += vm_EndRecalculoTotales;
                    vm.EndPaste += vm_EndPaste;
                    vm.EndInsertManualLineasMedicion += vm_EndInsertManualLineasMedicion;
                    vm.EndImportarBC3 += vm_EndImportarBC3;
                    vm.EndReadUnitario += ViewModel_EndReadUnitario;
                    vm.AplicaConceptosPorcentuales += ViewModel_AplicaConceptosPorcentuales;
                    // ucDatosUnitario, ucEdicionDescripcionLarga and ucLineasDeMedicion all come
                    // from initMainReferences. If any lookup there returned null, the matching
                    // subscription throws here.
                    this.ucDatosUnitario.Confirmed += ucDatosUnitario_Confirmed;
                    this.ucEdicionDescripcionLarga.Aceptar += this.ucEdicionDescripcionLarga_Aceptar;
                    this.ucLineasDeMedicion.Aceptar += this.ucLineasDeMedicion_Aceptar;
                    textBoxFiltroProyectos.KeyUp += textBoxFiltroProyectos_KeyUp;
                    this.textBoxFiltroPresupuestos.KeyUp += textBoxFiltroPresupuestos_KeyUp;
                    // The control's own KeyUp is handled as well as the KeyUp of both filter text
                    // boxes.
                    this.KeyUp += this.UcPresupuestos_KeyUp;
                    // Starts with an empty container for the selected budget nodes before any
                    // selection event can arrive.
                    SelectedNodos = new BusinessContainer<NodoPresupuesto>();
                    //Boton Ayuda
                    if (UserInfo.FuncionesVideos != null && UserInfo.FuncionesVideos.Keys.Contains("B050108"))
                    {
                        // The tutorial is marked available only when FuncionesVideos is not null
                        // and contains that key. Otherwise both the flag and the tooltip are set
                        // to the unavailable state.
                        vm.TutorialAvailable = true;
                        vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                    }
                    else
                    {
                        vm.TutorialAvailable = false;
                        vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                    }

                    // The label's current text is used as the translation key and replaced by the
                    // result. If Content is null, ToString throws and the catch handles it.
                    label_busy.Content = Translator.Translate(label_busy.Content.ToString());
                    // The header of the "Pegar como" dialog is translated in code, not left in the
                    // markup.
                    dialogPegarComo.Header = Translator.Translate("Pegar como...");

                    //Cargamos la vista de Proyectos
                    SwitchViewProyectos();

                    // Columns of the projects grid are set up after SwitchViewProyectos has made
                    // that grid the visible view.
                    vm.inicializarColumnasGridProyectos();

                    // Pagination is started on the projects manager that crearDatosPantalla stored
                    // in vm.Datos. Rows are only requested when the current user's CargarDatosGrid
                    // is true, so with it false the grid starts empty.
                    vm.Datos.GridManagerProyectos.BeginPagination();
                    if (UserInfo.CurrentUser.CargarDatosGrid)
                    {
                        vm.loadProyectos();
                    }
                    }
            }
            catch (Exception)
            {
                // The exception itself is dropped; only this translated message reaches the view
                // model.
                vm.MsgException = Translator.Translate("Error al inicializar la pantalla");
            }
        }

        /// <summary>
        /// Pesca todas las referencias XAML de controles necesarios
        /// </summary>
        /// <param name="xamDockManager"></param>
        private void initMainReferences(XamDockManager xamDockManager)
        {
            //Datos
            this.PanelDocumento = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("PanelDocumento") as ContentPane;
            // Every lookup in this method follows the same path. It takes the first pane of
            // DocumentContentHost as a TabGroupPane, takes its first pane as a ContentPane, then
            // calls FindName. If the layout is not shaped that way, a cast gives null and the
            // member access throws. A missing name or a control of a different type only leaves
            // that field null.
            this.TopGrid = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("TopGrid") as Grid;
            gridToolbarProyectos = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("gridToolbarProyectos") as Grid;
            this.textBoxFiltroProyectos = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("textBoxFiltroProyectos") as TextBox;
            buttonAyuda = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("buttonAyuda") as Button;
            this.gridFondo = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("gridFondo") as ZalvovexControlToolBarSearch;
            this.comboBox_estadoProyecto = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("comboBox_estadoProyecto") as ComboBox;
            this.comboEtiquetasAND = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("comboEtiquetasAND") as Infragistics.Controls.Editors.XamComboEditor;
            this.comboEtiquetasOR = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("comboEtiquetasOR") as Infragistics.Controls.Editors.XamComboEditor;

            // These lookups fill the budgets toolbar, its filter box, the other toolbar and the
            // menu items.
            gridToolbarPresupuestos = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("gridToolbarPresupuestos") as Grid;
            this.textBoxFiltroPresupuestos = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("textBoxFiltroPresupuestos") as TextBox;
            this.gridToolbarTradicional = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("gridToolbarTradicional") as Grid;
            this.zalvovexToolBar = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("zalvovexToolBar") as ZalvovexControlToolBar;
            this.recalcularButton = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("recalcularButton") as Button;
            this.menuOpciones = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("menuOpciones") as ZalvovexMenuBoton;
            this.ajustesPVentaItem = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("ajustesPVentaItem") as Infragistics.Controls.Menus.XamMenuItem;
            this.menuNivel = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("menuNivel") as Infragistics.Controls.Menus.XamMenuItem;
            this.menuNivelInferior = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("menuNivelInferior") as Infragistics.Controls.Menus.XamMenuItem;
            this.menuTodo = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("menuTodo") as Infragistics.Controls.Menus.XamMenuItem;

            // The navigator found here is the one that receives the fixed "Ver Detalle" button in
            // the Loaded handler.
            this.gridNavegador = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("gridNavegador") as Grid;
            this.Navegador = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("Navegador") as ZalvovexControlToolBarNavegacion;
            
            
            this.gridXamWebGrids = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("gridXamWebGrids") as Grid;

            //Gestionamos el grid de Proyectos
            this.gridProyectos = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("gridProyectos") as Grid;
            // xamGridProyectos and PagerXamWebGrid belong to the projects view. The pager is
            // attached to the projects GridManager in the Loaded handler.
            this.xamGridProyectos = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("xamGridProyectos") as Infragistics.Controls.Grids.XamGrid;
            this.PagerXamWebGrid = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("PagerXamWebGrid") as Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager;

            //Gestionamos el grid de Presupuestos
            this.gridPresupuestos = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("gridPresupuestos") as Grid;
            // Both the budgets grid and the nodes grid are looked up here. SwitchViewProyectos
            // collapses the nodes grid, so it must not be null.
            this.xamGridPresupuestos = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("xamGridPresupuestos") as Infragistics.Controls.Grids.XamGrid;
            this.xamGridNodosPresupuesto = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("xamGridNodosPresupuesto") as Infragistics.Controls.Grids.XamGrid;

            //Dialogo de "Pegar como"
            this.dialogPegarComo = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("dialogPegarComo") as Infragistics.Controls.Interactions.XamDialogWindow;
            // The text box and OK button of the "Pegar como" dialog are kept as fields next to the
            // dialog itself.
            this.dialogPegarComo_textBox_codigo = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("dialogPegarComo_textBox_codigo") as TextBox;
            this.dialogPegarComo_button_ok = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("dialogPegarComo_button_ok") as Button;
           
            //En este ventana temporalmente se lleva la referencia a las lineas de medición, cuando nosotros movamos alguna se perderá
            PanelLineasDeMedicion = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("PanelLineasDeMedicion") as ContentPane;
            // The fields for the measurement lines panel and its user control are also filled
            // here. So is the field for the unit data control. The Loaded handler subscribes to
            // events on these controls right after this method returns.
            ucLineasDeMedicion = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("ucLineasDeMedicion") as UcLineasDeMedicion;
            ucDatosUnitario = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("ucDatosUnitario") as UcDatosUnitario;
            // The long description panel gets its header set by SwitchViewProyectos, so this
            // lookup has to succeed before that call.
            this.PanelDescripcionLarga = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("PanelDescripcionLarga") as ContentPane;
            this.ucEdicionDescripcionLarga = (((xamDockManager.DocumentContentHost.Panes[0] as TabGroupPane).Panes[0]) as ContentPane).FindName("ucEdicionDescripcionLarga") as UcEdicionDescripcionLarga;
        }

        /// <summary>
        /// Si se quiere flotar una ventana solo se pueden flotar los ContentPane y no se pueden flotar los del documento DocumentContentHost.Panes[0]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresupuestosDock_PaneFloating(object sender, CancellablePaneEventArgs e)
        {
            // Only a ContentPane whose IsDocumentPane is true is blocked. A ContentPane with
            // IsDocumentPane false is not cancelled, and neither is any pane of another type, so
            // those can float.
            if (e.Pane is ContentPane && (e.Pane as ContentPane).IsDocumentPane)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Puts the screen in projects mode. It shows the projects toolbar and grid and collapses
        /// the budgets and other toolbars, the budgets grid and the nodes grid. It also sets the
        /// panel headers, the document title and the screen tooltip to their project texts. All the
        /// fields it touches must already be filled by initMainReferences, and buttonDetalles must
        /// already be created.
        /// </summary>
        private void SwitchViewProyectos()
        {
            // ventanaActiva is set to 1 while the projects view is shown.
            ventanaActiva = 1;
            gridToolbarProyectos.Visibility = Visibility.Visible;
            gridToolbarPresupuestos.Visibility = Visibility.Collapsed;
            gridToolbarTradicional.Visibility = Visibility.Collapsed;
            gridProyectos.Visibility = Visibility.Visible;
            gridPresupuestos.Visibility = Visibility.Collapsed;
            xamGridNodosPresupuesto.Visibility = Visibility.Collapsed;
            //Botón que no depende del navegador
            buttonDetalles.Visibility = Visibility.Collapsed;
            
            // Auxiliary panes are turned off in this view.
            vm.UseAuxPanes = false;
            PanelDescripcionLarga.Header = Translator.Translate("Descripción Larga");
            PanelLineasDeMedicion.Header = Translator.Translate("Medición de Proyecto");
            vm.PanelDocumentTitle = Translator.Translate("Proyectos");
            // The screen's tooltip always shows the translated "Presupuestos" title, even while
            // the projects list is the one on show.
            ScreenManager.Instance.setTooltipPantalla(Translator.Translate("Presupuestos"), this.ScreenId);
        }


    }
}
