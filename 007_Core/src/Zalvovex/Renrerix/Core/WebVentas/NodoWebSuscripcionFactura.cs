/*
 * Holds one invoice with its payment as a serializable record, and turns the invoice date, payment
 * date and amount into display text. The default constructor fills strings with empty text and
 * both dates with DateUtil.MinValue. The two date display properties treat exactly that value as
 * "no date" and return empty text. The amount display property prefixes a symbol that
 * getCurrencySymbol picks from the currency code. Equality and hashing use only the invoice series
 * and number, and Copy overwrites every field from another instance.
 */
using System;
using System.Runtime.Serialization;

using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    /// <summary>
    /// DataContractSerializer writes only the members marked DataMember, so the three display
    /// properties, which have neither a setter nor the attribute, stay out of the serialized form
    /// and are computed on each read. The setters below store the value and do nothing else, with
    /// no change tracking.
    /// </summary>
    [DataContract]
    public class NodoWebSuscripcionFactura : BusinessObject
    {
        #region Campos privados

        /// <summary>
        /// The id field is a long, while the full constructor takes an int for it, so values above
        /// int.MaxValue can only arrive through the Id setter or Copy.
        /// </summary>
        private long id;
        private long regId;
        private long susId;
        private string facturaSerie;
        private long facturaNumero;
        private DateTime facturaFecha;
        private string facturaEmpresaId;
        private decimal pagoImporte;
        private string pagoMoneda;
        private string pagoTransaccionId;
        private DateTime pagoFecha;
        private string tipoMovimiento;

        #endregion
        #region Constantes

        /// <summary>
        /// These are public const strings, so their text is compiled into every assembly that
        /// references them, and changing one requires rebuilding those callers.
        /// </summary>
        public const string TIPO_MOVIMIENTO_SUSCRIPCION = "Suscripción Periódica";
        public const string TIPO_MOVIMIENTO_ACTIVACION = "Activación de Suscripción";
        public const string TIPO_MOVIMIENTO_BPOINTS = "Compra de BrickPoints";

        #endregion
        #region Constructores

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public NodoWebSuscripcionFactura()
        {
            this.id = default(long);
            this.regId = default(long);
            this.susId = default(long);
            // Because facturaSerie starts as empty text, Equals can call facturaSerie.Equals on a
            // default instance. The full constructor and the FacturaSerie setter accept null.
            this.facturaSerie = String.Empty;
            this.facturaNumero = default(long);
            // DateUtil.MinValue is the exact value that FacturaFechaToString and PagoFechaToString
            // compare against, so a default instance prints both dates as empty text.
            this.facturaFecha = DateUtil.MinValue;
            this.facturaEmpresaId = String.Empty;
            this.pagoImporte = default(decimal);
            this.pagoMoneda = String.Empty;
            this.pagoTransaccionId = String.Empty;
            this.pagoFecha = DateUtil.MinValue;
            this.tipoMovimiento = String.Empty;            
        }

        /// <summary>
        /// Constructor con todos los campos
        /// </summary>
        public NodoWebSuscripcionFactura(
            int id,
            long regId,
            long susId,
            string facturaSerie,
            long facturaNumero,
            DateTime facturaFecha,
            string facturaEmpresaId,
            decimal pagoImporte,
            string pagoMoneda,
            string pagoTransaccionId,
            DateTime pagoFecha,
            string tipoMovimiento)
        {
            // The int argument widens implicitly to the long field, so this constructor can only
            // set ids in the int range.
            this.id = id;
            this.regId = regId;
            this.susId = susId;
            this.facturaSerie = facturaSerie;
            this.facturaNumero = facturaNumero;
            this.facturaFecha = facturaFecha;
            this.facturaEmpresaId = facturaEmpresaId;
            this.pagoImporte = pagoImporte;
            this.pagoMoneda = pagoMoneda;
            this.pagoTransaccionId = pagoTransaccionId;
            this.pagoFecha = pagoFecha;
            this.tipoMovimiento = tipoMovimiento;
        }

        #endregion
        #region Propiedades públicas

        ///<summary>
        ///Retorna o setea la propiedad Id.
        ///</summary>
        [DataMember]
        public long Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad RegId.
        ///</summary>
        [DataMember]
        public long RegId
        {
            get
            {
                return this.regId;
            }
            set
            {
                this.regId = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad SusId.
        ///</summary>
        [DataMember]
        public long SusId
        {
            get
            {
                return this.susId;
            }
            set
            {
                this.susId = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad FacturaSerie.
        ///</summary>
        [DataMember]
        public string FacturaSerie
        {
            get
            {
                return this.facturaSerie;
            }
            set
            {
                this.facturaSerie = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad FacturaNumero.
        ///</summary>
        [DataMember]
        public long FacturaNumero
        {
            get
            {
                return this.facturaNumero;
            }
            set
            {
                this.facturaNumero = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad FacturaFecha.
        ///</summary>
        [DataMember]
        public DateTime FacturaFecha
        {
            get
            {
                return this.facturaFecha;
            }
            set
            {
                this.facturaFecha = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad FacturaEmpresaId.
        ///</summary>
        [DataMember]
        public string FacturaEmpresaId
        {
            get
            {
                return this.facturaEmpresaId;
            }
            set
            {
                this.facturaEmpresaId = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad PagoImporte.
        ///</summary>
        [DataMember]
        public decimal PagoImporte
        {
            get
            {
                return this.pagoImporte;
            }
            set
            {
                pagoImporte = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad PagoMoneda.
        ///</summary>
        [DataMember]
        public string PagoMoneda
        {
            get
            {
                return this.pagoMoneda;
            }
            set
            {
                pagoMoneda = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad PagoTransaccionId.
        ///</summary>
        [DataMember]
        public string PagoTransaccionId
        {
            get
            {
                return this.pagoTransaccionId;
            }
            set
            {
                this.pagoTransaccionId = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad PagoFecha.
        ///</summary>
        [DataMember]
        public DateTime PagoFecha
        {
            get
            {
                return this.pagoFecha;
            }
            set
            {
                this.pagoFecha = value;
            }
        }
        ///<summary>
        ///Retorna o setea la propiedad TipoMovimiento.
        ///</summary>
        [DataMember]
        public string TipoMovimiento
        {
            get
            {
                return tipoMovimiento;
            }
            set
            {
                this.tipoMovimiento = value;
            }
        }
        #endregion

        /// <summary>
        /// Two instances are equal when the series match under an ordinal, case-sensitive
        /// comparison and the numbers match. Id, amounts, dates and movement type are ignored, so
        /// two records for series "A" number 15 compare equal even if their payments differ. A
        /// subclass instance passes the type test as well.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((obj is NodoWebSuscripcionFactura) &&
                    (this.facturaSerie.Equals(((NodoWebSuscripcionFactura)obj).facturaSerie)) &&
                    (this.facturaNumero.Equals(((NodoWebSuscripcionFactura)obj).facturaNumero)));
        }

        public override int GetHashCode()
        {
            // Combines the series hash, or 0 for null, with the number hash by XOR. Equal series
            // and number give equal hashes, which keeps hash-based collections consistent with
            // Equals.
            return (this.facturaSerie == null ? 0 : this.facturaSerie.GetHashCode()) ^ this.facturaNumero.GetHashCode();
        }

        #region Métodos generados

        /// <summary>
        /// The cast throws InvalidCastException for any other BusinessObject type, and a null
        /// argument throws NullReferenceException at the first property read. Fields are assigned
        /// directly, so every field, including id, is overwritten with no setter logic in between.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NodoWebSuscripcionFactura reg = (NodoWebSuscripcionFactura)objBO;
            this.id = reg.Id;      
            this.regId = reg.RegId;
            this.susId = reg.SusId;
            this.facturaSerie = reg.FacturaSerie;
            this.facturaNumero = reg.FacturaNumero;
            this.facturaFecha = reg.FacturaFecha;
            this.facturaEmpresaId = reg.FacturaEmpresaId;
            this.pagoImporte = reg.PagoImporte;
            this.pagoMoneda = reg.PagoMoneda;
            this.pagoTransaccionId = reg.PagoTransaccionId;
            this.pagoFecha = reg.PagoFecha;
            this.tipoMovimiento = reg.TipoMovimiento;            
        }

        #endregion

        #region Propiedades AdHoc

        #region FacturaFechaToString

        public string FacturaFechaToString
        {
            get
            {
                // The test is exact equality, so only DateUtil.MinValue itself yields empty text.
                // Any other date, including an earlier one, is formatted with the current
                // culture's short date pattern.
                if (this.facturaFecha.Equals(DateUtil.MinValue))
                    return String.Empty;
                else
                    return this.facturaFecha.ToShortDateString();
            }
        }

        #endregion
        #region PagoImporteToString

        public string PagoImporteToString
        {
            get
            {
                // A zero amount returns "0.00" with no symbol, whatever pagoMoneda holds.
                // Otherwise the symbol is prefixed: in a culture using a dot, 12.5 with "EUR"
                // gives "€12.50", and 12.5 with an unmapped code such as "MXN" gives "12.50".
                if (this.pagoImporte == 0)
                    return 0.ToString("0.00");
                else
                    return this.getCurrencySymbol(this.pagoMoneda) + pagoImporte.ToString("0.00");
            }
        }

        #endregion
        #region PagoFechaToString

        public string PagoFechaToString
        {
            get
            {
                if (this.pagoFecha.Equals(DateUtil.MinValue))
                    return String.Empty;
                else
                    return this.pagoFecha.ToShortDateString();
            }
        }
        #endregion

        #region getCurrencySymbol

        /// <summary>
        /// Matches the code exactly and case-sensitively. "USD", "AUD" and "CAD" all map to "$".
        /// Lowercase codes, any other text or null match no case, so the method returns empty text
        /// and the amount prints without a symbol.
        /// </summary>
        private string getCurrencySymbol(string currency)
        {
            string symbol = string.Empty;

            switch (currency)
            {
                case "USD": case "AUD": case "CAD": symbol = "$"; break;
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
