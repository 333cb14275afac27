/*
 * Represents one signing role within a value range of a purchase-type approval. It repeats the
 * company, transaction, purchase type and range fields from the levels above, and adds the role
 * id, role description and signature settings: order, description, authorizes flag and mandatory
 * flag. Key and signature setters store changed values, set IsKeyChanged and report the change
 * through ChangePersistenceState. Descriptions and bounds are stored untracked under readonly_
 * contract names. ApprovalInformation lives outside the data contract, the constructors, Copy and
 * Equals. Equals identifies a role by company, internal transaction code, purchase type id and
 * role id.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    /// <summary>
    /// Wrap
    /// </summary>
    [DataContract(Name = "ApprovalTransactionPurchaseTypeRangeRole", Namespace = "Core")]
    public class AprobacionTransaccionCompraTipoRangoRol : BusinessObject
    {
        #region "CAMPOS ENTIDAD"

        /// <summary>
        /// Constructors and Copy write these fields directly, so setter side effects such as the
        /// transaction-code mapping and change tracking happen only through the properties.
        /// </summary>
        private string idEmpresa;
        private string tipoTransaccion;
        private String tipoTransaccionExterna;
        private Int64 idTipoCompra;
        private string tipoCompraDescripcion;
        private string tipoCompraDescripcionId;
        private Int64 idRangoValor;
        private decimal rangoValorDesde;
        private decimal rangoValorHasta;
        private string idRol;
        private string roleDescription;
        private int firmaOrden;
        private string firmaDescripcion;
        private bool firmaAutoriza ;
        private bool firmaObligatoria;

        #endregion

        #region "PROPIEDADES ENTIDAD"

        /// <summary>
        /// Wrap IdEmpresa
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio")]
        [DataMember(Name = "companyId", Order = 10)]
        public string IdEmpresa
        {
            get
            {
                return this.idEmpresa;
            }
            set
            {
                // Skips equal values. Otherwise the new company id is stored, IsKeyChanged is set,
                // and the change is reported under the name "IdEmpresa".
                if (this.IdEmpresa != value)
                {
                    this.idEmpresa = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdEmpresa");
                }
            }
        }
        /// <summary>
        /// Wrap TipoTransaccion
        /// </summary>
        public string TipoTransaccion
        {
            get
            {
                return this.tipoTransaccion;
            }
            set
            {
                // Not part of the data contract. After a change here, TipoTransaccionExterna
                // follows on its next read only for the FACCOM and RECMAT codes.
                if (this.TipoTransaccion != value)
                {
                    this.tipoTransaccion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoTransaccion");
                }
            }
        }
        /// <summary>
        /// Wrap TipoTransaccionExterna
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio")]
        [DataMember(Name = "transactionType", Order = 20)]
        public String TipoTransaccionExterna
        {
            get
            {
                // Reading has a side effect: FACCOM overwrites the stored external name with
                // PurchaseInvoice, and RECMAT overwrites it with ReceptionOfMaterials. Other codes
                // return the stored name unchanged.
                if (this.tipoTransaccion != null)
                {
                    if (this.tipoTransaccion.Equals("FACCOM", StringComparison.Ordinal) == true)
                        this.tipoTransaccionExterna = "PurchaseInvoice";
                    else if (this.tipoTransaccion.Equals("RECMAT", StringComparison.Ordinal) == true)
                        this.tipoTransaccionExterna = "ReceptionOfMaterials";
                }

                return this.tipoTransaccionExterna;
            }
            set
            {
                // The getter may first realign the field with the internal code, and only then is
                // the comparison made. Example: with code "RECMAT", assigning "PurchaseInvoice"
                // differs from "ReceptionOfMaterials", so the name is stored and the code becomes
                // "FACCOM".
                if (this.TipoTransaccionExterna != value)
                {
                    this.tipoTransaccionExterna = value;

                    // Equals is called on value, so a null that gets this far throws
                    // NullReferenceException. An unrecognised name is stored without changing the
                    // internal code.
                    if (value.Equals("PurchaseInvoice", StringComparison.Ordinal) == true)
                        this.tipoTransaccion = "FACCOM";
                    else if (value.Equals("ReceptionOfMaterials", StringComparison.Ordinal) == true)
                        this.tipoTransaccion = "RECMAT";

                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoTransaccionExterna");
                }
            }
        }
        /// <summary>
        /// Wrap IdTipoCompra
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio")]
        [DataMember(Name = "purchaseTransactionType", Order = 30)]
        public Int64 IdTipoCompra
        {
            get
            {
                return this.idTipoCompra;
            }
            set
            {
                // Changing the purchase type id changes one of the fields Equals compares.
                if (this.IdTipoCompra != value)
                {
                    this.idTipoCompra = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoCompra");
                }
            }
        }
        /// <summary>
        /// Wrap TipoCompraDescripcion
        /// </summary>
        [DataMember(Name = "readonly_purchaseTransactionTypeDescription", Order = 40)]
        public string TipoCompraDescripcion
        {
            get
            {
                return this.tipoCompraDescripcion;
            }
            set
            {
                // Stored only. No persistence state change and no IsKeyChanged follow.
                if (this.TipoCompraDescripcion != value)
                {
                    this.tipoCompraDescripcion = value;
                }
            }
        }
        /// <summary>
        /// Wrap TipoCompraDescripcionId
        /// </summary>
        [DataMember(Name = "readonly_purchaseTransactionTypeDescriptionAndId", Order = 50)]
        public string TipoCompraDescripcionId
        {
            get
            {
                // Rebuilt on each read; for example, "Services" and 12 give "Services [12]". A
                // null description yields " [12]", and the empty setter drops whatever is
                // assigned.
                return this.tipoCompraDescripcion + " [" + this.idTipoCompra + "]";
            }
            set
            {
            }
        }
        /// <summary>
        /// Wrap IdRangoValor
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio")]
        [DataMember(Name = "valueRangeId", Order = 60)]
        public Int64 IdRangoValor
        {
            get
            {
                return this.idRangoValor;
            }
            set
            {
                // Tracked as a key change like the other ids. Equals in this class does not
                // compare it, though.
                if (this.IdRangoValor != value)
                {
                    this.idRangoValor = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdRangoValor");
                }
            }
        }
        /// <summary>
        /// Wrap RangoValorDesde
        /// </summary>
        [DataMember(Name = "readonly_valueRangeFrom", Order = 70)]
        public decimal RangoValorDesde
        {
            get
            {
                return this.rangoValorDesde;
            }
            set
            {
                // The range bounds copied onto the role are stored without tracking, and no check
                // ties either bound to the other.
                if (this.RangoValorDesde != value)
                {
                    this.rangoValorDesde = value;
                }
            }
        }
        /// <summary>
        /// Wrap RangoValorHasta
        /// </summary>
        [DataMember(Name = "readonly_valueRangeTo", Order = 80)]
        public decimal RangoValorHasta
        {
            get
            {
                return this.rangoValorHasta;
            }
            set
            {
                if (this.RangoValorHasta != value)
                {
                    this.rangoValorHasta = value;
                }
            }
        }
        /// <summary>
        /// Wrap IdRol
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio")]
        [DataMember(Name = "roleId", Order = 90)]
        public string IdRol
        {
            get
            {
                return this.idRol;
            }
            set
            {
                // The role id is one of the four fields Equals compares, and changing it is
                // tracked as a key change.
                if (this.IdRol != value)
                {
                    this.idRol = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdRol");
                }
            }
        }
        /// <summary>
        /// Wrap RoleDescription
        /// </summary>
        [DataMember(Name = "readonly_roleDescription", Order = 100)]
        public string Readonly_RoleDescription
        {
            get
            {
                return this.roleDescription;
            }
            set
            {
                // Description only: the value is stored without reporting a change, so editing it
                // alone does not mark the object modified.
                if (this.Readonly_RoleDescription != value)
                {
                    this.roleDescription = value;
                }
            }
        }
        /// <summary>
        /// Wrap RoleDescriptionAndId
        /// </summary>
        [DataMember(Name = "readonly_roleDescriptionAndId", Order = 110)]
        public string Readonly_RoleDescriptionAndId
        {
            get
            {
                // Derived from the role description and id on each read. For example, "Buyer" with
                // id "BUY" gives "Buyer [BUY]", and a null description gives " [BUY]". The empty
                // setter ignores input.
                return this.roleDescription + " [" + this.idRol + "]";
            }
            set
            {
            }
        }
        /// <summary>
        /// Wrap FirmaOrden
        /// </summary>
        [DataMember(Name = "signatureOrder", Order = 120)]
        public int FirmaOrden
        {
            get
            {
                return this.firmaOrden;
            }
            set
            {
                // Stored as an int, 0 after the default constructor. No ordering across roles is
                // enforced here, but a change is tracked.
                if (this.FirmaOrden != value)
                {
                    this.firmaOrden = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FirmaOrden");
                }
            }
        }
        /// <summary>
        /// Wrap FirmaDescripcion
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio")]
        [DataMember(Name = "signatureDescription", Order = 130)]
        public string FirmaDescripcion
        {
            get
            {
                return this.firmaDescripcion;
            }
            set
            {
                // Marked required, and a change is tracked as a key change even though Equals does
                // not compare it.
                if (this.FirmaDescripcion != value)
                {
                    this.firmaDescripcion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FirmaDescripcion");
                }
            }
        }
        /// <summary>
        /// Wrap FirmaAutoriza
        /// </summary>
        [DataMember(Name = "signatureAuthorize", Order = 140)]
        public bool FirmaAutoriza
        {
            get
            {
                return this.firmaAutoriza;
            }
            set
            {
                // A flag change is tracked as a key change like the other signature settings. It
                // defaults to false.
                if (this.FirmaAutoriza != value)
                {
                    this.firmaAutoriza = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FirmaAutoriza");
                }
            }
        }
        /// <summary>
        /// Wrap FirmaObligatoria
        /// </summary>
        [DataMember(Name = "signatureMandatory", Order = 150)]
        public bool FirmaObligatoria
        {
            get
            {
                return this.firmaObligatoria;
            }
            set
            {
                // Same tracking as FirmaAutoriza. It defaults to false in the default constructor
                // and is taken as given by the other constructor.
                if (this.FirmaObligatoria != value)
                {
                    this.firmaObligatoria = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FirmaObligatoria");
                }
            }
        }

        /// <summary>
        /// The field initializer runs before either constructor body, so both constructors start
        /// with String.Empty. Neither constructor nor Copy sets this field afterwards, and it has
        /// no DataMember.
        /// </summary>
        private string approvalInformation = String.Empty;
        /// <summary>
        /// Wrap ApprovalInformation
        /// </summary>
        public string ApprovalInformation
        {
            get { return this.approvalInformation; }
            set
            {
                // Reports the change to ChangePersistenceState but, unlike the other tracked
                // setters in this class, does not set IsKeyChanged.
                if (this.approvalInformation != value)
                {
                    this.approvalInformation = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ApprovalInformation");
                }
            }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Sets every string to String.Empty, numbers to 0 and both signature flags to false. The
        /// role has no child container to create.
        /// </summary>
        public AprobacionTransaccionCompraTipoRangoRol()
        {
            this.idEmpresa = String.Empty;
            this.tipoTransaccion = String.Empty;
            this.tipoTransaccionExterna = String.Empty;
            this.idTipoCompra = 0;
            this.tipoCompraDescripcion = String.Empty;
            this.tipoCompraDescripcionId = String.Empty;
            this.idRangoValor = 0;
            this.rangoValorDesde = 0;
            this.rangoValorHasta = 0;
            this.idRol = String.Empty;
            this.roleDescription = String.Empty;
            this.firmaOrden = 0;
            this.firmaDescripcion = String.Empty;
            this.firmaAutoriza = false;
            this.firmaObligatoria = false;
        }

        /// <summary>
        /// Assigns each argument straight to its field, so the two transaction forms are not
        /// reconciled until TipoTransaccionExterna is read. ApprovalInformation keeps its
        /// initializer value.
        /// </summary>
        public AprobacionTransaccionCompraTipoRangoRol(string idEmpresa, string tipoTransaccion, string tipoTransaccionExterna, Int64 idTipoCompra, string tipoCompraDescripcion, string tipoCompraDescripcionId, Int64 idRangoValor, decimal rangoValorDesde, decimal rangoValorHasta, string idRol, string roleDescription, int firmaOrden, string firmaDescripcion, bool firmaAutoriza, bool firmaObligatoria)
        {
            this.idEmpresa = idEmpresa;
            this.tipoTransaccion = tipoTransaccion;
            this.tipoTransaccionExterna = tipoTransaccionExterna;
            this.idTipoCompra = idTipoCompra;
            this.tipoCompraDescripcion = tipoCompraDescripcion;
            this.tipoCompraDescripcionId = tipoCompraDescripcionId;
            this.idRangoValor = idRangoValor;
            this.rangoValorDesde = rangoValorDesde;
            this.rangoValorHasta = rangoValorHasta;
            this.idRol = idRol;
            this.roleDescription = roleDescription;
            this.firmaOrden = firmaOrden;
            this.firmaDescripcion = firmaDescripcion;
            this.firmaAutoriza = firmaAutoriza;
            this.firmaObligatoria = firmaObligatoria;
        }

        #endregion

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for any other type. All fields except
            // approvalInformation are copied directly without change tracking, so
            // ApprovalInformation keeps this instance's own value.
            AprobacionTransaccionCompraTipoRangoRol entidad = (AprobacionTransaccionCompraTipoRangoRol)objBO;
            this.idEmpresa = entidad.idEmpresa;
            this.tipoTransaccion = entidad.tipoTransaccion;
            this.tipoTransaccionExterna = entidad.tipoTransaccionExterna;
            this.idTipoCompra = entidad.idTipoCompra;
            this.tipoCompraDescripcion = entidad.tipoCompraDescripcion;
            this.tipoCompraDescripcionId = entidad.tipoCompraDescripcionId;
            this.idRangoValor = entidad.idRangoValor;
            this.rangoValorDesde = entidad.rangoValorDesde;
            this.rangoValorHasta = entidad.rangoValorHasta;
            this.idRol = entidad.idRol;
            this.roleDescription = entidad.roleDescription;
            this.firmaOrden = entidad.firmaOrden;
            this.firmaDescripcion = entidad.firmaDescripcion;
            this.firmaAutoriza = entidad.firmaAutoriza;
            this.firmaObligatoria = entidad.firmaObligatoria;
        }

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type. The range id, bounds and signature settings
            // are not compared, so one role id under the same company, code and purchase type is
            // equal across different ranges; for example, range ids 1 and 2 with role "BUY"
            // compare equal.
            if (obj == null || GetType() != obj.GetType())
                return false;

            var tmp = (AprobacionTransaccionCompraTipoRangoRol)obj;

            return (this.idEmpresa == tmp.idEmpresa && this.tipoTransaccion == tmp.tipoTransaccion && this.idTipoCompra == tmp.idTipoCompra && this.idRol == tmp.idRol);
        }

        public override int GetHashCode()
        {
            // Uses the base type's hash code unchanged; none of the four fields Equals compares is
            // added to it.
            return base.GetHashCode();
        }

    }
}
