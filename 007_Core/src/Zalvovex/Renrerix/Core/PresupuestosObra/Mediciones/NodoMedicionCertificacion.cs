/*
 * Combines one node of a budget tree, either a chapter or a decomposed item, with its
 * certification measurement, which may be absent, and exposes them as one serializable row of
 * quantities and amounts. Read-only values such as code, description, unit and planned quantity
 * come from the node's element and depend on the node type. The percentage and certified-quantity
 * setters work only on decomposed items: each setter recomputes the other value from the planned
 * quantity and flags the dependent properties as modified. Amounts are priced at the node's sale
 * price, or at separate previous and current cost prices when price adjustment is on. Chapter
 * amounts are never computed here; they are stored through the amount setters and returned
 * unchanged.
 */
using System.Runtime.Serialization;
using System;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones
{
    /// <summary>
    /// Data contract for one certification row. The DataMember names and orders define the
    /// serialized shape, so renaming a C# property does not change the wire format.
    /// </summary>
    [DataContract(Name = "NodeProjectCertification", Namespace = "Core")]
    public class NodoMedicionCertificacion : BusinessObject
    {
        #region atributos

        /// <summary>
        /// Budget node that drives every type-dependent property. It is dereferenced without null
        /// checks, so it must be set before any property, Equals or GetHashCode is used.
        /// </summary>
        NodoPresupuesto nodoPresupuesto;
        string sObra;
        string sPresupuesto;
        DateTime fecha;
        int codCert;
        /// <summary>
        /// Certification measurement for this node. It can be null, and the getters that read it
        /// then return 0.
        /// </summary>
        MedicionCertificacion medicionCertificacion;
        /// <summary>
        /// Cached copies of the last percentage and certified quantity that were read or set. The
        /// setters compare against these caches, not against the measurement itself, to decide
        /// whether anything changed.
        /// </summary>
        decimal medidasCertificadas, medidasPorcentaje;
        /// <summary>
        /// Chapter amounts, total, previous and current, received through the amount setters.
        /// Nothing in this class computes them; they are returned as stored.
        /// </summary>
        decimal totalCostoCap, totalCostoCapAnterior, totalCostoCapActual;
        /// <summary>
        /// Selects the pricing rule for all three amounts: sale price when false, previous and
        /// current cost prices when true.
        /// </summary>
        bool hayAjusteDePrecio;

        string imagen;
        /// <summary>
        /// Cost prices used only when price adjustment is on: the previous price values the
        /// quantity certified earlier, and the current price values the quantity added in this
        /// period.
        /// </summary>
        decimal precioMedidasCertificadasActual;
        decimal precioMedidasCertificadasAnterior;

        #endregion

        #region ctor

        /// <summary>
        /// Fills only the node, the measurement and the adjustment flag. Project, estimate, date
        /// and certification code keep their defaults until they are set.
        /// </summary>
        public NodoMedicionCertificacion(NodoPresupuesto nodoPresupuesto, MedicionCertificacion medicionCertificacion,
            bool hayAjusteDePrecio)
        {
            this.medicionCertificacion = medicionCertificacion;
            this.nodoPresupuesto = nodoPresupuesto;

            this.hayAjusteDePrecio = hayAjusteDePrecio;
        }

        #endregion

        #region propiedades

        public string Imagen
        {
            get { return imagen; }
            set
            {
                imagen = value;
                OnPropertyChanged("Imagen");
            }
        }

        /// <summary>
        /// Parent is read from the wrapped node, and any incoming value is discarded by the empty
        /// setter.
        /// </summary>
        [DataMember(Name = "Parent", Order = 230)]
        public NodoPresupuesto Padre
        {
            get { return nodoPresupuesto.Padre; }
            set { }
        }

        /// <summary>
        /// Returns the element code for chapters and decomposed items, and an empty string for any
        /// other node type. The empty setter lets the member be deserialized without storing
        /// anything.
        /// </summary>
        [DataMember(Name = "Code", Order = 10)]
        public string Codigo
        {
            get
            {
                string tempCod = string.Empty;

                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        {
                            tempCod = ((Capitulo)nodoPresupuesto.Elemento).Codigo;
                            break;
                        }
                    case TipoNodoPres.Descompuesto:
                        {
                            tempCod = ((Descompuesto)nodoPresupuesto.Elemento).Codigo;
                            break;
                        }
                }

                return tempCod;
            }
            set { }
        }

        /// <summary>
        /// Only decomposed items carry a contract; chapters and other node types report 0.
        /// </summary>
        [DataMember(Name = "ContractId", Order = 20)]
        public int Contrato
        {
            get
            {
                int tempCont = 0;

                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        {
                            tempCont = ((Descompuesto)nodoPresupuesto.Elemento).Contrato;
                            break;
                        }
                }

                return tempCont;
            }
            set { }
        }

        [DataMember(Name = "Description", Order = 30)]
        public string Descripcion
        {
            get
            {
                string tempDescr = string.Empty;

                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        {
                            tempDescr = ((Capitulo)nodoPresupuesto.Elemento).Descripcion;
                            break;
                        }
                    case TipoNodoPres.Descompuesto:
                        {
                            tempDescr = ((Descompuesto)nodoPresupuesto.Elemento).Descripcion;
                            break;
                        }
                }

                return tempDescr;
            }
            set { }
        }

        /// <summary>
        /// Planned quantity, meaning the work units of a decomposed item, and 0 for any other node
        /// type. The getter also writes this value into the measurement, when one exists, so each
        /// read refreshes the measurement's planned quantity.
        /// </summary>
        [DataMember(Name = "PlannedWork", Order = 90)]
        public decimal MedidasProyectadas
        {
            get
            {
                decimal tempMedProyectadas = 0;

                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        {
                            tempMedProyectadas = ((Descompuesto)nodoPresupuesto.Elemento).UnidadesUnidadObra;
                            if (ElementoMedicionCertificacion != null)
                            {
                                ElementoMedicionCertificacion.MedidasProyectadas = tempMedProyectadas;
                            }
                            break;
                        }
                }

                return tempMedProyectadas;
            }
            set { }
        }

        /// <summary>
        /// Line number taken from the measurement, or 0 when there is none.
        /// </summary>
        [DataMember(Name = "LineNumber", Order = 40)]
        public int NumeroLinea
        {
            get
            {
                int tempNLinea = 0;

                if (medicionCertificacion != null)
                {
                    tempNLinea = medicionCertificacion.Linea;
                }

                return tempNLinea;
            }
            set { }
        }

        /// <summary>
        /// The getter refreshes the cached percentage from the measurement, and that cache is what
        /// the setter compares against.
        /// </summary>
        [DataMember(Name = "PercentageWork", Order = 120)]
        public decimal MedidasPorcentaje
        {
            get
            {
                decimal tempMedPorcentajes = 0;

                if (medicionCertificacion != null)
                {
                    tempMedPorcentajes = medicionCertificacion.MedidasPorcentaje;
                    medidasPorcentaje = tempMedPorcentajes;
                }

                return tempMedPorcentajes;
            }
            set
            {
                // The setter does nothing when there is no measurement or when the value equals
                // the cached percentage. On a chapter node only the cache changes.
                if (medicionCertificacion != null && medidasPorcentaje != value)
                {
                    medidasPorcentaje = value;
                    switch (nodoPresupuesto.TipoNodo)
                    {
                        case TipoNodoPres.Descompuesto:
                            medicionCertificacion.MedidasPorcentaje = value;
                            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorcentaje");

                            if (this.MedidasProyectadas != 0)
                            {
                                // Certified quantity equals planned quantity times the percentage,
                                // rounded to the node's quantity digits. Example: 200 planned at
                                // 25 gives 200 × 0.25 = 50. The step is skipped when the planned
                                // quantity is 0, so the certified quantity is then left as it was.
                                medicionCertificacion.MedidasCertificadas = Math.Round((this.MedidasProyectadas * (medidasPorcentaje / 100)), nodoPresupuesto.DigitosCantidad);

                                ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasCertificadas");
                            }

                            // These derived values have no stored state of their own. Flagging
                            // them tells the persistence layer that they changed along with the
                            // percentage.
                            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorEjecutar");
                            ChangePersistenceState(PersistenceStateEnum.Modified, "TotalAOrigen");

                            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorCertificar");
                            ChangePersistenceState(PersistenceStateEnum.Modified, "TotalAOrigenAnterior");

                            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorCertificarActual");
                            ChangePersistenceState(PersistenceStateEnum.Modified, "TotalAOrigenActual");
                            break;
                        case TipoNodoPres.Capitulo:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Produced quantity, read from the measurement only. The empty setter discards
        /// deserialized values.
        /// </summary>
        [DataMember(Name = "CompletedWork", Order = 110)]
        public decimal MedidasProducidas
        {
            get
            {
                decimal tempMedProducidas = 0;

                if (medicionCertificacion != null)
                {
                    tempMedProducidas = medicionCertificacion.MedidasProducidas;
                }

                return tempMedProducidas;
            }
            set
            {
            }
        }

        /// <summary>
        /// Quantity certified in earlier certifications, read from the measurement, or 0 without
        /// one.
        /// </summary>
        [DataMember(Name = "QuantityPrev", Order = 130)]
        public decimal MedidasCertificadasAnterior
        {
            get
            {
                decimal tempMedCertificAnt = 0;

                if (medicionCertificacion != null)
                {
                    tempMedCertificAnt = medicionCertificacion.MedidasCertificadasAnterior;
                }

                return tempMedCertificAnt;
            }
            set { }
        }

        [DataMember(Name = "CertificationWork", Order = 100)]
        public decimal MedidasCertificadas
        {
            // Like the percentage getter, this getter refreshes the cached certified quantity from
            // the measurement.
            get
            {
                decimal tempMedCert = 0;

                if (medicionCertificacion != null)
                {
                    tempMedCert = medicionCertificacion.MedidasCertificadas;
                    medidasCertificadas = tempMedCert;
                }

                return tempMedCert;
            }
            set
            {
                // Same guard as the percentage setter. Only decomposed items push the value into
                // the measurement.
                if (medicionCertificacion != null && medidasCertificadas != value)
                {
                    medidasCertificadas = value;
                    switch (nodoPresupuesto.TipoNodo)
                    {
                        case TipoNodoPres.Descompuesto:
                            medicionCertificacion.MedidasCertificadas = value;
                            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasCertificadas");

                            if (this.MedidasProyectadas != 0)
                            {
                                // Percentage is recomputed as certified divided by planned times
                                // 100, using the quantity digits. Example: 50 of 200 gives 25. A
                                // planned quantity of 0 skips this step, which avoids a division
                                // by zero.
                                medicionCertificacion.MedidasPorcentaje = Math.Round(medidasCertificadas / this.MedidasProyectadas * 100, nodoPresupuesto.DigitosCantidad);

                                ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorcentaje");
                            }

                            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorEjecutar");
                            ChangePersistenceState(PersistenceStateEnum.Modified, "TotalAOrigen");

                            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorCertificar");
                            ChangePersistenceState(PersistenceStateEnum.Modified, "TotalAOrigenAnterior");

                            ChangePersistenceState(PersistenceStateEnum.Modified, "MedidasPorCertificarActual");
                            ChangePersistenceState(PersistenceStateEnum.Modified, "TotalAOrigenActual");
                            break;
                        case TipoNodoPres.Capitulo:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// For decomposed items the unit of measure is taken from the element's TipoDescompuesto.
        /// Other node types get an empty string.
        /// </summary>
        [DataMember(Name = "UnitOfMeasure", Order = 140)]
        public string UnidadMedida
        {
            get
            {
                string tempUnidadM = string.Empty;

                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Descompuesto:
                        {
                            tempUnidadM = ((Descompuesto)nodoPresupuesto.Elemento).TipoDescompuesto;
                            break;
                        }
                }

                return tempUnidadM;
            }
            set { }
        }

        [DataMember(Name = "RemainingWork", Order = 150)]
        public decimal MedidasPorEjecutar
        {
            // Planned minus produced. It is negative when more work was produced than planned.
            get { return MedidasProyectadas - MedidasProducidas; }
            set { }
        }

        [DataMember(Name = "AmountOrigin", Order = 160)]
        public decimal TotalAOrigen
        {
            get
            {
                // Without price adjustment, a decomposed item's amount to date is the rounded
                // certified quantity times the rounded sale price, rounded to the sale-total
                // digits. Example: 50 × 12.50 = 625.00.
                if (!hayAjusteDePrecio)
                {
                    decimal tempMedCert = Renrerix.Utils.MathExt.Round(this.MedidasCertificadas, nodoPresupuesto.DigitosCantidad, Renrerix.Utils.MidpointRounding.AwayFromZero);
                    decimal tempPVenta = Renrerix.Utils.MathExt.Round(this.nodoPresupuesto.PrecioVenta, nodoPresupuesto.DigitosPVenta, Renrerix.Utils.MidpointRounding.AwayFromZero);

                    decimal tempTotalOrigen = 0;

                    switch (nodoPresupuesto.TipoNodo)
                    {
                        case TipoNodoPres.Capitulo:
                            {
                                // Chapter amounts are never derived from quantities; the value
                                // stored by the setter is returned.
                                tempTotalOrigen = totalCostoCap;
                                break;
                            }
                        case TipoNodoPres.Descompuesto:
                            {
                                tempTotalOrigen = Renrerix.Utils.MathExt.Round(tempMedCert * tempPVenta, nodoPresupuesto.DigitosTotalVenta, Renrerix.Utils.MidpointRounding.AwayFromZero);
                                break;
                            }
                    }

                    return tempTotalOrigen;
                }

                // With price adjustment, the quantity certified before is valued at the previous
                // cost price, and only the quantity added in this period is valued at the current
                // cost price.
                decimal tempMedCertAnt = Renrerix.Utils.MathExt.Round(this.MedidasCertificadasAnterior, nodoPresupuesto.DigitosCantidad, Renrerix.Utils.MidpointRounding.AwayFromZero);
                decimal tempMedCertPeriodo = Renrerix.Utils.MathExt.Round(this.MedidasCertificadas, nodoPresupuesto.DigitosCantidad, Renrerix.Utils.MidpointRounding.AwayFromZero) - tempMedCertAnt;

                decimal tempPCost1 = Renrerix.Utils.MathExt.Round(this.PrecioMedidasCertificadasAnterior, nodoPresupuesto.DigitosPCosto, Renrerix.Utils.MidpointRounding.AwayFromZero);
                decimal tempPCost2 = Renrerix.Utils.MathExt.Round(this.PrecioMedidasCertificadasActual, nodoPresupuesto.DigitosPCosto, Renrerix.Utils.MidpointRounding.AwayFromZero);

                decimal tempTotalOrigen2 = 0;

                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        {
                            tempTotalOrigen2 = totalCostoCap;
                            break;
                        }
                    case TipoNodoPres.Descompuesto:
                        {
                            // Each part is rounded to the cost-total digits before the two are
                            // added. Example: 30 earlier at 10 gives 300, 20 this period at 12
                            // gives 240, and the total is 540.
                            tempTotalOrigen2 = Renrerix.Utils.MathExt.Round(tempMedCertAnt * tempPCost1, nodoPresupuesto.DigitosTotalCosto, Renrerix.Utils.MidpointRounding.AwayFromZero) +
                                Renrerix.Utils.MathExt.Round(tempMedCertPeriodo * tempPCost2, nodoPresupuesto.DigitosTotalCosto, Renrerix.Utils.MidpointRounding.AwayFromZero);

                            break;
                        }
                }

                return tempTotalOrigen2;
            }
            set
            {
                // Only chapter nodes store a value. For a decomposed item the setter ignores the
                // value because the amount is always computed.
                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        {
                            totalCostoCap = value;

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Plain stored cost prices, read only by the adjusted branch of the amount getters.
        /// </summary>
        [DataMember(Name = "PriceCurrent", Order = 162)]
        public decimal PrecioMedidasCertificadasActual
        {
            get { return precioMedidasCertificadasActual; }
            set { precioMedidasCertificadasActual = value; }
        }

        [DataMember(Name = "PricePrev", Order = 164)]
        public decimal PrecioMedidasCertificadasAnterior
        {
            get { return precioMedidasCertificadasAnterior; }
            set { precioMedidasCertificadasAnterior = value; }
        }

        [DataMember(Name = "QuantityOrigin", Order = 170)]
        public decimal MedidasPorCertificar
        {
            // Produced minus certified, which is the work done but not yet certified.
            get { return MedidasProducidas - MedidasCertificadas; }
            set { }
        }

        [DataMember(Name = "AmountPrev", Order = 180)]
        public decimal TotalAOrigenAnterior
        {
            get
            {
                // The previous amount prices only the quantity certified earlier, at sale price
                // without adjustment. Chapters return the stored previous total.
                if (!hayAjusteDePrecio)
                {
                    decimal tempMedCertAnt = Renrerix.Utils.MathExt.Round(MedidasCertificadasAnterior, nodoPresupuesto.DigitosCantidad, Renrerix.Utils.MidpointRounding.AwayFromZero);

                    decimal tempPVenta = Renrerix.Utils.MathExt.Round(this.nodoPresupuesto.PrecioVenta, nodoPresupuesto.DigitosPVenta, Renrerix.Utils.MidpointRounding.AwayFromZero);

                    decimal tempTotalOrigen = 0;

                    switch (nodoPresupuesto.TipoNodo)
                    {
                        case TipoNodoPres.Capitulo:
                            {
                                tempTotalOrigen = totalCostoCapAnterior;
                                break;
                            }
                        case TipoNodoPres.Descompuesto:
                            {
                                tempTotalOrigen = Renrerix.Utils.MathExt.Round(tempMedCertAnt * tempPVenta, nodoPresupuesto.DigitosTotalVenta, Renrerix.Utils.MidpointRounding.AwayFromZero);
                                break;
                            }
                    }

                    return tempTotalOrigen;
                }

                // With adjustment, the previous quantity is valued only at the previous cost
                // price. This matches the first term of the adjusted amount to date.
                decimal tempMedCertAnt2 = Renrerix.Utils.MathExt.Round(MedidasCertificadasAnterior, nodoPresupuesto.DigitosCantidad, Renrerix.Utils.MidpointRounding.AwayFromZero);

                decimal tempPCost1 = Renrerix.Utils.MathExt.Round(PrecioMedidasCertificadasAnterior, nodoPresupuesto.DigitosPCosto, Renrerix.Utils.MidpointRounding.AwayFromZero);

                decimal tempTotalOrigen2 = 0;

                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        {
                            tempTotalOrigen2 = totalCostoCapAnterior;
                            break;
                        }
                    case TipoNodoPres.Descompuesto:
                        {
                            tempTotalOrigen2 = Renrerix.Utils.MathExt.Round(tempMedCertAnt2 * tempPCost1, nodoPresupuesto.DigitosTotalCosto, Renrerix.Utils.MidpointRounding.AwayFromZero);

                            break;
                        }
                }

                return tempTotalOrigen2;
            }
            set
            {
                // Stores the previous total for chapter nodes and ignores the value for every
                // other node type.
                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        {
                            totalCostoCapAnterior = value;

                            break;
                        }
                }
            }
        }

        [DataMember(Name = "QuantityCurrent", Order = 190)]
        public decimal MedidasPorCertificarActual
        {
            // Quantity certified in this period: cumulative certified minus previously certified.
            // Example: 50 − 30 = 20.
            get { return MedidasCertificadas - MedidasCertificadasAnterior; }
            set { }
        }

        [DataMember(Name = "AmountCurrent", Order = 200)]
        public decimal TotalAOrigenActual
        {
            get
            {
                // The current amount prices only this period's quantity, at sale price without
                // adjustment. Chapters return the stored current total.
                if (!hayAjusteDePrecio)
                {
                    decimal tempMedPorCertifAct = Renrerix.Utils.MathExt.Round(MedidasPorCertificarActual, nodoPresupuesto.DigitosCantidad, Renrerix.Utils.MidpointRounding.AwayFromZero);

                    decimal tempPVenta = Renrerix.Utils.MathExt.Round(nodoPresupuesto.PrecioVenta, nodoPresupuesto.DigitosPVenta, Renrerix.Utils.MidpointRounding.AwayFromZero);

                    decimal tempTotalOrigen = 0;

                    switch (nodoPresupuesto.TipoNodo)
                    {
                        case TipoNodoPres.Capitulo:
                            {
                                tempTotalOrigen = totalCostoCapActual;
                                break;
                            }
                        case TipoNodoPres.Descompuesto:
                            {
                                tempTotalOrigen = Renrerix.Utils.MathExt.Round(tempMedPorCertifAct * tempPVenta, nodoPresupuesto.DigitosTotalVenta, Renrerix.Utils.MidpointRounding.AwayFromZero);
                                break;
                            }
                    }

                    return tempTotalOrigen;
                }

                // With adjustment, this period's quantity is valued at the current cost price.
                // This matches the second term of the adjusted amount to date, so that previous
                // plus current equals the amount to date before rounding differences.
                decimal tempMedPorCertifAct2 = Renrerix.Utils.MathExt.Round(MedidasPorCertificarActual, nodoPresupuesto.DigitosCantidad, Renrerix.Utils.MidpointRounding.AwayFromZero);

                decimal tempPCost2 = Renrerix.Utils.MathExt.Round(PrecioMedidasCertificadasActual, nodoPresupuesto.DigitosPCosto, Renrerix.Utils.MidpointRounding.AwayFromZero);

                decimal tempTotalOrigen2 = 0;

                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        {
                            tempTotalOrigen2 = totalCostoCapActual;
                            break;
                        }
                    case TipoNodoPres.Descompuesto:
                        {
                            tempTotalOrigen2 = Renrerix.Utils.MathExt.Round(tempMedPorCertifAct2 * tempPCost2, nodoPresupuesto.DigitosTotalCosto, Renrerix.Utils.MidpointRounding.AwayFromZero);

                            break;
                        }
                }

                return tempTotalOrigen2;
            }

            set
            {
                // Stores the current total for chapter nodes only.
                switch (nodoPresupuesto.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        {
                            totalCostoCapActual = value;

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Identifying fields of the certification: project, estimate, date and code. They are
        /// plain storage and take no part in any calculation.
        /// </summary>
        [DataMember(Name = "ProjectId", Order = 60)]
        public string Obra
        {
            get { return sObra; }
            set { sObra = value; }
        }

        [DataMember(Name = "EstimateId", Order = 70)]
        public string Presupuesto
        {
            get { return sPresupuesto; }
            set { sPresupuesto = value; }
        }

        [DataMember(Name = "Date", Order = 80)]
        public DateTime Fecha
        {
            get { return fecha; }
            set { fecha = value; }
        }

        [DataMember(Name = "CertificationId", Order = 50)]
        public int CodigoCertificacion
        {
            get { return codCert; }
            set { codCert = value; }
        }

        /// <summary>
        /// Replaces the node that every derived property reads from. The cached percentage and
        /// certified quantity are not reset here.
        /// </summary>
        [DataMember]
        public NodoPresupuesto ElementoPresupuesto
        {
            get { return nodoPresupuesto; }
            set { nodoPresupuesto = value; }
        }

        /// <summary>
        /// Replaces the measurement. It may be set to null, and the quantity getters then return 0.
        /// </summary>
        [DataMember(Name = "CertificationObj", Order = 220)]
        public MedicionCertificacion ElementoMedicionCertificacion
        {
            get { return medicionCertificacion; }
            set { medicionCertificacion = value; }
        }

        /// <summary>
        /// Switching this flag changes how all three amounts are computed on the next read.
        /// </summary>
        [DataMember(Name = "ExistsAdjustmentPrice", Order = 230)]
        public bool HayAjustePrecio
        {
            get { return hayAjusteDePrecio; }
            set { hayAjusteDePrecio = value; }
        }

        #endregion

        #region Métodos obligatorios

        /// <summary>
        /// Two instances count as equal when their hash codes match, and the hash depends on the
        /// node and the measurement only.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is NodoMedicionCertificacion && this.GetHashCode() == obj.GetHashCode();
        }

        public override int GetHashCode()
        {
            // Sums the measurement hash, or int.MaxValue when there is no measurement, with the
            // node hash. In C#'s default unchecked context the sum wraps instead of throwing.
            return (medicionCertificacion != null ? medicionCertificacion.GetHashCode() : int.MaxValue) + nodoPresupuesto.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Copies from another instance of this type. The cast throws if a different BusinessObject
        /// is passed. Only the node and the measurement are copied; the identifying fields, the
        /// prices, the adjustment flag and the chapter totals keep their current values.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NodoMedicionCertificacion actNodoMedicionCertificacion = (NodoMedicionCertificacion)objBO;

            // A fresh node of the source's type is created for chapters and decomposed items. For
            // any other type the existing node is kept and copied into.
            switch (actNodoMedicionCertificacion.ElementoPresupuesto.TipoNodo)
            {
                case TipoNodoPres.Capitulo:
                    {
                        this.ElementoPresupuesto = new NodoPresupuesto(TipoNodoPres.Capitulo);

                        break;
                    }
                case TipoNodoPres.Descompuesto:
                    {
                        this.ElementoPresupuesto = new NodoPresupuesto(TipoNodoPres.Descompuesto);

                        break;
                    }
            }
            this.ElementoPresupuesto.Copy(actNodoMedicionCertificacion.ElementoPresupuesto);

            // A new measurement is created only when the source has one. Otherwise the current
            // measurement is left in place.
            if (actNodoMedicionCertificacion.medicionCertificacion != null)
            {
                this.ElementoMedicionCertificacion = new MedicionCertificacion();

                this.ElementoMedicionCertificacion.Copy(actNodoMedicionCertificacion.ElementoMedicionCertificacion);
            }
        }
    }
}
