/*
 * Represents one purchase-invoice row flattened with its company, delegation, supplier,
 * payment-method and currency details, plus paired MO and MB amounts, exposed as a data contract.
 * Every persisted property's setter assigns only on change, sets IsKeyChanged and calls
 * ChangePersistenceState(Modified, name), so any edit marks the key as changed, not only edits to
 * identity fields. Identity for Equals and GetHashCode is the five values empresaId, facturaTipo,
 * proveedorId, facturaNumero and facturaFecha. Both constructors and Copy write backing fields
 * directly, so they never trigger those notifications, and Clone delegates to the base GetClone.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.ImputacionCostos;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Facturas
{
    [DataContract]
    public class NodoFacturaDeCompra : BusinessObject
    {
        #region Propiedades de la Tabla en la DB
        /// <summary>
        /// Backing fields for the persisted values. The constructors and Copy write these fields
        /// directly, while other code goes through the setters and their change tracking.
        /// </summary>
        private string empresaId;
        /// <summary>
        /// With a bare DataContract and no Name or Order, each member is serialized under its
        /// property name, in alphabetical order.
        /// </summary>
        [DataMember]
        public string EmpresaId
        {
            get
            {
                return empresaId;
            }
            set
            {
                // String != is ordinal and case-sensitive, so changing only the case ("a" to "A")
                // counts as a change and flags the object.
                if (empresaId != value)
                {
                    // The literal passed to ChangePersistenceState must match the property name.
                    // Renaming a property without updating its string leaves the notification
                    // naming the old property.
                    empresaId = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaId");
                }
            }
        }

        /// <summary>
        /// EmpresaCodigo is not one of the five equality fields, yet its setter still sets
        /// IsKeyChanged like every other setter in this class.
        /// </summary>
        private string empresaCodigo;
        [DataMember]
        public string EmpresaCodigo
        {
            get
            {
                return empresaCodigo;
            }
            set
            {
                if (empresaCodigo != value)
                {
                    empresaCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaCodigo");
                }
            }
        }

        private string empresaNombre;
        [DataMember]
        public string EmpresaNombre
        {
            get
            {
                return empresaNombre;
            }
            set
            {
                if (empresaNombre != value)
                {
                    empresaNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaNombre");
                }
            }
        }

        /// <summary>
        /// The base-currency pair and the invoice-currency pair are independent strings. Nothing
        /// here checks whether the invoice currency matches the company's base currency.
        /// </summary>
        private string empresaMonedaBaseCodigo;
        [DataMember]
        public string EmpresaMonedaBaseCodigo
        {
            get
            {
                return empresaMonedaBaseCodigo;
            }
            set
            {
                if (empresaMonedaBaseCodigo != value)
                {
                    empresaMonedaBaseCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaMonedaBaseCodigo");
                }
            }
        }

        private string empresaMonedaBaseNombre;
        [DataMember]
        public string EmpresaMonedaBaseNombre
        {
            get
            {
                return empresaMonedaBaseNombre;
            }
            set
            {
                if (empresaMonedaBaseNombre != value)
                {
                    empresaMonedaBaseNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaMonedaBaseNombre");
                }
            }
        }

        /// <summary>
        /// Numeric, unlike EmpresaId. The parameterless constructor starts it at 0.
        /// </summary>
        private int delegacionCodigo;
        [DataMember]
        public int DelegacionCodigo
        {
            get
            {
                return delegacionCodigo;
            }
            set
            {
                if (delegacionCodigo != value)
                {
                    delegacionCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DelegacionCodigo");
                }
            }
        }

        private string delegacionNombre;
        [DataMember]
        public string DelegacionNombre
        {
            get
            {
                return delegacionNombre;
            }
            set
            {
                if (delegacionNombre != value)
                {
                    delegacionNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DelegacionNombre");
                }
            }
        }
        
        /// <summary>
        /// ProveedorId takes part in equality. GetHashCode hashes it through its decimal string, so
        /// 4521 is hashed as "4521".
        /// </summary>
        private long proveedorId;
        [DataMember]
        public long ProveedorId
        {
            get
            {
                return proveedorId;
            }
            set
            {
                if (proveedorId != value)
                {
                    proveedorId = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProveedorId");
                }
            }
        }

        private string proveedorCodigo;
        [DataMember]
        public string ProveedorCodigo
        {
            get
            {
                return proveedorCodigo;
            }
            set
            {
                if (proveedorCodigo != value)
                {
                    proveedorCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProveedorCodigo");
                }
            }
        }

        private string proveedorNombre;
        [DataMember]
        public string ProveedorNombre
        {
            get
            {
                return proveedorNombre;
            }
            set
            {
                if (proveedorNombre != value)
                {
                    proveedorNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProveedorNombre");
                }
            }
        }

        /// <summary>
        /// Stored as given, with no format or length check in this class.
        /// </summary>
        private string proveedorNIF;
        [DataMember]
        public string ProveedorNIF
        {
            get
            {
                return proveedorNIF;
            }
            set
            {
                if (proveedorNIF != value)
                {
                    proveedorNIF = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProveedorNIF");
                }
            }
        }

        private string formaDePagoCodigo;
        [DataMember]
        public string FormaDePagoCodigo
        {
            get
            {
                return formaDePagoCodigo;
            }
            set
            {
                if (formaDePagoCodigo != value)
                {
                    formaDePagoCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FormaDePagoCodigo");
                }
            }
        }

        private string formaDePagoNombre;
        [DataMember]
        public string FormaDePagoNombre
        {
            get
            {
                return formaDePagoNombre;
            }
            set
            {
                if (formaDePagoNombre != value)
                {
                    formaDePagoNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FormaDePagoNombre");
                }
            }
        }

        /// <summary>
        /// FacturaTipo is an equality field. Equals and GetHashCode call methods on this value, so
        /// it needs to be non-null on the instance being compared. The parameterless constructor
        /// starts it empty for that reason.
        /// </summary>
        private string facturaTipo;
        [DataMember]
        public string FacturaTipo
        {
            get
            {
                return facturaTipo;
            }
            set
            {
                if (facturaTipo != value)
                {
                    facturaTipo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaTipo");
                }
            }
        }
        
        private string facturaMonedaCodigo;
        [DataMember]
        public string FacturaMonedaCodigo
        {
            get
            {
                return facturaMonedaCodigo;
            }
            set
            {
                if (facturaMonedaCodigo != value)
                {
                    facturaMonedaCodigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaMonedaCodigo");
                }
            }
        }

        private string facturaMonedaNombre;
        [DataMember]
        public string FacturaMonedaNombre
        {
            get
            {
                return facturaMonedaNombre;
            }
            set
            {
                if (facturaMonedaNombre != value)
                {
                    facturaMonedaNombre = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaMonedaNombre");
                }
            }
        }
        
        /// <summary>
        /// FacturaNumero is an equality field and, like FacturaTipo, must be non-null when Equals
        /// or GetHashCode runs on this instance.
        /// </summary>
        private string facturaNumero;
        [DataMember]
        public string FacturaNumero
        {
            get
            {
                return facturaNumero;
            }
            set
            {
                if (facturaNumero != value)
                {
                    facturaNumero = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaNumero");
                }
            }
        }
        
        /// <summary>
        /// FacturaFecha completes the identity. DateTime equality compares ticks, so two dates a
        /// millisecond apart make Equals return false.
        /// </summary>
        private DateTime facturaFecha;
        [DataMember]
        public DateTime FacturaFecha
        {
            get
            {
                return facturaFecha;
            }
            set
            {
                if (facturaFecha != value)
                {
                    facturaFecha = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaFecha");
                }
            }
        }
        
        /// <summary>
        /// Amounts come in MO/MB pairs (total, taxable base, tax). No code here derives one from
        /// the other or from FacturaTipoCambio, so callers must set each value themselves.
        /// </summary>
        private decimal facturaTotalMO;
        [DataMember]
        public decimal FacturaTotalMO
        {
            get
            {
                return facturaTotalMO;
            }
            set
            {
                // decimal != compares by value: 10.0m and 10.00m are equal, so setting one over
                // the other neither flags the object nor changes the stored scale.
                if (facturaTotalMO != value)
                {
                    facturaTotalMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaTotalMO");
                }
            }
        }

        private decimal facturaTotalMB;
        [DataMember]
        public decimal FacturaTotalMB
        {
            get
            {
                return facturaTotalMB;
            }
            set
            {
                if (facturaTotalMB != value)
                {
                    facturaTotalMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaTotalMB");
                }
            }
        }
        
        private decimal facturaBaseImponibleMO;
        [DataMember]
        public decimal FacturaBaseImponibleMO
        {
            get
            {
                return facturaBaseImponibleMO;
            }
            set
            {
                if (facturaBaseImponibleMO != value)
                {
                    facturaBaseImponibleMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaBaseImponibleMO");
                }
            }
        }

        private decimal facturaBaseImponibleMB;
        [DataMember]
        public decimal FacturaBaseImponibleMB
        {
            get
            {
                return facturaBaseImponibleMB;
            }
            set
            {
                if (facturaBaseImponibleMB != value)
                {
                    facturaBaseImponibleMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaBaseImponibleMB");
                }
            }
        }

        private decimal facturaImpuestoMO;
        [DataMember]
        public decimal FacturaImpuestoMO
        {
            get
            {
                return facturaImpuestoMO;
            }
            set
            {
                if (facturaImpuestoMO != value)
                {
                    facturaImpuestoMO = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaImpuestoMO");
                }
            }
        }

        private decimal facturaImpuestoMB;
        [DataMember]
        public decimal FacturaImpuestoMB
        {
            get
            {
                return facturaImpuestoMB;
            }
            set
            {
                if (facturaImpuestoMB != value)
                {
                    facturaImpuestoMB = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaImpuestoMB");
                }
            }
        }

        /// <summary>
        /// The parameterless constructor starts this at DateUtil.NullValueGenexus, the same default
        /// as FacturaFecha.
        /// </summary>
        private DateTime facturaFechaTipoCambio;
        [DataMember]
        public DateTime FacturaFechaTipoCambio
        {
            get
            {
                return facturaFechaTipoCambio;
            }
            set
            {
                if (facturaFechaTipoCambio != value)
                {
                    facturaFechaTipoCambio = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaFechaTipoCambio");
                }
            }
        }

        /// <summary>
        /// Stored as given, with no range check: it is 0 after the parameterless constructor, and
        /// negative values are accepted.
        /// </summary>
        private decimal facturaTipoCambio;
        [DataMember]
        public decimal FacturaTipoCambio
        {
            get
            {
                return facturaTipoCambio;
            }
            set
            {
                if (facturaTipoCambio != value)
                {
                    facturaTipoCambio = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FacturaTipoCambio");
                }
            }
        }
        #endregion

        #region Propiedades en Memoria (Irrelevantes para Persistencia)
        /// <summary>
        /// Auto-property without DataMember, so the DataContract serializer skips it. It has no
        /// change notification, so setting it never affects persistence state or identity.
        /// </summary>
        public string ImgTipoFactura { get; set; }
        
        #endregion

        #region Constructores
        /// <summary>
        /// Strings start as string.Empty and dates at DateUtil.NullValueGenexus, so Equals and
        /// GetHashCode can run on a fresh instance without null strings. Fields are written
        /// directly, so the new object is not flagged as modified.
        /// </summary>
        public NodoFacturaDeCompra()
        {
            this.empresaId = string.Empty;
            this.empresaCodigo = string.Empty;
            this.empresaNombre = string.Empty;
            this.empresaMonedaBaseCodigo = string.Empty;
            this.empresaMonedaBaseNombre = string.Empty;
            this.delegacionCodigo = 0;
            this.delegacionNombre = string.Empty;
            this.proveedorId = 0;
            this.proveedorCodigo = string.Empty;
            this.proveedorNombre = string.Empty;
            this.proveedorNIF = string.Empty;
            this.formaDePagoCodigo = string.Empty;
            this.formaDePagoNombre = string.Empty;
            this.facturaTipo = string.Empty;
            this.facturaMonedaCodigo = string.Empty;
            this.facturaMonedaNombre = string.Empty;
            this.facturaNumero = string.Empty;
            this.facturaFecha = DateUtil.NullValueGenexus;
            this.facturaTotalMO = 0;
            this.facturaTotalMB = 0;
            this.facturaBaseImponibleMO = 0;
            this.facturaBaseImponibleMB = 0;
            this.facturaImpuestoMO = 0;
            this.facturaImpuestoMB = 0;
            this.facturaFechaTipoCambio = DateUtil.NullValueGenexus;
            this.facturaTipoCambio = 0;
        }

        /// <summary>
        /// Assigns all 26 fields directly, in declaration order, without using the setters. The new
        /// object therefore raises no ChangePersistenceState call and IsKeyChanged is left
        /// untouched. Arguments are stored as given, including null strings.
        /// </summary>
        public NodoFacturaDeCompra(string empresaId, string empresaCodigo, string empresaNombre, string empresaMonedaBaseCodigo, string empresaMonedaBaseNombre, int delegacionCodigo, string delegacionNombre, long proveedorId, string proveedorCodigo, string proveedorNombre, string proveedorNIF, string formaDePagoCodigo, string formaDePagoNombre, string facturaTipo, string facturaMonedaCodigo, string facturaMonedaNombre, string facturaNumero, DateTime facturaFecha, decimal facturaTotalMO, decimal facturaTotalMB, decimal facturaBaseImponibleMO, decimal facturaBaseImponibleMB, decimal facturaImpuestoMO, decimal facturaImpuestoMB, DateTime facturaFechaTipoCambio, decimal facturaTipoCambio)
        {
            this.empresaId = empresaId;
            this.empresaCodigo = empresaCodigo;
            this.empresaNombre = empresaNombre;
            this.empresaMonedaBaseCodigo = empresaMonedaBaseCodigo;
            this.empresaMonedaBaseNombre = empresaMonedaBaseNombre;
            this.delegacionCodigo = delegacionCodigo;
            this.delegacionNombre = delegacionNombre;
            this.proveedorId = proveedorId;
            this.proveedorCodigo = proveedorCodigo;
            this.proveedorNombre = proveedorNombre;
            this.proveedorNIF = proveedorNIF;
            this.formaDePagoCodigo = formaDePagoCodigo;
            this.formaDePagoNombre = formaDePagoNombre;
            this.facturaTipo = facturaTipo;
            this.facturaMonedaCodigo = facturaMonedaCodigo;
            this.facturaMonedaNombre = facturaMonedaNombre;
            this.facturaNumero = facturaNumero;
            this.facturaFecha = facturaFecha;
            this.facturaTotalMO = facturaTotalMO;
            this.facturaTotalMB = facturaTotalMB;
            this.facturaBaseImponibleMO = facturaBaseImponibleMO;
            this.facturaBaseImponibleMB = facturaBaseImponibleMB;
            this.facturaImpuestoMO = facturaImpuestoMO;
            this.facturaImpuestoMB = facturaImpuestoMB;
            this.facturaFechaTipoCambio = facturaFechaTipoCambio;
            this.facturaTipoCambio = facturaTipoCambio;
        }
        #endregion

        #region Metodos Replicados
        /// <summary>
        /// Returns true only when obj is a NodoFacturaDeCompra with the same empresaId,
        /// facturaTipo, proveedorId, facturaNumero and facturaFecha. Names, amounts and currency
        /// fields are ignored. A null obj fails the is check and yields false before any field is
        /// read.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is NodoFacturaDeCompra && 
                    empresaId.Equals(((NodoFacturaDeCompra)obj).empresaId) && 
                    facturaTipo.Equals(((NodoFacturaDeCompra)obj).facturaTipo) && 
                    proveedorId.Equals(((NodoFacturaDeCompra)obj).proveedorId) && 
                    facturaNumero.Equals(((NodoFacturaDeCompra)obj).facturaNumero) && 
                    facturaFecha.Equals(((NodoFacturaDeCompra)obj).facturaFecha));
        }

        public override int GetHashCode()
        {
            // Adds the hash codes of the same five fields that Equals compares, so equal objects
            // always hash alike. proveedorId and facturaFecha are hashed through their ToString
            // text, so the date's hash follows the current culture's default date format.
            return empresaId.GetHashCode() + facturaTipo.GetHashCode() + proveedorId.ToString().GetHashCode() + facturaNumero.GetHashCode() + facturaFecha.ToString().GetHashCode();
        }

        public NodoFacturaDeCompra Clone()
        {
            // Casts the base GetClone result, and throws InvalidCastException if that result is
            // not a NodoFacturaDeCompra.
            return (NodoFacturaDeCompra)GetClone();
        }
        
        /// <summary>
        /// Copies all 26 backing fields from objBO, bypassing the setters, so this object's
        /// persistence state and IsKeyChanged are not updated even if its identity changes.
        /// ImgTipoFactura is not copied. The cast throws InvalidCastException for another
        /// BusinessObject type.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NodoFacturaDeCompra objDTO = (NodoFacturaDeCompra)objBO;
            this.empresaId = objDTO.empresaId;
            this.empresaCodigo = objDTO.empresaCodigo;
            this.empresaNombre = objDTO.empresaNombre;
            this.empresaMonedaBaseCodigo = objDTO.empresaMonedaBaseCodigo;
            this.empresaMonedaBaseNombre = objDTO.empresaMonedaBaseNombre;
            this.delegacionCodigo = objDTO.delegacionCodigo;
            this.delegacionNombre = objDTO.delegacionNombre;
            this.proveedorId = objDTO.proveedorId;
            this.proveedorCodigo = objDTO.proveedorCodigo;
            this.proveedorNombre = objDTO.proveedorNombre;
            this.proveedorNIF = objDTO.proveedorNIF;
            this.formaDePagoCodigo = objDTO.formaDePagoCodigo;
            this.formaDePagoNombre = objDTO.formaDePagoNombre;
            this.facturaTipo = objDTO.facturaTipo;
            this.facturaMonedaCodigo = objDTO.facturaMonedaCodigo;
            this.facturaMonedaNombre = objDTO.facturaMonedaNombre;
            this.facturaNumero = objDTO.facturaNumero;
            this.facturaFecha = objDTO.facturaFecha;
            this.facturaTotalMO = objDTO.facturaTotalMO;
            this.facturaTotalMB = objDTO.facturaTotalMB;
            this.facturaBaseImponibleMO = objDTO.facturaBaseImponibleMO;
            this.facturaBaseImponibleMB = objDTO.facturaBaseImponibleMB;
            this.facturaImpuestoMO = objDTO.facturaImpuestoMO;
            this.facturaImpuestoMB = objDTO.facturaImpuestoMB;
            this.facturaFechaTipoCambio = objDTO.facturaFechaTipoCambio;
            this.facturaTipoCambio = objDTO.facturaTipoCambio;
        }
        #endregion
    }
}
