/*
 * Holds one dated segment of a planning task, keyed by the task's ObrCod, TPreCod, IdVersion and
 * IdTarea plus IdTareaDiVision. The segment carries its own start, end, duration, duration code
 * and a one-character Estimada string. Setters store only differing values, set IsKeyChanged for
 * the five key fields, and report each change through ChangePersistenceState, while the
 * constructors bypass them. Equals and GetHashCode use the five key fields, and Copy moves all ten
 * fields through the setters.
 */
using System;
using System.Runtime.Serialization;

using EvilAttributes;

using Zalvovex.Renrerix.Utils; 

namespace Zalvovex.Renrerix.Core.PlanificacionObra.Gantt
{
    /// <summary>
    /// Serialized as "PlanningTasksDivision" in namespace "Core", independent of the class name.
    /// </summary>
    [DataContractAttribute(Name = "PlanningTasksDivision", Namespace = "Core")]
    public class PlanningTareasDivision : BusinessObject
    {
        #region Constructors
        /// <summary>
        /// Writes fields directly, so a new segment does not call ChangePersistenceState or set
        /// IsKeyChanged.
        /// </summary>
        public PlanningTareasDivision()
        {
            obrCod = string.Empty;

            tPreCod = string.Empty;

            idVersion = 0;

            idTarea = 0;

            idTareaDiVision = 0;

            // Dates start at DateUtil.MinValue, unlike PlanningTareas, which starts its dates at
            // DateUtil.NullValueGenexus.
            fechaInicio = DateUtil.MinValue;

            fechaFin =  DateUtil.MinValue;

            duracion = 0;

            duracionTipo = string.Empty;

            // Estimada is a string here, limited to 1 character, whereas PlanningTareas keeps a
            // bool under the same name.
            estimada = string.Empty;
        }

        /// <summary>
        /// Stores all ten arguments unchecked and without change reporting. ObrCod and TPreCod
        /// should be non-null, since Equals and GetHashCode call methods on them.
        /// </summary>
        public PlanningTareasDivision(string obrCod, string tPreCod, Int64 idVersion, Int64 idTarea, Int64 idTareaDiVision, DateTime fechaInicio, DateTime fechaFin, decimal duracion, string duracionTipo, string estimada)
        {
            this.obrCod = obrCod;

            this.tPreCod = tPreCod;

            this.idVersion = idVersion;

            this.idTarea = idTarea;

            this.idTareaDiVision = idTareaDiVision;

            this.fechaInicio = fechaInicio;

            this.fechaFin = fechaFin;

            this.duracion = duracion;

            this.duracionTipo = duracionTipo;

            this.estimada = estimada;
        }
        #endregion

        #region Properties
        /// <summary>
        /// First of five key parts; it shares the declared limits (required, not blank, at most 5
        /// characters) with PlanningTareas.ObrCod.
        /// </summary>
        private string obrCod;
        [DataMember]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string ObrCod
        {
            get { return obrCod; }
            set
            {
                // Ordinal string comparison, so reassigning equal text changes nothing and reports
                // nothing.
                if (this.obrCod != value)
                {
                    this.obrCod = value;
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
                }
            }
        }

        private string tPreCod;
        [DataMember]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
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

        private Int64 idVersion;
        [DataMember]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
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
        /// Identifies the owning task; with the three fields above, it matches the key of a
        /// PlanningTareas.
        /// </summary>
        private Int64 idTarea;
        [DataMember]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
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
        /// Fifth key part; it tells apart segments of the same task. Like the other key setters, a
        /// change sets IsKeyChanged.
        /// </summary>
        private Int64 idTareaDiVision;
        [DataMember]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
    	public Int64 IdTareaDiVision
    	{
    		get { return idTareaDiVision; }
    		set
            {
            	if (this.idTareaDiVision != value)
                {
            		this.idTareaDiVision = value;
                    this.IsKeyChanged = true;
            		ChangePersistenceState(PersistenceStateEnum.Modified, "IdTareaDiVision");
            	}
            }
    	}
        
        private DateTime fechaInicio;
        [DataMember]
        public DateTime FechaInicio
        {
            get { return fechaInicio; }
            set
            {
                // DateTime != compares ticks and ignores Kind, so the same instant with a
                // different Kind is not stored.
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

        /// <summary>
        /// Decimal with a declared limit of 8 digits; DuracionTipo holds a 3-character code
        /// alongside it.
        /// </summary>
        private decimal duracion;
        [DataMember]
        [ValidateMaxLength(8, "El largo no puede superar 8 dígitos.")]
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
        [DataMember]
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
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

        /// <summary>
        /// Declared as at most 1 character; it starts as an empty string in the default
        /// constructor.
        /// </summary>
        private string estimada;
        [DataMember]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string Estimada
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
        #endregion

        #region Methods
        /// <summary>
        /// Equal only when all five key fields match; null or another type gives false. Two
        /// segments of one task with different IdTareaDiVision are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is PlanningTareasDivision) && (this.obrCod.Equals(((PlanningTareasDivision)obj).ObrCod) && this.tPreCod.Equals(((PlanningTareasDivision)obj).TPreCod) && this.idVersion.Equals(((PlanningTareasDivision)obj).IdVersion) && this.idTarea.Equals(((PlanningTareasDivision)obj).IdTarea) && this.idTareaDiVision.Equals(((PlanningTareasDivision)obj).IdTareaDiVision));
        }

        /// <summary>
        /// Sums the hashes of the five key parts, hashing the numbers through their text, for
        /// example IdTareaDiVision 2 adds "2".GetHashCode(). Equal keys give equal results, as
        /// Equals requires.
        /// </summary>
        public override int GetHashCode()
        {
            return this.obrCod.GetHashCode() + this.tPreCod.GetHashCode() + this.idVersion.ToString().GetHashCode() + this.idTarea.ToString().GetHashCode() + this.idTareaDiVision.ToString().GetHashCode();
        }

        /// <summary>
        /// Casts the base GetClone result to PlanningTareasDivision.
        /// </summary>
        public PlanningTareasDivision Clone()
        {
            return (PlanningTareasDivision)this.GetClone();
        }

        /// <summary>
        /// A source of another BusinessObject type throws InvalidCastException.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            PlanningTareasDivision obj = (PlanningTareasDivision)objBO;

            // Goes through the setters, so only differing values report changes, and changed key
            // parts set IsKeyChanged.
            this.ObrCod = obj.ObrCod;
            this.TPreCod = obj.TPreCod;
            this.IdVersion = obj.IdVersion;
            this.IdTarea = obj.IdTarea;
            this.IdTareaDiVision = obj.IdTareaDiVision;
            this.FechaInicio = obj.FechaInicio;
            this.FechaFin = obj.FechaFin;
            this.Duracion = obj.Duracion;
            this.DuracionTipo = obj.DuracionTipo;
            this.Estimada = obj.Estimada;
        }

        #endregion
    }
}
