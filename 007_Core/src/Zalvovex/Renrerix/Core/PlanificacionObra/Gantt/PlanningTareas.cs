/*
 * Holds one task of a Gantt plan as a serializable business object. ObrCod, TPreCod, IdVersion and
 * IdTarea together identify the task, and the other fields carry its scheduling data. Every scalar
 * setter writes only when the value differs, sets IsKeyChanged for the four key fields, and
 * reports the change through ChangePersistenceState. The constructors write fields directly, so
 * building an object reports nothing. Hijos nests tasks of the same type into a tree, while
 * Recursos and Predecesoras attach related items. These three lists are plain get/set with no
 * change tracking. Equals and GetHashCode look only at the key, and Copy moves the scalar data
 * through the setters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.PlanificacionObra.Gantt
{
    /// <summary>
    /// The serialized contract name is "PlanningTasks" in namespace "Core", not the class name.
    /// Renaming the class leaves the wire format unchanged, but editing these two values changes
    /// what serialized data must match.
    /// </summary>
    [DataContractAttribute(Name = "PlanningTasks", Namespace = "Core")]
    public class PlanningTareas : BusinessObject
    {
        /// <summary>
        /// Three-character codes that fit the 3-character limit declared on TipoTarea; nothing in
        /// this class assigns or checks them.
        /// </summary>
        public const string TIPO_TAREA_PROYECTO = "PRO";
        public const string TIPO_TAREA_CAPITULO = "CAP";
        public const string TIPO_TAREA_UNIDAD = "UOB";

        /// <summary>
        /// Three-character codes that fit the 3-character limit declared on DuracionTipo; this
        /// class only declares them.
        /// </summary>
        public const string TIPO_UNIDAD_HORA = "HOR";
        public const string TIPO_UNIDAD_DIA = "DIA";
        public const string TIPO_UNIDAD_SEMANA = "SEM";
        public const string TIPO_UNIDAD_MES = "MES";

        #region Constructors
        /// <summary>
        /// Assigns fields directly rather than through the properties, so a fresh object does not
        /// call ChangePersistenceState and does not set IsKeyChanged. Keys start as empty strings
        /// and zeros, which the required and not-blank validators on ObrCod and TPreCod are
        /// declared to reject until real values are set.
        /// </summary>
        public PlanningTareas()
        {
            obrCod = string.Empty;

            tPreCod = string.Empty;

            idVersion = 0;

            idTarea = 0;

            modoManual = false;

            tipoTarea = string.Empty;

            capCod = string.Empty;

            parDesCon = 0;

            parDesCod = string.Empty;

            parDesCodH = string.Empty;

            idCalendario = 0;

            codigoEdt = string.Empty;

            unidades = 0;

            // The three dates start at DateUtil.NullValueGenexus rather than default(DateTime);
            // PlanningTareasDivision starts its dates at DateUtil.MinValue instead.
            fechaInicio = DateUtil.NullValueGenexus;

            fechaFin = DateUtil.NullValueGenexus;

            fechaLimite = DateUtil.NullValueGenexus;

            duracion = 0;

            duracionTipo = string.Empty;

            estimada = false;

            prioridad = 0;

            activa = false;

            hito = false;

            completado = 0;

            // The three lists are created here so they are never null right after construction,
            // and callers can add to them without a check.
            hijos = new List<PlanningTareas>();

            recursos = new List<GanttTree>();

            predecesoras = new List<PlanningTareasPredecesoras>();
        }

        /// <summary>
        /// Stores every argument as given, with no null or length checks and no change reporting.
        /// NombreTarea, CompletadoAux and FechaInicioAux are not parameters, so they stay at null,
        /// 0 and default(DateTime). Equals and GetHashCode call methods on obrCod and tPreCod, so
        /// both should be non-null.
        /// </summary>
        public PlanningTareas(string obrCod, string tPreCod, Int64 idVersion, Int64 idTarea, bool modoManual, string tipoTarea, string capCod, Int64 parDesCon, string parDesCod, string parDesCodH, Int64 idCalendario, string codigoEdt, decimal unidades, DateTime fechaInicio, DateTime fechaFin, DateTime fechaLimite, decimal duracion, string duracionTipo, bool estimada, Int64 prioridad, bool activa, bool hito, decimal completado)
        {
            this.obrCod = obrCod;

            this.tPreCod = tPreCod;

            this.idVersion = idVersion;

            this.idTarea = idTarea;

            this.modoManual = modoManual;

            this.tipoTarea = tipoTarea;

            this.capCod = capCod;

            this.parDesCon = parDesCon;

            this.parDesCod = parDesCod;

            this.parDesCodH = parDesCodH;

            this.idCalendario = idCalendario;

            this.codigoEdt = codigoEdt;

            this.unidades = unidades;

            this.fechaInicio = fechaInicio;

            this.fechaFin = fechaFin;

            this.fechaLimite = fechaLimite;

            this.duracion = duracion;

            this.duracionTipo = duracionTipo;

            this.estimada = estimada;

            this.prioridad = prioridad;

            this.activa = activa;

            this.hito = hito;

            this.completado = completado;

            hijos = new List<PlanningTareas>();

            recursos = new List<GanttTree>();

            predecesoras = new List<PlanningTareasPredecesoras>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// First of the four key fields; a change here sets IsKeyChanged, unlike the non-key
        /// properties further down. The attributes declare it required, non-blank and at most 5
        /// characters, and take effect only where validation is run on them.
        /// </summary>
        private string obrCod;
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string ObrCod
        {
            get { return obrCod; }
            set
            {
                // String != compares contents ordinally, so assigning an equal string is a no-op
                // and does not mark the object modified.
                if (this.obrCod != value)
                {
                    this.obrCod = value;
                    // Set to true on a key change and never reset in this class, so it records
                    // that some key part changed since it was last cleared.
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
                }
            }
        }

        /// <summary>
        /// Second key part, at most 10 characters, with the same required and not-blank validators
        /// and key-change handling as ObrCod.
        /// </summary>
        private string tPreCod;
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember]
        public string TPreCod
        {
            get { return tPreCod; }
            set
            {
                if (this.tPreCod != value)
                {
                    this.tPreCod = value;
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TPreCod");
                }
            }
        }

        /// <summary>
        /// Third key part. ValidateMaxLength(10) is applied to an Int64, so it limits the number of
        /// digits rather than characters.
        /// </summary>
        private Int64 idVersion;
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public Int64 IdVersion
        {
            get { return idVersion; }
            set
            {
                if (this.idVersion != value)
                {
                    this.idVersion = value;
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdVersion");
                }
            }
        }

        /// <summary>
        /// Fourth key part. Together with the other three, it decides Equals and GetHashCode.
        /// </summary>
        private Int64 idTarea;
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public Int64 IdTarea
        {
            get { return idTarea; }
            set
            {
                if (this.idTarea != value)
                {
                    this.idTarea = value;
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTarea");
                }
            }
        }

        /// <summary>
        /// First non-key field: its setter reports the change but leaves IsKeyChanged alone, as
        /// every later scalar setter does.
        /// </summary>
        private bool modoManual;
        [DataMember]
        public bool ModoManual
        {
            get { return modoManual; }
            set
            {
                if (this.modoManual != value)
                {
                    this.modoManual = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ModoManual");
                }
            }
        }

        /// <summary>
        /// Declared length limit of 3 characters, matching the TIPO_TAREA_ codes above.
        /// </summary>
        private string tipoTarea;
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [DataMember]
        public string TipoTarea
        {
            get { return tipoTarea; }
            set
            {
                if (this.tipoTarea != value)
                {
                    this.tipoTarea = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoTarea");
                }
            }
        }

        /// <summary>
        /// Up to 68 characters; like all non-key strings, it starts as an empty string in the
        /// default constructor.
        /// </summary>
        private string capCod;
        [ValidateMaxLength(68, "El largo no puede superar 68 caracteres.")]
        [DataMember]
        public string CapCod
        {
            get { return capCod; }
            set
            {
                if (this.capCod != value)
                {
                    this.capCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CapCod");
                }
            }
        }

        /// <summary>
        /// Int64 with a declared limit of 4 digits.
        /// </summary>
        private Int64 parDesCon;
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [DataMember]
        public Int64 ParDesCon
        {
            get { return parDesCon; }
            set
            {
                if (this.parDesCon != value)
                {
                    this.parDesCon = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesCon");
                }
            }
        }

        private string parDesCod;
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember]
        public string ParDesCod
        {
            get { return parDesCod; }
            set
            {
                if (this.parDesCod != value)
                {
                    this.parDesCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesCod");
                }
            }
        }

        private string parDesCodH;
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember]
        public string ParDesCodH
        {
            get { return parDesCodH; }
            set
            {
                if (this.parDesCodH != value)
                {
                    this.parDesCodH = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesCodH");
                }
            }
        }

        /// <summary>
        /// Id field, not part of the key, with a declared limit of 10 digits.
        /// </summary>
        private Int64 idCalendario;
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public Int64 IdCalendario
        {
            get { return idCalendario; }
            set
            {
                if (this.idCalendario != value)
                {
                    this.idCalendario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdCalendario");
                }
            }
        }

        private string codigoEdt;
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember]
        public string CodigoEdt
        {
            get { return codigoEdt; }
            set
            {
                if (this.codigoEdt != value)
                {
                    this.codigoEdt = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoEdt");
                }
            }
        }

        /// <summary>
        /// Decimal with a declared limit of 14 digits.
        /// </summary>
        private decimal unidades;
        [ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
        [DataMember]
        public decimal Unidades
        {
            get { return unidades; }
            set
            {
                if (this.unidades != value)
                {
                    this.unidades = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                }
            }
        }

        /// <summary>
        /// DateTime != compares ticks only and ignores Kind. Assigning the same instant with a
        /// different Kind is therefore treated as no change and is not stored.
        /// </summary>
        private DateTime fechaInicio;
        [DataMember]
        public DateTime FechaInicio
        {
            get { return fechaInicio; }
            set
            {
                if (this.fechaInicio != value)
                {
                    this.fechaInicio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaInicio");
                }
            }
        }

        private DateTime fechaFin;
        [DataMember]
        public DateTime FechaFin
        {
            get { return fechaFin; }
            set
            {
                if (this.fechaFin != value)
                {
                    this.fechaFin = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFin");
                }
            }
        }

        private DateTime fechaLimite;
        [DataMember]
        public DateTime FechaLimite
        {
            get { return fechaLimite; }
            set
            {
                if (this.fechaLimite != value)
                {
                    this.fechaLimite = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaLimite");
                }
            }
        }

        /// <summary>
        /// Decimal amount with a declared limit of 8 digits. DuracionTipo holds a separate
        /// 3-character code next to it.
        /// </summary>
        private decimal duracion;
        [ValidateMaxLength(8, "El largo no puede superar 8 dígitos.")]
        [DataMember]
        public decimal Duracion
        {
            get { return duracion; }
            set
            {
                if (this.duracion != value)
                {
                    this.duracion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Duracion");
                }
            }
        }

        private string duracionTipo;
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [DataMember]
        public string DuracionTipo
        {
            get { return duracionTipo; }
            set
            {
                if (this.duracionTipo != value)
                {
                    this.duracionTipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DuracionTipo");
                }
            }
        }

        private bool estimada;
        [DataMember]
        public bool Estimada
        {
            get { return estimada; }
            set
            {
                if (this.estimada != value)
                {
                    this.estimada = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Estimada");
                }
            }
        }

        /// <summary>
        /// Int64 with a declared limit of 3 digits.
        /// </summary>
        private Int64 prioridad;
        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember]
        public Int64 Prioridad
        {
            get { return prioridad; }
            set
            {
                if (this.prioridad != value)
                {
                    this.prioridad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Prioridad");
                }
            }
        }

        private bool activa;
        [DataMember]
        public bool Activa
        {
            get { return activa; }
            set
            {
                if (this.activa != value)
                {
                    this.activa = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Activa");
                }
            }
        }

        private bool hito;
        [DataMember]
        public bool Hito
        {
            get { return hito; }
            set
            {
                if (this.hito != value)
                {
                    this.hito = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Hito");
                }
            }
        }

        /// <summary>
        /// Decimal with a declared limit of 5 digits.
        /// </summary>
        private decimal completado;
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember]
        public decimal Completado
        {
            get { return completado; }
            set
            {
                if (this.completado != value)
                {
                    this.completado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Completado");
                }
            }
        }

        /// <summary>
        /// Neither constructor assigns this and Copy does not transfer it, so it keeps its own
        /// value unless set directly.
        /// </summary>
        private string nombreTarea;
        [DataMember]
        public string NombreTarea
        {
            get { return nombreTarea; }
            set
            {
                if (this.nombreTarea != value)
                {
                    this.nombreTarea = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NombreTarea");
                }
            }
        }

        /// <summary>
        /// Like NombreTarea, it is left out of both constructors and Copy. It starts at 0 and is
        /// tracked like any other non-key field.
        /// </summary>
        private decimal completadoAux;
        [DataMember]
        public decimal CompletadoAux
        {
            get { return completadoAux; }
            set
            {
                if (this.completadoAux != value)
                {
                    this.completadoAux = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CompletadoAux");
                }
            }
        }

        /// <summary>
        /// Left out of both constructors and Copy, so it starts at default(DateTime), not at
        /// DateUtil.NullValueGenexus like the other dates.
        /// </summary>
        private DateTime fechaInicioAux;
        [DataMember]
        public DateTime FechaInicioAux
        {
            get { return fechaInicioAux; }
            set
            {
                if (this.fechaInicioAux != value)
                {
                    this.fechaInicioAux = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaInicioAux");
                }
            }
        }

        /// <summary>
        /// The setter replaces the list reference and can store null. Neither it nor adding items
        /// calls ChangePersistenceState, so changing the children does not mark this task modified.
        /// </summary>
        private List<PlanningTareas> hijos;
        [DataMember]
        public List<PlanningTareas> Hijos
        {
            get { return hijos; }
            set { hijos = value; }
        }

        /// <summary>
        /// Same plain get/set as Hijos, holding GanttTree items.
        /// </summary>
        private List<GanttTree> recursos;
        [DataMember]
        public List<GanttTree> Recursos
        {
            get { return recursos; }
            set { recursos = value; }
        }

        /// <summary>
        /// Same plain get/set as Hijos. Items are PlanningTareasPredecesoras, which carry this
        /// task's key fields plus IdTareaPredecesora.
        /// </summary>
        private List<PlanningTareasPredecesoras> predecesoras;
        [DataMember]
        public List<PlanningTareasPredecesoras> Predecesoras
        {
            get { return predecesoras; }
            set { predecesoras = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Two tasks are equal when all four key fields match, whatever their dates, flags or
        /// lists. String comparison is ordinal and case-sensitive, and null or any other type
        /// yields false through the is test.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is PlanningTareas) && (this.obrCod.Equals(((PlanningTareas)obj).ObrCod) && this.tPreCod.Equals(((PlanningTareas)obj).TPreCod) && this.idVersion.Equals(((PlanningTareas)obj).IdVersion) && this.idTarea.Equals(((PlanningTareas)obj).IdTarea));
        }

        /// <summary>
        /// Sums the hash codes of the key parts; the numeric parts are hashed through their text,
        /// so IdVersion 3 contributes "3".GetHashCode(). Equal keys give equal sums, which keeps it
        /// consistent with Equals. String hash codes are not guaranteed stable across processes, so
        /// the result should not be stored.
        /// </summary>
        public override int GetHashCode()
        {
            return this.obrCod.GetHashCode() + this.tPreCod.GetHashCode() + this.idVersion.ToString().GetHashCode() + this.idTarea.ToString().GetHashCode();
        }

        /// <summary>
        /// Typed wrapper that casts whatever the base GetClone returns to PlanningTareas.
        /// </summary>
        public PlanningTareas Clone()
        {
            return (PlanningTareas)this.GetClone();
        }

        /// <summary>
        /// Casting a BusinessObject of another type throws InvalidCastException. A null argument
        /// passes the cast and fails on the first property read.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            PlanningTareas obj = (PlanningTareas)objBO;

            // Assigns through the properties, so each differing value reports a change and key
            // fields set IsKeyChanged. Values that are already equal leave the state alone. Hijos,
            // Recursos, Predecesoras, NombreTarea, CompletadoAux and FechaInicioAux are not
            // copied.
            this.ObrCod = obj.ObrCod;
            this.TPreCod = obj.TPreCod;
            this.IdVersion = obj.IdVersion;
            this.IdTarea = obj.IdTarea;
            this.ModoManual = obj.ModoManual;
            this.TipoTarea = obj.TipoTarea;
            this.CapCod = obj.CapCod;
            this.ParDesCon = obj.ParDesCon;
            this.ParDesCod = obj.ParDesCod;
            this.ParDesCodH = obj.ParDesCodH;
            this.IdCalendario = obj.IdCalendario;
            this.CodigoEdt = obj.CodigoEdt;
            this.Unidades = obj.Unidades;
            this.FechaInicio = obj.FechaInicio;
            this.FechaFin = obj.FechaFin;
            this.FechaLimite = obj.FechaLimite;
            this.Duracion = obj.Duracion;
            this.DuracionTipo = obj.DuracionTipo;
            this.Estimada = obj.Estimada;
            this.Prioridad = obj.Prioridad;
            this.Activa = obj.Activa;
            this.Hito = obj.Hito;
            this.Completado = obj.Completado;
        }

        #endregion
    }
}
