/*
 * Holds one client record as a business object: identity and name parts, contact and address data,
 * tax, currency and payment codes, the fields with an Apod suffix, account and bank codes, audit
 * stamps and nine child collections. Each persisted setter stores a new value only when it differs
 * and then calls ChangePersistenceState with Modified and the property name. Codigo also sets
 * IsKeyChanged and calls an overridable hook for child collections. Lookup codes and descriptions
 * are plain holders, and the properties with a readonly_ serialized name rebuild their text from
 * other fields on every read. Copy pulls values from another instance.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.Terceros
{
	#region Entity ClienteTerceros
    
	/// <summary>
	/// Serialization under this contract is opt-in: only properties that carry DataMember are
	/// written or read by DataContractSerializer, so Inicio, Contador, NroCopias and the Apod group
	/// never travel. That serializer creates instances without running a constructor, so any member
	/// missing from the payload stays null or zero instead of taking the defaults assigned below.
	/// </summary>
	[DataContract(Name = @"generalClient", Namespace = "Core")]
    public class ClienteTerceros : Zalvovex.Renrerix.Core.BusinessObject
	{
		#region Members
        
		
		/// <summary>
		/// Key of the record: Equals and GetHashCode look only at this value, and the Codigo setter
		/// treats any change to it as a key change.
		/// </summary>
		protected int codigo;
		
		
		
		
		protected long inicio;
		
		
		
		
		protected string dNI;
		
		
		
		
		protected string nombre;
		
		
		
		
		protected string apellido1;
		
		
		
		
		protected string apellido2;
		
		
		
		
		protected string empresa;
		
		
		
		
		protected string direccion;
		
		
		
		
		/// <summary>
		/// Numeric postal code, kept apart from the codigoPostal string declared further down;
		/// nothing in this class copies one into the other.
		/// </summary>
		protected long codPostal;
		
		
		
		
		protected string telefono;
		
		
		
		
		protected string fax;
		
		
		
		
		protected string telex;
		
		
		
		
		protected string mail;
		
		
		
		
		/// <summary>
		/// Contador and CodContadores carry ValidateMaxValue limits of 99 and 9 on their
		/// properties.
		/// </summary>
		protected int contador;
		
		
		
		
		protected int codContadores;
		
		
		
		
		/// <summary>
		/// This field and the other Apod fields, together with fechaPoder and nroEscritura, are
		/// tracked through ChangePersistenceState but have no DataMember, so they never appear in
		/// the serialized contract.
		/// </summary>
		protected string nomApod;
		
		
		
		
		protected string ape1Apod;
		
		
		
		
		protected string ape2Apod;
		
		
		
		
		protected string direcApod;
		
		
		
		
		protected long codPosApod;
		
		
		
		
		protected string cargoApod;
		
		
		
		
		protected string notarioApod;
		
		
		
		
		/// <summary>
		/// The default constructor sets this to 1/1/0001 00:00, the same instant as
		/// DateTime.MinValue; the parameterized constructor stores whatever date it receives.
		/// </summary>
		protected DateTime fechaPoder;
		
		
		
		
		protected string nroEscritura;
		
		
		
		
		/// <summary>
		/// Tax code whose text lives in _descripciontipoiva; DescripcionTipoIVA_CodigoTipoIVA joins
		/// the two for display.
		/// </summary>
		protected string iVA;
		
		
		
		
		protected string codActividad;
		
		
		
		
		protected string codCauce;
		
		
		
		
		protected string denCauce;
		
		
		
		
		protected int nroCopias;
		
		
		
		
		protected string codActiv;
		
		
		
		
		protected string descActiv;
		
		
		
		
		protected string monedaLegal;
		
		
		
		
		protected string codFP;
		
		
		
		
		protected string nombrecomercial;
		
		
		
		
		protected string generico;
		
		
		
		
		protected string codigoExterno;
		
		
		
		
		/// <summary>
		/// Neither constructor assigns this array, so it starts null; its setter compares array
		/// references, not contents.
		/// </summary>
		protected byte[] imagenPorDefecto;
		
		
		
			
		protected string cuentaCliente;

		
			
		protected string cuentaIngresos;

		
			
		protected string cuentaBancaria;

		
		
		
		protected string codigoBanco;

		
		
		
		/// <summary>
		/// Starts at DateUtil.NullValueGenexus in the default constructor but at default(DateTime)
		/// in the parameterized one.
		/// </summary>
		protected DateTime lastUpdate;
		
		
		
		
		protected string userLastUpdate;
		
		
		
        /// <summary>
        /// Lookup values shown beside the persisted codes. Their setters never call
        /// ChangePersistenceState, so editing only these does not mark the object modified. The
        /// default constructor sets poblacion, provincia and pais to empty but leaves the three
        /// code fields null, and the parameterized constructor leaves all six null.
        /// </summary>
        protected string codigoPostal;
        protected string poblacion;
        protected string codigoprovincia;
        protected string provincia;
        protected string codigopais;
        protected string pais;
		
		/// <summary>
		/// Backing fields for the composed display properties. The paired name_code fields are
		/// overwritten by their getters on each read, so a value stored through a setter lasts only
		/// until the next get; the three plain description fields keep whatever was set.
		/// </summary>
		protected string _poblacion_codigopostal;
		protected string _pais_codigopais;
		protected string _provincia_codigoprovincia;
		protected string _descripciontipoiva;
		protected string _descripciontipoiva_codigotipoiva;
		protected string _descripcionmoneda;
		protected string _descripcionmoneda_codigomoneda;
		protected string _descripcionformapago;
		protected string _descripcionformapago_codigoformapago;
		
        /// <summary>
        /// Child collections. Both constructors create each one empty, so they are non-null after
        /// construction unless a setter assigns null or a deserialized payload omits them.
        /// Replacing one through its property marks the object modified only for the delivery
        /// addresses.
        /// </summary>
        protected BusinessContainer<ClienteContacto> clienteContacto;
        protected BusinessContainer<ClienteDelegacion> clienteDelegacion;
        protected BusinessContainer<ClienteCuenta> clienteCuenta;
        protected BusinessContainer<ClienteFinanciero> clienteFinanciero;
        protected BusinessContainer<ClientePago> clientePago;
        protected BusinessContainer<ArchivoTercero> clienteImagenes;
        protected BusinessContainer<ArchivoTercero> clienteArchivos;
        protected BusinessContainer<ClienteDireccionEntrega> clienteDireccionesEntrega;
        protected BusinessContainer<ClienteTagTipo> tagstipos; 

		#endregion
		
		#region Constructors
        
		/// <summary>
		/// Starts every text field at string.Empty and every number at zero. That lets
		/// NombreCompleto and NombreCompuesto, which call Trim on empresa and the name parts, run
		/// on a fresh instance without a null reference.
		/// </summary>
		public ClienteTerceros()
		{
			codigo = 0;
			inicio = 0;
			dNI = string.Empty;
			nombre = string.Empty;
			apellido1 = string.Empty;
			apellido2 = string.Empty;
			empresa = string.Empty;
			direccion = string.Empty;
			codPostal = 0;
			telefono = string.Empty;
			fax = string.Empty;
			telex = string.Empty;
			mail = string.Empty;
			contador = 0;
			codContadores = 0;
			nomApod = string.Empty;
			ape1Apod = string.Empty;
			ape2Apod = string.Empty;
			direcApod = string.Empty;
			codPosApod = 0;
			cargoApod = string.Empty;
			notarioApod = string.Empty;
			// Year 1, month 1, day 1 at midnight equals DateTime.MinValue.
			fechaPoder = new DateTime(1, 1, 1,0,0,0);
			nroEscritura = string.Empty;
			iVA = string.Empty;
			codActividad = string.Empty;
			codCauce = string.Empty;
			denCauce = string.Empty;
			nroCopias = 0;
			codActiv = string.Empty;
			descActiv = string.Empty;
			poblacion = string.Empty;
			provincia = string.Empty;
			pais = string.Empty;
			monedaLegal = string.Empty;
			codFP = string.Empty;
			nombrecomercial = string.Empty;
			generico = string.Empty;
			codigoExterno = string.Empty;
			cuentaCliente = string.Empty;
			cuentaIngresos = string.Empty;
			cuentaBancaria = string.Empty;
			codigoBanco = string.Empty;
			// Uses the DateUtil value rather than the DateTime.MinValue that fechaPoder receives
			// above.
			lastUpdate = DateUtil.NullValueGenexus;
			userLastUpdate = string.Empty;
            // Both constructors allocate the same nine containers. A further constructor has to do
            // the same, or the relation getters return null.
            clienteContacto = new BusinessContainer<ClienteContacto>();
            clienteDelegacion = new BusinessContainer<ClienteDelegacion>();
            clienteCuenta = new BusinessContainer<ClienteCuenta>();
            clienteFinanciero = new BusinessContainer<ClienteFinanciero>();
            clientePago = new BusinessContainer<ClientePago>();
            clienteImagenes = new BusinessContainer<ArchivoTercero>();
            clienteArchivos = new BusinessContainer<ArchivoTercero>();
            clienteDireccionesEntrega = new BusinessContainer<ClienteDireccionEntrega>();
            this.tagstipos = new BusinessContainer<ClienteTagTipo>();
		}

        /// <summary>
        /// Hold the last text that NombreCompleto and NombreCompuesto built or received through
        /// their setters; both getters overwrite them before returning.
        /// </summary>
        private string nombrecompleto = string.Empty;
        private string _nombrecompuesto = string.Empty;

		
		#region Constructor with parameters
		
		/// <summary>
		/// Takes forty values in field order. It leaves poblacion, provincia, pais, the lookup
		/// codes and descriptions, imagenPorDefecto and userLastUpdate null, and lastUpdate at
		/// default(DateTime). A null empresa makes NombreCompleto and NombreCompuesto throw
		/// NullReferenceException when read, and so do null name parts when empresa is blank.
		/// </summary>
		public ClienteTerceros(int codigo, long inicio, string dNI, string nombre, string apellido1, string apellido2, string empresa, string direccion, long codPostal, string telefono, string fax, string telex, string mail, int contador, int codContadores, string nomApod, string ape1Apod, string ape2Apod, string direcApod, long codPosApod, string cargoApod, string notarioApod, DateTime fechaPoder, string nroEscritura, string iVA, string codActividad, string codCauce, string denCauce, int nroCopias, string codActiv, string descActiv, string monedaLegal, string codFP, string nombrecomercial, string generico, string codigoExterno, string cuentaCliente, string cuentaIngresos, string cuentaBancaria, string codigoBanco)
		{
			// Fields are assigned directly, so construction calls no ChangePersistenceState and
			// does not set IsKeyChanged.
			this.codigo = codigo;
			this.inicio = inicio;
			this.dNI = dNI;
			this.nombre = nombre;
			this.apellido1 = apellido1;
			this.apellido2 = apellido2;
			this.empresa = empresa;
			this.direccion = direccion;
			this.codPostal = codPostal;
			this.telefono = telefono;
			this.fax = fax;
			this.telex = telex;
			this.mail = mail;
			this.contador = contador;
			this.codContadores = codContadores;
			this.nomApod = nomApod;
			this.ape1Apod = ape1Apod;
			this.ape2Apod = ape2Apod;
			this.direcApod = direcApod;
			this.codPosApod = codPosApod;
			this.cargoApod = cargoApod;
			this.notarioApod = notarioApod;
			this.fechaPoder = fechaPoder;
			this.nroEscritura = nroEscritura;
			this.iVA = iVA;
			this.codActividad = codActividad;
			this.codCauce = codCauce;
			this.denCauce = denCauce;
			this.nroCopias = nroCopias;
			this.codActiv = codActiv;
			this.descActiv = descActiv;
			this.monedaLegal = monedaLegal;
			this.codFP = codFP;
			this.nombrecomercial = nombrecomercial;
			this.generico = generico;
			this.codigoExterno = codigoExterno;
			this.cuentaCliente = cuentaCliente;
			this.cuentaIngresos = cuentaIngresos;
			this.cuentaBancaria = cuentaBancaria;
			this.codigoBanco = codigoBanco;
            this.clienteContacto = new BusinessContainer<ClienteContacto>();
            this.clienteDelegacion = new BusinessContainer<ClienteDelegacion>();
            this.clienteCuenta = new BusinessContainer<ClienteCuenta>();
            this.clienteFinanciero = new BusinessContainer<ClienteFinanciero>();
            this.clientePago = new BusinessContainer<ClientePago>();
            this.clienteImagenes = new BusinessContainer<ArchivoTercero>();
            this.clienteArchivos = new BusinessContainer<ArchivoTercero>();
            this.clienteDireccionesEntrega = new BusinessContainer<ClienteDireccionEntrega>();
            this.tagstipos = new BusinessContainer<ClienteTagTipo>();
		}
		
		#endregion
				
        #endregion
        
		#region Public Properties
        
		///<summary>
		/// Codigo
		///
		/// * PK: 1
		/// * Not Null
		/// * Numeric (5.0)
		///</summary>
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxValue(99999, "El largo no puede superar 5 dígitos.")]
		[EvilAttributes.ValidatePositiveNumber("Debe ingresar un codigo para el cliente")]
		[System.Runtime.Serialization.DataMember(Name = @"id", Order = 10)]
		public int Codigo
		{
			get { return codigo; }
			set
			{
				// Only a real change counts: assigning the current value leaves IsKeyChanged, the
				// persistence state and the child collections untouched.
				if( codigo != value )
				{
					// The field is updated before the hook runs, so an override of
					// ActualizarColeccionesHijas sees the new key. In this class the hook body is
					// empty.
					codigo = value;
					// The flag is set here and not cleared by anything in this class, so it stays
					// true even if a later assignment restores the original key.
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
					this.ActualizarColeccionesHijas();
				}
			}
		}
        ///<summary>
        ///
        /// Refresh all child entities depended on this key
        ///</summary>
        protected virtual void ActualizarColeccionesHijas() 
        {
        }
		///<summary>
		/// Inicio
		///
		/// * Max Length: 15
		/// * Numeric (15.0)
		///</summary>
		[EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
		public long Inicio
		{
			get { return inicio; }
			set
			{
				// Same compare-then-mark pattern as every persisted setter in this class: an equal
				// value produces no ChangePersistenceState call.
				if( inicio != value )
				{
					inicio = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Inicio");
				}
			}
		}
		
		///<summary>
		/// DNI
		///
		/// * Max Length: 100
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"fiscalId", Order = 30)]
		public string DNI
		{
			get { return dNI; }
			set
			{
				// String inequality compares contents ordinally. An equal copy is not a change,
				// but a change of case or of trailing spaces is.
				if( dNI != value )
				{
					dNI = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "DNI");
				}
			}
		}
		
		///<summary>
		/// Nombre
		///
		/// * Max Length: 100
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"name", Order = 40)]
		public string Nombre
		{
			get { return nombre; }
			set
			{
				if( nombre != value )
				{
					nombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}
		
		///<summary>
		/// Apellido1
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"surname", Order = 50)]
		public string Apellido1
		{
			get { return apellido1; }
			set
			{
				if( apellido1 != value )
				{
					apellido1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Apellido1");
				}
			}
		}
		
		///<summary>
		/// Apellido2
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"secondSurname", Order = 60)]
		public string Apellido2
		{
			get { return apellido2; }
			set
			{
				if( apellido2 != value )
				{
					apellido2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Apellido2");
				}
			}
		}
		
		///<summary>
		/// Empresa
		///
		/// * Max Length: 255
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"clientCompany", Order = 70)]
		public string Empresa
		{
			get { return empresa; }
			set
			{
				if( empresa != value )
				{
					empresa = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
				}
			}
		}

        /// <summary>
        /// Display name rebuilt on every read. A company name with any non-blank character wins.
        /// Otherwise surnames come first and the given name last, joined by single spaces, with a
        /// blank surname left out. The setter only fills nombrecompleto, which the next get
        /// replaces.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_fullName", Order = 71)]
        public string NombreCompleto
        {
            get
            {
                // Only trailing spaces are removed from the result, so empresa "  ABC  " gives "
                // ABC"; the blank test uses a full Trim.
                if (!this.empresa.Trim().Equals(""))
                {
                    this.nombrecompleto = this.empresa.TrimEnd();
                }
                else
                {
                    // Each part is trimmed at the end only, while emptiness is tested after a full
                    // Trim.
                    string campon = this.nombre.TrimEnd();
                    string campoa = this.apellido1.TrimEnd();
                    string campoap2 = this.apellido2.TrimEnd();
                    // Example: nombre "Nom", apellido1 "Ap1", apellido2 "Ap2" gives "Ap1 Ap2 Nom";
                    // with apellido1 blank it gives "Ap2 Nom". A blank nombre is not left out, so
                    // apellido1 "Ap1" alone gives "Ap1 " with a trailing space.
                    if (!campoa.Trim().Equals(string.Empty))
                    {
                        if (!campoap2.Trim().Equals(string.Empty))
                        {
                            this.nombrecompleto = campoa + " " + campoap2 + " " + campon;
                        }
                        else
                        {
                            this.nombrecompleto = campoa + " " + campon;
                        }
                    }
                    else
                    {
                        if (!campoap2.Trim().Equals(string.Empty))
                        {
                            this.nombrecompleto = campoap2 + " " + campon;
                        }
                        else
                        {
                            // With no company and both surnames blank, the result is nombre
                            // without trailing spaces, which may be an empty string.
                            this.nombrecompleto = campon;
                        }
                    }
                }
                return this.nombrecompleto;
            }
            set
            {
                this.nombrecompleto = value;
            }
        }

        /// <summary>
        /// Same choice of name as NombreCompleto, followed by a space and the client code in square
        /// brackets. The setter value is likewise replaced on the next read.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_fullNameAndId", Order = 72)]
        public string NombreCompuesto
        {
            get
            {
                // The code is always appended, even when it is zero: a fresh instance with nombre
                // "Nom" shows "Nom [0]".
                string campoactr = codigo.ToString();

                if (!this.empresa.Trim().Equals(""))
                {
                    this._nombrecompuesto = this.empresa.TrimEnd() + " ["+campoactr+"]";
                }
                else
                {
                    string campon = this.nombre.TrimEnd();
                    string campoa = this.apellido1.TrimEnd();
                    string campoap2 = this.apellido2.TrimEnd();
                    if (!campoa.Trim().Equals(string.Empty))
                    {
                        if (!campoap2.Trim().Equals(string.Empty))
                        {
                            this._nombrecompuesto = campoa + " " + campoap2 + " " + campon + " [" + campoactr + "]";
                        }
                        else
                        {
                            this._nombrecompuesto = campoa + " " + campon + " [" + campoactr + "]";
                        }
                    }
                    else
                    {
                        if (!campoap2.Trim().Equals(string.Empty))
                        {
                            this._nombrecompuesto = campoap2 + " " + campon + " [" + campoactr + "]";
                        }
                        else
                        {
                            // With no company and no name parts, code 42 gives " [42]" with a
                            // leading space.
                            this._nombrecompuesto = campon + " [" + campoactr + "]";
                        }
                    }
                }
                return this._nombrecompuesto;
            }
            set
            {
                this._nombrecompuesto = value;
            }
        }

        

		///<summary>
		/// Telefono
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"telephone", Order = 80)]
		public string Telefono
		{
			get { return telefono; }
			set
			{
				if( telefono != value )
				{
					telefono = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
				}
			}
		}
		
		///<summary>
		/// Fax
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"skype", Order = 90)]
		public string Fax
		{
			get { return fax; }
			set
			{
				if( fax != value )
				{
					fax = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fax");
				}
			}
		}
		
		///<summary>
		/// Mail
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"email", Order = 100)]
		public string Mail
		{
			get { return mail; }
			set
			{
				if( mail != value )
				{
					mail = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Mail");
				}
			}
		}
		
		///<summary>
		/// Telex
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"webPage", Order = 110)]
		public string Telex
		{
			get { return telex; }
			set
			{
				if( telex != value )
				{
					telex = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Telex");
				}
			}
		}
		
		///<summary>
		/// Direccion
		///
		/// * Max Length: 255
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"address", Order = 120)]
		public string Direccion
		{
			get { return direccion; }
			set
			{
				if( direccion != value )
				{
					direccion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
				}
			}
		}
		
		///<summary>
		/// CodPostal
		///
		/// * Max Length: 10
		/// * Numeric (10.0)
		///</summary>
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[System.Runtime.Serialization.DataMember(Name = @"postalCodeId", Order = 130)]
		public long CodPostal
		{
			get { return codPostal; }
			set
			{
				if( codPostal != value )
				{
					codPostal = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodPostal");
				}
			}
		}
        /// <summary>
        /// Text postal code filled from lookups. Unlike CodPostal, changing it calls no
        /// ChangePersistenceState.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"postalCode", Order = 131)]
        public string CodigoPostal
        {
            get { return codigoPostal; }
            set
            {
                if (codigoPostal != value)
                {
                    this.codigoPostal = value;
                }
            }
        }
        [System.Runtime.Serialization.DataMember(Name = @"city", Order = 132)]
        public string Poblacion
        {
            get { return poblacion; }
            set
            {
                if (poblacion != value)
                {
                    this.poblacion = value;
                }
            }
        }

         /// <summary>
         /// Auto-property outside the field list. Neither constructor nor Copy sets it, so it
         /// starts at zero.
         /// </summary>
         [System.Runtime.Serialization.DataMember(Name = @"stateId", Order = 133)]
        public Int64 IdProvincia { get; set; }
        
        [System.Runtime.Serialization.DataMember(Name = @"stateCode", Order = 134)]
        public string CodigoProvincia
        {
            get { return codigoprovincia; }
            set
            {
                if (codigoprovincia != value)
                {
                    this.codigoprovincia = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember(Name = @"stateDescription", Order = 135)]
        public string Provincia
        {
            get { return provincia; }
            set
            {
                if (provincia != value)
                {
                    this.provincia = value;
                }
            }
        }
        /// <summary>
        /// Builds "city [postal code]" on each read and leaves out the brackets when the code is
        /// blank.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_CityAndPostalCode", Order = 240)]
        public string Poblacion_CodigoPostal
        {
            get
            {
                string campoactr = "";
                // Null and empty both become empty here, so the ToString calls never run on null.
                if ((codigoPostal == "") || (codigoPostal == null)) campoactr = ""; else campoactr = codigoPostal.ToString();
                string campopob = "";
                if ((poblacion == "") || (poblacion == null)) campopob = ""; else campopob = poblacion.ToString();
                this._poblacion_codigopostal = campopob + " [" + campoactr + "]";
                // Only the code is trimmed for this test, and the city is used as stored.
                // Poblacion "Villa" with codigoPostal "28001" gives "Villa [28001]", a code of "
                // " gives just "Villa", and a null city with "28001" gives " [28001]".
                if (campoactr.Trim() != "") this._poblacion_codigopostal = campopob + " [" + campoactr + "]";
                else
                    this._poblacion_codigopostal = campopob;

                return _poblacion_codigopostal;

            }
            set
            {
                this._poblacion_codigopostal = value;
            }
        }
        
        [System.Runtime.Serialization.DataMember(Name = @"countryId", Order = 136)]
        public string CodigoPais
        {
            get { return codigopais; }
            set
            {
                if (codigopais != value)
                {
                    this.codigopais = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMember(Name = @"countryDescription", Order = 137)]
        public string Pais
        {
            get { return pais; }
            set
            {
                if (pais != value)
                {
                    this.pais = value;
                }
            }
        }        
        /// <summary>
        /// Same rule as Poblacion_CodigoPostal, applied to pais and codigopais: the bracketed code
        /// is added only when it is not blank after trimming.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_countryDescriptionAndId", Order = 138)]
        public string Pais_CodigoPais
        {
            get
            {

                string campoactr = "";
                if ((codigopais == "") || (codigopais == null)) campoactr = ""; else campoactr = codigopais.ToString();
                string campopob = "";
                if ((pais == "") || (pais == null)) campopob = ""; else campopob = pais.ToString();
                this._pais_codigopais = campopob + " [" + campoactr + "]";
                // Example: pais "España" with codigopais "ES" gives "España [ES]"; with codigopais
                // null the result is "España".
                if (campoactr.Trim() != "") this._pais_codigopais = campopob + " [" + campoactr + "]";
                else
                    this._pais_codigopais = campopob;

                return _pais_codigopais;
                
            }
            set
            {
                this._pais_codigopais = value;
            }
        }
        
        /// <summary>
        /// Same composition for provincia and codigoprovincia.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_stateDescriptionAndCode", Order = 135)]
        public string Provincia_CodigoProvincia
        {
            get
            {
                string campoactr = "";
                if ((codigoprovincia == "") || (codigoprovincia == null)) campoactr = ""; else campoactr = codigoprovincia.ToString();
                string campopob = "";
                if ((provincia == "") || (provincia == null)) campopob = ""; else campopob = provincia.ToString();
                // Example: provincia "Norte" with codigoprovincia " " gives "Norte", because the
                // code trims to empty.
                if (campoactr.Trim() != "") this._provincia_codigoprovincia = campopob + " [" + campoactr + "]";
                else
                    this._provincia_codigoprovincia = campopob;

                return _provincia_codigoprovincia;
            }
            set
            {
                this._provincia_codigoprovincia = value;
            }
        }
        
        
		
		///<summary>
		/// IVA
		///
		/// * Max Length: 2
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"taxId", Order = 140)]
		public string IVA
		{
			get { return iVA; }
			set
			{
				if( iVA != value )
				{
					iVA = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IVA");
				}
			}
		}

        /// <summary>
        /// Lookup description for the IVA code, supplied from outside. The getter returns it
        /// unchanged, and it is null until something sets it, since no constructor assigns it.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_taxDescription", Order = 141)]
        public string DescripcionTipoIVA
        {
            get
            {
                return this._descripciontipoiva;
            }
            set
            {
                if (this._descripciontipoiva != value)
                {
                    this._descripciontipoiva = value;
                }
            }
        }
        /// <summary>
        /// Unlike the place-name composites, a blank code gives an empty string even when a
        /// description exists, and both parts are fully trimmed.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_taxDescriptionAndId", Order = 142)]
        public string DescripcionTipoIVA_CodigoTipoIVA
        {
            get
            {
                string campoactr = string.Empty;
                // IsNullOrEmpty guards the Trim call against null; a code made only of spaces gets
                // past it but trims to empty below.
                if (!string.IsNullOrEmpty(this.iVA))
                    campoactr = this.iVA.Trim();

                string campopob = string.Empty;
                if (!string.IsNullOrEmpty(this._descripciontipoiva))
                    campopob = this._descripciontipoiva.Trim();
                
                this._descripciontipoiva_codigotipoiva = string.Empty;

                // Example: iVA " G" trims to "G". With description "General " the result is
                // "General [G]", and with no description it is " [G]".
                if (!string.IsNullOrEmpty(campoactr))
                    this._descripciontipoiva_codigotipoiva = campopob + " [" + campoactr + "]";

                return this._descripciontipoiva_codigotipoiva;
            }
            set
            {
                this._descripciontipoiva_codigotipoiva = value;
            }
        }
		///<summary>
		/// CodFP
		///
		/// * Max Length: 5
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"paymentMethodId", Order = 150)]
		public string CodFP
		{
			get { return codFP; }
			set
			{
				if( codFP != value )
				{
					codFP = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodFP");
				}
			}
		}

        /// <summary>
        /// Lookup description for the payment method code; it behaves like DescripcionTipoIVA and
        /// starts null.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_paymentMethodDescription", Order = 151)]
        public string DescripcionFormaPago
        {
            get
            {
                return this._descripcionformapago;
            }
            set
            {
                if (this._descripcionformapago != value)
                {
                    this._descripcionformapago = value;
                }
            }
        }
        /// <summary>
        /// Same rule as DescripcionTipoIVA_CodigoTipoIVA, over codFP and the payment method
        /// description.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_paymentMethodDescriptionAndId", Order = 152)]
        public string DescripcionFormaPago_CodigoFormaPago
        {
            get
            {
                string campoactr = string.Empty;
                if (!string.IsNullOrEmpty(this.codFP))
                    campoactr = this.codFP.Trim();

                string campopob = string.Empty;
                if (!string.IsNullOrEmpty(this._descripcionformapago))
                    campopob = this._descripcionformapago.Trim();
                
                this._descripcionformapago_codigoformapago = string.Empty;

                // Example: codFP "01" with no description gives " [01]", while a blank codFP gives
                // an empty string whatever the description.
                if (!string.IsNullOrEmpty(campoactr))
                    this._descripcionformapago_codigoformapago = campopob + " [" + campoactr + "]";

                return this._descripcionformapago_codigoformapago;
            }
            set
            {
                this._descripcionformapago_codigoformapago = value;
            }
        }
		
		///<summary>
		/// MonedaLegal
		///
		/// * Max Length: 5
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"currencyId", Order = 160)]
		public string MonedaLegal
		{
			get { return monedaLegal; }
			set
			{
				if( monedaLegal != value )
				{
					monedaLegal = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaLegal");
				}
			}
		}
        
        [System.Runtime.Serialization.DataMember(Name = @"readonly_currencyDescription", Order = 161)]
        public string DescripcionMoneda
        {
            get
            {
                return this._descripcionmoneda;
            }
            set
            {
                if (this._descripcionmoneda != value)
                {
                    this._descripcionmoneda = value;
                }
            }
        }
        /// <summary>
        /// Same rule again, with monedaLegal as the code and the currency description as the text.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = @"readonly_currencyDescriptionAndId", Order = 162)]
        public string DescripcionMoneda_CodigoMoneda
        {
            get
            {
                string campoactr = string.Empty;
                if (!string.IsNullOrEmpty(this.monedaLegal))
                    campoactr = this.monedaLegal.Trim();

                string campopob = string.Empty;
                if (!string.IsNullOrEmpty(this._descripcionmoneda))
                    campopob = this._descripcionmoneda.Trim();
                
                // A monedaLegal of only spaces passes IsNullOrEmpty but trims to empty, so the
                // result stays empty.
                this._descripcionmoneda_codigomoneda = string.Empty;

                if (!string.IsNullOrEmpty(campoactr))
                    this._descripcionmoneda_codigomoneda = campopob + " [" + campoactr + "]";

                return this._descripcionmoneda_codigomoneda;
            }
            set
            {
                this._descripcionmoneda_codigomoneda = value;
            }
        }
		
		///<summary>
		/// CodigoExterno
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"externalCode", Order = 180)]
		public string CodigoExterno
		{
			get { return codigoExterno; }
			set
			{
				if( codigoExterno != value )
				{
					codigoExterno = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoExterno");
				}
			}
		}
		
		///<summary>
		/// CuentaCliente
		///
		/// * Max Length: 30
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"customerAccount", Order = 190)]
		public string CuentaCliente
		{
			get { return cuentaCliente; }
			set
			{
				if( cuentaCliente != value )
				{
					cuentaCliente = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaCliente");
				}
			}
		}
		
		///<summary>
		/// CuentaIngresos
		///
		/// * Max Length: 30
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"incomeAccount", Order = 200)]
		public string CuentaIngresos
		{
			get { return cuentaIngresos; }
			set
			{
				if( cuentaIngresos != value )
				{
					cuentaIngresos = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaIngresos");
				}
			}
		}
		
		///<summary>
		/// NombreComercial
		///
		/// * Max Length: 100
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"tradeName", Order = 200)]
		public string NombreComercial
		{
			// This Order value equals the one on CuentaIngresos. For equal Order values
			// DataContractSerializer sorts by data member name, so incomeAccount is written before
			// tradeName.
			get { return nombrecomercial; }
			set
			{
				if( nombrecomercial != value )
				{
					nombrecomercial = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "NombreComercial");
				}
			}
		}
		
		///<summary>
		/// CuentaBancaria
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"iban", Order = 210)]
		public string CuentaBancaria
		{
			get { return cuentaBancaria; }
			set
			{
				if( cuentaBancaria != value )
				{
					cuentaBancaria = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaBancaria");
				}
			}
		}
		
		///<summary>
		/// CodigoBanco
		///
		/// * Max Length: 30
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[System.Runtime.Serialization.DataMember(Name = @"bic", Order = 250)]
		public string CodigoBanco
		{
			get { return codigoBanco; }
			set
			{
				if( codigoBanco != value )
				{
					codigoBanco = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoBanco");
				}
			}
		}
		
		///<summary>
		/// Contador
		///
		/// * Numeric (2.0)
		///</summary>
		[EvilAttributes.ValidateMaxValue(99, "El largo no puede superar los 2 dígitos.")]
		public int Contador
		{
			// The property carries ValidateMaxValue with a limit of 99.
			get { return contador; }
			set
			{
				if( contador != value )
				{
					contador = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Contador");
				}
			}
		}
		
		///<summary>
		/// CodContadores
		///
		/// * Numeric (1.0)
		///</summary>
		[EvilAttributes.ValidateMaxValue(9, "El largo no puede superar 1 dígito.")]
		public int CodContadores
		{
			get { return codContadores; }
			set
			{
				if( codContadores != value )
				{
					codContadores = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodContadores");
				}
			}
		}
		
		///<summary>
		/// NomApod
		///
		/// * Max Length: 30
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		public string NomApod
		{
			get { return nomApod; }
			set
			{
				if( nomApod != value )
				{
					nomApod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "NomApod");
				}
			}
		}
		
		///<summary>
		/// Ape1Apod
		///
		/// * Max Length: 20
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
		public string Ape1Apod
		{
			get { return ape1Apod; }
			set
			{
				if( ape1Apod != value )
				{
					ape1Apod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Ape1Apod");
				}
			}
		}
		
		///<summary>
		/// Ape2Apod
		///
		/// * Max Length: 20
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
		public string Ape2Apod
		{
			get { return ape2Apod; }
			set
			{
				if( ape2Apod != value )
				{
					ape2Apod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Ape2Apod");
				}
			}
		}
		
		///<summary>
		/// DirecApod
		///
		/// * Max Length: 30
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		public string DirecApod
		{
			get { return direcApod; }
			set
			{
				if( direcApod != value )
				{
					direcApod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "DirecApod");
				}
			}
		}
		
		///<summary>
		/// CodPosApod
		///
		/// * Max Length: 10
		/// * Numeric (10.0)
		///</summary>
		[EvilAttributes.ValidateMaxValue(9999999999, "El largo no puede superar los 10 dígitos.")]
		public long CodPosApod
		{
			get { return codPosApod; }
			set
			{
				// The ValidateMaxValue limit, 9999999999, is above Int32.MaxValue, which this long
				// field can hold.
				if( codPosApod != value )
				{
					codPosApod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodPosApod");
				}
			}
		}
		
		///<summary>
		/// CargoApod
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		public string CargoApod
		{
			get { return cargoApod; }
			set
			{
				if( cargoApod != value )
				{
					cargoApod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CargoApod");
				}
			}
		}
		
		///<summary>
		/// NotarioApod
		///
		/// * Max Length: 50
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		public string NotarioApod
		{
			get { return notarioApod; }
			set
			{
				if( notarioApod != value )
				{
					notarioApod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "NotarioApod");
				}
			}
		}
		
		///<summary>
		/// FechaPoder
		///
		/// * Datetime
		///</summary>
		public DateTime FechaPoder
		{
			get { return fechaPoder; }
			set
			{
				// DateTime equality compares ticks and ignores Kind, so a value that differs only
				// in Kind is not treated as a change.
				if( fechaPoder != value )
				{
					fechaPoder = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaPoder");
				}
			}
		}
		
		///<summary>
		/// NroEscritura
		///
		/// * Max Length: 15
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		public string NroEscritura
		{
			get { return nroEscritura; }
			set
			{
				if( nroEscritura != value )
				{
					nroEscritura = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroEscritura");
				}
			}
		}
		
		///<summary>
		/// CodActividad
		///
		/// * Max Length: 5
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		public string CodActividad
		{
			get { return codActividad; }
			set
			{
				if( codActividad != value )
				{
					codActividad = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodActividad");
				}
			}
		}
		
		///<summary>
		/// CodCauce
		///
		/// * Max Length: 5
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		public string CodCauce
		{
			get { return codCauce; }
			set
			{
				if( codCauce != value )
				{
					codCauce = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodCauce");
				}
			}
		}
		
		///<summary>
		/// DenCauce
		///
		/// * Max Length: 60
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
		public string DenCauce
		{
			get { return denCauce; }
			set
			{
				if( denCauce != value )
				{
					denCauce = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "DenCauce");
				}
			}
		}
		
		///<summary>
		/// NroCopias
		///
		/// * Numeric (2.0)
		///</summary>
		[EvilAttributes.ValidateMaxValue(99, "El largo no puede superar 2 dígitos.")]
		public int NroCopias
		{
			get { return nroCopias; }
			set
			{
				if( nroCopias != value )
				{
					nroCopias = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroCopias");
				}
			}
		}
		
		///<summary>
		/// CodActiv
		///
		/// * Max Length: 5
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		public string CodActiv
		{
			get { return codActiv; }
			set
			{
				if( codActiv != value )
				{
					codActiv = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodActiv");
				}
			}
		}
		
		///<summary>
		/// DescActiv
		///
		/// * Max Length: 30
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		public string DescActiv
		{
			get { return descActiv; }
			set
			{
				if( descActiv != value )
				{
					descActiv = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "DescActiv");
				}
			}
		}		
		
		
		///<summary>
		/// Generico
		///
		/// * Max Length: 1
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracter.")]
		[System.Runtime.Serialization.DataMember]
		public string Generico
		{
			// DataMember without Name or Order, so it serializes as "Generico" and, having no
			// Order, comes before every ordered member.
			get { return generico; }
			set
			{
				if( generico != value )
				{
					generico = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Generico");
				}
			}
		}
		
		///<summary>
		/// LastUpdate
		///</summary>
		[System.Runtime.Serialization.DataMember(Order = 260)]
		public DateTime LastUpdate
		{
			get { return lastUpdate; }
			set
			{
				// The audit stamp goes through ChangePersistenceState like a business field, so
				// stamping a new time marks the object modified by itself.
				if( lastUpdate != value )
				{
					lastUpdate = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "LastUpdate");
				}
			}
		}
		
		///<summary>
		/// UserLastUpdate
		///
		/// * Max Length: 255
		/// * Text
		///</summary>
		[EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[System.Runtime.Serialization.DataMember(Order = 270)]
		public string UserLastUpdate
		{
			get { return userLastUpdate; }
			set
			{
				if( userLastUpdate != value )
				{
					userLastUpdate = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "UserLastUpdate");
				}
			}
		}

		///<summary>
		/// ImagenPorDefecto
		///</summary>
		[System.Runtime.Serialization.DataMember(Name = @"DefaultImage", Order = 270)]
		public byte[] ImagenPorDefecto
		{
			get { return this.imagenPorDefecto; }
			set
			{
				// Reference comparison: a new array with the same bytes counts as a change, while
				// editing the current array in place calls no ChangePersistenceState.
				if (this.imagenPorDefecto != value)
				{
					this.imagenPorDefecto = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto");
				}
			}
		}
        #endregion

		#region IComparable Members
		#endregion
		
        #region Equals and HasCode overrides
				
		/// <summary>
		/// Two instances are equal when their Codigo values match, whatever their other fields
		/// hold, so two fresh instances with Codigo 0 are equal. Null or any other type fails the
		/// is test and gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (obj is ClienteTerceros) && (this.Codigo.Equals(((ClienteTerceros)obj).Codigo));
		}
		
		public override int GetHashCode()
		{
			// Hashes the decimal text of Codigo, so equal codes always hash alike, in line with
			// Equals. The hash moves when Codigo changes, so Codigo must not be edited while the
			// instance sits in a hash-based collection.
			return this.Codigo.ToString().GetHashCode();
		}
		
		#endregion
		
		#region BusinessObject Members
		
		
		public override void Copy(BusinessObject objBO)
		{
			// The cast throws InvalidCastException for any other BusinessObject type, and a null
			// argument fails with NullReferenceException on the first member read.
			ClienteTerceros from = (ClienteTerceros) objBO;
			// Properties are assigned through their setters, so only differing values call
			// ChangePersistenceState. A different Codigo sets IsKeyChanged and runs
			// ActualizarColeccionesHijas before any of the remaining values have been copied.
			this.Codigo = from.Codigo;
			this.Inicio = from.Inicio;
			this.DNI = from.DNI;
			this.Nombre = from.Nombre;
			this.Apellido1 = from.Apellido1;
			this.Apellido2 = from.Apellido2;
			this.Empresa = from.Empresa;
			this.Direccion = from.Direccion;
			this.CodPostal = from.CodPostal;
			this.Telefono = from.Telefono;
			this.Fax = from.Fax;
			this.Telex = from.Telex;
			this.Mail = from.Mail;
			this.Contador = from.Contador;
			this.CodContadores = from.CodContadores;
			this.NomApod = from.NomApod;
			this.Ape1Apod = from.Ape1Apod;
			this.Ape2Apod = from.Ape2Apod;
			this.DirecApod = from.DirecApod;
			this.CodPosApod = from.CodPosApod;
			this.CargoApod = from.CargoApod;
			this.NotarioApod = from.NotarioApod;
			this.FechaPoder = from.FechaPoder;
			this.NroEscritura = from.NroEscritura;
			this.IVA = from.IVA;
			this.CodActividad = from.CodActividad;
			this.CodCauce = from.CodCauce;
			this.DenCauce = from.DenCauce;
			this.NroCopias = from.NroCopias;
			this.CodActiv = from.CodActiv;
			this.DescActiv = from.DescActiv;
			// Poblacion, provincia, pais and the fields from nombrecomercial to codigoBanco are
			// written straight to the fields, so differences there call no ChangePersistenceState.
			this.poblacion = from.Poblacion;
			this.provincia = from.Provincia;
			this.pais = from.Pais;
			this.MonedaLegal = from.MonedaLegal;
			this.CodFP = from.CodFP;
			this.nombrecomercial = from.nombrecomercial;
			this.generico = from.generico;
			this.codigoExterno = from.codigoExterno;
			this.cuentaCliente = from.cuentaCliente;
			this.cuentaIngresos = from.cuentaIngresos;
			this.cuentaBancaria = from.cuentaBancaria;
			this.codigoBanco = from.codigoBanco;
			// The audit stamps go through their setters. Copy leaves this instance's lookup codes,
			// descriptions, IdProvincia, imagenPorDefecto and all child containers as they were.
			this.LastUpdate = from.LastUpdate;
			this.UserLastUpdate = from.UserLastUpdate;
		}
		
		#endregion
		
		#region Relation Properties
        
		///<summary>
		/// ClienteContacto
		///
		///</summary>
		[System.Runtime.Serialization.DataMember(Name = @"clientContacts", Order = 300)]
		public BusinessContainer<ClienteContacto> ClienteContactos
		{
			// Plain replacement: assigning a container neither compares nor calls
			// ChangePersistenceState; of the relation setters, only ClienteDireccionesEntrega
			// does.
			get { return clienteContacto; }
            set
            {
                clienteContacto = value;
            }
		}
		
		///<summary>
		/// ClienteDireccionEntrega
		///
		///</summary>
		[System.Runtime.Serialization.DataMember(Name = @"clientLocations", Order = 310)]
        public BusinessContainer<ClienteDireccionEntrega> ClienteDireccionesEntrega
		{
			get { return clienteDireccionesEntrega; }
			set
			{
              // The casts to object force a reference comparison, which bypasses any equality
              // operator BusinessContainer might define, so only a different container instance
              // counts as a change.
              if ((object)clienteDireccionesEntrega != (object)value)
              {
                clienteDireccionesEntrega = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "ClienteDireccionesEntrega");
              }
			}
		}

		///<summary>
		/// ClienteDelegaciones
		///
		///</summary>
		public BusinessContainer<ClienteDelegacion> ClienteDelegaciones
		{
			// ClienteDelegaciones, ClientePagos, ClienteCuentas and ClienteFinancieros have no
			// DataMember, so they are left out of the serialized contract.
			get { return clienteDelegacion; }
            set
            {
                clienteDelegacion = value;
            }
		}
		
		///<summary>
		/// ClientePago
		///
		///</summary>
		public BusinessContainer<ClientePago> ClientePagos
		{
			get { return clientePago; }
            set
            {
                clientePago = value;
            }
		}
		
		///<summary>
		/// ClienteCuenta
		///
		///</summary>
		public BusinessContainer<ClienteCuenta> ClienteCuentas
		{
			get { return clienteCuenta; }
            set
            {
                clienteCuenta = value;
            }
		}
		
		///<summary>
		/// ClienteFinanciero
		///
		///</summary>
		public BusinessContainer<ClienteFinanciero> ClienteFinancieros
		{
			get { return clienteFinanciero; }
            set
            {
                clienteFinanciero = value;
            }
		}
        ///<summary>
        /// TercerosImagenes
        ///
        ///</summary>
        [System.Runtime.Serialization.DataMember(Name = @"clientImages", Order = 320)]
        public BusinessContainer<ArchivoTercero> ClienteImagenes
        {
            // Images and documents share the ArchivoTercero type but live in two separate
            // containers, each created by both constructors.
            get { return clienteImagenes; }
            set
            {
                clienteImagenes = value;
            }
        }
        ///<summary>
        /// ClienteArchivos
        ///
        ///</summary>
        [System.Runtime.Serialization.DataMember(Name = @"clientDocuments", Order = 330)]
        public BusinessContainer<ArchivoTercero> ClienteArchivos
        {
            get { return this.clienteArchivos; }
            set
            {
                this.clienteArchivos = value;
            }
        }
         ///<summary>
        /// TagsTipos
        ///
        ///</summary>
        [System.Runtime.Serialization.DataMember(Name = @"clientTagsTypes", Order = 340)]
        public BusinessContainer<ClienteTagTipo> TagsTipos
        {
            // Serialized as clientTagsTypes with the highest Order in the class, so it is written
            // after every other member.
            get { return this.tagstipos; }
            set
            {
                this.tagstipos = value;
            }
        }        
        #endregion
	}
	#endregion
}
