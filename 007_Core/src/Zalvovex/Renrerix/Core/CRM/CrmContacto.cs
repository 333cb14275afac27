/*
 * Holds one CRM contact as a data-contract business object: name, phone, address and
 * classification fields, plus containers of notes, images, files, account links, opportunities,
 * activities and tag types. Most scalar setters follow one pattern. When the value is unchanged
 * they do nothing; otherwise they store it and pass Modified and the property's own name to the
 * inherited ChangePersistenceState, and some of them also set IsKeyChanged. NombreCompuesto and
 * NombreCompleto rebuild their text from the name fields on every read, and so do the assistant
 * name and the birth-date text. The methods at the end compare contacts by Codigo, copy scalar
 * fields from another contact through the setters, find the next free note and file numbers, and
 * clear account principal flags.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using EvilAttributes;
using System.Linq.Expressions;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Name and Namespace fix the serialized contract identity as "CRMContact" in "Core",
    /// independent of the class name, so data serialized under these strings only matches while
    /// they stay the same.
    /// </summary>
    [DataContract(Name = "CRMContact", Namespace = "Core")]
    public class CrmContacto : BusinessObject
    {
        #region Declaraciones

        /// <summary>
        /// codigo is the only value used by Equals and GetHashCode, and it is the bracketed suffix
        /// of NombreCompuesto.
        /// </summary>
        private long codigo;
        private string nombre;
        private string apellido1;
        private string apellido2;
        private string departamento;
        private string cargo;
        private string idioma;
        private string ididioma;
        private string telefono;
        private string telMovil;
        private string mail;
        private string fax;
        private string web;
        private string nombreAsistente;
        private string apelAsistente;
        private string telAsistente;
        private string emailAsistente;
        private string direccion1;
        private long codPostal1;
        private string direccion2;
        private long codPostal2;
        private DateTime fechaNac;
        private string clase;
        private string subClase;
        private string origenDato;
        private Boolean activo;
        private string usuario;
        private DateTime fechaAlta;
        /// <summary>
        /// The NombreCompleto getter replaces this field on every read, and both the NombreCompleto
        /// and NombreCompuesto setters write to it.
        /// </summary>
        private string nombreCompleto;
        /// <summary>
        /// Replaced on every read of NombreCompuesto; it holds only the last composed text.
        /// </summary>
        private string nombreCompuesto;
        private String nombreCuentaActiva;
        private String nombreIdioma;
        private String nombreCuentaUnica;        
        private long idCuentaActiva;
        private string codigoPostal = string.Empty;        
        private string pais_CodigoPais;
        private string provincia_CodigoProvincia;
        private string poblacion_CodigoPostal;
        /// <summary>
        /// Protected, so derived classes can write it directly; such writes bypass the
        /// ImagenPorDefecto setter and never reach ChangePersistenceState.
        /// </summary>
        protected byte[] imagenPorDefecto;
        /// <summary>
        /// These containers are created empty in the constructor and can be replaced wholesale
        /// through their properties, which report no change.
        /// </summary>
        private BusinessContainer<CrmContactosNotas> notas;
        private BusinessContainer<CrmContactosArchivos> imagenes;
        private BusinessContainer<CrmContactosArchivos> archivos;
        private BusinessContainer<CrmCuentasContactos> cuentas;
        private BusinessContainer<CrmOportunidades> oportunidades;
        private BusinessContainer<CRMActividad> actividades;
        private BusinessContainer<CrmContactosTagTipo> tagstipos;
                
        #endregion

        #region Campos independientes

        /// <summary>
        /// Sets every text field that the name getters read to an empty string, so their TrimEnd
        /// calls have a value. usuario, the postal codes, the account and location fields are left
        /// at their defaults. fechaNac stays at DateTime.MinValue, which FechaNacimiento turns into
        /// an empty string.
        /// </summary>
        public CrmContacto()
        {
            codigo = 0;
            nombre = string.Empty;
            apellido1 = string.Empty;
            apellido2 = string.Empty;
            departamento = string.Empty;
            cargo = string.Empty;
            idioma = string.Empty;
            ididioma = string.Empty;
            telefono = string.Empty;
            mail = string.Empty;
            telMovil = string.Empty;
            fax = string.Empty;
            web = string.Empty;
            nombreAsistente = string.Empty;
            apelAsistente = string.Empty;
            telAsistente = string.Empty;
            emailAsistente = string.Empty;
            direccion1 = string.Empty;
            direccion2 = string.Empty;
            // Local time including the time of day; CrmContactosArchivos starts its FechaAlta at
            // DateTime.Today, the date only.
            fechaAlta = DateTime.Now;
            // This goes through the Activo setter rather than the field. Because activo starts
            // false, the change branch runs and ChangePersistenceState is called once during
            // construction.
            Activo = true;
            clase = string.Empty;
            subClase = string.Empty;
            origenDato = string.Empty;
            // Inicializar colecciones
            notas = new BusinessContainer<CrmContactosNotas>();
            archivos = new BusinessContainer<CrmContactosArchivos>();
            imagenes = new BusinessContainer<CrmContactosArchivos>();
            cuentas = new BusinessContainer<CrmCuentasContactos>();
            oportunidades = new BusinessContainer<CrmOportunidades>();
            actividades = new BusinessContainer<CRMActividad>();
            tagstipos = new BusinessContainer<CrmContactosTagTipo>();
        }
        
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember()]
        public Int64 Codigo
        {
            get { return codigo; }
            // The running set accessor is named set_Codigo, so Substring(4) strips "set_" and
            // passes "Codigo". Every setter in this class relies on that four-character prefix to
            // report its own property name, which keeps the reported name correct after a rename.
            set
            {
                // Assigning the current value again skips both steps, so only an actual change
                // marks the contact Modified.
                if (codigo != value)
                {
                    codigo = value;
                    // Besides Codigo, the setters of CodPostal1, CodPostal2, FechaNac, Clase,
                    // SubClase, OrigenDato and FechaAlta also set IsKeyChanged. Nothing in this
                    // class ever sets it back to false.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember()]
        public String Nombre
        {
            get { return nombre; }
            set
            {
                // String != compares contents, so "Ana" assigned over "Ana" is no change, but null
                // and the empty string count as different values.
                if (nombre != value)
                {
                    nombre = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember()]
        public String Apellido1
        {
            get { return apellido1; }
            set
            {
                if (apellido1 != value)
                {
                    apellido1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember()]
        public String Apellido2
        {
            get { return apellido2; }
            set
            {
                if (apellido2 != value)
                {
                    apellido2 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember()]
        public String Departamento
        {
            get { return departamento; }
            set
            {
                if (departamento != value)
                {
                    departamento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember()]
        public String Cargo
        {
            get { return cargo; }
            set
            {
                if (cargo != value)
                {
                    cargo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 30 caracteres.")]
        [DataMember()]
        public String Idioma
        {
            get { return idioma; }
            set
            {
                if (idioma != value)
                {
                    idioma = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(10, "El largo del campo IdIdioma no puede superar 10 dígitos.")]
        [DataMember()]
        public String IdIdioma
        {
            get { return ididioma; }
            set
            {
                if (ididioma != value)
                {
                    ididioma = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo del campo Telefono no puede superar 50 caracteres.")]
        [DataMember()]
        public String Telefono
        {
            get { return telefono; }
            set
            {
                if (telefono != value)
                {
                    telefono = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(255, "El largo del campo Mail no puede superar 255 caracteres.")]
        [DataMember()]
        public String Mail
        {
            get { return mail; }
            set
            {
                if (mail != value)
                {
                    mail = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo del campo TelMovil no puede superar 50 caracteres.")]
        [DataMember()]
        public String TelMovil
        {
            get { return telMovil; }
            set
            {
                if (telMovil != value)
                {
                    telMovil = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo del campo Fax no puede superar 50 caracteres.")]
        [DataMember()]
        public String Fax
        {
            get { return fax; }
            set
            {
                if (fax != value)
                {
                    fax = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(255, "El largo del campo Web no puede superar 255 caracteres.")]
        [DataMember()]
        public String Web
        {
            get { return web; }
            set
            {
                if (web != value)
                {
                    web = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo no del campo Nombre Asistente puede superar 50 caracteres.")]
        [DataMember()]
        public String NombreAsistente
        {
            get { return nombreAsistente; }
            set
            {
                if (nombreAsistente != value)
                {
                    this.nombreAsistente = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo del campo Apellido Asistente no puede superar 50 caracteres.")]
        [DataMember()]
        public String ApelAsistente
        {
            get { return apelAsistente; }
            set
            {
                if (apelAsistente != value)
                {
                    apelAsistente = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(50, "El largo del campo Telefono Asistente no puede superar 50 caracteres.")]
        [DataMember()]
        public String TelAsistente
        {
            get { return telAsistente; }
            set
            {
                if (telAsistente != value)
                {
                    telAsistente = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(100, "El largo del campo Mail Asistente no puede superar 100 caracteres.")]
        [DataMember()]
        public String MailAsistente
        {
            get { return emailAsistente; }
            set
            {
                if (emailAsistente != value)
                {
                    // The reported name comes from the accessor, so it is "MailAsistente", not the
                    // field name emailAsistente.
                    emailAsistente = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(255, "El largo del campo Direccion 1 no puede superar 255 caracteres.")]
        [DataMember()]
        public String Direccion1
        {
            get { return direccion1; }
            set
            {
                if (direccion1 != value)
                {
                    direccion1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }
        
        [ValidateRequired("El campo 'Codigo Postal 1' es obligatorio")]
        [ValidateMaxLength(10, "El largo del campo Codigo Postal 1 no puede superar 10 dígitos.")]
        [DataMember()]
        public Int64 CodPostal1
        {
            get { return codPostal1; }
            set
            {
                if (codPostal1 != value)
                {
                    codPostal1 = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(255, "El largo del campo Direccion 2 no puede superar 255 caracteres.")]
        [DataMember()]
        public String Direccion2
        {
            get { return direccion2; }
            set
            {
                if (direccion2 != value)
                {
                    direccion2 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(10, "El largo del campo Codigo Postal 2 no puede superar 10 dígitos.")]
        [DataMember()]
        public Int64 CodPostal2
        {
            get { return codPostal2; }
            set
            {
                if (codPostal2 != value)
                {
                    codPostal2 = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        /// <summary>
        /// No validation attribute here; the default DateTime.MinValue is the value FechaNacimiento
        /// treats as "no date".
        /// </summary>
        [DataMember()]
        public DateTime FechaNac
        {
            get { return fechaNac; }
            set
            {
                if (fechaNac != value)
                {
                    fechaNac = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(10, "El largo del campo Clase no puede superar 10 dígitos.")]
        [DataMember()]
        public String Clase
        {
            get { return clase; }
            set
            {
                if (clase != value)
                {
                    clase = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(10, "El largo del campo Sub Clase no puede superar 10 dígitos.")]
        [DataMember()]
        public String SubClase
        {
            get { return subClase; }
            set
            {
                if (subClase != value)
                {
                    subClase = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(10, "El largo del campo Origen Dato no puede superar 10 dígitos.")]
        [DataMember()]
        public String OrigenDato
        {
            get { return origenDato; }
            set
            {
                if (origenDato != value)
                {
                    origenDato = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public Boolean Activo
        {
            get { return activo; }
            set
            {
                if (activo != value)
                {
                    activo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember()]
        public String Usuario
        {
            get { return usuario; }
            set
            {
                if (usuario != value)
                {
                    usuario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public DateTime FechaAlta
        {
            get { return fechaAlta; }
            set
            {
                if (fechaAlta != value)
                {
                    fechaAlta = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        /// <summary>
        /// Replacing a container through any of these setters raises no notification and marks
        /// nothing Modified. A null container makes getNextIdNota, getNextArchivoCod or
        /// resetPrincipal throw when they enumerate Notas, Archivos or Cuentas.
        /// </summary>
        [DataMember()]
        public BusinessContainer<CrmContactosNotas> Notas
        {
            get { return notas; }
            set { notas = value; }
        }

        [DataMember()]
        public BusinessContainer<CrmContactosArchivos> Imagenes
        {
            get { return imagenes; }
            set { imagenes = value; }
        }

        [DataMember()]
        public BusinessContainer<CrmContactosArchivos> Archivos
        {
            get { return archivos; }
            set { archivos = value; }
        }

        [DataMember()]
        public BusinessContainer<CrmCuentasContactos> Cuentas
        {
            get { return cuentas; }
            set { cuentas = value; }
        }

        [DataMember()]
        public BusinessContainer<CrmOportunidades> Oportunidades
        {
            get { return oportunidades; }
            set { oportunidades = value; }
        }

        [DataMember()]
        public BusinessContainer<CRMActividad> Actividades
        {
            get { return actividades; }
            set { actividades = value; }
        }

        [DataMember()]
        public BusinessContainer<CrmContactosTagTipo> TagsTipos
        {
            get { return tagstipos; }
            set { tagstipos = value; }
        }

        [DataMember()]
        public String NombreCompuesto
        {
            get
            {
                // Puts the surnames first, then the first name, then the code in brackets, and
                // drops any surname that is blank. Example: nombre "Ana ", apellido1 "Ruiz",
                // apellido2 "  ", codigo 42 trims to "Ana", "Ruiz" and blank, giving "Ruiz Ana
                // [42]". With both surnames blank the result is "Ana [42]".
                string w_codigo = this.codigo.ToString();
                // TrimEnd removes only trailing whitespace, so leading spaces stay in the output.
                // A null name field, for instance one assigned null through its setter, makes this
                // call throw NullReferenceException.
                string w_nombre = nombre.TrimEnd();
                string w_apellido1 = apellido1.TrimEnd();
                string w_apellido2 = apellido2.TrimEnd();

                // The extra Trim makes a surname of only spaces count as missing, so no double
                // space is produced.
                if (!w_apellido1.Trim().Equals(string.Empty))
                {
                    if (!w_apellido2.Trim().Equals(string.Empty))
                        nombreCompuesto = w_apellido1 + " " + w_apellido2 + " " + w_nombre + " [" + w_codigo + "]";
                    else
                        nombreCompuesto = w_apellido1 + " " + w_nombre + " [" + w_codigo + "]";
                }
                else if (!w_apellido2.Trim().Equals(string.Empty))
                    nombreCompuesto = w_apellido2 + " " + w_nombre + " [" + w_codigo + "]";
                else
                    nombreCompuesto = w_nombre + " [" + w_codigo + "]";
                return nombreCompuesto;
            }
            // DataContractSerializer needs a set accessor on a DataMember property, so incoming
            // text lands here on deserialization. The getter still rebuilds its result from codigo
            // and the name fields on every read.
            set
            {
                this.nombreCompleto = value;
                OnPropertyChanged(MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
            }
        }

        [DataMember()]
        public String NombreCompleto
        {
            get
            {
                // Same rules as NombreCompuesto without the code suffix. Example: nombre "Ana",
                // apellido1 "", apellido2 "Ruiz" gives "Ruiz Ana", and with both surnames blank it
                // gives just "Ana".
                string w_nombre = nombre.TrimEnd();
                string w_apellido1 = apellido1.TrimEnd();
                string w_apellido2 = apellido2.TrimEnd();

                if (!w_apellido1.Trim().Equals(string.Empty))
                {
                    if (!w_apellido2.Trim().Equals(string.Empty))
                        nombreCompleto = w_apellido1 + " " + w_apellido2 + " " + w_nombre;
                    else
                        nombreCompleto = w_apellido1 + " " + w_nombre;
                }
                else if (!w_apellido2.Trim().Equals(string.Empty))
                    nombreCompleto = w_apellido2 + " " + w_nombre;
                else
                    nombreCompleto = w_nombre;
                return nombreCompleto;
            }
            // Serves deserialization; a value stored here lasts only until the next read of
            // NombreCompleto overwrites it.
            set
            {
                this.nombreCompleto = value;
            }
        }

        [DataMember()]
        public String NombreCuentaActiva
        {
            get { return nombreCuentaActiva; }
            set
            {
                if (nombreCuentaActiva != value)
                {
                    this.nombreCuentaActiva = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }
        
        [DataMember()]
        public String NombreCuentaUnica
        {
            get { return nombreCuentaActiva; }
            set
            {
                if (nombreCuentaActiva != value)
                {
                    this.nombreCuentaActiva = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public String NombreIdioma
        {
            get { return nombreIdioma; }
            set
            {
                if (nombreIdioma != value)
                {
                    this.nombreIdioma = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public long IdCuentaActiva
        {
            get { return idCuentaActiva; }
            set
            {
                if (idCuentaActiva != value)
                {
                    idCuentaActiva = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public string NombreClase { get; set; }

        [DataMember()]
        public string NombreSubClase { get; set; }
        
        private string _Asistente_NombreCompleto;
        [DataMember()]
        public string Asistente_NombreCompleto
        {
            get
            {
                // Concatenating a string with the char ' ' yields a string, and a null part
                // concatenates as empty. For example, "Ruiz" and "Ana" give "Ruiz Ana", while two
                // empty parts give a single space.
                _Asistente_NombreCompleto = ApelAsistente + ' ' + NombreAsistente;
                return _Asistente_NombreCompleto;
            }
            set
            {
                _Asistente_NombreCompleto = value;
            }
        }

        private string _FechaNacimiento;
        [DataMember()]
        public string FechaNacimiento
        {

            get
            {
                // DateTime.MinValue is the unset default of fechaNac, so it shows as an empty
                // string. Any other date is formatted by ToShortDateString in the current culture.
                if (this.FechaNac == DateTime.MinValue)
                {
                    return "";
                }
                else
                {
                    return this.FechaNac.ToShortDateString();
                }
            }

            // Kept for the serializer's set accessor; the getter above never reads
            // _FechaNacimiento.
            set
            {
                _FechaNacimiento = value;
            }
        }

        /// <summary>
        /// Plain auto-property: assigning it calls neither ChangePersistenceState nor IsKeyChanged.
        /// The second-address properties further down behave the same way.
        /// </summary>
        [DataMember()]
        public string CodigoPostal { get; set; }

        [DataMember()]
        public string Pais_CodigoPais
        {
            get { return pais_CodigoPais; }
            set 
            {
                if (pais_CodigoPais != value)
                {
                    pais_CodigoPais = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public string Provincia_CodigoProvincia
        {
            get { return provincia_CodigoProvincia; }
            set 
            {
                if (provincia_CodigoProvincia != value)
                {
                    provincia_CodigoProvincia = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public string Poblacion_CodigoPostal
        {
            get { return poblacion_CodigoPostal; }
            set 
            {
                if (poblacion_CodigoPostal != value)
                {
                    poblacion_CodigoPostal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }

        [DataMember()]
        public string Poblacion { get; set; }

        [DataMember()]
        public string CodigoPostal2 { get; set; }

        [DataMember()]
        public string Pais_CodigoPais2 { get; set; }

        [DataMember()]
        public string Provincia_CodigoProvincia2 { get; set; }

        [DataMember()]
        public string Poblacion_CodigoPostal2 { get; set; }

        [DataMember()]
        public string Poblacion2 { get; set; }

        [DataMember()]
        public byte[] ImagenPorDefecto
        {
            get { return imagenPorDefecto; }
            set 
            {
                // For arrays != compares references. A new array with identical bytes counts as a
                // change, while editing bytes inside the current array never reaches this setter.
                if (imagenPorDefecto != value)
                {
                    imagenPorDefecto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, MethodInfo.GetCurrentMethod().Name.ToString().Substring(4));
                }
            }
        }
        
        #endregion

        #region Metodos

        /// <summary>
        /// Contacts are equal whenever codigo matches, whatever their other fields hold, so two new
        /// contacts both still at 0 compare equal. A null or non-CrmContacto argument fails the is
        /// test and gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return obj is CrmContacto && this.codigo.Equals(((CrmContacto)obj).Codigo);
        }

        public override int GetHashCode()
        {
            // Hashing the text of codigo keeps equal contacts on equal hashes. Changing Codigo
            // while a contact sits in a hash-based collection leaves it stored under its old hash.
            return this.codigo.ToString().GetHashCode();
        }

        public CrmContacto Clone()
        {
            // Returns GetClone's result typed as CrmContacto; the cast throws InvalidCastException
            // if that result is of another type.
            return (CrmContacto)this.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws for any other BusinessObject type, and a null argument fails on the
            // first read of obj.
            CrmContacto obj = (CrmContacto)objBO;
            // Each value goes through its setter, so every value that differs marks this contact
            // Modified, and key properties also set IsKeyChanged. IdIdioma, the computed names,
            // the account, language and location fields and every container except TagsTipos keep
            // their current values.
            this.Codigo = obj.Codigo;
            this.Nombre = obj.Nombre;
            this.Apellido1 = obj.Apellido1;
            this.Apellido2 = obj.Apellido2;
            this.Departamento = obj.Departamento;
            this.Cargo = obj.Cargo;
            this.Idioma = obj.Idioma;
            this.Telefono = obj.Telefono;
            this.Mail = obj.Mail;
            this.TelMovil = obj.TelMovil;
            this.Fax = obj.Fax;
            this.Web = obj.Web;
            this.NombreAsistente = obj.NombreAsistente;
            this.ApelAsistente = obj.ApelAsistente;
            this.TelAsistente = obj.TelAsistente;
            this.MailAsistente = obj.MailAsistente;
            this.Direccion1 = obj.Direccion1;
            this.CodPostal1 = obj.CodPostal1;
            this.Direccion2 = obj.Direccion2;
            this.CodPostal2 = obj.CodPostal2;
            this.FechaNac = obj.fechaNac;
            this.FechaAlta = obj.FechaAlta;
            this.Clase = obj.Clase;
            this.SubClase = obj.SubClase;
            this.OrigenDato = obj.OrigenDato;
            this.Activo = obj.Activo;
            this.Usuario = obj.Usuario;
            // This assigns the reference, so both contacts share the same TagsTipos container
            // afterwards.
            this.TagsTipos = obj.TagsTipos;
        }

        public void notifyChanges()
        {
            // Raises change notifications for the three location codes and NombreCompleto by name;
            // NombreCompleto's own setter raises none.
            this.OnPropertyChanged("Poblacion_CodigoPostal");
            this.OnPropertyChanged("Provincia_CodigoProvincia");
            this.OnPropertyChanged("Pais_CodigoPais");
            this.OnPropertyChanged("NombreCompleto");
        }

        public long getNextIdNota()
        {
            // Ends one above the highest IdNota seen. The order of the notes doesn't matter
            // because the running value only grows, so ids 7 and 3 give 8. An empty Notas, or
            // notes all at 0 or below, gives 1.
            long idnota = 1;
            foreach (CrmContactosNotas n in this.Notas)
            {
                if (n.IdNota >= idnota)
                    idnota = n.IdNota + 1;
            }
            return idnota;
        }

        public long getNextArchivoCod()
        {
            // Same rule as getNextIdNota over Archivos only; images share the item type but sit in
            // Imagenes and are not counted. Example: files 2 and 5 give 6.
            long nextcod = 1;
            foreach (CrmContactosArchivos a in this.Archivos)
            {
                if (a.IdArchivo >= nextcod)
                    nextcod = a.IdArchivo + 1;
            }
            return nextcod;
        }

        public void resetPrincipal()
        {
            // Sets PrincipalCuenta to false on every account link, leaving none flagged; with an
            // empty Cuentas nothing happens.
            foreach (CrmCuentasContactos cc in this.Cuentas)
            {
                cc.PrincipalCuenta = false;
            }
        }

        public override bool IsValid()
        {
            // CleanExternalErrors runs before base.IsValid on every call, so the base check always
            // runs after that cleanup.
            this.CleanExternalErrors();
            return base.IsValid();
        }
        
        #endregion
    }
}
