/*
 * Models a purchase order or requisition, identified by the triple of company code, document type
 * and correlative number, along with supplier, project, currency, dates, amounts and child
 * collections of lines, images, documents and extensions. Scalar setters write only on change and
 * report the property name to the base BusinessObject as Modified; the three key setters also
 * raise IsKeyChanged. Equals and GetHashCode use only the key triple. Copy sends the persisted
 * values through the setters, so copying is tracked like editing. Descriptive readonly_ properties
 * travel in the data contract but are neither tracked nor copied.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using Zalvovex.Renrerix.Utils;

using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;

namespace Zalvovex.Renrerix.Core.Almacenes
{
	/// <summary>
	/// Pedidos de Compra - Módulo de Almacenes
	/// </summary>
    [DataContract(Name = "PurchaseOrder", Namespace = "Core")]
    public class PedidoDeCompra : BusinessObject
    {
        /// <summary>
        /// Single-letter codes for TipoDocumento, whose attributes allow one character; each _DESC
        /// field holds the display text for its code.
        /// </summary>
        public static String TIPO_DOC_PEDIDO = "P"; 
        public static String TIPO_DOC_REQUISICION = "R";
        public static String TIPO_DOC_PEDIDO_DESC = "Pedido de Compra";
        public static String TIPO_DOC_REQUISICION_DESC = "Requisición de Compra";

        /// <summary>
        /// Two-letter order state codes, each paired with a display text in a _DESC constant.
        /// </summary>
        public const String ESTADO_PENDIENTE_TOT = "PT"; // pendiente totalmente
        public const String ESTADO_RECIBIDO_TOT = "RT";  // recibido totalmente
        public const String ESTADO_RECIBIDO_PAR = "RP";  // recibido parcialmente
        public const String ESTADO_PENDIENTE_TOT_DESC = "Pendiente totalmente";
        public const String ESTADO_RECIBIDO_TOT_DESC = "Recibido totalmente";
        public const String ESTADO_RECIBIDO_PAR_DESC = "Recibido parcialmente";

        /// <summary>
        /// Single-letter assignment codes with display labels; the order itself stores the
        /// warehouse-or-project choice as the boolean esAlmacenDeProyecto.
        /// </summary>
        public const String TIPO_ASIG_ALMPROYECTO = "S";
        public const String TIPO_ASIG_PROYECTO = "N";
        public const String TIPO_ASIG_ALMPROYECTO_DESCR = "Almacén (Stock)";
        public const String TIPO_ASIG_PROYECTO_DESCR = "Proyecto (Coste)";

		#region Attributes
		private string codEmpresa;
        private string tipoDocumento;
        /// <summary>
        /// Third part of the key, with codEmpresa and tipoDocumento; numero below is a separate
        /// number outside the key.
        /// </summary>
        private long nroCorrelativo;
        /// <summary>
        /// Filled from the constructor's codigoManual argument.
        /// </summary>
        private string numero;
        private int codDelegacion;
        private int codProveedor;
        private string codProyecto;
        private Boolean esAlmacenDeProyecto;
        private string codMoneda;
        private string codFormaPago;
        private DateTime fechaPedido;
        private DateTime fechaEntrega;
        /// <summary>
        /// The two amounts, the rate and the rate date are stored independently; nothing in this
        /// class derives one from the others, so whoever sets them keeps them consistent.
        /// </summary>
        private decimal importeMonedaBase;
        private decimal importeMonedaOrigen;
        private decimal tipoCambio;
        private DateTime tipoCambioFecha;
        private string comentarios;
        private DateTime ultimaActualizacion;
        /// <summary>
        /// Holds who last updated the order; the spelling carries through to the public property
        /// and to the name reported as Modified.
        /// </summary>
        private string usuarionUltimaActualizacion;
        /// <summary>
        /// Created empty in both constructors, so the collections are not null after construction
        /// unless a caller assigns null through a property.
        /// </summary>
        private BusinessContainer<PedidoDeCompraLin> lineas;
        private BusinessContainer<PedidoDeCompraArchivo> imagenes;
        private BusinessContainer<PedidoDeCompraArchivo> documentos;
        /// <summary>
        /// Starts null in both constructors; unlike the collections it gets no empty default.
        /// </summary>
        private byte[] imagenPorDefecto;
        private int idPedidoTipo;
        private string direccionEntregaManual;
        /// <summary>
        /// Kept as text, not a number, like entregaParcial and the manual description fields.
        /// </summary>
        private string costeTransporte;
        private int idPedidoTipoEmbalaje;
        private string entregaParcial;
        private string codigoTrabajo;
        private string equipo;
        private string formaPagoDescripcionManual;
        private string fechaVencimientoDescripcionManual;
        private DateTime fechaCreacion;
        private string usuarioCreacion;
        /// <summary>
        /// Created in both constructors alongside the other collections, though declared last.
        /// </summary>
        private BusinessContainer<PedidoDeCompraAmp> ampliaciones;		
		#endregion

		#region Constructors
		/// <summary>
		/// Every string starts empty and every date at the DateUtil null-date sentinel, so
		/// FechaPedidoToString gives empty text for a new order.
		/// </summary>
		public PedidoDeCompra() : base ()
		{
			codEmpresa = string.Empty;
            tipoDocumento = string.Empty;
            nroCorrelativo = 0;
            numero = string.Empty;
            codDelegacion = 0;
            codProveedor = 0;
            codProyecto = string.Empty;
            esAlmacenDeProyecto = false;
            codMoneda = string.Empty;
            codFormaPago = string.Empty;
            fechaPedido = DateUtil.NullValueGenexus;
            fechaEntrega = DateUtil.NullValueGenexus;
            importeMonedaBase = 0;
            importeMonedaOrigen = 0;
            tipoCambio = 0;
            tipoCambioFecha = DateUtil.NullValueGenexus;
            comentarios = string.Empty;
            ultimaActualizacion = DateUtil.NullValueGenexus;
            usuarionUltimaActualizacion = string.Empty;
            lineas = new BusinessContainer<PedidoDeCompraLin>();
            imagenes = new BusinessContainer<PedidoDeCompraArchivo>();
            documentos = new BusinessContainer<PedidoDeCompraArchivo>();
            imagenPorDefecto = null;
            idPedidoTipo = 0;
            direccionEntregaManual = string.Empty;
            costeTransporte = string.Empty;
            idPedidoTipoEmbalaje = 0;
            entregaParcial = string.Empty;
            codigoTrabajo = string.Empty;
            equipo = string.Empty;
            formaPagoDescripcionManual = string.Empty;
            fechaVencimientoDescripcionManual = string.Empty;
            fechaCreacion = DateUtil.NullValueGenexus;
            usuarioCreacion = string.Empty;
            ampliaciones = new BusinessContainer<PedidoDeCompraAmp>();
		}

        /// <summary>
        /// Assigns fields directly, so a freshly built order is neither Modified nor flagged with
        /// IsKeyChanged. codigoManual becomes Numero and esAlmacen becomes EsAlmacenDeProyecto.
        /// Lines, images, documents and extensions always start empty and the default image starts
        /// null, whatever the caller holds.
        /// </summary>
        public PedidoDeCompra(string codEmpresa, string tipoDocumento, long nroCorrelativo, string codigoManual, int codDelegacion, int codProveedor, string codProyecto, bool esAlmacen, string codMoneda, string codFormaPago, DateTime fechaPedido, DateTime fechaEntrega, decimal importeMonedaBase, decimal importeMonedaOrigen, decimal tipoCambio, DateTime tipoCambioFecha, string comentarios, DateTime ultimaActualizacion, string usuarionUltimaActualizacion, int idPedidoTipo, string direccionEntregaManual, string costeTransporte, int idPedidoTipoEmbalaje, string entregaParcial, string codigoTrabajo, string equipo, string formaPagoDescripcionManual, string fechaVencimientoDescripcionManual, DateTime fechaCreacion, string usuarioCreacion)
            : base()
        {
            this.codEmpresa = codEmpresa;
            this.tipoDocumento = tipoDocumento;
            this.nroCorrelativo = nroCorrelativo;
            this.numero = codigoManual;
            this.codDelegacion = codDelegacion;
            this.codProveedor = codProveedor;
            this.codProyecto = codProyecto;
            this.esAlmacenDeProyecto = esAlmacen;
            this.codMoneda = codMoneda;
            this.codFormaPago = codFormaPago;
            this.fechaPedido = fechaPedido;
            this.fechaEntrega = fechaEntrega;
            this.importeMonedaBase = importeMonedaBase;
            this.importeMonedaOrigen = importeMonedaOrigen;
            this.tipoCambio = tipoCambio;
            this.tipoCambioFecha = tipoCambioFecha;
            this.comentarios = comentarios;
            this.ultimaActualizacion = ultimaActualizacion;
            this.usuarionUltimaActualizacion = usuarionUltimaActualizacion;
            this.lineas = new BusinessContainer<PedidoDeCompraLin>();
            this.imagenes = new BusinessContainer<PedidoDeCompraArchivo>();
            this.documentos = new BusinessContainer<PedidoDeCompraArchivo>();
            this.imagenPorDefecto = null;
            this.idPedidoTipo = idPedidoTipo;
            this.direccionEntregaManual = direccionEntregaManual;
            this.costeTransporte = costeTransporte;
            this.idPedidoTipoEmbalaje = idPedidoTipoEmbalaje;
            this.entregaParcial = entregaParcial;
            this.codigoTrabajo = codigoTrabajo;
            this.equipo = equipo;
            this.formaPagoDescripcionManual = formaPagoDescripcionManual;
            this.fechaVencimientoDescripcionManual = fechaVencimientoDescripcionManual;
            this.fechaCreacion = fechaCreacion;
            this.usuarioCreacion = usuarioCreacion;
            ampliaciones = new BusinessContainer<PedidoDeCompraAmp>();
        }

		#endregion

		#region Properties
		[ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "CompanyId", Order = 10)]
        public string CodEmpresa
        {
            get { return codEmpresa; }
            set
            {
                // Ordinal string comparison: setting the same text again leaves the persistence
                // state untouched.
                if (codEmpresa != value)
                {
                    codEmpresa = value;
                    // Part of the identity used by Equals and GetHashCode, so a change is flagged
                    // apart from ordinary edits.
                    IsKeyChanged = true;
                    ChangePersistenceState( PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }

        /// <summary>
        /// The setter accepts any string. The attributes declare a non-blank rule of at most one
        /// character, which both TIPO_DOC codes meet.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "DocumentType", Order = 20)]
        public string TipoDocumento
        {
            get { return tipoDocumento; }
            set
            {
                if (tipoDocumento != value)
                {
                    tipoDocumento = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDocumento");
                }
            }
        }

        /// <summary>
        /// Key part stored as a number; a change raises IsKeyChanged like the two string key parts.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "CorrelativeNumber", Order = 30)]
        public long NroCorrelativo
        {
            get { return nroCorrelativo; }
            set
            {
                if (nroCorrelativo != value)
                {
                    nroCorrelativo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroCorrelativo");
                }
            }
        }

        /// <summary>
        /// Not a key part: a change marks Modified but leaves IsKeyChanged alone.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Number", Order = 40)]
        public string Numero
        {
            get { return numero; }
            set
            {
                if (numero != value)
                {
                    numero = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Numero");
                }
            }
        }

        /// <summary>
        /// Plain int code; the same change check applies, so repeating the current value is not
        /// tracked.
        /// </summary>
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember(Name = "LocationId", Order = 50)]
        public int CodDelegacion
        {
            get { return codDelegacion; }
            set
            {
                if (codDelegacion != value)
                {
                    codDelegacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodDelegacion");
                }
            }
        }


        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "SupplierId", Order = 60)]
        public int CodProveedor
        {
            get { return codProveedor; }
            set
            {
                if (codProveedor != value)
                {
                    codProveedor = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "ProjectId", Order = 70)]
        public string CodProyecto
        {
            get { return codProyecto; }
            set
            {
                if (codProyecto != value)
                {
                    codProyecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodProyecto");
                }
            }
        }

        
        /// <summary>
        /// The boolean form of the assignment choice described by the TIPO_ASIG codes above.
        /// </summary>
        [DataMember(Name = "IsProjectWarehouse", Order = 80)]
        public Boolean EsAlmacenDeProyecto
        {
            get { return esAlmacenDeProyecto; }
            set
            {
                if (esAlmacenDeProyecto != value)
                {
                    esAlmacenDeProyecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EsAlmacenDeProyecto");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "CurrencyId", Order = 90)]
        public string CodMoneda
        {
            get { return codMoneda; }
            set
            {
                if (codMoneda != value)
                {
                    codMoneda = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodMoneda");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "PaymentMethodId", Order = 100)]
        public string CodFormaPago
        {
            get { return codFormaPago; }
            set
            {
                if (codFormaPago != value)
                {
                    codFormaPago = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodFormaPago");
                }
            }
        }

        [DataMember(Name = "OrderDate", Order = 110)]
        public DateTime FechaPedido
        {
            get { return fechaPedido; }
            set
            {
                // DateTime != compares the full value including the time, so the same day at a
                // different time still counts as a change.
                if (fechaPedido != value)
                {
                    fechaPedido = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaPedido");
                    // FechaPedidoToString has no setter and is computed from fechaPedido, so its
                    // change notice is raised here to keep anything bound to it in step.
                    OnPropertyChanged("FechaPedidoToString");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "DeliveryDate", Order = 120)]
        public DateTime FechaEntrega
        {
            get { return fechaEntrega; }
            set
            {
                if (fechaEntrega != value)
                {
                    fechaEntrega = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaEntrega");
                }
            }
        }

        /// <summary>
        /// A length rule on a decimal; the setter itself accepts any value.
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "AmountInBaseCurrency", Order = 130)]
        public decimal ImporteMonedaBase
        {
            get { return importeMonedaBase; }
            set
            {
                if (importeMonedaBase != value)
                {
                    importeMonedaBase = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaBase");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "AmountInOriginCurrency", Order = 140)]
        public decimal ImporteMonedaOrigen
        {
            get { return importeMonedaOrigen; }
            set
            {
                if (importeMonedaOrigen != value)
                {
                    importeMonedaOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaOrigen");
                }
            }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        [DataMember(Name = "ExchangeRate", Order = 150)]
        public decimal TipoCambio
        {
            get { return tipoCambio; }
            set
            {
                if (tipoCambio != value)
                {
                    tipoCambio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCambio");
                }
            }
        }

        [DataMember(Name = "ExchangeRateDate", Order = 160)]
        public DateTime TipoCambioFecha
        {
            get { return tipoCambioFecha; }
            set
            {
                if (tipoCambioFecha != value)
                {
                    tipoCambioFecha = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCambioFecha");
                }
            }
        }

        [DataMember(Name = "Comments", Order = 170)]
        public string Comentarios
        {
            get { return comentarios; }
            set
            {
                if (comentarios != value)
                {
                    comentarios = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Comentarios");
                }
            }
        }

        /// <summary>
        /// Like every other property here, this is stored only as given; the class never stamps it
        /// with the current time.
        /// </summary>
        [DataMember(Name = "LastUpdate", Order = 180)]
        public DateTime UltimaActualizacion
        {
            get { return ultimaActualizacion; }
            set
            {
                if (ultimaActualizacion != value)
                {
                    ultimaActualizacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaActualizacion");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "UserLastUpdate", Order = 190)]
        public string UsuarionUltimaActualizacion
        {
            get { return usuarionUltimaActualizacion; }
            set
            {
                if (usuarionUltimaActualizacion != value)
                {
                    usuarionUltimaActualizacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarionUltimaActualizacion");
                }
            }
        }

        /// <summary>
        /// Replacing the container does not call ChangePersistenceState, so swapping the whole
        /// collection is not tracked as a modification.
        /// </summary>
        [DataMember(Name = "Details", Order = 200)]
        public BusinessContainer<PedidoDeCompraLin> Lineas
        {
            get { return lineas; }
            set { lineas = value; }
        }

        /// <summary>
        /// Images and documents share the element type PedidoDeCompraArchivo and are told apart
        /// only by which container holds them.
        /// </summary>
        [DataMember(Name = "Images", Order = 210)]
        public BusinessContainer<PedidoDeCompraArchivo> Imagenes
        {
            get { return imagenes; }
            set { imagenes = value; }
        }

        [DataMember(Name = "Documents", Order = 220)]
        public BusinessContainer<PedidoDeCompraArchivo> Documentos
        {
            get { return documentos; }
            set { documentos = value; }
        }

        [DataMember(Name = "DefaultImage", Order = 230)]
        public byte[] ImagenPorDefecto
        {
            get { return imagenPorDefecto; }
            set
            {
                // For arrays != compares references: a new array with identical bytes still marks
                // Modified, and changing the current array in place does not.
                if (imagenPorDefecto != value)
                {
                    imagenPorDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto");
                }
            }
        }

        [DataMember(Name = "Extensions", Order = 200)]
        public BusinessContainer<PedidoDeCompraAmp> Ampliaciones
        {
            // Like the other collections, replacing this container is not reported as Modified.
            get { return ampliaciones; }
            set { ampliaciones = value; }
        }
        #endregion

        #region Interface
        public override bool Equals(object obj)
	    {
        	// Compares only the key triple; the strings use String.Equals, which is ordinal and
        	// case-sensitive, so "a" and "A" differ.
        	if(obj is PedidoDeCompra)
        		return (codEmpresa.Equals(((PedidoDeCompra)obj).CodEmpresa) && tipoDocumento.Equals(((PedidoDeCompra)obj).TipoDocumento) && nroCorrelativo.Equals(((PedidoDeCompra)obj).NroCorrelativo));
        	else
            	return false;
	    }
	    
	    public override int GetHashCode()
	    {
	        // Sums three hash codes, and overflow wraps silently. Equal objects get equal hashes
	        // because both methods read the same three values in the same way.
	        return codEmpresa.GetHashCode() + tipoDocumento.GetHashCode() + nroCorrelativo.ToString().GetHashCode();
	    }
	    
	    public PedidoDeCompra Clone()
	    {
	        // Typed wrapper; the cast throws when the base GetClone returns another type.
	        return (PedidoDeCompra)this.GetClone();
	    }
	    
		public override void Copy(BusinessObject objBO)
		{
			// The cast throws InvalidCastException for any other BusinessObject type.
			PedidoDeCompra info = (PedidoDeCompra)objBO;
			// Each scalar goes through its setter, so only differing values become Modified, and a
			// differing key part sets IsKeyChanged on this order.
			CodEmpresa = info.CodEmpresa;
            TipoDocumento = info.TipoDocumento;
            NroCorrelativo = info.NroCorrelativo;
            Numero = info.Numero;
            CodDelegacion = info.CodDelegacion;
            CodProveedor = info.CodProveedor;
            CodProyecto = info.CodProyecto;
            EsAlmacenDeProyecto = info.EsAlmacenDeProyecto;
            CodMoneda = info.CodMoneda;
            CodFormaPago = info.CodFormaPago;
            FechaPedido = info.FechaPedido;
            FechaEntrega = info.FechaEntrega;
            ImporteMonedaBase = info.ImporteMonedaBase;
            ImporteMonedaOrigen = info.ImporteMonedaOrigen;
            TipoCambio = info.TipoCambio;
            TipoCambioFecha = info.TipoCambioFecha;
            Comentarios = info.Comentarios;
            UltimaActualizacion = info.UltimaActualizacion;
            UsuarionUltimaActualizacion = info.UsuarionUltimaActualizacion;
            // The four collections and the default image are assigned by reference, so afterwards
            // both orders share the same containers and array, and a line added through either one
            // is seen by both.
            Lineas = info.Lineas;
            Ampliaciones = info.Ampliaciones;
            Imagenes = info.Imagenes;
            Documentos = info.Documentos;
            ImagenPorDefecto = info.ImagenPorDefecto;
            IdPedidoTipo = info.IdPedidoTipo;
            DireccionEntregaManual = info.DireccionEntregaManual;
            CosteTransporte = info.CosteTransporte;
            IdPedidoTipoEmbalaje = info.IdPedidoTipoEmbalaje;
            EntregaParcial = info.EntregaParcial;
            CodigoTrabajo = info.CodigoTrabajo;
            Equipo = info.Equipo;
            FormaPagoDescripcionManual = info.FormaPagoDescripcionManual;
            FechaVencimientoDescripcionManual = info.FechaVencimientoDescripcionManual;
            FechaCreacion = info.FechaCreacion;
            // The descriptive readonly_ properties, the company and supplier objects and the
            // address parts are not copied and keep this order's values.
            UsuarioCreacion = info.UsuarioCreacion;
		}
        #endregion

        #region custom

        /// <summary>
        /// Has no DataMember attribute, so it is left out of the data contract and computed on each
        /// read.
        /// </summary>
        public string FechaPedidoToString
        {
            get
            {
                // Returns empty text for the null-date sentinel; any other date comes out through
                // ToShortDateString, so its form follows the current culture.
                return fechaPedido.Equals(DateUtil.NullValueGenexus) ? String.Empty : fechaPedido.ToShortDateString();
            }
        }

        /// <summary>
        /// Every auto-property from here through Pais lacks change tracking and is left null by
        /// both constructors; this class never sets them, and they serialize under readonly_ names.
        /// </summary>
        [DataMember(Name = "readonly_supplier_description", Order = 300)]
        public string DescrProveedor
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_company_description", Order = 310)]
        public string DescrEmpresa
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_currency_description", Order = 320)]
        public string DescrMoneda
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_basecurrency_description", Order = 330)]
        public string DescrMonedaBase
        {
            get;
            set;
        }

        /// <summary>
        /// Whole company and supplier objects travel inside the order's data contract, next to
        /// their description strings.
        /// </summary>
        [DataMember(Name = "readonly_company_obj", Order = 340)]
        public EmpresaBCtl EmpresaObj { get; set; }

        [DataMember(Name = "readonly_supplier_obj", Order = 350)]
        public ProveedorBCtl ProveedorObj { get; set; }

        /// <summary>
        /// The full delivery address text is kept beside its separate parts; nothing here builds
        /// one from the others.
        /// </summary>
        [DataMember(Name = "readonly_delivery_fulladdress", Order = 360)]
        public String DireccionDeEntrega { get; set; }

        [DataMember(Name = "readonly_delivery_address", Order = 370)]
        public String Direccion { get; set; }

        [DataMember(Name = "readonly_delivery_postcode", Order = 380)]
        public String CodigoPostal { get; set; }

        [DataMember(Name = "readonly_delivery_city", Order = 390)]
        public String Poblacion { get; set; }

        [DataMember(Name = "readonly_delivery_state", Order = 400)]
        public String Provincia { get; set; }

        [DataMember(Name = "readonly_delivery_country", Order = 410)]
        public String Pais { get; set; }

        /// <summary>
        /// The properties from here to UsuarioCreacion are tracked like the earlier ones but are
        /// not key parts, so they never raise IsKeyChanged.
        /// </summary>
        [DataMember(Name = "OrderType", Order = 420)]
        public int IdPedidoTipo
        {
            get { return idPedidoTipo; }
            set
            {
                if (idPedidoTipo != value)
                {
                    idPedidoTipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdPedidoTipo");
                }
            }
        }

        /// <summary>
        /// A free-text address stored next to the readonly_ delivery address fields, which it does
        /// not affect.
        /// </summary>
        [DataMember(Name = "addressManualDelivery", Order = 430)]
        public string DireccionEntregaManual
        {
            get { return direccionEntregaManual; }
            set
            {
                if (direccionEntregaManual != value)
                {
                    direccionEntregaManual = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DireccionEntregaManual");
                }
            }
        }

        /// <summary>
        /// Text, not a decimal, so any content is accepted and compared as a string.
        /// </summary>
        [DataMember(Name = "transportCost", Order = 440)]
        public string CosteTransporte
        {
            get { return costeTransporte; }
            set
            {
                if (costeTransporte != value)
                {
                    costeTransporte = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CosteTransporte");
                }
            }
        }

        [DataMember(Name = "orderPackagingType", Order = 450)]
        public int IdPedidoTipoEmbalaje
        {
            get { return idPedidoTipoEmbalaje; }
            set
            {
                if (idPedidoTipoEmbalaje != value)
                {
                    idPedidoTipoEmbalaje = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdPedidoTipoEmbalaje");
                }
            }
        }

        /// <summary>
        /// Stored as a string rather than a boolean, so its meaning depends on the codes callers
        /// put in it.
        /// </summary>
        [DataMember(Name = "partialDelivery", Order = 460)]
        public string EntregaParcial
        {
            get { return entregaParcial; }
            set
            {
                if (entregaParcial != value)
                {
                    entregaParcial = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EntregaParcial");
                }
            }
        }

        [DataMember(Name = "workCode", Order = 470)]
        public string CodigoTrabajo
        {
            get { return codigoTrabajo; }
            set
            {
                if (codigoTrabajo != value)
                {
                    codigoTrabajo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoTrabajo");
                }
            }
        }


        [DataMember(Name = "equipment", Order = 480)]
        public string Equipo
        {
            get { return equipo; }
            set
            {
                if (equipo != value)
                {
                    equipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Equipo");
                }
            }
        }

        [DataMember(Name = "paymentMethodManualDescription", Order = 490)]
        public string FormaPagoDescripcionManual
        {
            get { return formaPagoDescripcionManual; }
            set
            {
                if (formaPagoDescripcionManual != value)
                {
                    formaPagoDescripcionManual = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FormaPagoDescripcionManual");
                }
            }
        }

        [DataMember(Name = "expirationDateManualDescription", Order = 500)]
        public string FechaVencimientoDescripcionManual
        {
            get { return fechaVencimientoDescripcionManual; }
            set
            {
                if (fechaVencimientoDescripcionManual != value)
                {
                    fechaVencimientoDescripcionManual = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaVencimientoDescripcionManual");
                }
            }
        }

        /// <summary>
        /// Starts at the null-date sentinel in the parameterless constructor and is set only
        /// through the constructor, this setter or Copy.
        /// </summary>
        [DataMember(Name = "createdDate", Order = 510)]
        public DateTime FechaCreacion
        {
            get { return fechaCreacion; }
            set
            {
                if (fechaCreacion != value)
                {
                    fechaCreacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaCreacion");
                }
            }
        }


        [DataMember(Name = "creatorUser", Order = 520)]
        public string UsuarioCreacion
        {
            get { return usuarioCreacion; }
            set
            {
                if (usuarioCreacion != value)
                {
                    usuarioCreacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioCreacion");
                }
            }
        }

        /// <summary>
        /// Returns true when Lineas is null or empty, and otherwise only when every line's
        /// EstadoEntrega equals "TP". Lines in states TP and TP give true; TP and RP give false.
        /// </summary>
        public bool todasLineasTotPendiente()
        {
            if (Lineas != null)
            {
                // Where followed by Count walks the whole collection. A null EstadoEntrega counts
                // as differing from "TP", so it makes the result false.
                return Lineas.Where(lin => lin.EstadoEntrega != "TP").Count() == 0;
            }
            // A null collection is treated like one whose lines all match.
            return true;
        }


        #endregion
    }
}
