/*
 * Holds one pending purchase-order line for receiving: the order, line number and date, the item
 * and its unit, quantities, an allocation, prices, discount, tax and project or cost codes, with a
 * DataContract name for the wire. Most of the first block of properties sit on private fields and
 * report an actual change to BusinessObject through ChangePersistenceState, naming the property.
 * The later auto-properties are plain storage with no change reporting. Copy brings every value
 * over from another instance through the setters, so a copy reports a change only for fields whose
 * values differ.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;
namespace Zalvovex.Renrerix.Core.Almacenes
{
    [DataContract(Name = "PurchaseOrderPending", Namespace = "Core")]
    //Encapsula los datos de una asignacion a pedido de compra
    public class PedidoDeCompraPendiente : BusinessObject
    {
        private string codEmpresa;
        private Int64 idPedido;
        private string nroPedido;
        private Int32 nroLinea;
        private DateTime fechaEntrega;
        private Int64 idArticulo;
        private string codArticulo;
        private string nomArticulo;
        private string umCod;
        private Decimal cantPedida;
        private Decimal cantRecibida;
        private Decimal cantPendiente;
        private Decimal cantARecibir;
        private Int32 cantRecepciones;
        private string tipoAsignacion;
        private string imgAsignacion;
        private string descrAsignacion;
        private Int32 ampliacion;
        private Decimal precioNetoMonedaOrigen;

        /// <summary>
        /// Fields are assigned directly rather than through the setters, so building a new instance
        /// reports no persistence-state change; only the backed fields get these defaults, while
        /// the auto-properties further down keep the language defaults (null strings, zero
        /// numbers).
        /// </summary>
        public PedidoDeCompraPendiente()
        {
            codEmpresa = string.Empty;
            idPedido = 0;
            nroPedido = string.Empty;
            nroLinea = 0;
            // The delivery date starts at DateUtil.NullValueGenexus instead of DateTime's default
            // value, so code that checks for an unset date has to compare with that same value.
            fechaEntrega = DateUtil.NullValueGenexus;
            idArticulo = 0;
            codArticulo = string.Empty;
            nomArticulo = string.Empty;
            umCod = string.Empty;
            cantPedida = 0;
            cantRecibida = 0;
            cantPendiente = 0;
            cantARecibir = 0;
            cantRecepciones = 0;
            tipoAsignacion = string.Empty;
            imgAsignacion = string.Empty;
            descrAsignacion = string.Empty;
            ampliacion = 0;
            precioNetoMonedaOrigen = 0;
        }

        [DataMember(Name = "CompanyId", Order = 1)]
        public string CodEmpresa
        {
            get { return codEmpresa; }
            // Every backed setter follows this pattern: the new value is stored and reported as
            // Modified only when it differs from the current one, so assigning "E1" over "E1" does
            // nothing, while assigning null over the initial empty string counts as a change
            // because string != compares null and "" as different.
            set
            {
                if (codEmpresa != value)
                {
                    codEmpresa = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }
        [DataMember(Name = "OrderId", Order = 5)]
        public Int64 IdPedido
        {
            get { return idPedido; }
            set
            {
                if (idPedido != value)
                {
                    idPedido = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdPedido");
                }
            }
        }
        [DataMember(Name = "OrderNum", Order = 10)]
        public string NroPedido
        {
            get { return nroPedido; }
            set
            {
                if (nroPedido != value)
                {
                    nroPedido = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroPedido");
                }
            }
        }
        [DataMember(Name = "LineNumber", Order = 20)]
        public Int32 NroLinea
        {
            get { return nroLinea; }
            set
            {
                if (nroLinea != value)
                {
                    nroLinea = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroLinea");
                }
            }
        }
        [DataMember(Name = "DeliveryDate", Order = 30)]
        public DateTime FechaEntrega
        {
            get { return fechaEntrega; }
            set
            {
                // DateTime's != compares ticks and ignores Kind, so a Local and a Utc value with
                // the same ticks count as equal and report no change.
                if (fechaEntrega != value)
                {
                    fechaEntrega = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaEntrega");
                }
            }
        }
        [DataMember(Name = "ItemId", Order = 40)]
        public Int64 IdArticulo
        {
            get { return idArticulo; }
            set
            {
                if (idArticulo != value)
                {
                    idArticulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo");
                }
            }
        }
        [DataMember(Name = "ItemCode", Order = 50)]
        public string CodArticulo
        {
            get { return codArticulo; }
            set
            {
                if (codArticulo != value)
                {
                    codArticulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodArticulo");
                }
            }
        }
        [DataMember(Name = "ItemName", Order = 60)]
        public string NomArticulo
        {
            get { return nomArticulo; }
            set
            {
                if (nomArticulo != value)
                {
                    nomArticulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NomArticulo");
                }
            }
        }
        /// <summary>
        /// Auto-property with no change reporting; it starts null and is sent on the wire as
        /// readonly_ItemDescription.
        /// </summary>
        [DataMember(Name = "readonly_ItemDescription", Order = 65)]
        public string DescrArticulo { get; set; }

        [DataMember(Name = "UmCod", Order = 70)]
        public string UmCod
        {
            get { return umCod; }
            set
            {
                if (umCod != value)
                {
                    umCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UmCod");
                }
            }
        }
        /// <summary>
        /// The quantity properties are stored independently: nothing in this class derives
        /// CantPendiente from CantPedida and CantRecibida, so with 10 ordered and 4 received the
        /// pending value stays whatever the caller last set.
        /// </summary>
        [DataMember(Name = "RequiredQty", Order = 80)]
        public Decimal CantPedida
        {
            get { return cantPedida; }
            set
            {
                // Decimal != compares numeric value, so setting 1.00 over 1.0 reports no change
                // even though the scale differs.
                if (cantPedida != value)
                {
                    cantPedida = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CantPedida");
                }
            }
        }
        [DataMember(Name = "ReceivedQty", Order = 90)]
        public Decimal CantRecibida
        {
            get { return cantRecibida; }
            set
            {
                if (cantRecibida != value)
                {
                    cantRecibida = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CantRecibida");
                }
            }
        }
        [DataMember(Name = "PendingQty", Order = 100)]
        public Decimal CantPendiente
        {
            get { return cantPendiente; }
            set
            {
                if (cantPendiente != value)
                {
                    cantPendiente = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CantPendiente");
                }
            }
        }
        [DataMember(Name = "ToReceiveQty", Order = 110)]
        public Decimal CantARecibir
        {
            get { return cantARecibir; }
            set
            {
                if (cantARecibir != value)
                {
                    cantARecibir = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CantARecibir");
                }
            }
        }
        /// <summary>
        /// A count of receipts held as Int32, sent on the wire as ReceivedLines rather than a
        /// quantity.
        /// </summary>
        [DataMember(Name = "ReceivedLines", Order = 115)]
        public Int32 CantRecepciones
        {
            get { return cantRecepciones; }
            set
            {
                if (cantRecepciones != value)
                {
                    cantRecepciones = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CantRecepciones");
                }
            }
        }
        [DataMember(Name = "AllocationType", Order = 120)]
        public string TipoAsignacion
        {
            get { return tipoAsignacion; }
            set
            {
                if (tipoAsignacion != value)
                {
                    tipoAsignacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoAsignacion");
                }
            }
        }
        /// <summary>
        /// Not marked as a DataMember, so the serializer leaves it out, and a change goes through
        /// OnPropertyChanged rather than ChangePersistenceState.
        /// </summary>
        public string ImgAsignacion
        {
            get { return imgAsignacion; }
            set
            {
                if (imgAsignacion != value)
                {
                    imgAsignacion = value;
                    this.OnPropertyChanged("ImgAsignacion");
                }
            }
        }
        [DataMember(Name = "AllocationDescr", Order = 130)]
        public string DescrAsignacion
        {
            get { return descrAsignacion; }
            set
            {
                if (descrAsignacion != value)
                {
                    descrAsignacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "DescrAsignacion");
                }
            }
        }
        /// <summary>
        /// Shares Order 140 with PriceInOriginalCurrency; DataContractSerializer puts members with
        /// equal Order in alphabetical order of their wire names.
        /// </summary>
        [DataMember(Name = "extensionCode", Order = 140)]
        public Int32 Ampliacion
        {
            get { return ampliacion; }
            set
            {
                if (ampliacion != value)
                {
                    ampliacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Ampliacion");
                }
            }
        }
        /// <summary>
        /// With no Name or Order, the wire name is the property name, and DataContractSerializer
        /// writes it before every member that has an explicit Order.
        /// </summary>
        [DataMember]
        public Decimal PrecioNetoMonedaOrigen
        {
            get { return precioNetoMonedaOrigen; }
            set
            {
                if (precioNetoMonedaOrigen != value)
                {
                    precioNetoMonedaOrigen = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioNetoMonedaOrigen");
                }
            }
        }
        /// <summary>
        /// From here on the properties are auto-properties: setting them never calls
        /// ChangePersistenceState, so changes to prices, discount or cost codes alone leave the
        /// persistence state as it was.
        /// </summary>
        [DataMember(Name = "PriceInOriginalCurrency", Order = 140)]
        public Decimal PrecioMonedaOrigen { get; set; }

        [DataMember(Name = "DiscountRate", Order = 150)]
        public Decimal Descuento { get; set; }

        [DataMember(Name = "TaxId", Order = 160)]
        public string CodTipoIva { get; set; }

        [DataMember(Name = "CostType", Order = 170)]
        public string TipoCentroCosto { get; set; }

        [DataMember(Name = "ProjectId", Order = 180)]
        public string CodProyecto { get; set; }

        [DataMember(Name = "WarehouseProjectId", Order = 185)]
        public string CodAlmacenProyecto { get; set; }

        [DataMember(Name = "EstimateId", Order = 190)]
        public string CodPresupuesto { get; set; }

        [DataMember(Name = "LevelId", Order = 200)]
        public string CodCapitulo { get; set; }

        [DataMember(Name = "TaskId", Order = 210)]
        public string CodDescompuesto { get; set; }

        [DataMember(Name = "ContractId", Order = 220)]
        public Int32 CodContrato { get; set; }

        [DataMember(Name = "ResourceId", Order = 230)]
        public string CodUnitario { get; set; }

        [DataMember(Name = "EmployeeId", Order = 240)]
        public Int32 CodTrabajador { get; set; }
        [DataMember(Name = "CorrelativeNumber", Order = 250)]
        public Int64 NroCorrelativo { get; set; }

        /// <summary>
        /// Takes the values of another instance of the same type.
        /// </summary>
        public override void Copy(Renrerix.Core.BusinessObject objBO)
        {
            // The as-cast yields null for a null argument or another BusinessObject type, and the
            // method then returns without changing anything.
            PedidoDeCompraPendiente detFact = objBO as PedidoDeCompraPendiente;
            if (detFact != null)
            {
                // Values are assigned through the public setters, so each backed field that
                // differs is reported as Modified, one property name at a time, in this order.
                this.CodEmpresa = detFact.CodEmpresa;
                this.IdPedido = detFact.IdPedido;
                this.NroPedido = detFact.NroPedido;
                this.NroLinea = detFact.NroLinea;
                this.FechaEntrega = detFact.FechaEntrega;
                this.IdArticulo = detFact.IdArticulo;
                this.CodArticulo = detFact.CodArticulo;
                this.NomArticulo = detFact.NomArticulo;
                this.UmCod = detFact.UmCod;
                this.CantPedida = detFact.CantPedida;
                this.CantRecibida = detFact.CantRecibida;
                this.CantPendiente = detFact.CantPendiente;
                this.CantARecibir = detFact.CantARecibir;
                this.CantRecepciones = detFact.CantRecepciones;
                this.TipoAsignacion = detFact.TipoAsignacion;
                // Copied although it is not serialized, so in-memory copies keep it; its setter
                // raises OnPropertyChanged instead of a persistence change.
                this.ImgAsignacion = detFact.ImgAsignacion;
                this.DescrAsignacion = detFact.DescrAsignacion;
                this.Ampliacion = detFact.Ampliacion;
                this.PrecioNetoMonedaOrigen = detFact.PrecioNetoMonedaOrigen;
                // These auto-properties are copied as plain assignments with no state reporting;
                // strings are shared by reference, which is harmless because strings are
                // immutable.
                this.DescrArticulo = detFact.DescrArticulo;
                this.PrecioMonedaOrigen = detFact.PrecioMonedaOrigen;
                this.Descuento = detFact.Descuento;
                this.CodTipoIva = detFact.CodTipoIva;
                this.TipoCentroCosto = detFact.TipoCentroCosto;
                this.CodProyecto = detFact.CodProyecto;
                this.CodAlmacenProyecto = detFact.CodAlmacenProyecto;
                this.CodPresupuesto = detFact.CodPresupuesto;
                this.CodCapitulo = detFact.CodCapitulo;
                this.CodDescompuesto = detFact.CodDescompuesto;
                this.CodContrato = detFact.CodContrato;
                this.CodUnitario = detFact.CodUnitario;
                this.CodTrabajador = detFact.CodTrabajador;
                this.NroCorrelativo = detFact.NroCorrelativo;
            }
        }
    }
}
