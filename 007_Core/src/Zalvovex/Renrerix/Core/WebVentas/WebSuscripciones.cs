/*
 * Holds one web subscription record: a composite key, payment and billing details, subscriber
 * contact data, period codes, amounts and tax, and containers of history entries and payments.
 * Each tracked property setter compares the new value with the old one. Only on a real change does
 * it report the named property as Modified to the base business object, and the two key setters
 * also raise IsKeyChanged. Read-only properties parse the regular period code, format the two
 * dates, and read product data from the history entry chosen by SusHisActual. Equals, GetHashCode
 * and SuscrKey all rest on the RegId and SusId pair.
 */
using System;
using Zalvovex.Renrerix.Utils;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    /// <summary>
    /// With the data contract attribute on the class, only members tagged DataMember are
    /// serialized, so the computed read-only properties further down never travel with the object.
    /// </summary>
    [DataContractAttribute]
    public class WebSuscripciones : BusinessObject
    {

        /// <summary>
        /// regId and susId together form the identity used by Equals, GetHashCode and SuscrKey;
        /// changing either through its property also raises IsKeyChanged.
        /// </summary>
        private long regId;
        private long susId;
        private string susMedioPago;
        private string susSuscripcionId;
        /// <summary>
        /// Both dates start at DateUtil.NullValueGenexus in the default constructor;
        /// FechaInicioToString and FechaUltimoPagoToString print nothing for any value at or below
        /// DateUtil.MinValue.
        /// </summary>
        private DateTime susFechaInicio;
		private DateTime susFechaUltimoPago;
        private string susEstado;
        private string susPagadorId;
        private string susPagadorEstado;
        private string susPeriodoPrueba1;
        /// <summary>
        /// susPeriodoRegular holds a code such as "1 M": a count, one space, then a unit letter.
        /// SusPeriodoDias and PeriodoRegularToString both split it on the space.
        /// </summary>
        private string susPeriodoRegular;
        private decimal susMontoPeriodoPrueba1;
        private decimal susMontoPriodoRegular;
        private string susMontoMoneda;
        private string susMail;
        private string susUsuario;
        private string susPassword;
        private string susNombre;
        private string susApellido;
        private string susDireccion;
        private string susCiudad;
        private string susProvinciaEstado;
        private string susCodigoPostal;
        private string susPais;
        private string susNombreEmpresa;
        private string susIdCupon;
        private string susIdFiscal;
        private string susComentario;
        private string susPromocion;
        private string susTelefonoPais;
        private string susTelefonoArea;
        private string susTelefonoNumero;
        private string susPaisIp;
        private string susAceptaCondiciones;
        private string susPaisCodigo;
        private decimal susIvaImporte;
        private decimal susIvaPorcentaje;
        private string susTracking;
		/// <summary>
		/// These three fields have setters that store the value without calling
		/// ChangePersistenceState, so editing them alone does not mark the object Modified.
		/// </summary>
		private int licenciasAsignadas;
		private long susProductoCantidad;
		/// <summary>
		/// susHisActual is an index into susHistoricos, and -1 means no entry is selected. The
		/// three product properties near the end return defaults while it is -1.
		/// </summary>
		private int susHisActual;
        /// <summary>
        /// Both containers are created in each constructor, so a new object starts with empty
        /// collections rather than null ones.
        /// </summary>
        private BusinessContainer<WebSuscripcionesHistorico> susHistoricos;
        private BusinessContainer<WebSuscripcionesPagos> susPagos;
		public const string PRODUCTO_GRATUITO = "BrickControl (Prueba Gratuita)";
		public const int SUSID_INICIO = 1;		
        /// <summary>
        /// States, actions, payment media and support values are plain strings, so any comparison
        /// against them is exact and case-sensitive: "activa" does not match ESTADO_ACTIVA.
        /// </summary>
        public const string ESTADO_PRUEBA_GRATUITA = "Prueba Gratuita";
        public const string ESTADO_INACTIVA = "Inactiva";
        public const string ESTADO_ACTIVA = "Activa";
        public const string ESTADO_PENDIENTE = "Pendiente";
        public const string ESTADO_CANCELADA = "Cancelada";
        public const string ESTADO_FINALIZADA = "Finalizada";
        public const string ACCION_SUSCRIBIRME = "Suscribirme";
        public const string ACCION_MODIFICAR = "Modificar";
        public const string ACCION_CANCELAR = "Cancelar";
        public const string ACCION_ACTIVAR = "Activar";
        public const string MEDIO_PAGO_GRATUITA = "Gratuita";
        public const string MEDIO_PAGO_PAYPAL = "Paypal";
        public const string MEDIO_PAGO_DIRECTO = "Directo";
        /// <summary>
        /// Period codes follow the "count space unit" format that SusPeriodoDias parses; each
        /// constant here has a count of one, so SusPeriodoDias turns them into 1, 7, 30 and 365
        /// days.
        /// </summary>
        public const string PERIODO_DIARIO = "1 D";
        public const string PERIODO_SEMANAL = "1 W";
        public const string PERIODO_MENSUAL = "1 M";
        public const string PERIODO_ANUAL = "1 Y";
        /// <summary>
        /// These descriptions are what PeriodoRegularToString returns for a count of one.
        /// PeriodoRegularFromDesc maps each of them back to the matching code above.
        /// </summary>
        public const string PERIODO_DIARIO_DESC = "Diario";
        public const string PERIODO_SEMANAL_DESC = "Semanal";
        public const string PERIODO_MENSUAL_DESC = "Mensual";
        public const string PERIODO_ANUAL_DESC = "Anual";
        public const string SOPORTE_GRATUITO = "Gratuito";
        public const string MODIFICACION_SIGUIENTE_COBRO = "En el siguiente cobro";
        public const string MODIFICACION_INMEDIATA = "De forma inmediata";

        /// <summary>
        /// Strings start empty rather than null, so the string setters compare against a real value
        /// and PeriodoRegularToString can split susPeriodoRegular and return an empty text.
        /// </summary>
        public WebSuscripciones()
        {
			this.regId = 0;
			this.susId = 0;
			this.susMedioPago = String.Empty;
			this.susSuscripcionId = String.Empty;
			this.susFechaInicio = DateUtil.NullValueGenexus;
			this.susFechaUltimoPago = DateUtil.NullValueGenexus;
			this.susEstado = String.Empty;
			this.susPagadorId = String.Empty;
			this.susPagadorEstado = String.Empty;
			this.susPeriodoPrueba1 = String.Empty;
			this.susPeriodoRegular = String.Empty;
			this.susMontoPeriodoPrueba1 = 0;
			this.susMontoPriodoRegular = 0;
			this.susMontoMoneda = String.Empty;
			this.susMail = String.Empty;
			this.susUsuario = String.Empty;
			this.susPassword = String.Empty;
			this.susNombre = String.Empty;
			this.susApellido = String.Empty;
			this.susDireccion = String.Empty;
			this.susCiudad = String.Empty;
			this.susProvinciaEstado = String.Empty;
			this.susCodigoPostal = String.Empty;
			this.susPais = String.Empty;
			this.susNombreEmpresa = String.Empty;
			this.susIdCupon = String.Empty;
			this.susIdFiscal = String.Empty;
			this.susComentario = String.Empty;
			this.susPromocion = String.Empty;
			this.susTelefonoPais = String.Empty;
			this.susTelefonoArea = String.Empty;
			this.susTelefonoNumero = String.Empty;
			this.susPaisIp = String.Empty;
			this.susAceptaCondiciones = String.Empty;
			this.susPaisCodigo = String.Empty;
			this.susIvaImporte = 0;
			this.susIvaPorcentaje = 0;
			this.susTracking = String.Empty;
			this.licenciasAsignadas = 0;
			this.susProductoCantidad = 0;
			// -1 marks that no history entry is selected yet, which keeps SusProductoDescrActual,
			// SusProductoCantActual and SusProductoImpActual from indexing into the still empty
			// susHistoricos.
			this.susHisActual = -1;
            this.susHistoricos = new BusinessContainer<WebSuscripcionesHistorico>();
            this.susPagos = new BusinessContainer<WebSuscripcionesPagos>();
        }

        /// <summary>
        /// Assigns straight to the fields instead of going through the setters, so building an
        /// object this way reports no change and does not raise IsKeyChanged. Both containers start
        /// empty.
        /// </summary>
        public WebSuscripciones(long regId, long susId, string susMedioPago, string susSuscripcionId, DateTime susFechaInicio, DateTime susFechaUltimoPago, string susEstado, string susPagadorId, string susPagadorEstado, string susPeriodoPrueba1, string susPeriodoRegular, decimal susMontoPeriodoPrueba1, decimal susMontoPriodoRegular, string susMontoMoneda, string susMail, string susUsuario, string susPassword, string susNombre, string susApellido, string susDireccion, string susCiudad, string susProvinciaEstado, string susCodigoPostal, string susPais, string susNombreEmpresa, string susIdCupon, string susIdFiscal, string susComentario, string susPromocion, string susTelefonoPais, string susTelefonoArea, string susTelefonoNumero, string susPaisIp, string susAceptaCondiciones, string susPaisCodigo, decimal susIvaImporte, decimal susIvaPorcentaje, string susTracking, int licenciasAsignadas, long susProductoCantidad)
        {
            this.regId = regId;
            this.susId = susId;
            this.susMedioPago = susMedioPago;
            this.susSuscripcionId = susSuscripcionId;
            this.susFechaInicio = susFechaInicio;
			this.susFechaUltimoPago = susFechaUltimoPago;
            this.susEstado = susEstado;
            this.susPagadorId = susPagadorId;
            this.susPagadorEstado = susPagadorEstado;
            this.susPeriodoPrueba1 = susPeriodoPrueba1;
            this.susPeriodoRegular = susPeriodoRegular;
            this.susMontoPeriodoPrueba1 = susMontoPeriodoPrueba1;
            this.susMontoPriodoRegular = susMontoPriodoRegular;
            this.susMontoMoneda = susMontoMoneda;
            this.susMail = susMail;
            this.susUsuario = susUsuario;
            this.susPassword = susPassword;
            this.susNombre = susNombre;
            this.susApellido = susApellido;
            this.susDireccion = susDireccion;
            this.susCiudad = susCiudad;
            this.susProvinciaEstado = susProvinciaEstado;
            this.susCodigoPostal = susCodigoPostal;
            this.susPais = susPais;
            this.susNombreEmpresa = susNombreEmpresa;
            this.susIdCupon = susIdCupon;
            this.susIdFiscal = susIdFiscal;
            this.susComentario = susComentario;
            this.susPromocion = susPromocion;
            this.susTelefonoPais = susTelefonoPais;
            this.susTelefonoArea = susTelefonoArea;
            this.susTelefonoNumero = susTelefonoNumero;
            this.susPaisIp = susPaisIp;
            this.susAceptaCondiciones = susAceptaCondiciones;
            this.susPaisCodigo = susPaisCodigo;
            this.susIvaImporte = susIvaImporte;
            this.susIvaPorcentaje = susIvaPorcentaje;
            this.susTracking = susTracking;
			this.licenciasAsignadas = licenciasAsignadas;
			this.susProductoCantidad = susProductoCantidad;
			this.susHistoricos = new BusinessContainer<WebSuscripcionesHistorico>();
			this.susPagos = new BusinessContainer<WebSuscripcionesPagos>();
        }

        /// <summary>
        /// The validation attributes declare RegId required with a limit of 10 digits; the checks
        /// run wherever those attributes are evaluated, not in this setter.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute()]
        public long RegId
        {
            get
            {
                return regId;
            }
            set
            {
                // Assigning the value it already holds does nothing, so the persistence state
                // stays as it was and the key flag is not raised.
                if (regId != value)
                {
                    this.regId = value;
					// A key change is flagged separately from the Modified state, and the flag is
					// set before ChangePersistenceState is called with the property name.
					IsKeyChanged = true;					
					ChangePersistenceState(PersistenceStateEnum.Modified, "RegId");
                }
            }
        }

        /// <summary>
        /// SusId is the second half of the composite key and follows the same rules as RegId:
        /// required, at most 10 digits, and any real change raises IsKeyChanged.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute()]
        public long SusId
        {
            get
            {
                return susId;
            }
            set
            {
                // Same guard as RegId; setting SusId to its current value leaves both the key flag
                // and the state unchanged.
                if (susId != value)
                {
                    this.susId = value;
					IsKeyChanged = true;					
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusId");
                }
            }
        }

        /// <summary>
        /// Non-key properties follow the RegId pattern without the key flag. The string != operator
        /// compares contents, so assigning an equal string held by another instance still counts as
        /// no change.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string SusMedioPago
        {
            get
            {
                return susMedioPago;
            }
            set
            {
                if (susMedioPago != value)
                {
                    this.susMedioPago = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusMedioPago");
                }
            }
        }

        /// <summary>
        /// The 30-character limit is only declared through the attribute; the setter itself stores
        /// a longer string unchanged.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMemberAttribute()]
        public string SusSuscripcionId
        {
            get
            {
                return susSuscripcionId;
            }
            set
            {
                if (susSuscripcionId != value)
                {
                    this.susSuscripcionId = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusSuscripcionId");
                }
            }
        }

        /// <summary>
        /// DateTime equality compares ticks only and ignores Kind, so a local and a UTC value with
        /// the same ticks count as equal and the setter reports nothing.
        /// </summary>
        [DataMemberAttribute()]
        public DateTime SusFechaInicio
        {
            get
            {
                return susFechaInicio;
            }
            set
            {
                if (susFechaInicio != value)
                {
                    this.susFechaInicio = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusFechaInicio");
                }
            }
        }

        /// <summary>
        /// Same tracking as SusFechaInicio. FechaUltimoPagoToString formats this value and prints
        /// nothing for dates at or below DateUtil.MinValue.
        /// </summary>
        [DataMemberAttribute()]
        public DateTime SusFechaUltimoPago
        {
            get
            {
                return susFechaUltimoPago;
            }
            set
            {
                if (susFechaUltimoPago != value)
                {
                    this.susFechaUltimoPago = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusFechaUltimoPago");
                }
            }
        }

        /// <summary>
        /// SusEstado is free text up to 50 characters; the setter does not check it against the
        /// ESTADO constants.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public string SusEstado
        {
            get
            {
                return susEstado;
            }
            set
            {
                if (susEstado != value)
                {
                    this.susEstado = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusEstado");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string SusPagadorId
        {
            get
            {
                return susPagadorId;
            }
            set
            {
                if (susPagadorId != value)
                {
                    this.susPagadorId = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagadorId");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string SusPagadorEstado
        {
            get
            {
                return susPagadorEstado;
            }
            set
            {
                if (susPagadorEstado != value)
                {
                    this.susPagadorEstado = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagadorEstado");
                }
            }
        }

        /// <summary>
        /// The trial period code is stored as given; SusPeriodoDias and PeriodoRegularToString read
        /// only the regular period, never this one.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string SusPeriodoPrueba1
        {
            get
            {
                return susPeriodoPrueba1;
            }
            set
            {
                if (susPeriodoPrueba1 != value)
                {
                    this.susPeriodoPrueba1 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPeriodoPrueba1");
                }
            }
        }

        /// <summary>
        /// The value set here feeds SusPeriodoDias and PeriodoRegularToString, so it should follow
        /// the "count space unit" format, for example "3 M".
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string SusPeriodoRegular
        {
            get
            {
                return susPeriodoRegular;
            }
            set
            {
                if (susPeriodoRegular != value)
                {
                    this.susPeriodoRegular = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPeriodoRegular");
                }
            }
        }

        /// <summary>
        /// Decimal equality is by value, so assigning 10.00m over 10.0m counts as no change and the
        /// stored value keeps its old scale.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal SusMontoPeriodoPrueba1
        {
            get
            {
                return susMontoPeriodoPrueba1;
            }
            set
            {
                if (susMontoPeriodoPrueba1 != value)
                {
                    this.susMontoPeriodoPrueba1 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusMontoPeriodoPrueba1");
                }
            }
        }

        /// <summary>
        /// Same decimal comparison as the trial amount; the 18-digit limit is declared only through
        /// the attribute.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal SusMontoPriodoRegular
        {
            get
            {
                return susMontoPriodoRegular;
            }
            set
            {
                if (susMontoPriodoRegular != value)
                {
                    this.susMontoPriodoRegular = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusMontoPriodoRegular");
                }
            }
        }

        /// <summary>
        /// The currency is stored as free text alongside both amounts; nothing here ties it to
        /// either amount.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string SusMontoMoneda
        {
            get
            {
                return susMontoMoneda;
            }
            set
            {
                if (susMontoMoneda != value)
                {
                    this.susMontoMoneda = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusMontoMoneda");
                }
            }
        }

        /// <summary>
        /// Contact and address fields from here on share a declared limit of 255 characters and the
        /// same change tracking.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusMail
        {
            get
            {
                return susMail;
            }
            set
            {
                if (susMail != value)
                {
                    this.susMail = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusMail");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusUsuario
        {
            get
            {
                return susUsuario;
            }
            set
            {
                if (susUsuario != value)
                {
                    this.susUsuario = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusUsuario");
                }
            }
        }

        /// <summary>
        /// The password is kept as the given string and, like the other DataMember properties, is
        /// part of the serialized contract.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusPassword
        {
            get
            {
                return susPassword;
            }
            set
            {
                if (susPassword != value)
                {
                    this.susPassword = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPassword");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusNombre
        {
            get
            {
                return susNombre;
            }
            set
            {
                if (susNombre != value)
                {
                    this.susNombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusNombre");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusApellido
        {
            get
            {
                return susApellido;
            }
            set
            {
                if (susApellido != value)
                {
                    this.susApellido = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusApellido");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusDireccion
        {
            get
            {
                return susDireccion;
            }
            set
            {
                if (susDireccion != value)
                {
                    this.susDireccion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusDireccion");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusCiudad
        {
            get
            {
                return susCiudad;
            }
            set
            {
                if (susCiudad != value)
                {
                    this.susCiudad = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusCiudad");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusProvinciaEstado
        {
            get
            {
                return susProvinciaEstado;
            }
            set
            {
                if (susProvinciaEstado != value)
                {
                    this.susProvinciaEstado = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusProvinciaEstado");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusCodigoPostal
        {
            get
            {
                return susCodigoPostal;
            }
            set
            {
                if (susCodigoPostal != value)
                {
                    this.susCodigoPostal = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusCodigoPostal");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusPais
        {
            get
            {
                return susPais;
            }
            set
            {
                if (susPais != value)
                {
                    this.susPais = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPais");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusNombreEmpresa
        {
            get
            {
                return susNombreEmpresa;
            }
            set
            {
                if (susNombreEmpresa != value)
                {
                    this.susNombreEmpresa = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusNombreEmpresa");
                }
            }
        }

        /// <summary>
        /// A declared limit of 5 characters; the setter stores whatever it receives.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SusIdCupon
        {
            get
            {
                return susIdCupon;
            }
            set
            {
                if (susIdCupon != value)
                {
                    this.susIdCupon = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusIdCupon");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string SusIdFiscal
        {
            get
            {
                return susIdFiscal;
            }
            set
            {
                if (susIdFiscal != value)
                {
                    this.susIdFiscal = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusIdFiscal");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        public string SusComentario
        {
            get
            {
                return susComentario;
            }
            set
            {
                if (susComentario != value)
                {
                    this.susComentario = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusComentario");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string SusPromocion
        {
            get
            {
                return susPromocion;
            }
            set
            {
                if (susPromocion != value)
                {
                    this.susPromocion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPromocion");
                }
            }
        }

        /// <summary>
        /// The phone number is kept in three separate parts, each with its own declared limit, and
        /// no combined form is built here.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SusTelefonoPais
        {
            get
            {
                return susTelefonoPais;
            }
            set
            {
                if (susTelefonoPais != value)
                {
                    this.susTelefonoPais = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusTelefonoPais");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SusTelefonoArea
        {
            get
            {
                return susTelefonoArea;
            }
            set
            {
                if (susTelefonoArea != value)
                {
                    this.susTelefonoArea = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusTelefonoArea");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string SusTelefonoNumero
        {
            get
            {
                return susTelefonoNumero;
            }
            set
            {
                if (susTelefonoNumero != value)
                {
                    this.susTelefonoNumero = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusTelefonoNumero");
                }
            }
        }

        /// <summary>
        /// The country detected from the IP is stored apart from SusPais and SusPaisCodigo; nothing
        /// here compares them.
        /// </summary>
        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        public string SusPaisIp
        {
            get
            {
                return susPaisIp;
            }
            set
            {
                if (susPaisIp != value)
                {
                    this.susPaisIp = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPaisIp");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string SusAceptaCondiciones
        {
            get
            {
                return susAceptaCondiciones;
            }
            set
            {
                if (susAceptaCondiciones != value)
                {
                    this.susAceptaCondiciones = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusAceptaCondiciones");
                }
            }
        }

        [DataMemberAttribute()]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SusPaisCodigo
        {
            get
            {
                return susPaisCodigo;
            }
            set
            {
                if (susPaisCodigo != value)
                {
                    this.susPaisCodigo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusPaisCodigo");
                }
            }
        }

        /// <summary>
        /// Tax amount and tax percentage carry no length attribute, and nothing here derives one
        /// from the other.
        /// </summary>
        [DataMemberAttribute()]
        public decimal SusIvaImporte
        {
            get
            {
                return susIvaImporte;
            }
            set
            {
                if (susIvaImporte != value)
                {
                    this.susIvaImporte = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusIvaImporte");
                }
            }
        }

        [DataMemberAttribute()]
        public decimal SusIvaPorcentaje
        {
            get
            {
                return susIvaPorcentaje;
            }
            set
            {
                if (susIvaPorcentaje != value)
                {
                    this.susIvaPorcentaje = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusIvaPorcentaje");
                }
            }
        }

        /// <summary>
        /// SusTracking has no validation attribute, so the declared checks put no length limit on
        /// it.
        /// </summary>
        [DataMemberAttribute()]
        public string SusTracking
        {
            get
            {
                return susTracking;
            }
            set
            {
                if (susTracking != value)
                {
                    this.susTracking = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SusTracking");
                }
            }
        }

        /// <summary>
        /// The setter replaces the whole container without calling ChangePersistenceState.
        /// SusHisActual keeps its index, so after a swap it should still point inside the new
        /// container before the product properties are read.
        /// </summary>
        [DataMemberAttribute()]
        public BusinessContainer<WebSuscripcionesHistorico> SusHistoricos
        {
			get
			{
				return susHistoricos;
			}
            set
            {
				susHistoricos = value;
            }
        }

        /// <summary>
        /// Like SusHistoricos, replacing the payments container reports no change.
        /// </summary>
        [DataMemberAttribute()]
        public BusinessContainer<WebSuscripcionesPagos> SusPagos
        {
			get
			{
				return susPagos;
			}
            set
            {
				susPagos = value;
            }
        }

        /// <summary>
        /// The type test makes Equals return false for null or any other type. Two instances, or a
        /// subclass instance, are equal when RegId and SusId match, whatever their other fields
        /// hold.
        /// </summary>
        public override bool Equals(object obj)
        {
			if (!(obj is WebSuscripciones))
				return false;
			return (this.regId.Equals(((WebSuscripciones)obj).RegId) && this.susId.Equals(((WebSuscripciones)obj).SusId));
        }

        /// <summary>
        /// Adds the string hashes of the two key numbers; in C#'s default unchecked context the sum
        /// wraps on overflow instead of throwing. Equal keys give equal strings, so equal objects
        /// share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return regId.ToString().GetHashCode() + susId.ToString().GetHashCode();
        }
		
		/// <summary>
		/// Casts the argument, so any other BusinessObject type throws InvalidCastException. Values
		/// go through the setters, so each differing value marks this object Modified and a
		/// differing key raises IsKeyChanged. The history and payment containers and SusHisActual
		/// are left as they are.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			WebSuscripciones objEntity = (WebSuscripciones)objBO;
			this.RegId = objEntity.RegId;
			this.SusId = objEntity.SusId;
			this.SusMedioPago = objEntity.SusMedioPago;
			this.SusSuscripcionId = objEntity.SusSuscripcionId;
			this.SusFechaInicio = objEntity.SusFechaInicio;
			this.SusFechaUltimoPago = objEntity.SusFechaUltimoPago;
			this.SusEstado = objEntity.SusEstado;
			this.SusPagadorId = objEntity.SusPagadorId;
			this.SusPagadorEstado = objEntity.SusPagadorEstado;
			this.SusPeriodoPrueba1 = objEntity.SusPeriodoPrueba1;
			this.SusPeriodoRegular = objEntity.SusPeriodoRegular;
			this.SusMontoPeriodoPrueba1 = objEntity.SusMontoPeriodoPrueba1;
			this.SusMontoPriodoRegular = objEntity.SusMontoPriodoRegular;
			this.SusMontoMoneda = objEntity.SusMontoMoneda;
			this.SusMail = objEntity.SusMail;
			this.SusUsuario = objEntity.SusUsuario;
			this.SusPassword = objEntity.SusPassword;
			this.SusNombre = objEntity.SusNombre;
			this.SusApellido = objEntity.SusApellido;
			this.SusDireccion = objEntity.SusDireccion;
			this.SusCiudad = objEntity.SusCiudad;
			this.SusProvinciaEstado = objEntity.SusProvinciaEstado;
			this.SusCodigoPostal = objEntity.SusCodigoPostal;
			this.SusPais = objEntity.SusPais;
			this.SusNombreEmpresa = objEntity.SusNombreEmpresa;
			this.SusIdCupon = objEntity.SusIdCupon;
			this.SusIdFiscal = objEntity.SusIdFiscal;
			this.SusComentario = objEntity.SusComentario;
			this.SusPromocion = objEntity.SusPromocion;
			this.SusTelefonoPais = objEntity.SusTelefonoPais;
			this.SusTelefonoArea = objEntity.SusTelefonoArea;
			this.SusTelefonoNumero = objEntity.SusTelefonoNumero;
			this.SusPaisIp = objEntity.SusPaisIp;
			this.SusAceptaCondiciones = objEntity.SusAceptaCondiciones;
			this.susPaisCodigo = objEntity.SusPaisCodigo;
			this.susIvaImporte = objEntity.SusIvaImporte;
			this.susIvaPorcentaje = objEntity.SusIvaPorcentaje;
			this.LicenciasAsignadas = objEntity.LicenciasAsignadas;
		}

        /// <summary>
        /// A plain property: assigning it does not mark the object Modified.
        /// </summary>
        [DataMemberAttribute()]
        public int LicenciasAsignadas
		{
			get
			{
				return licenciasAsignadas;
			}
			set
			{
				licenciasAsignadas = value;
			}
        }

        /// <summary>
        /// SusProductoCantidad is stored without change tracking and is separate from
        /// SusProductoCantActual, which reads the quantity from the selected history entry.
        /// </summary>
        [DataMemberAttribute()]
        public long SusProductoCantidad
		{
			get
			{
				return susProductoCantidad;
			}
			set
			{
				susProductoCantidad = value;
			}
        }

        /// <summary>
        /// The index of the current entry in SusHistoricos, or -1 for none. Setting it reports no
        /// change and is not checked against the container's size.
        /// </summary>
        [DataMemberAttribute()]
        public int SusHisActual
		{
			get
			{
				return susHisActual;
			}
			set
			{
				susHisActual = value;
			}
        }

        /// <summary>
        /// Converts the regular period code into an approximate number of days, counting a month as
        /// 30 days and a year as 365. For example "2 W" gives 2 * 7 = 14 and "3 M" gives 90. An
        /// unknown unit letter gives 0.
        /// </summary>
        public int SusPeriodoDias
        {
            get
            {
                int cantDias = 0;
                // The code is split twice, once for the count and once for the unit. The empty
                // default makes int.Parse throw FormatException. A code without a space, such as
                // "30", throws IndexOutOfRangeException when the unit is read.
                int cant = int.Parse(this.susPeriodoRegular.Split(' ')[0]);
                switch (this.susPeriodoRegular.Split(' ')[1])
                {
                    case "D": cantDias = cant; break;
                    case "W": cantDias = cant * 7; break;
                    case "M": cantDias = cant * 30; break;
                    case "Y": cantDias = cant * 365; break;
                }

                return cantDias;
            }
        }

        /// <summary>
        /// Returns the product description of the history entry selected by SusHisActual, or an
        /// empty string while the index is -1.
        /// </summary>
        public string SusProductoDescrActual
        {
            get
            {
                string susProductoDesc = string.Empty;
                if (SusHisActual > -1)
                {
                    susProductoDesc = susHistoricos[SusHisActual].SusProductoDescripcion;
                }

                return susProductoDesc;
            }
        }

        /// <summary>
        /// The quantity comes from the selected history entry, not from the SusProductoCantidad
        /// field; with no selection it returns 0.
        /// </summary>
        public long SusProductoCantActual
        {
            get
            {
                long susProductoCant = 0;
                if (SusHisActual > -1)
                {
                    susProductoCant = susHistoricos[SusHisActual].SusProductoCantidad;
                }

                return susProductoCant;
            }
        }

        /// <summary>
        /// Returns the selected entry's product amount, or 0 with no selection. Like its two
        /// siblings, it tests only for -1 before indexing.
        /// </summary>
        public decimal SusProductoImpActual
        {
            get
            {
                decimal susProductoImp = 0;
                if (SusHisActual > -1)
                {
                    susProductoImp = susHistoricos[SusHisActual].SusProductoImporte;
                }

                return susProductoImp;
            }
        }

        /// <summary>
        /// Builds the display text for the regular period. "1 M" gives the Mensual description, "6
        /// M" gives "6 meses", a bare "45" gives "45 días", and an empty or unrecognised code gives
        /// an empty string.
        /// </summary>
        public string PeriodoRegularToString
        {
            get
            {
                string periodo = string.Empty;
                string[] periodos = this.susPeriodoRegular.Split(' ');
                // Splitting an empty string yields one empty element, which this test rejects, so
                // an unset period returns an empty string instead of " días".
                if (periodos.Length == 1 && !String.IsNullOrEmpty(periodos[0]))
                {
                    periodo = periodos[0] + " días";
                }
                else
                    if (periodos.Length == 2)
                    {
                        // Only the exact count text "1" selects the single-unit description: "01
                        // M" becomes "01 meses". A double space such as "1  M" splits into three
                        // parts and falls through to an empty result.
                        switch (periodos[1])
                        {
                            case "D":
                                if (periodos[0] == "1")
                                    periodo = WebSuscripciones.PERIODO_DIARIO_DESC;
                                else
                                    periodo = periodos[0] + " días";
                                break;
                            case "W":
                                if (periodos[0] == "1")
                                    periodo = WebSuscripciones.PERIODO_SEMANAL_DESC;
                                else
                                    periodo = periodos[0] + " semanas";
                                break;
                            case "M":
                                if (periodos[0] == "1")
                                    periodo = WebSuscripciones.PERIODO_MENSUAL_DESC;
                                else
                                    periodo = periodos[0] + " meses";
                                break;
                            case "Y":
                                if (periodos[0] == "1")
                                    periodo = WebSuscripciones.PERIODO_ANUAL_DESC;
                                else
                                    periodo = periodos[0] + " años";
                                break;
                        }
                    }

                return periodo;
            }
        }

        /// <summary>
        /// Formats the start date in the current culture's short date pattern, or returns an empty
        /// string for any date at or below DateUtil.MinValue, so an unset date never prints a
        /// placeholder value.
        /// </summary>
        public string FechaInicioToString
        {
            get
            {
                if (this.susFechaInicio <= DateUtil.MinValue)
                {
                    return string.Empty;
                }
                else
                    return this.susFechaInicio.ToShortDateString();
            }
        }

        /// <summary>
        /// Same rule as FechaInicioToString, applied to the date of the last payment.
        /// </summary>
        public string FechaUltimoPagoToString
        {
            get
            {
                if (this.susFechaUltimoPago <= DateUtil.MinValue)
                {
                    return string.Empty;
                }
                else
                    return this.susFechaUltimoPago.ToShortDateString();
            }
        }

        /// <summary>
        /// Reverses PeriodoRegularToString for a count of one. "Mensual" gives "1 M" and "Anual"
        /// gives "1 Y". Any other text, including "3 meses" or a different letter case, gives an
        /// empty string.
        /// </summary>
        public static string PeriodoRegularFromDesc(string descr)
        {
            string periodo = string.Empty;
            switch (descr)
            {
                case WebSuscripciones.PERIODO_DIARIO_DESC:
                    periodo = WebSuscripciones.PERIODO_DIARIO; break;
                case WebSuscripciones.PERIODO_SEMANAL_DESC:
                    periodo = WebSuscripciones.PERIODO_SEMANAL; break;
                case WebSuscripciones.PERIODO_MENSUAL_DESC:
                    periodo = WebSuscripciones.PERIODO_MENSUAL; break;
                case WebSuscripciones.PERIODO_ANUAL_DESC:
                    periodo = WebSuscripciones.PERIODO_ANUAL; break;
            }

            return periodo;
        }

        /// <summary>
        /// Joins the two key parts with a question mark, so RegId 12 and SusId 3 give "12?3"; it
        /// changes whenever either key property changes.
        /// </summary>
        public string SuscrKey
        {
            get
            {
                return this.RegId + "?" + this.SusId;
            }
        }
    }
}
