/*
 * Holds one tag assignment on a CRM opportunity version. The opportunity id and version form its
 * identity; the entity name, tag type id and tag value id describe the tag. Every setter ignores
 * an assignment that does not change the value. A real change passes Modified and the property
 * name to ChangePersistenceState, and the two identity setters also set IsKeyChanged. Copy goes
 * through those setters, so copying into an instance marks whatever differs as modified, while
 * Equals and GetHashCode look only at the identity fields.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core.Comunes;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
    [DataContract(Name = "CRMOpportunityValueTagType")]
    public class CrmOportunidadesTagTipoValor : BusinessObject
    {
        #region Private Variables
        private long idoportunidad;
        private long idoportunidadversion;
        private string entidad;
        private long idtagtipo;
        private long idtagvalor;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts with zero ids and an empty entity name, which are not yet meaningful values for a
        /// real row.
        /// </summary>
        public CrmOportunidadesTagTipoValor()
        {
            idoportunidad = 0;
            idoportunidadversion = 0;
            entidad = string.Empty;
            idtagtipo = 0;
            idtagvalor = 0;
        }
        #endregion

        #region Public Properties
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidad
        {
            get { return idoportunidad; }
            set
            {
                // Comparing first means that assigning an identical value, as Copy often does,
                // leaves the persistence state and IsKeyChanged untouched.
                if (idoportunidad != value)
                {
                    idoportunidad = value;
                    // The opportunity id is one of the two values Equals uses, so changing it also
                    // sets IsKeyChanged; the same holds for the version below.
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidad");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidadVersion
        {
            get { return idoportunidadversion; }
            set
            {
                if (idoportunidadversion != value)
                {
                    idoportunidadversion = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadVersion");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Entidad
        {
            get { return entidad; }
            set
            {
                // Entity and tag ids are descriptive rather than identity fields, so their setters
                // only record the modification and leave IsKeyChanged alone.
                if (entidad != value)
                {
                    entidad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdTagTipo
        {
            get { return idtagtipo; }
            set
            {
                if (idtagtipo != value)
                {
                    idtagtipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdTagValor
        {
            get { return idtagvalor; }
            set
            {
                if (idtagvalor != value)
                {
                    idtagvalor = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagValor");
                }
            }
        }

        #endregion

        #region Public Methods
        public override bool Equals(object obj)
        {
            // Two rows are equal when both opportunity id and version match, whatever their entity
            // or tag ids. For example (opportunity 5, version 2, tag value 7) equals (5, 2, 9),
            // but not (5, 3, 7).
            return obj is CrmOportunidadesTagTipoValor && idoportunidad.Equals(((CrmOportunidadesTagTipoValor)obj).IdOportunidad) && idoportunidadversion.Equals(((CrmOportunidadesTagTipoValor)obj).IdOportunidadVersion);
        }

        public override int GetHashCode()
        {
            // Hashes only the opportunity id. Objects that Equals treats as equal always share it,
            // so they hash alike, and all versions of one opportunity fall into the same bucket.
            return idoportunidad.ToString().GetHashCode();
        }

        public CrmOportunidadesTagTipoValor Clone()
        {
            return (CrmOportunidadesTagTipoValor)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException if objBO is any other BusinessObject type.
            CrmOportunidadesTagTipoValor ObjCopia = (CrmOportunidadesTagTipoValor)objBO;
            IdOportunidad = ObjCopia.IdOportunidad;
            IdOportunidadVersion = ObjCopia.IdOportunidadVersion;
            Entidad = ObjCopia.Entidad;
            IdTagTipo = ObjCopia.IdTagTipo;
            IdTagValor = ObjCopia.IdTagValor;        
        }

        public override bool IsValid()
        {
            // External errors are cleared before the base validation runs on each call.
            CleanExternalErrors();
            return base.IsValid();
        }
        #endregion
    }
}
