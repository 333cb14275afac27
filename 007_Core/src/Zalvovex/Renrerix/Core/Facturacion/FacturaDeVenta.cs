/*
 * Holds one sales invoice as a change-tracked business object: a header identified by company,
 * series and number, plus its lines and its dues, serialized through DataContract under English
 * member names. Most setters write their field only when the new value differs, then report the
 * change with ChangePersistenceState and a label string. The three key setters also raise
 * IsKeyChanged. Plain get/set members hold descriptions, totals and related objects assigned from
 * outside, and they report nothing. Equals and GetHashCode both derive from the same three key
 * fields. Copy rebuilds this invoice from another through the tracked setters, and
 * verificarExisteVencimientoPago scans the dues to set the serialized payment flag.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Controls;
using Zalvovex.Renrerix;
using EvilAttributes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.Facturacion
{
    /// <summary>
    /// DataContractSerializer writes only members marked DataMember, under the contract name
    /// SalesInvoice in namespace "Core". Members without an Order come first, sorted
    /// alphabetically, then the rest follow by ascending Order. Where several members share an
    /// Order they are sorted alphabetically by name.
    /// </summary>
    [DataContract(Namespace = "Core", Name = "SalesInvoice")]
    public class FacturaDeVenta : BusinessObject
    {
        /// <summary>
        /// Together with serie and nroFactura this forms the invoice identity that Equals and
        /// GetHashCode compare. Their setters are the only ones that set IsKeyChanged.
        /// </summary>
        private string empresa;
        private string serie;
        private long nroFactura;
        private int codDelegacion;
        private string dirEntregaCliente;
        private string promocion;
        private string presupuesto;
        private string partida;
        private string subPartida;
        private DateTime fecha;
        private string referencia;
        private int cliente;
        /// <summary>
        /// Stored as the one-letter text "S" or "N" and exposed as a bool by Contabilizado. Both
        /// constructors start it at "N".
        /// </summary>
        private string contabilizado;
        private string tipoFactura;
        private decimal porcRetFactura;
        private string retBIoAntesIva;
        private string retencionFP;
        private string codRetencion;
        private long codProvinciaRetencion;
        private decimal porcRetencion;
        private string tipoIva;
        private string formaPago;
        private int ultNroLinea;
        private int ultimoRecibo;
        private string monedaOrigen;
        private decimal descuento;
        private string descDirEntrega;
        private string moneda2;
        private decimal impSubvencion;
        private string obraNivel1;
        private string obraNivel2;
        private string obraNivel3;
        private string obraNivel4;
        private long nroReserva;
        private string estadoReImpre;
        private decimal impTipoCambio;
        /// <summary>
        /// Unlike the other dates, the default constructor starts this at DateTime.Today rather
        /// than at DateUtil.NullValueGenexus.
        /// </summary>
        private DateTime fechaTipoCambio;
        private decimal impTotalMOrigen;
        private decimal impTotalMConver;
        private string referencia2;
        private string referencia3;
        private DateTime fechaContabilizacion;
        private DateTime fechaBloqueo;

        private string obraCodigoEditable;
        private string obraTipoNombre;
        private string monedaLegal;

        /// <summary>
        /// No constructor assigns these description fields, so they stay null until something sets
        /// them through their plain properties. Changing them reports nothing to
        /// ChangePersistenceState.
        /// </summary>
        private string descEmpresa;
        private string descMonedaOri;
        private string descFormaPago;
        private string descMonedaLegal;
        private string descDelegacion;
        private string nombreCliente;

        /// <summary>
        /// These totals are only stored and returned; nothing in this class computes them from
        /// Lineas, so whoever fills the lines must also set them.
        /// </summary>
        private decimal totalBaseImponibleMO;
        private decimal totalBaseImponibleMB;
        private decimal totalImpuestoMO;
        private decimal totalImpuestoMB;

        /// <summary>
        /// Only the parameterless constructor creates these containers. After the three-argument
        /// constructor both are null until assigned.
        /// </summary>
        private BusinessContainer<FacturaDeVentaLinea> lineas;
        private BusinessContainer<FacturaDeVentaVencimiento> vencimientos;
        /// <summary>
        /// A one-character value, which fits the length limit of 1 declared on TipoFactura.
        /// </summary>
        public const string TIPO_FACT_MANUAL = "M";


        /// <summary>
        /// Starts every tracked string at empty and every number at zero, so validation and
        /// comparisons never meet null for those fields. monedaLegal, the description fields and
        /// the three related-object fields are left null.
        /// </summary>
        public FacturaDeVenta() : base()
        {
            empresa = String.Empty;
            serie = String.Empty;
            nroFactura = 0;
            codDelegacion = 0;
            dirEntregaCliente = String.Empty;
            promocion = String.Empty;
            presupuesto = String.Empty;
            partida = String.Empty;
            subPartida = String.Empty;
            // fecha, fechaContabilizacion and fechaBloqueo begin at the DateUtil.NullValueGenexus
            // sentinel, which the date-to-string properties and verificarExisteVencimientoPago
            // test against.
            fecha = DateUtil.NullValueGenexus;
            referencia = String.Empty;
            cliente = 0;
            contabilizado = "N";
            tipoFactura = String.Empty;
            porcRetFactura = 0;
            retBIoAntesIva = String.Empty;
            retencionFP = String.Empty;
            codRetencion = String.Empty;
            codProvinciaRetencion = 0;
            porcRetencion = 0;
            tipoIva = String.Empty;
            formaPago = String.Empty;
            ultNroLinea = 0;
            ultimoRecibo = 0;
            monedaOrigen = String.Empty;
            descuento = 0;
            descDirEntrega = String.Empty;
            moneda2 = String.Empty;
            impSubvencion = 0;
            obraNivel1 = String.Empty;
            obraNivel2 = String.Empty;
            obraNivel3 = String.Empty;
            obraNivel4 = String.Empty;
            nroReserva = 0;
            estadoReImpre = String.Empty;
            impTipoCambio = 0;
            impTotalMOrigen = 0;
            impTotalMConver = 0;
            fechaTipoCambio = DateTime.Today;
            referencia2 = String.Empty;
            referencia3 = String.Empty;
            fechaContabilizacion = DateUtil.NullValueGenexus;
            fechaBloqueo = DateUtil.NullValueGenexus;

            obraCodigoEditable = String.Empty;
            obraTipoNombre = String.Empty;

            // Empty containers let Copy and verificarExisteVencimientoPago iterate right away
            // without a null check on a new instance.
            lineas = new BusinessContainer<FacturaDeVentaLinea>();
            vencimientos = new BusinessContainer<FacturaDeVentaVencimiento>();
        }

        /// <summary>
        /// Sets only the three key fields and contabilizado. Every other string is null, the dates
        /// hold default(DateTime), and lineas and vencimientos are null. A caller that later reads
        /// those members, as Copy does with the collections, must assign them first.
        /// </summary>
        public FacturaDeVenta(string empresa, string serie, long numero)
            : base()
        {
            this.empresa = empresa;
            this.serie = serie;
            this.nroFactura = numero;
            // Keeps Contabilizado reading false on this path too, because its getter calls Equals
            // on this field and would throw NullReferenceException if it were null.
            contabilizado = "N";
        }

        /// <summary>
        /// The attributes declare that the value is required, at most 10 characters and not blank,
        /// each with the message shown. The DataMember Order of 10 puts the company first among the
        /// ordered members.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "Company", Order = 10)]
        public string Empresa
        {
            get { return empresa; }
            set
            {
                // String != compares values, so assigning an equal string leaves the object
                // unmodified and leaves IsKeyChanged as it was.
                if (empresa != value)
                {
                    empresa = value;
                    // Set before the state change so that code reacting to ChangePersistenceState
                    // already sees that a key field moved. It is never cleared here.
                    IsKeyChanged = true;
                    ChangePersistenceState( PersistenceStateEnum.Modified, "Empresa");   
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "Series", Order = 20)]
        public string Serie
        {
            get { return serie; }
            set
            {
                if (serie != value)
                {
                    serie = value;
                    IsKeyChanged = true;
                    ChangePersistenceState( PersistenceStateEnum.Modified, "Serie");   
                }
            }
        }

        /// <summary>
        /// The maximum is fifteen nines, matching the number(15) in the message. This is far below
        /// long.MaxValue, so the attribute, not the type, sets the real limit.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxValue(999999999999999, "El valor máximo es number(15)")]
        [DataMember(Name = "InvoiceNumber", Order = 30)]
        public long NroFactura
        {
            get { return nroFactura; }
            set
            {
                if (nroFactura != value)
                {
                    nroFactura = value;
                    IsKeyChanged = true;
                    ChangePersistenceState( PersistenceStateEnum.Modified, "NroFactura");   
                }
            }
        }

        /// <summary>
        /// Not part of the identity, so unlike the three fields above it reports a change without
        /// touching IsKeyChanged.
        /// </summary>
        [ValidateMaxValue(999999999, "El valor máximo es number(9)")]
        [DataMember(Name = "LocationCode", Order = 40)]
        public int CodDelegacion
        {
            get { return codDelegacion; }
            set
            {
                if (codDelegacion != value)
                {
                    codDelegacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodDelegacion");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "CustomerDeliveryAddress", Order = 50)]
        public string DirEntregaCliente
        {
            get { return dirEntregaCliente; }
            set
            {
                if (dirEntregaCliente != value)
                {
                    dirEntregaCliente = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DirEntregaCliente");
                }
            }
        }

        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        [DataMember(Name = "PromotionCode", Order = 60)]
        public string Promocion
        {
            get { return promocion; }
            set
            {
                if (promocion != value)
                {
                    promocion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Promocion");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "EstimateCode", Order = 70)]
        public string Presupuesto
        {
            get { return presupuesto; }
            set
            {
                if (presupuesto != value)
                {
                    presupuesto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }
        }

        /// <summary>
        /// Has no DataMember, so DataContract serialization skips it, and the serialized invoice
        /// never carries Partida or SubPartida.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Partida
        {
            get { return partida; }
            set
            {
                if (partida != value)
                {
                    partida = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Partida");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SubPartida
        {
            get { return subPartida; }
            set
            {
                if (subPartida != value)
                {
                    subPartida = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubPartida");
                }
            }
        }

        /// <summary>
        /// Carries no validation attribute, so any DateTime, including the NullValueGenexus
        /// sentinel, is accepted and serialized as InvoiceDate.
        /// </summary>
        [DataMember(Name = "InvoiceDate", Order = 100)]
        public DateTime Fecha
        {
            get { return fecha; }
            set
            {
                if (fecha != value)
                {
                    fecha = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [DataMember(Name = "Reference", Order = 110)]
        public string Referencia
        {
            get { return referencia; }
            set
            {
                if (referencia != value)
                {
                    referencia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Referencia");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "Reference2", Order = 111)]
        public string Referencia2
        {
            get { return referencia2; }
            set
            {
                if (referencia2 != value)
                {
                    referencia2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Referencia2");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "Reference3", Order = 112)]
        public string Referencia3
        {
            get { return referencia3; }
            set
            {
                if (referencia3 != value)
                {
                    referencia3 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Referencia3");
                }
            }
        }

        [DataMember(Name = "AccountingDate", Order = 113)]
        public DateTime FechaContabilizacion
        {
            get { return fechaContabilizacion; }
            set
            {
                if (fechaContabilizacion != value)
                {
                    fechaContabilizacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaContabilizacion");
                }
            }
        }

        [DataMember(Name = "LockDate", Order = 114)]
        public DateTime FechaBloqueo
        {
            get { return fechaBloqueo; }
            set
            {
                if (fechaBloqueo != value)
                {
                    fechaBloqueo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaBloqueo");
                }
            }
        }

        /// <summary>
        /// DataMember without Name or Order, so it is serialized under its property name ahead of
        /// all ordered members.
        /// </summary>
        [DataMember]
        public string ObraCodigoEditable
        {
            get { return obraCodigoEditable; }
            set
            {
                if (obraCodigoEditable != value)
                {
                    obraCodigoEditable = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraCodigoEditable");
                }
            }
        }

        [DataMember]
        public string ObraTipoNombre
        {
            get { return obraTipoNombre; }
            set
            {
                if (obraTipoNombre != value)
                {
                    obraTipoNombre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraTipoNombre");
                }
            }
        }

        [ValidateMaxValue(999999999, "El valor máximo es number(9)")]
        [DataMember(Name = "ClientCode", Order = 120)]
        public int Cliente
        {
            get { return cliente; }
            set
            {
                if (cliente != value)
                {
                    cliente = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Cliente");
                }
            }
        }

        [DataMember(Name = "IsAccounted", Order = 130)]
        public Boolean Contabilizado
        {
            // Only the exact, case-sensitive "S" reads as true. "s", an empty string or any other
            // text reads as false.
            get { return (contabilizado.Equals("S") ? true : false); }
            set
            {
                // Maps true to "S" and false to "N", so this setter only ever writes one of those
                // two letters.
                if (value)
                {
                    contabilizado = "S";
                }
                else
                {
                    contabilizado = "N";
                }
                // Sits outside any equality check, so assigning the current value still marks the
                // object Modified. This happens whenever Copy runs, for example.
                ChangePersistenceState(PersistenceStateEnum.Modified, "Contabilizado");
            }
        }

        /// <summary>
        /// Limited to one character. TIPO_FACT_MANUAL is one such value.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember(Name = "InvoiceType", Order = 140)]
        public string TipoFactura
        {
            get { return tipoFactura; }
            set
            {
                if (tipoFactura != value)
                {
                    tipoFactura = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoFactura");
                }
            }
        }

        /// <summary>
        /// The limit is given as a double literal because C# attribute arguments cannot be decimal
        /// constants. The property has no DataMember, so it is not serialized.
        /// </summary>
        [ValidateMaxValue( 999999.99, "El valor máximo es number(6.2)")]
        public decimal PorcRetFactura
        {
            get { return porcRetFactura; }
            set
            {
                if (porcRetFactura != value )
                {
                    porcRetFactura = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcRetFactura");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string RetBIoAntesIva
        {
            get { return retBIoAntesIva; }
            set
            {
                if (retBIoAntesIva != value)
                {
                    retBIoAntesIva = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "RetBIoAntesIva");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string RetencionFP
        {
            get { return retencionFP; }
            set
            {
                if (retencionFP != value)
                {
                    retencionFP = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "RetencionFP");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string CodRetencion
        {
            get { return codRetencion; }
            set
            {
                if (codRetencion != value)
                {
                    codRetencion = value;
                    // Reports the change under the label "CodRetenciones" rather than the property
                    // name, so anything keyed by the label sees that string.
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodRetenciones");
                }
            }
        }

        [ValidateMaxValue(999999999999999999, "El valor máximo es number(18)")]
        public long CodProvinciaRetencion
        {
            get { return codProvinciaRetencion; }
            set
            {
                if (codProvinciaRetencion != value)
                {
                    codProvinciaRetencion = value;
                    // Reports under the label "ProvinciaRet", not "CodProvinciaRetencion".
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProvinciaRet");
                }
            }
        }

        [ValidateMaxValue(999999.99, "El valor máximo es number(6.2)")]
        public decimal PorcRetencion
        {
            get { return porcRetencion; }
            set
            {
                if (porcRetencion != value)
                {
                    porcRetencion = value;
                    // Reports under the label "PorcentajeRet", not "PorcRetencion".
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcentajeRet");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember(Name = "VATRate", Order = 150)]
        public string TipoIva
        {
            get { return tipoIva; }
            set
            {
                if (tipoIva != value)
                {
                    tipoIva = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoIva");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "PaymentMethod", Order = 160)]
        public string FormaPago
        {
            get { return formaPago; }
            set
            {
                if (formaPago != value)
                {
                    formaPago = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FormaPago");
                }
            }
        }

        [ValidateMaxValue(999999999, "El valor máximo es number(9)")]
        public int UltNroLinea
        {
            get { return ultNroLinea; }
            set
            {
                if (ultNroLinea != value)
                {
                    ultNroLinea = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltNroLinea");
                }
            }
        }

        [ValidateMaxValue(999999999, "El valor máximo es number(9)")]
        public int UltimoRecibo
        {
            get { return ultimoRecibo; }
            set
            {
                if (ultimoRecibo != value)
                {
                    ultimoRecibo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimoRecibo");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "CurrencyOrigen", Order = 170)]
        public string MonedaOrigen
        {
            get { return monedaOrigen; }
            set
            {
                if (monedaOrigen != value)
                {
                    monedaOrigen = value;
                    // Reports under the label "Moneda", not "MonedaOrigen".
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Moneda");
                }
            }
        }

        [ValidateMaxValue(999999.99, "El valor máximo es number(6.2)")]
        [DataMember(Name = "Discount", Order = 180)]
        public decimal Descuento
        {
            get { return descuento; }
            set
            {
                if (descuento != value)
                {
                    descuento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descuento");
                }
            }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        public string DescDirEntrega
        {
            get { return descDirEntrega; }
            set
            {
                if (descDirEntrega != value)
                {
                    descDirEntrega = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescDirEntrega");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string Moneda2
        {
            get { return moneda2; }
            set
            {
                if (moneda2 != value)
                {
                    moneda2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Moneda2");
                }
            }
        }

        [ValidateMaxValue(999999999999999999, "El valor máximo es number(18.2)")]
        public decimal ImpSubvencion
        {
            get { return impSubvencion; }
            set
            {
                if (impSubvencion != value)
                {
                    impSubvencion = value;
                    // Reports under the label "ImporteSubv", not "ImpSubvencion".
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteSubv");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string ObraNivel1
        {
            get { return obraNivel1; }
            set
            {
                if (obraNivel1 != value)
                {
                    obraNivel1 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraNivel1");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string ObraNivel2
        {
            get { return obraNivel2; }
            set
            {
                if (obraNivel2 != value)
                {
                    obraNivel2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraNivel2");
                }
            }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string ObraNivel3
        {
            get { return obraNivel3; }
            set
            {
                if (obraNivel3 != value)
                {
                    obraNivel3 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraNivel3");
                }
            }
        }

        [ValidateMaxLength(6, "El largo no puede superar 6 caracteres.")]
        public string ObraNivel4
        {
            get { return obraNivel4; }
            set
            {
                if (obraNivel4 != value)
                {
                    obraNivel4 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraNivel4");
                }
            }
        }

        [ValidateMaxValue(999999999999999999, "El valor máximo es number(18)")]
        public long NroReserva
        {
            get { return nroReserva; }
            set
            {
                if (nroReserva != value)
                {
                    nroReserva = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroReserva");
                }
            }
        }

        [ValidateMaxLength(23, "El largo no puede superar 23 caracteres.")]
        public string EstadoReImpre
        {
            get { return estadoReImpre; }
            set
            {
                if (estadoReImpre != value)
                {
                    estadoReImpre = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EstadoReImpre");
                }
            }
        }

        /// <summary>
        /// Serialized with Order 190, just before the two totals that follow.
        /// </summary>
        [ValidateMaxValue(999999999999999.9999, "El valor máximo es number(15.6)")]
        [DataMember(Name = "AmountExchangeRate", Order = 190)]
        public decimal ImpTipoCambio
        {
            get { return impTipoCambio; }
            set
            {
                if (impTipoCambio != value)
                {
                    impTipoCambio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImpTipoCambio");
                }
            }
        }

        /// <summary>
        /// Shares Order 200 with Lineas, so the serializer orders the two alphabetically by
        /// contract name: AmountTotalCurrencyOrigin before InvoiceLines.
        /// </summary>
        [ValidateMaxValue(99999999999999999.99, "El valor máximo es number(17.2)")]
        [DataMember(Name = "AmountTotalCurrencyOrigin", Order = 200)]
        public decimal ImpTotalMOrigen
        {
            get { return impTotalMOrigen; }
            set
            {
                if (impTotalMOrigen != value)
                {
                    impTotalMOrigen = value;
                    // Reports under the label "ImpTotalOrigen", not "ImpTotalMOrigen".
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImpTotalOrigen");
                }
            }
        }

        /// <summary>
        /// Shares Order 210 with Vencimientos, so AmountTotalCurrencyConvert is written before
        /// Dues.
        /// </summary>
        [ValidateMaxValue(99999999999999999.99, "El valor máximo es number(17.2)")]
        [DataMember(Name = "AmountTotalCurrencyConvert", Order = 210)]
        public decimal ImpTotalMConver
        {
            get { return impTotalMConver; }
            set
            {
                if (impTotalMConver != value)
                {
                    impTotalMConver = value;
                    // Reports under the label "ImpTotalConver", not "ImpTotalMConver".
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImpTotalConver");
                }
            }
        }

        /// <summary>
        /// Shares Order 220 with EmpresaFacVenta, so CompanySales is written before
        /// DateExchangeRate.
        /// </summary>
        [DataMember(Name = "DateExchangeRate", Order = 220)]
        public DateTime FechaTipoCambio
        {
            get { return fechaTipoCambio; }
            set
            {
                if (fechaTipoCambio != value)
                {
                    fechaTipoCambio = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaTipoCambio");
                }
            }
        }

        /// <summary>
        /// An auto-property with no DataMember and no change tracking. It is neither serialized nor
        /// copied by Copy.
        /// </summary>
        public string ImgTipoFactura { get; set; }

        /// <summary>
        /// Order 230 is shared with MonedaLegal and ClienteFacVenta, so the three are written
        /// alphabetically: ClientSales, CurrencyLegalCode, IsLastProjectCertInvoiced. As an
        /// auto-property it never reports a change.
        /// </summary>
        [DataMember(Name = "IsLastProjectCertInvoiced", Order = 230)]
        public bool UltimaFactCertDeProyecto { get; set; }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "CurrencyLegalCode", Order = 230)]
        public string MonedaLegal
        {
            get { return monedaLegal; }
            set
            {
                if (monedaLegal != value)
                {
                    monedaLegal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaLegal");
                }
            }
        }

        public string FechaFacturaToString
        {
            get 
            {
                // Only the DateUtil.MinValue sentinel gives an empty string.
                // FechaTipoCambioToString also tests NullValueGenexus, but this check does not.
                if (fecha == DateUtil.MinValue) return String.Empty;
                // In a custom format string the "/" is replaced by the current culture's date
                // separator, so the output is day, month and four-digit year joined by that
                // separator.
                return fecha.ToString("dd/MM/yyyy");
            }
        }

        public string FechaTipoCambioToString
        {
            get 
            {
                // Treats anything at or before DateUtil.MinValue, and the NullValueGenexus
                // sentinel, as no date, and returns an empty string.
                if (fechaTipoCambio <= DateUtil.MinValue || fechaTipoCambio == DateUtil.NullValueGenexus) return String.Empty;
                // ToShortDateString follows the current culture, so the field order and separators
                // differ from the fixed day/month/year layout of FechaFacturaToString.
                return fechaTipoCambio.ToShortDateString();
            }
        }

        /// <summary>
        /// These description properties are serialized under names prefixed "readonly_". Each Order
        /// sits just after its code field, for example 11 after Company at 10, so each description
        /// travels beside its code.
        /// </summary>
        [DataMember(Name = "readonly_CompanyAndCompanyCode", Order = 11)]
        public string EmpresaFactura
        {
            get { return descEmpresa; }
            set { descEmpresa = value; }
        }

        [DataMember(Name = "readonly_LocationAndLocationCode", Order = 41)]
        public string DelegacionFactura
        {
            get { return descDelegacion; }
            set { descDelegacion = value; }
        }

        [DataMember(Name = "readonly_PaymentMethodAndPaymentMethodCode", Order = 161)]
        public string FormaPagoFactura
        {
            get { return descFormaPago; }
            set { descFormaPago = value; }
        }

        [DataMember(Name = "readonly_CurrencyAndCurrencyCode", Order = 171)]
        public string MonedaOrigenNombre
        {
            get { return descMonedaOri; }
            set { descMonedaOri = value; }
        }

        [DataMember(Name = "readonly_LegalCurrencyAndLegalCurrencyCode", Order = 231)]
        public string MonedaLegalNombre
        {
            get { return descMonedaLegal; }
            set { descMonedaLegal = value; }
        }

        [DataMember(Name = "readonly_ClientAndClientCode", Order = 121)]
        public string ClienteNombre
        {
            get { return nombreCliente; }
            set { nombreCliente = value;  }
        }

        /// <summary>
        /// The four totals have DataMember without Order, so they are written first,
        /// alphabetically, before every ordered member.
        /// </summary>
        [DataMember]
        public decimal TotalBaseImponibleMO
        {
            get { return totalBaseImponibleMO; }
            set { totalBaseImponibleMO = value;  }
        }

        [DataMember]
        public decimal TotalBaseImponibleMB
        {
            get { return totalBaseImponibleMB; }
            set { totalBaseImponibleMB = value; }
        }

        [DataMember]
        public decimal TotalImpuestoMO
        {
            get { return totalImpuestoMO; }
            set { totalImpuestoMO = value; }
        }

        [DataMember]
        public decimal TotalImpuestoMB
        {
            get { return totalImpuestoMB; }
            set { totalImpuestoMB = value; }
        }

        /// <summary>
        /// Replacing the whole container reports a change. Adding to or removing from the existing
        /// container goes through BusinessContainer and is not reported by this property.
        /// </summary>
        [DataMember(Name = "InvoiceLines", Order = 200)]
        public BusinessContainer<FacturaDeVentaLinea> Lineas
        {
            get { return lineas; }
            set
            {
                lineas = value;
                // Fires even when the same container is assigned again, because there is no
                // equality check here.
                ChangePersistenceState(PersistenceStateEnum.Modified, "Lineas");
            }
        }

        [DataMember(Name = "Dues", Order = 210)]
        public BusinessContainer<FacturaDeVentaVencimiento> Vencimientos
        {
            get { return vencimientos; }
            // Unlike Lineas, replacing the dues container reports no change, so Copy's
            // reassignment of Vencimientos does not by itself mark the invoice Modified.
            set { vencimientos = value; }
        }

        /// <summary>
        /// The constructors never create these three related-object fields, so they are null until
        /// assigned through their properties.
        /// </summary>
        BusinessContainer<TipoIva> tiposIvaFacVenta;

        Zalvovex.Renrerix.Core.Terceros.ClienteTercerosBCtl clienteFacVenta;

        Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresaFacVenta;

        [DataMember(Name = "CompanySales", Order = 220)]
        public EmpresaBCtl EmpresaFacVenta
        {
            get
            {
                return empresaFacVenta;
            }
            set
            {
                // Assigning the same reference again skips the change report, the same as for the
                // value-typed properties.
                if (empresaFacVenta != value)
                {
                    empresaFacVenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaFacVenta");
                }
            }
        }

        [DataMember(Name = "ClientSales", Order = 230)]
        public ClienteTercerosBCtl ClienteFacVenta
        {
            get
            {
                return clienteFacVenta;
            }
            set
            {
                if (clienteFacVenta != value)
                {
                    clienteFacVenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ClienteFacVenta");
                }
            }
        }

        /// <summary>
        /// Has no DataMember, so the VAT types are not serialized with the invoice, unlike
        /// EmpresaFacVenta and ClienteFacVenta.
        /// </summary>
        public BusinessContainer<TipoIva> TiposIvaFacVenta
        {
            get
            {
                return tiposIvaFacVenta;
            }
            set
            {
                if (tiposIvaFacVenta != value)
                {
                    tiposIvaFacVenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TiposIvaFacVenta");
                }
            }
        }

        /// <summary>
        /// A cached result. It keeps whatever was last assigned, or last computed by
        /// verificarExisteVencimientoPago, until one of them runs again. It is serialized as
        /// IsPaymentDue.
        /// </summary>
        bool existeVencimientoPago;
        [DataMember(Name = "IsPaymentDue", Order = 240)]
        public Boolean ExisteVencimientoPago
        {
            get { return existeVencimientoPago; }
            set { existeVencimientoPago = value; }
        }

        /// <summary>
        /// Recomputes ExisteVencimientoPago from the current dues and returns it, overwriting any
        /// value set directly through the property.
        /// </summary>
        public bool verificarExisteVencimientoPago()
        {
            // Cleared first so that a null or empty dues container gives false instead of keeping
            // a stale true.
            ExisteVencimientoPago = false;
            if (Vencimientos != null)
            {
                foreach (FacturaDeVentaVencimiento vencimiento in Vencimientos)
                {
                    // A due counts once its FechaCobro is later than the NullValueGenexus
                    // sentinel. For example, with three dues where only the second has a
                    // FechaCobro after the sentinel, the loop stops at the second and the method
                    // returns true.
                    if (vencimiento.FechaCobro > DateUtil.NullValueGenexus)
                    {
                        ExisteVencimientoPago = true;
                        break;
                    }
                }
            }
            // Returns the flag that the loop left in the property, so the returned value and the
            // stored value always agree.
            return ExisteVencimientoPago;
        }

        /// <summary>
        /// Two invoices are equal when company, series and number match, using ordinal,
        /// case-sensitive string comparison. Instances of derived types also pass the type check.
        /// This instance's empresa and serie must be non-null, because Equals is called on them.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is FacturaDeVenta
                    && empresa.Equals(((FacturaDeVenta)obj).Empresa)
                    && serie.Equals(((FacturaDeVenta)obj).Serie)
                    && nroFactura.Equals(((FacturaDeVenta)obj).NroFactura));
        }

        public override int GetHashCode()
        {
            // String.Concat turns the number into text and treats a null string as empty, so
            // company "01", series "A" and number 5 hash the text "01A5". Equal invoices always
            // build the same text. Because the hash follows the key fields, changing a key while
            // the object is in a hashed collection leaves it filed under its old hash.
            return getSHA1(string.Concat(empresa, serie, nroFactura)).GetHashCode();
        }

        /// <summary>
        /// Casts the base GetClone result, so it throws InvalidCastException if that result is not
        /// a FacturaDeVenta.
        /// </summary>
        public FacturaDeVenta Clone()
        {
            return (FacturaDeVenta)this.GetClone();
        }

        /// <summary>
        /// The argument must be a FacturaDeVenta with non-null Lineas and Vencimientos. Otherwise
        /// the cast throws InvalidCastException, or the foreach loops throw NullReferenceException.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            FacturaDeVenta objFacVenta = (FacturaDeVenta)objBO;
            // Copies through the property setters rather than the fields, so every differing value
            // is reported to ChangePersistenceState, and differing key values also set
            // IsKeyChanged.
            this.Empresa = objFacVenta.Empresa;
            this.EmpresaFactura = objFacVenta.EmpresaFactura;
            this.Serie = objFacVenta.Serie;
            this.NroFactura = objFacVenta.NroFactura;
            this.CodDelegacion = objFacVenta.CodDelegacion;
            this.DirEntregaCliente = objFacVenta.DirEntregaCliente;
            this.Promocion = objFacVenta.Promocion;
            this.Presupuesto = objFacVenta.Presupuesto;
            this.Partida = objFacVenta.Partida;
            this.SubPartida = objFacVenta.SubPartida;
            this.Fecha = objFacVenta.Fecha;
            this.Referencia = objFacVenta.Referencia;
            this.Referencia2 = objFacVenta.Referencia2;
            this.Referencia3 = objFacVenta.Referencia3;
            this.FechaContabilizacion = objFacVenta.FechaContabilizacion;
            this.FechaBloqueo = objFacVenta.FechaBloqueo;
            this.Cliente = objFacVenta.Cliente;
            // The Contabilizado setter reports a change even when the value is the same, so every
            // Copy marks this object Modified at least once.
            this.Contabilizado = objFacVenta.Contabilizado;
            this.TipoFactura = objFacVenta.TipoFactura;
            this.PorcRetFactura = objFacVenta.PorcRetFactura;
            this.RetBIoAntesIva = objFacVenta.RetBIoAntesIva;
            this.RetencionFP = objFacVenta.RetencionFP;
            this.CodRetencion = objFacVenta.CodRetencion;
            this.CodProvinciaRetencion = objFacVenta.CodProvinciaRetencion;
            this.PorcRetencion = objFacVenta.PorcRetencion;
            this.TipoIva = objFacVenta.TipoIva;
            this.FormaPago = objFacVenta.FormaPago;
            this.UltNroLinea = objFacVenta.UltNroLinea;
            this.UltimoRecibo = objFacVenta.UltimoRecibo;
            this.MonedaOrigen = objFacVenta.MonedaOrigen;
            this.MonedaLegal = objFacVenta.MonedaLegal;
            this.Descuento = objFacVenta.Descuento;
            this.DescDirEntrega = objFacVenta.DescDirEntrega;
            this.Moneda2 = objFacVenta.Moneda2;
            this.ImpSubvencion = objFacVenta.ImpSubvencion;
            this.ObraNivel1 = objFacVenta.ObraNivel1;
            this.ObraNivel2 = objFacVenta.ObraNivel2;
            this.ObraNivel3 = objFacVenta.ObraNivel3;
            this.ObraNivel4 = objFacVenta.ObraNivel4;
            this.NroReserva = objFacVenta.NroReserva;
            this.EstadoReImpre = objFacVenta.EstadoReImpre;
            this.ImpTipoCambio = objFacVenta.ImpTipoCambio;
            this.FechaTipoCambio = objFacVenta.FechaTipoCambio;
            this.ImpTotalMOrigen = objFacVenta.ImpTotalMOrigen;
            this.ImpTotalMConver = objFacVenta.ImpTotalMConver;
            // Only these description properties and EmpresaFactura are copied. DelegacionFactura,
            // FormaPagoFactura, the four totals, the Obra editable and type fields,
            // ImgTipoFactura, UltimaFactCertDeProyecto, ExisteVencimientoPago and the three
            // related-object properties keep this instance's values.
            this.ClienteNombre = objFacVenta.ClienteNombre;
            this.MonedaOrigenNombre = objFacVenta.MonedaOrigenNombre;
            this.MonedaLegalNombre = objFacVenta.MonedaLegalNombre;
            // New containers are created, so this invoice never shares its line collection with
            // the source.
            this.Lineas = new BusinessContainer<FacturaDeVentaLinea>();
            foreach (FacturaDeVentaLinea lineaAux in objFacVenta.Lineas)
            {
                // Each line is copied into a new FacturaDeVentaLinea through that line's own Copy,
                // so later edits to the copy's lines do not reach the source's lines.
                FacturaDeVentaLinea lineaAux2 = new FacturaDeVentaLinea();
                lineaAux2.Copy(lineaAux);
                this.Lineas.Add(lineaAux2);
            }
            // Dues are deep-copied the same way as lines, each through a new
            // FacturaDeVentaVencimiento and its Copy, preserving the source order.
            this.Vencimientos = new BusinessContainer<FacturaDeVentaVencimiento>();
            foreach (FacturaDeVentaVencimiento vencimientoAux in objFacVenta.Vencimientos)
            {
                FacturaDeVentaVencimiento vencimientoAux2 = new FacturaDeVentaVencimiento();
                vencimientoAux2.Copy(vencimientoAux);
                this.Vencimientos.Add(vencimientoAux2);
            }
        }
    }
}
