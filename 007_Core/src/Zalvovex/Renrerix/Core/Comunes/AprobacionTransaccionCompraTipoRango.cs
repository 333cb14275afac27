/*
 * Represents one value range inside a purchase-type approval. It repeats the parent's company,
 * transaction and purchase type fields next to its own range id and from/to amounts, and it holds
 * the signing roles for that range as a container of AprobacionTransaccionCompraTipoRangoRol. Key
 * setters store changed values, set IsKeyChanged and notify ChangePersistenceState. The
 * descriptions and range bounds are serialized under readonly_ names and are stored without
 * tracking. The internal transaction code stays out of the data contract and is translated to and
 * from TipoTransaccionExterna. Equals uses company, internal code, purchase type id and range id
 * as the identity.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    /// <summary>
    /// Wrap
    /// </summary>
    [DataContract(Name = "ApprovalTransactionPurchaseTypeRange", Namespace = "Core")]
    public class AprobacionTransaccionCompraTipoRango : BusinessObject
    {
        #region "CAMPOS ENTIDAD"

        /// <summary>
        /// The parent-level fields are separate values on this object. Nothing in this class keeps
        /// them in step with the AprobacionTransaccionCompraTipo that lists this range.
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
        private BusinessContainer<AprobacionTransaccionCompraTipoRangoRol> aprobacionTransaccionesCompraTiposRangosRoles;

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
                // Equal values are skipped. A real change sets IsKeyChanged and then reports the
                // property name, so the persistence layer sees the modification only after the
                // field holds the new value.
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
                // The internal code has no DataMember, so serialization never sets it directly.
                // Across the contract it arrives only through the TipoTransaccionExterna setter's
                // mapping.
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
                // A read with internal code FACCOM stores and returns PurchaseInvoice, and RECMAT
                // gives ReceptionOfMaterials. An empty, null or other code returns the external
                // name unchanged.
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
                // Comparing against the getter means the derived name, not the raw field, decides
                // whether anything changes. Assigning "PurchaseInvoice" while the code is FACCOM
                // is therefore a no-op.
                if (this.TipoTransaccionExterna != value)
                {
                    this.tipoTransaccionExterna = value;

                    // A null value past the comparison throws NullReferenceException from Equals.
                    // Names other than the two known ones are stored but leave tipoTransaccion as
                    // it was.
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
                // A plain Int64 comparison. Setting the same id again does not mark the object
                // modified.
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
                // Read-only in the contract: the value is stored without any change tracking.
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
                // Computed on each read, so it always matches the current description and id. For
                // example, "Goods" with id 7 yields "Goods [7]". Values assigned through the empty
                // setter are lost.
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
                // The range id is part of the identity Equals uses, so changing it also changes
                // which range this object matches.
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
                // Both bounds are stored exactly as given and are not tracked as changes. No code
                // in this class compares the from amount with the to amount.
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
        /// Wrap AprobacionTransaccionesCompraTiposRangosRoles
        /// </summary>
        [DataMember(Name = "signaturesApprovals", Order = 90)]
        public BusinessContainer<AprobacionTransaccionCompraTipoRangoRol> AprobacionTransaccionesCompraTiposRangosRoles
        {
            get
            {
                return this.aprobacionTransaccionesCompraTiposRangosRoles;
            }
            set
            {
                // Swapping in a new roles container is tracked as a key change. Adding or removing
                // roles inside the current container does not call this setter.
                if (this.AprobacionTransaccionesCompraTiposRangosRoles != value)
                {
                    this.aprobacionTransaccionesCompraTiposRangosRoles = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AprobacionTransaccionesCompraTiposRangosRoles");
                }
            }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Assigns every field directly, so no setter logic runs and no change is recorded. The
        /// roles container passed in becomes the one this range uses.
        /// </summary>
        public AprobacionTransaccionCompraTipoRango(string idEmpresa, string tipoTransaccion, string tipoTransaccionExterna, Int64 idTipoCompra, string tipoCompraDescripcion, string tipoCompraDescripcionId, Int64 idRangoValor, decimal rangoValorDesde, decimal rangoValorHasta, BusinessContainer<AprobacionTransaccionCompraTipoRangoRol> aprobacionTransaccionesCompraTiposRangosRoles)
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
            this.aprobacionTransaccionesCompraTiposRangosRoles = aprobacionTransaccionesCompraTiposRangosRoles;
        }

        public AprobacionTransaccionCompraTipoRango()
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
            // The default range starts with zero bounds and an empty roles container rather than
            // null.
            this.aprobacionTransaccionesCompraTiposRangosRoles = new BusinessContainer<AprobacionTransaccionCompraTipoRangoRol>();
        }

        #endregion

        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException for an argument of another type. Direct field copies
            // skip change tracking and leave this range sharing the source's roles container.
            AprobacionTransaccionCompraTipoRango entidad = (AprobacionTransaccionCompraTipoRango)objBO;
            this.idEmpresa = entidad.idEmpresa;
            this.tipoTransaccion = entidad.tipoTransaccion;
            this.tipoTransaccionExterna = entidad.tipoTransaccionExterna;
            this.idTipoCompra = entidad.idTipoCompra;
            this.tipoCompraDescripcion = entidad.tipoCompraDescripcion;
            this.tipoCompraDescripcionId = entidad.tipoCompraDescripcionId;
            this.idRangoValor = entidad.idRangoValor;
            this.rangoValorDesde = entidad.rangoValorDesde;
            this.rangoValorHasta = entidad.rangoValorHasta;
            this.aprobacionTransaccionesCompraTiposRangosRoles = entidad.aprobacionTransaccionesCompraTiposRangosRoles;
        }

        public override bool Equals(object obj)
        {
            // Two ranges are equal only with the same exact runtime type, company, internal code,
            // purchase type id and range id. The bounds and roles play no part.
            if (obj == null || GetType() != obj.GetType())
                return false;

            var tmp = (AprobacionTransaccionCompraTipoRango)obj;

            return (this.idEmpresa == tmp.idEmpresa && this.tipoTransaccion == tmp.tipoTransaccion && this.idTipoCompra == tmp.idTipoCompra && this.idRangoValor == tmp.idRangoValor);
        }

        public override int GetHashCode()
        {
            // Hashing is left entirely to the base type; the identity fields compared in Equals
            // are not mixed in.
            return base.GetHashCode();
        }

    }
}
