/*
 * Links a partner account to an opportunity version, keyed by IdOportunidad, IdOportunidadVersion
 * and IdCuenta, with a decimal Participacion and a comment. It also carries account display
 * fields. Setters of the persisted values store only real changes and report them to the
 * BusinessObject base, and the id setters also raise IsKeyChanged. The display setters just store
 * their value. Equals and GetHashCode use the three ids, Copy transfers the five persisted values,
 * and IsValid clears external errors before the base check.
 */
namespace Zalvovex.Renrerix.Core.CRM
{        
    using System;
    using Zalvovex.Renrerix.Core.CRM;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    
        
    [DataContract]   
    public class CrmOportunidadesSocios : BusinessObject
    {
        #region Atributos
        private long idOportunidad;
        private long idOportunidadVersion;
        private long idCuenta;
        /// <summary>
        /// The setter applies no range check. The attributes only declare Participacion as required
        /// with at most 4 digits.
        /// </summary>
        private decimal participacion;
        private string comentario;
        //CAMPOS CALCULADOS
        private string nombreCuenta = string.Empty;
        /// <summary>
        /// These display fields start empty rather than null. They are serialized but never reach
        /// ChangePersistenceState, Equals or Copy.
        /// </summary>
        private string tipoCuenta = string.Empty;
        private string telCuenta = string.Empty;
        private string faxCuenta = string.Empty;
        private string webCuenta = string.Empty;
        #endregion        
        #region Constructores

        public CrmOportunidadesSocios()
        { 
            this.idOportunidad = 0;
            this.idOportunidadVersion = 0;
            this.idCuenta = 0;
            this.participacion = 0;
            this.comentario = string.Empty;
        }

        /// <summary>
        /// Stores the arguments directly, bypassing the setters, so neither IsKeyChanged nor the
        /// persistence state changes.
        /// </summary>
        public CrmOportunidadesSocios(long idOportunidad, long idOportunidadVersion, long idCuenta, decimal participacion, string comentario)
        {
            this.idOportunidad = idOportunidad;
            this.idOportunidadVersion = idOportunidadVersion;
            this.idCuenta = idCuenta;
            this.participacion = participacion;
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
                // Reassigning the same id is ignored, so the key flag and the Modified state move
                // only on a real change.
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
        
        [EvilAttributes.ValidateRequired("Identificador de Cuenta: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Identificador de Cuenta: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdCuenta
        { 
            get
            { 
                return this.idCuenta; 
            }
            set
            {
                if (this.idCuenta != value)
                { 
                    this.idCuenta = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuenta");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Participacion: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(4, "Participacion: El largo no puede superar 4 dígitos.")]
        [DataMember]
        public decimal Participacion
        { 
            get
            { 
                return this.participacion; 
            }
            set
            {
                // Decimal comparison ignores scale, so assigning 50.00m over 50.0m counts as no
                // change, the scale of the stored value is kept, and nothing is marked Modified.
                if (this.participacion != value)
                { 
                    this.participacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Participacion");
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
                    // Comentario changes are marked Modified without IsKeyChanged, because the
                    // comment is not part of the identity.
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Comentario");
                }
            }
        }

        [DataMember]
        public string NombreCuenta
        {
            get
            {
                return this.nombreCuenta;
            }
            set
            {
                // Only stores the value; changing a display field never marks the object modified,
                // so a save relying on that state would not see it.
                if (this.nombreCuenta != value)
                {
                    this.nombreCuenta = value;
                }
            }

        }
        
        [DataMember]
        public string TipoCuenta
        {
            get
            {
                return this.tipoCuenta;
            }
            set
            {
                if (this.tipoCuenta != value)
                {
                    this.tipoCuenta = value;
                }
            }

        }        
        
        [DataMember]
        public string TelCuenta
        {
            get
            {
                return this.telCuenta;
            }
            set
            {
                if (this.telCuenta != value)
                {
                    this.telCuenta = value;
                }
            }

        }        
        
        [DataMember]
        public string FaxCuenta
        {
            get
            {
                return this.faxCuenta;
            }
            set
            {
                if (this.faxCuenta != value)
                {
                    this.faxCuenta = value;
                }
            }

        }        
        
        [DataMember]
        public string WebCuenta
        {
            get
            {
                return this.webCuenta;
            }
            set
            {
                if (this.webCuenta != value)
                {
                    this.webCuenta = value;
                }
            }

        }

        #endregion
        #region Metodos

        public override bool Equals(object obj)
        {
            if (!(obj is CrmOportunidadesSocios))
            { 
                return false;
            }

            // Two partner links are equal when the opportunity, version and account ids all match,
            // whatever the share or comment. Null or another type gives false.
            return ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesSocios)obj).IdOportunidad.Equals(this.IdOportunidad) && ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesSocios)obj).IdOportunidadVersion.Equals(this.IdOportunidadVersion) && ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesSocios)obj).IdCuenta.Equals(this.IdCuenta);
        }

        public override int GetHashCode()
        {
            // Sums the hash codes of the ids' decimal strings. Ids (2, 1, 6) and (6, 1, 2) give
            // the same sum and are separated by Equals, and overflow wraps under unchecked
            // arithmetic.
            return (this.idOportunidad).ToString().GetHashCode() + (this.idOportunidadVersion).ToString().GetHashCode() + (this.idCuenta).ToString().GetHashCode();
        }

        public CrmOportunidadesSocios Clone()
        {
            return ((CrmOportunidadesSocios)(this.GetClone()));
        }

        public override void Copy(BusinessObject objBO)
        {
            // A different BusinessObject type makes this cast throw InvalidCastException. A null
            // argument fails on the following line.
            CrmOportunidadesSocios tmp = ((CrmOportunidadesSocios)(objBO));
            // Goes through the setters, so differing ids raise IsKeyChanged and differing values
            // are marked Modified. The display fields keep their current values.
            this.IdOportunidad = tmp.IdOportunidad;
            this.IdOportunidadVersion = tmp.IdOportunidadVersion;
            this.IdCuenta = tmp.IdCuenta;
            this.Participacion = tmp.Participacion;
            this.Comentario = tmp.Comentario;
        }

        public override bool IsValid()
        {
            // Clears external errors before the base check, so the result comes from base.IsValid
            // after that clearing.
            this.CleanExternalErrors();
            return base.IsValid();
        }
        #endregion
    }
}
