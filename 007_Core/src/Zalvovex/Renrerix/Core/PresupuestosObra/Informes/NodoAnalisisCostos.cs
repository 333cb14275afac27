/*
 * Holds one row of a cost analysis report for an obra, a capitulo or a descompuesto. Each row
 * carries planned cost, real cost, sale value and deviation, once for a period (the Per fields)
 * and once from origin (the Ori fields), plus a container of detail rows. The cost setters keep
 * the deviation fields in step as real minus planned. The origin sale value setter works out the
 * origin result amount and percentage from the origin real cost, so that cost must be set first.
 * Codigo and CodigoM pick the most specific non-empty code, the BCtl properties give display
 * strings, and Copy moves every scalar field straight from another instance.
 */
using System;
using System.Windows.Controls;
using System.Runtime.Serialization;
using System.ComponentModel;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Informes
{
    /// <summary>
    /// Serialized under the contract name CostAnalysisNode in namespace Core, so renaming fields or
    /// properties keeps the wire format only while the DataMember names and orders stay the same.
    /// </summary>
    [DataContract(Name = "CostAnalysisNode", Namespace = "Core")]
    public class NodoAnalisisCostos : BusinessObject
    {

        #region Atributos
        private string obra;

        /// <summary>
        /// Parallel to obra: Codigo falls back to obra, while CodigoM falls back to this field.
        /// </summary>
        private string obraM;

        private string presupuesto;

        private string capitulo;

        private string descompuesto;

        private string descripcion;

        private DateTime fechaDesde;

        private DateTime fechaHasta;

        private DateTime fechaDesdeReal;

        private decimal costoPrevistoPer;

        private decimal costoRealPer;

        private decimal valorVentaPer;

        /// <summary>
        /// Derived as costoRealPer minus costoPrevistoPer by both period cost setters; the
        /// DesviacionPer setter ignores its input.
        /// </summary>
        private decimal desviacionPer;

        private decimal costoPrevistoOri;

        private decimal costoRealOri;

        private decimal valorVentaOri;

        private decimal desviacionOri;

        private string monedaLegal;

        private string monedaDescripcion;

        private bool calcularCP;

        /// <summary>
        /// Computed by the ValorVentaOri setter, but this field and resultadoPorcentajeOrigen also
        /// have plain setters, so whichever write comes last decides the stored value.
        /// </summary>
        private decimal resultadoImporteOrigen;

        private decimal resultadoPorcentajeOrigen;


        /// <summary>
        /// Detail rows below this node, exposed through NodosDetalleAnalisisCostos and serialized
        /// as Details.
        /// </summary>
        private BusinessContainer<NodoAnalisisCostosDetalle> nodosDetalleAnalisisCostos;

        #endregion

        #region "Constructores"

        public NodoAnalisisCostos()
        {
            this.obra = string.Empty;
            this.obraM = string.Empty;
            this.presupuesto = string.Empty;
            this.capitulo = string.Empty;
            this.descompuesto = string.Empty;
            this.descripcion = string.Empty;
            // Year 1, month 1, day 1 at midnight is the same value as DateTime.MinValue and stands
            // for a date not yet given; the BCtl properties format it like any other date.
            this.fechaDesde = new DateTime(1, 1, 1, 0, 0, 0);
            this.fechaHasta = new DateTime(1, 1, 1, 0, 0, 0);
            this.fechaDesdeReal = new DateTime(1, 1, 1, 0, 0, 0);
            this.costoPrevistoPer = 0;
            this.costoRealPer = 0;
            this.desviacionPer = 0;
            this.valorVentaPer = 0;
            this.costoPrevistoOri = 0;
            this.costoRealOri = 0;
            this.desviacionOri = 0;
            this.valorVentaOri = 0;
            // Defaults to true here, while the internal constructor takes the value from its
            // caller.
            this.calcularCP = true;
            this.monedaLegal = string.Empty;
            this.resultadoImporteOrigen = 0;
            this.resultadoPorcentajeOrigen = 0;
            this.nodosDetalleAnalisisCostos = new BusinessContainer<NodoAnalisisCostosDetalle>();
        }



        /// <summary>
        /// Stores the arguments directly in the fields, so no setter logic runs: the deviations and
        /// origin results passed in are kept as given, even when they do not match the costs.
        /// presupuesto is not a parameter and can only be set through its property.
        /// </summary>
        internal NodoAnalisisCostos(string obra,
                                    string obraM,
                                    string capitulo,
                                    string descompuesto,
                                    string descripcion,
                                    DateTime fechaDesde,
                                    DateTime fechaHasta,
                                    DateTime fechaDesdeReal,
                                    decimal costoPrevistoPer,
                                    decimal costoRealPer,
                                    decimal valorVentaPer,
                                    decimal desviacionPer,
                                    decimal costoPrevistoOri,
                                    decimal costoRealOri,
                                    decimal valorVentaOri,
                                    decimal desviacionOri,
                                    string monedaLegal,
                                    bool calcularCP,
                                     decimal resultadoImporteOrigen,
                                     decimal resultadoPorcentajeOrigen)

        {
            this.obra = obra;
            this.obraM = obraM;
            this.capitulo = capitulo;
            this.descompuesto = descompuesto;
            this.descripcion = descripcion;
            this.fechaDesde = fechaDesde;
            this.fechaHasta = fechaHasta;
            this.fechaDesdeReal = fechaDesdeReal;
            this.costoPrevistoPer = costoPrevistoPer;
            this.costoRealPer = costoRealPer;
            this.valorVentaPer = valorVentaPer;
            this.desviacionPer = desviacionPer;
            this.costoPrevistoOri = costoPrevistoOri;
            this.costoRealOri = costoRealOri;
            this.valorVentaOri = valorVentaOri;
            this.desviacionOri = desviacionOri;
            this.monedaLegal = monedaLegal;
            this.calcularCP = calcularCP;
            this.resultadoImporteOrigen = resultadoImporteOrigen;
            this.resultadoPorcentajeOrigen = resultadoPorcentajeOrigen;
            // Every node gets its own empty detail container, whichever constructor builds it.
            this.nodosDetalleAnalisisCostos = new BusinessContainer<NodoAnalisisCostosDetalle>();
        }
        #endregion


        #region Propiedades


        /// <summary>
        /// Returns the most specific code: descompuesto if non-empty, else capitulo if non-empty,
        /// else obra. For example, obra "OB1", capitulo "C02" and an empty descompuesto give "C02".
        /// </summary>
        public string Codigo
        {
            get { if (!this.descompuesto.Equals(String.Empty))
                { return this.descompuesto; } else if (!this.capitulo.Equals(String.Empty))
                { return this.capitulo; } return this.obra; }
        }

        /// <summary>
        /// Declares a required value of at most 5 characters, with the messages shown; DataMember
        /// writes it as ProjectId.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "ProjectId", Order = 10)]
        public string Obra
        {
            get { return this.obra; }
            set { this.obra = value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "EstimateId", Order = 20)]
        public string Presupuesto
        {
            get { return this.presupuesto; }
            set { this.presupuesto = value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "DivisionId", Order = 30)]
        public string Capitulo
        {
            get { return this.capitulo; }
            // A null value becomes an empty string, so Codigo and CodigoM can call Equals on this
            // field without a null target.
            set { this.capitulo = value == null ? string.Empty : value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember(Name = "TaskId", Order = 40)]
        public string Descompuesto
        {
            get { return this.descompuesto; }
            set { this.descompuesto = value == null ? string.Empty : value; }
        }

        [DataMember(Name = "Description", Order = 50)]
        public string Descripcion
        {
            get { return this.descripcion; }
            set { this.descripcion = value; }
        }

        [DataMember(Name = "FromDate", Order = 60)]
        public DateTime FechaDesde
        {
            get { return this.fechaDesde; }
            set { this.fechaDesde = value; }
        }

        [DataMember(Name = "ToDate", Order = 70)]
        public DateTime FechaHasta
        {
            get { return this.fechaHasta; }
            set { this.fechaHasta = value; }
        }

        [DataMember(Name = "RealFromDate", Order = 65)]
        public DateTime FechaDesdeReal
        {
            get { return this.fechaDesdeReal; }
            set { this.fechaDesdeReal = value; }
        }

        [DataMember(Name = "StandardCostPeriod", Order = 80)]
        public decimal CostoPrevistoPer
        {
            get { return this.costoPrevistoPer; }
            set
            {
                this.costoPrevistoPer = value;
                // Both period cost setters recompute the deviation as real minus planned. For
                // example, planned 100 and real 150 give 50. While only one of the two has been
                // set, the other still counts as 0.
                this.desviacionPer = this.costoRealPer - this.costoPrevistoPer;
            }
        }

        [DataMember(Name = "ActualCostPeriod", Order = 90)]
        public decimal CostoRealPer
        {
            get { return this.costoRealPer; }
            set
            {
                this.costoRealPer = value;
                this.desviacionPer = this.costoRealPer - this.costoPrevistoPer;
            }
        }

        [DataMember(Name = "SalePricePeriod", Order = 100)]
        public decimal ValorVentaPer
        {
            get { return this.valorVentaPer; }
            set { this.valorVentaPer = value; }
        }

        [DataMember(Name = "VariancePeriod", Order = 110)]
        public decimal DesviacionPer
        {
            get { return this.desviacionPer; }
            // Assignments are discarded. The property stays serializable, but its value only comes
            // from the cost setters, the constructors or Copy.
            set { }
        }

        [DataMember(Name = "StandardCostOrigin", Order = 120)]
        public decimal CostoPrevistoOri
        {
            get { return this.costoPrevistoOri; }
            set
            {
                this.costoPrevistoOri = value;
                this.desviacionOri = this.costoRealOri - this.costoPrevistoOri;
            }
        }

        [DataMember(Name = "ActualCostOrigin", Order = 130)]
        public decimal CostoRealOri
        {
            get { return this.costoRealOri; }
            set
            {
                this.costoRealOri = value;
                this.desviacionOri = this.costoRealOri - this.costoPrevistoOri;
            }
        }

        [DataMember(Name = "SalePriceOrigin", Order = 140)]
        public decimal ValorVentaOri
        {
            get { return this.valorVentaOri; }
            set
            {
                this.valorVentaOri = value;
                // The result amount is the sale value minus the origin real cost, and the
                // percentage is that amount over the real cost times 100. For example, sale 1200
                // and real cost 1000 give 200 and 20. The real cost is read at this moment and the
                // CostoRealOri setter does not redo this result, so CostoRealOri must be set
                // before this property.
                this.resultadoImporteOrigen = this.valorVentaOri - this.costoRealOri;
                // A zero real cost yields a 0 percent result instead of a division by zero.
                if (this.costoRealOri != 0)
                    this.resultadoPorcentajeOrigen = (this.resultadoImporteOrigen / this.costoRealOri) * 100;
                else
                    this.resultadoPorcentajeOrigen = 0;
            }
        }

        [DataMember(Name = "VarianceOrigin", Order = 150)]
        public decimal DesviacionOri
        {
            get { return this.desviacionOri; }
            // Like DesviacionPer, an incoming value is dropped; the origin deviation is whatever
            // the origin cost setters last computed.
            set { }
        }

        [DataMember(Name = "CalculateCosts", Order = 160)]
        public bool CalcularCP
        {
            get { return this.calcularCP; }
            set { this.calcularCP = value; }
        }

        [DataMember(Name = "CurrencyId", Order = 170)]
        public string MonedaLegal
        {
            get { return this.monedaLegal; }
            set { this.monedaLegal = value; }
        }

        [DataMember(Name = "CurrencyDescription", Order = 180)]
        public string MonedaDescripcion
        {
            get { return this.monedaDescripcion; }
            set { this.monedaDescripcion = value; }
        }

        /// <summary>
        /// Order 15 puts ProjectCode between ProjectId and EstimateId in the serialized member
        /// sequence.
        /// </summary>
        [DataMember(Name = "ProjectCode", Order = 15)]
        public string ObraM
        {
            get { return this.obraM; }
            set { this.obraM = value; }
        }

        /// <summary>
        /// Uses the same precedence as Codigo, but the last fallback is obraM instead of obra.
        /// </summary>
        public string CodigoM
        {
            get
            {
                if (!this.descompuesto.Equals(String.Empty)) { return this.descompuesto; }
                else if (!this.capitulo.Equals(String.Empty))
                { return this.capitulo; }
                else { return this.obraM; }
            }
        }

        /// <summary>
        /// Orders 181 and 182 come after SalePriceOrigin at 140. A serializer that reads members in
        /// order therefore replaces the values the ValorVentaOri setter just computed with these
        /// stored ones.
        /// </summary>
        [DataMember(Name = "ResultAmountOrigin", Order = 181)]
        public decimal ResultadoImporteOrigen
        {
            get { return this.resultadoImporteOrigen; }
            set { this.resultadoImporteOrigen = value; }
        }

        [DataMember(Name = "ResultPercentageOrigin", Order = 182)]
        public decimal ResultadoPorcentajeOrigen
        {
            get { return this.resultadoPorcentajeOrigen; }
            set { this.resultadoPorcentajeOrigen = value; }
        }


        [DataMember(Name = "Details", Order = 190)]
        public BusinessContainer<NodoAnalisisCostosDetalle> NodosDetalleAnalisisCostos
        {
            get { return this.nodosDetalleAnalisisCostos; }
            set { this.nodosDetalleAnalisisCostos = value; }
        }

        #region Propiedades BusinessCTL
        public string FechaDesdeBCtl
        {
            // Formats with the current culture's short date pattern; an unset date shows as day 1
            // of year 1.
            get { return this.fechaDesde.ToShortDateString(); }
        }

        public string FechaHastaBCtl
        {
            get { return this.fechaHasta.ToShortDateString(); }
        }

        public string FechaDesdeRealBCtl
        {
            get { return this.fechaDesdeReal.ToShortDateString(); }
        }

        public string CodigoDescripcion
        {
            // Joins the description and CodigoM, keeping a trailing space. For example, "Walls"
            // and "C01" give "Walls [C01] ".
            get { return this.Descripcion + " [" + this.CodigoM + "] "; }
        }


        #endregion
        #endregion

        #region Metodos

        public override void Copy(BusinessObject objBO)
        {

            // The explicit cast throws InvalidCastException when objBO is another BusinessObject
            // type.
            NodoAnalisisCostos r = (NodoAnalisisCostos)objBO;

            // Fields are copied directly, so deviations and origin results are taken as stored,
            // not recomputed; the detail container is not part of what is copied.
            this.obra = r.obra;
            this.obraM = r.obraM;
            this.presupuesto = r.presupuesto;
            this.capitulo = r.capitulo;
            this.descompuesto = r.descompuesto;
            this.descripcion = r.descripcion;
            this.fechaDesde = r.fechaDesde;
            this.fechaHasta = r.fechaHasta;
            this.fechaDesdeReal = r.fechaDesdeReal;
            this.costoPrevistoPer = r.costoPrevistoPer;
            this.costoRealPer = r.costoRealPer;
            this.valorVentaPer = r.valorVentaPer;
            this.desviacionPer = r.desviacionPer;
            this.costoPrevistoOri = r.costoPrevistoOri;
            this.costoRealOri = r.costoRealOri;
            this.valorVentaOri = r.valorVentaOri;
            this.desviacionOri = r.desviacionOri;
            this.calcularCP = r.calcularCP;
            this.monedaLegal = r.monedaLegal;
            this.monedaDescripcion = r.monedaDescripcion;
            this.resultadoImporteOrigen = r.resultadoImporteOrigen;
            this.resultadoPorcentajeOrigen = r.resultadoPorcentajeOrigen;
        }


        #endregion


    }
}
