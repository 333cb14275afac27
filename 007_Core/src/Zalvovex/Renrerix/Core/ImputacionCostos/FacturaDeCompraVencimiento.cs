/*
 * Holds one due-date line of a purchase document, identified by six key parts (company, document
 * type, supplier, invoice number, invoice date and line number), plus amounts, payment data and
 * advance fields, and exposes it through DataContract serialization. Each persisted property
 * setter compares the new value with the current one and calls ChangePersistenceState with
 * Modified only on a real change; the six key setters also raise IsKeyChanged. Display texts such
 * as company or supplier names are plain fields filled from outside and sent as readonly_ members,
 * while the three date texts are computed from the dates. Copy pulls the persisted values from
 * another instance through these setters, so the target is marked modified field by field.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.ImputacionCostos
{
    /// <summary>
    /// The DataContract and DataMember names, not the C# names, are what appears on the wire, and
    /// each DataMember Order fixes where that member sits in the serialized sequence.
    /// </summary>
    [DataContract(Name = "PurchaseInvoiceDue", Namespace = "Core")]
    public class FacturaDeCompraVencimiento:BusinessObject
    {
        /// <summary>
        /// One-character codes for TipoDocumento, matching that property's one-character length
        /// rule.
        /// </summary>
        public const string TIPO_AlBARAN = "A";
        public const string TIPO_FACTURA = "F";

        /// <summary>
        /// The first six fields are the key: their setters raise IsKeyChanged, and the second
        /// constructor takes exactly these six.
        /// </summary>
        private string codEmpresa;
        private string tipoDocumento;
        private int codProveedor;
        private string nroFactura;
        private DateTime fechaFactura;
        private int numero;
        private DateTime fechaVencimiento;
        private decimal importeOrigen;
        private string tipoVencimiento;
        private string reciboRetencion;
        private decimal importeLegal;
        private long idTipoDocumento;
        private DateTime fechaPago;
        
        /// <summary>
        /// Advance fields: type, code, project, the purchase-order company, type and id, and the
        /// advance amount in base and origin currency.
        /// </summary>
        private string anticipoTipo;
        private string anticipoCodigo;
        private string anticipoObra;
        private string anticipoPCompraEmp;
        private string anticipoPCompraTipo;
        private long anticipoPCompraId;
        private decimal anticipoImporteMB;
        private decimal anticipoImporteMO;

        /// <summary>
        /// Starts every string empty, every number zero and the three dates at
        /// DateUtil.NullValueGenexus, which FechaVencimientoToString and FechaPagoToString turn
        /// into an empty string. Fields are written directly, so no ChangePersistenceState call is
        /// made while building.
        /// </summary>
        public FacturaDeCompraVencimiento()
            : base()
        {
            this.codEmpresa = string.Empty;
            this.tipoDocumento = string.Empty;
            this.codProveedor = 0;
            this.nroFactura = string.Empty;
            this.fechaFactura = DateUtil.NullValueGenexus;
            this.numero = 0;
            this.fechaVencimiento = DateUtil.NullValueGenexus;
            this.importeOrigen = 0;
            this.importeLegal = 0;
            this.tipoVencimiento = string.Empty;
            this.reciboRetencion = string.Empty;
            this.idTipoDocumento = 0;
            this.fechaPago = DateUtil.NullValueGenexus;

            this.anticipoTipo = String.Empty;
            this.anticipoCodigo = String.Empty;
            this.anticipoObra = String.Empty;
            this.anticipoPCompraEmp = String.Empty;
            this.anticipoPCompraTipo = String.Empty;
            this.anticipoPCompraId = 0;
            this.anticipoImporteMB = 0;
            this.anticipoImporteMO = 0;
        }

        /// <summary>
        /// Fills only the six key fields, writing them directly so neither IsKeyChanged nor
        /// ChangePersistenceState is touched. Every other field keeps its C# default, so those
        /// strings are null and those dates DateTime.MinValue, not the empty strings and
        /// NullValueGenexus the parameterless constructor sets.
        /// </summary>
        public FacturaDeCompraVencimiento(string emibcod, string facAlbRet, int codProveedor, string nroFactura, DateTime fechaFactura, int numero)
        {
            this.numero = numero;
            this.codEmpresa = emibcod;
            this.tipoDocumento = facAlbRet;
            this.codProveedor = codProveedor;
            this.nroFactura = nroFactura;
            this.fechaFactura = fechaFactura;
        }
                
        /// <summary>
        /// Key property: setting a different value raises IsKeyChanged and marks the object
        /// Modified under the name Emibcod; assigning the current value does nothing.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "Company", Order = 10)]
        public string Empresa
        {
            get
            {
                return codEmpresa;
            }
            set
            {
                if (this.codEmpresa != value)
                {
                    this.codEmpresa = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Emibcod");
                }
            }
        }

        /// <summary>
        /// Key property holding a one-character code such as TIPO_FACTURA or TIPO_AlBARAN, with the
        /// same change handling as Empresa.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "DocumentType", Order = 20)]
        public string TipoDocumento
        {
            get
            {
                return tipoDocumento;
            }
            set
            {
                if (this.tipoDocumento != value)
                {
                    this.tipoDocumento = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoDocumento");
                }
            }
        }

        /// <summary>
        /// Key supplier code; a different int raises IsKeyChanged and records a CodProveedor
        /// modification.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        [DataMember(Name = "Supplier", Order = 30)]
        public int CodProveedor
        {
            get
            {
                return codProveedor;
            }
            set
            {
                if (this.codProveedor != value)
                {
                    this.codProveedor = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "InvoiceNumber", Order = 40)]
        public string NroFactura
        {
            get
            {
                return nroFactura;
            }
            set
            {
                if (this.nroFactura != value)
                {
                    this.nroFactura = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroFactura");
                }
            }
        }

        /// <summary>
        /// Key date; DateTime != also compares the time of day, so a value that differs only in its
        /// time still counts as a key change.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "InvoiceDate", Order = 50)]
        public DateTime FechaFactura
        {
            get
            {
                return fechaFactura;
            }
            set
            {
                if (this.fechaFactura != value)
                {
                    this.fechaFactura = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFactura");
                }
            }
        }

        /// <summary>
        /// Last key part; for example, changing 1 to 2 raises IsKeyChanged and records a Numero
        /// modification, while setting 1 again leaves the state untouched.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "Line", Order = 60)]
        public int Numero
        {
            get
            {
                return numero;
            }
            set
            {
                if (this.numero != value)
                {
                    this.numero = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Numero");
                }
            }
        }


        /// <summary>
        /// From here on, setters mark the object Modified but leave IsKeyChanged alone, since these
        /// values are not part of the key.
        /// </summary>
        [DataMember(Name = "ExpirationDate", Order = 70)]
        public DateTime FechaVencimiento
        {
            get
            {
                return fechaVencimiento;
            }
            set
            {
                if (this.fechaVencimiento != value)
                {
                    this.fechaVencimiento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaVencimiento");
                }
            }
        }

        /// <summary>
        /// decimal != compares numeric value, so replacing 1.0 with 1.00 counts as no change and
        /// records nothing.
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "OriginCurrencyAmount", Order = 80)]
        public decimal ImporteOrigen
        {
            get
            {
                return importeOrigen;
            }
            set
            {
                if (this.importeOrigen != value)
                {
                    this.importeOrigen = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteOrigen");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "LegalCurrencyAmount", Order = 90)]
        public decimal ImporteLegal
        {
            get
            {
                return importeLegal;
            }
            set
            {
                if (this.importeLegal != value)
                {
                    this.importeLegal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteLegal");
                }
            }
        }

        /// <summary>
        /// Has no DataMember attribute, so this and ReciboRetencion are left out of the serialized
        /// contract while still being tracked for persistence.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracter.")]
        public string TipoVencimiento
        {
            get
            {
                return tipoVencimiento;
            }
            set
            {
                if (this.tipoVencimiento != value)
                {
                    this.tipoVencimiento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoVencimiento");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracter.")]
        public string ReciboRetencion
        {
            get
            {
                return reciboRetencion;
            }
            set
            {
                if (this.reciboRetencion != value)
                {
                    this.reciboRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ReciboRetencion");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "DocumentTypeId", Order = 100)]
        public long IdTipoDocumento
        {
            get
            {
                return idTipoDocumento;
            }
            set
            {
                if (this.idTipoDocumento != value)
                {
                    this.idTipoDocumento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoDocumento");
                }
            }
        }

        /// <summary>
        /// Starts at NullValueGenexus, and FechaPagoToString shows it as blank until a real date is
        /// set.
        /// </summary>
        [DataMember(Name = "PaymentDate", Order = 110)]
        public DateTime FechaPago
        {
            get
            {
                return fechaPago;
            }
            set
            {
                if (this.fechaPago != value)
                {
                    this.fechaPago = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaPago");
                }
            }
        }

        /// <summary>
        /// The advance members use DataMember orders from 200 up, which places them after the main
        /// line data in the contract.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember(Name = "AdvanceType", Order = 200)]
        public string AnticipoTipo
        {
            get
            {
                return anticipoTipo;
            }
            set
            {
                if (this.anticipoTipo != value)
                {
                    this.anticipoTipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoTipo");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "AdvanceCode", Order = 210)]
        public string AnticipoCodigo
        {
            get
            {
                return anticipoCodigo;
            }
            set
            {
                if (this.anticipoCodigo != value)
                {
                    this.anticipoCodigo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoCodigo");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "AdvanceProject", Order = 220)]
        public string AnticipoObra
        {
            get
            {
                return anticipoObra;
            }
            set
            {
                if (this.anticipoObra != value)
                {
                    this.anticipoObra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoObra");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "AdvancePurchaseOrderCompany", Order = 230)]
        public string AnticipoPCompraEmp
        {
            get
            {
                return anticipoPCompraEmp;
            }
            set
            {
                if (this.anticipoPCompraEmp != value)
                {
                    this.anticipoPCompraEmp = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoPCompraEmp");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember(Name = "AdvancePurchaseOrderType", Order = 240)]
        public string AnticipoPCompraTipo
        {
            get
            {
                return anticipoPCompraTipo;
            }
            set
            {
                if (this.anticipoPCompraTipo != value)
                {
                    this.anticipoPCompraTipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoPCompraTipo");
                }
            }
        }

        /// <summary>
        /// Numeric purchase-order id of the advance, stored next to the company and type strings
        /// that complete its reference.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "AdvancePurchaseOrderNumber", Order = 250)]
        public long AnticipoPCompraId
        {
            get
            {
                return anticipoPCompraId;
            }
            set
            {
                if (this.anticipoPCompraId != value)
                {
                    this.anticipoPCompraId = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoPCompraId");
                }
            }
        }

        /// <summary>
        /// Advance amount sent as LegalCurrencyAdvancedAmount; AnticipoImporteMO below carries the
        /// origin-currency amount.
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "LegalCurrencyAdvancedAmount", Order = 260)]
        public decimal AnticipoImporteMB
        {
            get
            {
                return anticipoImporteMB;
            }
            set
            {
                if (this.anticipoImporteMB != value)
                {
                    this.anticipoImporteMB = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoImporteMB");
                }
            }
        }

        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "OriginCurrencyAdvancedAmount", Order = 260)]
        public decimal AnticipoImporteMO
        {
            get
            {
                return anticipoImporteMO;
            }
            set
            {
                if (this.anticipoImporteMO != value)
                {
                    this.anticipoImporteMO = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoImporteMO");
                }
            }
        }

        /// <summary>
        /// Computed display text: empty when the due date equals DateUtil.MinValue or
        /// NullValueGenexus, otherwise the current culture's short date. The empty setter gives
        /// DataContract serialization the setter it requires on data members and discards any
        /// incoming value; Order 71 puts this text right after ExpirationDate.
        /// </summary>
        [DataMember(Name = "readonly_ExpirationDate", Order = 71)]
        public string FechaVencimientoToString
        {
            get
            {
                if (this.FechaVencimiento.Equals(DateUtil.MinValue) || this.FechaVencimiento == DateUtil.NullValueGenexus)
                    return String.Empty;
                else
                    return this.FechaVencimiento.ToShortDateString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Tests with &lt;= rather than equality, so any payment date at or before
        /// DateUtil.MinValue, as well as NullValueGenexus, shows as empty.
        /// </summary>
        [DataMember(Name = "readonly_PaymentDate", Order = 111)]
        public string FechaPagoToString
        {
            get
            {
                if (this.fechaPago <= DateUtil.MinValue || this.fechaPago == DateUtil.NullValueGenexus)
                    return String.Empty;
                else
                    return this.fechaPago.ToShortDateString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Blank only when the invoice date is at or before DateUtil.MinValue; any other date is
        /// shown in the culture's short date form.
        /// </summary>
        [DataMember(Name = "readonly_InvoiceDate", Order = 51)]
        public string FechaFacturaToString
        {
            get
            {
                if (this.FechaFactura <= DateUtil.MinValue)
                    return String.Empty;
                else
                    return this.FechaFactura.ToShortDateString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Display-only texts filled by whoever loads the object; their setters store the value
        /// without ChangePersistenceState, so changing them never marks the object modified.
        /// </summary>
        private string empresaToString = String.Empty;
        [DataMember(Name = "readonly_CompanyName", Order = 11)]
        public string EmpresaToString
        {
            get
            {
                return empresaToString;
            }
            set
            {
                empresaToString = value;
            }
        }

        private string delegacionToString = String.Empty;
        [DataMember(Name = "readonly_LocationName", Order = 140)]
        public string DelegacionToString
        {
            get
            {
                return delegacionToString;
            }
            set
            {
                delegacionToString = value;
            }
        }

        private string proveedorToString = String.Empty;
        [DataMember(Name = "readonly_SupplierName", Order = 31)]
        public string ProveedorToString
        {
            get
            {
                return proveedorToString;
            }
            set
            {
                proveedorToString = value;
            }
        }

        private string formaDePagoToString = String.Empty;
        [DataMember(Name = "readonly_PaymentMethodDescripcion", Order = 150)]
        public string FormaDePagoToString
        {
            get
            {
                return formaDePagoToString;
            }
            set
            {
                formaDePagoToString = value;
            }
        }

       
        /// <summary>
        /// Status carries a normal wire name, but, like the display texts, its setter does not
        /// record a modification.
        /// </summary>
        private string estado = String.Empty;
        [DataMember(Name = "Status", Order = 120)]
        public string Estado
        {
            get
            {
                return estado;
            }
            set
            {
                estado = value;
            }
        }


        private string monedaOriToString = String.Empty;
        [DataMember(Name = "readonly_OriginCurrencyDescription", Order = 160)]
        public string MonedaOriToString
        {
            get
            {
                return monedaOriToString;
            }
            set
            {
                monedaOriToString = value;
            }
        }

        private string monedaBaseToString = String.Empty;
        [DataMember(Name = "readonly_BaseCurrencyDescription", Order = 170)]
        public string MonedaBaseToString
        {
            get
            {
                return monedaBaseToString;
            }
            set
            {
                monedaBaseToString = value;
            }
        }

        private string fechaTipoCambioToString = String.Empty;
        [DataMember(Name = "readonly_ DateExchangeRate", Order = 180)]
        public string FechaTipoCambioToString
        {
            get
            {
                return fechaTipoCambioToString;
            }
            set
            {
                fechaTipoCambioToString = value;
            }
        }

        /// <summary>
        /// Exchange rate, zero unless set, also stored without change tracking.
        /// </summary>
        private decimal tipoCambio;
        [DataMember(Name = "ExchangeRateAmount", Order = 130)]
        public decimal TipoCambio
        {
            get
            {
                return this.tipoCambio;
            }
            set
            {
                this.tipoCambio = value;
            }
        }

        private string descripcionProyecto = String.Empty;
        [DataMember(Name = "readonly_ProjectDescription", Order = 270)]
        public string DescripcionProyecto
        {
            get
            {
                return descripcionProyecto;
            }
            set
            {
                descripcionProyecto = value;
            }
        }

        private string descripcionPedidoDeCompra = String.Empty;
        [DataMember(Name = "readonly_PurchaseOrderDescription", Order = 280)]
        public string DescripcionPedidoDeCompra
        {
            get
            {
                return descripcionPedidoDeCompra;
            }
            set
            {
                descripcionPedidoDeCompra = value;
            }
        }
                
        /// <summary>
        /// Casts objBO, so a different BusinessObject type throws InvalidCastException and a null
        /// argument fails on the first property read. Values pass through the setters, so only
        /// fields that differ mark this object Modified, and a differing key part also raises
        /// IsKeyChanged. Display texts, Estado and TipoCambio are not copied and keep this object's
        /// values.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {

            FacturaDeCompraVencimiento objFacturaDeCompraVencimiento = (FacturaDeCompraVencimiento)objBO;

            // Key values come first; each one that differs from the current value raises
            // IsKeyChanged.
            this.Empresa = objFacturaDeCompraVencimiento.Empresa;
            this.TipoDocumento = objFacturaDeCompraVencimiento.TipoDocumento;
            this.CodProveedor = objFacturaDeCompraVencimiento.CodProveedor;
            this.NroFactura = objFacturaDeCompraVencimiento.NroFactura;
            this.FechaFactura = objFacturaDeCompraVencimiento.FechaFactura;
            this.Numero = objFacturaDeCompraVencimiento.Numero;
            this.FechaVencimiento = objFacturaDeCompraVencimiento.FechaVencimiento;
            this.ImporteOrigen = objFacturaDeCompraVencimiento.ImporteOrigen;
            this.ImporteLegal = objFacturaDeCompraVencimiento.ImporteLegal;
            this.TipoVencimiento = objFacturaDeCompraVencimiento.TipoVencimiento;
            this.ReciboRetencion = objFacturaDeCompraVencimiento.ReciboRetencion;
            this.IdTipoDocumento = objFacturaDeCompraVencimiento.IdTipoDocumento;
            this.FechaPago = objFacturaDeCompraVencimiento.FechaPago;

            // Advance fields are copied the same way, each recording its own modification only
            // when it changes.
            this.AnticipoTipo = objFacturaDeCompraVencimiento.AnticipoTipo;
            this.AnticipoCodigo = objFacturaDeCompraVencimiento.AnticipoCodigo;
            this.AnticipoObra = objFacturaDeCompraVencimiento.AnticipoObra;
            this.AnticipoPCompraEmp = objFacturaDeCompraVencimiento.AnticipoPCompraEmp;
            this.AnticipoPCompraTipo = objFacturaDeCompraVencimiento.AnticipoPCompraTipo;
            this.AnticipoPCompraId = objFacturaDeCompraVencimiento.AnticipoPCompraId;
            this.AnticipoImporteMB = objFacturaDeCompraVencimiento.AnticipoImporteMB;
            this.AnticipoImporteMO = objFacturaDeCompraVencimiento.AnticipoImporteMO;
        }
    }
}
