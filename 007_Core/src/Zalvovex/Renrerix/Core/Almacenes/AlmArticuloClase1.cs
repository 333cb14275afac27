/*
 * Holds one general class record: a long key, a name and an active flag, as a BusinessObject that
 * the WCF DataContractSerializer sends under English element names. Each setter writes its field
 * only when the new value differs and then reports the change through ChangePersistenceState. The
 * key setter also sets IsKeyChanged. Equals and GetHashCode look only at the key. Copy pushes
 * another instance's values through the same setters.
 */
namespace Zalvovex.Renrerix.Core.Almacenes {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using EvilAttributes;

    [DataContractAttribute(Name = "WarehouseItemClass1")]
    public class AlmArticuloClase1 : BusinessObject {
        private long idArticuloClase1;
        private string nombre;
        private Boolean activo;

        public AlmArticuloClase1() {
            idArticuloClase1 = 0;
            nombre = string.Empty;
            activo = true;        }

        public AlmArticuloClase1(long idArticuloClase1, string nombre, Boolean activo) {
            this.idArticuloClase1 = idArticuloClase1;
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

        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMemberAttribute(Name = "Name", Order = 20)]
        public string Nombre {
            get { return nombre; }
            set { if (nombre != value) { nombre = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre"); } }
        }

        [DataMemberAttribute(Name = "Active", Order = 30)]
        public Boolean Activo {
            get { return activo; }
            set { if (activo != value) { activo = value; ChangePersistenceState(PersistenceStateEnum.Modified, "Activo"); } }
        }

        public override Boolean Equals(Object obj) {
            return (obj is AlmArticuloClase1) &&
                idArticuloClase1.Equals(((AlmArticuloClase1)obj).IdArticuloClase1) 
                ;
        }

        public override int GetHashCode() {
            return idArticuloClase1.ToString().GetHashCode()
                 ;
        }

        public AlmArticuloClase1 Clone() {
            return (AlmArticuloClase1)this.GetClone();
        }

        public override void Copy(BusinessObject objBO) {
            AlmArticuloClase1 c = (AlmArticuloClase1)objBO;
            this.IdArticuloClase1 = c.IdArticuloClase1;
            this.Nombre = c.Nombre;
            this.Activo = c.Activo;

        }

    }
}
