/*
 * Models a worker record: personal and contact data, identity numbers, a job category, cost rates,
 * a currency, and child collections such as company history, medical examinations, courses, files,
 * telephones and observations. Constructors write fields directly. Each scalar property setter
 * acts only on a different value and then calls ChangePersistenceState with Modified and a name,
 * so constructor loads stay silent while property edits are reported. Display strings such as the
 * full name, or the name with its number, are rebuilt from the fields on every read.
 * TrabajadorBCtl adds a manual code, equality by Orden, a bulk state reset and next-line-number
 * helpers.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
    /// <summary>
    /// Only members marked DataMember take part in this contract, so Codigo, Puesto, Situacion,
    /// DescCategoria, UltLinea1, UltLinea2, CodEmpresa and the unmarked display properties are not
    /// carried. DataContractSerializer runs neither constructors nor field initializers when it
    /// creates an instance. After such a deserialization, any string field that was not sent is
    /// null rather than empty, and any container that was not sent is null. The name getters that
    /// call TrimEnd on nombre, apellido1 and apellido2 then throw if those fields were absent.
    /// </summary>
    [DataContract(Name = "generalEmployee", Namespace = "Core")]
    public class Trabajador : BusinessObject
    {
        #region Fields
        /// <summary>
        /// Numeric key of the worker. Its setter is the only one that sets IsKeyChanged,
        /// NombreCompuesto shows it in brackets, asignarDatosPorDefecto copies it into a new
        /// company history entry, and TrabajadorBCtl bases Equals and GetHashCode on it.
        /// </summary>
        protected Int32 orden;
        /// <summary>
        /// Second numeric code, separate from orden. It is not a data member, and changing it does
        /// not set IsKeyChanged.
        /// </summary>
        protected Int64 codigo;
        protected string puesto;
        protected string nombre;
        protected string apellido1;
        protected string apellido2;
        protected string domicilio;
        protected Int64 codigoPostal;
        protected string telefono;
        /// <summary>
        /// Starts at DateTime.MinValue in the parameterless constructor. FechaNacimientoToString
        /// treats DateUtil.MinValue and DateUtil.NullValueGenexus as meaning there is no date.
        /// </summary>
        protected DateTime fechaNacimiento;
        protected string dni;
        protected string nroSeguridadSocial;
        protected string email;
        protected string situacion;
        protected string codCategoria;
        protected string descCategoria;
        protected decimal costoDieta;
        protected decimal costoMediaDieta;
        protected decimal costoOtrosGastos;
        protected decimal costoKilometro;
        protected Int32 ultLinea1;
        protected Int32 ultLinea2;
        protected decimal dietaExtranjero;
        protected Int32 hijos;
        protected Int32 situacionFamiliar;
        protected Int32 formacion;
        protected String moneda;
        /// <summary>
        /// Neither constructor assigns it, so it is null until set. The setter compares arrays by
        /// reference: assigning a new array with the same bytes counts as a change, while editing
        /// the bytes in place does not.
        /// </summary>
        protected byte[] imagenPorDefecto;

        /// <summary>
        /// Child collections. The parameterless constructor creates each of these except
        /// plantillas. Their property setters replace the whole container without calling
        /// ChangePersistenceState, so swapping a collection is not reported as a change of this
        /// object.
        /// </summary>
        private BusinessContainer<HistorialEmpresa> empresas;
        private BusinessContainer<HistorialMedico> reconocimientosMedicos;
        private BusinessContainer<CursoTrabajador> cursos;
        private BusinessContainer<ArchivoTrabajador> archivos;
        private BusinessContainer<ArchivoTrabajador> imagenes;
        private BusinessContainer<TelefonoTrabajador> telefonos;
        private BusinessContainer<ObservacionTrabajador> observaciones;
        private BusinessContainer<Zalvovex.Renrerix.Core.Comunes.PlantillaWord> plantillas;
        
        //Campos privados de las propiedades readonly de la clase 
        private String formacionToString = String.Empty;
        /// <summary>
        /// Like formacionToString above, these hold descriptive text for the codes in formacion and
        /// situacionFamiliar. No code here derives that text from the codes, so it stays empty
        /// until assigned through the matching setter.
        /// </summary>
        private String situacionFamiliarToString = String.Empty;
        private String descripcionFormacion = String.Empty;
        private String descripcionSituacionFamiliar = String.Empty;
        private String nombrecompleto = String.Empty;
        private String nombrecompletonomina = String.Empty;
        /// <summary>
        /// Scratch value for NombreCompuesto. Its getter rebuilds this value on every read, so a
        /// value written through the setter is replaced on the next read.
        /// </summary>
        private String _nombrecompuesto = String.Empty;
        /// <summary>
        /// Company code and name kept as plain text, separate from the Empresas history container.
        /// asignarDatosPorDefecto takes its company code as a parameter instead of reading these.
        /// </summary>
        private String codigoempresa = string.Empty;
        private String empresa = String.Empty;
        private String categoriatrabajador = string.Empty;
        private String codigoapostal = String.Empty;
        private String provincia = String.Empty;
        private string codPais = string.Empty;
        private string pais = string.Empty;
        private string poblacion = string.Empty;
        private string _Titulo = String.Empty;
        private String _descripcionmoneda = String.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Every string starts empty rather than null so the name-building getters can call TrimEnd
        /// without a check. Every container except plantillas is created so callers can iterate or
        /// Add right away. Because fields are written directly, no ChangePersistenceState call
        /// happens here.
        /// </summary>
        public Trabajador()
        {
            this.orden = 0;
            this.codigo = 0;
            this.puesto = string.Empty;
            this.nombre = string.Empty;
            this.apellido1 = string.Empty;
            this.apellido2 = string.Empty;
            this.domicilio = string.Empty;
            this.codigoPostal = 0;
            this.telefono = string.Empty;
            this.fechaNacimiento = DateTime.MinValue;
            this.dni = string.Empty;
            this.nroSeguridadSocial = string.Empty;
            this.email = string.Empty;
            this.situacion = string.Empty;
            this.codCategoria = string.Empty;
            this.descCategoria = string.Empty;
            this.costoDieta = 0;
            this.costoMediaDieta = 0;
            this.costoOtrosGastos = 0;
            this.costoKilometro = 0;
            this.ultLinea1 = 0;
            this.ultLinea2 = 0;
            this.dietaExtranjero = 0;
            this.hijos = 0;
            this.situacionFamiliar = 0;
            this.formacion = 0;
            this.moneda = string.Empty;
            this.empresas = new BusinessContainer<HistorialEmpresa>();
            this.reconocimientosMedicos = new BusinessContainer<HistorialMedico>();
            this.cursos = new BusinessContainer<CursoTrabajador>();
            this.archivos = new BusinessContainer<ArchivoTrabajador>();
            this.imagenes = new BusinessContainer<ArchivoTrabajador>();
            this.telefonos = new BusinessContainer<TelefonoTrabajador>();
            this.observaciones = new BusinessContainer<ObservacionTrabajador>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the containers exist, then overwrites
        /// every scalar field directly. A null string argument is stored as null and would make the
        /// name getters throw. The last three parameters map to situacionFamiliar, formacion and
        /// moneda.
        /// </summary>
        public Trabajador(Int32 orden, Int64 codigo, string puesto, string nombre, string apellido1, string apellido2,
                          string domicilio, Int64 codigoPostal, string telefono, DateTime fechaNacimiento, string dNI,
                          string nroSeguridadSocial, string email, string situacion, string codigoCat, string descCat,
                          decimal costoDieta, decimal costoMediaDieta, decimal costoOtrosGastos, decimal costoKilometro,
                          Int32 ultLinea1, Int32 ultLinea2, decimal dietaEx, Int32 hijos, Int32 traSitFa, Int32 traFor, String traMon)
            : this()
        {
            this.orden = orden;
            this.codigo = codigo;
            this.puesto = puesto;
            this.nombre = nombre;
            this.apellido1 = apellido1;
            this.apellido2 = apellido2;
            this.domicilio = domicilio;
            this.codigoPostal = codigoPostal;
            this.telefono = telefono;
            this.fechaNacimiento = fechaNacimiento;
            this.dni = dNI;
            this.nroSeguridadSocial = nroSeguridadSocial;
            this.email = email;
            this.situacion = situacion;
            this.codCategoria = codigoCat;
            this.descCategoria = descCat;
            this.costoDieta = costoDieta;
            this.costoMediaDieta = costoMediaDieta;
            this.costoOtrosGastos = costoOtrosGastos;
            this.costoKilometro = costoKilometro;
            this.ultLinea1 = ultLinea1;
            this.ultLinea2 = ultLinea2;
            this.dietaExtranjero = dietaEx;
            this.hijos = hijos;
            this.situacionFamiliar = traSitFa;
            this.formacion = traFor;
            this.moneda = traMon;
        }
        #endregion
        
        /**
         * Propiedades normales.
         */
        #region Properties
        [DataMember(Name = "EmployeeId", Order = 40)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public Int32 Orden
        {
            get
            {
                return orden;
            }
            set
            {
                // This is the pattern shared by the tracked setters: assigning the current value
                // does nothing, otherwise the field is updated and the change is reported under
                // the given name. Only this setter also sets IsKeyChanged.
                if (this.orden != value)
                {
                    this.orden = value;
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Orden");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public Int64 Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                if (this.codigo != value)
                {
                    this.codigo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string Puesto
        {
            get
            {
                return puesto;
            }
            set
            {
                // String inequality compares contents, so re-assigning an equal string is not a
                // change. Null and the empty string do differ, so switching between them is
                // reported as Modified.
                if (this.puesto != value)
                {
                    this.puesto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Puesto");
                }
            }
        }

        [DataMember(Name = "Name", Order = 70)]
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string Nombre
        {
            get
            {
                return nombre;
            }
            set
            {
                if (this.nombre != value)
                {
                    this.nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        [DataMember(Name = "FirstName", Order = 80)]
        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string Apellido1
        {
            get
            {
                return apellido1;
            }
            set
            {
                if (this.apellido1 != value)
                {
                    this.apellido1 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Apellido1");
                }
            }
        }

        [DataMember(Name = "LastName", Order = 90)]
        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string Apellido2
        {
            get
            {
                return apellido2;
            }
            set
            {
                if (this.apellido2 != value)
                {
                    this.apellido2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Apellido2");
                }
            }
        }

        [DataMember(Name = "Address", Order = 100)]
        [ValidateMaxLength(80, "El largo no puede superar 80 caracteres.")]
        public string Domicilio
        {
            get
            {
                return domicilio;
            }
            set
            {
                if (this.domicilio != value)
                {
                    this.domicilio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Domicilio");
                }
            }
        }

        [DataMember(Name = "PostalCode", Order = 110)]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public Int64 CodigoPostal
        {
            get
            {
                return codigoPostal;
            }
            set
            {
                if (this.codigoPostal != value)
                {
                    this.codigoPostal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoPostal");
                }
            }
        }

        [DataMember(Name = "Telephone", Order = 120)]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public string Telefono
        {
            get
            {
                return telefono;
            }
            set
            {
                if (this.telefono != value)
                {
                    this.telefono = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
                }
            }
        }

        [DataMember(Name = "BirthDate", Order = 130)]
        public DateTime FechaNacimiento
        {
            get
            {
                return fechaNacimiento;
            }

            set
            {
                // DateTime equality compares ticks and ignores Kind, so a value with the same
                // ticks but a different Kind counts as unchanged and is not stored.
                if (this.fechaNacimiento != value)
                {
                    this.fechaNacimiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaNacimiento");
                }
            }
        }

        [DataMember(Name = "NationalIdentityDocument", Order = 140)]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        public string DNI
        {
            get
            {
                return dni;
            }
            set
            {
                if (this.dni != value)
                {
                    this.dni = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DNI");
                }
            }
        }

        [DataMember(Name = "SocialSecurityNumber", Order = 150)]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        public string NroSeguridadSocial
        {
            get
            {
                return nroSeguridadSocial;
            }
            set
            {
                if (this.nroSeguridadSocial != value)
                {
                    this.nroSeguridadSocial = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroSeguridadSocial");
                }
            }
        }

        [DataMember(Name = "Email", Order = 160)]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                if (this.email != value)
                {
                    this.email = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Email");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string Situacion
        {
            get
            {
                return situacion;
            }
            set
            {
                if (this.situacion != value)
                {
                    this.situacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Situacion");
                }
            }
        }

        [DataMember(Name = "CategoryId", Order = 170)]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string CodCategoria
        {
            get
            {
                return codCategoria;
            }
            set
            {
                if (this.codCategoria != value)
                {
                    this.codCategoria = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodCategoria");
                }
            }
        }

        /// <summary>
        /// Stored and tracked like the other scalars, but not a data member. CategoriaToString
        /// pairs the code with CategoriaTrabajador, not with this field.
        /// </summary>
        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        public string DescCategoria
        {
            get
            {
                return descCategoria;
            }
            set
            {
                if (this.descCategoria != value)
                {
                    this.descCategoria = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescCategoria");
                }
            }
        }

        [DataMember(Name = "DietCost", Order = 190)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal CostoDieta
        {
            get
            {
                return costoDieta;
            }
            set
            {
                // Decimal equality ignores scale. Setting 1.00 when the field holds 1.0 is treated
                // as no change, and the stored value keeps its scale of 1.0.
                if (this.costoDieta != value)
                {
                    this.costoDieta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CostoDieta");
                }
            }
        }

        [DataMember(Name = "HalfDietCost", Order = 200)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal CostoMediaDieta
        {
            get
            {
                return costoMediaDieta;
            }
            set
            {
                if (this.costoMediaDieta != value)
                {
                    this.costoMediaDieta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CostoMediaDieta");
                }
            }
        }

        [DataMember(Name = "OtherExpensesCost", Order = 210)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal CostoOtrosGastos
        {
            get
            {
                return costoOtrosGastos;
            }
            set
            {
                if (this.costoOtrosGastos != value)
                {
                    this.costoOtrosGastos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CostoOtrosGastos");
                }
            }
        }

        [DataMember(Name = "KilometerCost", Order = 220)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal CostoKilometro
        {
            get
            {
                return costoKilometro;
            }
            set
            {
                if (this.costoKilometro != value)
                {
                    this.costoKilometro = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CostoKilometro");
                }
            }
        }

        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        public Int32 UltLinea1
        {
            get
            {
                return ultLinea1;
            }
            set
            {
                if (this.ultLinea1 != value)
                {
                    this.ultLinea1 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltLinea1");
                }
            }
        }

        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        public Int32 UltLinea2
        {
            get
            {
                return ultLinea2;
            }
            set
            {
                if (this.ultLinea2 != value)
                {
                    this.ultLinea2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltLinea2");
                }
            }
        }

        [DataMember(Name="ForeignDiet", Order=250)]
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal DietaExtranjero
        {
            get
            {
                return dietaExtranjero;
            }
            set
            {
                if (this.dietaExtranjero != value)
                {
                    this.dietaExtranjero = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DietaEx");
                }
            }
        }

        [DataMember(Name = "Children", Order = 260)]
        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        public Int32 Hijos
        {
            get
            {
                return hijos;
            }
            set
            {
                if (this.hijos != value)
                {
                    this.hijos = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Hijos");
                }
            }
        }

        [DataMember(Name = "MaritalStatusId", Order = 270)]
        public Int32 SituacionFamiliar
        {
            get
            {
                return situacionFamiliar;
            }
            set
            {
                // Holds a numeric code only. Its description and combined text live in
                // descripcionSituacionFamiliar and situacionFamiliarToString, which this setter
                // does not update.
                if (this.situacionFamiliar != value)
                {
                    this.situacionFamiliar = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SituacionFamiliar");
                }
            }
        }

        [DataMember(Name = "EducationId", Order = 280)]
        public Int32 Formacion
        {
            get
            {
                return formacion;
            }
            set
            {
                // As with SituacionFamiliar, DescripcionFormacion and FormacionToString are not
                // refreshed when this code changes.
                if (this.formacion != value)
                {
                    this.formacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Formacion");
                }
            }
        }
        
        [DataMember(Name = "Currency", Order = 290)]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public String Moneda
        {
            get
            {
                return moneda;
            }
            set
            {
                if (this.moneda != value)
                {
                    this.moneda = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Moneda");
                }
            }
        }

        [DataMember(Name = "DefaultImage", Order = 300)]
        public byte[] ImagenPorDefecto
        {
            get
            {
                return imagenPorDefecto;
            }
            set
            {
                if (this.imagenPorDefecto != value)
                {
                    this.imagenPorDefecto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto");
                }
            }
        }

        [DataMember(Name = "CompaniesHistory", Order = 330)]
        public BusinessContainer<HistorialEmpresa> Empresas
        {
            get
            {
                return empresas;
            }
            // Replaces the container without change tracking and accepts null. On a null Empresas,
            // setAllUnchanged throws in its foreach, while asignarDatosPorDefecto skips seeding.
            set
            {
                this.empresas = value;
            }
        }

        [DataMember(Name = "MedicalExaminations", Order = 340)]
        public BusinessContainer<HistorialMedico> ReconocimientosMedicos
        {
            get
            {
                return this.reconocimientosMedicos;
            }
            set
            {
                this.reconocimientosMedicos = value;
            }
        }

        [DataMember(Name = "Courses", Order = 350)]
        public BusinessContainer<CursoTrabajador> Cursos
        {
            get
            {
                return cursos;
            }
            set
            {
                this.cursos = value;
            }
        }

        [DataMember(Name = "DocsFiles", Order = 370)]
        public BusinessContainer<ArchivoTrabajador> Archivos
        {
            get
            {
                return archivos;
            }
            set
            {
                this.archivos = value;
            }
        }

        /// <summary>
        /// Serialized order follows the Order values, so Imagenes (360) is written before Archivos
        /// (370) even though it is declared after it.
        /// </summary>
        [DataMember(Name = "ImagesFiles", Order = 360)]
        public BusinessContainer<ArchivoTrabajador> Imagenes
        {
            get
            {
                return this.imagenes;
            }
            set
            {
                this.imagenes = value;
            }
        }

        [DataMember(Name = "Comments", Order = 320)]
        public BusinessContainer<ObservacionTrabajador> Observaciones
        {
            get
            {
                return observaciones;
            }
            set
            {
                this.observaciones = value;
            }
        }

        [DataMember(Name = "Telephones", Order = 310)]
        public BusinessContainer<TelefonoTrabajador> Telefonos
        {
            get
            {
                return telefonos;
            }
            set
            {
                this.telefonos = value;
            }
        }

        [DataMember(Name = "Templates", Order = 380)]
        public BusinessContainer<Zalvovex.Renrerix.Core.Comunes.PlantillaWord> Plantillas
        {
            get
            {
                // The constructors do not create this container, so it stays null until a caller
                // assigns one.
                return plantillas;
            }
            set
            {
                this.plantillas = value;
            }
        }
        #endregion

        /** 
         * Propiedades Readonly. 
         */
        #region PropiedadesToString
        public string FechaNacimientoToString
        {
            get
            {
                // Returns the short date in the current culture's format, or an empty string when
                // the date equals either DateUtil sentinel.
                if(!this.fechaNacimiento.Equals(DateUtil.MinValue) && this.fechaNacimiento != DateUtil.NullValueGenexus)
                    return fechaNacimiento.ToShortDateString();
                return string.Empty;
            }
            // The setter discards its value. The text is always derived from fechaNacimiento.
            set { }
        }

        [DataMember(Name = "readonly_EducationDescriptionAndId", Order = 282)]
        public String FormacionToString
        {
            get { return formacionToString; }
            set
            {
                this.formacionToString = value;
            }
        }

        [DataMember(Name = "readonly_MaritalStatusDescriptionAndId", Order = 272)]
        public String SituacionFamiliarToString
        {
            get { return situacionFamiliarToString; }
            set
            {
                this.situacionFamiliarToString = value;
            }
        }

        [DataMember(Name = "readonly_EducationDescription", Order = 281)]
        public string DescripcionFormacion
        {
            get
            {
                return descripcionFormacion;
            }
            set
            {
                descripcionFormacion = value;
            }
        }

        [DataMember(Name = "readonly_MaritalStatusDescription", Order = 271)]
        public string DescripcionSituacionFamiliar
        {
            get { return descripcionSituacionFamiliar; }
            set
            {
                descripcionSituacionFamiliar = value;
            }
        }

        [DataMember(Name = "readonly_FullName", Order = 71)]
        public string NombreCompleto
        {
            get
            {
                // Builds "surname1 surname2, name" with trailing spaces trimmed from each part.
                // For example, apellido1 "AA  ", apellido2 "" and nombre "N" give "AA , N",
                // because an empty second surname still leaves its separating space.
                return apellido1.TrimEnd() + " " + apellido2.TrimEnd() + ", " + nombre.TrimEnd();
            }
            set
            {
                nombrecompleto = value;
            }
        }

        public string NombreCompletoNomina
        {
            get
            {
                // Puts the given name first, then both surnames, each trimmed at the end and
                // joined by single spaces. With all three parts empty the result is two spaces,
                // which Titulo checks for.
                return nombre.TrimEnd() + " " + apellido1.TrimEnd() + " " + apellido2.TrimEnd();
            }
            set
            {
                nombrecompletonomina = value;
            }
        }

        [DataMember(Name = "readonly_FullNameAndId", Order = 73)]
        public string NombreCompuesto
        {
            get
            {
                // Shows the name with orden in brackets and drops empty surnames. For orden 12
                // this gives "A1 A2 N [12]", "A1 N [12]", "A2 N [12]" or "N [12]". The result is
                // recomputed and stored into _nombrecompuesto on every read.
                string Codstring = orden.ToString();
                string nombre = this.nombre.TrimEnd();
                string apellido1 = this.apellido1.TrimEnd();
                string apellido2 = this.apellido2.TrimEnd();

                // The extra Trim makes a surname of only spaces count as empty. Leading spaces of
                // a non-empty part are kept, since only TrimEnd was applied to it.
                if (!apellido1.Trim().Equals(string.Empty))
                {
                    if (!apellido2.Trim().Equals(string.Empty))
                    {
                        _nombrecompuesto = apellido1 + " " + apellido2 + " " + nombre + " [" + Codstring + "]";
                    }
                    else
                    {
                        _nombrecompuesto = apellido1 + " " + nombre + " [" + Codstring + "]";
                    }
                }
                else if (!apellido2.Trim().Equals(string.Empty))
                {
                    _nombrecompuesto = apellido2 + " " + nombre + " [" + Codstring + "]";
                }
                else
                {
                    // If nombre is empty as well, the text for orden 12 is just " [12]", starting
                    // with a space.
                    _nombrecompuesto = nombre + " [" + Codstring + "]";
                }
                return _nombrecompuesto;
            }
            set
            {
                _nombrecompuesto = value;
            }
        }

        /// <summary>
        /// Not a data member, so it is not part of the serialized form.
        /// </summary>
        public string CodEmpresa
        {
            get
            {
                return codigoempresa;
            }
            set
            {
                codigoempresa = value;
            }
        }

        /// <summary>
        /// Plain company text, separate from the Empresas history container. Nothing here keeps the
        /// two in step.
        /// </summary>
        [DataMember(Name = "Company", Order = 390)]
        public string Empresa
        {
            get { return empresa; }
            set
            {
                empresa = value;
            }
        }

        [DataMember(Name = "readonly_CategoryDescription", Order = 171)]
        public string CategoriaTrabajador
        {
            get { return categoriatrabajador; }
            set
            {
                categoriatrabajador = value;
            }
        }

        /// <summary>
        /// String postal code kept alongside the numeric CodigoPostal. The two are independent, and
        /// setting one does not change the other.
        /// </summary>
        [DataMember(Name = "PostalCodeId", Order = 101)]
        public string CodigoAPostal
        {
            get { return codigoapostal; }
            set
            {
                codigoapostal = value;
            }
        }

        [DataMember(Name = "Province", Order = 102)]
        public string Provincia
        {
            get { return provincia; }
            set
            {
                provincia = value;
            }
        }       

        [DataMember(Name = "CountryCode", Order = 103)]
        public string CodPais
        {
            get
            {
                return this.codPais;
            }
            set
            {
                codPais = value;
            }
        }

        [DataMember(Name = "Country", Order = 104)]
        public string Pais
        {
            get
            {
                return this.pais;
            }
            set
            {
                pais = value;
            }
        }

        [DataMember(Name = "City", Order = 105)]
        public string Poblacion
        {
            get
            {
                return this.poblacion;
            }
            set
            {
                poblacion = value;
            }
        }

        public String PaisToString
        {
            get
            {
                String paisaux = String.Empty;
                
                // Formats "name [code]" when both are present, "[code]" when only the code is, and
                // an empty string when the code is missing even if a name is set. For example,
                // pais "Spain" with codPais "ES" gives "Spain [ES]".
                if (!String.IsNullOrEmpty(this.pais) && !String.IsNullOrEmpty(this.codPais))
                {
                    paisaux = this.pais + " [" + this.codPais + "]";
                }
                else if (!String.IsNullOrEmpty(this.codPais))
                {
                    paisaux = "[" + this.codPais + "]";
                }

                return paisaux;
            }
        }

        public String CategoriaToString
        {
            get
            {
                // CodCategoria is already a string, so ToString returns it unchanged and throws if
                // it is null. The text pairs categoriatrabajador with the code: "Cat [07]" when
                // both are set, "[07]" with only the code, and empty without a code.
                String codigoaux = this.CodCategoria.ToString();
                String categoriaaux = String.Empty;
                
                if (!String.IsNullOrEmpty(this.categoriatrabajador) && !String.IsNullOrEmpty(codigoaux))
                {
                    categoriaaux = this.categoriatrabajador + " [" + codigoaux + "]";
                }
                else if (!String.IsNullOrEmpty(codigoaux))
                {
                    categoriaaux = "[" + codigoaux + "]";
                }

                return categoriaaux;
            }
        }

        [DataMember(Name = "Title", Order = 74)]
        public string Titulo
        {
            get
            {
                // When all name parts are empty, NombreCompletoNomina is two spaces, so the Trim
                // turns this into an empty check and the placeholder "<Nombre>" is returned.
                // Otherwise the payroll name is used as built, and it can start with a space when
                // nombre is empty. Each read overwrites _Titulo, so a value from the setter does
                // not survive the next read.
                if (String.IsNullOrEmpty(NombreCompletoNomina.Trim()))
                {
                    this._Titulo = "<Nombre>";
                }
                else
                {
                    this._Titulo = NombreCompletoNomina;
                }
                return this._Titulo;
            }
            set
            {
                _Titulo = value;
            }
        }
       

        [DataMember(Name = "readonly_CurrencyDescription", Order = 291)]
        public String DescripcionMoneda
        {
            get
            {
                return this._descripcionmoneda;
            }
            set
            {
                // Stores the currency description only when it differs. Unlike the tracked
                // setters, it does not call ChangePersistenceState, so a change to the description
                // alone never marks the worker as modified.
                if (this._descripcionmoneda != value)
                {
                    this._descripcionmoneda = value;
                }
            }
        }

        /// <summary>
        /// Casts objBO to Trabajador, so another BusinessObject type throws InvalidCastException
        /// and null throws NullReferenceException at the first read. Values go through this
        /// object's setters: only fields that actually differ are reported as Modified, and a
        /// differing Orden sets IsKeyChanged. Containers, ImagenPorDefecto and the descriptive and
        /// display fields are not copied.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            Trabajador itemTrabajador = (Trabajador)objBO;
            this.Orden = itemTrabajador.Orden;
            this.Codigo = itemTrabajador.Codigo;
            this.Puesto = itemTrabajador.Puesto;
            this.Nombre = itemTrabajador.Nombre;
            this.Apellido1 = itemTrabajador.Apellido1;
            this.Apellido2 = itemTrabajador.Apellido2;
            this.Domicilio = itemTrabajador.Domicilio;
            this.CodigoPostal = itemTrabajador.CodigoPostal;
            this.Telefono = itemTrabajador.Telefono;
            this.FechaNacimiento = itemTrabajador.FechaNacimiento;
            this.DNI = itemTrabajador.DNI;
            this.NroSeguridadSocial = itemTrabajador.NroSeguridadSocial;
            this.Email = itemTrabajador.Email;
            this.Situacion = itemTrabajador.Situacion;
            this.CodCategoria = itemTrabajador.CodCategoria;
            this.DescCategoria = itemTrabajador.DescCategoria;
            this.CostoDieta = itemTrabajador.CostoDieta;
            this.CostoMediaDieta = itemTrabajador.CostoMediaDieta;
            this.CostoOtrosGastos = itemTrabajador.CostoOtrosGastos;
            this.CostoKilometro = itemTrabajador.CostoKilometro;
            this.UltLinea1 = itemTrabajador.UltLinea1;
            this.UltLinea2 = itemTrabajador.UltLinea2;
            this.DietaExtranjero = itemTrabajador.DietaExtranjero;
            this.Hijos = itemTrabajador.Hijos;
            this.SituacionFamiliar = itemTrabajador.SituacionFamiliar;
            this.Formacion = itemTrabajador.Formacion;
            this.Moneda = itemTrabajador.moneda;
        }

        /// <summary>
        /// Dar valor por defecto a propiedades donde se requiera
        /// </summary>
        /// <param name="codEmpresa"></param>
        public void asignarDatosPorDefecto(String codEmpresa)
        {
            // Seeds the company history only when the container exists and is empty, so repeated
            // calls add at most one entry. A null Empresas is skipped, and no container is created
            // for it.
            if (this.Empresas != null && this.Empresas.Count == 0)
            {
                HistorialEmpresa empresa = new HistorialEmpresa();
                empresa.Empresa = codEmpresa;
                // The start date is the local time from DateTime.Now.
                empresa.FechaAlta = DateTime.Now;
                // Copies the current Orden value. A later change to Orden does not update this
                // entry, so the key needs to be set before this call.
                empresa.CodTrabajador = this.Orden;
                this.Empresas.Add(empresa);
            }
        }
    }
    #endregion

    #region AnteriorWorkerBusinessControl

    /// <summary>
    /// Extends the worker with a manual code, an access flag and a combined display string.
    /// DataContractSerializer writes the base class members before these, even though these have
    /// lower Order values.
    /// </summary>
    [DataContract(Name = "Employee", Namespace = "Core")]
    public class TrabajadorBCtl : Trabajador
    {
        #region fields
        private String traOrdenM;
        /// <summary>
        /// Defaults to true. The parameterless constructor does not change it.
        /// </summary>
        private bool bAccesoValido = true;
        private String trabajadorToString = String.Empty;
        #endregion
        #region Constructors
        public TrabajadorBCtl()
        {


        }

        /// <summary>
        /// Takes no currency argument, so moneda stays empty from the base constructor, and
        /// traOrdenM stays null. Fields are written directly, and nothing is reported to
        /// ChangePersistenceState.
        /// </summary>
        public TrabajadorBCtl(Int32 orden, Int64 codigo, string puesto, string nombre, string apellido1, string apellido2,
                              string domicilio, Int64 codigoPostal, string telefono, DateTime fechaNacimiento, string dNI,
                              string nroSeguridadSocial, string email, string situacion, string codigoCat, string descCat,
                              decimal costoDieta, decimal costoMediaDieta, decimal costoOtrosGastos, decimal costoKilometro,
                              Int32 ultLinea1, Int32 ultLinea2, decimal dietaEx, Int32 hijos, Int32 traSitFa, Int32 traFor)
            : base()
        {
            this.orden = orden;
            this.codigo = codigo;
            this.puesto = puesto;
            this.nombre = nombre;
            this.apellido1 = apellido1;
            this.apellido2 = apellido2;
            this.domicilio = domicilio;
            this.codigoPostal = codigoPostal;
            this.telefono = telefono;
            this.fechaNacimiento = fechaNacimiento;
            this.dni = dNI;
            this.nroSeguridadSocial = nroSeguridadSocial;
            this.email = email;
            this.situacion = situacion;
            this.codCategoria = codigoCat;
            this.descCategoria = descCat;
            this.costoDieta = costoDieta;
            this.costoMediaDieta = costoMediaDieta;
            this.costoOtrosGastos = costoOtrosGastos;
            this.costoKilometro = costoKilometro;
            this.ultLinea1 = ultLinea1;
            this.ultLinea2 = ultLinea2;
            this.dietaExtranjero = dietaEx;
            this.hijos = hijos;
            this.situacionFamiliar = traSitFa;
            this.formacion = traFor;
        }
        #endregion
        #region Methods

        public override bool Equals(object obj)
        {
            // Two instances are equal when both are TrabajadorBCtl and their Orden values match,
            // whatever their names or other data; null or a plain Trabajador gives false. Orden
            // must therefore not change while the object sits in a hashed collection, or lookups
            // stop finding it.
            return obj is TrabajadorBCtl && this.orden.Equals(((TrabajadorBCtl)obj).Orden);
        }

        public override int GetHashCode()
        {
            // Hashes the decimal text of orden, so equal Orden values always give equal hashes,
            // which is consistent with Equals.
            return orden.ToString().GetHashCode();
        }
        #endregion
        #region Properties

        [DataMember(Name = "ManualCode", Order = 10)]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        public String TraOrdenM
        {
            get
            {
                return traOrdenM;
            }
            set
            {
                // Starts null. TrabajadorToString substitutes an empty string for it.
                if (this.traOrdenM != value)
                {
                    this.traOrdenM = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TraOrdenM");
                }
            }
        }

        [DataMember(Name = "ValidAccess", Order = 20)]
        public bool AccesoValido
        {
            get
            {
                return bAccesoValido;
            }
            set
            {
                // Not tracked: a change of access validity is not reported to
                // ChangePersistenceState.
                this.bAccesoValido = value;
            }
        }
        #endregion
        #region PropiedadesToString
        [DataMember(Name = "EmployeeAndCode", Order = 30)]
        public String TrabajadorToString
        {
            get
            {
                // Uses the same layout as NombreCompuesto, but puts the trimmed manual code in
                // brackets instead of orden. For example, traOrdenM "M-3 " gives the suffix "
                // [M-3]", and a null traOrdenM gives " []".
                String codstring = (traOrdenM ?? String.Empty).TrimEnd();
                string nombre = this.nombre.TrimEnd();
                string apellido1 = this.apellido1.TrimEnd();
                string apellido2 = this.apellido2.TrimEnd();

                if (!apellido1.Trim().Equals(String.Empty))
                {
                    if (!apellido2.Trim().Equals(String.Empty))
                    {
                        this.trabajadorToString = apellido1 + " " + apellido2 + " " + nombre + " [" + codstring + "]";
                    }
                    else
                    {
                        this.trabajadorToString = apellido1 + " " + nombre + " [" + codstring + "]";
                    }
                }
                else if (!apellido2.Trim().Equals(String.Empty))
                {
                    this.trabajadorToString = apellido2 + " " + nombre + " [" + codstring + "]";
                }
                else
                {
                    this.trabajadorToString = nombre + " [" + codstring + "]";
                }
                return this.trabajadorToString;
            }
            set
            {
                this.trabajadorToString = value;
            }
        }
        #endregion

        /// <summary>
        /// Copiar los datos de un objeto BO a esta instancia.
        /// </summary>
        /// <param name="objBO">BO a copiar</param>
        public override void Copy(BusinessObject objBO)
        {
            // Delegates to Trabajador.Copy, so the source's TraOrdenM and AccesoValido are not
            // copied. objBO only has to be a Trabajador, not a TrabajadorBCtl.
            base.Copy(objBO);
        }

        public void notifyChanges()
        {
            // Announces through OnPropertyChanged that the composite displays TrabajadorToString,
            // CategoriaToString and PaisToString, plus DNI and Telefono, may have new values. The
            // composites are recomputed from fields on each read, so a listener that re-reads them
            // gets the current text.
            OnPropertyChanged("TrabajadorToString");
            OnPropertyChanged("DNI");
            OnPropertyChanged("CategoriaToString");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("PaisToString");
        }

        public void setAllUnchanged()
        {
            // Sets this worker and every entry in Telefonos, Observaciones,
            // ReconocimientosMedicos, Empresas and Cursos to Unchanged; entries in Archivos,
            // Imagenes and Plantillas keep their state. Each of those five containers must be
            // non-null, because foreach over null throws.
            this.PersistenceState = PersistenceStateEnum.Unchanged;

            foreach (TelefonoTrabajador telefono in this.Telefonos)
            {
                telefono.PersistenceState = PersistenceStateEnum.Unchanged;
            }

            foreach (ObservacionTrabajador observacion in this.Observaciones)
            {
                observacion.PersistenceState = PersistenceStateEnum.Unchanged;
            }

            foreach (HistorialMedico medico in this.ReconocimientosMedicos)
            {
                medico.PersistenceState = PersistenceStateEnum.Unchanged;
            }
            
            foreach (HistorialEmpresa empresa in this.Empresas)
            {
                empresa.PersistenceState = PersistenceStateEnum.Unchanged;
            }

            foreach (CursoTrabajador curso in this.Cursos)
            {
                curso.PersistenceState = PersistenceStateEnum.Unchanged;
            }
        }

        public int getNextObservacionCod()
        {
            // Returns one more than the highest NroObservacion, or 1 when the collection is empty
            // or every number is below 1. For numbers 3, 7 and 5 it returns 8, whatever their
            // order. It only reads, so two calls made before an entry is added return the same
            // number.
            int codigo = 1;
            foreach (ObservacionTrabajador observacion in this.Observaciones)
            {
                if (observacion.NroObservacion >= codigo)
                {
                    codigo = observacion.NroObservacion + 1;
                }
            }
            return codigo;
        }

        public int getNextCursoCod()
        {
            int codigo = 1;
            foreach (CursoTrabajador curso in this.Cursos)
            {
                if (curso.NroLinea >= codigo)
                {
                    codigo = curso.NroLinea + 1;
                }
            }
            return codigo;
        }

        public int getNextReconocimientoCod()
        {
            // Applies the same rule to the NroLinea values of ReconocimientosMedicos. This
            // numbering is independent of the course numbering, so a course and an examination can
            // share a number.
            int codigo = 1;
            foreach (HistorialMedico historial in this.ReconocimientosMedicos)
            {
                if (historial.NroLinea >= codigo)
                {
                    codigo = historial.NroLinea + 1;
                }
            }
            return codigo;
        }
    }
    #endregion
}
