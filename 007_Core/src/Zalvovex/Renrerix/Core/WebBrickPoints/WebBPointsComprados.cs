/*
 * Holds one points purchase record as a serializable data-contract object: identifiers, the points
 * bought, price and discount, payment transaction details and invoice details. Each public setter
 * writes its field only when the new value differs and then reports the property name to the
 * BusinessObject base through ChangePersistenceState. The RegId, SusId, CompraId and Codigo
 * setters also raise IsKeyChanged. Equals and GetHashCode use only those four identifiers, and
 * Copy pulls the persisted values from another instance through the setters so that every
 * difference is tracked. The read-only ...ToString properties format dates and amounts for
 * display, taking the currency prefix from getCurrencySymbol.
 */
using System;
using Zalvovex.Renrerix.Utils;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebBrickPoints
{
	using EvilAttributes;

	[DataContract]
	public class WebBPointsComprados : BusinessObject
	{
		/// <summary>
		/// regId, susId, compraId and codigo together form the identity used by Equals and
		/// GetHashCode. Changing any of them through its property raises IsKeyChanged; the other
		/// fields never affect equality.
		/// </summary>
		private Int64 regId;
		private Int64 susId;
		private Int64 compraId;
		private String codigo;
		private String compraUsuario;
		/// <summary>
		/// The three date fields start at DateUtil.MinValue. The display properties for the
		/// purchase and payment dates turn that value into an empty string.
		/// </summary>
		private DateTime compraFecha;
		private Int64 compraPuntos;
		private String compraMoneda;
		private Decimal compraPrecio;
		private String compraIdCupon;
		private Decimal compraDescuento;
		private String compraPagoMedio;
		private String compraPagoTransaccionId;
		private String compraPagoTransaccionTipo;
		private DateTime compraPagoFecha;
		private String compraPagoEstado;
		private Decimal compraPagoImporte;
		private String compraPagoMoneda;
		private String compraPagoPagadorId;
		private String compraPagoPagadorEstado;
		private String compraFacturaEmpresa;
		private String compraFacturaSerie;
		private Int64 compraFacturaNumero;
		private DateTime compraFacturaFecha;
        /// <summary>
        /// tarjetaDesc is serialized like the other fields but sits outside the change tracking:
        /// its setter never calls ChangePersistenceState, and Copy does not carry it over.
        /// </summary>
        private String tarjetaDesc;

		/// <summary>
		/// Starts every string at string.Empty, every number at zero and every date at
		/// DateUtil.MinValue. A fresh instance can therefore be compared, hashed and displayed
		/// without null checks on its strings.
		/// </summary>
		public WebBPointsComprados()
		{
			regId = 0;
			susId = 0;
			compraId = 0;
			codigo = string.Empty;
			compraUsuario = string.Empty;
			compraFecha = DateUtil.MinValue;
			compraPuntos = 0;
			compraMoneda = string.Empty;
			compraPrecio = 0;
			compraIdCupon = string.Empty;
			compraDescuento = 0;
			compraPagoMedio = string.Empty;
			compraPagoTransaccionId = string.Empty;
			compraPagoTransaccionTipo = string.Empty;
			compraPagoFecha = DateUtil.MinValue;
			compraPagoEstado = string.Empty;
			compraPagoImporte = 0;
			compraPagoMoneda = string.Empty;
			compraPagoPagadorId = string.Empty;
			compraPagoPagadorEstado = string.Empty;
			compraFacturaEmpresa = string.Empty;
			compraFacturaSerie = string.Empty;
			compraFacturaNumero = 0;
			compraFacturaFecha = DateUtil.MinValue;
            tarjetaDesc = string.Empty;
		}
							
		/// <summary>
		/// Assigns the fields directly and bypasses the setters, so an object built this way is
		/// neither reported as Modified nor marked with IsKeyChanged. Null strings are stored as
		/// given, and a null codigo makes Equals and GetHashCode throw NullReferenceException.
		/// </summary>
		public WebBPointsComprados(Int64 regId, Int64 susId, Int64 compraId, String codigo, String compraUsuario, DateTime compraFecha, Int64 compraPuntos, String compraMoneda, Decimal compraPrecio, String compraIdCupon, Decimal compraDescuento, String compraPagoMedio, String compraPagoTransaccionId, String compraPagoTransaccionTipo, DateTime compraPagoFecha, String compraPagoEstado, Decimal compraPagoImporte, String compraPagoMoneda, String compraPagoPagadorId, String compraPagoPagadorEstado, String compraFacturaEmpresa, String compraFacturaSerie, Int64 compraFacturaNumero, DateTime compraFacturaFecha, String tarjetaDesc)
		{
			this.regId = regId;
			this.susId = susId;
			this.compraId = compraId;
			this.codigo = codigo;
			this.compraUsuario = compraUsuario;
			this.compraFecha = compraFecha;
			this.compraPuntos = compraPuntos;
			this.compraMoneda = compraMoneda;
			this.compraPrecio = compraPrecio;
			this.compraIdCupon = compraIdCupon;
			this.compraDescuento = compraDescuento;
			this.compraPagoMedio = compraPagoMedio;
			this.compraPagoTransaccionId = compraPagoTransaccionId;
			this.compraPagoTransaccionTipo = compraPagoTransaccionTipo;
			this.compraPagoFecha = compraPagoFecha;
			this.compraPagoEstado = compraPagoEstado;
			this.compraPagoImporte = compraPagoImporte;
			this.compraPagoMoneda = compraPagoMoneda;
			this.compraPagoPagadorId = compraPagoPagadorId;
			this.compraPagoPagadorEstado = compraPagoPagadorEstado;
			this.compraFacturaEmpresa = compraFacturaEmpresa;
			this.compraFacturaSerie = compraFacturaSerie;
			this.compraFacturaNumero = compraFacturaNumero;
			this.compraFacturaFecha = compraFacturaFecha;
            this.tarjetaDesc = tarjetaDesc;
		}


		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public Int64 RegId
		{
			get{ return this.regId; }
			set
			{ 
				// Assigning the value already held does nothing, so no change is reported. Only a
				// real change updates the field, raises IsKeyChanged and reports "RegId" to the
				// base as Modified.
				if(this.regId != value)
				{
					this.regId = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "RegId");
				}
			}
		}
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public Int64 SusId
		{
			get{ return this.susId; }
			set
			{ 
				if(this.susId != value)
				{
					this.susId = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "SusId");
				}
			}
		}
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public Int64 CompraId
		{
			get{ return this.compraId; }
			set
			{ 
				if(this.compraId != value)
				{
					this.compraId = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraId");
				}
			}
		}
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public String Codigo
		{
			get{ return this.codigo; }
			set
			{ 
				if(this.codigo != value)
				{
					this.codigo = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public String CompraUsuario
		{
			get{ return this.compraUsuario; }
			set
			{ 
				// Non-key properties follow the same compare-then-report pattern but leave
				// IsKeyChanged untouched. String != compares ordinally and is case-sensitive, so
				// changing "ABC" to "abc" counts as a change.
				if(this.compraUsuario != value)
				{
					this.compraUsuario = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraUsuario");
				}
			}
		}

		[DataMember]
		public DateTime CompraFecha
		{
			get{ return this.compraFecha; }
			set
			{ 
				if(this.compraFecha != value)
				{
					this.compraFecha = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraFecha");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public Int64 CompraPuntos
		{
			get{ return this.compraPuntos; }
			set
			{ 
				if(this.compraPuntos != value)
				{
					this.compraPuntos = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPuntos");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public String CompraMoneda
		{
			get{ return this.compraMoneda; }
			set
			{ 
				if(this.compraMoneda != value)
				{
					this.compraMoneda = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraMoneda");
				}
			}
		}
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public Decimal CompraPrecio
		{
			get{ return this.compraPrecio; }
			set
			{ 
				// Decimal equality ignores scale: if 10.00m is held, assigning 10.0m is not a
				// change and nothing is reported.
				if(this.compraPrecio != value)
				{
					this.compraPrecio = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPrecio");
				}
			}
		}
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember]
		public String CompraIdCupon
		{
			get{ return this.compraIdCupon; }
			set
			{ 
				if(this.compraIdCupon != value)
				{
					this.compraIdCupon = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraIdCupon");
				}
			}
		}
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public Decimal CompraDescuento
		{
			get{ return this.compraDescuento; }
			set
			{ 
				if(this.compraDescuento != value)
				{
					this.compraDescuento = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraDescuento");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public String CompraPagoMedio
		{
			get{ return this.compraPagoMedio; }
			set
			{ 
				if(this.compraPagoMedio != value)
				{
					this.compraPagoMedio = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoMedio");
				}
			}
		}
		[ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[DataMember]
		public String CompraPagoTransaccionId
		{
			get{ return this.compraPagoTransaccionId; }
			set
			{ 
				if(this.compraPagoTransaccionId != value)
				{
					this.compraPagoTransaccionId = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoTransaccionId");
				}
			}
		}
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public String CompraPagoTransaccionTipo
		{
			get{ return this.compraPagoTransaccionTipo; }
			set
			{ 
				if(this.compraPagoTransaccionTipo != value)
				{
					this.compraPagoTransaccionTipo = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoTransaccionTipo");
				}
			}
		}

		[DataMember]
		public DateTime CompraPagoFecha
		{
			get{ return this.compraPagoFecha; }
			set
			{ 
				if(this.compraPagoFecha != value)
				{
					this.compraPagoFecha = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoFecha");
				}
			}
		}
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public String CompraPagoEstado
		{
			get{ return this.compraPagoEstado; }
			set
			{ 
				if(this.compraPagoEstado != value)
				{
					this.compraPagoEstado = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoEstado");
				}
			}
		}
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public Decimal CompraPagoImporte
		{
			get{ return this.compraPagoImporte; }
			set
			{ 
				if(this.compraPagoImporte != value)
				{
					this.compraPagoImporte = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoImporte");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public String CompraPagoMoneda
		{
			get{ return this.compraPagoMoneda; }
			set
			{ 
				if(this.compraPagoMoneda != value)
				{
					this.compraPagoMoneda = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoMoneda");
				}
			}
		}
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public String CompraPagoPagadorId
		{
			get{ return this.compraPagoPagadorId; }
			set
			{ 
				if(this.compraPagoPagadorId != value)
				{
					this.compraPagoPagadorId = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoPagadorId");
				}
			}
		}
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public String CompraPagoPagadorEstado
		{
			get{ return this.compraPagoPagadorEstado; }
			set
			{ 
				if(this.compraPagoPagadorEstado != value)
				{
					this.compraPagoPagadorEstado = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraPagoPagadorEstado");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public String CompraFacturaEmpresa
		{
			get{ return this.compraFacturaEmpresa; }
			set
			{ 
				if(this.compraFacturaEmpresa != value)
				{
					this.compraFacturaEmpresa = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraFacturaEmpresa");
				}
			}
		}
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember]
		public String CompraFacturaSerie
		{
			get{ return this.compraFacturaSerie; }
			set
			{ 
				if(this.compraFacturaSerie != value)
				{
					this.compraFacturaSerie = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraFacturaSerie");
				}
			}
		}
		[ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
		[DataMember]
		public Int64 CompraFacturaNumero
		{
			get{ return this.compraFacturaNumero; }
			set
			{ 
				if(this.compraFacturaNumero != value)
				{
					this.compraFacturaNumero = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraFacturaNumero");
				}
			}
		}

		[DataMember]
		public DateTime CompraFacturaFecha
		{
			get{ return this.compraFacturaFecha; }
			set
			{ 
				if(this.compraFacturaFecha != value)
				{
					this.compraFacturaFecha = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "CompraFacturaFecha");
				}
			}
		}

		// Método Equals
		public override bool Equals(object obj)
		{
			// Returns true only for another WebBPointsComprados with the same RegId, SusId,
			// CompraId and Codigo; payment, invoice and amount fields are ignored. A null or
			// differently typed obj fails the is test and returns false before any cast, while a
			// null codigo on this instance throws.
			return ((obj is WebBPointsComprados)
				&&(this.regId.Equals(((WebBPointsComprados)obj).RegId))
				&&(this.susId.Equals(((WebBPointsComprados)obj).SusId))
				&&(this.compraId.Equals(((WebBPointsComprados)obj).CompraId))
				&&(this.codigo.Equals(((WebBPointsComprados)obj).Codigo)));
		}

		// Método GetHashCode
		public override int GetHashCode()
		{
			// Adds the hash codes of the decimal text of the three ids to the hash code of codigo.
			// Records that Equals treats as equal produce the same strings and therefore the same
			// sum.
			return this.regId.ToString().GetHashCode() +
				this.susId.ToString().GetHashCode() +
				this.compraId.ToString().GetHashCode() +
				this.codigo.GetHashCode();
		}

		/// <summary>
		/// Casts objBO to WebBPointsComprados, so any other BusinessObject type throws
		/// InvalidCastException, and a null argument throws NullReferenceException at the first
		/// read. Every value passes through its setter, so each field that differs is reported as
		/// Modified, and a differing identifier also raises IsKeyChanged.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			WebBPointsComprados objTmp;
			objTmp = (WebBPointsComprados)objBO;
			this.RegId = objTmp.RegId;
			this.SusId = objTmp.SusId;
			this.CompraId = objTmp.CompraId;
			this.Codigo = objTmp.Codigo;
			this.CompraUsuario = objTmp.CompraUsuario;
			this.CompraFecha = objTmp.CompraFecha;
			this.CompraPuntos = objTmp.CompraPuntos;
			this.CompraMoneda = objTmp.CompraMoneda;
			this.CompraPrecio = objTmp.CompraPrecio;
			this.CompraIdCupon = objTmp.CompraIdCupon;
			this.CompraDescuento = objTmp.CompraDescuento;
			this.CompraPagoMedio = objTmp.CompraPagoMedio;
			this.CompraPagoTransaccionId = objTmp.CompraPagoTransaccionId;
			this.CompraPagoTransaccionTipo = objTmp.CompraPagoTransaccionTipo;
			this.CompraPagoFecha = objTmp.CompraPagoFecha;
			this.CompraPagoEstado = objTmp.CompraPagoEstado;
			this.CompraPagoImporte = objTmp.CompraPagoImporte;
			this.CompraPagoMoneda = objTmp.CompraPagoMoneda;
			this.CompraPagoPagadorId = objTmp.CompraPagoPagadorId;
			this.CompraPagoPagadorEstado = objTmp.CompraPagoPagadorEstado;
			this.CompraFacturaEmpresa = objTmp.CompraFacturaEmpresa;
			this.CompraFacturaSerie = objTmp.CompraFacturaSerie;
			this.CompraFacturaNumero = objTmp.CompraFacturaNumero;
			this.CompraFacturaFecha = objTmp.CompraFacturaFecha;
		}
        [DataMember]
        public String TarjetaDesc
        {
            get { return this.tarjetaDesc; }
            set { this.tarjetaDesc = value; }
        }
		/// <summary>
		/// Returns an empty string for the DateUtil.MinValue value and otherwise the current
		/// culture's short date. A record created by the default constructor therefore shows no
		/// purchase date.
		/// </summary>
		public String CompraFechaToString
		{
			get
			{
				if(this.compraFecha.Equals(DateUtil.MinValue))
					return string.Empty;
				else
					return this.compraFecha.ToShortDateString();
			}
		}

        /// <summary>
        /// Applies the same empty-for-MinValue rule to the payment date.
        /// </summary>
        public String CompraPagoFechaToString
		{
			get
			{
				if(this.compraPagoFecha.Equals(DateUtil.MinValue))
					return string.Empty;
				else
					return this.compraPagoFecha.ToShortDateString();
			}
		}

        /// <summary>
        /// A zero price is rendered as plain "0.00" with no currency symbol. Any other value gets
        /// the symbol for compraMoneda followed by two decimals: 12.5 with "EUR" gives "€12.50", -5
        /// with "USD" gives "$-5.00", and an unlisted code gives "12.50". The decimal separator
        /// follows the current culture.
        /// </summary>
        public String CompraPrecioToString
		{
			get
			{
				if (this.compraPrecio == decimal.Zero)
				{
					decimal dc = decimal.Zero;
					return dc.ToString("0.00");
				}
				else
				{
					return getCurrencySymbol(this.compraMoneda) + this.compraPrecio.ToString("0.00");
				}
			}
		}

		public String CompraDescuentoToString
		{
			get
			{
				// The discount takes its symbol from the purchase currency compraMoneda. As with
				// the price, zero prints "0.00" with no symbol.
				if (this.compraDescuento == decimal.Zero)
				{
					decimal dc = decimal.Zero;
					return dc.ToString("0.00");
				}
				else
				{
					return getCurrencySymbol(this.compraMoneda) + this.compraDescuento.ToString("0.00");
				}
			}
		}

        public String CompraPagoImporteToString
		{
			get
			{
				if (this.compraPagoImporte == decimal.Zero)
				{
					decimal dc = decimal.Zero;
					return dc.ToString("0.00");
				}
				else
				{
					// The paid amount takes its symbol from compraPagoMoneda, so it can show a
					// different prefix from the price when the payment currency differs.
					return getCurrencySymbol(this.compraPagoMoneda) + this.compraPagoImporte.ToString("0.00");
				}
			}
		}

		/// <summary>
		/// Maps a currency code to a display prefix: USD, AUD and CAD share "$", while EUR, GBP and
		/// JPY map to their own symbols. Matching is exact and case-sensitive, so "usd", null or
		/// any other code falls through the switch and returns string.Empty.
		/// </summary>
		private string getCurrencySymbol(string currency)
		{
			string toReturn = string.Empty;

			switch (currency)
			{
				case "USD":
				case "AUD":
				case "CAD":
					toReturn = "$";
					break;
				case "EUR":
					toReturn = "€";
					break;
				case "GBP":
					toReturn = "£";
					break;
				case "JPY":
					toReturn = "¥";
					break;
			}

			return toReturn;
		}

	}
}
