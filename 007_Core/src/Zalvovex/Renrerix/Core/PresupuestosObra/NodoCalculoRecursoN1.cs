/*
 * Holds one resource line of a construction budget as a data-contract business object: its key
 * (project code and resource number), the chapter, task, unit, company and item codes, quantity
 * and unit price, display descriptions, purchase-order details and a container of
 * NodoCalculoRecursoN2 child nodes. The key and core data setters store only a value that differs
 * from the current one and then pass the property name to ChangePersistenceState as Modified. The
 * two key setters also raise IsKeyChanged. The description, decimal-count and purchase-order
 * setters just store the value. Total is not stored but computed from price and quantity on every
 * read. Equals and GetHashCode use the same five fields, and Copy moves the core data fields
 * through the tracked setters.
 */
using System;
using EvilAttributes;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.Renrerix.Core.PresupuestosObra {

	/// <summary>
	/// Esta clase representa los datos de una unidad recurso (unitario) del presupuesto de un proyecto (obra). 
	/// </summary>
    [System.Runtime.Serialization.DataContract(Name = "ResourceAnalysisNode", Namespace = "Core")]
    public class NodoCalculoRecursoN1 : BusinessObject {

        #region Constructors

        /// <summary>
        /// Sets every key and core data field to an empty string or zero, so Equals, GetHashCode
        /// and Copy, which call methods on the string fields, have an instance to call them on. The
        /// fields are written directly rather than through the setters, so building the node
        /// reports no change and leaves IsKeyChanged alone.
        /// </summary>
        public NodoCalculoRecursoN1()
            : base() {
                obrCod = string.Empty;
                sPresupuesto = string.Empty;
                anCont = 0;
                anCapCod = string.Empty;
                anDesCod = string.Empty;
                anDesCon = 0;
                anUniCod = string.Empty;
                anUnidad = 0;
                anTipUni = string.Empty;
                anEmpCod = string.Empty;
                anArtCod = string.Empty;

                // Created here so that NodosCapitulo is not null on a node built with this
                // constructor; the other constructor does the same.
                nodosCapitulo = new BusinessContainer<NodoCalculoRecursoN2>();
		}

        /// <summary>
        /// Stores each argument straight into its backing field, bypassing the setters, so the
        /// starting values produce no Modified state and no key change. Null strings are stored as
        /// given, and Equals and GetHashCode then have no instance to call on for a null key field.
        /// </summary>
        public NodoCalculoRecursoN1(
                    string obrCod,
                    string sPresupuesto,
                    long anCont,
                    string anCapCod,
                    string anDesCod,
                    int anDesCon,
                    string anUniCod,
                    decimal anUnidad,
                    string anTipUni,
                    string anEmpCod,
                    string anArtCod
        )
            : base() {
            this.obrCod = obrCod;
            this.sPresupuesto = sPresupuesto;
            this.anCont = anCont;
            this.anCapCod = anCapCod;
            this.anDesCod = anDesCod;
            this.anDesCon = anDesCon;
            this.anUniCod = anUniCod;
            this.anUnidad = anUnidad;
            this.anTipUni = anTipUni;
            this.anEmpCod = anEmpCod;
            this.anArtCod = anArtCod;

            // The child container starts empty whatever the arguments are.
            nodosCapitulo = new BusinessContainer<NodoCalculoRecursoN2>();
        }


        #endregion 


        #region Properties

        #region Code - Key
        /// <summary>
        /// Obtiene la clave del proyecto al que pertenece la unidad recurso.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMember(Name = "ProjectId", Order = 10)]
        public string ObrCod {
            get {
                return this.obrCod;
            }
            // Only a different value is stored. IsKeyChanged is then raised because the project
            // code is a key field, and "ObrCod" is passed to ChangePersistenceState to mark the
            // node Modified. Assigning the current value leaves both the flag and the state
            // untouched. The code also takes part in GetHashCode, so changing it on a node held in
            // a hash-based collection changes its hash.
            set {
                if (obrCod != value) {
                    this.obrCod = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
                }
            }
        }

        /// <summary>
        /// Obtiene la clave del presupuesto al que pertenece la unidad recurso.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMember(Name = "EstimateId", Order = 20)]
        public string Presupuesto {
            get {
                return this.sPresupuesto;
            }
            // Unlike the other code setters, this one stores the new value with no call to
            // ChangePersistenceState and no key flag. Changing only the budget code therefore
            // leaves the node's persistence state as it was, and Equals ignores this field.
            set {
                if (sPresupuesto != value) {
                    this.sPresupuesto = value;
                }
            }
        }

        /// <summary>
        /// Obtiene el número del recurso. Corresponde a la clave primaria del unitario.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "ResourceNum", Order = 200)]
        public long AnCont {
            get {
                return this.anCont;
            }
            // Follows the same pattern as ObrCod: a differing number raises IsKeyChanged and
            // reports Modified under "AnCont". The number is one of the equality fields, so
            // changing it also changes the node's hash code.
            set {
                if (anCont != value) {
                    this.anCont = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnCont");
                }
            }
        }
        #endregion

        #region Data
        /// <summary>
        /// Obtiene el código del capítulo al que pertenece la unidad recurso.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Division", Order = 150)]
        public string AnCapCod {
            get {
                return this.anCapCod;
            }
            // The chapter, task, task number, resource code, type, company, item, quantity and
            // price setters share one pattern. They skip an equal value; otherwise they store it
            // and report Modified with the property name. None of them sets IsKeyChanged, even
            // though AnCapCod, AnDesCod and AnUniCod take part in Equals and GetHashCode.
            set {
                if (anCapCod != value) {
                    this.anCapCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnCapCod");
                }
            }
        }

        /// <summary>
        /// Obtiene el código de la unidad de obra (tarea) a la que pertenece la unidad recurso.
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Task", Order = 160)]
        public string AnDesCod {
            get {
                return this.anDesCod;
            }
            // The task code is one of the five equality fields, so a new code also gives the node
            // a different hash code.
            set {
                if (anDesCod != value) {
                    this.anDesCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnDesCod");
                }
            }
        }

        /// <summary>
        /// Obtiene el número de la unidad de obra (tarea) a la que pertenece la unidad recurso.
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "TaskNum", Order = 170)]
        public int AnDesCon {
            get {
                return this.anDesCon;
            }
            // The task number is stored and tracked but left out of Equals and GetHashCode. Two
            // nodes that differ only here therefore compare equal and hash alike.
            set {
                if (anDesCon != value) {
                    this.anDesCon = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnDesCon");
                }
            }
        }

        /// <summary>
        /// Obtiene el código de la unidad recurso (unitario).
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "ResourceId", Order = 30)]
        public string AnUniCod {
            // Element order in the data-contract output follows the Order values, not declaration
            // order. ResourceId (30) is written before Division (150), although it is declared
            // after it.
            get {
                return this.anUniCod;
            }
            // The resource code is the last of the five fields compared by Equals and summed by
            // GetHashCode.
            set {
                if (anUniCod != value) {
                    this.anUniCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnUniCod");
                }
            }
        }

        /// <summary>
        /// Obtiene el tipo de unidad recurso (unitario) a la que pertenece la unidad recurso (unitario).
        /// </summary>
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "ResourceType", Order = 50)]
        public string AnTipUni {
            get {
                return this.anTipUni;
            }
            set {
                if (anTipUni != value) {
                    this.anTipUni = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnTipUni");
                }
            }
        }

        /// <summary>
        /// Obtiene el código de la empresa.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Company", Order = 180)]
        public string AnEmpCod {
            get {
                return this.anEmpCod;
            }
            // Company and item codes are tracked like the other data fields and copied by Copy,
            // but they play no part in equality.
            set {
                if (anEmpCod != value) {
                    this.anEmpCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnEmpCod");
                }
            }
        }

        /// <summary>
        /// Obtiene el código del artículo al que pertenece la unidad recurso (unitario).
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Item", Order = 190)]
        public string AnArtCod {
            get {
                return this.anArtCod;
            }
            set {
                if (anArtCod != value) {
                    this.anArtCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnArtCod");
                }
            }
        }

        /// <summary>
        /// Obtiene las unidades del recurso.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "Quantity", Order = 70)]
        public decimal AnUnidad {
            get {
                return this.anUnidad;
            }
            // Quantity is one factor of Total. A change here alters the next value read from
            // Total, but only "AnUnidad" is reported as Modified.
            set {
                if (anUnidad != value) {
                    this.anUnidad = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnUnidad");
                }
            }
        }


        /// <summary>
        /// Obtiene la descripción del unitario del recurso.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Description", Order = 40)]
        public string DescripcionUnitario {
            get {
                return sDescripcionUnitario;
            }
            // Stored without comparison or change tracking, like the other description and
            // decimal-count properties.
            set {
                sDescripcionUnitario = value;
            }
        }

        /// <summary>
        /// Obtiene el precio unitario del recurso.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CostPrice", Order = 80)]
        public decimal PrecioUnitario {
            get {
                return dPrecioUnitario;
            }
            // Price is the other factor of Total and is tracked under "PrecioUnitario". Copy does
            // not carry it over, so a copied node keeps its own price.
            set {
                if (this.dPrecioUnitario != value) {
                    this.dPrecioUnitario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioUnitario");
                }
            }
        }

        /// <summary>
        /// Obtiene el total del recurso.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "TotalCost", Order = 90)]
        public decimal Total {
            // Computed on each read as price times quantity. For example, price 12.50 and quantity
            // 4 give 50.00, because the decimal product keeps the combined scale of its factors (2
            // + 0). DecimalesTotal is not applied here, so any rounding happens elsewhere.
            get {
                return (this.dPrecioUnitario * this.AnUnidad);
            }
            // The setter body is empty. Total can thus be a data member with both accessors while
            // any value assigned or deserialized into it is dropped and the next read recomputes
            // it.
            set {
            }
        }

        /// <summary>
        /// Obtiene el número de decimales del precio.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DecimalsPrice", Order = 100)]
        public int DecimalesPrecio {
            // The three decimal counts are plain stored values. Nothing in this class applies them
            // to the price, quantity or total.
            get { return decimalesPrecio; }
            set { decimalesPrecio = value; }
        }

        /// <summary>
        /// Obtiene el número de decimales del consumo.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DecimalsResource", Order = 110)]
        public int DecimalesConsumo {
            get {
                return decimalesConsumo;
            }
            set {
                decimalesConsumo = value;
            }
        }

        /// <summary>
        /// Obtiene el número de decimales del total.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DecimalsTotal", Order = 120)]
        public int DecimalesTotal {
            get { return decimalesTotal; }
            set { decimalesTotal = value; }
        }

        /// <summary>
        /// Obtiene el valor que indica las unidades pedidas del recurso.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "UnitsOrdered", Order = 130)]
        public decimal UnidadesPedidas {
            // Ordered and received units are stored without tracking and are separate from
            // PedidoUnidades in the purchase-order group.
            get { return unidadesPedidas; }
            set { unidadesPedidas = value; }
        }

        /// <summary>
        /// Obtiene el valor que indica las unidades recibidas del recurso.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "UnitsReceived", Order = 140)]
        public decimal UnidadesRecibidas {
            get { return unidadesRecibidas; }
            set { unidadesRecibidas = value; }
        }

        /// <summary>
        /// Obtiene o asigna la unidad de medida del recurso.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "UnitOfMeasure", Order = 60)]
        public string UnidadMedida {
            get { return unidadMedida; }
            set { unidadMedida = value; }
        }

        /// <summary>
        /// Obtiene o asigna el código del artículo de unidad de medida paralela
        /// </summary>
        public string IdUniPar {
            // IdUniPar, ConsumoPend, TipoUniPar and Imagen carry no DataMember attribute, so
            // data-contract serialization leaves them out and they do not cross that boundary.
            get { return idUniPar; }
            set { idUniPar = value; }
        }

        /// <summary>
        /// Obtiene o asigna el consumo pendiente en unidad de medida paralela del artículo
        /// </summary>
        public decimal ConsumoPend {
            get { return consumoPend; }
            set { consumoPend = value; }
        }

        /// <summary>
        /// Obtiene o asigna el tipo de unidad de medida paralela del artículo del recurso
        /// </summary>
        public string TipoUniPar {
            get { return tipoUniPar; }
            set { tipoUniPar = value; }
        }

        /// <summary>
        /// Obtiene o asigna la imagen del recurso
        /// </summary>
        public string Imagen {
            get { return imagen; }
            set { imagen = value; }
        }

        /// <summary>
        /// Obtiene los nodos de capítulo del recurso.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DivisionNodeCollection", Order = 210)]
        public BusinessContainer<NodoCalculoRecursoN2> NodosCapitulo {
            // Returns the live container. Adding or removing child nodes through it never passes
            // through the setter, so those edits are not reported as a change of this node.
            get {
                return this.nodosCapitulo;
            }
            set {
                // Replacing the container marks the node Modified only when != reports a different
                // container; assigning the one already held does nothing.
                if (nodosCapitulo != value)
                {
                    this.nodosCapitulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NodosCapitulo");
                }
            }
        }
        #endregion

        #region DataDescription
        /// <summary>
        /// Descripción del unitario del recurso.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ResourceNameCode", Order = 220)]
        public string DescripcionCodigoUnitario {
            // The five description strings hold display text kept alongside the codes. They are
            // untracked, start as empty strings on a node built in code, and are not copied by
            // Copy.
            get {
                return descripcionCodigoUnitario;
            }
            set {
                descripcionCodigoUnitario = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "DivisionName", Order = 230)]
        public string DescripcionCapitulo {
            get {
                return descripcionCapitulo;
            }
            set {
                descripcionCapitulo = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "DivisionNameCode", Order = 240)]
        public string DescripcionCodigoCapitulo {
            get {
                return descripcionCodigoCapitulo;
            }
            set {
                descripcionCodigoCapitulo = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "TaskName", Order = 250)]
        public string DescripcionUnidadDeObra {
            get {
                return descripcionUnidadDeObra;
            }
            set {
                descripcionUnidadDeObra = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "TaskNameCode", Order = 260)]
        public string DescripcionCodigoUnidadDeObra {
            get {
                return descripcionCodigoUnidadDeObra;
            }
            set {
                descripcionCodigoUnidadDeObra = value;
            }
        }
        #endregion

        #region OrderPurchase

        /// <summary>
        /// Every purchase-order property from here to the end of the group stores its value with no
        /// comparison or change tracking. Filling them never marks the node Modified, and Copy
        /// carries none of them over.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderSupplierInternalCode", Order = 270)]
        public int PedidoProveedorCodigo {
            get {
                return pedidoProveedorCodigo;
            }
            set {
                this.pedidoProveedorCodigo = value;
            }
        }

        /// <summary>
        /// The integer supplier code and this string code are independent fields; setting one does
        /// not update the other.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderSupplierExternalCode", Order = 280)]
        public string PedidoProveedorCodigoEditable {
            get {
                return pedidoProveedorCodigoEditable;
            }
            set {
                pedidoProveedorCodigoEditable = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderSupplierName", Order = 290)]
        public string PedidoProveedorNombre {
            get {
                return pedidoProveedorNombre;
            }
            set {
                this.pedidoProveedorNombre = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderSupplierNameCode", Order = 300)]
        public string PedidoProveedorNombreCodigo {
            get {
                return pedidoProveedorNombreCodigo;
            }
            set {
                this.pedidoProveedorNombreCodigo = value;
            }
        }

        /// <summary>
        /// The backing field starts at midnight on 1 January of year 1, the same value as
        /// DateTime.MinValue and default(DateTime).
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderDate", Order = 310)]
        public DateTime PedidoFecha {
            get {
                return pedidoFecha;
            }
            set {
                this.pedidoFecha = value;
            }
        }



        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderUnits", Order = 320)]
        public decimal PedidoUnidades {
            get {
                return pedidoUnidades;
            }
            set {
                this.pedidoUnidades = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderOriginCurrency", Order = 330)]
        public string PedidoMonedaOrigenCodigo {
            get {
                return pedidoMonedaOrigenCodigo;
            }
            set {
                this.pedidoMonedaOrigenCodigo = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderPriceOriginCurrency", Order = 340)]
        public decimal PedidoPrecioMonedaOrigen {
            get {
                return pedidoPrecioMonedaOrigen;
            }
            set {
                this.pedidoPrecioMonedaOrigen = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderPercentageDiscount", Order = 350)]
        public decimal PedidoPorcentajeDescuento {
            get {
                return pedidoPorcentajeDescuento;
            }
            set {
                this.pedidoPorcentajeDescuento = value;
            }
        }

        /// <summary>
        /// The origin-currency total is stored as given. This class does not derive it from the
        /// units, price or discount percentage.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderTotalOriginCurrency", Order = 360)]
        public decimal PedidoTotalMonedaOrigen {
            get {
                return pedidoTotalMonedaOrigen;
            }
            set {
                this.pedidoTotalMonedaOrigen = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderBaseCurrency", Order = 370)]
        public string PedidoMonedaBaseCodigo {
            get {
                return pedidoMonedaBaseCodigo;
            }
            set {
                this.pedidoMonedaBaseCodigo = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderPriceBaseCurrency", Order = 380)]
        public decimal PedidoPrecioMonedaBase {
            get {
                return pedidoPrecioMonedaBase;
            }
            set {
                this.pedidoPrecioMonedaBase = value;
            }
        }

        /// <summary>
        /// The base-currency price and total, like the exchange rate, are stored as given; nothing
        /// here converts between the origin and base currencies.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderTotalBaseCurrency", Order = 390)]
        public decimal PedidoTotalMonedaBase {
            get {
                return pedidoTotalMonedaBase;
            }
            set {
                this.pedidoTotalMonedaBase = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderInternalCode", Order = 400)]
        public long PedidoCodigo {
            get {
                return pedidoCodigo;
            }
            set {
                this.pedidoCodigo = value;
            }
        }


        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderExternalCode", Order = 410)]
        public string PedidoCodigoEditable {
            get {
                return pedidoCodigoEditable;
            }
            set
            {
                pedidoCodigoEditable = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderCompanyInternalCode", Order = 420)]
        public string PedidoEmpresaCodigo {
            get {
                return pedidoEmpresaCodigo;
            }
            set {
                this.pedidoEmpresaCodigo = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderCompanyExternalCode", Order = 430)]
        public string PedidoEmpresaCodigoEditable {
            get {
                return pedidoEmpresaCodigoEditable;
            }
            set {
                pedidoEmpresaCodigoEditable = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderCompanyName", Order = 440)]
        public string PedidoEmpresaNombre {
            get {
                return pedidoEmpresaNombre;
            }
            set {
                this.pedidoEmpresaNombre = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderCompanyNameCode", Order = 450)]
        public string PedidoEmpresaNombreCodigo {
            get {
                return pedidoEmpresaNombreCodigo;
            }
            set {
                this.pedidoEmpresaNombreCodigo = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderExchangeRate", Order = 460)]
        public decimal PedidoTipoCambio {
            get {
                return pedidoTipoCambio;
            }
            set {
                this.pedidoTipoCambio = value;
            }
        }


        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderLine", Order = 470)]
        public int PedidoNumeroLinea {
            get {
                return pedidoNumeroLinea;
            }
            set {
                this.pedidoNumeroLinea = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderItemInternalCode", Order = 480)]
        public long PedidoArticuloCodigo {
            get {
                return pedidoArticuloCodigo;
            }
            set {
                this.pedidoArticuloCodigo = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderItemExternalCode", Order = 490)]
        public string PedidoArticuloCodigoEditable {
            get {
                return pedidoArticuloCodigoEditable;
            }
            set {
                pedidoArticuloCodigoEditable = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderItemName", Order = 500)]
        public string PedidoArticuloNombre {
            get {
                return pedidoArticuloNombre;
            }
            set {
                this.pedidoArticuloNombre = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderItemNameCode", Order = 510)]
        public string PedidoArticuloNombreCodigo {
            get {
                return pedidoArticuloNombreCodigo;
            }
            set {
                this.pedidoArticuloNombreCodigo = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderItemUnitMeasure", Order = 520)]
        public string PedidoArticuloUnidadMedida {
            get {
                return pedidoArticuloUnidadMedida;
            }
            set {
                pedidoArticuloUnidadMedida = value;
            }
        }

        /// <summary>
        /// Auto-implemented. Unlike the other purchase-order strings, it has no backing field
        /// initialised to empty, so it starts as null.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "PurchaseOrderItemUnitMeasureColor", Order = 530)]
        public string PedidoCompraUnidadMedidaColor { get; set; }

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// Two nodes are equal when the other object is a NodoCalculoRecursoN1 and the project
        /// code, resource number, chapter code, task code and resource code all match; string
        /// matching is ordinal. Budget code, task number, quantity, price and purchase data are
        /// ignored. The is test returns false for null or another type, so the casts after it
        /// cannot throw. The Equals calls run on this node's own fields, which must not be null.
        /// </summary>
        public override bool Equals(object obj) {
			return ((obj is NodoCalculoRecursoN1)) && (this.obrCod.Equals(((NodoCalculoRecursoN1)obj).ObrCod) && this.anCont.Equals(((NodoCalculoRecursoN1)obj).AnCont) && this.anCapCod.Equals(((NodoCalculoRecursoN1)obj).AnCapCod) && this.anDesCod.Equals(((NodoCalculoRecursoN1)obj).AnDesCod) && this.anUniCod.Equals(((NodoCalculoRecursoN1)obj).AnUniCod));
        }

        /// <summary>
        /// Adds the hash codes of the same five fields that Equals compares, so nodes that are
        /// equal get equal hashes. The resource number is hashed through its decimal text; ToString
        /// on the string fields returns the same string. The sum can exceed the int range, and in
        /// the default unchecked context it wraps instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            return this.obrCod.GetHashCode() + this.anCont.ToString().GetHashCode() + this.anCapCod.ToString().GetHashCode() + this.anDesCod.ToString().GetHashCode() + this.anUniCod.ToString().GetHashCode();
        }

        /// <summary>
		/// Devuelve una copia de la instancia actual
		/// </summary>
        public NodoCalculoRecursoN1 Clone() {
            // Casts the result of GetClone back to this type, so callers receive a typed node.
            return (NodoCalculoRecursoN1)this.GetClone();
        }

        /// <summary>
        /// Copies ten fields from another node through the public setters. Each differing value is
        /// reported as Modified, and a different project code or resource number also raises
        /// IsKeyChanged; equal values leave the state untouched. Presupuesto, price, descriptions,
        /// decimal counts, parallel-unit data, purchase-order data and the child container are not
        /// copied.
        /// </summary>
        public override void Copy(BusinessObject objBO) {
            // The cast throws InvalidCastException when objBO is another BusinessObject type. A
            // null objBO passes the cast and then throws NullReferenceException on the first
            // property read.
            NodoCalculoRecursoN1 obr = (NodoCalculoRecursoN1)objBO;
            this.ObrCod = obr.ObrCod;
			this.AnCont = obr.AnCont;
			this.AnCapCod = obr.AnCapCod;
			this.AnDesCod = obr.AnDesCod;
			this.AnDesCon = obr.AnDesCon;
			this.AnUniCod = obr.AnUniCod;
			this.AnUnidad = obr.AnUnidad;
			this.AnTipUni = obr.AnTipUni;
			this.AnEmpCod = obr.AnEmpCod;
			this.AnArtCod = obr.AnArtCod;
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Fields without an initialiser start as null or zero unless a constructor sets them. Both
        /// constructors set the key and core fields. idUniPar, tipoUniPar and imagen are set by
        /// neither, so they stay null until assigned.
        /// </summary>
        private string obrCod;
        private string sPresupuesto;
        private long anCont;
        private string anCapCod;
        private string anDesCod;
        private int anDesCon;
        private string anUniCod;
        private string sDescripcionUnitario = string.Empty;
        private decimal anUnidad;
        private string anTipUni;
        /// <summary>
        /// Holds the price that Total multiplies by anUnidad; no constructor sets it, so it starts
        /// at zero and Total reads zero until a price is assigned.
        /// </summary>
        private decimal dPrecioUnitario;
        private int decimalesPrecio;
        private int decimalesConsumo;
        private int decimalesTotal;
        private decimal unidadesPedidas;
        private decimal unidadesRecibidas;
        private string unidadMedida = string.Empty;
        private string idUniPar;
        private decimal consumoPend;
        private string tipoUniPar;
        private string imagen;

        private string anEmpCod;
        private string anArtCod;

        /// <summary>
        /// Shared with callers through NodosCapitulo. The constructors always create it, but the
        /// setter accepts any instance, including null.
        /// </summary>
        private BusinessContainer<NodoCalculoRecursoN2> nodosCapitulo;

        private string descripcionCodigoUnitario = string.Empty;
        private string descripcionCapitulo = string.Empty;
        private string descripcionCodigoCapitulo = string.Empty;
        private string descripcionUnidadDeObra = string.Empty;
        private string descripcionCodigoUnidadDeObra = string.Empty;

        private int pedidoProveedorCodigo;
        private string pedidoProveedorCodigoEditable = string.Empty;
        private string pedidoProveedorNombre = string.Empty;
        private string pedidoProveedorNombreCodigo = string.Empty;
        /// <summary>
        /// Equals DateTime.MinValue; kept separate from the other purchase-order defaults, which
        /// are empty strings or zero.
        /// </summary>
        private DateTime pedidoFecha = new DateTime(1, 1, 1, 0, 0, 0);
        private decimal pedidoUnidades;
        private string pedidoMonedaOrigenCodigo = string.Empty;
        private decimal pedidoPrecioMonedaOrigen;
        private decimal pedidoPorcentajeDescuento;
        private decimal pedidoTotalMonedaOrigen;
        private string pedidoMonedaBaseCodigo = string.Empty;
        private decimal pedidoPrecioMonedaBase;
        private decimal pedidoTotalMonedaBase;
        private long pedidoCodigo;
        private string pedidoCodigoEditable = string.Empty;
        private string pedidoEmpresaCodigo = string.Empty;
        private string pedidoEmpresaCodigoEditable = string.Empty;
        private string pedidoEmpresaNombre = string.Empty;
        private string pedidoEmpresaNombreCodigo = string.Empty;
        private decimal pedidoTipoCambio;
        private int pedidoNumeroLinea;
        private long pedidoArticuloCodigo;
        private string pedidoArticuloCodigoEditable = string.Empty;
        private string pedidoArticuloNombre = string.Empty;
        private string pedidoArticuloNombreCodigo = string.Empty;
        private string pedidoArticuloUnidadMedida = string.Empty;


        #endregion        
    }
}
