/*
 * Cost-analysis view that shows a global or detailed cost breakdown in a docked main grid, with
 * optional left and right side panes. The host calls iniAnalisisCostosGrid to set the level,
 * detail level, date range and analysis nodes. Data loads at that point, or when the
 * PanelDocumento Loaded event fires. loadAnalisisCostosGrid rebuilds the grids and starts the
 * global or detailed query according to the detail level, and vm_OnNotifyCompleta styles the
 * column headers and forwards the completion. Clicking a detailed row loads its breakdown, and
 * double-clicking a global node in the right grid opens the link dialog, whose completion reloads
 * everything.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public partial class UcAnalisisDeCostoGridGlobalOrDetalle : UserControl
    {
        AnalisisDeCostoGridGlobalOrDetalleViewModel vm;
        /// <summary>
        /// Becomes true only if both side panes are already set when PanelDocumento loads.
        /// iniAnalisisCostosGrid loads data directly only while it is true; while it stays false,
        /// each PanelDocumento Loaded event loads again.
        /// </summary>
        public bool Loaded { get; set; }


        public UcAnalisisDeCostoGridGlobalOrDetalle()
        {
            InitializeComponent();
            vm = (AnalisisDeCostoGridGlobalOrDetalleViewModel)Resources["ViewModel"];

            // Unlike the other controls here, the view model is initialized in the constructor,
            // before any Loaded event.
            vm.init(this.Dispatcher);

        }



        /// <summary>
        /// Evento cuando la vista se termino de cargar e inicializar
        /// </summary>
        private void PanelDocumento_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Loaded)
                    return;

                // Depends on both side panes having already run their Loaded handlers, which
                // assign these fields.
                if (PanelLineasDeMedicion != null && PanelLineasDeProyecto != null)
                    Loaded = true;

                // Obtenemos referencias del Panel Documento y el dock
                initMainReferences(AnalisisCostoDock);

                Estilos.Estilizar.recorrerControles(this.Content);

                loadAnalisisCostosGrid();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }

        /// <summary>
        /// Visibility follows UseAuxPanes as it stands when the pane loads; later changes to
        /// UseAuxPanes are not applied by this handler.
        /// </summary>
        private void SplitPane_Loaded_1(object sender, RoutedEventArgs e)
        {
            (sender as SplitPane).Visibility = vm.UseAuxPanes ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }


        private void PanelLineasDeMedicion_Loaded_1(object sender, RoutedEventArgs e)
        {
            // The field is taken from the sender, so it refers to the live pane; initGrids fills
            // it only when this pane and the project-lines pane are both set.
            PanelLineasDeMedicion = sender as ContentPane;
            PanelLineasDeMedicion.Header = Utility.Translator.Translate("X_Unitarios");
        }



        private void PanelLineasDeProyecto_Loaded_1(object sender, RoutedEventArgs e)
        {
            PanelLineasDeProyecto = sender as ContentPane;
            PanelLineasDeProyecto.Header = Utility.Translator.Translate("X_Tipo");
        }

        private void initMainReferences(XamDockManager xamDockManager)
        {
            if (PanelDocumento == null)
            {
                // Takes the first pane of the first tab group in the dock's document host and
                // finds PanelDocumento there by name; the lookup runs only while the field is
                // still null.
                PanelDocumento = ((TabGroupPane)xamDockManager.DocumentContentHost.Panes[0]).Panes[0].FindName("PanelDocumento") as ContentPane;
            }


        }

        /// <summary>
        /// Do not permit the floating of Document Panes.
        /// </summary>
        private void AnalisisCostoDock_PaneFloating(object sender, CancellablePaneEventArgs e)
        {
            // Prevenir el floating de document panes
            if (e.Pane is ContentPane && (e.Pane as ContentPane).IsDocumentPane)
            {
                // Cancelling keeps document panes docked; other panes can still float.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Abrir formulario de edición del elemento seleccion
        /// </summary>
        /// <remarks>
        /// El seleccionar una celda se abre ventana de dialogo 
        /// </remarks>
        void GrdMgrRight_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (e.ObjectBusiness is NodoAnalisisGlobal)
                {

                    // The handler is subscribed before loadData and Show, so a successful link
                    // always triggers the reload.
                    UcActualizacionEnlaceUnitario ucActualizacion = new UcActualizacionEnlaceUnitario() { Width = 500, Height = 450 };
                    ucActualizacion.EndVincularUnitario += ucActualizacion_EndVincularUnitario;
                    ZalvovexChildWindow winActualizacion = new ZalvovexChildWindow(Utility.Translator.Translate("Actualización Enlace Unitario"), ucActualizacion);
                    // Uses the chapter of the detailed row last chosen in Grid_CellClicked, so it
                    // relies on a prior cell click having set SelectiontNodoAnalisisDetallado.
                    ucActualizacion.loadData(e.ObjectBusiness as NodoAnalisisGlobal, vm.SelectiontNodoAnalisisDetallado.Capitulo, vm.Nivel);
                    winActualizacion.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }

        void ucActualizacion_EndVincularUnitario(object sender, EventArgs e)
        {
            // Reloads all grids after a link; the reload is skipped if a load is already running,
            // because loadAnalisisCostosGrid returns while IsBusy is set.
            loadAnalisisCostosGrid();
        }

        /// <summary>
        /// Index of the last row handled. A second click on the same row index is ignored, and the
        /// value starts at -1 so the first click on row 0 still counts.
        /// </summary>
        int oldIndex = -1;
        void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell != null && oldIndex != e.Cell.Row.Index && e.Cell.Row.Data != null)
            {
                oldIndex = e.Cell.Row.Index;
                if (e.Cell.Row.Data is NodoAnalisisDetallado)
                {
                    vm.IsBusy = true;
                    vm.SelectiontNodoAnalisisDetallado = e.Cell.Row.Data as NodoAnalisisDetallado;
                    vm.doubleClickGrid(vm.SelectiontNodoAnalisisDetallado);
                }
            }





        }

        /// <summary>
        /// Evento para capturar cuando el viewmodel ha terminado la busqueda de lineas de medicion y lineas de proyecto
        /// </summary>
        /// <remarks>
        /// Cargar los datos con el resultado de la busqueda de lineas de medicion y lineas de proyecto
        /// </remarks>
        void vm_OnNotifyCompleta(object sender, ViewModelEventArgs e)
        {
            try
            {
                // IsBusy is cleared on every completion, success or error, so a later
                // loadAnalisisCostosGrid call is not blocked.
                vm.IsBusy = false;


                // Headers are styled and the completion is forwarded only when OnNotifyCompleta
                // has subscribers.
                if (OnNotifyCompleta != null)
                {

                    // An Exception in Argument marks a failed query; then no styling is done, but
                    // the event is still forwarded.
                    if (!(e.Argument is Exception))
                    {
                        // The styling is queued rather than run inline, so OnNotifyCompleta below
                        // can be raised before the styling is applied.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Pintamos el color de las celdas
                            if (vm.GrdMgr.GetNameTypeObject().Equals(typeof(NodoAnalisisDetallado).Name))
                            {
                                foreach (ColumnBase column in vm.GrdMgr.Grid.Columns)
                                {
                                    switch (column.Key)
                                    {
                                        case "Unitario":
                                        case "DescUnitario":
                                        case "UnidadesPrev":
                                        case "PrecioPrev":
                                        case "ImportePrev":

                                            if (UserInfo.CurrentUser.Estilo != "Básico")
                                                column.HeaderStyle = Application.Current.Resources["PrevistoHeader"] as Style;
                                            break;
                                        case "DescArticulo":
                                        case "UnidadesReal":
                                        case "PrecioReal":
                                        case "ImporteReal":
                                            if (UserInfo.CurrentUser.Estilo != "Básico")
                                                column.HeaderStyle = Application.Current.Resources["RealHeader"] as Style;
                                            break;
                                        case "DesvConsumo":
                                        case "DesvPrecio":
                                        case "DesvImporte":
                                            if (UserInfo.CurrentUser.Estilo != "Básico")
                                                column.HeaderStyle = Application.Current.Resources["DesviacionHeader"] as Style;
                                            break;
                                    }
                                }
                            }


                        }));
                    }

                    OnNotifyCompleta(this, e);
                }


            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }



        }

        public event EventHandler<ViewModelEventArgs> OnNotifyCompleta;




        /// <summary>
        /// Inicializar y configurar el analisis de costo
        /// </summary>
        /// <remarks>
        /// El metodo inicializa el grid de nodo analisis global/detallado y los grid de nodo analisis detallado izquierdo y derecho
        /// luego según el nivelDetalleActivo lista los datos de la 
        /// consulta en los grid
        /// </remarks>
        public void iniAnalisisCostosGrid(NivelActivo nivelActivo,NivelDetalle nivelDetalle, DateTime fechaDesde, DateTime fechaHasta, Zalvovex.Renrerix.Core.PresupuestosObra.Informes.NodoAnalisisCostos nodoAnalisisCostos, Zalvovex.Renrerix.Core.PresupuestosObra.Informes.NodoAnalisisCostosDetalle nodoAnalisisCostosDetalle)
        {
            // nodoAnalisisCostos must not be null, since its currency description is read below.
            vm.Nivel = nivelActivo;
            vm.NivelDetalleActivo = nivelDetalle;
            vm.FechaDesde = fechaDesde;
            vm.FechaHasta = fechaHasta;
            vm.NodoAnalisisCostosActivo = nodoAnalisisCostos;
            vm.SubtituloMoneda = nodoAnalisisCostos.MonedaDescripcion;
            vm.NodoAnalisisCostosDetalleActivo = nodoAnalisisCostosDetalle;

            // DetalleCostoRealOrigen and DetalleMensual hide the side panes and the colour legend;
            // every other level shows them.
            if (nivelDetalle == NivelDetalle.DetalleCostoRealOrigen || nivelDetalle == NivelDetalle.DetalleMensual)
            {
                vm.UseAuxPanes = false;
                vm.ColoresVisibility = System.Windows.Visibility.Collapsed;

            }
            else
            {
                vm.UseAuxPanes = true;
                vm.ColoresVisibility = System.Windows.Visibility.Visible;
            }

            // Si esta cargada la vista llamamos a loadAnalisisCostosGrid para cargar los datos a los grid
            if (Loaded)
                loadAnalisisCostosGrid();
        }

        /// <summary>
        /// Cargar los datos
        /// </summary>
        /// <remarks>
        /// Según la configuración del analisis de costos llama a lista lineas de medicion, lineas de proyecto y analisis
        /// de costo global
        /// </remarks>
        private void loadAnalisisCostosGrid()
        {
            // Returns while a load is running, so overlapping calls are dropped rather than
            // queued.
            if (vm.IsBusy)
                return;

            vm.IsBusy = true;
            // The grids are rebuilt on every load, replacing the previous grids and their
            // managers.
            initGrids();

            // Real-cost levels (period or origin) use the global query and deviation levels use
            // the detailed one. Any other level, such as DetalleMensual, loads nothing and clears
            // IsBusy at once.
            if (vm.NivelDetalleActivo == NivelDetalle.DetalleCostoRealPeriodo || vm.NivelDetalleActivo == NivelDetalle.DetalleCostoRealOrigen)
            {
                vm.loadAnalisisCostosGlobal();
            }
            else if (vm.NivelDetalleActivo == NivelDetalle.DetalleDesviacionPeriodo || vm.NivelDetalleActivo == NivelDetalle.DetalleDesviacionOrigen)
            {
                vm.loadAnalisisCostosDetalle();
            }
            else
            {
                vm.IsBusy = false;
            }


        }

        /// <summary>
        /// Cargas los datos en los grid
        /// </summary>
        private void initGrids()
        {
            // Establecer el grid del contenedor Documento - PanelDocumento:ContainerPane -> PanelContent
            XamGrid grid = new XamGrid();
            
            grid.SummaryRowSettings.Style = Resources["SummaryRowCellsStylePresupuestos"] as Style;

            // Single row selection, with a cell click selecting the whole row.
            grid.SelectionSettings.RowSelection = SelectionType.Single;
            grid.SelectionSettings.CellClickAction = CellSelectionAction.SelectRow;

            grid.CellClicked += Grid_CellClicked;
            // PanelDocumento must already have been found by initMainReferences.
            PanelDocumento.Content = grid;
            vm.GrdMgr = new GridManager(grid);

            // Recibir notificación cunado finalice la consulta de los datos a mostrar en el grid
            vm.OnNotifyCompleta -= vm_OnNotifyCompleta;
            // Removing the handler first keeps a single subscription however many times the grids
            // are rebuilt.
            vm.OnNotifyCompleta += new EventHandler<ViewModelEventArgs>(vm_OnNotifyCompleta);

            // Solo se establece cuando existen el panel izquierdo y derecho
            if (PanelLineasDeMedicion != null && PanelLineasDeProyecto != null)
            {
                // Side grids are built only when both panes have loaded; otherwise GrdMgrLeft and
                // GrdMgrRight keep their previous values.
                XamGrid gridLeft = new XamGrid();

                gridLeft.SummaryRowSettings.Style = Resources["SummaryRowCellsStylePresupuestos"] as Style;

                XamGrid gridRight = new XamGrid();

                gridRight.SummaryRowSettings.Style = Resources["SummaryRowCellsStylePresupuestos"] as Style;

                PanelLineasDeMedicion.Content = gridLeft;
                PanelLineasDeProyecto.Content = gridRight;
                vm.GrdMgrLeft = new GridManager(gridLeft);
                vm.GrdMgrRight = new GridManager(gridRight);
                // Each rebuilt right grid gets the double-click handler again, so the link dialog
                // keeps working after reloads.
                vm.GrdMgrRight.GridDoubleClickRow += GrdMgrRight_GridDoubleClickRow;
            }
        }

    }
}
