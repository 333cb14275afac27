/*
 * Runs a Silverlight screen for billing project certifications: a dock manager hosts a
 * certification grid, a chapters grid and a final-sheet tab, plus side panes for the long
 * description and the certification, progress and project measurement lines. On its first Loaded
 * event the control resolves its named elements inside the dock's first document pane, builds the
 * detail toggle, wires grid events and initialises the view model held in `vm`. `abrir` loads a
 * certification picked in a child window and resets the lazy-load flags, so the chapters and
 * final-sheet tabs reload on their next selection. Grid initialisation, cell clicks and arrow keys
 * push the active node into the four Edit methods, which fill or clear the side panes while
 * `UseAuxPanes` is set. The `row` field carries the expanding chapter row from
 * `Grid_RowExpansionChanging` to `Capitulos_EndNiveles`, which restores its child heights.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos
{
    public partial class UcFacturacionCertificacion : UserControl, IUserControlManager
    {
        /// <summary>
        /// Last row whose expansion began in the chapters grid, kept so `Capitulos_EndNiveles` can
        /// restore the heights of its child rows once the view model raises `EndNiveles`; null
        /// until the first expansion.
        /// </summary>
        Row row;
        /// <summary>
        /// View model taken from the control's resources in the constructor; nearly all screen
        /// state (open certification, active node, busy and loaded flags) lives here rather than in
        /// the control.
        /// </summary>
        private FacturacionCertificacionViewModel vm;
        /// <summary>
        /// Toggle created once in `PresupuestosDock_Loaded` and added as the first fixed item of
        /// the navigator, which is why `SetViewInicial` looks it up at fixed index 0.
        /// </summary>
        private ZalvovexToggleButtonTNav buttonDetalles;
        /// <summary>
        /// One-shot guard for the Loaded handler, since Silverlight can raise Loaded again when the
        /// control re-enters the visual tree; `regionalizar` also does nothing until it is true.
        /// </summary>
        private bool loaded;   
        /// <summary>
        /// Key into `UserInfo.FuncionesVideos`; it must be set before the control loads for the
        /// tutorial state to be detected, and it is also passed to `vm.init`.
        /// </summary>
        public String ScreenId { get; set; }

        public UcFacturacionCertificacion()
        {
            InitializeComponent();
            this.loaded = false;
            // Direct cast, so a missing or differently typed "ViewModel" resource throws here
            // during construction.
            this.vm = (FacturacionCertificacionViewModel)this.Resources["ViewModel"];
        }

        #region Variables
        /// <summary>
        /// Each value doubles as a position in `TabControl.Items` and as that tab's Tag, so the
        /// order must match the order of the tabs in the markup.
        /// </summary>
        enum TabEnum
        {
            Certificacion,
            Capitulo,
            HojaFinal
        }
        #endregion

        #region PresupuestosDock

        /// <summary>
        /// Performs every piece of setup the screen needs, but only on the first Loaded event.
        /// </summary>
        private void PresupuestosDock_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.loaded)
                {
                    // Set before any other work, so a failure further down is reported through
                    // `InformException` and setup is not retried on a later Loaded event.
                    this.loaded = true;
                    // Must run first: every named field used below is reassigned from the dock's
                    // document pane here.
                    initMainReferences(sender as XamDockManager);

                    // Runs after `loaded` is true, otherwise `regionalizar` would skip the styling
                    // pass.
                    regionalizar();

                    this.buttonDetalles = new ZalvovexToggleButtonTNav();
                    this.buttonDetalles.Width = 140;
                    this.buttonDetalles.Content = Utility.Translator.Translate("Ver Detalle");
                    this.buttonDetalles.Tag = "Detalle";
                    this.buttonDetalles.IsThreeState = false;
                    this.buttonDetalles.IsChecked = false;
                    this.buttonDetalles.Checked += buttonDetalles_Checked;
                    this.tNav.addItemFijo(buttonDetalles);

                    // Hides the auxiliary panes so the screen opens with only the document pane;
                    // they appear once the detail toggle is used.
                    this.PresupuestosDock.HidePanes();

                    // The same three-part check is repeated in `buttonAyuda_Click`, so the tooltip
                    // state and the help button's behaviour agree.
                    if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                    {
                        this.vm.TutorialAvailable = true;
                        this.vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                    }
                    else
                    {
                        this.vm.TutorialAvailable = false;
                        this.vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                    }

                    (this.TabControl.Items[(int)TabEnum.Certificacion] as TabItem).Tag = TabEnum.Certificacion;
                    (this.TabControl.Items[(int)TabEnum.Capitulo] as TabItem).Tag = TabEnum.Capitulo;
                    (this.TabControl.Items[(int)TabEnum.HojaFinal] as TabItem).Tag = TabEnum.HojaFinal;

                    // The tabs were tagged just above so `TabControl_SelectionChanged` can switch
                    // on the Tag; before tagging, a selection change finds a null Tag and is
                    // ignored.
                    this.vm.init(Dispatcher, ScreenId);
                    // This manager is not stored on the control; it reaches the view model only
                    // through `crearDatosPantalla` below, which is why that call comes after the
                    // handlers are attached.
                    GridManager gestor = new GridManager(this.gridCertificacion);
                    gestor.GridDoubleClickRow += GridMgr_GridDoubleClickRow;
                    this.gridCertificacion.InitializeRow += Grid_InitializeRow;
                    this.gridCertificacion.KeyUp += Grid_KeyUp;
                    this.gridCertificacion.CellClicked += Grid_CellClicked;

                    // Stored on the view model because `Grid_RowExpansionChanging` reads its Grid
                    // to move the active cell.
                    this.vm.GrdMgrCapt = new GridManager(this.gridCapitulos);
                    this.gridCapitulos.RowExpansionChanging += Grid_RowExpansionChanging;
                    // Pairs with `vm.expandLevel` in `Grid_RowExpansionChanging`: that call starts
                    // a level load, and this event marks its end.
                    this.vm.EndNiveles += Capitulos_EndNiveles;

                    // `ucHojaFinal_EndLoad` sets `IsLoadedHojaFinal`, so the final sheet loads
                    // only once per opened certification.
                    this.ucHojaFinal.EndLoad += ucHojaFinal_EndLoad;

                    // Grid handlers are attached before this call, so any rows it makes the grid
                    // build pass through `Grid_InitializeRow`.
                    this.vm.crearDatosPantalla(gestor);
                    this.vm.SubtituloMoneda = " ";

                    SetViewInicial();
                }
            }
            catch (Exception Ex)
            {
                this.vm.InformException = Ex;
            }


        }
        #region Metodos

        /// <summary>
        /// Every lookup goes through the first pane of `DocumentContentHost` and that pane's first
        /// child, using `FindName` in that pane's name scope. The `as` casts leave a field null
        /// when a name is missing or its type differs, and the direct casts on the container throw
        /// instead.
        /// </summary>
        private void initMainReferences(XamDockManager xamDockManager)
        {
            this.PanelDocumento = ((((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("PanelDocumento") as ContentPane);
            this.TopGrid = (xamDockManager.DocumentContentHost.Panes[0] as ContainerPane<ContentPane>).Panes[0].FindName("TopGrid") as Grid;
            this.zalvovexToolBar = (xamDockManager.DocumentContentHost.Panes[0] as ContainerPane<ContentPane>).Panes[0].FindName("zalvovexToolBar") as ZalvovexControlToolBar;
            this.buttonAyuda = (xamDockManager.DocumentContentHost.Panes[0] as ContainerPane<ContentPane>).Panes[0].FindName("buttonAyuda") as Button;
            this.TabControl = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("TabControl") as TabControl;
            this.tNav = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("tNav") as ZalvovexControlToolBarNavegacion;
            this.gridCertificacion = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("gridCertificacion") as XamGrid;
            this.gridCapitulos = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("gridCapitulos") as XamGrid;
            this.certificacion = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("certificacion") as ScrollViewer;
            this.ucHojaFinal = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("ucHojaFinal") as UcHojaFinalCertificacion;
            this.PanelLineasDeMedicion = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("PanelLineasDeMedicion") as ContentPane;
            this.UcLineasDeCertificacion = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("UcLineasDeCertificacion") as UcLineasDeCertificacionLectura;
            this.PanelLineasDeProduccion = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("PanelLineasDeProduccion") as ContentPane;
            this.UcLineasDeProduccion = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("UcLineasDeProduccion") as UcLineasDeProduccion;
            this.PanelLineasDeProyecto = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("PanelLineasDeProyecto") as ContentPane;
            this.UcLineasDeProyecto = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("UcLineasDeProyecto") as UcLineasDeProyecto;
            this.PanelDescripcionLarga = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("PanelDescripcionLarga") as ContentPane;
            this.ucEdicionDescripcionLarga = (((ContainerPane<ContentPane>)xamDockManager.DocumentContentHost.Panes[0]).Panes[0]).FindName("ucEdicionDescripcionLarga") as UcEdicionDescripcionLarga;
        }

        /// <summary>
        /// Resets the screen to its opening state: toolbar and grid visible, side panes switched
        /// off, certification tab selected, pane headers back to their plain titles, and the detail
        /// toggle unchecked.
        /// </summary>
        private void SetViewInicial()
        {
            this.zalvovexToolBar.Visibility = Visibility.Visible;
            this.gridCertificacion.Visibility = Visibility.Visible;
            this.vm.UseAuxPanes = false;

            TabItem compItem = this.TabControl.Items[(int)TabEnum.Certificacion] as TabItem;
            if (compItem != null)
                compItem.IsSelected = true;

            this.PanelDocumento.Header = Utility.Translator.Translate("Proyecto");
            this.PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga");
            this.PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición Certificación");
            this.PanelLineasDeProduccion.Header = Utility.Translator.Translate("Medición Avance");
            this.PanelLineasDeProyecto.Header = Utility.Translator.Translate("Medición Proyecto");

            // Expects the detail toggle at fixed index 0, because `PresupuestosDock_Loaded` adds
            // it as the first fixed item.
            var detalleLevel = this.tNav.getItemFijoAt(0);
            if (detalleLevel != null)
                if (detalleLevel.IsChecked == true)
                {
                    // The caption is reset along with the checked state, so the toggle again
                    // offers "Ver Detalle".
                    detalleLevel.Content = (Utility.Translator.Translate("Ver Detalle"));
                    detalleLevel.IsChecked = false;
                }
        }

        /// <summary>
        /// Lighter reset used by the navigator's home button: it restores visibility and side-pane
        /// headers, but leaves the selected tab, `UseAuxPanes`, the document header and the toggle
        /// as they are.
        /// </summary>
        private void SetViewHome()
        {
            this.zalvovexToolBar.Visibility = Visibility.Visible;
            this.gridCertificacion.Visibility = Visibility.Visible;
            this.PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga");
            this.PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición Certificación");
            this.PanelLineasDeProduccion.Header = Utility.Translator.Translate("Medición Avance");
            this.PanelLineasDeProyecto.Header = Utility.Translator.Translate("Medición Proyecto");

        }

        /// <summary>
        /// Opens a new certification. The navigation breadcrumbs and view are reset first, then the
        /// result is stored on the view model before `abrirFacturacionCertificacion` runs, since
        /// that call works from it.
        /// </summary>
        public void abrir(ResultadoAbrirCertificacion resultado)
        {
            try
            {
                tNav.resetItemsNavegacion();
                SetViewInicial();
                PresupuestosDock.HidePanes();

                this.vm.ResultadoAbrirCertificacion = resultado;
                this.vm.abrirFacturacionCertificacion();
                // Clearing both flags makes the next visit to the chapters or final-sheet tab load
                // data for the newly opened certification instead of keeping the previous one.
                this.vm.IsLoadedCapitulos = false;
                this.vm.IsLoadedHojaFinal = false;
            }
            catch (Exception)
            {
                // The exception detail is dropped and only a translated generic message is shown.
                vm.MsgException = Utility.Translator.Translate("Error al abrir Certificación");
            }
        }

        #region Eventos


        /***************************/
        /* tNav - ButtonClick            */
        /***************************/
        private void Navegador_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Navigator clicks are told apart by sender type: a plain Button is the home item, a
            // RadioButton is a breadcrumb carrying its node in Tag, and any other sender is taken
            // as the detail toggle. Nothing happens while no certification is open.
            try
            {
                if (this.vm.ResultadoAbrirCertificacion != null)
                {
                    if (sender is Button)
                    {
                        this.SetViewHome();
                        this.vm.navegarNodoCertificacionInit();
                    }
                    else
                        if (sender is RadioButton)
                        {
                            RadioButton button = sender as RadioButton;
                            this.vm.navegarNodoMedicionCertificacion((NodoMedicionCertificacion)button.Tag);
                        }
                        else
                        {
                            ZalvovexToggleButtonTNav button = sender as ZalvovexToggleButtonTNav;
                            // Unchecked means the detail view is being hidden, so the caption
                            // returns to "Ver Detalle" and the side panes are switched off.
                            if (button.IsChecked == false)
                            {
                                button.Content = (Utility.Translator.Translate("Ver Detalle"));
                                button.Tag = "Detalle";
                                this.vm.UseAuxPanes = false;
                            }
                            else
                            {
                                button.Content = (Utility.Translator.Translate("Ocultar Detalle"));
                                button.Tag = "Detalle";
                                this.vm.UseAuxPanes = true;

                                // The progress-measurement pane is pinned only when
                                // `PresupuestosIguales` holds, which matches
                                // `buttonDetalles_Checked` showing that pane only in the same
                                // case.
                                if (this.vm.ResultadoAbrirCertificacion.PresupuestosIguales)
                                    this.PanelLineasDeProduccion.IsPinned = true;
                                else
                                    this.PanelLineasDeProduccion.IsPinned = false;
                            }
                        }
                }
            }
            catch (Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al cargar Mediciones");
            }
        }

        /***************************/
        /* Toolbar - ButtonClick            */
        /***************************/
        void toolbarItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Dispatches on the Tag of the button that raised the click. "ayuda" is accepted
                // but does nothing here, and unknown tags fall through silently.
                switch ((e.OriginalSource as Button).Tag.ToString())
                {
                    case "abrir":
                        UcAbrirCertificacion ucAbrir = new UcAbrirCertificacion(true);
                        // The dialog reports the chosen certification through `Aceptar`;
                        // `ucAbrirCertificacion_Aceptar` then reopens the screen with it.
                        ucAbrir.Aceptar += ucAbrirCertificacion_Aceptar;
                        ZalvovexChildWindow w = new ZalvovexChildWindow(Utility.Translator.Translate("Abrir certificación de proyecto"), ucAbrir);
                        w.Show();
                        break;
                    case "actualizar":
                        this.vm.refrescar();
                        break;
                    case "ayuda":
                        break;
                }
            }
            catch (Exception Ex)
            {
                this.vm.InformException = Ex;
            }

        }

        private void ucAbrirCertificacion_Aceptar(object sender, EventArgs e)
        {
            try
            {
                // The dialog passes the result object as the event sender rather than in the event
                // args, so the sender is cast directly; any other sender type throws and is
                // reported.
                ResultadoAbrirCertificacion resultado = (ResultadoAbrirCertificacion)sender;
                abrir(resultado);
            }
            catch (Exception Ex)
            {
                this.vm.InformException = Ex;
            }
        }

        /// <summary>
        /// Fires only when the toggle becomes checked. It fills every side pane from the node
        /// currently selected in the certification grid, and shows the progress pane only when
        /// `PresupuestosIguales` holds.
        /// </summary>
        void buttonDetalles_Checked(object sender, RoutedEventArgs e)
        {
            if (this.vm.ResultadoAbrirCertificacion != null)
            {
                // If nothing is selected, or the selection is not a `NodoMedicionCertificacion`,
                // `nodo` is null and each Edit method clears and disables its pane.
                NodoMedicionCertificacion nodo = this.vm.DatosLocales.GridManagerCertificacion.GetSelectedObject() as NodoMedicionCertificacion;
                        EditDescripcionLarga(nodo);
                        EditLineasDeMedicion(nodo);
                        if (this.vm.ResultadoAbrirCertificacion.PresupuestosIguales)
                        {
                            this.PanelLineasDeProduccion.Visibility = Visibility.Visible;
                            EditLineasDeMedicionProduccion(nodo);
                        }
                        else
                            this.PanelLineasDeProduccion.Visibility = Visibility.Collapsed;

                        EditLineasDeMedicionProyecto(nodo);
            }
        }

        /// <summary>
        /// Loads tab contents lazily. The chapters and final-sheet tabs load on their first
        /// selection after `abrir`, and the certification tab needs no work here.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem item = e.AddedItems[0] as TabItem;
            if (item.Tag != null)
                switch ((TabEnum)item.Tag)
                {
                    case TabEnum.Capitulo:
                        if (!this.vm.IsLoadedCapitulos)
                            this.vm.loadCapitulos();
                        break;
                    case TabEnum.HojaFinal:
                        if (!this.vm.IsLoadedHojaFinal)
                            this.ucHojaFinal.load(this.vm.DatosLocales.Obra, this.vm.DatosLocales.Presupuesto, this.vm.DatosLocales.Certificacion, this.vm.DatosLocales.DigitosCalculoVenta, true);
                        break;
                }
        }

        void ucHojaFinal_EndLoad(object sender, EventArgs e)
        {
            vm.IsLoadedHojaFinal = true;
        }

        private void PresupuestosDock_PaneClosing(object sender, CancellablePaneEventArgs e)
        {
            // Document panes cannot be closed; the auxiliary panes can still close normally.
            if (e.Pane is ContentPane && (e.Pane as ContentPane).IsDocumentPane)
                e.Cancel = true;
        }

        #endregion


        #endregion


        #endregion


        /***************************/
        /* GridManager - DoubleClick            */
        /***************************/
        void GridMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                // Double clicks are ignored while the view model is busy, so no navigation starts
                // during a pending load.
                if (!this.vm.IsBusy)
                {
                    // The view model moves into the selected node and returns it; a null result
                    // adds no breadcrumb.
                    NodoMedicionCertificacion nodo = this.vm.navegarNodoMedicionCertificacionSeleccionado();
                    if (nodo != null)
                    {
                        // Each drill-down adds a checked breadcrumb tagged with the node, so
                        // `Navegador_ButtonClick` can later navigate back to it through its
                        // RadioButton branch.
                        ZalvovexRadioButtonTNav boton = new ZalvovexRadioButtonTNav();
                        boton.IsChecked = true;
                        boton.Tag = nodo;
                        boton.Content = nodo.Descripcion;
                        // For example, with Codigo "01.02" and Descripcion "Muro" the tooltip
                        // reads "[01.02]: Muro".
                        boton.setToolTip("[" + nodo.Codigo + "]: " + nodo.Descripcion);
                        boton.Width = 150;
                        this.tNav.addItemNavegacion(boton);
                    }
                }
            }
            catch (Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al cargar Mediciones");
            }
        }

        /***************************/
        /* GridManager - Initialize            */
        /***************************/
        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Runs once for each row the grid builds: it sets the node's image, selects the
                // first row, and chooses a cell style from the node type.
                NodoMedicionCertificacion nodo = (NodoMedicionCertificacion)e.Row.Data;
                nodo.Imagen = this.vm.getSourceImagenNodo(nodo.ElementoPresupuesto);

                if (e.Row.Index == 0)
                {
                    e.Row.IsSelected = true;
                    e.Row.Cells[0].IsActive = true;
                    // When detail mode is on, the side panes follow the newly selected first row,
                    // so they never show a node from a previous load.
                    if (this.vm.UseAuxPanes)
                    {
                        EditLineasDeMedicion(nodo);
                        EditLineasDeMedicionProduccion(nodo);
                        EditLineasDeMedicionProyecto(nodo);
                        EditDescripcionLarga(nodo);
                    }
                }

                // Capitulo rows get the chapter style. Descompuesto rows with Tipo "1" get the
                // unit style, otherwise the disabled style when the parent is a Partida or is
                // disabled, otherwise the plain style. Other node types keep the grid's default
                // style.
                switch (nodo.ElementoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        e.Row.CellStyle = Application.Current.Resources["CellStyleCapitulo"] as Style;
                        break;
                    case TipoNodoPres.Descompuesto:
                        if ((nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
                        {
                            e.Row.CellStyle = Application.Current.Resources["CellStyleUnidadObra"] as Style;
                        }
                        else if (nodo.Padre.IsPartida || nodo.Padre.Disabled)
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
            catch (Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al cargar Mediciones");
            }
        }

        /// <summary>
        /// Index of the last clicked data row; -1 until the first click.
        /// </summary>
        int oldIndex = -1;

        /// <summary>
        /// A click on a data cell makes its node the active node and, in detail mode, refreshes all
        /// four side panes from it; clicks outside a data row are ignored.
        /// </summary>
        void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell != null)
                if (e.Cell.Row.Data != null)
                {
                    oldIndex = e.Cell.Row.Index;
                    this.vm.NodoActivo = (NodoMedicionCertificacion)e.Cell.Row.Data;
                    if (this.vm.UseAuxPanes)
                    {
                        EditLineasDeMedicion(this.vm.NodoActivo);
                        EditLineasDeMedicionProduccion(this.vm.NodoActivo);
                        EditLineasDeMedicionProyecto(this.vm.NodoActivo);
                        EditDescripcionLarga(this.vm.NodoActivo);
                    }
                }
        }

        /// <summary>
        /// Before a chapter row toggles, it becomes the active row and is remembered. For data rows
        /// each child band gets a top summary row, and every child row is shrunk to height 0 so
        /// rows are hidden while their levels load.
        /// </summary>
        void Grid_RowExpansionChanging(object sender, CancellableRowExpansionChangedEventArgs e)
        {
            try
            {
                this.row = (Row)e.Row;
                this.vm.GrdMgrCapt.Grid.ActiveCell = this.row.Cells[0];
                if (this.row.RowType == RowType.DataRow)
                {
                    foreach (Infragistics.Controls.Grids.Primitives.ChildBand cb in this.row.ChildBands)
                    {
                        cb.ColumnLayout.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.Top;
                        foreach (Row r in cb.Rows)
                        {
                            r.Height = new RowHeight(0);
                        }
                    }

                    // Carga de niveles del hijo
                    if (!this.row.IsExpanded)
                        this.vm.expandLevel((BusinessObject)this.row.Data);
                }
            }
            catch (Exception Ex)
            {
                // Busy is cleared on failure so a half-finished expansion does not leave the
                // screen blocked, for example for grid double clicks.
                this.vm.IsBusy = false;
                this.vm.InformException = Ex;
            }
        }

        /// <summary>
        /// Called when the view model finishes loading levels; it gives every child row of the
        /// remembered row a height of 30, undoing the 0 set in `Grid_RowExpansionChanging`.
        /// </summary>
        void Capitulos_EndNiveles(object sender, EventArgs e)
        {
            try
            {
                if (this.row != null)
                    foreach (Infragistics.Controls.Grids.Primitives.ChildBand cb in this.row.ChildBands)
                    {
                        foreach (Row r in cb.Rows)
                            r.Height = new RowHeight(30);
                    }
            }
            catch (Exception Ex)
            {
                this.vm.IsBusy = false;
                this.vm.InformException = Ex;
            }
        }

        /// <summary>
        /// Arrow keys move the selection without raising `CellClicked`, so in detail mode the
        /// selection is read again on key release and pushed into the active node and side panes.
        /// </summary>
        void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.vm.UseAuxPanes)
                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    this.vm.NodoActivo = this.vm.DatosLocales.GridManagerCertificacion.GetSelectedObject() as NodoMedicionCertificacion;
                    EditDescripcionLarga(this.vm.NodoActivo);
                    EditLineasDeMedicion(this.vm.NodoActivo);
                    EditLineasDeMedicionProduccion(this.vm.NodoActivo);
                    EditLineasDeMedicionProyecto(this.vm.NodoActivo);
                }
        }

        #region Metodos comunes

        /// <summary>
        /// Nothing is released; it always reports success to the screen manager.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Utility.Translator.Translate("Facturación de Certificación de Proyecto");
        }


        /// <summary>
        /// Does nothing before the first Loaded has set `loaded`. Afterwards it walks the control's
        /// content through `Estilizar.recorrerControles`, and shows a translated message on
        /// failure.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (this.loaded)
                {
                    Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception)
            {

                this.vm.MsgException = Utility.Translator.Translate("Error de pantalla");
            }
        }
        #endregion

        /// <summary>
        /// Any Descompuesto node, whatever its Tipo, gets an editable long description. For
        /// example, Codigo "D01" and Descripcion "Ladrillo" give the header "Descripción Larga:
        /// [D01]Ladrillo", with no space after the bracket. Null or other node types reset the
        /// header and clear the editor.
        /// </summary>
        public void EditDescripcionLarga(NodoMedicionCertificacion nodo)
        {
            if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto)
            {
                Descompuesto desc = (Descompuesto)nodo.ElementoPresupuesto.Elemento;
                this.PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga") + ": [" + desc.Codigo + "]" + desc.Descripcion;
                ucEdicionDescripcionLarga.setNodoMedicionCertificacion(nodo);
            }
            else
            {
                this.PanelDescripcionLarga.Header = Utility.Translator.Translate("Descripción Larga");
                ucEdicionDescripcionLarga.cleanAndDisable();
            }
        }

        /// <summary>
        /// Measurement lines exist only for Descompuesto nodes with Tipo "1". For any other node,
        /// including null, the pane is cleared but still gets the view model's quantity digits.
        /// </summary>
        public void EditLineasDeMedicion(NodoMedicionCertificacion nodo)
        {
            if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto && (nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
            {
                this.PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición Certificación") + ": [" + nodo.ElementoMedicionCertificacion.Descompuesto + "] " + nodo.ElementoMedicionCertificacion.Descripcion;
                this.UcLineasDeCertificacion.setNodoMedicionCertificacion(nodo, this.vm.DatosLocales.DigitosCantidad);
            }
            else
            {
                this.PanelLineasDeMedicion.Header = Utility.Translator.Translate("Medición Certificación");
                this.UcLineasDeCertificacion.cleanAndDisable(this.vm.DatosLocales.DigitosCantidad);
            }


        }

        public void EditLineasDeMedicionProduccion(NodoMedicionCertificacion nodo)
        {
            if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto && (nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
            {
                this.PanelLineasDeProduccion.Header = Utility.Translator.Translate("Medición Avance") + ": [" + nodo.ElementoMedicionCertificacion.Descompuesto + "] " + nodo.ElementoMedicionCertificacion.Descripcion;
                // `DateUtil.MinValue` is passed when the opened result has no progress
                // measurement; otherwise that measurement's date is used.
                DateTime fecha = DateUtil.MinValue;
                if (this.vm.ResultadoAbrirCertificacion.MedicionProdu != null)
                    fecha = this.vm.ResultadoAbrirCertificacion.MedicionProdu.Fecha;
                this.UcLineasDeProduccion.setNodoMedicionProduccion(nodo, fecha, this.vm.DatosLocales.DigitosCantidad, true);
            }
            else
            {
                this.PanelLineasDeProduccion.Header = Utility.Translator.Translate("Medición Avance");
                this.UcLineasDeProduccion.cleanAndDisable(this.vm.DatosLocales.DigitosCantidad);
            }
        }

        /// <summary>
        /// Follows the same Tipo "1" rule as the other measurement panes, filling the project
        /// measurement lines with the view model's quantity digits.
        /// </summary>
        public void EditLineasDeMedicionProyecto(NodoMedicionCertificacion nodo)
        {
            if (nodo != null && nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto && (nodo.ElementoPresupuesto.Elemento as Descompuesto).Tipo == "1")
            {
                this.PanelLineasDeProyecto.Header = Utility.Translator.Translate("Medición Proyecto") + ": [" + nodo.ElementoMedicionCertificacion.Descompuesto + "] " + nodo.ElementoMedicionCertificacion.Descripcion;
                this.UcLineasDeProyecto.setNodoMedicionProyecto(nodo, this.vm.DatosLocales.DigitosCantidad, true);
            }
            else
            {
                this.PanelLineasDeProyecto.Header = Utility.Translator.Translate("Medición de Proyecto");
                this.UcLineasDeProyecto.cleanAndDisable(this.vm.DatosLocales.DigitosCantidad);
            }
        }

        /// <summary>
        /// Opens the screen's tutorial video in a new browser window through a hyperlink button,
        /// using the same availability check as the tooltip set at load. A bad URL or navigation
        /// error is shown in an error message box.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    ZalvovexHyperlinkButton link = new ZalvovexHyperlinkButton();
                    link.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);
                    link.TargetName = "_blank";
                    link.OnClickPublic();
                }
            }
            catch (Exception Ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Ex.Message, InformMessageType.Error, InformMessageButton.YesNo);
                messageBox.Show();
            }
        }

    }
}
