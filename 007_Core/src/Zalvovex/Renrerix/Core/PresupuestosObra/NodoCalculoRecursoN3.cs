/*
 * Holds one resource line of a budgeted task: which project, task number, division, task code and
 * resource it belongs to, with its quantity and unit price, plus display data such as descriptions
 * and the details of the last purchase order. The identifying fields and the price and quantity go
 * through setters that act only when the value really changes and then call ChangePersistenceState
 * with Modified and the property name; the key setters also set IsKeyChanged. Descriptive and
 * last-order properties are plain stores with no change tracking. Total is derived on each read
 * from price and quantity. Equals and GetHashCode both rest on the same five key fields, and Copy
 * moves the identifying fields through the tracked setters.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using EvilAttributes;

#endregion

#pragma warning disable 1591

namespace Zalvovex.Renrerix.Core.PresupuestosObra
{
    /// <summary>
    /// The DataContract and DataMember names are in English and differ from the property names, so
    /// serialized data uses only those names; renaming a Name changes the format that existing data
    /// and clients expect.
    /// </summary>
    [DataContract(Name = "TaskAnalysisNode", Namespace = "Core")]
    public class NodoCalculoRecursoN3 : BusinessObject
    {
        #region campos

        /// <summary>
        /// obrCod, anCont, anCapCod, anDesCod and anUniCod form the identity used by Equals and
        /// GetHashCode; the other identifying fields are copied by Copy but do not take part in
        /// equality.
        /// </summary>
        private string obrCod;
        private string sPresupuesto;
        private long anCont;
        private string anCapCod;
        private string anDesCod;
        private Int32 anDesCon;
        private string anUniCod;
        private decimal anUnidad;
        private string anTipUni;
        private string anEmpCod;
        private string anArtCod;

        /// <summary>
        /// These strings start as string.Empty, so a new node never returns null for them;
        /// idUniPar, tipoUniPar and imagen have no initializer and start as null.
        /// </summary>
        private string sDescripcionUnitario = string.Empty;
        private string unidadMedida = string.Empty;

        private decimal dPrecioUnitario;
        private Int32 decimalesPrecio;
        private Int32 decimalesConsumo;
        private Int32 decimalesTotal;

        private decimal unidadesPedidas;
        private decimal unidadesRecibidas;

        private string idUniPar;
        private decimal consumoPend;
        private string tipoUniPar;
        private string descripcionCodigoUnitario = string.Empty;
        private string descripcionCapitulo = string.Empty;
        private string descripcionCodigoCapitulo = string.Empty;
        private string descripcionUnidadDeObra = string.Empty;
        private string descripcionCodigoUnidadDeObra = string.Empty;
        private int ultimoPedidoProveedorCodigo;
        private string ultimoPedidoProveedorCodigoEditable = string.Empty;
        private string ultimoPedidoProveedorNombre = string.Empty;
        private string ultimoPedidoProveedorNombreCodigo = string.Empty;
        /// <summary>
        /// This value equals DateTime.MinValue, which is the same value a DateTime field has by
        /// default.
        /// </summary>
        private DateTime ultimoPedidoFecha = new DateTime(1, 1, 1, 0, 0, 0);
        private decimal ultimoPedidoUnidades;
        private string ultimoPedidoMonedaOrigenCodigo = string.Empty;
        private decimal ultimoPedidoPrecioMonedaOrigen;
        private decimal ultimoPedidoPorcentajeDescuento;
        private decimal ultimoPedidoTotalMonedaOrigen;
        private string ultimoPedidoMonedaBaseCodigo = string.Empty;
        private decimal ultimoPedidoPrecioMonedaBase;
        private decimal ultimoPedidoTotalMonedaBase;
        private long ultimoPedidoCodigo;
        private string ultimoPedidoCodigoEditable = string.Empty;
        private string ultimoPedidoEmpresaCodigo = string.Empty;
        private string ultimoPedidoEmpresaCodigoEditable = string.Empty;
        private string ultimoPedidoEmpresaNombre = string.Empty;
        private decimal ultimoPedidoTipoCambio;
        private int ultimoPedidoNumeroLinea;
        private string imagen;

        #endregion

        #region constructores

        /// <summary>
        /// Every identifying string starts empty and each number starts at zero, so Equals and
        /// GetHashCode can call methods on the key strings of a freshly built node without meeting
        /// null. The fields are assigned directly, so neither IsKeyChanged nor
        /// ChangePersistenceState is touched.
        /// </summary>
        public NodoCalculoRecursoN3()
        {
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
        }

        /// <summary>
        /// Arguments go straight into the fields, bypassing the setters, so building a node this
        /// way records no change state. A null passed for obrCod, anCapCod, anDesCod or anUniCod is
        /// stored as is, and Equals or GetHashCode on this node then throws NullReferenceException.
        /// </summary>
        public NodoCalculoRecursoN3(string obrCod,
                                    string sPresupuesto,
                                    long anCont,
                                    string anCapCod,
                                    string anDesCod,
                                    int anDesCon,
                                    string anUniCod,
                                    decimal anUnidad,
                                    string anTipUni,
                                    string anEmpCod,
                                    string anArtCod)
        {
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
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Declares the rules for the project code: required, at most 5 characters and not blank;
        /// the message strings are what a failed check reports.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "ProjectId", Order = 10)]
        public string ObrCod
        {
            get
            {
                return obrCod;
            }
            set
            {
                // The comparison makes assigning the same value a no-op, so change state only
                // moves on a real change. As part of the identity, a change here also sets
                // IsKeyChanged before the state is marked Modified.
                if (obrCod != value)
                {
                    obrCod = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "EstimateId", Order = 10)]
        public string Presupuesto
        {
            get
            {
                return sPresupuesto;
            }
            // Unlike the other identifying setters, this one only stores the value: it sets
            // neither IsKeyChanged nor a persistence state, and Presupuesto is left out of Equals,
            // GetHashCode and Copy.
            set
            {
                if (sPresupuesto != value)
                {
                    sPresupuesto = value;
                }
            }
        }

        /// <summary>
        /// Second part of the identity, so a real change sets IsKeyChanged as well as marking the
        /// node Modified; the declared limit is 10 digits on a 64-bit value.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "TaskNum", Order = 30)]
        public Int64 AnCont
        {
            get { return anCont; }
            set
            {
                if (anCont != value)
                {
                    anCont = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnCont");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "DivisionId", Order = 40)]
        public string AnCapCod
        {
            get
            {
                return anCapCod;
            }
            set
            {
                // The division code is part of Equals, yet its setter only marks the node Modified
                // and does not set IsKeyChanged; the same holds for AnDesCod and AnUniCod below.
                if (anCapCod != value)
                {
                    anCapCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnCapCod");
                }
            }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name = "TaskId", Order = 50)]
        public string AnDesCod
        {
            get
            {
                return anDesCod;
            }
            set
            {
                if (anDesCod != value)
                {
                    anDesCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnDesCod");
                }
            }
        }

        /// <summary>
        /// Copied by Copy but not compared in Equals, so two nodes that differ only in this line
        /// number are equal.
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [DataMember(Name = "LineNum", Order = 60)]
        public Int32 AnDesCon
        {
            get { return anDesCon; }
            set
            {
                if (anDesCon != value)
                {
                    anDesCon = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnDesCon");
                }
            }
        }

        /// <summary>
        /// Resource code; it is the last of the five fields compared in Equals and summed in
        /// GetHashCode.
        /// </summary>
        [ValidateMaxLength(30, "El largo no puede superar 30 dígitos.")]
        [DataMember(Name = "ResourceId", Order = 70)]
        public string AnUniCod
        {
            get
            {
                return anUniCod;
            }
            set
            {
                if (anUniCod != value)
                {
                    anUniCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnUniCod");
                }
            }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [DataMember(Name = "ResourceType", Order = 80)]
        public string AnTipUni
        {
            get
            {
                return anTipUni;
            }
            set
            {
                if (anTipUni != value)
                {
                    anTipUni = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnTipUni");
                }
            }
        }
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "Company", Order = 200)]
        public string AnEmpCod
        {
            get
            {
                return anEmpCod;
            }
            set
            {
                if (anEmpCod != value)
                {
                    anEmpCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnEmpCod");
                }
            }
        }
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "Item", Order = 210)]
        public string AnArtCod
        {
            get
            {
                return anArtCod;
            }
            set
            {
                if (anArtCod != value)
                {
                    anArtCod = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnArtCod");
                }
            }
        }

        /// <summary>
        /// The quantity is one factor of Total, so a change here changes Total on its next read.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        [DataMember(Name = "Quantity", Order = 90)]
        public decimal AnUnidad
        {
            get
            {
                return anUnidad;
            }
            set
            {
                if (anUnidad != value)
                {
                    anUnidad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "AnUnidad");
                }
            }
        }

        /// <summary>
        /// From here on, most properties are plain get and set with no change tracking, so editing
        /// them does not mark the node Modified. Order 55 places Description between TaskId (50)
        /// and LineNum (60) in the serialized member order.
        /// </summary>
        [DataMember(Name = "Description", Order = 55)]
        public string DescripcionUnitario
        {
            get { return sDescripcionUnitario; }
            set { sDescripcionUnitario = value; }
        }

        /// <summary>
        /// Unit price is tracked like the identifying fields and is the other factor of Total.
        /// </summary>
        [DataMember(Name = "CostPrice", Order = 100)]
        public decimal PrecioUnitario
        {
            get { return dPrecioUnitario; }
            set
            {
                if (dPrecioUnitario != value)
                {
                    dPrecioUnitario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioUnitario");
                }
            }
        }

        /// <summary>
        /// Total is computed on each read as PrecioUnitario times AnUnidad, for example 12.50 times
        /// 4 gives 50.00, with no rounding; DecimalesTotal is not applied here. The empty setter
        /// throws away any assigned or deserialized value, so Total always reflects the current
        /// price and quantity.
        /// </summary>
        [DataMember(Name = "TotalCost", Order = 110)]
        public decimal Total
        {
            get { return dPrecioUnitario * AnUnidad; }
            set { }
        }

        /// <summary>
        /// The three decimal counts are only stored here; nothing in this class rounds or formats
        /// with them.
        /// </summary>
        [DataMember(Name = "DecimalsPrice", Order = 120)]
        public Int32 DecimalesPrecio
        {
            get { return decimalesPrecio; }
            set { decimalesPrecio = value; }
        }

        [DataMember(Name = "DecimalsResource", Order = 130)]
        public Int32 DecimalesConsumo
        {
            get { return decimalesConsumo; }
            set { decimalesConsumo = value; }
        }

        [DataMember(Name = "DecimalsTotal", Order = 140)]
        public Int32 DecimalesTotal
        {
            get { return decimalesTotal; }
            set { decimalesTotal = value; }
        }
        /// <summary>
        /// Ordered and received units are plain values with no change tracking and are not carried
        /// over by Copy.
        /// </summary>
        [DataMember(Name = "UnitsOrdered", Order = 150)]
        public decimal UnidadesPedidas
        {
            get { return unidadesPedidas; }
            set { unidadesPedidas = value; }
        }
        [DataMember(Name = "UnitsReceived", Order = 160)]
        public decimal UnidadesRecibidas
        {
            get { return unidadesRecibidas; }
            set { unidadesRecibidas = value; }
        }
        /// <summary>
        /// UnitOfMeasure has Order 65, so it is serialized between LineNum (60) and ResourceId (70)
        /// even though it is declared much later.
        /// </summary>
        [DataMember(Name = "UnitOfMeasure", Order = 65)]
        public string UnidadMedida
        {
            get { return unidadMedida; }
            set { unidadMedida = value; }
        }

        /// <summary>
        /// IdUniPar, ConsumoPend, TipoUniPar and Imagen carry no DataMember, so under the
        /// DataContract they are not serialized and exist only in memory.
        /// </summary>
        public string IdUniPar
        {
            get { return idUniPar; }
            set { idUniPar = value; }
        }

        public decimal ConsumoPend
        {
            get { return consumoPend; }
            set { consumoPend = value; }
        }

        public string TipoUniPar
        {
            get { return tipoUniPar; }
            set { tipoUniPar = value; }
        }
        public string Imagen
        {
            get { return imagen; }
            set { imagen = value; }
        }
        /// <summary>
        /// The description and name-code properties are display text with no validation or change
        /// tracking.
        /// </summary>
        [DataMember(Name = "ResourceNameCode", Order = 220)]
        public string DescripcionCodigoUnitario
        {
            get { return descripcionCodigoUnitario; }
            set { descripcionCodigoUnitario = value; }
        }
        [DataMember(Name = "DivisionName", Order = 230)]
        public string DescripcionCapitulo
        {
            get { return descripcionCapitulo; }
            set { descripcionCapitulo = value; }
        }
        [DataMember(Name = "DivisionNameCode", Order = 240)]
        public string DescripcionCodigoCapitulo
        {
            get { return descripcionCodigoCapitulo; }
            set { descripcionCodigoCapitulo = value; }
        }
        [DataMember(Name = "TaskName", Order = 250)]
        public string DescripcionUnidadDeObra
        {
            get { return descripcionUnidadDeObra; }
            set { descripcionUnidadDeObra = value; }
        }
        [DataMember(Name = "TaskNameCode", Order = 260)]
        public string DescripcionCodigoUnidadDeObra
        {
            get { return descripcionCodigoUnidadDeObra; }
            set { descripcionCodigoUnidadDeObra = value; }
        }
        /// <summary>
        /// The last-purchase-order group is plain data: none of it is tracked, validated or copied
        /// by Copy. The supplier code is an int, while the order code is a long.
        /// </summary>
        [DataMember(Name = "LastPurchaseOrderSupplierInternalCode", Order = 270)]
        public int UltimoPedidoProveedorCodigo
        {
            get { return ultimoPedidoProveedorCodigo; }
            set { ultimoPedidoProveedorCodigo = value; }
        }
        [DataMember(Name = "LastPurchaseOrderSupplierExternalCode", Order = 280)]
        public string UltimoPedidoProveedorCodigoEditable
        {
            get { return ultimoPedidoProveedorCodigoEditable; }
            set { ultimoPedidoProveedorCodigoEditable = value; }
        }
        [DataMember(Name = "LastPurchaseOrderSupplierName", Order = 290)]
        public string UltimoPedidoProveedorNombre
        {
            get { return ultimoPedidoProveedorNombre; }
            set { ultimoPedidoProveedorNombre = value; }
        }
        [DataMember(Name = "LastPurchaseOrderSupplierNameCode", Order = 300)]
        public string UltimoPedidoProveedorNombreCodigo
        {
            get { return ultimoPedidoProveedorNombreCodigo; }
            set { ultimoPedidoProveedorNombreCodigo = value; }
        }
        /// <summary>
        /// When nothing assigns it, the date keeps its initial value, DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "LastPurchaseOrderDate", Order = 310)]
        public DateTime UltimoPedidoFecha
        {
            get { return ultimoPedidoFecha; }
            set { ultimoPedidoFecha = value; }
        }
        [DataMember(Name = "LastPurchaseOrderUnits", Order = 320)]
        public decimal UltimoPedidoUnidades
        {
            get { return ultimoPedidoUnidades; }
            set { ultimoPedidoUnidades = value; }
        }
        [DataMember(Name = "LastPurchaseOrderOriginCurrency", Order = 330)]
        public string UltimoPedidoMonedaOrigenCodigo
        {
            get { return ultimoPedidoMonedaOrigenCodigo; }
            set { ultimoPedidoMonedaOrigenCodigo = value; }
        }
        /// <summary>
        /// Origin and base currency prices and totals, the discount and the exchange rate are
        /// stored as given; this class does not compute one from the other.
        /// </summary>
        [DataMember(Name = "LastPurchaseOrderPriceOriginCurrency", Order = 340)]
        public decimal UltimoPedidoPrecioMonedaOrigen
        {
            get { return ultimoPedidoPrecioMonedaOrigen; }
            set { ultimoPedidoPrecioMonedaOrigen = value; }
        }
        [DataMember(Name = "LastPurchaseOrderPercentageDiscount", Order = 350)]
        public decimal UltimoPedidoPorcentajeDescuento
        {
            get { return ultimoPedidoPorcentajeDescuento; }
            set { ultimoPedidoPorcentajeDescuento = value; }
        }
        [DataMember(Name = "LastPurchaseOrderTotalOriginCurrency", Order = 360)]
        public decimal UltimoPedidoTotalMonedaOrigen
        {
            get { return ultimoPedidoTotalMonedaOrigen; }
            set { ultimoPedidoTotalMonedaOrigen = value; }
        }
        [DataMember(Name = "LastPurchaseOrderBaseCurrency", Order = 370)]
        public string UltimoPedidoMonedaBaseCodigo
        {
            get { return ultimoPedidoMonedaBaseCodigo; }
            set { ultimoPedidoMonedaBaseCodigo = value; }
        }
        [DataMember(Name = "LastPurchaseOrderPriceBaseCurrency", Order = 380)]
        public decimal UltimoPedidoPrecioMonedaBase
        {
            get { return ultimoPedidoPrecioMonedaBase; }
            set { ultimoPedidoPrecioMonedaBase = value; }
        }
        [DataMember(Name = "LastPurchaseOrderTotalBaseCurrency", Order = 390)]
        public decimal UltimoPedidoTotalMonedaBase
        {
            get { return ultimoPedidoTotalMonedaBase; }
            set { ultimoPedidoTotalMonedaBase = value; }
        }
        [DataMember(Name = "LastPurchaseOrderInternalCode", Order = 400)]
        public long UltimoPedidoCodigo
        {
            get { return ultimoPedidoCodigo; }
            set { ultimoPedidoCodigo = value; }
        }
        [DataMember(Name = "LastPurchaseOrderExternalCode", Order = 410)]
        public string UltimoPedidoCodigoEditable
        {
            get { return ultimoPedidoCodigoEditable; }
            set { ultimoPedidoCodigoEditable = value; }
        }
        [DataMember(Name = "LastPurchaseOrderCompanyInternalCode", Order = 420)]
        public string UltimoPedidoEmpresaCodigo
        {
            get { return ultimoPedidoEmpresaCodigo; }
            set { ultimoPedidoEmpresaCodigo = value; }
        }
        [DataMember(Name = "LastPurchaseOrderCompanyExternalCode", Order = 430)]
        public string UltimoPedidoEmpresaCodigoEditable
        {
            get { return ultimoPedidoEmpresaCodigoEditable; }
            set { ultimoPedidoEmpresaCodigoEditable = value; }
        }
        /// <summary>
        /// The serialized name says NameCode, but the property stores the company name; the code
        /// lives in the two properties just above.
        /// </summary>
        [DataMember(Name = "LastPurchaseOrderCompanyNameCode", Order = 440)]
        public string UltimoPedidoEmpresaNombre
        {
            get { return ultimoPedidoEmpresaNombre; }
            set { ultimoPedidoEmpresaNombre = value; }
        }
        [DataMember(Name = "LastPurchaseOrderExchangeRate", Order = 450)]
        public decimal UltimoPedidoTipoCambio
        {
            get { return ultimoPedidoTipoCambio; }
            set { ultimoPedidoTipoCambio = value; }
        }
        [DataMember(Name = "LastPurchaseOrderLine", Order = 460)]
        public int UltimoPedidoNumeroLinea
        {
            get { return ultimoPedidoNumeroLinea; }
            set { ultimoPedidoNumeroLinea = value; }
        }

        #endregion

        #region Interface

        /// <summary>
        /// The type check runs first, so null or an object of another type gives false. Then the
        /// five key fields are compared, using this node's fields against the other node's
        /// properties; price, quantity, Presupuesto and AnDesCon are ignored. A null key field on
        /// this node throws NullReferenceException instead of returning false.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            return (obj is NodoCalculoRecursoN3 &&
                    (obrCod.Equals(((NodoCalculoRecursoN3)obj).ObrCod) &&
                    anCont.Equals(((NodoCalculoRecursoN3)obj).AnCont) &&
                    anCapCod.Equals(((NodoCalculoRecursoN3)obj).AnCapCod) &&
                    anDesCod.Equals(((NodoCalculoRecursoN3)obj).AnDesCod) &&
                    anUniCod.Equals(((NodoCalculoRecursoN3)obj).AnUniCod)));

        }

        /// <summary>
        /// The hash adds the string hash codes of the same five fields used in Equals, so equal
        /// nodes get equal hashes; anCont is turned into a string before hashing. The sum can
        /// exceed the int range, and in an unchecked context it wraps around. Changing a key field
        /// while the node sits in a hash set or dictionary strands it under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return obrCod.GetHashCode() +
                anCont.ToString().GetHashCode() +
                anCapCod.ToString().GetHashCode() +
                anDesCod.ToString().GetHashCode() +
                anUniCod.ToString().GetHashCode();

        }

        /// <summary>
        /// Declared with new, so it hides the base Clone: a call through a BusinessObject reference
        /// runs the base version, and only a call through this type returns the cast copy made by
        /// GetClone.
        /// </summary>
        public new NodoCalculoRecursoN3 Clone()
        {
            return (NodoCalculoRecursoN3)this.GetClone();
        }

        /// <summary>
        /// The argument is cast directly, so an object of another type throws InvalidCastException.
        /// The values go through the property setters, so each field that differs marks this node
        /// Modified, and a different ObrCod or AnCont also sets IsKeyChanged. Only the ten
        /// identifying and quantity fields are copied; Presupuesto, price, descriptions and
        /// last-order data keep their current values.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            NodoCalculoRecursoN3 Item = (NodoCalculoRecursoN3)objBO;
            this.ObrCod = Item.ObrCod;
            this.AnCont = Item.AnCont;
            this.AnCapCod = Item.AnCapCod;
            this.AnDesCod = Item.AnDesCod;
            this.AnDesCon = Item.AnDesCon;
            this.AnUniCod = Item.AnUniCod;
            this.AnUnidad = Item.AnUnidad;
            this.AnTipUni = Item.AnTipUni;
            this.AnEmpCod = Item.AnEmpCod;
            this.AnArtCod = Item.AnArtCod;
        }

        #endregion
    }
}
