/*
 * View model for a grid of worker time sheets: it filters by a date range, a worker code and a
 * cost-centre type, loads one page of rows from a remote service, and lets the user add, validate,
 * confirm and mark rows for deletion. A load runs as two chained asynchronous service calls: a
 * count sets the grid's total, and its callback then requests the rows for the grid's current page
 * window. _containerPartes is the collection bound to the grid, and new rows are always inserted
 * at index 0, which several methods rely on. GrdMgr must be assigned before
 * initGridPartesDeTrabajador runs, because that method configures the grid and wires its events.
 * Choices from the imputation picker go through addImputacionPersonal or addImputacionObra, which
 * either jump to a matching existing row or ask the service to complete the active node.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using System.Collections.ObjectModel;
using Zalvovex.Renrerix.Core;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Infragistics;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos
{
    /// <summary>
    /// IsBusy, InformException, MsgException, UiThread and OnPropertyChanged are not declared here
    /// and come from ViewModelBase; setting IsBusy brackets each asynchronous service round trip.
    /// </summary>
    public class PartesDeTrabajadorViewModel : ViewModelBase
    {
        private const String SEARCH = "/SolnoRen;component/Imagenes/Menu/search.png";
        /// <summary>
        /// Single-space filler written into the code fields of the search filter when the
        /// imputation filter is "TT".
        /// </summary>
        private const String NULO = " ";

        /// <summary>
        /// Assigned from outside; the constructor does not set it, so initGridPartesDeTrabajador
        /// and the NodoActivo getter fail until it is assigned.
        /// </summary>
        public GridManager GrdMgr { get; set; }

        // el parte de trabajador sobre el que se realiza la búsqueda
        private ParteTrabajadorBCtl _parteTrab;
        /// <summary>
        /// Snapshot of the selected rows taken in Delete and read back when the confirmation dialog
        /// closes, since the dialog answers through a later callback.
        /// </summary>
        private List<Row> listDeletedRows;
        public DateTime FechaInicio
        {
            get { return _fechaIni; }
            set
            {
                _fechaIni = value;
                OnPropertyChanged("FechaInicio");
            }
        }
        public DateTime FechaFin
        {
            get { return _fechaFin; }
            set
            {
                _fechaFin = value;
                OnPropertyChanged("FechaFin");
            }
        }
        public String Trabajador
        {
            get { return _codTrabajador; }
            set
            {
                _codTrabajador = value;
                OnPropertyChanged("Trabajador");
            }
        }
        public ObservableCollection<KeyValuePair<Object, Object>> ItemsComboCC
        {
            get { return _itemsComboCC; }
        }
        public KeyValuePair<Object, Object> SelectionComboCC
        {
            get { return _sel; }
            set 
            { 
                _sel = value;
                // Choosing a combo entry also overwrites the cost-centre filter with that entry's
                // key, for example "OB" or "GP", and the filter then goes to the next load.
                _cCosto = _sel.Key.ToString();
                OnPropertyChanged("SelectionCombo");
            }
        }
        public String CCosto
        {
            get { return _cCosto; }
            set
            {
                _cCosto = value;
                OnPropertyChanged("CCosto");
            }
        }
        public String DescCCosto
        {
            get { return _descCCosto; }
            set
            {
                _descCCosto = value;
                OnPropertyChanged("DescCCosto");
            }
        }
        public int Registros
        {
            get { return _nroRegistros; }
            set { _nroRegistros = value; }
        }
        /// <summary>
        /// Each read asks the grid for its selected object and caches it, so a value given to the
        /// setter only lasts until the next read; the setter ignores null.
        /// </summary>
        public NodoParteTrabajador NodoActivo
        {
            get
            {
                _nodoActivo = (NodoParteTrabajador)GrdMgr.GetSelectedObject();
                return _nodoActivo;
            }
            set
            {
                if (value != null)
                {
                    _nodoActivo = value;
                    OnPropertyChanged("NodoActivo");
                }
            }
        }
        #region metodos emmascarar el shell
        public Uri Uri
        {
            get { return _uri; }
            set { _uri = value; OnPropertyChanged("Uri"); }
        }
        public String Header
        {
            get { return _header; }
            set { _header = value; OnPropertyChanged("Header"); }
        }
        #endregion

        #region nombre de los campos del grid
        /// <summary>
        /// Column keys; Grid_CellEnteringEditMode, processRow and the selection helpers compare
        /// Column.Key or cell keys against these, so renaming one changes which columns are locked
        /// or focused.
        /// </summary>
        private const String PARTES_FECHA = "Fecha";
        public const String PARTES_TRABAJADOR = "CodTrabajador";
        private const String PARTES_NOMBRE = "Nombre";
        private const String PARTES_COMENTARIO = "Comentario";
        public const String PARTES_CENTRO_COSTO = "CentroCostos";
        private const String PARTES_DESC_CENTRO_COSTO = "DescCCostos";
        private const String PARTES_HORAS_NORMALES = "HsNormales";
        private const String PARTES_HORAS_EXTRAS = "HsExtras";
        private const String PARTES_HORAS_NOCTURNAS = "HsNocturnas";
        private const String PARTES_HORAS_FESTIVAS = "HsFestivas";
        private const String PARTES_DIETA = "Dieta";
        private const String PARTES_MEDIA_DIETA = "MediaDieta";
        private const String PARTES_DIETA_EXTRANJERO = "DietaExt";
        private const String PARTES_GASTOS = "Gastos";
        private const String PARTES_KILOMETROS = "Kilometros";
        #endregion

        /// <summary>
        /// Builds the filter combo with the "TT" entry first, so selecting index 0 sets the filter
        /// to all cost centres; the grid itself is not touched here.
        /// </summary>
        public PartesDeTrabajadorViewModel()
        {
            _parteTrab = new ParteTrabajadorBCtl();
            _itemsComboCC = getItemsImputacion(true);
            SelectionComboCC = ItemsComboCC[0];
            listDeletedRows = new List<Row>();
        }

        /// <summary>
        /// Resets the filters to a 30-day window ending now with no worker and cost centre "TT",
        /// then configures the columns and binds the still-empty container.
        /// </summary>
        public void initGridPartesDeTrabajador()
        {
            this.IsBusy = false;
            Registros = 50;
            FechaFin = DateTime.Now;
            FechaInicio = DateTime.Now.AddDays(-30);
            Trabajador = String.Empty;
            DescCCosto = String.Empty;
            CCosto = "TT";
            // The page size comes from the user's settings; the BeginCount and EndCount values
            // sent by the read call are derived from this pagination.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.ClearColumns();
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.UseAddRowEnd = false;
            // With autosave off, edits reach the service only through explicit Confirm calls in
            // processRow, confirmar, confirmarEliminarParte and the delete dialog handler.
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.addDateColumn(PARTES_FECHA, String.Empty, String.Empty, Translator.Translate(PARTES_FECHA), true, false, 120);
            // DescrTrabajador is the field that setDatosTrabajador fills in for the active node
            // once a worker is picked.
            GrdMgr.addTextSearchColumn(PARTES_TRABAJADOR, String.Empty, String.Empty,
                Translator.Translate("Trabajador"),
                "Trabajador",true, false, 200,"DescrTrabajador");
            // The grid combo is built without the "TT" entry, so a row's imputation can only be
            // "OB" or "GP".
            GrdMgr.addComboBoxColumn(PARTES_CENTRO_COSTO, String.Empty, String.Empty, Translator.Translate("Imputación"),
                getItemsImputacion(false), 120, TextAlignment.Left);
            GrdMgr.addColumn(PARTES_DESC_CENTRO_COSTO, String.Empty, String.Empty, Translator.Translate("Descripción"), false, true, 0, 200);
            GrdMgr.addColumnTextMultiLine(PARTES_COMENTARIO, String.Empty, String.Empty, Translator.Translate(PARTES_COMENTARIO), false, false, 300, 30);
            GrdMgr.addDecimalColumn(PARTES_HORAS_NORMALES, String.Empty, String.Empty, Translator.Translate("Horas\nNormales"), false, false, false, 7, 2, 120);
            GrdMgr.addDecimalColumn(PARTES_HORAS_EXTRAS, String.Empty, String.Empty, Translator.Translate("Horas\nExtras"), false, false, false, 7, 2, 120);
            GrdMgr.addDecimalColumn(PARTES_HORAS_NOCTURNAS, String.Empty, String.Empty, Translator.Translate("Horas\nNocturnas"), false, false, false, 7, 2, 120);
            GrdMgr.addDecimalColumn(PARTES_HORAS_FESTIVAS, String.Empty, String.Empty, Translator.Translate("Horas\nFestivas"), false, false, false, 7, 2, 120);
            GrdMgr.addCheckColumn(PARTES_DIETA, String.Empty, String.Empty, Translator.Translate(PARTES_DIETA), false, 120);
            GrdMgr.addCheckColumn(PARTES_MEDIA_DIETA, String.Empty, String.Empty, Translator.Translate("Media\nDieta"), false, 120);
            GrdMgr.addCheckColumn(PARTES_DIETA_EXTRANJERO, String.Empty, String.Empty, Translator.Translate("Dieta en el\nExtranjero"), false, 120);
            GrdMgr.addCheckColumn(PARTES_GASTOS, String.Empty, String.Empty, Translator.Translate(PARTES_GASTOS), false, 120);
            GrdMgr.addDecimalColumn(PARTES_KILOMETROS, String.Empty, String.Empty, Translator.Translate("Kilometro"), false, false, false, 7, 2, 120);

            // Pagination is started and the grid bound before the handlers are attached; the
            // handlers are added with +=, so each call of this method adds another subscription.
            GrdMgr.BeginPagination();
            this.GrdMgr.Start();
            this.GrdMgr.SetSource(typeof(NodoParteTrabajador), this._containerPartes);
            this.GrdMgr.Refresh();
            this.GrdMgr.Grid.KeyDown += new System.Windows.Input.KeyEventHandler(Grid_KeyDown);
            this.GrdMgr.Grid.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
            this.GrdMgr.Grid.RowExitedEditMode += new EventHandler<EditingRowEventArgs>(Grid_RowExitedEditMode);
            this.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            // -1 means that no matching existing row has been found;
            // completeNodosPartesTrabajadorCallback maps it to row 0, the newly inserted row.
            _rowIndexActual = -1;
        }
        /// <summary>
        /// Returns fresh combo items keyed by cost-centre code; loadTodos adds the "TT" entry
        /// first, which only the filter combo needs.
        /// </summary>
        private ObservableCollection<KeyValuePair<Object, Object>> getItemsImputacion(Boolean loadTodos)
        { 
            ObservableCollection<KeyValuePair<Object, Object>> itemsComboCC = new ObservableCollection<KeyValuePair<Object, Object>>();
            itemsComboCC = new ObservableCollection<KeyValuePair<Object, Object>>();
            if (loadTodos)
                itemsComboCC.Add(new KeyValuePair<Object, Object>("TT", Translator.Translate("Todos")));
            itemsComboCC.Add(new KeyValuePair<Object, Object>("OB", Translator.Translate("Proyecto")));
            itemsComboCC.Add(new KeyValuePair<Object, Object>("GP", Translator.Translate("Personal")));
            return itemsComboCC;
        }
        /// <summary>
        /// int.TryParse leaves the code at 0 when Trabajador is empty or not numeric, so "" and
        /// "12a" both search with worker 0; only the count request starts here, and its callback
        /// issues the read.
        /// </summary>
        public void loadPartesDeTrabajador()
        {
            try
            {
                int codTrabajador;
                int.TryParse(Trabajador, out codTrabajador);
                _parteTrab.CodTrabajador = codTrabajador;
                // Keeps the tick count and only tags the value as UTC, so a local 10:00 is sent as
                // 10:00 UTC with no time-zone shift.
                DateTime dt = new DateTime(FechaInicio.Ticks, DateTimeKind.Utc);
                DateTime dt2 = new DateTime(FechaFin.Ticks, DateTimeKind.Utc);
                BrickControlService.Begin("CountParteTrabajadorBCtlAgrupado", this.countParteTrabajadorBCtlCallback,
                                          null, new Object[] { dt, dt2, _parteTrab, CCosto});
                // IsBusy stays true across both calls and is cleared by the read callback, or by
                // the count callback when it fails.
                this.IsBusy = true;
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }        
        /// <summary>
        /// Adds a blank row only when no existing node reports IsInvalid; the scan stops at the
        /// first invalid node, and an empty container counts as valid.
        /// </summary>
        public void nuevaFilaEnGrid()
        {
            try
            {
                NodoParteTrabajador nodoParteTrabajador = new NodoParteTrabajador();
                // Tagged UTC without conversion, which matches how the filter dates are sent.
                nodoParteTrabajador.Fecha = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc);
                Boolean noExistenErrores = true;
                foreach (NodoParteTrabajador p in _containerPartes)
                {
                    noExistenErrores = !p.IsInvalid;
                    if (!noExistenErrores)
                        break;
                }
                if (noExistenErrores)
                {
                    _containerPartes.Insert(0, nodoParteTrabajador);
                    nodoParteTrabajador.IsDuplicated = false;
                    // Editing grid row 0 assumes that the node just inserted at index 0 of the
                    // container is displayed as the first grid row.
                    Row r = GrdMgr.Grid.Rows[0];
                    GrdMgr.Grid.EnterEditMode(r);
                }
                else
                    this.MsgException = Translator.Translate("Existen datos incorrectos, por favor corrijalos antes de ingresar mas datos.");
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }
        public void confirmar()
        {
            try
            {
                // Confirms only when there are pending changes and the grid reports no data
                // errors; otherwise nothing happens.
                if (GrdMgr.HasDataChanged && !GrdMgr.HasDataError)
                {
                    GrdMgr.Confirm();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            
        }
        /// <summary>
        /// Copies the picker result into the search filter; "TT" blanks every code field with NULO
        /// or 0, while any other code copies them together with the description.
        /// </summary>
        public void loadImputacion(ResultadoImputacion imputacion)
        {
            CCosto = imputacion.CentroCosto;
            try
            {
                // A null CentroCosto makes Equals throw here, and the exception is reported
                // through InformException.
                if (CCosto.Equals("TT"))
                {
                    _parteTrab.GPTrabajador = 0;
                    _parteTrab.CodObra = NULO;
                    _parteTrab.PresupObra = NULO;
                    _parteTrab.CodCapitulo = NULO;
                    _parteTrab.CodDescompuesto = NULO;
                    _parteTrab.CodContrato = 0;
                    _parteTrab.CodUnitario = NULO;
                    _parteTrab.CentroCostoDes = String.Empty;
                    DescCCosto = String.Empty;
                }
                else
                {
                    _parteTrab.GPTrabajador = imputacion.Trabajador;
                    _parteTrab.CodObra = imputacion.Obra;
                    _parteTrab.PresupObra = imputacion.Presupuesto;
                    _parteTrab.CodCapitulo = imputacion.Capitulo;
                    _parteTrab.CodDescompuesto = imputacion.Descompuesto;
                    _parteTrab.CodContrato = imputacion.Contrato;
                    _parteTrab.CodUnitario = imputacion.Unitario;
                    _parteTrab.CentroCostoDes = imputacion.DescImputacion;
                    DescCCosto = imputacion.DescImputacion;
                }
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }
        /// <summary>
        /// Rewrites the active row as a personnel imputation by clearing the project codes first;
        /// the service is only asked to complete the row when no other row already matches it.
        /// </summary>
        public void addImputacionPersonal(ResultadoImputacion trabajadorSelect)
        {
            try
            {
                // Each NodoActivo access below reads the grid selection again, so these
                // assignments go to whatever row is selected at that moment.
                if (NodoActivo != null)
                {
                    NodoActivo.CodObra = String.Empty;
                    NodoActivo.PresupObra = String.Empty;
                    NodoActivo.CodCapitulo =  String.Empty;
                    NodoActivo.CodDescompuesto = String.Empty;
                    NodoActivo.CodContrato = 0;
                    NodoActivo.CodUnitario = String.Empty;
                    NodoActivo.CentroCostos = trabajadorSelect.CentroCosto;
                    NodoActivo.GPTrabajador = trabajadorSelect.Trabajador;
                    NodoActivo.DescCCostos = trabajadorSelect.DescImputacion;
                    // When a match exists, existsImputacionPersonal has already dropped the new
                    // row at index 0 and put the editor on the existing row, so no service call is
                    // needed.
                    if (!existsImputacionPersonal())
                    {
                        this.IsBusy = true;
                        BrickControlService.Begin("CompleteNodoParteTrabajador", this.completeNodosPartesTrabajadorCallback,
                                                  null, new Object[] { this.NodoActivo });
                    }
                }
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }
        /// <summary>
        /// Same flow as addImputacionPersonal, but every project code is copied from the picker
        /// result instead of being cleared.
        /// </summary>
        public void addImputacionObra(ResultadoImputacion resultado)
        {
            try
            {
                if (NodoActivo != null)
                {
                    NodoActivo.CentroCostos = resultado.CentroCosto;
                    NodoActivo.DescCCostos = resultado.DescImputacion;
                    NodoActivo.CodObra = resultado.Obra;
                    NodoActivo.PresupObra = resultado.Presupuesto;
                    NodoActivo.CodCapitulo = resultado.Capitulo;
                    NodoActivo.CodDescompuesto = resultado.Descompuesto;
                    NodoActivo.CodContrato = resultado.Contrato;
                    NodoActivo.CodUnitario = resultado.Unitario;
                    NodoActivo.GPTrabajador = resultado.Trabajador;
                    resultado = null;
                    if (!existsImputacionObra())
                    {
                        this.IsBusy = true;
                        BrickControlService.Begin("CompleteNodoParteTrabajador", this.completeNodosPartesTrabajadorCallback,
                                                  null, new Object[] { this.NodoActivo });
                    }
                }
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }
        /// <summary>
        /// Only the failure branch is dispatched to the UI thread; on success the total is stored
        /// and the read request is sent for the rows from BeginCount to EndCount.
        /// </summary>
        private void countParteTrabajadorBCtlCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {

            if (!(clientEventArgs.ReturnValue is Exception))
            {
                // The count from the service becomes the grid's total so that pagination can
                // compute its pages before the rows arrive.
                GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                DateTime dt = new DateTime(FechaInicio.Ticks, DateTimeKind.Utc);
                DateTime dt2 = new DateTime(FechaFin.Ticks, DateTimeKind.Utc);
                BrickControlService.Begin("ReadNodosPartesTrabajadorBCtl", this.readNodosPartesTrabajadorCallback,
                                          null, new Object[] { dt, dt2, _parteTrab, CCosto,
                                          GrdMgr.BeginCount, GrdMgr.EndCount});
            }
            else
            {
                this.UiThread.BeginInvoke(delegate
                {
                    this.IsBusy = false;
                    this.InformException = clientEventArgs.ReturnValue as Exception;
                });
            }
        }
        /// <summary>
        /// Runs on the UI thread; on success the container is replaced by the service's result and
        /// rebound, because nuevaFilaEnGrid, the delete handler and ConfirmDone all work on
        /// _containerPartes.
        /// </summary>
        private void readNodosPartesTrabajadorCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerPartes = clientEventArgs.LoadResult<BusinessContainer<NodoParteTrabajador>>();
                        GrdMgr.SetSource(typeof(NodoParteTrabajador), _containerPartes);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw clientEventArgs.LoadResult<System.ServiceModel.FaultException>();
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Translator.Translate("TODO");
                }
            });

        }
        /// <summary>
        /// Fills the newly added row from the service; a returned node is copied into the active
        /// node and focus moves to normal hours, while a null result moves focus to the comment
        /// cell.
        /// </summary>
        private void completeNodosPartesTrabajadorCallback(Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    this.IsBusy = false;
                    Row row = null;
                    // The service is only called after the duplicate check left the index at -1,
                    // so this normally targets row 0, where new rows are inserted.
                    if (_rowIndexActual == -1)
                        _rowIndexActual = 0;
                    row = GrdMgr.Grid.Rows[_rowIndexActual];
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        NodoParteTrabajador nodoPartesBD;
                        nodoPartesBD = clientEventArgs.LoadResult<NodoParteTrabajador>();
                        if (nodoPartesBD != null)
                        {
                            this.NodoActivo.Copy(nodoPartesBD);
                            // Marking it unchanged makes processRow skip the row, since its data
                            // came from the service and is not a pending edit.
                            this.NodoActivo.setUnchanged();
                            row.Cells[PARTES_HORAS_NORMALES].IsActive = true;
                        }
                        else
                        {                            
                             row.Cells[PARTES_COMENTARIO].IsActive = true;
                        }
                    }
                    else
                    {
                        throw clientEventArgs.LoadResult<System.ServiceModel.FaultException>();
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Returns true without looking at HasDataChanged or HasDataError.
        /// </summary>
        public override Boolean end()
        {
            return true;
        }

        void Grid_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            if (e.Row != null)
                processRow(e.Row);
        }
        /// <summary>
        /// Validates an edited row: the placeholder add-row, unchanged rows and rows with a null
        /// CentroCostos are skipped; every failing rule adds one line to the message, and any
        /// message becomes a row error instead of a confirm.
        /// </summary>
        private void processRow(Row row)
        {
            try
            {
                if (row != null && !(row is Infragistics.Controls.Grids.Primitives.AddNewRow))
                {
                    NodoParteTrabajador nodoParteTrabajador = (NodoParteTrabajador)row.Data;
                    if (nodoParteTrabajador.PersistenceState != PersistenceStateEnum.Unchanged && nodoParteTrabajador.CentroCostos != null)
                    {
                        NodoActivo = nodoParteTrabajador;
                        String mensaje = "";
                        if (nodoParteTrabajador.CodTrabajador == 0)
                            mensaje += Translator.Translate("El trabajador es obligatorio.")+"\n";
                        // The description is only checked once a cost centre is set, so a row
                        // missing both shows only the imputation message.
                        if (String.IsNullOrEmpty(nodoParteTrabajador.CentroCostos))
                            mensaje += Translator.Translate("La imputación es obligatoria.") + "\n";
                        else
                        {
                            if (String.IsNullOrEmpty(nodoParteTrabajador.DescCCostos))
                                mensaje += Translator.Translate("La descripción de imputación es obligatoria.") + "\n";
                        }
                        // Example: a row with worker 0 and no hours, allowances or kilometres gets
                        // two message lines, and SetRowError is called instead of Confirm.
                        if (nodoParteTrabajador.isEmpty())
                            mensaje += Translator.Translate("Verifique que las horas, dietas, gastos o kilométros sean válidos") + "\n";
                        if (!mensaje.Equals(""))
                            GrdMgr.SetRowError(row, mensaje);
                        else
                            GrdMgr.Confirm(row);
                    }
                }
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }

        /// <summary>
        /// After a confirm, an active node that is valid and error-free but empty is dropped from
        /// the container and the grid is rebound; a node with errors instead puts row 0 back into
        /// edit mode.
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            try
            {
                if (NodoActivo != null && NodoActivo.IsValid() &&
                        !NodoActivo.HasErrors && NodoActivo.isEmpty())
                {
                    _containerPartes.Remove(NodoActivo);
                    GrdMgr.SetSource(typeof(NodoParteTrabajador), _containerPartes);
                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                }
                else if (NodoActivo != null && NodoActivo.HasErrors)
                {
                    GrdMgr.Grid.SelectionSettings.SelectedRows.Clear();
                    GrdMgr.Grid.EnterEditMode(GrdMgr.Grid.Rows[0]);
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }
        /// <summary>
        /// Once a node is no longer New, its date, worker, name, cost-centre and description cells
        /// refuse edit mode, so only new rows can change those key fields.
        /// </summary>
        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            if (e.Cell.Row != null)
            {
                NodoParteTrabajador nodoParteTrabajador = (NodoParteTrabajador)e.Cell.Row.Data;
                String nameCell = e.Cell.Column.Key;
                if (nameCell == PARTES_FECHA || nameCell == PARTES_TRABAJADOR ||
                        nameCell == PARTES_NOMBRE || nameCell == PARTES_CENTRO_COSTO ||
                        nameCell == PARTES_DESC_CENTRO_COSTO)
                    if (nodoParteTrabajador != null && nodoParteTrabajador.PersistenceState != PersistenceStateEnum.New)
                        e.Cancel = true;
            }
        }
        public void confirmarEliminarParte()
        {
            try
            {
                GrdMgr.Confirm();
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }

        private void Grid_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            if (e.Cell != null && e.Cell.Row.Data != null)
            {
                NodoParteTrabajador nodoParteTrabajador = (NodoParteTrabajador)e.Cell.Row.Data;
                String nameCell = e.Cell.Column.Key;
                if (nameCell == PARTES_HORAS_EXTRAS || nameCell == PARTES_HORAS_FESTIVAS ||
                    nameCell == PARTES_HORAS_NOCTURNAS || nameCell == PARTES_HORAS_NORMALES ||
                    nameCell == PARTES_GASTOS)
                { 
                
                }

            }
        }

        void Grid_KeyDown(object sender, KeyEventArgs e)
        {
        }
        private Boolean isCellEditing()
        {
            if (GrdMgr.Grid.ActiveCell == null) //no existe una celda activa
                return false;
            //corroboramos si la celda activa en este momento está en modo de edición
            return (GrdMgr.Grid.ActiveCell as Infragistics.Controls.Grids.Cell).IsEditing;
        }

        /// <summary>
        /// Only collects the selected rows and asks for confirmation; the actual removal happens in
        /// messageBox_OnDeleteClosed, and nothing happens when no row is selected.
        /// </summary>
        public void Delete()
        {
            try
            {
                if (GrdMgr.Grid.SelectionSettings.SelectedRows.Count > 0)
                {
                    listDeletedRows.Clear();
                    foreach (Row row in GrdMgr.Grid.SelectionSettings.SelectedRows)
                    {
                        listDeletedRows.Add(row);
                    }

                    // Añadimos  confirmación de la eliminación de filas                
                    ChWinZalvovexMessageBox chWinZalvovexMessageBox =
                        new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"),
                                      Translator.Translate("¿Desea Eliminar las filas seleccionadas?"),
                                      Constantes.InformMessageType.Pregunta,
                                      Constantes.InformMessageButton.SiNo);
                    chWinZalvovexMessageBox.OnChWinZalvovexMessageBoxClosed += messageBox_OnDeleteClosed;
                    chWinZalvovexMessageBox.Show();
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// New rows, which were never saved, are removed from the container; saved rows stay, are
        /// shrunk to a 1-pixel height and marked for deletion so that the final Confirm sends their
        /// deletion.
        /// </summary>
        private void messageBox_OnDeleteClosed(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.OK && listDeletedRows.Count > 0)
                {
                    List<BusinessObject> removedRecords = new List<BusinessObject>();
                    foreach (Row row in listDeletedRows)
                    {
                        BusinessObject bo = row.Data as BusinessObject;
                        if (bo.PersistenceState == PersistenceStateEnum.New
                        || bo.PersistenceState == PersistenceStateEnum.New && bo.IsDuplicated == true)
                        {                        
                            removedRecords.Add(bo);                        
                        }
                        else
                        {
                            row.Height = new RowHeight(1.0);
                            bo.setMarkedForDeletion();
                        }

                    }
                    // Aqui borramos los registros que si se eliminan de verdad
                    foreach (BusinessObject bo in removedRecords)
                    {
                        _containerPartes.Remove(bo as NodoParteTrabajador);
                    }
                    
                    GrdMgr.Confirm();
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Looks for a row other than row 0 that Equals the active node; when one is found, the new
        /// row at container index 0 is dropped and the editor moves to the match, whose index goes
        /// down by one as the rows shift up.
        /// </summary>
        public Boolean existsImputacionObra()
        {
            int index = 0;
            NodoParteTrabajador nodoParte = null;
            _rowIndexActual = -1;
            GrdMgr.Grid.SelectionSettings.SelectedRows.Clear();

            foreach (Row row in GrdMgr.Grid.Rows)
            {
                nodoParte = row.Data as NodoParteTrabajador;
                index = row.Index;
                if (index != 0 && NodoActivo.Equals(nodoParte))
                {
                    _rowIndexActual = index;
                    break;
                }
            }
            if (_rowIndexActual != -1)
            {
                NodoActivo.Fecha = DateTime.MinValue;
                _containerPartes.RemoveAt(0);
                // Example: a match at grid row 3 ends up at row 2 once container element 0 is
                // removed, so _rowIndexActual becomes 2 before the row is selected.
                _rowIndexActual--;
                setSelectedRow(_rowIndexActual);
            }
            return (_rowIndexActual != -1) ? true : false;
        }
        /// <summary>
        /// Same logic as existsImputacionObra, called on the personnel path; both reset
        /// _rowIndexActual and clear the grid selection first.
        /// </summary>
        public Boolean existsImputacionPersonal()
        {
            int index = 0;
            NodoParteTrabajador nodoParte = null;
            _rowIndexActual = -1;
            GrdMgr.Grid.SelectionSettings.SelectedRows.Clear();

            foreach (Row row in GrdMgr.Grid.Rows)
            {
                nodoParte = row.Data as NodoParteTrabajador;
                index = row.Index;
                if (index != 0 && NodoActivo.Equals(nodoParte))
                {
                    _rowIndexActual = index;
                    break;
                }
            }
            if (_rowIndexActual != -1)
            {
                NodoActivo.Fecha = DateTime.MinValue;
                _containerPartes.RemoveAt(0);
                _rowIndexActual--;
                setSelectedRow(_rowIndexActual);
            }
            return (_rowIndexActual != -1) ? true : false;
        }
        /// <summary>
        /// Indexes outside the grid, including -1, are ignored; a valid index selects the row and
        /// opens the normal-hours cell for editing.
        /// </summary>
        public void setSelectedRow(int index)
        {
            if (index >= 0 && index < GrdMgr.Grid.Rows.Count)
            {
                Row row = GrdMgr.Grid.Rows[index];
                Cell c = row.Cells[PARTES_HORAS_NORMALES] as Cell;
                row.IsSelected = true;
                GrdMgr.Grid.EnterEditMode(c);
            }
        }

        public Boolean HasError()
        {
            return GrdMgr.HasDataError;
        }

        private String _codTrabajador;
        private String _cCosto;
        private String _descCCosto;
        private DateTime _fechaIni;
        private DateTime _fechaFin;
        private int _nroRegistros;
        /// <summary>
        /// Grid row index shared by existsImputacionObra, existsImputacionPersonal and
        /// completeNodosPartesTrabajadorCallback; -1 means no row.
        /// </summary>
        private int _rowIndexActual;
        private ObservableCollection<KeyValuePair<Object, Object>> _itemsComboCC;
        private KeyValuePair<Object, Object> _sel;
        private NodoParteTrabajador _nodoActivo;
        private Uri _uri;
        private String _header;
        /// <summary>
        /// Starts as an empty container so the grid can be bound in init before any load; each
        /// successful read replaces it.
        /// </summary>
        private BusinessContainer<NodoParteTrabajador> _containerPartes = new BusinessContainer<NodoParteTrabajador>();

        /// <summary>
        /// Sets the active node's display text as the trimmed name followed by the trimmed code in
        /// brackets, so "X Y " with " 7" gives "X Y [7]"; nothing happens when no row is selected.
        /// </summary>
        public void setDatosTrabajador(TrabajadorBCtl trabajadorBCtl)
        {
            if (NodoActivo != null)
            {
                NodoActivo.DescrTrabajador = trabajadorBCtl.NombreCompleto.Trim() + " [" + trabajadorBCtl.TraOrdenM.Trim()+"]";
            }
        }
    }
}
