/*
 * Models an inventory header for one warehouse as a change-tracked BusinessObject. Company,
 * warehouse type, warehouse id, date and inventory id form its identity; description, type, value,
 * currency, a movements flag, audit users and dates, and a container of InventarioArticulo lines
 * follow. Every settable property except TipoDescr and the container reports edits through
 * ChangePersistenceState, and the five identity setters also set IsKeyChanged. Equals and
 * GetHashCode rest on those same five fields, and Copy replays another instance's values through
 * the setters so that tracking fires. Attributes declare required, length, non-blank and pattern
 * rules for the properties.
 */
using EvilAttributes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.Almacenes.Almacenes
{
    using Core = Zalvovex.Renrerix;

    /// <summary>
    /// Through the alias Core = Zalvovex.Renrerix, each Core.Core.X in this file names
    /// Zalvovex.Renrerix.Core.X, the same BusinessObject base the other classes use.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "Inventory", Namespace = "Core")]
    public class Inventario : Core.Core.BusinessObject
    {
        /// <summary>
        /// TIPO_PARCIAL and TIPO_TOTAL are the codes that the Tipo pattern names. TIPO_TODOS and
        /// its description sit beside them but are not in that pattern.
        /// </summary>
        public const string TIPO_PARCIAL = "PAR";

        public const string TIPO_TOTAL = "TOT";

        public const string TIPO_TODOS = "TODOS";

        public const string TIPO_PARCIAL_DESC = "Inventario Parcial";

        public const string TIPO_TOTAL_DESC = "Inventario Total";

        public const string TIPO_TODOS_DESC = "Todos";

        /// <summary>
        /// These repeat the codes that the TipoAlmacen pattern accepts, which are also
        /// AlmacenInfo's ALMACEN_EMPRESA, ALMACEN_DELEGACION and ALMACEN_PROYECTO values.
        /// </summary>
        public const string TIPO_EMP = "EMP";

        public const string TIPO_DEL = "DEL";

        public const string TIPO_PRO = "PRO";

        #region Campos miembro

        private string codEmpresaField;

        private string tipoAlmacenField;

        private string idAlmacenField;

        private System.DateTime fechaField;

        private long idInventarioField;

        private string descripcionField;

        private string tipoField;        

        private decimal valorField;

        private string monedaField;

        private bool movimientosNoIncluidosField;

        private System.DateTime fechaAltaField;

        private string usuarioAltaField;

        private System.DateTime fechaModificacionField;

        private string usuarioModificacionField;

        /// <summary>
        /// Both constructors create this container, so it is non-null unless the setter replaces
        /// it. Copy does not transfer it.
        /// </summary>
        private Core.Core.BusinessContainer<InventarioArticulo> inventarioArticuloContainerField;
        #endregion // Campos miembro

        #region Constructores

        /// <summary>
        /// Constructor por defecto de la clase Inventario
        /// </summary>
        public Inventario()
        {
            // Strings start empty and all three dates start at the DateUtil null-date sentinel, so
            // FechaToStr shows nothing for a fresh instance.
            this.codEmpresaField = string.Empty;
            this.tipoAlmacenField = string.Empty;
            this.idAlmacenField = string.Empty;
            this.fechaField = Renrerix.Utils.DateUtil.NullValueGenexus;
            this.idInventarioField = default(long);
            this.descripcionField = string.Empty;
            this.tipoField = string.Empty;
            this.valorField = default(decimal);
            this.monedaField = string.Empty;
            this.movimientosNoIncluidosField = default(bool);
            this.fechaAltaField = Renrerix.Utils.DateUtil.NullValueGenexus;
            this.usuarioAltaField = string.Empty;
            this.fechaModificacionField = Renrerix.Utils.DateUtil.NullValueGenexus;
            this.usuarioModificacionField = string.Empty;
            this.inventarioArticuloContainerField = new Core.Core.BusinessContainer<InventarioArticulo>();
        }

        /// <summary>
        /// Constructor con parámetros de la clase Inventario
        /// </summary>
        public Inventario(
			string codEmpresa,
			string tipoAlmacen,
			string idAlmacen,
			System.DateTime fecha,
			long idInventario,
			string descripcion,
			string tipo,
			decimal valor,
            string moneda,
            bool movimientosNoIncluidos,
			System.DateTime fechaAlta,
			string usuarioAlta,
			System.DateTime fechaModificacion,
			string usuarioModificacion)
        {
            // Fields are assigned directly, bypassing the setters, so building an instance this
            // way neither calls ChangePersistenceState nor sets IsKeyChanged. TipoDescr is left
            // null by both constructors.
            this.codEmpresaField = codEmpresa;
            this.tipoAlmacenField = tipoAlmacen;
            this.idAlmacenField = idAlmacen;
            this.fechaField = fecha;
            this.idInventarioField = idInventario;
            this.descripcionField = descripcion;
            this.tipoField = tipo;
            this.valorField = valor;
            this.monedaField = moneda;
            this.movimientosNoIncluidosField = movimientosNoIncluidos;
            this.fechaAltaField = fechaAlta;
            this.usuarioAltaField = usuarioAlta;
            this.fechaModificacionField = fechaModificacion;
            this.usuarioModificacionField = usuarioModificacion;
            this.inventarioArticuloContainerField = new Core.Core.BusinessContainer<InventarioArticulo>();
        }
        #endregion // Constructores

        #region Wrap Atributos
        #region CodEmpresa
        /// <summary>
        /// Wrapper para el atributo CodEmpresa
        /// </summary>
        [ValidateRequired("El código de empresa es obligatorio")]
        [ValidateMaxLength(10, "El código de empresa supera los 10 caracteres")]
        [ValidateNotBlankString("El código de empresa no puede quedar en blanco")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "CompanyCode", Order = 10)]
        public string CodEmpresa
        {
            get
            {
                return this.codEmpresaField;
            }
            set
            {
                // The string != operator compares text, so assigning the same code is a no-op. A
                // real change sets IsKeyChanged and marks the object Modified with the property
                // name; the other four key setters follow the same pattern.
                if (this.CodEmpresa != value)
                {
                    this.codEmpresaField = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }
        #endregion
        #region TipoAlmacen
        /// <summary>
        /// Wrapper para el atributo TipoAlmacen
        /// </summary>
        [ValidateRequired("El tipo de almacén es obligatorio")]
        [ValidateRegex("EMP|DEL|PRO", "El tipo de almacén debe ser 'EMP', 'DEL' o 'PRO'")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "WarehouseType", Order = 20)]
        public string TipoAlmacen
        {
            // The ValidateRegex pattern lists the same three codes held in TIPO_EMP, TIPO_DEL and
            // TIPO_PRO, so adding a warehouse type means updating both places.
            get
            {
                return this.tipoAlmacenField;
            }
            set
            {
                if (this.TipoAlmacen != value)
                {
                    this.tipoAlmacenField = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "TipoAlmacen");
                }
            }
        }
        #endregion
        #region IdAlmacen
        /// <summary>
        /// Wrapper para el atributo IdAlmacen
        /// </summary>
        [ValidateRequired("El identificador de almacén es obligatorio")]
        [ValidateMaxLength(10, "El identificador de almacén supera los 10 caracteres")]
        [ValidateNotBlankString("El identificado de almacén no puede quedar en blanco")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "WarehouseId", Order = 30)]
        public string IdAlmacen
        {
            get
            {
                return this.idAlmacenField;
            }
            set
            {
                if (this.IdAlmacen != value)
                {
                    this.idAlmacenField = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "IdAlmacen");
                }
            }
        }
        #endregion
        #region Fecha
        /// <summary>
        /// Wrapper para el atributo Fecha
        /// </summary>
        [ValidateRequired("La fecha es obligatoria")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Date", Order = 40)]
        public System.DateTime Fecha
        {
            get
            {
                return this.fechaField;
            }
            set
            {
                // DateTime.Equals compares ticks, so a value that differs only in Kind counts as
                // unchanged and sets neither IsKeyChanged nor the Modified state.
                if ((this.Fecha.Equals(value) != true))
                {
                    this.fechaField = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }

        public string FechaToStr
        {
            get
            {
                // Returns empty for the sentinel date; otherwise it gives the current culture's
                // short date pattern, which drops the time part.
                if(Fecha!= Renrerix.Utils.DateUtil.NullValueGenexus)
                    return string.Format("{0:d}", Fecha);
                return string.Empty;
            }
        }
        #endregion
        #region IdInventario
        /// <summary>
        /// Wrapper para el atributo IdInventario
        /// </summary>
        [ValidateRequired("El identificador de inventario es obligatorio")]
        [ValidateMaxLength(10, "El identificador de inventario supera los 10 dígitos")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "InventoryId", Order = 50)]
        public long IdInventario
        {
            get
            {
                return this.idInventarioField;
            }
            set
            {
                if ((this.IdInventario.Equals(value) != true))
                {
                    this.idInventarioField = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "IdInventario");
                }
            }
        }
        #endregion
        #region Descripcion
        /// <summary>
        /// Wrapper para el atributo Descripcion
        /// </summary>
        [ValidateMaxLength(1000, "La descripción supera los 1000 caracteres")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Description", Order = 60)]
        public string Descripcion
        {
            get
            {
                return this.descripcionField;
            }
            set
            {
                // Non-key setters such as this one mark the object Modified but leave IsKeyChanged
                // alone, because these fields play no part in Equals or GetHashCode.
                if (this.Descripcion != value)
                {
                    this.descripcionField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }
        #endregion
        #region Tipo
        /// <summary>
        /// Wrapper para el atributo Tipo
        /// </summary>
        [ValidateRegex("TOT|PAR|", "El tipo de inventario debe ser 'TOT' o 'PAR'")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Type", Order = 70)]
        public string Tipo
        {
            // The empty alternative after the last bar in the Tipo pattern lets an empty string
            // match, and an empty string is what the default constructor leaves in Tipo.
            get
            {
                return this.tipoField;
            }
            set
            {
                if (this.Tipo != value)
                {
                    this.tipoField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }

        /// <summary>
        /// TipoDescr is a plain auto-property. It is serialized but tracks no persistence state,
        /// and Copy does not transfer it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TypeDescription", Order = 71)]
        public string TipoDescr { get; set; }
        #endregion 
        #region Valor
        /// <summary>
        /// Wrapper para el atributo Valor
        /// </summary>
        [ValidateMaxLength(17, "El valor no puede superar 17 dígitos")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Value", Order = 75)]
        public decimal Valor
        {
            get
            {
                return this.valorField;
            }
            set
            {
                if ((this.Valor.Equals(value) != true))
                {
                    this.valorField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "Valor");
                }
            }
        }
        #endregion 
        #region Moneda
        /// <summary>
        /// Wrapper para el atributo Moneda
        /// </summary>
        [ValidateMaxLength(5, "La moneda supera los 5 caracteres")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Currency", Order = 80)]
        public string Moneda
        {
            get
            {
                return this.monedaField;
            }
            set
            {
                if (this.Moneda != value)
                {
                    this.monedaField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "Moneda");
                }
            }
        }
        #endregion 
        #region MovimientosNoIncluidos
        /// <summary>
        /// Wrapper para el atributo MovimientosNoIncluidos
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "MovementsNotIncluded", Order = 90)]
        public bool MovimientosNoIncluidos
        {
            get
            {
                return this.movimientosNoIncluidosField;
            }
            set
            {
                if ((this.MovimientosNoIncluidos.Equals(value) != true))
                {
                    this.movimientosNoIncluidosField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "MovimientosNoIncluidos");
                }
            }
        }
        #endregion
        #region FechaAlta
        /// <summary>
        /// Wrapper para el atributo FechaAlta
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "CreationDate", Order = 100)]
        public System.DateTime FechaAlta
        {
            get
            {
                return this.fechaAltaField;
            }
            set
            {
                if ((this.FechaAlta.Equals(value) != true))
                {
                    this.fechaAltaField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }
        #endregion 
        #region UsuarioAlta
        /// <summary>
        /// Wrapper para el atributo UsuarioAlta
        /// </summary>
        [ValidateMaxLength(255, "El usuario supera los 255 caracteres")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "CreatedBy", Order = 110)]
        public string UsuarioAlta
        {
            get
            {
                return this.usuarioAltaField;
            }
            set
            {
                if (this.UsuarioAlta != value)
                {
                    this.usuarioAltaField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "UsuarioAlta");
                }
            }
        }
        #endregion
        #region FechaModificacion
        /// <summary>
        /// Wrapper para el atributo FechaModificacion
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ModificationDate", Order = 120)]
        public System.DateTime FechaModificacion
        {
            get
            {
                return this.fechaModificacionField;
            }
            set
            {
                if ((this.FechaModificacion.Equals(value) != true))
                {
                    this.fechaModificacionField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "FechaModificacion");
                }
            }
        }
        #endregion
        #region UsuarioModificacion
        /// <summary>
        /// Wrapper para el atributo UsuarioModificacion
        /// </summary>
        [ValidateMaxLength(255, "El usuario supera los 255 caracteres")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ModifiedBy", Order = 130)]
        public string UsuarioModificacion
        {
            get
            {
                return this.usuarioModificacionField;
            }
            set
            {
                if (this.UsuarioModificacion != value)
                {
                    this.usuarioModificacionField = value;
                    this.ChangePersistenceState(Core.Core.PersistenceStateEnum.Modified, "UsuarioModificacion");
                }
            }
        }
        #endregion
        #region InventarioArticuloContainer
        /// <summary>
        /// Wrapper para el atributo InventarioArticuloContainer
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Items", Order = 140)]
        public Core.Core.BusinessContainer<InventarioArticulo> InventarioArticuloContainer
        {
            get
            {
                return this.inventarioArticuloContainerField;
            }
            // Replacing the container only swaps the reference; it is not tracked as a
            // modification.
            set
            {
                this.inventarioArticuloContainerField = value;
            }
        }
        #endregion
        #endregion // Wrap Atributos

        #region Métodos
        /// <summary>
        /// Método public Equals
        /// </summary>
        public override bool Equals(object obj)
        {
            // Identity is the five key fields only, so two inventories that differ in description,
            // value or lines are still equal. The key strings of this instance must be non-null,
            // because Equals is called on them directly.
            return (obj is Inventario &&
                    this.codEmpresaField.Equals(((Inventario)obj).CodEmpresa) &&
                    this.tipoAlmacenField.Equals(((Inventario)obj).TipoAlmacen) &&
                    this.idAlmacenField.Equals(((Inventario)obj).IdAlmacen) &&
                    this.fechaField.Equals(((Inventario)obj).Fecha) &&
                    this.idInventarioField.Equals(((Inventario)obj).IdInventario));
        }

        /// <summary>
        /// Método public GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            // Sums the hashes of the same five fields that Equals compares, so equal objects
            // always hash alike; keep the two methods on the same fields. Fecha and IdInventario
            // are hashed through their ToString text. Sums beyond int range wrap in the default
            // unchecked context.
            return this.codEmpresaField.GetHashCode() +
                   this.tipoAlmacenField.GetHashCode() +
                   this.idAlmacenField.GetHashCode() +
                   this.fechaField.ToString().GetHashCode() +
                   this.idInventarioField.ToString().GetHashCode();
        }

        /// <summary>
        /// Método public Clone
        /// </summary>
        public Inventario Clone()
        {
            // Casts the result of the base class's GetClone to Inventario.
            return (Inventario)this.GetClone();
        }

        /// <summary>
        /// Método abstracto Copy
        /// </summary>
        public override void Copy(Core.Core.BusinessObject objBO)
        {
            // Throws InvalidCastException for another BusinessObject type. Values go through the
            // setters, so each differing value calls ChangePersistenceState and each differing key
            // value sets IsKeyChanged. TipoDescr and the article container are not copied.
            Inventario objInfo = (Inventario)objBO;

			this.CodEmpresa = objInfo.CodEmpresa;
			this.TipoAlmacen = objInfo.TipoAlmacen;
			this.IdAlmacen = objInfo.IdAlmacen;
			this.Fecha = objInfo.Fecha;
			this.IdInventario = objInfo.IdInventario;
			this.Descripcion = objInfo.Descripcion;
			this.Tipo = objInfo.Tipo;
			this.Valor = objInfo.Valor;
			this.Moneda = objInfo.Moneda;
            this.MovimientosNoIncluidos = objInfo.MovimientosNoIncluidos;
			this.FechaAlta = objInfo.FechaAlta;
			this.UsuarioAlta = objInfo.UsuarioAlta;
			this.FechaModificacion = objInfo.FechaModificacion;
			this.UsuarioModificacion = objInfo.UsuarioModificacion;
        }
        #endregion // Métodos
    }
}
