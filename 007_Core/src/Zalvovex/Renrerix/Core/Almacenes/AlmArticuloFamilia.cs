/*
 * Describes an item family: a long key, a name, an active flag and three account codes serialized
 * as ExpenseAccount, IncomeAccount and StockAccount. Setters update a field only on a real change
 * and call ChangePersistenceState, and the key setter also sets IsKeyChanged. Equals and
 * GetHashCode rest on the key alone, so the name, flag and accounts never affect equality or
 * hashing. Copy moves all six values through the setters.
 */
namespace Zalvovex.Renrerix.Core.Almacenes {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using EvilAttributes;

    [DataContractAttribute(Name = "WarehouseItemFamily")]
    public class AlmArticuloFamilia : BusinessObject {
        private long idArticuloFamilia;
        private string nombre;
        private string cuentaGastos;
        private string cuentaIngresos;
        private string cuentaExistencias;
        private Boolean activo;

        /// <summary>
        /// The defaults leave every string empty rather than null and start the family as active.
        /// </summary>
        public AlmArticuloFamilia() {
            idArticuloFamilia = 0;
            nombre = string.Empty;
            activo = true;
            cuentaGastos = string.Empty;
            cuentaIngresos = string.Empty;
            cuentaExistencias = string.Empty;
        }

        /// <summary>
        /// In the parameter order, activo comes before the three accounts, which is not the field
        /// order. Positional callers must follow this signature.
        /// </summary>
        public AlmArticuloFamilia(long idArticuloFamilia, string nombre, Boolean activo, string cuentaGastos, string cuentaIngresos, string cuentaExistencias) {
            this.idArticuloFamilia = idArticuloFamilia;
            this.nombre = nombre;
            this.activo = activo;
            this.cuentaGastos = cuentaGastos;
            this.cuentaIngresos = cuentaIngresos;
            this.cuentaExistencias = cuentaExistencias;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "ItemFamilyId", Order = 10)]
        public long IdArticuloFamilia {
            get { return idArticuloFamilia; }
            // IsKeyChanged is raised only by this id setter; the name, flag and account setters
            // report Modified alone.
            set { if (idArticuloFamilia != value) { idArticuloFamilia = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloFamilia"); } }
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

        /// <summary>
        /// Each account code is limited to 30 characters, against 100 for the name.
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMemberAttribute(Name = "ExpenseAccount", Order = 40)]
        public string CuentaGastos {
            get { return cuentaGastos; }
            set { if (cuentaGastos != value) { cuentaGastos = value; ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaGastos"); } }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMemberAttribute(Name = "IncomeAccount", Order = 50)]
        public string CuentaIngresos {
            get { return cuentaIngresos; }
            set { if (cuentaIngresos != value) { cuentaIngresos = value; ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaIngresos"); } }
        }

        /// <summary>
        /// Shares Order 50 with CuentaIngresos. The DataContractSerializer breaks ties
        /// alphabetically by data-member name, so IncomeAccount is written before StockAccount.
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMemberAttribute(Name = "StockAccount", Order = 50)]
        public string CuentaExistencias {
            get { return cuentaExistencias; }
            set { if (cuentaExistencias != value) { cuentaExistencias = value; ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaExistencias"); } }
        }

        public override Boolean Equals(Object obj) {
            // Only the key is compared, so two families with the same id but different accounts
            // are equal.
            return (obj is AlmArticuloFamilia) &&
                idArticuloFamilia.Equals(((AlmArticuloFamilia)obj).IdArticuloFamilia) 
                ;
        }

        public override int GetHashCode() {
            // Hashes the key's decimal text, so any two instances that Equals accepts get the same
            // hash.
            return idArticuloFamilia.ToString().GetHashCode()
                 ;
        }

        public AlmArticuloFamilia Clone() {
            return (AlmArticuloFamilia)this.GetClone();
        }

        public override void Copy(BusinessObject objBO) {
            // Copies the key first, then the name, the accounts and finally Activo. Because each
            // value passes through its setter, only values that differ mark the object Modified.
            AlmArticuloFamilia c = (AlmArticuloFamilia)objBO;
            this.IdArticuloFamilia = c.IdArticuloFamilia;
            this.Nombre = c.Nombre;
            this.CuentaGastos = c.CuentaGastos;
            this.CuentaIngresos = c.CuentaIngresos;
            this.CuentaExistencias = c.CuentaExistencias;
            this.Activo = c.Activo;

        }

    }
}
