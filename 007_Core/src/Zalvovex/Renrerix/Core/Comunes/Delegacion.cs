/*
 * Models a company location identified by a company code and a location number from 1 to 999. It
 * also holds a description, an address, a postal code id, a one-character type, a warehouse value
 * and three counters. Persisted properties report real changes to ChangePersistenceState, but none
 * sets IsKeyChanged. Tipo marks the main location with "D", and Predeterminada exposes that as a
 * boolean. NombreCompuesto and DescrDelegacion produce "Descripcion [Codigo]" display text, while
 * CPostal, Poblacion, Provincia and Pais are untracked display fields announced through
 * notifyChanges. Equals and GetHashCode use company code and number, whereas Identicals compares
 * every tracked field.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Comunes
{
    /// <summary>
    /// Localización del cliente
    /// </summary>
    [DataContract(Name = "Location", Namespace = "Core")]
    public class Delegacion : BusinessObject
    {
        #region Members

        private string sEmibcod;
        private int dCodigo;
        private string sDescripcion;
        private string sDireccion;
        private long dCodPostal;
        private string sTipo;
        private string sAlmacen;
        private long dAlvaVenta;
        private long dAlvaCompra;
        private long dRecibo;

        /// <summary>
        /// Tipo value for the main location. The secondary value is a single space, not an empty
        /// string, so the empty default matches neither constant.
        /// </summary>
        public const string DELEGACION_PRINCIPAL = "D";
        public const string DELEGACION_PRINCIPAL_DESC = "Principal";
        public const string DELEGACION_SECUNDARIA = " ";
        public const string DELEGACION_SECUNDARIA_DESC = "Secundaria";

        /// <summary>
        /// Scratch field behind NombreCompuesto; its getter rewrites it on every read.
        /// </summary>
        private string _DescrDelegacion;
        #endregion

        #region Constructors

        /// <summary>
        /// Starts with Codigo 0, which fails ValidateMinValue until a number is assigned, and with
        /// an empty Tipo, so Predeterminada reads false.
        /// </summary>
        public Delegacion()
            : base()
        {
            this.sEmibcod = string.Empty;
            this.dCodigo = 0;
            this.sDescripcion = string.Empty;
            this.sDireccion = string.Empty;
            this.dCodPostal = 0;
            this.sTipo = string.Empty;
            this.sAlmacen = string.Empty;
            this.dAlvaVenta = 0;
            this.dAlvaCompra = 0;
            this.dRecibo = 0;
        }

        /// <summary>
        /// Constructor de Delegacion sobrecargado
        /// </summary>
        internal Delegacion(string codigo
                                , int delCodigo
                                , string descripcion
                                , string direccion
                                , long codPostal
                                , string tipo
                                , string almacen
                                , long alvaVenta
                                , long alvaCompra
                                , long recibo)
            : base()
        {
            // Fields are assigned directly, so an instance built here records no persistence
            // change.
            this.sEmibcod = codigo;
            this.dCodigo = delCodigo;
            this.sDescripcion = descripcion;
            this.sDireccion = direccion;
            this.dCodPostal = codPostal;
            this.sTipo = tipo;
            this.sAlmacen = almacen;
            this.dAlvaVenta = alvaVenta;
            this.dAlvaCompra = alvaCompra;
            this.dRecibo = recibo;
        }
        #endregion

        #region Public Properties

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "CompanyCode", Order = 10)]
        public string CodigoEmpresa
        {
            get { return this.sEmibcod; }
            set
            {
                if (value != this.sEmibcod)
                {
                    this.sEmibcod = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoEmpresa");
                }
            }
        }

        /// <summary>
        /// Location number within the company; validation accepts 1 through 999 inclusive.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMinValue(1, "El Código no puede ser 0")]
        [ValidateMaxValue(999, "El valor máximo es 999")]
        [DataMember(Name = "LocationCode", Order = 20)]
        public int Codigo
        {
            get { return this.dCodigo; }
            set
            {
                if (value != this.dCodigo)
                {
                    this.dCodigo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        [DataMember(Name = "Description", Order = 30)]
        public string Descripcion
        {
            get 
            { 
                return this.sDescripcion; 
            }
            set
            {
                if (value != this.sDescripcion)
                {
                    this.sDescripcion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
                    // DescrDelegacion is derived from Descripcion, so listeners are told to
                    // refresh it too.
                    OnPropertyChanged("DescrDelegacion");
                }
            }
        }

        [DataMember(Name = "readonly_fullNameAndId", Order = 31)]
        public string NombreCompuesto
        {
            get
            {
                _DescrDelegacion = "";

                // Text appears only when there is a description and Codigo is above 0; otherwise
                // the result is empty. For example, "Central" with code 3 gives "Central [3]".
                // Because this getter overwrites the field on every read, a value assigned through
                // the setter is replaced on the next read.
                if (!string.IsNullOrEmpty(this.Descripcion) && this.Codigo > 0)
                    _DescrDelegacion = this.Descripcion + " [" + this.Codigo + "]";

                return _DescrDelegacion;
            }
            set
            {
                _DescrDelegacion = value;
            }
        }

        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "Address", Order = 40)]
        public string Direccion
        {
            get { return this.sDireccion; }
            set
            {
                if (value != this.sDireccion)
                {
                    this.sDireccion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "PostalCodeId", Order = 50)]
        public long CodigoPostal
        {
            get { return this.dCodPostal; }
            set
            {
                if (value != this.dCodPostal)
                {
                    this.dCodPostal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoPostal");
                }
            }
        }

        /// <summary>
        /// One character: DELEGACION_PRINCIPAL marks the main location. Predeterminada reads and
        /// writes through this property.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string Tipo
        {
            get { return this.sTipo; }
            set
            {
                if (value != this.sTipo)
                {
                    this.sTipo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string Almacen
        {
            get { return this.sAlmacen; }
            set
            {
                if (value != this.sAlmacen)
                {
                    this.sAlmacen = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Almacen");
                }
            }
        }

        /// <summary>
        /// The three counters have no DataMember, so they are tracked and copied but not
        /// serialized.
        /// </summary>
        [ValidateMaxLength(12, "El largo no puede superar 12 dígitos.")]
        public long ContadorAlvaranesCompra
        {
            get { return this.dAlvaCompra; }
            set
            {
                if (value != this.dAlvaCompra)
                {
                    this.dAlvaCompra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContadorAlvaranesCompra");
                }
            }
        }

        [ValidateMaxLength(12, "El largo no puede superar 12 dígitos.")]
        public long ContadorAlvaranesVenta
        {
            get { return this.dAlvaVenta; }
            set
            {
                if (value != this.dAlvaVenta)
                {
                    this.dAlvaVenta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContadorAlvaranesVenta");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        public long NumeroRecibo
        {
            get { return this.dRecibo; }
            set
            {
                if (value != this.dRecibo)
                {
                    this.dRecibo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroRecibo");
                }
            }
        }

        #endregion

        #region Public Methods

        public override bool Equals(object obj)
        {
            // Matches on company code and location number only. This instance's company code must
            // be non-null, or the call throws NullReferenceException.
            return obj is Delegacion && this.sEmibcod.Equals(((Delegacion)obj).CodigoEmpresa) && (this.dCodigo.Equals(((Delegacion)obj).Codigo));
        }

        public override int GetHashCode()
        {
            // Sums the hashes of the same two values Equals compares, so equal locations hash
            // alike; CodigoEmpresa must be non-null here.
            return this.CodigoEmpresa.GetHashCode() + this.Codigo.GetHashCode();
        }

        public Delegacion Clone()
        {
            return (Delegacion)GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Copies through the setters, so each value that differs is marked modified on this
            // instance. The display fields CPostal, Poblacion, Provincia and Pais are not
            // transferred.
            Delegacion aux = (Delegacion)objBO;
            this.CodigoEmpresa = aux.CodigoEmpresa;
            this.Codigo = aux.Codigo;
            this.Descripcion = aux.Descripcion;
            this.Direccion = aux.Direccion;
            this.CodigoPostal = aux.CodigoPostal;
            this.Tipo = aux.Tipo;
            this.Almacen = aux.Almacen;
            this.ContadorAlvaranesVenta = aux.ContadorAlvaranesVenta;
            this.ContadorAlvaranesCompra = aux.ContadorAlvaranesCompra;
            this.NumeroRecibo = aux.NumeroRecibo;
        }

        /// <summary>
        /// Unlike Equals, requires all ten tracked values to match, comparing strings by value, and
        /// ignores the display fields. A null argument throws NullReferenceException.
        /// </summary>
        public bool Identicals(Delegacion delegacion)
        {
            return this.CodigoEmpresa == delegacion.CodigoEmpresa
                    && this.Codigo == delegacion.Codigo
                    && this.Descripcion == delegacion.Descripcion
                    && this.Direccion == delegacion.Direccion
                    && this.CodigoPostal == delegacion.CodigoPostal
                    && this.Tipo == delegacion.Tipo
                    && this.Almacen == delegacion.Almacen
                    && this.ContadorAlvaranesVenta == delegacion.ContadorAlvaranesVenta
                    && this.ContadorAlvaranesCompra == delegacion.ContadorAlvaranesCompra
                    && this.NumeroRecibo == delegacion.NumeroRecibo;
        }

        [DataMember(Name = "DefaultLocation", Order = 60)]
        public bool Predeterminada
        {
            // True only when Tipo is exactly "D".
            get
            { return this.Tipo == DELEGACION_PRINCIPAL; }
            set
            {
                // Writing "D" or a single space through Tipo records a change under "Tipo"; this
                // setter then records a second one under "Predeterminada".
                string val = value ? DELEGACION_PRINCIPAL : DELEGACION_SECUNDARIA;
                if (this.Tipo != val)
                {
                    this.Tipo = val;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Predeterminada");
                }
            }
        }

        /// <summary>
        /// These four display fields have no validation or change tracking, and setting them raises
        /// no notification; notifyChanges announces them separately.
        /// </summary>
        [DataMember(Name = "PostalCode", Order = 70)]
        public string CPostal
        {
            get { return this.cPostal; }
            set
            {
                this.cPostal = value;
            }
        }

        [DataMember(Name = "City", Order = 80)]
        public string Poblacion
        {
            get { return this.poblacion; }
            set
            {
                this.poblacion = value;
            }
        }

        [DataMember(Name = "Province", Order = 90)]
        public string Provincia
        {
            get { return this.provincia; }
            set
            {
                this.provincia = value;
            }
        }

        [DataMember(Name = "Country", Order = 100)]
        public string Pais
        {
            get { return this.pais; }
            set
            {
                this.pais = value;
            }
        }

        private string cPostal;
        private string poblacion;
        private string provincia;
        private string pais;

        /// <summary>
        /// Calls OnPropertyChanged for the four display fields and Direccion without touching
        /// persistence state.
        /// </summary>
        public void notifyChanges()
        {
            OnPropertyChanged("CPostal");
            OnPropertyChanged("Poblacion");
            OnPropertyChanged("Provincia");
            OnPropertyChanged("Pais");
            OnPropertyChanged("Direccion");
        }

        public string DescrDelegacion
        {
            get 
            {
                // Gives the same "Descripcion [Codigo]" text as NombreCompuesto, but returns the
                // single-space secondary constant instead of empty when a part is missing; code 0,
                // for example, gives " ".
                if (!string.IsNullOrEmpty(this.Descripcion) && this.Codigo > 0)
                    return this.Descripcion + " [" + this.Codigo + "]";

                return DELEGACION_SECUNDARIA;
            }
        }

        #endregion
    }
}
