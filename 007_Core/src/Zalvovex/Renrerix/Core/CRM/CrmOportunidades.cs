/*
 * Holds one CRM opportunity record as a data-contract business object. It combines scalar fields
 * (name, dates, amounts, state, classification codes, references) with child containers for files,
 * images, clients, competitors, partners, contacts, guarantees, notes, associated opportunities,
 * activities and tag types. Constructors write fields directly; afterwards most scalar setters
 * assign only on a real change and report the property name to ChangePersistenceState as Modified,
 * and the two key setters also raise IsKeyChanged. Equals and GetHashCode both treat the pair
 * IdOportunidad plus IdOportunidadVersion as identity. Copy pulls scalar values from another
 * instance through those same setters, and the getNext methods scan a child container to hand out
 * the next free number.
 */
#region

using System;
using System.Resources;
using System.Runtime.Serialization;
using System.Windows.Resources;
using IEnumerable = System.Collections.IEnumerable;
using Attributes = Zalvovex.Renrerix.Core;

#endregion

namespace Zalvovex.Renrerix.Core.CRM
{
	/// <summary>
	/// The wire contract name is CRMOpportunities in namespace Core, not the class name, so
	/// renaming the class keeps serialized data compatible, while changing these two values breaks
	/// any peer that uses the old contract. With DataContract, only members marked DataMember are
	/// serialized; the rest come back at their defaults after deserialization.
	/// </summary>
	[DataContract(Name = "CRMOpportunities", Namespace = "Core")]
	public class CrmOportunidades : BusinessObject
	{
		#region Constructor / Destructor

		/// <summary>
		/// Writes the backing fields directly rather than through the properties, so building a
		/// fresh object records no Modified state and never sets IsKeyChanged.
		/// </summary>
		public CrmOportunidades()
		{
			idOportunidad = 0;
			idOportunidadVersion = 0;
			idOportunidadAsociada = 0;
			nombre = string.Empty;
			// Each DateTime.Now is a separate clock read in local time, so the three dates here
			// and fechaAlta below can differ by a few ticks; code that compares them for equality
			// on a new object cannot rely on them matching.
			fechaCreacion = DateTime.Now;
			fechaEntrega = DateTime.Now;
			fechaEstimadaCierre = DateTime.Now;
			importeOferta = 0; idMonedaOferta = string.Empty; costoReferencia = 0; calculoBaja = 0; probabilidad = 0;
			// The default classification "Hot" is three characters, inside the 5-character limit
			// declared on Clasificacion.
			estado = 0; clasificacion = "Hot"; responsable = string.Empty; descripcion = string.Empty;
			referencia1 = string.Empty; referencia2 = string.Empty; referencia3 = string.Empty; referencia4 = string.Empty;
			producto = string.Empty;
			idOportunidadClase1 = string.Empty; idOportunidadClase1Sub = string.Empty;
			idOportunidadClase2 = string.Empty; idOportunidadClase2Sub = string.Empty;
			idOportunidadClase3 = string.Empty; idOportunidadClase3Sub = string.Empty;
			idOportunidadClase4 = string.Empty; idOportunidadClase4Sub = string.Empty;
			idOportunidadClase5 = string.Empty; idOportunidadClase5Sub = string.Empty;
			idOrigenDato = 0; asignada = string.Empty; usuario = string.Empty; activo = true; fechaAlta = DateTime.Now;
			// A new object starts flagged as the active version; the parameterized constructor
			// does not set this field.
			idOportunidadVersionActiva = true;

			idCuentaTipo = string.Empty;

			// Every container is created empty here so that callers and the getNext methods can
			// enumerate a new object without a null check.
			imagenes = new BusinessContainer<CrmOportunidadesArchivos>();
			archivos = new BusinessContainer<CrmOportunidadesArchivos>();
			clientes = new BusinessContainer<CrmOportunidadesClientes>();
			competidores = new BusinessContainer<CrmOportunidadesCompetidores>();
			socios = new BusinessContainer<CrmOportunidadesSocios>();
			contactos = new BusinessContainer<CrmOportunidadesContactos>();
			garantias = new BusinessContainer<CrmOportunidadesGarantias>();
			notas = new BusinessContainer<CrmOportunidadesNotas>();
			asociadas = new BusinessContainer<CrmOportunidades>();
			actividades = new BusinessContainer<CRMActividad>();
			tagstipos = new BusinessContainer<CrmOportunidadesTagTipo>();

		}

		/// <summary>
		/// Copies every argument straight into its field with no null or length check, so a null
		/// string argument stays null and the MaxLength limits are not applied.
		/// idOportunidadVersionActiva is not a parameter, so in this path it keeps the bool default
		/// false, unlike the parameterless constructor. None of the fields declared after
		/// idCuentaTipo are set here.
		/// </summary>
		public CrmOportunidades(long idOportunidad, long idOportunidadVersion, long idOportunidadAsociada, string nombre, DateTime fechaCreacion, DateTime fechaEntrega, DateTime fechaEstimadaCierre, decimal importeOferta, string idMonedaOferta, decimal costoReferencia, decimal calculoBaja, int probabilidad, long estado, string clasificacion, string responsable, string descripcion, string referencia1, string referencia2, string referencia3, string referencia4, string producto, string idOportunidadClase1, string idOportunidadClase1Sub, string idOportunidadClase2, string idOportunidadClase2Sub, string idOportunidadClase3, string idOportunidadClase3Sub, string idOportunidadClase4, string idOportunidadClase4Sub, string idOportunidadClase5, string idOportunidadClase5Sub, long idOrigenDato, string asignada, string usuario, bool activo, DateTime fechaAlta, string idCuentaTipo)
		{
			this.idOportunidad = idOportunidad;
			this.idOportunidadVersion = idOportunidadVersion;
			this.idOportunidadAsociada = idOportunidadAsociada;
			this.nombre = nombre;
			this.fechaCreacion = fechaCreacion;
			this.fechaEntrega = fechaEntrega;
			this.fechaEstimadaCierre = fechaEstimadaCierre;
			this.importeOferta = importeOferta;
			this.idMonedaOferta = idMonedaOferta;
			this.costoReferencia = costoReferencia;
			this.calculoBaja = calculoBaja;
			this.probabilidad = probabilidad;
			this.estado = estado;
			this.clasificacion = clasificacion;
			this.responsable = responsable;
			this.descripcion = descripcion;
			this.referencia1 = referencia1;
			this.referencia2 = referencia2;
			this.referencia3 = referencia3;
			this.referencia4 = referencia4;
			this.producto = producto;
			this.idOportunidadClase1 = idOportunidadClase1;
			this.idOportunidadClase1Sub = idOportunidadClase1Sub;
			this.idOportunidadClase2 = idOportunidadClase2;
			this.idOportunidadClase2Sub = idOportunidadClase2Sub;
			this.idOportunidadClase3 = idOportunidadClase3;
			this.idOportunidadClase3Sub = idOportunidadClase3Sub;
			this.idOportunidadClase4 = idOportunidadClase4;
			this.idOportunidadClase4Sub = idOportunidadClase4Sub;
			this.idOportunidadClase5 = idOportunidadClase5;
			this.idOportunidadClase5Sub = idOportunidadClase5Sub;
			this.idOrigenDato = idOrigenDato;
			this.asignada = asignada;
			this.usuario = usuario;
			this.activo = activo;
			this.fechaAlta = fechaAlta;

			this.idCuentaTipo = idCuentaTipo;

			// The child containers always start empty even when all scalar values are supplied, so
			// any child data must be added after construction.
			imagenes = new BusinessContainer<CrmOportunidadesArchivos>();
			archivos = new BusinessContainer<CrmOportunidadesArchivos>();
			clientes = new BusinessContainer<CrmOportunidadesClientes>();
			competidores = new BusinessContainer<CrmOportunidadesCompetidores>();
			socios = new BusinessContainer<CrmOportunidadesSocios>();
			contactos = new BusinessContainer<CrmOportunidadesContactos>();
			garantias = new BusinessContainer<CrmOportunidadesGarantias>();
			notas = new BusinessContainer<CrmOportunidadesNotas>();
			asociadas = new BusinessContainer<CrmOportunidades>();
			actividades = new BusinessContainer<CRMActividad>();
			tagstipos = new BusinessContainer<CrmOportunidadesTagTipo>();
		}

		#endregion

		#region Fields

		/// <summary>
		/// Together with idOportunidadVersion this forms the identity used by Equals and
		/// GetHashCode.
		/// </summary>
		private long idOportunidad;
		private long idOportunidadVersion;
		private long idOportunidadAsociada;
		private string nombre;
		private DateTime fechaCreacion;
		private DateTime fechaEntrega;
		private DateTime fechaEstimadaCierre;
		private decimal importeOferta;
		private string idMonedaOferta;
		private decimal costoReferencia;
		private decimal calculoBaja;
		private int probabilidad;
		private long estado;
		private string clasificacion;
		private string responsable;
		private string descripcion;
		private string referencia1;
		private string referencia2;
		private string referencia3;
		private string referencia4;
		private string producto;
		private string idOportunidadClase1;
		private string idOportunidadClase1Sub;
		private string idOportunidadClase2;
		private string idOportunidadClase2Sub;
		private string idOportunidadClase3;
		private string idOportunidadClase3Sub;
		private string idOportunidadClase4;
		private string idOportunidadClase4Sub;
		private string idOportunidadClase5;
		private string idOportunidadClase5Sub;
		private long idOrigenDato;
		private string asignada;
		private string usuario;
		private bool activo;
		private DateTime fechaAlta;
		/// <summary>
		/// Has a change-tracked property and is serialized, but Copy does not transfer it.
		/// </summary>
		private bool idOportunidadVersionActiva;

		private string idCuentaTipo;
		/// <summary>
		/// Neither constructor assigns these fields, so the strings start as null, cliente_IdCuenta
		/// as 0, and cuenta, contacto and imagenPorDefecto as null until a setter or
		/// deserialization fills them.
		/// </summary>
		private string estado_NombreCompuesto;
		private string moneda_NombreCompuesto;

		private string nombre_CodigoNombre;
		private long cliente_IdCuenta;
		private string cliente_DescCuenta;
		private string estado_Nombre;
		

		private CrmCuentas cuenta;
		private CrmContacto contacto;
		private string tipoRelacion;
		private bool tieneRelacion;

		private byte[] imagenPorDefecto;
		private string imagenTipoRelacion;

		public const string TIPO_RELACION_HERMANO = "HER";
		public const string TIPO_RELACION_HIJO = "HIJ";

		/// <summary>
		/// Each container is exposed through a property with a plain setter, so a caller can
		/// replace it or set it to null without any change tracking.
		/// </summary>
		private BusinessContainer<CrmOportunidadesArchivos> imagenes;
		private BusinessContainer<CrmOportunidadesArchivos> archivos;
		private BusinessContainer<CrmOportunidadesClientes> clientes;
		private BusinessContainer<CrmOportunidadesCompetidores> competidores;
		private BusinessContainer<CrmOportunidadesSocios> socios;
		private BusinessContainer<CrmOportunidadesContactos> contactos;
		private BusinessContainer<CrmOportunidadesGarantias> garantias;
		private BusinessContainer<CrmOportunidadesNotas> notas;
		private BusinessContainer<CrmOportunidades> asociadas;
		private BusinessContainer<CRMActividad> actividades;
		private BusinessContainer<CrmOportunidadesTagTipo> tagstipos;

		/// <summary>
		/// Backs ImagenSituacion, which has no DataMember, so this value is never part of the
		/// serialized contract.
		/// </summary>
		private string imagensituacion;

		#endregion



		#region Properties


		/// <summary>
		/// The validation attributes only declare limits; this setter does not check them, so an
		/// out-of-range value is stored and only reported wherever these attributes are evaluated.
		/// </summary>
		[EvilAttributes.ValidateRequired("El campo IdOportunidad es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidad no puede superar 10 dígitos.")]
		[DataMember]
		public long IdOportunidad
		{
			get { return idOportunidad; }
			set
			{
				// The guard keeps a repeated assignment of the same value from reporting a change,
				// so reloading an unchanged value leaves the persistence state as it was.
				if (idOportunidad != value)
				{
					idOportunidad = value;
					// IsKeyChanged is raised before the state change is reported. Because this
					// value feeds Equals and GetHashCode, an instance whose key changes while it
					// sits in a hashed collection can no longer be found there under its new hash.
					IsKeyChanged = true;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidad");
				}
			}
		}

		[EvilAttributes.ValidateRequired("El campo Version de Oportunidad es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo Version de Oportunidad no puede superar 10 dígitos.")]
		[DataMember]
		public long IdOportunidadVersion
		{
			get { return idOportunidadVersion; }
			set
			{
				if (idOportunidadVersion != value)
				{
					idOportunidadVersion = value;
					// The version is part of the key as well: for example, (5, 1) and (5, 2) are
					// different objects for Equals, so changing the version raises IsKeyChanged
					// just as IdOportunidad does.
					IsKeyChanged = true;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadVersion");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(10, "El largo del campo Oportunidad Asociada no puede superar 10 dígitos.")]
		[DataMember]
		public long IdOportunidadAsociada
		{
			get { return idOportunidadAsociada; }
			set
			{
				if (idOportunidadAsociada != value)
				{
					idOportunidadAsociada = value;
					// The associated opportunity id is not part of the key, so this setter reports
					// a Modified state but leaves IsKeyChanged untouched.
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadAsociada");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(100, "El largo del campo Nombre no puede superar 100 caracteres.")]
		[DataMember]
		public string Nombre
		{
			get { return nombre; }
			set
			{
				// String != compares contents, so reassigning equal text records nothing, while
				// moving between null and empty does count: for example, a default-constructed ""
				// set to null is reported as Modified.
				if (nombre != value)
				{
					nombre = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}

		[DataMember]
		public DateTime FechaCreacion
		{
			get { return fechaCreacion; }
			set
			{
				// DateTime equality compares ticks only and ignores Kind, so a local and a UTC
				// value with the same ticks count as unchanged here and the stored Kind stays the
				// old one.
				if (fechaCreacion != value)
				{
					fechaCreacion = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "FechaCreacion");
				}
			}
		}
		[DataMember]
		public DateTime FechaEntrega
		{
			get { return fechaEntrega; }
			set
			{
				if (fechaEntrega != value)
				{
					fechaEntrega = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "FechaEntrega");
				}
			}
		}
		[DataMember]
		public DateTime FechaEstimadaCierre
		{
			get { return fechaEstimadaCierre; }
			set
			{
				if (fechaEstimadaCierre != value)
				{
					fechaEstimadaCierre = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "FechaEstimadaCierre");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(14, "El largo del campo Importe de Oferta no puede superar 14 dígitos.")]
		[DataMember]
		public decimal ImporteOferta
		{
			get { return importeOferta; }
			set
			{
				// Decimal equality is numeric, so assigning 1.00m over 1.0m is seen as no change
				// and the stored value keeps its old scale.
				if (importeOferta != value)
				{
					importeOferta = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "ImporteOferta");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(5, "El largo del campo Moneda de Oferta no puede superar 5 caracteres.")]
		[DataMember]
		public string IdMonedaOferta
		{
			get { return idMonedaOferta; }
			set
			{
				if (idMonedaOferta != value)
				{
					idMonedaOferta = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdMonedaOferta");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(14, "El largo del campo Costo de Referencia no puede superar 14 dígitos.")]
		[DataMember]
		public decimal CostoReferencia
		{
			get { return costoReferencia; }
			set
			{
				if (costoReferencia != value)
				{
					costoReferencia = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "CostoReferencia");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(14, "El largo del campo Calculo de Baja no puede superar 14 dígitos.")]
		[DataMember]
		public decimal CalculoBaja
		{
			get { return calculoBaja; }
			set
			{
				if (calculoBaja != value)
				{
					calculoBaja = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "CalculoBaja");
				}
			}
		}
		/// <summary>
		/// The setter puts no range on the integer; only the declared 6-digit length limit applies,
		/// and only where the attributes are evaluated.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(6, "El largo del campo Probabilidad no puede superar 6 dígitos.")]
		[DataMember]
		public int Probabilidad
		{
			get { return probabilidad; }
			set
			{
				if (probabilidad != value)
				{
					probabilidad = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Probabilidad");
				}
			}
		}
		/// <summary>
		/// Estado is a numeric code, while its readable forms live separately in Estado_Nombre and
		/// Estado_NombreCompuesto, which nothing here keeps in step with this value.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(10, "El largo de campo IdOportunidadEstado no puede superar 10 dígitos.")]
		[DataMember]
		public long Estado
		{
			get { return estado; }
			set
			{
				if (estado != value)
				{
					estado = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Estado");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(5, "El largo del campo Clasificacion no puede superar 5 caracteres.")]
		[DataMember]
		public string Clasificacion
		{
			get { return clasificacion; }
			set
			{
				if (clasificacion != value)
				{
					clasificacion = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Clasificacion");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(100, "El largo del campo Responsable no puede superar 100 caracteres.")]
		[DataMember]
		public string Responsable
		{
			get { return responsable; }
			set
			{
				if (responsable != value)
				{
					responsable = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Responsable");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(1000, "El largo del campo Descripcion no puede superar 1000 caracteres.")]
		[DataMember]
		public string Descripcion
		{
			get { return descripcion; }
			set
			{
				if (descripcion != value)
				{
					descripcion = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(20, "El largo del campo Referencia 1 no puede superar 20 caracteres.")]
		[DataMember]
		public string Referencia1
		{
			get { return referencia1; }
			set
			{
				if (referencia1 != value)
				{
					referencia1 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Referencia1");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(20, "El largo del campo Referencia 2 no puede superar 20 caracteres.")]
		[DataMember]
		public string Referencia2
		{
			get { return referencia2; }
			set
			{
				if (referencia2 != value)
				{
					referencia2 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Referencia2");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(20, "El largo dl campo Referencia 3 no puede superar 20 caracteres.")]
		[DataMember]
		public string Referencia3
		{
			get { return referencia3; }
			set
			{
				if (referencia3 != value)
				{
					referencia3 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Referencia3");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(20, "El largo del campo Referencia 4 no puede superar 20 caracteres.")]
		[DataMember]
		public string Referencia4
		{
			get { return referencia4; }
			set
			{
				if (referencia4 != value)
				{
					referencia4 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Referencia4");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(50, "El largo del campo Producto no puede superar 50 caracteres.")]
		[DataMember]
		public string Producto
		{
			get { return producto; }
			set
			{
				if (producto != value)
				{
					producto = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Producto");
				}
			}
		}

		/// <summary>
		/// IdCuentaTipo is a string despite the "dígitos" wording in its message; the limit is ten
		/// characters of text as stored.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdCuentaTipo no puede superar 10 dígitos.")]
		[DataMember]
		public string IdCuentaTipo
		{
			get { return idCuentaTipo; }
			set
			{
				if (idCuentaTipo != value)
				{
					idCuentaTipo = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdCuentaTipo");
				}
			}
		}

		/// <summary>
		/// The five class and sub-class pairs are plain independent strings: no setter checks that
		/// a Sub value belongs to its class, and changing a class does not clear its Sub.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase1 no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase1
		{
			get { return idOportunidadClase1; }
			set
			{
				if (idOportunidadClase1 != value)
				{
					idOportunidadClase1 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase1");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase1Sub no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase1Sub
		{
			get { return idOportunidadClase1Sub; }
			set
			{
				if (idOportunidadClase1Sub != value)
				{
					idOportunidadClase1Sub = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase1Sub");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase2 no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase2
		{
			get { return idOportunidadClase2; }
			set
			{
				if (idOportunidadClase2 != value)
				{
					idOportunidadClase2 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase2");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase2Sub no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase2Sub
		{
			get { return idOportunidadClase2Sub; }
			set
			{
				if (idOportunidadClase2Sub != value)
				{
					idOportunidadClase2Sub = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase2Sub");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase3 no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase3
		{
			get { return idOportunidadClase3; }
			set
			{
				if (idOportunidadClase3 != value)
				{
					idOportunidadClase3 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase3");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase3Sub no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase3Sub
		{
			get { return idOportunidadClase3Sub; }
			set
			{
				if (idOportunidadClase3Sub != value)
				{
					idOportunidadClase3Sub = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase3Sub");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase4 no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase4
		{
			get { return idOportunidadClase4; }
			set
			{
				if (idOportunidadClase4 != value)
				{
					idOportunidadClase4 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase4");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase4Sub no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase4Sub
		{
			get { return idOportunidadClase4Sub; }
			set
			{
				if (idOportunidadClase4Sub != value)
				{
					idOportunidadClase4Sub = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase4Sub");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase5 no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase5
		{
			get { return idOportunidadClase5; }
			set
			{
				if (idOportunidadClase5 != value)
				{
					idOportunidadClase5 = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase5");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase5Sub no puede superar 10 dígitos.")]
		[DataMember]
		public string IdOportunidadClase5Sub
		{
			get { return idOportunidadClase5Sub; }
			set
			{
				if (idOportunidadClase5Sub != value)
				{
					idOportunidadClase5Sub = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadClase5Sub");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOrigenDato no puede superar 10 dígitos.")]
		[DataMember]
		public long IdOrigenDato
		{
			get { return idOrigenDato; }
			set
			{
				if (idOrigenDato != value)
				{
					idOrigenDato = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOrigenDato");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(255, "El largo del campo Asignada no puede superar 255 caracteres.")]
		[DataMember]
		public string Asignada
		{
			get { return asignada; }
			set
			{
				if (asignada != value)
				{
					asignada = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Asignada");
				}
			}
		}
		[EvilAttributes.ValidateMaxLength(255, "El largo del campo Usuario no puede superar 255 caracteres.")]
		[DataMember]
		public string Usuario
		{
			get { return usuario; }
			set
			{
				if (usuario != value)
				{
					usuario = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Usuario");
				}
			}
		}
		/// <summary>
		/// Activo is true on a default-constructed object and is transferred by Copy like the other
		/// scalar fields.
		/// </summary>
		[DataMember]
		public bool Activo
		{
			get { return activo; }
			set
			{
				if (activo != value)
				{
					activo = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Activo");
				}
			}
		}
		/// <summary>
		/// Copy leaves this flag unchanged, so after copying from another version the active flag
		/// still reflects this instance.
		/// </summary>
		[DataMember]
		public bool IdOportunidadVersionActiva
		{
			get { return idOportunidadVersionActiva; }
			set
			{
				if (idOportunidadVersionActiva != value)
				{
					idOportunidadVersionActiva = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "IdOportunidadVersionActiva");
				}
			}
		}
		[DataMember]
		public DateTime FechaAlta
		{
			get { return fechaAlta; }
			set
			{
				if (fechaAlta != value)
				{
					fechaAlta = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "FechaAlta");
				}
			}
		}
		/// <summary>
		/// The container setters only swap the reference; they raise no change notification and
		/// record no persistence state, and a null assigned here makes getNextArchivoCod throw when
		/// it enumerates.
		/// </summary>
		[DataMember]
		public BusinessContainer<CrmOportunidadesArchivos> Archivos
		{
			get { return archivos; }
			set { archivos = value; }
		}
		[DataMember]
		public BusinessContainer<CrmOportunidadesArchivos> Imagenes
		{
			get { return imagenes; }
			set { imagenes = value; }
		}
		/// <summary>
		/// Replacing Clientes does not touch Cliente_IdCuenta, Cliente_DescCuenta or
		/// CantidadCuentas, which are separate values.
		/// </summary>
		[DataMember]
		public BusinessContainer<CrmOportunidadesClientes> Clientes
		{
			get { return clientes; }
			set { clientes = value; }
		}
		[DataMember]
		public BusinessContainer<CrmOportunidadesCompetidores> Competidores
		{
			get { return competidores; }
			set { competidores = value; }
		}
		[DataMember]
		public BusinessContainer<CrmOportunidadesSocios> Socios
		{
			get { return socios; }
			set { socios = value; }
		}
		[DataMember]
		public BusinessContainer<CrmOportunidadesContactos> Contactos
		{
			get { return contactos; }
			set { contactos = value; }
		}
		[DataMember]
		public BusinessContainer<CrmOportunidadesGarantias> Garantias
		{
			get { return garantias; }
			set { garantias = value; }
		}
		[DataMember]
		public BusinessContainer<CrmOportunidadesNotas> Notas
		{
			get { return notas; }
			set { notas = value; }
		}
		/// <summary>
		/// Holds other instances of this same type, so membership checks on it use the
		/// id-plus-version equality defined below.
		/// </summary>
		[DataMember]
		public BusinessContainer<CrmOportunidades> Asociadas
		{
			get { return asociadas; }
			set { asociadas = value; }
		}
		[DataMember]
		public BusinessContainer<CRMActividad> Actividades
		{
			get { return actividades; }
			set { actividades = value; }
		}
		[DataMember]
		public BusinessContainer<CrmOportunidadesTagTipo> TagsTipos
		{
			get { return tagstipos; }
			set { tagstipos = value; }
		}
		/// <summary>
		/// Unlike the tracked properties, this setter always raises PropertyChanged, even for an
		/// unchanged value, and never calls ChangePersistenceState, so relation fields do not mark
		/// the record as modified.
		/// </summary>
		[DataMember]
		public bool TieneRelacion
		{
			get { return tieneRelacion; }
			set
			{
				tieneRelacion = value;
				OnPropertyChanged("TieneRelacion");
			}
		}
		/// <summary>
		/// Same pattern as TieneRelacion: notification on every assignment, no persistence state.
		/// </summary>
		[DataMember]
		public string TipoRelacion
		{
			get { return tipoRelacion; }
			set
			{
				tipoRelacion = value;
				OnPropertyChanged("TipoRelacion");
			}
		}

		/// <summary>
		/// Has no DataMember, so it is not serialized and comes back null after deserialization; it
		/// only raises a change notification.
		/// </summary>
		public string ImagenTipoRelacion
		{
			get { return imagenTipoRelacion; }
			set
			{
				imagenTipoRelacion = value;
				OnPropertyChanged("ImagenTipoRelacion");
			}
		}

		[DataMember]
		public byte[] ImagenPorDefecto
		{
			get { return imagenPorDefecto; }
			set
			{
				// For a byte array != compares references, so assigning a new array with identical
				// bytes still counts as a change and is reported as Modified.
				if (imagenPorDefecto != value)
				{
					imagenPorDefecto = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "ImagenPorDefecto");
				}
			}
		}


		/// <summary>
		/// Although these composite-name strings are separate from the code fields they appear to
		/// describe, they are change-tracked like stored columns, so setting them on a clean object
		/// marks it Modified.
		/// </summary>
		[DataMember]
		public string Moneda_NombreCompuesto
		{
			get { return moneda_NombreCompuesto; }
			set
			{
				if (moneda_NombreCompuesto != value)
				{
					moneda_NombreCompuesto = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Moneda_NombreCompuesto");
				}
			}
		}
		[DataMember]
		public string Estado_NombreCompuesto
		{
			get { return estado_NombreCompuesto; }
			set
			{
				if (estado_NombreCompuesto != value)
				{
					estado_NombreCompuesto = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Estado_NombreCompuesto");
				}
			}
		}
		[DataMember]
		public string Estado_Nombre
		{
			get { return estado_Nombre; }
			set
			{
				if (estado_Nombre != value)
				{
					estado_Nombre = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "estado_Nombre");
				}
			}
		}
		/// <summary>
		/// Cuenta and Contacto hold whole related objects; only the reference is stored, and
		/// nothing here syncs them with Cliente_IdCuenta or the Clientes container.
		/// </summary>
		[DataMember]
		public CrmCuentas Cuenta
		{
			get { return cuenta; }
			set
			{
				if (cuenta != value)
				{
					cuenta = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Cuenta");
				}
			}
		}
		[DataMember]
		public CrmContacto Contacto
		{
			get { return contacto; }
			set
			{
				if (contacto != value)
				{
					contacto = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Contacto");
				}
			}
		}
		[DataMember]
		public string Nombre_CodigoNombre
		{
			get { return nombre_CodigoNombre; }
			set
			{
				if (nombre_CodigoNombre != value)
				{
					nombre_CodigoNombre = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Nombre_CodigoNombre");
				}
			}
		}

		/// <summary>
		/// Lives beside the Clientes container and is tracked on its own; Copy does not transfer
		/// it.
		/// </summary>
		[DataMember]
		public long Cliente_IdCuenta
		{
			get { return cliente_IdCuenta; }
			set
			{
				if (cliente_IdCuenta != value)
				{
					cliente_IdCuenta = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Cliente_IdCuenta");
				}
			}
		}

		[DataMember]
		public string Cliente_DescCuenta
		{
			get { return cliente_DescCuenta; }
			set
			{
				if (cliente_DescCuenta != value)
				{
					cliente_DescCuenta = value;
					ChangePersistenceState(Attributes.PersistenceStateEnum.Modified, "Cliente_DescCuenta");
				}
			}
		}

		/// <summary>
		/// The auto-properties from here on are plain serialized values with no change notification
		/// and no persistence tracking, so assigning them never marks the record as modified.
		/// </summary>
		[DataMember]
		public int CantidadCuentas { get; set; }

		[DataMember]
		public int CantidadCompetidores { get; set; }

		[DataMember]
		public int CantidadSocios { get; set; }

		[DataMember]
		public string PaisCuentaPrincipal { get; set; }

		[DataMember]
		public string ProvinciaCuentaPrincipal { get; set; }

		[DataMember]
		public string PoblacionCuentaPrincipal { get; set; }

		[DataMember]
		public string CodigoPostalCuentaPrincipal { get; set; }
         

		#region Propiedades del Competidor Seleccionado

		/// <summary>
		/// These competitor values are flat fields on the opportunity itself, separate from the
		/// Competidores container; nothing here fills them from or writes them back to any
		/// container item.
		/// </summary>
		[DataMember]
		public string Nombre_Competidor { get; set; }

		[DataMember]
		public long IdCuenta_Competidor { get; set; }

		[DataMember]
		public string Moneda_Competidor { get; set; }

		[DataMember]
		public decimal Importe_Competidor { get; set; }

		[DataMember]
		public decimal ImporteReal_Competidor { get; set; }

		[DataMember]
		public decimal MargenTeorico_Competidor { get; set; }

		[DataMember]
		public decimal CalculoBaja_Competidor { get; set; }

		[DataMember]
		public decimal BajaTemeraria_Competidor { get; set; }

		[DataMember]
		public decimal Puntuacion1_Competidor { get; set; }

		[DataMember]
		public decimal Puntuacion2_Competidor { get; set; }

		[DataMember]
		public decimal Puntuacion3_Competidor { get; set; }

		[DataMember]
		public decimal PuntuacionTotal_Competidor { get; set; }

		[DataMember]
		public bool Adjudicado_Competidor { get; set; }

		[DataMember]
		public string Comentario_Competidor { get; set; }

		#endregion

		#region Propiedades de la Garantía Seleccionada

		/// <summary>
		/// Like the competitor block, these guarantee values are untracked fields independent of
		/// the Garantias container and of getNextIdGarantia.
		/// </summary>
		[DataMember]
		public decimal Importe_Garantia { get; set; }

		[DataMember]
		public string Moneda_Garantia { get; set; }

		[DataMember]
		public DateTime FehaInicio_Garantia { get; set; }

		[DataMember]
		public DateTime FechaFin_Garantia { get; set; }

		[DataMember]
		public bool Recuperada_Garantia { get; set; }

		[DataMember]
		public string Referencia_Garantia { get; set; }

		[DataMember]
		public string Comentario_Garantia { get; set; }


		#endregion

		/// <summary>
		/// Not a DataMember, so it is not serialized; the setter only raises a change notification.
		/// </summary>
		public string ImagenSituacion
		{
			get { return imagensituacion; }
			set
			{
				imagensituacion = value;
				OnPropertyChanged("ImagenSituacion");
			}
		}

		#endregion






		#region Base Methods

		/// <summary>
		/// Returns false for null or any other type; otherwise two instances are equal when both
		/// IdOportunidad and IdOportunidadVersion match, whatever their other fields hold.
		/// </summary>
		public override bool Equals(Object obj)
		{
			return obj is CrmOportunidades &&
				(idOportunidad.Equals(((CrmOportunidades)obj).IdOportunidad) &&
				idOportunidadVersion.Equals(((CrmOportunidades)obj).IdOportunidadVersion));
		}

		public override int GetHashCode()
		{
			// Built from the same two values as Equals, so equal objects always hash alike. String
			// hash codes are not stable across processes in .NET Core, so this value must not be
			// stored or shared outside the running process.
			return idOportunidad.ToString().GetHashCode() + idOportunidadVersion.ToString().GetHashCode();
		}

		public CrmOportunidades Clone()
		{
			// Casts whatever the base GetClone returns; how deep the copy goes, including the
			// child containers, is decided there.
			return (CrmOportunidades)GetClone();
		}

		public override void Copy(BusinessObject objBO)
		{
			// The hard cast throws InvalidCastException for any other BusinessObject type, and a
			// null argument fails on the first property read.
			var objType = (CrmOportunidades)objBO;

			// Assigning through the public setters rather than the fields means every differing
			// value is reported as Modified, and differing keys also raise IsKeyChanged on this
			// instance.
			IdOportunidad = objType.IdOportunidad;
			IdOportunidadVersion = objType.IdOportunidadVersion;
			IdOportunidadAsociada = objType.IdOportunidadAsociada;
			Nombre = objType.Nombre;
			FechaCreacion = objType.FechaCreacion;
			FechaEntrega = objType.FechaEntrega;
			FechaEstimadaCierre = objType.FechaEstimadaCierre;
			ImporteOferta = objType.ImporteOferta;
			IdMonedaOferta = objType.IdMonedaOferta;
			CostoReferencia = objType.CostoReferencia;
			CalculoBaja = objType.CalculoBaja;
			// The order of these assignments does not matter, since each setter touches only its
			// own field.
			IdCuentaTipo = objType.IdCuentaTipo;
			Probabilidad = objType.Probabilidad;
			Estado = objType.Estado;
			Clasificacion = objType.Clasificacion;
			Responsable = objType.Responsable;
			Descripcion = objType.Descripcion;
			Referencia1 = objType.Referencia1;
			Referencia2 = objType.Referencia2;
			Referencia3 = objType.Referencia3;
			Referencia4 = objType.Referencia4;
			Producto = objType.Producto;
			IdOportunidadClase1 = objType.IdOportunidadClase1;
			IdOportunidadClase1Sub = objType.IdOportunidadClase1Sub;
			IdOportunidadClase2 = objType.IdOportunidadClase2;
			IdOportunidadClase2Sub = objType.IdOportunidadClase2Sub;
			IdOportunidadClase3 = objType.IdOportunidadClase3;
			IdOportunidadClase3Sub = objType.IdOportunidadClase3Sub;
			IdOportunidadClase4 = objType.IdOportunidadClase4;
			IdOportunidadClase4Sub = objType.IdOportunidadClase4Sub;
			IdOportunidadClase5 = objType.IdOportunidadClase5;
			IdOportunidadClase5Sub = objType.IdOportunidadClase5Sub;
			IdOrigenDato = objType.IdOrigenDato;
			Asignada = objType.Asignada;
			Usuario = objType.Usuario;
			Activo = objType.Activo;
			// Copying ends at the scalar fields: the child containers, IdOportunidadVersionActiva,
			// the relation and image fields, the composite names, Cuenta, Contacto and all
			// auto-properties keep this instance's own values.
			FechaAlta = objType.FechaAlta;

		}

		#endregion

		#region Methods

		/// <summary>
		/// Raises change notifications for the two display strings without assigning them, for when
		/// their displayed text must be refreshed even though the fields were not set again through
		/// their properties.
		/// </summary>
		public void notifyChanges()
		{
			OnPropertyChanged("Cliente_DescCuenta");
			OnPropertyChanged("Nombre_CodigoNombre");
		}

		public long getNextIdGarantia()
		{
			// Returns one more than the largest IdGarantia in Garantias, or 1 when the container
			// is empty. For example, ids 3, 7, 5 go 1 to 4 on 3, 4 to 8 on 7, then 5 is below 8,
			// so the result is 8.
			long idNext = 1;
			foreach (var g in Garantias)
			{
				// Using >= instead of a sort makes the result independent of order and duplicates;
				// zero and negative ids never beat the start value of 1.
				if (g.IdGarantia >= idNext)
				{
					idNext = g.IdGarantia + 1;
				}
			}
			return idNext;
		}

		public long getNextIdNota()
		{
			long idNext = 1;
			// Same scan over Notas by IdNota: ids 2 and 2 give 3, and an empty container gives 1.
			foreach (var g in Notas)
			{
				if (g.IdNota >= idNext)
				{
					idNext = g.IdNota + 1;
				}
			}
			return idNext;
		}
		public long getNextArchivoCod()
		{
			// Scans Archivos only; Imagenes holds the same item type but is not consulted, so this
			// number is unique among files alone, not across both containers.
			long IdNext = 1;
			foreach (var g in Archivos)
			{
				if (g.IdArchivo >= IdNext)
				{
					IdNext = g.IdArchivo + 1;
				}
			}
			return IdNext;
		}

		#endregion
	}
}
