/*
 * Holds one purchase-type approval setup for a company and transaction type, together with its
 * value ranges as a container of AprobacionTransaccionCompraTipoRango objects, exposed through a
 * data contract with English member names. Key setters do nothing when the value is equal;
 * otherwise they store it, set IsKeyChanged and report the property name through
 * ChangePersistenceState, while description setters only store. TipoTransaccion has no DataMember,
 * so serialized data carries the transaction only as TipoTransaccionExterna, whose getter and
 * setter translate between the two forms. Equals identifies an instance by company, internal
 * transaction code and purchase type id.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    /// <summary>
    /// Wrap
    /// </summary>
    [DataContract(Name = "ApprovalTransactionPurchaseType", Namespace = "Core")]
    public class AprobacionTransaccionCompraTipo : BusinessObject
    {
        #region "CAMPOS ENTIDAD"

        private string idEmpresa;
        private string tipoTransaccion;
        private String tipoTransaccionExterna;
        private Int64 idTipoCompra;
        private string tipoCompraDescripcion;
        private string tipoCompraDescripcionId;
        private BusinessContainer<AprobacionTransaccionCompraTipoRango> aprobacionTransaccionesCompraTiposRangos;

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
                // The comparison goes through the getter, so assigning the current value leaves
                // the persistence state untouched, and any real change sets IsKeyChanged before it
                // is reported.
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
            // Writing the internal code does not update tipoTransaccionExterna here; the external
            // getter derives it again on its next read when the code is FACCOM or RECMAT.
            set
            {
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
                // Reading writes the derived name back into the field: FACCOM gives
                // PurchaseInvoice and RECMAT gives ReceptionOfMaterials. Any other code, or a null
                // code, returns the last stored external name, such as the String.Empty set by the
                // default constructor.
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
                // The getter can rewrite the stored name before this comparison. Example: with
                // tipoTransaccion "FACCOM", assigning "ReceptionOfMaterials" differs from the
                // derived "PurchaseInvoice", so it is stored and the internal code becomes
                // "RECMAT".
                if (this.TipoTransaccionExterna != value)
                {
                    this.tipoTransaccionExterna = value;

                    // Only the two known names change the internal code. Equals is called on
                    // value, so a null value that reaches this point throws
                    // NullReferenceException. An unknown name is stored, but the old internal code
                    // stays; if that code is FACCOM or RECMAT, the next read replaces the unknown
                    // name.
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
            // Description only: the value is stored without marking the object modified and
            // without setting IsKeyChanged.
            set
            {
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
                // Built on every read from the description and the id, and the
                // tipoCompraDescripcionId field is not used. For example, "Services" and 12 give
                // "Services [12]", and a null description gives " [12]". The empty setter discards
                // any value it is given.
                return this.tipoCompraDescripcion + " [" + this.idTipoCompra + "]";
            }
            set
            {
            }
        }
        /// <summary>
        /// Wrap AprobacionTransaccionesCompraTiposRangos
        /// </summary>
        [DataMember(Name = "valueRangesApprovals", Order = 60)]
        public BusinessContainer<AprobacionTransaccionCompraTipoRango> AprobacionTransaccionesCompraTiposRangos
        {
            get
            {
                return this.aprobacionTransaccionesCompraTiposRangos;
            }
            set
            {
                // Replacing the whole container counts as a key change. Edits made inside the
                // existing container do not pass through this setter.
                if (this.AprobacionTransaccionesCompraTiposRangos != value)
                {
                    this.aprobacionTransaccionesCompraTiposRangos = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AprobacionTransaccionesCompraTiposRangos");
                }
            }
        }

        #endregion

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException when objBO is another type. Fields are assigned
            // directly, so no setter logic or change tracking runs, and the ranges container is
            // shared with the source.
            AprobacionTransaccionCompraTipo entidad = (AprobacionTransaccionCompraTipo)objBO;
            this.idEmpresa = entidad.idEmpresa;
            this.tipoTransaccion = entidad.tipoTransaccion;
            this.tipoTransaccionExterna = entidad.tipoTransaccionExterna;
            this.idTipoCompra = entidad.idTipoCompra;
            this.tipoCompraDescripcion = entidad.tipoCompraDescripcion;
            this.tipoCompraDescripcionId = entidad.tipoCompraDescripcionId;
            this.aprobacionTransaccionesCompraTiposRangos = entidad.aprobacionTransaccionesCompraTiposRangos;
        }

        #region Constructores

        public AprobacionTransaccionCompraTipo(string idEmpresa, string tipoTransaccion, string tipoTransaccionExterna, Int64 idTipoCompra, string tipoCompraDescripcion, string tipoCompraDescripcionId, BusinessContainer<AprobacionTransaccionCompraTipoRango> aprobacionTransaccionesCompraTiposRangos)
        {
            this.idEmpresa = idEmpresa;
            this.tipoTransaccion = tipoTransaccion;
            // Both transaction forms are taken without any mapping. A mismatch is resolved on the
            // first read of TipoTransaccionExterna if the internal code is FACCOM or RECMAT.
            this.tipoTransaccionExterna = tipoTransaccionExterna;
            this.idTipoCompra = idTipoCompra;
            this.tipoCompraDescripcion = tipoCompraDescripcion;
            this.tipoCompraDescripcionId = tipoCompraDescripcionId;
            this.aprobacionTransaccionesCompraTiposRangos = aprobacionTransaccionesCompraTiposRangos;
        }

        public AprobacionTransaccionCompraTipo()
        {
            this.idEmpresa = String.Empty;
            this.tipoTransaccion = String.Empty;
            this.tipoTransaccionExterna = String.Empty;
            this.idTipoCompra = 0;
            this.tipoCompraDescripcion = String.Empty;
            this.tipoCompraDescripcionId = String.Empty;
            this.aprobacionTransaccionesCompraTiposRangos = new BusinessContainer<AprobacionTransaccionCompraTipoRango>();
        }

        #endregion

        public override bool Equals(object obj)
        {
            // Because GetType must match exactly, a derived-type instance never equals a base
            // instance. Strings are compared ordinally, and descriptions, the external name and
            // the ranges are ignored.
            if (obj == null || GetType() != obj.GetType())
                return false;

            var tmp = (AprobacionTransaccionCompraTipo)obj;

            return (this.idEmpresa == tmp.idEmpresa && this.tipoTransaccion == tmp.tipoTransaccion && this.idTipoCompra == tmp.idTipoCompra);
        }

        public override int GetHashCode()
        {
            // Returns the base type's hash code, with none of the fields compared in Equals added
            // to it.
            return base.GetHashCode();
        }

    }
}
