/*
 * Holds one transfer of an item quantity between an origin and a destination. Each side can be a
 * company warehouse, a delegation warehouse, a project warehouse, a project line or a worker, and
 * the transfer also carries prices in two currencies, exchange rates and audit data. Tracked
 * properties report a change to ChangePersistenceState only when the new value differs from the
 * stored one, while the readonly_ display properties are plain auto-properties. Origen and Destino
 * classify each side from which fields are filled, and IsOrigenIgualDestino compares their
 * results. Equality and hashing rest on IdTraspaso alone.
 */
using System;
using System.Collections.Generic;

using Zalvovex.Renrerix.Utils;

using EvilAttributes;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Almacenes
{
    /// <summary>
    /// Serialized under the contract name TransferOfMaterial. Shared and origin members take Orders
    /// up to 92, destination members 110 to 192, and the exchange rates, audit fields and the two
    /// estimate properties 280 and above. Members without DataMember are excluded from the
    /// contract: Origen, Destino, IsOrigenIgualDestino, the image properties and FechaToString.
    /// </summary>
    [DataContract(Name = "TransferOfMaterial")]
    public class TraspasoDeMaterial : BusinessObject
    {

        /// <summary>
        /// Origen and Destino return the first five of these strings as the key naming the kind of
        /// allocation point found. IsOrigenIgualDestino compares those keys with plain string
        /// equality.
        /// </summary>
        public const string ASIGNACION_ALMACEN_DE_EMPRESA = "almacen_de_empresa";
        public const string ASIGNACION_ALMACEN_DE_DELEGACION = "almacen_de_delegacion";
        public const string ASIGNACION_ALMACEN_DE_PROYECTO = "almacen_de_proyecto";
        public const string ASIGNACION_PROYECTO = "proyecto";
        public const string ASIGNACION_PERSONAL = "personal";
        public const string ASIGNACION_TODOS = "todos";

        /// <summary>
        /// Display labels paired one to one, in the same order, with the assignment keys above.
        /// </summary>
        public const string ASIGNACION_ALMACEN_DE_EMPRESA_DESC = "Almacén de Empresa";
        public const string ASIGNACION_ALMACEN_DE_DELEGACION_DESC = "Almacén de Delegación";
        public const string ASIGNACION_ALMACEN_DE_PROYECTO_DESC = "Almacén de Proyecto";
        public const string ASIGNACION_PROYECTO_DESC = "Proyecto";
        public const string ASIGNACION_PERSONAL_DESC = "Personal";
        public const string ASIGNACION_TODOS_DESC = "Todos";

        /// <summary>
        /// Codes stored in TipoAsignacionOrigen and TipoAsignacionDestino. Origen and Destino
        /// compare against them with exact, case-sensitive equality and no Trim, so a padded value
        /// such as "OB " matches neither code.
        /// </summary>
        public const string TIPO_ASIGNACION_PROYECTO = "OB";
        public const string TIPO_ASIGNACION_PERSONAL = "GP";

        /// <summary>
        /// Single-letter item filter codes, each paired with the label of the same suffix in the
        /// _DESC group below.
        /// </summary>
        public const string FILTRO_ARTICULOS_ALMACEN = "A";
        public const string FILTRO_ARTICULOS_CENTROCOSTO = "C";
        public const string FILTRO_ARTICULOS_TODOS = "T";

        public const string FILTRO_ARTICULOS_ALMACEN_DESC = "Con stock positivo en el origen";
        public const string FILTRO_ARTICULOS_CENTROCOSTO_DESC = "Con entradas en el origen";
        public const string FILTRO_ARTICULOS_TODOS_DESC = "Todos";

        /// <summary>
        /// Builds an empty transfer: numbers start at 0, strings at String.Empty and dates at
        /// DateUtil's null-date value. With nothing filled, Origen and Destino both fail every case
        /// and return an empty key with a null array.
        /// </summary>
        public TraspasoDeMaterial()
            : base()
        {
            // The persisted values are written straight to their backing fields, so these lines
            // bypass the setters and record no change.
            this.idTraspaso = 0;
            this.idArticulo = 0;
            // Dates start at DateUtil's null-date value, which FechaToString renders as an empty
            // string rather than as a date.
            this.fecha = DateUtil.NullValueGenexus;
            this.cantidad = 0;
            this.almacenEmpresaOrigen = String.Empty;
            this.almacenEmpresaDestino = String.Empty;
            this.almacenDelegacionOrigen = 0;
            this.almacenDelegacionDestino = 0;
            this.almacenProyectoOrigen = String.Empty;
            this.almacenProyectoDestino = String.Empty;
            this.tipoAsignacionOrigen = String.Empty;
            this.tipoAsignacionDestino = String.Empty;
            this.proyectoCodigoOrigen = String.Empty;
            this.proyectoCapituloOrigen = String.Empty;
            this.proyectoUnidadObraOrigen = String.Empty;
            this.proyectoContratoOrigen = 0;
            this.proyectoUnitarioOrigen = String.Empty;
            this.proyectoCodigoDestino = String.Empty;
            this.proyectoCapituloDestino = String.Empty;
            this.proyectoUnidadObraDestino = String.Empty;
            this.proyectoContratoDestino = 0;
            this.proyectoUnitarioDestino = String.Empty;
            this.trabajadorOrigen = 0;
            this.trabajadorDestino = 0;
            this.precioOrigenMO = 0;
            this.monedaOrigenMO = String.Empty;
            this.precioOrigenMB = 0;
            this.monedaOrigenMB = String.Empty;
            this.tipoCambioOrigen = 0;
            this.fechaTipoCambioOrigen = DateUtil.NullValueGenexus;            
            this.precioDestinoMO = 0;
            this.monedaDestinoMO = String.Empty;
            this.precioDestinoMB = 0;
            this.monedaDestinoMB = String.Empty;
            this.tipoCambioDestino = 0;
            this.fechaTipoCambioDestino = DateUtil.NullValueGenexus;         
            this.usuarioAlta = String.Empty;
            this.fechaAlta = DateUtil.NullValueGenexus;
            this.usuarioCambio = String.Empty;
            this.fechaCambio = DateUtil.NullValueGenexus;       
            // From here on the assignments go through the public properties. CodigoArticulo and
            // NombreArticulo have tracking setters whose fields start as null, so assigning
            // String.Empty differs and reaches ChangePersistenceState during construction. The
            // auto-properties simply store the value.
            this.CodigoArticulo = String.Empty;
            this.NombreArticulo = String.Empty;
            this.ArticuloDescripcionConId = String.Empty;
            this.ArticuloDescripcionConCodigo = String.Empty;          
            this.ProyectoOrigenCodigo = String.Empty;
            this.ProyectoOrigenNombre = String.Empty;
            this.ProyectoOrigenNombreConId = String.Empty;
            this.ProyectoOrigenNombreConCodigo = String.Empty;
            // ProyectoOrigenPresupuesto writes the proyectoPresupuestoOrigen field, which also
            // backs ProyectoPresupuestoOrigen, so this line sets both properties to String.Empty
            // and goes through a tracking setter.
            this.ProyectoOrigenPresupuesto = String.Empty;
            this.CapituloOrigenNombre = String.Empty;
            this.CapituloOrigenNombreConId = String.Empty;
            this.UnidadObraOrigenNombre = String.Empty;
            this.UnidadObraOrigenNombreConId = String.Empty;
            this.UnitarioOrigenNombre = String.Empty;
            this.UnitarioOrigenNombreConId = String.Empty;
            this.AlmacenProyectoOrigenCodigo = String.Empty;
            this.AlmacenProyectoOrigenNombre = String.Empty;
            this.AlmacenProyectoOrigenNombreConId = String.Empty;
            this.AlmacenProyectoOrigenNombreConCodigo = String.Empty;
            this.AlmacenEmpresaOrigenCodigo = String.Empty;
            this.AlmacenEmpresaOrigenDescripcion = String.Empty;
            this.AlmacenEmpresaOrigenDescripcionConId = String.Empty;
            this.AlmacenEmpresaOrigenDescripcionConCodigo = String.Empty;
            this.AlmacenDelegacionEmpresaOrigenDescripcion = String.Empty;
            this.AlmacenDelegacionEmpresaOrigenDescripcionConId = String.Empty;
            this.TrabajadorGPOrigenCodigo = String.Empty;
            this.TrabajadorGPOrigenNombre = String.Empty;
            this.TrabajadorGPOrigenNombreConId = String.Empty;
            this.TrabajadorGPOrigenNombreConCodigo = String.Empty;
            // OrigenDesc's setter raises OnPropertyChanged("OrigenDesc") on every assignment,
            // including this one; the same holds for DestinoDesc below.
            this.OrigenDesc = String.Empty;
            this.MonedaOrigenMODescripcion = String.Empty;
            this.MonedaOrigenMODescripcionConId = String.Empty;
            this.MonedaOrigenMBDescripcion = String.Empty;
            this.MonedaOrigenMBDescripcionConId = String.Empty;            
            this.ProyectoDestinoCodigo = String.Empty;
            this.ProyectoDestinoNombre = String.Empty;
            this.ProyectoDestinoNombreConId = String.Empty;
            this.ProyectoDestinoNombreConCodigo = String.Empty;
            this.ProyectoDestinoPresupuesto = String.Empty;
            this.CapituloDestinoNombre = String.Empty;
            this.CapituloDestinoNombreConId = String.Empty;
            this.UnidadObraDestinoNombre = String.Empty;
            this.UnidadObraDestinoNombreConId = String.Empty;
            this.UnitarioDestinoNombre = String.Empty;
            this.UnitarioDestinoNombreConId = String.Empty;
            this.AlmacenProyectoDestinoCodigo = String.Empty;
            this.AlmacenProyectoDestinoNombre = String.Empty;
            this.AlmacenProyectoDestinoNombreConId = String.Empty;
            this.AlmacenProyectoDestinoNombreConCodigo = String.Empty;
            this.AlmacenEmpresaDestinoCodigo = String.Empty;
            this.AlmacenEmpresaDestinoDescripcion = String.Empty;
            this.AlmacenEmpresaDestinoDescripcionConId = String.Empty;
            this.AlmacenEmpresaDestinoDescripcionConCodigo = String.Empty;
            this.AlmacenDelegacionEmpresaDestinoDescripcion = String.Empty;
            this.AlmacenDelegacionEmpresaDestinoDescripcionConId = String.Empty;
            this.TrabajadorGPDestinoCodigo = String.Empty;
            this.TrabajadorGPDestinoNombre = String.Empty;
            this.TrabajadorGPDestinoNombreConId = String.Empty;
            this.TrabajadorGPDestinoNombreConCodigo = String.Empty;
            this.DestinoDesc = String.Empty;           
            this.MonedaDestinoMODescripcion = String.Empty;     
            this.MonedaDestinoMODescripcionConId = String.Empty;
            this.MonedaDestinoMBDescripcion = String.Empty;
            this.MonedaDestinoMBDescripcionConId = String.Empty;
        }


        /// <summary>
        /// Rebuilds a transfer from its persisted values, in the order the parameters list them.
        /// The readonly_ display properties, UmCodArticulo, the estimate fields and the image
        /// properties are not parameters, so they keep their default of null. Strings are stored
        /// exactly as given, without Trim or validation. Origen and Destino cope with null strings
        /// through their null checks.
        /// </summary>
        public TraspasoDeMaterial(long idTraspaso, long idArticulo, DateTime fecha, decimal cantidad,
                                  string almacenEmpresaOrigen, string almacenEmpresaDestino,
                                  int almacenDelegacionOrigen, int almacenDelegacionDestino,
                                  string almacenProyectoOrigen, string almacenProyectoDestino,
                                  string tipoAsignacionOrigen, string tipoAsignacionDestino,
                                  string proyectoCodigoOrigen, string proyectoCapituloOrigen,
                                  string proyectoUnidadObraOrigen, int proyectoContratoOrigen, string proyectoUnitarioOrigen,
                                  string proyectoCodigoDestino, string proyectoCapituloDestino,
                                  string proyectoUnidadObraDestino, int proyectoContratoDestino, string proyectoUnitarioDestino,
                                  int trabajadorOrigen, int trabajadorDestino,
                                  decimal precioOrigenMO, string monedaOrigenMO,
                                  decimal precioOrigenMB, string monedaOrigenMB,
                                  decimal tipoCambioOrigen, DateTime fechaTipoCambioOrigen,
                                  decimal precioDestinoMO, string monedaDestinoMO,
                                  decimal precioDestinoMB, string monedaDestinoMB,
                                  decimal tipoCambioDestino, DateTime fechaTipoCambioDestino,                                  
                                  string usuarioAlta, DateTime fechaAlta, string usuarioCambio, DateTime fechaCambio)
        {
            // Fields, not properties, are assigned, so building an object this way neither calls
            // ChangePersistenceState nor sets IsKeyChanged.
            this.idTraspaso = idTraspaso;
            this.idArticulo = idArticulo;
            this.fecha = fecha;
            this.cantidad = cantidad;
            this.almacenEmpresaOrigen = almacenEmpresaOrigen;
            this.almacenEmpresaDestino = almacenEmpresaDestino;
            this.almacenDelegacionOrigen = almacenDelegacionOrigen;
            this.almacenDelegacionDestino = almacenDelegacionDestino;
            this.almacenProyectoOrigen = almacenProyectoOrigen;
            this.almacenProyectoDestino = almacenProyectoDestino;
            this.tipoAsignacionOrigen = tipoAsignacionOrigen;
            this.tipoAsignacionDestino = tipoAsignacionDestino;
            this.proyectoCodigoOrigen = proyectoCodigoOrigen;
            this.proyectoCapituloOrigen = proyectoCapituloOrigen;
            this.proyectoUnidadObraOrigen = proyectoUnidadObraOrigen;
            this.proyectoContratoOrigen = proyectoContratoOrigen;
            this.proyectoUnitarioOrigen = proyectoUnitarioOrigen;
            this.proyectoCodigoDestino = proyectoCodigoDestino;
            this.proyectoCapituloDestino = proyectoCapituloDestino;
            this.proyectoUnidadObraDestino = proyectoUnidadObraDestino;
            this.proyectoContratoDestino = proyectoContratoDestino;
            this.proyectoUnitarioDestino = proyectoUnitarioDestino;
            this.trabajadorOrigen = trabajadorOrigen;
            this.trabajadorDestino = trabajadorDestino;
            this.precioOrigenMO = precioOrigenMO;
            this.monedaOrigenMO = monedaOrigenMO;
            this.precioOrigenMB = precioOrigenMB;
            this.monedaOrigenMB = monedaOrigenMB;
            this.tipoCambioOrigen = tipoCambioOrigen;
            this.fechaTipoCambioOrigen = fechaTipoCambioOrigen;
            this.precioDestinoMO = precioDestinoMO;
            this.monedaDestinoMO = monedaDestinoMO;
            this.precioDestinoMB = precioDestinoMB;
            this.monedaDestinoMB = monedaDestinoMB;
            this.tipoCambioDestino = tipoCambioDestino;
            this.fechaTipoCambioDestino = fechaTipoCambioDestino;
            // Audit user and dates are taken from the caller; this constructor does not stamp any
            // current user or time.
            this.usuarioAlta = usuarioAlta;
            this.fechaAlta = fechaAlta;
            this.usuarioCambio = usuarioCambio;
            this.fechaCambio = fechaCambio;
        }


        /// <summary>
        /// Identity of the transfer. Equals and GetHashCode use only this value, and changing it
        /// through IdTraspaso sets IsKeyChanged as well as reporting the modification.
        /// </summary>
        private long idTraspaso;        
        
        // IDTRASPASO NUMERO(10,0)                
        [ValidateRequired("El identificador del traspaso es obligatorio")]
        [ValidateMaxLength(10, "El identificador del traspaso no debe tener más de 10 dígitos")]
        [DataMember(Name = "id", Order = 1)]
        public long IdTraspaso
        {
            get
            {
                return this.idTraspaso;
            }
            set
            {
                // Assigning the value already held does nothing, so writing the same id again
                // neither flags the key nor reports a change; every tracked setter in the class
                // follows this pattern.
                if (this.idTraspaso != value)
                {
                    this.idTraspaso = value;
                    // Within this class IsKeyChanged is set only here, so it marks a change of
                    // identity, kept apart from edits to ordinary fields.
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTraspaso");
                }
            }
        }


        /// <summary>
        /// Date of the transfer; FechaToString is derived from it.
        /// </summary>
        private DateTime fecha;

        // FECHA DATE
        [DataMember(Name = "date", Order = 2)]
        public DateTime Fecha
        {
            get
            {
                return this.fecha;
            }
            set
            {
                if (this.fecha != value)
                {
                    this.fecha = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                    // FechaToString has no field or setter of its own, so this notification is the
                    // only signal that its text changed; without it, listeners would keep showing
                    // the old formatted date.
                    OnPropertyChanged("FechaToString");
                }
            }
        }

        /// <summary>
        /// Item being moved, limited by its attribute to ten digits. The item code, name, unit and
        /// the ConId/ConCodigo texts below are held separately and are not derived from this id
        /// inside the class.
        /// </summary>
        private long idArticulo;

        // IDARTICULO NUMERO(10,0)        
        [ValidateMaxLength(10, "El identificador del artículo no debe tener más de 10 dígitos")]
        [DataMember(Name = "ItemId", Order = 3)]
        public long IdArticulo
        {
            get
            {
                return this.idArticulo;
            }
            set
            {
                if (this.idArticulo != value)
                {
                    this.idArticulo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo");
                }
            }
        }

        /// <summary>
        /// Unlike most display members, the item code has a tracking setter, so filling it in
        /// counts as a modification.
        /// </summary>
        private string codigoArticulo;

        [DataMember(Name = "readonly_itemCode", Order = 4)]
        public string CodigoArticulo
        {
            get
            {
                return this.codigoArticulo;
            }
            set
            {
                if (this.codigoArticulo != value)
                {
                    this.codigoArticulo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoArticulo");
                }
            }
        }

        private string nombreArticulo;

        //ARTICULO.ARTICULODESCRIPCION   SB
        [DataMember(Name = "readonly_itemDescription", Order = 5)]
        public string NombreArticulo
        {
            get
            {
                return this.nombreArticulo;
            }
            set
            {
                if (this.nombreArticulo != value)
                {
                    this.nombreArticulo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NombreArticulo");
                }
            }
        }

        /// <summary>
        /// Auto-properties such as this have no equality check and never call
        /// ChangePersistenceState, so filling them leaves the persistence state as it was.
        /// </summary>
        [DataMember(Name = "readonly_itemDescriptionAndId", Order = 6)]
        public string ArticuloDescripcionConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_itemDescriptionAndCode", Order = 7)]
        public string ArticuloDescripcionConCodigo
        {
            get;
            set;
        }

        /// <summary>
        /// Unit code of the item. It is copied by Copy, but neither constructor sets it, so it
        /// stays null until assigned.
        /// </summary>
        private string umCodArticulo;

        //COD. UNIDAD DE MEDIDA ARTICULO        
        [DataMember(Name = "readonly_itemUnitOfMeasurement", Order = 8)]
        public string UmCodArticulo
        {
            get
            {
                return this.umCodArticulo;
            }
            set
            {
                if (this.umCodArticulo != value)
                {
                    this.umCodArticulo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UMCodArticulo");
                }
            }
        }


        /// <summary>
        /// Quantity moved. The 11-digit limit is checked through the ValidateMaxLength attribute,
        /// not in the setter, which accepts any decimal, zero and negatives included.
        /// </summary>
        private decimal cantidad;
        // CANTIDAD NUMERO(11,5)        
        [ValidateMaxLength(11, "La cantidad no debe tener más de 11 dígitos")]
        [DataMember(Name = "quantity", Order = 9)]
        public decimal Cantidad
        {
            get
            {
                return this.cantidad;
            }
            set
            {
                if (this.cantidad != value)
                {
                    this.cantidad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Cantidad");
                }
            }
        }


        /// <summary>
        /// Allocation type of the origin. The regex admits an empty value as well as the codes,
        /// which lets a warehouse origin, where this stays blank, pass. Origen needs exactly "OB"
        /// or "GP" here for the project and personal cases, and a blank value for the three
        /// warehouse cases.
        /// </summary>
        private string tipoAsignacionOrigen;
        /// <summary>
        /// Tipo de asignación del origen del traspaso(RUBRO, GP). Valor constante de asignación:
        /// OB es proyecto,
        /// GP es personal
        /// </summary>
        [ValidateRegex(@"^$|OB|GP|[ ]", "El tipo de asignación debe ser 'OB' o 'GP'")]
        [DataMember(Name = "originAllocationType", Order = 10)]
        public string TipoAsignacionOrigen
        {
            get
            {
                return this.tipoAsignacionOrigen;
            }
            set
            {
                if (this.tipoAsignacionOrigen != value)
                {
                    this.tipoAsignacionOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoAsignacionOrigen");
                }
            }
        }

        /// <summary>
        /// Origin project code. When it is non-blank and TipoAsignacionOrigen equals "OB", with no
        /// warehouse and no worker, Origen reports a project allocation.
        /// </summary>
        private string proyectoCodigoOrigen;

        // PROYECTOCODIGOORIGEN CHARACTER(5) 
        [ValidateMaxLength(5, "El código del proyecto no debe tener más de 5 caracteres")]
        [DataMember(Name = "originAllocationProjectId", Order = 20)]
        public string ProyectoCodigoOrigen
        {
            get
            {
                return this.proyectoCodigoOrigen;
            }
            set
            {
                if (this.proyectoCodigoOrigen != value)
                {
                    this.proyectoCodigoOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoCodigoOrigen");
                }
            }
        }

        //PROYECTO.CODIGO SB

        [DataMember(Name = "readonly_originAllocationProjectCode", Order = 21)]
        public string ProyectoOrigenCodigo
        {
            get;
            set;
        }

        /// <summary>
        /// The plain, ConId and ConCodigo name texts hold preformatted display strings. Nothing in
        /// this class builds them from the codes, and Origen ignores them.
        /// </summary>
        [DataMember(Name = "readonly_originAllocationProjectDescription", Order = 22)]
        public string ProyectoOrigenNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationProjectDescriptionAndId", Order = 23)]
        public string ProyectoOrigenNombreConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationProjectDescriptionAndCode", Order = 24)]
        public string ProyectoOrigenNombreConCodigo
        {
            get;
            set;
        }


        /// <summary>
        /// Backing field shared by ProyectoOrigenPresupuesto and ProyectoPresupuestoOrigen. Writing
        /// either changes what both return, and both report "ProyectoPresupuestoOrigen" to
        /// ChangePersistenceState.
        /// </summary>
        private string proyectoPresupuestoOrigen;

        //PROYECTO PRESUPUESTO SB       
        [DataMember(Name = "readonly_originAllocationProjectEstimateId", Order = 25)]
        public string ProyectoOrigenPresupuesto
        {
            get
            {
                return this.proyectoPresupuestoOrigen;
            }
            set
            {
                if (this.proyectoPresupuestoOrigen != value)
                {
                    this.proyectoPresupuestoOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoPresupuestoOrigen");
                }
            }
        }   

        /// <summary>
        /// Origin chapter code, up to 68 characters. In the project case Origen passes it through
        /// without checking it, so an empty chapter still matches. In every other case it must be
        /// blank.
        /// </summary>
        private string proyectoCapituloOrigen;

        // PROYECTOCAPITULOORIGEN Código del capítulo del rubro
        [ValidateMaxLength(68, "El código del capítulo no debe tener más de 68 caracteres")]
        [DataMember(Name = "originAllocationDivisionId", Order = 30)]
        public string ProyectoCapituloOrigen
        {
            get
            {
                return this.proyectoCapituloOrigen;
            }
            set
            {
                if (this.proyectoCapituloOrigen != value)
                {
                    this.proyectoCapituloOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoCapituloOrigen");
                }
            }
        }

        //PROYECTOCAPITULO DESCRIPCION SB
        [DataMember(Name = "readonly_originAllocationDivisionDescription", Order = 31)]
        public string CapituloOrigenNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationDivisionDescriptionAndId", Order = 32)]
        public string CapituloOrigenNombreConId
        {
            get;
            set;
        }

        /// <summary>
        /// Origin UnidadObra code, handled like the chapter in Origen: passed through for a project
        /// allocation and required to be blank otherwise.
        /// </summary>
        private string proyectoUnidadObraOrigen;

        // PROYECTOUNIDADOBRAORIGEN CHARACTER(30) Código del unidad de obra del rubro
        [ValidateMaxLength(30, "El código de la unidad de obra no debe tener más de 30 caracteres")]
        [DataMember(Name = "originAllocationTaskId", Order = 35)]
        public string ProyectoUnidadObraOrigen
        {
            get
            {
                return this.proyectoUnidadObraOrigen;
            }
            set
            {
                if (this.proyectoUnidadObraOrigen != value)
                {
                    this.proyectoUnidadObraOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoUnidadObraOrigen");
                }
            }
        }

        // PROYECTOUNIDADOBRADESCRIPCION SB

        [DataMember(Name = "readonly_originAllocationTaskDescription", Order = 36)]
        public string UnidadObraOrigenNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationTaskDescriptionAndId", Order = 37)]
        public string UnidadObraOrigenNombreConId
        {
            get;
            set;
        }

        /// <summary>
        /// Origin contract number. Origen treats zero or below as not set, and in the project case
        /// it passes the number as text, so 0 becomes "0".
        /// </summary>
        private int proyectoContratoOrigen;

        // PROYECTOCONTRATOORIGEN NUMERO(4,0) Código del contrato del rubro
        [ValidateMaxLength(4, "El código del contrato no debe tener más de 4 dígitos")]
        [DataMember(Name = "originAllocationTaskContractId", Order = 38)]
        public int ProyectoContratoOrigen
        {
            get
            {
                return this.proyectoContratoOrigen;
            }
            set
            {
                if (this.proyectoContratoOrigen != value)
                {
                    this.proyectoContratoOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoContratoOrigen");
                }
            }
        }
        /// <summary>
        /// Origin unitario code, under the same Origen rules as the chapter and UnidadObra.
        /// </summary>
        private string proyectoUnitarioOrigen;

        // PROYECTOUNITARIOORIGEN CHARACTER(30) Código del unitario del rubro
        [ValidateMaxLength(30, "El código del unitario no debe tener más de 30 caracteres")]
        [DataMember(Name = "originAllocationResourceId", Order = 40)]
        public string ProyectoUnitarioOrigen
        {
            get
            {
                return this.proyectoUnitarioOrigen;
            }
            set
            {
                if (this.proyectoUnitarioOrigen != value)
                {
                    this.proyectoUnitarioOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoUnitarioOrigen");
                }
            }
        }


        //PROYECTOUNITARIO DESCRIPCION SB

        [DataMember(Name = "readonly_originAllocationResourceDescription", Order = 41)]
        public string UnitarioOrigenNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationResourceDescriptionAndId", Order = 42)]
        public string UnitarioOrigenNombreConId
        {
            get;
            set;
        }

        // SELECT ALMACEN PROYECTO SB
        private string almacenProyectoOrigen;

        //ALMACENPROYECTOORIGEN CHARACTER(5)
        [ValidateMaxLength(5, "El código del proyecto no debe tener más de 5 caracteres")]
        [DataMember(Name = "originAllocationProjectWarehouseId", Order = 50)]
        public string AlmacenProyectoOrigen
        {
            // Origin project warehouse code. When it is the only origin allocation field filled,
            // Origen returns almacen_de_proyecto with this code as its single value.
            get
            {
                return this.almacenProyectoOrigen;
            }
            set
            {
                if (this.almacenProyectoOrigen != value)
                {
                    this.almacenProyectoOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AlmacenProyectoOrigen");
                }
            }
        }

        /// <summary>
        /// Display copies of the project warehouse code and name. Origen never reads them.
        /// </summary>
        [DataMember(Name = "readonly_originAllocationProjectWarehouseCode", Order = 51)]
        public string AlmacenProyectoOrigenCodigo
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationProjectWarehouseDescription", Order = 52)]
        public string AlmacenProyectoOrigenNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationProjectWarehouseDescriptionAndId", Order = 53)]
        public string AlmacenProyectoOrigenNombreConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationProjectWarehouseDescriptionAndCode", Order = 54)]
        public string AlmacenProyectoOrigenNombreConCodigo
        {
            get;
            set;
        }

        // SELECTOR ALMACEN DE EMPRESA SB
        private string almacenEmpresaOrigen;
        // ALMACENEMPRESAORIGEN CHARACTER(10)
        [ValidateMaxLength(10, "El código de empresa no debe tener más de 10 caracteres")]
        [DataMember(Name = "originAllocationCompanyWarehouseId", Order = 60)]
        public string AlmacenEmpresaOrigen
        {
            // Origin company warehouse code. On its own it gives almacen_de_empresa, and with a
            // positive AlmacenDelegacionOrigen it gives almacen_de_delegacion. Combined with any
            // other origin field, Origen finds no match.
            get
            {
                return this.almacenEmpresaOrigen;
            }
            set
            {
                if (this.almacenEmpresaOrigen != value)
                {
                    this.almacenEmpresaOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AlmacenEmpresaOrigen");
                }
            }
        }

        //ALMACEN.EMPRESA               SB
        [DataMember(Name = "readonly_originAllocationCompanyWarehouseCode", Order = 61)]
        public string AlmacenEmpresaOrigenCodigo
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationCompanyWarehouseDescription", Order = 62)]
        public string AlmacenEmpresaOrigenDescripcion
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationCompanyWarehouseDescriptionAndId", Order = 63)]
        public string AlmacenEmpresaOrigenDescripcionConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationCompanyWarehouseDescriptionAndCode", Order = 64)]
        public string AlmacenEmpresaOrigenDescripcionConCodigo
        {
            get;
            set;
        }

        /// <summary>
        /// Origin delegation number, where only values above zero count as set. It matters only
        /// together with a company warehouse code, because every other Origen case requires it to
        /// be zero or below.
        /// </summary>
        private int almacenDelegacionOrigen;

        [ValidateMaxLength(3, "El código de delegación no debe tener más de 3 dígitos")]
        [DataMember(Name = "originAllocationCompanyLocationWarehouseId", Order = 65)]
        public int AlmacenDelegacionOrigen
        {
            get
            {
                return this.almacenDelegacionOrigen;
            }
            set
            {
                if (this.almacenDelegacionOrigen != value)
                {
                    this.almacenDelegacionOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AlmacenDelegacionOrigen");
                }
            }
        }

        [DataMember(Name = "readonly_originAllocationCompanyLocationWarehouseDescription", Order = 66)]
        public string AlmacenDelegacionEmpresaOrigenDescripcion
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationCompanyLocationWarehouseDescriptionAndId", Order = 67)]
        public string AlmacenDelegacionEmpresaOrigenDescripcionConId
        {
            get;
            set;
        }

        /// <summary>
        /// Origin worker number, limited to five digits. A value above zero, with
        /// TipoAsignacionOrigen "GP" and no other origin field, gives a personal allocation.
        /// </summary>
        private int trabajadorOrigen;

        // SELECTOR PERSONAL SB
        [ValidateMaxLength(5, "El código del trabajador no debe tener más de 5 dígitos")]
        [DataMember(Name = "originAllocationEmployeeId", Order = 70)]
        public int TrabajadorOrigen
        {
            get
            {
                return this.trabajadorOrigen;
            }
            set
            {
                if (this.trabajadorOrigen != value)
                {
                    this.trabajadorOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TrabajadorOrigen");
                }
            }
        }

        [DataMember(Name = "readonly_originAllocationEmployeeCode", Order = 71)]
        public string TrabajadorGPOrigenCodigo
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationEmployeeFullName", Order = 72)]
        public string TrabajadorGPOrigenNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationEmployeeFullNameAndId", Order = 73)]
        public string TrabajadorGPOrigenNombreConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originAllocationEmployeeFullNameAndCode", Order = 74)]
        public string TrabajadorGPOrigenNombreConCodigo
        {
            get;
            set;
        }


        /// <summary>
        /// Free-text description of the origin. Its changes are never reported to
        /// ChangePersistenceState.
        /// </summary>
        private string origenDesc;

        //PROPIEDAD QUE MODELA LA DESCRIPCIÓN DEL ORIGEN               
        [DataMember(Name = "readonly_originAllocationDescription", Order = 80)]
        public string OrigenDesc
        {
            get
            {
                return origenDesc;
            }

            set
            {
                // No equality check here: every assignment raises OnPropertyChanged, even one that
                // repeats the current text.
                origenDesc = value;
                OnPropertyChanged("OrigenDesc");
            }
        }


        /// <summary>
        /// The destination members mirror the origin ones field for field, and Destino applies to
        /// them the same rules that Origen applies to the origin side.
        /// </summary>
        private string tipoAsignacionDestino;

        /// <summary>
        /// As on the origin side, the regex admits a blank type, which a destination assigned to a
        /// warehouse needs.
        /// </summary>
        [ValidateRegex(@"^$|OB|GP|[ ]", "El tipo de asignación debe ser 'OB' o 'GP'")]
        [DataMember(Name = "destinationAllocationType", Order = 110)]
        public string TipoAsignacionDestino
        {
            get
            {
                return this.tipoAsignacionDestino;
            }
            set
            {
                if (this.tipoAsignacionDestino != value)
                {
                    this.tipoAsignacionDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoAsignacionDestino");
                }
            }
        }

        /// <summary>
        /// Destination project code. Together with TipoAsignacionDestino "OB", it selects the
        /// project case in Destino.
        /// </summary>
        private string proyectoCodigoDestino;

        [ValidateMaxLength(5, "El código del proyecto no debe tener más de 5 caracteres")]
        [DataMember(Name = "destinationAllocationProjectId", Order = 120)]
        public string ProyectoCodigoDestino
        {
            get
            {
                return this.proyectoCodigoDestino;
            }
            set
            {
                if (this.proyectoCodigoDestino != value)
                {
                    this.proyectoCodigoDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoCodigoDestino");
                }
            }
        }

        [DataMember(Name = "readonly_destinationAllocationProjectCode", Order = 121)]
        public string ProyectoDestinoCodigo
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationProjectDescription", Order = 122)]
        public string ProyectoDestinoNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationProjectDescriptionAndId", Order = 123)]
        public string ProyectoDestinoNombreConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationProjectDescriptionAndCode", Order = 124)]
        public string ProyectoDestinoNombreConCodigo
        {
            get;
            set;
        }

        /// <summary>
        /// Reads and writes proyectoPresupuestoDestino, the field that also backs
        /// ProyectoPresupuestoDestino, so both properties always hold the same value.
        /// </summary>
        [DataMember(Name = "readonly_destinationAllocationProjectEstimateId", Order = 125)]
        public string ProyectoDestinoPresupuesto
        {
            get
            {
                return this.proyectoPresupuestoDestino;
            }
            set
            {
                if (this.proyectoPresupuestoDestino != value)
                {
                    this.proyectoPresupuestoDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoPresupuestoDestino");
                }
            }
        }

        /// <summary>
        /// Destination chapter. Destino passes it through for a project allocation and requires it
        /// blank otherwise.
        /// </summary>
        private string proyectoCapituloDestino;

        [ValidateMaxLength(68, "El código del capítulo no debe tener más de 68 caracteres")]
        [DataMember(Name = "destinationAllocationDivisionId", Order = 126)]
        public string ProyectoCapituloDestino
        {
            get
            {
                return this.proyectoCapituloDestino;
            }
            set
            {
                if (this.proyectoCapituloDestino != value)
                {
                    this.proyectoCapituloDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoCapituloDestino");
                }
            }
        }

        [DataMember(Name = "readonly_destinationAllocationDivisionDescription", Order = 126)]
        public string CapituloDestinoNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationDivisionDescriptionAndId", Order = 127)]
        public string CapituloDestinoNombreConId
        {
            get;
            set;
        }

        /// <summary>
        /// Destination UnidadObra code, under the same Destino rules as the chapter.
        /// </summary>
        private string proyectoUnidadObraDestino;

        [ValidateMaxLength(30, "El código de la unidad de obra no debe tener más de 30 caracteres")]
        [DataMember(Name = "destinationAllocationTaskId", Order = 130)]
        public string ProyectoUnidadObraDestino
        {
            get
            {
                return this.proyectoUnidadObraDestino;
            }
            set
            {
                if (this.proyectoUnidadObraDestino != value)
                {
                    this.proyectoUnidadObraDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoUnidadObraDestino");
                }
            }
        }

        [DataMember(Name = "readonly_destinationAllocationTaskDescription", Order = 131)]
        public string UnidadObraDestinoNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationTaskDescriptionAndId", Order = 132)]
        public string UnidadObraDestinoNombreConId
        {
            get;
            set;
        }

        /// <summary>
        /// Destination contract number. Zero or below counts as not set, and it is turned into text
        /// for a project allocation.
        /// </summary>
        private int proyectoContratoDestino;

        [ValidateMaxLength(4, "El código del contrato no debe tener más de 4 dígitos")]
        [DataMember(Name = "destinationAllocationTaskContractId", Order = 133)]
        public int ProyectoContratoDestino
        {
            get
            {
                return this.proyectoContratoDestino;
            }
            set
            {
                if (this.proyectoContratoDestino != value)
                {
                    this.proyectoContratoDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoContratoDestino");
                }
            }
        }

        /// <summary>
        /// Destination unitario code, handled in Destino like the chapter and UnidadObra.
        /// </summary>
        private string proyectoUnitarioDestino;

        [ValidateMaxLength(30, "El código del unitario no debe tener más de 30 caracteres")]
        [DataMember(Name = "destinationAllocationResourceId", Order = 135)]
        public string ProyectoUnitarioDestino
        {
            get
            {
                return this.proyectoUnitarioDestino;
            }
            set
            {
                if (this.proyectoUnitarioDestino != value)
                {
                    this.proyectoUnitarioDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoUnitarioDestino");
                }
            }
        }

        [DataMember(Name = "readonly_destinationAllocationResourceDescription", Order = 136)]
        public string UnitarioDestinoNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationResourceDescriptionAndId", Order = 137)]
        public string UnitarioDestinoNombreConId
        {
            get;
            set;
        }

        /// <summary>
        /// Destination project warehouse. If it is the only destination field filled, Destino
        /// returns almacen_de_proyecto with this code.
        /// </summary>
        private string almacenProyectoDestino;

        [ValidateMaxLength(5, "El código del proyecto no debe tener más de 5 caracteres")]
        [DataMember(Name = "destinationAllocationProjectWarehouseId", Order = 140)]
        public string AlmacenProyectoDestino
        {
            get
            {
                return this.almacenProyectoDestino;
            }
            set
            {
                if (this.almacenProyectoDestino != value)
                {
                    this.almacenProyectoDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AlmacenProyectoDestino");
                }
            }
        }

        [DataMember(Name = "readonly_destinationAllocationProjectWarehouseCode", Order = 141)]
        public string AlmacenProyectoDestinoCodigo
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationProjectWarehouseDescription", Order = 142)]
        public string AlmacenProyectoDestinoNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationProjectWarehouseDescriptionAndId", Order = 143)]
        public string AlmacenProyectoDestinoNombreConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationProjectWarehouseDescriptionAndCode", Order = 144)]
        public string AlmacenProyectoDestinoNombreConCodigo
        {
            get;
            set;
        }

        /// <summary>
        /// Destination company warehouse code. Alone it gives almacen_de_empresa, and with a
        /// positive delegation it gives almacen_de_delegacion.
        /// </summary>
        private string almacenEmpresaDestino;

        [ValidateMaxLength(10, "El código de empresa no debe tener más de 10 caracteres")]
        [DataMember(Name = "destinationAllocationCompanyWarehouseId", Order = 150)]
        public string AlmacenEmpresaDestino
        {
            get
            {
                return this.almacenEmpresaDestino;
            }
            set
            {
                if (this.almacenEmpresaDestino != value)
                {
                    this.almacenEmpresaDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AlmacenEmpresaDestino");
                }
            }
        }

        [DataMember(Name = "readonly_destinationAllocationCompanyWarehouseCode", Order = 151)]
        public string AlmacenEmpresaDestinoCodigo
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationCompanyWarehouseDescription", Order = 152)]
        public string AlmacenEmpresaDestinoDescripcion
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationCompanyWarehouseDescriptionAndId", Order = 153)]
        public string AlmacenEmpresaDestinoDescripcionConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationCompanyWarehouseDescriptionAndCode", Order = 154)]
        public string AlmacenEmpresaDestinoDescripcionConCodigo
        {
            get;
            set;
        }

        /// <summary>
        /// Destination delegation number. It counts only when above zero and only alongside a
        /// company warehouse code.
        /// </summary>
        private int almacenDelegacionDestino;

        [ValidateMaxLength(3, "El código de delegación no debe tener más de 3 dígitos")]
        [DataMember(Name = "destinationAllocationCompanyLocationWarehouseId", Order = 155)]
        public int AlmacenDelegacionDestino
        {
            get
            {
                return this.almacenDelegacionDestino;
            }
            set
            {
                if (this.almacenDelegacionDestino != value)
                {
                    this.almacenDelegacionDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AlmacenDelegacionDestino");
                }
            }
        }

        [DataMember(Name = "readonly_destinationAllocationCompanyLocationWarehouseDescription", Order = 156)]
        public string AlmacenDelegacionEmpresaDestinoDescripcion
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationCompanyLocationWarehouseDescriptionAndId", Order = 157)]
        public string AlmacenDelegacionEmpresaDestinoDescripcionConId
        {
            get;
            set;
        }

        /// <summary>
        /// Destination worker. A positive value, with type "GP" and nothing else filled, gives a
        /// personal allocation.
        /// </summary>
        private int trabajadorDestino;

        [ValidateMaxLength(5, "El código del trabajador no debe tener más de 5 dígitos")]
        [DataMember(Name = "destinationAllocationEmployeeId", Order = 160)]
        public int TrabajadorDestino
        {
            get
            {
                return this.trabajadorDestino;
            }
            set
            {
                if (this.trabajadorDestino != value)
                {
                    this.trabajadorDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TrabajadorDestino");
                }
            }
        }

        [DataMember(Name = "readonly_destinationAllocationEmployeeCode", Order = 161)]
        public string TrabajadorGPDestinoCodigo
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationEmployeeFullName", Order = 162)]
        public string TrabajadorGPDestinoNombre
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationEmployeeFullNameAndId", Order = 163)]
        public string TrabajadorGPDestinoNombreConId
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationAllocationEmployeeFullNameAndCode", Order = 164)]
        public string TrabajadorGPDestinoNombreConCodigo
        {
            get;
            set;
        }

        /// <summary>
        /// Free-text destination description. Like OrigenDesc, it raises OnPropertyChanged on every
        /// set and is never reported to ChangePersistenceState.
        /// </summary>
        private string destinoDesc;

        [DataMember(Name = "readonly_destinationAllocationDescription", Order = 180)]
        public string DestinoDesc
        {
            get
            {
                return destinoDesc;
            }

            set
            {
                destinoDesc = value;
                OnPropertyChanged("DestinoDesc");
            }
        }


        /// <summary>
        /// Origin price in the currency coded in MonedaOrigenMO, up to 17 digits, with
        /// PrecioOrigenMB as its partner in MonedaOrigenMB. The class stores both prices as given
        /// and never converts one into the other.
        /// </summary>
        private decimal precioOrigenMO;
        // PRECIOORIGENMO NUMERO(17,5)
        [ValidateMaxLength(17, "El precio no debe tener más de 17 dígitos")]
        [DataMember(Name = "originPriceSourceCurrency", Order = 85)]
        public decimal PrecioOrigenMO
        {
            get
            {
                return this.precioOrigenMO;
            }
            set
            {
                if (this.precioOrigenMO != value)
                {
                    this.precioOrigenMO = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioOrigenMO");
                }
            }
        }

        /// <summary>
        /// Currency code for PrecioOrigenMO, limited to five characters.
        /// </summary>
        private string monedaOrigenMO;

         // MONEDAORIGENMO CHARACTER(5) SB
        [ValidateMaxLength(5, "El código de moneda no debe tener más de 5 caracteres")]
        [DataMember(Name = "originSourceCurrencyId", Order = 86)]
        public string MonedaOrigenMO
        {
            get
            {
                return this.monedaOrigenMO;
            }
            set
            {
                if (this.monedaOrigenMO != value)
                {
                    this.monedaOrigenMO = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaOrigenMO");
                }
            }
        }

        [DataMember(Name = "readonly_originSourceCurrencyDescription", Order = 87)]
        public string MonedaOrigenMODescripcion
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originSourceCurrencyDescriptionAndId", Order = 88)]
        public string MonedaOrigenMODescripcionConId
        {
            get;
            set;
        }


        /// <summary>
        /// Origin price in the currency coded in MonedaOrigenMB; it is held independently of
        /// PrecioOrigenMO and TipoCambioOrigen.
        /// </summary>
        private decimal precioOrigenMB;

        // PRECIOORIGENMB NUMERO(17,5)
        [ValidateMaxLength(17, "El precio no debe tener más de 17 dígitos")]
        [DataMember(Name = "originPriceCompanyCurrency", Order = 89)]
        public decimal PrecioOrigenMB
        {
            get
            {
                return this.precioOrigenMB;
            }
            set
            {
                if (this.precioOrigenMB != value)
                {
                    this.precioOrigenMB = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioOrigenMB");
                }
            }
        }

        private string monedaOrigenMB;

         // MONEDAORIGENMB CHARACTER(5) SB
        [ValidateMaxLength(5, "El código de moneda no debe tener más de 5 caracteres")]
        [DataMember(Name = "originCompanyCurrencyId", Order = 90)]
        public string MonedaOrigenMB
        {
            get
            {
                return this.monedaOrigenMB;
            }
            set
            {
                if (this.monedaOrigenMB != value)
                {
                    this.monedaOrigenMB = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaOrigenMB");
                }
            }
        }

        [DataMember(Name = "readonly_originCompanyCurrencyDescription", Order = 91)]
        public string MonedaOrigenMBDescripcion
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_originCompanyCurrencyDescriptionAndId", Order = 92)]
        public string MonedaOrigenMBDescripcionConId
        {
            get;
            set;
        }

        /// <summary>
        /// Origin exchange rate, up to 15 digits. Nothing in this class uses it in a calculation,
        /// and it is serialized under a readonly_ name at Order 280.
        /// </summary>
        private decimal tipoCambioOrigen;

        // TIPOCAMBIOORIGEN NUMERO(15,6)
        [ValidateMaxLength(15, "El tipo de cambio no debe tener más de 15 dígitos")]
        [DataMember(Name = "readonly_originExchangeRateTotal", Order = 280)]
        public decimal TipoCambioOrigen
        {
            get
            {
                return this.tipoCambioOrigen;
            }
            set
            {
                if (this.tipoCambioOrigen != value)
                {
                    this.tipoCambioOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCambioOrigen");
                }
            }
        }

        /// <summary>
        /// Date of the origin exchange rate. It starts at DateUtil's null-date value in the default
        /// constructor.
        /// </summary>
        private DateTime fechaTipoCambioOrigen;

        // FECHATIPOCAMBIOORIGEN DATE       
        [DataMember(Name = "readonly_originExchangeRateDate", Order = 290)]
        public DateTime FechaTipoCambioOrigen
        {
            get
            {
                return this.fechaTipoCambioOrigen;
            }
            set
            {
                if (this.fechaTipoCambioOrigen != value)
                {
                    this.fechaTipoCambioOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaTipoCambioOrigen");
                }
            }
        }

        /// <summary>
        /// Destination price in the currency of MonedaDestinoMO, the counterpart of PrecioOrigenMO.
        /// </summary>
        private decimal precioDestinoMO;

        // PRECIODESTIMO NUMERO(17,5)
        [ValidateMaxLength(17, "El precio no debe tener más de 17 dígitos")]
        [DataMember(Name = "destinationPriceSourceCurrency", Order = 185)]
        public decimal PrecioDestinoMO
        {
            get
            {
                return this.precioDestinoMO;
            }
            set
            {
                if (this.precioDestinoMO != value)
                {
                    this.precioDestinoMO = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioDestinoMO");
                }
            }
        }

        private string monedaDestinoMO;

        // MONEDADESTINOMO CHARACTER(5)
        [ValidateMaxLength(5, "El código de moneda no debe tener más de 5 caracteres")]
        [DataMember(Name = "destinationSourceCurrencyId", Order = 186)]
        public string MonedaDestinoMO
        {
            get
            {
                return this.monedaDestinoMO;
            }
            set
            {
                if (this.monedaDestinoMO != value)
                {
                    this.monedaDestinoMO = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaDestinoMO");
                }
            }
        }

        [DataMember(Name = "readonly_destinationSourceCurrencyDescription", Order = 187)]
        public string MonedaDestinoMODescripcion
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationSourceCurrencyDescriptionAndId", Order = 188)]
        public string MonedaDestinoMODescripcionConId
        {
            get;
            set;
        }

        /// <summary>
        /// Destination price in the currency of MonedaDestinoMB, stored as given like the origin
        /// prices.
        /// </summary>
        private decimal precioDestinoMB;

        // PRECIODESTINOMB NUMERO(17,5)
        [ValidateMaxLength(17, "El precio no debe tener más de 17 dígitos")]
        [DataMember(Name = "destinationPriceCompanyCurrency", Order = 189)]
        public decimal PrecioDestinoMB
        {
            get
            {
                return this.precioDestinoMB;
            }
            set
            {
                if (this.precioDestinoMB != value)
                {
                    this.precioDestinoMB = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioDestinoMB");
                }
            }
        }

        private string monedaDestinoMB;

        // MONEDADESTINOMB CHARACTER(5)
        [ValidateMaxLength(5, "El código de moneda no debe tener más de 5 caracteres")]
        [DataMember(Name = "destinationCompanyCurrencyId", Order = 190)]
        public string MonedaDestinoMB
        {
            get
            {
                return this.monedaDestinoMB;
            }
            set
            {
                if (this.monedaDestinoMB != value)
                {
                    this.monedaDestinoMB = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaDestinoMB");
                }
            }
        }

        [DataMember(Name = "readonly_destinationCompanyCurrencyDescription", Order = 191)]
        public string MonedaDestinoMBDescripcion
        {
            get;
            set;
        }

        [DataMember(Name = "readonly_destinationCompanyCurrencyDescriptionAndId", Order = 192)]
        public string MonedaDestinoMBDescripcionConId
        {
            get;
            set;
        }

        /// <summary>
        /// Destination exchange rate, serialized at Order 340 and not applied to any price inside
        /// the class.
        /// </summary>
        private decimal tipoCambioDestino;

        // TIPOCAMBIODESTINO NUMERO(15,6)
        [ValidateMaxLength(15, "El tipo de cambio no debe tener más de 15 dígitos")]
        [DataMember(Name = "readonly_destinationExchangeRateTotal", Order = 340)]
        public decimal TipoCambioDestino
        {
            get
            {
                return this.tipoCambioDestino;
            }
            set
            {
                if (this.tipoCambioDestino != value)
                {
                    this.tipoCambioDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCambioDestino");
                }
            }
        }

        /// <summary>
        /// Date of the destination exchange rate.
        /// </summary>
        private DateTime fechaTipoCambioDestino;

        // FECHATIPOCAMBIODESTINO DATE       
        [DataMember(Name = "readonly_destinationExchangeRateDate", Order = 350)]
        public DateTime FechaTipoCambioDestino
        {
            get
            {
                return this.fechaTipoCambioDestino;
            }
            set
            {
                if (this.fechaTipoCambioDestino != value)
                {
                    this.fechaTipoCambioDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaTipoCambioDestino");
                }
            }
        }
        

        /// <summary>
        /// Creating user, up to 255 characters. Like the other audit fields it has a tracking
        /// setter, so filling it in marks the object modified.
        /// </summary>
        private string usuarioAlta;

        // USUARIOALTA CHARACTER(255)
        [ValidateMaxLength(255, "El código de usuario no debe tener más de 255 caracteres")]
        [DataMember(Name = "readonly_creationUserId", Order = 360)]
        public string UsuarioAlta
        {
            get
            {
                return this.usuarioAlta;
            }
            set
            {
                if (this.usuarioAlta != value)
                {
                    this.usuarioAlta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioAlta");
                }
            }
        }

        /// <summary>
        /// Creation date. It is set only from outside and defaults to DateUtil's null-date value.
        /// </summary>
        private DateTime fechaAlta;

        // FECHAALTA DATE
        [DataMember(Name = "readonly_creationDate", Order = 370)]
        public DateTime FechaAlta
        {
            get
            {
                return this.fechaAlta;
            }
            set
            {
                if (this.fechaAlta != value)
                {
                    this.fechaAlta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }

        /// <summary>
        /// Last modifying user, tracked like any other field.
        /// </summary>
        private string usuarioCambio;

        // USUARIOCAMBIO CHARACTER(255)
        [ValidateMaxLength(255, "El código de usuario no debe tener más de 255 caracteres")]
        [DataMember(Name = "readonly_modificationUserId", Order = 380)]
        public string UsuarioCambio
        {
            get
            {
                return this.usuarioCambio;
            }
            set
            {
                if (this.usuarioCambio != value)
                {
                    this.usuarioCambio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioCambio");
                }
            }
        }

        /// <summary>
        /// Last modification date; no setter in this class updates it automatically.
        /// </summary>
        private DateTime fechaCambio;

        // FECHACAMBIO DATE
        [DataMember(Name = "readonly_modificationDate", Order = 390)]
        public DateTime FechaCambio
        {
            get
            {
                return this.fechaCambio;
            }
            set
            {
                if (this.fechaCambio != value)
                {
                    this.fechaCambio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaCambio");
                }
            }
        }

        #region Metodos override

        /// <summary>
        /// Two transfers are equal when their IdTraspaso values match, and nothing else is
        /// compared. Two new objects that both still hold 0 are therefore equal. A null or
        /// non-TraspasoDeMaterial argument fails the type test and gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TraspasoDeMaterial)
            {
                return this.idTraspaso.Equals(((TraspasoDeMaterial)obj).IdTraspaso);
            }

            return false;
        }

        /// <summary>
        /// Hashes the decimal text of IdTraspaso, so equal ids give equal hashes, as Equals
        /// requires. IdTraspaso is settable, so an instance held in a hash-based collection must
        /// keep its id while it is there, or later lookups use a different hash.
        /// </summary>
        public override int GetHashCode()
        {
            return IdTraspaso.ToString().GetHashCode();
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Realiza un 'Clone' del objeto actual.
        /// </summary>        
        public new TraspasoDeMaterial Clone()
        {
            // Delegates to BusinessObject.GetClone. The as cast yields null instead of throwing if
            // that result is not a TraspasoDeMaterial. Because the method is declared new, it runs
            // only when called through this type.
            return base.GetClone() as TraspasoDeMaterial;
        }

        /// <summary>
        /// Copia los datos del objeto recibido en el propio objeto
        /// </summary>
        /// <param name="objBO">Objeto del que se copian los datos que se asignan al objeto actual.</param>
        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for another BusinessObject type. A null
            // argument passes the cast and then fails at the first member read below.
            TraspasoDeMaterial obj = (TraspasoDeMaterial)objBO;
            // Values pass through the public setters, so each one that differs from the current
            // value reports a modification. A different IdTraspaso also sets IsKeyChanged.
            this.IdTraspaso = obj.IdTraspaso;
            this.IdArticulo = obj.IdArticulo;
            this.Fecha = obj.Fecha;
            this.Cantidad = obj.Cantidad;
            this.AlmacenEmpresaOrigen = obj.AlmacenEmpresaOrigen;
            this.AlmacenEmpresaDestino = obj.AlmacenEmpresaDestino;
            this.AlmacenDelegacionOrigen = obj.AlmacenDelegacionOrigen;
            this.AlmacenDelegacionDestino = obj.AlmacenDelegacionDestino;
            this.AlmacenProyectoOrigen = obj.AlmacenProyectoOrigen;
            this.AlmacenProyectoDestino = obj.AlmacenProyectoDestino;
            this.TipoAsignacionOrigen = obj.TipoAsignacionOrigen;
            this.TipoAsignacionDestino = obj.TipoAsignacionDestino;
            this.ProyectoCodigoOrigen = obj.ProyectoCodigoOrigen;
            this.ProyectoCapituloOrigen = obj.ProyectoCapituloOrigen;
            this.ProyectoUnidadObraOrigen = obj.ProyectoUnidadObraOrigen;
            this.ProyectoContratoOrigen = obj.ProyectoContratoOrigen;
            this.ProyectoUnitarioOrigen = obj.ProyectoUnitarioOrigen;
            this.ProyectoCodigoDestino = obj.ProyectoCodigoDestino;
            this.ProyectoCapituloDestino = obj.ProyectoCapituloDestino;
            this.ProyectoUnidadObraDestino = obj.ProyectoUnidadObraDestino;
            this.ProyectoContratoDestino = obj.ProyectoContratoDestino;
            this.ProyectoUnitarioDestino = obj.ProyectoUnitarioDestino;
            this.TrabajadorOrigen = obj.TrabajadorOrigen;
            this.TrabajadorDestino = obj.TrabajadorDestino;
            this.PrecioOrigenMO = obj.PrecioOrigenMO;
            this.MonedaOrigenMO = obj.MonedaOrigenMO;
            this.PrecioOrigenMB = obj.PrecioOrigenMB;
            this.MonedaOrigenMB = obj.MonedaOrigenMB;
            this.TipoCambioOrigen = obj.TipoCambioOrigen;
            this.FechaTipoCambioOrigen = obj.FechaTipoCambioOrigen; 
            this.PrecioDestinoMO = obj.PrecioDestinoMO;
            this.MonedaDestinoMO = obj.MonedaDestinoMO;
            this.PrecioDestinoMB = obj.PrecioDestinoMB;
            this.MonedaDestinoMB = obj.MonedaDestinoMB;
            this.TipoCambioDestino = obj.TipoCambioDestino;
            this.FechaTipoCambioDestino = obj.FechaTipoCambioDestino;            
            this.UsuarioAlta = obj.UsuarioAlta;
            this.FechaAlta = obj.FechaAlta;
            this.UsuarioCambio = obj.UsuarioCambio;
            this.FechaCambio = obj.FechaCambio;
            // Of the display members, only the item data, images, descriptions and estimates are
            // copied. The readonly_ project, chapter, warehouse, worker and currency texts keep
            // whatever this object already held.
            this.NombreArticulo = obj.NombreArticulo;
            this.CodigoArticulo = obj.CodigoArticulo;
            this.UmCodArticulo = obj.UmCodArticulo;
            this.ImagenTipoTraspasoOri = obj.ImagenTipoTraspasoOri;
            this.ImagenTipoTraspasoDest = obj.ImagenTipoTraspasoDest;
            // origenDesc is copied into the field directly, so no OnPropertyChanged is raised for
            // the origin description. DestinoDesc on the next line goes through its setter and
            // does raise one.
            this.origenDesc = obj.origenDesc;
            this.DestinoDesc = obj.destinoDesc;
            // The estimate setters write the fields shared with ProyectoOrigenPresupuesto and
            // ProyectoDestinoPresupuesto, so those properties take the copied values too.
            this.ProyectoPresupuestoOrigen = obj.proyectoPresupuestoOrigen;
            this.ProyectoPresupuestoDestino = obj.ProyectoPresupuestoDestino;
        }

        #endregion

        #region propiedades y métodos para SB
               
        /// <summary>
        /// Classifies the origin from which allocation fields are filled. A string counts as filled
        /// when it is non-null and non-blank after Trim, and a number when it is above zero. Five
        /// cases are tested: company warehouse, delegation warehouse, project warehouse, project
        /// and personal. Their conditions exclude one another, so at most one matches. The result
        /// pairs the matching key with the values identifying the point and is recomputed on every
        /// read.
        /// </summary>
        public KeyValuePair<string, string[]> Origen
        {
            get
            {
                // Default result for an origin that fits no case. Callers must test the key, as
                // IsOrigenIgualDestino does, because Value is null here.
                KeyValuePair<string, string[]> kvpOrigen = new KeyValuePair<string,string[]>(string.Empty, null);
                // Company warehouse case: a company code, with every other origin allocation field
                // blank or not positive, the type and worker included. Example:
                // AlmacenEmpresaOrigen "A1" and nothing else gives (almacen_de_empresa, ["A1"]).
                if ((this.AlmacenEmpresaOrigen != null) && !(this.AlmacenEmpresaOrigen.Trim() == string.Empty))
                {
                    if (this.TipoAsignacionOrigen == null || this.TipoAsignacionOrigen.Trim() == string.Empty)
                    {
                        // A positive delegation fails this test, and the object falls through to
                        // the delegation case below.
                        if (this.AlmacenDelegacionOrigen <= 0)
                        {
                            if (this.AlmacenProyectoOrigen == null || this.AlmacenProyectoOrigen.Trim() == string.Empty)
                            {
                                if (this.ProyectoCodigoOrigen == null || this.ProyectoCodigoOrigen.Trim() == string.Empty)
                                {
                                    if (this.ProyectoCapituloOrigen == null || this.ProyectoCapituloOrigen.Trim() == string.Empty)
                                    {
                                        if (this.ProyectoUnidadObraOrigen == null || this.ProyectoUnidadObraOrigen.Trim() == string.Empty)
                                        {
                                            // Like the delegation and worker numbers, the contract
                                            // counts as unset at zero or below, so a negative
                                            // value is treated as empty.
                                            if (this.ProyectoContratoOrigen <= 0)
                                            {
                                                if (this.ProyectoUnitarioOrigen == null || this.ProyectoUnitarioOrigen.Trim() == string.Empty)
                                                {
                                                    if (this.TrabajadorOrigen <= 0)
                                                    {
                                                        // Returns at once; only the company code identifies
                                                        // this kind of point.
                                                        kvpOrigen = new KeyValuePair<string,string[]>(ASIGNACION_ALMACEN_DE_EMPRESA, new string[] { this.AlmacenEmpresaOrigen });
                                                        return kvpOrigen;
                                                    }
                                                }    
                                            }        
                                        }
                                    }
                                }        
                            }
                        }
                    }
                }    

                // Delegation case: a company code plus a positive delegation, with everything else
                // blank. Example: "A1" with delegation 3 fails the previous case at its delegation
                // check and matches here, giving (almacen_de_delegacion, ["A1", "3"]).
                if ((this.AlmacenEmpresaOrigen != null && this.AlmacenEmpresaOrigen.Trim() != string.Empty) 
                    && this.AlmacenDelegacionOrigen > 0)
                {
                    if (this.TipoAsignacionOrigen == null || this.TipoAsignacionOrigen.Trim() == string.Empty)
                    {
                        if (this.AlmacenProyectoOrigen == null || this.AlmacenProyectoOrigen.Trim() == string.Empty)
                        {
                            if (this.ProyectoCodigoOrigen == null || this.ProyectoCodigoOrigen.Trim() == string.Empty)
                            {
                                if (this.ProyectoCapituloOrigen == null || this.ProyectoCapituloOrigen.Trim() == string.Empty)
                                {
                                    if (this.ProyectoUnidadObraOrigen == null || this.ProyectoUnidadObraOrigen.Trim() == string.Empty)
                                    {
                                        if (this.ProyectoContratoOrigen <= 0)
                                        {
                                            if (this.ProyectoUnitarioOrigen == null || this.ProyectoUnitarioOrigen.Trim() == string.Empty)
                                            {
                                                if (this.TrabajadorOrigen <= 0)
                                                {
                                                    // The delegation number is converted with ToString
                                                    // so that both identifying values fit in one string
                                                    // array.
                                                    kvpOrigen = new KeyValuePair<string,string[]>(ASIGNACION_ALMACEN_DE_DELEGACION, new string[] { this.AlmacenEmpresaOrigen, this.AlmacenDelegacionOrigen.ToString() });
                                                    return kvpOrigen;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Project warehouse case: only AlmacenProyectoOrigen is filled. A company code
                // beside it rules this case out, and so does any project, type or worker value.
                if (this.AlmacenProyectoOrigen != null && this.AlmacenProyectoOrigen.Trim() != string.Empty)
                {
                    if (this.AlmacenEmpresaOrigen == null || this.AlmacenEmpresaOrigen.Trim() == string.Empty) 
                    {
                        if (this.TipoAsignacionOrigen == null || this.TipoAsignacionOrigen.Trim() == string.Empty)
                        {
                            if (this.AlmacenDelegacionOrigen <= 0)
                            {
                                if (this.ProyectoCodigoOrigen == null || this.ProyectoCodigoOrigen.Trim() == string.Empty)
                                {
                                    if (this.ProyectoCapituloOrigen == null || this.ProyectoCapituloOrigen.Trim() == string.Empty)
                                    {
                                        if (this.ProyectoUnidadObraOrigen == null || this.ProyectoUnidadObraOrigen.Trim() == string.Empty)
                                        {
                                            if (this.ProyectoContratoOrigen <= 0)
                                            {
                                                if (this.ProyectoUnitarioOrigen == null || this.ProyectoUnitarioOrigen.Trim() == string.Empty)
                                                {
                                                    if (this.TrabajadorOrigen <= 0)
                                                    {
                                                        kvpOrigen = new KeyValuePair<string, string[]>(ASIGNACION_ALMACEN_DE_PROYECTO, new string[] { this.AlmacenProyectoOrigen });
                                                        return kvpOrigen;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }    
                    }
                }

                // Project case: the type must equal "OB" exactly and the project code must be
                // filled, with no warehouse of any kind and no worker. Chapter, UnidadObra,
                // contract and unitario are not tested, so they may be empty, null or zero.
                if (this.TipoAsignacionOrigen == TIPO_ASIGNACION_PROYECTO && this.ProyectoCodigoOrigen != null && this.ProyectoCodigoOrigen.Trim() != string.Empty)
                {
                    if (this.AlmacenEmpresaOrigen == null || this.AlmacenEmpresaOrigen.Trim() == string.Empty)
                    {
                        if (this.AlmacenDelegacionOrigen <= 0)
                        {
                            if (this.AlmacenProyectoOrigen == null || this.AlmacenProyectoOrigen.Trim() == string.Empty)
                            {
                                if (this.TrabajadorOrigen <= 0)
                                {
                                    // Returns the five project values in a fixed order: code,
                                    // chapter, UnidadObra, contract as text, unitario. Example:
                                    // code "P1", chapter "C2" and the rest empty or zero gives
                                    // ["P1", "C2", "", "0", ""]. A null chapter would appear as a
                                    // null element.
                                    kvpOrigen = new KeyValuePair<string, string[]>(ASIGNACION_PROYECTO, new string[] { this.ProyectoCodigoOrigen, this.ProyectoCapituloOrigen, this.ProyectoUnidadObraOrigen,
                                        this.ProyectoContratoOrigen.ToString(), this.ProyectoUnitarioOrigen });
                                    return kvpOrigen;
                                }
                            }
                        }
                    }
                }
                
                // Personal case: type "GP" and a positive worker, with no warehouse and no project
                // field. Unlike the project case, every project sub-field must be blank here.
                if (this.TipoAsignacionOrigen == TIPO_ASIGNACION_PERSONAL && this.TrabajadorOrigen > 0)
                {
                    if (this.AlmacenEmpresaOrigen == null || this.AlmacenEmpresaOrigen.Trim() == string.Empty)
                    {
                        if (this.AlmacenDelegacionOrigen <= 0)
                        {
                            if (this.AlmacenProyectoOrigen == null || this.AlmacenProyectoOrigen.Trim() == string.Empty)
                            {
                                if (this.ProyectoCodigoOrigen == null || this.ProyectoCodigoOrigen.Trim() == string.Empty)
                                {
                                    if (this.ProyectoCapituloOrigen == null || this.ProyectoCapituloOrigen.Trim() == string.Empty)
                                    {
                                        if (this.ProyectoUnidadObraOrigen == null || this.ProyectoUnidadObraOrigen.Trim() == string.Empty)
                                        {
                                            if (this.ProyectoContratoOrigen <= 0)
                                            {
                                                if (this.ProyectoUnitarioOrigen == null || this.ProyectoUnitarioOrigen.Trim() == string.Empty)
                                                {
                                                    // There is no return inside this branch. The
                                                    // assignment falls through to the final return,
                                                    // which hands back this same pair.
                                                    kvpOrigen = new KeyValuePair<string, string[]>(ASIGNACION_PERSONAL, new string[] { this.TrabajadorOrigen.ToString() });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }        
                    }
                }
                
                // Returns either the personal result or the empty default. The default comes back,
                // for example, when the type is "OB" with a project code but a worker is also set,
                // since the project case needs no worker and the personal case needs "GP".
                return kvpOrigen;
            }
        }

        /// <summary>
        /// Applies the same five cases, the same emptiness rules and the same empty-key default as
        /// Origen, but to the destination members. The local variable keeps the name kvpOrigen
        /// while holding the destination result.
        /// </summary>
        public KeyValuePair<string, string[]> Destino
        {
            get
            {
                KeyValuePair<string, string[]> kvpOrigen = new KeyValuePair<string,string[]>(string.Empty, null);

                // Destination company warehouse case: only AlmacenEmpresaDestino is filled,
                // everything else blank or not positive.
                if ((this.AlmacenEmpresaDestino != null) && !(this.AlmacenEmpresaDestino.Trim() == string.Empty))
                {
                    if (this.TipoAsignacionDestino == null || this.TipoAsignacionDestino.Trim() == string.Empty)
                    {
                        if (this.AlmacenDelegacionDestino <= 0)
                        {
                            if (this.AlmacenProyectoDestino == null || this.AlmacenProyectoDestino.Trim() == string.Empty)
                            {
                                if (this.ProyectoCodigoDestino == null || this.ProyectoCodigoDestino.Trim() == string.Empty)
                                {
                                    if (this.ProyectoCapituloDestino == null || this.ProyectoCapituloDestino.Trim() == string.Empty)
                                    {
                                        if (this.ProyectoUnidadObraDestino == null || this.ProyectoUnidadObraDestino.Trim() == string.Empty)
                                        {
                                            if (this.ProyectoContratoDestino <= 0)
                                            {
                                                if (this.ProyectoUnitarioDestino == null || this.ProyectoUnitarioDestino.Trim() == string.Empty)
                                                {
                                                    if (this.TrabajadorDestino <= 0)
                                                    {
                                                        kvpOrigen = new KeyValuePair<string,string[]>(ASIGNACION_ALMACEN_DE_EMPRESA, new string[] { this.AlmacenEmpresaDestino });
                                                        return kvpOrigen;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Destination delegation case. Example: company "A1" with delegation 4 gives
                // (almacen_de_delegacion, ["A1", "4"]).
                if ((this.AlmacenEmpresaDestino != null && this.AlmacenEmpresaDestino.Trim() != string.Empty)
                     && this.AlmacenDelegacionDestino > 0)
                {
                    if (this.TipoAsignacionDestino == null || this.TipoAsignacionDestino.Trim() == string.Empty)
                    {
                        if (this.AlmacenProyectoDestino == null || this.AlmacenProyectoDestino.Trim() == string.Empty)
                        {
                            if (this.ProyectoCodigoDestino == null || this.ProyectoCodigoDestino.Trim() == string.Empty)
                            {
                                if (this.ProyectoCapituloDestino == null || this.ProyectoCapituloDestino.Trim() == string.Empty)
                                {
                                    if (this.ProyectoUnidadObraDestino == null || this.ProyectoUnidadObraDestino.Trim() == string.Empty)
                                    {
                                        if (this.ProyectoContratoDestino <= 0)
                                        {
                                            if (this.ProyectoUnitarioDestino == null || this.ProyectoUnitarioDestino.Trim() == string.Empty)
                                            {
                                                if (this.TrabajadorDestino <= 0)
                                                {
                                                    kvpOrigen = new KeyValuePair<string, string[]>(ASIGNACION_ALMACEN_DE_DELEGACION, new string[] { this.AlmacenEmpresaDestino, this.AlmacenDelegacionDestino.ToString() });
                                                    return kvpOrigen;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Destination project warehouse case: only AlmacenProyectoDestino is filled, with
                // no company code, type, project field or worker.
                if (this.AlmacenProyectoDestino != null && this.AlmacenProyectoDestino.Trim() != string.Empty)
                {
                    if (this.AlmacenEmpresaDestino == null || this.AlmacenEmpresaDestino.Trim() == string.Empty)
                    {
                        if (this.TipoAsignacionDestino == null || this.TipoAsignacionDestino.Trim() == string.Empty)
                        {
                            if (this.AlmacenDelegacionDestino <= 0)
                            {
                                if (this.ProyectoCodigoDestino == null || this.ProyectoCodigoDestino.Trim() == string.Empty)
                                {
                                    if (this.ProyectoCapituloDestino == null || this.ProyectoCapituloDestino.Trim() == string.Empty)
                                    {
                                        if (this.ProyectoUnidadObraDestino == null || this.ProyectoUnidadObraDestino.Trim() == string.Empty)
                                        {
                                            if (this.ProyectoContratoDestino <= 0)
                                            {
                                                if (this.ProyectoUnitarioDestino == null || this.ProyectoUnitarioDestino.Trim() == string.Empty)
                                                {
                                                    if (this.TrabajadorDestino <= 0)
                                                    {
                                                        kvpOrigen = new KeyValuePair<string, string[]>(ASIGNACION_ALMACEN_DE_PROYECTO, new string[] { this.AlmacenProyectoDestino });
                                                        return kvpOrigen;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Destination project case: type exactly "OB", a project code, no warehouse and no
                // worker. The project sub-fields are not tested.
                if (this.TipoAsignacionDestino == TIPO_ASIGNACION_PROYECTO && this.ProyectoCodigoDestino != null && this.ProyectoCodigoDestino.Trim() != string.Empty)
                {
                    if (this.AlmacenEmpresaDestino == null || this.AlmacenEmpresaDestino.Trim() == string.Empty)
                    {
                        if (this.AlmacenDelegacionDestino <= 0)
                        {
                            if (this.AlmacenProyectoDestino == null || this.AlmacenProyectoDestino.Trim() == string.Empty)
                            {
                                if (this.TrabajadorDestino <= 0)
                                {
                                    // Same order as the origin project values: code, chapter,
                                    // UnidadObra, contract text, unitario.
                                    kvpOrigen = new KeyValuePair<string, string[]>(ASIGNACION_PROYECTO, new string[] { this.ProyectoCodigoDestino, this.ProyectoCapituloDestino, this.ProyectoUnidadObraDestino, 
                                                                                                                       this.ProyectoContratoDestino.ToString(), this.ProyectoUnitarioDestino });
                                    return kvpOrigen;
                                }
                            }
                        }
                    }
                }

                // Destination personal case. As in Origen, the branch sets the result and falls
                // through to the final return.
                if (this.TipoAsignacionDestino == TIPO_ASIGNACION_PERSONAL && this.TrabajadorDestino > 0)
                {
                    if (this.AlmacenEmpresaDestino == null || this.AlmacenEmpresaDestino.Trim() == string.Empty)
                    {
                        if (this.AlmacenDelegacionDestino <= 0)
                        {
                            if (this.AlmacenProyectoDestino == null || this.AlmacenProyectoDestino.Trim() == string.Empty)
                            {
                                if (this.ProyectoCodigoDestino == null || this.ProyectoCodigoDestino.Trim() == string.Empty)
                                {
                                    if (this.ProyectoCapituloDestino == null || this.ProyectoCapituloDestino.Trim() == string.Empty)
                                    {
                                        if (this.ProyectoUnidadObraDestino == null || this.ProyectoUnidadObraDestino.Trim() == string.Empty)
                                        {
                                            if (this.ProyectoContratoDestino <= 0)
                                            {
                                                if (this.ProyectoUnitarioDestino == null || this.ProyectoUnitarioDestino.Trim() == string.Empty)
                                                {
                                                    kvpOrigen = new KeyValuePair<string, string[]>(ASIGNACION_PERSONAL, new string[] { this.TrabajadorDestino.ToString() });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Returns the personal pair, or the empty key with a null array when no case
                // matched.
                return kvpOrigen;
            }
        }

        /// <summary>
        /// Three-valued comparison of origin and destination. It is null when either side fits no
        /// case, false when the keys differ, and otherwise the element-by-element comparison of
        /// their value arrays. Example: both sides almacen_de_delegacion with ["A1", "3"] and
        /// ["A1", "4"] match on "A1", then differ, giving false.
        /// </summary>
        public bool? IsOrigenIgualDestino
        {
            get
            {
                // The result stays null unless both keys are non-empty. A non-empty key always
                // comes with a non-null array, so Value can be read once both checks pass.
                bool? origenIgualdestino = null;
                // Each read of Origen or Destino reruns its whole classification, so this getter
                // evaluates both several times.
                if (!string.IsNullOrEmpty(this.Origen.Key))
                {
                    if (!string.IsNullOrEmpty(this.Destino.Key))
                    {
                        if (this.Origen.Key != this.Destino.Key)
                        {
                            origenIgualdestino = false;
                        }
                        else
                        {
                            // For a given key both sides build arrays of the same length, so this
                            // test holds whenever the keys match. If it ever failed, the result
                            // would remain null.
                            if (this.Origen.Value.Length == this.Destino.Value.Length)
                            {
                                origenIgualdestino = true;
                                // The condition also requires origenIgualdestino to still be true,
                                // so the loop stops at the first differing element.
                                for (int i = 0; i < this.Origen.Value.Length && origenIgualdestino == true; i++)
                                {
                                    // String == compares contents ordinally and treats two nulls
                                    // as equal, so project values that are null on both sides
                                    // match. No Trim is applied here, so "P1" and "P1 " differ.
                                    origenIgualdestino = this.Origen.Value[i] == this.Destino.Value[i];
                                }  
                            }
                        }
                    }
                }
                    
                return origenIgualdestino;
            }
        }

        /// <summary>
        /// Image value for the origin type. It is outside the data contract, set by neither
        /// constructor and carried over by Copy.
        /// </summary>
        private string imagenTipoTraspasoOri;

        public string ImagenTipoTraspasoOri
        {
            get
            {
                return imagenTipoTraspasoOri;
            }

            set
            {
                // The setter has no equality check and never calls ChangePersistenceState; it only
                // raises OnPropertyChanged.
                imagenTipoTraspasoOri = value;
                OnPropertyChanged("ImagenTipoTraspasoOri");
            }
        }

        /// <summary>
        /// Image value for the destination type, handled like ImagenTipoTraspasoOri.
        /// </summary>
        private string imagenTipoTraspasoDest;

        public string ImagenTipoTraspasoDest
        {
            get
            {
                return imagenTipoTraspasoDest;
            }

            set
            {
                imagenTipoTraspasoDest = value;
                OnPropertyChanged("ImagenTipoTraspasoDest");
            }
        }

        /// <summary>
        /// Backing field for ProyectoPresupuestoDestino and ProyectoDestinoPresupuesto. The default
        /// constructor sets it to String.Empty through ProyectoDestinoPresupuesto, and the full
        /// constructor leaves it null.
        /// </summary>
        private string proyectoPresupuestoDestino;

        //PROYECTO PRESUPUESTO SB       
        [DataMember(Name = "ProjectEstimateOri", Order = 440)]
        public string ProyectoPresupuestoOrigen
        {
            // Second route to proyectoPresupuestoOrigen, serialized as ProjectEstimateOri. The
            // contract therefore carries the same value under two member names.
            get
            {
                return this.proyectoPresupuestoOrigen;
            }
            set
            {
                if (this.proyectoPresupuestoOrigen != value)
                {
                    this.proyectoPresupuestoOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoPresupuestoOrigen");
                }
            }
        }


        //PROYECTO PRESUPUESTO SB       
        [DataMember(Name = "ProjectEstimateDest", Order = 450)]
        public string ProyectoPresupuestoDestino
        {
            // Serialized as ProjectEstimateDest and sharing its field with
            // ProyectoDestinoPresupuesto.
            get
            {
                return this.proyectoPresupuestoDestino;
            }
            set
            {
                if (this.proyectoPresupuestoDestino != value)
                {
                    this.proyectoPresupuestoDestino = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProyectoPresupuestoDestino");
                }
            }
        }

        /// <summary>
        /// Read-only text form of Fecha for display. It has no field, so listeners learn of a
        /// change only through the notification raised by the Fecha setter.
        /// </summary>
        public string FechaToString
        {
            get
            {
                // Both DateUtil.MinValue and DateUtil's null-date value mean no date and give an
                // empty string, so a newly built transfer shows a blank date.
                if (!Fecha.Equals(DateUtil.MinValue) && !Fecha.Equals(DateUtil.NullValueGenexus))
                {
                    // ToShortDateString follows the current thread culture, so the same date can
                    // print in different formats on different machines.
                    return Fecha.ToShortDateString();
                }

                return string.Empty;
            }
        }

        #endregion
    }
}
