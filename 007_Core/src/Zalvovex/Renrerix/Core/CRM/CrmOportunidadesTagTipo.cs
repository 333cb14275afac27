/*
 * Groups, for one opportunity version, a tag type id, an entity name and a container of
 * CrmOportunidadesTagTipoValor entries. Only the opportunity id and version raise IsKeyChanged.
 * Equals compares just those two, and GetHashCode uses the opportunity id alone, which keeps equal
 * objects on equal hashes. Copy hands over the same container instance rather than new entries,
 * and IsValid clears external errors before the base check.
 */
namespace Zalvovex.Renrerix.Core.CRM
{        
    using System;
    using Zalvovex.Renrerix.Core.CRM;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    
        
    /// <summary>
    /// The explicit contract Name sets the serialized type name, so renaming the class leaves the
    /// wire name unchanged.
    /// </summary>
    [DataContract(Name="CRMOpportunityTagType")]   
    public class CrmOportunidadesTagTipo : BusinessObject
    {
        #region Atributos
        private long idoportunidad;
        private long idoportunidadversion;
        private string entidad;
        private long idtagtipo;
        /// <summary>
        /// Created in the constructor, so Tags is never null on a newly built object until
        /// something assigns null through the setter.
        /// </summary>
        private BusinessContainer<CrmOportunidadesTagTipoValor> tags;
        #endregion        
        #region Constructores

        public CrmOportunidadesTagTipo()
        { 
            this.idoportunidad = 0;
            this.idoportunidadversion = 0;
            this.entidad = string.Empty;
            this.idtagtipo = 0;
            this.tags = new BusinessContainer<CrmOportunidadesTagTipoValor>();
        }
        #endregion
        #region Properties 

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidad
        { 
            get
            { 
                return this.idoportunidad; 
            }
            set
            {
                if (this.idoportunidad != value)
                { 
                    this.idoportunidad = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidad");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidadVersion
        { 
            get
            { 
                return this.idoportunidadversion; 
            }
            set
            {
                if (this.idoportunidadversion != value)
                { 
                    this.idoportunidadversion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadVersion");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Entidad
        { 
            get
            { 
                return this.entidad; 
            }
            set
            {
                if (this.entidad != value)
                { 
                    this.entidad = value;
                    // Entidad and IdTagTipo changes are marked Modified but do not raise
                    // IsKeyChanged, matching their absence from Equals.
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdTagTipo
        { 
            get
            { 
                return this.idtagtipo; 
            }
            set
            {
                if (this.idtagtipo != value)
                { 
                    this.idtagtipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
                }
            }
        }
        
        [DataMember]
        public BusinessContainer<CrmOportunidadesTagTipoValor> Tags
        { 
            get
            { 
                return this.tags; 
            }
            set
            {
                // Accepts any value, including null, without an equality check or
                // ChangePersistenceState, so replacing the container never marks the object
                // modified.
                this.tags = value;
            }
        }

        #endregion
        #region Metodos

        public override bool Equals(object obj)
        {
            if ((obj is CrmOportunidadesTagTipo))
            { 
                // Two objects for the same opportunity and version are equal even with different
                // IdTagTipo, Entidad or Tags.
                return this.IdOportunidad.Equals(((CrmOportunidadesTagTipo)(obj)).IdOportunidad)
                    && this.IdOportunidadVersion.Equals(((CrmOportunidadesTagTipo)(obj)).IdOportunidadVersion);
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Hashes only the opportunity id's decimal text, so (12, 1) and (12, 2) share the hash
            // of "12" and Equals separates them by version.
            return (this.idoportunidad).ToString().GetHashCode();
        }

        public CrmOportunidadesTagTipo Clone()
        {
            return ((CrmOportunidadesTagTipo)(this.GetClone()));
        }

        public override void Copy(BusinessObject objBO)
        {
            CrmOportunidadesTagTipo tmp = ((CrmOportunidadesTagTipo)(objBO));
            this.IdOportunidad = tmp.IdOportunidad;
            this.IdOportunidadVersion = tmp.IdOportunidadVersion;
            this.Entidad = tmp.Entidad;
            this.IdTagTipo = tmp.IdTagTipo;
            // Assigns the source's container reference, so both objects then hold the same
            // container and a change through one is visible through the other.
            this.Tags = tmp.Tags;
        }

        public override bool IsValid()
        {
            this.CleanExternalErrors();
            // External errors are cleared first, so the returned value is what base.IsValid gives
            // after that clearing.
            return base.IsValid();
        }
        #endregion
    }
}
