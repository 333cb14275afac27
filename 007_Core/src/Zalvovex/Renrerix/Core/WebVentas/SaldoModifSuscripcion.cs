/*
 * Collects the current and new plan of a subscription, the day counts of the billing period, and
 * the currency, then derives from them the balance owed for the change. The caller sets the
 * amounts and the three day counts. The computed properties then prorate the new amount over the
 * days to adjust and the current amount over the days already passed, add the two, and subtract
 * the full current amount. Every computed value is recalculated on read. Their empty setters let
 * them travel as data members while any value assigned to them is discarded.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    /// <summary>
    /// Nodo para procesar un cambio de tipo de suscripción (de un Unoday a un Multiday, por ejemplo)
    /// </summary>
    [DataContract]
    public class SaldoModifSuscripcion
    {
        #region Constructores

        public SaldoModifSuscripcion()
        {
            this.PaypalBaseUrl = String.Empty;
            this.Encrypted = String.Empty;
            this.TipoSuscrActual = String.Empty;
            this.CantidadActual = default(long);
            this.ImporteActual = default(decimal);
            this.TipoSuscrNueva = String.Empty;
            this.CantidadNueva = default(long);
            this.ImporteNuevo = default(decimal);
            this.FechaInicioPeriodo = DateUtil.MinValue;
            this.FechaAjuste = DateUtil.MinValue;
            this.FechaFinalAjuste = DateUtil.MinValue;
            this.DiasAjustar = 0;
            this.DiasPeriodo = 0;
            this.DiasPasados = 0;
            this.Moneda = String.Empty;
            this.Periodo = String.Empty;
        }

        #endregion
        #region Propiedades de la suscripción actual

        [DataMember]
        public string TipoSuscrActual { get; set; }
        [DataMember]
        public long CantidadActual { get; set; }
        [DataMember]
        public decimal ImporteActual { get; set; }

        #endregion
        #region Propiedades de la nueva suscripción

        [DataMember]
        public string TipoSuscrNueva { get; set; }
        [DataMember]
        public long CantidadNueva { get; set; }
        [DataMember]
        public decimal ImporteNuevo { get; set; }

        #endregion
        #region Propiedades uy cálculos de saldo

        [DataMember]
        public DateTime FechaInicioPeriodo { get; set; }	//“MinValue“
        [DataMember]
        public DateTime FechaAjuste { get; set; }
        [DataMember]
        public DateTime FechaFinalAjuste { get; set; }	//“MinValue“
        [DataMember]
        public string PaypalBaseUrl { get; set; }
        [DataMember]
        public string Encrypted { get; set; }
        [DataMember]
        public int DiasAjustar { get; set; }
        [DataMember]
        public int DiasPeriodo { get; set; }
        [DataMember]
        public int DiasPasados { get; set; }
        /// <summary>
        /// Prorates ImporteNuevo over DiasAjustar days of a DiasPeriodo-day period: 30 over a
        /// 30-day period with 10 days to adjust gives 30 / 30 * 10 = 10. The division runs first,
        /// so a quotient such as 100 / 3 is cut to decimal precision before the multiply, and the
        /// result is not rounded to cents.
        /// </summary>
        [DataMember]
        public decimal ValorCuotaParteNuevo 
        { 
            get
            {
                // Dividing a decimal by zero throws DivideByZeroException, so an unset period
                // yields zero instead.
                if (this.DiasPeriodo == 0)
                    return decimal.Zero;
                return this.ImporteNuevo / this.DiasPeriodo * this.DiasAjustar;
            }
            // DataContractSerializer requires a setter on a DataMember property; this one drops
            // the value, so a deserialized object recomputes the figure from its inputs.
            set {}
        }
        /// <summary>
        /// Value of the elapsed share of the current plan: ImporteActual 15, DiasPeriodo 30 and
        /// DiasPasados 20 give 15 / 30 * 20 = 10.
        /// </summary>
        [DataMember]
        public decimal ValorCuotaParteDiasPasados
        {
            get
            {
                if (this.DiasPeriodo == 0)
                    return decimal.Zero;
                return ImporteActual / this.DiasPeriodo * this.DiasPasados;
            }
            set {}
        }
        [DataMember]
        public decimal ValorPeriodo
        {
            get {return this.ValorCuotaParteNuevo + this.ValorCuotaParteDiasPasados; }
            set {}
        }
        /// <summary>
        /// Continuing the examples, 10 + 10 - 15 = 5. A negative result means the prorated total is
        /// below the current amount, and with DiasPeriodo 0 both shares are zero, so the balance
        /// equals minus ImporteActual.
        /// </summary>
        [DataMember]
        public decimal SaldoAPagar
        {
            get { return this.ValorPeriodo - this.ImporteActual; }
            set {}
        }
        [DataMember]
        public string Moneda { get; set; }
        /// <summary>
        /// Uses the same exact, case-sensitive code-to-symbol table as the other classes here; an
        /// unmapped or null Moneda gives empty text.
        /// </summary>
        [DataMember]
        public string MonedaSimbolo
        {
            get 
            {
                string symbol = string.Empty;

                switch (this.Moneda)
                {
                    case "USD": case "AUD": case "CAD": symbol = "$"; break;
                    case "EUR": symbol = "€"; break;
                    case "GBP": symbol = "£"; break;
                    case "JPY": symbol = "¥"; break;
                }

                return symbol;
            }
            set {}
        }

        [DataMember]
        public string Periodo { get; set; }

        #endregion
    }
}
