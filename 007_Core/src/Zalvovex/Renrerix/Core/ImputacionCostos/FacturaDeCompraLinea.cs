/*
 * Holds one line of a purchase document, either an invoice or a delivery note, and keeps it
 * serializable under the "PurchaseInvoiceLine" data contract. The two constructors write the
 * backing fields directly, so neither one reports any change. After construction, each persisted
 * property setter compares the incoming value first and only then calls ChangePersistenceState
 * with Modified and a tag name. The six setters that make up the line's identity also raise
 * IsKeyChanged, and Equals, GetHashCode and Copy are all built on those same six values. A second
 * group of properties serves grid display only: they raise OnPropertyChanged instead and carry no
 * DataMember.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.ImputacionCostos
{
    /// <summary>
    /// Because the class uses DataContract, DataContractSerializer writes only members marked
    /// DataMember. Everything without that attribute stays out of the wire format: the region "sin
    /// atributos", Portes, the UnidadesPedido pair, PersistenceStateInicial, the Img properties and
    /// IsSelected. Members marked readonly_ are still written and read like any other member.
    /// </summary>
    [DataContract(Name = "PurchaseInvoiceLine", Namespace = "Core")]
    public class FacturaDeCompraLinea : BusinessObject
    {
        #region Constructors
        /// <summary>
        /// Sets every field in the table to a neutral default: empty strings, zeros and false.
        /// Because the fields are written directly and no setter runs, a new instance calls neither
        /// ChangePersistenceState nor IsKeyChanged. Several fields declared next to their
        /// properties are left null: tipoFactura, codigoArticulo, umCod, descCodIva, monedaLegal
        /// and the image and selection fields.
        /// </summary>
        public FacturaDeCompraLinea()
        {      
            // The key strings start empty rather than null. Equals and GetHashCode call methods on
            // codEmpresa, tipoDocumento and nroFactura, so they depend on these fields not being
            // null.
            this.codEmpresa = string.Empty;
            this.tipoDocumento = string.Empty;
            this.codProveedor = 0;
            this.nroFactura = string.Empty;
            // The invoice date starts at the DateUtil.NullValueGenexus value, not at
            // DateTime.MinValue. Code that tests for "no date" on this field should compare
            // against that same value.
            this.fechaFactura = DateUtil.NullValueGenexus;
            this.contadorLineas = 0;
                
            this.tipoRetencion = string.Empty;
            this.promocion = string.Empty;
            this.presupuesto = string.Empty;
            this.partida = string.Empty;
            this.subPartida = string.Empty;
                
            this.codArticulo = string.Empty;
            this.descArticulo = string.Empty;
            this.unidades = 0;
            this.precio = 0;
            this.descuento = 0;
                
            this.codIva = string.Empty;
            // new DateTime(1,1,1) is the same as DateTime.MinValue. This differs from the sentinel
            // used for fechaFactura, so an empty value does not look the same on the two date
            // fields.
            this.fechaCopiaAsiento = new DateTime(1,1,1);
            this.portes = 0;
            this.baseImponible = 0;
            this.concepto = string.Empty;
                
            this.obra = string.Empty;
            this.capitulo = string.Empty;
            this.descompuesto = string.Empty;
            this.contrato = 0;
            this.centroCosto = string.Empty;
                
            this.descCCosto = string.Empty;
            this.baseImponibleOrigen = 0;
            this.obraZona1 = string.Empty;
            this.obraZona2 = string.Empty;
            this.obraZona3 = string.Empty;
                
            this.obraZona4 = string.Empty;
            this.codInmovilizado = string.Empty;
            this.reparConsumo = string.Empty;
            this.cCosto1 = string.Empty;
            this.cCosto2 = string.Empty;
                
            this.cCosto3 = string.Empty;
            this.cCosto4 = string.Empty;
            this.cuentaLinea = string.Empty;
            this.codProducto = string.Empty;
            this.facturado = string.Empty;
                
            this.serieFactura = string.Empty;
            this.numeroFactura = 0;
            this.empresaFactura = string.Empty;
            this.propInquilino = string.Empty;
            this.codIntercambio = 0;

            this.familiaArt = string.Empty;
            this.unidadesVend = 0;
            this.precioVenta = 0;
            this.nroLineaImfra = 0;
            this.pCompraEmp = string.Empty;

            this.pCompraId = 0;
            this.pCompraTipo = string.Empty;
            this.pCompraLinea = 0;
            this.codUnitario = string.Empty;
            this.nroAsiento = 0;

            this.nroMovimiento = 0;
            this.gtoEstruct1 = string.Empty;
            this.gtoEstruct2 = string.Empty;
            this.gtoEstruct3 = string.Empty;
            this.gtoEstruct4 = string.Empty;

            this.gtoEstruct5 = string.Empty;
            this.categoriaGP = string.Empty;
            this.codGasto = string.Empty;
            this.descGasto = string.Empty;
            this.gPTrabajador = 0;

            this.almacen = string.Empty;
            this.cuentaContab = string.Empty;
            this.nroAsiAlbaran = 0;
            this.nroMovAlbaran = 0;
            this.idArticulo = 0;

            this.precioMonedaOrigen = 0;

            this.anticipoTipo = string.Empty;
            this.anticipoCodigo = string.Empty;
            this.anticipoObra = string.Empty;
            this.anticipoPCompraEmp = string.Empty;
            this.anticipoPCompraTipo = string.Empty;

            this.anticipoPCompraId = 0;
            // Both advance-payment flags start false, and both numeric advance ids start at 0.
            this.anticipoFusionarVtos = false;
            this.anticipoTipoDocumentoId = 0;
            this.anticipoDiasVencimiento = 0;
            this.anticipoDarPorPagado = false;

            this.lote = string.Empty;
            this.ubicacion = string.Empty;
            this.referencia1 = string.Empty;

        }

        /// <summary>
        /// Takes one argument per column field, in the same order the fields appear in the
        /// parameterless constructor. Each value is stored as given, with no null check, no
        /// truncation and no ChangePersistenceState call. Note that a descCCosto longer than 30
        /// characters stays untrimmed here, because the trimming lives only in the DescCCosto
        /// setter. Null key strings passed in here will make Equals and GetHashCode throw later.
        /// TipoFactura, CodigoArticulo, UmCod and the currency fields are not parameters, so they
        /// stay null.
        /// </summary>
        public FacturaDeCompraLinea(string codEmpresa,
                                string tipoDocumento,
                                int codProveedor,
                                string nroFactura,
                                DateTime fechaFactura,
                                int contadorLineas,
                                string tipoRetencion,
                                string promocion,
                                string presupuesto,
                                string partida,
                                string subPartida,
                                string codArticulo,
                                string descArticulo,
                                decimal unidades,
                                decimal precio,
                                decimal descuento,
                                string codIva,
                                DateTime fechaCopiaAsiento,
                                decimal portes,
                                decimal baseImponible,
                                string concepto,
                                string obra,
                                string capitulo,
                                string descompuesto,
                                int contrato,
                                string centroCosto,
                                string descCCosto,
                                decimal baseImponibleOrigen,
                                string obraZona1,
                                string obraZona2,
                                string obraZona3,
                                string obraZona4,
                                string codInmovilizado,
                                string reparConsumo,
                                string cCosto1,
                                string cCosto2,
                                string cCosto3,
                                string cCosto4,
                                string cuentaLinea,
                                string codProducto,
                                string facturado,
                                string serieFactura,
                                long numeroFactura,
                                string empresaFactura,
                                string propInquilino,
                                int codIntercambio,
                                string familiaArt,
                                decimal unidadesVend,
                                decimal precioVenta,
                                int nroLineaImfra,
                                string pCompraEmp,
                                string pCompraTipo,
                                long pCompraId,
                                int pCompraLinea,
                                string codUnitario,
                                long nroAsiento,
                                int nroMovimiento,
                                string gtoEstruct1,
                                string gtoEstruct2,
                                string gtoEstruct3,
                                string gtoEstruct4,
                                string gtoEstruct5,
                                string categoriaGP,
                                string codGasto,
                                string descGasto,
                                int gPTrabajador,
                                string almacen,
                                string cuentaContab,
                                long nroAsiAlbaran,
                                int nroMovAlbaran,
                                long idArticulo,
                                decimal precioMonedaOrigen,

                                string anticipoTipo,
                                string anticipoCodigo,
                                string anticipoObra,
                                string anticipoPCompraEmp,
                                string anticipoPCompraTipo,
                                long anticipoPCompraId,
                                bool anticipoFusionarVtos,
                                long anticipoTipoDocumentoId,
                                int anticipoDiasVencimiento,
                                bool anticipoDarPorPagado,

                                string lote,
                                string ubicacion,
                                string referencia1)
        {
            // Writing to the fields rather than the properties is what keeps construction from
            // reporting Modified or setting IsKeyChanged.
            this.codEmpresa = codEmpresa;
            this.tipoDocumento = tipoDocumento;
            this.codProveedor = codProveedor;
            this.nroFactura = nroFactura;
            this.fechaFactura = fechaFactura;

            this.contadorLineas = contadorLineas;
            this.tipoRetencion = tipoRetencion;
            this.promocion = promocion;
            this.presupuesto = presupuesto;
            this.partida = partida;
            this.subPartida = subPartida;

            this.codArticulo = codArticulo;
            this.descArticulo = descArticulo;
            this.unidades = unidades;
            this.precio = precio;
            this.descuento = descuento;

            this.codIva = codIva;
            this.fechaCopiaAsiento = fechaCopiaAsiento;
            this.portes = portes;
            this.baseImponible = baseImponible;
            this.concepto = concepto;

            this.obra = obra;
            this.capitulo = capitulo;
            this.descompuesto = descompuesto;
            this.contrato = contrato;
            this.centroCosto = centroCosto;

            this.descCCosto = descCCosto;
            this.baseImponibleOrigen = baseImponibleOrigen;
            this.obraZona1 = obraZona1;
            this.obraZona2 = obraZona2;
            this.obraZona3 = obraZona3;

            this.obraZona4 = obraZona4;
            this.codInmovilizado = codInmovilizado;
            this.reparConsumo = reparConsumo;
            this.cCosto1 = cCosto1;
            this.cCosto2 = cCosto2;

            this.cCosto3 = cCosto3;
            this.cCosto4 = cCosto4;
            this.cuentaLinea = cuentaLinea;
            this.codProducto = codProducto;
            this.facturado = facturado;

            this.serieFactura = serieFactura;
            this.numeroFactura = numeroFactura;
            this.empresaFactura = empresaFactura;
            this.propInquilino = propInquilino;
            this.codIntercambio = codIntercambio;

            this.familiaArt = familiaArt;
            this.unidadesVend = unidadesVend;
            this.precioVenta = precioVenta;
            this.nroLineaImfra = nroLineaImfra;
            this.pCompraEmp = pCompraEmp;
            
            this.pCompraTipo = pCompraTipo;
            this.pCompraId = pCompraId;
            this.pCompraLinea = pCompraLinea;
            this.codUnitario = codUnitario;
            this.nroAsiento = nroAsiento;

            this.nroMovimiento = nroMovimiento;
            this.gtoEstruct1 = gtoEstruct1;
            this.gtoEstruct2 = gtoEstruct2;
            this.gtoEstruct3 = gtoEstruct3;
            this.gtoEstruct4 = gtoEstruct4;

            this.gtoEstruct5 = gtoEstruct5;
            this.categoriaGP = categoriaGP;
            this.codGasto = codGasto;
            this.descGasto = descGasto;
            this.gPTrabajador = gPTrabajador;

            this.almacen = almacen;
            this.cuentaContab = cuentaContab;
            this.nroAsiAlbaran = nroAsiAlbaran;
            this.nroMovAlbaran = nroMovAlbaran;
            this.idArticulo = idArticulo;
            this.precioMonedaOrigen = precioMonedaOrigen;

            // These are the advance-payment values. They are also backing fields declared beside
            // their properties further down.
            this.anticipoTipo = anticipoTipo;
            this.anticipoCodigo = anticipoCodigo;
            this.anticipoObra = anticipoObra;
            this.anticipoPCompraEmp = anticipoPCompraEmp;
            this.anticipoPCompraTipo = anticipoPCompraTipo;

            this.anticipoPCompraId = anticipoPCompraId;
            this.anticipoFusionarVtos = anticipoFusionarVtos;
            this.anticipoTipoDocumentoId = anticipoTipoDocumentoId;
            this.anticipoDiasVencimiento = anticipoDiasVencimiento;
            this.anticipoDarPorPagado = anticipoDarPorPagado;

            this.lote = lote;
            this.ubicacion = ubicacion;
            this.referencia1 = referencia1;
        }
        #endregion
        
        #region Constantes
        /// <summary>
        /// Each value is one character, matching the one-character limit on TipoDocumento and the
        /// "F" or "A" shown by ImgTipoDocumento.
        /// </summary>
        public const string TIPO_ALBARAN = "A";
        public const string TIPO_FACTURA = "F";
        #endregion

        #region Campos
        /// <summary>
        /// These fields back properties declared later. The fields that are declared inline next to
        /// their properties are also written by both constructors.
        /// </summary>
        private string codEmpresa;
        private string tipoDocumento;
        private int codProveedor;
        private string nroFactura;
        private DateTime fechaFactura;
        private int contadorLineas;
        private string codArticulo;
        private string descArticulo;
        private decimal unidades;
        private decimal precio;
        private decimal descuento;
        private string codIva;
        private DateTime fechaCopiaAsiento;
        private decimal portes;
        private decimal baseImponible;
        private string concepto;
        private string obra;
        private string capitulo;
        private string descompuesto;
        private int contrato;
        private string centroCosto;
        private string descCCosto;
        private decimal baseImponibleOrigen;
        private decimal precioVenta;
        private string pCompraEmp;
        private string pCompraTipo;
        private long pCompraId;
        private int pCompraLinea;
        private string codUnitario;
        private string almacen;
        private long idArticulo;
        private decimal precioMonedaOrigen;
        private string lote;
        private string ubicacion;
        private string referencia1;
        #endregion

        #region Properties


        

        #region Sección Key
        /// <summary>
        /// This is the first of six identity properties. The others are TipoDocumento,
        /// CodProveedor, NroFactura, FechaFactura and CodLinea. Each of their setters raises
        /// IsKeyChanged, and the same six values drive Equals and GetHashCode.
        /// </summary>
        [ValidateRequired("Empresa obligatorio."),
        ValidateMaxLength(10, "El largo no puede superar 10 caracteres."),
        ValidateNotBlankString("El Código no puede quedar en blanco."),
        DataMember(Name = "companyId", Order = 10)]
        public string Empresa
        {
            get { return this.codEmpresa; }

            set
            {
                // The string comparison uses ordinal equality. Reassigning the same text is a
                // no-op, so IsKeyChanged stays untouched and no state change is reported.
                if (this.codEmpresa != value)
                {
                    this.codEmpresa = value;
                    // Setting IsKeyChanged before ChangePersistenceState means the flag is already
                    // true by the time that call runs.
                    this.IsKeyChanged = true;
                    // The tag passed here is "Emibcod", not "Empresa". Anything that matches on
                    // the tag string must use that exact text.
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Emibcod");
                }
            }
        }

        /// <summary>
        /// The readonly_ companions are plain auto-properties. Writing them calls no
        /// ChangePersistenceState, and Copy carries over none of them.
        /// </summary>
        [DataMember(Name = "readonly_companyCode", Order = 11)]
        public string EmpresaCodigo { get; set; }
        [DataMember(Name = "readonly_companyDescription", Order = 12)]
        public string EmpresaDescripcion { get; set; }
        [DataMember(Name = "readonly_companyDescriptionAndId", Order = 13)]
        public string EmpresaDescripcionConId { get; set; }
        [DataMember(Name = "readonly_companyDescriptionAndCode", Order = 14)]
        public string EmpresaDescripcionConCodigo { get; set; }

        /// <summary>
        /// Copy reads this backing field directly from the source instance, so it gets the same
        /// value as the property.
        /// </summary>
        string monedaLegal;
        [DataMember(Name = "readonly_companyCurrencyId", Order = 18)]
        public string MonedaLegal { get { return monedaLegal; } set { monedaLegal = value; } }
        [DataMember(Name = "readonly_companyCurrencyDescription", Order = 19)]
        public string EmpresaMonedaBaseDescripcion { get; set; }
        [DataMember(Name = "readonly_companyCurrencyDescriptionAndId", Order = 20)]
        public string EmpresaMonedaBaseDescripcionConId { get; set; }

        /// <summary>
        /// Identity field. It also raises IsKeyChanged, and it is included in Equals and
        /// GetHashCode through its ToString() text.
        /// </summary>
        [ValidateRequired("Código Proveedor obligatorio."),
        ValidateMaxLength(9, "El largo no puede superar 9 dígitos."),
        DataMember(Name = "supplierId", Order = 30)]
        public int CodProveedor
        {
            get { return this.codProveedor; }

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

        [DataMember(Name = "readonly_supplierCode", Order = 31)]
        public string ProveedorCodigo { get; set; }
        [DataMember(Name = "readonly_supplierFullName", Order = 32)]
        public string ProveedorNombre { get; set; }
        [DataMember(Name = "readonly_supplierFullNameAndId", Order = 33)]
        public string ProveedorNombreConId { get; set; }
        [DataMember(Name = "readonly_supplierFullNameAndCode", Order = 34)]
        public string ProveedorNombreConCodigo { get; set; }

        /// <summary>
        /// Identity field limited to one character, such as TIPO_FACTURA or TIPO_ALBARAN.
        /// </summary>
        [ValidateRequired("Tipo Documento obligatorio."),
        ValidateMaxLength(1, "El largo no puede superar 1 caracteres."),
        ValidateNotBlankString("El Código no puede quedar en blanco."),
        DataMember(Name = "documentType", Order = 35)]
        public string TipoDocumento
        {
            get { return this.tipoDocumento; }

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
        /// Identity field of up to 50 characters. Equals compares it with ordinal string equality,
        /// so "a1" and "A1" are different invoices.
        /// </summary>
        [ValidateRequired("Número Factura obligatorio."),
        ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
        ValidateNotBlankString("El Código no puede quedar en blanco."),
        DataMember(Name = "invoiceNumber", Order = 40)]
        public string NroFactura
        {
            get { return this.nroFactura; }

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
        /// Identity date. Equals compares the full DateTime including time of day, so two dates on
        /// the same day but with different times are not equal.
        /// </summary>
        [ValidateRequired("Campo obligatorio."),
        DataMember(Name = "invoiceDate", Order = 50)]
        public DateTime FechaFactura
        {
            get { return this.fechaFactura; }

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
        /// This value is not part of the key. Its setter does not raise IsKeyChanged, and the
        /// ValidateRequiredIfEquals rules on IdArticulo, CodigoArticulo and Concepto test against
        /// it.
        /// </summary>
        string tipoFactura;
        [DataMember(Name = "invoiceType", Order = 51)]
        public string TipoFactura
        {
            get{return this.tipoFactura;}

            set
            {
                if (this.tipoFactura != value)
                {
                    this.tipoFactura = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoFactura");
                }
            }
        }

        /// <summary>
        /// The public name is CodLinea, while the backing field is contadorLineas. Identity field
        /// that raises IsKeyChanged.
        /// </summary>
        [ValidateRequired("Campo obligatorio."),
        ValidateMaxLength(9, "El largo no puede superar 9 dígitos."),
        DataMember(Name = "lineId", Order = 60)]
        public int CodLinea
        {
            get { return this.contadorLineas; }

            set
            {
                if (this.contadorLineas != value)
                {
                    this.contadorLineas = value;
                    this.IsKeyChanged = true;
                    // The tag here is "ContadorLineas", matching the field name rather than the
                    // property name.
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContadorLineas");
                }
            }
        }
        /// <summary>
        /// Origin-currency display values are untracked auto-properties. Of this group, only
        /// MonedaOrigen is copied by Copy.
        /// </summary>
        [DataMember(Name = "readonly_originCurrencyId", Order = 65)]
        public string MonedaOrigen { get; set; }
        [DataMember(Name = "readonly_originCurrencyDescription", Order = 66)]
        public string MonedaOrigenDescripcion { get; set; }
        [DataMember(Name = "readonly_originCurrencyDescriptionAndId", Order = 67)]
        public string MonedaOrigenDescripcionConId { get; set; }
        #endregion

        #region Resto de Propiedades

        #region Datos Generales de la factura
        /// <summary>
        /// Required only when TipoFactura equals "AO". The extra true argument is passed to
        /// ValidateRequiredIfEquals, which CodigoArticulo's rule does not receive.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos."),
        ValidateRequiredIfEquals("TipoFactura", "AO", true, "Código de artículo es vacío"),
        DataMember(Name = "itemId", Order = 70)]
        public long IdArticulo{
            get{return this.idArticulo;}

            set
            {
                if (this.idArticulo != value)
                {
                    this.idArticulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo");
                }
            }
        }

        string codigoArticulo;
        /// <summary>
        /// Has the same "AO" condition as IdArticulo, but does not take the boolean argument.
        /// Although the contract name is readonly_itemCode, its setter still reports Modified.
        /// </summary>
        [ValidateRequiredIfEquals("TipoFactura", "AO", "Código de artículo es vacío")]
        [DataMember(Name = "readonly_itemCode", Order = 71)]
        public string CodigoArticulo
        {
            get { return this.codigoArticulo; }

            set
            {
                if (this.codigoArticulo != value)
                {
                    this.codigoArticulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoArticulo");
                }
            }
        }

        /// <summary>
        /// Limited to 60 characters by validation only. The setter itself does not trim the text,
        /// unlike DescCCosto.
        /// </summary>
        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres."),
        DataMember(Name = "readonly_itemDescription", Order = 72)]
        public string DescArticulo
        {
            get { return this.descArticulo; }

            set
            {
                if (this.descArticulo != value)
                {
                    this.descArticulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "DescArticulo");
                }
            }
        }
        [DataMember(Name = "readonly_itemDescriptionAndId", Order = 73)]
        public string ArticuloDescripcionConId { get; set; }
        [DataMember(Name = "readonly_itemDescriptionAndCode", Order = 74)]
        public string ArticuloDescripcionConCodigo { get; set; }


        /// <summary>
        /// Unlike the other readonly_ members, this unit-of-measure code calls
        /// ChangePersistenceState on change. Copy does not transfer it.
        /// </summary>
        string umCod;
        /// <summary>
        /// Codigo de unidad de medida del artículo
        /// </summary>
        [DataMember(Name = "readonly_itemUnitOfMeasurement", Order = 75)]
        public string UmCod
        {
            get { return umCod; }
            set
            {
                if (umCod != value)
                {
                    umCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UmCod");
                }
            }
        }

        /// <summary>
        /// Required only when TipoFactura equals "O", so lines of other types can leave the concept
        /// empty.
        /// </summary>
        [ValidateRequiredIfEquals("TipoFactura", "O", "Campo obligatorio"),
        ValidateMaxLength(40, "El largo no puede superar 40 caracteres."),
        DataMember(Name = "concept", Order = 80)]
        public string Concepto
        {
            get { return this.concepto; }

            set
            {
                if (this.concepto != value)
                {
                    this.concepto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Concepto");
                }
            }
        }

        /// <summary>
        /// Decimal quantity. The decimal != operator compares numeric value, so 2.0 and 2.00 count
        /// as unchanged.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos."),
        DataMember(Name = "quantity", Order = 90)]
        public decimal Unidades
        {
            get { return this.unidades; }

            set
            {
                if (this.unidades != value)
                {
                    this.unidades = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
                }
            }
        }


        /// <summary>
        /// This is the price in the origin currency. It is serialized as originCurrencyPrice, while
        /// Precio holds the company-currency figure.
        /// </summary>
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos."),
        DataMember(Name = "originCurrencyPrice", Order = 100)]
        public decimal PrecioMonedaOrigen
        {
            get { return this.precioMonedaOrigen; }

            set
            {
                if (this.precioMonedaOrigen != value)
                {
                    this.precioMonedaOrigen = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioMonedaOrigen");
                }
            }
        }

        /// <summary>
        /// Discount percentage with a validation limit of 6 digits. No code here recomputes
        /// BaseImpOrigen or BaseImponible when it changes.
        /// </summary>
        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos."),
        DataMember(Name = "discountPercentage", Order = 102)]
        public decimal Descuento
        {
            get { return this.descuento; }

            set
            {
                if (this.descuento != value)
                {
                    this.descuento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descuento");
                }
            }
        }

        /// <summary>
        /// base imponible linea en moneda origen
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos."),
        DataMember(Name = "originCurrencyTaxBase", Order = 105)]
        public decimal BaseImpOrigen
        {
            get { return this.baseImponibleOrigen; }

            set
            {
                if (this.baseImponibleOrigen != value)
                {
                    this.baseImponibleOrigen = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "BaseImpOrigen");
                }
            }
        }


        /// <summary>
        /// Serialized under a readonly_ name, yet it is change-tracked like any persisted field.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos."),
        DataMember(Name = "readonly_companyCurrencyPrice", Order = 110)]
        public decimal Precio
        {
            get { return this.precio; }

            set
            {
                if (this.precio != value)
                {
                    this.precio = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Precio");
                }
            }
        }

        /// <summary>
        /// The company-currency tax base. It is kept separately from BaseImpOrigen, and neither
        /// property is derived from the other in this code.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos."),
        DataMember(Name = "readonly_companyCurrencyTaxBase", Order = 115)]
        public decimal BaseImponible
        {
            get { return this.baseImponible; }

            set
            {
                if (this.baseImponible != value)
                {
                    this.baseImponible = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "BaseImponible");
                }
            }
        }

        /// <summary>
        /// Required and limited to two characters. ValidateNotBlankString also rejects text made
        /// only of spaces.
        /// </summary>
        [ValidateRequired("Campo obligatorio."),
        ValidateNotBlankString("El Código no puede quedar en blanco."),
        ValidateMaxLength(2, "El largo no puede superar 2 caracteres."),
        DataMember(Name = "taxTypeId", Order = 130)]
        public string CodIva
        {
            get { return this.codIva; }

            set
            {
                if (this.codIva != value)
                {
                    this.codIva = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodIva");
                }
            }
        }

        /// <summary>
        /// Description of the tax type. Untracked, and not carried over by Copy.
        /// </summary>
        [DataMember(Name = "readonly_taxTypeDescription", Order = 131)]
        public string TipoIvaDescripcion { get; set; }

        /// <summary>
        /// A plain backing field. Its setter skips the equality check and ChangePersistenceState,
        /// so it never marks the line modified.
        /// </summary>
        string descCodIva;
        [DataMember(Name = "readonly_taxTypeDescriptionAndId", Order = 132)]
        public string DescCodIva
        {
            get { return this.descCodIva; }

            set{ this.descCodIva = value;}
        }
        #endregion
        

        #region Datos propios de lineas de facturas simples

        /// <summary>
        /// Required two-character cost-centre code. CentroCostosLinea joins it with DescCCosto for
        /// display.
        /// </summary>
        [ValidateRequired("Campo obligatorio."),
         ValidateMaxLength(2, "El largo no puede superar 2 caracteres."),
         DataMember(Name = "allocationType", Order = 135)]
        public string CentroCosto
        {
            get { return this.centroCosto; }

            set
            {
                if (this.centroCosto != value)
                {
                    this.centroCosto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CentroCosto");
                }
            }
        }

        /// <summary>
        /// Declared inline, but both constructors still set it. It is serialized as
        /// allocationEmployeeId.
        /// </summary>
        int gPTrabajador;
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos."),
        DataMember(Name = "allocationEmployeeId", Order = 150)]
        public int GPTrabajador
        {
            get { return this.gPTrabajador; }

            set
            {
                if (this.gPTrabajador != value)
                {
                    this.gPTrabajador = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "GPTrabajador");
                }
            }
        }
        /// <summary>
        /// Display values for the employee are not tracked and not copied.
        /// </summary>
        [DataMember(Name = "readonly_allocationEmployeeCode", Order = 151)]
        public string TrabajadorGPCodigo { get; set; }
        [DataMember(Name = "readonly_allocationEmployeeFullName", Order = 152)]
        public string TrabajadorGPNombre { get; set; }
        [DataMember(Name = "readonly_allocationEmployeeFullNameAndId", Order = 153)]
        public string TrabajadorGPNombreConId { get; set; }
        [DataMember(Name = "readonly_allocationEmployeeFullNameAndCode", Order = 154)]
        public string TrabajadorGPNombreConCodigo { get; set; }

        /// <summary>
        /// Project code limited to 5 characters. It sits next to its untracked display companions
        /// and estimate values.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres."),
        DataMember(Name = "allocationProjectId", Order = 160)]
        public string Obra
        {
            get { return this.obra; }

            set
            {
                if (this.obra != value)
                {
                    this.obra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Obra");
                }
            }
        }

        /// <summary>
        /// These project and estimate descriptions are plain auto-properties that are never copied.
        /// </summary>
        [DataMember(Name = "readonly_allocationProjectCode", Order = 161)]
        public string ProyectoCodigo { get; set; }
        [DataMember(Name = "readonly_allocationProjectDescription", Order = 162)]
        public string ProyectoNombre { get; set; }
        [DataMember(Name = "readonly_allocationProjectDescriptionAndId", Order = 163)]
        public string ProyectoNombreConId { get; set; }
        [DataMember(Name = "readonly_allocationProjectDescriptionAndCode", Order = 164)]
        public string ProyectoNombreConCodigo { get; set; }
        [DataMember(Name = "readonly_allocationEstimateId", Order = 165)]
        public string PresupObraId { get; set; }
        [DataMember(Name = "readonly_allocationEstimateDescription", Order = 166)]
        public string PresupObraNombre { get; set; }
        [DataMember(Name = "readonly_allocationEstimateDescriptionAndId", Order = 167)]
        public string PresupObraNombreConId { get; set; }

        /// <summary>
        /// Ten-character code. CapituloNombre and CapituloNombreConId are its untracked display
        /// companions.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres."),
        DataMember(Name = "allocationDivisionId", Order = 170)]
        public string Capitulo
        {
            get { return this.capitulo; }

            set
            {
                if (this.capitulo != value)
                {
                    this.capitulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Capitulo");
                }
            }
        }
        [DataMember(Name = "readonly_allocationDivisionDescription", Order = 171)]
        public string CapituloNombre { get; set; }
        [DataMember(Name = "readonly_allocationDivisionDescriptionAndId", Order = 172)]
        public string CapituloNombreConId { get; set; }

        /// <summary>
        /// Its presence switches UnidadObraNombreConIdContratoId between an empty string and a
        /// formatted label.
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres."),
        DataMember(Name = "allocationTaskId", Order = 175)]
        public string Descompuesto
        {
            get { return this.descompuesto; }

            set
            {
                if (this.descompuesto != value)
                {
                    this.descompuesto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descompuesto");
                }
            }
        }
       
        [DataMember(Name = "readonly_allocationTaskDescription", Order = 176)]
        public string UnidadObraNombre { get; set; }
        [DataMember(Name = "readonly_allocationTaskDescriptionAndId", Order = 177)]
        public string UnidadObraNombreConId { get; set; }

        /// <summary>
        /// Integer contract id. The composite label prints it with ToString(), so 0 shows as "0".
        /// </summary>
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos."),
        DataMember(Name = "allocationTaskContractId", Order = 178)]
        public int Contrato
        {
            get { return this.contrato; }

            set
            {
                if (this.contrato != value)
                {
                    this.contrato = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Contrato");
                }
            }
        }

        /// <summary>
        /// A computed label. It is written out during serialization, but any incoming value is
        /// discarded.
        /// </summary>
        [DataMember(Name = "readonly_allocationTaskDescriptionAndIdContractId", Order = 179)]
        public string UnidadObraNombreConIdContratoId
        {
            get
            {
                string t = string.Empty;

                // IsNullOrEmpty treats both null and "" as absent. In that case the label is "",
                // even when UnidadObraNombre or Contrato hold values.
                if (!string.IsNullOrEmpty(this.Descompuesto))
                {
                    // Example: UnidadObraNombre "Excavación", Descompuesto "D01" and Contrato 7
                    // give "Excavación [D01 | 7]". A null UnidadObraNombre concatenates as empty,
                    // giving " [D01 | 7]".
                    t = this.UnidadObraNombre + " [" + this.Descompuesto + " | " + this.Contrato.ToString() + "]";
                }

                return t;
            }

            // This empty setter gives DataContractSerializer a settable member while ignoring the
            // deserialized value.
            set { }
        }

        /// <summary>
        /// The property is named Unitario, while the field is codUnitario. The setter reports the
        /// tag "CodUnitario".
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres."),
        DataMember(Name = "allocationResourceId", Order = 180)]
        public string Unitario
        {
            get { return this.codUnitario; }

            set
            {
                if (this.codUnitario != value)
                {
                    this.codUnitario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodUnitario");
                }
            }
        }

        [DataMember(Name = "readonly_allocationResourceDescription", Order = 181)]
        public string UnitarioNombre { get; set; }
        [DataMember(Name = "readonly_allocationResourceDescriptionAndId", Order = 182)]
        public string UnitarioNombreConId { get; set; }

        /// <summary>
        /// Five-character warehouse project code. Its AlmacenProyecto companions are display-only.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres."),
        DataMember(Name = "allocationWarehouseProjectId", Order = 184)]
        public string Almacen
        {
            get { return this.almacen; }

            set
            {
                if (this.almacen != value)
                {
                    this.almacen = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Almacen");
                }
            }
        }

        [DataMember(Name = "readonly_allocationWarehouseProjectCode", Order = 185)]
        public string AlmacenProyectoCodigo { get; set; }
        [DataMember(Name = "readonly_allocationWarehouseProjectDescription", Order = 186)]
        public string AlmacenProyectoNombre { get; set; }
        [DataMember(Name = "readonly_allocationWarehouseProjectDescriptionAndId", Order = 187)]
        public string AlmacenProyectoNombreConId { get; set; }
        [DataMember(Name = "readonly_allocationWarehouseProjectDescriptionAndCode", Order = 188)]
        public string AlmacenProyectoNombreConCodigo { get; set; }

        /// <summary>
        /// This begins the advance-payment block. Each value is serialized with an
        /// allocationAdvance name and change-tracked, and Copy transfers all ten of them.
        /// </summary>
        string anticipoTipo;
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres."),
        DataMember(Name = "allocationAdvanceType", Order = 190)]
        public string AnticipoTipo
        {
            get { return this.anticipoTipo; }

            set
            {
                if (this.anticipoTipo != value)
                {
                    this.anticipoTipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoTipo");
                }
            }
        }

        /// <summary>
        /// Advance code of up to 50 characters. Like the other advance fields, it is set by both
        /// constructors.
        /// </summary>
        string anticipoCodigo;
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
        DataMember(Name = "allocationAdvanceCode", Order = 191)]
        public string AnticipoCodigo
        {
            get { return this.anticipoCodigo; }

            set
            {
                if (this.anticipoCodigo != value)
                {
                    this.anticipoCodigo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoCodigo");
                }
            }
        }

        string anticipoObra;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres."),
        DataMember(Name = "allocationAdvanceProjectId", Order = 192)]
        public string AnticipoObra
        {
            get { return this.anticipoObra; }

            set
            {
                if (this.anticipoObra != value)
                {
                    this.anticipoObra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoObra");
                }
            }
        }

        [DataMember(Name = "readonly_allocationAdvanceProjectCode", Order = 193)]
        public string AnticipoProyectoCodigo { get; set; }
        [DataMember(Name = "readonly_allocationAdvanceProjectDescription", Order = 194)]
        public string AnticipoProyectoNombre { get; set; }
        [DataMember(Name = "readonly_allocationAdvanceProjectDescriptionAndId", Order = 195)]
        public string AnticipoProyectoNombreConId { get; set; }
        [DataMember(Name = "readonly_allocationAdvanceProjectDescriptionAndCode", Order = 196)]
        public string AnticipoProyectoNombreConCodigo { get; set; }


        /// <summary>
        /// The long id carries a ValidateMaxLength of 10, with a message that speaks of characters
        /// rather than digits.
        /// </summary>
        long anticipoPCompraId;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres."),
        DataMember(Name = "allocationAdvancePurchaseOrderId", Order = 197)]
        public long AnticipoPCompraId
        {
            get { return this.anticipoPCompraId; }

            set
            {
                if (this.anticipoPCompraId != value)
                {
                    this.anticipoPCompraId = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoPCompraId");
                }
            }
        }

        string anticipoPCompraEmp;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres."),
        DataMember(Name = "allocationAdvancePurchaseOrderCompanyId", Order = 198)]
        public string AnticipoPCompraEmp
        {
            get { return this.anticipoPCompraEmp; }

            set
            {
                if (this.anticipoPCompraEmp != value)
                {
                    this.anticipoPCompraEmp = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoPCompraEmp");
                }
            }
        }

        string anticipoPCompraTipo;
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres."),
        DataMember(Name = "allocationAdvancePurchaseOrderType", Order = 199)]
        public string AnticipoPCompraTipo
        {
            get { return this.anticipoPCompraTipo; }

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
        /// The number and date of the advance's purchase order are untracked display values that
        /// Copy leaves out.
        /// </summary>
        [DataMember(Name = "readonly_allocationAdvancePurchaseOrderNumber", Order = 200)]
        public string AnticipoPCompraNumero { get; set; }
        [DataMember(Name = "readonly_allocationAdvancePurchaseOrderDate", Order = 201)]
        public DateTime AnticipoPCompraFecha { get; set; }

        /// <summary>
        /// A boolean flag. The != check means only a real true/false flip reports Modified.
        /// </summary>
        bool anticipoFusionarVtos;
        [DataMember(Name = "allocationAdvanceMergeRestDues", Order = 202)]
        public bool AnticipoFusionarVtos
        {
            get { return this.anticipoFusionarVtos; }

            set
            {
                if (this.anticipoFusionarVtos != value)
                {
                    this.anticipoFusionarVtos = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoFusionarVtos");
                }
            }
        }

        /// <summary>
        /// The advance document type id starts at 0 in the parameterless constructor.
        /// </summary>
        long anticipoTipoDocumentoId;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres."),
        DataMember(Name = "allocationAdvanceDocumentTypeId", Order = 203)]
        public long AnticipoTipoDocumentoId
        {
            get { return this.anticipoTipoDocumentoId; }

            set
            {
                if (this.anticipoTipoDocumentoId != value)
                {
                    this.anticipoTipoDocumentoId = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoTipoDocumentoId");
                }
            }
        }

        /// <summary>
        /// Due days, with a validation limit of 3. The value is stored exactly as given, with no
        /// range clamp.
        /// </summary>
        int anticipoDiasVencimiento;
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres."),
        DataMember(Name = "allocationAdvanceDueDays", Order = 204)]
        public int AnticipoDiasVencimiento
        {
            get { return this.anticipoDiasVencimiento; }

            set
            {
                if (this.anticipoDiasVencimiento != value)
                {
                    this.anticipoDiasVencimiento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoDiasVencimiento");
                }
            }
        }

        /// <summary>
        /// Default false. Like the other advance values, it is change-tracked and serialized.
        /// </summary>
        bool anticipoDarPorPagado;
        [DataMember(Name = "allocationAdvanceGivePayment", Order = 205)]
        public bool AnticipoDarPorPagado
        {
            get { return this.anticipoDarPorPagado; }

            set
            {
                if (this.anticipoDarPorPagado != value)
                {
                    this.anticipoDarPorPagado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnticipoDarPorPagado");
                }
            }
        }
        #endregion

        #region Datos externos de las tablas de apoyo.
        /// <summary>
        /// Despite the readonly_ contract name, this setter is change-tracked. It is the only
        /// setter in the class that also changes the value it stores.
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres."),
        DataMember(Name = "readonly_allocationDescription", Order = 210)]
        public string DescCCosto
        {
            get { return this.descCCosto; }

            set
            {
                if (this.descCCosto != value)
                {//antes estaba validado en 40 caracteres, pero la columna PF.cpfctd es varchar(30)
                    this.descCCosto = value;
                    // The length check runs after the assignment, and IsNullOrEmpty protects
                    // Substring from null. Example: 35 characters in gives the first 30 kept. 30
                    // or fewer are stored unchanged.
                    if (!string.IsNullOrEmpty(this.descCCosto) && this.descCCosto.Length > 30)
                    {
                        // Substring(0, 30) keeps characters 0 through 29, so the stored text never
                        // exceeds 30 characters when it comes through this setter.
                        this.descCCosto = this.descCCosto.Substring(0, 30);
                    }
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "DescCCosto");
                }
            }
        }
        #endregion

        #region Datos propios de lineas que son albaranes o son facturas que se desdoblan por pedidos.

        /// <summary>
        /// Sale price for lines tied to delivery notes or split by purchase orders. It has its own
        /// 18-digit validation.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos."),
        DataMember(Name = "salePrice", Order = 300)]
        public decimal PrecioVenta
        {
            get { return this.precioVenta; }

            set
            {
                if (this.precioVenta != value)
                {
                    this.precioVenta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta");
                }
            }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue, and Copy transfers it through this setter.
        /// </summary>
        [DataMember(Name = "bookEntryCopyDate", Order = 310)]
        public DateTime FechaCopiaAsiento
        {
            get { return this.fechaCopiaAsiento; }

            set
            {
                if (this.fechaCopiaAsiento != value)
                {
                    this.fechaCopiaAsiento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaCopiaAsiento");
                }
            }
        }
        

        /// <summary>
        /// The company, type, id and line properties below together identify the linked
        /// purchase-order line. isRelacionadaConPedido and desasociarPedido both work on this group
        /// of four.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres."),
        DataMember(Name = "purchaseOrderCompanyId", Order = 330)]
        public string PCompraEmp
        {
            get { return this.pCompraEmp; }

            set
            {
                if (this.pCompraEmp != value)
                {
                    this.pCompraEmp = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PCompraEmp");
                }
            }
        }

        /// <summary>
        /// A one-character order type. An empty or whitespace value makes isRelacionadaConPedido
        /// return false.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracter."),
        DataMember(Name = "purchaseOrderType", Order = 340)]
        public string PCompraTipo
        {
            get { return this.pCompraTipo; }

            set
            {
                if (this.pCompraTipo != value)
                {
                    this.pCompraTipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PCompraTipo");
                }
            }
        }

        /// <summary>
        /// The order id must be greater than 0 for the line to count as linked.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos."),
        DataMember(Name = "purchaseOrderId", Order = 350)]
        public long PCompraId
        {
            get { return this.pCompraId; }

            set
            {
                if (this.pCompraId != value)
                {
                    this.pCompraId = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PCompraId");
                }
            }
        }

        /// <summary>
        /// The order line number must also be greater than 0. With a value of 0 the link is not
        /// recognised, even when the other three values are set.
        /// </summary>
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos."),
        DataMember(Name = "purchaseOrderLine", Order = 360)]
        public int PCompraLinea
        {
            get { return this.pCompraLinea; }

            set
            {
                if (this.pCompraLinea != value)
                {
                    this.pCompraLinea = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PCompraLinea");
                }
            }
        }
        #endregion
        
        #region Datos externos de las tablas de apoyo, que son propios de lineas que son albaranes o son facturas que se desdoblan por pedidos.
        /// <summary>
        /// The purchase-order figures from here down are untracked auto-properties. Nothing in this
        /// class computes them.
        /// </summary>
        [DataMember(Name = "readonly_purchaseOrderNumber", Order = 420)]
        public string PCompraNroPedido { set; get; }

        [DataMember(Name = "readonly_purchaseOrderDate", Order = 430)]
        public DateTime PCompraFechaPedido { set; get; }

        [DataMember(Name = "readonly_purchaseOrderDeliveryDate", Order = 440)]
        public DateTime PCompraFechaEntrega { set; get; }

        [DataMember(Name = "readonly_purchaseOrderTotalOrdered", Order = 450)]
        public decimal PCompraCantPedida { set; get; }

        [DataMember(Name = "readonly_purchaseOrderTotalReceived", Order = 460)]
        public decimal PCompraCantRecibida { set; get; }

        [DataMember(Name = "readonly_purchaseOrderTotalPending", Order = 470)]
        public decimal PCompraCantPendiente { set; get; }

        [DataMember(Name = "readonly_purchaseOrderPrice", Order = 480)]
        public decimal PCompraPrecio { set; get; }

        /// <summary>
        /// Lo utilizo para pintar en la grilla de pedido si el precio de la linea del pedido es distinto al de la linea de la factura
        /// </summary>
        [DataMember(Name = "readonly_purchaseOrderPriceColor", Order = 490)]
        public string PCompraPrecioColor { set; get; }

        [DataMember(Name = "readonly_purchaseOrderDiscount", Order = 500)]
        public decimal PCompraDescuento { set; get; }

        /// <summary>
        /// Lo utilizo para pintar en la grilla de pedido si el descuento de la linea del pedido es distinto al de la linea de la factura
        /// </summary>
        [DataMember(Name = "readonly_purchaseOrderDiscountColor", Order = 510)]
        public string PCompraDescuentoColor { set; get; }

        [DataMember(Name = "readonly_purchaseOrderTotalAmount", Order = 520)]
        public decimal PCompraImporte { set; get; }

        [DataMember(Name = "readonly_purchaseOrderLineCanceled", Order = 530)]
        public bool PCompraLinCancelada { set; get; }

        #endregion

        #region Properties que necesito sin atributos

        /// <summary>
        /// The properties in this region have no DataMember, so they are change-tracked but stay
        /// out of the data contract. Both constructors and Copy still carry their values.
        /// </summary>
        string tipoRetencion;
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string TipoRetencion
        {
            get { return this.tipoRetencion; }

            set
            {
                if (this.tipoRetencion != value)
                {
                    this.tipoRetencion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoRetencion");
                }
            }
        }

        /// <summary>
        /// Four-character limit, enforced by validation only.
        /// </summary>
        string promocion;
        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string Promocion
        {
            get { return this.promocion; }

            set
            {
                if (this.promocion != value)
                {
                    this.promocion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Promocion");
                }
            }
        }

        string presupuesto;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Presupuesto
        {
            get { return this.presupuesto; }

            set
            {
                if (this.presupuesto != value)
                {
                    this.presupuesto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }
        }

        string partida;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Partida
        {
            get { return this.partida; }

            set
            {
                if (this.partida != value)
                {
                    this.partida = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Partida");
                }
            }
        }

        string subPartida;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SubPartida
        {
            get { return this.subPartida; }

            set
            {
                if (this.subPartida != value)
                {
                    this.subPartida = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SubPartida");
                }
            }
        }

        /// <summary>
        /// The four zone codes share a 5-character limit, while the four CCosto codes have
        /// different limits.
        /// </summary>
        string obraZona1;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string ObraZona1
        {
            get { return this.obraZona1; }

            set
            {
                if (this.obraZona1 != value)
                {
                    this.obraZona1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObraZona1");
                }
            }
        }

        string obraZona2;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string ObraZona2
        {
            get { return this.obraZona2; }

            set
            {
                if (this.obraZona2 != value)
                {
                    this.obraZona2 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObraZona2");
                }
            }
        }

        string obraZona3;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string ObraZona3
        {
            get { return this.obraZona3; }

            set
            {
                if (this.obraZona3 != value)
                {
                    this.obraZona3 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObraZona3");
                }
            }
        }

        string obraZona4;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string ObraZona4
        {
            get { return this.obraZona4; }

            set
            {
                if (this.obraZona4 != value)
                {
                    this.obraZona4 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObraZona4");
                }
            }
        }

        /// <summary>
        /// Fifteen-character code. It is tracked but not serialized.
        /// </summary>
        string codInmovilizado;
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodInmovilizado
        {
            get { return this.codInmovilizado; }

            set
            {
                if (this.codInmovilizado != value)
                {
                    this.codInmovilizado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodInmovilizado");
                }
            }
        }

        string reparConsumo;
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string ReparConsumo
        {
            get { return this.reparConsumo; }

            set
            {
                if (this.reparConsumo != value)
                {
                    this.reparConsumo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ReparConsumo");
                }
            }
        }

        /// <summary>
        /// The CCosto1 to CCosto4 limits are 5, 10, 15 and 6 characters. The setters do not enforce
        /// them; only the attributes declare them.
        /// </summary>
        string cCosto1;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string CCosto1
        {
            get { return this.cCosto1; }

            set
            {
                if (this.cCosto1 != value)
                {
                    this.cCosto1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CCosto1");
                }
            }
        }

        string cCosto2;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string CCosto2
        {
            get { return this.cCosto2; }

            set
            {
                if (this.cCosto2 != value)
                {
                    this.cCosto2 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CCosto2");
                }
            }
        }

        string cCosto3;
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CCosto3
        {
            get { return this.cCosto3; }

            set
            {
                if (this.cCosto3 != value)
                {
                    this.cCosto3 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CCosto3");
                }
            }
        }

        string cCosto4;
        [ValidateMaxLength(6, "El largo no puede superar 6 caracteres.")]
        public string CCosto4
        {
            get { return this.cCosto4; }

            set
            {
                if (this.cCosto4 != value)
                {
                    this.cCosto4 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CCosto4");
                }
            }
        }

        /// <summary>
        /// Line account of up to 15 characters, kept separate from CuentaContab, which has the same
        /// limit.
        /// </summary>
        string cuentaLinea;
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CuentaLinea
        {
            get { return this.cuentaLinea; }

            set
            {
                if (this.cuentaLinea != value)
                {
                    this.cuentaLinea = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaLinea");
                }
            }
        }

        string codProducto;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string CodProducto
        {
            get { return this.codProducto; }

            set
            {
                if (this.codProducto != value)
                {
                    this.codProducto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProducto");
                }
            }
        }

        /// <summary>
        /// Ya no lo uso. No se puede borrar el campo de la tabla.
        /// </summary>
        string facturado;
        /// <summary>
        /// The remaining properties in this group still go through ChangePersistenceState and Copy,
        /// like the rest.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string Facturado
        {
            get { return this.facturado; }

            set
            {
                if (this.facturado != value)
                {
                    this.facturado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Facturado");
                }
            }
        }

        /// <summary>
        /// Ya no lo uso. No se puede borrar el campo de la tabla.
        /// </summary>
        string serieFactura;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SerieFactura
        {
            get { return this.serieFactura; }

            set
            {
                if (this.serieFactura != value)
                {
                    this.serieFactura = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SerieFactura");
                }
            }
        }

        /// <summary>
        /// Ya no lo uso. No se puede borrar el campo de la tabla.
        /// </summary>
        long numeroFactura;
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public long NumeroFactura
        {
            get { return this.numeroFactura; }

            set
            {
                if (this.numeroFactura != value)
                {
                    this.numeroFactura = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroFactura");
                }
            }
        }

        /// <summary>
        /// Ya no lo uso. No se puede borrar el campo de la tabla.
        /// </summary>
        string empresaFactura;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string EmpresaFactura
        {
            get { return this.empresaFactura; }

            set
            {
                if (this.empresaFactura != value)
                {
                    this.empresaFactura = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaFactura");
                }
            }
        }

        /// <summary>
        /// Ya no lo uso. No se puede borrar el campo de la tabla.
        /// </summary>
        string propInquilino;
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string PropInquilino
        {
            get { return this.propInquilino; }

            set
            {
                if (this.propInquilino != value)
                {
                    this.propInquilino = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PropInquilino");
                }
            }
        }

        /// <summary>
        /// Ya no lo uso. No se puede borrar el campo de la tabla.
        /// </summary>
        int codIntercambio;
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public int CodIntercambio
        {
            get { return this.codIntercambio; }

            set
            {
                if (this.codIntercambio != value)
                {
                    this.codIntercambio = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodIntercambio");
                }
            }
        }

        /// <summary>
        /// Article family code. Copy transfers it together with the other plain properties.
        /// </summary>
        string familiaArt;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string FamiliaArt
        {
            get { return this.familiaArt; }

            set
            {
                if (this.familiaArt != value)
                {
                    this.familiaArt = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FamiliaArt");
                }
            }
        }

        /// <summary>
        /// Sold units are stored as a decimal, separate from Unidades.
        /// </summary>
        decimal unidadesVend;
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public decimal UnidadesVend
        {
            get { return this.unidadesVend; }

            set
            {
                if (this.unidadesVend != value)
                {
                    this.unidadesVend = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadesVend");
                }
            }
        }

        int nroLineaImfra;
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public int NroLineaImfra
        {
            get { return this.nroLineaImfra; }

            set
            {
                if (this.nroLineaImfra != value)
                {
                    this.nroLineaImfra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroLineaImfra");
                }
            }
        }


        /// <summary>
        /// A long entry number with an 18-digit validation. Together with NroMovimiento it
        /// references a ledger movement.
        /// </summary>
        long nroAsiento;
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public long NroAsiento
        {
            get { return this.nroAsiento; }

            set
            {
                if (this.nroAsiento != value)
                {
                    this.nroAsiento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroAsiento");
                }
            }
        }

        int nroMovimiento;
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public int NroMovimiento
        {
            get { return this.nroMovimiento; }

            set
            {
                if (this.nroMovimiento != value)
                {
                    this.nroMovimiento = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroMovimiento");
                }
            }
        }

        /// <summary>
        /// GtoEstruct1 allows 5 characters, and GtoEstruct2 through GtoEstruct5 allow 10 each.
        /// </summary>
        string gtoEstruct1;
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string GtoEstruct1
        {
            get { return this.gtoEstruct1; }

            set
            {
                if (this.gtoEstruct1 != value)
                {
                    this.gtoEstruct1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct1");
                }
            }
        }

        string gtoEstruct2;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GtoEstruct2
        {
            get { return this.gtoEstruct2; }

            set
            {
                if (this.gtoEstruct2 != value)
                {
                    this.gtoEstruct2 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct2");
                }
            }
        }

        string gtoEstruct3;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GtoEstruct3
        {
            get { return this.gtoEstruct3; }

            set
            {
                if (this.gtoEstruct3 != value)
                {
                    this.gtoEstruct3 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct3");
                }
            }
        }

        string gtoEstruct4;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GtoEstruct4
        {
            get { return this.gtoEstruct4; }

            set
            {
                if (this.gtoEstruct4 != value)
                {
                    this.gtoEstruct4 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct4");
                }
            }
        }

        string gtoEstruct5;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GtoEstruct5
        {
            get { return this.gtoEstruct5; }

            set
            {
                if (this.gtoEstruct5 != value)
                {
                    this.gtoEstruct5 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct5");
                }
            }
        }

        /// <summary>
        /// Ten-character category. It goes with CodGasto and DescGasto, which allow 6 and 40
        /// characters.
        /// </summary>
        string categoriaGP;
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string CategoriaGP
        {
            get { return this.categoriaGP; }

            set
            {
                if (this.categoriaGP != value)
                {
                    this.categoriaGP = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CategoriaGP");
                }
            }
        }

        string codGasto;
        [ValidateMaxLength(6, "El largo no puede superar 6 caracteres.")]
        public string CodGasto
        {
            get { return this.codGasto; }

            set
            {
                if (this.codGasto != value)
                {
                    this.codGasto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodGasto");
                }
            }
        }

        string descGasto;
        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        public string DescGasto
        {
            get { return this.descGasto; }

            set
            {
                if (this.descGasto != value)
                {
                    this.descGasto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "DescGasto");
                }
            }
        }


        /// <summary>
        /// Accounting account of up to 15 characters. It is tracked, but it has no DataMember.
        /// </summary>
        string cuentaContab;
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CuentaContab
        {
            get { return this.cuentaContab; }

            set
            {
                if (this.cuentaContab != value)
                {
                    this.cuentaContab = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaContab");
                }
            }
        }

        /// <summary>
        /// Ya no lo uso. No se puede borrar el campo de la tabla.
        /// </summary>
        long nroAsiAlbaran;
        /// <summary>
        /// Delivery-note entry reference. It is still transferred by Copy and by both constructors.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public long NroAsiAlbaran
        {
            get { return this.nroAsiAlbaran; }

            set
            {
                if (this.nroAsiAlbaran != value)
                {
                    this.nroAsiAlbaran = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroAsiAlbaran");
                }
            }
        }

        /// <summary>
        /// Ya no lo uso. No se puede borrar el campo de la tabla.
        /// </summary>
        int nroMovAlbaran;
        [ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public int NroMovAlbaran
        {
            get { return this.nroMovAlbaran; }

            set
            {
                if (this.nroMovAlbaran != value)
                {
                    this.nroMovAlbaran = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroMovAlbaran");
                }
            }
        }

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Two lines are equal when all six identity values match. Example: the same company, type,
        /// supplier, number and date with CodLinea 1 and 2 gives two different lines. TipoFactura
        /// and every amount are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The `is` check short-circuits, so a null or foreign object returns false before any
            // cast. The receiver's codEmpresa, tipoDocumento and nroFactura must not be null,
            // because Equals is called on them.
            return ((obj is FacturaDeCompraLinea) && (this.codEmpresa.Equals(((FacturaDeCompraLinea)obj).Empresa) &&
                       this.tipoDocumento.Equals(((FacturaDeCompraLinea)obj).TipoDocumento) &&
                       this.codProveedor.Equals(((FacturaDeCompraLinea)obj).CodProveedor) &&
                       this.nroFactura.Equals(((FacturaDeCompraLinea)obj).NroFactura) &&
                       this.fechaFactura.Equals(((FacturaDeCompraLinea)obj).FechaFactura) &&
                       this.contadorLineas.Equals(((FacturaDeCompraLinea)obj).CodLinea)));
            
        }

        /// <summary>
        /// Concatenates the same six values that Equals compares, with no separator, and passes the
        /// text to getSHA1. Equal lines produce equal text. Changing a key property while the
        /// instance sits in a hashed collection moves it to another bucket.
        /// </summary>
        public override int GetHashCode()
        {
            //La manera de evitar el message Warning de "overriding the Equals(object) but not the GetHashCode().
            return getSHA1(this.codEmpresa + this.tipoDocumento + this.codProveedor.ToString()
                                + this.nroFactura + this.FechaFactura.ToString()
                                + this.contadorLineas.ToString()).GetHashCode();
        }
        /// <summary>
        /// Returns whatever GetClone produces, cast to this type. The cast throws
        /// InvalidCastException if another type comes back.
        /// </summary>
        public FacturaDeCompraLinea Clone()
        {
            return (FacturaDeCompraLinea)this.GetClone();
        }

        /// <summary>
        /// Freight amount. It has no DataMember, so it is kept in the object and in Copy but not in
        /// the data contract.
        /// </summary>
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal Portes
        {
            get { return this.portes; }

            set
            {
                if (this.portes != value)
                {
                    this.portes = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Portes");
                }
            }
        }

        /// <summary>
        /// Uso en la consulta del PiCosFacturaConsultaSalInfo.xaml para mostrar el cod y la descripcion del centro de costos.
        /// 
        /// </summary>
        [DataMember(Name = "readonly_LocationAndLocationCode", Order = 191)]
        public string CentroCostosLinea
        {
            // Example: CentroCosto "C1" and DescCCosto "Oficina" give "C1 Oficina". Two empty
            // values give a single space.
            get {
                // Its Order 191 is shared with AnticipoCodigo. DataContractSerializer places
                // members with the same Order alphabetically by name.
                return this.CentroCosto + " " + this.DescCCosto;
            }

            // The empty setter lets the member deserialize without overwriting the two source
            // properties.
            set
            { }

        }

        /// <summary>
        /// DataMember without Name or Order. The contract uses the property name, and unordered
        /// members come before all ordered ones, sorted alphabetically.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember]
        public string CodArticulo
        {
            get { return this.codArticulo; }

            set
            {
                if (this.codArticulo != value)
                {
                    this.codArticulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodArticulo");
                }
            }
        }
       
        /// <summary>
        /// Lote, Ubicacion and Referencia1 are serialized without a Name or Order. They are
        /// change-tracked and have no validation limits.
        /// </summary>
        [DataMember]
        public string Lote
        {
            get { return this.lote; }

            set
            {
                if (this.lote != value)
                {
                    this.lote = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Lote");
                }
            }
        }
        [DataMember]
        public string Ubicacion
        {
            get { return this.ubicacion; }

            set
            {
                if (this.ubicacion != value)
                {
                    this.ubicacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Ubicacion");
                }
            }

        }
        [DataMember]
        public string Referencia1
        {
            get { return this.referencia1; }

            set
            {
                if (this.referencia1 != value)
                {
                    this.referencia1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Referencia1");
                }
            }
        }

        /// <summary>
        /// Property que utilizo al modificar unidades de la linea de la factura. Este valor lo tomo de la grilla, parar guardarlo en
        /// la propiedad Unidades cuando se presiona el boton guardar.
        /// </summary>
        public decimal UnidadesPedido_Total { get; set; }

        /// <summary>
        /// Property que utilizo al modificar unidades de la linea de la factura. Este valor lo tomo de la grilla, parar guardarlo en
        /// la propiedad Unidades cuando se presiona el boton guardar.
        /// </summary>
        public decimal UnidadesPedido_Original { get; set; }

        /// <summary>
        /// Propiedad que se estaba calculando en el ordenCompraControlFactura. No estaba implementado en FacturaDeCompraLinea.cs. Dicha linea eta basada en el WPF de ChooseItemsContrato.
        /// </summary>
        public PersistenceStateEnum? PersistenceStateInicial { get; set; }

        /// <summary>
        /// The display-only image properties start here. They raise OnPropertyChanged for grid
        /// binding, never call ChangePersistenceState, and are excluded from the contract.
        /// </summary>
        string imgCCosto;
        /// <summary>
        /// Column para poner la imagen (verde, amarillo o rojo) de la grilla de articulos de consulta pedido anterior
        /// </summary>
        public string ImgCCosto
        {
            get { return this.imgCCosto; }
            set
            {
                if (this.imgCCosto != value)
                {
                    this.imgCCosto = value;
                    OnPropertyChanged("ImgCCosto");
                }
            }
        }

        string imgRelacionConPedido;
        /// <summary>
        /// Column para poner la imagen (a veces vacia) de la grilla de articulos de consulta pedido anterior. 
        /// Indica si la linea de la factura tiene un pedido relacionado. En ese caso trae la img "lupa.png"                                          
        /// </summary>
        public string ImgRelacionConPedido
        {
            get { return this.imgRelacionConPedido; }
            set
            {
                if (this.imgRelacionConPedido != value)
                {
                    this.imgRelacionConPedido = value;
                    OnPropertyChanged("ImgRelacionConPedido");
                }
            }
        }

        /// <summary>
        /// The text partner of ImgRelacionConPedido. desasociarPedido clears both.
        /// </summary>
        string imgRelacionConPedidoText;
        public string ImgRelacionConPedidoText
        {
            get { return this.imgRelacionConPedidoText; }
            set
            {
                if (this.imgRelacionConPedidoText != value)
                {
                    this.imgRelacionConPedidoText = value;
                    OnPropertyChanged("ImgRelacionConPedidoText");
                }
            }
        }

        string imgTipoDocumento;
        /// <summary>
        /// Imagen de tipo de documento "F" o "A" de la grilla del Constructor de documentos( Pendientes de facturar)
        /// </summary>
        public string ImgTipoDocumento
        {
            get { return this.imgTipoDocumento; }
            set
            {
                if (this.imgTipoDocumento != value)
                {
                    this.imgTipoDocumento = value;
                    OnPropertyChanged("ImgTipoDocumento");
                }
            }
        }

        /// <summary>
        /// Selection flag for grid use. It raises only OnPropertyChanged and is neither serialized
        /// nor copied.
        /// </summary>
        bool isSelected;
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        #region Metodos

        /// <summary>
        /// metodo sin uso. Estaba comentado el uso
        /// </summary>
        /// <returns></returns>
        public bool isRelacionadaConPedido()
        {
            // Convert.ToString(object) turns null into an empty string, so the Trim calls never
            // see null. Example: "01", "P", 120 and 0 give false because the line number is 0.
            // "01", "P", 120 and 3 give true.
            return (!string.IsNullOrEmpty(Convert.ToString((object)this.PCompraEmp).Trim()) &&
                    !string.IsNullOrEmpty(Convert.ToString((object)this.PCompraTipo).Trim()) &&
                    PCompraId > 0 &&
                    PCompraLinea > 0);
        }

        /// <summary>
        /// Utilizo esta property cuando deseleccione el pedido de la consulta de pedido anterior.
        /// El metodo lo uso en un ComboItems de la grilla de linea de la factura        
        /// </summary>
        public void desasociarPedido(bool notify)
        {
            // With notify true, the four assignments go through the setters, so each value that
            // actually changes reports Modified.
            if(notify)
            {
                this.PCompraEmp = string.Empty;
                this.PCompraTipo = string.Empty;
                this.PCompraId = 0;
                this.PCompraLinea = 0;
            }
            else
            {
                // With notify false, the fields are written directly. The order link is cleared
                // without any ChangePersistenceState call.
                this.pCompraEmp = string.Empty;
                this.pCompraTipo = string.Empty;
                this.pCompraId = 0;
                this.pCompraLinea = 0;
            }
            
            // The image and text are cleared on both paths through setters that raise
            // OnPropertyChanged, so a bound grid refreshes either way.
            this.ImgRelacionConPedido = string.Empty;
            this.ImgRelacionConPedidoText = string.Empty;
        }
        #endregion

        /// <summary>
        /// Copies values from objBO into this instance through the public setters. Each value that
        /// differs is reported with its tag, and a differing identity value also sets IsKeyChanged.
        /// A foreign type throws InvalidCastException, and a null objBO fails on the first read.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            //Se sobre escribe ya que FamiliaArticulo NO esta definido como Readonly_XXXXX

            FacturaDeCompraLinea aux = (FacturaDeCompraLinea)objBO;
            
            // Because these are setter assignments, running the same pair again finds equal values
            // and reports nothing more.
            this.Empresa = aux.Empresa;
            this.TipoDocumento = aux.TipoDocumento;

            this.Empresa = aux.Empresa;
            this.TipoDocumento = aux.TipoDocumento;
            this.CodProveedor = aux.CodProveedor;
            this.NroFactura = aux.NroFactura;
            this.FechaFactura = aux.FechaFactura;
            this.CodLinea = aux.CodLinea;
            this.TipoRetencion = aux.TipoRetencion;
            this.Promocion = aux.Promocion;
            this.Presupuesto = aux.Presupuesto;
            this.Partida = aux.Partida;
            this.SubPartida = aux.SubPartida;
            this.CodArticulo = aux.CodArticulo;
            this.DescArticulo = aux.DescArticulo;
            this.Unidades = aux.Unidades;
            this.Precio = aux.Precio;
            this.Descuento = aux.Descuento;
            this.CodIva = aux.CodIva;
            this.FechaCopiaAsiento = aux.FechaCopiaAsiento;
            this.Portes = aux.Portes;
            this.BaseImponible = aux.BaseImponible;
            this.Concepto = aux.Concepto;
            this.Obra = aux.Obra;
            this.Capitulo = aux.Capitulo;
            this.Descompuesto = aux.Descompuesto;
            this.Contrato = aux.Contrato;
            this.CentroCosto = aux.CentroCosto;
            // Going through the DescCCosto setter truncates a longer source description to 30
            // characters here as well.
            this.DescCCosto = aux.DescCCosto;
            this.BaseImpOrigen = aux.BaseImpOrigen;
            this.ObraZona1 = aux.ObraZona1;
            this.ObraZona2 = aux.ObraZona2;
            this.ObraZona3 = aux.ObraZona3;
            this.ObraZona4 = aux.ObraZona4;
            this.CodInmovilizado = aux.CodInmovilizado;
            this.ReparConsumo = aux.ReparConsumo;
            this.CCosto1 = aux.CCosto1;
            this.CCosto2 = aux.CCosto2;
            this.CCosto3 = aux.CCosto3;
            this.CCosto4 = aux.CCosto4;
            this.CuentaLinea = aux.CuentaLinea;
            this.CodProducto = aux.CodProducto;
            this.Facturado = aux.Facturado;
            this.SerieFactura = aux.SerieFactura;
            this.NumeroFactura = aux.NumeroFactura;
            this.EmpresaFactura = aux.EmpresaFactura;
            this.PropInquilino = aux.PropInquilino;
            this.CodIntercambio = aux.CodIntercambio;
            this.FamiliaArt = aux.FamiliaArt;
            this.UnidadesVend = aux.UnidadesVend;
            this.PrecioVenta = aux.PrecioVenta;
            this.NroLineaImfra = aux.NroLineaImfra;
            this.PCompraEmp = aux.PCompraEmp;
            this.PCompraTipo = aux.PCompraTipo;
            this.PCompraId = aux.PCompraId;
            this.PCompraLinea = aux.PCompraLinea;
            this.Unitario = aux.Unitario;
            this.NroAsiento = aux.NroAsiento;
            this.NroMovimiento = aux.NroMovimiento;
            this.GtoEstruct1 = aux.GtoEstruct1;
            this.GtoEstruct2 = aux.GtoEstruct2;
            this.GtoEstruct3 = aux.GtoEstruct3;
            this.GtoEstruct4 = aux.GtoEstruct4;
            this.GtoEstruct5 = aux.GtoEstruct5;
            this.CategoriaGP = aux.CategoriaGP;
            this.CodGasto = aux.CodGasto;
            this.DescGasto = aux.DescGasto;
            this.GPTrabajador = aux.GPTrabajador;
            this.Almacen = aux.Almacen;
            this.CuentaContab = aux.CuentaContab;
            this.NroAsiAlbaran = aux.NroAsiAlbaran;
            this.NroMovAlbaran = aux.NroMovAlbaran;
            this.IdArticulo = aux.IdArticulo;
            this.PrecioMonedaOrigen = aux.PrecioMonedaOrigen;

            this.AnticipoTipo = aux.AnticipoTipo;
            this.AnticipoCodigo = aux.AnticipoCodigo;
            this.AnticipoObra = aux.AnticipoObra;
            this.AnticipoPCompraEmp = aux.AnticipoPCompraEmp;
            this.AnticipoPCompraTipo = aux.AnticipoPCompraTipo;
            this.AnticipoPCompraId = aux.AnticipoPCompraId;
            this.AnticipoFusionarVtos = aux.AnticipoFusionarVtos;
            this.AnticipoTipoDocumentoId = aux.AnticipoTipoDocumentoId;
            this.AnticipoDiasVencimiento = aux.AnticipoDiasVencimiento;
            this.AnticipoDarPorPagado = aux.AnticipoDarPorPagado;
            // Only MonedaOrigen and the legal currency are taken from the currency group. Their
            // descriptions and all other readonly_ companions remain as they were in the
            // destination.
            this.MonedaOrigen = aux.MonedaOrigen;
            // Reads the source's monedaLegal field, which holds the same value that its
            // MonedaLegal property returns.
            this.MonedaLegal = aux.monedaLegal;
            this.Lote = aux.Lote;
            this.Ubicacion = aux.Ubicacion;
            this.Referencia1 = aux.Referencia1;
        }
    }
}
