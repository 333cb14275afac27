/*
 * Records one guarantee attached to an opportunity version: an amount, a currency id, start and
 * end dates, a Recuperada flag, a reference and a comment. The record is keyed by IdOportunidad,
 * IdOportunidadVersion and IdGarantia. Each setter stores a value only when it differs and then
 * reports it to the BusinessObject base as Modified, and the three id setters also raise
 * IsKeyChanged. Equals and GetHashCode rely on those ids alone, while Copy transfers all ten
 * persisted values through the setters.
 */
namespace Zalvovex.Renrerix.Core.CRM
{        
    using System;
    using Zalvovex.Renrerix.Core.CRM;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    
        
    [DataContract]   
    public class CrmOportunidadesGarantias : BusinessObject
    {
        #region Atributos
        private long idOportunidad;
        private long idOportunidadVersion;
        private long idGarantia;
        private decimal importeGarantia;
        private string idMonedaGarantia;
        /// <summary>
        /// The default constructor leaves both dates at DateTime.MinValue. The setters accept any
        /// DateTime and never compare the two dates with each other.
        /// </summary>
        private DateTime fechaInicio;
        private DateTime fechaFin;
        private bool recuperada;
        private string referencia;
        private string comentario;
        #endregion        
        #region Constructores

        /// <summary>
        /// Strings start empty rather than null, the amount starts at zero and Recuperada starts
        /// false, so a new object reads without null checks.
        /// </summary>
        public CrmOportunidadesGarantias()
        { 
            this.idOportunidad = 0;
            this.idOportunidadVersion = 0;
            this.idGarantia = 0;
            this.importeGarantia = 0;
            this.idMonedaGarantia = string.Empty;
            this.fechaInicio = DateTime.MinValue;
            this.fechaFin = DateTime.MinValue;
            this.recuperada = false;
            this.referencia = string.Empty;
            this.comentario = string.Empty;
        }

        /// <summary>
        /// Stores every argument as given, including null strings, and bypasses the setters, so
        /// neither IsKeyChanged nor the persistence state moves.
        /// </summary>
        public CrmOportunidadesGarantias(long idOportunidad, long idOportunidadVersion, long idGarantia, decimal importeGarantia, string idMonedaGarantia, DateTime fechaInicio, DateTime fechaFin, bool recuperada, string referencia, string comentario)
        {
            this.idOportunidad = idOportunidad;
            this.idOportunidadVersion = idOportunidadVersion;
            this.idGarantia = idGarantia;
            this.importeGarantia = importeGarantia;
            this.idMonedaGarantia = idMonedaGarantia;
            this.fechaInicio = fechaInicio;
            this.fechaFin = fechaFin;
            this.recuperada = recuperada;
            this.referencia = referencia;
            this.comentario = comentario;
        }
        #endregion
        #region Properties 

        [EvilAttributes.ValidateRequired("Identificador de Oportunidad: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Identificador de Oportunidad: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidad
        { 
            get
            { 
                return this.idOportunidad; 
            }
            set
            {
                // A repeated assignment of the same id is ignored, so it neither marks Modified
                // nor raises IsKeyChanged.
                if (this.idOportunidad != value)
                { 
                    this.idOportunidad = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidad");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Version de Oportunidad: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Version de Oportunidad: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidadVersion
        { 
            get
            { 
                return this.idOportunidadVersion; 
            }
            set
            {
                if (this.idOportunidadVersion != value)
                { 
                    this.idOportunidadVersion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadVersion");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Identificador de Garantia: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Identificador de Garantia: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdGarantia
        { 
            get
            { 
                return this.idGarantia; 
            }
            set
            {
                if (this.idGarantia != value)
                { 
                    this.idGarantia = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdGarantia");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Importe de Garantia: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(14, "Importe de Garantia: El largo no puede superar 14 dígitos.")]
        [DataMember]
        public decimal ImporteGarantia
        { 
            get
            { 
                return this.importeGarantia; 
            }
            set
            {
                // Decimal equality ignores scale, so assigning 1.00m over a stored 1.0m counts as
                // no change: the state stays as it is and the old scale is kept.
                if (this.importeGarantia != value)
                { 
                    this.importeGarantia = value;
                    // Non-key fields such as the amount are marked Modified without raising
                    // IsKeyChanged.
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteGarantia");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Identificador de Moneda de Garantia: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(5, "Identificador de Moneda de Garantia: El largo no puede superar 5 caracteres.")]
        [DataMember]
        public string IdMonedaGarantia
        { 
            get
            { 
                return this.idMonedaGarantia; 
            }
            set
            {
                if (this.idMonedaGarantia != value)
                { 
                    this.idMonedaGarantia = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdMonedaGarantia");
                }
            }
        }
        
        [DataMember]
        public DateTime FechaInicio
        { 
            get
            { 
                return this.fechaInicio; 
            }
            set
            {
                // DateTime comparison looks at ticks and ignores Kind, so setting the same instant
                // with a different Kind is not treated as a change and the stored Kind stays.
                if (this.fechaInicio != value)
                { 
                    this.fechaInicio = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaInicio");
                }
            }
        }
        
        [DataMember]
        public DateTime FechaFin
        { 
            get
            { 
                return this.fechaFin; 
            }
            set
            {
                if (this.fechaFin != value)
                { 
                    this.fechaFin = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFin");
                }
            }
        }
        
        [DataMember]
        public bool Recuperada
        { 
            get
            { 
                return this.recuperada; 
            }
            set
            {
                if (this.recuperada != value)
                { 
                    this.recuperada = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Recuperada");
                }
            }
        }
        
        /// <summary>
        /// Referencia and Comentario only declare a maximum length, so empty values are allowed.
        /// The amount and the currency are the non-key fields declared required.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(100, "Referencia: El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Referencia
        { 
            get
            { 
                return this.referencia; 
            }
            set
            {
                if (this.referencia != value)
                { 
                    this.referencia = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Referencia");
                }
            }
        }
        
        [EvilAttributes.ValidateMaxLength(1000, "Comentario: El largo no puede superar 1000 caracteres.")]
        [DataMember]
        public string Comentario
        { 
            get
            { 
                return this.comentario; 
            }
            set
            {
                if (this.comentario != value)
                { 
                    this.comentario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Comentario");
                }
            }
        }

        #endregion
        #region Metodos

        public override bool Equals(object obj)
        {
            if (!(obj is CrmOportunidadesGarantias))
            { 
                return false;
            }

            // Compares the three ids only. Two guarantees with equal ids are equal even when the
            // amount, dates or text differ, and a null or other type gives false.
            return ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesGarantias)obj).IdOportunidad.Equals(this.IdOportunidad) && ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesGarantias)obj).IdOportunidadVersion.Equals(this.IdOportunidadVersion) && ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesGarantias)obj).IdGarantia.Equals(this.IdGarantia);
        }

        public override int GetHashCode()
        {
            // Sums the hash codes of the three ids' decimal strings, so ids (4, 2, 9) and (9, 2,
            // 4) share a hash and are told apart by Equals. Overflow wraps under unchecked
            // arithmetic.
            return (this.idOportunidad).ToString().GetHashCode() + (this.idOportunidadVersion).ToString().GetHashCode() + (this.idGarantia).ToString().GetHashCode();
        }

        public CrmOportunidadesGarantias Clone()
        {
            return ((CrmOportunidadesGarantias)(this.GetClone()));
        }

        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException for another BusinessObject type. A null argument fails
            // on the next line instead.
            CrmOportunidadesGarantias tmp = ((CrmOportunidadesGarantias)(objBO));
            // Every value goes through its setter, so only fields that differ from the source are
            // marked Modified, and a changed id also raises IsKeyChanged.
            this.IdOportunidad = tmp.IdOportunidad;
            this.IdOportunidadVersion = tmp.IdOportunidadVersion;
            this.IdGarantia = tmp.IdGarantia;
            this.ImporteGarantia = tmp.ImporteGarantia;
            this.IdMonedaGarantia = tmp.IdMonedaGarantia;
            this.FechaInicio = tmp.FechaInicio;
            this.FechaFin = tmp.FechaFin;
            this.Recuperada = tmp.Recuperada;
            this.Referencia = tmp.Referencia;
            this.Comentario = tmp.Comentario;
        }
        #endregion
    }
}
