/*
 * Holds a sub-entry of an item class, identified by the pair of a parent class id and its own sub
 * id, with a name and an active flag, for WCF data-contract transfer. Setters write a field only
 * on a real change and then call ChangePersistenceState, and either id setter also sets
 * IsKeyChanged. Equals and GetHashCode combine both ids and ignore the name and flag. Copy routes
 * another instance's values through the setters, ids first.
 */
namespace Zalvovex.Renrerix.Core.Almacenes {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using EvilAttributes;

    [DataContractAttribute(Name = "WarehouseItemClass1Sub")]
    public class AlmArticuloClase1Sub : BusinessObject {
        /// <summary>
        /// First half of the composite key. Equals treats (1, 5) and (2, 5) as different records
        /// even though the sub id matches.
        /// </summary>
        private long idArticuloClase1;
        private long idArticuloClase1Sub;
        private string nombre;
        private Boolean activo;

        public AlmArticuloClase1Sub() {
            idArticuloClase1 = 0;
            idArticuloClase1Sub = 0;
            nombre = string.Empty;
            activo = true;        }

        /// <summary>
        /// Writes the fields directly, so constructing with values raises no persistence change or
        /// key-change flag.
        /// </summary>
        public AlmArticuloClase1Sub(long idArticuloClase1, long idArticuloClase1Sub, string nombre, Boolean activo) {
            this.idArticuloClase1 = idArticuloClase1;
            this.idArticuloClase1Sub = idArticuloClase1Sub;
            this.nombre = nombre;
            this.activo = activo;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "ItemClass1Id", Order = 10)]
        public long IdArticuloClase1 {
            get { return idArticuloClase1; }
            set { if (idArticuloClase1 != value) { idArticuloClase1 = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloClase1"); } }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "ItemClass1SubId", Order = 20)]
        public long IdArticuloClase1Sub {
            get { return idArticuloClase1Sub; }
            // Changing either id sets IsKeyChanged, because both ids belong to the identity used
            // by Equals.
            set { if (idArticuloClase1Sub != value) { idArticuloClase1Sub = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloClase1Sub"); } }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMemberAttribute(Name = "Name", Order = 30)]
        public string Nombre {
            get { return nombre; }
            // For strings, != compares text, so assigning an equal string from a different
            // instance does not mark the object Modified.
            set { if (nombre != value) { nombre = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre"); } }
        }

        [DataMemberAttribute(Name = "Active", Order = 40)]
        public Boolean Activo {
            get { return activo; }
            set { if (activo != value) { activo = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Activo"); } }
        }

        public override Boolean Equals(Object obj) {
            // Both ids must match. (3, 7) equals (3, 7) but not (3, 8), whatever the names or
            // flags.
            return (obj is AlmArticuloClase1Sub) &&
                idArticuloClase1.Equals(((AlmArticuloClase1Sub)obj).IdArticuloClase1) &&
                idArticuloClase1Sub.Equals(((AlmArticuloClase1Sub)obj).IdArticuloClase1Sub) 
                ;
        }

        public override int GetHashCode() {
            // Adds the two text hashes. Addition is symmetric, so (1, 2) and (2, 1) share a hash,
            // and Equals still tells them apart. The int sum wraps on overflow in C#'s default
            // unchecked context.
            return idArticuloClase1.ToString().GetHashCode()
                 + idArticuloClase1Sub.ToString().GetHashCode()
                 ;
        }

        public AlmArticuloClase1Sub Clone() {
            return (AlmArticuloClase1Sub)this.GetClone();
        }

        public override void Copy(BusinessObject objBO) {
            // The cast throws when objBO is not this type. A null objBO passes the cast and then
            // fails on the first property read.
            AlmArticuloClase1Sub c = (AlmArticuloClase1Sub)objBO;
            this.IdArticuloClase1 = c.IdArticuloClase1;
            this.IdArticuloClase1Sub = c.IdArticuloClase1Sub;
            this.Nombre = c.Nombre;
            this.Activo = c.Activo;

        }

    }
}
