/*
 * Represents one subscription payment row keyed by RegId, SusId and SusPagoId, and reports edits
 * to its base class. Each property setter acts only when the new value differs: it stores the
 * value and calls ChangePersistenceState with Modified and the property name, and the three key
 * setters also set IsKeyChanged. The full constructor writes fields directly and so reports
 * nothing, while Copy goes through the setters and reports every field that differs. Equality and
 * hashing use only the key. Display properties format the dates, the amount with its currency
 * symbol, and the transaction type as a description, and their setters ignore any value.
 */
using System;
using Zalvovex.Renrerix.Utils;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    [DataContract]
    public class WebSuscripcionesPagos : BusinessObject
    {
        #region Campos privados

        /// <summary>
        /// regId, susId and susPagoId together form the key that Equals and GetHashCode compare,
        /// and only their setters raise IsKeyChanged.
        /// </summary>
        long regId;
        long susId;
        long susPagoId;
        string susPagoTransaccionId;
        string susSuscripcionId;
        string susPagoTransaccionTipo;
        DateTime susPagoFecha;
        string susPagoEstado;
        decimal susPagoImporte;
        string susPagoMoneda;
        string susPagoTipo;
        string susPagoNombreEmpresa;
        string susPagoPagadorId;
        string susPagoPagadorEstado;
        string susPagoEmpresaFactura;
        string susPagoFacturaSerie;
        long susPagoFacturaNumero;
        DateTime susPagoFacturaFecha;

        #endregion
        #region Constantes

        /// <summary>
        /// The raw transaction-type texts that SusTransaccionTipoToDescr recognizes in
        /// susPagoTransaccionTipo, each paired with the description constant below it. The
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        public const string SUSCRIPCION_PAGO_CUOTA = "subscr_payment";
        public const string SUSCRIPCION_PAGO_PUNTUAL = "web_accept";
        public const string SUSCRIPCION_PAGO_CUOTA_DESCR = "Cuota Periódica";
        public const string SUSCRIPCION_PAGO_PUNTUAL_DESCR = "Pago Puntual";
        /// <summary>
        /// Status texts kept as compile-time constants, so their values are inlined into any
        /// assembly that uses them.
        /// </summary>
        public const string SUSCRIPCION_PAGO_COMPLETO = "Completed";
        public const string SUSCRIPCION_PAGO_PENDIENTE = "Pending";

        #endregion
        #region Constructores

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public WebSuscripcionesPagos()
        {
            this.regId = default(long);
            this.susId = default(long);
            this.susPagoId = default(long);
            this.susPagoTransaccionId = String.Empty;
            this.susSuscripcionId = String.Empty;
            this.susPagoTransaccionTipo = String.Empty;
            // Dates start at DateUtil.NullValueGenexus, not the DateUtil.MinValue used by
            // NodoWebSuscripcionFactura. The display properties below print empty text for any
            // date at or before DateUtil.MinValue.
            this.susPagoFecha = DateUtil.NullValueGenexus;
            this.susPagoEstado = String.Empty;
            this.susPagoImporte = default(decimal);
            this.susPagoMoneda = String.Empty;
            this.susPagoTipo = String.Empty;
            this.susPagoNombreEmpresa = String.Empty;
            this.susPagoPagadorId = String.Empty;
            this.susPagoPagadorEstado = String.Empty;
            this.susPagoEmpresaFactura = String.Empty;
            this.susPagoFacturaSerie = String.Empty;
            this.susPagoFacturaNumero = default(long); 
            this.susPagoFacturaFecha = DateUtil.NullValueGenexus;
        }

        /// <summary>
        /// Constructor con todos los campos
        /// </summary>
        public WebSuscripcionesPagos(long regId,
            long susId,
            long susPagoId,
            string susPagoTransaccionId,
            string susSuscripcionId,
            string susPagoTransaccionTipo,
            DateTime susPagoFecha,
            string susPagoEstado,
            decimal susPagoImporte,
            string susPagoMoneda,
            string susPagoTipo,
            string susPagoNombreEmpresa,
            string susPagoPagadorId,
            string susPagoPagadorEstado,
            string susPagoEmpresaFactura,
            string susPagoFacturaSerie,
            long susPagoFacturaNumero,
            DateTime susPagoFacturaFecha)
        {
            // Assigns the fields directly and bypasses the setters, so this constructor makes no
            // ChangePersistenceState call and does not set IsKeyChanged.
            this.regId = regId;
            this.susId = susId;
            this.susPagoId = susPagoId;
            this.susPagoTransaccionId = susPagoTransaccionId;
            this.susSuscripcionId = susSuscripcionId;
            this.susPagoTransaccionTipo = susPagoTransaccionTipo;
            this.susPagoFecha = susPagoFecha;
            this.susPagoEstado = susPagoEstado;
            this.susPagoImporte = susPagoImporte;
            this.susPagoMoneda = susPagoMoneda;
            this.susPagoTipo = susPagoTipo;
            this.susPagoNombreEmpresa = susPagoNombreEmpresa;
            this.susPagoPagadorId = susPagoPagadorId;
            this.susPagoPagadorEstado = susPagoPagadorEstado;
            this.susPagoEmpresaFactura = susPagoEmpresaFactura;
            this.susPagoFacturaSerie = susPagoFacturaSerie;
            this.susPagoFacturaNumero = susPagoFacturaNumero;
            this.susPagoFacturaFecha = susPagoFacturaFecha;
        }

        #endregion
        #region Propiedades públicas

        ///<summary>
        ///Retorna o setea la propiedad RegId.
        ///</summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
        public long RegId
        {
            get
            {
                return this.regId;
            }
            // The setter enforces neither the required flag nor the 10-digit limit declared by the
            // attributes; any long is stored.
            set
            {
                // Assigning the current value changes nothing. A different value sets
                // IsKeyChanged, which this class only ever sets to true, and reports Modified
                // under the name "RegId".
                if (this.regId != value)
                {
                    this.regId = value;
                    IsKeyChanged = true;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "RegId");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusId.
        ///</summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
        public long SusId
        {
            get
            {
                return this.susId;
            }
            set
            {
                // Second key part; a change raises IsKeyChanged and reports "SusId", and the same
                // value is ignored.
                if (this.susId != value)
                {
                    this.susId = value;
                    IsKeyChanged = true;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusId");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoId.
        ///</summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
        public long SusPagoId
        {
            get
            {
                return this.susPagoId;
            }
            set
            {
                // Third key part; a change raises IsKeyChanged and reports "SusPagoId".
                if (this.susPagoId != value)
                {
                    this.susPagoId = value;
                    IsKeyChanged = true;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoId");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoTransaccionId.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[DataMember]
        public string SusPagoTransaccionId
        {
            get
            {
                return this.susPagoTransaccionId;
            }
            // The setter does not apply the 30-character limit from the attribute; longer text is
            // stored as given.
            set
            {
                // The string != operator compares content, so equal text from another instance is
                // not reported. Null and empty text differ, so replacing the default empty value
                // with null is reported.
                if (this.susPagoTransaccionId != value)
                {
                    this.susPagoTransaccionId = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoTransaccionId");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusSuscripcionId.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[DataMember]
        public string SusSuscripcionId
        {
            get
            {
                return this.susSuscripcionId;
            }
            set
            {
                if (this.susSuscripcionId != value)
                {
                    this.susSuscripcionId = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusSuscripcionId");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoTransaccionTipo.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
        public string SusPagoTransaccionTipo
        {
            get
            {
                return this.susPagoTransaccionTipo;
            }
            set
            {
                if (this.susPagoTransaccionTipo != value)
                {
                    this.susPagoTransaccionTipo = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoTransaccionTipo");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoFecha.
        ///</summary>
		[DataMember]
        public DateTime SusPagoFecha
        {
            get
            {
                return this.susPagoFecha;
            }
            set
            {
                // DateTime != compares ticks only, so the same instant with a different Kind is
                // not reported as a change.
                if (this.susPagoFecha != value)
                {
                    this.susPagoFecha = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoFecha");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoEstado.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
        public string SusPagoEstado
        {
            get
            {
                return this.susPagoEstado;
            }
            set
            {
                if (this.susPagoEstado != value)
                {
                    this.susPagoEstado = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoEstado");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoImporte.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
        public decimal SusPagoImporte
        {
            get
            {
                return this.susPagoImporte;
            }
            set
            {
                // Decimal != compares numeric value, so setting 10.00 over 10.0 is not reported,
                // and the field keeps 10.0. Both print as "10.00" through SusPagoImporteToString.
                if (this.susPagoImporte != value)
                {
                    this.susPagoImporte = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoImporte");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoMoneda.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
        public string SusPagoMoneda
        {
            get
            {
                return this.susPagoMoneda;
            }
            set
            {
                // SusPagoMoneda also selects the symbol in SusPagoImporteToString, so a change
                // here alters the displayed amount even when SusPagoImporte stays the same.
                if (this.susPagoMoneda != value)
                {
                    this.susPagoMoneda = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoMoneda");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoTipo.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[DataMember]
        public string SusPagoTipo
        {
            get
            {
                return this.susPagoTipo;
            }
            set
            {
                if (this.susPagoTipo != value)
                {
                    this.susPagoTipo = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoTipo");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoNombreEmpresa.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
        public string SusPagoNombreEmpresa
        {
            get
            {
                return this.susPagoNombreEmpresa;
            }
            set
            {
                if (this.susPagoNombreEmpresa != value)
                {
                    this.susPagoNombreEmpresa = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoNombreEmpresa");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoPagadorId.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
        public string SusPagoPagadorId
        {
            get
            {
                return this.susPagoPagadorId;
            }
            set
            {
                if (this.susPagoPagadorId != value)
                {
                    this.susPagoPagadorId = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoPagadorId");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoPagadorEstado.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
        public string SusPagoPagadorEstado
        {
            get
            {
                return this.susPagoPagadorEstado;
            }
            set
            {
                if (this.susPagoPagadorEstado != value)
                {
                    this.susPagoPagadorEstado = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoPagadorEstado");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoEmpresaFactura.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
        public string SusPagoEmpresaFactura
        {
            get
            {
                return this.susPagoEmpresaFactura;
            }
            set
            {
                if (this.susPagoEmpresaFactura != value)
                {
                    this.susPagoEmpresaFactura = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoEmpresaFactura");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoFacturaSerie.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember]
        public string SusPagoFacturaSerie
        {
            get
            {
                return this.susPagoFacturaSerie;
            }
            set
            {
                // Like every other setter, this one only compares values; the 5-character limit
                // from the attribute is not checked here.
                if (this.susPagoFacturaSerie != value)
                {
                    this.susPagoFacturaSerie = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoFacturaSerie");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoFacturaNumero.
        ///</summary>
        [EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
		[DataMember]
        public long SusPagoFacturaNumero
        {
            get
            {
                return this.susPagoFacturaNumero;
            }
            set
            {
                if (this.susPagoFacturaNumero != value)
                {
                    this.susPagoFacturaNumero = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoFacturaNumero");
                }
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusPagoFacturaFecha.
        ///</summary>
		[DataMember]
        public DateTime SusPagoFacturaFecha
        {
            get
            {
                return this.susPagoFacturaFecha;
            }
            set
            {
                // A change to the invoice date is reported under "SusPagoFacturaFecha" and changes
                // SusPagoFacturaFechaToString on its next read.
                if (this.susPagoFacturaFecha != value)
                {
                    this.susPagoFacturaFecha = value;

                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusPagoFacturaFecha");
                }
            }
        }

        /// <summary>
        /// Equal when all three key parts match; every other field, including amount and status, is
        /// ignored. A row re-read with a new status therefore still equals the earlier instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((obj is WebSuscripcionesPagos) &&
                    (this.regId.Equals(((WebSuscripcionesPagos)obj).RegId)) &&
                    (this.susId.Equals(((WebSuscripcionesPagos)obj).SusId)) &&
                    (this.susPagoId.Equals(((WebSuscripcionesPagos)obj).SusPagoId)));
        }

        public override int GetHashCode()
        {
            // Adds the hashes of each key part's decimal text. Keys (1, 2, 3) and (3, 2, 1) give
            // the same sum, which is allowed, and equal keys give equal text and so equal hashes,
            // as Equals requires.
            return (this.regId.ToString().GetHashCode() +
                    this.susId.ToString().GetHashCode() +
                    this.susPagoId.ToString().GetHashCode());
        }

        #endregion

        #region Métodos generados

        /// <summary>
        /// Returns the result of GetClone already cast to this type, so callers need no cast of
        /// their own.
        /// </summary>
        public WebSuscripcionesPagos Clone()
        {
            WebSuscripcionesPagos objBOClone = (WebSuscripcionesPagos)this.GetClone();

            return objBOClone;
        }

        /// <summary>
        /// Assigns through the setters in key-first order, so each differing field triggers
        /// ChangePersistenceState with its name and any differing key part sets IsKeyChanged.
        /// Copying an identical object reports nothing. A different BusinessObject type throws
        /// InvalidCastException.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            WebSuscripcionesPagos scr = (WebSuscripcionesPagos)objBO;
            this.RegId = scr.RegId;
            this.SusId = scr.SusId;
            this.SusPagoId = scr.SusPagoId;
            this.SusPagoTransaccionId = scr.SusPagoTransaccionId;
            this.SusSuscripcionId = scr.SusSuscripcionId;
            this.SusPagoTransaccionTipo = scr.SusPagoTransaccionTipo;
            this.SusPagoFecha = scr.SusPagoFecha;
            this.SusPagoEstado = scr.SusPagoEstado;
            this.SusPagoImporte = scr.SusPagoImporte;
            this.SusPagoMoneda = scr.SusPagoMoneda;
            this.SusPagoTipo = scr.SusPagoTipo;
            this.SusPagoNombreEmpresa = scr.SusPagoNombreEmpresa;
            this.SusPagoPagadorId = scr.SusPagoPagadorId;
            this.SusPagoPagadorEstado = scr.SusPagoPagadorEstado;
            this.SusPagoEmpresaFactura = scr.SusPagoEmpresaFactura;
            this.SusPagoFacturaSerie = scr.SusPagoFacturaSerie;
            this.SusPagoFacturaNumero = scr.SusPagoFacturaNumero;
            this.SusPagoFacturaFecha = scr.SusPagoFacturaFecha;
        }

        #endregion

        #region Propiedades AdHoc

        #region SusPagoFechaToString

        public string SusPagoFechaToString
        {
            get
            {
                // Uses <= rather than equality, so any date at or before DateUtil.MinValue shows
                // as empty. Other dates use the current culture's short date pattern.
                if (this.SusPagoFecha <= DateUtil.MinValue)
                    return String.Empty;
                else
                    return this.SusPagoFecha.ToShortDateString();
            }
            // Any value assigned here is dropped, so editing the cell leaves SusPagoFecha
            // unchanged.
            set
            {
                // NOTA: se agrega este set para que pueda hacer andar el binding a la tabla en WPF
            }
        }

        #endregion
        #region SusPagoFacturaFechaToString

        public string SusPagoFacturaFechaToString
        {
            get
            {
                // Same rule as SusPagoFechaToString, applied to the invoice date.
                if (this.SusPagoFacturaFecha <= DateUtil.MinValue)
                    return String.Empty;
                else
                    return this.SusPagoFacturaFecha.ToShortDateString();
            }
            set
            {
                // NOTA: se agrega este set para que pueda hacer andar el binding a la tabla en WPF
            }
        }

        #endregion
        #region SusPagoImporteToString

        public string SusPagoImporteToString
        {
            get
            {
                // Always prefixes the symbol, so zero with "USD" prints "$0.00" in a culture using
                // a dot. NodoWebSuscripcionFactura instead drops the symbol at zero. Unmapped
                // codes print the bare number.
                return this.getCurrencySymbol(this.susPagoMoneda) + this.susPagoImporte.ToString("0.00");
            }
            set
            {
                // NOTA: se agrega este set para que pueda hacer andar el binding a la tabla en WPF
            }
        }

        #endregion
        #region SusTransaccionTipoToDescr

        public string SusTransaccionTipoToDescr
        {
            get
            {
                string susTransaccionTipoDescr = String.Empty;
                // "subscr_payment" gives "Cuota Periódica", "web_accept" gives "Pago Puntual", and
                // anything else, such as "Web_Accept", gives empty text.
                if (this.susPagoTransaccionTipo.Equals(SUSCRIPCION_PAGO_CUOTA))
                    return susTransaccionTipoDescr = WebSuscripcionesPagos.SUSCRIPCION_PAGO_CUOTA_DESCR;
                else if (this.susPagoTransaccionTipo.Equals(SUSCRIPCION_PAGO_PUNTUAL))
                    return susTransaccionTipoDescr = WebSuscripcionesPagos.SUSCRIPCION_PAGO_PUNTUAL_DESCR;
                else
                    return susTransaccionTipoDescr;
            }
            set
            {
                // NOTA: se agrega este set para que pueda hacer andar el binding a la tabla en WPF
            }
        }

        #endregion
        #endregion

        #region Metodos AdHoc

        #region getCurrencySymbol
        /// <summary>
        /// Same table as NodoWebSuscripcionFactura.getCurrencySymbol and
        /// SaldoModifSuscripcion.MonedaSimbolo. A code added to one of them is not picked up by the
        /// others.
        /// </summary>
        private string getCurrencySymbol(string currency)
        {
            string symbol = string.Empty;

            switch (currency)
            {
                case "USD": case "AUD": case "CAD" : symbol = "$"; break;
                case "EUR": symbol = "€"; break;
                case "GBP": symbol = "£"; break;
                case "JPY": symbol = "¥"; break;
            }

            return symbol;
        }
        #endregion
        #endregion
    }
}
