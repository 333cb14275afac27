/*
 * Represents an obra type: a numeric id, a name, and active and editable flags. Id is the key for
 * Equals and GetHashCode, and its setter is the only one that sets IsKeyChanged. Editable has no
 * DataMember, so the data contract serializes only id, name and active. Copy goes through the
 * setters, so it records changes like any caller would.
 */
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    using System.Runtime.Serialization;
    using EvilAttributes;

    [DataContract(Name = "ProjectType")]
    public class ObraTipo : BusinessObject
    {
        private int id;
        private string nombre;
        private bool activo;
        private bool editable;

        public ObraTipo()
        {
            id = 0;
            nombre = string.Empty;
            // New types start both active and editable.
            activo = true;
            editable = true;
        }

        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "id", Order = 10)]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Id");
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
		
        public override bool Equals(object obj)
        {
            // Equality depends on Id alone; name and flags are ignored.
            return obj is ObraTipo && id.Equals(((ObraTipo)obj).Id);
        }

        public override int GetHashCode()
        {
            // Hashes the id's decimal text; for example, Id 7 hashes "7". This matches Equals,
            // which compares the same id.
            return id.ToString().GetHashCode();
        }

        /// <summary>
        /// Goes through the setters, so differing values mark this object modified, and a different
        /// Id also sets IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ObraTipo c = (ObraTipo)objBO;
            this.Id = c.Id;
            this.Nombre = c.Nombre;
            this.Activo = c.Activo;
            this.Editable = c.Editable;
        }

        public ObraTipo Clone() 
        {
            return (ObraTipo)GetClone();
        }
    }
}
