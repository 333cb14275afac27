/*
 * Models a purchase document as a BusinessObject. Its header values sit in private fields, and its
 * lines, dues, approvals and attached files sit in BusinessContainer collections. Most setters
 * store a value only when it differs from the current one, then report it through
 * ChangePersistenceState; setters of the identity members and of CodPostal also raise
 * IsKeyChanged. Equals and GetHashCode agree on five members: company, document type, supplier,
 * invoice number and invoice date. Copy transfers header values and rebuilds lines and dues item
 * by item. verificarExisteVencimientoPago derives ExisteVencimientoPago from whichever dues
 * container matches TipoFactura.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;

using Core = Zalvovex.Renrerix.Core;

namespace Zalvovex.Renrerix.Core.ImputacionCostos
{
    /// <summary>
    /// Clase que representa una Factura de una Compra.
    /// </summary>
    [DataContract(Name = "PurchaseInvoice", Namespace = "Core")]
    public class FacturaDeCompra : BusinessObject
    {
        /// <summary>
        /// Constantes.
        /// </summary>
        public const string TIPO_FACT_GLOBAL = "O";//Ordinaria
        /// <summary>
        /// This code and TIPO_FACT_GLOBAL are the two TipoFactura values for which
        /// verificarExisteVencimientoPago scans Vencimientos. At two characters, this code fills
        /// the full length that the TipoFactura max-length rule allows.
        /// </summary>
        public const string TIPO_FACT_DETALLADA = "AO";//Ampliada
        /// <summary>
        /// verificarExisteVencimientoPago has no branch for this code. An invoice whose TipoFactura
        /// equals it leaves ExisteVencimientoPago exactly as it was before the call.
        /// </summary>
        public const string TIPO_FACT_MANUAL = "M";
        /// <summary>
        /// With TipoFactura equal to this code, verificarExisteVencimientoPago reads
        /// VencimientosRecepcion instead of Vencimientos to decide whether any due is paid.
        /// </summary>
        public const string TIPO_FACT_RECEPCION = "R";

        /// <summary>
        /// Candidate TipoDocumento values, each one character long, which matches the length rule
        /// on TipoDocumento. FormaPago carries a ValidateRequiredIfEquals rule keyed on
        /// TipoDocumento and the literal "F", the same text as TIPO_FACTURA.
        /// </summary>
        public const string TIPO_ALBARAN = "A";
        public const string TIPO_FACTURA = "F";
        /// <summary>
        /// Each display text pairs with the code constant of the same stem without the _DESC
        /// suffix. TIPO_FACT_MANUAL has no matching description constant.
        /// </summary>
        public const string TIPO_FACT_GLOBAL_DESC = "Factura sin artículos";
        public const string TIPO_FACT_DETALLADA_DESC = "Factura con artículos";
        public const string TIPO_FACT_RECEPCION_DESC = "Factura de Recepción de Materiales";

        /// <summary>
        /// Two codes, each followed by a display text that shares its stem and ends in _DESC.
        /// </summary>
        public const string RECEPCION_FACTURADA = "RF";
        public const string RECEPCION_PENDIENTE_FACTURAR = "PF";
        public const string RECEPCION_FACTURADA_DESC = "Facturadas";
        public const string RECEPCION_PENDIENTE_FACTURAR_DESC = "Pendientes de Facturar";

        /// <summary>
        /// Atributos.
        /// </summary>
        private String codEmpresa;
        /// <summary>
        /// Part of the identity that Equals and GetHashCode compare. The TipoDocumento setter
        /// raises IsKeyChanged when it changes.
        /// </summary>
        private String tipoDocumento;
        /// <summary>
        /// Supplier key and identity member. GetHashCode hashes its decimal text rather than the
        /// int itself, which still gives equal hashes for equal codes.
        /// </summary>
        private int codProveedor;
        private String nomProveedor;
        /// <summary>
        /// Invoice number and identity member. trimNroFactura rewrites this field directly,
        /// bypassing the NroFactura setter and its change tracking.
        /// </summary>
        private String nroFactura;
        /// <summary>
        /// Identity member. Both the parameterless constructor and the date-to-text helpers treat
        /// DateUtil.NullValueGenexus as the "no date" value for this and the other DateTime fields.
        /// </summary>
        private DateTime fechaFactura;
        private String tipoFactura;
        private String tipoTercero;
        private String nif;
        private String direccion;
        /// <summary>
        /// Numeric postal code behind CodPostal, distinct from the text field codigoPostal behind
        /// CodigoPostal. Nothing in this class keeps the two in step.
        /// </summary>
        private long codPostal;
        private String tipoIva;
        /// <summary>
        /// Stored as set. No member here derives importeLegal from importeOrigen and tipoCambio or
        /// the other way round.
        /// </summary>
        private decimal importeLegal;
        private String codFormaPago;
        private String nroDocumento;
        private DateTime fechaContabilizacion;
        private decimal porcRetencionTotal;
        private String codRetencionTotal;
        private String formaPagoRetencion;
        private int ultimoRecibo;
        private decimal porcRetencion;
        private String codRetencion;
        private long codProvinciaRetencion;
        private int ultimaLinea;
        private decimal descuadre;
        private decimal totalIva;
        private decimal porcRetencionPromocion;
        private String codRetencionPromocion;
        private long relacionAlbaranConFactura;
        private int delegacion;
        private int facturado;
        /// <summary>
        /// Backing field for two properties, FechaContabilizacionAlbaran and FechaBloqueo. A write
        /// through either one changes what both return.
        /// </summary>
        private DateTime fechaContabilizacionAlbaran;
        private String serieDocRetencion;
        private long nroDocRetencion;
        private String monedaOrigen;
        private decimal importeOrigen;
        private DateTime fechaTipoCambio;
        private decimal tipoCambio;
        private DateTime ultimaActualizacion;
        private String usuarionUltimaActualizacion;
        private DateTime fechaCreacion;
        private String usuarioCreacion;
        private int idCompraTipo;
        private String claseMovimiento;
        private int trabajadorRecibe;
        private String bultos;
        private String referencia1;
        private String referencia2;
        private String comentarios;
        private String obraCodigoEditable;
        private String obraTipoNombre;
        private String numeroLote;
        /// <summary>
        /// These approval settings are public fields and are also wrapped by properties further
        /// down. Assigning a field directly skips the property's change check and
        /// ChangePersistenceState call. The fields themselves lack DataMember, so only the
        /// properties take part in the data contract.
        /// </summary>
        public bool configuracionAplicarAprobacion;
        public int configuracionTipoCompraId;
        public String configuracionTipoCompraNombre;
        public decimal configuracionValorDesde;
        public decimal configuracionValorHasta;
        public decimal primeraFirmaValor;
        public DateTime primeraFirmaFechaHora;
        /// <summary>
        /// The parameterless constructor creates these containers empty, while the field-by-field
        /// constructor leaves them null. That is why verificarExisteVencimientoPago and Copy test
        /// for null before iterating.
        /// </summary>
        BusinessContainer<FacturaDeCompraLinea> lineas;
        BusinessContainer<FacturaDeRecepcionLin> lineasRecepcion;
        /// <summary>
        /// verificarExisteVencimientoPago scans this container when TipoFactura is the global or
        /// detailed code, and vencimientosRecepcion on the next line when it is the reception code.
        /// </summary>
        BusinessContainer<FacturaDeCompraVencimiento> vencimientos;
        BusinessContainer<FacturaDeRecepcionVenc> vencimientosRecepcion;
        BusinessContainer<ArchivoFacturas> archivosFactura;
        BusinessContainer<ArchivoFacturasAlbaranes> archivosAlbaran;
        /// <summary>
        /// imagenes, archivos and archivosFactura are three independent containers of the same
        /// ArchivoFacturas type. Only Imagenes and Archivos carry DataMember, so ArchivosFactura
        /// contents are not serialized.
        /// </summary>
        BusinessContainer<ArchivoFacturas> imagenes;
        BusinessContainer<ArchivoFacturas> archivos;
        BusinessContainer<FacturaDeCompraAprobacion> aprobaciones;
        private string empresaFactura;
        /// <summary>
        /// Backs ProveedorNombre and is a different field from nomProveedor behind NomProveedor. No
        /// constructor assigns it, and Copy does not transfer it.
        /// </summary>
        string nombreProveedor;
        /// <summary>
        /// Unlike the description fields around it, MonedaLegal tracks changes through
        /// ChangePersistenceState. The parameterless constructor sets it to an empty string.
        /// </summary>
        string monedaLegal;
        /// <summary>
        /// From here to descDelegacion, the properties assign without ChangePersistenceState, so
        /// filling in descriptions never marks the invoice modified. The parameterless constructor
        /// sets some of these to empty strings but leaves codigoPostal, descPoblacion and
        /// descDelegacion null.
        /// </summary>
        string descEmpresa;
        string descMonedaOri;
        String descFormaPago;
        String codProvincia;
        String codPais;
        String codigoPostal;
        String descPoblacion;
        String descMonedaLegal;
        String descDelegacion;
        /// <summary>
        /// Its setter compares by array reference. A new array with identical bytes still reports a
        /// change, while editing the current array in place reports none.
        /// </summary>
        Byte[] imagenPorDefecto;

        /// <summary>
        /// Valores que vienen de la recepcion en facturas agrupadas.
        /// </summary>
        string facturaDeRecepcionNro;
        /// <summary>
        /// Neither constructor assigns this date, so it starts at default(DateTime), which is
        /// DateTime.MinValue, not DateUtil.NullValueGenexus.
        /// </summary>
        DateTime facturaDeRecepcionFecha;

        /// <summary>
        /// Atributos en objeto.
        /// </summary>
        BusinessContainer<Core.Comunes.TipoIva> tiposIvaFacCompra;
        /// <summary>
        /// Related objects whose setters compare by reference. No constructor assigns them, so all
        /// three start null.
        /// </summary>
        EmpresaBCtl empresaFacCompra;
        ProveedorBCtl proveedorFacCompra;
        /// <summary>
        /// Starts false. Only the ExisteVencimientoPago setter and verificarExisteVencimientoPago
        /// write it, and the method only ever sets it to true.
        /// </summary>
        bool existeVencimientoPago;
   
        /// <summary>
        /// Constructor. Inicializa los valores por defecto de las propiedades de la clase.
        /// </summary>
        public FacturaDeCompra()
        {
            // Strings start empty rather than null, which lets Equals, GetHashCode and
            // trimNroFactura call instance methods on them. Dates start at
            // DateUtil.NullValueGenexus. Writing fields directly means construction produces no
            // ChangePersistenceState call and no IsKeyChanged.
            codEmpresa = String.Empty;
            tipoDocumento = String.Empty;
            codProveedor = 0;
            nroFactura = String.Empty;
            fechaFactura = DateUtil.NullValueGenexus;
            tipoFactura = String.Empty;
            nif = String.Empty;
            direccion = String.Empty;
            codPostal = 0;
            codFormaPago = String.Empty;
            monedaLegal = String.Empty;
            descEmpresa = String.Empty;
            nomProveedor = String.Empty;
            descMonedaOri = String.Empty;
            descMonedaLegal = String.Empty;
            descFormaPago = String.Empty;
            codProvincia = String.Empty;
            codPais = String.Empty;
            importeLegal = 0;
            monedaOrigen = String.Empty;
            importeOrigen = 0;
            fechaTipoCambio = DateUtil.NullValueGenexus;
            tipoCambio = 0;
            tipoTercero = String.Empty;
            tipoIva = String.Empty;
            nroDocumento = String.Empty;
            fechaContabilizacion = DateUtil.NullValueGenexus;
            porcRetencionTotal = 0;
            codRetencionTotal = String.Empty;
            formaPagoRetencion = String.Empty;
            ultimoRecibo = 0;
            porcRetencion = 0;
            codRetencion = String.Empty;
            codProvinciaRetencion = 0;
            ultimaLinea = 0;
            descuadre = 0;
            totalIva = 0;
            porcRetencionPromocion = 0;
            codRetencionPromocion = String.Empty;
            relacionAlbaranConFactura = 0;
            delegacion = 0;
            facturado = 0;
            fechaContabilizacionAlbaran = DateUtil.NullValueGenexus;
            serieDocRetencion = String.Empty;
            nroDocRetencion = 0;
            monedaOrigen = String.Empty;
            ultimaActualizacion = DateUtil.NullValueGenexus;
            usuarionUltimaActualizacion = String.Empty;
            fechaCreacion = DateUtil.NullValueGenexus;
            usuarioCreacion = String.Empty;
            idCompraTipo = 0;
            claseMovimiento = String.Empty;
            trabajadorRecibe = 0;
            bultos = String.Empty;
            referencia1 = String.Empty;
            referencia2 = String.Empty;
            comentarios = String.Empty;
            obraCodigoEditable = String.Empty;
            obraTipoNombre = String.Empty;
            numeroLote = String.Empty;
            // Nine containers start empty here, so lines, dues, approvals or files can be added at
            // once. tiposIvaFacCompra and the Impuestos auto-property are not among them and stay
            // null.
            lineas = new BusinessContainer<FacturaDeCompraLinea>();
            vencimientos = new BusinessContainer<FacturaDeCompraVencimiento>();
            lineasRecepcion = new BusinessContainer<FacturaDeRecepcionLin>();
            vencimientosRecepcion = new BusinessContainer<FacturaDeRecepcionVenc>();
            archivosFactura = new BusinessContainer<ArchivoFacturas>();
            archivosAlbaran = new BusinessContainer<ArchivoFacturasAlbaranes>();
            imagenes = new BusinessContainer<ArchivoFacturas>();
            archivos = new BusinessContainer<ArchivoFacturas>();
            aprobaciones = new BusinessContainer<FacturaDeCompraAprobacion>();
            // Approval defaults: approval off, purchase type 0 with an empty name, a 0 to 0 value
            // range, and no first signature. The signature timestamp is placed at
            // DateUtil.NullValueGenexus like the other dates.
            configuracionAplicarAprobacion = false;
            configuracionTipoCompraId = 0;
            configuracionTipoCompraNombre = String.Empty;
            configuracionValorDesde = 0;
            configuracionValorHasta = 0;
            primeraFirmaValor = 0;
            primeraFirmaFechaHora=DateUtil.NullValueGenexus;
        }

        /// <summary>
        /// Constructor. Recibe los valores de la nueva instancia de esta clase.
        /// </summary>
        public FacturaDeCompra(String emibcod, String facAlbRet, int codProveedor,
            String nroFactura, DateTime fechaFactura, String tipoFactura, String monedaLegal,
            decimal importeLegal, String nIF, String direccion, long codPostal, String formaPago,
            String monedaOrigen, DateTime fechaTipoCambio, decimal tipoCambio, decimal importeOrigen,
            String tipoTercero, String tipoIva, String nroDocumento, DateTime fechaContabilizacion,
            decimal porcRetencionTotal, String codRetencionTotal, String formaPagoRetencion,
            int ultimoRecibo, decimal porcRetencion, String codRetencion, long codProvinciaRetencion,
            int ultimaLinea, decimal descuadre, decimal totalIva, decimal porcRetencionPromocion,
            String codRetencionPromocion, long relacionAlbaranConFactura, int delegacion,
            int facturado, DateTime fechaContabilizacionAlbaran, String serieDocRetencion,
            long nroDocRetencion, DateTime ultimaActualizacion, String usuarionUltimaActualizacion,
            DateTime fechaCreacion, String usuarioCreacion, int idPedidoTipo, String claseMovimiento,
            int idTrabajadorRecibe, String bultos, String referencia1, String referencia2,
            String comentarios, bool configuracionAplicarAprobacion, int configuracionTipoCompraId,
            String configuracionTipoCompraNombre, decimal configuracionValorDesde,
            decimal configuracionValorHasta, decimal primeraFirmaValor, DateTime primeraFirmaFechaHora)
        {
            // Fields are assigned directly, so no setter logic runs: no ChangePersistenceState, no
            // IsKeyChanged and no empty-string defaulting, and a null argument stays null. Some
            // parameter names differ from their fields: emibcod fills codEmpresa, facAlbRet fills
            // tipoDocumento and nIF fills nif.
            codEmpresa = emibcod;
            tipoDocumento = facAlbRet;
            this.codProveedor = codProveedor;
            this.nroFactura = nroFactura;
            this.fechaFactura = fechaFactura;
            this.tipoFactura = tipoFactura;
            this.monedaLegal = monedaLegal;
            this.importeLegal = importeLegal;
            nif = nIF;
            this.direccion = direccion;
            this.codPostal = codPostal;
            // The formaPago parameter lands in codFormaPago, the field read by FormaPago and shown
            // inside FormaPagoFactura.
            codFormaPago = formaPago;
            this.monedaOrigen = monedaOrigen;
            this.fechaTipoCambio = fechaTipoCambio;
            this.tipoCambio = tipoCambio;
            this.importeOrigen = importeOrigen;
            this.tipoTercero = tipoTercero;
            this.tipoIva = tipoIva;
            this.nroDocumento = nroDocumento;
            this.fechaContabilizacion = fechaContabilizacion;
            this.porcRetencionTotal = porcRetencionTotal;
            this.codRetencionTotal = codRetencionTotal;
            this.formaPagoRetencion = formaPagoRetencion;
            this.ultimoRecibo = ultimoRecibo;
            this.porcRetencion = porcRetencion;
            this.codRetencion = codRetencion;
            this.codProvinciaRetencion = codProvinciaRetencion;
            this.ultimaLinea = ultimaLinea;
            this.descuadre = descuadre;
            this.totalIva = totalIva;
            this.porcRetencionPromocion = porcRetencionPromocion;
            this.codRetencionPromocion = codRetencionPromocion;
            this.relacionAlbaranConFactura = relacionAlbaranConFactura;
            this.delegacion = delegacion;
            this.facturado = facturado;
            this.fechaContabilizacionAlbaran = fechaContabilizacionAlbaran;
            this.serieDocRetencion = serieDocRetencion;
            this.nroDocRetencion = nroDocRetencion;
            this.ultimaActualizacion = ultimaActualizacion;
            this.usuarionUltimaActualizacion = usuarionUltimaActualizacion;
            this.fechaCreacion = fechaCreacion;
            this.usuarioCreacion = usuarioCreacion;
            // idPedidoTipo fills idCompraTipo, exposed as IdCompraTipo, and idTrabajadorRecibe
            // fills trabajadorRecibe.
            this.idCompraTipo = idPedidoTipo;
            this.claseMovimiento = claseMovimiento;
            this.trabajadorRecibe = idTrabajadorRecibe;
            this.bultos = bultos;
            this.referencia1 = referencia1;
            this.referencia2 = referencia2;
            this.comentarios = comentarios;
            // This constructor creates no container. nomProveedor, obraCodigoEditable,
            // obraTipoNombre and numeroLote are not parameters, so all of them remain null until
            // assigned later.
            this.configuracionAplicarAprobacion = configuracionAplicarAprobacion;
            this.configuracionTipoCompraId = configuracionTipoCompraId;
            this.configuracionTipoCompraNombre = configuracionTipoCompraNombre;
            this.configuracionValorDesde = configuracionValorDesde;
            this.configuracionValorHasta = configuracionValorHasta;
            this.primeraFirmaValor = primeraFirmaValor;
            this.primeraFirmaFechaHora = primeraFirmaFechaHora;
        }

        /// <summary>
        /// Accesadores.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "companyId", Order = 10)]
        public String Empresa
        {
            get { return codEmpresa; }
            set
            {
                // A change is recorded only when the value differs; assigning the current value
                // leaves both the persistence state and IsKeyChanged untouched. IsKeyChanged is
                // raised because the company code is one of the members Equals compares. The
                // change is tagged "Emibcod", not "Empresa".
                if (codEmpresa != value)
                {
                    codEmpresa = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Emibcod");
                }
            }
        }

        /// <summary>
        /// Auto-property with no change tracking, serialized at Order 11 between companyId and the
        /// description members.
        /// </summary>
        [DataMember(Name = "readonly_companyCode", Order = 11)]
        public String EmpresaCodigo { get; set; }

        [DataMember(Name = "readonly_companyDescription", Order = 12)]
        public String DescEmpresa
        {
            get
            {
                return descEmpresa;
            }
            set
            {
                descEmpresa = value;
            }
        }

        [DataMember(Name = "readonly_companyDescriptionAndId", Order = 13)]
        public string EmpresaDescripcionConId { get; set; }

        /// <summary>
        /// Shares Order 12 with DescEmpresa. DataContractSerializer breaks the tie by member name,
        /// so readonly_companyDescription is written before readonly_companyDescriptionAndCode,
        /// followed by readonly_companyDescriptionAndId at Order 13.
        /// </summary>
        [DataMember(Name = "readonly_companyDescriptionAndCode", Order = 12)]
        public string EmpresaFactura
        {
            get { return empresaFactura; }
            set
            {
                empresaFactura = value;
            }
        }


        [ValidateMaxValue(999, "El valor máximo es number(3)")]
        [DataMember(Name = "companyLocationId", Order = 20)]
        public int Delegacion
        {
            get { return delegacion; }
            set
            {
                // Not an identity member, so a change flags Modified without setting IsKeyChanged.
                // The number(3) rule bounds it at 999.
                if (delegacion != value)
                {
                    delegacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Delegacion");
                }
            }
        }

        [DataMember(Name = "readonly_companyLocationDescription", Order = 21)]
        public String DescDelegacion
        {
            get
            {
                return descDelegacion;
            }
            set
            {
                descDelegacion = value;
            }
        }

        [DataMember(Name = "readonly_companyLocationDescriptionAndId", Order = 22)]
        public String DelegacionFactura
        {
            // Built on every read from two other properties. With DescDelegacion "Centro" and
            // Delegacion 4 the result is "Centro [4]"; a null description concatenates as empty,
            // giving " [4]".
            get { return DescDelegacion + " [" + Delegacion + "]"; }
            // The empty setter gives DataContractSerializer the set accessor that a DataMember
            // property needs. Any incoming value is discarded because the text is always rebuilt
            // from its parts.
            set {}
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxValue(999999999, "El valor máximo es number(9)")]
        [ValidateMinValue(0, "Código Proveedor no es valido")]
        [DataMember(Name = "supplierId", Order = 30)]
        public int CodProveedor
        {
            get { return codProveedor; }
            set
            {
                // The validation rules bound the code to 0 through 999999999. A change raises
                // IsKeyChanged because Equals and GetHashCode both read the supplier code.
                if (codProveedor != value)
                {
                    codProveedor = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
                }
            }
        }

        [DataMember(Name = "readonly_supplierCode", Order = 31)]
        public String ProveedorCodigo { get; set; }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "readonly_supplierFullName", Order = 32)]
        public String NomProveedor
        {
            get
            {
                return nomProveedor;
            }
            set
            {
                nomProveedor = value;
            }
        }

        [DataMember(Name = "readonly_supplierFullNameAndId", Order = 33)]
        public string ProveedorNombreConId { get; set; }


        [DataMember(Name = "readonly_supplierFullNameAndCode", Order = 34)]
        public string ProveedorNombre {
            // A different backing field from NomProveedor's nomProveedor. The two names can hold
            // different texts, and only NomProveedor is copied by Copy.
            get { return nombreProveedor; }
            set
            {
                nombreProveedor = value;
            }
        }

        [DataMember(Name = "readonly_supplierFiscalId", Order = 35)]
        public string ProveedorIdentificadorFiscal { get; set; }

        [DataMember(Name = "readonly_supplierAddress", Order = 36)]
        public string Direccion
        {
            get { return direccion; }
            set
            {
                // Tracked like the other header values, though its contract name carries the
                // readonly_ prefix used for display members.
                if (direccion != value)
                {
                    direccion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxValue(9999999999, "El valor máximo es number(10)")]
        [DataMember(Name = "readonly_supplierPostalCodeId", Order = 37)]
        public long CodPostal
        {
            get { return codPostal; }
            set
            {
                // Raises IsKeyChanged like the identity members, although Equals and GetHashCode
                // do not read the postal code.
                if (codPostal != value)
                {
                    codPostal = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodPostal");
                }
            }
        }

        /// <summary>
        /// These supplier address auto-properties store text without change tracking. They are
        /// independent of Provincia, Pais, Poblacion and CodigoPostal further down, and nothing
        /// here fills one set from the other.
        /// </summary>
        [DataMember(Name = "readonly_supplierPostalCode", Order = 38)]
        public string ProveedorCodigoPostal { get; set; }

        [DataMember(Name = "readonly_supplierCity", Order = 39)]
        public string ProveedorPoblacion { get; set; }

        [DataMember(Name = "readonly_supplierStateCode", Order = 40)]
        public string ProveedorCodigoProvincia { get; set; }

        [DataMember(Name = "readonly_supplierStateDescription", Order = 41)]
        public string ProveedorProvincia { get; set; }

        [DataMember(Name = "readonly_supplierStateDescriptionAndCode", Order = 42)]
        public string ProveedorProvincia_CodigoProvincia { get; set; }

        [DataMember(Name = "readonly_supplierCountryId", Order = 43)]
        public string ProveedorCodigoPais { get; set; }

        [DataMember(Name = "readonly_supplierCountryDescription", Order = 44)]
        public string ProveedorPais { get; set; }

        [DataMember(Name = "readonly_supplierCountryDescriptionAndId", Order = 45)]
        public string ProveedorPais_CodigoPais { get; set; }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "documentType", Order = 50)]
        public String TipoDocumento
        {
            get { return tipoDocumento; }
            set
            {
                // A change raises IsKeyChanged since the document type feeds Equals and
                // GetHashCode. It also decides whether the FormaPago rule tied to "F" applies.
                if (tipoDocumento != value)
                {
                    tipoDocumento = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDocumento");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "invoiceNumber", Order = 60)]
        public String NroFactura
        {
            get { return nroFactura; }
            set
            {
                // Compared with !=, so values that differ only in surrounding spaces count as a
                // change. trimNroFactura, by contrast, trims without passing through this setter.
                if (nroFactura != value)
                {
                    nroFactura = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroFactura");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateDateTimeNullValue("FechaFactura", "Debe ingresar una fecha de factura válida")]
        [DataMember(Name="invoiceDate", Order = 70)]
        public DateTime FechaFactura
        {
            get { return fechaFactura; }
            set
            {
                // DateTime equality compares ticks and ignores Kind. The same calendar day at a
                // different time of day counts as a change here, and it also makes Equals return
                // false between two otherwise identical invoices.
                if (fechaFactura != value)
                {
                    fechaFactura = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFactura");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember(Name="invoiceType", Order = 80)]
        public String TipoFactura
        {
            get { return tipoFactura; }
            set
            {
                // TipoFactura selects which dues container verificarExisteVencimientoPago scans.
                // Changing it does not rerun that check, so ExisteVencimientoPago keeps its
                // previous value until the method is called again.
                if (tipoFactura != value)
                {
                    tipoFactura = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoFactura");
                }
            }
        }
        
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateRequiredIfEquals("TipoDocumento", "F", "Forma de pago vacía")]
        [DataMember(Name="paymentMethodId", Order = 90)]
        public String FormaPago
        {
            get { return codFormaPago; }
            set
            {
                if (codFormaPago != value)
                {
                    codFormaPago = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FormaPago");
                }
            }
        }

        [DataMember(Name = "readonly_paymentMethodDescription", Order = 91)]
        public String DescFormaPago
        {
            get
            {
                return descFormaPago;
            }
            set
            {
                descFormaPago = value;
            }
        }

        [DataMember(Name = "readonly_paymentMethodDescriptionAndId", Order = 92)]
        public String FormaPagoFactura
        {
            // Composed on read: with DescFormaPago "Contado" and FormaPago "CT" it returns
            // "Contado [CT]". The empty setter only satisfies the serializer and discards incoming
            // text.
            get { return DescFormaPago + " [" + FormaPago + "]"; }
            set
            {
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código moneda no puede quedar en blanco.")]
        [DataMember(Name="originCurrencyId", Order = 100)]
        public String MonedaOrigen
        {
            get { return monedaOrigen; }
            set
            {
                // A blank currency code fails ValidateNotBlankString. The parameterless
                // constructor starts it as an empty string.
                if (monedaOrigen != value)
                {
                    monedaOrigen = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaOrigen");
                }
            }
        }

        [DataMember(Name = "readonly_originCurrencyDescription", Order = 101)]
        public String DescMonedaOri
        {
            get
            {
                return descMonedaOri;
            }
            set
            {
                descMonedaOri = value;
            }
        }

        [DataMember(Name = "readonly_originCurrencyDescriptionAndId", Order = 102)]
        public String MonedaFacturaNombre
        {
            // Reads the monedaOrigen field directly rather than the property, which returns the
            // same value. For example, "Dólar [USD]" comes from DescMonedaOri "Dólar" and code
            // "USD".
            get { return DescMonedaOri + " [" + monedaOrigen + "]"; }
            set{}
        }

        [ValidateMaxValue(999999999999999999, "El valor máximo es number(18.2)")]
        [DataMember(Name = "readonly_originCurrencyTotal", Order = 110)]
        public decimal ImporteOrigen
        {
            get { return importeOrigen; }
            set
            {
                // Decimal equality ignores scale, so replacing 10.0 with 10.00 is not a change and
                // records nothing.
                if (importeOrigen != value)
                {
                    importeOrigen = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteOrigen");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "readonly_companyCurrencyId", Order = 120)]
        public String MonedaLegal
        {
            get { return monedaLegal; }
            set
            {
                if (monedaLegal != value)
                {
                    monedaLegal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaLegal");
                }
            }
        }

        [DataMember(Name = "readonly_companyCurrencyDescription", Order = 121)]
        public String DescMonedaLegal
        {
            get
            {
                return descMonedaLegal;
            }
            set
            {
                descMonedaLegal = value;
            }
        }

        [DataMember(Name = "readonly_companyCurrencyDescriptionAndId", Order = 122)]
        public String MonedaLegalNombre
        {
            get { return DescMonedaLegal + " [" + MonedaLegal + "]"; }
            set{}
        }

        [ValidateMaxValue(999999999999999999, "El valor máximo es number(18.2)")]
        [DataMember(Name = "readonly_companyCurrencyTotal", Order = 130)]
        public decimal ImporteLegal
        {
            get { return importeLegal; }
            set
            {
                if (importeLegal != value)
                {
                    importeLegal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteLegal");
                }
            }
        }

        [DataMember( Name = "readonly_exchangeRateDate", Order = 140)]
        public DateTime FechaTipoCambio
        {
            get { return fechaTipoCambio; }
            set
            {
                if (fechaTipoCambio != value)
                {
                    fechaTipoCambio = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaTipoCambio");
                }
            }
        }

        /// <summary>
        /// Stored as given. No member here converts between ImporteOrigen and ImporteLegal using
        /// this rate, so each amount is set on its own.
        /// </summary>
        [ValidateMaxValue(999999999999999.999999, "El valor máximo es number(15.6)")]
        [DataMember( Name = "readonly_exchangeRateTotal", Order = 141)]
        public decimal TipoCambio
        {
            get { return tipoCambio; }
            set
            {
                if (tipoCambio != value)
                {
                    tipoCambio = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCambio");
                }
            }
        }

        /// <summary>
        /// Nine members share Order 190, and DataContractSerializer orders them by name:
        /// approvalApply, approvalValueBegin, approvalValueEnd, defaultImage, firstApprovalDate,
        /// firstApprovalValue, readonly_transactionTypeNameAndId, transactionTypeId,
        /// transactionTypeName.
        /// </summary>
        [DataMember(Name = "defaultImage", Order = 190)]
        public Byte[] ImagenPorDefecto
        {
            get
            {
                return imagenPorDefecto;
            }
            set
            {
                if (imagenPorDefecto != value)
                {
                    imagenPorDefecto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto");
                }
            }
        }

        [DataMember(Name = "approvalApply", Order = 190)]
        public bool ConfiguracionAplicarAprobacion
        {
            get
            {
                return configuracionAplicarAprobacion;
            }
            set
            {
                // Wraps the public field configuracionAplicarAprobacion. Only writes through this
                // property reach ChangePersistenceState; direct field writes do not.
                if (configuracionAplicarAprobacion != value)
                {
                    configuracionAplicarAprobacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionAplicarAprobacion");
                }
            }
        }

        [DataMember(Name = "transactionTypeId", Order = 190)]
        public int ConfiguracionTipoCompraId
        {
            get
            {
                return configuracionTipoCompraId;
            }
            set
            {
                if (configuracionTipoCompraId != value)
                {
                    configuracionTipoCompraId = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionTipoCompraId");
                }
            }
        }

        [DataMember(Name = "transactionTypeName", Order = 190)]
        public String ConfiguracionTipoCompraNombre
        {
            get
            {
                return configuracionTipoCompraNombre;
            }
            set
            {
                if (configuracionTipoCompraNombre != value)
                {
                    configuracionTipoCompraNombre =value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionTipoCompraNombre");
                }
            }
        }

        [DataMember(Name = "readonly_transactionTypeNameAndId", Order = 190)]
        public String ConfiguracionTipoCompraNombreConId
        {
            get
            { 
                // Returns empty when the name is null or empty, so an unset type never renders as
                // " [0]". With name "Obra" and id 7 it yields "Obra [7]".
                string nomConId = string.Empty;
                if (!string.IsNullOrEmpty(configuracionTipoCompraNombre))
                    nomConId = configuracionTipoCompraNombre + " [" + configuracionTipoCompraId + "]";
                return nomConId;
            }
            set {}
        }

        [DataMember(Name = "approvalValueBegin", Order = 190)]
        public decimal ConfiguracionValorDesde
        {
            get
            {
                return configuracionValorDesde;
            }
            set
            {
                if (configuracionValorDesde != value)
                {
                    configuracionValorDesde = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionValorDesde");
                }
            }
        }

        [DataMember(Name = "approvalValueEnd", Order = 190)]
        public decimal ConfiguracionValorHasta
        {
            get
            {
                return configuracionValorHasta;
            }
            set
            {
                if (configuracionValorHasta != value)
                {
                    configuracionValorHasta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionValorHasta");
                }
            }
        }

        [DataMember(Name = "firstApprovalValue", Order = 190)]
        public decimal PrimeraFirmaValor
        {
            get
            {
                return primeraFirmaValor;
            }
            set
            {
                if (primeraFirmaValor != value)
                {
                    primeraFirmaValor = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrimeraFirmaValor");
                }
            }
        }

        [DataMember(Name = "firstApprovalDate", Order = 190)]
        public DateTime PrimeraFirmaFechaHora
        {
            get
            {
                return primeraFirmaFechaHora;
            }
            set
            {
                if (primeraFirmaFechaHora != value)
                {
                    primeraFirmaFechaHora = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrimeraFirmaFechaHora");
                }
            }
        }

        /// <summary>
        /// Exposes the same tipoIva field as TipoIva, but its setter writes without the change
        /// check or ChangePersistenceState. A value set here changes TipoIva without being reported
        /// as a modification.
        /// </summary>
        public String CodIva_Descripcion
        {
            get
            {
                return tipoIva;
            }
            set
            {
                tipoIva = value;
            }
        }

        /// <summary>
        /// Lacks DataMember, so under the opt-in DataContract model DataContractSerializer neither
        /// writes nor reads it. The same holds for every property from here down to
        /// FechaContabilizacion.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public String NIF
        {
            get { return nif; }
            set
            {
                if (nif != value)
                {
                    nif = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NIF");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracter.")]
        public String TipoTercero
        {
            get { return tipoTercero; }
            set
            {
                if (tipoTercero != value)
                {
                    tipoTercero = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoTercero");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public String TipoIva
        {
            get { return tipoIva; }
            set
            {
                if (tipoIva != value)
                {
                    tipoIva = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoIva");
                }
            }
        }
        /// <summary>
        /// Devuelve el string con un formato fecha corto
        /// </summary>
        public String FechaFacturaToString
        {
            get
            {
                // Returns empty only for DateUtil.MinValue; otherwise it uses ToShortDateString,
                // which follows the current culture. The property has no setter and is not
                // serialized.
                if (fechaFactura == null || fechaFactura.Equals(DateUtil.MinValue))
                    return String.Empty;
                else 
                    return fechaFactura.ToShortDateString();
            }
        }

        public string ImgTipoFactura { get; set; }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public String NroDocumento
        {
            get { return nroDocumento; }
            set
            {
                if (nroDocumento != value)
                {
                    nroDocumento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroDocumento");
                }
            }
        }

        /// <summary>
        /// DataMember with no Name or Order, so the element is named FechaContabilizacion. Like
        /// every member without Order, it is written ahead of the ordered members of this class.
        /// </summary>
        [DataMember]
        public DateTime FechaContabilizacion
        {
            get { return fechaContabilizacion; }
            set
            {
                if (fechaContabilizacion != value)
                {
                    fechaContabilizacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaContabilizacion");
                }
            }
        }

        /// <summary>
        /// From here to NroDocRetencion, only FechaBloqueo carries DataMember. The retention,
        /// line-counter and total properties stay outside the data contract.
        /// </summary>
        [ValidateMaxValue(999999.99, "El valor máximo es number(6.2)")]
        public decimal PorcRetencionTotal
        {
            get { return porcRetencionTotal; }
            set
            {
                if (porcRetencionTotal != value)
                {
                    porcRetencionTotal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PorcRetencionTotal");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracter.")]
        public String CodRetencionTotal
        {
            get { return codRetencionTotal; }
            set
            {
                if (codRetencionTotal != value)
                {
                    codRetencionTotal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodRetencionTotal");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public String FormaPagoRetencion
        {
            get { return formaPagoRetencion; }
            set
            {
                if (formaPagoRetencion != value)
                {
                    formaPagoRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FormaPagoRetencion");
                }
            }
        }

        [ValidateMaxValue(99999, "El valor máximo es number(5)")]
        public int UltimoRecibo
        {
            get { return ultimoRecibo; }
            set
            {
                if (ultimoRecibo != value)
                {
                    ultimoRecibo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FormaPagoRetencion");
                }
            }
        }

        [ValidateMaxValue(999999.99, "El valor máximo es number(6.2)")]
        public decimal PorcRetencion
        {
            get { return porcRetencion; }
            set
            {
                if (porcRetencion != value)
                {
                    porcRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PorcRetencion");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public String CodRetencion
        {
            get { return codRetencion; }
            set
            {
                if (codRetencion != value)
                {
                    codRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodRetencion");
                }
            }
        }

        [ValidateMaxValue(9999999999, "El valor máximo es number(10)")]
        public long CodProvinciaRetencion
        {
            get { return codProvinciaRetencion; }
            set
            {
                if (codProvinciaRetencion != value)
                {
                    codProvinciaRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProvinciaRetencion");
                }
            }
        }

        [ValidateMaxValue(999, "El valor máximo es number(3)")]
        public int UltimaLinea
        {
            get { return ultimaLinea; }
            set
            {
                if (ultimaLinea != value)
                {
                    ultimaLinea = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProvinciaRetencion");
                }
            }
        }

        [ValidateMaxValue(999999999999999999, "El valor máximo es number(18.2)")]
        public decimal Descuadre
        {
            get { return descuadre; }
            set
            {
                if (descuadre != value)
                {
                    descuadre = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descuadre");
                }
            }
        }

        [ValidateMaxValue(999999999999999999, "El valor máximo es number(18.2)")]
        public decimal TotalIva
        {
            get { return totalIva; }
            set
            {
                if (totalIva != value)
                {
                    totalIva = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TotalIva");
                }
            }
        }

        [ValidateMaxValue(999999.99, "El valor máximo es number(6.2)")]
        public decimal PorcRetencionPromocion
        {
            get { return porcRetencionPromocion; }
            set
            {
                if (porcRetencionPromocion!= value)
                {
                    porcRetencionPromocion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PorcRetencionPromocion");
                }
            }
        }

        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public String CodRetencionPromocion
        {
            get { return codRetencionPromocion; }
            set
            {
                if (codRetencionPromocion != value)
                {
                    codRetencionPromocion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodRetencionPromocion");
                }
            }
        }

        [ValidateMaxValue(999999999999999999, "El valor máximo es number(18)")]
        public long RelacionAlbaranConFactura
        {
            get { return relacionAlbaranConFactura; }
            set
            {
                if (relacionAlbaranConFactura != value)
                {
                    relacionAlbaranConFactura = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "RelacionAlbaranConFactura");
                }
            }
        }

        [ValidateMaxValue(9, "El valor máximo es 9")]
        public int Facturado
        {
            get { return facturado; }
            set
            {
                if (facturado != value)
                {
                    facturado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Facturado");
                }
            }
        }

        /// <summary>
        /// Shares fechaContabilizacionAlbaran with FechaBloqueo. This property has no DataMember,
        /// so serialized data reaches the field only through FechaBloqueo.
        /// </summary>
        public DateTime FechaContabilizacionAlbaran
        {
            get { return fechaContabilizacionAlbaran; }
            set
            {
                if (fechaContabilizacionAlbaran != value)
                {
                    fechaContabilizacionAlbaran = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaContabilizacionAlbaran");
                }
            }
        }

        [DataMember]
        public DateTime FechaBloqueo
        {
            // Same backing field as FechaContabilizacionAlbaran, but changes are reported under
            // the tag "FechaBloqueo". Copy writes through FechaContabilizacionAlbaran, so a copy
            // reports that tag instead.
            get { return fechaContabilizacionAlbaran; }
            set
            {
                if (fechaContabilizacionAlbaran != value)
                {
                    fechaContabilizacionAlbaran = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaBloqueo");
                }
            }
        }       

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public String SerieDocRetencion
        {
            get { return serieDocRetencion; }
            set
            {
                if (serieDocRetencion != value)
                {
                    serieDocRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SerieDocRetencion");
                }
            }
        }

        [ValidateMaxValue(999999999999999, "El valor máximo es number(15)")]
        public long NroDocRetencion
        {
            get { return nroDocRetencion; }
            set
            {
                if (nroDocRetencion != value)
                {
                    nroDocRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroDocRetencion");
                }
            }
        }

        /// <summary>
        /// Plain text holders without change tracking or DataMember, separate from the serialized
        /// Proveedor* address auto-properties.
        /// </summary>
        public String Provincia
        {
            get { return codProvincia; }
            set
            {
                codProvincia = value;
            }
        }

        public String Pais
        {
            get { return codPais; }
            set
            {
                codPais = value;
            }
        }

        public String Poblacion
        {
            get { return descPoblacion; }
            set
            {
                descPoblacion = value;
            }
        }

        public String CodigoPostal
        {
            get { return codigoPostal; }
            set
            {
                codigoPostal = value;
            }
        }


        public String FechaTipoCambioToString
        {
            get
            {
                // Empty for any date at or before DateUtil.MinValue or equal to
                // DateUtil.NullValueGenexus; otherwise the culture's short date. The empty setter
                // discards writes.
                if (fechaTipoCambio == null || fechaTipoCambio <= DateUtil.MinValue || fechaTipoCambio == DateUtil.NullValueGenexus)
                    return String.Empty;
                else
                    return fechaTipoCambio.ToShortDateString();
            }
            set { }
        }

        [DataMember(Name = "purchaseInvoiceLines", Order = 500)]
        public BusinessContainer<FacturaDeCompraLinea> Lineas
        {
            // Replacing the container marks Lineas modified. Adding or removing items through the
            // returned container never passes through this setter.
            get { return lineas; }
            set
            {
                lineas = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Lineas");
            }
        }

        [DataMember(Name = "purchaseInvoiceDues", Order = 510)]
        public BusinessContainer<FacturaDeCompraVencimiento> Vencimientos
        {
            get { return vencimientos; }
            set
            {
                // Unlike Lineas and LineasRecepcion, replacing this container reports no change.
                // The same holds for VencimientosRecepcion, Aprobaciones, Imagenes, Archivos and
                // ArchivosFactura.
                vencimientos = value;
            }
        }

        [DataMember(Name = "receptionInvoiceLines", Order = 520)]
        public BusinessContainer<FacturaDeRecepcionLin> LineasRecepcion
        {
            get { return lineasRecepcion; }
            set
            {
                lineasRecepcion = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "LineasRecepcion");
            }
        }

        [DataMember(Name = "receptionInvoiceDues", Order = 530)]
        public BusinessContainer<FacturaDeRecepcionVenc> VencimientosRecepcion
        {
            get { return vencimientosRecepcion; }
            set
            {
                vencimientosRecepcion = value;
            }
        }

        [DataMember(Name = "approvals", Order = 535)]
        public BusinessContainer<FacturaDeCompraAprobacion> Aprobaciones
        {
            get { return aprobaciones; }
            set
            {
                aprobaciones = value;
            }
        }

        [DataMember(Name = "images", Order = 540)]
        public BusinessContainer<ArchivoFacturas> Imagenes
        {
            get { return imagenes; }
            set
            {
                imagenes = value;
            }
        }

        [DataMember(Name = "documents", Order = 550)]
        public BusinessContainer<ArchivoFacturas> Archivos
        {
            get { return archivos; }
            set
            {
                archivos = value;
            }
        }

        /// <summary>
        /// No constructor initializes this auto-property, so it is null until assigned. Without
        /// DataMember it is not serialized.
        /// </summary>
        public BusinessContainer<ImpuestoFactura> Impuestos { get; set; }

        public BusinessContainer<ArchivoFacturas> ArchivosFactura
        {
            get { return archivosFactura; }
            set
            {
                archivosFactura = value;
            }
        }

        /// <summary>
        /// Order 140 is shared with readonly_exchangeRateDate and supplier. Ordered by name,
        /// company comes first, then readonly_exchangeRateDate, then supplier.
        /// </summary>
        [DataMember(Name = "company", Order = 140)]
        public EmpresaBCtl EmpresaFacCompra
        {
            get { return empresaFacCompra; }
            set
            {
                // ReferenceEquals means another instance with equal contents still counts as a
                // change, while reassigning the same instance records nothing.
                if (!Object.ReferenceEquals(empresaFacCompra, value))
                {
                    empresaFacCompra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaFacCompra");
                }
            }
        }

        [DataMember(Name = "supplier", Order = 140)]
        public ProveedorBCtl ProveedorFacCompra
        {
            get { return proveedorFacCompra; }
            set
            {
                if (!Object.ReferenceEquals(proveedorFacCompra, value))
                {
                    proveedorFacCompra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ProveedorFacCompra");
                }
            }
        }

        public BusinessContainer<Core.Comunes.TipoIva> TiposIvaFacCompra
        {
            // Not serialized and starts null. Its setter, like the other object-reference setters,
            // compares by reference before flagging TiposIvaFacCompra modified.
            get { return tiposIvaFacCompra; }
            set
            {
                if (!Object.ReferenceEquals(tiposIvaFacCompra, value))
                {
                    tiposIvaFacCompra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TiposIvaFacCompra");
                }
            }
        }

        [DataMember(Name = "isPaymentDue", Order = 240)]
        public bool ExisteVencimientoPago
        {
            get
            {
                return existeVencimientoPago;
            }
            set
            {
                existeVencimientoPago = value;
            }
        }

        public void verificarExisteVencimientoPago()
        {
            // Global and detailed invoices are judged by Vencimientos. A due counts as paid when
            // FechaPago is later than DateUtil.NullValueGenexus: with one due at that value and
            // another at a real date, the second sets the flag. Nothing here resets the flag to
            // false.
            if (this.TipoFactura == FacturaDeCompra.TIPO_FACT_GLOBAL || this.TipoFactura == FacturaDeCompra.TIPO_FACT_DETALLADA)
            {
                // A null container, which the field-by-field constructor leaves behind, is skipped
                // rather than iterated. The loop keeps going after a paid due, but only repeats
                // the same assignment.
                if(Vencimientos!=null)
                foreach (FacturaDeCompraVencimiento facturaDeCompraVencimiento in Vencimientos)
                {
                    if (facturaDeCompraVencimiento.FechaPago > DateUtil.NullValueGenexus)
                        ExisteVencimientoPago = true;
                }
            }
            // Reception invoices use VencimientosRecepcion with the same date rule. Any other
            // TipoFactura leaves the flag as it was, and a true from an earlier call or from the
            // setter survives.
            if (this.TipoFactura == FacturaDeCompra.TIPO_FACT_RECEPCION)
            {
                if(VencimientosRecepcion!=null)
                foreach (FacturaDeRecepcionVenc facturaDeRecepcionVenc in VencimientosRecepcion)
                {
                    if (facturaDeRecepcionVenc.FechaPago > DateUtil.NullValueGenexus)
                        ExisteVencimientoPago = true;
                }
            }
        }

        /// <summary>
        /// Not serialized and not part of persistence state. The setter always raises
        /// OnPropertyChanged("IsSelected"), even when the value is unchanged, and never calls
        /// ChangePersistenceState.
        /// </summary>
        private bool isSelected;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Auto-properties serialized at Orders 400 to 460 but set without change tracking, so
        /// loading them never marks the invoice modified.
        /// </summary>
        [DataMember(Name = "readonly_receptionNumber", Order = 400)]
        public string NUMERO_RECEPCION { get; set; }

        [DataMember(Name = "readonly_receptionDate", Order = 410)]
        public DateTime FECHA_RECEPCION { get; set; }

        [DataMember(Name = "readonly_receptionOriginCurrency", Order = 420)]
        public string MONEDA_ORIGEN_RECEPCION { get; set; }

        [DataMember(Name = "readonly_receptionTotalTaxBaseOriginCurrency", Order = 430)]
        public decimal BASE_IMPONIBLE_MONEDA_ORIGEN_RECEPCION { get; set; }

        [DataMember(Name = "readonly_receptionTotalOriginCurrency", Order = 440)]
        public decimal IMPORTE_MONEDA_ORIGEN_RECEPCION { get; set; }

        [DataMember(Name = "readonly_receptionTotalTaxBaseCompanyCurrency", Order = 450)]
        public decimal BASE_IMPONIBLE_MONEDA_BASE_RECEPCION { get; set; }

        [DataMember(Name = "readonly_receptionTotalCompanyCurrency", Order = 460)]
        public decimal IMPORTE_MONEDA_BASE_RECEPCION { get; set; }

        [DataMember(Name = "readonly_invoicedReceptionNumber", Order = 470)]
        public String FacturaDeRecepcionNro
        {
            get
            {
                return facturaDeRecepcionNro;
            }
            set
            {
                facturaDeRecepcionNro = value;
            }
        }

        [DataMember(Name = "readonly_invoicedReceptionDate", Order = 480)]
        public DateTime FacturaDeRecepcionFecha
        {
            get
            {
                return facturaDeRecepcionFecha;
            }
            set
            {
                facturaDeRecepcionFecha = value;
            }
        }

        /// <summary>
        /// Auto-property at Order 490, the last ordered header member, just before the child
        /// containers that start at Order 500.
        /// </summary>
        [DataMember(Name = "readonly_deletionRequest", Order = 490)]
        public string PeticionDeBorrado { get; set; }


        /// <summary>
        /// Named but without Order. DataContractSerializer writes it alongside the other unordered
        /// members, sorted by name, ahead of companyId and every other ordered member of this
        /// class.
        /// </summary>
        [DataMember(Name="LastUpdate")]
        public DateTime UltimaActualizacion
        {
            get { return ultimaActualizacion; }
            set
            {
                if (ultimaActualizacion != value)
                {
                    ultimaActualizacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaActualizacion");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name="UserLastUpdate")]
        public String UsuarionUltimaActualizacion
        {
            get { return usuarionUltimaActualizacion; }
            set
            {
                if (usuarionUltimaActualizacion != value)
                {
                    usuarionUltimaActualizacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarionUltimaActualizacion");
                }
            }
        }

        [DataMember(Name="createdDate")]
        public DateTime FechaCreacion
        {
            get { return fechaCreacion; }
            set
            {
                if (fechaCreacion != value)
                {
                    fechaCreacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaCreacion");
                }
            }
        }

        [DataMember(Name="creatorUser")]
        public String UsuarioCreacion
        {
            get { return usuarioCreacion; }
            set
            {
                if (usuarioCreacion != value)
                {
                    usuarioCreacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioCreacion");
                }
            }
        }

        [DataMember(Name="purchaseType")]
        public int IdCompraTipo
        {
            get { return idCompraTipo; }
            set
            {
                if (idCompraTipo != value)
                {
                    idCompraTipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdCompraTipo");
                }
            }
        }

        [DataMember(Name="movementClass")]
        public String ClaseMovimiento
        {
            get { return claseMovimiento; }
            set
            {
                if (claseMovimiento != value)
                {
                    claseMovimiento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ClaseMovimiento");
                }
            }
        }

        [DataMember(Name="idEmployee")]
        public int TrabajadorRecibe
        {
            get { return trabajadorRecibe; }
            set
            {
                if (trabajadorRecibe != value)
                {
                    trabajadorRecibe = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TrabajadorRecibe");
                }
            }
        }

        [DataMember]
        public String Bultos
        {
            get { return bultos; }
            set
            {
                if (bultos != value)
                {
                    bultos = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Bultos");
                }
            }
        }

        [DataMember]
        public String Referencia1
        {
            get { return referencia1; }
            set
            {
                if (referencia1 != value)
                {
                    referencia1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Referencia1");
                }
            }
        }

        [DataMember]
        public String Referencia2
        {
            get { return referencia2; }
            set
            {
                if (referencia2 != value)
                {
                    referencia2 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Referencia2");
                }
            }
        }

        [DataMember]
        public String Comentarios
        {
            get { return comentarios; }
            set
            {
                if (comentarios != value)
                {
                    comentarios = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Comentarios");
                }
            }
        }

        /// <summary>
        /// Copy does not transfer this value, ObraTipoNombre or NumeroLote, so after a Copy these
        /// three keep whatever the target already held.
        /// </summary>
        [DataMember]
        public String ObraCodigoEditable
        {
            get { return obraCodigoEditable; }
            set
            {
                if (obraCodigoEditable != value)
                {
                    obraCodigoEditable = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObraCodigoEditable");
                }
            }
        }

        [DataMember]
        public String ObraTipoNombre
        {
            get { return obraTipoNombre; }
            set
            {
                if (obraTipoNombre != value)
                {
                    obraTipoNombre = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObraTipoNombre");
                }
            }
        }

        [DataMember]
        public String NumeroLote
        {
            get { return numeroLote; }
            set
            {
                if (numeroLote != value)
                {
                    numeroLote = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroLote");
                }
            }
        }

        /// <summary>
        /// Method Equals: override de la clase Object.
        /// </summary>
        /// <param name="obj">Parametro: Sobre este elemento hace la comparación.</param>
        /// <returns>Retorno: boolean según si es o no igual.</returns>
        public override bool Equals(object obj)
        {
            // The is test also rejects null, returning false. Strings are compared with ordinal,
            // case-sensitive Equals, so NroFactura "a1" and "A1" make two invoices unequal, and
            // FechaFactura must match to the tick.
            if (!(obj is FacturaDeCompra))
                return false;
            else
                return (this.codEmpresa.Equals(((FacturaDeCompra)obj).Empresa) &&
                    this.tipoDocumento.Equals(((FacturaDeCompra)obj).TipoDocumento) &&
                    this.codProveedor.Equals(((FacturaDeCompra)obj).CodProveedor ) &&
                    this.nroFactura.Equals(((FacturaDeCompra)obj).NroFactura) &&
                    this.fechaFactura.Equals(((FacturaDeCompra)obj).FechaFactura));
        }

        /// <summary>
        /// Method GetHashCode: override de la clase Object.
        /// </summary>
        /// <returns>Retorno: int Id.</returns>
        public override int GetHashCode()
        {
            // Sums the hash codes of the same five members Equals reads, so equal invoices hash
            // equally; the sum wraps on overflow in an unchecked context. Changing a key member
            // after the object enters a hash-based collection leaves it filed under its old hash.
            return codEmpresa.GetHashCode() + tipoDocumento.GetHashCode()
                + codProveedor.ToString().GetHashCode() + nroFactura.GetHashCode()
                + fechaFactura.ToString().GetHashCode();
        }

        /// <summary>
        /// Realiza operacion de copiado de un objeto a otro.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException when objBO is another BusinessObject type. A
            // null objBO passes the cast and fails at the first member read.
            FacturaDeCompra aux = (FacturaDeCompra)objBO;
            // Values go through the public setters, so each differing value reaches
            // ChangePersistenceState and the key setters raise IsKeyChanged. A value already equal
            // on this instance records nothing.
            this.Empresa = aux.Empresa;
            this.TipoDocumento = aux.TipoDocumento;
            this.CodProveedor = aux.CodProveedor;
            this.NroFactura = aux.NroFactura;
            this.FechaFactura = aux.FechaFactura;
            this.TipoFactura = aux.TipoFactura;
            this.MonedaLegal = aux.MonedaLegal;
            this.ImporteLegal = aux.ImporteLegal;
            this.NIF = aux.NIF;
            this.NomProveedor = aux.NomProveedor;
            this.Direccion = aux.Direccion;
            this.CodPostal = aux.CodPostal;
            this.FormaPago = aux.FormaPago;
            this.MonedaOrigen = aux.MonedaOrigen;
            this.TipoCambio = aux.TipoCambio;
            this.FechaTipoCambio = aux.FechaTipoCambio;
            this.ImporteOrigen = aux.ImporteOrigen;
            // From here the source is read through its private fields; within the class this
            // yields the same values as the getters.
            this.TipoTercero = aux.tipoTercero;
            this.TipoIva = aux.tipoIva;
            this.NroDocumento = aux.nroDocumento;
            this.FechaContabilizacion = aux.fechaContabilizacion;
            this.PorcRetencionTotal = aux.porcRetencionTotal;
            this.CodRetencionTotal = aux.codRetencionTotal;
            this.FormaPagoRetencion = aux.formaPagoRetencion;
            this.UltimoRecibo = aux.ultimoRecibo;
            this.PorcRetencion = aux.porcRetencion;
            this.CodRetencion = aux.codRetencion;
            this.CodProvinciaRetencion = aux.codProvinciaRetencion;
            this.UltimaLinea = aux.ultimaLinea;
            this.Descuadre = aux.descuadre;
            this.TotalIva = aux.totalIva;
            this.PorcRetencionPromocion = aux.porcRetencionPromocion;
            this.CodRetencionPromocion = aux.codRetencionPromocion;
            this.RelacionAlbaranConFactura = aux.relacionAlbaranConFactura;
            this.Delegacion = aux.delegacion;
            this.Facturado = aux.facturado;
            // Writing the shared date through FechaContabilizacionAlbaran reports that tag, not
            // FechaBloqueo.
            this.FechaContabilizacionAlbaran = aux.fechaContabilizacionAlbaran;
            this.SerieDocRetencion = aux.serieDocRetencion;
            this.NroDocRetencion = aux.nroDocRetencion;
            this.FechaCreacion = aux.FechaCreacion;
            this.UsuarioCreacion = aux.UsuarioCreacion;
            this.IdCompraTipo = aux.IdCompraTipo;
            this.ClaseMovimiento = aux.ClaseMovimiento;
            this.TrabajadorRecibe = aux.TrabajadorRecibe;
            this.Bultos = aux.Bultos;
            this.Referencia1 = aux.Referencia1;
            this.Referencia2 = aux.Referencia2;
            this.Comentarios = aux.Comentarios;
            this.UltimaActualizacion = aux.UltimaActualizacion;
            this.UsuarionUltimaActualizacion = aux.UsuarionUltimaActualizacion;

            // Assigning a fresh container marks Lineas modified. Each source line is then copied
            // into a new FacturaDeCompraLinea, so the two invoices hold different line objects.
            this.Lineas = new BusinessContainer<FacturaDeCompraLinea>();
            if (aux.Lineas != null)
            foreach (FacturaDeCompraLinea facturaDeCompraLinea in aux.Lineas)
            {
                FacturaDeCompraLinea facturaDeCompraLineaAux = new FacturaDeCompraLinea();
                facturaDeCompraLineaAux.Copy(facturaDeCompraLinea);
                Lineas.Add(facturaDeCompraLineaAux);
            }

            // Dues are rebuilt the same way, but the Vencimientos setter records no change.
            // LineasRecepcion, VencimientosRecepcion, Aprobaciones and the file containers keep
            // their current contents on this instance.
            this.Vencimientos = new BusinessContainer<FacturaDeCompraVencimiento>();
            if (aux.Vencimientos != null)
            foreach (FacturaDeCompraVencimiento facturaDeCompraVencimiento in aux.Vencimientos)
            {
                FacturaDeCompraVencimiento facturaDeCompraVencimientoAux = new FacturaDeCompraVencimiento();
                facturaDeCompraVencimientoAux.Copy(facturaDeCompraVencimiento);
                Vencimientos.Add(facturaDeCompraVencimientoAux);
            }

        }

        /// <summary>
        /// Quita espacios a ambos lados del string en NroFactura
        /// </summary>
        public void trimNroFactura()
        {
            // Writes the field directly, so unlike the NroFactura setter it neither calls
            // ChangePersistenceState nor raises IsKeyChanged, yet Equals and GetHashCode see the
            // new value. For example, "  F-12 " becomes "F-12". nroFactura must be non-null here.
            nroFactura = nroFactura.Trim();
            // The direct field write raises no notification on its own, so
            // OnPropertyChanged("NroFactura") is called explicitly.
            OnPropertyChanged("NroFactura");
        }
    }
}
