    /*
     * Models an application user as a serializable business object, plus a subclass UsuarioBCtl
     * that adds session data, subscription data and display preferences. Every tracked setter
     * compares the new value with its field and, only when it differs, stores it and reports the
     * property name through ChangePersistenceState with PersistenceStateEnum.Modified. Several
     * properties are views over one shared field: EstadoUsuario and Suscripcion both read and
     * write estado, the two separator getters slice SeparadoresNumericos, and ForamatoDeFecha
     * translates the FormatoFecha text to and from DateFormats. Equality and hashing rest on
     * codigo alone, and Copy goes through the setters so copied differences are tracked too.
     */
    #region Using Directives
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Zalvovex.Renrerix.Utils;
    #endregion
    #region Namespace Declaration
    namespace Zalvovex.Renrerix.Core.Seguridad 
    {
    #endregion

    /// <summary>
    /// Usuario es un sujeto que interactúa con el negocio.
    /// </summary>
    [DataContract(Name = "User", Namespace = "Core")]
    public class Usuario : Zalvovex.Renrerix.Core.BusinessObject
    {
        # region Miembros
        /// <summary>
        /// Identity of the user: Equals and GetHashCode compare only this value, so changing it
        /// also raises IsKeyChanged in the Codigo setter.
        /// </summary>
        protected string codigo;
        protected string nombre;
        protected string rol;
        protected string version;
        protected string password;
        /// <summary>
        /// Short state code shared by Estado, EstadoUsuario and, in UsuarioBCtl, Suscripcion;
        /// Estado validates it to at most one character.
        /// </summary>
        protected string estado;
        protected string idioma;
        /// <summary>
        /// Display text only; unlike the other fields its setter never reports a change, so it does
        /// not mark the object as modified.
        /// </summary>
        protected string desIdioma;
        # endregion

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public Usuario() 
        {
            // Starting every string at empty means a fresh user reads EstadoUsuario as false,
            // because the trimmed empty state takes the false branch.
            codigo = string.Empty;
            nombre = string.Empty;
            rol = string.Empty;
            version = string.Empty;

            estado = string.Empty;
            idioma = string.Empty;
            desIdioma = string.Empty;
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        /// <param name="codigo">El código de la persona</param>
        /// <param name="nombre">El nombre</param>
        /// <param name="rol">El rol</param>
        /// <param name="version">La versión</param>
        /// <param name="estado">El estado</param>
        /// <param name="idioma">El idioma</param>
        public Usuario(string codigo, string nombre, string rol, string version, 
            string estado, 
            string idioma)
        {
            // Fields are assigned directly instead of through the properties, so building a user
            // with data does not call ChangePersistenceState or set IsKeyChanged.
            this.codigo = codigo;
            this.nombre = nombre;
            this.rol = rol;
            this.version = version;
            this.estado = estado;
            this.idioma = idioma;
            // The language description is not a parameter; it starts empty and is filled in later
            // through DesIdioma.
            this.desIdioma = string.Empty;
        }


        // Propiedades específicas de la clase Usuario

        /// <summary>
        /// Obtiene o establece el código de la persona.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [EvilAttributes.ValidateStringOcurrsOn("@", "El email no es correcto")]
        [EvilAttributes.ValidateStringOcurrsOn(".", "El email no es correcto")]
        [DataMember(Name = "Code", Order=1)]
        public string Codigo
        {
            get { return this.codigo; }
            set
            {
                // The string != operator compares values, so assigning the text already stored
                // changes nothing and leaves the persistence state as it was.
                if (this.codigo != value)
                {
                    this.codigo = value;
                    // The key flag is raised here because Equals and GetHashCode depend on codigo;
                    // the ordinary setters below only report Modified.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el nombre.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Nombre no puede quedar en blanco.")]
        [DataMember(Name = "Name", Order=2)]
        public string Nombre
        {
            get { return this.nombre; }
            set
            {
                if (this.nombre != value)
                {
                    this.nombre = value;
                    // Same compare-assign-report pattern as Codigo, but without touching
                    // IsKeyChanged, since the name takes no part in identity.
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el rol.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "Role", Order=3)]
        public string Rol
        {
            get { return this.rol; }
            set
            {
                if (this.rol != value)
                {
                    this.rol = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Rol");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la versión.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember(Name = "Version", Order=4)]
        public string Version
        {
            get { return this.version; }
            set
            {
                if (this.version != value)
                {
                    this.version = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Version");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la password.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "Password", Order=5)]
        public string Password
        {
            get { return this.password; }
            set
            {
                if (this.password != value)
                {
                    this.password = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Password");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el estado.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember(Name = "State", Order=6)]
        public string Estado
        {
            get { return this.estado; }
            set
            {
                if (this.estado != value)
                {
                    this.estado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Estado");
                }
            }
        }
        
        /// <summary>
        /// Obtiene o establece el estado del usuario.
        /// </summary>
        [DataMember(Name = "UserState", Order=7)]
        public bool EstadoUsuario
        {
            get
            {
                // The stored code is trimmed before both tests, so " " counts as blank; every
                // other non-blank code returns true, including codes that are neither
                // ESTADO_ACTIVO nor ESTADO_INACTIVO.
                if (this.estado.Trim().Equals(Constants.ESTADO_INACTIVO) || this.estado.Trim().Equals(string.Empty))
                {
                    return false;
                }
                return true;
            }
            set
            {
                // The setter writes the field directly rather than going through Estado, so
                // ChangePersistenceState is not called from here.
                if (value)
                {
                    this.estado = Constants.ESTADO_ACTIVO;
                }
                else
                {
                    this.estado = Constants.ESTADO_INACTIVO;
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el idioma.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Idioma no puede quedar en blanco.")]
        [DataMember(Name = "Language", Order=8)]
        public string Idioma
        {
            get { return this.idioma; }
            set
            {
                if (this.idioma != value)
                {
                    this.idioma = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Idioma");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la descripción del idioma del que se muestra.
        /// </summary>
        [DataMember(Name = "LanguageDescription", Order=9)]
        public string DesIdioma
        {
            get { return this.desIdioma; }
            set
            {
                if (this.desIdioma != value)
                {
                    // Only the field changes; no persistence state is reported for the
                    // description.
                    this.desIdioma = value;
                }
            }
        }

        /// <summary>
        /// Redefinición del método Equals.
        /// </summary>
        /// <param name="obj">Objeto a comparar.</param>
        /// <returns>Booleano con el resultado de la comparación.</returns>
        public override bool Equals(object obj)
        {
            return (obj is Usuario && this.codigo.Equals(((Usuario)obj).Codigo));
        }

        /// <summary>
        /// Redefinición del método GetHashCode.
        /// </summary>
        /// <returns>Resultado del Hash.</returns>
        public override int GetHashCode()
        {
            // Hashing the same field that Equals compares keeps equal users in the same hash
            // bucket.
            return this.Codigo.GetHashCode() ;
        }

        /// <summary>
        /// Copia de objetos.
        /// </summary>
        /// <param name="objBO">Objeto de negocio origen</param>
        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException when objBO is not a Usuario; each assignment
            // goes through a setter, so only fields that really differ are reported as modified.
            Usuario objBOU = (Usuario)objBO;
            this.Codigo = objBOU.Codigo;
            this.Nombre = objBOU.Nombre;
            this.Rol = objBOU.Rol;
            this.Version = objBOU.Version;
            this.Estado = objBOU.Estado;
            this.Idioma = objBOU.Idioma;
            // DesIdioma is copied through a setter that tracks nothing, so the copy does not
            // report it.
            this.DesIdioma = objBOU.DesIdioma;
        }
    }
    #region Namespace Declaration
    }
#endregion

namespace Zalvovex.Renrerix.Core.Seguridad 
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Zalvovex.Renrerix.Utils;
    


    /// <summary>
    /// Usuario es un sujeto que interactúa con el negocio.
    /// </summary>
    [DataContract(Name = "UserBCtl", Namespace = "Core")]
    public class UsuarioBCtl : Usuario
    {
        # region Miembros
        /// <summary>
        /// Holds Constants.SI or Constants.NO; the bool property CargarDatosGrid translates it in
        /// both directions.
        /// </summary>
        private string cargarDatosGrid;
        private int numeroRegistrosGrid;
        private int numeroRegistrosInforme;
        private string regID;
        /// <summary>
        /// Combined with estado by Suscripcion; starts at 0.
        /// </summary>
        private long susID;
        private DateTime ultimoLogin;
        private string ticket;
        private string menu;
        private string estilo;
        private string paleta;
        private string animacionPanel;
        private decimal animacionPanelTiempo;
        private string animacionSubPanel;
        private decimal animacionSubPanelTiempo;
        /// <summary>
        /// Two characters: the first is the decimal separator and the second the thousands
        /// separator, so the default ".," gives "." for decimals and "," for thousands.
        /// </summary>
        private string separadoresNumericos;
        /// <summary>
        /// Text form of the date format; only the three strings handled in ForamatoDeFecha can be
        /// turned back into a DateFormats value.
        /// </summary>
        private string formatoFecha;
        private string animListaEdicionTipo;
        private decimal animListaEdicionTiempo;
        private string animEdicionTabsTipo;
        private decimal animEdicionTabsTiempo;
        /// <summary>
        /// Not set in the constructor, so it stays null until DescEstado is assigned.
        /// </summary>
        private string descEstado;
        private string correogoogle;
        private string clavegoogle;
        # endregion

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public UsuarioBCtl() 
        {
            // The Usuario constructor has already run and set these fields to empty; they are set
            // to the same values again here.
            this.codigo = string.Empty;
            this.nombre = string.Empty;
            this.rol = string.Empty;
            this.version = string.Empty;

            this.estado = string.Empty;
            this.idioma = string.Empty;

            // Defaults for page and report sizes: 20 rows per grid page and 100 rows for reports.
            this.numeroRegistrosGrid = 20;          // Un valor fijo inicial.
            this.numeroRegistrosInforme = 100;
            this.cargarDatosGrid = Constants.SI;
            this.regID = string.Empty;
            this.susID = 0;
            this.ultimoLogin = DateUtil.MinValue;
            this.ticket = string.Empty;
            this.menu = "WEBOUTLOOK";
            this.estilo = "Estilo01";
            this.paleta = "Aleatorio";
            this.animacionPanel = "NO";
            this.animacionPanelTiempo = 0;
            this.animacionSubPanel = "BOUNCE";
            this.animacionSubPanelTiempo = (decimal)0.8;
            this.animListaEdicionTipo = "FLIP";
            this.animListaEdicionTiempo = (decimal)0.8;
            this.animEdicionTabsTipo = "NO";
            this.animEdicionTabsTiempo = 0;
            // These two go through their properties: the fields still hold null, so both setters
            // see a difference and call ChangePersistenceState during construction;
            // ForamatoDeFecha with DDMMYYYY stores "DD//MM//YYYY" through FormatoFecha.
            this.SeparadoresNumericos = ".,";
            this.ForamatoDeFecha = DateFormats.DDMMYYYY;
            this.correogoogle = string.Empty;
            this.clavegoogle = string.Empty;
        }

        // Propiedades específicas de la clase UsuarioBCtl

        /// <summary>
        /// Obtiene o establece el número de registros en los grids.
        /// </summary>
        [DataMember(Name = "GridRegistersNumber", Order=30)]
        public int NumeroRegistrosGrid
        {
            get { return this.numeroRegistrosGrid; }
            set
            {
                if (this.numeroRegistrosGrid != value)
                {
                    this.numeroRegistrosGrid = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroRegistrosGrid");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el número de registros para los informes en los grids.
        /// </summary>
        [DataMember(Name = "ReportRegistersNumber", Order=33)]
        public int NumeroRegistrosInforme
        {
            get { return this.numeroRegistrosInforme; }
            set
            {
                if (this.numeroRegistrosInforme != value)
                {
                    this.numeroRegistrosInforme = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroRegistrosInforme");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece si hay que cargar los datos del grid al entrar o no.
        /// </summary>
        [DataMember(Name = "GridDataLoad", Order=35)]
        public bool CargarDatosGrid
        {
            get
            {
                // Only an exact match with Constants.SI gives true; Constants.NO, null or any
                // other text gives false.
                if (this.cargarDatosGrid == Constants.SI)
                {
                    return true;
                }
                return false;
            }
            set
            {
                string siNo;
                if (value)
                {
                    siNo = Constants.SI;
                }
                else
                {
                    siNo = Constants.NO;
                }
                // Modified is reported before the assignment, and only when the mapped text
                // differs; setting true while the field already holds Constants.SI reports
                // nothing.
                if (siNo != this.cargarDatosGrid)
                {
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CargarDatosGrid");
                }
                this.cargarDatosGrid = siNo;
            }
        }

        /// <summary>
        /// Obtiene o establece el identificador de registro.
        /// </summary>
        [DataMember(Name = "RegId", Order=40)]
        public string RegID
        {
            get { return this.regID; }
            set
            {
                if (this.regID != value)
                {
                    this.regID = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "RegID");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el identificador de la suscripción.
        /// </summary>
        [DataMember(Name = "SusId", Order=50)]
        public long SusID
        {
            get { return this.susID; }
            set
            {
                if (this.susID != value)
                {
                    this.susID = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SusID");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la fecha del ultimo login.
        /// </summary>
        [DataMember(Name = "LastLogin", Order=60)]
        public DateTime UltimoLogin
        {
            get { return this.ultimoLogin; }
            set
            {
                if (this.ultimoLogin != value)
                {
                    this.ultimoLogin = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UltimoLogin");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el Ticket.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "Ticket", Order=70)]
        public string Ticket
        {
            get { return this.ticket; }
            set
            {
                if (this.ticket != value)
                {
                    this.ticket = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Ticket");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la suscripción.
        /// </summary>
        [DataMember(Name = "Subscription", Order=80)]
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateNotBlankString("El estado no puede quedar en blanco.")]
        public string Suscripcion
        {
            get 
            {
                // An active user gets the state code followed by the subscription number, for
                // example the active code plus "42" when SusID is 42; any other state is returned
                // alone, without the number.
                if (this.estado == Constants.ESTADO_ACTIVO)
                {
                    return this.estado + susID.ToString();
                }
                else
                {
                    return this.estado;
                }
            }
            set
            {
                // Two or more characters are read as a state code and a number: "X123" sets estado
                // to "X" and susID to 123.
                if (value != null && value.Length > 1)
                {
                    string iSEstado = value.Substring(0, 1);
                    // Convert.ToInt64 throws FormatException on non-digits and OverflowException
                    // beyond the long range; both happen before any field is written, so the
                    // object stays unchanged.
                    long iLSusID = Convert.ToInt64(value.Substring(1, value.Length - 1)); 
                    // The condition comes down to "state differs or number differs"; when both
                    // match, nothing is written or reported.
                    if (this.estado != iSEstado ||
                        (this.estado == iSEstado  && iLSusID != this.susID))
                    {
                        this.susID = iLSusID;
                        this.estado = iSEstado;
                        this.ChangePersistenceState(PersistenceStateEnum.Modified, "Suscripcion");
                    }
                }
                else
                {
                    // For null, empty or one-character input only the state is replaced, and susID
                    // keeps its previous value.
                    if (this.estado != value)
                    {
                        this.estado = value;
                        this.ChangePersistenceState(PersistenceStateEnum.Modified, "Suscripcion");
                    }
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el tipo del menú.
        /// </summary>
        [DataMember(Name = "MenuType", Order=90)]
        public string TipoMenu
        {
            get { return this.menu; }
            set
            {
                if (this.menu != value)
                {
                    this.menu = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoMenu");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el estilo.
        /// </summary>
        [DataMember(Name = "Style", Order=100)]
        public string Estilo
        {
            get { return this.estilo; }
            set
            {
                if (this.estilo != value)
                {
                    this.estilo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Estilo");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la paleta.
        /// </summary>
        [DataMember(Name = "Palette", Order=110)]
        public string Paleta
        {
            get { return this.paleta; }
            set
            {
                if (this.paleta != value)
                {
                    this.paleta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Paleta");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el tipo de la animación de los paneles.
        /// </summary>
        [DataMember(Name = "PanelAnimation", Order=120)]
        public string AnimacionPanel
        {
            get { return this.animacionPanel; }
            set
            {
                if (this.animacionPanel != value)
                {
                    this.animacionPanel = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnimacionPanel");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la duración de la animación de los paneles.
        /// </summary>
        [DataMember(Name = "PanelAnimationTime", Order=130)]
        public decimal AnimacionPanelTiempo
        {
            get { return this.animacionPanelTiempo; }
            set
            {
                if (this.animacionPanelTiempo != value)
                {
                    this.animacionPanelTiempo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnimacionPanelTiempo");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el tipo de la animación de los subpaneles.
        /// </summary>
        [DataMember(Name = "SubpanelAnimation", Order=140)]
        public string AnimacionSubPanel
        {
            get { return this.animacionSubPanel; }
            set
            {
                if (this.animacionSubPanel != value)
                {
                    this.animacionSubPanel = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnimacionSubPanel");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la duración de la animación de los subpaneles.
        /// </summary>
        [DataMember(Name = "SubpanelAnimationTime", Order=150)]
        public decimal AnimacionSubPanelTiempo
        {
            get { return this.animacionSubPanelTiempo; }
            set
            {
                if (this.animacionSubPanelTiempo != value)
                {
                    this.animacionSubPanelTiempo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnimacionSubPanelTiempo");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el formato de los separadores numéricos.
        /// </summary>
        [DataMember(Name = "NumericSeparator", Order=160)]
        [EvilAttributes.ValidateNotBlankString("Los separadores numéricos no pueden quedar en blanco.")]
        public string SeparadoresNumericos
        {
            get { return this.separadoresNumericos; }
            set
            {
                if (this.separadoresNumericos != value)
                {
                    this.separadoresNumericos = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FormatoNumerico");
                }
            }
        }

        /// <summary>
        /// Obtiene el separador de decimales.
        /// </summary>
        public string SepardorDecimales
        {
            get
            {
                // The first character is the decimal separator; an empty string makes Substring
                // throw ArgumentOutOfRangeException.
                return this.SeparadoresNumericos.Substring(0, 1);
            }
        }

        /// <summary>
        /// Obtiene el separador de los miles.
        /// </summary>
        public string SepardorMiles
        {
            get
            {
                // The second character is the thousands separator, so at least two characters are
                // needed or Substring throws ArgumentOutOfRangeException.
                return this.SeparadoresNumericos.Substring(1, 1);
            }
        }

        /// <summary>
        /// Obtiene o establece el texto del formato de la fecha.
        /// </summary>
        [DataMember(Name = "DateFormat", Order=165)]
        [EvilAttributes.ValidateNotBlankString("El formato fecha no puede quedar en blanco.")]
        public string FormatoFecha
        {
            get { return this.formatoFecha; }
            set
            {
                if (this.formatoFecha != value)
                {
                    this.formatoFecha = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FormatoFecha");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el formato de la fecha.
        /// </summary>
        public DateFormats ForamatoDeFecha
        {
            get
            {
                // A switch on a null string falls to default, so null and any text outside the
                // three forms throw the generic Exception.
                switch (this.FormatoFecha)
                {
                    case "DD//MM//YYYY":
                        return DateFormats.DDMMYYYY;
                    case "MM//DD//YYYY":
                        return DateFormats.MMDDYYYY;
                    case "YYYY//MM//DD":
                        return DateFormats.YYYYMMDD;
                    default:
                        throw new Exception("Formato de fecha inesperado");
                }
            }
            set
            {
                // DateFormats values without a case leave FormatoFecha unchanged; the three
                // handled values go through FormatoFecha, so a real change is tracked.
                switch (value)
                {
                    case DateFormats.DDMMYYYY:
                        this.FormatoFecha = "DD//MM//YYYY";
                        break;
                    case DateFormats.MMDDYYYY:
                        this.FormatoFecha = "MM//DD//YYYY";
                        break;
                    case DateFormats.YYYYMMDD:
                        this.FormatoFecha = "YYYY//MM//DD";
                        break;
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el tipo de animación para las listas de tipo edición.
        /// </summary>
        [DataMember(Name = "EditionListAnimationType", Order=170)]
        public string AnimacionListaEdicionTipo
        {
            get { return this.animListaEdicionTipo; }
            set
            {
                if (this.animListaEdicionTipo != value)
                {
                    this.animListaEdicionTipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnimacionListaEdicionTipo");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la duración de la animación para las listas de tipo edición.
        /// </summary>
        [DataMember(Name = "EditionListAnimationTime", Order=180)]
        public decimal AnimacionListaEdicionTiempo
        {
            get { return this.animListaEdicionTiempo; }
            set
            {
                if (this.animListaEdicionTiempo != value)
                {
                    this.animListaEdicionTiempo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnimacionListaEdicionTiempo");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el tipo de la animación de los tabs de edición.
        /// </summary>
        [DataMember(Name = "TabsEditionAnimationType", Order=190)]
        public string AnimacionEdicionTabsTipo
        {
            get { return this.animEdicionTabsTipo; }
            set
            {
                if (this.animEdicionTabsTipo != value)
                {
                    this.animEdicionTabsTipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnimacionEdicionTabsTipo");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la duración de la animación de los tabs de edición.
        /// </summary>
        [DataMember(Name = "TabsEditionAnimationTime", Order=200)]
        public decimal AnimacionEdicionTabsTiempo
        {
            get { return this.animEdicionTabsTiempo; }
            set
            {
                if (this.animEdicionTabsTiempo != value)
                {
                    this.animEdicionTabsTiempo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnimacionEdicionTabsTiempo");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece el email del usuario de Google.
        /// </summary>
        [DataMember(Name = "GoogleEmail", Order=210)]
        public string CorreoGoogle
        {
            get { return this.correogoogle; }
            set
            {
                if (this.correogoogle != value)
                {
                    this.correogoogle = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CorreoGoogle");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la password del usuario de Google.
        /// </summary>
        [DataMember(Name = "GooglePassword", Order=220)]
        public string ClaveGoogle
        {
            get { return this.clavegoogle; }
            set
            {
                if (this.clavegoogle != value)
                {
                    this.clavegoogle = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ClaveGoogle");
                }
            }
        }

        /// <summary>
        /// Obtiene o establece la descripción del estado.
        /// </summary>
        [DataMember(Name = "StateDescription", Order=230)]
        public string DescEstado
        {
            get { return this.descEstado; }
            set
            {
                // The value is stored with no comparison and no persistence report.
                this.descEstado = value;
            }
        }

        /// <summary>
        /// Copia de objetos.
        /// </summary>
        /// <param name="objBO">Objeto de negocio origen</param>
        public override void Copy(BusinessObject objBO)
        {
            // base.Copy copies the Usuario fields first and throws if objBO is not a Usuario; a
            // plain Usuario source then stops at the null check after only those fields.
            base.Copy(objBO);
            UsuarioBCtl objBOU = objBO as UsuarioBCtl;
            if (objBOU == null)
            {
                return;
            }
            // Estado was already copied by base.Copy, so for an active source this mainly carries
            // over the number; for other sources Suscripcion holds only the state, and the SusID
            // line below brings the number across.
            this.Suscripcion = objBOU.Suscripcion;
            this.SusID = objBOU.SusID;
            this.NumeroRegistrosGrid = objBOU.NumeroRegistrosGrid;
            this.NumeroRegistrosInforme = objBOU.NumeroRegistrosInforme;
            this.CargarDatosGrid = objBOU.CargarDatosGrid;
            this.RegID = objBOU.RegID;
            this.UltimoLogin = objBOU.UltimoLogin;
            this.Ticket = objBOU.Ticket;
            this.TipoMenu = objBOU.TipoMenu;
            this.Estilo = objBOU.Estilo;
            this.Paleta = objBOU.Paleta;
            this.AnimacionPanel = objBOU.AnimacionPanel;
            this.AnimacionPanelTiempo = objBOU.AnimacionPanelTiempo;
            this.AnimacionSubPanel = objBOU.AnimacionSubPanel;
            this.AnimacionSubPanelTiempo = objBOU.AnimacionSubPanelTiempo;
            this.SeparadoresNumericos = objBOU.SeparadoresNumericos;
            // The text is copied rather than ForamatoDeFecha, so the enum getter, which throws on
            // unknown text, is never read during a copy.
            this.FormatoFecha = objBOU.FormatoFecha;
            this.AnimacionListaEdicionTipo = objBOU.AnimacionListaEdicionTipo;
            this.AnimacionListaEdicionTiempo = objBOU.AnimacionListaEdicionTiempo;
            this.AnimacionEdicionTabsTipo = objBOU.AnimacionEdicionTabsTipo;
            this.AnimacionEdicionTabsTiempo = objBOU.AnimacionEdicionTabsTiempo;
            this.CorreoGoogle = objBOU.CorreoGoogle;
            this.ClaveGoogle = objBOU.ClaveGoogle;
            // DescEstado is copied without reporting, as its setter tracks nothing.
            this.DescEstado = objBOU.DescEstado;
        }
    }
}
