/*
 * Flattens a subscription and one of its history rows into a single serializable view object, and
 * adds display strings for the dates, the billing period and the amount. The two-source
 * constructor takes payer, address and payment data from the subscription. It takes status,
 * product, period, amount and the balance flag from the history row. Unlike the other business
 * objects alongside it, its setters and Copy write the fields directly and never call
 * ChangePersistenceState, so edits here are not tracked. Identity is RegId, SusId and the product
 * end date together, so several history rows of one subscription give distinct nodes.
 */
using System;
using System.Windows;
using System.ServiceModel;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    [DataContract]
    public class NodoWebSuscripcion : BusinessObject
    {
        /// <summary>
        /// RegId, SusId and the product end date together make up the node's identity in Equals and
        /// GetHashCode.
        /// </summary>
        private long regId;
        private long susId;
        private string susSuscripcionId;
        private string susPagadorId;
        private string susMedioPago;
        private string susEstado;
        /// <summary>
        /// Expected as a count, a space and a unit letter; PeriodoRegularToString parses it.
        /// </summary>
        private string susPeriodoRegular;
        /// <summary>
        /// Currency code, consulted only to choose the symbol in ImporteConTipoMoneda.
        /// </summary>
        private string susMontoMoneda;
        private string susComentario;
        /// <summary>
        /// Drives both the last-payment and the estimated next-payment display strings.
        /// </summary>
        private DateTime susFechaUltimoPago;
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
        private string susProductoCodigo;
        private string susEdicionCodigo;
        private DateTime susProductoFechaDesde;
        private int susProductoIdMovimiento;
        /// <summary>
        /// Third part of the identity, so rows of one subscription that differ only in end date
        /// stay distinct.
        /// </summary>
        private DateTime susProductoFechaHasta;
        private long susProductoCantidad;
        /// <summary>
        /// Shown by ImporteConTipoMoneda with two decimals; zero is rendered without a symbol.
        /// </summary>
        private decimal susProductoImporte;
        private string descripcion;
        private int licenciasAsignadas;
        private bool modifSaldoPositivo;

        /// <summary>
        /// Strings start empty and dates at DateUtil.MinValue. The date display properties read
        /// that sentinel as "no date" and return an empty string, and PeriodoRegularToString needs
        /// the non-null empty period.
        /// </summary>
        public NodoWebSuscripcion() : base()
		{
            regId = 0;
            susId = 0;
            susSuscripcionId = String.Empty;
            susPagadorId = String.Empty;
            susMedioPago = String.Empty;
            susEstado = String.Empty;
            susPeriodoRegular = String.Empty;
            susMontoMoneda = String.Empty;
            susComentario = String.Empty;
            susFechaUltimoPago = DateUtil.MinValue;
            susNombre = String.Empty;
            susApellido = String.Empty;
            susDireccion = String.Empty;
            susCiudad = String.Empty;
            susProvinciaEstado = String.Empty;
            susCodigoPostal = String.Empty;
            susPais = String.Empty;
            susNombreEmpresa = String.Empty;
            susIdCupon = String.Empty;
            susIdFiscal = String.Empty;
            susProductoCodigo = String.Empty;
            susEdicionCodigo = String.Empty;
            susProductoFechaDesde = DateUtil.MinValue;
            susProductoIdMovimiento = 0;
            susProductoFechaHasta = DateUtil.MinValue;
            susProductoCantidad = 0;
            susProductoImporte = 0;
            descripcion = String.Empty;
            licenciasAsignadas = 0;
            modifSaldoPositivo = false;           
		}

        /// <summary>
        /// Stores each argument as given with no checks, so nulls can reach the string fields. A
        /// null SusPeriodoRegular then makes PeriodoRegularToString throw when it splits the value.
        /// </summary>
        public NodoWebSuscripcion(long regId, long susId, string susSuscripcionId, string susPagadorId, string susMedioPago, string susEstado, string susPeriodoRegular,
            string susMontoMoneda, string susComentario, DateTime susFechaUltimoPago, string susNombre, string susApellido, string susDireccion, string susCiudad,
            string susProvinciaEstado, string susCodigoPostal, string susPais, string susNombreEmpresa, string susIdCupon, string susIdFiscal, string susProductoCodigo,
            string susEdicionCodigo, DateTime susProductoFechaDesde, int susProductoIdMovimiento, DateTime susProductoFechaHasta, long susProductoCantidad,
            decimal susProductoImporte, string descripcion, int licenciasAsignadas, bool modifSaldoPositivo)
            : base()
        {
            this.regId = regId;
            this.susId = susId;
            this.susSuscripcionId = susSuscripcionId;
            this.susPagadorId = susPagadorId;
            this.susMedioPago = susMedioPago;
            this.susEstado = susEstado;
            this.susPeriodoRegular = susPeriodoRegular;
            this.susMontoMoneda = susMontoMoneda;
            this.susComentario = susComentario;
            this.susFechaUltimoPago = susFechaUltimoPago;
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
            this.susProductoCodigo = susProductoCodigo;
            this.susEdicionCodigo = susEdicionCodigo;
            this.susProductoFechaDesde = susProductoFechaDesde;
            this.susProductoIdMovimiento = susProductoIdMovimiento;
            this.susProductoFechaHasta = susProductoFechaHasta;
            this.susProductoCantidad = susProductoCantidad;
            this.susProductoImporte = susProductoImporte;
            this.descripcion = descripcion;
            this.licenciasAsignadas = licenciasAsignadas;
            this.modifSaldoPositivo = modifSaldoPositivo;
        }

        /// <summary>
        /// Both arguments must be non-null. Status, product code, edition, product dates, movement
        /// id, quantity, amount, description and the balance flag come from the history row. Every
        /// other field, LicenciasAsignadas included, comes from the subscription. Nothing checks
        /// that the two records belong together.
        /// </summary>
        public NodoWebSuscripcion(WebSuscripciones webSuscripcion, WebSuscripcionesHistorico webSuscripcionesHistorico) : base()
        {
            this.regId = webSuscripcion.RegId;
            this.susId = webSuscripcion.SusId;
            this.susSuscripcionId = webSuscripcion.SusSuscripcionId;
            this.susPagadorId = webSuscripcion.SusPagadorId;
            this.susMedioPago = webSuscripcion.SusMedioPago;
            // Status comes from the history row rather than the subscription, so the node shows
            // the state stored with that row.
            this.susEstado = webSuscripcionesHistorico.SusEstado;
            this.susPeriodoRegular = webSuscripcion.SusPeriodoRegular;
            this.susMontoMoneda = webSuscripcion.SusMontoMoneda;
            this.susComentario = webSuscripcion.SusComentario;
            this.susFechaUltimoPago = webSuscripcion.SusFechaUltimoPago;
            this.susNombre = webSuscripcion.SusNombre;
            this.susApellido = webSuscripcion.SusApellido;
            this.susDireccion = webSuscripcion.SusDireccion;
            this.susCiudad = webSuscripcion.SusCiudad;
            this.susProvinciaEstado = webSuscripcion.SusProvinciaEstado;
            this.susCodigoPostal = webSuscripcion.SusCodigoPostal;
            this.susPais = webSuscripcion.SusPais;
            this.susNombreEmpresa = webSuscripcion.SusNombreEmpresa;
            this.susIdCupon = webSuscripcion.SusIdCupon;
            this.susIdFiscal = webSuscripcion.SusIdFiscal;
            this.susProductoCodigo = webSuscripcionesHistorico.SusProductoCodigo;
            this.susEdicionCodigo = webSuscripcionesHistorico.SusEdicionCodigo;
            this.susProductoFechaDesde = webSuscripcionesHistorico.SusProductoFechaDesde;
            this.susProductoIdMovimiento = webSuscripcionesHistorico.SusProductoIdMovimiento;
            this.susProductoFechaHasta = webSuscripcionesHistorico.SusProductoFechaHasta;
            this.susProductoCantidad = webSuscripcionesHistorico.SusProductoCantidad;
            this.susProductoImporte = webSuscripcionesHistorico.SusProductoImporte;
            this.descripcion = webSuscripcionesHistorico.SusProductoDescripcion;
            this.licenciasAsignadas = webSuscripcion.LicenciasAsignadas;
            this.modifSaldoPositivo = webSuscripcionesHistorico.ModifSaldoPositivo;
        }   
		
		/// <summary>
		/// The properties are plain pass-throughs: setting one changes only its field, with no
		/// validation attribute and no persistence-state change.
		/// </summary>
		[DataMember]
        public long RegId
        {
            get { return regId; }
            set { regId = value; }
        }
        [DataMember]
        public long SusId
        {
            get { return susId; }
            set { susId = value; }
        }
        [DataMember]
        public string SusSuscripcionId
        {
            get { return susSuscripcionId; }
            set { susSuscripcionId = value; }
        }
        [DataMember]
        public string SusPagadorId
        {
            get { return susPagadorId; }
            set { susPagadorId = value; }
        }
        [DataMember]
        public string SusMedioPago
        {
            get { return susMedioPago; }
            set { susMedioPago = value; }
        }
        [DataMember]
        public string SusEstado
        {
            get { return susEstado; }
            set { susEstado = value; }
        }
        [DataMember]
        public string SusPeriodoRegular
        {
            get { return susPeriodoRegular; }
            set { susPeriodoRegular = value; }
        }
        [DataMember]
        public string SusMontoMoneda
        {
            get { return susMontoMoneda; }
            set { susMontoMoneda = value; }
        }
        [DataMember]
        public string SusComentario
        {
            get { return susComentario; }
            set { susComentario = value; }
        }
        [DataMember]
        public DateTime SusFechaUltimoPago
        {
            get { return susFechaUltimoPago; }
            set { susFechaUltimoPago = value; }
        }
        [DataMember]
        public string SusNombre
        {
            get { return susNombre; }
            set { susNombre = value; }
        }
        [DataMember]
        public string SusApellido
        {
            get { return susApellido; }
            set { susApellido = value; }
        }
        [DataMember]
        public string SusDireccion
        {
            get { return susDireccion; }
            set { susDireccion = value; }
        }
        [DataMember]
        public string SusCiudad
        {
            get { return susCiudad; }
            set { susCiudad = value; }
        }
        [DataMember]
        public string SusProvinciaEstado
        {
            get { return susProvinciaEstado; }
            set { susProvinciaEstado = value; }
        }
        [DataMember]
        public string SusCodigoPostal
        {
            get { return susCodigoPostal; }
            set { susCodigoPostal = value; }
        }
        [DataMember]
        public string SusPais
        {
            get { return susPais; }
            set { susPais = value; }
        }
        [DataMember]
        public string SusNombreEmpresa
        {
            get { return susNombreEmpresa; }
            set { susNombreEmpresa = value; }
        }
        [DataMember]
        public string SusIdCupon
        {
            get { return susIdCupon; }
            set { susIdCupon = value; }
        }
        [DataMember]
        public string SusIdFiscal
        {
            get { return susIdFiscal; }
            set { susIdFiscal = value; }
        }
        [DataMember]
        public string SusProductoCodigo
        {
            get { return susProductoCodigo; }
            set { susProductoCodigo = value; }
        }
        [DataMember]
        public string SusEdicionCodigo
        {
            get { return susEdicionCodigo; }
            set { susEdicionCodigo = value; }
        }
        [DataMember]
        public DateTime SusProductoFechaDesde
        {
            get { return susProductoFechaDesde; }
            set { susProductoFechaDesde = value; }
        }
        [DataMember]
        public int SusProductoIdMovimiento
        {
            get { return susProductoIdMovimiento; }
            set { susProductoIdMovimiento = value; }
        }
        [DataMember]
        public DateTime SusProductoFechaHasta
        {
            get { return susProductoFechaHasta; }
            set { susProductoFechaHasta = value; }
        }
        [DataMember]
        public long SusProductoCantidad
        {
            get { return susProductoCantidad; }
            set { susProductoCantidad = value; }
        }
        [DataMember]
        public decimal SusProductoImporte
        {
            get { return susProductoImporte; }
            set { susProductoImporte = value; }
        }
        [DataMember]
        public string Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; }
        }
        [DataMember]
        public int LicenciasAsignadas
        {
            get { return licenciasAsignadas; }
            set { licenciasAsignadas = value; }
        }
        [DataMember]
        public bool ModifSaldoPositivo
        {
            get { return modifSaldoPositivo; }
            set { modifSaldoPositivo = value; }
        }
		
		/// <summary>
		/// Nodes match on RegId, SusId and product end date only. Two nodes that differ just in
		/// status, amount or payer data compare equal, and null or another type compares unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(!(obj is NodoWebSuscripcion))
				return false;
				
			return (this.regId.Equals(((NodoWebSuscripcion)obj).RegId) &&
					this.susId.Equals(((NodoWebSuscripcion)obj).SusId) &&
                    this.susProductoFechaHasta.Equals(((NodoWebSuscripcion)obj).susProductoFechaHasta));
		}
		
		/// <summary>
		/// Adds the string hashes of the same three fields Equals uses, so nodes that are equal
		/// also hash equal.
		/// </summary>
		public override int GetHashCode()
		{
			return this.regId.ToString().GetHashCode() +
					this.susId.ToString().GetHashCode()+
                    this.susProductoFechaHasta.ToString().GetHashCode();
		}
		
		/// <summary>
		/// Overwrites every field from the source directly, without ChangePersistenceState, so
		/// nothing is marked Modified. Any argument that is not a NodoWebSuscripcion makes the cast
		/// throw.
		/// </summary>
		public override void Copy(BusinessObject businessObject)
		{
			NodoWebSuscripcion objResult = (NodoWebSuscripcion)businessObject;
			this.regId = objResult.RegId;
			this.susId = objResult.SusId;
            this.susSuscripcionId = objResult.SusSuscripcionId;
            this.susPagadorId = objResult.SusPagadorId;
            this.susMedioPago = objResult.SusMedioPago;
            this.susEstado = objResult.SusEstado;
            this.susPeriodoRegular = objResult.SusPeriodoRegular;
            this.susMontoMoneda = objResult.SusMontoMoneda;
            this.susComentario = objResult.SusComentario;
            this.susFechaUltimoPago = objResult.SusFechaUltimoPago;
            this.susNombre = objResult.SusNombre;
            this.susApellido = objResult.SusApellido;
            this.susDireccion = objResult.SusDireccion;
            this.susCiudad = objResult.SusCiudad;
            this.susProvinciaEstado = objResult.SusProvinciaEstado;
            this.susCodigoPostal = objResult.SusCodigoPostal;
            this.susPais = objResult.SusPais;
            this.susNombreEmpresa = objResult.SusNombreEmpresa;
            this.susIdCupon = objResult.SusIdCupon;
            this.susIdFiscal = objResult.SusIdFiscal;
            this.susProductoCodigo = objResult.SusProductoCodigo;
            this.susEdicionCodigo = objResult.SusEdicionCodigo;
            this.susProductoFechaDesde = objResult.SusProductoFechaDesde;
            this.susProductoIdMovimiento = objResult.susProductoIdMovimiento;
            this.susProductoFechaHasta = objResult.SusProductoFechaHasta;
            this.susProductoCantidad = objResult.SusProductoCantidad;
            this.susProductoImporte = objResult.SusProductoImporte;
            this.descripcion = objResult.Descripcion;
            this.licenciasAsignadas = objResult.LicenciasAsignadas;
            this.modifSaldoPositivo = objResult.ModifSaldoPositivo;
            
		}

        /// <summary>
        /// Blank while the start date is still the DateUtil.MinValue sentinel; otherwise the short
        /// date in the current culture's format.
        /// </summary>
        public string FechaDesdeToString
        {
            get
            {
                if (this.SusProductoFechaDesde.Equals(DateUtil.MinValue))
                    return string.Empty;
                else
                    return this.SusProductoFechaDesde.ToShortDateString(); 
            }
        }

        /// <summary>
        /// Same rule as FechaDesdeToString, applied to the product end date.
        /// </summary>
        public string FechaHastaToString
        {
            get
            {
                if (this.SusProductoFechaHasta.Equals(DateUtil.MinValue))
                    return string.Empty;
                else
                    return this.SusProductoFechaHasta.ToShortDateString();
            }
        }

        /// <summary>
        /// Blank while no last payment is recorded, that is, while the value is still the sentinel
        /// the parameterless constructor sets.
        /// </summary>
        public string FechaUltimoPagoToString
        {
            get
            {
                if (this.SusFechaUltimoPago.Equals(DateUtil.MinValue))
                    return string.Empty;
                else
                    return this.SusFechaUltimoPago.ToShortDateString();
            }
        }

        /// <summary>
        /// Estimates the next payment as the last payment plus a fixed 30 days, independent of
        /// SusPeriodoRegular. It is blank when no last payment is recorded.
        /// </summary>
        public string FechaSiguientePagoToString
        {
            get
            {
                if (this.SusFechaUltimoPago.Equals(DateUtil.MinValue))
                    return string.Empty;
                else
                    return this.SusFechaUltimoPago.AddDays(30).ToShortDateString();
            }
        }

        /// <summary>
        /// Reads SusPeriodoRegular as a count and a unit letter and renders it in Spanish. For
        /// example, "1 M" gives "Mensual", "3 M" gives "3 meses" and "2 W" gives "2 semanas".
        /// </summary>
        public string PeriodoRegularToString
        {
            get
            {
                string result = string.Empty;
                // Splits on single spaces, so "3  M" with two spaces gives an empty second token
                // and therefore an empty result. Tokens after the unit are ignored.
                string[] unidad = SusPeriodoRegular.Split(' ');

                // A value with no space, including the empty default, has no unit and renders as
                // an empty string.
                if (unidad.Length < 2)
                    return result;
                
                // Unit letters are matched case-sensitively; a letter other than D, W, M or Y
                // matches no case and leaves the result empty.
                switch(unidad[1])
                {
                    case "D":
                        // The count is compared as text, so "01 D" is not taken as one and renders
                        // as "01 días".
                        if (unidad[0].Equals("1"))
                            result = "Diario";
                        else
                            result = unidad[0] + " días";
                        break;

                    case "W":
                        if (unidad[0].Equals("1"))
                            result = "Semanal";
                        else
                            result = unidad[0] + " semanas";
                        break;
                        
                    case "M":
                        if (unidad[0].Equals("1"))
                            result = "Mensual";
                        else
                            result = unidad[0] + " meses";
                        break;

                    case "Y":
                        if (unidad[0].Equals("1"))
                            result = "Anual";
                        else
                            result = unidad[0] + " años";
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Zero renders as "0.00" with no currency symbol; any other amount, negatives included,
        /// gets the symbol prefix. For example, 12.5 in USD gives "$12.50", and with an unlisted
        /// code just "12.50". The decimal separator follows the current culture.
        /// </summary>
        public string ImporteConTipoMoneda
        {
            get
            {
                if (SusProductoImporte == 0)
                    return 0.00m.ToString("0.00");
                else
                    return this.getCurrencySymbol(this.SusMontoMoneda) + this.SusProductoImporte.ToString("0.00");
            }
        }

        /// <summary>
        /// Maps a currency code to a symbol by exact, case-sensitive match. USD, AUD and CAD all
        /// share "$", and any other value, a lowercase code or null included, yields an empty
        /// string.
        /// </summary>
        private string getCurrencySymbol(string currency)
        {
            string s;

            switch (currency)
            {
                case "USD":
                case "AUD":
                case "CAD":
                    s = "$";
                    break;

                case "EUR":
                    s = "€";
                    break;

                case "GBP":
                    s = "£";
                    break;

                case "JPY":
                    s = "¥";
                    break;

                default:
                    s = "";
                    break;
            }

            return s;
        }
                
    } //end NodoWebSuscripcion
}
