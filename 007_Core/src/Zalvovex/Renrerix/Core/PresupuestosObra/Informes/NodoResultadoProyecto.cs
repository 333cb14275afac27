/*
 * Holds one flat result row for a project report, joining project data (company, budget figures)
 * with one movement line's data (dates, quantities, prices, tax, exchange rate, chapter, work
 * unit, contract and item classification). The parameterless constructor fills every field with
 * neutral defaults, while the full constructor takes one argument per field in declaration order;
 * both write the fields directly. Each serialized property setter changes the field only when the
 * new value differs, then sets IsKeyChanged and reports the property name to
 * ChangePersistenceState. Clone and Copy rely on the base BusinessObject machinery, with Copy
 * writing every backing field directly.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Informes
{
    /// <summary>
    /// With DataContract, only members marked DataMember are serialized, so the five Img* display
    /// properties never travel with the object. When a DataContractSerializer reads an instance,
    /// neither constructor runs. The defaults from the parameterless constructor (empty strings,
    /// true for movimientoFacturado, the DateUtil sentinel dates) therefore do not apply to members
    /// missing from the payload. Members that are present are written through their setters, so any
    /// value that differs from the field's zero default takes the change-tracking branch.
    /// </summary>
    [DataContract]
    public class NodoResultadoProyecto : BusinessObject
    {
        #region Private attributes

        /// <summary>
        /// Backing fields for every DataMember property. A new field has to be added in five places
        /// to stay consistent: here, the parameterless constructor, the full constructor's
        /// parameter list and body, a tracked property, and Copy. Leaving out Copy makes
        /// Clone-style copies silently keep the target's old value.
        /// </summary>
        private string proyectoId;
        private string proyectoCodigo;
        private string proyectoNombre;
        private string proyectoEmpresaId;
        private string proyectoEmpresaCodigo;
        private string proyectoEmpresaNombre;
        private string proyectoEmpresaCodigoMB;
        private string proyectoEmpresaNombreMB;
        /// <summary>
        /// Both budget figures are stored as strings, not decimals, unlike the movement amounts.
        /// The setters therefore compare them as text: "1.0" and "1.00" count as different values
        /// and trigger change tracking, and no numeric parsing or validation is done here.
        /// </summary>
        private string proyectoPresupuestoCosto;
        private string proyectoPresupuestoVenta;
        /// <summary>
        /// Each field prefixed movimiento describes the single movement line this row was built
        /// from. Each field prefixed proyecto repeats the owning project's data on every row of
        /// that project.
        /// </summary>
        private string movimientoNaturaleza;
        /// <summary>
        /// Starts false in the parameterless constructor. As a bool it has only two states, so
        /// "unknown" cannot be told apart from false.
        /// </summary>
        private bool movimientoEsAlmacenProyecto;
        private string movimientoTransaccionTipo;
        /// <summary>
        /// Unlike the other flags, this one defaults to true in the parameterless constructor. A
        /// row built that way counts as invoiced until a caller sets it to false.
        /// </summary>
        private bool movimientoFacturado;
        private string movimientoEmpresaId;
        private string movimientoEmpresaCodigo;
        private string movimientoEmpresaNombre;
        private string movimientoEmpresaCodigoMB;
        private string movimientoEmpresaNombreMB;
        /// <summary>
        /// Defaults to DateUtil.NullValueGenexus rather than DateTime.MinValue. Code that checks
        /// for "no date" must compare against that same sentinel.
        /// </summary>
        private DateTime movimientoFecha;
        private string movimientoNumero;
        private int movimientoNumeroLinea;
        private string movimientoConcepto;
        private string movimientoOrigenDestinoTipo;
        private string movimientoOrigenDestinoId;
        private string movimientoOrigenDestinoCodigo;
        private string movimientoOrigenDestinoNombre;
        private string movimientoUnidadDeMedida;
        /// <summary>
        /// The amount fields below are independent stored values. Nothing in this class derives one
        /// from another. For example, with cantidad 2 and precio 10, changing the quantity to 3
        /// leaves both base imponible fields at whatever was stored before; the caller has to set
        /// them itself.
        /// </summary>
        private decimal movimientoCantidad;
        private string movimientoCodigoMO;
        private string movimientoNombreMO;
        /// <summary>
        /// The MO and MB price, base and total fields come in parallel pairs. This class performs
        /// no conversion between a pair's two members.
        /// </summary>
        private decimal movimientoPrecioMO;
        /// <summary>
        /// No range check is applied. Negative values or values above 100 are stored as given, and
        /// the discount is not applied to any base or total here.
        /// </summary>
        private decimal movimientoPorcentajeDescuento;
        private decimal movimientoBaseImponibleMO;
        private decimal movimientoPrecioMB;
        private decimal movimientoBaseImponibleMB;
        private string movimientoTipoIVACodigo;
        private string movimientoTipoIVANombre;
        /// <summary>
        /// The tax percentage is only stored. Neither tax total below is computed from it inside
        /// this class.
        /// </summary>
        private decimal movimientoTipoIVAPorcentaje;
        private decimal movimientoTotalImpuestoMO;
        private decimal movimientoTotalConImpuestoMO;
        private decimal movimientoTotalImpuestoMB;
        private decimal movimientoTotalConImpuestoMB;
        /// <summary>
        /// Defaults to 0, and the class never uses it in arithmetic, so no division by zero can
        /// arise here. Any code that converts amounts with this rate must handle the 0 default
        /// itself.
        /// </summary>
        private decimal movimientoTipoDeCambio;
        /// <summary>
        /// Uses the same DateUtil sentinel as movimientoFecha when no rate date is known.
        /// </summary>
        private DateTime movimientoTipoCambioFecha;
        private string movimientoCapituloCodigo;
        private string movimientoCapituloNombre;
        private string movimientoUnidadObraCodigo;
        private string movimientoUnidadObraNombre;
        /// <summary>
        /// Held as an int with 0 as its default, so a row with no contract cannot be distinguished
        /// from contract code 0.
        /// </summary>
        private int movimientoContratoCodigo;
        private string movimientoUnitarioCodigo;
        private string movimientoUnitarioNombre;
        private string movimientoUnitarioTipo;
        private string movimientoFamiliaArticulo;
        private string movimientoSubFamiliaArticulo;

        #endregion Private attributes
        #region Default constructor

        /// <summary>
        /// Gives every field a non-null, neutral value. It writes the fields directly, so neither
        /// IsKeyChanged nor ChangePersistenceState is touched by construction.
        /// </summary>
        public NodoResultadoProyecto()
        {
            

            // Strings start as string.Empty rather than null, so getters never return null on a
            // freshly built row. Assigning null later through a setter counts as a change, because
            // null != "" under C# string equality.
            proyectoId = string.Empty;
            proyectoCodigo = string.Empty;
            proyectoNombre = string.Empty;
            proyectoEmpresaId = string.Empty;
            proyectoEmpresaCodigo = string.Empty;
            proyectoEmpresaNombre = string.Empty;
            proyectoEmpresaCodigoMB = string.Empty;
            proyectoEmpresaNombreMB = string.Empty;
            proyectoPresupuestoCosto = string.Empty;
            proyectoPresupuestoVenta = string.Empty;
            movimientoNaturaleza = string.Empty;
            movimientoEsAlmacenProyecto = false;
            movimientoTransaccionTipo = string.Empty;
            // Deliberately different from movimientoEsAlmacenProyecto above: this flag starts
            // true.
            movimientoFacturado = true;
            movimientoEmpresaId = string.Empty;
            movimientoEmpresaCodigo = string.Empty;
            movimientoEmpresaNombre = string.Empty;
            movimientoEmpresaCodigoMB = string.Empty;
            movimientoEmpresaNombreMB = string.Empty;
            // The sentinel comes from DateUtil, so every place that tests for an unset date must
            // use DateUtil.NullValueGenexus and not default(DateTime).
            movimientoFecha = DateUtil.NullValueGenexus;
            movimientoNumero = string.Empty;
            movimientoNumeroLinea = 0;
            movimientoConcepto = string.Empty;
            movimientoOrigenDestinoTipo = string.Empty;
            movimientoOrigenDestinoId = string.Empty;
            movimientoOrigenDestinoCodigo = string.Empty;
            movimientoOrigenDestinoNombre = string.Empty;
            movimientoUnidadDeMedida = string.Empty;
            // Numeric fields start at 0, which the setters treat as an ordinary value. Setting 0
            // on a fresh row does not register a change.
            movimientoCantidad = 0;
            movimientoCodigoMO = string.Empty;
            movimientoNombreMO = string.Empty;
            movimientoPrecioMO = 0;
            movimientoPorcentajeDescuento = 0;
            movimientoBaseImponibleMO = 0;
            movimientoPrecioMB = 0;
            movimientoBaseImponibleMB = 0;
            movimientoTipoIVACodigo = string.Empty;
            movimientoTipoIVANombre = string.Empty;
            movimientoTipoIVAPorcentaje = 0;
            movimientoTotalImpuestoMO = 0;
            movimientoTotalConImpuestoMO = 0;
            movimientoTotalImpuestoMB = 0;
            movimientoTotalConImpuestoMB = 0;
            movimientoTipoDeCambio = 0;
            // Same sentinel as the movement date, so both dates read as unset together on a
            // default row.
            movimientoTipoCambioFecha = DateUtil.NullValueGenexus;
            movimientoCapituloCodigo = string.Empty;
            movimientoCapituloNombre = string.Empty;
            movimientoUnidadObraCodigo = string.Empty;
            movimientoUnidadObraNombre = string.Empty;
            movimientoContratoCodigo = 0;
            movimientoUnitarioCodigo = string.Empty;
            movimientoUnitarioNombre = string.Empty;
            movimientoUnitarioTipo = string.Empty;
            movimientoFamiliaArticulo = string.Empty;
            movimientoSubFamiliaArticulo = string.Empty;
        }
        #endregion Default constructor
        #region Full constructor
        /// <summary>
        /// Takes 55 arguments, one per field and in declaration order. Long runs of adjacent string
        /// parameters mean swapped arguments compile without error, so named arguments are the
        /// practical way to call it. Nulls are stored as passed; the empty-string defaults are not
        /// applied.
        /// </summary>
        public NodoResultadoProyecto(string proyectoId, string proyectoCodigo, string proyectoNombre, string proyectoEmpresaId, string proyectoEmpresaCodigo, string proyectoEmpresaNombre, string proyectoEmpresaCodigoMB, string proyectoEmpresaNombreMB, string proyectoPresupuestoCosto, string proyectoPresupuestoVenta, string movimientoNaturaleza, bool movimientoEsAlmacenProyecto, string movimientoTransaccionTipo, bool movimientoFacturado, string movimientoEmpresaId, string movimientoEmpresaCodigo, string movimientoEmpresaNombre, string movimientoEmpresaCodigoMB, string movimientoEmpresaNombreMB, DateTime movimientoFecha, string movimientoNumero, int movimientoNumeroLinea, string movimientoConcepto, string movimientoOrigenDestinoTipo, string movimientoOrigenDestinoId, string movimientoOrigenDestinoCodigo, string movimientoOrigenDestinoNombre, string movimientoUnidadDeMedida, decimal movimientoCantidad, string movimientoCodigoMO, string movimientoNombreMO, decimal movimientoPrecioMO, decimal movimientoPorcentajeDescuento, decimal movimientoBaseImponibleMO, decimal movimientoPrecioMB, decimal movimientoBaseImponibleMB, string movimientoTipoIVACodigo, string movimientoTipoIVANombre, decimal movimientoTipoIVAPorcentaje, decimal movimientoTotalImpuestoMO, decimal movimientoTotalConImpuestoMO, decimal movimientoTotalImpuestoMB, decimal movimientoTotalConImpuestoMB, decimal movimientoTipoDeCambio, DateTime movimientoTipoCambioFecha, string movimientoCapituloCodigo, string movimientoCapituloNombre, string movimientoUnidadObraCodigo, string movimientoUnidadObraNombre, int movimientoContratoCodigo, string movimientoUnitarioCodigo, string movimientoUnitarioNombre, string movimientoUnitarioTipo, string movimientoFamiliaArticulo, string movimientoSubFamiliaArticulo)
        {
            // The this. prefix is required because each parameter has the same name as its field.
            // Without it, the statement would assign the parameter to itself and leave the field
            // at null, false or 0.
            this.proyectoId = proyectoId;
            this.proyectoCodigo = proyectoCodigo;
            this.proyectoNombre = proyectoNombre;
            this.proyectoEmpresaId = proyectoEmpresaId;
            this.proyectoEmpresaCodigo = proyectoEmpresaCodigo;
            this.proyectoEmpresaNombre = proyectoEmpresaNombre;
            this.proyectoEmpresaCodigoMB = proyectoEmpresaCodigoMB;
            this.proyectoEmpresaNombreMB = proyectoEmpresaNombreMB;
            this.proyectoPresupuestoCosto = proyectoPresupuestoCosto;
            this.proyectoPresupuestoVenta = proyectoPresupuestoVenta;
            this.movimientoNaturaleza = movimientoNaturaleza;
            this.movimientoEsAlmacenProyecto = movimientoEsAlmacenProyecto;
            this.movimientoTransaccionTipo = movimientoTransaccionTipo;
            this.movimientoFacturado = movimientoFacturado;
            this.movimientoEmpresaId = movimientoEmpresaId;
            this.movimientoEmpresaCodigo = movimientoEmpresaCodigo;
            this.movimientoEmpresaNombre = movimientoEmpresaNombre;
            this.movimientoEmpresaCodigoMB = movimientoEmpresaCodigoMB;
            this.movimientoEmpresaNombreMB = movimientoEmpresaNombreMB;
            this.movimientoFecha = movimientoFecha;
            this.movimientoNumero = movimientoNumero;
            this.movimientoNumeroLinea = movimientoNumeroLinea;
            this.movimientoConcepto = movimientoConcepto;
            this.movimientoOrigenDestinoTipo = movimientoOrigenDestinoTipo;
            this.movimientoOrigenDestinoId = movimientoOrigenDestinoId;
            this.movimientoOrigenDestinoCodigo = movimientoOrigenDestinoCodigo;
            this.movimientoOrigenDestinoNombre = movimientoOrigenDestinoNombre;
            this.movimientoUnidadDeMedida = movimientoUnidadDeMedida;
            this.movimientoCantidad = movimientoCantidad;
            this.movimientoCodigoMO = movimientoCodigoMO;
            this.movimientoNombreMO = movimientoNombreMO;
            this.movimientoPrecioMO = movimientoPrecioMO;
            this.movimientoPorcentajeDescuento = movimientoPorcentajeDescuento;
            this.movimientoBaseImponibleMO = movimientoBaseImponibleMO;
            this.movimientoPrecioMB = movimientoPrecioMB;
            this.movimientoBaseImponibleMB = movimientoBaseImponibleMB;
            this.movimientoTipoIVACodigo = movimientoTipoIVACodigo;
            this.movimientoTipoIVANombre = movimientoTipoIVANombre;
            this.movimientoTipoIVAPorcentaje = movimientoTipoIVAPorcentaje;
            this.movimientoTotalImpuestoMO = movimientoTotalImpuestoMO;
            this.movimientoTotalConImpuestoMO = movimientoTotalConImpuestoMO;
            this.movimientoTotalImpuestoMB = movimientoTotalImpuestoMB;
            this.movimientoTotalConImpuestoMB = movimientoTotalConImpuestoMB;
            this.movimientoTipoDeCambio = movimientoTipoDeCambio;
            this.movimientoTipoCambioFecha = movimientoTipoCambioFecha;
            this.movimientoCapituloCodigo = movimientoCapituloCodigo;
            this.movimientoCapituloNombre = movimientoCapituloNombre;
            this.movimientoUnidadObraCodigo = movimientoUnidadObraCodigo;
            this.movimientoUnidadObraNombre = movimientoUnidadObraNombre;
            this.movimientoContratoCodigo = movimientoContratoCodigo;
            this.movimientoUnitarioCodigo = movimientoUnitarioCodigo;
            this.movimientoUnitarioNombre = movimientoUnitarioNombre;
            this.movimientoUnitarioTipo = movimientoUnitarioTipo;
            this.movimientoFamiliaArticulo = movimientoFamiliaArticulo;
            this.movimientoSubFamiliaArticulo = movimientoSubFamiliaArticulo;

            
        }
        #endregion Full constructor

        


        #region Public attributes

        
        /// <summary>
        /// Every property setter follows this pattern: skip when the value is unchanged, otherwise
        /// store it, raise IsKeyChanged and report the property name to ChangePersistenceState.
        /// Assigning the value a row already holds leaves both the key flag and the persistence
        /// state untouched.
        /// </summary>
        [DataMember]
        public string ProyectoId
        {
            get { return proyectoId; }
            set
            {
                // For strings, != is value equality in C#, so assigning an equal string built
                // elsewhere is a no-op. Null and string.Empty compare as different.
                if (proyectoId != value)
                {
                    this.proyectoId = value;
                    // Every property in this class sets IsKeyChanged, including plain descriptive
                    // ones such as names and amounts. Any real change therefore raises the flag,
                    // not only changes to an identifier.
                    IsKeyChanged = true;
                    // The literal must match the property name exactly. Renaming the property
                    // without updating this string reports the old name to ChangePersistenceState.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoId");
                }
            }
        }

        [DataMember]
        public string ProyectoCodigo
        {
            get { return proyectoCodigo; }
            set
            {
                if (proyectoCodigo != value)
                {
                    this.proyectoCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoCodigo");
                }
            }
        }

        [DataMember]
        public string ProyectoNombre
        {
            get { return proyectoNombre; }
            set
            {
                if (proyectoNombre != value)
                {
                    this.proyectoNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoNombre");
                }
            }
        }

        [DataMember]
        public string ProyectoEmpresaId
        {
            get { return proyectoEmpresaId; }
            set
            {
                if (proyectoEmpresaId != value)
                {
                    this.proyectoEmpresaId = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoEmpresaId");
                }
            }
        }

        [DataMember]
        public string ProyectoEmpresaCodigo
        {
            get { return proyectoEmpresaCodigo; }
            set
            {
                if (proyectoEmpresaCodigo != value)
                {
                    this.proyectoEmpresaCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoEmpresaCodigo");
                }
            }
        }

        [DataMember]
        public string ProyectoEmpresaNombre
        {
            get { return proyectoEmpresaNombre; }
            set
            {
                if (proyectoEmpresaNombre != value)
                {
                    this.proyectoEmpresaNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoEmpresaNombre");
                }
            }
        }

        [DataMember]
        public string ProyectoEmpresaCodigoMB
        {
            get { return proyectoEmpresaCodigoMB; }
            set
            {
                if (proyectoEmpresaCodigoMB != value)
                {
                    this.proyectoEmpresaCodigoMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoEmpresaCodigoMB");
                }
            }
        }

        [DataMember]
        public string ProyectoEmpresaNombreMB
        {
            get { return proyectoEmpresaNombreMB; }
            set
            {
                if (proyectoEmpresaNombreMB != value)
                {
                    this.proyectoEmpresaNombreMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoEmpresaNombreMB");
                }
            }
        }

        /// <summary>
        /// The comparison here is textual. Changing "1000" to "1000.00" is a real change for
        /// tracking purposes, even though both represent the same amount.
        /// </summary>
        [DataMember]
        public string ProyectoPresupuestoCosto
        {
            get { return proyectoPresupuestoCosto; }
            set
            {
                if (proyectoPresupuestoCosto != value)
                {
                    this.proyectoPresupuestoCosto = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoPresupuestoCosto");
                }
            }
        }

        [DataMember]
        public string ProyectoPresupuestoVenta
        {
            get { return proyectoPresupuestoVenta; }
            set
            {
                if (proyectoPresupuestoVenta != value)
                {
                    this.proyectoPresupuestoVenta = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoPresupuestoVenta");
                }
            }
        }

        [DataMember]
        public string MovimientoNaturaleza
        {
            get { return movimientoNaturaleza; }
            set
            {
                if (movimientoNaturaleza != value)
                {
                    this.movimientoNaturaleza = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoNaturaleza");
                }
            }
        }

        /// <summary>
        /// A bool has only two values, so at most one actual transition per assignment can trigger
        /// tracking.
        /// </summary>
        [DataMember]
        public bool MovimientoEsAlmacenProyecto
        {
            get { return movimientoEsAlmacenProyecto; }
            set
            {
                if (movimientoEsAlmacenProyecto != value)
                {
                    this.movimientoEsAlmacenProyecto = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoEsAlmacenProyecto");
                }
            }
        }

        [DataMember]
        public string MovimientoTransaccionTipo
        {
            get { return movimientoTransaccionTipo; }
            set
            {
                if (movimientoTransaccionTipo != value)
                {
                    this.movimientoTransaccionTipo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTransaccionTipo");
                }
            }
        }

        /// <summary>
        /// Because the default is true, assigning true to a freshly constructed row does nothing.
        /// Only false registers a change.
        /// </summary>
        [DataMember]
        public bool MovimientoFacturado
        {
            get { return movimientoFacturado; }
            set
            {
                if (movimientoFacturado != value)
                {
                    this.movimientoFacturado = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoFacturado");
                }
            }
        }

        [DataMember]
        public string MovimientoEmpresaId
        {
            get { return movimientoEmpresaId; }
            set
            {
                if (movimientoEmpresaId != value)
                {
                    this.movimientoEmpresaId = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoEmpresaId");
                }
            }
        }

        [DataMember]
        public string MovimientoEmpresaCodigo
        {
            get { return movimientoEmpresaCodigo; }
            set
            {
                if (movimientoEmpresaCodigo != value)
                {
                    this.movimientoEmpresaCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoEmpresaCodigo");
                }
            }
        }

        [DataMember]
        public string MovimientoEmpresaNombre
        {
            get { return movimientoEmpresaNombre; }
            set
            {
                if (movimientoEmpresaNombre != value)
                {
                    this.movimientoEmpresaNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoEmpresaNombre");
                }
            }
        }

        [DataMember]
        public string MovimientoEmpresaCodigoMB
        {
            get { return movimientoEmpresaCodigoMB; }
            set
            {
                if (movimientoEmpresaCodigoMB != value)
                {
                    this.movimientoEmpresaCodigoMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoEmpresaCodigoMB");
                }
            }
        }

        [DataMember]
        public string MovimientoEmpresaNombreMB
        {
            get { return movimientoEmpresaNombreMB; }
            set
            {
                if (movimientoEmpresaNombreMB != value)
                {
                    this.movimientoEmpresaNombreMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoEmpresaNombreMB");
                }
            }
        }

        /// <summary>
        /// DateTime != compares ticks only and ignores Kind. A value with the same ticks but Utc
        /// instead of Local does not count as a change, so the stored Kind stays as it was.
        /// </summary>
        [DataMember]
        public DateTime MovimientoFecha
        {
            get { return movimientoFecha; }
            set
            {
                if (movimientoFecha != value)
                {
                    this.movimientoFecha = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoFecha");
                }
            }
        }

        [DataMember]
        public string MovimientoNumero
        {
            get { return movimientoNumero; }
            set
            {
                if (movimientoNumero != value)
                {
                    this.movimientoNumero = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoNumero");
                }
            }
        }

        /// <summary>
        /// Line numbers have no range check. 0, the default, and negative values are stored as
        /// given.
        /// </summary>
        [DataMember]
        public int MovimientoNumeroLinea
        {
            get { return movimientoNumeroLinea; }
            set
            {
                if (movimientoNumeroLinea != value)
                {
                    this.movimientoNumeroLinea = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoNumeroLinea");
                }
            }
        }

        [DataMember]
        public string MovimientoConcepto
        {
            get { return movimientoConcepto; }
            set
            {
                if (movimientoConcepto != value)
                {
                    this.movimientoConcepto = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoConcepto");
                }
            }
        }

        [DataMember]
        public string MovimientoOrigenDestinoTipo
        {
            get { return movimientoOrigenDestinoTipo; }
            set
            {
                if (movimientoOrigenDestinoTipo != value)
                {
                    this.movimientoOrigenDestinoTipo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoOrigenDestinoTipo");
                }
            }
        }

        [DataMember]
        public string MovimientoOrigenDestinoId
        {
            get { return movimientoOrigenDestinoId; }
            set
            {
                if (movimientoOrigenDestinoId != value)
                {
                    this.movimientoOrigenDestinoId = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoOrigenDestinoId");
                }
            }
        }

        [DataMember]
        public string MovimientoOrigenDestinoCodigo
        {
            get { return movimientoOrigenDestinoCodigo; }
            set
            {
                if (movimientoOrigenDestinoCodigo != value)
                {
                    this.movimientoOrigenDestinoCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoOrigenDestinoCodigo");
                }
            }
        }

        [DataMember]
        public string MovimientoOrigenDestinoNombre
        {
            get { return movimientoOrigenDestinoNombre; }
            set
            {
                if (movimientoOrigenDestinoNombre != value)
                {
                    this.movimientoOrigenDestinoNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoOrigenDestinoNombre");
                }
            }
        }

        [DataMember]
        public string MovimientoUnidadDeMedida
        {
            get { return movimientoUnidadDeMedida; }
            set
            {
                if (movimientoUnidadDeMedida != value)
                {
                    this.movimientoUnidadDeMedida = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoUnidadDeMedida");
                }
            }
        }

        /// <summary>
        /// Decimal != compares numeric value, not scale. If the field holds 1.0m and 1.00m is
        /// assigned, they are equal, so nothing is stored and the field keeps 1.0m with its
        /// original scale.
        /// </summary>
        [DataMember]
        public decimal MovimientoCantidad
        {
            get { return movimientoCantidad; }
            set
            {
                if (movimientoCantidad != value)
                {
                    this.movimientoCantidad = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoCantidad");
                }
            }
        }

        [DataMember]
        public string MovimientoCodigoMO
        {
            get { return movimientoCodigoMO; }
            set
            {
                if (movimientoCodigoMO != value)
                {
                    this.movimientoCodigoMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoCodigoMO");
                }
            }
        }

        [DataMember]
        public string MovimientoNombreMO
        {
            get { return movimientoNombreMO; }
            set
            {
                if (movimientoNombreMO != value)
                {
                    this.movimientoNombreMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoNombreMO");
                }
            }
        }

        [DataMember]
        public decimal MovimientoPrecioMO
        {
            get { return movimientoPrecioMO; }
            set
            {
                if (movimientoPrecioMO != value)
                {
                    this.movimientoPrecioMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoPrecioMO");
                }
            }
        }

        /// <summary>
        /// No bounds are enforced. A value of 150 or -5 is stored and tracked like any other, and
        /// the change does not alter any base or total field.
        /// </summary>
        [DataMember]
        public decimal MovimientoPorcentajeDescuento
        {
            get { return movimientoPorcentajeDescuento; }
            set
            {
                if (movimientoPorcentajeDescuento != value)
                {
                    this.movimientoPorcentajeDescuento = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoPorcentajeDescuento");
                }
            }
        }

        /// <summary>
        /// This setter does not recalculate from price, quantity or discount. Changing price or
        /// quantity leaves this value untouched unless the caller also updates it.
        /// </summary>
        [DataMember]
        public decimal MovimientoBaseImponibleMO
        {
            get { return movimientoBaseImponibleMO; }
            set
            {
                if (movimientoBaseImponibleMO != value)
                {
                    this.movimientoBaseImponibleMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoBaseImponibleMO");
                }
            }
        }

        [DataMember]
        public decimal MovimientoPrecioMB
        {
            get { return movimientoPrecioMB; }
            set
            {
                if (movimientoPrecioMB != value)
                {
                    this.movimientoPrecioMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoPrecioMB");
                }
            }
        }

        [DataMember]
        public decimal MovimientoBaseImponibleMB
        {
            get { return movimientoBaseImponibleMB; }
            set
            {
                if (movimientoBaseImponibleMB != value)
                {
                    this.movimientoBaseImponibleMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoBaseImponibleMB");
                }
            }
        }

        [DataMember]
        public string MovimientoTipoIVACodigo
        {
            get { return movimientoTipoIVACodigo; }
            set
            {
                if (movimientoTipoIVACodigo != value)
                {
                    this.movimientoTipoIVACodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTipoIVACodigo");
                }
            }
        }

        [DataMember]
        public string MovimientoTipoIVANombre
        {
            get { return movimientoTipoIVANombre; }
            set
            {
                if (movimientoTipoIVANombre != value)
                {
                    this.movimientoTipoIVANombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTipoIVANombre");
                }
            }
        }

        /// <summary>
        /// The percentage is only recorded. Neither tax total nor total with tax is recomputed when
        /// it changes.
        /// </summary>
        [DataMember]
        public decimal MovimientoTipoIVAPorcentaje
        {
            get { return movimientoTipoIVAPorcentaje; }
            set
            {
                if (movimientoTipoIVAPorcentaje != value)
                {
                    this.movimientoTipoIVAPorcentaje = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTipoIVAPorcentaje");
                }
            }
        }

        [DataMember]
        public decimal MovimientoTotalImpuestoMO
        {
            get { return movimientoTotalImpuestoMO; }
            set
            {
                if (movimientoTotalImpuestoMO != value)
                {
                    this.movimientoTotalImpuestoMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTotalImpuestoMO");
                }
            }
        }

        /// <summary>
        /// The total with tax is stored independently. It is not checked against base plus tax, so
        /// callers must keep the pair consistent themselves.
        /// </summary>
        [DataMember]
        public decimal MovimientoTotalConImpuestoMO
        {
            get { return movimientoTotalConImpuestoMO; }
            set
            {
                if (movimientoTotalConImpuestoMO != value)
                {
                    this.movimientoTotalConImpuestoMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTotalConImpuestoMO");
                }
            }
        }

        [DataMember]
        public decimal MovimientoTotalImpuestoMB
        {
            get { return movimientoTotalImpuestoMB; }
            set
            {
                if (movimientoTotalImpuestoMB != value)
                {
                    this.movimientoTotalImpuestoMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTotalImpuestoMB");
                }
            }
        }

        [DataMember]
        public decimal MovimientoTotalConImpuestoMB
        {
            get { return movimientoTotalConImpuestoMB; }
            set
            {
                if (movimientoTotalConImpuestoMB != value)
                {
                    this.movimientoTotalConImpuestoMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTotalConImpuestoMB");
                }
            }
        }

        /// <summary>
        /// The rate is stored as given, including 0 or negative values, and is never applied
        /// between the MO and MB amounts in this class.
        /// </summary>
        [DataMember]
        public decimal MovimientoTipoDeCambio
        {
            get { return movimientoTipoDeCambio; }
            set
            {
                if (movimientoTipoDeCambio != value)
                {
                    this.movimientoTipoDeCambio = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTipoDeCambio");
                }
            }
        }

        /// <summary>
        /// Uses the same tick-only DateTime comparison as MovimientoFecha, so a different Kind
        /// alone does not count as a change.
        /// </summary>
        [DataMember]
        public DateTime MovimientoTipoCambioFecha
        {
            get { return movimientoTipoCambioFecha; }
            set
            {
                if (movimientoTipoCambioFecha != value)
                {
                    this.movimientoTipoCambioFecha = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoTipoCambioFecha");
                }
            }
        }

        [DataMember]
        public string MovimientoCapituloCodigo
        {
            get { return movimientoCapituloCodigo; }
            set
            {
                if (movimientoCapituloCodigo != value)
                {
                    this.movimientoCapituloCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoCapituloCodigo");
                }
            }
        }

        [DataMember]
        public string MovimientoCapituloNombre
        {
            get { return movimientoCapituloNombre; }
            set
            {
                if (movimientoCapituloNombre != value)
                {
                    this.movimientoCapituloNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoCapituloNombre");
                }
            }
        }

        [DataMember]
        public string MovimientoUnidadObraCodigo
        {
            get { return movimientoUnidadObraCodigo; }
            set
            {
                if (movimientoUnidadObraCodigo != value)
                {
                    this.movimientoUnidadObraCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoUnidadObraCodigo");
                }
            }
        }

        [DataMember]
        public string MovimientoUnidadObraNombre
        {
            get { return movimientoUnidadObraNombre; }
            set
            {
                if (movimientoUnidadObraNombre != value)
                {
                    this.movimientoUnidadObraNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoUnidadObraNombre");
                }
            }
        }

        /// <summary>
        /// Like MovimientoNumeroLinea, this is an int with no validation, and 0 doubles as "no
        /// contract".
        /// </summary>
        [DataMember]
        public int MovimientoContratoCodigo
        {
            get { return movimientoContratoCodigo; }
            set
            {
                if (movimientoContratoCodigo != value)
                {
                    this.movimientoContratoCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoContratoCodigo");
                }
            }
        }

        [DataMember]
        public string MovimientoUnitarioCodigo
        {
            get { return movimientoUnitarioCodigo; }
            set
            {
                if (movimientoUnitarioCodigo != value)
                {
                    this.movimientoUnitarioCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoUnitarioCodigo");
                }
            }
        }

        [DataMember]
        public string MovimientoUnitarioNombre
        {
            get { return movimientoUnitarioNombre; }
            set
            {
                if (movimientoUnitarioNombre != value)
                {
                    this.movimientoUnitarioNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoUnitarioNombre");
                }
            }
        }

        [DataMember]
        public string MovimientoUnitarioTipo
        {
            get { return movimientoUnitarioTipo; }
            set
            {
                if (movimientoUnitarioTipo != value)
                {
                    this.movimientoUnitarioTipo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoUnitarioTipo");
                }
            }
        }

        [DataMember]
        public string MovimientoFamiliaArticulo
        {
            get { return movimientoFamiliaArticulo; }
            set
            {
                if (movimientoFamiliaArticulo != value)
                {
                    this.movimientoFamiliaArticulo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoFamiliaArticulo");
                }
            }
        }

        /// <summary>
        /// This is the last tracked property. Anything declared after it in this class is neither
        /// serialized nor change-tracked.
        /// </summary>
        [DataMember]
        public string MovimientoSubFamiliaArticulo
        {
            get { return movimientoSubFamiliaArticulo; }
            set
            {
                if (movimientoSubFamiliaArticulo != value)
                {
                    this.movimientoSubFamiliaArticulo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientoSubFamiliaArticulo");
                }
            }
        }

        /// <summary>
        /// These Img* auto-properties have no DataMember, no change tracking and no constructor
        /// initialization. They are null until set, are left out of serialization, and are not
        /// transferred by Copy.
        /// </summary>
        public string ImgNaturaleza { get; set; }

        
        public string ImgTransaccion { get; set; }

        
        public string ImgEsAlmacen { get; set; }

        
        public string ImgOrigenDestino { get; set; }
        /// <summary>
        /// Follows the same rules as the other Img* properties: not serialized, not tracked, and
        /// not copied by Copy.
        /// </summary>
        public string ImgNaturalezaUnitario { get; set; }

        #endregion

        #region Clone
        /// <summary>
        /// Clone this instance of a BusinessObject.  The clone will be of the same
        /// BusinessObject subtype as the object that was cloned.
        /// </summary>
        /// <returns>BusinessObject clone of the current instance.</returns>
        public new NodoResultadoProyecto Clone()
        {
            // The cast relies on GetClone producing an object of this runtime type. Because this
            // method hides the base Clone with new rather than overriding it, a call through a
            // BusinessObject-typed reference runs the base version instead.
            return (NodoResultadoProyecto)GetClone();
        }

        /// <summary>
        /// Replace this instance's data with data from the given BusinessObject.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // Passing a different BusinessObject subtype throws InvalidCastException here. Passing
            // null succeeds at the cast and then throws NullReferenceException on the first field
            // read below.
            NodoResultadoProyecto c = (NodoResultadoProyecto)objBO;
            // Fields are assigned directly, not through the properties. Copying therefore sets
            // neither IsKeyChanged nor the persistence state, and the five Img* properties keep
            // this instance's own values. Copying an instance onto itself leaves every field
            // unchanged.
            proyectoId = c.proyectoId;
            proyectoCodigo = c.proyectoCodigo;
            proyectoNombre = c.proyectoNombre;
            proyectoEmpresaId = c.proyectoEmpresaId;
            proyectoEmpresaCodigo = c.proyectoEmpresaCodigo;
            proyectoEmpresaNombre = c.proyectoEmpresaNombre;
            proyectoEmpresaCodigoMB = c.proyectoEmpresaCodigoMB;
            proyectoEmpresaNombreMB = c.proyectoEmpresaNombreMB;
            proyectoPresupuestoCosto = c.proyectoPresupuestoCosto;
            proyectoPresupuestoVenta = c.proyectoPresupuestoVenta;
            movimientoNaturaleza = c.movimientoNaturaleza;
            movimientoEsAlmacenProyecto = c.movimientoEsAlmacenProyecto;
            movimientoTransaccionTipo = c.movimientoTransaccionTipo;
            movimientoFacturado = c.movimientoFacturado;
            movimientoEmpresaId = c.movimientoEmpresaId;
            movimientoEmpresaCodigo = c.movimientoEmpresaCodigo;
            movimientoEmpresaNombre = c.movimientoEmpresaNombre;
            movimientoEmpresaCodigoMB = c.movimientoEmpresaCodigoMB;
            movimientoEmpresaNombreMB = c.movimientoEmpresaNombreMB;
            movimientoFecha = c.movimientoFecha;
            movimientoNumero = c.movimientoNumero;
            movimientoNumeroLinea = c.movimientoNumeroLinea;
            movimientoConcepto = c.movimientoConcepto;
            movimientoOrigenDestinoTipo = c.movimientoOrigenDestinoTipo;
            movimientoOrigenDestinoId = c.movimientoOrigenDestinoId;
            movimientoOrigenDestinoCodigo = c.movimientoOrigenDestinoCodigo;
            movimientoOrigenDestinoNombre = c.movimientoOrigenDestinoNombre;
            movimientoUnidadDeMedida = c.movimientoUnidadDeMedida;
            movimientoCantidad = c.movimientoCantidad;
            movimientoCodigoMO = c.movimientoCodigoMO;
            movimientoNombreMO = c.movimientoNombreMO;
            movimientoPrecioMO = c.movimientoPrecioMO;
            movimientoPorcentajeDescuento = c.movimientoPorcentajeDescuento;
            movimientoBaseImponibleMO = c.movimientoBaseImponibleMO;
            movimientoPrecioMB = c.movimientoPrecioMB;
            movimientoBaseImponibleMB = c.movimientoBaseImponibleMB;
            movimientoTipoIVACodigo = c.movimientoTipoIVACodigo;
            movimientoTipoIVANombre = c.movimientoTipoIVANombre;
            movimientoTipoIVAPorcentaje = c.movimientoTipoIVAPorcentaje;
            movimientoTotalImpuestoMO = c.movimientoTotalImpuestoMO;
            movimientoTotalConImpuestoMO = c.movimientoTotalConImpuestoMO;
            movimientoTotalImpuestoMB = c.movimientoTotalImpuestoMB;
            movimientoTotalConImpuestoMB = c.movimientoTotalConImpuestoMB;
            movimientoTipoDeCambio = c.movimientoTipoDeCambio;
            movimientoTipoCambioFecha = c.movimientoTipoCambioFecha;
            movimientoCapituloCodigo = c.movimientoCapituloCodigo;
            movimientoCapituloNombre = c.movimientoCapituloNombre;
            movimientoUnidadObraCodigo = c.movimientoUnidadObraCodigo;
            movimientoUnidadObraNombre = c.movimientoUnidadObraNombre;
            movimientoContratoCodigo = c.movimientoContratoCodigo;
            movimientoUnitarioCodigo = c.movimientoUnitarioCodigo;
            movimientoUnitarioNombre = c.movimientoUnitarioNombre;
            movimientoUnitarioTipo = c.movimientoUnitarioTipo;
            movimientoFamiliaArticulo = c.movimientoFamiliaArticulo;
            // The field list here has to mirror the declarations at the top of the class. A field
            // missing from this list is kept from the target instead of being taken from the
            // source.
            movimientoSubFamiliaArticulo = c.movimientoSubFamiliaArticulo;
        }
        #endregion
    }
}
