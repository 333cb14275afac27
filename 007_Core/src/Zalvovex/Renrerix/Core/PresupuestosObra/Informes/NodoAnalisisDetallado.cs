/*
 * Holds one row of a detailed cost analysis, keyed by obra, presupuesto, capitulo, descompuesto,
 * unitario and articulo codes with their descriptions. It compares planned units, price and amount
 * against the real ones. Each numeric setter recomputes the matching deviation as real minus
 * planned. Setting the real amount also works out the real price from the real units when those
 * are non-zero, so results depend on the order in which values arrive. The deviation properties
 * ignore assignments, and Copy transfers every field from another instance without running the
 * setters.
 */
using System.Windows.Controls;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Informes
{
    /// <summary>
    /// Serialized as DetailedAnalysisNode in namespace Core; the DataMember names and orders set
    /// the wire format and the order in which setters run on reading.
    /// </summary>
    [DataContract(Name = "DetailedAnalysisNode", Namespace = "Core")]
    public class NodoAnalisisDetallado : BusinessObject
    {

        private string obra;

        private string presupuesto;

        private string capitulo;

        private string descCapitulo;

        private string descompuesto;

        private string descDescompuesto;

        private string unitario;

        private string descUnitario;

        private string descripcionObra;

        /// <summary>
        /// unidadesPrev, precioPrev and importePrev are stored independently; importePrev is never
        /// derived here from units times price.
        /// </summary>
        private decimal unidadesPrev;
  
        private decimal precioPrev;

        private decimal importePrev;

        private string articulo;

        private string descArticulo;

        private long idArticulo;

        private decimal unidadesReal;

        private decimal precioReal;

        private decimal importeReal;

        /// <summary>
        /// desvConsumo, desvPrecio and desvImporte hold real minus planned for units, price and
        /// amount. Only the setters, the constructors and Copy write them.
        /// </summary>
        private decimal desvConsumo;

        private decimal desvPrecio;

        private decimal desvImporte;

        /// <summary>
        /// Codes start empty and every quantity, price, amount and deviation starts at 0.
        /// </summary>
        public NodoAnalisisDetallado()
        {
            this.obra = string.Empty;
            this.presupuesto = string.Empty;
            this.capitulo = string.Empty;
            this.descompuesto = string.Empty;
            this.unitario = string.Empty;
            this.descUnitario = string.Empty;
            this.unidadesPrev = 0;
            this.precioPrev = 0;
            this.importePrev = 0;
            this.articulo = string.Empty;
            this.descArticulo = string.Empty;
            this.idArticulo = 0;
            this.unidadesReal = 0;
            this.precioReal = 0;
            this.importeReal = 0;
            this.desvConsumo = 0;
            this.desvPrecio = 0;
            this.desvImporte = 0;
            this.descripcionObra = string.Empty;
        }


        /// <summary>
        /// capitulo comes before presupuesto in the parameter list, the reverse of the field order,
        /// so callers must pass them in that position. All numbers start at zero, so the deviations
        /// only take values once the setters run.
        /// </summary>
        internal NodoAnalisisDetallado(
                                                string obra,
                                                string capitulo,
                                                string presupuesto,
                                                string descCap,
                                                string descomp,
                                                string unitario,
                                                string descUnit,
                                                string articulo,
                                                string descArt)

        {
            this.obra = obra;
            this.presupuesto = presupuesto;
            this.capitulo = capitulo;
            this.descCapitulo = descCap;
            this.descompuesto = descomp;
            this.unitario = unitario;
            this.descUnitario = descUnit;
            this.unidadesPrev = 0;
            this.precioPrev = 0;
            this.importePrev = 0;
            this.articulo = articulo;
            this.descArticulo = descArt;
            this.idArticulo = 0;
            this.unidadesReal = 0;
            this.precioReal = 0;
            this.importeReal = 0;
            this.desvConsumo = 0;
            this.desvPrecio = 0;
            this.desvImporte = 0;
            this.descripcionObra = string.Empty;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "ProjectId", Order = 10)]
        public string Obra
        {
            get { return this.obra; }
            set { this.obra = value; }
        }

        [DataMember(Name = "ProjectDesc", Order = 20)]
        public string DescripcionObra
        {
            get { return this.descripcionObra; }
            set { this.descripcionObra = value; }
        }
        
        [DataMember(Name = "EstimateId", Order = 30)]
        public string Presupuesto
        {
            get { return this.presupuesto; }
            set { this.presupuesto = value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "DivisionId", Order = 40)]
        public string Capitulo
        {
            get { return this.capitulo; }
            set { this.capitulo = value; }
        }

        [DataMember(Name = "DivisionDesc", Order = 50)]
        public string DescCapitulo
        {
            get { return this.descCapitulo; }
            set { this.descCapitulo = value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember(Name = "TaskId", Order = 60)]
        public string Descompuesto
        {
            get { return this.descompuesto; }
            set { this.descompuesto = value; }
        }

        [DataMember(Name = "TaskDesc", Order = 70)]
        public string DescDescompuesto
        {
            get { return this.descDescompuesto; }
            set { this.descDescompuesto = value; }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember(Name = "ResourceId", Order = 80)]
        public string Unitario
        {
            get { return this.unitario; }
            set { this.unitario = value; }
        }

        [DataMember(Name = "ResourceDesc", Order = 90)]
        public string DescUnitario
        {
            get { return this.descUnitario; }
            set { this.descUnitario = value; }
        }


        [DataMember(Name = "ItemCode", Order = 100)]
        public string Articulo
        {
            get { return this.articulo; }
            set { this.articulo = value; }
        }

        [DataMember(Name = "ItemDesc", Order = 110)]
        public string DescArticulo
        {
            get { return this.descArticulo; }
            set { this.descArticulo = value; }
        }

        [DataMember(Name = "ItemId", Order = 120)]
        public long IdArticulo
        {
            get { return this.idArticulo; }
            set { this.idArticulo = value; }
        }

        [DataMember(Name = "StandardUnits", Order = 130)]
        public decimal UnidadesPrev
        {
            get { return this.unidadesPrev; }
            set
            {
                // Refreshes both the units deviation and the amount deviation. The amount
                // deviation only changes if an amount was written directly since it was last
                // computed.
                this.unidadesPrev = value;
                this.desvConsumo = this.unidadesReal - this.unidadesPrev;
                this.desvImporte = this.importeReal - this.importePrev;
            }
        }

        [DataMember(Name = "StandardPrice", Order = 140)]
        public decimal PrecioPrev
        {
            get { return this.precioPrev; }
            set
            {
                // Refreshes the price deviation, and also the amount deviation, in the same way as
                // UnidadesPrev.
                this.precioPrev = value;
                this.desvPrecio = this.precioReal - this.precioPrev;
                this.desvImporte = this.importeReal - this.importePrev;
            }
        }

        [DataMember(Name = "StandardTotal", Order = 150)]
        public decimal ImportePrev
        {
            get { return this.importePrev; }
            set
            {
                // Only the amount deviation depends on this value.
                this.importePrev = value;
                this.desvImporte = this.importeReal - this.importePrev;
            }
        }

        [DataMember(Name = "ActualUnits", Order = 160)]
        public decimal UnidadesReal
        {
            get { return this.unidadesReal; }
            set
            {
                // Only the units deviation is refreshed. The real price is not derived here, so
                // set the real units before ImporteReal if the price should be derived.
                this.unidadesReal = value;
                this.desvConsumo = this.unidadesReal - this.unidadesPrev;
            }
        }

        [DataMember(Name = "ActualPrice", Order = 170)]
        public decimal PrecioReal
        {
            get { return this.precioReal; }
            set
            {
                // An explicit real price is overwritten the next time ImporteReal is set while the
                // real units are non-zero.
                this.precioReal = value;
                this.desvPrecio = this.precioReal - this.precioPrev;
            }
        }

        /// <summary>
        /// With orders 160 to 180, an in-order reader sets the real units, then the price, then the
        /// amount. The ActualPrice it reads is therefore replaced by amount per unit whenever the
        /// real units are non-zero.
        /// </summary>
        [DataMember(Name = "ActualTotal", Order = 180)]
        public decimal ImporteReal
        {
            get { return this.importeReal; }
            set
            {
                this.importeReal = value;
                // With non-zero real units, the real price becomes amount per unit. For example,
                // 500 over 20 units gives 25, and with a planned price of 22 the price deviation
                // is 3. With zero units, the previous real price and its deviation stay as they
                // were.
                if (this.unidadesReal != 0)
                {
                    this.precioReal = this.importeReal / this.unidadesReal;
                    this.desvPrecio = this.precioReal - this.precioPrev;
                }
                // The amount deviation is refreshed whether or not the price was derived.
                this.desvImporte = this.importeReal - this.importePrev;
            }
        }

        [DataMember(Name = "ResourceVariance", Order = 190)]
        public decimal DesvConsumo
        {
            get { return this.desvConsumo; }
            // Assignments are ignored, so deserializing ResourceVariance keeps the value the units
            // setters produced.
            set { }
        }

        [DataMember(Name = "PriceVariance", Order = 200)]
        public decimal DesvPrecio
        {
            get { return this.desvPrecio; }
            set { }
        }

        [DataMember(Name = "TotalVariance", Order = 210)]
        public decimal DesvImporte
        {
            get { return this.desvImporte; }
            set { }
        }

        /// <summary>
        /// The cast throws InvalidCastException for another BusinessObject type.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NodoAnalisisDetallado tmpNodoAnalisisCostosDetallado = (NodoAnalisisDetallado)objBO;

            // Values are read through getters that return the fields unchanged, and the three
            // deviations are copied as stored, not recomputed from the copied quantities.
            this.obra = tmpNodoAnalisisCostosDetallado.Obra;
            this.descripcionObra = tmpNodoAnalisisCostosDetallado.descripcionObra;
            this.presupuesto = tmpNodoAnalisisCostosDetallado.presupuesto;
            this.capitulo = tmpNodoAnalisisCostosDetallado.Capitulo;
            this.descCapitulo = tmpNodoAnalisisCostosDetallado.DescCapitulo;
            this.descompuesto = tmpNodoAnalisisCostosDetallado.Descompuesto;
            this.unitario = tmpNodoAnalisisCostosDetallado.Unitario;
            this.descUnitario = tmpNodoAnalisisCostosDetallado.DescUnitario;
            this.descDescompuesto = tmpNodoAnalisisCostosDetallado.DescDescompuesto;
            this.articulo = tmpNodoAnalisisCostosDetallado.Articulo;
            this.descArticulo = tmpNodoAnalisisCostosDetallado.DescArticulo;
            this.idArticulo = tmpNodoAnalisisCostosDetallado.IdArticulo;
            this.unidadesPrev = tmpNodoAnalisisCostosDetallado.UnidadesPrev;
            this.precioPrev = tmpNodoAnalisisCostosDetallado.PrecioPrev;
            this.importePrev = tmpNodoAnalisisCostosDetallado.ImportePrev;
            this.unidadesReal = tmpNodoAnalisisCostosDetallado.UnidadesReal;
            this.precioReal = tmpNodoAnalisisCostosDetallado.PrecioReal;
            this.importeReal = tmpNodoAnalisisCostosDetallado.ImporteReal;
            this.desvConsumo = tmpNodoAnalisisCostosDetallado.DesvConsumo;
            this.desvPrecio = tmpNodoAnalisisCostosDetallado.DesvPrecio;
            this.desvImporte = tmpNodoAnalisisCostosDetallado.DesvImporte;
        }
    }
}
