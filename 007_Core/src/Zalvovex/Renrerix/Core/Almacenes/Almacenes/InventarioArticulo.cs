/*
 * Holds one item's line in a warehouse inventory count, serialized as InventoryItem, and reports
 * edits to the BusinessObject base. Six fields form the key: company, warehouse type, warehouse
 * id, date, inventory id and item id. Their setters raise IsKeyChanged, and Equals and GetHashCode
 * use only those six fields. Every tracked setter acts only when the value really differs, and
 * then reports Modified with the property name to ChangePersistenceState. The adjustment and unit
 * value are derived on each read, so the setters they depend on raise property-change
 * notifications for them.
 */
using System;
using System.Runtime.Serialization;

using Zalvovex.Renrerix.Utils;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Almacenes.Almacenes
{
    [DataContract(Name = "InventoryItem")]
    public class InventarioArticulo : BusinessObject
    {
        // PRIVATE ATTRIBUTES
        private string codEmpresa;
        private string tipoAlmacen;
        private string idAlmacen;
        private DateTime fecha;
        private long idInventario;
        private long idArticulo;
        /// <summary>
        /// AjusteInventario is computed as stockReal minus stockCalculado.
        /// </summary>
        private decimal stockCalculado;
        private decimal stockReal;
        /// <summary>
        /// ValorUnitario divides this amount by stockReal.
        /// </summary>
        private decimal valor;
        private string moneda;
        private bool movimientosNoIncluidos;
        private DateTime fechaModificacion;
        private string usuarioModificacion;

        //DESCRIPCION DE ARTICULO Y UM
        private string articuloDescr;
        private string articuloUm;

        // CONSTRUCTOR
        public InventarioArticulo()
        {
            // Strings start empty rather than null, because Equals and GetHashCode call methods on
            // the three key strings and would throw on null.
            codEmpresa = string.Empty;
            tipoAlmacen = string.Empty;
            idAlmacen = string.Empty;
            fecha = DateUtil.MinValue;
            idInventario = 0;
            idArticulo = 0;
            stockCalculado = 0;
            stockReal = 0;
            valor = 0;
            moneda = string.Empty;
            movimientosNoIncluidos = false;
            fechaModificacion = DateUtil.MinValue;
            usuarioModificacion = string.Empty;
        }

        /// <summary>
        /// Assigns fields directly and bypasses the setters, so a new instance is neither flagged
        /// IsKeyChanged nor reported as Modified. The string key arguments must not be null for
        /// Equals and GetHashCode to work.
        /// </summary>
        public InventarioArticulo(string codEmpresa, string tipoAlmacen, string idAlmacen, DateTime fecha, long idInventario, long idArticulo, decimal stockCalculado, decimal stockReal, decimal valor, string moneda, bool movimientosNoIncluidos, DateTime fechaModificacion, string usuarioModificacion)
        {
            this.codEmpresa = codEmpresa;
            this.tipoAlmacen = tipoAlmacen;
            this.idAlmacen = idAlmacen;
            this.fecha = fecha;
            this.idInventario = idInventario;
            this.idArticulo = idArticulo;
            this.stockCalculado = stockCalculado;
            this.stockReal = stockReal;
            this.valor = valor;
            this.moneda = moneda;
            this.movimientosNoIncluidos = movimientosNoIncluidos;
            this.fechaModificacion = fechaModificacion;
            this.usuarioModificacion = usuarioModificacion;
        }

        // PROPERTIES

        // CompanyId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("No puede quedar en blanco.")]
        [DataMember(Name = "CompanyId", Order = 10)]
        public string CodEmpresa
        {
            get { return codEmpresa; }
            set
            {
                // String comparison is by value, so reassigning the same text does nothing and the
                // persistence state stays as it was.
                if (codEmpresa != value)
                {
                    codEmpresa = value;
                    // Only key setters set IsKeyChanged, and nothing in this class clears it.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }

        // WarehouseType
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [ValidateNotBlankString("No puede quedar en blanco.")]
        [DataMember(Name = "WarehouseType", Order = 20)]
        public string TipoAlmacen
        {
            get { return tipoAlmacen; }
            set
            {
                // Same change-only key pattern as CodEmpresa.
                if (tipoAlmacen != value)
                {
                    tipoAlmacen = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoAlmacen");
                }
            }
        }

        // WarehouseId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("No puede quedar en blanco.")]
        [DataMember(Name = "WarehouseId", Order = 30)]
        public string IdAlmacen
        {
            get { return idAlmacen; }
            set
            {
                if (idAlmacen != value)
                {
                    idAlmacen = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdAlmacen");
                }
            }
        }

        // Date
        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "Date", Order = 40)]
        public DateTime Fecha
        {
            get { return fecha; }
            set
            {
                // DateTime comparison includes the time of day, so a value that differs only in
                // time still counts as a key change.
                if (fecha != value)
                {
                    fecha = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }

        // InventoryId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "InventoryId", Order = 50)]
        public long IdInventario
        {
            get { return idInventario; }
            set
            {
                // Equals and GetHashCode read this field, so changing it, or any other key, while
                // the object sits in a hash-based collection leaves it stored under a stale hash.
                if (idInventario != value)
                {
                    idInventario = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdInventario");
                }
            }
        }

        // ItemId
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ItemId", Order = 60)]
        public long IdArticulo
        {
            get { return idArticulo; }
            set
            {
                if (idArticulo != value)
                {
                    idArticulo = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo");
                }
            }
        }

        // CalculatedStock
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        [DataMember(Name = "CalculatedStock", Order = 70)]
        public decimal StockCalculado
        {
            get { return stockCalculado; }
            set
            {
                // This field is not part of the key, so only the persistence state changes.
                // Decimal comparison ignores scale, so replacing 10 with 10.00 does not mark the
                // object Modified.
                if (stockCalculado != value)
                {
                    stockCalculado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "StockCalculado");
                }
            }
        }

        // RealStock
        [ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
        [DataMember(Name = "RealStock", Order = 80)]
        public decimal StockReal
        {
            get { return stockReal; }
            set
            {
                if (stockReal != value)
                {
                    stockReal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "StockReal");

                    // AjusteInventario, its formatted text and ValorUnitario are all computed from
                    // StockReal, so bindings are told to re-read all three.
                    this.OnPropertyChanged("AjusteInventario");
                    this.OnPropertyChanged("AjusteInventarioToStr");
                    this.OnPropertyChanged("ValorUnitario");
                }
            }
        }

        // Value
        [ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        [DataMember(Name = "Value", Order = 90)]
        public decimal Valor
        {
            get { return valor; }
            set
            {
                if (valor != value)
                {
                    valor = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Valor");

                    // ValorUnitario divides Valor, so it is refreshed here as well.
                    this.OnPropertyChanged("ValorUnitario");
                }
            }
        }

        // Currency
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "Currency", Order = 100)]
        public string Moneda
        {
            get { return moneda; }
            set
            {
                if (moneda != value)
                {
                    moneda = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Moneda");
                }
            }
        }

        // MovementsNotIncluded
        [DataMember(Name = "MovementsNotIncluded", Order = 110)]
        public bool MovimientosNoIncluidos
        {
            get { return movimientosNoIncluidos; }
            set
            {
                if (movimientosNoIncluidos != value)
                {
                    movimientosNoIncluidos = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "MovimientosNoIncluidos");
                }
            }
        }

        // ModificationDate
        [DataMember(Name = "ModificationDate", Order = 120)]
        public DateTime FechaModificacion
        {
            get { return fechaModificacion; }
            set
            {
                if (fechaModificacion != value)
                {
                    fechaModificacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaModificacion");
                }
            }
        }

        // ModificationUser
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "ModificationUser", Order = 130)]
        public string UsuarioModificacion
        {
            get { return usuarioModificacion; }
            set
            {
                if (usuarioModificacion != value)
                {
                    usuarioModificacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioModificacion");
                }
            }
        }

        // ItemDescription
        [DataMember(Name = "ItemDescription", Order = 140)]
        public string ArticuloDescr
        {
            get { return articuloDescr; }
            set { articuloDescr = value; }
        }

        // ItemUm
        [DataMember(Name = "ItemUm", Order = 150)]
        public string ArticuloUm
        {
            get { return articuloUm; }
            set { articuloUm = value; }
        }

        /// <summary>
        /// Computed as counted minus calculated: StockReal 12.5 and StockCalculado 10 give 2.5, and
        /// a shortfall gives a negative value. It is computed on every read and is not serialized.
        /// </summary>
        public decimal AjusteInventario
        {
            get { return StockReal-StockCalculado; }
        }

        public string AjusteInventarioToStr
        {
            get
            {
                // Always shows three decimals with thousands grouping. For example, 1234.5 becomes
                // 1,234.500 and -2.5 becomes -2.500 when the current culture uses comma grouping
                // and dot decimals; the separators follow the current culture.
                return String.Format("{0:###,##0.000}", AjusteInventario);
            }
        }

        //La Diferencia
        [DataMember(Name = "AdjustmentDiff", Order = 160)]
        public decimal AjusteDiferencia { get; set; }

        //Es inicial (Para la pantalla de Control de Stock)
        [DataMember(Name = "IsInitial", Order = 170)]
        public bool EsInicial { get; set; }

        //Es final (Para la pantalla de Control de Stock)
        [DataMember(Name = "IsFinal", Order = 180)]
        public bool EsFinal { get; set; }

        //Valor Unitario
        public decimal ValorUnitario
        {
            get
            {
                // Guards against DivideByZeroException, so with no counted stock the unit value is
                // 0. Example: Valor 150 and StockReal 12 give 12.5.
                if (StockReal != 0)
                {
                    return Valor / StockReal;
                }
                return 0;
            }
        }


        public override bool Equals(System.Object obj)
        {

            // Identity rests on the six key fields only; stock, value, currency and audit fields
            // are ignored. Two rows for the same item, inventory and date therefore compare equal
            // even with different counts. Throws NullReferenceException if this instance's
            // codEmpresa, tipoAlmacen or idAlmacen is null.
            return obj is InventarioArticulo &&
                (this.codEmpresa.Equals(((InventarioArticulo)obj).CodEmpresa) &&
                 this.tipoAlmacen.Equals(((InventarioArticulo)obj).TipoAlmacen) &&
                 this.idAlmacen.Equals(((InventarioArticulo)obj).IdAlmacen) &&
                 this.fecha.Equals(((InventarioArticulo)obj).Fecha) &&
                 this.idInventario.Equals(((InventarioArticulo)obj).IdInventario) &&
                 this.idArticulo.Equals(((InventarioArticulo)obj).IdArticulo));
        }

        public override int GetHashCode()
        {
            // Sums the hash codes of the same six fields that Equals compares, so equal objects
            // hash alike. The date and ids are hashed through their ToString text, and the sum
            // wraps on overflow in the default unchecked context.
            return (this.codEmpresa.GetHashCode() +
                    this.tipoAlmacen.GetHashCode() +
                    this.idAlmacen.GetHashCode() +
                    this.fecha.ToString().GetHashCode() +
                    this.idInventario.ToString().GetHashCode() +
                    this.idArticulo.ToString().GetHashCode());
        }

        /// <summary>
        /// Hides the base Clone with a typed version; the copy comes from base.GetClone and is cast
        /// back to this type.
        /// </summary>
        public new InventarioArticulo Clone()
        {
            return (InventarioArticulo)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is not an InventarioArticulo.
            InventarioArticulo obj = (InventarioArticulo)objBO;

            // Goes through the setters, so every differing field reports Modified and any
            // differing key field sets IsKeyChanged. ArticuloDescr, ArticuloUm, AjusteDiferencia,
            // EsInicial and EsFinal are not copied.
            this.CodEmpresa = obj.CodEmpresa;
            this.TipoAlmacen = obj.TipoAlmacen;
            this.IdAlmacen = obj.IdAlmacen;
            this.Fecha = obj.Fecha;
            this.IdInventario = obj.IdInventario;
            this.IdArticulo = obj.IdArticulo;
            this.StockCalculado = obj.StockCalculado;
            // Assigning StockReal and Valor also raises the derived-property notifications that
            // their setters send.
            this.StockReal = obj.StockReal;
            this.Valor = obj.Valor;
            this.Moneda = obj.Moneda;
            this.MovimientosNoIncluidos = obj.MovimientosNoIncluidos;
            this.FechaModificacion = obj.FechaModificacion;
            this.UsuarioModificacion = obj.UsuarioModificacion;
        }
    }
}
