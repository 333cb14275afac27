/*
 * Backs an editable grid of final budget lines and a tax section computed from one chosen line.
 * Each line's total is either typed by hand or derived from the totals of one or two other lines
 * through an arithmetic operation. load() chains two service reads, ReadPresupuestoFinal then
 * ReadPresupuesto, and raises EndLoad; save() chains UpdatePresupuesto then WritePresupuestoFinal
 * and raises EndSave. The dictionary diccTotales maps line numbers to totals and is shared by the
 * recalculation, insertion and deletion methods. GridMgr must be assigned and initGrid called
 * before load, because those methods use the grid manager it configures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;

using Infragistics.Controls.Grids;


using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.WCFClient;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class HojaFinalViewModel : ViewModelBase
    {
        #region Fields

        private Dictionary<int, decimal> diccTotales;

        private TipoIva iva;

        /// <summary>
        /// Tax rate as a percentage (21 means 21%); it is divided by 100 when the tax amount is
        /// computed.
        /// </summary>
        private decimal porcentajeIva;

        /// <summary>
        /// Number of the line whose total is the tax base. It must lie between 1 and the highest
        /// live line number, or recalcularTotalPresupuesto flags an error.
        /// </summary>
        private int linea;

        /// <summary>
        /// Numeric tax base; the BaseImponible property holds its formatted text, and both are kept
        /// in step.
        /// </summary>
        private decimal baseImponible;

        /// <summary>
        /// Set by recalcularTotalPresupuesto. save does nothing while this is false.
        /// </summary>
        private bool bLineaOK = true;

        /// <summary>
        /// Numeric tax amount, paired with the formatted Importe property.
        /// </summary>
        private decimal importe;

        private string codigoIva = string.Empty;

        private string sImporte;

        private string sPorcentajeIva = string.Empty;

        private string errorLinea = string.Empty;

        private string literal = string.Empty;

        private string sBaseImponible = string.Empty;

        private string sTotal = string.Empty;

        #endregion Fields

        #region Constructors

        public HojaFinalViewModel()
        {
            this.LineasHojaFinal = new BusinessContainer<PresupuestoFinal>();

            this.diccTotales = new Dictionary<int, decimal>();

            this.CodigoIva = string.Empty;
        } // HojaFinalViewModel

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Nothing in this class sets this flag, so it stays false until set from outside. save
        /// proceeds only when it and bLineaOK are both true.
        /// </summary>
        public bool bIvaOK { get; set; }

        public GridManager GridMgr { get; set; }

        public BusinessContainer<PresupuestoFinal> LineasHojaFinal { get; set; }

        public string Obra { get; set; }

        public string Presupuesto { get; set; }

        /// <summary>
        /// Number of decimals used by the display mask, by manual-entry rounding and by the Total
        /// column.
        /// </summary>
        public int Precision { get; set; }

        public Presupuesto ObraPres { get; set; }

        public TipoIva Iva
        {
            get
            {
                return this.iva;
            }

            set
            {
                this.iva = value;
                this.OnPropertyChanged("Iva");
            }
        } // Iva

        public string CodigoIva
        {
            get
            {
                return this.codigoIva;
            }

            set
            {
                this.codigoIva = value;
                this.OnPropertyChanged("CodigoIva");
            }
        } // CodigoIva

        public decimal PorcentajeIva
        {
            get
            {
                return this.porcentajeIva;
            }

            set
            {
                this.porcentajeIva = value;
                this.OnPropertyChanged("PorcentajeIva");
            }
        } // PorcentajeIva

        /// <summary>
        /// Formatted rate text, set only by loadIva and cleared by clean.
        /// </summary>
        public string SPorcentajeIva
        {
            get
            {
                return this.sPorcentajeIva;
            }

            set
            {
                this.sPorcentajeIva = value;
                this.OnPropertyChanged("SPorcentajeIva");
            }
        } // SPorcentajeIva

        public int Linea
        {
            get
            {
                return this.linea;
            }

            set
            {
                this.linea = value;
                this.OnPropertyChanged("Linea");
            }
        } // Linea

        public string ErrorLinea
        {
            get
            {
                return this.errorLinea;
            }

            set
            {
                this.errorLinea = value;
                this.OnPropertyChanged("ErrorLinea");
            }
        } // ErrorLinea

        public string Literal
        {
            get
            {
                return this.literal;
            }

            set
            {
                this.literal = value;
                this.OnPropertyChanged("Literal");
            }
        } // Literal

        public string BaseImponible
        {
            get
            {
                return this.sBaseImponible;
            }

            set
            {
                this.sBaseImponible = value;
                this.OnPropertyChanged("BaseImponible");
            }
        } // BaseImponible

        public string Importe
        {
            get
            {
                return this.sImporte;
            }

            set
            {
                this.sImporte = value;
                this.OnPropertyChanged("Importe");
            }
        } // Importe

        public string Total
        {
            get
            {
                return this.sTotal;
            }

            set
            {
                this.sTotal = value;
                this.OnPropertyChanged("Total");
            }
        } // Total

        #endregion Properties

        #region Methods

        /// <summary>
        /// Stores the keys of the sheet and builds the grid columns. The operation combo stores the
        /// OPERACION_* symbols as keys; only the manual-entry option gets translated display text.
        /// Any failure is reported through MsgException.
        /// </summary>
        public void initGrid(string obra, string presupuesto, int precision)
        {
            try
            {
                this.Obra = obra;
                this.Presupuesto = presupuesto;
                this.Precision = precision;

                ObservableCollection<KeyValuePair<object, object>> operaciones =
                    new ObservableCollection<KeyValuePair<object, object>>();
                operaciones.Add(new KeyValuePair<object, object>(OPERACION_SUMA, OPERACION_SUMA));
                operaciones.Add(new KeyValuePair<object, object>(OPERACION_RESTA, OPERACION_RESTA));
                operaciones.Add(new KeyValuePair<object, object>(OPERACION_PRODUCTO, OPERACION_PRODUCTO));
                operaciones.Add(new KeyValuePair<object, object>(OPERACION_COCIENTE, OPERACION_COCIENTE));
                operaciones.Add(new KeyValuePair<object, object>(OPERACION_PORCENTAJE, OPERACION_PORCENTAJE));
                operaciones.Add(new KeyValuePair<object, object>(OPERACION_MANO_ALZADA, Utility.Translator.Translate("Mano alzada")));

                this.GridMgr.ClearColumns();
                this.GridMgr.AvoidEditingKeys = false;
                this.GridMgr.Autosave = false;
                this.GridMgr.AllowSorting = true;
                this.GridMgr.AllowGroupBy = false;
                this.GridMgr.AllowPagination = false;
                this.GridMgr.UseAddRowFeature = false;
                this.GridMgr.AllowCellEditing = true;
                this.GridMgr.AllowRecordFilter = true;

                this.GridMgr.UseAddRowFeature = false;

                this.GridMgr.AllowAlternateRows = true;

                this.GridMgr.addNumericColumn(COL_LINEA, "", "", "Línea", false, false, 3, 70);
                this.GridMgr.addColumn(COL_LITERAL, "", "", "Literal", false, false, 40, 207);
                this.GridMgr.addComboBoxColumn(COL_OPERACION, "", "", "Operación",
                    operaciones, 99, System.Windows.TextAlignment.Center);
                this.GridMgr.addNumericColumn(COL_LINEA1, "", "", "Línea 1", false, false, 7, 90);
                this.GridMgr.addDecimalColumn(COL_PORCENTAJE, "", "", "%", false, false, false, 9, 6, 90);
                this.GridMgr.addNumericColumn(COL_LINEA2, "", "", "Línea 2", false, false, 7, 90);
                // The two values before the width always add up to 15; with precision 2 they are
                // 13 and 2.
                this.GridMgr.addDecimalColumn(COL_TOTAL, "", "", "Total", false, false, false, 15 - precision, precision, 120);

                // This binds the current container. load later replaces LineasHojaFinal, so
                // ReadPresupuestoCallback binds the grid again.
                this.GridMgr.SetSource(typeof(PresupuestoFinal), this.LineasHojaFinal);

                this.GridMgr.Start();
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error al inicializar la grid");
            }
        } // initGrid

        private void GridMgr_AfterRowsDeleted(object sender, ObservableCollection<Row> e)
        {
        } // GridMgr_AfterRowsDeleted

        /// <summary>
        /// Starts the first of two chained reads. IsBusy is cleared by one of the callbacks, either
        /// on success or on error.
        /// </summary>
        public void load()
        {
            this.IsBusy = true;

            this.ObraPres = null;

            BrickControlService.Begin(
                "ReadPresupuestoFinal", this.ReadPresupuestoFinalCallback, null, this.Obra, this.Presupuesto);

        } // load

        /// <summary>
        /// Runs on the UI thread and replaces LineasHojaFinal with the loaded lines. It only then
        /// requests the budget header, so both datasets are present when ReadPresupuestoCallback
        /// runs.
        /// </summary>
        private void ReadPresupuestoFinalCallback(
            object sender, Zalvovex.WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.LineasHojaFinal = clientEventArgs.LoadResult<BusinessContainer<PresupuestoFinal>>();

                        foreach (PresupuestoFinal l in this.LineasHojaFinal)
                        {
                            // Only a literal exactly equal to this text is translated; other
                            // literals are shown as stored.
                            if (l.FinLit == "Importe Presupuesto")
                            {
                                l.FinLit = Utility.Translator.Translate(l.FinLit);
                            }
                        }

                        BrickControlService.Begin(
                            "ReadPresupuesto", this.ReadPresupuestoCallback, null, this.Obra, this.Presupuesto);
                    }
                    else
                    {
                        // The error result is rethrown so the catch below handles it. A
                        // non-FaultException fails the cast, and that exception is caught in the
                        // same place.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar datos");
                }
            });
        } // ReadPresupuestoFinalCallback

        /// <summary>
        /// Second step of load. It rebinds the grid to the newly loaded lines and copies the stored
        /// tax fields from the budget header into the view model.
        /// </summary>
        private void ReadPresupuestoCallback(
            object sender, Zalvovex.WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.ObraPres = clientEventArgs.LoadResult<Presupuesto>();

                        if (this.ObraPres != null)
                        {
                            this.GridMgr.SetSource(typeof(PresupuestoFinal), this.LineasHojaFinal);
                            this.GridMgr.Refresh();

                            this.diccTotales.Add(1, this.LineasHojaFinal[0].FinTot);

                            string mask = this.getMaskDecimals();

                            this.Literal = this.ObraPres.FinIvaLit;
                            this.PorcentajeIva = this.ObraPres.FinIvaPor;
                            // With a single line, the tax base line is forced to 1; otherwise the
                            // stored line number is used.
                            this.Linea = (this.LineasHojaFinal.Count == 1 ? 1 : this.ObraPres.FinIvaLin);
                            // Each numeric value is set together with its formatted text. Total is
                            // not set here; only recalcularTotalPresupuesto sets it.
                            this.baseImponible = this.ObraPres.FinIvaBI;
                            this.BaseImponible = this.ObraPres.FinIvaBI.ToString(mask);
                            this.importe = this.ObraPres.FinIvaTot;
                            this.Importe = this.ObraPres.FinIvaTot.ToString(mask);
                            this.CodigoIva = this.ObraPres.FinIvaCod;

                            this.IsBusy = false;

                            if (this.EndLoad != null)
                            {
                                this.EndLoad.Invoke(this, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar datos");
                }
            });
        } // ReadPresupuestoCallback

        /// <summary>
        /// Takes a new tax type only if it is non-null and either none is held yet or its Codigo
        /// differs from the current one. A null or unchanged type therefore triggers no
        /// recalculation. CodigoIva is not changed here.
        /// </summary>
        public void loadIva(TipoIva iva)
        {
            try
            {
                if ((iva != null && this.Iva == null) ||
                    (iva != null && this.Iva != null && this.Iva.Codigo != iva.Codigo))
                {
                    this.Iva = iva;
                    this.PorcentajeIva = iva.Porcentaje;
                    this.SPorcentajeIva = this.PorcentajeIva.ToString(this.getMaskDecimals());
                    // The rate has changed, so line totals and then the tax amount are recomputed.
                    this.recalcularTotales();
                }
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error al cargar datos");
            }
        } // loadIva

        /// <summary>
        /// Does nothing, with no message, when either validity flag is false. Otherwise it copies
        /// the view model state into ObraPres and starts the two-step write. If ObraPres is null
        /// because no load has completed, the exception is reported through MsgException.
        /// </summary>
        public void save()
        {
            try
            {
                if (this.bIvaOK && this.bLineaOK)
                {
                    // The stored line count is the highest line number not marked for deletion.
                    this.ObraPres.FinNumL = this.getMaximoNumLinea();
                    this.ObraPres.FinIvaLit = this.Literal;
                    this.ObraPres.FinIvaPor = this.PorcentajeIva;
                    this.ObraPres.FinIvaCod = this.CodigoIva.Trim();
                    this.ObraPres.FinIvaLin = this.Linea;
                    this.ObraPres.FinIvaBI = this.baseImponible;
                    this.ObraPres.FinIvaTot = this.importe;

                    this.IsBusy = true;

                    BrickControlService.Begin(
                        "UpdatePresupuesto", this.UpdatePresupuestoCallback, null, this.ObraPres);
                }
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error al confirmar datos");
            }
        } // save

        /// <summary>
        /// Writes the lines only after the header update succeeds. IsBusy stays true between the
        /// two calls.
        /// </summary>
        private void UpdatePresupuestoCallback(
            object sender, Zalvovex.WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BrickControlService.Begin(
                            "WritePresupuestoFinal", this.WritePresupuestoFinalCallback, null, this.LineasHojaFinal);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al actualizar datos");
                }
            });
        } // UpdatePresupuestoCallback

        /// <summary>
        /// Last step of save. Only here is IsBusy cleared and EndSave raised on success.
        /// </summary>
        private void WritePresupuestoFinalCallback(
            object sender, Zalvovex.WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;

                        if (this.EndSave != null)
                        {
                            this.EndSave.Invoke(this, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al confirmar datos");
                }
            });
        } // WritePresupuestoFinalCallback

        public void initNuevaLinea(PresupuestoFinal pf)
        {
            try
            {
                int lineaAux = this.getMaximoNumLinea();

                pf.ObrCod = this.Obra;
                pf.TPreCod = this.Presupuesto;
                pf.FinLNum = lineaAux + 1;
                pf.FinTot = 0;

                // The zero entry lets other lines refer to the new line at once. The guard skips
                // the add when an entry with that number is still in the dictionary, for example
                // from a line marked for deletion.
                if (!this.diccTotales.ContainsKey(pf.FinLNum))
                {
                    this.diccTotales.Add(pf.FinLNum, 0);
                }
                pf.FinOpe = OPERACION_MANO_ALZADA;
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error al insertar una nueva línea");
            }
        } // initNuevaLinea

        /// <summary>
        /// Creates and numbers a line, then hands it to the grid manager.
        /// </summary>
        public void addNuevaLinea()
        {
            PresupuestoFinal pf = new PresupuestoFinal();

            this.initNuevaLinea(pf);

            this.GridMgr.Add(pf);
        } // addNuevaLinea

        /// <summary>
        /// Returns 0 when there are no lines or all are marked for deletion.
        /// </summary>
        private int getMaximoNumLinea()
        {
            int lineaAux = 0;
            
            foreach (PresupuestoFinal l in this.LineasHojaFinal)
            {
                lineaAux = ((l.FinLNum > lineaAux && (l.PersistenceState != PersistenceStateEnum.MarkedForDeletion)) ?
                    l.FinLNum : lineaAux);
            }
            
            return lineaAux;
        } // getMaximoNumLinea

        /// <summary>
        /// Line totals must be recomputed first, because the tax base is read from diccTotales.
        /// </summary>
        public void recalcularTotales()
        {
            this.recalcularTotalesLineas();
            this.recalcularTotalPresupuesto();
        } // recalcularTotales

        /// <summary>
        /// One pass in list order starting at index 1, so the first row's total is never
        /// recomputed. A line that refers to a row further down the list uses that row's previous
        /// total. A zero divisor in a quotient throws; the catch then stops the pass, leaving later
        /// lines unchanged.
        /// </summary>
        private void recalcularTotalesLineas()
        {
            try
            {
                for (int i = 1; i < this.LineasHojaFinal.Count; i++)
                {
                    PresupuestoFinal lineaAux = this.LineasHojaFinal[i];

                    // By operator precedence, manual-entry lines are processed even when marked
                    // for deletion. Other lines are processed only if they are live and their
                    // first operand has a total.
                    if ((!lineaAux.PersistenceState.Equals(PersistenceStateEnum.MarkedForDeletion) &&
                         this.diccTotales.ContainsKey(lineaAux.FinLin1)) ||
                        lineaAux.FinOpe == OPERACION_MANO_ALZADA)
                    {
                        switch (lineaAux.FinOpe)
                        {
                            case OPERACION_PORCENTAJE:
                                lineaAux.FinTot = this.diccTotales[lineaAux.FinLin1] *
                                                  (lineaAux.FinPor / 100);

                                break;

                            case OPERACION_SUMA:
                                // For the binary operations, a second operand with no known total
                                // gives 0.
                                if (this.diccTotales.ContainsKey(lineaAux.FinLin2))
                                {
                                    lineaAux.FinTot = this.diccTotales[lineaAux.FinLin1] +
                                                      this.diccTotales[lineaAux.FinLin2];
                                }
                                else
                                {
                                    lineaAux.FinTot = 0;
                                }

                                break;

                            case OPERACION_RESTA:
                                if (this.diccTotales.ContainsKey(lineaAux.FinLin2))
                                {
                                    lineaAux.FinTot = this.diccTotales[lineaAux.FinLin1] -
                                                      this.diccTotales[lineaAux.FinLin2];
                                }
                                else
                                {
                                    lineaAux.FinTot = 0;
                                }

                                break;

                            case OPERACION_PRODUCTO:
                                if (this.diccTotales.ContainsKey(lineaAux.FinLin2))
                                {
                                    lineaAux.FinTot = this.diccTotales[lineaAux.FinLin1] *
                                                      this.diccTotales[lineaAux.FinLin2];
                                }
                                else
                                {
                                    lineaAux.FinTot = 0;
                                }

                                break;

                            case OPERACION_COCIENTE:
                                if (this.diccTotales.ContainsKey(lineaAux.FinLin2))
                                {
                                    lineaAux.FinTot = this.diccTotales[lineaAux.FinLin1] /
                                                      this.diccTotales[lineaAux.FinLin2];
                                }
                                else
                                {
                                    lineaAux.FinTot = 0;
                                }

                                break;

                            case OPERACION_MANO_ALZADA:
                                // Keeps the typed value but rounds it to Precision using decimal's
                                // default to-even rounding. For example, 12.345 with precision 2
                                // becomes 12.34.
                                lineaAux.FinTot = Math.Round(lineaAux.FinTot, this.Precision);
                                break;

                            default:
                                // An unknown operation symbol yields 0.
                                lineaAux.FinTot = 0;
                                break;
                        }

                        // The indexer adds or overwrites, so later rows in this pass see the new
                        // total.
                        this.diccTotales[lineaAux.FinLNum] = lineaAux.FinTot;
                    }
                }
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error al recalcular totales de línea");
            }
        } // recalcularTotalesLineas

        /// <summary>
        /// Computes the tax from the total of line Linea. For example, a base of 1000 at 21% gives
        /// 210 tax and a total of 1210, formatted as "1,210.00" with precision 2 in a culture that
        /// uses those separators.
        /// </summary>
        public void recalcularTotalPresupuesto()
        {
            try
            {
                string mask = this.getMaskDecimals();

                // When the line is out of range, only the error text and flag change; the previous
                // base, amount and totals are kept. A line in range but missing from diccTotales
                // throws, is reported through MsgException, and leaves bLineaOK unchanged.
                if ((this.Linea >= 1) && (this.Linea <= this.getMaximoNumLinea()))
                {
                    this.baseImponible = this.diccTotales[this.Linea];
                    this.BaseImponible = this.baseImponible.ToString(mask);
                    this.importe = this.baseImponible * (this.PorcentajeIva/100);
                    this.Importe = this.importe.ToString(mask);
                    this.Total = (this.baseImponible + this.importe).ToString(mask);
                    this.ErrorLinea = string.Empty;
                    this.bLineaOK = true;
                }
                else
                {
                    this.ErrorLinea = Utility.Translator.Translate("Línea inexistente.");
                    this.bLineaOK = false;
                }
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error al recalcular totales");
            }
        } // recalcularTotalPresupuesto

        /// <summary>
        /// Resets the lines, totals and tax fields. Iva and ObraPres are not reset, so a later
        /// loadIva with the same code will not recalculate.
        /// </summary>
        public void clean()
        {
            this.LineasHojaFinal.Clear();
            this.diccTotales.Clear();
            this.Literal = string.Empty;
            this.baseImponible = 0;
            this.BaseImponible = string.Empty;
            this.importe = 0;
            this.Importe = string.Empty;
            this.Total = string.Empty;
            this.CodigoIva = string.Empty;
            this.PorcentajeIva = 0;
            this.SPorcentajeIva = string.Empty;
            this.Linea = 0;
            this.ErrorLinea = string.Empty;
        } // clean

        private bool puedoBorrarLinea(PresupuestoFinal pf)
        {
            bool puedoBorrar = true;
            if (this.Linea > 0)
            {
                foreach (PresupuestoFinal l in this.LineasHojaFinal)
                {
                    puedoBorrar = puedoBorrar &&
                                  (pf.FinLNum != 1 && l.FinLin1 != pf.FinLNum && l.FinLin2 != pf.FinLNum &&
                                   pf.FinLNum != this.Linea);
                }
            }
            
            return puedoBorrar;
        } // puedoBorrarLinea

        /// <summary>
        /// All or nothing: every selected line is checked before any is removed. A false return
        /// means nothing was deleted. After an exception the message is set and true is returned.
        /// </summary>
        public bool delete(BusinessContainer<PresupuestoFinal> pfs)
        {
            bool puedoBorrar = true;

            try
            {
                foreach (PresupuestoFinal p in pfs)
                {
                    puedoBorrar = puedoBorrar && this.puedoBorrarLinea(p);
                }

                if (puedoBorrar)
                {
                    foreach (PresupuestoFinal p in pfs)
                    {
                        if (p.FinLNum != 1)
                        {
                            this.LineasHojaFinal.Remove(p);

                            if (this.diccTotales.ContainsKey(p.FinLNum))
                            {
                                this.diccTotales.Remove(p.FinLNum);
                            }
                        }
                    }

                    // Totals are recomputed without the removed lines. Lines that referred to them
                    // get 0 or are skipped.
                    this.recalcularTotales();
                }
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error al borrar lineas");
            }
            
            return puedoBorrar;
        } // delete

        /// <summary>
        /// Builds a grouping mask with Precision zero digits after the point; for example,
        /// precision 2 gives "#,#0.00".
        /// </summary>
        private string getMaskDecimals()
        {
            return PREFIX_MASK_DECIMALS + new string('0', this.Precision);
        } // getMaskDecimals

        #endregion Methods

        /// <summary>
        /// Raised after both reads succeed and the view model holds the loaded values.
        /// </summary>
        public event EventHandler EndLoad;

        /// <summary>
        /// Raised after both the header update and the line write succeed.
        /// </summary>
        public event EventHandler EndSave;

        /// <summary>
        /// The column keys are property names of PresupuestoFinal, which the grid binds by name.
        /// </summary>
        public const string COL_LINEA = "FinLNum";

        public const string COL_LITERAL = "FinLit";

        public const string COL_OPERACION = "FinOpe";

        public const string COL_LINEA1 = "FinLin1";

        public const string COL_PORCENTAJE = "FinPor";

        public const string COL_LINEA2 = "FinLin2";

        public const string COL_TOTAL = "FinTot";

        /// <summary>
        /// These symbols are the values stored in FinOpe and the keys offered by the operation
        /// combo.
        /// </summary>
        public const string OPERACION_PORCENTAJE = "%";

        public const string OPERACION_RESTA = "-";

        public const string OPERACION_SUMA = "+";

        public const string OPERACION_PRODUCTO = "*";

        public const string OPERACION_COCIENTE = "/";

        /// <summary>
        /// Marks a line whose total is typed by hand instead of computed; it is also the default
        /// for new lines.
        /// </summary>
        public const string OPERACION_MANO_ALZADA = "|";

        private const string PREFIX_MASK_DECIMALS = "#,#0.";
    } // HojaFinalViewModel
}
