#region

using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    /// <summary>
    /// Criterio de Análisis de Costo vista agrupada por niveles de Tareas / Partidas o Capítulos de obra
    /// </summary>
    public partial class UcAnalisisDeCostoGrid
    {
        #region Campos Privados

        private AnalisisDeCostoGridViewModel vm;

        /// <summary>
        /// Silverlight can raise Loaded again whenever the control re-enters the visual tree. This
        /// flag keeps the grid and view-model handlers from being attached twice and keeps init
        /// from running twice.
        /// </summary>
        private bool loaded;

        #endregion

        public UcAnalisisDeCostoGrid()
        {
            // The ViewModel resource and xamWebGridAnalisisCosto exist only after the XAML is
            // loaded, so this call must come before both are used.
            InitializeComponent();

            // Guarda la referencia del ViewModel
            vm = (AnalisisDeCostoGridViewModel) Resources["ViewModel"];

            // Inicializa nuestro GrdMgr
            vm.GrdMgr = new GridManager(xamWebGridAnalisisCosto);

            // Aplica estilo basico al control usuario
            Estilizar.recorrerControles(Content);
        }

        #region Eventos Públicos

        public event EventHandler<ViewModelEventArgs> OnNotifyCompleta;

        // Evento de Grid Doble click
        public event EventHandler<GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;

        //Evento de Inicio de la pantalla de Espera
        public EventHandler EmpezarAnimacionEspera;

        //Evento de Fin de la pantalla de espera
        public EventHandler TerminarAnimacionEspera;

        #endregion

        #region Eventos Privados - Métodos Normales

        /// <summary>
        /// Método Loaded del control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Prevent that loaded event from firing multiple times
                if (loaded)
                {
                    return;
                }
                // The flag is set before any subscription, so a repeated Loaded returns early even
                // if a later step throws.
                loaded = true;

                // Suscripción a eventos del Grid
                // Evento de Doble click en una fila
                vm.GrdMgr.Grid.CellDoubleClicked += Grid_CellDoubleClicked;
                vm.GrdMgr.Grid.RowExpansionChanging += Grid_RowExpansionChanging;
                // Termina el proceso de Cargado de datos en el grid
                vm.TerminarAnimacionEspera += vm_TerminarAnimacionEspera;
                // Subscribir al evento OnNotifyCompletla Del ViewModelBase
                vm.OnNotifyCompleta += vm_OnNotifyCompleta;
                // Método de inicialización del control
                vm.init(Dispatcher);
            }
            catch (Exception ex)
            {
                // Exception
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Termina el proceso de Cargado de datos en el grid, y le pasa el eveno al usuario de control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            TerminarAnimacionEspera(sender, e);
        }

        /// <summary>
        /// Metodo que se encarga del cambio de una fila en el modo hierarchical, superponiendo las capas del
        /// tipo Concepto o Capitulo de tarea, para realizar el cálculo de los resultados totales
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_RowExpansionChanging(object sender, CancellableRowExpansionChangedEventArgs e)
        {
            try
            {
                var row = (Row) e.Row;
                // Only data rows are handled, which leaves summary and group-by rows alone.
                if (row.RowType == RowType.DataRow)
                {
                    foreach (var rowDetail in row.ChildBands)
                    {
                        // Each child band gets a bottom summary row when its parent row is
                        // expanded, so every nested level of tasks or chapters shows its own
                        // totals.
                        rowDetail.ColumnLayout.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.Bottom;
                        foreach (var rowAllSubRows in rowDetail.Rows)
                        {
                            // Only detail nodes get an image, chosen by their Tipo. Rows holding
                            // any other data keep whatever image they already had.
                            if (rowAllSubRows.Data is NodoAnalisisCostosDetalle)
                            {
                                (rowAllSubRows.Data as NodoAnalisisCostosDetalle).Imagen =
                                    vm.getSourceImagen((rowAllSubRows.Data as NodoAnalisisCostosDetalle).Tipo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The busy state is cleared so a failure does not leave the wait indicator on.
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Metodo Notificación de que se a completado el proceso de carga del grid,
        /// en modo Verbo visual SELECT
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_OnNotifyCompleta(object sender, ViewModelEventArgs e)
        {
            // Grouping, header styling and summary-row expansion below run only when something has
            // subscribed to OnNotifyCompleta. With no subscriber, the grid keeps its default
            // layout.
            if (OnNotifyCompleta != null)
            {
                // When the argument is an exception, it is passed straight to listeners and the
                // grid layout is left untouched.
                if (e.Argument is Exception == false)
                {
                    // BeginInvoke only queues this work on the UI thread. When this handler
                    // already runs on that thread, listeners are notified before the grouping and
                    // header styles are applied.
                    Deployment.Current.Dispatcher.BeginInvoke(delegate
                    {
                        // Adiciono la Agrupacion por Mnedas
                        vm.GrdMgr.Grid.GroupBySettings.GroupByColumns.Add
                            (vm.GrdMgr.Grid.Columns["MonedaDescripcion"] as TemplateColumn);

                        // Agrupo los headers para Periodo y Origen
                        foreach (ColumnLayout columnLayout in vm.GrdMgr.Grid.ColumnLayouts)
                        {
                            foreach (ColumnBase column in columnLayout.Columns)
                            {
                                // These column keys are split into the Periodo and Origen header
                                // groups. Keys not listed keep their current header style.
                                switch (column.Key)
                                {
                                    case "FechaDesdeBCtl":
                                    case "FechaDesdeRealBCtl":
                                    case "FechaHastaBCtl":
                                    case "CostoPrevistoPer":
                                    case "CostoRealPer":
                                    case "DesviacionPer":
                                        // Users on the "Básico" style keep the plain default
                                        // headers.
                                        if (UserInfo.CurrentUser.Estilo != "Básico")
                                            column.HeaderStyle = Application.Current.Resources["PeriodoHeader"] as Style;
                                        break;
                                    case "CostoPrevistoOri":
                                    case "CostoRealOri":
                                    case "ValorVentaOri":
                                    case "DesviacionOri":
                                    case "FechaHOrigenBCtl":
                                    case "ResultadoImporteOrigen":
                                    case "ResultadoPorcentajeOrigen":
                                        if (UserInfo.CurrentUser.Estilo != "Básico")
                                            column.HeaderStyle = Application.Current.Resources["OrigenHeader"] as Style;
                                        break;
                                }
                            }
                        }

                        foreach (Row row in vm.GrdMgr.Grid.Rows)
                        {

                            // Summary rows are opened so the totals are visible without a click.
                            if (row.RowType == RowType.SummaryRow)
                            {
                                row.IsExpanded = true;

                            }
                        }


                    });
                    // Envio mensaje a la capa superior 
                    OnNotifyCompleta(this, e);
                }
                else
                {
                    OnNotifyCompleta(this, e);
                }
            }
        }

        /// <summary>
        /// Metodo que se encarga de realizar la llamada a la suscripción del método Grid_CellDoubleClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // The event is forwarded only when it has a subscriber and the clicked row carries
                // a BusinessObject. Clicks on headers, empty cells or other data are ignored.
                if (CellDoubleClickEvent != null && e.Cell != null && e.Cell.Row != null &&
                    e.Cell.Row.Data is BusinessObject)
                {
                    var d = new GridManager.DoubleClickRowEventArgs((BusinessObject) e.Cell.Row.Data);

                    CellDoubleClickEvent(sender, d);
                }
            }
            catch (Exception ex)
            {
                // Exception
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Metodo que se encarga del doble-click En la fila se puede añadir una comprobacion 
        /// de que si se ha clickeof en una celda determinada
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (CellDoubleClickEvent != null)
                    CellDoubleClickEvent(sender, e);
            }
            catch (Exception ex)
            {
                // Exception
                vm.InformException = ex;
            }
        }

        #endregion

        #region Métodos Publicos
        /// <summary>
        /// Metodo que se encarga de llamar al viewModelmethod clearData
        /// </summary>
        public void clearAnalisisCostosGrid()
        {
            try
            {
                // Like the other public entry points, a failure is reported through
                // InformException instead of reaching the caller.
                vm.clearData();
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método para recargar o cargar el grid
        /// </summary>
        public void loadAnalisisCostosGrid()
        {
            try
            {
                vm.load();
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Metodo para poder setear el Nivel a lso grids
        /// </summary>
        /// <param name="nivel"></param>
        public void setNivel(NivelActivo nivel)
        {
            try
            {
                vm.Nivel = nivel;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Metodo para poder setear el resultado del analisis de acosto
        /// </summary>
        /// <param name="resultadoAnalisisDeCosto"></param>
        public void setResultadoAnalisisDeCosto(ResultadoAnalisisDeCosto resultadoAnalisisDeCosto)
        {
            try
            {
                vm.ResultadoAnalisisDeCosto = resultadoAnalisisDeCosto;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Metodo que setea el nodo analisiscostosActivo
        /// </summary>
        /// <param name="nodoAnalisisCostos"></param>
        public void setNodoAnalisisCostosActivo(NodoAnalisisCostos nodoAnalisisCostos)
        {
            try
            {
                vm.NodoAnalisisCostosActivo = nodoAnalisisCostos;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Metodo que devuelve el nodo analisiscostos padre
        /// </summary>
        public NodoAnalisisCostos getNodoAnalisisCostos()
        {
            // This returns the parent node held by the view model, not the active one.
            return vm.NodoAnalisisCostosParent;
        }

        /// <summary>
        /// Metodo que devuelve el nodo analisiscostosActivo
        /// </summary>
        public NodoAnalisisCostosDetalle getNodoAnalisisCostosDetalle()
        {
            return vm.NodoAnalisisCostosDetalleActivo;
        }

        #endregion
    }
}
