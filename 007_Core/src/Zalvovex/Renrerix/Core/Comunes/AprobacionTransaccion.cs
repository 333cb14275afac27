/*
 * Records whether approval applies to one transaction type of a company, with per-purchase-type
 * approval entries held in a BusinessContainer. The transaction type lives internally as a short
 * code and reaches serialization only as an external name. The TipoTransaccionExterna getter and
 * setter translate between the two and keep both fields in step. Each property setter acts only on
 * a real change, then sets IsKeyChanged and passes Modified with the property name to
 * ChangePersistenceState. The constructors and Copy write fields directly, bypassing that
 * tracking, and Equals identifies an instance by company and internal transaction type.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes; 

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract(Name = "ApprovalTransaction", Namespace = "Core")]
    public class AprobacionTransaccion : BusinessObject
    {        
        #region Members

        private string idEmpresa;
        private string tipoTransaccion; 
        private string tipoTransaccionExterna;
        private bool activa;
        /// <summary>
        /// Approval entries per purchase type; the default constructor gives an empty container,
        /// the other constructor stores whatever reference it receives.
        /// </summary>
        private BusinessContainer<AprobacionTransaccionCompraTipo> aprobacionTransaccionesCompraTipos; 
        #endregion

        #region Public Properties

        [ValidateRequired("Campo obligatorio")]
        [DataMember(Name = "companyId", Order = 10)]
        public string IdEmpresa
        {
            get { return this.idEmpresa; }
            set
            {
                if (this.IdEmpresa != value)
                {
                    this.idEmpresa = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdEmpresa");
                }
            }
        }

        /// <summary>
        /// Internal code form of the type. It has no DataMember, so it is serialized only
        /// indirectly through TipoTransaccionExterna.
        /// </summary>
        public string TipoTransaccion
        {
            get { return this.tipoTransaccion; }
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

        [ValidateRequired("Campo obligatorio")]
        [DataMember(Name = "transactionType", Order = 20)]
        public string TipoTransaccionExterna
        {
            get 
            {
                // Recomputes the external name from the internal code on each read: "FACCOM" gives
                // "PurchaseInvoice", "RECMAT" gives "ReceptionOfMaterials", and a null code gives
                // an empty string.
                if (this.tipoTransaccion != null)
                {
                    if (this.tipoTransaccion.Equals("FACCOM", StringComparison.Ordinal))
                    {
                        this.tipoTransaccionExterna = "PurchaseInvoice";
                    }
                    else if (this.tipoTransaccion.Equals("RECMAT", StringComparison.Ordinal))
                    {
                        this.tipoTransaccionExterna = "ReceptionOfMaterials";
                    }
                }
                else 
                {
                    this.tipoTransaccionExterna = string.Empty;
                }
                // Any other non-null code, including the empty default, leaves the field as last
                // stored by a constructor, Copy or the setter, so that stored text is what is
                // returned.
                return this.tipoTransaccionExterna;                
            }
            set
            {
                // The comparison runs through the getter, which may first refresh the stored name
                // from the internal code before comparing it with value.
                if (this.TipoTransaccionExterna != value)
                {
                    this.tipoTransaccionExterna = value;

                    // Maps back the other way. Any unrecognised name clears the internal code to
                    // empty while the external field keeps the given text; for example, setting
                    // "Other" stores "Other" with an empty code.
                    if (value.Equals("PurchaseInvoice", StringComparison.Ordinal))
                    {
                        this.tipoTransaccion = "FACCOM";
                    }
                    else if (value.Equals("ReceptionOfMaterials", StringComparison.Ordinal))
                    {
                        this.tipoTransaccion = "RECMAT";
                    }
                    else 
                    {
                        this.tipoTransaccion = string.Empty;
                    }
                    // The transaction type is part of the identity used by Equals, so the change
                    // is flagged as a key change.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoTransaccionExterna");
                }
            }
        }

        [DataMember(Name = "active", Order = 30)]
        public bool Activa
        {
            get { return this.activa; }
            set
            {
                if (this.Activa != value)
                {
                    this.activa = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Activa");
                }
            }
        }
        [DataMember(Name = "purchaseTransactionTypesApprovals", Order = 40)]
        public BusinessContainer<AprobacionTransaccionCompraTipo> AprobacionTransaccionesCompraTipos
        {
            get { return this.aprobacionTransaccionesCompraTipos; }
            set
            {
                if (this.AprobacionTransaccionesCompraTipos != value)
                {
                    this.aprobacionTransaccionesCompraTipos = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AprobacionTransaccionesCompraTipos");
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Stores both forms of the transaction type exactly as given, without checking that they
        /// correspond. The next read of TipoTransaccionExterna reconciles them when the code is
        /// recognised or null.
        /// </summary>
        public AprobacionTransaccion(string idEmpresa, string tipoTransaccion, string tipoTransaccionExterna, bool activa, BusinessContainer<AprobacionTransaccionCompraTipo> aprobacionTransaccionesCompraTipos)
            : base()
        {
            this.idEmpresa = idEmpresa;
            this.tipoTransaccion = tipoTransaccion;
            this.tipoTransaccionExterna = tipoTransaccionExterna; 
            this.activa = activa;
            this.aprobacionTransaccionesCompraTipos = aprobacionTransaccionesCompraTipos;
        }

        /// <summary>
        /// Defaults to an active record with empty strings and an empty container, so the
        /// collection is not null after this constructor.
        /// </summary>
        public AprobacionTransaccion()
            : base()
        {
           this.idEmpresa = string.Empty;
           this.tipoTransaccion = string.Empty;
           this.tipoTransaccionExterna = string.Empty;
           this.activa = true;
           this.aprobacionTransaccionesCompraTipos = new BusinessContainer<AprobacionTransaccionCompraTipo>(); 
        }  
        #endregion

        #region Public Methods
        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for any other BusinessObject type.
            AprobacionTransaccion aprobacionTransaccion = (AprobacionTransaccion)objBO;
            // Fields are written directly, so copying records no modification and sets no
            // IsKeyChanged on this instance.
            this.idEmpresa = aprobacionTransaccion.idEmpresa;
            this.tipoTransaccion = aprobacionTransaccion.tipoTransaccion;
            this.tipoTransaccionExterna = aprobacionTransaccion.tipoTransaccionExterna;
            this.activa = aprobacionTransaccion.activa;
            // The container reference is shared: both instances point to the same
            // BusinessContainer afterwards.
            this.aprobacionTransaccionesCompraTipos = aprobacionTransaccion.aprobacionTransaccionesCompraTipos;        
        }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// instance. Beyond that, only company id and internal transaction code are compared,
        /// ignoring Activa and the container.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null or is not same class.
            if (obj == null || this.GetType() != obj.GetType())

                return false;

            // Convert the param to express class
            AprobacionTransaccion param = (AprobacionTransaccion)obj;

            // Return true if the fields of the both object are equal:
            return (this.idEmpresa == param.idEmpresa)
                && (this.tipoTransaccion == param.tipoTransaccion);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
