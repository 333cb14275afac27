/*
 * Holds a subfamily under an item family, identified by the parent family id together with its own
 * sub id, plus a name and an active flag. Setters store a value only when it changes and then call
 * ChangePersistenceState, and the two id setters also set IsKeyChanged. Equality and hashing use
 * the id pair and ignore the name and flag. Copy brings another instance's values in through the
 * setters, ids first.
 */
namespace Zalvovex.Renrerix.Core.Almacenes {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using EvilAttributes;

    [DataContractAttribute(Name = "WarehouseItemFamilySub")]
    public class AlmArticuloFamiliaSub : BusinessObject {
        /// <summary>
        /// Parent half of the composite key. The same sub id under two different family ids gives
        /// two distinct records.
        /// </summary>
        private long idArticuloFamilia;
        private long idArticuloFamiliaSub;
        private string nombre;
        private Boolean activo;

        public AlmArticuloFamiliaSub() {
            idArticuloFamilia = 0;
            idArticuloFamiliaSub = 0;
            nombre = string.Empty;
            activo = true;        }

        /// <summary>
        /// Sets the fields directly, so values passed here are not reported as modifications.
        /// </summary>
        public AlmArticuloFamiliaSub(long idArticuloFamilia, long idArticuloFamiliaSub, string nombre, Boolean activo) {
            this.idArticuloFamilia = idArticuloFamilia;
            this.idArticuloFamiliaSub = idArticuloFamiliaSub;
            this.nombre = nombre;
            this.activo = activo;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "ItemFamilyId", Order = 10)]
        public long IdArticuloFamilia {
            get { return idArticuloFamilia; }
            set { if (idArticuloFamilia != value) { idArticuloFamilia = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloFamilia"); } }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "ItemFamilyIdSub", Order = 20)]
        public long IdArticuloFamiliaSub {
            get { return idArticuloFamiliaSub; }
            // Either id setter raises IsKeyChanged, since both ids make up the identity tested by
            // Equals.
            set { if (idArticuloFamiliaSub != value) { idArticuloFamiliaSub = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloFamiliaSub"); } }
        }

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMemberAttribute(Name = "Name", Order = 30)]
        public string Nombre {
            get { return nombre; }
            // A null name is allowed by this setter. Moving between null and text counts as a
            // change, and null to null does not.
            set { if (nombre != value) { nombre = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre"); } }
        }

        [DataMemberAttribute(Name = "Active", Order = 40)]
        public Boolean Activo {
            get { return activo; }
            set { if (activo != value) { activo = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Activo"); } }
        }

        public override Boolean Equals(Object obj) {
            // The is-check guards both casts. Null or another type yields false, and (4, 9)
            // matches only (4, 9).
            return (obj is AlmArticuloFamiliaSub) &&
                idArticuloFamilia.Equals(((AlmArticuloFamiliaSub)obj).IdArticuloFamilia) &&
                idArticuloFamiliaSub.Equals(((AlmArticuloFamiliaSub)obj).IdArticuloFamiliaSub) 
                ;
        }

        public override int GetHashCode() {
            // The sum of the two text hashes is order-insensitive, so (4, 9) and (9, 4) collide in
            // a hash table while Equals keeps them apart.
            return idArticuloFamilia.ToString().GetHashCode()
                 + idArticuloFamiliaSub.ToString().GetHashCode()
                 ;
        }

        public AlmArticuloFamiliaSub Clone() {
            return (AlmArticuloFamiliaSub)this.GetClone();
        }

        public override void Copy(BusinessObject objBO) {
            // Throws InvalidCastException for another BusinessObject type before any field is
            // touched.
            AlmArticuloFamiliaSub c = (AlmArticuloFamiliaSub)objBO;
            this.IdArticuloFamilia = c.IdArticuloFamilia;
            this.IdArticuloFamiliaSub = c.IdArticuloFamiliaSub;
            this.Nombre = c.Nombre;
            this.Activo = c.Activo;

        }

    }
}
