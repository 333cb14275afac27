/*
 * Pairs an item id with an EmibCod (serialized as CompanyId) and stores an IvasCod (serialized as
 * TaxId) for that pair, in the Core data-contract namespace. Setters change a field only when the
 * value differs and report it through ChangePersistenceState. The item id and EmibCod setters also
 * set IsKeyChanged, while IvasCod is an ordinary attribute. Equals and GetHashCode follow the same
 * two-part identity.
 */
namespace Zalvovex.Renrerix.Core.Almacenes {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using EvilAttributes;

    /// <summary>
    /// Fixes the contract namespace to Core. Without it, the serializer would derive a namespace
    /// from the CLR namespace.
    /// </summary>
    [DataContractAttribute(Name = "WarehouseItemCompany", Namespace = "Core")]
    public class AlmArticuloEmpresa : BusinessObject {
        private long idArticulo;
        private string emibCod;
        private string ivasCod;

        public AlmArticuloEmpresa() {
            idArticulo = 0;
            emibCod = string.Empty;
            ivasCod = string.Empty;        }

        /// <summary>
        /// Accepts the strings as given, null included, and writes the fields without going through
        /// the setters.
        /// </summary>
        public AlmArticuloEmpresa(long idArticulo, string emibCod, string ivasCod) {
            this.idArticulo = idArticulo;
            this.emibCod = emibCod;
            this.ivasCod = ivasCod;
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMemberAttribute(Name = "ItemId", Order = 10)]
        public long IdArticulo {
            get { return idArticulo; }
            set { if (idArticulo != value) { idArticulo = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo"); } }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMemberAttribute(Name = "CompanyId", Order = 20)]
        public string EmibCod {
            get { return emibCod; }
            // EmibCod is part of the identity used by Equals, so changing it sets IsKeyChanged
            // like the item id does.
            set { if (emibCod != value) { emibCod = value; this.IsKeyChanged = true; ChangePersistenceState(PersistenceStateEnum.Modified, "EmibCod"); } }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMemberAttribute(Name = "TaxId", Order = 30)]
        public string IvasCod {
            get { return ivasCod; }
            // IvasCod is not part of the identity, so its setter reports Modified without touching
            // IsKeyChanged.
            set { if (ivasCod != value) { ivasCod = value; ChangePersistenceState(PersistenceStateEnum.Modified, "IvasCod"); } }
        }

        public override Boolean Equals(Object obj) {
            // emibCod.Equals is called on this instance's field, so the field must not be null.
            // The default constructor sets it to empty; the other constructor takes it as given.
            // The comparison is ordinal, so codes that differ only in letter case are unequal.
            return (obj is AlmArticuloEmpresa) &&
                idArticulo.Equals(((AlmArticuloEmpresa)obj).IdArticulo) &&
                emibCod.Equals(((AlmArticuloEmpresa)obj).EmibCod) 
                ;
        }

        public override int GetHashCode() {
            // Needs emibCod non-null as well. The sum of the two hashes wraps on overflow in an
            // unchecked context.
            return idArticulo.ToString().GetHashCode()
                 + emibCod.GetHashCode()
                 ;
        }

        public AlmArticuloEmpresa Clone() {
            return (AlmArticuloEmpresa)this.GetClone();
        }

        public override void Copy(BusinessObject objBO) {
            AlmArticuloEmpresa c = (AlmArticuloEmpresa)objBO;
            this.IdArticulo = c.IdArticulo;
            this.EmibCod = c.EmibCod;
            this.IvasCod = c.IvasCod;

        }

    }
}
