/*
 * Links a task (IdTarea) to one of its predecessor tasks (IdTareaPredecesora) within the same
 * ObrCod, TPreCod and IdVersion. The link carries a 3-character Tipo code, a Postergar amount and
 * a PostergarTipo code. Setters store only differing values, mark the five key fields through
 * IsKeyChanged, and report changes through ChangePersistenceState, while the constructors bypass
 * them. Equals and GetHashCode use the five key fields, and Copy transfers all eight fields
 * through the setters. PlanningTareas.Predecesoras holds lists of these objects.
 */
using System;
using System.Runtime.Serialization;

using EvilAttributes;

using Zalvovex.Renrerix.Utils; 

namespace Zalvovex.Renrerix.Core.PlanificacionObra.Gantt
{
    /// <summary>
    /// Serialized as "PlanningTasksPredecessors" in namespace "Core".
    /// </summary>
    [DataContractAttribute(Name = "PlanningTasksPredecessors", Namespace = "Core")]
    public class PlanningTareasPredecesoras : BusinessObject
    {
        /// <summary>
        /// Four three-character codes that fit the 3-character limit declared on Tipo; this class
        /// does not assign or check them.
        /// </summary>
        public const string TIPO_TAREA_FIN_FIN = "FAF";
        public const string TIPO_TAREA_FIN_COMIENZO = "FAC";
        public const string TIPO_TAREA_COMIENZO_FIN = "CAF";
        public const string TIPO_TAREA_COMIENZO_COMIENZO = "CAC";
        #region Constructors
        /// <summary>
        /// Fields are set directly with no change reporting. postergarTipo is not assigned here, so
        /// it starts as null while the other strings start empty.
        /// </summary>
        public PlanningTareasPredecesoras()
        {
            obrCod = string.Empty;

            tPreCod = string.Empty;

            idVersion = 0;

            idTarea = 0;

            idTareaPredecesora = 0;

            tipo = string.Empty;

            postergar = 0;
        }

        /// <summary>
        /// Stores all eight arguments as given; ObrCod and TPreCod should be non-null, since Equals
        /// and GetHashCode call methods on them.
        /// </summary>
        public PlanningTareasPredecesoras(string obrCod, string tPreCod, Int64 idVersion, Int64 idTarea, Int64 idTareaPredecesora, string tipo, decimal postergar, string postergarTipo)
        {
            this.obrCod = obrCod;

            this.tPreCod = tPreCod;

            this.idVersion = idVersion;

            this.idTarea = idTarea;

            this.idTareaPredecesora = idTareaPredecesora;

            this.tipo = tipo;

            this.postergar = postergar;

            this.postergarTipo = postergarTipo;    
        }
        #endregion

        #region Properties
        /// <summary>
        /// First of the five key parts, declared required, non-blank and at most 5 characters.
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
                if (this.obrCod != value)
                {
                    this.obrCod = value;
                    this.IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
                }
            }
        }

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
        /// Identifies the task that depends on the predecessor; with the three fields above it
        /// matches a PlanningTareas key.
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
        /// Fifth key part. Because it is in the key, one task can hold several predecessor links,
        /// but Equals treats two links to the same predecessor in the same version as one.
        /// </summary>
        private Int64 idTareaPredecesora;
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
    	public Int64 IdTareaPredecesora
    	{
    		get { return idTareaPredecesora; }
    		set
            {
            	if (this.idTareaPredecesora != value)
                {
            		this.idTareaPredecesora = value;
                    this.IsKeyChanged = true;
            		ChangePersistenceState(PersistenceStateEnum.Modified, "IdTareaPredecesora");
            	}
            }
    	}

        /// <summary>
        /// Declared at most 3 characters, matching the TIPO_TAREA_ codes above.
        /// </summary>
        private string tipo;
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [DataMember]
        public string Tipo
        {
            get { return tipo; }
            set
            {
                if (this.tipo != value)
                {
                    this.tipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DuracionTipo");
                }
            }
        }

        /// <summary>
        /// Decimal with a declared limit of 8 digits; PostergarTipo holds the 3-character code
        /// stored next to it.
        /// </summary>
        private decimal postergar;
        [ValidateMaxLength(8, "El largo no puede superar 8 dígitos.")]
        [DataMember]
        public decimal Postergar
        {
            get { return postergar; }
            set
            {
                if (this.postergar != value)
                {
                    this.postergar = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Postergar");
                }
            }
        }

        private string postergarTipo;
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [DataMember]
        public string PostergarTipo
        {
            get { return postergarTipo; }
            set
            {
                if (this.postergarTipo != value)
                {
                    this.postergarTipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PostergarTipo");
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Equal only when all five key fields match, so Tipo or Postergar differences do not
        /// matter; null or another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is PlanningTareasPredecesoras) && (this.obrCod.Equals(((PlanningTareasPredecesoras)obj).ObrCod) && this.tPreCod.Equals(((PlanningTareasPredecesoras)obj).TPreCod) && this.idVersion.Equals(((PlanningTareasPredecesoras)obj).IdVersion) && this.idTarea.Equals(((PlanningTareasPredecesoras)obj).IdTarea) && this.idTareaPredecesora.Equals(((PlanningTareasPredecesoras)obj).IdTareaPredecesora));
        }

        /// <summary>
        /// Sums the hashes of the key parts, hashing the numbers as text. For example, IdTarea 7
        /// with IdTareaPredecesora 4 adds "7".GetHashCode() and "4".GetHashCode(), so swapping
        /// those two values gives the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.obrCod.GetHashCode() + this.tPreCod.GetHashCode() + this.idVersion.ToString().GetHashCode() + this.idTarea.ToString().GetHashCode() + this.idTareaPredecesora.ToString().GetHashCode();
        }

        /// <summary>
        /// Casts the base GetClone result to PlanningTareasPredecesoras.
        /// </summary>
        public PlanningTareasPredecesoras Clone()
        {
            return (PlanningTareasPredecesoras)this.GetClone();
        }

        /// <summary>
        /// A source of another type throws InvalidCastException. Values go through the setters, so
        /// only differing ones report a change.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            PlanningTareasPredecesoras obj = (PlanningTareasPredecesoras)objBO;

            this.ObrCod = obj.ObrCod;
            this.TPreCod = obj.TPreCod;
            this.IdVersion = obj.IdVersion;
            this.IdTarea = obj.IdTarea;
            this.IdTareaPredecesora = obj.IdTareaPredecesora;
            this.Tipo = obj.Tipo;
            this.Postergar = obj.Postergar;
            this.PostergarTipo = obj.PostergarTipo;
        }

        #endregion
    }
}
