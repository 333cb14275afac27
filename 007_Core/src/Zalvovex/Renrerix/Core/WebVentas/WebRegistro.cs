/*
 * Holds one web sales registration as a business object. It carries contact and company data, the
 * product and edition chosen, trial and grace periods, the lifecycle state, the database server
 * and schema assigned to the account, and AWS S3 storage settings. Each public property setter
 * writes its backing field only when the new value differs, then reports the change by name to the
 * BusinessObject base through ChangePersistenceState. Because of that, assignments, including
 * those made by Copy, drive the base class's modified tracking. Equality and hashing rest on Id
 * alone. Read-only helpers combine Estado, FechaAlta, DiasPrueba, DiasGracia and IPServidorBBDD to
 * tell whether the account is inside its trial window or its payment-pending window.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    /// <summary>
    /// Business Object class for WEBREGISTRO
    /// </summary>
    [DataContract]
    public class WebRegistro : BusinessObject
    {
		#region Constructors
		
        /// <summary>
        /// BO Default Constructor.
        /// </summary>
        public WebRegistro()
        {
			// Fields are set directly rather than through the properties, so building an instance
			// never calls ChangePersistenceState or sets IsKeyChanged. Dates start at
			// DateUtil.NullValueGenexus. Strings start either empty or as one or two spaces,
			// depending on the field.
			id = 0;
			eMail = string.Empty;
			nombre = string.Empty;
			pais = string.Empty;
			registroPassword = string.Empty;
			fechaAlta = DateUtil.NullValueGenexus;
			diasPrueba = 0;
			iPServidorBBDD = "  ";
			instanciaBBDD = "  ";
			esquemaNombre = "  ";
			esquemaPassword = "  ";
			estado = string.Empty;
			fechaSuscripcion = DateUtil.NullValueGenexus;
            fechaBaja = DateUtil.NullValueGenexus;
            fechaUltimoPago = DateUtil.NullValueGenexus;
			idioma = " ";
			usuariosPrueba = 0;
			telefonoPais = " ";
			telefonoArea = " ";
			telefonoNumero = " ";
			producto = " ";
			edicion = " ";
			distribuidor = " ";
			informacionComercial = false;
			aceptaCondiciones = " ";
			promocion = " ";
			empresa = " ";
			usuariosDeseados = " ";
			diasGracia = 0;
			perfil = 0;
			tracking = "";
			contactoCuenta = "";
			contactoTipo = "";
            awsAccessKeyID = string.Empty;
            awsSecretKey = string.Empty;
            awsRegion = string.Empty;
            awsS3BucketID = string.Empty;
            awsS3RootFolder = string.Empty;
		}
		
        /// <summary>
        /// BO Constructor with all WebRegistro's properties.
        /// </summary>
        public WebRegistro(long id, string eMail, string nombre, string pais, string registroPassword, DateTime fechaAlta, int diasPrueba, string iPServidorBBDD, string instanciaBBDD, string esquemaNombre, string esquemaPassword, string estado, DateTime fechaSuscripcion, DateTime fechaBaja, DateTime fechaUltimoPago, string idioma, int usuariosPrueba, string telefonoPais, string telefonoArea, string telefonoNumero, string producto, string edicion, string distribuidor, bool informacionComercial, string aceptaCondiciones, string promocion, string empresa, string usuariosDeseados, int diasGracia, int perfil, string tracking, string contactoCuenta, string contactoTipo, string awsAccessKeyID, string awsSecretKey, string awsRegion, string awsS3BucketID, string awsS3RootFolder)
        {
			// Every argument is stored as given, with no validation, trimming or null check. Like
			// the default constructor, this writes fields directly, so a freshly built instance
			// carries no change notifications.
			this.id = id;
			this.eMail = eMail;
			this.nombre = nombre;
			this.pais = pais;
			this.registroPassword = registroPassword;
			this.fechaAlta = fechaAlta;
			this.diasPrueba = diasPrueba;
			this.iPServidorBBDD = iPServidorBBDD;
			this.instanciaBBDD = instanciaBBDD;
			this.esquemaNombre = esquemaNombre;
			this.esquemaPassword = esquemaPassword;
			this.estado = estado;
			this.fechaSuscripcion = fechaSuscripcion;
			this.fechaBaja = fechaBaja;
			this.fechaUltimoPago = fechaUltimoPago;
			this.idioma = idioma;
			this.usuariosPrueba = usuariosPrueba;
			this.telefonoPais = telefonoPais;
			this.telefonoArea = telefonoArea;
			this.telefonoNumero = telefonoNumero;
			this.producto = producto;
			this.edicion = edicion;
			this.distribuidor = distribuidor;
			this.informacionComercial = informacionComercial;
			this.aceptaCondiciones = aceptaCondiciones;
			this.promocion = promocion;
			this.empresa = empresa;
			this.usuariosDeseados = usuariosDeseados;
			this.diasGracia = diasGracia;
			this.perfil = perfil;
            this.tracking = tracking;
            this.contactoCuenta = contactoCuenta;
            this.contactoTipo = contactoTipo;
            this.awsAccessKeyID = awsAccessKeyID;
            this.awsSecretKey = awsSecretKey;
            this.awsRegion = awsRegion;
            this.awsS3BucketID = awsS3BucketID;
            this.awsS3RootFolder = awsS3RootFolder;
        }
		#endregion
		
        /// <summary>
        /// Lifecycle values for Estado, compared by exact, case-sensitive string equality in the
        /// helpers below. The longest, "Suscripcion", is 11 characters and exactly fills the
        /// 11-character limit declared on Estado.
        /// </summary>
        public const string ESTADO_REGISTRO = "Registro";
        public const string ESTADO_PRUEBA = "Prueba";
        public const string ESTADO_SUSCRIPCION = "Suscripcion";
        public const string ESTADO_PENDIENTE = "Pendiente";
        public const string ESTADO_FINALIZADO = "Finalizado";
        public const string ERROR_SIN_ESQUEMAS_LIBRES = "error_sin_esquemas_libres";

        /// <summary>
        /// Contact type names. ContactoTipo has no validation attribute, so nothing in this class
        /// restricts it to these values.
        /// </summary>
        public const string TIPO_CONTACTO_SKYPE = "Skype";
        public const string TIPO_CONTACTO_MESSENGER = "Messenger";
        public const string TIPO_CONTACTO_GOOGLETALK = "GoogleTalk";

		#region Business methods
        /// <summary>
        /// This method copy all properties from objBO to this instance.
        /// </summary>
        /// <param name="objBO"></param>
        public override void Copy(BusinessObject objBO)
        {
			// A BusinessObject of another subtype makes this cast throw InvalidCastException. A
			// null objBO passes the cast and fails with NullReferenceException at the first member
			// read.
			WebRegistro myParam = (WebRegistro)objBO;
			// Values are assigned through the properties, not the fields, so each value that
			// differs marks this instance Modified, and a different Id also sets IsKeyChanged.
			// Values already equal leave the persistence state untouched. Strings are immutable,
			// so sharing the same string objects between both instances is harmless.
			this.Id = myParam.Id;
			this.EMail = myParam.EMail;
			this.Nombre = myParam.Nombre;
			this.Pais = myParam.Pais;
			this.RegistroPassword = myParam.RegistroPassword;
			this.FechaAlta = myParam.FechaAlta;
			this.DiasPrueba = myParam.DiasPrueba;
			this.IPServidorBBDD = myParam.IPServidorBBDD;
			this.InstanciaBBDD = myParam.InstanciaBBDD;
			this.EsquemaNombre= myParam.EsquemaNombre;
			this.EsquemaPassword = myParam.EsquemaPassword;
			this.Estado = myParam.Estado;
			this.FechaSuscripcion = myParam.FechaSuscripcion;
			this.FechaBaja = myParam.FechaBaja;
			this.FechaUltimoPago = myParam.FechaUltimoPago;
			this.Idioma = myParam.Idioma;
			this.UsuariosPrueba = myParam.UsuariosPrueba;
			this.TelefonoPais = myParam.TelefonoPais;
			this.TelefonoArea = myParam.TelefonoArea;
			this.TelefonoNumero = myParam.telefonoNumero;
			this.Producto = myParam.Producto;
			this.Edicion = myParam.Edicion;
			this.Distribuidor = myParam.Distribuidor;
			this.InformacionComercial = myParam.InformacionComercial;
			this.AceptaCondiciones = myParam.AceptaCondiciones;
			this.Promocion = myParam.Promocion;
			this.Empresa = myParam.Empresa;
			this.UsuariosDeseados = myParam.UsuariosDeseados;
			this.DiasGracia = myParam.DiasGracia;
			this.Perfil = myParam.Perfil;
			this.Tracking = myParam.Tracking;
            this.ContactoCuenta = myParam.ContactoCuenta;
            this.ContactoTipo = myParam.ContactoTipo;

            // The AWS settings go through the same setter path as the rest, so copying them is
            // tracked like any other field.
            this.AWSAccessKeyID = myParam.AWSAccessKeyID;
            this.AWSSecretKey = myParam.AWSSecretKey;
            this.AWSRegion = myParam.AWSRegion;
            this.AWSS3BucketID = myParam.AWSS3BucketID;
            this.AWSS3RootFolder = myParam.AWSS3RootFolder;
        }
		#endregion
		
		#region Overridden methods
		
        /// <summary>
        /// This method overrides default Object's Equals method.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Only Id is compared, so two records with different data but the same Id are equal.
            // Two unsaved instances that both still hold the default Id 0 are also equal. A null
            // or non-WebRegistro argument fails the is test and yields false.
            return obj is WebRegistro && this.Id.Equals( ((WebRegistro)obj).Id);
        }

        /// <summary>
        /// This method overrides default Object's GetHashCode method.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashing the decimal text of Id gives equal Ids equal hashes, which keeps the Equals
            // contract for dictionaries and hash sets. Changing Id while the instance sits in such
            // a collection leaves it under its old hash.
            return Id.ToString().GetHashCode();
        }
		#endregion

	    #region Public Members
		
		/// <summary>
		/// The backing fields carry no DataMember attribute, so DataContract serialization goes
		/// through the properties. Writing a field directly skips change tracking, which only the
		/// constructors do here.
		/// </summary>
		private long id;
		
		private string eMail;
		
		private string nombre;
		
		private string pais;
		
		private string registroPassword;
		
		private DateTime fechaAlta;
		
		private int diasPrueba;
		
		private string iPServidorBBDD;
		
		private string instanciaBBDD;
		
		private string esquemaNombre;
		
		private string esquemaPassword;
		
		private string estado;
		
		private DateTime fechaSuscripcion;
		
		private DateTime fechaBaja;
		
		private DateTime fechaUltimoPago;
		
		private string idioma;
		
		private int usuariosPrueba;
		
		private string telefonoPais;
		
		private string telefonoArea;
		
		private string telefonoNumero;
		
		private string producto;
		
		private string edicion;
		
		private string distribuidor;
		
		private bool informacionComercial;
		
		private string aceptaCondiciones;
		
		private string promocion;
		
		private string empresa;
		
		private string usuariosDeseados;
		
		private int diasGracia;
		
		private int perfil;

        private string tracking;

        private string contactoCuenta;

        private string contactoTipo;

        private string awsAccessKeyID;

        private string awsSecretKey;

        private string awsRegion;

        private string awsS3BucketID;

        private string awsS3RootFolder;
		#endregion
		
		#region Public Properties
		
        /// <summary>
        /// The setter compares before writing, so re-assigning the current Id is a no-op. On a real
        /// change it sets IsKeyChanged before reporting Modified under the name "Id". The Validate
        /// attributes are metadata only; nothing in this class evaluates them.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long Id
		{
			get { return this.id; }
			set 
			{ 
				if (this.id != value) 
				{ 
					this.id = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Id"); 
				} 
			}
		}

		/// <summary>
		/// Every property from here on follows this pattern. String != is value equality, so
		/// assigning equal text reports nothing, while null and empty are treated as different and
		/// do report a change.
		/// </summary>
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string EMail
		{
			get { return this.eMail; }
			set 
			{ 
				if (this.eMail != value) 
				{ 
					this.eMail = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"EMail"); 
				} 
			}
		}
		
		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string Nombre
		{
			get { return this.nombre; }
			set 
			{ 
				if (this.nombre != value) 
				{ 
					this.nombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Nombre"); 
				} 
			}
		}
		
		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string Pais
		{
			get { return this.pais; }
			set 
			{ 
				if (this.pais != value) 
				{ 
					this.pais = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Pais"); 
				} 
			}
		}
		
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string RegistroPassword
		{
			get { return this.registroPassword; }
			set 
			{ 
				if (this.registroPassword != value) 
				{ 
					this.registroPassword = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"RegistroPassword"); 
				} 
			}
		}
		
		/// <summary>
		/// DateTime inequality includes the time of day, so the same date with a different time
		/// still counts as a change.
		/// </summary>
		[DataMember]
		public DateTime FechaAlta
		{
			get { return this.fechaAlta; }
			set 
			{ 
				if (this.fechaAlta != value) 
				{ 
					this.fechaAlta = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"FechaAlta"); 
				} 
			}
		}
		
		/// <summary>
		/// DiasPrueba is the number of days added to FechaAlta to find the last day of the trial in
		/// isPeriodoEvaluacion.
		/// </summary>
		[ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
		[DataMember]
		public int DiasPrueba
		{
			get { return this.diasPrueba; }
			set 
			{ 
				if (this.diasPrueba != value) 
				{ 
					this.diasPrueba = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"DiasPrueba"); 
				} 
			}
		}
		
		[ValidateMaxLength(100, "El largo no puede superar 15 caracteres.")]
		[DataMember]
		public string IPServidorBBDD
		{
			get { return this.iPServidorBBDD; }
			set 
			{ 
				if (this.iPServidorBBDD != value) 
				{ 
					this.iPServidorBBDD = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"IPServidorBBDD"); 
				} 
			}
		}
		
		[ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
		[DataMember]
		public string InstanciaBBDD
		{
			get { return this.instanciaBBDD; }
			set 
			{ 
				if (this.instanciaBBDD != value) 
				{ 
					this.instanciaBBDD = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"InstanciaBBDD"); 
				} 
			}
		}
		
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string EsquemaNombre
		{
			get { return this.esquemaNombre; }
			set 
			{ 
				if (this.esquemaNombre != value) 
				{ 
					this.esquemaNombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"EsquemaNombre"); 
				} 
			}
		}
		
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string EsquemaPassword
		{
			get { return this.esquemaPassword; }
			set 
			{ 
				if (this.esquemaPassword != value) 
				{ 
					this.esquemaPassword = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"EsquemaPassword"); 
				} 
			}
		}
		
		/// <summary>
		/// Holds one of the ESTADO_ constants. The helpers match them exactly, so different casing
		/// or padding matches no state.
		/// </summary>
		[ValidateMaxLength(11, "El largo no puede superar 11 caracteres.")]
		[DataMember]
		public string Estado
		{
			get { return this.estado; }
			set 
			{ 
				if (this.estado != value) 
				{ 
					this.estado = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Estado"); 
				} 
			}
		}
		
		[DataMember]
		public DateTime FechaSuscripcion
		{
			get { return this.fechaSuscripcion; }
			set 
			{ 
				if (this.fechaSuscripcion != value) 
				{ 
					this.fechaSuscripcion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"FechaSuscripcion"); 
				} 
			}
		}
		
		[DataMember]
		public DateTime FechaBaja
		{
			get { return this.fechaBaja; }
			set 
			{ 
				if (this.fechaBaja != value) 
				{ 
					this.fechaBaja = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"FechaBaja"); 
				} 
			}
		}
		
		[DataMember]
		public DateTime FechaUltimoPago
		{
			get { return this.fechaUltimoPago; }
			set 
			{ 
				if (this.fechaUltimoPago != value) 
				{ 
					this.fechaUltimoPago = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"FechaUltimoPago"); 
				} 
			}
		}
		
		[ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
		[DataMember]
		public string Idioma
		{
			get { return this.idioma; }
			set 
			{ 
				if (this.idioma != value) 
				{ 
					this.idioma = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Idioma"); 
				} 
			}
		}
		
		/// <summary>
		/// The attribute declares only an upper bound of 999; no minimum is declared.
		/// </summary>
		[ValidateMaxValue(999, "El valor máximo es number(3.0)")]
		[DataMember]
		public int UsuariosPrueba
		{
			get { return this.usuariosPrueba; }
			set 
			{ 
				if (this.usuariosPrueba != value) 
				{ 
					this.usuariosPrueba = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"UsuariosPrueba"); 
				} 
			}
		}
		
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		[DataMember]
		public string TelefonoPais
		{
			get { return this.telefonoPais; }
			set 
			{ 
				if (this.telefonoPais != value) 
				{ 
					this.telefonoPais = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"TelefonoPais"); 
				} 
			}
		}
		
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		[DataMember]
		public string TelefonoArea
		{
			get { return this.telefonoArea; }
			set 
			{ 
				if (this.telefonoArea != value) 
				{ 
					this.telefonoArea = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"TelefonoArea"); 
				} 
			}
		}
		
		[ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
		[DataMember]
		public string TelefonoNumero
		{
			get { return this.telefonoNumero; }
			set 
			{ 
				if (this.telefonoNumero != value) 
				{ 
					this.telefonoNumero = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"TelefonoNumero"); 
				} 
			}
		}
		
        /// <summary>
        /// Producto and Edicion are both marked required with a 5-character limit, yet the default
        /// constructor leaves them as a single space.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember]
		public string Producto
		{
			get { return this.producto; }
			set 
			{ 
				if (this.producto != value) 
				{ 
					this.producto = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Producto"); 
				} 
			}
		}
		
        [ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember]
		public string Edicion
		{
			get { return this.edicion; }
			set 
			{ 
				if (this.edicion != value) 
				{ 
					this.edicion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Edicion"); 
				} 
			}
		}
		
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public string Distribuidor
		{
			get { return this.distribuidor; }
			set 
			{ 
				if (this.distribuidor != value) 
				{ 
					this.distribuidor = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Distribuidor"); 
				} 
			}
		}
		
        /// <summary>
        /// A bool always has a value, so a default instance carries false here.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
		[DataMember]
		public bool InformacionComercial
		{
			get { return this.informacionComercial; }
			set 
			{ 
				if (this.informacionComercial != value) 
				{ 
					this.informacionComercial = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"InformacionComercial"); 
				} 
			}
		}
		
		/// <summary>
		/// Stored as text rather than as a bool; the default constructor sets a single space.
		/// </summary>
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [ValidateRequired("Campo obligatorio.")]
		[DataMember]
		public string AceptaCondiciones
		{
			get { return this.aceptaCondiciones; }
			set 
			{ 
				if (this.aceptaCondiciones != value) 
				{ 
					this.aceptaCondiciones = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AceptaCondiciones");
				} 
			}
		}
		
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public string Promocion
		{
			get { return this.promocion; }
			set 
			{ 
				if (this.promocion != value) 
				{ 
					this.promocion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Promocion"); 
				} 
			}
		}
		
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public string Empresa
		{
			get { return this.empresa; }
			set 
			{ 
				if (this.empresa != value) 
				{ 
					this.empresa = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Empresa"); 
				} 
			}
		}
		
		/// <summary>
		/// Stored as text because it takes one of the range labels from ListUsuariosDeseados. The
		/// longest label is 7 characters, within the 10-character limit.
		/// </summary>
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[DataMember]
		public string UsuariosDeseados
		{
			get { return this.usuariosDeseados; }
			set 
			{ 
				if (this.usuariosDeseados != value) 
				{ 
					this.usuariosDeseados = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"UsuariosDeseados"); 
				} 
			}
		}
		
		/// <summary>
		/// DiasGracia is the number of days added to FechaAlta to find the last day of the
		/// payment-pending window in isPeriodoPagoPendiente.
		/// </summary>
		[ValidateMaxValue(99, "El valor máximo es 99.")]
		[DataMember]
		public int DiasGracia
		{
			get { return this.diasGracia; }
			set 
			{ 
				if (this.diasGracia != value) 
				{ 
					this.diasGracia = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"DiasGracia"); 
				} 
			}
		}
		
		[ValidateMaxValue(999, "El valor máximo es 999.")]
		[DataMember]
		public int Perfil
		{
			get { return this.perfil; }
			set 
			{ 
				if (this.perfil != value) 
				{ 
					this.perfil = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Perfil"); 
				} 
			}
		}
		
		/// <summary>
		/// The widest text limit in the class, at 1000 characters.
		/// </summary>
		[ValidateMaxLength(1000, "El largo no puede superar 1000 caracteres.")]
		[DataMember]
		public string Tracking
		{
			get { return this.tracking; }
			set 
			{ 
				if (this.tracking != value) 
				{ 
					this.tracking = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Tracking"); 
				} 
			}
		}
		
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string ContactoCuenta
		{
			get { return this.contactoCuenta; }
			set 
			{ 
				if (this.contactoCuenta != value) 
				{ 
					this.contactoCuenta = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"ContactoCuenta"); 
				} 
			}
		}
		
		/// <summary>
		/// No length or required attribute is declared for this property.
		/// </summary>
		[DataMember]
		public string ContactoTipo
		{
			get { return this.contactoTipo; }
			set 
			{ 
				if (this.contactoTipo != value) 
				{ 
					this.contactoTipo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"ContactoTipo"); 
				} 
			}
		}
		
		/// <summary>
		/// The AWS settings all start as empty strings and use the same compare-then-report setter
		/// as the other properties.
		/// </summary>
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string AWSAccessKeyID
		{
			get { return this.awsAccessKeyID; }
			set 
			{ 
				if (this.awsAccessKeyID != value) 
				{ 
					this.awsAccessKeyID = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"AWSAccessKeyID"); 
				} 
			}
		}
		
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string AWSSecretKey
		{
			get { return this.awsSecretKey; }
			set 
			{ 
				if (this.awsSecretKey != value) 
				{ 
					this.awsSecretKey = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"AWSSecretKey"); 
				} 
			}
		}
		
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public string AWSRegion
		{
			get { return this.awsRegion; }
			set 
			{ 
				if (this.awsRegion != value) 
				{ 
					this.awsRegion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"AWSRegion"); 
				} 
			}
		}
		
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string AWSS3BucketID
		{
			get { return this.awsS3BucketID; }
			set 
			{ 
				if (this.awsS3BucketID != value) 
				{ 
					this.awsS3BucketID = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"AWSS3BucketID"); 
				} 
			}
		}

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember]
        public string AWSS3RootFolder
        {
            get { return this.awsS3RootFolder; }
            set
            {
                if (this.awsS3RootFolder != value)
                {
                    this.awsS3RootFolder = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AWSS3RootFolder");
                }
            }
        }
		#endregion

        /// <summary>
        /// Computed from the fields on every read. It has no DataMember attribute, so DataContract
        /// serialization never includes it.
        /// </summary>
        public bool isPeriodoEvaluacion
        {
            get
            {
                // Both bounds use .Date, so the time of day is ignored and DateTime.Today uses the
                // local clock. For example, with FechaAlta on day D and DiasPrueba 15, this is
                // true from D through D+15 inclusive, which is 16 calendar days. It is false
                // before D and from D+16 on. A FechaAlta in the future always yields false.
                return this.estado == ESTADO_PRUEBA
                    && this.fechaAlta.Date <= DateTime.Today
                    && DateTime.Today <= this.fechaAlta.AddDays(this.diasPrueba).Date;
            }
        }

        /// <summary>
        /// Computed on every read and not serialized, like isPeriodoEvaluacion.
        /// </summary>
        public bool isPeriodoPagoPendiente
        {
            get
            {
                // The window counts from FechaAlta, not from FechaSuscripcion or FechaUltimoPago.
                // For example, DiasGracia 0 leaves only day D itself, and DiasGracia 10 covers D
                // through D+10. The state must also be Pendiente with a schema server recorded, or
                // the window does not apply.
                return this.estado == ESTADO_PENDIENTE
                    && this.HasEsquemaAsignado
                    && this.fechaAlta.Date <= DateTime.Today
                    && DateTime.Today <= this.fechaAlta.AddDays(this.diasGracia).Date;
            }
        }
        
        /// <summary>
        /// Reads only IPServidorBBDD; EsquemaNombre and InstanciaBBDD play no part in the result.
        /// </summary>
        public bool HasEsquemaAsignado
        {
            get
            {
                // The field counts as unassigned when it is null, empty or exactly one space. No
                // trimming is done, so any other value, whatever its content, counts as assigned.
                return !string.IsNullOrEmpty(this.iPServidorBBDD)
                    && this.iPServidorBBDD != " ";
            }
        }

        public static List<string> ListUsuariosDeseados
        {
            get
            {
                // A new list is built on each call, so a caller can change the returned list
                // without affecting other callers. The first entry, a single space, equals the
                // default UsuariosDeseados set by the constructor, and the list holds six entries.
                return new List<string>
                {
                    " ",
                    "1 a 3",
                    "4 a 10",
                    "11 a 20",
                    "20 a 50",
                    "+50",
                };
            }
        }

    }
}
