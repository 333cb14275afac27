/*
 * Holds one warehouse row as a serializable BusinessObject: its type, warehouse and company codes
 * and names, location, project, inventory reference, value and currency. It also carries a
 * TipoImagen value that is not part of the data contract. Callers fill it through either
 * constructor or the property setters, and Copy transfers the contract fields from another
 * instance. Only the TipoImagen setter notifies anything, and no setter changes persistence state,
 * so the object carries data without tracking edits. The constants pair selection codes with the
 * display text shown for each.
 */
namespace Zalvovex.Renrerix.Core.Almacenes.Almacenes {
    
    
    
    /// <summary>
    /// Serialized output uses the contract name and the Name on each DataMember, in the Core
    /// namespace. Renaming a C# member therefore leaves the wire format alone, while editing these
    /// strings changes it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="WarehouseData", Namespace="Core")]
    public class AlmacenInfo : Zalvovex.Renrerix.Core.BusinessObject {

        /// <summary>
        /// Codes and descriptions come in pairs: each *_DESC constant is the display text for the
        /// code with the same stem. For example, ALMACENES_CON_MOVIMIENTO pairs with
        /// ALMACENES_CON_MOVIMIENTO_DESC.
        /// </summary>
        public const string ALMACENES_CON_MOVIMIENTO = "almacenes_con_movimiento";

        public const string ALMACENES_CON_O_SIN_MOVIMIENTO = "almacenes_con_o_sin_movimiento";

        public const string ALMACENES_CON_MOVIMIENTO_DESC = "Almacenes con movimiento";

        public const string ALMACENES_CON_O_SIN_MOVIMIENTO_DESC = "Todos los almacenes";

        public const string ALMACEN_TODOS = "almacen_todos";

        /// <summary>
        /// EMP, DEL and PRO are the same values that Inventario's TipoAlmacen pattern accepts and
        /// that Inventario exposes as TIPO_EMP, TIPO_DEL and TIPO_PRO. Changing one set here leaves
        /// the other unmatched.
        /// </summary>
        public const string ALMACEN_EMPRESA = "EMP";

        public const string ALMACEN_DELEGACION = "DEL";

        public const string ALMACEN_PROYECTO = "PRO";

        public const string ALMACEN_TODOS_DESC = "Todos";

        public const string ALMACEN_EMPRESA_DESC = "Empresa";

        public const string ALMACEN_DELEGACION_DESC = "Delegación";

        public const string ALMACEN_PROYECTO_DESC = "Proyecto";

        private string tipoField;
        
        private string codAlmacenField;
        
        private string codEmpresaField;
        
        private string almacenField;
        
        private string empresaField;
        
        private string delegacionField;
        
        private string proyectoField;
        
        private string inventarioField;
        
        private decimal valorField;
        
        private string monedaField;
        
        private string tipoImagenField;
        

        /// <summary>
        /// Every string starts empty rather than null and Valor starts at zero, so a fresh instance
        /// can be read or formatted without null checks.
        /// </summary>
        public AlmacenInfo()
        {
			tipoField = string.Empty;
			codAlmacenField = string.Empty;
			codEmpresaField = string.Empty;
			almacenField = string.Empty;
			empresaField = string.Empty;
			delegacionField = string.Empty;
			proyectoField = string.Empty;
			inventarioField = string.Empty;
			valorField = default(decimal);
			monedaField = string.Empty;
			tipoImagenField = string.Empty;
        }

        /// <summary>
        /// Each argument is stored as given, null included. TipoImagen is reset to empty because no
        /// parameter feeds it.
        /// </summary>
        public AlmacenInfo(
			string tipo, 
			string codAlmacen, 
			string codEmpresa, 
			string almacen, 
			string empresa, 
			string delegacion, 
			string proyecto, 
			string inventario, 
			decimal valor, 
			string moneda)
        {
			this.tipoField = tipo;
			this.codAlmacenField = codAlmacen;
			this.codEmpresaField = codEmpresa;
			this.almacenField = almacen;
			this.empresaField = empresa;
			this.delegacionField = delegacion;
			this.proyectoField = proyecto;
			this.inventarioField = inventario;
			this.valorField = valor;
			this.monedaField = moneda;
			this.tipoImagenField = string.Empty;
        }

        [System.Runtime.Serialization.DataMemberAttribute(Name="Type", Order=10)]
        public string Tipo
        {
            get
            {
                return this.tipoField;
            }
            set
            {
                // ReferenceEquals compares instances, not text, so a different string with the
                // same characters is still assigned. The setter does nothing else, so the net
                // effect matches a plain assignment; the same pattern repeats in the other string
                // setters.
                if ((object.ReferenceEquals(this.tipoField, value) != true))
                {
                    this.tipoField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="WarehouseCode", Order=20)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="CompanyCode", Order=30)]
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
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Warehouse", Order=40)]
        public string Almacen
        {
            get
            {
                return this.almacenField;
            }
            set
            {
                if ((object.ReferenceEquals(this.almacenField, value) != true))
                {
                    this.almacenField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Company", Order=50)]
        public string Empresa
        {
            get
            {
                return this.empresaField;
            }
            set
            {
                if ((object.ReferenceEquals(this.empresaField, value) != true))
                {
                    this.empresaField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Location", Order=60)]
        public string Delegacion
        {
            get
            {
                return this.delegacionField;
            }
            set
            {
                if ((object.ReferenceEquals(this.delegacionField, value) != true))
                {
                    this.delegacionField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Proyecto", Order=70)]
        public string Proyecto
        {
            get
            {
                return this.proyectoField;
            }
            set
            {
                if ((object.ReferenceEquals(this.proyectoField, value) != true))
                {
                    this.proyectoField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Inventory", Order=80)]
        public string Inventario
        {
            get
            {
                return this.inventarioField;
            }
            set
            {
                if ((object.ReferenceEquals(this.inventarioField, value) != true))
                {
                    this.inventarioField = value;
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Value", Order=90)]
        public decimal Valor
        {
            get
            {
                return this.valorField;
            }
            set
            {
                // Valor is a decimal, so it is assigned directly, without the instance check the
                // string setters use.
                this.valorField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(Name="Currency", Order=100)]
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
        /// TipoImagen has no DataMember attribute, so DataContract serialization skips it. It is
        /// also the only property in this class that calls OnPropertyChanged, passing its own name.
        /// </summary>
        public string TipoImagen
        {
            get
            {
                return this.tipoImagenField;
            }
            set
            {
                this.tipoImagenField = value;
				OnPropertyChanged("TipoImagen");
            }
        }

        /// <summary>
        /// Copies the ten contract properties through their setters and leaves the target's
        /// TipoImagen as it was. The direct cast throws InvalidCastException when objBO is another
        /// BusinessObject type.
        /// </summary>
        public override void Copy(Zalvovex.Renrerix.Core.BusinessObject objBO)
        {
            AlmacenInfo info = (AlmacenInfo)objBO;
            Tipo = info.Tipo;
            CodAlmacen = info.CodAlmacen;
            CodEmpresa = info.CodEmpresa;
            Almacen = info.Almacen;
            Empresa = info.Empresa;
            Delegacion = info.Delegacion;
            Proyecto = info.Proyecto;
            Inventario = info.Inventario;
            Valor = info.Valor;
            Moneda = info.Moneda;
        }
    }
}
