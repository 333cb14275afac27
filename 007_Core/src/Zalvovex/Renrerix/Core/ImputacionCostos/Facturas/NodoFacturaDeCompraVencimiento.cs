using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Facturas
{
	/// <summary>
	/// Define las propiedades de una factura de compra generada a partir de los datos
	/// que provienen de los vencimientos de la tabla CompraVencimientoProg.
	/// </summary>
	[DataContract]
    public class NodoFacturaDeCompraVencimiento : BusinessObject
    {
		#region Constructors 

		/// <summary>
		/// Instancia un objeto de la clase NodoFacturaDeCompraVencimiento y lo inicializa.
		/// </summary>
		public NodoFacturaDeCompraVencimiento()
		{
			// Datos Empresa
			this.empresaId = String.Empty;
			// Together with empresaId above and facturaTipo and facturaNumero below, empty strings
			// keep Equals and GetHashCode from throwing on a node built by this constructor.
			this.empresaCodigo = String.Empty;
			this.empresaNombre = String.Empty;
			this.empresaMonedaBaseCodigo = String.Empty;
			this.empresaMonedaBaseNombre = String.Empty;

			// Datos Delegacion
			this.delegacionCodigo = 0;
			this.delegacionNombre = String.Empty;

			// Datos Proveedor
			this.proveedorId = 0;
			this.proveedorCodigo = String.Empty;
			this.proveedorNombre = String.Empty;

			// Datos Forma de pago
			this.formaDePagoCodigo = String.Empty;
			this.formaDePagoNombre = String.Empty;

			// Datos Factura
			this.facturaTipo = String.Empty;
			this.facturaMonedaCodigo = String.Empty;
			this.facturaMonedaNombre = String.Empty;
			this.facturaNumero = String.Empty; 
			// Dates start at DateUtil.NullValueGenexus, the value this code uses for an unset
			// date. A check for a missing date must compare against that constant.
			this.facturaFecha = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
			this.facturaFechaTipoCambio = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
			this.facturaTipoCambio = 0M;
			this.facturaFechaVencimiento = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
			this.facturaFechaVencimientoPago = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
			this.facturaVencimientoEstado = String.Empty;
			this.facturaVencimientoNumero = 0;
			this.facturaVencimientoImporteMO = 0;
			this.facturaVencimientoImporteMB = 0;
			this.facturaVencimientoTipoDocumentoCodigo = 0;
			this.facturaVencimientoTipoDocumentoNombre = String.Empty;

			// Datos paar el conjunto de facturas a las que se pueden aplicar los anticipos seleccionados.
			this.facturaVencimientoAnticipoTipo = String.Empty;
			this.facturaVencimientoAnticipoCodigo = String.Empty;
			this.facturaVencimientoAnticipoObra = String.Empty;
			this.facturaVencimientoAnticipoPCompraEmpresa = String.Empty;
			this.facturaVencimientoAnticipoPCompraTipo = String.Empty;
			this.facturaVencimientoAnticipoPCompraId = 0;
			this.facturaVencimientoAnticipoMonedaOrigen = 0M;
			// The advance amounts start at zero, which is the same value as an advance of zero, so
			// a fresh node cannot be told apart from one with no advances applied.
			this.facturaVencimientoAnticipoMonedaBase = 0M;
		}


		/// <summary>
		/// No argument is checked. A null empresaId, facturaTipo or facturaNumero is stored as it
		/// is and later makes Equals and GetHashCode throw. Fields are assigned directly, so
		/// building a node never calls ChangePersistenceState or sets IsKeyChanged. Many
		/// neighbouring parameters share a type (strings, decimals, dates), so a swapped argument
		/// still compiles.
		/// </summary>
		public NodoFacturaDeCompraVencimiento( 
			String empresaId, 
			String empresaCodigo, 
			String empresaNombre, 
			String empresaMonedaBaseCodigo, 
			String empresaMonedaBaseNombre, 
			int    delegacionCodigo, 
			String delegacionNombre, 
			long   proveedorId,
			String proveedorCodigo,
			String proveedorNombre,
			String formaDePagoCodigo, 
			String formaDePagoNombre, 
			String facturaTipo, 
			String facturaMonedaCodigo, 
			String facturaMonedaNombre, 
			String facturaNumero, 
			DateTime facturaFecha, 
			DateTime facturaFechaTipoCambio, 
			decimal  facturaTipoCambio, 
			DateTime facturaFechaVencimiento, 
			DateTime facturaFechaVencimientoPago,
			String   facturaVencimientoEstado, 
			int    facturaVencimientoNumero, 
			decimal  facturaVencimientoImporteMO, 
			decimal  facturaVencimientoImporteMB, 
			long     facturaVencimientoTipoDocumentoCodigo, 
			String   facturaVencimientoTipoDocumentoNombre,
			String   facturaVencimientoAnticipoTipo,
			String   facturaVencimientoAnticipoCodigo,
			String   facturaVencimientoAnticipoObra,
			String   facturaVencimientoAnticipoPCompraEmpresa,
			String   facturaVencimientoAnticipoPCompraTipo,
			long     facturaVencimientoAnticipoPCompraId,
			decimal  facturaVencimientoAnticipoMonedaOrigen,
			decimal  facturaVencimientoAnticipoMonedaBase
			)
		{
			// Datos Empresa
			this.empresaId = empresaId;
			this.empresaCodigo = empresaCodigo;
			this.empresaNombre = empresaNombre;
			this.empresaMonedaBaseCodigo = empresaMonedaBaseCodigo;
			this.empresaMonedaBaseNombre = empresaMonedaBaseNombre;

			// Datos Delegacion
			this.delegacionCodigo = delegacionCodigo;
			this.delegacionNombre = delegacionNombre;

			// Datos Proveedor
			this.proveedorId = proveedorId;
			this.proveedorCodigo = proveedorCodigo;
			this.proveedorNombre = proveedorNombre;

			// Datos Forma de pago
			this.formaDePagoCodigo = formaDePagoCodigo;
			this.formaDePagoNombre = formaDePagoNombre;

			// Datos Factura
			this.facturaTipo = facturaTipo;
			this.facturaMonedaCodigo = facturaMonedaCodigo;
			this.facturaMonedaNombre = facturaMonedaNombre;
			this.facturaNumero = facturaNumero;
			this.facturaFecha = facturaFecha;
			this.facturaFechaTipoCambio = facturaFechaTipoCambio;
			this.facturaTipoCambio = facturaTipoCambio;
			this.facturaFechaVencimiento = facturaFechaVencimiento;
			this.facturaFechaVencimientoPago = facturaFechaVencimientoPago;
			this.facturaVencimientoEstado = facturaVencimientoEstado;
			// Assigned from the argument with no range check, so zero or a negative number is
			// stored and still takes part in Equals.
			this.facturaVencimientoNumero = facturaVencimientoNumero; 
			this.facturaVencimientoImporteMO = facturaVencimientoImporteMO;
			this.facturaVencimientoImporteMB = facturaVencimientoImporteMB;
			this.facturaVencimientoTipoDocumentoCodigo = facturaVencimientoTipoDocumentoCodigo;
			this.facturaVencimientoTipoDocumentoNombre = facturaVencimientoTipoDocumentoNombre;
			this.facturaVencimientoAnticipoTipo = facturaVencimientoAnticipoTipo;
			this.facturaVencimientoAnticipoCodigo = facturaVencimientoAnticipoCodigo;
			this.facturaVencimientoAnticipoObra = facturaVencimientoAnticipoObra;
			this.facturaVencimientoAnticipoPCompraEmpresa = facturaVencimientoAnticipoPCompraEmpresa;
			this.facturaVencimientoAnticipoPCompraTipo = facturaVencimientoAnticipoPCompraTipo;
			this.facturaVencimientoAnticipoPCompraId = facturaVencimientoAnticipoPCompraId;
			this.facturaVencimientoAnticipoMonedaOrigen = facturaVencimientoAnticipoMonedaOrigen;
			this.facturaVencimientoAnticipoMonedaBase = facturaVencimientoAnticipoMonedaBase;
		}
		
		
		#endregion Constructors 

		#region Public Properties 

		#region Datos Empresa
		
		/// <summary>
		/// empresaId is one of the six fields behind Equals and GetHashCode, with facturaTipo,
		/// proveedorId, facturaNumero, facturaFecha and facturaVencimientoNumero. Changing any of
		/// them while the node is a dictionary key or sits in a hash set leaves it filed under the
		/// old hash, and lookups stop finding it.
		/// </summary>
		string empresaId;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad EmpresaId
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad EmpresaId.</value>
		[DataMember]
		public String EmpresaId
		{
			get { return empresaId; }
			set {
				// The field is written and the state changed only when the value differs, so
				// assigning the same value again leaves the persistence state untouched. String
				// comparison is ordinal, so null and empty count as different values.
				if (empresaId != value)
				{ 
					empresaId = value;
					// Every setter in the company, branch, supplier, payment and invoice groups
					// raises IsKeyChanged, even for names and amounts that Equals ignores.
					// DataContractSerializer sets DataMember properties through these setters
					// without running a constructor. A deserialized node therefore gets Modified
					// and IsKeyChanged for each member that differs from the type default.
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "EmpresaId" );
				}
			}
		}
		

		string empresaCodigo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad EmpresaCodigo
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad EmpresaCodigo.</value>
		[DataMember]
		public String EmpresaCodigo
		{
			get { return empresaCodigo; }
			set {
				if (empresaCodigo != value)
				{ 
					empresaCodigo = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "EmpresaCodigo" );
				}
			}
		}


		string empresaNombre;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad EmpresaNombre
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad EmpresaNombre.</value>
		[DataMember]
		public String EmpresaNombre
		{
			get { return empresaNombre; }
			set {
				if (empresaNombre != value)
				{ 
					empresaNombre = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "EmpresaNombre" );
				}
			}
		}



		string empresaMonedaBaseCodigo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad EmpresaMonedaBaseCodigo.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad EmpresaMonedaBaseCodigo.</value>
		[DataMember]
		public String EmpresaMonedaBaseCodigo
		{
			get { return empresaMonedaBaseCodigo; }
			set {
				if (empresaMonedaBaseCodigo != value)
				{ 
					empresaMonedaBaseCodigo = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "EmpresaMonedaBaseCodigo" );
				}
			}
		}


		string empresaMonedaBaseNombre;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad EmpresaMonedaBaseNombre.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad EmpresaMonedaBaseNombre.</value>
		[DataMember]
		public String EmpresaMonedaBaseNombre
		{
			get { return empresaMonedaBaseNombre; }
			set {
				if (empresaMonedaBaseNombre != value)
				{ 
					empresaMonedaBaseNombre = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "EmpresaMonedaBaseNombre" );
				}
			}
		}

	

		#endregion Datos Empresa

		#region Datos Delegacion

		int delegacionCodigo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad DelegacionCodigo.
		/// </summary>
		/// <value>El valor int que será asignado a la propiedad DelegacionCodigo.</value>
		[DataMember]
		public int DelegacionCodigo
		{
			get { return delegacionCodigo; }
			set {
				if (delegacionCodigo != value)
				{ 
					delegacionCodigo = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "DelegacionCodigo" );
				}
			}
		}


		string delegacionNombre;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad DelegacionNombre.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad DelegacionNombre.</value>
		[DataMember]
		public String DelegacionNombre
		{
			get { return delegacionNombre; }
			set {
				if (delegacionNombre != value)
				{ 
					delegacionNombre = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "DelegacionNombre" );
				}
			}
		}
	

		#endregion Datos Delegacion

		#region Datos Proveedor

		/// <summary>
		/// Identity uses proveedorId, not proveedorCodigo. Two nodes with the same id and different
		/// codes are equal.
		/// </summary>
		long proveedorId;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad ProveedorId.
		/// </summary>
		/// <value>El valor long que será asignado a la propiedad ProveedorId.</value>
		[DataMember]
		public long ProveedorId
		{
			get { return proveedorId; }
			set {
				if (proveedorId != value)
				{ 
					proveedorId = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "ProveedorId" );
				}
			}
		}


		string proveedorCodigo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad ProveedorCodigo.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad ProveedorCodigo.</value>
		[DataMember]
		public string ProveedorCodigo
		{
			get { return proveedorCodigo; }
			set {
				if (proveedorCodigo != value)
				{ 
					proveedorCodigo = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "ProveedorCodigo" );
				}
			}
		}


		string proveedorNombre;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad ProveedorNombre.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad ProveedorNombre.</value>
		[DataMember]
		public string ProveedorNombre
		{
			get { return proveedorNombre; }
			set {
				if (proveedorNombre != value)
				{ 
					proveedorNombre = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "ProveedorNombre" );
				}
			}
		}
	
		#endregion Datos Proveedor

		#region Datos Forma de Pago

		string formaDePagoCodigo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FormaDePagoCodigo.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FormaDePagoCodigo.</value>
		[DataMember]
		public String FormaDePagoCodigo
		{
			get { return formaDePagoCodigo; }
			set {
				if (formaDePagoCodigo != value)
				{ 
					formaDePagoCodigo = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FormaDePagoCodigo" );
				}
			}
		}


		string formaDePagoNombre;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FormaDePagoNombre.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FormaDePagoNombre.</value>
		[DataMember]
		public String FormaDePagoNombre
		{
			get { return formaDePagoNombre; }
			set {
				if (formaDePagoNombre != value)
				{ 
					formaDePagoNombre = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FormaDePagoNombre" );
				}
			}
		}
	

		#endregion Datos Forma de Pago

		#region Datos Factura

		string facturaTipo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaTipo.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaTipo.</value>
		[DataMember]
		public String FacturaTipo
		{
			get { return facturaTipo; }
			set {
				if (facturaTipo != value)
				{ 
					facturaTipo = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaTipo" );
				}
			}
		}
	

		string facturaMonedaCodigo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaMonedaCodigo.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaMonedaCodigo.</value>
		[DataMember]
		public String FacturaMonedaCodigo
		{
			get { return facturaMonedaCodigo; }
			set {
				if (facturaMonedaCodigo != value)
				{ 
					facturaMonedaCodigo = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaMonedaCodigo" );
				}
			}
		}


		string facturaMonedaNombre;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaMonedaNombre.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaMonedaNombre.</value>
		[DataMember]
		public String FacturaMonedaNombre
		{
			get { return facturaMonedaNombre; }
			set {
				if (facturaMonedaNombre != value)
				{ 
					facturaMonedaNombre = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaMonedaNombre" );
				}
			}
		}


		/// <summary>
		/// The invoice number is a string compared ordinally with case, so "a-1" and "A-1" are
		/// different invoices for Equals.
		/// </summary>
		string facturaNumero;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaNumero.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaNumero.</value>
		[DataMember]
		public String FacturaNumero
		{
			get { return facturaNumero; }
			set {
				if (facturaNumero != value)
				{ 
					facturaNumero = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaNumero" );
				}
			}
		}

		DateTime facturaFecha;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaFecha.
		/// </summary>
		/// <value>El valor DateTime que será asignado a la propiedad FacturaFecha.</value>
		[DataMember]
		public DateTime FacturaFecha
		{
			get { return facturaFecha; }
			set {
				// DateTime != compares ticks only, so a value that differs just in Kind (Local
				// against Utc with the same ticks) is not treated as a change.
				if (facturaFecha != value)
				{ 
					facturaFecha = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaFecha" );
				}
			}
		}

		DateTime  facturaFechaTipoCambio;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaFechaTipoCambio.
		/// </summary>
		/// <value>El valor DateTime que será asignado a la propiedad FacturaFechaTipoCambio.</value>
		[DataMember]
		public DateTime  FacturaFechaTipoCambio
		{
			get { return facturaFechaTipoCambio; }
			set {
				if (facturaFechaTipoCambio != value)
				{ 
					facturaFechaTipoCambio = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaFechaTipoCambio" );
				}
			}
		}

		decimal facturaTipoCambio;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaTipoCambio.
		/// </summary>
		/// <value>El valor decimal que será asignado a la propiedad FacturaTipoCambio.</value>
		[DataMember]
		public decimal FacturaTipoCambio
		{
			get { return facturaTipoCambio; }
			set {
				// Decimal != compares numeric value, so assigning 1.00 over 1.0 counts as no
				// change. Modified is not raised, and the stored 1.0 keeps its scale. The amount
				// fields below behave the same way.
				if (facturaTipoCambio != value)
				{ 
					facturaTipoCambio = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaTipoCambio" );
				}
			}
		}

		DateTime facturaFechaVencimiento;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaFechaVencimiento.
		/// </summary>
		/// <value>El valor fecha DateTime que será asignado a la propiedad FacturaFechaVencimiento.</value>
		[DataMember]
		public DateTime FacturaFechaVencimiento
		{
			get { return facturaFechaVencimiento; }
			set {
				if (facturaFechaVencimiento != value)
				{ 
					facturaFechaVencimiento = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaFechaVencimiento" );
				}
			}
		}

		DateTime facturaFechaVencimientoPago;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaFechaVencimientoPago.
		/// </summary>
		/// <value>El valor DateTime que será asignado a la propiedad FacturaFechaVencimientoPago.</value>
		[DataMember]
		public DateTime FacturaFechaVencimientoPago
		{
			get { return facturaFechaVencimientoPago; }
			set {
				if (facturaFechaVencimientoPago != value)
				{ 
					facturaFechaVencimientoPago = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaFechaVencimientoPago" );
				}
			}
		}

		string facturaVencimientoEstado;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoEstado.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaVencimientoEstado.</value>
		[DataMember]
		public String FacturaVencimientoEstado
		{
			get { return facturaVencimientoEstado; }
			set {
				if (facturaVencimientoEstado != value)
				{ 
					facturaVencimientoEstado = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoEstado" );
				}
			}
		}

		/// <summary>
		/// The due-date number separates the due dates of one invoice. Two due dates of the same
		/// invoice are told apart by Equals only through this field.
		/// </summary>
		int facturaVencimientoNumero;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoNumero.
		/// </summary>
		/// <value>El valor int que será asignado a la propiedad FacturaVencimientoNumero.</value>
		[DataMember]
		public int FacturaVencimientoNumero
		{
			get { return facturaVencimientoNumero; }
			set {
				if (facturaVencimientoNumero != value)
				{ 
					facturaVencimientoNumero = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoNumero" );
				}
			}
		}


		/// <summary>
		/// The origin and base amounts are stored independently. Nothing here derives one from the
		/// other or from FacturaTipoCambio, so changing one leaves the others as they were.
		/// </summary>
		decimal facturaVencimientoImporteMO;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoImporteMO.
		/// </summary>
		/// <value>El valor decimal que será asignado a la propiedad FacturaVencimientoImporteMO.</value>
		[DataMember]
		public decimal FacturaVencimientoImporteMO
		{
			get { return facturaVencimientoImporteMO; }
			set {
				if (facturaVencimientoImporteMO != value)
				{ 
					facturaVencimientoImporteMO = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoImporteMO" );
				}
			}
		}

		decimal facturaVencimientoImporteMB;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoImporteMB.
		/// </summary>
		/// <value>El valor decimal que será asignado a la propiedad FacturaVencimientoImporteMB.</value>
		[DataMember]
		public decimal FacturaVencimientoImporteMB
		{
			get { return facturaVencimientoImporteMB; }
			set {
				if (facturaVencimientoImporteMB != value)
				{ 
					facturaVencimientoImporteMB = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoImporteMB" );
				}
			}
		}

		long facturaVencimientoTipoDocumentoCodigo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoTipoDocumentoCodigo.
		/// </summary>
		/// <value>El valor long que será asignado a la propiedad FacturaVencimientoTipoDocumentoCodigo.</value>
		[DataMember]
		public long FacturaVencimientoTipoDocumentoCodigo
		{
			get { return facturaVencimientoTipoDocumentoCodigo; }
			set {
				if (facturaVencimientoTipoDocumentoCodigo != value)
				{ 
					facturaVencimientoTipoDocumentoCodigo = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoTipoDocumentoCodigo" );
				}
			}
		}


		string facturaVencimientoTipoDocumentoNombre;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoTipoDocumentoNombre.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaVencimientoTipoDocumentoNombre.</value>
		[DataMember]
		public String FacturaVencimientoTipoDocumentoNombre
		{
			get { return facturaVencimientoTipoDocumentoNombre; }
			set {
				if (facturaVencimientoTipoDocumentoNombre != value)
				{ 
					facturaVencimientoTipoDocumentoNombre = value;
					IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoTipoDocumentoNombre" );
				}
			}
		}
	
		#endregion Datos Factura

		#region Datos Anticipos Asociados

		string facturaVencimientoAnticipoTipo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoAnticipoTipo.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaVencimientoAnticipoTipo.</value>
		[DataMember]
		public String FacturaVencimientoAnticipoTipo
		{
			get { return facturaVencimientoAnticipoTipo; }
			set { 
				// The advance setters mark the node Modified but, unlike the invoice fields, never
				// raise IsKeyChanged.
				if ( facturaVencimientoAnticipoTipo != value )
				{
					facturaVencimientoAnticipoTipo = value; 
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoAnticipoTipo" );
				}
			}
		}


		string facturaVencimientoAnticipoCodigo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoAnticipoCodigo.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaVencimientoAnticipoCodigo.</value>
		[DataMember]
		public String FacturaVencimientoAnticipoCodigo
		{
			get { return facturaVencimientoAnticipoCodigo; }
			set { 
				if ( facturaVencimientoAnticipoCodigo != value )
				{
					facturaVencimientoAnticipoCodigo = value; 
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoAnticipoCodigo" );
				}
			}
		}

		string facturaVencimientoAnticipoObra;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoAnticipoObra.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaVencimientoAnticipoObra.</value>
		[DataMember]
		public String FacturaVencimientoAnticipoObra
		{
			get { return facturaVencimientoAnticipoObra; }
			set { 
				if ( facturaVencimientoAnticipoObra != value )
				{
					facturaVencimientoAnticipoObra = value; 
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoAnticipoObra" );
				}
			}
		}

		string facturaVencimientoAnticipoPCompraEmpresa;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoAnticipoPCompraEmpresa.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaVencimientoAnticipoPCompraEmpresa.</value>
		[DataMember]
		public String FacturaVencimientoAnticipoPCompraEmpresa
		{
			get { return facturaVencimientoAnticipoPCompraEmpresa; }
			set { 
				if ( facturaVencimientoAnticipoPCompraEmpresa != value )
				{
					facturaVencimientoAnticipoPCompraEmpresa = value; 
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoAnticipoPCompraEmpresa" );
				}
			}
		}

		string facturaVencimientoAnticipoPCompraTipo;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoAnticipoPCompraTipo.
		/// </summary>
		/// <value>El valor string que será asignado a la propiedad FacturaVencimientoAnticipoPCompraTipo.</value>
		[DataMember]
		public String FacturaVencimientoAnticipoPCompraTipo
		{
			get { return facturaVencimientoAnticipoPCompraTipo; }
			set { 
				if ( facturaVencimientoAnticipoPCompraTipo != value )
				{
					facturaVencimientoAnticipoPCompraTipo = value; 
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoAnticipoPCompraTipo" );
				}
			}
		}

		long facturaVencimientoAnticipoPCompraId;
		/// <summary>
		/// Obtiene o establece el valor de la propiedad FacturaVencimientoAnticipoPCompraId.
		/// </summary>
		/// <value>El valor long que será asignado a la propiedad FacturaVencimientoAnticipoPCompraId.</value>
		[DataMember]
		public long FacturaVencimientoAnticipoPCompraId
		{
			get { return facturaVencimientoAnticipoPCompraId; }
			set { 
				if ( facturaVencimientoAnticipoPCompraId != value )
				{
					facturaVencimientoAnticipoPCompraId = value; 
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoAnticipoPCompraId" );
				}
			}
		}

		/// <summary>
		/// The advance amounts in origin and base currency are likewise independent of each other
		/// and of the invoice amounts. No setter keeps them in step.
		/// </summary>
		decimal facturaVencimientoAnticipoMonedaOrigen;
		/// <summary>
		/// Importe de los anticipos en moneda de origen
		/// </summary>
		[DataMember]
		public decimal FacturaVencimientoAnticipoMonedaOrigen
		{
			get { return facturaVencimientoAnticipoMonedaOrigen; }
			set
			{
				if ( facturaVencimientoAnticipoMonedaOrigen != value )
				{
					facturaVencimientoAnticipoMonedaOrigen = value; 
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoAnticipoMonedaOrigen" );
				}
			}
		}

		decimal facturaVencimientoAnticipoMonedaBase;
		/// <summary>
		/// Importe de los anticipos en moneda base
		/// </summary>
		[DataMember]
		public decimal FacturaVencimientoAnticipoMonedaBase
		{
			get { return facturaVencimientoAnticipoMonedaBase; }
			set
			{
				if ( facturaVencimientoAnticipoMonedaBase != value)
				{
					facturaVencimientoAnticipoMonedaBase = value;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FacturaVencimientoAnticipoMonedaBase" );
				}
			}
		}
	

		#endregion Datos Anticipos Asociados

		#region Datos extra

		/// <summary>
		/// Descripcion del Proyecto
		/// </summary>
		string descripcionProyecto = String.Empty;
		[DataMember]
		public string DescripcionProyecto
		{
			get { return descripcionProyecto; }
			set
			{
				// Assigns with no comparison and never touches the persistence state or
				// IsKeyChanged, so edits here never mark the node Modified. DataContractSerializer
				// skips field initializers, so after deserialization this holds whatever was
				// serialized, which can be null.
				this.descripcionProyecto = value;									
			}
		}

		/// <summary>
		/// Descripcion del Pedido de compra
		/// </summary>
		string descripcionPedidoDeCompra = String.Empty;
		[DataMember]
		public string DescripcionPedidoDeCompra
		{
			get { return descripcionPedidoDeCompra; }
			set
			{
				// Same rule as DescripcionProyecto: a plain assignment that never marks the node
				// Modified. Both descriptions are DataMember and travel with the node.
				// ImgTipoFactura below has no DataMember, so DataContractSerializer drops it and
				// it arrives as null.
				this.descripcionPedidoDeCompra = value;
			}
		}

		#endregion Datos extra

		// Utilizado en la lista de facturas de compra del listado de facturas pendientes de pago.
		public String ImgTipoFactura { get; set; }

		#endregion Public Properties

		#region Public methods

		#region Object Overrides (Equals y HashCode)

		public override bool Equals( object obj )
		{
			// Identity is the company id, invoice type, supplier id, invoice number, invoice date
			// and due-date number. Every other field, including amounts, state and advance data,
			// is ignored, so two nodes for the same due date with different amounts compare equal.
			// Throws NullReferenceException when this instance holds null in empresaId,
			// facturaTipo or facturaNumero, while a null in the other instance only gives false.
			// Strings compare ordinally and case-sensitively. Dates compare by ticks only, so
			// values that differ just in DateTimeKind are equal.
			return obj is NodoFacturaDeCompraVencimiento &&
					   this.empresaId.Equals( ( (NodoFacturaDeCompraVencimiento)obj ).empresaId )
					&& this.facturaTipo.Equals( ( (NodoFacturaDeCompraVencimiento)obj ).facturaTipo )
					&& this.proveedorId.Equals( ( (NodoFacturaDeCompraVencimiento)obj ).proveedorId )
					&& this.facturaNumero.Equals( ( (NodoFacturaDeCompraVencimiento)obj ).facturaNumero )
					&& this.facturaFecha.Equals( ( (NodoFacturaDeCompraVencimiento)obj ).facturaFecha )
					&& this.facturaVencimientoNumero.Equals( ( (NodoFacturaDeCompraVencimiento)obj ).facturaVencimientoNumero );
		}

		public override int GetHashCode()
		{
			// Hashes the same six fields as Equals, and the two must change together. The sum
			// wraps on overflow in the default unchecked context. String hashes can differ between
			// process runs, so the result must not be stored or sent elsewhere. Throws on the same
			// null fields as Equals.
			return empresaId.GetHashCode()
				 + facturaTipo.GetHashCode()
				 + proveedorId.ToString().GetHashCode()
				 + facturaNumero.GetHashCode()
				 + facturaFecha.ToString().GetHashCode()
				 + facturaVencimientoNumero.ToString().GetHashCode();
		}
		#endregion Object Overrides (Equals y HashCode)

		/// <summary>
		/// Obtiene una copia de la factura de compra del vencimiento.
		/// </summary>
		/// <returns></returns>
		public NodoFacturaDeCompraVencimiento Clone()
		{
			// The cast throws InvalidCastException if GetClone returns an object that is not this
			// type or a subclass.
			return (NodoFacturaDeCompraVencimiento)this.GetClone();
		}

		public override void Copy( BusinessObject objBO )
		{
			// The cast throws InvalidCastException for any other BusinessObject type, and a null
			// argument throws NullReferenceException at the first field read. Fields are assigned
			// directly, bypassing the setters, so copying neither marks this node Modified nor
			// raises IsKeyChanged. DescripcionProyecto, DescripcionPedidoDeCompra and
			// ImgTipoFactura are not copied and keep this node's values.
			NodoFacturaDeCompraVencimiento obj = (NodoFacturaDeCompraVencimiento)objBO;

			this.empresaId = obj.empresaId;
			this.empresaCodigo = obj.empresaCodigo;
			this.empresaNombre = obj.empresaNombre;
			this.empresaMonedaBaseCodigo = obj.empresaMonedaBaseCodigo;
			this.empresaMonedaBaseNombre = obj.empresaMonedaBaseNombre;

			// Datos Delegacion
			this.delegacionCodigo = obj.delegacionCodigo;
			this.delegacionNombre = obj.delegacionNombre;

			// Datos Proveedor
			this.proveedorId = obj.proveedorId;
			this.proveedorCodigo = obj.proveedorCodigo;
			this.proveedorNombre = obj.proveedorNombre;

			// Datos Forma de pago
			this.formaDePagoCodigo = obj.formaDePagoCodigo;
			this.formaDePagoNombre = obj.formaDePagoNombre;

			// Datos Factura
			this.facturaTipo = obj.facturaTipo;
			this.facturaMonedaCodigo = obj.facturaMonedaCodigo;
			this.facturaMonedaNombre = obj.facturaMonedaNombre;
			this.facturaNumero = obj.facturaNumero;
			this.facturaFecha = obj.facturaFecha;
			this.facturaFechaTipoCambio = obj.facturaFechaTipoCambio;
			this.facturaTipoCambio = obj.facturaTipoCambio;
			this.facturaFechaVencimiento = obj.facturaFechaVencimiento;
			this.facturaFechaVencimientoPago = obj.facturaFechaVencimientoPago;
			this.facturaVencimientoEstado = obj.facturaVencimientoEstado;
			this.facturaVencimientoNumero = obj.facturaVencimientoNumero;
			this.facturaVencimientoImporteMO = obj.facturaVencimientoImporteMO;
			this.facturaVencimientoImporteMB = obj.facturaVencimientoImporteMB;
			this.facturaVencimientoTipoDocumentoCodigo = obj.facturaVencimientoTipoDocumentoCodigo;
			this.facturaVencimientoTipoDocumentoNombre = obj.facturaVencimientoTipoDocumentoNombre;
			this.facturaVencimientoAnticipoTipo = obj.facturaVencimientoAnticipoTipo;
			this.facturaVencimientoAnticipoCodigo = obj.facturaVencimientoAnticipoCodigo;
			this.facturaVencimientoAnticipoObra = obj.facturaVencimientoAnticipoObra;
			this.facturaVencimientoAnticipoPCompraEmpresa = obj.facturaVencimientoAnticipoPCompraEmpresa;
			this.facturaVencimientoAnticipoPCompraTipo = obj.facturaVencimientoAnticipoPCompraTipo;
			this.facturaVencimientoAnticipoPCompraId = obj.facturaVencimientoAnticipoPCompraId;
			this.facturaVencimientoAnticipoMonedaOrigen = obj.facturaVencimientoAnticipoMonedaOrigen;
			this.facturaVencimientoAnticipoMonedaBase = obj.facturaVencimientoAnticipoMonedaBase;
		}
		
		#endregion Public methods
    }
}
