namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Actividad del CRM.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name="CRMActivity", Namespace = "Core")]
    public class CRMActividad: BusinessObject
    {
        /// <summary>
        /// Constante que guarda el tipo de actividad Tarea.
        /// </summary>
        public const string TIPO_TAREA = "TAR";

        /// <summary>
        /// Constante que guarda el tipo de actividad Llamado.
        /// </summary>
        public const string TIPO_LLAMADO = "LLA";

        /// <summary>
        /// Constante que guarda el tipo de actividad Evento.
        /// </summary>
        public const string TIPO_EVENTO = "EVE";

        /// <summary>
        /// Constante que guarda el tipo de actividad Tarea descripcion.
        /// </summary>        
        public const string TIPO_TAREA_DESC = "Tarea";

        /// <summary>
        /// Constante que guarda el tipo de actividad Llamado descripcion.
        /// </summary>        
        public const string TIPO_LLAMADO_DESC = "Llamado";

        /// <summary>
        /// Constante que guarda el tipo de actividad Evento descripcion.
        /// </summary>        
        public const string TIPO_EVENTO_DESC = "Evento";

        /// <summary>
        /// Constante que guarda el tipo de relacion con una cuenta.
        /// </summary>
        public const string TIPO_RELACION_CUENTA = "CUE";

        /// <summary>
        /// Constante que guarda el tipo de relacion con una oportunidad.
        /// </summary>
        public const string TIPO_RELACION_OPORTUNIDAD = "OPO";


        /// <summary>
        /// Constante que guarda el nombre de la relacion con la cuenta.
        /// </summary>
        public const string TIPO_RELACION_CUENTA_DESC = "Cuenta";

        /// <summary>
        /// Constante que guarda el nombre de la relacion con la oportunidad.
        /// </summary>
        public const string TIPO_RELACION_OPORTUNIDAD_DESC = "Oportunidad";
 
        /// <summary>
        /// Constante que guarda el estado de actividad no iniciada.
        /// </summary>
        public const string ESTADO_NOINICIADA = "NOIN";

        /// <summary>
        /// Constante que guarda el estado para la actividad siendo relaizada.
        /// </summary>
        public const string ESTADO_ENPROCESO= "PROC";

        /// <summary>
        /// Constante que guarda el estado para la actividad culminada con existo.
        /// </summary>
        public const string ESTADO_COMPLETADA_CON_EXITO = "COMP";

        /// <summary>
        /// Constante que guarda el estado para la actividad culminada sin exito.
        /// </summary>
        public const string ESTADO_COMPLETADA_SIN_EXITO = "COMS";


        /// <summary>
        /// Constante que guarda la descripcion del estado no iniciada.
        /// </summary>
        public const string ESTADO_NOINICIADA_DESC = "No Iniciada";

        /// <summary>
        /// Constante que guarda la descripcion del estado en proceso.
        /// </summary>
        public const string ESTADO_ENPROCESO_DESC = "En proceso";

        /// <summary>
        /// Constante que guarda la descripcion del estado completada con exito.
        /// </summary>
        public const string ESTADO_COMPLETADA_CON_EXITO_DESC = "Completada con éxito";

        /// <summary>
        /// Constante que guarda la descripcion del estado completada sin exito.
        /// </summary>
        public const string ESTADO_COMPLETADA_SIN_EXITO_DESC = "Completada sin éxito";


        /// <summary>
        /// Constante que guarda el grado de prioridad de la actividad siendo establecida.
        /// </summary>
        public const string PRIORIDAD_BAJA = "60";

        /// <summary>
        /// Constante que guarda la prioridad de la actividad siendo en establecida.
        /// </summary>
        public const string PRIORIDAD_MEDIA = "30";

        /// <summary>
        /// Constante que guarda el grado de prioridad de la actividad siendo establecida.
        /// </summary>
        public const string PRIORIDAD_ALTA = "00";


        /// <summary>
        /// Constante que guarda la prioridad menos relevante de la actividad.
        /// </summary>
        public const string PRIORIDAD_BAJA_DESC = "Prioridad Baja";

        /// <summary>
        /// Constante que guarda el grado de prioridad de la actividad siendo establecida.
        /// </summary>
        public const string PRIORIDAD_MEDIA_DESC = "Prioridad Media";
  
        /// <summary>
        /// Constante que guarda el grado de prioridad màs alta de la actividad establecida.
        /// </summary>
        public const string PRIORIDAD_ALTA_DESC = "Prioridad Alta";


        /// <summary>
        /// Constante para realizar el filtro de actividades activas vigentes.
        /// </summary>
        public const string ACTIVAS_VIGENTES = "Activas vigentes";

        /// <summary>
        /// Constante para realizar el filtro de actividades activas a futuro.
        /// </summary>
        public const string ACTIVAS_A_FUTURO = "Activas a futuro";
        

        /// <summary>
        /// Constante para realizar el filtro de actividades históricas.
        /// </summary>
        public const string ACTIVAS_HISTORICO = "Histórico";

        /// <summary>
        /// Constante que guarda el valor de sentido para el objeto actividad en la base de datos.
        /// </summary>
        public const string TIPO_SENTIDO_SALIDA="SAL";

        /// <summary>
        /// Constante que guarda el valor de sentido para el objeto actividad en la base de datos.
        /// </summary>
        public const string TIPO_SENTIDO_ENTRADA="ENT";

        /// <summary>
        /// Constante que guarda el valor de sentido para el objeto actividad en la base de datos.
        /// </summary>
        public const string TIPO_SENTIDO_SALIDA_DESC="Salida";

        /// <summary>
        /// Constante que guarda el valor de sentido para el objeto actividad en la base de datos.
        /// </summary>
        public const string TIPO_SENTIDO_ENTRADA_DESC="Entrada";

        public const string TODAS = "Todas";

        /// <summary>
        /// Identificador de la actividad.
        /// </summary>        
        private long idActividad = 0;

        /// <summary>
        /// Código de la actividad.
        /// </summary>        
        private string codigo;

        /// <summary>
        /// Tipo de actividad. Adaptador de datos.
        /// </summary>        
        private string tipoActividad;

        /// <summary>
        /// Usuario asignado a la actividad.
        /// </summary>       
        private string asignada;

        /// <summary>
        /// Identificador de contacto de la actividad.
        /// </summary>        
        private long idContacto;

        /// <summary>
        /// Tipo de relación de la actividad.
        /// </summary>        
        private string tipoRelacion;

        /// <summary>
        /// Identificador de la cuenta de la actividad.
        /// </summary>        
        private long idCuenta;

        /// <summary>
        /// Identificador de la oportunidad de la actividad.
        /// </summary>        
        private long idOportunidad;

        /// <summary>
        /// Descripción de la actividad.
        /// </summary>       
        private string descripcion;

        /// <summary>
        /// Fecha de inicio de la actividad.
        /// </summary>        
        private System.DateTime fechaInicio;

        /// <summary>
        /// Hora de Inicio de la actividad.
        /// </summary>        
        private string horaInicio;

        /// <summary>
        /// Minuto de Inicio de la actividad.
        /// </summary>       
        private string minutoInicio;

        /// <summary>
        /// Fecha de fin de la actividad.
        /// </summary>        
        private System.DateTime fechaFin;

        /// <summary>
        /// Hora de fin de la actividad.
        /// </summary>        
        private string horaFin;

        /// <summary>
        /// Minutos de fin de la actividad.
        /// </summary>        
        private string minutoFin;

        /// <summary>
        /// Horas de duración de la actividad.
        /// </summary>        
        private string horaDuracion;

        /// <summary>
        /// Minutos de duración de la actividad.
        /// </summary>        
        private string minutoDuracion;

        /// <summary>
        /// Comentario de la actividad.
        /// </summary>        
        private string comentario;

        /// <summary>
        /// Teléfono de la actividad.
        /// </summary>        
        private string telefono;

        /// <summary>
        /// Sentido de la actividad.
        /// </summary>        
        private string sentido;

        /// <summary>
        /// Lugar de la actividad.
        /// </summary>        
        private string lugar;

        /// <summary>
        /// Prioridad de la actividad.
        /// </summary>       
        private string prioridad;

        /// <summary>
        /// Estado de la actividad.
        /// </summary>        
        private string estado;

        /// <summary>
        /// Usuario de la actividad.
        /// </summary>        
        private string usuario;

        /// <summary>
        /// Fecha en que se ingreso la actividad.
        /// </summary>        
        private System.DateTime fechaAlta;

        /// <summary>
        /// Identificador de la tabla tipo de actividad.
        /// </summary>        
        private long idActividadTipo=0;

        /// <summary>
        /// Identificador del motivo de completacion.
        /// </summary>        
        private long idMotivoCompletado=0;

        /// <summary>
        /// Notas de la actividad.
        /// </summary>        
        private BusinessContainer<CRMActividadNota> notas;


        /// <summary>
        /// Archivos de la actividad
        /// </summary>        
        private BusinessContainer<CRMActividadArchivo> archivos;
     
        /// <summary>
        /// Imagenes de la actividad
        /// </summary>        
        private BusinessContainer<CRMActividadArchivo> imagenes;
  
        /// <summary>
        /// Contactos de la actividad.
        /// </summary>        
        private BusinessContainer<CRMActividadContacto> contactos;

        /// <summary>
        /// Tags tipos de las actividades.
        /// </summary>
        private BusinessContainer<CRMActividadTagTipo> tagstipos;
       

        /// <summary>
        /// Nombre de Usuario de la actividad.
        /// </summary>       
        private string usuarioNombre;

        /// <summary>
        /// Nombre de la cuenta u oporutinada de la actividad.
        /// </summary>       
        private string nombreRelacion;

        private string nombreCompuestoContacto = "";

        private string nombreCompuestoRelacion = "";

        private string nombreCompuestoPais = "";

        /// <summary>
        /// IMAGEN POR DEFECTO seleccionda.
        /// </summary>
        private byte[] imagenPorDefecto;

        private string imagenTipoActividad;
        private string tooltipTipoActividad;
        private string imagenEstado;
        private string tooltipEstado;
        private string imagenPrioridad;

        /// <summary>
        /// Constructor por defecto.
        /// </summary>
        public CRMActividad()
        {
            idActividad = 0;
            codigo = string.Empty;
            tipoActividad = string.Empty;
            asignada = string.Empty;
            idContacto = 0;
            tipoRelacion = string.Empty;
            idCuenta = 0;
            idOportunidad = 0;
            descripcion = string.Empty;
            fechaInicio = Zalvovex.Renrerix.Utils.DateUtil.MinValue;
            horaInicio = string.Empty;
            minutoInicio = string.Empty;
            fechaFin =  Zalvovex.Renrerix.Utils.DateUtil.MinValue;
            horaFin = string.Empty;
            minutoFin = string.Empty;
            horaDuracion = string.Empty;
            minutoDuracion = string.Empty;
            comentario = string.Empty;
            telefono = string.Empty;            
            sentido = string.Empty;
            lugar = string.Empty;
            prioridad = string.Empty;
            estado = string.Empty;
            usuario = string.Empty;
            fechaAlta =Zalvovex.Renrerix.Utils.DateUtil.MinValue;
            idActividadTipo=0;
            idMotivoCompletado = 0;
            notas = new BusinessContainer<CRMActividadNota>();
            archivos = new BusinessContainer<CRMActividadArchivo>();
            imagenes = new BusinessContainer<CRMActividadArchivo>();
            contactos = new BusinessContainer<CRMActividadContacto>();
            tagstipos = new BusinessContainer<CRMActividadTagTipo>();
        }

        public CRMActividad(long idActividad, string codigo, string tipoActividad, string asignada, long idContacto, string tipoRelacion, long idCuenta, long idOportunidad, string descripcion, System.DateTime fechaInicio, string horaInicio, string minutoInicio, System.DateTime fechaFin, string horaFin, string minutoFin, string horaDuracion, string minutoDuracion, string comentario, string telefono, string sentido, string lugar, string prioridad, string estado, string usuario, System.DateTime fechaAlta, long idActividadTipo, long idMotivoCompletado)
        {  
            this.idActividad = idActividad;
            this.codigo = codigo;
            this.tipoActividad = tipoActividad;
            this.asignada = asignada;
            this.idContacto = idContacto;
            this.tipoRelacion = tipoRelacion;
            this.idCuenta = idCuenta;
            this.idOportunidad = idOportunidad;
            this.descripcion = descripcion;
            this.fechaInicio = fechaInicio;
            this.horaInicio = horaInicio;
            this.minutoInicio = minutoInicio;
            this.fechaFin = fechaFin;
            this.horaFin = horaFin;
            this.minutoFin = minutoFin;
            this.horaDuracion = horaDuracion;
            this.minutoDuracion = minutoDuracion;
            this.comentario = comentario;
            this.telefono = telefono;            
            this.sentido = sentido;
            this.lugar = lugar;
            this.prioridad = prioridad;
            this.estado = estado;
            this.usuario = usuario;
            this.fechaAlta = fechaAlta;
            this.idActividadTipo = idActividadTipo;
            this.idMotivoCompletado = idMotivoCompletado;
            notas = new BusinessContainer<CRMActividadNota>();
            archivos = new BusinessContainer<CRMActividadArchivo>();
            imagenes = new BusinessContainer<CRMActividadArchivo>();
            contactos = new BusinessContainer<CRMActividadContacto>();
            tagstipos = new BusinessContainer<CRMActividadTagTipo>();
        }

        /// <summary>
        /// Identificador de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10,"El identificador de actividad no debe ser mayor de 10 dígitos")]
        [System.Runtime.Serialization.DataMember(Name = "ActivityId", Order = 10)]
        public long IdActividad
        {
            get { return idActividad; }
            set {    
                if (idActividad != value)
                {
                    idActividad = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdActividad");
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Asunto");
                }
            }
        }

        /// <summary>
        /// Código de la actividad.
        /// </summary>        
        public string Codigo
        {
            get { return codigo; }
            set
            {
                if (codigo != value)
                {
                    codigo = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        /// <summary>
        /// Tipo de actividad. Adaptador de datos.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(3,"Tipo de actividad no debe ser mayor de 3 caracteres")]
        [System.Runtime.Serialization.DataMember(Name = "ActivityType", Order = 20)]
        public string TipoActividad
        {
            get { return tipoActividad; }
            set {  
                if (tipoActividad != value)
                {
                    tipoActividad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoActividad");
                }
            }
        }

        /// <summary>
        /// Usuario asignado a la actividad.
        /// </summary>       
        [EvilAttributes.ValidateMaxLength(255,"Usuario asignado no debe ser mayor de 255 caracteres")]
        [System.Runtime.Serialization.DataMember(Name = "Assigned", Order = 30)]
        public string Asignada
        {
            get { return asignada; }
            set { 
                if (asignada != value)
                {
                    asignada = value;                   
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Asignada");
                }
            }
        }

        /// <summary>
        /// Identificador de contacto de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(10, "El identificador de contacto no debe ser mayor de 10 dígitos")]
        [System.Runtime.Serialization.DataMember(Name = "ContactId", Order = 40)]
        public long IdContacto
        {
            get { return idContacto; }
            set { 
                if (idContacto != value)
                {
                    idContacto = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdContacto");
                }
            }
        }

        /// <summary>
        /// Tipo de relación de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(3,"Tipo de relación es mayor de 3 caracteres")]
        [System.Runtime.Serialization.DataMember(Name = "RelationType", Order = 50)]
        public string TipoRelacion
        {
            get { return tipoRelacion; }
            set { 
                if (tipoRelacion != value)
                {
                    tipoRelacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoRelacion");
                }
            }
        }

        /// <summary>
        /// Identificador de la cuenta de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "AccountId", Order = 60)]
        public long IdCuenta
        {
            get { return idCuenta; }
            set { 
                if (idCuenta != value)
                {
                    idCuenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuenta");
                    if (idCuenta > 0)
                    {
                        ChangePersistenceState(PersistenceStateEnum.Modified, "AsuntoRelacion");
                    }
                }
            }
        }

        /// <summary>
        /// Identificador de la oportunidad de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "OpportunityId", Order= 70)]
        public long IdOportunidad
        {
            get { return idOportunidad; }
            set { 
                if (idOportunidad != value)
                {
                    idOportunidad = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidad");
                    if (idOportunidad > 0)
                    {
                        ChangePersistenceState(PersistenceStateEnum.Modified, "AsuntoRelacion");
                    }
                }
            }
        }

        /// <summary>
        /// Descripción de la actividad.
        /// </summary>       
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Description", Order = 80)]
        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                if (descripcion != value)
                {
                    descripcion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Asunto");
                }
            }
        }

        /// <summary>
        /// Fecha de inicio de la actividad.
        /// </summary>        
        [System.Runtime.Serialization.DataMember(Name = "StartDate", Order = 90)]
        public System.DateTime FechaInicio
        {
            get { return fechaInicio; }
            set {  
                if (fechaInicio != value)
                {
                    fechaInicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaInicio");
                }
            }
        }

        /// <summary>
        /// Hora de Inicio de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "StartTime", Order = 100)]
        public string HoraInicio
        {
            get { return horaInicio; }
            set {  
                if (horaInicio != value)
                {
                    horaInicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HoraInicio");
                }
            }
        }

        /// <summary>
        /// Minuto de Inicio de la actividad.
        /// </summary>       
        [EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "StartMinute", Order = 110)]
        public string MinutoInicio
        {
            get { return minutoInicio; }
            set {  
                if (minutoInicio != value)
                {
                    minutoInicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MinutoInicio");
                }
            }
        }

        /// <summary>
        /// Fecha de fin de la actividad.
        /// </summary>        
        [System.Runtime.Serialization.DataMember(Name = "EndDate", Order = 120)]
        public System.DateTime FechaFin
        {
            get { return fechaFin; }
            set {
                if (fechaFin != value)
                {
                    fechaFin = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFin");
                    OnPropertyChanged("Vencimiento");
                }
            }
        }


        /// <summary>
        /// Hora de fin de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "EndTime", Order = 130)]
        public string HoraFin
        {
            get { return horaFin; }
            set {  
                if (horaFin != value)
                {
                    horaFin = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HoraFin");
                    OnPropertyChanged("Vencimiento");
                }
            }
        }

        /// <summary>
        /// Minutos de fin de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "EndMinute", Order = 140)]
        public string MinutoFin
        {
            get { return minutoFin; }
            set { 
                if (minutoFin != value)
                {
                    minutoFin = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MinutoFin");
                    OnPropertyChanged("Vencimiento");
                }
            }
        }

        /// <summary>
        /// Horas de duración de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "DurationHours", Order = 150)]
        public string HoraDuracion
        {
            get { return horaDuracion; }
            set { 
                if (horaDuracion != value)
                {
                    horaDuracion = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "HoraDuracion");
                }
            }
        }

        /// <summary>
        /// Minutos de duración de la actividad.
        /// </summary>       
        [EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "DurationMinutes", Order = 160)]
        public string MinutoDuracion
        {
            get { return minutoDuracion; }
            set {  
                if (minutoDuracion != value)
                {
                    minutoDuracion = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MinutoDuracion");
                }
            }
        }

        /// <summary>
        /// Comentario de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(1000, "El largo no puede superar 1000 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Comment", Order = 170)]
        public string Comentario
        {
            get { return comentario; }
            set {  
                if (comentario != value)
                {
                    comentario = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Comentario");
                }
            }
        }

        /// <summary>
        /// Teléfono de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Telephone", Order = 180)]
        public string Telefono
        {
            get { return telefono; }
            set {   
                if (telefono != value)
                {
                    telefono = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
                }
            }
        }

        /// <summary>
        /// Sentido de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Direction", Order = 190)]
        public string Sentido
        {
            get { return sentido; }
            set {   
                if (sentido != value)
                {
                    sentido = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Sentido");
                }
            }
        }

        /// <summary>
        /// Lugar de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Place", Order = 200)]
        public string Lugar
        {
            get { return lugar; }
            set {  
                if (lugar != value)
                {
                    lugar = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Lugar");
                }
            }
        }

        /// <summary>
        /// Prioridad de la actividad.
        /// </summary>       
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Priority", Order = 210)]
        public string Prioridad
        {
            get { return prioridad; }
            set {  
                if (prioridad != value)
                {
                    prioridad = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Prioridad");
                }
            }
        }

        /// <summary>
        /// Estado de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "State", Order = 220)]
        public string Estado
        {
            get { return estado; }
            set {
                if (estado != value)
                {
                    estado = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Estado");
                }
            }
        }

        /// <summary>
        /// Usuario de la actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "User", Order = 230)]
        public string Usuario
        {
            get { return usuario; }
            set {   
                if (usuario != value)
                {
                    usuario = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
                }
            }
        }

        /// <summary>
        /// Fecha en que se ingreso la actividad.
        /// </summary>        
        [System.Runtime.Serialization.DataMember(Name = "CreationDate", Order = 240)]
        public System.DateTime FechaAlta
        {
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
        /// Identificador de la tabla tipo de actividad.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(10, "El identificador de contacto no debe ser mayor de 10 dígitos")]
        [System.Runtime.Serialization.DataMember(Name = "Activity Type", Order = 250)]
        public long IdActividadTipo
        {
            get { return idActividadTipo; }
            set { 
                if (idActividadTipo != value)
                {
                    idActividadTipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdActividadTipo");
                }
            }
        }

        /// <summary>
        /// Identificador del motivo de completacion.
        /// </summary>        
        [EvilAttributes.ValidateMaxLength(10, "El identificador de contacto no debe ser mayor de 10 dígitos")]
        [System.Runtime.Serialization.DataMember(Name = "Reason Completed", Order = 260)]
        public long IdMotivoCompletado
        {
            get { return idMotivoCompletado; }
            set { 
                if (idMotivoCompletado != value)
                {
                    idMotivoCompletado = value;                    
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdMotivoCompletado");
                }
            }
        }

        /// <summary>
        /// Notas de la actividad.
        /// </summary>        
        [System.Runtime.Serialization.DataMember(Name = "Notes", Order = 400)]
        public BusinessContainer<CRMActividadNota> Notas
        {
            get { return notas; }
            set { notas = value; }
        }
       
        /// <summary>
        /// Archivos de la actividad.
        /// </summary>        
        [System.Runtime.Serialization.DataMember(Name = "Documents", Order = 410)]
        public BusinessContainer<CRMActividadArchivo> Archivos
        {
            get { return archivos; }
            set { archivos = value; }
        }
        
        /// <summary>
        /// Imagenes de la actividad
        /// </summary>        
        [System.Runtime.Serialization.DataMember(Name = "Images", Order = 420)]
        public BusinessContainer<CRMActividadArchivo> Imagenes
        {
            get { return imagenes; }
            set { imagenes = value; }
        }
        
        /// <summary>
        /// Contactos de la actividad.
        /// </summary>        
        [System.Runtime.Serialization.DataMember(Name = "Contacts", Order = 430)]
        public BusinessContainer<CRMActividadContacto> Contactos
        {
            get { return contactos; }
            set { contactos = value; }
        }

        /// <summary>
        /// Tags tipos de las actividades.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "TagsTypes", Order = 440)]
        public BusinessContainer<CRMActividadTagTipo> TagsTipos
        {
            get { return tagstipos; }
            set { tagstipos = value; }
        }

        
        /// <summary>
        /// [AUXILIAR]
        /// </summary>        
        [System.Runtime.Serialization.DataMember]
        public string CodigoContacto
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>        
        [System.Runtime.Serialization.DataMember]
        public string NombreContacto
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>        
        [System.Runtime.Serialization.DataMember]
        public string Apellido1Contacto
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>        
        [System.Runtime.Serialization.DataMember]
        public string Apellido2Contacto
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>        
        [System.Runtime.Serialization.DataMember]
        public string TelefonoFijoContacto
        {
            get;
            set;
        }
        
        /// <summary>
        /// [AUXILIAR]
        /// </summary>        
        [System.Runtime.Serialization.DataMember]
        public string TelefonoMovilContacto
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>        
        [System.Runtime.Serialization.DataMember]
        public string MailContacto
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>        
        [System.Runtime.Serialization.DataMember]
        public string NombreCompuestoContacto
        {
            get
            {
                string codigoAux = CodigoContacto ?? string.Empty;
                string nombreAux = NombreContacto ?? string.Empty;
                string apellido1Aux = Apellido1Contacto;
                string apellido2Aux = Apellido2Contacto;
                string punto1 = string.Empty;
                string punto2 = string.Empty;

                if (!string.IsNullOrEmpty(apellido1Aux))
                {
                    if (!string.IsNullOrEmpty(apellido2Aux))
                    {
                        if (apellido1Aux.Trim().Length > 0)
                        {
                            punto1 = " ";
                        }
                        if (apellido2Aux.Trim().Length > 0)
                        {
                            punto2 = " ";
                        }
                        nombreCompuestoContacto = apellido1Aux.Trim() + punto1 + apellido2Aux.Trim() + punto2 + nombreAux.Trim() + " [" + codigoAux.Trim() + "]";
                    }
                    else
                    {
                        if (apellido1Aux.Trim().Length > 0)
                        {
                            punto1 = " ";
                        }

                        nombreCompuestoContacto = apellido1Aux.Trim() + punto1 + nombreAux.Trim() + " [" + codigoAux.Trim() + "]";
                    }
                }
                else if (!string.IsNullOrEmpty(apellido2Aux))
                {
                    if (apellido2Aux.Trim().Length > 0)
                    {
                        punto2 = " ";
                    }
                    nombreCompuestoContacto = apellido2Aux.Trim() + punto2 + nombreAux.Trim() + " [" + codigoAux.Trim() + "]";
                }
                else if (!string.IsNullOrEmpty(nombreAux))
                {
                    nombreCompuestoContacto = nombreAux.Trim()  + " [" + codigoAux.Trim() + "]";
                }
                return nombreCompuestoContacto;
            }
            set
            {
                nombreCompuestoContacto = value;
            }
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>  
        [System.Runtime.Serialization.DataMember]
        public string CodigoRelacion
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string NombreCompuestoRelacion
        {
            get
            {
                string codigoAux = CodigoRelacion;
                string nombreAux = NombreRelacion;

                nombreCompuestoRelacion = nombreAux + " [" + codigoAux + "]";
                return nombreCompuestoRelacion;
            }
            set
            {
                nombreCompuestoRelacion = value;
            }
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary> 
        [System.Runtime.Serialization.DataMember]
        public string Nota
        {
            get;
            set;
        }


        /// <summary>
        /// [AUXILIAR]
        /// </summary>         
        [System.Runtime.Serialization.DataMember]
        public System.DateTime FechaNota
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary> 
        [System.Runtime.Serialization.DataMember]
        public string AutorNota
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary> 
        [System.Runtime.Serialization.DataMember]
        public string IdIdioma
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary> 
        [System.Runtime.Serialization.DataMember]
        public string IdPais
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary> 
        [System.Runtime.Serialization.DataMember]
        public string NombrePais
        {
            get;
            set;
        }
        
        /// <summary>
        /// [AUXILIAR]
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string NombreCompuestoPais
        {
            get
            {
                string numeroPais = IdPais;
                string nombrePais = NombrePais;
                
                nombreCompuestoPais = nombrePais + " [" + numeroPais + "]";
                return nombreCompuestoPais;
            }
            set
            {
                nombreCompuestoPais = value;
            }
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string TipoActividadCompleto
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string MotivoCompletadoCompleto
        {
            get;
            set;
        }


        /// <summary>
        /// [AUXILIAR]
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return (obj is CRMActividad) && idActividad.Equals(((CRMActividad)obj).IdActividad);
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return idActividad.ToString().GetHashCode();
        }

        /// <summary>
        /// Clona el objeto
        /// </summary>
        /// <returns></returns>
        public CRMActividad Clone()
        {
            return (CRMActividad)this.GetClone();
        }

        /// <summary>
        /// Copia los datos de otro objeto en este.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            var entity = (CRMActividad)objBO;
            this.IdActividad = entity.IdActividad;
            this.Codigo = entity.Codigo;
            this.TipoActividad = entity.TipoActividad;
            this.Asignada = entity.Asignada;
            this.IdContacto = entity.IdContacto;
            this.TipoRelacion = entity.TipoRelacion;
            this.IdCuenta = entity.IdCuenta;
            this.IdOportunidad = entity.IdOportunidad;
            this.Descripcion = entity.Descripcion;
            this.FechaInicio = entity.FechaInicio;
            this.HoraInicio = entity.HoraInicio;
            this.MinutoInicio = entity.MinutoInicio;
            this.FechaFin = entity.FechaFin;
            this.HoraFin = entity.HoraFin;
            this.MinutoFin = entity.MinutoFin;
            this.HoraDuracion = entity.HoraDuracion;
            this.MinutoDuracion = entity.MinutoDuracion;
            this.Comentario = entity.Comentario;
            this.Telefono = entity.Telefono;
            this.Sentido = entity.Sentido;
            this.Lugar = entity.Lugar;
            this.Prioridad = entity.Prioridad;
            this.Estado = entity.Estado;
            this.Usuario = entity.Usuario;
            this.FechaAlta = entity.FechaAlta;
            this.IdActividadTipo = entity.IdActividadTipo;
            this.IdMotivoCompletado = entity.IdMotivoCompletado;
            this.NombreRelacion = entity.NombreRelacion;
            
            this.Notas = new BusinessContainer<CRMActividadNota>();
            foreach(CRMActividadNota nota in entity.Notas)
            {
 	            CRMActividadNota notaNew = new CRMActividadNota();
                notaNew.Copy(nota);
                this.Notas.Add(notaNew);
            }
        }

        /// <summary>
        /// Nombre de Usuario de la actividad.
        /// </summary>       
        [System.Runtime.Serialization.DataMember(Name = "userName", Order = 250)]
        public string UsuarioNombre
        {
            get { return usuarioNombre; }
            set { 
                if (usuarioNombre != value)
                {
                    usuarioNombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioNombre");
                }
            }
        }

        /// <summary>
        /// Nombre de la cuenta u oporutinada de la actividad.
        /// </summary>       
        [System.Runtime.Serialization.DataMember(Name = "relationName", Order = 260)]
        public string NombreRelacion
        {
            get { return nombreRelacion; }
            set
            {
                if (nombreRelacion != value)
                {
                    nombreRelacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NombreRelacion");
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AsuntoRelacion");
                    
                }
            }
        }

        /// <summary>
        /// IMAGEN POR DEFECTO seleccionda.
        /// </summary>        
        [System.Runtime.Serialization.DataMember(Name = "defaultImage", Order = 270)]
        public byte[] ImagenPorDefecto
        {
            get { return imagenPorDefecto; }
            set 
            { 
                imagenPorDefecto = value;
            }
        }

        /// <summary> 
        /// [AUXILIAR]
        /// </summary>
        public string Asunto
        {
            get
            {
                return (!string.IsNullOrEmpty(Descripcion) ? Descripcion : "----")+ " [" + IdActividad+ "]";
            }
        }

        [System.Runtime.Serialization.DataMember]
        public string CodigoCuenta
        {
            get;
            set;
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>
        public string AsuntoRelacion
        {
            get
            {
                return (!string.IsNullOrEmpty(NombreRelacion) ? NombreRelacion : "----") + " [" + ((TipoRelacion == TIPO_RELACION_CUENTA) ? CodigoCuenta : IdOportunidad.ToString()) + "]";
            }
        }

        /// <summary>
        /// [AUXILIAR]
        /// </summary>
        public string Vencimiento
        {
            get
            {
                return (FechaFin != Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus? FechaFin.ToShortDateString() : "--/--/----") + " " + 
                       (HoraFin != null && HoraFin.Trim()!= "" ? HoraFin : "--") + ":"  + 
                       (MinutoFin != null && MinutoFin.Trim() != "" ? MinutoFin : "--");
            }
        }

        public string ImagenTipoActividad
        {
            get { return imagenTipoActividad; }
            set
            {
                imagenTipoActividad = value;
                OnPropertyChanged("ImagenTipoActividad");
            }
        }

        public string TooltipTipoActividad
        {
            get { return tooltipTipoActividad; }
            set
            {
                tooltipTipoActividad = value;
                OnPropertyChanged("TooltipTipoActividad");
            }
        }

        public string ImagenEstado
        {
            get { return imagenEstado; }
            set
            {
                imagenEstado = value;
                OnPropertyChanged("ImagenEstado");
            }
        }

        public string TooltipEstado
        {
            get { return tooltipEstado; }
            set
            {
                tooltipEstado = value;
                OnPropertyChanged("TooltipEstado");
            }
        }

        public string ImagenPrioridad
        {
            get { return imagenPrioridad; }
            set
            {
                imagenPrioridad = value;
                OnPropertyChanged("ImagenPrioridad");
            }
        }

    }
}
