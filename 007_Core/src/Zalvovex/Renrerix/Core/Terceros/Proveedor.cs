/*
 * Holds one supplier record: its identity, contact, tax and payment defaults, accounting codes,
 * proxy details and six child collections, plus display strings built from those fields. The
 * tracked setters change a field only when the new value differs, and then call the inherited
 * ChangePersistenceState with Modified and the property's name. Changing the key also sets
 * IsKeyChanged and then calls a virtual hook that derived classes can override to update the child
 * collections. Equality and hashing depend only on the numeric code. Copy pulls every tracked
 * value from another instance through these same setters.
 */
using System;
using Zalvovex.Renrerix.Core;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Terceros
{
    /// <summary>
    /// The DataContract name and namespace set how the type is named when serialized. Only
    /// properties marked DataMember form part of that contract, written in ascending Order. Fecha,
    /// FechaAlta, Generico, the Apoderado group and ProveedorRentas carry no DataMember, so they
    /// are left out.
    /// </summary>
    [DataContract(Name = "generalSupplier", Namespace = "Core")]
    public class Proveedor : BusinessObject
    {
       
        /// <summary>
        /// Strings start as empty rather than null because NombreCompleto and NombreCompuesto call
        /// Trim and TrimEnd on nombre, apellido1, apellido2 and empresa, and those calls throw on
        /// null. imagenPorDefecto and the three description fields are not set here and stay null.
        /// </summary>
        public Proveedor()
        {
            codigo = 0;
            // A parameterless DateTime is DateTime.MinValue, so Fecha, ApoderadoFechaPoder and
            // FechaAlta start at the minimum value rather than at the current time.
            fecha = new DateTime();
            dni = string.Empty;
            nombre = string.Empty;
            apellido1 = string.Empty;
            apellido2 = string.Empty;
            empresa = string.Empty;
            direccion = string.Empty;
            codPostal = 0;
            telefono = string.Empty;
            fax = string.Empty;
            email = string.Empty;
            telex = string.Empty;
            nroContactos = 0;
            apoderadoNom = string.Empty;
            apoderadoApe1 = string.Empty;
            apoderadoApe2 = string.Empty;
            apoderadoDir = string.Empty;
            apoderadoCodPostal = 0;
            apoderadoCargo = string.Empty;
            apoderadoNotario = string.Empty;
            apoderadoFechaPoder = new DateTime();
            apoderadoNroEscritura = string.Empty;
            ivaDefecto = string.Empty;
            ptjeRetencionDefecto = 0;
            fpDefecto = string.Empty;
            codTablaContadores = 0;
            codActividad = string.Empty;
            descrActividad = string.Empty;
            fechaAlta = new DateTime();
            monedaLegal = string.Empty;
            nombrecomercial = string.Empty;
            generico = string.Empty;

            codigoExterno = string.Empty;
            cuentaProveedor = string.Empty;
            cuentaGastos = string.Empty;
            cuentaExistencias = string.Empty;
            cuentaBancaria = string.Empty;
            codigoBanco = string.Empty;

            // The six child containers start empty so callers can add items straight away without
            // a null check. The full constructor repeats this for the same reason.
            proveedorContacto = new BusinessContainer<ProveedorContacto>();
            proveedorSRI = new BusinessContainer<ProveedorSRI>();
            proveedorImagenes = new BusinessContainer<ArchivoTercero>();
            proveedorArchivos = new BusinessContainer<ArchivoTercero>();
            proveedorDireccion = new BusinessContainer<ProveedorDireccion>();
            
            tagstipos = new BusinessContainer<ProveedorTagTipo>();
        
        }

        /// <summary>
        /// Values are written straight to the fields, not through the properties, so building an
        /// instance this way makes no ChangePersistenceState call and does not set IsKeyChanged.
        /// Null strings passed here are stored as given, and a null in nombre, apellido1, apellido2
        /// or empresa makes NombreCompleto and NombreCompuesto throw on read. The location text
        /// fields are not parameters; they keep their empty-string initializers.
        /// </summary>
        public Proveedor(int codigo,
            System.DateTime fecha,
            string dni,
            string nombre,
            string apellido1,
            string apellido2,
            string empresa,
            string direccion,
            long codPostal,
            string telefono,
            string fax,
            string email,
            string telex,
            int nroContactos,
            string apoderadoNom,
            string apoderadoApe1,
            string apoderadoApe2,
            string apoderadoDir,
            long apoderadoCodPostal,
            string apoderadoCargo,
            string apoderadoNotario,
            System.DateTime apoderadoFechaPoder,
            string apoderadoNroEscritura,
            string ivaDefecto,
            decimal ptjeRetencionDefecto,
            string fpDefecto,
            int codTablaContadores,
            string codActividad,
            string descrActividad,
            System.DateTime fechaAlta,
            string monedaLegal,
            string nombrecomercial,
            string generico,
            string codigoExterno,
            string cuentaProveedor,
            string cuentaGastos,
            string cuentaExistencias,
            string cuentaBancaria,
            string codigoBanco
            )
        {
            this.codigo = codigo;
            this.fecha = fecha;
            this.dni = dni;
            this.nombre = nombre;
            this.apellido1 = apellido1;
            this.apellido2 = apellido2;
            this.empresa = empresa;
            this.direccion = direccion;
            this.codPostal = codPostal;
            this.telefono = telefono;
            this.fax = fax;
            this.email = email;
            this.telex = telex;
            this.nroContactos = nroContactos;
            this.apoderadoNom = apoderadoNom;
            this.apoderadoApe1 = apoderadoApe1;
            this.apoderadoApe2 = apoderadoApe2;
            this.apoderadoDir = apoderadoDir;
            this.apoderadoCodPostal = apoderadoCodPostal;
            this.apoderadoCargo = apoderadoCargo;
            this.apoderadoNotario = apoderadoNotario;
            this.apoderadoFechaPoder = apoderadoFechaPoder;
            this.apoderadoNroEscritura = apoderadoNroEscritura;
            this.ivaDefecto = ivaDefecto;
            this.ptjeRetencionDefecto = ptjeRetencionDefecto;
            this.fpDefecto = fpDefecto;
            this.codTablaContadores = codTablaContadores;
            this.codActividad = codActividad;
            this.descrActividad = descrActividad;
            this.fechaAlta = fechaAlta;
            this.monedaLegal = monedaLegal;
            this.nombrecomercial = nombrecomercial;
            this.generico = generico;

            this.codigoExterno = codigoExterno;
            this.cuentaProveedor = cuentaProveedor;
            this.cuentaGastos = cuentaGastos;
            this.cuentaExistencias = cuentaExistencias;
            this.cuentaBancaria = cuentaBancaria;
            this.codigoBanco = codigoBanco;

            proveedorContacto = new BusinessContainer<ProveedorContacto>();
            proveedorSRI = new BusinessContainer<ProveedorSRI>();
            proveedorImagenes = new BusinessContainer<ArchivoTercero>();
            proveedorArchivos = new BusinessContainer<ArchivoTercero>();
            proveedorDireccion = new BusinessContainer<ProveedorDireccion>();
            tagstipos = new BusinessContainer<ProveedorTagTipo>();
        }

        public const string PROVEEDOR_GENERICO = "S";

        /// <summary>
        /// Backing stores for the two composed names. Each getter overwrites its store before
        /// returning it, so a value put there by the setter lasts only until the next read.
        /// </summary>
        private string nombrecompleto = string.Empty;
        private string _nombrecompuesto = string.Empty;

        protected int codigo;
        protected System.DateTime fecha;
        protected string dni;
        protected string nombre;
        protected string apellido1;
        protected string apellido2;
        protected string empresa;
        protected string direccion;
        /// <summary>
        /// Unlike most fields, these location strings get their empty defaults here rather than in
        /// the constructors, so every constructor path starts them as empty strings.
        /// </summary>
        protected string poblacion = string.Empty;
        /// <summary>
        /// codPostal is numeric and codigoPostal is text. Nothing in this class derives one from
        /// the other, and only the text form feeds Poblacion_CodigoPostal.
        /// </summary>
        protected long codPostal;
        protected string codigoprovincia = string.Empty;
        protected string provincia = string.Empty;
        protected string codigopais = string.Empty;
        protected string pais = string.Empty;
        protected string codigoPostal = string.Empty;
        protected string telefono;
        protected string fax;
        protected string email;
        protected string telex;
        protected int nroContactos;
        protected string apoderadoNom;
        protected string apoderadoApe1;
        protected string apoderadoApe2;
        protected string apoderadoDir;
        protected long apoderadoCodPostal;
        protected string apoderadoCargo;
        protected string apoderadoNotario;
        protected System.DateTime apoderadoFechaPoder;
        protected string apoderadoNroEscritura;
        protected string ivaDefecto;
        protected decimal ptjeRetencionDefecto;
        protected string fpDefecto;
        protected int codTablaContadores;
        protected string codActividad;
        protected string descrActividad;
        protected System.DateTime fechaAlta;
        protected string monedaLegal;
        protected string nombrecomercial;
        protected string generico;
        protected string codigoExterno;
        /// <summary>
        /// Starts null in both constructors. Its setter compares array references, not contents.
        /// </summary>
        protected byte[] imagenPorDefecto;
        protected string cuentaProveedor;
        protected string cuentaGastos;
        protected string cuentaExistencias;
        protected string cuentaBancaria;
        protected string codigoBanco;

        /// <summary>
        /// Child collections. Their setters swap the whole reference without calling
        /// ChangePersistenceState.
        /// </summary>
        protected BusinessContainer<ProveedorContacto> proveedorContacto;
        protected BusinessContainer<ProveedorSRI> proveedorSRI;
        protected BusinessContainer<ArchivoTercero> proveedorImagenes;
        protected BusinessContainer<ArchivoTercero> proveedorArchivos;
        protected BusinessContainer<ProveedorDireccion> proveedorDireccion;
        protected BusinessContainer<ProveedorTagTipo> tagstipos;
        
        /// <summary>
        /// Display descriptions that sit beside the code fields IvaDefecto, MonedaLegal and
        /// FpDefecto. This class never fills them from those codes, and they start null.
        /// </summary>
        protected string _descripciontipoiva;
        protected string _descripcionmoneda;
        protected string _descripcionformapago;

        /// <summary>
        /// Caches for the composed location strings. Each getter rebuilds its cache on every read.
        /// </summary>
        protected string _provincia_codigoprovincia;
        protected string _pais_codigopais;
        protected string _poblacion_codigopostal;


        /// <summary>
        /// Declares the code as required, positive and no higher than 99999, which is five digits.
        /// It is also the only value that Equals and GetHashCode use.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidatePositiveNumber("Debe ingresar un codigo para el proveedor")]
        [EvilAttributes.ValidateMaxValue(99999, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "Id", Order = 10)]
        public int Codigo {
            
            get { return codigo; } 
            set {

                
                // The inequality guard means that assigning the current value again does not mark
                // the key as changed and does not run the hook.
                if (codigo != value)
                {
                    codigo = value;
                    // Marks that the identifying value moved. This is tracked apart from the
                    // ordinary Modified state that the next call records.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                    // Runs after the new code is stored, so an override sees the new key when it
                    // updates child records. Moving this call above the assignment would give
                    // overrides the old code.
                    this.ActualizarColeccionesHijas();
                }

            }
        }
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "fiscalId", Order = 30)]
        public string Dni { 
            get { return dni; } 
            // Same pattern as every tracked property below: write and report only when the value
            // differs. For strings this is an ordinal value comparison, so a change in letter case
            // counts as a modification.
            set {
                if (dni != value)
                {
                    dni = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Dni");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "name", Order = 40)]
        public string Nombre { 
            get { return nombre; } 
            set {
                if (nombre != value)
                {
                    nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "surname", Order = 50)]
        public string Apellido1 { 
            get { return apellido1; } 
            set {
                if (apellido1 != value)
                {
                    apellido1 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Apellido1");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "secondSurname", Order = 60)]
        public string Apellido2 { 
            get { return apellido2; } 
            set {
                if (apellido2 != value)
                {
                    apellido2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Apellido2");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "supplierCompany", Order = 70)]
        public string Empresa { 
            get { return empresa; } 
            set {
                if (empresa != value)
                {
                    empresa = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
                }
                
            } 
        }

        /// <summary>
        /// Read-only in spirit, as its serialized name says. The setter only fills the backing
        /// field, and the getter rebuilds that field from the current data on every read.
        /// </summary>
        [DataMember(Name = "readonly_fullName", Order = 71)]
        public string NombreCompleto
        {
            get
            {
                // A non-blank company name wins over the personal name parts. empresa must not be
                // null here, or Trim throws.
                if (empresa.Trim().Equals(""))
                {

                    // TrimEnd removes only trailing spaces, so leading spaces in a name part stay
                    // in the result. The blank checks below use a full Trim, so a part made only
                    // of spaces counts as missing.
                    string xnombre = nombre.TrimEnd();
                    string xape1 = apellido1.TrimEnd();
                    string xape2 = apellido2.TrimEnd();

                    // Surnames come first, then the given name. For example apellido1 "X",
                    // apellido2 "Y", nombre "Z" gives "X Y Z". With only apellido2 "Y" set it
                    // gives "Y Z", and with no surnames it gives just "Z".
                    if (!xape1.Trim().Equals(string.Empty))
                    {
                        if (!xape2.Trim().Equals(string.Empty))
                        {
                            nombrecompleto = xape1 + " " + xape2 + " " + xnombre;
                        }
                        else
                        {
                            nombrecompleto = xape1 + " " + xnombre;
                        }
                    }
                    else if (!xape2.Trim().Equals(string.Empty))
                    {
                        nombrecompleto = xape2 + " " + xnombre;
                    }
                    else
                    {
                        nombrecompleto = xnombre;
                    }
                }
                else
                {
                    // Company branch, for example empresa "Q  " gives "Q".
                    nombrecompleto = empresa.TrimEnd();
                }

                return nombrecompleto;
            }

            // Any value written here is replaced on the next read, because the getter recomputes
            // it.
            set { nombrecompleto = value; }
        }

        /// <summary>
        /// Builds the same name as NombreCompleto and adds the code in brackets, so the two
        /// properties must be kept in step if one of them changes.
        /// </summary>
        [DataMember(Name = "readonly_fullNameAndId", Order = 72)]
        public string NombreCompuesto
        {
            get
            {
                // The code is formatted once and appended to every branch. For example codigo 42
                // with empresa "Q" gives "Q [42]". With no company, apellido1 "X" and nombre "Z"
                // it gives "X Z [42]".
                string codigoSt = codigo.ToString();
                if (empresa.Trim().Equals(""))
                {

                    string xnombre = nombre.TrimEnd();
                    string xape1 = apellido1.TrimEnd();
                    string xape2 = apellido2.TrimEnd();

                    if (!xape1.Trim().Equals(string.Empty))
                    {
                        if (!xape2.Trim().Equals(string.Empty))
                        {
                            _nombrecompuesto = xape1 + " " + xape2 + " " + xnombre + " [" + codigoSt + "]";
                        }
                        else
                        {
                            _nombrecompuesto = xape1 + " " + xnombre + " [" + codigoSt + "]";
                        }
                    }
                    else if (!xape2.Trim().Equals(string.Empty))
                    {
                        _nombrecompuesto = xape2 + " " + xnombre + " [" + codigoSt + "]";
                    }
                    else
                    {
                        // With every part blank the result still carries the code, for example "
                        // [42]" when nombre is "" and codigo is 42, since the empty name is
                        // followed by the space.
                        _nombrecompuesto = xnombre + " [" + codigoSt + "]";
                    }
                }
                else
                {
                    _nombrecompuesto = empresa.TrimEnd() + " [" + codigoSt + "]";
                }

                return _nombrecompuesto;
            }

            set { _nombrecompuesto = value; }
        }
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "telephone", Order = 80)]
        public string Telefono { 
            get { return telefono; } 
            set {
                if (telefono != value)
                {
                    telefono = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "fax", Order = 90)]
        public string Fax { 
            get { return fax; } 
            set {
                if (fax != value)
                {
                    fax = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fax");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "email", Order = 100)]
        public string Email { 
            get { return email; } 
            set {
                if (email != value)
                {
                    email = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Email");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "webPage", Order = 110)]
        public string Telex { 
            get { return telex; } 
            set {
                if (telex != value)
                {
                    telex = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Telex");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "address", Order = 115)]
        public string Direccion { 
            get { return direccion; } 
            set {
                if (direccion != value)
                {
                    direccion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
                }
                
            } 
        }

        [EvilAttributes.ValidateMaxValue(9999999999, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "postalCodeId", Order = 120)]
        public long CodPostal { 
            get { return codPostal; } 
            set {
                if (codPostal != value)
                {
                    codPostal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodPostal");
                }
                
            } 
        }

        /// <summary>
        /// A plain property with no change check and no persistence call. The DataMember setter
        /// lets deserialization fill it.
        /// </summary>
        [DataMember(Name = "postalCode", Order = 122)]
        public string CodigoPostal
        {
            get { return codigoPostal; }
            set { codigoPostal = value; }
        }
        /// <summary>
        /// These location setters guard against equal values but call no ChangePersistenceState, so
        /// editing city, state or country text does not mark the record modified.
        /// </summary>
        [DataMember(Name = "city", Order = 124)]
        public string Poblacion
        {
            get
            {
                return poblacion;
            }
            set
            {
                if (poblacion != value)
                {
                    poblacion = value;
                }
            }
        }


        [DataMember(Name = "stateCode", Order = 133)]
        public string CodigoProvincia
        {
            get { return codigoprovincia; }
            set
            {
                if (codigoprovincia != value)
                {
                    codigoprovincia = value;
                }
            }
        }
        [DataMember(Name = "stateDescription", Order = 134)]
        public string Provincia
        {
            get { return provincia; }
            set
            {
                if (provincia != value)
                {
                    provincia = value;
                }
            }
        }
        /// <summary>
        /// Composite label for display. Null and empty parts are both treated as empty strings.
        /// </summary>
        [DataMember(Name = "readonly_stateDescriptionAndCode", Order = 135)]
        public string Provincia_CodigoProvincia
        {
            get
            {
                string codigoprovinciaSt = "";
                // ToString on a string returns the same text, so each branch just copies the value
                // or replaces a null with "".
                if (codigoprovincia == "" || codigoprovincia == null)
                {
                    codigoprovinciaSt = "";
                }
                else
                {
                    codigoprovinciaSt = codigoprovincia.ToString();
                }
                string provinciaSt = "";
                if (provincia == "" || provincia == null)
                {
                    provinciaSt = "";
                }
                else
                {
                    provinciaSt = provincia.ToString();
                }
                // This first value is replaced by the if/else that follows, which decides the
                // result.
                _provincia_codigoprovincia = provinciaSt + " [" + codigoprovinciaSt + "]";
                // The bracket is added only when the code has visible characters. Provincia "P"
                // with code "01" gives "P [01]". A code of "" or "  " gives just "P". An empty
                // Provincia with code "01" gives " [01]", with a leading space.
                if (codigoprovinciaSt.Trim() != "")
                {
                    _provincia_codigoprovincia = provinciaSt + " [" + codigoprovinciaSt + "]";
                }
                else
                {
                    _provincia_codigoprovincia = provinciaSt;
                }

                return _provincia_codigoprovincia;
            }

            set { _provincia_codigoprovincia = value; }
        }
        [DataMember(Name = "countryId", Order = 136)]
        public string CodigoPais
        {
            get { return codigopais; }
            set
            {
                if (codigopais != value)
                {
                    codigopais = value;
                }
            }
        }
        [DataMember(Name = "countryDescription", Order = 137)]
        public string Pais
        {
            get { return pais; }
            set
            {
                if (pais != value)
                {
                    pais = value;
                }
            }
        }
        /// <summary>
        /// Same rule as the state label: paisSt plus " [code]" when the country code is not blank,
        /// otherwise just paisSt. For example "C" with "7" gives "C [7]".
        /// </summary>
        [DataMember(Name = "readonly_countryDescriptionAndId", Order = 138)]
        public string Pais_CodigoPais
        {
            get
            {
                string codigopaisSt = "";
                if (codigopais == "" || codigopais == null)
                {
                    codigopaisSt = "";
                }
                else
                {
                    codigopaisSt = codigopais.ToString();
                }
                string paisSt = "";
                if (pais == "" || pais == null)
                {
                    paisSt = "";
                }
                else
                {
                    paisSt = pais.ToString();
                }
                _pais_codigopais = paisSt + " [" + codigopaisSt + "]";
                if (codigopaisSt.Trim() != "")
                {
                    _pais_codigopais = paisSt + " [" + codigopaisSt + "]";
                }
                else
                {
                    _pais_codigopais = paisSt;
                }
                return _pais_codigopais;
            }

            set { _pais_codigopais = value; }
        }
        /// <summary>
        /// Uses the text codigoPostal, not the numeric CodPostal. For example Poblacion "T" with
        /// CodigoPostal "1000" gives "T [1000]", and with a blank postal code it gives "T".
        /// </summary>
        [DataMember(Name = "readonly_cityAndPostalCode", Order = 240)]
        public string Poblacion_CodigoPostal
        {
            get
            {
                string codigopostalSt = "";
                if (codigoPostal == "" || codigoPostal == null)
                {
                    codigopostalSt = "";
                }
                else
                {
                    codigopostalSt = codigoPostal.ToString();
                }
                string poblacionSt = "";
                if (poblacion == "" || poblacion == null)
                {
                    poblacionSt = "";
                }
                else
                {
                    poblacionSt = poblacion.ToString();
                }
                _poblacion_codigopostal = poblacionSt + " [" + codigopostalSt + "]";
                if (codigopostalSt.Trim() != "")
                {
                    _poblacion_codigopostal = poblacionSt + " [" + codigopostalSt + "]";
                }
                else
                {
                    _poblacion_codigopostal = poblacionSt;
                }
                return _poblacion_codigopostal;
            }

            set { _poblacion_codigopostal = value; }
        }

        /// <summary>
        /// Declared at up to 2 characters. Its description lives apart in DescripcionTipoIVA and is
        /// not kept in step by this setter.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember(Name = "taxId", Order = 140)]
        public string IvaDefecto { 
            get { return ivaDefecto; } 
            set {
                if (ivaDefecto != value)
                {
                    ivaDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IvaDefecto");
                }
                
            } 
        }

        /// <summary>
        /// Changes here make no persistence call. The value is carried for display alongside
        /// IvaDefecto.
        /// </summary>
        [DataMember(Name = "readonly_taxDescription", Order = 141)]
        public string DescripcionTipoIVA
        {
            get { return _descripciontipoiva; }
            set
            {
                if (_descripciontipoiva != value)
                {
                    _descripciontipoiva = value;
                }
            }
        }

        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "paymentMethodId", Order = 150)]
        public string FpDefecto { 
            get { return fpDefecto; } 
            set {
                if (fpDefecto != value)
                {
                    fpDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FpDefecto");
                }
                
            } 
        }

        /// <summary>
        /// Untracked description that goes with FpDefecto.
        /// </summary>
        [DataMember(Name = "readonly_paymentMethodDescription", Order = 151)]
        public string DescripcionFormaPago
        {
            get { return _descripcionformapago; }
            set
            {
                if (_descripcionformapago != value)
                {
                    _descripcionformapago = value;
                }
            }
        }

        /// <summary>
        /// Declared at up to 5 characters. DescripcionMoneda beside it is not updated when this
        /// code changes.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "currencyId", Order = 160)]
        public string MonedaLegal { 
            get { return monedaLegal; } 
            set {
                if (monedaLegal != value)
                {
                    monedaLegal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaLegal");
                }
                
            } 
        }

        [DataMember(Name = "readonly_currencyDescription", Order = 161)]
        public string DescripcionMoneda
        {
            get { return _descripcionmoneda; }
            set
            {
                if (_descripcionmoneda != value)
                {
                    _descripcionmoneda = value;
                }
            }
        }
        /// <summary>
        /// Its DataMember Order of 74 puts it right after the composed names when serialized, even
        /// though it is declared further down.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "tradeName", Order = 74)]
        public string NombreComercial
        {
            get { return nombrecomercial; }
            set
            {
                if (nombrecomercial != value)
                {
                    nombrecomercial = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NombreComercial");
                }

            }
        }

        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "externalCode", Order = 180)]
        public string CodigoExterno {
            get { return codigoExterno; } 
            set {
                if (codigoExterno != value)
                {
                    codigoExterno = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoExterno");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name = "supplierAccount", Order = 190)]
        public string CuentaProveedor {
            get { return cuentaProveedor; } 
            set {
                if (cuentaProveedor != value)
                {
                    cuentaProveedor = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaProveedor");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name = "expensesAccount", Order = 200)]
        public string CuentaGastos {
            get { return cuentaGastos; } 
            set {
                if (cuentaGastos != value)
                {
                    cuentaGastos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaGastos");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name = "stockAccount", Order = 210)]
        public string CuentaExistencias {
            get { return cuentaExistencias; } 
            set {
                if (cuentaExistencias != value)
                {
                    cuentaExistencias = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaExistencias");
                }
                
            } 
        }

        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "iban", Order = 220)]
        public string CuentaBancaria {
            get { return cuentaBancaria; } 
            set {
                if (cuentaBancaria != value)
                {
                    cuentaBancaria = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaBancaria");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name = "bic", Order = 230)]
        public string CodigoBanco {
            get { return codigoBanco; } 
            set {
                if (codigoBanco != value)
                {
                    codigoBanco = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoBanco");
                }
                
            } 
        }

        /// <summary>
        /// Reference comparison: assigning a different array with the same bytes still records a
        /// change, while editing bytes inside the current array records none.
        /// </summary>
        [DataMember(Name = "defaultImage", Order = 270)]
        public byte[] ImagenPorDefecto
        {
            get { return imagenPorDefecto; }
            set
            {
                if (imagenPorDefecto != value)
                {
                    imagenPorDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto");
                }

            }
        }
        /// <summary>
        /// The collection setters replace the container reference and record no persistence state.
        /// Items added to a container are not tracked by this class either.
        /// </summary>
        [DataMember(Name = "supplierContacts", Order = 300)]
        public BusinessContainer<ProveedorContacto> ProveedorContactos
        {
            get { return proveedorContacto; }
            set { 
                proveedorContacto = value; 
            }
        }
        [DataMember(Name = "supplierLocations", Order = 310)]
        public BusinessContainer<ProveedorDireccion> ProveedorDirecciones
        {
            get { return proveedorDireccion; }
            set
            {
                proveedorDireccion = value;
            }
        }

        /// <summary>
        /// Exposes the proveedorSRI container. With no DataMember it is not serialized, though Copy
        /// still shares it.
        /// </summary>
        public BusinessContainer<ProveedorSRI> ProveedorRentas
        {
            get { return proveedorSRI; }
            set
            {
                proveedorSRI = value;
            }
        }
        [DataMember(Name = "supplierImages", Order = 320)]
        public BusinessContainer<ArchivoTercero> ProveedorImagenes
        {
            get { return proveedorImagenes; }
            set
            {
                proveedorImagenes = value;
            }
        }
        [DataMember(Name = "supplierDocuments", Order = 330)]
        public BusinessContainer<ArchivoTercero> ProveedorArchivos
        {
            get { return proveedorArchivos; }
            set
            {
                proveedorArchivos = value;
            }
        }
        [DataMember(Name = "supplierTagsTypes", Order = 340)]
        public BusinessContainer<ProveedorTagTipo> TagsTipos
        {
            get { return tagstipos; }
            set
            {
                tagstipos = value;
            }
        }
        

        /// <summary>
        /// Declared at up to one character. The PROVEEDOR_GENERICO constant is also one character
        /// long.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracter.")]
        public string Generico {
            get { return generico; } 
            set {
                if (generico != value)
                {
                    generico = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Generico");
                }
                
            } 
        }
        public System.DateTime Fecha { 
            get { return fecha; } 
            set {
                if (fecha != value)
                {
                    fecha = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
                
            } 
        }
        
        public int CodTablaContadores { 
            get { return codTablaContadores; } 
            set {
                if (codTablaContadores != value)
                {
                    codTablaContadores = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodTablaContadores");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CodActividad { 
            get { return codActividad; } 
            set {
                if (codActividad != value)
                {
                    codActividad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodActividad");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string DescrActividad { 
            get { return descrActividad; } 
            set {
                if (descrActividad != value)
                {
                    descrActividad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescrActividad");
                }
                
            } 
        }
        public System.DateTime FechaAlta { 
            get { return fechaAlta; } 
            set {
                if (fechaAlta != value)
                {
                    fechaAlta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
                
            } 
        }
        /// <summary>
        /// A decimal held against a length rule of 5. Any numeric range is not enforced in this
        /// class.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public decimal PtjeRetencionDefecto { 
            get { return ptjeRetencionDefecto; } 
            set {
                if (ptjeRetencionDefecto != value)
                {
                    ptjeRetencionDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PtjeRetencionDefecto");
                }
                
            } 
        }
        /// <summary>
        /// Declared up to 99. It is a separate stored number, not the count of ProveedorContactos.
        /// </summary>
        [EvilAttributes.ValidateMaxValue(99, "El largo no puede superar 2 dígitos.")]
        public int NroContactos { 
            get { return nroContactos; } 
            set {
                if (nroContactos != value)
                {
                    nroContactos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroContactos");
                }
                
            } 
        }
        /// <summary>
        /// The Apoderado properties are tracked like the others but have no DataMember, so they do
        /// not travel in the serialized form.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string ApoderadoNom { 
            get { return apoderadoNom; } 
            set {
                if (apoderadoNom != value)
                {
                    apoderadoNom = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoNom");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string ApoderadoApe1 { 
            get { return apoderadoApe1; } 
            set {
                if (apoderadoApe1 != value)
                {
                    apoderadoApe1 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoApe1");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string ApoderadoApe2 { 
            get { return apoderadoApe2; } 
            set {
                if (apoderadoApe2 != value)
                {
                    apoderadoApe2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoApe2");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string ApoderadoDir { 
            get { return apoderadoDir; } 
            set {
                if (apoderadoDir != value)
                {
                    apoderadoDir = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoDir");
                }
                
            } 
        }
        /// <summary>
        /// Same 10-digit ceiling as CodPostal. 9999999999 exceeds int, which is one reason the
        /// field is a long.
        /// </summary>
        [EvilAttributes.ValidateMaxValue(9999999999, "El largo no puede superar 10 dígitos.")]
        public long ApoderadoCodPostal { 
            get { return apoderadoCodPostal; } 
            set {
                if (apoderadoCodPostal != value)
                {
                    apoderadoCodPostal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoCodPostal");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public string ApoderadoCargo { 
            get { return apoderadoCargo; } 
            set {
                if (apoderadoCargo != value)
                {
                    apoderadoCargo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoCargo");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public string ApoderadoNotario { 
            get { return apoderadoNotario; } 
            set {
                if (apoderadoNotario != value)
                {
                    apoderadoNotario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoNotario");
                }
                
            } 
        }
        public System.DateTime ApoderadoFechaPoder { 
            get { return apoderadoFechaPoder; } 
            set {
                if (apoderadoFechaPoder != value)
                {
                    apoderadoFechaPoder = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoFechaPoder");
                }
                
            } 
        }
        [EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string ApoderadoNroEscritura { 
            get { return apoderadoNroEscritura; } 
            set {
                if (apoderadoNroEscritura != value)
                {
                    apoderadoNroEscritura = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoNroEscritura");
                }
                
            } 
        }

        /// <summary>
        /// Two suppliers are equal when their codes match, whatever their other fields. A null or a
        /// non-Proveedor argument fails the is test and gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Proveedor && this.codigo.Equals(((Proveedor)obj).Codigo));
        }

        /// <summary>
        /// Hashing the code's decimal text keeps equal codes on equal hashes, as Equals needs.
        /// Because Codigo can be set, an instance must not have its code changed while it is stored
        /// in a hash-based collection, or lookups will miss it.
        /// </summary>
        public override int GetHashCode()
        {
            string cad = this.codigo.ToString();
            return cad.GetHashCode();
        }

        /// <summary>
        /// Goes through the public setters, so each value that differs from the current one calls
        /// ChangePersistenceState. Values that are already equal are skipped.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for another BusinessObject type. A null
            // argument passes the cast and then fails on the first property read.
            Proveedor prov = (Proveedor)objBO;
            // Codigo is copied first, so when it differs IsKeyChanged is set and
            // ActualizarColeccionesHijas runs before any other field or collection has been
            // copied.
            this.Codigo = prov.Codigo;
            this.Fecha = prov.Fecha;
            this.Dni = prov.Dni;
            this.Nombre = prov.Nombre;
            this.Apellido1 = prov.Apellido1;
            this.Apellido2 = prov.Apellido2;
            this.Empresa = prov.Empresa;
            this.Direccion = prov.Direccion;
            this.CodPostal = prov.CodPostal;
            this.Telefono = prov.Telefono;
            this.Fax = prov.Fax;
            this.Email = prov.Email;
            this.Telex = prov.Telex;
            this.NroContactos = prov.NroContactos;
            this.ApoderadoNom = prov.ApoderadoNom;
            this.ApoderadoApe1 = prov.ApoderadoApe1;
            this.ApoderadoApe2 = prov.ApoderadoApe2;
            this.ApoderadoDir = prov.ApoderadoDir;
            this.ApoderadoCodPostal = prov.ApoderadoCodPostal;
            this.ApoderadoCargo = prov.ApoderadoCargo;
            this.ApoderadoNotario = prov.ApoderadoNotario;
            this.ApoderadoFechaPoder = prov.ApoderadoFechaPoder;
            this.ApoderadoNroEscritura = prov.ApoderadoNroEscritura;
            this.IvaDefecto = prov.IvaDefecto;
            this.PtjeRetencionDefecto = prov.PtjeRetencionDefecto;
            this.FpDefecto = prov.FpDefecto;
            this.CodTablaContadores = prov.CodTablaContadores;
            this.CodActividad = prov.CodActividad;
            this.DescrActividad = prov.DescrActividad;
            this.FechaAlta = prov.FechaAlta;
            this.MonedaLegal = prov.MonedaLegal;
            // These six are assigned straight to the fields, so unlike the lines around them they
            // make no ChangePersistenceState call even when the values differ.
            this.codigoExterno = prov.codigoExterno;
            this.cuentaProveedor = prov.cuentaProveedor;
            this.cuentaGastos = prov.cuentaGastos;
            this.cuentaExistencias = prov.cuentaExistencias;
            this.cuentaBancaria = prov.cuentaBancaria;
            this.codigoBanco = prov.codigoBanco;
            this.NombreComercial = prov.NombreComercial;
            this.Generico = prov.Generico;
            // Copies the array reference, so both instances then share the same byte array.
            this.ImagenPorDefecto = prov.ImagenPorDefecto;
            // The containers are shared by reference, not cloned. Adding to or removing from a
            // collection on either instance afterwards is seen by both. The location text fields
            // and the description fields are not among the values copied.
            this.ProveedorContactos = prov.ProveedorContactos;
            this.ProveedorDirecciones = prov.ProveedorDirecciones;
            this.ProveedorRentas = prov.ProveedorRentas;
            this.ProveedorImagenes = prov.ProveedorImagenes;
            this.ProveedorArchivos = prov.ProveedorArchivos;
            this.TagsTipos = prov.TagsTipos;

        }

        /// <summary>
        /// Empty hook called from the Codigo setter after a real key change. An override runs with
        /// the new code already stored and IsKeyChanged already set.
        /// </summary>
        protected virtual void ActualizarColeccionesHijas()
        {
            
        }
    }
}
