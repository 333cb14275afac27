/*
 * Drives the final sheet of a budget certification. The sheet is a grid of numbered lines whose
 * totals are chained by arithmetic operations, plus a VAT block computed from one chosen line and,
 * in invoicing mode, the certification invoice and its payment due dates. Loading is a chain of
 * asynchronous service calls whose callbacks post back to the UI thread and start the next call.
 * Edits go through recalcularTotales, which fills the shared line-total dictionary and the VAT
 * figures. Saving writes the header before the lines. Server-side date checks and the invoice's
 * paid, accounted and locked state decide which controls are enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    /// <summary>
    /// Callers must assign GridMgr and GrdMgrVencimientos before initGrid, initGridVencimientos,
    /// load or save run, because nothing in this class creates them. Every service callback
    /// re-posts its work through UiThread before it touches bound properties or grids, so all state
    /// changes happen on the UI thread.
    /// </summary>
    public class HojaFinalCertificacionViewModel : ViewModelBase
    {
        #region Delegates

        /// <summary>
        /// Signature of EndGenerarFacturacion. It carries the translated message built from the
        /// invoice-generation result. The string stays empty for result types the callback's switch
        /// does not list.
        /// </summary>
        public delegate void OnEndGenerarFacturacion(string value);

        #endregion

        #region Properties

        /// <summary>
        /// Maps each line number to its last computed total, and operations read Linea1 and Linea2
        /// from it. Load seeds key 1 from the first row, new lines add a zero entry,
        /// recalcularTotalesLineas overwrites entries, delete removes them and clean empties the
        /// map. A line number absent from this map counts as "not available" for sums, differences,
        /// products and quotients.
        /// </summary>
        private Dictionary<int, decimal> diccTotales;

        /// <summary>
        /// True only while the certification has an invoice: set on load when it is invoiced and
        /// after a successful invoice generation, cleared by clean and by invoice deletion.
        /// generarVencimientosDePago requests due dates only while this is true.
        /// </summary>
        private bool GenerarVencimientos;

        /// <summary>
        /// Set from outside this class. It is one of the preconditions checked by save and by
        /// generarFacturaCertificacion; when false, both return without contacting the server.
        /// </summary>
        public bool bIvaOK { get; set; }

        /// <summary>
        /// Starts true and is rewritten by recalcularTotalPresupuesto. It becomes false when the
        /// chosen VAT base line is outside 1 to the highest live line number, which blocks save and
        /// invoice generation until a valid line is picked.
        /// </summary>
        private bool bLineaOK = true;

        /// <summary>
        /// Set from outside this class. It is checked only in invoicing mode, by save and by
        /// generarFacturaCertificacion.
        /// </summary>
        public bool FormaPagoOk { get; set; }

        public GridManager GridMgr { get; set; }

        public GridManager GrdMgrVencimientos { get; set; }

        /// <summary>
        /// Bound to GridMgr. ReadHojaFinalCertificacionCallback replaces this instance with the
        /// server result, so the grid has to be bound again to the new container, which the header
        /// callback does.
        /// </summary>
        public BusinessContainer<HojaFinalCertificacion> LineasHojaFinal { get; set; }

        /// <summary>
        /// Due dates of the certification invoice, bound to GrdMgrVencimientos. Several paths swap
        /// in a whole new container (load, server-generated schedules, invoice creation, invoice
        /// deletion), and each swap is followed by SetSource and Refresh on that grid.
        /// </summary>
        public BusinessContainer<FacturaDeVentaVencimiento> LineasFacturaDeVentaVenc { get; private set; }

        /// <summary>
        /// Combo items for the due-date Tipo column, as id to description pairs.
        /// readTiposDocumentosCallback fills it, and only then builds the due-date grid, because
        /// initGridVencimientos passes this list to the combo column.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposDocumentos { get; set; }

        /// <summary>
        /// Property names of HojaFinalCertificacion used as grid column keys. COL_LINEA,
        /// COL_LITERAL and COL_TOTAL are also passed to OnPropertyChanged by this view model's own
        /// Linea, Literal and Total properties.
        /// </summary>
        public const string COL_LINEA = "Linea";
        public const string COL_LITERAL = "Literal";
        public const string COL_OPERACION = "Operacion";
        public const string COL_LINEA1 = "Linea1";
        public const string COL_PORCENTAJE = "Porcentaje";
        public const string COL_LINEA2 = "Linea2";
        public const string COL_TOTAL = "Total";

        /// <summary>
        /// Property names of FacturaDeVentaVencimiento used as column keys of the due-date grid.
        /// </summary>
        public const string VENC_NUMERO = "CodLinea";
        public const string VENC_IMPORTE = "ImpMOrigen";
        public const string VENC_FECHA = "FechaVencimiento";
        public const string VENC_TIPO = "IdTipoDocumento";
        public const string VENC_FECHA_PAGO = "FechaCobro";

        /// <summary>
        /// Operation codes stored in a line's Operacion and evaluated by recalcularTotalesLineas.
        /// The "|" code marks a total typed in by hand; its combo item shows a translated label
        /// instead of the symbol.
        /// </summary>
        public const string OPERACION_PORCENTAJE = "%";
        public const string OPERACION_RESTA = "-";
        public const string OPERACION_SUMA = "+";
        public const string OPERACION_PRODUCTO = "*";
        public const string OPERACION_COCIENTE = "/";
        public const string OPERACION_MANO_ALZADA = "|";

        public string Obra { get; set; }

        public string Presupuesto { get; set; }

        public int Certificacion { get; set; }

        /// <summary>
        /// Decimal places for line totals. It drives redondear, the Total column size and the
        /// display mask; a value of 2 yields the mask "#,#0.00".
        /// </summary>
        public int Precision { get; set; }

        public MedicionCertificacion MedicionCert { get; set; }

        /// <summary>
        /// Selects invoicing mode. It adds the document-type read on load, the payment method and
        /// due dates, stricter save validation, and different read-only rules in
        /// habilitarControles.
        /// </summary>
        public bool IsFacturacion { get; set; }

        /*Propiedades sobre el IVA*/
        private TipoIva iva = null;
        public TipoIva Iva
        {
            get { return iva; }
            set
            {
                iva = value;
                OnPropertyChanged("Iva");
            }
        }

        private String codigoIva = string.Empty;
        /// <summary>
        /// Taken from the header on load and written back trimmed on save.
        /// </summary>
        public String CodigoIva
        {
            get { return codigoIva; }
            set
            {
                codigoIva = value;
                OnPropertyChanged("CodigoIva");
            }
        }

        private decimal porcentajeIva = decimal.Zero;
        public decimal PorcentajeIva
        {
            get { return porcentajeIva; }
            set
            {
                porcentajeIva = value;
                OnPropertyChanged("PorcentajeIva");
            }
        }

        private String sPorcentajeIva = string.Empty;
        public String SPorcentajeIva
        {
            get { return sPorcentajeIva; }
            set
            {
                sPorcentajeIva = value;
                OnPropertyChanged("SPorcentajeIva");
            }
        }

        private int linea = 0;
        /// <summary>
        /// Number of the line whose total is the VAT base. It is 0 after clean, and on load it is
        /// forced to 1 when the sheet has a single row. recalcularTotalPresupuesto accepts it only
        /// within 1 to the highest non-deleted line number.
        /// </summary>
        public int Linea
        {
            get { return linea; }
            set
            {
                linea = value;
                OnPropertyChanged(COL_LINEA);
            }
        }

        private String errorLinea = string.Empty;
        public string ErrorLinea
        {
            get { return errorLinea; }
            set
            {
                errorLinea = value;
                OnPropertyChanged("ErrorLinea");
            }
        }

        private String literal = string.Empty;
        public string Literal
        {
            get { return literal; }
            set
            {
                literal = value;
                OnPropertyChanged(COL_LITERAL);
            }
        }

        /// <summary>
        /// Each VAT amount is kept twice: the decimal field feeds calculations and is saved into
        /// the header, while the string property holds the masked text shown on screen. Both are
        /// always written together.
        /// </summary>
        private decimal baseImponible;
        private String sBaseImponible = string.Empty;
        public string BaseImponible
        {
            get { return sBaseImponible; }
            set
            {
                sBaseImponible = value;
                OnPropertyChanged("BaseImponible");
            }
        }

        private decimal importe;
        private String sImporte;
        public string Importe
        {
            get { return sImporte; }
            set
            {
                sImporte = value;
                OnPropertyChanged("Importe");
            }
        }

        /// <summary>
        /// IsTotalLoaded gates due-date generation until a VAT total has been computed after the
        /// last clean. ImporteTotal is the unformatted base plus VAT that is sent to the server
        /// when schedules are generated.
        /// </summary>
        private bool IsTotalLoaded = false;
        private decimal ImporteTotal = decimal.Zero;

        private String sTotal = string.Empty;
        /// <summary>
        /// Assigning the formatted total also calls generarVencimientosDePago, so each VAT
        /// recalculation can trigger a new due-date request. That request is sent only when the
        /// three conditions in that method hold.
        /// </summary>
        public string Total
        {
            get { return sTotal; }
            set
            {
                sTotal = value;
                OnPropertyChanged(COL_TOTAL);

                generarVencimientosDePago();
            }
        }

        public bool IsFacturaOk { get; private set; }

        private DateTime certDeProyectoFecha = default(DateTime);
        /// <summary>
        /// Server validation runs only while CertDeProyectoFechaEnabled is true. Programmatic
        /// assignments during load or after save therefore never call the service; only edits made
        /// after the change command enables the field are checked.
        /// </summary>
        public DateTime CertDeProyectoFecha
        {
            get { return certDeProyectoFecha; }
            set
            {
                certDeProyectoFecha = value;
                OnPropertyChanged("CertDeProyectoFecha");

                if (CertDeProyectoFechaEnabled)
                {
                    validarNuevaFechaCertificacion();
                }
            }
        }

        private bool certDeProyectoFechaEnabled = false;
        public bool CertDeProyectoFechaEnabled
        {
            get { return certDeProyectoFechaEnabled; }
            set
            {
                certDeProyectoFechaEnabled = value;
                OnPropertyChanged("CertDeProyectoFechaEnabled");
            }
        }

        private bool certDeProyectoFechaChange = false;
        public bool CertDeProyectoFechaChange
        {
            get { return certDeProyectoFechaChange; }
            set
            {
                certDeProyectoFechaChange = value;
                OnPropertyChanged("CertDeProyectoFechaChange");
                OnPropertyChanged("ColorCertDeProyectoFechaChange");
            }
        }

        /// <summary>
        /// Link colour derived from the Change flag. The flag's setter raises change notifications
        /// for this property as well, because the getter has no notification of its own. The same
        /// pattern is used for the delete link and the invoice-date link below.
        /// </summary>
        public string ColorCertDeProyectoFechaChange
        {
            get
            {
                return CertDeProyectoFechaChange
                    ? Constants.COLOR_LINK_ENABLED
                    : Constants.COLOR_LINK_DISABLED;
            }
        }

        private bool existeFacturaDeCert = false;
        public bool ExisteFacturaDeCert
        {
            get { return existeFacturaDeCert; }
            set
            {
                existeFacturaDeCert = value;
                OnPropertyChanged("ExisteFacturaDeCert");
            }
        }

        private bool facturaDeCertDelete = false;
        public bool FacturaDeCertDelete
        {
            get { return facturaDeCertDelete; }
            set
            {
                facturaDeCertDelete = value;
                OnPropertyChanged("FacturaDeCertDelete");
                OnPropertyChanged("ColorFacturaDeCertDelete");
            }
        }

        public string ColorFacturaDeCertDelete
        {
            get
            {
                return FacturaDeCertDelete
                    ? Constants.COLOR_LINK_ENABLED
                    : Constants.COLOR_LINK_DISABLED;
            }
        }

        private String facturaDeCertSerie;
        public string FacturaDeCertSerie
        {
            get { return facturaDeCertSerie; }
            set
            {
                facturaDeCertSerie = value;
                OnPropertyChanged("FacturaDeCertSerie");
            }
        }

        private String facturaDeCertNro;
        public string FacturaDeCertNro
        {
            get { return facturaDeCertNro; }
            set
            {
                facturaDeCertNro = value;
                OnPropertyChanged("FacturaDeCertNro");
            }
        }

        private DateTime facturaDeCertFecha = default(DateTime);
        /// <summary>
        /// Like CertDeProyectoFecha, an assignment is sent for server validation only while editing
        /// is enabled. A date that passes validation then regenerates the due dates.
        /// </summary>
        public DateTime FacturaDeCertFecha
        {
            get { return facturaDeCertFecha; }
            set
            {
                facturaDeCertFecha = value;
                OnPropertyChanged("FacturaDeCertFecha");

                if (FacturaDeCertFechaEnabled)
                {
                    validarNuevaFechaFacturaDeCert();
                }
            }
        }

        private bool facturaDeCertFechaEnabled = false;
        public bool FacturaDeCertFechaEnabled
        {
            get { return facturaDeCertFechaEnabled; }
            set
            {
                facturaDeCertFechaEnabled = value;
                OnPropertyChanged("FacturaDeCertFechaEnabled");
            }
        }

        private bool facturaDeCertFechaChange = false;
        public bool FacturaDeCertFechaChange
        {
            get { return facturaDeCertFechaChange; }
            set
            {
                facturaDeCertFechaChange = value;
                OnPropertyChanged("FacturaDeCertFechaChange");
                OnPropertyChanged("ColorFacturaDeCertFechaChange");
            }
        }

        public string ColorFacturaDeCertFechaChange
        {
            get
            {
                return FacturaDeCertFechaChange
                    ? Constants.COLOR_LINK_ENABLED
                    : Constants.COLOR_LINK_DISABLED;
            }
        }

        private string formaDePago = null;
        /// <summary>
        /// Every assignment, including the one made during load and the one made by invoice
        /// deletion, calls generarVencimientosDePago. Load sets this before GenerarVencimientos and
        /// IsTotalLoaded are true, so that assignment sends no request.
        /// </summary>
        public string FormaDePago
        {
            get { return formaDePago; }
            set
            {
                formaDePago = value;
                OnPropertyChanged("FormaDePago");

                generarVencimientosDePago();
            }
        }

        private bool formaDePagoEnabled = false;
        public bool FormaDePagoEnabled
        {
            get { return formaDePagoEnabled; }
            set
            {
                formaDePagoEnabled = value;
                OnPropertyChanged("FormaDePagoEnabled");
            }
        }

        private bool addButtonEnabled;
        public bool AddButtonEnabled
        {
            get { return addButtonEnabled; }
            set
            {
                addButtonEnabled = value;
                OnPropertyChanged("AddButtonEnabled");
            }
        }

        private int selectedTabIndex = 0;
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                selectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");
            }
        }

        private DateTime fechaContabilizacion = default(DateTime);
        public DateTime FechaContabilizacion
        {
            get { return fechaContabilizacion; }
            set
            {
                fechaContabilizacion = value;
                OnPropertyChanged("FechaContabilizacion");
            }
        }

        private Visibility esVisibleFechaContabilizacion;
        public Visibility EsVisibleFechaContabilizacion
        {
            get { return esVisibleFechaContabilizacion; }
            set
            {
                esVisibleFechaContabilizacion = value;
                OnPropertyChanged("EsVisibleFechaContabilizacion");
            }
        }

        private bool modificarFacturaContabilizada = true;
        public bool ModificarFacturaContabilizada
        {
            get { return modificarFacturaContabilizada; }
            set
            {
                modificarFacturaContabilizada = value;
                OnPropertyChanged("ModificarFacturaContabilizada");
            }
        }

        /// <summary>
        /// Set from outside this class. Load reads it to decide whether the invoice lock controls
        /// become enabled.
        /// </summary>
        private bool usuarioTienePermisoEspecialBloqueo;
        public bool UsuarioTienePermisoEspecialBloqueo
        {
            get { return usuarioTienePermisoEspecialBloqueo; }
            set
            {
                usuarioTienePermisoEspecialBloqueo = value;
                OnPropertyChanged("UsuarioTienePermisoEspecialBloqueo");
            }
        }

        /// <summary>
        /// Only ever set to true when the user has the special lock permission. In the invoiced
        /// branch of load it is never set back to false for a user without that permission, so it
        /// keeps its previous value.
        /// </summary>
        private bool estaHabilitadoBloqueo;
        public bool EstaHabilitadoBloqueo
        {
            get { return estaHabilitadoBloqueo; }
            set
            {
                estaHabilitadoBloqueo = value;
                OnPropertyChanged("EstaHabilitadoBloqueo");
            }
        }

        private DateTime fechaBloqueo = default(DateTime);
        public DateTime FechaBloqueo
        {
            get { return fechaBloqueo; }
            set
            {
                fechaBloqueo = value;
                OnPropertyChanged("FechaBloqueo");
            }
        }

        private bool facturaEstaBloqueada = false;
        public bool FacturaEstaBloqueada
        {
            get { return facturaEstaBloqueada; }
            set
            {
                facturaEstaBloqueada = value;
                OnPropertyChanged("FacturaEstaBloqueada");
            }
        }

        private String empresaProyecto;
        public string EmpresaProyecto
        {
            get { return empresaProyecto; }
            set
            {
                empresaProyecto = value;
                OnPropertyChanged("EmpresaProyecto");
            }
        }

        private bool esFacturaNueva = false;
        public bool EsFacturaNueva
        {
            get { return esFacturaNueva; }
            set
            {
                esFacturaNueva = value;
                OnPropertyChanged("EsFacturaNueva");
            }
        }

        public event EventHandler EndLoad;

        public event EventHandler EndSave;

        public event EventHandler ConfirmarBorradoFact;

        public event OnEndGenerarFacturacion EndGenerarFacturacion;

        private readonly DelegateCommand<String> certDeProyectoFechaChange_ClickCommand;
        public DelegateCommand<String> CertDeProyectoFechaChange_ClickCommand { get { return certDeProyectoFechaChange_ClickCommand; } }

        private readonly DelegateCommand<String> facturaDeCertDelete_ClickCommand;
        public DelegateCommand<String> FacturaDeCertDelete_ClickCommand { get { return facturaDeCertDelete_ClickCommand; } }

        private readonly DelegateCommand<String> facturaDeCertFechaChange_ClickCommand;
        public DelegateCommand<String> FacturaDeCertFechaChange_ClickCommand { get { return facturaDeCertFechaChange_ClickCommand; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the line container and the totals map and wires the three link commands. Neither
        /// grid manager is created here.
        /// </summary>
        public HojaFinalCertificacionViewModel()
        {
            this.LineasHojaFinal = new BusinessContainer<HojaFinalCertificacion>();
            this.diccTotales = new Dictionary<int, decimal>();

            this.CodigoIva = string.Empty;
            this.certDeProyectoFechaChange_ClickCommand = new DelegateCommand<String>(DoCertDeProyectoFechaChange_ClickCommand);
            this.facturaDeCertDelete_ClickCommand = new DelegateCommand<String>(DoFacturaDeCertDelete_ClickCommand);
            this.facturaDeCertFechaChange_ClickCommand = new DelegateCommand<String>(DoFacturaDeCertFechaChange_ClickCommand);
        }

        #endregion

        #region Init Grid

        /// <summary>
        /// Prefix of the numeric display mask; getMaskDecimals appends one "0" per decimal of
        /// Precision.
        /// </summary>
        private const String PREFIX_MASK_DECIMALS = "#,#0.";

        /// <summary>
        /// Stores the keys every service call uses (work, budget, certification) and the precision,
        /// then builds the line grid on the UI thread. Any failure while configuring the grid is
        /// reported through MsgException instead of being thrown.
        /// </summary>
        public void initGrid(String obra, String presupuesto, int certificacion, int precision)
        {
            this.Obra = obra;
            this.Presupuesto = presupuesto;
            this.Certificacion = certificacion;
            this.Precision = precision;

            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Combo items for the Operacion column. The key is the code stored on the
                    // line, and the value is the text shown; only the hand-entered option uses a
                    // translated label.
                    ObservableCollection<KeyValuePair<Object, Object>> listOperaciones = new ObservableCollection<KeyValuePair<Object, Object>>
                          {
                            new KeyValuePair<Object, Object>(OPERACION_SUMA, OPERACION_SUMA)
                            ,new KeyValuePair<object,object>(OPERACION_RESTA,OPERACION_RESTA)
                            ,new KeyValuePair<object,object>(OPERACION_PRODUCTO,OPERACION_PRODUCTO)
                            ,new KeyValuePair<object,object>(OPERACION_COCIENTE,OPERACION_COCIENTE)
                            ,new KeyValuePair<Object,Object>(OPERACION_PORCENTAJE,OPERACION_PORCENTAJE)
                            ,new KeyValuePair<Object,Object>(OPERACION_MANO_ALZADA,Utility.Translator.Translate("Mano alzada"))
                          };

                    //Creamos el grid manager
                    this.GridMgr.ClearColumns();
                    this.GridMgr.Autosave = false;
                    this.GridMgr.AllowSorting = true;
                    this.GridMgr.AllowGroupBy = false;
                    this.GridMgr.AllowPagination = false;
                    this.GridMgr.UseAddRowFeature = false;
                    this.GridMgr.AllowCellEditing = true;
                    this.GridMgr.AllowRecordFilter = true;
                    this.GridMgr.UseAddRowFeature = false;
                    this.GridMgr.AllowAlternateRows = true;
                    this.GridMgr.ValidateData = true;

                    //Añadimos las columnas
                    this.GridMgr.addNumericColumn(COL_LINEA, string.Empty, string.Empty, "Línea", false, false, 3, 70);
                    this.GridMgr.addColumn(COL_LITERAL, string.Empty, string.Empty, COL_LITERAL, false, false, 40, 207);
                    this.GridMgr.addComboBoxColumn(COL_OPERACION, string.Empty, string.Empty, "Operación", listOperaciones, 99, TextAlignment.Left);
                    this.GridMgr.addNumericColumn(COL_LINEA1, string.Empty, string.Empty, "Línea 1", false, false, 7, 90);
                    this.GridMgr.addDecimalColumn(COL_PORCENTAJE, string.Empty, string.Empty, "%", false, false, false, 9, 6, 90);
                    this.GridMgr.addNumericColumn(COL_LINEA2, string.Empty, string.Empty, "Línea 2", false, false, 7, 90);
                    // The two size arguments always add up to 15, so higher precision takes digits
                    // away from the integer part. For example, precision 2 gives 13 and 2.
                    this.GridMgr.addDecimalColumn(COL_TOTAL, string.Empty, string.Empty, COL_TOTAL, false, false, false, 15 - precision, precision, 120);

                    // The container is emptied and bound before Start, and duplicate-key checking
                    // is switched off on it. Line numbers are assigned by initNuevaLinea rather
                    // than by the grid.
                    LineasHojaFinal.Clear();
                    GridMgr.SetSource(typeof(HojaFinalCertificacion), LineasHojaFinal);
                    LineasHojaFinal.CheckDuplicatedKeys = false;

                    this.GridMgr.Start();
                }
                catch (Exception)
                {
                    MsgException = Utility.Translator.Translate("Error al inicializar la grid");
                }
            });
        }

        /// <summary>
        /// Configures the due-date grid with read-only number, due date, amount and type columns
        /// and an editable payment date. It can run before or after the header callback: it keeps
        /// any due-date container that load has already set and binds it, and only creates an empty
        /// one when none exists yet.
        /// </summary>
        public void initGridVencimientos()
        {
            this.GrdMgrVencimientos.Autosave = false;
            this.GrdMgrVencimientos.AllowRecordFilter = true;
            this.GrdMgrVencimientos.AllowSumary = true;
            this.GrdMgrVencimientos.AllowSorting = true;
            this.GrdMgrVencimientos.AllowGroupBy = true;
            this.GrdMgrVencimientos.AllowDelete = false;
            this.GrdMgrVencimientos.UseAddRowFeature = false;

            this.GrdMgrVencimientos.AllowDelete = false;
            this.GrdMgrVencimientos.ClearColumns();

            this.GrdMgrVencimientos.addColumn(VENC_NUMERO, string.Empty, string.Empty, Utility.Translator.Translate("Número"), false, true, 3, 100);
            this.GrdMgrVencimientos.addDateColumn(VENC_FECHA, string.Empty, string.Empty, Utility.Translator.Translate("Vencimiento"), false, true, 100);
            this.GrdMgrVencimientos.addDecimalColumn(VENC_IMPORTE, string.Empty, string.Empty, Utility.Translator.Translate("Importe"),
                false, true, true, 13, 2, 150);
            this.GrdMgrVencimientos.addComboBoxColumn(VENC_TIPO, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), this.TiposDocumentos, 150, TextAlignment.Left);
            this.GrdMgrVencimientos.addDateColumn(VENC_FECHA_PAGO, string.Empty, string.Empty, Utility.Translator.Translate("Fecha de Cobro"), false, false, 100);

            this.GrdMgrVencimientos.Start();

            this.LineasFacturaDeVentaVenc = this.LineasFacturaDeVentaVenc ?? new BusinessContainer<FacturaDeVentaVencimiento>();
            this.GrdMgrVencimientos.SetSource(typeof(FacturaDeVentaVencimiento), LineasFacturaDeVentaVenc);

            GrdMgrVencimientos.Refresh();
        }

        private void GridMgr_AfterRowsDeleted(object sender, ObservableCollection<Row> e)
        {

        }

        #endregion Init Grid

        #region Load
        /// <summary>
        /// Resets all displayed state with clean, then starts the load chain: refresh totals, read
        /// lines, read header. In invoicing mode it also starts the independent document-type read,
        /// whose callback builds the due-date grid.
        /// </summary>
        public void load()
        {
            this.UiThread.BeginInvoke(() =>
            {
                this.IsBusy = true;

                this.MedicionCert = null;
                this.clean();

                // The server recalculates the stored totals first, and the lines are read only
                // after that call succeeds. This way the rows shown reflect the refreshed totals.
                BrickControlService.Begin("UpdateTotalesHojaFinalCertificacion", UpdateTotalesHojaFinalCertificacionCallback, null,
                this.Obra, this.Presupuesto, this.Certificacion, this.Precision);

                if (IsFacturacion)
                {
                    BrickControlService.Begin("ReadTiposDocumentosCartera", readTiposDocumentosCallback, null, "", 0);
                }
            });
        }

        /// <summary>
        /// Continues the load chain by reading the sheet lines. Whether the service returned a
        /// fault or another exception, control ends in the catch, which clears IsBusy and shows a
        /// translated message.
        /// </summary>
        private void UpdateTotalesHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BrickControlService.Begin("ReadHojaFinalCertificacion", ReadHojaFinalCertificacionCallback, null,
                        this.Obra, this.Presupuesto, this.Certificacion);
                    }
                    else
                    {
                        IsBusy = false;
                        throw ((System.ServiceModel.FaultException)clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al crear Medición de Certificación");
                }
            });
        }

        /// <summary>
        /// Replaces LineasHojaFinal with the server's lines and then reads the header. The grid is
        /// still bound to the old container until the header callback binds the new one.
        /// </summary>
        private void ReadHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        LineasHojaFinal = clientEventArgs.LoadResult<BusinessContainer<HojaFinalCertificacion>>();

                        foreach (var linea in LineasHojaFinal)
                        {
                            // The fixed certification-amount row arrives with an untranslated
                            // literal. It is translated for display and then marked unchanged, so
                            // the translation is not seen as an edit and is not saved back.
                            if (linea.Literal == "Importe Certificación")
                            {
                                linea.Literal = Utility.Translator.Translate(linea.Literal);
                                linea.setUnchanged();
                            }
                        }

                        // Duplicate-key checking is a setting of each container, so it is switched
                        // off again on the freshly loaded one.
                        LineasHojaFinal.CheckDuplicatedKeys = false;

                        BrickControlService.Begin("ReadMedicionCertificacionCabecera", ReadMedicionCertificacionCabeceraCallback, null, this.Obra, this.Presupuesto, this.Certificacion);
                    }
                    else
                    {
                        throw ((System.ServiceModel.FaultException)clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar datos");
                }
            });
        }

        /// <summary>
        /// Final step of the load chain: binds the lines, seeds the totals map, copies the VAT
        /// block, dates, payment method and invoice data from the header, and sets control states.
        /// It raises EndLoad only when the server returned a header. If the header is null, nothing
        /// in this callback clears IsBusy.
        /// </summary>
        private void ReadMedicionCertificacionCabeceraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        MedicionCert = clientEventArgs.LoadResult<MedicionCertificacion>();
                        
                        if (MedicionCert != null)
                        {
                            // Rebinding is needed here because LineasHojaFinal is a new instance
                            // since the previous callback. Key columns are then locked against
                            // editing.
                            GridMgr.SetSource(typeof(HojaFinalCertificacion), LineasHojaFinal);
                            GridMgr.AvoidEditingKeys = true;

                            GridMgr.Refresh();

                            diccTotales.Add(1, LineasHojaFinal[0].Total);

                            string maskDecimals = this.getMaskDecimals();

                            Literal = MedicionCert.IVA;
                            PorcentajeIva = MedicionCert.PorcentajeIVA;
                            Linea = LineasHojaFinal.Count == 1 ? 1 : MedicionCert.LineaIVA;
                            baseImponible = MedicionCert.ImporteIVABase;
                            BaseImponible = MedicionCert.ImporteIVABase.ToString(maskDecimals);
                            importe = MedicionCert.IVATotal;
                            Importe = MedicionCert.IVATotal.ToString(maskDecimals);

                            // CertDeProyectoFechaEnabled is false at this point (its default, or
                            // reset by the last save), so this assignment does not trigger server
                            // validation.
                            CertDeProyectoFecha = MedicionCert.Fecha;

                            FormaDePago = MedicionCert.FormaDePago;

                            ////Facturacion        
                            EmpresaProyecto = MedicionCert.EmpresaProyecto;

                            // An invoiced certification copies the invoice's series, number, date,
                            // accounting and lock dates, and due dates, and enables due-date
                            // regeneration. Otherwise every invoice field is reset to empty text,
                            // the null-date sentinel or an empty container.
                            if (MedicionCert.CertDeProyectoFacturada)
                            {
                                FacturaDeCertSerie = MedicionCert.FacturaDeCert.Serie;
                                FacturaDeCertNro = MedicionCert.FacturaDeCert.NroFactura.ToString();
                                FacturaDeCertFecha = MedicionCert.FacturaDeCert.Fecha;

                                FechaContabilizacion = MedicionCert.FechaContabilizacion;

                                FechaBloqueo = MedicionCert.FechaBloqueo;

                                LineasFacturaDeVentaVenc = MedicionCert.FacturaDeCert.Vencimientos;
                                GenerarVencimientos = true;

                                // For one specific database-owner code, compared without regard to
                                // case, locking is enabled only while the invoice has no
                                // accounting date and the user holds the special permission. For
                                // every other owner, the permission alone enables it.
                                if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                                {
                                    if (FechaContabilizacion != DateUtil.NullValueGenexus)
                                    {
                                        EstaHabilitadoBloqueo = false;
                                    }
                                    else
                                    {
                                        if (UsuarioTienePermisoEspecialBloqueo)
                                        {
                                            EstaHabilitadoBloqueo = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (UsuarioTienePermisoEspecialBloqueo)
                                    {
                                        EstaHabilitadoBloqueo = true;
                                    }
                                }

                                // The invoice counts as locked exactly when the header carries a
                                // real lock date rather than the null-date sentinel.
                                if (FechaBloqueo != DateUtil.NullValueGenexus)
                                {
                                    FacturaEstaBloqueada = true;
                                }
                                else
                                {
                                    FacturaEstaBloqueada = false;
                                }
                            }
                            else
                            {
                                GenerarVencimientos = false;
                                FacturaDeCertSerie = string.Empty;
                                FacturaDeCertNro = string.Empty;
                                FacturaDeCertFecha = DateUtil.NullValueGenexus;

                                FechaContabilizacion = DateUtil.NullValueGenexus;

                                FechaBloqueo = DateUtil.NullValueGenexus;

                                LineasFacturaDeVentaVenc = new BusinessContainer<FacturaDeVentaVencimiento>();

                                EstaHabilitadoBloqueo = false;

                                FacturaEstaBloqueada = false;
                            }

                            // The due-date grid exists only in invoicing mode, and it must be
                            // rebound because LineasFacturaDeVentaVenc was just replaced.
                            if (IsFacturacion)
                            {
                                GrdMgrVencimientos.SetSource(typeof(FacturaDeVentaVencimiento), LineasFacturaDeVentaVenc);
                                GrdMgrVencimientos.Refresh();
                            }

                            // Runs after all invoice fields are copied because it reads the
                            // header's invoiced and paid flags. The VAT code is assigned after it,
                            // and IsBusy is cleared just before EndLoad is raised.
                            habilitarControles();

                            CodigoIva = MedicionCert.IvaCodigo;

                            this.IsBusy = false;

                            if (this.EndLoad != null)
                            {
                                this.EndLoad(this, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        throw ((System.ServiceModel.FaultException)clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception exp)
                {
                    IsBusy = false;
                    InformException = exp;
                }
            });
        }

        /// <summary>
        /// Derives the enabled state of links and grids from the header. It needs MedicionCert, and
        /// FacturaDeCert whenever CertDeProyectoFacturada is true. The payment method can be chosen
        /// only while the header has none.
        /// </summary>
        private void habilitarControles()
        {
            ExisteFacturaDeCert = MedicionCert.CertDeProyectoFacturada;
            FormaDePagoEnabled = string.IsNullOrWhiteSpace(MedicionCert.FormaDePago);

            // For an invoice without any paid due date, both dates can be changed, and deletion is
            // also allowed if it is the project's last certification invoice. Once a due date is
            // paid, all three links are disabled. A certification with no invoice only allows
            // changing its own date.
            CertDeProyectoFechaChange = MedicionCert.CertDeProyectoFacturada ? !MedicionCert.FacturaDeCert.ExisteVencimientoPago : true;
            FacturaDeCertFechaChange = (MedicionCert.CertDeProyectoFacturada && !MedicionCert.FacturaDeCert.ExisteVencimientoPago);
            FacturaDeCertDelete = (MedicionCert.CertDeProyectoFacturada && !MedicionCert.FacturaDeCert.ExisteVencimientoPago &&
                MedicionCert.FacturaDeCert.UltimaFactCertDeProyecto);

            // In invoicing mode the line grid stays editable until a due date is paid. Outside
            // invoicing mode it becomes read-only as soon as an invoice exists, and the add button
            // follows the same rule.
            if (IsFacturacion)
            {
                this.GridMgr.IsReadOnly = MedicionCert.CertDeProyectoFacturada && MedicionCert.FacturaDeCert.ExisteVencimientoPago;
                AddButtonEnabled = !MedicionCert.CertDeProyectoFacturada || !MedicionCert.FacturaDeCert.ExisteVencimientoPago;
            }
            else
            {
                this.GridMgr.IsReadOnly = MedicionCert.CertDeProyectoFacturada;
                AddButtonEnabled = !MedicionCert.CertDeProyectoFacturada;
            }
        }

        /// <summary>
        /// Turns the server's document types into id to description combo items, then builds the
        /// due-date grid, which needs those items for its Tipo column.
        /// </summary>
        private void readTiposDocumentosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessContainer<TiposDocumentosCartera> results = clientEventArgs.ReturnValue as BusinessContainer<TiposDocumentosCartera>;
                        
                        TiposDocumentos = new ObservableCollection<KeyValuePair<object, object>>();

                        foreach (TiposDocumentosCartera tipoDoc in results)
                        {
                            TiposDocumentos.Add(new KeyValuePair<object, object>(tipoDoc.Id, tipoDoc.Descripcion));
                        }

                        this.initGridVencimientos();
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception exp)
                {
                    IsBusy = false;
                    InformException = exp;
                }
            });
        }

        /// <summary>
        /// Applies a VAT type picked in the view and recalculates. A null argument, or a type with
        /// the same code as the current one, changes nothing. After clean, Iva is null, so the
        /// first non-null type is always applied.
        /// </summary>
        public void loadIva(TipoIva iva)
        {
            try
            {
                // Because && binds tighter than ||, this reads as: new type is non-null and there
                // is no current type, or both are non-null and their codes differ.
                if (iva != null && this.Iva == null || iva != null && this.Iva != null && this.Iva.Codigo != iva.Codigo)
                {
                    this.Iva = iva;
                    this.PorcentajeIva = iva.Porcentaje;
                    this.SPorcentajeIva = this.PorcentajeIva.ToString(this.getMaskDecimals());

                    this.recalcularTotales();
                }
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al cargar datos");
            }
        }
        #endregion

        #region Save

        /// <summary>
        /// Copies the view's values into the header, starts the header update and shows the busy
        /// state. The lines are written later, by the header callback, only if the header update
        /// succeeds. If validation fails, the method simply returns without any message.
        /// </summary>
        public void save()
        {
            try
            {
                bool isPreValidated = false;

                if (IsFacturacion)
                {
                    // In invoicing mode, save also requires a valid payment method and no pending
                    // validation errors, such as a date the server rejected. Outside invoicing
                    // mode, only the VAT and VAT-line flags are checked.
                    isPreValidated = bIvaOK && bLineaOK && FormaPagoOk && !HasErrors;
                }
                else
                {
                    isPreValidated = bIvaOK && bLineaOK;
                }

                if (isPreValidated)
                {
                    // The highest live line number is stored in the header as its last line. Rows
                    // in the Deleted state do not count.
                    int maximoNumLinea = this.getMaximoNumLinea();

                    //Actualizamos la medición de certificación de cabecera
                    MedicionCert.UltimaLineaSubfile = maximoNumLinea;
                    MedicionCert.IVA = Literal;
                    MedicionCert.PorcentajeIVA = PorcentajeIva;
                    MedicionCert.IvaCodigo = CodigoIva.Trim();
                    MedicionCert.LineaIVA = Linea;
                    MedicionCert.ImporteIVABase = baseImponible;
                    MedicionCert.IVATotal = importe;
                    MedicionCert.Fecha = CertDeProyectoFecha;

                    //Facturacion
                    if (IsFacturacion)
                    {
                        MedicionCert.FormaDePago = FormaDePago;

                        if (MedicionCert.CertDeProyectoFacturada)
                        {
                            MedicionCert.FacturaDeCert.Fecha = FacturaDeCertFecha;
                            // The invoice total is base plus VAT, converted with the invoice's
                            // exchange rate. For example, base 1100 and VAT 231 give 1331, and at
                            // rate 1.1 the converted total is 1464.1.
                            MedicionCert.FacturaDeCert.ImpTotalMOrigen = MedicionCert.ImporteIVABase + MedicionCert.IVATotal;
                            MedicionCert.FacturaDeCert.ImpTotalMConver = MedicionCert.FacturaDeCert.ImpTotalMOrigen * MedicionCert.FacturaDeCert.ImpTipoCambio;

                            // Normaliza precio unitario y cantidad de la primera línea de detalle
                            if (MedicionCert.FacturaDeCert.Lineas != null && MedicionCert.FacturaDeCert.Lineas.Count > 0)
                            {
                                // The first detail line is rewritten as a single unit priced at
                                // the VAT base, so its base amount equals the certification's base
                                // amount both before and after conversion.
                                FacturaDeVentaLinea detFact = MedicionCert.FacturaDeCert.Lineas[0];
                                detFact.Cantidad = 1;
                                detFact.PrecioVentaMOrigen = MedicionCert.ImporteIVABase;
                                detFact.TipoIva = MedicionCert.IvaCodigo;
                                detFact.ImpBIMOrigen = detFact.Cantidad * detFact.PrecioVentaMOrigen;
                                detFact.ImpBIMConvertida = detFact.ImpBIMOrigen * MedicionCert.FacturaDeCert.ImpTipoCambio;
                            }

                            MedicionCert.FacturaDeCert.Vencimientos = LineasFacturaDeVentaVenc;
                        }

                        BrickControlService.Begin("UpdateMedCertCabFromFact", UpdateMedCertCabFromFact_Callback, null,
                        MedicionCert);
                    }
                    else
                    {
                        // Outside invoicing mode a different service operation is called, but the
                        // same callback handles the reply.
                        BrickControlService.Begin("UpdateMedicionCertificacionCabecera", UpdateMedCertCabFromFact_Callback, null,
                        MedicionCert);
                    }

                    this.IsBusy = true;
                }
            }
            catch (Exception exception)
            {
                InformException = exception;
            }
        }

        /// <summary>
        /// After the header is stored, this reapplies the view values to the header and marks all
        /// due dates as unchanged. It recomputes whether any due date is paid, refreshes control
        /// states, and then starts the line write.
        /// </summary>
        private void UpdateMedCertCabFromFact_Callback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (MedicionCert != null)
                        {
                            MedicionCert.Fecha = CertDeProyectoFecha;

                            MedicionCert.LineaIVA = Linea;
                            MedicionCert.IVA = Literal;
                            MedicionCert.PorcentajeIVA = PorcentajeIva;

                            if (IsFacturacion)
                            {
                                MedicionCert.FormaDePago = FormaDePago;

                                if (MedicionCert.CertDeProyectoFacturada)
                                {
                                    MedicionCert.FacturaDeCert.Fecha = FacturaDeCertFecha;

                                    if (LineasFacturaDeVentaVenc != null)
                                    {
                                        // Marking the due dates unchanged keeps them from being
                                        // sent again. The paid flag becomes true as soon as any
                                        // due date has a payment date after the null-date
                                        // sentinel, which in turn locks the invoice links in
                                        // habilitarControles.
                                        LineasFacturaDeVentaVenc.ToList().ForEach(venc => venc.PersistenceState = PersistenceStateEnum.Unchanged);
                                        MedicionCert.FacturaDeCert.ExisteVencimientoPago =
                                            LineasFacturaDeVentaVenc.FirstOrDefault(venc => venc.FechaCobro > DateUtil.NullValueGenexus) != null;

                                        GrdMgrVencimientos.clearAllRowSelectors();
                                    }
                                }
                            }

                            habilitarControles();
                        }

                        // The lines are written only after the header call succeeded. Any failure
                        // before this point skips the write and shows "Error al actualizar datos".
                        BrickControlService.Begin("WriteHojaFinalCertificacion", WriteHojaFinalCertificacionCallback, null,
                        LineasHojaFinal);
                    }
                    else
                    {
                        throw ((System.ServiceModel.FaultException)clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al actualizar datos");
                }
            });
        }

        /// <summary>
        /// Completes a save: marks every row unchanged and refreshes the grid. It closes the date
        /// and payment-method edit modes, clears IsBusy and raises EndSave.
        /// </summary>
        private void WriteHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        foreach (HojaFinalCertificacion row in LineasHojaFinal)
                        {
                            row.PersistenceState = PersistenceStateEnum.Unchanged;
                        }

                        this.GridMgr.Refresh();

                        // Turning the enabled flags off here means that later programmatic
                        // assignments to the two dates no longer trigger server validation.
                        CertDeProyectoFechaEnabled = false;
                        FacturaDeCertFechaEnabled = false;
                        FormaDePagoEnabled = false;

                        this.IsBusy = false;

                        if (this.EndSave != null)
                        {
                            this.EndSave(this, new EventArgs());
                        }
                    }
                    else
                    {
                        throw ((System.ServiceModel.FaultException)clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al confirmar datos");
                }
            });
        }

        #endregion Save

        #region Lineas

        public void initNuevaLinea(HojaFinalCertificacion hf)
        {
            try
            {
                int maximoNumLinea = this.getMaximoNumLinea();

                hf.Obra = this.Obra;
                hf.Presupuesto = this.Presupuesto;
                hf.Certificacion = this.Certificacion;
                hf.Linea = maximoNumLinea + 1;
                hf.Total = decimal.Zero;

                // A new line's number starts at zero in the totals map so that other lines can
                // reference it immediately. An existing entry is left as it is.
                if (!diccTotales.ContainsKey(hf.Linea))
                {
                    diccTotales.Add(hf.Linea, decimal.Zero);
                }

                hf.Operacion = OPERACION_MANO_ALZADA;
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al insertar una nueva línea");
            }
        }

        /// <summary>
        /// Creates the row, numbers it and hands it to the grid manager. The number is computed
        /// before the row is added, so the new row does not take part in its own calculation.
        /// </summary>
        public void addNuevaLinea()
        {
            HojaFinalCertificacion nuevaLinea = new HojaFinalCertificacion();
            this.initNuevaLinea(nuevaLinea);
            this.GridMgr.Add(nuevaLinea);
        }

        private int getMaximoNumLinea()
        {
            int maximo = 0;

            foreach (HojaFinalCertificacion hf in LineasHojaFinal)
            {
                if (hf.Linea > maximo && hf.PersistenceState != PersistenceStateEnum.Deleted)
                {
                    maximo = hf.Linea;
                }
            }

            return maximo;
        }

        /// <summary>
        /// Order matters: line totals must be refreshed before the VAT block reads its base line
        /// from the totals map.
        /// </summary>
        public void recalcularTotales()
        {
            this.recalcularTotalesLineas();
            this.recalcularTotalPresupuesto();
        }

        /// <summary>
        /// Evaluates the rows in list order, starting at index 1, and stores each result in the
        /// totals map so that later rows can use it. Row 0 is the certification amount and keeps
        /// the total seeded at load. Any exception stops the pass where it occurred and is shown
        /// through MsgException.
        /// </summary>
        private void recalcularTotalesLineas()
        {
            try
            {
                for (int i = 1; i < LineasHojaFinal.Count; i++)
                {
                    HojaFinalCertificacion hf = LineasHojaFinal[i];

                    // A row is recomputed when it is not deleted and its Linea1 has a known total,
                    // or always when it is hand-entered. A row whose Linea1 is unknown keeps its
                    // old total and is not written to the map.
                    if (hf.PersistenceState != PersistenceStateEnum.Deleted && diccTotales.ContainsKey(hf.Linea1) || hf.Operacion == OPERACION_MANO_ALZADA)
                    {
                        bool existeLinea2 = diccTotales.ContainsKey(hf.Linea2);

                        switch (hf.Operacion)
                        {
                            case OPERACION_PORCENTAJE:
                                hf.Total = redondear(diccTotales[hf.Linea1] * (hf.Porcentaje / 100m));
                                break;
                            case OPERACION_SUMA:
                                hf.Total = existeLinea2 ? redondear(diccTotales[hf.Linea1] + diccTotales[hf.Linea2]) : decimal.Zero;
                                break;
                            case OPERACION_RESTA:
                                hf.Total = existeLinea2 ? redondear(diccTotales[hf.Linea1] - diccTotales[hf.Linea2]) : decimal.Zero;
                                break;
                            case OPERACION_PRODUCTO:
                                hf.Total = existeLinea2 ? redondear(diccTotales[hf.Linea1] * diccTotales[hf.Linea2]) : decimal.Zero;
                                break;
                            case OPERACION_COCIENTE:
                                // A Linea2 total of zero makes this division throw, which ends the
                                // pass through the catch and its "Error al recalcular totales de
                                // línea" message.
                                hf.Total = existeLinea2 ? redondear(diccTotales[hf.Linea1] / diccTotales[hf.Linea2]) : decimal.Zero;
                                break;
                            case OPERACION_MANO_ALZADA:
                                // A hand-entered total is kept but rounded to the current
                                // precision.
                                hf.Total = redondear(hf.Total);
                                break;
                            default:
                                hf.Total = decimal.Zero;
                                break;
                        }

                        // Uses the indexer, so a line missing from the map is added here as well
                        // as updated.
                        diccTotales[hf.Linea] = hf.Total;
                    }
                }
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al recalcular totales de línea");
            }
        }

        /// <summary>
        /// Rounds to Precision decimals with midpoint values away from zero. For example, 12.345
        /// becomes 12.35 at precision 2.
        /// </summary>
        private decimal redondear(decimal valor)
        {
            return MathExt.Round(valor, this.Precision, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
        }

        public void recalcularTotalPresupuesto()
        {
            try
            {
                string maskDecimals = this.getMaskDecimals();

                // The upper bound is the highest live line number. A number inside the range that
                // has no entry in the totals map throws here, and the catch reports it.
                if (Linea >= 1 && Linea <= this.getMaximoNumLinea())
                {
                    baseImponible = MathExt.Round(diccTotales[Linea], 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                    BaseImponible = baseImponible.ToString(maskDecimals);
                    importe = MathExt.Round(baseImponible * (PorcentajeIva / 100m), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                    Importe = importe.ToString(maskDecimals);
                    ImporteTotal = baseImponible + importe;
                    // Total is assigned before IsTotalLoaded becomes true. So the first
                    // calculation after clean sends no due-date request from the Total setter,
                    // while later calculations can, when the other conditions hold.
                    Total = MathExt.Round(baseImponible + importe, 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero).ToString(maskDecimals);
                    IsTotalLoaded = true;
                    ErrorLinea = string.Empty;
                    bLineaOK = true;
                }
                else
                {
                    ErrorLinea = Utility.Translator.Translate("Línea inexistente.");
                    bLineaOK = false;
                }
            }
            catch (Exception exp)
            {
                MsgException = Utility.Translator.Translate("Error al recalcular totales:") + exp.Message;
            }
        }

        /// <summary>
        /// Resets lines, totals map, VAT block and flags before a load. Setting Total here also
        /// passes through generarVencimientosDePago, but GenerarVencimientos and IsTotalLoaded are
        /// already false at that point, so no request is sent.
        /// </summary>
        public void clean()
        {
            LineasHojaFinal.Clear();
            diccTotales.Clear();
            Iva = null;
            Literal = string.Empty;
            baseImponible = decimal.Zero;
            BaseImponible = string.Empty;
            importe = decimal.Zero;
            Importe = string.Empty;
            CodigoIva = string.Empty;
            PorcentajeIva = decimal.Zero;
            SPorcentajeIva = string.Empty;
            Linea = 0;
            ErrorLinea = string.Empty;
            GenerarVencimientos = false;
            IsTotalLoaded = false;
            Total = string.Empty;
        }

        private bool puedoBorrarLinea(HojaFinalCertificacion hf)
        {
            bool puedoBorrar = true;

            if (Linea > 0)
            {
                foreach (HojaFinalCertificacion otra in LineasHojaFinal)
                {
                    // The flag is combined over every row, so a single referencing row is enough
                    // to make the result false.
                    puedoBorrar = puedoBorrar && hf.Linea != 1 && otra.Linea1 != hf.Linea && otra.Linea2 != hf.Linea && hf.Linea != Linea;
                }
            }

            return puedoBorrar;
        }

        /// <summary>
        /// Deletion is all-or-nothing: if any selected row fails puedoBorrarLinea, none are removed
        /// and false is returned. Otherwise the rows are removed from the container and the map,
        /// and totals are recalculated.
        /// </summary>
        public bool delete(BusinessContainer<HojaFinalCertificacion> hfs)
        {
            bool puedoBorrar = true;

            try
            {
                foreach (HojaFinalCertificacion hf in hfs)
                {
                    puedoBorrar = puedoBorrar && this.puedoBorrarLinea(hf);
                }

                if (puedoBorrar)
                {
                    foreach (HojaFinalCertificacion hf in hfs)
                    {
                        if (hf.Linea != 1)
                        {
                            LineasHojaFinal.Remove(hf);
                            LineasHojaFinal.CheckDuplicatedKeys = false;

                            if (diccTotales.ContainsKey(hf.Linea))
                            {
                                diccTotales.Remove(hf.Linea);
                            }
                        }
                    }

                    this.recalcularTotales();
                }
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al borrar lineas");
            }

            return puedoBorrar;
        }

        /// <summary>
        /// Builds the display mask, for example "#,#0.00" for precision 2. With that mask, 1331 is
        /// shown as 1,331.00 under a culture that uses comma grouping.
        /// </summary>
        private string getMaskDecimals()
        {
            return PREFIX_MASK_DECIMALS + new string('0', this.Precision);
        }

        #endregion Lineas

        #region Generar Factura de Certificación
        /// <summary>
        /// Requests the certification invoice from the server under the same conditions as an
        /// invoicing-mode save. When they are not met, it returns silently.
        /// </summary>
        public void generarFacturaCertificacion()
        {
            try
            {
                if (bIvaOK && bLineaOK && FormaPagoOk && !HasErrors)
                {
                    BrickControlService.Begin("GenerarFacturacionCertificacion", generarFacturaCertCallback, null, Obra, Presupuesto, Certificacion);
                    this.IsBusy = true;
                }
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al generar Factura de Certificacón");
            }
        }

        /// <summary>
        /// Maps the server's result type to a translated message, updates invoice state on success,
        /// and always passes the message to EndGenerarFacturacion unless the service returned an
        /// exception. IsBusy is cleared first, so it is released on every path.
        /// </summary>
        private void generarFacturaCertCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                string retorno = string.Empty;
                IsFacturaOk = false;
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        ResultadoOperacion resOp = clientEventArgs.LoadResult<ResultadoOperacion>();
                        switch (resOp.Tipo)
                        {
                            case ResultadoOperacion.TipoResultado.FALTA_CLIENTE:
                                retorno = Utility.Translator.Translate("Para generar la factura debe asociar un Cliente al Proyecto");
                                break;
                            case ResultadoOperacion.TipoResultado.FACTURADO:
                                retorno = Utility.Translator.Translate("Facturación realizada con éxito");
                                IsFacturaOk = true;
                                // On success the new invoice replaces the header's invoice. Its
                                // series, number, date, lock state and due dates are then shown,
                                // and due-date regeneration is enabled.
                                MedicionCert.FacturaDeCert = resOp.ResultData as FacturaDeVenta;

                                if (MedicionCert.CertDeProyectoFacturada)
                                {
                                    FacturaDeCertSerie = MedicionCert.FacturaDeCert.Serie;
                                    FacturaDeCertNro = MedicionCert.FacturaDeCert.NroFactura.ToString();
                                    FacturaDeCertFecha = MedicionCert.FacturaDeCert.Fecha;

                                    EsFacturaNueva = true;

                                    // This only ever sets the locked flag to true. An invoice
                                    // without a lock date leaves the flag as it was.
                                    if (MedicionCert.FacturaDeCert.FechaBloqueo != DateUtil.NullValueGenexus)
                                    {
                                        FacturaEstaBloqueada = true;
                                    }

                                    LineasFacturaDeVentaVenc = MedicionCert.FacturaDeCert.Vencimientos;

                                    GrdMgrVencimientos.SetSource(typeof(FacturaDeVentaVencimiento), LineasFacturaDeVentaVenc);
                                    GrdMgrVencimientos.Refresh();

                                    GenerarVencimientos = true;
                                }

                                habilitarControles();

                                break;
                            case ResultadoOperacion.TipoResultado.IMPORTE_CERO:
                                retorno = Utility.Translator.Translate("La Certificación tiene importe 0 por lo tanto no se puede facturar");
                                break;
                            case ResultadoOperacion.TipoResultado.NO_EXISTE_TIPO_CAMBIO:
                                // Element 0 is the invoice currency, element 1 the base currency
                                // and element 2 the invoice date as text. Those details are added
                                // only when more than two elements are present.
                                retorno = Utility.Translator.Translate("No existe Tipo de Cambio válido para aplicar. \nLa factura no se generará");

                                if (resOp.Resultado.Count > 2)
                                {
                                    // When the date text does not parse under the current culture,
                                    // element 3 is used as a culture name to parse it again.
                                    DateTime dte = DateTime.MinValue;

                                    retorno += "\n\n";
                                    retorno += Utility.Translator.Translate("Moneda Factura") + ": " + resOp.Resultado[0] + "\n";
                                    retorno += Utility.Translator.Translate("Moneda Base") + ": " + resOp.Resultado[1] + "\n";

                                    //Si no puede parsearla la fecha, seguramente sea en español y le formateamos la cultura en español
                                    if (!DateTime.TryParse(resOp.Resultado[2], out dte))
                                    {
                                        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(resOp.Resultado[3]);
                                        dte = DateTime.Parse(resOp.Resultado[2], culture);
                                    }
                                    else
                                    {
                                        dte = Convert.ToDateTime(resOp.Resultado[2]);
                                    }

                                    retorno += Utility.Translator.Translate("Fecha Factura") + ": " + dte.ToShortDateString() + "\n";
                                }
                                break;
                            case ResultadoOperacion.TipoResultado.FALTA_FORMAPAGO:
                                // Clearing the payment method and enabling its selector lets the
                                // user pick one for the next attempt. The assignment also passes
                                // through generarVencimientosDePago.
                                this.FormaDePago = string.Empty;
                                this.FormaDePagoEnabled = true;

                                retorno = Utility.Translator.Translate("La Factura no se ha generado. Debe asociar una Forma de Pago al Proyecto");
                                break;
                            case ResultadoOperacion.TipoResultado.PREVIA_VERIFICADA:
                                // The message text itself comes from the server and is only
                                // translated here.
                                retorno = Utility.Translator.Translate(resOp.Resultado[0]);
                                break;
                        }

                        if (EndGenerarFacturacion != null)
                        {
                            EndGenerarFacturacion(retorno);
                        }
                    }
                    else
                    {
                        Exception srvExs = (Exception)clientEventArgs.ReturnValue;
                        this.InformException = srvExs;
                    }
                }
                catch (FormatException)
                {
                    // A date that still fails to parse ends up here, and the message built up to
                    // that point is delivered without the date line.
                    if (EndGenerarFacturacion != null)
                    {
                        EndGenerarFacturacion(retorno);
                    }
                }
                catch (Exception exp)
                {
                    InformException = exp;
                }
            });
        }
        #endregion Generar Factura de Certificación

        #region Botones

        /// <summary>
        /// Only unlocks the field. The server check runs on the next assignment to
        /// CertDeProyectoFecha.
        /// </summary>
        private void DoCertDeProyectoFechaChange_ClickCommand(String s)
        {
            CertDeProyectoFechaEnabled = true;
        }

        /// <summary>
        /// Sends the new certification date to the server for checking and shows the busy state
        /// until the reply arrives.
        /// </summary>
        private void validarNuevaFechaCertificacion()
        {
            try
            {
                BrickControlService.Begin("ValidarNuevaFechaCertificacion", validarNuevaFechaCertificacion_Callback, null, Obra, Presupuesto, Certificacion, CertDeProyectoFecha);
                this.IsBusy = true;
            }
            catch (Exception exp)
            {
                InformException = exp;
            }
        }

        private void validarNuevaFechaCertificacion_Callback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        bool isOk = clientEventArgs.LoadResult<bool>();
                        if (isOk)
                        {
                            // Error code 1 on the property is added or removed according to the
                            // server's answer. A pending error counts in HasErrors, which blocks
                            // invoicing-mode save and invoice generation.
                            RemoveErrorAndNotify("CertDeProyectoFecha", 1);
                        }
                        else
                        {
                            AddErrorAndNotify("CertDeProyectoFecha", new ValidationErrorInfo
                            {
                                ErrorCode = 1,
                                ErrorMessage = Utility.Translator.Translate("La fecha introducida no es válida")
                            });
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception exp)
                {
                    InformException = exp;
                }
            });
        }

        /// <summary>
        /// Only raises ConfirmarBorradoFact, with null event arguments. The deletion request itself
        /// is sent by borrarFacturaDeCert.
        /// </summary>
        private void DoFacturaDeCertDelete_ClickCommand(String s)
        {
            try
            {
                if (this.ConfirmarBorradoFact != null)
                {
                    this.ConfirmarBorradoFact(this, null);
                }
            }
            catch (Exception exp)
            {
                InformException = exp;
            }
        }

        /// <summary>
        /// Asks the server to delete the certification's invoice and shows the busy state until the
        /// reply arrives.
        /// </summary>
        public void borrarFacturaDeCert()
        {
            try
            {
                BrickControlService.Begin("DeleteFactCertDeProyecto", deleteFacCertDeProyecto_Callback, null, Obra, Presupuesto, Certificacion);
                this.IsBusy = true;
            }
            catch (Exception exp)
            {
                InformException = exp;
            }
        }

        /// <summary>
        /// On success, drops the invoice from the header and clears the invoice fields and
        /// accounting date. It restores the payment method, goes back to the first tab, recomputes
        /// control states and binds an empty due-date list. A failed business result is turned into
        /// an exception with its messages.
        /// </summary>
        private void deleteFacCertDeProyecto_Callback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult businessResult = clientEventArgs.LoadResult<BusinessResult>();

                        if (businessResult.IsSuccess)
                        {
                            MedicionCert.FacturaDeCert = null;
                            GenerarVencimientos = false;
                            FacturaDeCertSerie = string.Empty;
                            FacturaDeCertNro = string.Empty;
                            FacturaDeCertFecha = DateUtil.NullValueGenexus;

                            FechaContabilizacion = DateUtil.NullValueGenexus;

                            // The server may return the project's payment method in Other, and it
                            // is written to both the header and the view. Any other value clears
                            // both.
                            if (businessResult.Other is string)
                            {
                                MedicionCert.FormaDePago = FormaDePago = businessResult.Other as string;
                            }
                            else
                            {
                                MedicionCert.FormaDePago = FormaDePago = string.Empty;
                            }

                            SelectedTabIndex = 0;

                            habilitarControles();

                            LineasFacturaDeVentaVenc = new BusinessContainer<FacturaDeVentaVencimiento>();

                            GrdMgrVencimientos.SetSource(typeof(FacturaDeVentaVencimiento), LineasFacturaDeVentaVenc);
                            GrdMgrVencimientos.Refresh();
                        }
                        else
                        {
                            throw new Exception(businessResult.getMessageErrors());
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception exp)
                {
                    InformException = exp;
                }
            });
        }

        /// <summary>
        /// Decides whether the invoice date can be edited. For one specific database-owner code,
        /// compared without regard to case, the date stays locked once accounted or locked, or when
        /// it falls in a month before the current UTC month. For every other owner, only a lock
        /// date prevents editing.
        /// </summary>
        private void DoFacturaDeCertFechaChange_ClickCommand(String s)
        {
            if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
            {
                if (FechaContabilizacion != DateUtil.NullValueGenexus || FechaBloqueo != DateUtil.NullValueGenexus)
                {
                    FacturaDeCertFechaEnabled = false;
                }
                else
                {
                    // The first day of the current UTC month is the cutoff: an invoice dated on or
                    // after it can be edited, while one dated in an earlier month cannot.
                    DateTime primerDiadeMes = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);
                    if (FacturaDeCertFecha < primerDiadeMes)
                    {
                        FacturaDeCertFechaEnabled = false;
                    }
                    else
                    {
                        FacturaDeCertFechaEnabled = true;
                    }
                }
            }
            else
            {
                if (FechaBloqueo != DateUtil.NullValueGenexus)
                {
                    FacturaDeCertFechaEnabled = false;
                }
                else
                {
                    FacturaDeCertFechaEnabled = true;
                }
            }
        }

        /// <summary>
        /// Sends the new invoice date to the server for checking and shows the busy state until the
        /// reply arrives.
        /// </summary>
        private void validarNuevaFechaFacturaDeCert()
        {
            try
            {
                BrickControlService.Begin("ValidarNuevaFechaFactDeCertDeProyecto", validarNuevaFechaFactDeCertDeProyecto_Callback, null,
                    Obra, Presupuesto, Certificacion, FacturaDeCertFecha);
                this.IsBusy = true;
            }
            catch (Exception exp)
            {
                InformException = exp;
            }
        }

        private void validarNuevaFechaFactDeCertDeProyecto_Callback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        bool isOk = clientEventArgs.LoadResult<bool>();
                        if (isOk)
                        {
                            RemoveErrorAndNotify("FacturaDeCertFecha", 1);
                            // An accepted invoice date clears error code 1 and immediately asks
                            // for new due dates, because the schedule is computed from the invoice
                            // date.
                            generarVencimientosDePago();
                        }
                        else
                        {
                            AddErrorAndNotify("FacturaDeCertFecha", new ValidationErrorInfo
                            {
                                ErrorCode = 1,
                                ErrorMessage = Utility.Translator.Translate("La fecha introducida no es válida")
                            });
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception exp)
                {
                    InformException = exp;
                }
            });
        }

        /// <summary>
        /// True when the row selected in the due-date grid has a payment date after the null-date
        /// sentinel. False when nothing is selected.
        /// </summary>
        public bool existeVencimientoPagoEnLinea()
        {
            FacturaDeVentaVencimiento vctoActual = GrdMgrVencimientos.GetSelectedObject() as FacturaDeVentaVencimiento;

            return vctoActual != null && vctoActual.FechaCobro > DateUtil.NullValueGenexus;
        }

        /// <summary>
        /// Compares the header's stored values with the view's date, invoice date, payment method,
        /// VAT line, VAT literal and VAT percentage, and also asks both grid managers whether their
        /// rows changed. Without a loaded header, only the grids are consulted.
        /// </summary>
        public bool hasDataChanged()
        {
            bool hasDataChanged = false;

            if (MedicionCert != null)
            {
                hasDataChanged =
                     MedicionCert.Fecha != CertDeProyectoFecha
                    ||
                    (MedicionCert.CertDeProyectoFacturada && MedicionCert.FacturaDeCert.Fecha != FacturaDeCertFecha)
                    ||
                       (MedicionCert.FormaDePago != FormaDePago
                       || MedicionCert.LineaIVA != linea
                       || MedicionCert.IVA != Literal)
                    || MedicionCert.PorcentajeIVA != PorcentajeIva;
            }

            return hasDataChanged || this.GridMgr.HasDataChanged || this.GrdMgrVencimientos.HasDataChanged;
        }

        /// <summary>
        /// Requests a due-date schedule built from the invoice date, the payment method and the
        /// unformatted total. All three of these must hold: invoicing mode, an existing invoice,
        /// and a VAT total computed since the last clean.
        /// </summary>
        private void generarVencimientosDePago()
        {
            try
            {
                if (IsFacturacion && GenerarVencimientos && IsTotalLoaded)
                {
                    BrickControlService.Begin("GenerarVencimientosFacturaCert", generarVencimientosFacturaVentaCallback, null,
                        Obra, Presupuesto, Certificacion, FacturaDeCertFecha, FormaDePago, ImporteTotal);
                    this.IsBusy = true;
                }
            }
            catch (Exception exp)
            {
                InformException = exp;
            }
        }

        /// <summary>
        /// The server's schedule replaces the whole due-date container, which is then rebound to
        /// its grid.
        /// </summary>
        private void generarVencimientosFacturaVentaCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        LineasFacturaDeVentaVenc = clientEventArgs.ReturnValue as BusinessContainer<FacturaDeVentaVencimiento>;

                        GrdMgrVencimientos.SetSource(typeof(FacturaDeVentaVencimiento), LineasFacturaDeVentaVenc);
                        GrdMgrVencimientos.Refresh();
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception exp)
                {
                    InformException = exp;
                }
            });
        }

        /// <summary>
        /// Sends the company, work, certification and lock date to lock the invoice. Without a
        /// project company nothing is sent and no message is shown.
        /// </summary>
        public void bloquearFacturaDeVenta()
        {
            try
            {
                if (!string.IsNullOrEmpty(EmpresaProyecto))
                {
                    BrickControlService.Begin("BloquearFacturaDeVenta", bloquearFacturaDeVentaCallback, null,
                        EmpresaProyecto, Obra, Certificacion, FechaBloqueo);
                    this.IsBusy = true;
                }
            }
            catch (Exception exp)
            {
                InformException = exp;
            }
        }

        /// <summary>
        /// Any reply that is not an exception marks the invoice as locked.
        /// </summary>
        private void bloquearFacturaDeVentaCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }

                    FacturaEstaBloqueada = true;
                }
                catch (Exception exp)
                {
                    IsBusy = false;
                    InformException = exp;
                }
            });
        }

        /// <summary>
        /// Mirror of bloquearFacturaDeVenta for unlocking, with the same arguments and the same
        /// silent skip when the project company is empty.
        /// </summary>
        public void desbloquearFacturaDeVenta()
        {
            try
            {
                if (!string.IsNullOrEmpty(EmpresaProyecto))
                {
                    BrickControlService.Begin("DesbloquearFacturaDeVenta", desbloquearFacturaDeVentaCallback, null,
                        EmpresaProyecto, Obra, Certificacion, FechaBloqueo);
                    this.IsBusy = true;
                }
            }
            catch (Exception exp)
            {
                InformException = exp;
            }
        }

        /// <summary>
        /// Any reply that is not an exception marks the invoice as unlocked.
        /// </summary>
        private void desbloquearFacturaDeVentaCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }

                    FacturaEstaBloqueada = false;
                }
                catch (Exception exp)
                {
                    IsBusy = false;
                    InformException = exp;
                }
            });
        }
        #endregion Botones
    }
}
