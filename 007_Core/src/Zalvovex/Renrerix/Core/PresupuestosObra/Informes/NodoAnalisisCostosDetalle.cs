/*
 * Stores one row of a cost analysis: planned and actual cost for a period and accumulated to
 * origin, with a deviation for each that is kept equal to actual minus planned. The deviations are
 * recalculated only in the cost setters. Their own setters discard input, so serialized values
 * cannot overwrite them. Setting the end date also sets the to-origin end date, which has no
 * setter of its own. Copy duplicates the fields directly from another instance of the same class.
 */
using System;
using System.Runtime.Serialization;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Informes
{
	/// <summary>
	/// Members serialize under the English names and Order values below, in the "Core" namespace,
	/// not under the Spanish property names.
	/// </summary>
	[DataContract(Name = "CostAnalysisNodeDetail", Namespace = "Core")]
	//NODO ANALISIS COSTOS DETALLE
	public class NodoAnalisisCostosDetalle : BusinessObject
	{
        /// <summary>
        /// Each type code has three characters, which matches the ValidateMaxLength(3) rule on
        /// Tipo; the single-argument constructor gives a description to five of them.
        /// </summary>
        public const string TIPO_MAQUINARIA = "MAQ";
        public const string TIPO_MANO_OBRA = "MAO";
        public const string TIPO_GASTOS = "GGE";
        public const string TIPO_MATERIAL = "MAT";
        public const string TIPO_SUBCONTRATA = "SUB";
        public const string TIPO_PARTIDA = "PAR";

        //INICIO variables y propiedades
        
        // Campos
        private string tipo;
        private string descripcion;
        private decimal costoPrevistoPer;
        private decimal costoRealPer;
        private decimal desviacionPer;
        private decimal costoPrevistoOri;
        private decimal costoRealOri;
        private decimal desviacionOri;
        private DateTime fechaDesde;
        private DateTime fechaHasta;
        private DateTime fechaHOrigen;
        /// <summary>
        /// Imagen is not a DataMember and is not set by any constructor or by Copy, so it stays
        /// null until assigned through its property.
        /// </summary>
        private string imagen;

        //###########################################
        //Constructores
        //###########################################

        #region Constructores

        /// <summary>
        /// Constructor
        /// </summary>
        public NodoAnalisisCostosDetalle()
        {
            // A new DateTime() is DateTime.MinValue, so the short-date binding properties of an
            // untouched instance show that minimum date.
            this.tipo = string.Empty;
            this.descripcion = string.Empty;
            this.costoPrevistoPer = 0;
            this.costoRealPer = 0;
            this.desviacionPer = 0;
            this.costoPrevistoOri = 0;
            this.costoRealOri = 0;
            this.desviacionOri = 0;
            this.fechaDesde = new DateTime();
            this.fechaHasta = new DateTime();
            this.fechaHOrigen = new DateTime();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sTipo">Tipo</param>
        public NodoAnalisisCostosDetalle(string sTipo)
		{
			this.tipo = sTipo;
			// Only five codes have a case: for example "MAQ" gets "Maquinaria", but "PAR" or any
			// unknown code matches nothing and leaves descripcion null, since this constructor
			// assigns it nowhere else.
			switch (sTipo)
			{
				case TIPO_MANO_OBRA:
					this.descripcion = "Mano de Obra";
					break;
				case TIPO_MAQUINARIA:
					this.descripcion = "Maquinaria";
					break;
				case TIPO_MATERIAL:
					this.descripcion = "Materiales";
					break;
				case TIPO_SUBCONTRATA:
					this.descripcion = "Subcontratas";
					break;
				case TIPO_GASTOS:
					this.descripcion = "Gastos Generales";
                    break;
            }
            this.costoPrevistoPer = 0;
            this.costoRealPer = 0;
            this.desviacionPer = 0;
            this.costoPrevistoOri = 0;
            this.costoRealOri = 0;
            this.desviacionOri = 0;
            this.fechaDesde = new DateTime();
            this.fechaHasta = new DateTime();
            this.fechaHOrigen = new DateTime();
        }

        /// <summary>
        /// Constructor con todos los valores
        /// </summary>
        /// <param name="tipo">Tipo</param>
        /// <param name="descripcion">Descripción</param>
        /// <param name="costoPrevistoPer">Costo previsto del periodo</param>
        /// <param name="costoRealPer">Costo real del periodo</param>
        /// <param name="desviacionPer">Desviación del periodo</param>
        /// <param name="costoPrevistoOri">Costo previsto a origen</param>
        /// <param name="costoRealOri">Costo real a origen</param>
        /// <param name="desviacionOri">Desviación a origen</param>
        /// <param name="fechaDesde">Fecha desde</param>
        /// <param name="fechaHasta">Fecha hasta</param>
        /// <param name="fechaHOrigen">Fecha hasta a origen</param>
        internal NodoAnalisisCostosDetalle(string tipo,
            string descripcion,
            decimal costoPrevistoPer,
            decimal costoRealPer,
            decimal desviacionPer,
            decimal costoPrevistoOri,
            decimal costoRealOri,
            decimal desviacionOri,
            DateTime fechaDesde,
            DateTime fechaHasta,
            DateTime fechaHOrigen)
		{
            // Both deviations are stored exactly as passed and not recalculated, so they can
            // differ from actual minus planned until one of the cost setters runs.
            this.tipo = tipo;
            this.descripcion = descripcion;
            this.costoPrevistoPer = costoPrevistoPer;
            this.costoRealPer = costoRealPer;
            this.desviacionPer = desviacionPer;
            this.costoPrevistoOri = costoPrevistoOri;
            this.costoRealOri = costoRealOri;
            this.desviacionOri = desviacionOri;
            this.fechaDesde = fechaDesde;
            this.fechaHasta = fechaHasta;
            this.fechaHOrigen = fechaHOrigen;
        }

        #endregion

        // Propiedades

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
		[DataMember(Name = "Type", Order = 10)]
		public string Tipo
		{
			get { return this.tipo; }
			set { this.tipo = value; }
		}

        /// <summary>
        /// Not marked as a DataMember, so the value is lost when the object is serialized.
        /// </summary>
        public string Imagen
		{
			get { return this.imagen; }
			set { this.imagen = value; }
		}

		[DataMember(Name = "Description", Order = 20)]
		public string Descripcion
        {
            get { return this.descripcion; }
            set { this.descripcion = value; }
        }

		[DataMember(Name = "StandardCostPeriod", Order = 30)]
		public decimal CostoPrevistoPer
        {
            get { return this.costoPrevistoPer; }
            set
            {
                this.costoPrevistoPer = value;
                // Recalculated whenever planned cost changes: planned 100 and actual 120 give a
                // deviation of 20, while actual 80 gives -20.
                this.desviacionPer = this.costoRealPer - this.costoPrevistoPer;
            }
        }

		[DataMember(Name = "ActualCostPeriod", Order = 40)]
		public decimal CostoRealPer
        {
            get { return this.costoRealPer; }
            set
            {
                this.costoRealPer = value;
                // Keeps the period deviation in step when the actual cost changes, using the
                // planned value already stored.
                this.desviacionPer = this.costoRealPer - this.costoPrevistoPer;
            }
        }

		[DataMember(Name = "VariancePeriod", Order = 50)]
		public decimal DesviacionPer
        {
            // Assignments are ignored, including during deserialization, so the value comes only
            // from the setters of the two period costs.
            get { return this.desviacionPer; }
            set
            {
            }
        }

		[DataMember(Name = "StandardCostOrigin", Order = 60)]
		public decimal CostoPrevistoOri
        {
            get { return this.costoPrevistoOri; }
            set
            {
                this.costoPrevistoOri = value;
                // Same rule as the period pair: with planned 500 and actual 450 to origin, the
                // deviation becomes -50.
                this.desviacionOri = this.costoRealOri - this.costoPrevistoOri;
            }
        }

		[DataMember(Name = "ActualCostOrigin", Order = 70)]
		public decimal CostoRealOri
        {
            get { return this.costoRealOri; }
            set
            {
                this.costoRealOri = value;
                // Updates the to-origin deviation from the stored planned value whenever the
                // actual to-origin cost changes.
                this.desviacionOri = this.costoRealOri - this.costoPrevistoOri;
            }
        }

		[DataMember(Name = "VarianceOrigin", Order = 80)]
		public decimal DesviacionOri
        {
            // Its setter also discards assignments, so this value always reflects the last cost
            // setter call, the internal constructor or Copy.
            get { return this.desviacionOri; }
            set
            {
            }
        }

		[DataMember(Name = "FromDate", Order = 90)]
		public DateTime FechaDesde
        {
            get { return this.fechaDesde; }
            set { this.fechaDesde = value; }
        }

		[DataMember(Name="ToDate",Order=100)]
        public DateTime FechaHasta
        {
            get { return this.fechaHasta; }
            set
            {
                // Every assignment of the end date overwrites the to-origin end date too, so the
                // two stay the same unless the internal constructor or Copy set them apart.
                this.fechaHasta = value;
                this.fechaHOrigen = value;
            }
        }

		/// <summary>
		/// This property has no setter and no DataMember, so after deserialization it holds the
		/// ToDate value written through the FechaHasta setter.
		/// </summary>
		public DateTime FechaHOrigen
		{
			get { return this.fechaHOrigen; }
		}

        // Atributos Propiedades Binding controles

        /// <summary>
        /// Varaible para obtener la propidad de la fecha desde en formato corto
        /// </summary>
        public string FechaDesdeBCtl{ get{ return this.fechaDesde.ToShortDateString();}}
        /// <summary>
        /// Varaible para obtener la propidad de la fecha hasta en formato corto
        /// </summary>
        public string FechaHastaBCtl { get { return this.fechaHasta.ToShortDateString(); } }
        /// <summary>
        /// Varaible para obtener la propidad de la fecha de origen en formato corto
        /// </summary>
        public string FechaHOrigenBCtl { get { return this.fechaHOrigen.ToShortDateString(); } }

        // Métodos

        /// <summary>
        /// Método público que permite copiar un objeto en otro
        /// </summary>
        /// <param name="objBO">Objeto a copiar</param>
        public override void Copy(BusinessObject objBO)
        {
            // A null argument passes the cast and fails on the next line with a
            // NullReferenceException. An object of another BusinessObject type throws
            // InvalidCastException before any field changes.
            NodoAnalisisCostosDetalle NodoAnalisisCostosDetalle = (NodoAnalisisCostosDetalle)objBO;
            this.tipo = NodoAnalisisCostosDetalle.tipo;
            this.descripcion = NodoAnalisisCostosDetalle.descripcion;
            this.costoPrevistoPer = NodoAnalisisCostosDetalle.costoPrevistoPer;
            this.costoRealPer = NodoAnalisisCostosDetalle.costoRealPer;
            // The deviations are copied directly, not recomputed, so they keep whatever values the
            // source held, even values set through the internal constructor.
            this.desviacionPer = NodoAnalisisCostosDetalle.desviacionPer;
            this.costoPrevistoOri = NodoAnalisisCostosDetalle.costoPrevistoOri;
            this.costoRealOri = NodoAnalisisCostosDetalle.costoRealOri;
            this.desviacionOri = NodoAnalisisCostosDetalle.desviacionOri;
            this.fechaDesde = NodoAnalisisCostosDetalle.fechaDesde;
            this.fechaHasta = NodoAnalisisCostosDetalle.fechaHasta;
            // The to-origin end date is copied on its own, not derived from fechaHasta, and imagen
            // is left unchanged on this instance.
            this.fechaHOrigen= NodoAnalisisCostosDetalle.fechaHOrigen;
        }
    }
}
