/*
 * Holds one subscription history row: product and edition codes, a date range, the kind and state
 * of the movement, and payment, invoice, tax and country data, plus a few values that are not
 * stored with the row. Each stored property's setter acts only when the value really changes: it
 * assigns the field and calls ChangePersistenceState with Modified and the property name. The six
 * identity properties also raise IsKeyChanged, and those same six drive Equals and GetHashCode.
 * Read-only helpers at the end format the amount and dates for display and judge whether a
 * movement is current, a pending change, or still within its grace period.
 */
namespace Zalvovex.Renrerix.Core.WebVentas
{
	using System;
	using System.Runtime.Serialization;
	using System.Runtime.CompilerServices;
	using Zalvovex.Renrerix.Utils;
	using EvilAttributes;
	
	#region WebSuscripcionesHistorico Class Definition

	/// <summary>
	/// Only members marked DataMember are serialized, so the computed display and status properties
	/// at the end of the class are never sent.
	/// </summary>
	[DataContract]
	public class WebSuscripcionesHistorico : BusinessObject
	{
		#region Member Variables

			/// <summary>
			/// These six fields (regId to susProductoIdMovimiento) together make up the identity of
			/// the row. Their setters flag IsKeyChanged, and Equals and GetHashCode compare exactly
			/// these six.
			/// </summary>
			long regId;
			long susId;
			string susProductoCodigo;
			string susEdicionCodigo;
			/// <summary>
			/// The DateTime fields start at DateUtil.NullValueGenexus. The helpers treat any date
			/// at or before DateUtil.MinValue as unset.
			/// </summary>
			DateTime susProductoFechaDesde;
			int susProductoIdMovimiento;
			DateTime susProductoFechaHasta;
			long susProductoCantidad;
			/// <summary>
			/// The amount is a decimal, and its currency code is kept separately in susMontoMoneda,
			/// which is not stored with the row.
			/// </summary>
			decimal susProductoImporte;
			/// <summary>
			/// Holds one of the single-letter TIPO_MOVIMIENTO_ codes declared below; its property
			/// limits it to one character.
			/// </summary>
			string susProductoTipoMovimiento;
			string susProductoEstadoMovimiento;
			DateTime susProductoFechaValor;
			string susProductoPagoUsuario;
			string susProductoPagoMedio;
			string susProductoPagoTransaccionId;
			string susProductoPagoTransaccionTipo;
			string susProductoPagoPagadorId;
			string susProductoPagoPagadorEstado;
			string susProductoFacturaEmpresa;
			string susProductoFacturaSerie;
			long susProductoFacturaNumero;
			DateTime susProductoFacturaFecha;
			string susPromocion;
			string susPaisCodigo;
			decimal susProductoIvaImporte;
			decimal susProductoIvaPorcentaje;
			string susProductoIdFiscal;
		#endregion

		// -----------------------------------------------------------------------
		#region Non DB member variables
		
		int diasGracia;
		/// <summary>
		/// Setters of these fields never call ChangePersistenceState, so changing them alone does
		/// not mark the object Modified.
		/// </summary>
		string susMontoMoneda;
		string susProductoDescripcion;
		string susEstado;
		/// <summary>
		/// Copy carries this flag over, but neither constructor nor Copy sets diasGracia from
		/// another value.
		/// </summary>
		bool modifSaldoPositivo;

		// -----------------------------------------------------------------------
		#region Movimientos

		public const string TIPO_MOVIMIENTO_REGISTRO				= "R";
		/// <summary>
		/// These movement codes are compared against SusProductoTipoMovimiento, and
		/// SusProductoTipoMovimientoToString maps each code to the matching _DESC text.
		/// </summary>
		public const string TIPO_MOVIMIENTO_REGISTRO_DESC			= "Registro Gratuito";
		
		public const string TIPO_MOVIMIENTO_SUSCRIPCION				= "S";
		public const string TIPO_MOVIMIENTO_SUSCRIPCION_DESC		= "Suscripción Periódica";

		public const string TIPO_MOVIMIENTO_PAGO_PUNTUAL			= "P";
		public const string TIPO_MOVIMIENTO_PAGO_PUNTUAL_DESC		= "Pago Puntual";

		public const string TIPO_MOVIMIENTO_PAGO_PUNTUAL_MODIF		= "M";
		public const string TIPO_MOVIMIENTO_PAGO_PUNTUAL_MODIF_DESC = "Pago Puntual Modificado";
		
		public const string TIPO_MOVIMIENTO_CANCELACION				= "C";
		public const string TIPO_MOVIMIENTO_CANCELACION_DESC		= "Cancelación";
		
		/// <summary>
		/// These compare with SusProductoPagoTransaccionTipo, not with the movement code.
		/// IsSusProductoHisModifPendiente relies on the modify value.
		/// </summary>
		public const string TIPO_TRANSACCION_SUSCRIPCION			= "subscr_signup";
		public const string TIPO_TRANSACCION_MODIFICACION			= "subscr_modify";
		
		#endregion

		#region Estado de Suscripciones

		/// <summary>
		/// These codes belong to SusProductoEstadoMovimiento, a separate field from the movement
		/// type. So the "C" shared with TIPO_MOVIMIENTO_CANCELACION does not clash.
		/// </summary>
		public const string ESTADO_MOVIMIENTO_CONFIRMADO		= "C";
		public const string ESTADO_MOVIMIENTO_CONFIRMADO_DESC	= "Confirmado";

		public const string ESTADO_MOVIMIENTO_NO_CONFIRMADO		= "N";
		public const string ESTADO_MOVIMIENTO_NO_CONFIRMADO_DESC = "No Confirmado";

		#endregion

		#endregion

		// -----------------------------------------------------------------------
		#region Constructors

		public WebSuscripcionesHistorico() 
		{
			// Strings start empty rather than null, so Equals, GetHashCode and the .Equals calls
			// in the status helpers work on a freshly built object.
			regId = 0;
			susId = 0;
			susProductoCodigo = string.Empty;
			susEdicionCodigo = string.Empty;
			susProductoFechaDesde = DateUtil.NullValueGenexus;
			susProductoIdMovimiento = 0;
			susProductoFechaHasta = DateUtil.NullValueGenexus;
			susProductoCantidad = 0;
			susProductoImporte = 0;
			susProductoTipoMovimiento = string.Empty;
			susProductoEstadoMovimiento = string.Empty;
			susProductoFechaValor = DateUtil.NullValueGenexus;
			susProductoPagoUsuario = string.Empty;
			susProductoPagoMedio = string.Empty;
			susProductoPagoTransaccionId = string.Empty;
			susProductoPagoTransaccionTipo = string.Empty;
			susProductoPagoPagadorId = string.Empty;
			susProductoPagoPagadorEstado = string.Empty;
			susProductoFacturaEmpresa = string.Empty;
			susProductoFacturaSerie = string.Empty;
			susProductoFacturaNumero = 0;
			susProductoFacturaFecha = DateUtil.NullValueGenexus;
			susPromocion = string.Empty;
			susPaisCodigo = string.Empty;
			susProductoIvaImporte = 0;
			susProductoIvaPorcentaje = 0;
			susProductoIdFiscal = string.Empty;
			susMontoMoneda = string.Empty;
			susProductoDescripcion = string.Empty;
			susEstado = string.Empty;
			
			modifSaldoPositivo = false;
			diasGracia = 0;
		}

		/// <summary>
		/// Assigns the fields directly and skips the setters, so building an object this way
		/// neither marks it Modified nor sets IsKeyChanged. diasGracia is not a parameter and stays
		/// 0. Passing null for a key string or the movement type makes Equals, GetHashCode or
		/// IsSusProductoHisActual throw NullReferenceException.
		/// </summary>
		public WebSuscripcionesHistorico(
			long regId, long susId, string susProductoCodigo, string susEdicionCodigo, 
			DateTime susProductoFechaDesde, int susProductoIdMovimiento, 
			DateTime susProductoFechaHasta, long susProductoCantidad, 
			decimal susProductoImporte, string susProductoTipoMovimiento, 
			string susProductoEstadoMovimiento, DateTime susProductoFechaValor, 
			string susProductoPagoUsuario, string susProductoPagoMedio, 
			string susProductoPagoTransaccionId, string susProductoPagoTransaccionTipo, 
			string susProductoPagoPagadorId, string susProductoPagoPagadorEstado, 
			string susProductoFacturaEmpresa, string susProductoFacturaSerie, 
			long susProductoFacturaNumero, DateTime susProductoFacturaFecha, 
			string susPromocion, string susPaisCodigo, decimal susProductoIvaImporte, 
			decimal susProductoIvaPorcentaje, string susProductoIdFiscal, 
			string susMontoMoneda,
			string susProductoDescripcion,
			string susEstado,
			bool modifSaldoPositivo)
		{
			this.regId = regId;
			this.susId = susId;
			this.susProductoCodigo = susProductoCodigo;
			this.susEdicionCodigo = susEdicionCodigo;
			this.susProductoFechaDesde = susProductoFechaDesde;
			this.susProductoIdMovimiento = susProductoIdMovimiento;
			this.susProductoFechaHasta = susProductoFechaHasta;
			this.susProductoCantidad = susProductoCantidad;
			this.susProductoImporte = susProductoImporte;
			this.susProductoTipoMovimiento = susProductoTipoMovimiento;
			this.susProductoEstadoMovimiento = susProductoEstadoMovimiento;
			this.susProductoFechaValor = susProductoFechaValor;
			this.susProductoPagoUsuario = susProductoPagoUsuario;
			this.susProductoPagoMedio = susProductoPagoMedio;
			this.susProductoPagoTransaccionId = susProductoPagoTransaccionId;
			this.susProductoPagoTransaccionTipo = susProductoPagoTransaccionTipo;
			this.susProductoPagoPagadorId = susProductoPagoPagadorId;
			this.susProductoPagoPagadorEstado = susProductoPagoPagadorEstado;
			this.susProductoFacturaEmpresa = susProductoFacturaEmpresa;
			this.susProductoFacturaSerie = susProductoFacturaSerie;
			this.susProductoFacturaNumero = susProductoFacturaNumero;
			this.susProductoFacturaFecha = susProductoFacturaFecha;
			this.susPromocion = susPromocion;
			this.susPaisCodigo = susPaisCodigo;
			this.susProductoIvaImporte = susProductoIvaImporte;
			this.susProductoIvaPorcentaje = susProductoIvaPorcentaje;
			this.susProductoIdFiscal = susProductoIdFiscal;
			this.susMontoMoneda = susMontoMoneda;
			this.susProductoDescripcion = susProductoDescripcion;
			this.susEstado = susEstado;

			this.modifSaldoPositivo = modifSaldoPositivo;
		}
		#endregion

		// -----------------------------------------------------------------------
		#region Public Properties

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long RegId
		{
		   get
			{ 
				return regId;
			}
			set
			{
				// Follows the same pattern as every stored setter: on an equal value nothing
				// happens, so setting the current value again leaves the persistence state alone.
				if (regId != value) 
				{
					regId = value;
					// RegId is part of the identity, so changing it also raises IsKeyChanged along
					// with the Modified state.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified,"RegId");
				}
			}
		}
		
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long SusId
		{
		   get
			{ 
				return susId;
			}
			set
			{
				if (susId != value) 
				{
					susId = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusId");
				}
			}
		}
		
		/// <summary>
		/// The setter does not check the length or blank-string attributes itself. It stores any
		/// value it is given, including null.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string SusProductoCodigo
		{
		   get
			{ 
				return susProductoCodigo;
			}
			set
			{
				if (susProductoCodigo != value) 
				{
					susProductoCodigo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoCodigo");
				}
			}
		}
		
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string SusEdicionCodigo
		{
		   get
			{ 
				return susEdicionCodigo;
			}
			set
			{
				if (susEdicionCodigo != value) 
				{
					susEdicionCodigo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusEdicionCodigo");
				}
			}
		}
		
		/// <summary>
		/// DateTime inequality compares ticks only, so a value that differs just in Kind counts as
		/// unchanged and is not flagged.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[DataMember]
		public DateTime SusProductoFechaDesde
		{
		   get
			{ 
				return susProductoFechaDesde;
			}
			set
			{
				if (susProductoFechaDesde != value) 
				{
					susProductoFechaDesde = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoFechaDesde");
				}
			}
		}
		
		[ValidateRequired("Campo obligatorio.")]
		[DataMember]
		public int SusProductoIdMovimiento
		{
		   get
			{ 
				return susProductoIdMovimiento;
			}
			set
			{
				if (susProductoIdMovimiento != value) 
				{
					susProductoIdMovimiento = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoIdMovimiento");
				}
			}
		}
		
		/// <summary>
		/// From here on, properties are not part of the identity. Their setters record Modified but
		/// leave IsKeyChanged untouched.
		/// </summary>
		[DataMember]
		public DateTime SusProductoFechaHasta
		{
		   get
			{ 
				return susProductoFechaHasta;
			}
			set
			{
				if (susProductoFechaHasta != value) 
				{
					susProductoFechaHasta = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoFechaHasta");
				}
			}
		}
		
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long SusProductoCantidad
		{
		   get
			{ 
				return susProductoCantidad;
			}
			set
			{
				if (susProductoCantidad != value) 
				{
					susProductoCantidad = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoCantidad");
				}
			}
		}
		
		/// <summary>
		/// Decimal comparison is by value, so going from 10.5 to 10.50 is no change and does not
		/// mark the object Modified.
		/// </summary>
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public decimal SusProductoImporte
		{
		   get
			{ 
				return susProductoImporte;
			}
			set
			{
				if (susProductoImporte != value) 
				{
					susProductoImporte = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoImporte");
				}
			}
		}
		
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[DataMember]
		public string SusProductoTipoMovimiento
		{
		   get
			{ 
				return susProductoTipoMovimiento;
			}
			set
			{
				if (susProductoTipoMovimiento != value) 
				{
					susProductoTipoMovimiento = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoTipoMovimiento");
				}
			}
		}
		
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[DataMember]
		public string SusProductoEstadoMovimiento
		{
		   get
			{ 
				return susProductoEstadoMovimiento;
			}
			set
			{
				if (susProductoEstadoMovimiento != value) 
				{
					susProductoEstadoMovimiento = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoEstadoMovimiento");
				}
			}
		}
		
		[DataMember]
		public DateTime SusProductoFechaValor
		{
		   get
			{ 
				return susProductoFechaValor;
			}
			set
			{
				if (susProductoFechaValor != value) 
				{
					susProductoFechaValor = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoFechaValor");
				}
			}
		}
		
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string SusProductoPagoUsuario
		{
		   get
			{ 
				return susProductoPagoUsuario;
			}
			set
			{
				if (susProductoPagoUsuario != value) 
				{
					susProductoPagoUsuario = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoPagoUsuario");
				}
			}
		}

		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public string SusProductoPagoMedio
		{
		   get
			{ 
				return susProductoPagoMedio;
			}
			set
			{
				if (susProductoPagoMedio != value) 
				{
					susProductoPagoMedio = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoPagoMedio");
				}
			}
		}
		
		[ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[DataMember]
		public string SusProductoPagoTransaccionId
		{
		   get
			{ 
				return susProductoPagoTransaccionId;
			}
			set
			{
				if (susProductoPagoTransaccionId != value) 
				{
					susProductoPagoTransaccionId = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoPagoTransaccionId");
				}
			}
		}
		
		[ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[DataMember]
		public string SusProductoPagoTransaccionTipo
		{
		   get
			{ 
				return susProductoPagoTransaccionTipo;
			}
			set
			{
				if (susProductoPagoTransaccionTipo != value) 
				{
					susProductoPagoTransaccionTipo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoPagoTransaccionTipo");
				}
			}
		}
		
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public string SusProductoPagoPagadorId
		{
		   get
			{ 
				return susProductoPagoPagadorId;
			}
			set
			{
				if (susProductoPagoPagadorId != value) 
				{
					susProductoPagoPagadorId = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoPagoPagadorId");
				}
			}
		}
		
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public string SusProductoPagoPagadorEstado
		{
		   get
			{ 
				return susProductoPagoPagadorEstado;
			}
			set
			{
				if (susProductoPagoPagadorEstado != value) 
				{
					susProductoPagoPagadorEstado = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoPagoPagadorEstado");
				}
			}
		}
		
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public string SusProductoFacturaEmpresa
		{
		   get
			{ 
				return susProductoFacturaEmpresa;
			}
			set
			{
				if (susProductoFacturaEmpresa != value) 
				{
					susProductoFacturaEmpresa = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoFacturaEmpresa");
				}
			}
		}
		
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember]
		public string SusProductoFacturaSerie
		{
		   get
			{ 
				return susProductoFacturaSerie;
			}
			set
			{
				if (susProductoFacturaSerie != value) 
				{
					susProductoFacturaSerie = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoFacturaSerie");
				}
			}
		}
		
		[ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
		[DataMember]
		public long SusProductoFacturaNumero
		{
		   get
			{ 
				return susProductoFacturaNumero;
			}
			set
			{
				if (susProductoFacturaNumero != value) 
				{
					susProductoFacturaNumero = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoFacturaNumero");
				}
			}
		}
		
		[DataMember]
		public DateTime SusProductoFacturaFecha
		{
		   get
			{ 
				return susProductoFacturaFecha;
			}
			set
			{
				if (susProductoFacturaFecha != value) 
				{
					susProductoFacturaFecha = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoFacturaFecha");
				}
			}
		}
		
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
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
					susPromocion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusPromocion");
				}
			}
		}

		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember]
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
					susPaisCodigo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusPaisCodigo");
				}
			}
		}
		
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public decimal SusProductoIvaImporte
		{
		   get
			{ 
				return susProductoIvaImporte;
			}
			set
			{
				if (susProductoIvaImporte != value) 
				{
					susProductoIvaImporte = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoIvaImporte");
				}
			}
		}
		
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public decimal SusProductoIvaPorcentaje
		{
		   get
			{ 
				return susProductoIvaPorcentaje;
			}
			set
			{
				if (susProductoIvaPorcentaje != value) 
				{
					susProductoIvaPorcentaje = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoIvaPorcentaje");
				}
			}
		}
		
		[ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
		[DataMember]
		public string SusProductoIdFiscal
		{
		   get
			{ 
				return susProductoIdFiscal;
			}
			set
			{
				if (susProductoIdFiscal != value) 
				{
					susProductoIdFiscal = value;
					ChangePersistenceState(PersistenceStateEnum.Modified,"SusProductoIdFiscal");
				}
			}
		}
		/// <summary>
		/// Returns false for null or any other type. The left side reads this object's fields and
		/// the right side reads the other object's properties. Comparing strings with instance
		/// Equals throws if this object holds a null code.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is WebSuscripcionesHistorico)) return false;

			return 
				regId.Equals(((WebSuscripcionesHistorico)obj).RegId) &&
				susId.Equals(((WebSuscripcionesHistorico)obj).SusId) &&
				susProductoCodigo.Equals(((WebSuscripcionesHistorico)obj).SusProductoCodigo) &&
				susEdicionCodigo.Equals(((WebSuscripcionesHistorico)obj).SusEdicionCodigo) &&
				susProductoFechaDesde.Equals(((WebSuscripcionesHistorico)obj).SusProductoFechaDesde) &&
				susProductoIdMovimiento.Equals(((WebSuscripcionesHistorico)obj).SusProductoIdMovimiento);
		} 
		/// <summary>
		/// Adds the hash codes of the same six identity values, so objects that Equals treats as
		/// equal get equal hashes. The int sum can overflow; in the default unchecked context it
		/// wraps around instead of throwing.
		/// </summary>
		public override int GetHashCode()
		{
			return 
				regId.ToString().GetHashCode() +
				susId.ToString().GetHashCode() +
				susProductoCodigo.GetHashCode() +
				susEdicionCodigo.GetHashCode() +
				susProductoFechaDesde.ToString().GetHashCode() +
				susProductoIdMovimiento.ToString().GetHashCode();
		} 
		/// <summary>
		/// The cast throws InvalidCastException if objBO is another BusinessObject type. Copying
		/// through the setters marks each differing field Modified and raises IsKeyChanged when any
		/// identity value differs.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{		
			WebSuscripcionesHistorico obj = (WebSuscripcionesHistorico)objBO;
			this.RegId = obj.RegId;
			this.SusId = obj.SusId;
			this.SusProductoCodigo = obj.SusProductoCodigo;
			this.SusEdicionCodigo = obj.SusEdicionCodigo;
			this.SusProductoFechaDesde = obj.SusProductoFechaDesde;
			this.SusProductoIdMovimiento = obj.SusProductoIdMovimiento;
			this.SusProductoFechaHasta = obj.SusProductoFechaHasta;
			this.SusProductoCantidad = obj.SusProductoCantidad;
			this.SusProductoImporte = obj.SusProductoImporte;
			this.SusProductoTipoMovimiento = obj.SusProductoTipoMovimiento;
			this.SusProductoEstadoMovimiento = obj.SusProductoEstadoMovimiento;
			this.SusProductoFechaValor = obj.SusProductoFechaValor;
			this.SusProductoPagoUsuario = obj.SusProductoPagoUsuario;
			this.SusProductoPagoMedio = obj.SusProductoPagoMedio;
			this.SusProductoPagoTransaccionId = obj.SusProductoPagoTransaccionId;
			this.SusProductoPagoTransaccionTipo = obj.SusProductoPagoTransaccionTipo;
			this.SusProductoPagoPagadorId = obj.SusProductoPagoPagadorId;
			this.SusProductoPagoPagadorEstado = obj.SusProductoPagoPagadorEstado;
			this.SusProductoFacturaEmpresa = obj.SusProductoFacturaEmpresa;
			this.SusProductoFacturaSerie = obj.SusProductoFacturaSerie;
			this.SusProductoFacturaNumero = obj.SusProductoFacturaNumero;
			this.SusProductoFacturaFecha = obj.SusProductoFacturaFecha;
			this.SusPromocion = obj.SusPromocion;
			this.SusPaisCodigo = obj.SusPaisCodigo;
			this.SusProductoIvaImporte = obj.SusProductoIvaImporte;
			this.SusProductoIvaPorcentaje = obj.SusProductoIvaPorcentaje;
			this.SusProductoIdFiscal = obj.SusProductoIdFiscal;
			this.SusMontoMoneda = obj.SusMontoMoneda;
			this.SusProductoDescripcion = obj.SusProductoDescripcion;
			// susEstado and modifSaldoPositivo are written to the fields directly; DiasGracia is
			// not copied at all.
			this.susEstado = obj.SusEstado;
			
			this.modifSaldoPositivo = obj.ModifSaldoPositivo;
		}

		#endregion

		// -----------------------------------------------------------------------
		#region Non DB Properties

		[DataMember]
		public int DiasGracia
		{
			// A plain number of extra days that NoFinalizada adds to the end date. Setting it
			// never changes the persistence state.
			get
			{
				return diasGracia;
			}
			set
			{
				this.diasGracia = value;
			}
		}

		[DataMember]
		public string SusMontoMoneda
		{
			get
			{
				return susMontoMoneda;
			}
			set
			{
				// The equality check only skips a redundant assignment. Unlike the stored setters,
				// nothing is notified on change.
				if(susMontoMoneda != value)
				{
					susMontoMoneda = value;	
				}
			}
		}

		[DataMember]
		public string SusProductoDescripcion
		{
			get
			{
				return susProductoDescripcion;
			}
			set
			{
				if(susProductoDescripcion != value)
				{
					susProductoDescripcion = value;	
				}
			}
		}

		[DataMember]
		public string SusEstado
		{
			get
			{
				return susEstado;
			}
			set
			{
				if(susEstado != value)
				{
					susEstado = value;	
				}
			}
		}

		[DataMember]
		public bool ModifSaldoPositivo
		{
			get
			{
				return modifSaldoPositivo;
			}
			set
			{
				this.modifSaldoPositivo = value;
			}
		}

		#endregion

		// -----------------------------------------------------------------------
		#region Non Serialized Properties

		public string SusProductoImporteToString
		{
			get
			{
				// A zero amount is shown as plain "0.00" with no currency symbol. Otherwise the
				// symbol goes before the amount. For example, 12.5 with "EUR" gives "€12.50", and
				// with an unknown code gives "12.50". The decimal separator follows the current
				// culture.
				if (this.SusProductoImporte == 0 )
				{
					decimal dcm = 0;
					return dcm.ToString("0.00");
				}
				return getCurrencySymbol(this.SusMontoMoneda) + this.SusProductoImporte.ToString("0.00");
			}
		}

		public string FechaDesdeToString
		{
			get
			{
				// An unset date, at or before DateUtil.MinValue, shows as an empty string. Other
				// dates use the current culture's short date format.
				if (this.SusProductoFechaDesde <= DateUtil.MinValue ) 
				{
					return string.Empty;
				} 
				return this.SusProductoFechaDesde.ToShortDateString();
			}
		}

		public string FechaHastaToString
		{
			get
			{
				if (this.SusProductoFechaHasta <= DateUtil.MinValue ) 
				{
					return string.Empty;
				} 
				return this.SusProductoFechaHasta.ToShortDateString();
			}
		}
		
		public string SusProductoTipoMovimientoToString
		{
			get
			{
				string resultado = string.Empty;
				// A switch on a null or unknown code matches no case, so the result stays the
				// empty string.
				switch (this.SusProductoTipoMovimiento)
				{
					case TIPO_MOVIMIENTO_REGISTRO:
						resultado = TIPO_MOVIMIENTO_REGISTRO_DESC;
						break;
					case TIPO_MOVIMIENTO_SUSCRIPCION:
						resultado = TIPO_MOVIMIENTO_SUSCRIPCION_DESC;
						break;
					case TIPO_MOVIMIENTO_PAGO_PUNTUAL:
						resultado = TIPO_MOVIMIENTO_PAGO_PUNTUAL_DESC;
						break;
					case TIPO_MOVIMIENTO_PAGO_PUNTUAL_MODIF:
						resultado = TIPO_MOVIMIENTO_PAGO_PUNTUAL_MODIF_DESC;
						break;
					case TIPO_MOVIMIENTO_CANCELACION:
						resultado = TIPO_MOVIMIENTO_CANCELACION_DESC;
						break;
				}
				return resultado;

			}
		}

		public Boolean IsSusProductoHisActual  
		{
			get
			{
				// Only periodic subscription movements ("S") can be current. A null movement type
				// throws here.
				if (!(this.SusProductoTipoMovimiento.Equals(TIPO_MOVIMIENTO_SUSCRIPCION))) 
				{
					return false;
				}
				if (this.SusProductoFechaDesde <= DateTime.Today ) 
				{
					// Both ends count as inside the range, and an unset end date means no end. For
					// example, a start ten days ago with the end set to today gives true. Since
					// DateTime.Today is midnight, an end later on the same day also counts.
					if ((DateTime.Today <= this.SusProductoFechaHasta) || (this.SusProductoFechaHasta <= DateUtil.MinValue)) 
					{
						return true;
					} 
				} 
				return false;
			}
		}

		public Boolean IsSusProductoHisModifPendiente
		{
			get
			{
				// True only for a movement that starts after today and whose transaction type is
				// the modify value. The && order means the transaction type is read only for
				// future start dates.
				if (this.SusProductoFechaDesde > DateTime.Today )
				{
					if (this.SusProductoPagoTransaccionTipo.Equals(TIPO_TRANSACCION_MODIFICACION))
					{
						return true;
					}
				} 
				return false;
				
			}
		}
		
		public Boolean NoFinalizada
		{
			get
			{
				// Adds the grace days to the end date. For example, an end five days ago gives
				// true with DiasGracia 7 and false with 3. An unset end date counts as not
				// finished. The AddDays call runs before the unset check, so it is evaluated even
				// for an unset end date. Neither the movement type nor the start date is checked.
				if (DateTime.Today <= this.SusProductoFechaHasta.AddDays(DiasGracia) || (this.SusProductoFechaHasta <= DateUtil.MinValue)) 
				{
					return true; 
				} 
				return false;
			}
		}

		/// <summary>
		/// Maps an ISO currency code, case-sensitive, to a display symbol. USD, AUD and CAD all
		/// become "$", and null or any other code gives an empty string.
		/// </summary>
		private string getCurrencySymbol(string currency)
		{
			string monedaSimbol = string.Empty;
			switch (currency)
			{
				case "USD":
				case "AUD":
				case "CAD":
					monedaSimbol = "$";
					break;
				case "EUR":
					monedaSimbol = "€";
					break;
				case "GBP":
					monedaSimbol = "£";
					break;
				case "JPY":
					monedaSimbol = "¥";
					break;
				default: 
					monedaSimbol = string.Empty ;
					break;                       
			}
			return monedaSimbol;
		}

		#endregion

	}
	#endregion

}
