/*
 * Carries one price record for an item: supplier id, date, number, type, company code, quantity,
 * unit price, discount, amount, currency and line number, plus supplier and company descriptions.
 * Its data setters store a value only on a real change and then call OnPropertyChanged. They never
 * call ChangePersistenceState or set IsKeyChanged. No Equals, GetHashCode or Clone is declared
 * here. Copy transfers the twelve ordered data members and leaves the descriptions alone.
 */
namespace Zalvovex.Renrerix.Core.Almacenes {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using EvilAttributes;

    [DataContractAttribute(Name = "WarehouseItemPrice", Namespace = "Core")]
    public class AlmArticuloPrecio : BusinessObject {

        private long idArticulo;
        /// <summary>
        /// The supplier id is an int, while the item id is a long.
        /// </summary>
        private int idProveedor;
        private DateTime fecha;
        private string numero;
        private string tipo;
        private string codEmpresa;
        private decimal unidades;
        private decimal precio;
        private decimal descuento;
        /// <summary>
        /// Importe is stored as given. Nothing in this class derives it from Unidades, Precio or
        /// Descuento.
        /// </summary>
        private decimal importe;
        private string moneda;
        private int linea;
        private string descProveedor;
        private string descEmpresa;

        #region Properties
        [DataMemberAttribute(Name = "ItemId", Order = 10)]
        public long IdArticulo
        {
            get { return idArticulo; }
            // Raises OnPropertyChanged instead of updating persistence state, so changing the item
            // id marks no key change.
            set { if (idArticulo != value) { idArticulo = value; OnPropertyChanged("IdArticulo"); } }
        }

        [DataMemberAttribute(Name = "SupplierId", Order = 20)]
        public int IdProveedor
        {
            get { return idProveedor; }
            set { if (idProveedor != value) { idProveedor = value; OnPropertyChanged("IdProveedor"); } }
        }

        [DataMemberAttribute(Name = "Date", Order = 30)]
        public DateTime Fecha
        {
            get { return fecha; }
            // DateTime inequality ignores Kind, so only a change in ticks triggers the
            // notification.
            set { if (fecha != value) { fecha = value; OnPropertyChanged("Fecha"); } }
        }

        [DataMemberAttribute(Name = "Number", Order = 40)]
        public string Numero
        {
            get { return numero; }
            set { if (numero != value) { numero = value; OnPropertyChanged("Documento"); } }
        }

        [DataMemberAttribute(Name = "Type", Order = 50)]
        public string Tipo
        {
            get { return tipo; }
            set { if (tipo != value) { tipo = value; OnPropertyChanged("Tipo"); } }
        }

 
        [DataMemberAttribute(Name = "CompanyId", Order = 60)]
        public string CodEmpresa
        {
            get { return codEmpresa; }
            set { if (codEmpresa != value) { codEmpresa = value; OnPropertyChanged("CodEmpresa"); } }
        }

        [DataMemberAttribute(Name = "Quantity", Order = 70)]
        public decimal Unidades
        {
            get { return unidades; }
            // Decimal values are compared and stored exactly as passed. No rounding or scaling
            // happens here.
            set { if (unidades != value) { unidades = value; OnPropertyChanged("Unidades"); } }
        }

        [DataMemberAttribute(Name = "Price", Order = 80)]
        public decimal Precio
        {
            get { return precio; }
            set { if (precio != value) { precio = value; OnPropertyChanged("Precio"); } }
        }

        [DataMemberAttribute(Name = "Discount", Order = 90)]
        public decimal Descuento
        {
            get { return descuento; }
            set { if (descuento != value) { descuento = value; OnPropertyChanged("Descuento"); } }
        }

        [DataMemberAttribute(Name = "Amount", Order = 100)]
        public decimal Importe
        {
            get { return importe; }
            set { if (importe != value) { importe = value; OnPropertyChanged("Importe"); } }
        }

        [DataMemberAttribute(Name = "Currency", Order = 110)]
        public string Moneda
        {
            get { return moneda; }
            set { if (moneda != value) { moneda = value; OnPropertyChanged("Moneda"); } }
        }

        [DataMemberAttribute(Name = "LineNumber", Order = 120)]
        public int Linea
        {
            get { return linea; }
            set { if (linea != value) { linea = value; OnPropertyChanged("Linea"); } }
        }

        /// <summary>
        /// Has no DataMember attribute, so the DataContractSerializer skips it. It is set neither
        /// by the constructor nor by Copy, so it starts null.
        /// </summary>
        public String ImgTipoDocumento { get; set; }

        /// <summary>
        /// Serialized under its property name. Unlike the ordered members, it carries no Order.
        /// </summary>
        [DataMemberAttribute]
        public string DescProveedor
        {
            get { return this.descProveedor; }
            // Assigns unconditionally and raises no notification, unlike the ordered data
            // properties.
            set { this.descProveedor = value; }
        }


        [DataMemberAttribute]
        public string DescEmpresa
        {
            get { return this.descEmpresa; }
            set { this.descEmpresa = value; }
        }

        #endregion

        #region Constructor
        public AlmArticuloPrecio() {
            idArticulo = 0;
            idProveedor = 0;
            // Takes the current local date and time, not midnight.
            fecha = System.DateTime.Now;
            numero = String.Empty;
            tipo = String.Empty;
            codEmpresa = String.Empty;
            unidades = 0;
            precio = 0;
            descuento = 0;
            importe = 0;
            moneda = String.Empty;
            linea = 0;
            // The descriptions start empty rather than null, but setters may still store null
            // later.
            descProveedor = String.Empty;
            descEmpresa = String.Empty;
        }
        #endregion 

        /// <summary>
        /// Goes through the setters, so each differing value raises its notification. The cast
        /// throws if objBO is another type. DescProveedor, DescEmpresa and ImgTipoDocumento are not
        /// copied and keep this instance's values.
        /// </summary>
        public override void Copy(BusinessObject objBO) {
            AlmArticuloPrecio c = (AlmArticuloPrecio)objBO;
            this.IdArticulo = c.IdArticulo;
            this.IdProveedor = c.IdProveedor;
            this.Fecha = c.Fecha;
            this.Numero = c.Numero;
            this.Tipo = c.Tipo;
            this.CodEmpresa = c.CodEmpresa;
            this.Unidades = c.Unidades;
            this.Precio = c.Precio;
            this.Descuento = c.Descuento;
            this.Importe = c.Importe;
            this.Moneda = c.Moneda;
            this.Linea = c.Linea;
                        
        }
         
    }
}
