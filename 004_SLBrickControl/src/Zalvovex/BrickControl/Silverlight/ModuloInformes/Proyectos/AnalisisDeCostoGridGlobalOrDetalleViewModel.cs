/*
 * Loads cost-analysis data from the remote BrickControl service into up to three grids, in either
 * a global mode or a detail mode. The global path, loadAnalisisCostosGlobal, rebuilds the main
 * grid's columns for the active cost type and fills it from one service call. The detail path,
 * loadAnalisisCostosDetalle, sets up the main grid and the left and right panes, then runs a chain
 * of calls. The main grid's reply auto-selects its first row, which requests the real-cost rows
 * for the right pane, which in turn requests the unit rows for the left pane. Before any load, the
 * view must set the grid managers, the active node, the detail node, the date range and, for
 * detail, the level. Every path ends in endloadGrid, which clears IsBusy and raises
 * OnNotifyCompleta with either an exception or a plain completion flag.
 */
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.WCFClientCommons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Utility;
using WCFBrickControlServices;



namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    /// <summary>
    /// View model behind the cost-analysis screen that shows either one global grid or a detail
    /// grid with two side panes. It holds no data of its own beyond the last lists returned by the
    /// service. All loading is asynchronous, and results arrive through the callback methods near
    /// the end of the class.
    /// </summary>
    public class AnalisisDeCostoGridGlobalOrDetalleViewModel : ViewModelBase
    {
        /// <summary>
        /// Main grid. It is reused by both modes, so each initializer clears its source and columns
        /// before adding the layout for the current mode or cost type.
        /// </summary>
        private GridManager _grdMgr;
        /// <summary>
        /// Left pane of the detail mode. It is filled last in the chain, from the
        /// ReadDetCostoUnitario reply.
        /// </summary>
        private GridManager _grdMgrLeft;
        /// <summary>
        /// Right pane of the detail mode. It is filled from the ReadDetCostosRealesBC reply, with
        /// columns chosen by cost type in loadAnalisisCostosDetalle.
        /// </summary>
        private GridManager _grdMgrRight;
        /// <summary>
        /// Level of the analysis. doubleClickGrid reads it to decide which key fields of the
        /// selected row to blank before querying real costs.
        /// </summary>
        private NivelActivo _nivelActivo;
        /// <summary>
        /// Node whose Obra, Capitulo and Descompuesto select the data for the detail query. The
        /// global query receives the whole node.
        /// </summary>
        private NodoAnalisisCostos _nodoAnalisisCostosActivo;
        /// <summary>
        /// Its Tipo string picks the column layouts and is sent with every service request, so it
        /// must be set before either load method runs.
        /// </summary>
        private NodoAnalisisCostosDetalle _nodoAnalisisCostosDetalleActivo;


        /// <summary>
        /// Row whose real and unit costs feed the side panes. The detail callback sets it to the
        /// first returned row, and ReadDetCostosRealesBCCallback reads it for the follow-up
        /// unit-cost request.
        /// </summary>
        public NodoAnalisisDetallado SelectiontNodoAnalisisDetallado { get; set; }
        private Visibility coloresVisibility = Visibility.Collapsed;
        private NivelDetalle _nivelDetalleActivo = NivelDetalle.DetalleCostoRealOrigen;
        /// <summary>
        /// Last real-cost rows bound to the right pane. The detail load replaces it with an empty
        /// container before each request.
        /// </summary>
        private BusinessContainer<NodoAnalisisGlobal> objListaNodosCReal = new BusinessContainer<NodoAnalisisGlobal>();
        /// <summary>
        /// Last unit-cost rows bound to the left pane.
        /// </summary>
        private BusinessContainer<NodoAnalisisDetallado> objListaNodosCUnit = new BusinessContainer<NodoAnalisisDetallado>();
        /// <summary>
        /// Rows of the main grid in global mode, replaced by the service reply in
        /// ReadAnalisisDeCostosGlobalBCCallback.
        /// </summary>
        private BusinessContainer<NodoAnalisisGlobal> objListaNodosGlobal = new BusinessContainer<NodoAnalisisGlobal>();
        /// <summary>
        /// Rows of the main grid in detail mode. Their first element drives the side-pane requests.
        /// </summary>
        private BusinessContainer<NodoAnalisisDetallado> objListaNodosDetallado = new BusinessContainer<NodoAnalisisDetallado>();
        /// <summary>
        /// Start and end of the date range. Both are passed unchanged to every service request in
        /// this class.
        /// </summary>
        private DateTime _fechaDesde;
        private DateTime _fechaHasta;
        private bool useAuxPanes;
        private string _subtitulo;


        #region Columnas AnalisisDetallado
        /// <summary>
        /// Property names of NodoAnalisisDetallado bound as grid columns. Unitario and the three
        /// Prev columns are shared by the main detail grid and the left pane, so renaming one
        /// changes both layouts.
        /// </summary>
        public const string COL_UNITARIO = "Unitario";
        public const string COL_DESCUNITARIO = "DescUnitario";
        public const string COL_UNIDADESPREV = "UnidadesPrev";
        public const string COL_PRECIOPREV = "PrecioPrev";
        public const string COL_IMPORTEPREV = "ImportePrev";
        public const string COL_DESCARTICULO = "DescArticulo";
        public const string COL_UNIDADESREAL = "UnidadesReal";
        public const string COL_PRECIOREAL = "PrecioReal";
        public const string COL_IMPORTEREAL = "ImporteReal";
        public const string COL_DESVCONSUMO = "DesvConsumo";
        public const string COL_DESVPRECIO = "DesvPrecio";
        public const string COL_DESVIMPORTE = "DesvImporte";
        #endregion
        #region Properties

        /// <summary>
        /// Raised by endloadGrid after IsBusy is cleared. The argument carries either the exception
        /// or reply error, or a completion flag built from false.
        /// </summary>
        public event System.EventHandler<ViewModelEventArgs> OnNotifyCompleta;
        /// <summary>
        /// Setting it raises change notification. doubleClickGrid only reads it when a request is
        /// sent, so a change takes effect on the next row selection.
        /// </summary>
        public NivelActivo Nivel
        {
            get { return _nivelActivo; }
            set { _nivelActivo = value; OnPropertyChanged("Nivel"); }
        }

        /// <summary>
        /// Must be non-null before loadAnalisisCostosDetalle. Otherwise reading Obra throws inside
        /// its try block and the load ends through endloadGrid with that exception.
        /// </summary>
        public NodoAnalisisCostos NodoAnalisisCostosActivo
        {
            get { return _nodoAnalisisCostosActivo; }
            set { _nodoAnalisisCostosActivo = value; OnPropertyChanged("NodoAnalisisCostosActivo"); }
        }
        /// <summary>
        /// Read by both load methods and by every follow-up request for its Tipo. A null value ends
        /// any of them through the catch blocks before a request is sent.
        /// </summary>
        public NodoAnalisisCostosDetalle NodoAnalisisCostosDetalleActivo
        {
            get { return _nodoAnalisisCostosDetalleActivo; }
            set { _nodoAnalisisCostosDetalleActivo = value; OnPropertyChanged("NodoAnalisisCostosDetalleActivo"); }
        }

        /// <summary>
        /// Unlike the neighbouring properties, the setter raises no change notification.
        /// </summary>
        public NivelDetalle NivelDetalleActivo
        {
            get { return _nivelDetalleActivo; }
            set { _nivelDetalleActivo = value; }
        }


        /// <summary>
        /// Both dates are read at call time. Changing them while the chain is running alters the
        /// later requests of the same chain.
        /// </summary>
        public DateTime FechaDesde
        {
            get { return _fechaDesde; }
            set { _fechaDesde = value; OnPropertyChanged("FechaDesde"); }
        }

        public DateTime FechaHasta
        {
            get { return _fechaHasta; }
            set { _fechaHasta = value; OnPropertyChanged("FechaHasta"); }
        }


        /// <summary>
        /// Starts as Collapsed. The class only stores it and notifies the view of changes.
        /// </summary>
        public Visibility ColoresVisibility
        {
            get { return this.coloresVisibility; }
            set
            {
                this.coloresVisibility = value;
                OnPropertyChanged("ColoresVisibility");
            }
        }


        /// <summary>
        /// Plain accessors without notification. The view is expected to assign the managers before
        /// any load, since every initializer and dataSource call uses them directly.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }
        public GridManager GrdMgrLeft
        {
            get { return this._grdMgrLeft; }
            set { this._grdMgrLeft = value; }
        }
        public GridManager GrdMgrRight
        {
            get { return this._grdMgrRight; }
            set { this._grdMgrRight = value; }
        }

        /// <summary>
        /// Stored and notified only. No method of this class reads it.
        /// </summary>
        public bool UseAuxPanes
        {
            get { return this.useAuxPanes; }
            set { this.useAuxPanes = value; OnPropertyChanged("UseAuxPanes"); }
        }

        /// <summary>
        /// Subtitle text for the currency shown to the view. It is set from outside and only stored
        /// here.
        /// </summary>
        public string SubtituloMoneda
        {
            get { return _subtitulo; }
            set { _subtitulo = value; OnPropertyChanged("SubtituloMoneda"); }
        }

        #endregion
        #region Metodos

        /// <summary>
        /// Binds a collection to the main grid as rows of the given type. Start, SetSource and
        /// Refresh are called in that order. Exceptions are caught here and reported through
        /// endloadGrid, so the caller carries on after a failed bind.
        /// </summary>
        public void dataSource(Type type, IList objCollection)
        {
            try
            {
                // Start runs again here even though the initializers already called it after
                // adding columns, so binding also works on a grid set up elsewhere.
                GrdMgr.Start();
                GrdMgr.SetSource(type, objCollection);
                GrdMgr.Refresh();

            }
            catch (Exception ex)
            {
                // Reporting the failure clears IsBusy and notifies the view, but the calling
                // method still continues. For example, loadAnalisisCostosDetalle still sends its
                // service request after a failed bind.
                this.endloadGrid(new ViewModelEventArgs(ex));

            }
        }

        /// <summary>
        /// Same bind sequence for the left pane, fixed to NodoAnalisisDetallado rows, matching the
        /// unit-cost reply type.
        /// </summary>
        public void dataSourceLeft(IList objCollection)
        {
            try
            {
                GrdMgrLeft.Start();
                GrdMgrLeft.SetSource(typeof(NodoAnalisisDetallado), objCollection);
                GrdMgrLeft.Refresh();
            }
            catch (Exception ex)
            {
                this.endloadGrid(new ViewModelEventArgs(ex));
            }
        }

        /// <summary>
        /// Same bind sequence for the right pane, fixed to NodoAnalisisGlobal rows, matching the
        /// real-cost reply type.
        /// </summary>
        public void dataSourceRight(IList objCollection)
        {
            try
            {
                GrdMgrRight.Start();
                GrdMgrRight.SetSource(typeof(NodoAnalisisGlobal), objCollection);
                GrdMgrRight.Refresh();
            }
            catch (Exception ex)
            {
                this.endloadGrid(new ViewModelEventArgs(ex));
            }
        }

        /// <summary>
        /// Starts the side-pane chain for one detail row, either from a grid double-click or from
        /// the detail callback. The node is edited in place before being sent. The parameter hides
        /// the property of the same name, while ReadDetCostosRealesBCCallback later reads the
        /// property for its unit-cost request.
        /// </summary>
        public void doubleClickGrid(NodoAnalisisDetallado SelectiontNodoAnalisisDetallado)
        {
            try
            {
                // Narrows the request to the level shown. At Proyecto both Capitulo and
                // Descompuesto are blanked, and at Capitulo only Descompuesto is blanked. Any
                // other level sends the row's keys unchanged. These edits persist on the row
                // object bound in the main grid.
                switch (Nivel)
                {
                    case NivelActivo.Proyecto:
                        SelectiontNodoAnalisisDetallado.Capitulo = string.Empty;
                        SelectiontNodoAnalisisDetallado.Descompuesto = string.Empty;
                        break;
                    case NivelActivo.Capitulo:
                        SelectiontNodoAnalisisDetallado.Descompuesto = string.Empty;
                        break;

                }

                // Sends the row, the cost type and the dates. The reply arrives in
                // ReadDetCostosRealesBCCallback, which then continues with the unit-cost request.
                BrickControlService.Begin("ReadDetCostosRealesBC",
                                          this.ReadDetCostosRealesBCCallback,
                                          null, SelectiontNodoAnalisisDetallado, NodoAnalisisCostosDetalleActivo.Tipo, FechaDesde, FechaHasta);
            }
            catch (Exception ex)
            {
                // Covers a null row or null detail node. Either one ends the chain before any
                // request is sent.
                this.endloadGrid(new ViewModelEventArgs(ex));
            }
        }


        /// <summary>
        /// Single exit point for every load, in both success and failure paths.
        /// </summary>
        private void endloadGrid(ViewModelEventArgs args)
        {
            // Cleared before notifying, so a handler of OnNotifyCompleta already sees the view
            // model as idle.
            this.IsBusy = false;
            // The null check lets the class run without a subscriber. In that case only IsBusy
            // changes.
            if (OnNotifyCompleta != null)
            {
                OnNotifyCompleta(this, args);
            }
        }
        /// <summary>
        /// Entry point of the detail mode. It rebuilds all three grid layouts, binds empty lists so
        /// no stale rows show while waiting, then requests the detailed rows. IsBusy stays true
        /// until the last callback of the chain or an error reaches endloadGrid.
        /// </summary>
        public void loadAnalisisCostosDetalle()
        {
            try
            {
                IsBusy = true;

                // Main and left layouts do not depend on the cost type. The right pane's columns
                // do, so they are chosen by the switch below.
                InicializarGridDetalle();
                IniciarGridUnitarios();
                // Only the four codes MAO, MAQ, MAT and GGE match. Any other Tipo adds no new
                // right-pane columns, and the pane keeps whatever layout it had before, even
                // though it is bound to fresh rows below.
                switch (NodoAnalisisCostosDetalleActivo.Tipo)
                {
                    case "MAO":
                        this.IniciarGridCostoRealMAO();
                        break;
                    case "MAQ":
                        this.IniciarGridCostoRealMAQ();
                        break;
                    case "MAT":
                        this.IniciarGridCostoRealMAT();
                        break;
                    case "GGE":
                        this.IniciarGridCostoRealGGE();
                        break;
                }


                // Fresh containers replace the previous results, so a reload starts with all three
                // grids empty rather than showing rows from the last node.
                objListaNodosDetallado = new BusinessContainer<NodoAnalisisDetallado>();
                objListaNodosCReal = new BusinessContainer<NodoAnalisisGlobal>();
                objListaNodosCUnit = new BusinessContainer<NodoAnalisisDetallado>();
                // The main grid's type must be NodoAnalisisDetallado here, because the reply bound
                // later in ReadAnalisisDeCostosDetalladoCallbackBC has that row type.
                this.dataSource(typeof(NodoAnalisisDetallado), objListaNodosDetallado);
                this.dataSourceLeft(objListaNodosCUnit);
                this.dataSourceRight(objListaNodosCReal);


                // Queries by the active node's Obra, Capitulo and Descompuesto plus the cost type
                // and dates. ReadAnalisisDeCostosDetalladoCallbackBC continues the chain.
                BrickControlService.Begin("ReadAnalisisDeCostosDetalladoBC",
                                          this.ReadAnalisisDeCostosDetalladoCallbackBC,
                                          null, NodoAnalisisCostosActivo.Obra, NodoAnalisisCostosActivo.Capitulo, NodoAnalisisCostosActivo.Descompuesto, NodoAnalisisCostosDetalleActivo.Tipo, FechaDesde, FechaHasta);


            }
            catch (Exception ex)
            {
                // Catches only failures raised before the request is sent, such as a null active
                // node. Failures of the service itself come back through the callback's
                // ReturnValue.
                this.endloadGrid(new ViewModelEventArgs(ex));
            }
        }

        /// <summary>
        /// Entry point of the global mode. It lays out the main grid for the cost type, binds an
        /// empty list, then requests the global rows. Unlike the detail path, it does not set
        /// IsBusy itself, although endloadGrid still clears it at the end.
        /// </summary>
        public void loadAnalisisCostosGlobal()
        {
            try
            {
                // Same four codes as the detail path. An unmatched Tipo leaves the main grid with
                // the columns it already had.
                switch (NodoAnalisisCostosDetalleActivo.Tipo)
                {
                    case "MAO":
                        this.InicializarGridMAO();
                        break;
                    case "MAQ":
                        this.InicializarGridMAQ();
                        break;
                    case "MAT":
                        this.InicializarGridMAT();
                        break;
                    case "GGE":
                        this.InicializarGridGGE();
                        break;
                }

                // Emptying the grid first means a slow reply leaves an empty grid rather than rows
                // from the previous selection.
                objListaNodosGlobal = new BusinessContainer<NodoAnalisisGlobal>();
                this.dataSource(typeof(NodoAnalisisGlobal), objListaNodosGlobal);

                // The whole active node is passed, not its separate key fields as in the detail
                // query.
                BrickControlService.Begin("ReadAnalisisDeCostosGlobalBC",
                                          this.ReadAnalisisDeCostosGlobalBCCallback,
                                          null, NodoAnalisisCostosActivo, NodoAnalisisCostosDetalleActivo.Tipo, FechaDesde, FechaHasta);
            }
            catch (Exception ex)
            {
                this.endloadGrid(new ViewModelEventArgs(ex));
            }
        }

        /// <summary>
        /// Main-grid layout for the MAO cost type, covering worker and supplier codes and names,
        /// hours, hourly amount, discount, total and source-currency values. Autosave, paging,
        /// deletion and the add-row feature are switched off, so the grid is read-only, with
        /// summaries at the bottom.
        /// </summary>
        private void InicializarGridMAO()
        {
            GrdMgr.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgr.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;

            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.AllowSumary = true;
            GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgr.AllowAlternateRows = true;
            GrdMgr.AllowDelete = false;
            // Date column bound to Fecha. The right-pane layouts instead show FechaBCtl as a
            // centred text column.
            GrdMgr.addDateColumn("Fecha", "", "", Translator.Translate("Fecha"), false, true, 100);
            GrdMgr.addColumn("CodTrabajador", "", "", Translator.Translate("Trabajador"), false, true, 10, 120);
            GrdMgr.addColumn("NombTrabajador", "", "", Translator.Translate("Nombre del trabajador"), false, true, 10, 200);
            GrdMgr.addColumn("CodProveedor", "", "", Translator.Translate("Proveedor"), false, true, 10, 120);
            GrdMgr.addColumn("NombProveedor", "", "", Translator.Translate("Nombre del proveedor"), false, true, 10, 200);
            GrdMgr.addColumn("Comentario", "", "", Translator.Translate("Comentario"), false, true, 10, 200);
            GrdMgr.addDecimalColumn("Unidades", "", "", Translator.Translate("Horas"), false, true, true, 0, 2, 120);
            GrdMgr.addDecimalColumn("Precio", "", "", Translator.Translate("Importe\nHora"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Importe", "", "", Translator.Translate("Importe\nTotal"), false, true, true, 0, 2, 120);
            // Source currency uses a text-search column tied to Moneda, unlike the plain text
            // columns around it.
            GrdMgr.addTextSearchColumn("MonedaOrigen", "", "", Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgr.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 120);

            GrdMgr.Start();
        }

        /// <summary>
        /// Main-grid layout for the MAQ cost type. It matches MAO, except that fixed-asset code and
        /// description replace the worker columns and the order of the following text columns
        /// differs.
        /// </summary>
        private void InicializarGridMAQ()
        {
            GrdMgr.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgr.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;

            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.AllowSumary = true;
            GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgr.AllowDelete = false;
            GrdMgr.AllowAlternateRows = true;

            GrdMgr.addDateColumn("Fecha", "", "", Translator.Translate("Fecha"), false, true, 100);
            GrdMgr.addColumn("CodInmovilizado", "", "", Translator.Translate("Inmovilizado"), false, true, 10, 120);
            GrdMgr.addColumn("DesInmovilizado", "", "", Translator.Translate("Descripción"), false, true, 10, 200);
            GrdMgr.addColumn("Comentario", "", "", Translator.Translate("Comentario"), false, true, 10, 200);
            GrdMgr.addColumn("CodProveedor", "", "", Translator.Translate("Proveedor"), false, true, 10, 120);
            GrdMgr.addColumn("NombProveedor", "", "", Translator.Translate("Nombre del proveedor"), false, true, 10, 200);
            // Unlike the MAO layout, the third flag passed for Unidades here is false.
            GrdMgr.addDecimalColumn("Unidades", "", "", Translator.Translate("Horas"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Precio", "", "", Translator.Translate("Importe\nHora"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Importe", "", "", Translator.Translate("Importe\nTotal"), false, true, true, 0, 2, 120);
            GrdMgr.addTextSearchColumn("MonedaOrigen", "", "", Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgr.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 150);
            GrdMgr.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 150);



            GrdMgr.Start();
        }

        /// <summary>
        /// Main-grid layout for the MAT cost type, with supplier, concept, document type and
        /// invoice or delivery-note number. Record filtering is off here, while the MAO and MAQ
        /// layouts allow it.
        /// </summary>
        private void InicializarGridMAT()
        {
            GrdMgr.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgr.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSorting = true;

            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.AllowSumary = true;
            GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgr.AllowDelete = false;
            GrdMgr.AllowAlternateRows = true;
            GrdMgr.addDateColumn("Fecha", "", "", Translator.Translate("Fecha"), false, true, 100);
            GrdMgr.addColumn("CodProveedor", "", "", Translator.Translate("Proveedor"), false, true, 10, 120);
            GrdMgr.addColumn("NombProveedor", "", "", Translator.Translate("Nombre del proveedor"), false, true, 10, 200);
            // Comentario is bound here but headed Concepto, while the MAO and MAQ layouts head it
            // Comentario.
            GrdMgr.addColumn("Comentario", "", "", Translator.Translate("Concepto"), false, true, 10, 200);
            GrdMgr.addColumn("TipoDoc", "", "", Translator.Translate("Tipo"), false, true, 10, 120);
            GrdMgr.addColumn("NumeroDoc", "", "", Translator.Translate("Fact/Alb"), false, true, 20, 100);
            GrdMgr.addDecimalColumn("Unidades", "", "", Translator.Translate("Unidades"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Precio", "", "", Translator.Translate("Precio"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Importe", "", "", Translator.Translate("Importe"), false, true, true, 0, 2, 120);
            GrdMgr.addTextSearchColumn("MonedaOrigen", "", "", Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgr.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 120);

            GrdMgr.Start();
        }

        /// <summary>
        /// Main-grid layout with nature, contract code, invoice type and number. It also carries
        /// three unit columns, from origin, previous invoice and current invoice, alongside the
        /// usual amount and currency columns. The switches in the two load methods have no case
        /// that selects this layout.
        /// </summary>
        private void InicializarGridSUB()
        {
            GrdMgr.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgr.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;

            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.AllowSumary = true;
            GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;


            GrdMgr.AllowDelete = false;
            GrdMgr.AllowAlternateRows = true;
            GrdMgr.addDateColumn("Fecha", "", "", Translator.Translate("Fecha"), false, true, 100);
            GrdMgr.addColumn("Naturaleza", "", "", Translator.Translate("Naturaleza"), false, true, 10, 120);

            GrdMgr.addColumn("CodContrato", "", "", Translator.Translate("Código de\nContrato"), false, true, 10, 120);

            GrdMgr.addColumn("CodProveedor", "", "", Translator.Translate("Proveedor"), false, true, 10, 120);
            GrdMgr.addColumn("TipoDoc", "", "", Translator.Translate("Tipo\nFactura"), false, true, 10, 120);
            GrdMgr.addColumn("NumeroDoc", "", "", Translator.Translate("Número"), false, true, 10, 120);

            GrdMgr.addDecimalColumn("Unidades", "", "", Translator.Translate("Unidades\na Origen"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("UnidadesAnterior", "", "", Translator.Translate("Unidades\nFact. Anterior"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("UnidadesFactura", "", "", Translator.Translate("Unidades\nFactura"), false, true, false, 0, 2, 120);

            GrdMgr.addDecimalColumn("Precio", "", "", Translator.Translate("Precio"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Importe", "", "", Translator.Translate("Importe"), false, true, true, 0, 2, 120);
            GrdMgr.addTextSearchColumn("MonedaOrigen", "", "", Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgr.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 120);


            GrdMgr.Start();
        }

        /// <summary>
        /// Main-grid layout for the GGE cost type. Its settings and columns match the MAT layout,
        /// including record filtering being off.
        /// </summary>
        private void InicializarGridGGE()
        {
            GrdMgr.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgr.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSorting = true;

            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.AllowSumary = true;
            GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgr.AllowDelete = false;
            GrdMgr.AllowAlternateRows = true;

            GrdMgr.addDateColumn("Fecha", "", "", Translator.Translate("Fecha"), false, true, 100);
            GrdMgr.addColumn("CodProveedor", "", "", Translator.Translate("Proveedor"), false, true, 10, 120);
            GrdMgr.addColumn("NombProveedor", "", "", Translator.Translate("Nombre del proveedor"), false, true, 10, 200);
            GrdMgr.addColumn("Comentario", "", "", Translator.Translate("Concepto"), false, true, 10, 200);
            GrdMgr.addColumn("TipoDoc", "", "", Translator.Translate("Tipo"), false, true, 10, 120);
            GrdMgr.addColumn("NumeroDoc", "", "", Translator.Translate("Fact/Alb"), false, true, 20, 100);
            GrdMgr.addDecimalColumn("Unidades", "", "", Translator.Translate("Unidades"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Precio", "", "", Translator.Translate("Precio"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("Importe", "", "", Translator.Translate("Importe"), false, true, true, 0, 2, 120);
            GrdMgr.addTextSearchColumn("MonedaOrigen", "", "", Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgr.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 120);

            GrdMgr.Start();
        }

        /// <summary>
        /// Main-grid layout for the detail mode. It puts forecast values of each unit next to real
        /// values, then three deviation columns for consumption, price and amount. Columns are
        /// named through the COL_ constants so the view can refer to the same names.
        /// </summary>
        private void InicializarGridDetalle()
        {
            GrdMgr.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgr.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;

            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.AllowSumary = true;
            GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgr.AllowDelete = false;
            GrdMgr.AllowAlternateRows = true;

            GrdMgr.addColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_UNITARIO, "", "", Translator.Translate(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_UNITARIO), false, true, 10, 120);
            // DescUnitario and DescArticulo both get the heading Descripción, as do the Unidades,
            // Precio and Importe pairs. Only field order tells forecast from real in the layout.
            GrdMgr.addColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_DESCUNITARIO, "", "", Translator.Translate("Descripción"), false, true, 10, 200);
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_UNIDADESPREV, "", "", Translator.Translate("Unidades"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_PRECIOPREV, "", "", Translator.Translate("Precio"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_IMPORTEPREV, "", "", Translator.Translate("Importe"), false, true, true, 0, 2, 120);
            GrdMgr.addColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_DESCARTICULO, "", "", Translator.Translate("Descripción"), false, true, 10, 200);
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_UNIDADESREAL, "", "", Translator.Translate("Unidades"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_PRECIOREAL, "", "", Translator.Translate("Precio"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_IMPORTEREAL, "", "", Translator.Translate("Importe"), false, true, true, 0, 2, 120);
            // Deviation columns are read from the row objects as returned by the service. Nothing
            // in this class computes them.
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_DESVCONSUMO, "", "", Translator.Translate("Desviación\nConsumo"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_DESVPRECIO, "", "", Translator.Translate("Desviación\nPrecios"), false, true, false, 0, 2, 120);
            GrdMgr.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_DESVIMPORTE, "", "", Translator.Translate("Desviación\nImporte"), false, true, true, 0, 2, 120);




            GrdMgr.Start();
        }
        /// <summary>
        /// Left-pane layout for the unit costs of the selected row, with chapter and work-unit
        /// descriptions plus forecast units, price and amount. Group-by is off here, while the main
        /// grid allows it.
        /// </summary>
        private void IniciarGridUnitarios()
        {
            GrdMgrLeft.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgrLeft.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgrLeft.Autosave = false;
            GrdMgrLeft.AllowRecordFilter = true;
            GrdMgrLeft.AllowSorting = true;

            GrdMgrLeft.AllowGroupBy = false;
            GrdMgrLeft.AllowPagination = false;
            GrdMgrLeft.UseAddRowFeature = false;

            GrdMgrLeft.AllowSumary = true;
            GrdMgrLeft.SummaryLocation = GridSummaryLocation.Bottom;


            GrdMgrLeft.AllowDelete = false;
            GrdMgrLeft.AllowAlternateRows = true;

            GrdMgrLeft.addColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_UNITARIO, "", "", Translator.Translate(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_UNITARIO), false, true, 10, 120);
            GrdMgrLeft.addColumn("DescCapitulo", "", "", Translator.Translate("Capítulo"), false, true, 10, 200);
            GrdMgrLeft.addColumn("DescDescompuesto", "", "", Translator.Translate("Unidad de Obra"), false, true, 10, 200);
            GrdMgrLeft.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_UNIDADESPREV, "", "", Translator.Translate("Unidades"), false, true, true, 0, 2, 120);
            // Unlike its neighbours, PrecioPrev passes false as the second flag.
            GrdMgrLeft.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_PRECIOPREV, "", "", Translator.Translate("Precio"), false, false, false, 0, 2, 120);
            GrdMgrLeft.addDecimalColumn(AnalisisDeCostoGridGlobalOrDetalleViewModel.COL_IMPORTEPREV, "", "", Translator.Translate("Importe"), false, true, true, 0, 2, 120);

            GrdMgrLeft.Start();
        }

        /// <summary>
        /// Right-pane layout for MAO real-cost rows. It adds a Contador column that the main-grid
        /// MAO layout lacks, and uses a width of 150 for its numeric columns.
        /// </summary>
        private void IniciarGridCostoRealMAO()
        {
            GrdMgrRight.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgrRight.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgrRight.Autosave = false;
            GrdMgrRight.AllowRecordFilter = true;
            GrdMgrRight.AllowSorting = true;

            GrdMgrRight.AllowGroupBy = false;
            GrdMgrRight.AllowPagination = false;
            GrdMgrRight.UseAddRowFeature = false;

            GrdMgrRight.AllowSumary = true;
            GrdMgrRight.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgrRight.AllowAlternateRows = true;
            GrdMgrRight.AllowDelete = false;

            // FechaBCtl is added as a centred plain column rather than through addDateColumn, so
            // it is shown as the text the row provides.
            GrdMgrRight.addColumn("FechaBCtl", "", "", Translator.Translate("Fecha"), false, true, 20, 100, HorizontalAlignment.Center);
            GrdMgrRight.addColumn("CodTrabajador", "", "", Translator.Translate("Trabajador"), false, true, 10, 120);
            GrdMgrRight.addColumn("NombTrabajador", "", "", Translator.Translate("Nombre del trabajador"), false, true, 10, 200);
            GrdMgrRight.addColumn("CodProveedor", "", "", Translator.Translate("Proveedor"), false, true, 10, 120);
            GrdMgrRight.addColumn("NombProveedor", "", "", Translator.Translate("Nombre del proveedor"), false, true, 10, 200);
            GrdMgrRight.addColumn("Comentario", "", "", Translator.Translate("Comentario"), false, true, 10, 200);
            GrdMgrRight.addDecimalColumn("Unidades", "", "", Translator.Translate("Horas"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Precio", "", "", Translator.Translate("Importe\nHora"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Importe", "", "", Translator.Translate("Importe\nTotal"), false, true, true, 0, 2, 150);
            GrdMgrRight.addTextSearchColumn("MonedaOrigen", string.Empty, string.Empty, Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgrRight.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 150);
            GrdMgrRight.addDecimalColumn("Contador", "", "", Translator.Translate("Contador"), false, true, false, 0, 2, 150);
            GrdMgrRight.Start();
        }

        /// <summary>
        /// Right-pane layout for MAQ real-cost rows. Unlike the main-grid MAQ layout, it has no
        /// supplier columns.
        /// </summary>
        private void IniciarGridCostoRealMAQ()
        {
            GrdMgrRight.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgrRight.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgrRight.Autosave = false;
            GrdMgrRight.AllowRecordFilter = true;
            GrdMgrRight.AllowSorting = true;

            GrdMgrRight.AllowGroupBy = false;
            GrdMgrRight.AllowPagination = false;
            GrdMgrRight.UseAddRowFeature = false;

            GrdMgrRight.AllowSumary = true;
            GrdMgrRight.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgrRight.AllowAlternateRows = true;
            GrdMgrRight.AllowDelete = false;

            GrdMgrRight.addColumn("FechaBCtl", "", "", Translator.Translate("Fecha"), false, true, 20, 100, HorizontalAlignment.Center);
            GrdMgrRight.addColumn("CodInmovilizado", "", "", Translator.Translate("Inmovilizado"), false, true, 10, 120);
            GrdMgrRight.addColumn("DesInmovilizado", "", "", Translator.Translate("Descripción"), false, true, 10, 200);
            GrdMgrRight.addColumn("Comentario", "", "", Translator.Translate("Comentario"), false, true, 10, 200);
            GrdMgrRight.addDecimalColumn("Unidades", "", "", Translator.Translate("Horas"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Precio", "", "", Translator.Translate("Importe\nHora"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Importe", "", "", Translator.Translate("Importe\nTotal"), false, true, true, 0, 2, 150);
            GrdMgrRight.addTextSearchColumn("MonedaOrigen", "", "", Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgrRight.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 150);
            GrdMgrRight.addDecimalColumn("Contador", "", "", Translator.Translate("Contador"), false, true, false, 0, 2, 150);

            GrdMgrRight.Start();
        }

        /// <summary>
        /// Right-pane layout for MAT real-cost rows. It starts with document type and supplier,
        /// with date and concept after them, and ends with Contador.
        /// </summary>
        private void IniciarGridCostoRealMAT()
        {
            GrdMgrRight.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgrRight.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgrRight.Autosave = false;
            GrdMgrRight.AllowRecordFilter = true;
            GrdMgrRight.AllowSorting = true;

            GrdMgrRight.AllowGroupBy = false;
            GrdMgrRight.AllowPagination = false;
            GrdMgrRight.UseAddRowFeature = false;

            GrdMgrRight.AllowSumary = true;
            GrdMgrRight.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgrRight.AllowAlternateRows = true;
            GrdMgrRight.AllowDelete = false;

            GrdMgrRight.addColumn("TipoDoc", "", "", Translator.Translate("Tipo"), false, true, 10, 120);
            GrdMgrRight.addColumn("CodProveedor", "", "", Translator.Translate("Proveedor"), false, true, 10, 120);
            GrdMgrRight.addColumn("NombProveedor", "", "", Translator.Translate("Nombre del proveedor"), false, true, 10, 200);
            GrdMgrRight.addColumn("FechaBCtl", "", "", Translator.Translate("Fecha"), false, true, 20, 100, HorizontalAlignment.Center);
            GrdMgrRight.addColumn("Comentario", "", "", Translator.Translate("Concepto"), false, true, 10, 200);
            GrdMgrRight.addColumn("NumeroDoc", "", "", Translator.Translate("Factura"), false, true, 10, 120);
            GrdMgrRight.addDecimalColumn("Unidades", "", "", Translator.Translate("Unidades"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Precio", "", "", Translator.Translate("Precio"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Importe", "", "", Translator.Translate("Importe Total"), false, true, true, 0, 2, 150);
            GrdMgrRight.addTextSearchColumn("MonedaOrigen", "", "", Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgrRight.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 150);
            GrdMgrRight.addDecimalColumn("Contador", "", "", Translator.Translate("Contador"), false, true, false, 0, 2, 150);
            GrdMgrRight.Start();
        }

        /// <summary>
        /// Right-pane layout for GGE real-cost rows. Its columns are the same as the MAT right-pane
        /// layout.
        /// </summary>
        private void IniciarGridCostoRealGGE()
        {
            GrdMgrRight.ClearDataSource(); //NO TOCAR ESTA LINEA
            GrdMgrRight.ClearColumns(); //NO TOCAR ESTA LINEA
            GrdMgrRight.Autosave = false;
            GrdMgrRight.AllowRecordFilter = true;
            GrdMgrRight.AllowSorting = true;

            GrdMgrRight.AllowGroupBy = false;
            GrdMgrRight.AllowPagination = false;
            GrdMgrRight.UseAddRowFeature = false;

            GrdMgrRight.AllowSumary = true;
            GrdMgrRight.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgrRight.AllowAlternateRows = true;
            GrdMgrRight.AllowDelete = false;

            GrdMgrRight.addColumn("TipoDoc", "", "", Translator.Translate("Tipo"), false, true, 10, 120);
            GrdMgrRight.addColumn("CodProveedor", "", "", Translator.Translate("Proveedor"), false, true, 10, 120);
            GrdMgrRight.addColumn("NombProveedor", "", "", Translator.Translate("Nombre del proveedor"), false, true, 10, 200);
            GrdMgrRight.addColumn("FechaBCtl", "", "", Translator.Translate("Fecha"), false, true, 20, 100, HorizontalAlignment.Center);
            GrdMgrRight.addColumn("Comentario", "", "", Translator.Translate("Concepto"), false, true, 10, 200);
            GrdMgrRight.addColumn("NumeroDoc", "", "", Translator.Translate("Factura"), false, true, 10, 120);
            GrdMgrRight.addDecimalColumn("Unidades", "", "", Translator.Translate("Unidades"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Precio", "", "", Translator.Translate("Precio"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Descuento", "", "", Translator.Translate("Descuento"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("Importe", "", "", Translator.Translate("Importe Total"), false, true, true, 0, 2, 150);
            GrdMgrRight.addTextSearchColumn("MonedaOrigen", "", "", Translator.Translate("Moneda Origen"), "Moneda", false, true, 150);
            GrdMgrRight.addDecimalColumn("ImporteOrigen", "", "", Translator.Translate("Importe\nMoneda Origen"), false, true, false, 0, 2, 150);
            GrdMgrRight.addDecimalColumn("ImporteTCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 150);
            GrdMgrRight.addDecimalColumn("Contador", "", "", Translator.Translate("Contador"), false, true, false, 0, 2, 150);
            GrdMgrRight.Start();
        }

        #region Metodos CallBack
        /// <summary>
        /// Handles the global reply. On success it translates each document type, binds the rows to
        /// the main grid and reports completion. On failure it passes the returned error object on
        /// to the view.
        /// </summary>
        private void ReadAnalisisDeCostosGlobalBCCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // All handling runs inside the action queued with UiThread.BeginInvoke, not directly
            // in the service callback, so grid and property changes happen there.
            UiThread.BeginInvoke(new Action(() =>
            {
                // Service errors arrive as an Exception object in ReturnValue rather than being
                // thrown, so each callback branches on its type.
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // The reply replaces the empty container bound in loadAnalisisCostosGlobal. It
                    // has to be bound again below for the grid to show it.
                    objListaNodosGlobal = clientEventArgs.LoadResult<BusinessContainer<NodoAnalisisGlobal>>();
                    foreach (NodoAnalisisGlobal n in objListaNodosGlobal)
                    {
                        // Each TipoDoc code is replaced in place by its translated text, so the
                        // grid and any later reads of these rows see the translated value.
                        n.TipoDoc = Translator.Translate(n.TipoDoc);
                    }

                    // If this bind fails, dataSource already notifies with the exception, and the
                    // next line then notifies again with a completion flag.
                    this.dataSource(typeof(NodoAnalisisGlobal), objListaNodosGlobal);
                    this.endloadGrid(new ViewModelEventArgs(false));
                }
                else
                {
                    // The error object itself becomes the event argument, and the chain stops
                    // here.
                    this.endloadGrid(new ViewModelEventArgs(clientEventArgs.ReturnValue));
                }
            }));
        }

        /// <summary>
        /// Handles the detailed reply. It translates some article descriptions, binds the rows to
        /// the main grid and, if any came back, selects the first row to continue the chain for the
        /// side panes.
        /// </summary>
        private void ReadAnalisisDeCostosDetalladoCallbackBC(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // Replaces the empty list bound in loadAnalisisCostosDetalle with the returned
                    // rows.
                    objListaNodosDetallado = clientEventArgs.LoadResult<BusinessContainer<NodoAnalisisDetallado>>();
                    foreach (NodoAnalisisDetallado n in objListaNodosDetallado)
                    {
                        // Only the exact text Grupo artículos is translated by this test. Other
                        // article descriptions are left unchanged unless the next test matches.
                        if (n.DescArticulo == "Grupo artículos")
                            n.DescArticulo = Translator.Translate(n.DescArticulo);
                        // Rows whose Unitario is exactly F.Global or Factura get their description
                        // translated. A row matching both tests is passed through
                        // Translator.Translate twice.
                        if (n.Unitario == "F.Global" || n.Unitario == "Factura")
                            n.DescArticulo = Translator.Translate(n.DescArticulo);
                    }
                    this.dataSource(typeof(NodoAnalisisDetallado), objListaNodosDetallado);

                    // With no rows there is nothing to select, so the chain ends here and the side
                    // panes stay bound to the empty lists from the load method.
                    if (objListaNodosDetallado.Count > 0)
                    {
                        // The first returned row drives the side panes until the user
                        // double-clicks another one.
                        this.SelectiontNodoAnalisisDetallado = objListaNodosDetallado[0];
                        // The row takes the active node's Capitulo before doubleClickGrid applies
                        // the level rule. At level Proyecto that value is blanked again. At level
                        // Capitulo it is kept and only Descompuesto is blanked.
                        this.SelectiontNodoAnalisisDetallado.Capitulo = this.NodoAnalisisCostosActivo.Capitulo;
                        // Passing the property as the argument keeps the node that is edited and
                        // sent the same as the one ReadDetCostosRealesBCCallback later reads.
                        this.doubleClickGrid(this.SelectiontNodoAnalisisDetallado);
                    }
                    else
                    {
                        // Completion is reported only in this branch. When rows exist, the last
                        // callback of the chain reports it instead.
                        this.endloadGrid(new ViewModelEventArgs(false));
                    }
                }
                else
                {
                    this.endloadGrid(new ViewModelEventArgs(clientEventArgs.ReturnValue));
                }
            }));
        }

        /// <summary>
        /// Handles the real-cost reply for the selected row. It binds the rows to the right pane,
        /// then requests unit costs for the same row with the same type and dates.
        /// </summary>
        private void ReadDetCostosRealesBCCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // Rows come back as NodoAnalisisGlobal, matching the type fixed in
                    // dataSourceRight.
                    objListaNodosCReal = clientEventArgs.LoadResult<BusinessContainer<NodoAnalisisGlobal>>();

                    // Binding happens before the next request is sent. The right pane shows its
                    // rows even if the unit-cost call later fails.
                    this.dataSourceRight(objListaNodosCReal);

                    // Uses the SelectiontNodoAnalisisDetallado property, with the key fields
                    // already blanked by doubleClickGrid, so both side panes are queried with the
                    // same narrowed keys.
                    BrickControlService.Begin("ReadDetCostoUnitario",
                                              this.ReadDetCostoUnitarioCallback,
                                              null, SelectiontNodoAnalisisDetallado, NodoAnalisisCostosDetalleActivo.Tipo, FechaDesde, FechaHasta);
                }
                else
                {
                    // An error here stops the chain. The left pane keeps its previous rows.
                    this.endloadGrid(new ViewModelEventArgs(clientEventArgs.ReturnValue));
                }
            }));
        }

        /// <summary>
        /// Last step of the detail chain. It binds the unit-cost rows to the left pane and reports
        /// completion.
        /// </summary>
        private void ReadDetCostoUnitarioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // IsBusy is cleared here and again in endloadGrid, so the busy state ends even
                    // before the left pane is bound.
                    this.IsBusy = false;
                    // Rows come back as NodoAnalisisDetallado, matching the type fixed in
                    // dataSourceLeft.
                    objListaNodosCUnit = clientEventArgs.LoadResult<BusinessContainer<NodoAnalisisDetallado>>();
                    this.dataSourceLeft(objListaNodosCUnit);
                    // A completion flag of false ends both the initial detail load and any later
                    // double-click chain, which share this callback.
                    this.endloadGrid(new ViewModelEventArgs(false));
                }
                else
                {
                    this.endloadGrid(new ViewModelEventArgs(clientEventArgs.ReturnValue));
                }
            }));
        }
        #endregion
        #endregion

        /// <summary>
        /// Takes no arguments. All dependencies, including the three grid managers, are assigned
        /// later through properties.
        /// </summary>
        public AnalisisDeCostoGridGlobalOrDetalleViewModel() { }
    }
}
