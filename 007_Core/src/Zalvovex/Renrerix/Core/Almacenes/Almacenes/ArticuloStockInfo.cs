/*
 * Describes an item's stock in one warehouse as a serializable BusinessObject: quantity, value and
 * currency, the date and id of the last inventory, warehouse and company codes and names, and an
 * amount to withdraw. From the stored fields it derives display values: a formatted quantity, a
 * "date | id" text for the last inventory, colour strings that flag negative stock, and a unit
 * value. The constants give codes for stock-sign and date-range selections, each paired with its
 * display text. Only the TipoAlmacenImagen setter raises a change notification; the other setters
 * only store values.
 */
namespace Zalvovex.Renrerix.Core.Almacenes.Almacenes {
    
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ItemStockData", Namespace="Core")]
    public class ArticuloStockInfo : Zalvovex.Renrerix.Core.BusinessObject {

        /// <summary>
        /// The STOCK_* codes name selections by stock sign, and each *_DESC constant holds the
        /// matching display text. Nothing in this class applies them; it only publishes the
        /// strings.
        /// </summary>
        public const string STOCK_SI = "stock_si";

        public const string STOCK_POSITIVO = "stock_positivo";

        public const string STOCK_NEGATIVO = "stock_negativo";

        public const string STOCK_TODOS = "stock_todos";

        public const string STOCK_SI_DESC = "Con Stock";

        public const string STOCK_POSITIVO_DESC = "Con Stock Positivo";

        public const string STOCK_NEGATIVO_DESC = "Con Stock Negativo";

        public const string STOCK_TODOS_DESC = "Todos";

        /// <summary>
        /// These are date-range codes, each paired with a description. The numbered codes read as
        /// the last 30 to 180 days, while RANGO_DESDE_PRIMERO and RANGO_DESDE_DIA pair with "Desde
        /// el primero" and "Desde el día".
        /// </summary>
        public const string RANGO_30_DIAS = "rango_30_dias";

        public const string RANGO_60_DIAS = "rango_60_dias";

        public const string RANGO_90_DIAS = "rango_90_dias";

        public const string RANGO_120_DIAS = "rango_120_dias";

        public const string RANGO_150_DIAS = "rango_150_dias";

        public const string RANGO_180_DIAS = "rango_180_dias";

        public const string RANGO_DESDE_PRIMERO = "rango_desde_primero";

        public const string RANGO_DESDE_DIA = "rango_desde_dia";

        public const string RANGO_30_DIAS_DESC = "Últimos 30 días";

        public const string RANGO_60_DIAS_DESC = "Últimos 60 días";

        public const string RANGO_90_DIAS_DESC = "Últimos 90 días";

        public const string RANGO_120_DIAS_DESC = "Últimos 120 días";

        public const string RANGO_150_DIAS_DESC = "Últimos 150 días";

        public const string RANGO_180_DIAS_DESC = "Últimos 180 días";

        public const string RANGO_DESDE_PRIMERO_DESC = "Desde el primero";

        public const string RANGO_DESDE_DIA_DESC = "Desde el día";

        #region Campos miembro

        private long idArticuloField;
        
        private string descrArticuloField;
        
        private string umCodArticuloField;
        
        private decimal cantidadEnStockField;
        
        private decimal valorEnStockField;
        
        private string monedaField;
        
        /// <summary>
        /// Holds the DateUtil null-date sentinel until a real inventory date is set.
        /// UltimoInventarioToStr tests for that sentinel to decide whether to print anything.
        /// </summary>
        private System.DateTime ultimoInventarioField;

        /// <summary>
        /// The constructor does not assign this field, so it keeps the language default of zero;
        /// the same holds for retirarField.
        /// </summary>
        private long idUltimoInventarioField;
        
        private decimal retirarField;
        
        private string tipoAlmacenField;
        
        private string codAlmacenField;
        
        private string descrAlmacenField;

        private string codEmpresaField;
        
        private string descrEmpresaField;

        /// <summary>
        /// The constructor does not assign this field, so it stays null until TipoAlmacenImagen is
        /// set. It has no DataMember and is not part of the serialized contract.
        /// </summary>
        private string tipoAlmacenImagenField;
        #endregion // Campos miembro

        #region Constructores

        /// <summary>
        /// Constructor por defecto de la clase ArticuloStockInfo
        /// </summary>
        public ArticuloStockInfo()
        {
            this.idArticuloField = default(long);
            this.descrArticuloField = string.Empty;
            this.umCodArticuloField = string.Empty;
            this.cantidadEnStockField = default(decimal);
            this.valorEnStockField = default(decimal);
            this.monedaField = string.Empty;
            this.ultimoInventarioField = Renrerix.Utils.DateUtil.NullValueGenexus;
            this.tipoAlmacenField = string.Empty;
            this.codAlmacenField = string.Empty;
            this.descrAlmacenField = string.Empty;
            this.codEmpresaField = string.Empty;
            this.descrEmpresaField = string.Empty;
        }
        #endregion // Constructores

        #region Propiedades

        /// <summary>
        /// Propiedad publica IdArticulo
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ItemId", Order=10)]
        public long IdArticulo
        {
            get
            {
                return this.idArticuloField;
            }
            set
            {
                // Value-type setters compare with Equals and assign only when the value changes.
                // They have no other side effect, so the outcome is the same as a plain
                // assignment.
                if ((this.idArticuloField.Equals(value) != true))
                {
                    this.idArticuloField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica DescrArticulo
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ItemDescription", Order=20)]
        public string DescrArticulo
        {
            get
            {
                return this.descrArticuloField;
            }
            set
            {
                if ((object.ReferenceEquals(this.descrArticuloField, value) != true))
                {
                    this.descrArticuloField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica UmCodArticulo
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ItemUmCod", Order=30)]
        public string UmCodArticulo
        {
            get
            {
                return this.umCodArticuloField;
            }
            set
            {
                if ((object.ReferenceEquals(this.umCodArticuloField, value) != true))
                {
                    this.umCodArticuloField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica CantidadEnStock
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="QtyInStock", Order=40)]
        public decimal CantidadEnStock
        {
            get
            {
                return this.cantidadEnStockField;
            }
            set
            {
                if ((this.cantidadEnStockField.Equals(value) != true))
                {
                    this.cantidadEnStockField = value;
                }
            }
        }

        /// <summary>
        /// Propiedad publica ValorEnStock
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ValueInStock", Order=50)]
        public decimal ValorEnStock
        {
            get
            {
                return this.valorEnStockField;
            }
            set
            {
                // The comparison reads through the ValorEnStock getter, which returns the same
                // field, so this setter behaves like the other numeric setters.
                if ((this.ValorEnStock.Equals(value) != true))
                {
                    this.valorEnStockField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica Moneda
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="Currency", Order=60)]
        public string Moneda
        {
            get
            {
                return this.monedaField;
            }
            set
            {
                if ((object.ReferenceEquals(this.monedaField, value) != true))
                {
                    this.monedaField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica UltimoInventario
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="LatestInventory", Order=70)]
        public System.DateTime UltimoInventario
        {
            get
            {
                return this.ultimoInventarioField;
            }
            set
            {
                if ((this.ultimoInventarioField.Equals(value) != true))
                {
                    this.ultimoInventarioField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica IdUltimoInventario
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="IdLatestInventory", Order=71)]
        public long IdUltimoInventario
        {
            get
            {
                return this.idUltimoInventarioField;
            }
            // Unlike its neighbours, this setter assigns without comparing first. Its Order of 71
            // places it right after LatestInventory in serialized output.
            set
            {
                this.idUltimoInventarioField = value;
            }
        }
        
        /// <summary>
        /// Propiedad publica TipoAlmacen
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="WarehouseType", Order=75)]
        public string TipoAlmacen
        {
            get
            {
                return this.tipoAlmacenField;
            }
            set
            {
                if ((object.ReferenceEquals(this.tipoAlmacenField, value) != true))
                {
                    this.tipoAlmacenField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica CodAlmacen
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="WarehouseCode", Order=80)]
        public string CodAlmacen
        {
            get
            {
                return this.codAlmacenField;
            }
            set
            {
                if ((object.ReferenceEquals(this.codAlmacenField, value) != true))
                {
                    this.codAlmacenField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica DescrAlmacen
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="WarehouseDescription", Order=90)]
        public string DescrAlmacen
        {
            get
            {
                return this.descrAlmacenField;
            }
            set
            {
                if ((object.ReferenceEquals(this.descrAlmacenField, value) != true))
                {
                    this.descrAlmacenField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica CodEmpresa
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="CompanyCode", Order=100)]
        public string CodEmpresa
        {
            get
            {
                return this.codEmpresaField;
            }
            set
            {
                if ((object.ReferenceEquals(this.codEmpresaField, value) != true))
                {
                    this.codEmpresaField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica DescrEmpresa
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="CompanyDescription", Order=110)]
        public string DescrEmpresa
        {
            get
            {
                return this.descrEmpresaField;
            }
            set
            {
                if ((object.ReferenceEquals(this.descrEmpresaField, value) != true))
                {
                    this.descrEmpresaField = value;
                }
            }
        }
        
        /// <summary>
        /// Propiedad publica Retirar
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Retirar
        {
            // Retirar's DataMember has no Name or Order. It therefore serializes under its member
            // name and, by DataContract ordering rules, ahead of every ordered member of this
            // class.
            get
            {
                return this.retirarField;
            }
            set
            {
                if ((this.retirarField.Equals(value) != true))
                {
                    this.retirarField = value;
                }
            }
        }
        #endregion // Propiedades

        #region Métodos
        /// <summary>
        /// Método abstracto Copy
        /// </summary>
        public override void Copy(Zalvovex.Renrerix.Core.BusinessObject objBO)
        {
            // The as cast yields null for an argument of another type, so objBO must be an
            // ArticuloStockInfo or the first property read throws NullReferenceException. All
            // fourteen contract members are copied through their setters; TipoAlmacenImagen is
            // not.
            ArticuloStockInfo objInfo = objBO as ArticuloStockInfo;

			IdArticulo = objInfo.IdArticulo;
			DescrArticulo = objInfo.DescrArticulo;
			UmCodArticulo = objInfo.UmCodArticulo;
			CantidadEnStock = objInfo.CantidadEnStock;
			ValorEnStock = objInfo.ValorEnStock;
			Moneda = objInfo.Moneda;
			UltimoInventario = objInfo.UltimoInventario;
			IdUltimoInventario = objInfo.IdUltimoInventario;
			TipoAlmacen = objInfo.TipoAlmacen;
			CodAlmacen = objInfo.CodAlmacen;
			DescrAlmacen = objInfo.DescrAlmacen;
			CodEmpresa = objInfo.CodEmpresa;
			DescrEmpresa = objInfo.DescrEmpresa;
			Retirar = objInfo.Retirar;
        }
        #endregion // Métodos

        public string CantidadEnStockToStr
        {
            // Formats with thousands grouping and exactly two decimals, using the current
            // culture's separators. For example, 1234.5 gives "1,234.50" under an English culture
            // and 0 gives "0.00".
            get { return string.Format("{0:###,##0.00}", CantidadEnStock); }
        }

        public string UltimoInventarioToStr
        {
            get
            {
                // Returns empty while the date is still the sentinel; DateTime != compares ticks
                // only. Otherwise the result is the current culture's short date, then " | ", then
                // IdUltimoInventario, such as a date followed by " | 42".
                if(UltimoInventario != Renrerix.Utils.DateUtil.NullValueGenexus)
                    return string.Format("{0:d}", UltimoInventario) + " | " + IdUltimoInventario;
                return string.Empty;
            }
        }

        public string CantidadEnStockColor {

            get
            {
                // Only a negative quantity is flagged "Red"; zero and positive quantities get the
                // fixed ARGB hex string.
                if (CantidadEnStock < 0)
                    return "Red";
                return "#FF73A9D8";
            }
        }

        public string CantidadEnStockColor2
        {

            get
            {
                // Uses the same negative test as CantidadEnStockColor but falls back to "Black"
                // instead of the hex string.
                if (CantidadEnStock < 0)
                    return "Red";
                return "Black";
            }
        }

        public string TipoAlmacenImagen
        {
            get
            {
                return tipoAlmacenImagenField;
            }
            set
            {
                // Raises OnPropertyChanged after storing the value, even when the value is
                // unchanged.
                tipoAlmacenImagenField = value;
                OnPropertyChanged("TipoAlmacenImagen");
            }
        }

        public decimal ValorUnitario
        {
            get
            {
                // Both operands are rounded to two decimals with Math.Round's default banker's
                // rounding before dividing. A quantity that rounds to zero returns 0 instead of
                // throwing DivideByZeroException. For example, value 100.004 and quantity 3.001
                // give 100.00 / 3.00 = 33.333…, while a quantity of 0.005 rounds to 0.00 and
                // returns 0. The quotient itself is not rounded.
                if (System.Math.Round(CantidadEnStock,2) != 0)
                    return System.Math.Round(ValorEnStock, 2) / System.Math.Round(CantidadEnStock,2);
                return 0;
            }
        }

    }
}
