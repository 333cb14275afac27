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

    [DataContractAttribute(Name = "WarehouseGeneralClass")]
    public class AlmClaseGeneral : BusinessObject {
        private long idClaseGeneral;
        private string nombre;
        private Boolean activo;

        public AlmClaseGeneral() {
            idClaseGeneral = 0;
            nombre = string.Empty;
            activo = true;        }

        /// <summary>
        /// Assigns the fields directly, bypassing the setters, so a newly built object gets no
        /// Modified report and no IsKeyChanged from its arguments.
        /// </summary>
        public AlmClaseGeneral(long idClaseGeneral, string nombre, Boolean activo) {
            this.idClaseGeneral = idClaseGeneral;
            this.nombre = nombre;
            this.activo = activo;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "GeneralClassId", Order = 10)]
        public long IdClaseGeneral {
            get { return idClaseGeneral; }
            // IsKeyChanged is only ever set to true here; nothing in this class clears it.
            set { if (idClaseGeneral != value) { idClaseGeneral = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdClaseGeneral"); } }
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
            // The is-test runs before the cast and && stops on false, so null or another type
            // returns false instead of throwing.
            return (obj is AlmClaseGeneral) &&
                idClaseGeneral.Equals(((AlmClaseGeneral)obj).IdClaseGeneral) 
                ;
        }

        public override int GetHashCode() {
            // Equal keys give equal decimal text and therefore equal hashes, which keeps the hash
            // consistent with Equals.
            return idClaseGeneral.ToString().GetHashCode()
                 ;
        }

        public AlmClaseGeneral Clone() {
            return (AlmClaseGeneral)this.GetClone();
        }

        public override void Copy(BusinessObject objBO) {
            // The cast throws InvalidCastException when objBO is a different BusinessObject type.
            AlmClaseGeneral c = (AlmClaseGeneral)objBO;
            this.IdClaseGeneral = c.IdClaseGeneral;
            this.Nombre = c.Nombre;
            this.Activo = c.Activo;

        }

    }
}
