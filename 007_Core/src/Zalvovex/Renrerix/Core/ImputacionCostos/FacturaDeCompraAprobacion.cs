/*
 * Holds one approval step for a purchase invoice: the invoice key (company, supplier, document
 * type, invoice number, invoice date), the approval configuration step it belongs to, and who
 * signed it and when. Each tracked setter assigns only when the value differs and then passes a
 * tag string to ChangePersistenceState; the setters for the key fields and the signing timestamp
 * also set IsKeyChanged. The full constructor writes the backing fields directly, so building an
 * object that way reports no changes. Equals, GetHashCode and Copy all work over the same five key
 * fields, and the DataMember attributes fix each property's serialized name and order.
 */
using System;
using EvilAttributes;

using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.Enums;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.ImputacionCostos
{
	public class FacturaDeCompraAprobacion : BusinessObject
	{
		/* Properties */
		#region Properties
		#region EmpresaId
		private string codEmpresa;

        /// <summary>
        /// Must be non-blank and at most 10 characters. The setter reports a change under the tag
        /// "Emibcod", not under the property name.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("Campo obligatorio.")]
		[DataMember(Name = "companyId", Order = 10)]
		public string EmpresaId
		{
			get
			{
				return this.codEmpresa;
			}
			set
			{
				if ( this.codEmpresa != value )
				{
					this.codEmpresa = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Emibcod");
				}
			}
        }

        /// <summary>
        /// The company code and description properties are plain auto-properties. Setting them
        /// reports nothing, and Equals ignores them.
        /// </summary>
        [DataMember(Name = "readonly_companyCode", Order = 11)]
        public string EmpresaCodigo { get; set; }

        [DataMember(Name = "readonly_companyDescription", Order = 12)]
        public string EmpresaDescripcion { get; set; }

        [DataMember(Name = "readonly_companyDescriptionAndId", Order = 13)]
        public string EmpresaDescripcionConId { get; set; }

        [DataMember(Name = "readonly_companyDescriptionAndCode", Order = 14)]
        public string EmpresaDescripcionConCodigo { get; set; }

		#endregion EmpresaId

		#region ProveedorId
		private int codProveedor;
		private string nomProveedor;

        /// <summary>
        /// Required, with a maximum of 999999999 (nine digits). It follows the same guarded setter
        /// pattern as EmpresaId.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxValue(999999999, "El valor máximo es number(9)")]
		[DataMember(Name = "supplierId", Order = 20)]
		public int ProveedorId
		{
			get
			{
				return this.codProveedor;
			}
			set
			{
				if ( this.codProveedor != value )
				{
					this.codProveedor = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
				}
			}
		}

        [DataMember(Name = "readonly_supplierCode", Order = 21)]
        public string ProveedorCodigo { get; set; }

        /// <summary>
        /// Limited to 50 characters. As an auto-property, ProveedorNombre reports no change when
        /// set.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "readonly_supplierFullName", Order = 22)]
        public string ProveedorNombre { get; set; }

        [DataMember(Name = "readonly_supplierFullNameAndId", Order = 23)]
        public string ProveedorNombreConId { get; set; }

        [DataMember(Name = "readonly_supplierFullNameAndCode", Order = 24)]
        public string ProveedorNombreConCodigo { get; set; }
		
		#endregion ProveedorId

		#region TipoDocumento
		private DocumentType tipoDocumento;

		/// <summary>
		/// Part of the invoice key. Like the other key fields, a changed value also sets
		/// IsKeyChanged.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[DataMember(Name = "documentType", Order = 30)]
		public DocumentType TipoDocumento
		{
			get
			{
				return this.tipoDocumento;
			}
			set
			{
				if ( this.tipoDocumento != value )
				{
					this.tipoDocumento = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDocumento");
				}
			}
		}
		#endregion TipoDocumento

		#region NroFactura
		private string nroFactura;

        /// <summary>
        /// Must be non-blank and at most 50 characters. It is one of the five fields that Equals
        /// and GetHashCode compare.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [ValidateNotBlankString("Campo obligatorio.")]
		[DataMember(Name = "invoiceNumber", Order = 35)]
		public string NroFactura
		{
			get
			{
				return this.nroFactura;
			}
			set
			{
				if ( this.nroFactura != value )
				{
					this.nroFactura = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroFactura");
				}
			}
		}
		#endregion NroFactura
		
		#region FechaFactura
		private DateTime fechaFactura;

        /// <summary>
        /// Validated as required and as not holding the null date value. DateTime equality compares
        /// ticks only, so reassigning the same instant with a different Kind reports nothing.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateDateTimeNullValue("FechaFactura", "Debe ingresar una fecha de factura válida")]
		[DataMember(Name = "invoiceDate", Order = 40)]
		public DateTime FechaFactura
		{
			get
			{
				return this.fechaFactura;
			}
			set
			{
				if ( this.fechaFactura != value )
				{
					this.fechaFactura = value;
					this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFactura"); 
				}
			}
		}
		#endregion FechaFactura

		#region ConfiguracionRolId
		private string configuracionRolId;

		/// <summary>
		/// Not part of the key, so a change is reported without setting IsKeyChanged.
		/// </summary>
		[DataMember(Name = "approvalSettingRoleId", Order = 50)]
		public string ConfiguracionRolId
		{
			get
			{
				return this.configuracionRolId;
			}
			set
			{
				if ( this.configuracionRolId != value )
				{
					this.configuracionRolId = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionRolId");
				}
			}
		}
		#endregion ConfiguracionRolId

		#region ConfiguracionRolNombre
		private string configuracionRolNombre;

		/// <summary>
		/// Unlike its neighbours, this setter assigns unconditionally and never calls
		/// ChangePersistenceState.
		/// </summary>
		[DataMember(Name = "approvalSettingRolName", Order = 51)]
		public string ConfiguracionRolNombre
		{
			get
			{
				return this.configuracionRolNombre;
			}
			set
			{
				this.configuracionRolNombre = value;
			}
		}

		/// <summary>
		/// Built from the role name and role id. For example, name "Compras" with id "R1" gives
		/// "Compras [R1]". A null or empty name yields an empty string even when an id is set, and
		/// a null id gives "Compras []".
		/// </summary>
		[DataMember(Name = "readonly_approvalSettingRolNameAndId", Order = 52)]
		public string ConfiguracionRolNombreConId
		{
			get
			{
				string nombreConId = string.Empty;
				if ( !string.IsNullOrEmpty( this.configuracionRolNombre ) )
				{
					nombreConId = this.configuracionRolNombre + " [" + this.configuracionRolId + "]";
				}

				return nombreConId;
			}
		}

        #endregion ConfiguracionRolNombre

		#region ConfiguracionOrden
		private int configuracionOrden;

		/// <summary>
		/// Tracked like the other configuration fields, without touching IsKeyChanged.
		/// </summary>
		[DataMember(Name = "approvalSettingOrder", Order = 60)]
		public int ConfiguracionOrden
		{
			get
			{
				return this.configuracionOrden;
			}
			set
			{
				if ( this.configuracionOrden != value )
				{
					this.configuracionOrden = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionOrden");
				}
			}
		}
		#endregion ConfiguracionOrden

		#region ConfiguracionDescripcion
		private string configuracionDescripcion;

		/// <summary>
		/// The change is reported under the tag "ConfiguracionOrden", the same tag the order
		/// property uses.
		/// </summary>
		[DataMember(Name = "approvalSettingDescription", Order = 61)]
		public string ConfiguracionDescripcion
		{
			get
			{
				return this.configuracionDescripcion;
			}
			set
			{
				if ( this.configuracionDescripcion != value )
				{
					this.configuracionDescripcion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionOrden");
				}
			}
		}
		#endregion ConfiguracionDescripcion

		#region ConfiguracionAutoriza
		private bool configuracionAutoriza;

		/// <summary>
		/// A boolean configuration flag that reports a change only when it flips.
		/// </summary>
		[DataMember(Name = "approvalSettingAuthorizes", Order = 70)]
		public bool ConfiguracionAutoriza
		{
			get
			{
				return this.configuracionAutoriza;
			}
			set
			{
				if ( this.configuracionAutoriza != value )
				{
					this.configuracionAutoriza = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionAutoriza");
				}
			}
		}
		#endregion ConfiguracionAutoriza

		#region ConfiguracionObligatoria
		private bool configuracionObligatoria;

		/// <summary>
		/// A boolean configuration flag that reports a change only when it flips.
		/// </summary>
		[DataMember(Name = "approvalSettingMandatory", Order = 80)]
		public bool ConfiguracionObligatoria
		{
			get
			{
				return this.configuracionObligatoria;
			}
			set
			{
				if ( this.configuracionObligatoria != value )
				{
					this.configuracionObligatoria = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ConfiguracionObligatoria");
				}
			}
		}
		#endregion ConfiguracionObligatoria

		#region FirmaUsuarioMail
		private string firmaUsuarioMail;

		/// <summary>
		/// The signer fields, from here through FirmaUsuarioRolNombre, each report changes under
		/// their own property name.
		/// </summary>
		[DataMember(Name = "approvalUserMail", Order = 90)]
		public string FirmaUsuarioMail
		{
			get
			{
				return this.firmaUsuarioMail;
			}
			set
			{
				if ( this.firmaUsuarioMail != value )
				{
					this.firmaUsuarioMail = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "FirmaUsuarioMail");
				}
			}
		}
		#endregion FirmaUsuarioMail

		#region FirmaUsuarioNombre
		private string firmaUsuarioNombre;

		[DataMember(Name = "approvalUserName", Order = 91)]
		public string FirmaUsuarioNombre
		{
			get
			{
				return this.firmaUsuarioNombre;
			}
			set
			{
				if ( this.firmaUsuarioNombre != value )
				{
					this.firmaUsuarioNombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "FirmaUsuarioNombre");
				}
			}
		}
		#endregion FirmaUsuarioNombre

		#region FirmaUsuarioRolId
		private string firmaUsuarioRolId;

		[DataMember(Name = "approvalUserRoleId", Order = 92)]
		public string FirmaUsuarioRolId
		{
			get
			{
				return this.firmaUsuarioRolId;
			}
			set
			{
				if ( this.firmaUsuarioRolId != value )
				{
					this.firmaUsuarioRolId = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "FirmaUsuarioRolId");
				}
			}
		}
		#endregion FirmaUsuarioRolId

		#region FirmaUsuarioRolNombre
		private string firmaUsuarioRolNombre;

		[DataMember(Name = "approvalUserRoleName", Order = 93)]
		public string FirmaUsuarioRolNombre
		{
			get
			{
				return this.firmaUsuarioRolNombre;
			}
			set
			{
				if ( this.firmaUsuarioRolNombre != value )
				{
					this.firmaUsuarioRolNombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "FirmaUsuarioRolNombre");
				}
			}
		}

		/// <summary>
		/// Mirrors ConfiguracionRolNombreConId, but uses the signer's role. It returns empty when
		/// the role name is null or empty.
		/// </summary>
		[DataMember(Name = "readonly_approvalUserRoleNameAndId", Order = 94)]
		public string FirmaUsuarioRolNombreConId
		{
			get
			{
				string nombreConId = string.Empty;
				if ( !string.IsNullOrEmpty( this.firmaUsuarioRolNombre ) )
				{
					nombreConId = this.firmaUsuarioRolNombre + " [" + this.firmaUsuarioRolId + "]";
				}

				return nombreConId;
			}
		}
		#endregion FirmaUsuarioRolNombre

		#region FirmaFechaHora
		/// <summary>
		/// Starts at DateUtil.NullValueGenexus when the object is built with the parameterless
		/// constructor. The full constructor overwrites it with its argument, and its setter also
		/// sets IsKeyChanged even though Equals does not compare it.
		/// </summary>
		private DateTime firmaFechaHora = DateUtil.NullValueGenexus;

		[DataMember(Name = "readonly_approvalDate", Order = 100)]
		public DateTime FirmaFechaHora
		{
			get
			{
				return this.firmaFechaHora;
			}
			set
			{
				if ( this.firmaFechaHora != value )
				{
					this.firmaFechaHora = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState( PersistenceStateEnum.Modified, "FirmaFechaHora" );
				}
			}
		}

		#endregion FirmaFechaHora

		#endregion Properties

		#region Constructors
		/// <summary>
		/// Leaves every field at its declared initial value: strings are null, numbers zero, flags
		/// false, and FirmaFechaHora holds DateUtil.NullValueGenexus.
		/// </summary>
		public FacturaDeCompraAprobacion()
		{
		}

		/// <summary>
		/// Takes nroFactura before tipoDocumento, an order that differs from the property layout,
		/// so callers must match this parameter order. It assigns backing fields directly, so no
		/// ChangePersistenceState call happens and IsKeyChanged is left untouched.
		/// </summary>
		public FacturaDeCompraAprobacion(string codEmpresa, int codProveedor, string nroFactura, DocumentType tipoDocumento,
	DateTime fechaFactura, string configuracionRolId, string configuracionRolNombre, int configuracionOrden,
	string configuracionDescripcion, bool configuracionAutoriza, bool configuracionObligatoria, string firmaUsuarioMail,
	string firmaUsuarioNombre, string firmaUsuarioRolId, string firmaUsuarioRolNombre, DateTime firmaFechaHora)
		{
			this.codEmpresa = codEmpresa;
			this.tipoDocumento = tipoDocumento;
			this.codProveedor = codProveedor;
			this.nroFactura = nroFactura;
			this.fechaFactura = fechaFactura;
			this.configuracionRolId = configuracionRolId;
			this.configuracionRolNombre = configuracionRolNombre;
			this.configuracionOrden = configuracionOrden;
			this.configuracionDescripcion = configuracionDescripcion;
			this.configuracionAutoriza = configuracionAutoriza;
			this.configuracionObligatoria = configuracionObligatoria;
			this.firmaUsuarioMail = firmaUsuarioMail;
			this.firmaUsuarioNombre = firmaUsuarioNombre;
			this.firmaUsuarioRolId = firmaUsuarioRolId;
			this.firmaUsuarioRolNombre = firmaUsuarioRolNombre;
			this.firmaFechaHora = firmaFechaHora;
		}
		#endregion Constructors

		#region Equals and HashCode, Other Overrides
		/// <summary>
		/// Compares only the five invoice key fields, so two approval steps for the same invoice
		/// with different roles or signers are equal. Strings compare ordinally and
		/// case-sensitively. Because Equals is called on this object's own fields, this object's
		/// EmpresaId and NroFactura must be non-null.
		/// </summary>
		public override bool Equals(object obj)
		{
			return ( ( obj is FacturaDeCompraAprobacion ) && 
					 ( this.codEmpresa.Equals( ( ( FacturaDeCompraAprobacion )obj ).EmpresaId ) && 
						this.tipoDocumento.Equals( ( ( FacturaDeCompraAprobacion )obj ).TipoDocumento ) && 
						this.codProveedor.Equals( ( ( FacturaDeCompraAprobacion )obj ).ProveedorId ) && 
						this.nroFactura.Equals( ( ( FacturaDeCompraAprobacion )obj ).NroFactura ) && 
						this.fechaFactura.Equals( ( ( FacturaDeCompraAprobacion )obj ).FechaFactura )
					  ) );
		}

		/// <summary>
		/// Sums the hashes of the same five fields Equals uses, which keeps equal objects' hashes
		/// equal. ProveedorId and FechaFactura are hashed through their ToString text, and equal
		/// values give equal text under the same culture. The sum wraps on overflow in the default
		/// unchecked context.
		/// </summary>
		public override int GetHashCode()
		{
			return (
					 this.codEmpresa.GetHashCode()+
					 this.tipoDocumento.GetHashCode()+
					 this.codProveedor.ToString().GetHashCode()+
					 this.nroFactura.GetHashCode()+
					 this.fechaFactura.ToString().GetHashCode()
				   );
		}

		/// <summary>
		/// Casts the argument directly, so any other BusinessObject type throws
		/// InvalidCastException. Only the five key fields are copied, and they go through the
		/// setters, so every differing value is reported and sets IsKeyChanged. Configuration and
		/// signer fields keep their current values.
		/// </summary>
		public override void Copy(BusinessObject objBO)
{
			FacturaDeCompraAprobacion source = (FacturaDeCompraAprobacion) objBO;
			this.EmpresaId = source.EmpresaId;
			this.TipoDocumento = source.TipoDocumento;
			this.ProveedorId = source.ProveedorId;
			this.NroFactura = source.NroFactura;
			this.FechaFactura = source.FechaFactura;
		}

		#endregion Equals and HashCode, Other Overrides

	}

}
