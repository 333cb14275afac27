/*
 * Holds a subtype record keyed by a type id and a subtype id, with a name and active and editable
 * flags, set up for data-contract serialization and validation. Each setter writes its field only
 * when the new value differs, and then calls ChangePersistenceState with Modified. The two key
 * setters also set IsKeyChanged. Equals and GetHashCode look only at the key pair, and Copy goes
 * through the setters, so only the fields that really change are marked.
 */
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    using System.Runtime.Serialization;
    using EvilAttributes;

    [DataContract(Name = "ProjectTypeSub")]
    public class ObraTipoSub : BusinessObject
    {
        private int idTipo;
        private int idTipoSub;
        private string nombre;
        private bool activo;
        private bool editable;

        /// <summary>
        /// A new instance starts with zero keys, an empty name, and both flags true, so it begins
        /// active and editable.
        /// </summary>
        public ObraTipoSub()
        {
            idTipo = 0;
            idTipoSub = 0;
            nombre = string.Empty;
            activo = true;
            editable = true;
        }

        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "idType", Order = 10)]
        public int IdTipo
        {
            get
            {
                return idTipo;
            }
            set
            {
                // Assigning the current value leaves IsKeyChanged and the persistence state
                // untouched.
                if (idTipo != value)
                {
                    idTipo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Id");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "idTypeSub", Order = 15)]
        public int IdTipoSub
        {
            get
            {
                return idTipoSub;
            }
            set
            {
                if (idTipoSub != value)
                {
                    idTipoSub = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoSub");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "name", Order = 20)]
        public string Nombre
        {
            get
            {
                return nombre;
            }
            set
            {
                if (nombre != value)
                {
                    nombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "active", Order = 30)]
        public bool Activo
        {
            get
            {
                return activo;
            }
            set
            {
                if (activo != value)
                {
                    activo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
                }
            }
        }

        /// <summary>
        /// This flag has no DataMember attribute, so it is left out of the serialized contract,
        /// unlike the other four properties.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        public bool Editable
        {
            get
            {
                return editable;
            }
            set
            {
                if (editable != value)
                {
                    editable = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Editable");
                }
            }
        }
		
        /// <summary>
        /// Two objects are equal when both IdTipo and IdTipoSub match, and the name and flags are
        /// ignored. Any argument that is not an ObraTipoSub, including null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ObraTipoSub)
            {
                if (IdTipo.Equals(((ObraTipoSub) obj).IdTipo))
                {
                    return IdTipoSub.Equals(((ObraTipoSub)obj).IdTipoSub);
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Adds the hash codes of the two ids' decimal strings, so equal key pairs always hash
        /// alike. Because addition ignores order, keys (1, 2) and (2, 1) get the same hash, and
        /// Equals then tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return idTipo.ToString().GetHashCode() + idTipoSub.ToString().GetHashCode();
        }

        /// <summary>
        /// Casts the argument directly, so an argument of another type throws InvalidCastException,
        /// and null fails on the first property read.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ObraTipoSub c = (ObraTipoSub)objBO;
            this.IdTipo = c.IdTipo;
            this.IdTipoSub = c.IdTipoSub;
            this.Nombre = c.Nombre;
            this.Activo = c.Activo;
            this.Editable = c.Editable;
        }

        /// <summary>
        /// Casts the result of the base class's GetClone to this type.
        /// </summary>
        public ObraTipoSub Clone() 
        {
            return (ObraTipoSub)GetClone();
        }
    }
}
