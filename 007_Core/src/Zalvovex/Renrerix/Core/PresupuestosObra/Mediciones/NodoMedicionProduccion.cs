/*
 * Pairs a budget node with its production measurement so that one row can show data read from the
 * budget element (code, description, unit, planned quantity) next to the progress quantities and
 * cost kept in the measurement. Most read-only members switch on the node type: chapter and
 * decomposed nodes are cast to their element types, while breakdown and line nodes yield empty or
 * zero values. Setting the produced quantity or the percentage on a decomposed node writes both
 * values into the measurement, deriving one from the other through the planned quantity, and
 * reports the dependent properties as modified. The cost total either multiplies the produced
 * quantity by the cost price or, under price adjustment, adds a previous part at the old price to
 * a period part at the current price. A second class holds one measurement line of a decomposed
 * item, whose quantity is the units times whichever of three dimensions are non-zero.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones
{
    /// <summary>
    /// Clase que representa la Medición de Producción.
    /// </summary>
    [DataContract(Name = "NodeProjectProgress", Namespace = "Core")]
    public class NodoMedicionProduccion : BusinessObject
    {
        #region Attributes

        /// <summary>
        /// Budget node whose type and element drive almost every derived property; it must be set
        /// before they are read, as only the MedidasPorcentaje getter checks it for null.
        /// </summary>
        NodoPresupuesto nodoPresupuesto;
        /// <summary>
        /// Measurement record holding the produced, previous and percentage values. It may be null,
        /// in which case the quantity getters return 0 and the quantity setters do nothing.
        /// </summary>
        MedicionProduccion medicionProduccion;
        string sObra, sPresupuesto;
        DateTime fecha;

        /// <summary>
        /// Local copies of the last produced quantity and percentage. The setters compare against
        /// them to skip unchanged values, and the getters refresh them from the measurement.
        /// </summary>
        decimal medidasProducidas;
        decimal medidasPorcentaje;
        /// <summary>
        /// Cost total stored through the CostoTotal setter and returned for chapter nodes in both
        /// cost branches.
        /// </summary>
        decimal totalCostoCap;

        /// <summary>
        /// Chooses the CostoTotal branch: false multiplies the whole produced quantity by the cost
        /// price, and true prices the previous and period quantities separately.
        /// </summary>
        bool hayAjusteDePrecio;

        string imagen;

        /// <summary>
        /// Current and previous unit prices, read only by the price-adjustment branch of
        /// CostoTotal.
        /// </summary>
        decimal precioMedidasProducidasActual;
        decimal precioMedidasProducidasAnterior;

        #endregion

        #region Constructors

        /// <summary>
        /// Only keeps the three arguments; Obra, Presupuesto and Fecha stay at their defaults until
        /// set through their properties.
        /// </summary>
        public NodoMedicionProduccion(NodoPresupuesto nodoPresupuesto, MedicionProduccion medicionProduccion, bool hayAjusteDePrecio)
        {
            this.medicionProduccion = medicionProduccion;
            this.nodoPresupuesto = nodoPresupuesto;

            this.hayAjusteDePrecio = hayAjusteDePrecio;
        }
        #endregion

        #region Public properties
        
        /// <summary>
        /// Not a data member, so it is not serialized; the setter raises a change notification for
        /// bindings.
        /// </summary>
        public string Imagen
        {
            set
            {
                imagen = value;
                OnPropertyChanged("Imagen");
            }
            get
            {
                return imagen;
            }
        }

        /// <summary>
        /// Nodo Presupuesto
        /// </summary>
        [DataMember(Name = "Parent", Order = 130)]
        public Presupuestos.NodoPresupuesto Padre
        {
            // The empty setter keeps this computed member writable for serialization while
            // discarding any value written; the same pattern recurs on the other derived
            // properties below.
            set { }
            get
            {
                return nodoPresupuesto.Padre;
            }
        }

        #region Metodos generados por los campos CODIGO de NodoPresupuesto

        [DataMember(Name = "Code", Order = 10)]
        public string Codigo
        {
            set { }
            get
            {
                string cod = string.Empty;

                // Only chapter and decomposed nodes carry a code; breakdown, line and any other
                // node type return an empty string.
                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        cod = ((Capitulo)nodoPresupuesto.Elemento).Codigo;
                        break;
                    case TipoNodoPres.Descompuesto:
                        cod = ((Descompuesto)nodoPresupuesto.Elemento).Codigo;
                        break;
                    case TipoNodoPres.Desglose:
                        break;
                    case TipoNodoPres.Linea:
                        break;
                    default:
                        break;
                }

                return cod;
            }
        }

         #endregion

        #region Metodos generados por los campos CONTRATO de NodoPresupuesto

        [DataMember(Name = "Contract", Order = 20)]
        public int Contrato
        {
            set { }
            get
            {
                int cont = 0;

                // Only decomposed nodes have a contract number; every other node type returns 0.
                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        cont = ((Descompuesto)nodoPresupuesto.Elemento).Contrato;
                        break;
                    default:
                        break;
                }

                return cont;
            }
        }

        #endregion

        #region Metodos generados por los campos DESCRIPCIÓN de NodoPresupuesto

        [DataMember(Name = "Description", Order = 30)]
        public string Descripcion
        {
            set { }
            get
            {
                string desc = string.Empty;

                // Follows the same rule as Codigo: the description comes from chapter or
                // decomposed elements and is otherwise empty.
                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        desc = ((Capitulo)nodoPresupuesto.Elemento).Descripcion;
                        break;
                    case TipoNodoPres.Descompuesto:
                        desc = ((Descompuesto)nodoPresupuesto.Elemento).Descripcion;
                        break;
                    case TipoNodoPres.Linea:
                        break;
                    case TipoNodoPres.Desglose:
                        break;
                    default:
                        break;
                }

                return desc;
            }
        }

        #endregion

        /// <summary>
        /// Medidas Proyectadas = UnidadesUnidadObra del Descompuesto.
        /// </summary>
        [DataMember(Name = "PlannedWork", Order = 50)]
        public decimal MedidasProyectadas
        {
            set
            {
            }
            get
            {
                decimal med = 0;
                // Reading this getter has a side effect: for a decomposed node it also copies the
                // planned units into the measurement, so callers such as the quantity setters and
                // MedidasPorEjecutar keep that value current. Non-decomposed nodes return 0.
                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        med = ((Descompuesto)nodoPresupuesto.Elemento).UnidadesUnidadObra;
                        if (ElementoMedicionProduccion != null)
                            ElementoMedicionProduccion.MedidasProyectadas = med;
                        break;
                    default:
                        break;
                }

                return med;
            }
        }

        /// <summary>
        /// Número de Linea de la Medición de Producción
        /// </summary>
        [DataMember(Name = "LineNumber", Order = 40)]
        public int NumeroLinea
        {
            set { }
            get
            {
                int num = 0;

                // Returns 0 when there is no measurement.
                if (medicionProduccion != null)
                {
                    num = medicionProduccion.LineaNumero;
                }
                return num;
            }
        }

        /// <summary>
        /// Porcentaje respecto de MedidasProyectadas
        /// </summary>
        [DataMember(Name = "Percentage", Order = 60)]
        public decimal MedidasPorcentaje
        {
            set 
            {
                // The setter does nothing without a measurement or when the value equals the
                // cached percentage, so re-setting the same value raises no modification.
                if (medicionProduccion != null)
                {
                    if (medidasPorcentaje != value)
                    {
                        // The cache is updated for every node type, but only decomposed nodes push
                        // the value into the measurement; for chapters the getter returns this
                        // cached value directly.
                        medidasPorcentaje = value;
                        switch (nodoPresupuesto.TipoNodo)
                        {
                            case TipoNodoPres.Descompuesto:
                                medicionProduccion.MedidasPorcentaje = value;
                                ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorcentaje");

                                // Derives the produced quantity from the percentage. For example,
                                // 250 planned at 40 % gives 250 × 0.40 = 100, rounded to
                                // DigitosCantidad decimals; Math.Round without a mode rounds
                                // midpoints to even. With zero planned, the produced quantity is
                                // left unchanged.
                                if (MedidasProyectadas != 0)
                                {

                                    // Writes straight into the measurement rather than through the
                                    // MedidasProducidas setter, so that setter's reverse
                                    // calculation does not run; the cached produced value is
                                    // refreshed on its next read.
                                    medicionProduccion.MedidasProducidas = Math.Round(MedidasProyectadas * (medidasPorcentaje / 100), nodoPresupuesto.DigitosCantidad);
                                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasProducidas");
                                }

                                // Remaining work and cost total depend on the produced quantity,
                                // so they are reported as modified even when no planned quantity
                                // exists.
                                ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorEjecutar");
                                ChangePersistenceState(PersistenceStateEnum.Modified, "CostoTotal");
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            get 
            {
                // Chapters return whatever percentage was last set. Other nodes read the
                // measurement and refresh the cache, or get 0 without a measurement.
                if (nodoPresupuesto != null && nodoPresupuesto.TipoNodo == TipoNodoPres.Capitulo)
                    return medidasPorcentaje;

                decimal med = 0;
                if (medicionProduccion != null)
                {
                    med = medicionProduccion.MedidasPorcentaje;
                    medidasPorcentaje = med;
                }

                return med;
            }
        }

        /// <summary>
        /// Cantidad de medidas producidas (Abscisa)
        /// </summary>
        [DataMember(Name = "CompletedWork", Order = 70)]
        public decimal MedidasProducidas
        {
            set 
            {
                if (medicionProduccion != null)
                {
                    // Uses the same change guard as MedidasPorcentaje, here against the cached
                    // produced quantity.
                    if (medidasProducidas != value)
                    {
                        medidasProducidas = value;
                        switch (nodoPresupuesto.TipoNodo)
                        {
                            case TipoNodoPres.Descompuesto:
                                medicionProduccion.MedidasProducidas = value;
                                ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasProducidas");

                                // Reverse derivation: the percentage is produced / planned × 100,
                                // so 30 of 120 gives 25, rounded to DigitosCantidad decimals. The
                                // zero check avoids dividing by zero and leaves the percentage
                                // unchanged.
                                if (MedidasProyectadas != 0)
                                {
                                    medicionProduccion.MedidasPorcentaje = Math.Round((medidasProducidas / MedidasProyectadas) * 100, nodoPresupuesto.DigitosCantidad);
                                    ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorcentaje");
                                }

                                ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorEjecutar");
                                ChangePersistenceState(PersistenceStateEnum.Modified, "CostoTotal");
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            get 
            {
                decimal med = 0;
                // Always reads from the measurement and refreshes the cache; returns 0 without a
                // measurement.
                if (medicionProduccion != null)
                {
                    med = medicionProduccion.MedidasProducidas;
                    medidasProducidas = med;
                }

                return med; 
            }
        }

        #region Metodos generados por los campos UNIDAD de NodoPresupuesto

        [DataMember(Name = "MeasureUnit", Order = 35)]
        public string UnidadMedida
        {
            set { }
            get
            {
                string tipoUnidad = string.Empty;

                switch (nodoPresupuesto.TipoNodo)
                {
                    // The unit is taken from the decomposed element's TipoDescompuesto; other node
                    // types have no unit.
                    case TipoNodoPres.Descompuesto:

                        tipoUnidad = ((Descompuesto)nodoPresupuesto.Elemento).TipoDescompuesto;
                        break;
                    default:
                        break;
                }

                return tipoUnidad;
            }
        }

        #endregion

        /// <summary>
        /// Medidas pendientes de ejecutar: Medidas Proyectadas - Medidas Producidas.
        /// </summary>
        [DataMember(Name = "RemainingWork", Order = 80)]
        public decimal MedidasPorEjecutar
        {
            set
            {
            }
            get
            {
                // For decomposed nodes, 250 planned and 100 produced leave 150. For other nodes
                // the planned value is 0, so this yields the produced quantity negated.
                return (MedidasProyectadas - MedidasProducidas);
            }
        }

        /// <summary>
        /// Gasto ejecutado total
        /// </summary>
        [DataMember(Name = "Total", Order = 90)]
        public decimal CostoTotal
        {
            set
            {
                //Para capitulos apunto a una propiedad interna porque solo se usa para guardar en BBDD
                //y un set para un campo de calculo desborda al gridview.
                totalCostoCap = value;
            }
            get
            {
                decimal redMedidasProducidas, redPrecioCosto;
                decimal totalCosto = 0, totalCostoPPC = 0, totalCostoPAC = 0;

                // Without price adjustment, a decomposed node's total is the produced quantity
                // times the cost price. Each factor is rounded first and the product rounded
                // again, all away from zero: 12.345 units at 2 digits become 12.35, a price of
                // 10.004 at 2 digits becomes 10.00, giving 123.50. Chapters return the stored
                // total; breakdown and line nodes return 0.
                if (!hayAjusteDePrecio)
                {
                    redMedidasProducidas = MathExt.Round(MedidasProducidas, nodoPresupuesto.DigitosCantidad, MidpointRounding.AwayFromZero);
                    redPrecioCosto = MathExt.Round(nodoPresupuesto.PrecioCosto, nodoPresupuesto.DigitosPCosto, MidpointRounding.AwayFromZero);

                    switch (nodoPresupuesto.TipoNodo)
                    {
                        case TipoNodoPres.Capitulo:
                            totalCosto = totalCostoCap;
                            break;
                        case TipoNodoPres.Descompuesto:
                            totalCosto = MathExt.Round(redMedidasProducidas * redPrecioCosto, nodoPresupuesto.DigitosTotalCosto, MidpointRounding.AwayFromZero);
                            break;
                        case TipoNodoPres.Desglose:
                            break;
                        case TipoNodoPres.Linea:
                            break;
                        default:
                            break;
                    }

                    return totalCosto;
                }

                //Caso de que hay AjustePrecio ---------------------------------------------------

                decimal medProducidas_anterior = MathExt.Round(this.MedidasProducidasAnterior, nodoPresupuesto.DigitosCantidad, MidpointRounding.AwayFromZero);
                // The period quantity is the rounded current quantity minus the rounded previous
                // one, so both sides share the same precision before subtracting.
                decimal medProducidas_periodo = MathExt.Round(this.MedidasProducidas, nodoPresupuesto.DigitosCantidad, MidpointRounding.AwayFromZero) - medProducidas_anterior;

                decimal precioMedProducidas_anterior = MathExt.Round(this.PrecioMedidasProducidasAnterior, nodoPresupuesto.DigitosPCosto, MidpointRounding.AwayFromZero);
                decimal precioMedProducidas_actual = MathExt.Round(this.precioMedidasProducidasActual, nodoPresupuesto.DigitosPCosto, MidpointRounding.AwayFromZero);

                decimal totalCostoTotal = 0;

                // With price adjustment, a decomposed node's total is the previous quantity at the
                // previous price plus the period quantity at the current price, each product
                // rounded to DigitosTotalCosto. For example, 40 earlier at 10 and 100 now at 12
                // give 400 + 60 × 12 = 1120. Chapters again return the stored total.
                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        totalCostoTotal = totalCostoCap;
                        break;
                    case TipoNodoPres.Descompuesto:

                        totalCostoPAC = MathExt.Round(medProducidas_anterior * precioMedProducidas_anterior, nodoPresupuesto.DigitosTotalCosto, MidpointRounding.AwayFromZero);
                        totalCostoPPC = MathExt.Round(medProducidas_periodo * precioMedProducidas_actual, nodoPresupuesto.DigitosTotalCosto, MidpointRounding.AwayFromZero);

                        totalCostoTotal = totalCostoPAC + totalCostoPPC;
                        
                        break;
                    case TipoNodoPres.Desglose:
                        break;
                    case TipoNodoPres.Linea:
                        break;
                    default:
                        break;
                }

                return totalCostoTotal;
            }
        }

        /// <summary>
        /// Precio actual de las medidas producidas
        /// </summary>
        [DataMember(Name = "PriceCurrent", Order = 130)]
        public decimal PrecioMedidasProducidasActual 
        {
            // A plain stored value with no change notification or persistence state change; it
            // only matters to CostoTotal when HayAjustePrecio is true.
            set
            {
                precioMedidasProducidasActual = value;
            }
            get
            {
                return precioMedidasProducidasActual;
            }
        }

        [DataMember(Name = "PricePrev", Order = 140)]
        public decimal PrecioMedidasProducidasAnterior
        {
            set
            {
                precioMedidasProducidasAnterior = value;
            }
            get
            {
                return precioMedidasProducidasAnterior;
            }
        }

        /// <summary>
        /// Cantidad de medidas producidas anteriormente (Abscisa)
        /// </summary>
        [DataMember(Name = "QuantityPrev", Order = 150)]
        public decimal MedidasProducidasAnterior
        {
            // Comes from the measurement, or 0 without one; the setter discards values.
            set { }
            get
            {
                decimal med = 0;
                if (medicionProduccion != null)
                {
                    med = medicionProduccion.MedidasProducidasAnterior;
                }
                return med;
            }
        }

        /// <summary>
        /// Cantidad de medidas producidas en el período (Abscisa)
        /// </summary>
        [DataMember(Name = "QuantityCurrent", Order = 170)]
        public decimal MedidasProducidasPeriodo
        {
            set { }
            get
            {
                // The quantity produced in the current period: 100 now and 40 before give 60. It
                // matches the period quantity used by CostoTotal apart from rounding.
                return (MedidasProducidas - MedidasProducidasAnterior);
            }
        }

        #endregion

        [DataMember(Name = "ProjectId", Order = 5)]
        public string Obra
        {
            // Obra, Presupuesto and Fecha are plain stored values that raise no change
            // notification.
            set { sObra = value; }
            get { return sObra; }
        }

        [DataMember(Name = "EstimateId", Order = 6)]
        public string Presupuesto
        {
            set { sPresupuesto = value; }
            get { return sPresupuesto; }
        }

        [DataMember(Name = "Date", Order = 100)]
        public DateTime Fecha
        {
            set { fecha = value; }
            get { return fecha; }
        }

        [DataMember(Name = "ItemEstimate", Order = 1)]
        public NodoPresupuesto ElementoPresupuesto
        {
            // Replacing the node changes every derived property and the hash code, yet raises no
            // notification.
            set { nodoPresupuesto = value; }
            get { return nodoPresupuesto; }
        }

        [DataMember(Name = "ItemProjectProgress", Order = 1)]
        public MedicionProduccion ElementoMedicionProduccion
        {
            // May be set to null, which switches the quantity members to their zero results.
            set { medicionProduccion = value; }
            get { return medicionProduccion; }
        }

        [DataMember(Name = "ExistsAdjustmentPrice", Order = 1)]
        public bool HayAjustePrecio
        {
            set { hayAjusteDePrecio = value; }
            get { return hayAjusteDePrecio; }
        }

        #region Public methods

        /// <summary>
        /// Two nodes are equal exactly when their hash codes match, so equality follows the
        /// combined identity of the measurement and budget node, not the quantities.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is NodoMedicionProduccion) && GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            // Adds the two hash codes, using Int32.MaxValue in place of a missing measurement; a
            // budget node is required.
            return (medicionProduccion != null ? medicionProduccion.GetHashCode() : Int32.MaxValue) + nodoPresupuesto.GetHashCode();
        }

        #region ICopyeable members

        public override void Copy(BusinessObject objBO)
        {
            NodoMedicionProduccion nodMedProd = (NodoMedicionProduccion)objBO;
            // For chapter and decomposed nodes, a fresh node of the same type replaces the current
            // one before copying. For any other type the source is copied into the existing node,
            // which must then already be set.
            switch (nodMedProd.ElementoPresupuesto.TipoNodo)
            {
                case TipoNodoPres.Capitulo:
                    ElementoPresupuesto = new NodoPresupuesto(TipoNodoPres.Capitulo);
                    break;
                case TipoNodoPres.Descompuesto:
                    ElementoPresupuesto = new NodoPresupuesto(TipoNodoPres.Descompuesto);
                    break;
            }
            ElementoPresupuesto.Copy(nodMedProd.ElementoPresupuesto);

            // The measurement is replaced only when both this node and the source have one;
            // otherwise the current measurement, or its absence, is kept.
            if (medicionProduccion != null && nodMedProd.medicionProduccion != null)
            {
                ElementoMedicionProduccion = new MedicionProduccion();
                ElementoMedicionProduccion.Copy(nodMedProd.ElementoMedicionProduccion);
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Clase que representa la la Medición de Producción para cada Linea del Descompuesto.
    /// </summary>
    [DataContract]
    public class LineaMedicionProduccion : BusinessObject
    {
        #region Attributes

        /// <summary>
        /// The first five fields form the key compared by Equals and hashed by GetHashCode.
        /// </summary>
        string obra;
        string presupuesto;
        DateTime fecha;
        int lineaDescomp;
        int linea;
        string descripcion;
        decimal unidades;
        decimal altura;
        decimal latitud;
        decimal longitud;
        decimal subTotal;

        /// <summary>
        /// Description markers for subtotal lines; while a line carries either one, its three
        /// dimension getters return 0.
        /// </summary>
        public const string SUBTOTAL_PARCIAL = "#+";
        public const string SUBTOTAL_ACUMULADO = "#++";

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with empty strings, DateUtil.MinValue and zero numbers; subTotal keeps its
        /// default of 0.
        /// </summary>
        public LineaMedicionProduccion()
        {
            this.obra = string.Empty;
            this.presupuesto = string.Empty;
            this.fecha = DateUtil.MinValue;
            this.lineaDescomp = 0;
            this.linea = 0;
            this.descripcion = string.Empty;
            this.unidades = 0;
            this.altura = 0;
            this.latitud = 0;
            this.longitud = 0;
        }

        /// <summary>
        /// Assigns fields directly, so building a line raises no change notification and leaves the
        /// persistence state untouched.
        /// </summary>
        public LineaMedicionProduccion(string obra, string presupuesto, DateTime fecha, int lineaDescomp, int linea, string descripcion, decimal unidades, decimal altura, decimal latitud, decimal longitud)
        {
            this.obra = obra;
            this.presupuesto = presupuesto;
            this.fecha = fecha;
            this.lineaDescomp = lineaDescomp;
            this.linea = linea;
            this.descripcion = descripcion;
            this.unidades = unidades;
            this.altura = altura;
            this.latitud = latitud;
            this.longitud = longitud;
        }

        #endregion

        #region Public properties

        #region Metodos generados por los campos OBRA de MedicionProduccion

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string Obra
        {
            // Obra, Presupuesto, Fecha, LineaDescomp and Linea are key fields: besides reporting
            // the modification, a change sets IsKeyChanged.
            set
            {
                if (obra != value)
                {
                    obra = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Obra");
                }
            }
            get { return obra; }
        }

        #endregion

        #region Metodos generados por los campos PRESUPUESTO de MedicionProduccion

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string Presupuesto
        {
            set
            {
                if (presupuesto != value)
                {
                    presupuesto = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }
            get { return presupuesto; }
        }

        #endregion

        #region Metodos generados por los campos FECHA de MedicionProduccion

        [ValidateRequired("Campo obligatorio.")]
        [DataMember]
        public DateTime Fecha
        {
            set
            {
                if (fecha != value)
                {
                    fecha = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
            get { return fecha; }
        }

        #endregion

        #region Metodos generados por los campos LINEA_DESCOMP de MedicionProduccion

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember]
        public int LineaDescomp
        {
            set
            {
                if (lineaDescomp != value)
                {
                    lineaDescomp = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "LineaDescomp");
                }
            }
            get { return lineaDescomp; }
        }

        #endregion

        #region Metodos generados por los campos LINEA de MedicionProduccion

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [DataMember]
        public int Linea
        {
            // Unlike the other key setters, this one raises only a property change notification
            // and no Modified persistence state.
            set
            {
                if (linea != value)
                {
                    linea = value;
                    IsKeyChanged = true;
                    OnPropertyChanged("Linea");
                }
            }
            get { return linea; }
        }

        #endregion

        #region Metodos generados por los campos DESCRIPCION de MedicionProduccion

        [ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
        [DataMember]
        public string Descripcion
        {
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
            get { return descripcion; }
        }

        #endregion

        #region Metodos generados por los campos UNIDADES de MedicionProduccion

        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember]
        public decimal Unidades
        {
            // Each of the four inputs to Cantidad also raises a change notification for Cantidad,
            // because that property has no stored value to signal on its own.
            set
            {
                if (unidades != value)
                {
                    unidades = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                    OnPropertyChanged("Cantidad");
                }
            }
            get { return unidades; }
        }

        #endregion

        #region Metodos generados por los campos ALTURA de MedicionProduccion

        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember]
        public decimal Altura
        {
            set
            {
                if (altura != value)
                {
                    altura = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Altura");
                    OnPropertyChanged("Cantidad");
                }
            }
            // On a subtotal line the stored height is kept but reported as 0, which makes Cantidad
            // ignore it and tieneDimensiones see no dimension; latitude and length follow the same
            // rule.
            get
            {
                decimal alt = altura;
                if (descripcion == SUBTOTAL_PARCIAL || descripcion == SUBTOTAL_ACUMULADO)
                    alt = 0;

                return alt;
            }
        }

        #endregion

        #region Metodos generados por los campos LATITUD de MedicionProduccion

        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember]
        public decimal Latitud
        {
            set
            {
                if (latitud != value)
                {
                    latitud = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Latitud");
                    OnPropertyChanged("Cantidad");
                }
            }
            get
            {
                decimal lat = latitud;
                if (descripcion == SUBTOTAL_PARCIAL || descripcion == SUBTOTAL_ACUMULADO)
                    lat = 0;

                return lat;
            }
        }

        #endregion

        #region Metodos generados por los campos LONGITUD de MedicionProduccion

        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember]
        public decimal Longitud
        {
            set
            {
                if (longitud != value)
                {
                    longitud = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Longitud");
                    OnPropertyChanged("Cantidad");
                }
            }
            get
            {
                decimal lg = longitud;
                if (descripcion == SUBTOTAL_PARCIAL || descripcion == SUBTOTAL_ACUMULADO)
                    lg = 0;

                return lg;
            }
        }

        #endregion

        /// <summary>
        /// Multiplies the units by each dimension, with a zero dimension counting as 1: 2 units,
        /// height 0, latitude 3 and length 4 give 2 × 1 × 3 × 4 = 24. On subtotal lines all
        /// dimensions read 0, so the quantity equals the units.
        /// </summary>
        [DataMember]
        public decimal Cantidad
        {
            set { }
            get
            {
                decimal alt = 1, lat = 1, lg = 1;
                if (Altura != 0) alt = Altura;
                if (Latitud != 0) lat = Latitud;
                if (Longitud != 0) lg = Longitud;

                return Unidades * alt * lat * lg;
            }
        }

        [DataMember]
        public decimal SubTotal
        {
            // Set by neither constructor nor Copy; raises only a change notification.
            set
            {
                if (subTotal != value)
                {
                    subTotal = value;
                    OnPropertyChanged("SubTotal");
                }
            }
            get { return subTotal; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Compares only the five key fields, the same ones GetHashCode hashes, so lines differing
        /// only in description, units or dimensions are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is LineaMedicionProduccion)
                        &&
                (this.obra.Equals(((LineaMedicionProduccion)obj).Obra) &&
                this.presupuesto.Equals(((LineaMedicionProduccion)obj).Presupuesto) &&
                this.fecha.Equals(((LineaMedicionProduccion)obj).Fecha) &&
                this.lineaDescomp.Equals(((LineaMedicionProduccion)obj).LineaDescomp) &&
                this.linea.Equals(((LineaMedicionProduccion)obj).Linea));
        }

        public override int GetHashCode()
        {
            // Concatenates the key fields as text, passes them to getSHA1 and takes the hash code
            // of that result.
            return getSHA1(this.obra + this.presupuesto + this.fecha.ToString() + this.lineaDescomp.ToString() + this.linea.ToString()).GetHashCode();
        }

        #region ICopyable Members

        /// <summary>
        /// Copies through the public setters, so each differing value is reported as modified and
        /// key changes set IsKeyChanged; SubTotal is not copied.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            LineaMedicionProduccion lMP = (LineaMedicionProduccion)objBO;
            this.Obra = lMP.Obra;
            this.Presupuesto = lMP.Presupuesto;
            this.Fecha = lMP.Fecha;
            this.LineaDescomp = lMP.LineaDescomp;
            this.Linea = lMP.Linea;
            this.Descripcion = lMP.Descripcion;
            this.Unidades = lMP.Unidades;
            // Dimensions are read through their getters after Descripcion is copied, so copying a
            // subtotal line stores 0 for each dimension.
            this.Altura = lMP.Altura;
            this.Latitud = lMP.Latitud;
            this.Longitud = lMP.Longitud;
        }

        #endregion

        /// <summary>
        /// Returns true when any dimension differs from both 0 and 1, checking height, length and
        /// latitude in that order. A line whose dimensions are all 0 or 1 counts as dimensionless,
        /// and subtotal lines always return false.
        /// </summary>
        public bool tieneDimensiones()
        {
            if ((this.Altura != decimal.Zero) && (this.Altura != decimal.One))
                return true;
            if ((this.Longitud != decimal.Zero) && (this.Longitud != decimal.One))
                return true;
            if ((this.Latitud != decimal.Zero) && (this.Latitud != decimal.One))
                return true;
            
            return false;
        }

        #endregion

    }
}
