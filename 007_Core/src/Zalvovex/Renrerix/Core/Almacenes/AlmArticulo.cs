/*
 * Models a warehouse article as a change-tracked business object that is serialized by data
 * contract under English member names. Scalar setters compare the new value with the stored one,
 * and only on a real change do they update the field and call ChangePersistenceState with the
 * property name. The identifier setter also raises IsKeyChanged. The related collections and the
 * display names are plain assignments, and several read-only properties build "name [code]" labels
 * from the stored values on every read. Equals and GetHashCode use only the numeric identifier.
 * Copy moves the stored columns from another instance, mostly through the same tracked setters.
 */
namespace Zalvovex.Renrerix.Core.Almacenes
{
    using System;

    using System.Runtime.Serialization;
    using EvilAttributes;

    // Entidad de negocio usada para representar los artículos de un almacén.
    [DataContract(Name = "WarehouseItem", Namespace = "Core")]
    public class AlmArticulo : BusinessObject
    {

		
        // Constantes.
        public const string TIPO_PRODUCTO = "S";
        public const string TIPO_SERVICIO = "N";
        public const string TIPO_TODOS = "";
        /// <summary>
        /// Each type code constant above has a display text here with the same prefix plus a _DESC
        /// suffix, so a code and its label are kept side by side.
        /// </summary>
        public const string TIPO_PRODUCTO_DESC = "Producto";
        public const string TIPO_SERVICIO_DESC = "Servicio";
        public const string TIPO_TODOS_DESC = "Todos";



        /// <summary>
        /// Constructor.
        /// </summary>
        public AlmArticulo()
        {
            // Fields are assigned directly rather than through the setters, so building an
            // instance records no Modified state. The flags start as stockable, not
            // stock-controlled, active and favourite, and the creation date is the local current
            // time, not UTC. Every collection starts as an empty container so callers can add to
            // it without a null check. usuarioNombre, imagenPorDefecto and tipoImagen are not set
            // and stay null.
            this.idArticulo = 0;
            this.codigo = string.Empty;
            this.nombre = string.Empty;
            this.descripcion = string.Empty;
            this.umCod = string.Empty;
            this.ivasCod = string.Empty;
            this.stockeable = true;
            this.controlaStock = false;
            this.idArticuloFamilia = string.Empty;
            this.idArticuloFamiliaSub = string.Empty;
            this.idArticuloClase1 = string.Empty;
            this.idArticuloClase1Sub = string.Empty;
            this.idClaseGeneral = string.Empty;
            this.idClaseGeneralSub = string.Empty;
            this.activo = true;
            this.favorito = true;
            this.usuario = string.Empty;
            this.fechaAlta = DateTime.Now;
            this.notas = new BusinessContainer<AlmArticuloNota>();
            this.empresas = new BusinessContainer<AlmArticuloEmpresa>();
            this.precioMercado = 0;
            this.monedaPrecioMercado = string.Empty;
            this.imagenes = new BusinessContainer<AlmArticuloArchivo>();
            this.documentos = new BusinessContainer<AlmArticuloArchivo>();
            this.preciosProveedor = new BusinessContainer<AlmArticuloPrecio>();
            this.preciosEmpresa = new BusinessContainer<AlmArticuloPrecio>();
            this.preciosMoneda = new BusinessContainer<AlmArticuloPrecio>();
            this.descArticulo = string.Empty;
            this.familiaNom = string.Empty;
            this.descFamilia = string.Empty;
            this.familiaSubNom = string.Empty;
            this.descFamiliaSub = string.Empty;
            this.claseGeneralNom = string.Empty;
            this.descClaseGeneral = string.Empty;
            this.claseGeneralSubNom = string.Empty;
            this.descClaseGeneralSub = string.Empty;
            this.clase1Nom = string.Empty;
            this.clase1SubNom = string.Empty;
        }

        /// <summary>
        /// Takes the persisted columns and, like the parameterless constructor, writes the fields
        /// directly, so no persistence state change is recorded. Arguments are stored as given, so
        /// a null string stays null here instead of becoming empty. Collections start empty and the
        /// display names start as empty strings, to be assigned afterwards.
        /// </summary>
        public AlmArticulo(long idArticulo, string codigo, string nombre, string descripcion, 
                            string umCod, string ivasCod, bool stockeable, bool controlaStock, 
                            string idArticuloFamilia, string idArticuloFamiliaSub, string idArticuloClase1, 
                            string idArticuloClase1Sub, string idClaseGeneral, string idClaseGeneralSub, 
                            bool activo, bool favorito, string usuario, DateTime fechaAlta, decimal precioMercado, 
                            string monedaPrecioMercado)
        {
            this.idArticulo = idArticulo;
            this.codigo = codigo;
            this.nombre = nombre;
            this.descripcion = descripcion;
            this.umCod = umCod;
            this.ivasCod = ivasCod;
            this.stockeable = stockeable;
            this.controlaStock = controlaStock;
            this.idArticuloFamilia = idArticuloFamilia;
            this.idArticuloFamiliaSub = idArticuloFamiliaSub;
            this.idArticuloClase1 = idArticuloClase1;
            this.idArticuloClase1Sub = idArticuloClase1Sub;
            this.idClaseGeneral = idClaseGeneral;
            this.idClaseGeneralSub = idClaseGeneralSub;
            this.activo = activo;
            this.favorito = favorito;
            this.usuario = usuario;
            this.fechaAlta = fechaAlta;
            this.notas = new BusinessContainer<AlmArticuloNota>();
            this.empresas = new BusinessContainer<AlmArticuloEmpresa>();
            this.precioMercado = precioMercado;
            this.monedaPrecioMercado = monedaPrecioMercado;
            this.imagenes = new BusinessContainer<AlmArticuloArchivo>();
            this.documentos = new BusinessContainer<AlmArticuloArchivo>();
            this.preciosProveedor = new BusinessContainer<AlmArticuloPrecio>();
            this.preciosEmpresa = new BusinessContainer<AlmArticuloPrecio>();
            this.preciosMoneda = new BusinessContainer<AlmArticuloPrecio>();
            this.descArticulo = string.Empty;
            this.familiaNom = string.Empty;
            this.descFamilia = string.Empty;
            this.familiaSubNom = string.Empty;
            this.descFamiliaSub = string.Empty;
            this.claseGeneralNom = string.Empty;
            this.descClaseGeneral = string.Empty;
            this.claseGeneralSubNom = string.Empty;
            this.descClaseGeneralSub = string.Empty;
            this.clase1Nom = string.Empty;
            this.clase1SubNom = string.Empty;
        }

        /// <summary>
        /// The setter acts only when the value differs. Besides marking the object Modified, it
        /// sets IsKeyChanged, because this identifier is the only value Equals and GetHashCode look
        /// at, so changing it changes the identity of the instance.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ItemId", Order = 10)]
        public Int64 IdArticulo
        {
            get { return this.idArticulo; }
            set
            {
                if (this.idArticulo != value)
                {
                    this.idArticulo = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticulo");
                }
            }
        }

        /// <summary>
        /// This and the following scalar setters share one pattern. The != test is value equality
        /// for strings, so re-assigning Codigo "A1" to "A1" leaves the persistence state untouched.
        /// Only a different value is stored and reported under the property's name.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Code", Order = 20)]
        public String Codigo
        {
            get { return this.codigo; }
            set
            {
                if (this.codigo != value)
                {
                    this.codigo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
        [DataMember(Name = "Name", Order = 30)]
        public String Nombre
        {
            get { return this.nombre; }
            set
            {
                if (this.nombre != value)
                {
                    this.nombre = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }

        [ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        [DataMember(Name = "Description", Order = 40)]
        public String Descripcion
        {
            get { return this.descripcion; }
            set
            {
                if (this.descripcion != value)
                {
                    this.descripcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                }
            }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
        [DataMember(Name = "UnitOfMeasurementId", Order = 50)]
        public String UmCod
        {
            get { return this.umCod; }
            set
            {
                if (this.umCod != value)
                {
                    this.umCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UmCod");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        [DataMember(Name = "TaxId", Order = 60)]
        public String IvasCod
        {
            get { return this.ivasCod; }
            set
            {
                if (this.ivasCod != value)
                {
                    this.ivasCod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IvasCod");
                }
            }
        }

        [DataMember(Name = "IsStock", Order = 70)]
        public Boolean Stockeable
        {
            get { return this.stockeable; }
            set
            {
                if (this.stockeable != value)
                {
                    this.stockeable = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Stockeable");
                }
            }
        }

        [DataMember(Name = "ControlledStock", Order = 80)]
        public Boolean ControlaStock
        {
            get { return this.controlaStock; }
            set
            {
                if (this.controlaStock != value)
                {
                    this.controlaStock = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ControlaStock");
                }
            }
        }

        /// <summary>
        /// The family, class and general-class ids are strings of at most 10 characters that come
        /// in main/sub pairs. The Desc properties further down pair each id with its name.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ItemFamilyId", Order = 90)]
        public String IdArticuloFamilia
        {
            get { return this.idArticuloFamilia; }
            set
            {
                if (this.idArticuloFamilia != value)
                {
                    this.idArticuloFamilia = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloFamilia");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ItemFamilySubId", Order = 100)]
        public String IdArticuloFamiliaSub
        {
            get { return this.idArticuloFamiliaSub; }
            set
            {
                if (this.idArticuloFamiliaSub != value)
                {
                    this.idArticuloFamiliaSub = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloFamiliaSub");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ItemClass1Id", Order = 110)]
        public String IdArticuloClase1
        {
            get { return this.idArticuloClase1; }
            set
            {
                if (this.idArticuloClase1 != value)
                {
                    this.idArticuloClase1 = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloClase1");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "ItemClass1SubId", Order = 120)]
        public String IdArticuloClase1Sub
        {
            get { return this.idArticuloClase1Sub; }
            set
            {
                if (this.idArticuloClase1Sub != value)
                {
                    this.idArticuloClase1Sub = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArticuloClase1Sub");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "GeneralClassId", Order = 130)]
        public String IdClaseGeneral
        {
            get { return this.idClaseGeneral; }
            set
            {
                if (this.idClaseGeneral != value)
                {
                    this.idClaseGeneral = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdClaseGeneral");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "GeneralClassSubId", Order = 140)]
        public String IdClaseGeneralSub
        {
            get { return this.idClaseGeneralSub; }
            set
            {
                if (this.idClaseGeneralSub != value)
                {
                    this.idClaseGeneralSub = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdClaseGeneralSub");
                }
            }
        }

        [DataMember(Name = "Active", Order = 150)]
        public Boolean Activo
        {
            get { return this.activo; }
            set
            {
                if (this.activo != value)
                {
                    this.activo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
                }
            }
        }

        [DataMember(Name = "Favorite", Order = 155)]
        public Boolean Favorito
        {
            get { return this.favorito; }
            set
            {
                if (this.favorito != value)
                {
                    this.favorito = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Favorito");
                }
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "User", Order = 160)]
        public String Usuario
        {
            get { return this.usuario; }
            set
            {
                if (this.usuario != value)
                {
                    this.usuario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
                }
            }
        }

        /// <summary>
        /// DateTime equality compares ticks only, so assigning a value that differs only in Kind
        /// counts as equal and does not mark the article Modified.
        /// </summary>
        [DataMember(Name = "CreationDate", Order = 170)]
        public DateTime FechaAlta
        {
            get { return this.fechaAlta; }
            set
            {
                if (this.fechaAlta != value)
                {
                    this.fechaAlta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }

        /// <summary>
        /// ValidateMaxValue caps the price at 1e+11. No lower bound is declared on this property,
        /// so negative prices are not rejected by these attributes.
        /// </summary>
        [ValidateMaxValue(1e+11, "El valor máximo es number(11.6)")]
        [DataMember(Name = "MarketPrice", Order = 172)]
        public Decimal PrecioMercado
        {
            get { return this.precioMercado; }
            set
            {
                if (this.precioMercado != value)
                {
                    this.precioMercado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioMercado");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "MarketPriceCurrency", Order = 174)]
        public String MonedaPrecioMercado
        {
            get { return this.monedaPrecioMercado; }
            set
            {
                if (this.monedaPrecioMercado != value)
                {
                    this.monedaPrecioMercado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaPrecioMercado");
                }
            }
        }

        /// <summary>
        /// This and the following collection setters replace the whole container without any
        /// persistence notification, unlike the scalar properties. Assigning null is not guarded,
        /// so later readers would see null instead of the empty container the constructors create.
        /// </summary>
        [DataMember(Name = "Notes", Order = 180)]
        public BusinessContainer<AlmArticuloNota> Notas
        {
            get { return this.notas; }
            set { this.notas = value; }
        }

        [DataMember(Name = "Companies", Order = 190)]
        public BusinessContainer<AlmArticuloEmpresa> Empresas
        {
            get { return this.empresas; }
            set { this.empresas = value; }
        }

        [DataMember(Name = "Images", Order = 200)]
        public BusinessContainer<AlmArticuloArchivo> Imagenes
        {
            get { return this.imagenes; }
            set { this.imagenes = value; }
        }

        [DataMember(Name = "Documents", Order = 210)]
        public BusinessContainer<AlmArticuloArchivo> Documentos
        {
            get { return this.documentos; }
            set { this.documentos = value; }
        }

        [DataMember(Name = "SupplierPrices", Order = 220)]
        public BusinessContainer<AlmArticuloPrecio> PreciosProveedor
        {
            get { return this.preciosProveedor; }
            set { this.preciosProveedor = value; }
        }

        [DataMember(Name = "CompanyPrices", Order = 230)]
        public BusinessContainer<AlmArticuloPrecio> PreciosEmpresa
        {
            get { return this.preciosEmpresa; }
            set { this.preciosEmpresa = value; }
        }

        [DataMember(Name = "CurrencyPrices", Order = 240)]
        public BusinessContainer<AlmArticuloPrecio> PreciosMoneda
        {
            get { return this.preciosMoneda; }
            set { this.preciosMoneda = value; }
        }

        /// <summary>
        /// Rebuilt from the current Nombre and Codigo on every read. A null or empty name is shown
        /// as four dashes: Nombre "" with Codigo "A1" gives "---- [A1]", and "Tornillo" with "T-10"
        /// gives "Tornillo [T-10]".
        /// </summary>
        public String DescArticulo
        {
            get { return ((!String.IsNullOrEmpty(this.Nombre)) ? this.Nombre : "----") + " [" + this.Codigo + "]"; }
        }

        /// <summary>
        /// This display name and the others below are stored with a plain assignment and no
        /// ChangePersistenceState, so setting them never marks the article Modified.
        /// </summary>
        [DataMember(Name = "FamilyName", Order = 250)]
        public String FamiliaNom
        {
            get { return this.familiaNom; }
            set
            {
                this.familiaNom = value;
            }
        }

        /// <summary>
        /// Returns an empty string when no family name is held, even if IdArticuloFamilia is set.
        /// Otherwise it returns the name followed by the id, so "Ferreteria" with "F01" gives
        /// "Ferreteria [F01]".
        /// </summary>
        public string DescFamilia
        {
            get
            {
                if (String.IsNullOrEmpty(this.FamiliaNom))
                {
                    return string.Empty;
                }

                return this.FamiliaNom + " [" + this.IdArticuloFamilia + "]";
            }
        }

        [DataMember(Name = "FamilySubName", Order = 260)]
        public String FamiliaSubNom
        {
            get { return this.familiaSubNom; }
            set
            {
                this.familiaSubNom = value;
            }
        }

        /// <summary>
        /// Same rule with the sub-family pair. Only the name decides emptiness, so "Tornillos" with
        /// an empty IdArticuloFamiliaSub still gives "Tornillos []".
        /// </summary>
        public string DescFamiliaSub
        {
            get
            {
                if (String.IsNullOrEmpty(this.FamiliaSubNom))
                {
                    return string.Empty;
                }

                return this.FamiliaSubNom + " [" + this.IdArticuloFamiliaSub + "]";
            }
        }

        [DataMember(Name = "GeneralClassName", Order = 270)]
        public String ClaseGeneralNom
        {
            get { return this.claseGeneralNom; }
            set
            {
                this.claseGeneralNom = value;
            }
        }

        /// <summary>
        /// Same rule applied to the general class name and IdClaseGeneral.
        /// </summary>
        public string DescClaseGeneral
        {
            get
            {
                if (String.IsNullOrEmpty(this.ClaseGeneralNom))
                {
                    return string.Empty;
                }

                return this.ClaseGeneralNom + " [" + this.IdClaseGeneral + "]";
            }
        }

        [DataMember(Name = "GeneralClassSubName", Order = 280)]
        public String ClaseGeneralSubNom
        {
            get { return this.claseGeneralSubNom; }
            set
            {
                this.claseGeneralSubNom = value;
            }
        }

        /// <summary>
        /// Same rule applied to the general sub-class name and IdClaseGeneralSub.
        /// </summary>
        public string DescClaseGeneralSub
        {
            get
            {
                if (String.IsNullOrEmpty(this.ClaseGeneralSubNom))
                {
                    return string.Empty;
                }

                return this.ClaseGeneralSubNom + " [" + this.IdClaseGeneralSub + "]";
            }
        }
        
        /// <summary>
        /// The English property name is backed by clase1Nom. As with the other names, assignment
        /// does not change the persistence state, and no Desc label is built from it.
        /// </summary>
        [DataMember(Name = "Classification1Name", Order = 270)]
        public String Classification1Name
        {
            get { return this.clase1Nom; }
            set
            {
                this.clase1Nom = value;
            }
        }

        [DataMember(Name = "Classification1SubName", Order = 270)]
        public String Classification1SubName
        {
            get { return this.clase1SubNom; }
            set
            {
                this.clase1SubNom = value;
            }
        }

        /// <summary>
        /// Unlike the other display names, this one goes through change tracking and marks the
        /// article Modified. It starts as null because neither constructor sets it.
        /// </summary>
        [DataMember(Name = "userName", Order = 290)]
        public String UsuarioNombre
        {
            get { return this.usuarioNombre; }
            set
            {
                if (this.usuarioNombre != value)
                {
                    this.usuarioNombre = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioNombre");
                }
            }
        }

        /// <summary>
        /// The != test on arrays compares references, not contents. Assigning a new array with the
        /// same bytes still marks Modified, while changing bytes inside the current array marks
        /// nothing.
        /// </summary>
        [DataMember(Name = "defaultImage", Order = 300)]
        public Byte[] ImagenPorDefecto
        {
            get { return this.imagenPorDefecto; }
            set
            {
                if (this.imagenPorDefecto != value)
                {
                    this.imagenPorDefecto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto");
                }
            }
        }


		/// <summary>
		/// Unlike DescArticulo, no placeholder replaces an empty name, so Nombre "" with Codigo
		/// "A1" gives " [A1]".
		/// </summary>
		public String NombreCompuesto
        {
            get { return this.Nombre + " [" + this.Codigo + "]"; }
            set { }
        }

        /// <summary>
        /// Raises OnPropertyChanged instead of ChangePersistenceState. It notifies listeners on
        /// every assignment, even of an equal value, but never marks the article Modified.
        /// </summary>
        public String TipoImagen 
        {
            get { return this.tipoImagen; }
            set
            {
                this.tipoImagen = value;
                this.OnPropertyChanged("TipoImagen");
            }
        }

        // Propiedad que almacena el stock calculado.
        [DataMember(Name = "CalculatedStock", Order = 310)]
        public Decimal StockCalculado 
        {
            // This and Valor are auto-properties with no change tracking, so setting them never
            // affects the persistence state.
            get;
            set;
        }

        // Propiedad que almacena el valor del artículo.
        [DataMember(Name = "Value", Order = 320)]
        public Decimal Valor
        {
            get;
            set;
        }

        /// <summary>
        /// Equality uses only the identifier: two instances with the same IdArticulo are equal
        /// whatever their other fields hold. Instances from the parameterless constructor whose id
        /// is still 0 all compare equal. A null or non-article argument fails the is test and
        /// returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AlmArticulo && idArticulo.Equals(((AlmArticulo)obj).IdArticulo);
        }

        /// <summary>
        /// Hashes the decimal text of the identifier, so equal ids always give equal hash codes,
        /// which keeps it consistent with Equals for dictionaries and sets. Changing IdArticulo
        /// while the instance is stored in such a collection changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.idArticulo.ToString().GetHashCode();
        }
        
        /// <summary>
        /// Typed wrapper that casts the result of the base GetClone to AlmArticulo. How deep the
        /// copy goes is decided by GetClone.
        /// </summary>
        public AlmArticulo Clone()
        {
            return (AlmArticulo)this.GetClone();
        }

        /// <summary>
        /// The argument is cast, so another BusinessObject type throws InvalidCastException, and
        /// null throws NullReferenceException on the first read. Values go through the public
        /// setters, so each one that differs marks this instance Modified, and a different id also
        /// sets IsKeyChanged. The market price and its currency are written straight to the fields,
        /// so they change without notification. Collections, display names, StockCalculado, Valor,
        /// TipoImagen and the default image keep their values on this instance.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            AlmArticulo objAlmArticulo = (AlmArticulo)objBO;
            this.IdArticulo = objAlmArticulo.IdArticulo;
            this.Codigo = objAlmArticulo.Codigo;
            this.Nombre = objAlmArticulo.Nombre;
            this.Descripcion = objAlmArticulo.Descripcion;
            this.UmCod = objAlmArticulo.UmCod;
            this.IvasCod = objAlmArticulo.IvasCod;
            this.Stockeable = objAlmArticulo.Stockeable;
            this.ControlaStock = objAlmArticulo.ControlaStock;
            this.IdArticuloFamilia = objAlmArticulo.IdArticuloFamilia;
            this.IdArticuloFamiliaSub = objAlmArticulo.IdArticuloFamiliaSub;
            this.IdArticuloClase1 = objAlmArticulo.IdArticuloClase1;
            this.IdArticuloClase1Sub = objAlmArticulo.IdArticuloClase1Sub;
            this.IdClaseGeneral = objAlmArticulo.IdClaseGeneral;
            this.IdClaseGeneralSub = objAlmArticulo.IdClaseGeneralSub;
            this.Activo = objAlmArticulo.Activo;
            this.Favorito = objAlmArticulo.Favorito;
            this.Usuario = objAlmArticulo.Usuario;
            this.FechaAlta = objAlmArticulo.FechaAlta;
            this.precioMercado = objAlmArticulo.precioMercado;
            this.monedaPrecioMercado = objAlmArticulo.monedaPrecioMercado;
        }


        #region Private Fields

        // Attributes
        private Int64 idArticulo;
        private String codigo;
        private String nombre;
        private String descripcion;
        private String umCod;
        private String ivasCod;
        private Boolean stockeable;
        private Boolean controlaStock;
        private String idArticuloFamilia;
        private String idArticuloFamiliaSub;
        private String idArticuloClase1;
        private String idArticuloClase1Sub;
        private String idClaseGeneral;
        private String idClaseGeneralSub;
        private Boolean activo;
        private Boolean favorito;
        private String usuario;
        private DateTime fechaAlta;
        private Decimal precioMercado;
        private String monedaPrecioMercado;

        // Collections
        private BusinessContainer<AlmArticuloNota> notas;
        private BusinessContainer<AlmArticuloEmpresa> empresas;
        private BusinessContainer<AlmArticuloArchivo> imagenes;
        private BusinessContainer<AlmArticuloArchivo> documentos;
        private BusinessContainer<AlmArticuloPrecio> preciosProveedor;
        private BusinessContainer<AlmArticuloPrecio> preciosEmpresa;
        private BusinessContainer<AlmArticuloPrecio> preciosMoneda;

        // Auxiliares
        private string usuarioNombre;
        private string descArticulo;
        private string familiaNom;
        private string descFamilia;
        private string familiaSubNom;
        private string descFamiliaSub;
        private string claseGeneralNom;
        private string descClaseGeneral;
        private string claseGeneralSubNom;
        private string descClaseGeneralSub;
        /// <summary>
        /// Declared protected rather than private, so derived classes can write it directly and
        /// bypass the reference check and change tracking in ImagenPorDefecto.
        /// </summary>
        protected Byte[] imagenPorDefecto;
        private string tipoImagen;
        
        private string clase1Nom;
        private string clase1SubNom;
        
		#endregion
    }
}
