/*
 * Holds one company record for the "generalCompany" data contract: scalar fields behind
 * change-tracking properties, five child containers (delegations, invoice series, documents,
 * images and transaction approvals) and several display strings built from the fields. Every
 * persisted setter compares the old and new values. Only when they differ does it call
 * ChangePersistenceState with Modified and the property name, so assigning an equal value leaves
 * the state alone. The methods at the end work on the same persistence states.
 * asignarDatosPorDefecto seeds a first series and a main delegation, hasChanged reports pending
 * edits in the company or its children, setAllUnchanged resets those states, and Copy deep-copies
 * another Empresa through the setters, so copying also registers changes.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;
using System.Windows.Media;

namespace Zalvovex.Renrerix.Core.Comunes
{
    /// <summary>
    /// Datos de una empresa.
    /// </summary>
    [DataContract(Name = "generalCompany", Namespace = "Core")]
    public class Empresa : BusinessObject
    {
        /// <summary>
        /// Backing fields for the persisted company columns. Each one has a property below whose
        /// setter stores a value only when it differs from the current one, and then flags the
        /// object Modified under the property's name. The Validate attributes on those properties
        /// declare lengths and maxima, but no setter checks them, so out-of-range values are stored
        /// as given.
        /// </summary>
        protected string codEmpresa;
        protected long contadorGI;
        protected long contReservas;
        protected string denominacion;
        protected int nroLineasCabecera;
        protected string datosFiscalesFactura;
        protected int nroCopias;
        protected string domicilio;
        protected long codPostal;
        protected string cif;
        protected string telefono;
        protected string fax;
        protected string eMail;
        protected int serialConfiguracionCta;
        protected int serialConfiguracionCPagos;
        protected string notario;
        protected long codPostalNotario;
        /// <summary>
        /// The parameterless constructor does not assign this field, so a new Empresa keeps
        /// default(DateTime), which is DateTime.MinValue, until FechaConstitucion is set.
        /// </summary>
        protected DateTime fechaConstitucion;
        protected string nroProtocolo;
        protected string registroMercantil;
        protected string ivaNormal;
        protected string ivaReducido;
        protected decimal cambioEuro;
        protected string promocionVentas;
        protected string apoderadoPorDefecto;
        protected string empresaApoderado;
        /// <summary>
        /// rojo, verde and azul form one colour as three int channels. They are serialized as Red,
        /// Green and Blue, and ColorEmpresa turns them into a Color.
        /// </summary>
        protected int rojo;
        protected int verde;
        protected int azul;
        protected long contAlbaranesVta;
        protected long contAlbaranDeCompra;
        protected int mesPetDeclRenta;
        protected int mesesPreavisoFinContrato;
        protected int mesesPreavisoActRenta;
        protected string ctaClienteAlquiler;
        protected long contadorPedidos;
        protected string cuentaCliente;
        protected string contabilizacionEscrituras;
        protected string logotipoEnInformesSN;
        protected long contVtaInmovilizado;
        protected string gastosDePersonal;
        protected string codigoArticulo;
        protected string paisDeEmpresa;
        protected string ultPrecioCompraArtProve;
        protected string emcGPse;
        protected string emdGPse;
        protected string emcGPsa;
        protected string emdGPsa;
        protected string calEfect;
        protected string cvEfect;
        protected string monedaLegal;
        /// <summary>
        /// Neither constructor assigns this, so it starts null. Its setter compares array
        /// references rather than contents.
        /// </summary>
        protected byte[] imagenPorDefecto;

        /// <summary>
        /// Both constructors create all five containers empty, so they are non-null unless a caller
        /// assigns null through a property setter. The methods that walk this object's own
        /// containers still test for null before iterating.
        /// </summary>
        protected BusinessContainer<Delegacion> delegaciones;
        protected BusinessContainer<Serie> series;
        protected BusinessContainer<ArchivoEmpresa> archivos;
        protected BusinessContainer<ArchivoEmpresa> imagenes;
        protected BusinessContainer<AprobacionTransaccion> aprobacionTransacciones;
        protected string descCodigoPostal;
        /// <summary>
        /// From codigoPostal down to monedaDesc, apart from the two composed caches, these fields
        /// hold lookup and display text: postal code, city, province, country and currency. Their
        /// setters never call ChangePersistenceState, so editing them does not mark the company
        /// Modified.
        /// </summary>
        protected string codigoPostal;
        protected string nomPoblacionEmpresa;
        protected string codigoprovincia;
        protected string nomProvinciaEmpresa;
        protected string codigopais;
        protected string nomPaisEmpresa;
        /// <summary>
        /// Caches for the text that Pais_CodigoPais and Provincia_CodigoProvincia compose. Each
        /// getter rebuilds and overwrites its cache, so a value assigned from outside lasts only
        /// until the next read.
        /// </summary>
        protected string _pais_codigopais;
        protected string _provincia_codigoprovincia;
        protected string monedaDesc;

        /// <summary>
        /// Constructor de la clase, que aplica valores por defecto.
        /// </summary>
        public Empresa()
        {
            // Strings start as empty rather than null. Titulo and asignarDatosPorDefecto call
            // Denominacion.Trim(), which would throw on a null name. Numeric fields start at zero.
            this.codEmpresa = string.Empty;
                        this.contadorGI = 0;
                        this.contReservas = 0;
                        this.denominacion = string.Empty;
                        this.nroLineasCabecera = 0;
                        this.datosFiscalesFactura = string.Empty;
                        this.nroCopias = 0;
                        this.domicilio = string.Empty;
                        this.codPostal = 0;
                        this.cif = string.Empty;
                        this.telefono = string.Empty;
                        this.fax = string.Empty;
                        this.eMail = string.Empty;
                        this.serialConfiguracionCta = 0;
                        this.serialConfiguracionCPagos = 0;
                        this.notario = string.Empty;
                        this.codPostalNotario = 0;
                        this.nroProtocolo = string.Empty;
                        this.registroMercantil = string.Empty;
                        this.ivaNormal = string.Empty;
                        this.ivaReducido = string.Empty;
                        this.cambioEuro = 0.0M;
                        this.promocionVentas = string.Empty;
                        this.apoderadoPorDefecto = string.Empty;
                        this.empresaApoderado = string.Empty;
                        // All three channels start at 255, so ColorEmpresa for a new company is
                        // opaque white (255, 255, 255, 255). Convert.ToInt32 of the int literal is
                        // just 255.
                        this.rojo = Convert.ToInt32(255);
                        this.verde = Convert.ToInt32(255);
                        this.azul = Convert.ToInt32(255);
                        this.contAlbaranesVta = 0;
                        this.contAlbaranDeCompra = 0;
                        this.mesPetDeclRenta = 0;
                        this.mesesPreavisoFinContrato = 0;
                        this.mesesPreavisoActRenta = 0;
                        this.ctaClienteAlquiler = string.Empty;
                        this.contadorPedidos = 0;
                        this.cuentaCliente = string.Empty;
                        this.contabilizacionEscrituras = string.Empty;
                        this.logotipoEnInformesSN = string.Empty;
                        this.contVtaInmovilizado = 0;
                        this.gastosDePersonal = string.Empty;
                        this.codigoArticulo = string.Empty;
                        this.paisDeEmpresa = string.Empty;
                        this.ultPrecioCompraArtProve = string.Empty;
                        this.emcGPse = string.Empty;
                        this.emdGPse = string.Empty;
                        this.emcGPsa = string.Empty;
                        this.emdGPsa = string.Empty;
                        this.calEfect = string.Empty;
                        this.cvEfect = string.Empty;
                        this.monedaLegal = string.Empty;
                        // nomPaisEmpresa is the only lookup field set here. codigoPostal,
                        // nomPoblacionEmpresa, codigoprovincia, nomProvinciaEmpresa, codigopais
                        // and monedaDesc stay null, which the composed getters, PaisToString and
                        // MonedaToString treat as blank.
                        this.nomPaisEmpresa = string.Empty;
            // Starting with empty containers means asignarDatosPorDefecto sees a Count of 0 and
            // seeds one series and one delegation.
            this.delegaciones = new BusinessContainer<Delegacion>();
            this.series = new BusinessContainer<Serie>();
            this.archivos = new BusinessContainer<ArchivoEmpresa>();
            this.imagenes = new BusinessContainer<ArchivoEmpresa>();
            this.aprobacionTransacciones = new BusinessContainer<AprobacionTransaccion>();
        }

        /// <summary>
        /// Constructor de la clase, que inicializa atributos.
        /// </summary>
        public Empresa(string codEmpresa, long contadorGI, long contReservas, string denominacion, int nroLineasCabecera, 
        string datosFiscalesFactura, int nroCopias, string domicilio, long codPostal, string cif, string telefono, string fax, 
        string eMail, int serialConfiguracionCta, int serialConfiguracionCPagos, string notario, long codPostalNotario, 
        DateTime fechaConstitucion, string nroProtocolo, string registroMercantil, string ivaNormal, string ivaReducido, 
        decimal cambioEuro, string promocionVentas, string apoderadoPorDefecto, string empresaApoderado, int rojo, int verde, 
        int azul, 
        long contAlbaranesVta, 
        long contAlbaranDeCompra, 
        int mesPetDeclRenta, 
        int mesesPreavisoFinContrato, 
        int mesesPreavisoActRenta, 
        string ctaClienteAlquiler, 
        long contadorPedidos, 
        string cuentaCliente, 
        string contabilizacionEscrituras, 
        string logotipoEnInformesSN, 
        long contVtaInmovilizado, 
        string gastosDePersonal, 
        string codigoArticulo, 
        string paisDeEmpresa, 
        string ultPrecioCompraArtProve, 
        string emcGPse, 
        string emdGPse, 
        string emcGPsa, 
        string emdGPsa, 
        string calEfect, 
        string cvEfect, 
        string monedaLegal)
        {
            // These are direct field assignments that bypass the setters. They make no
            // ChangePersistenceState call, do not set IsKeyChanged and raise no property
            // notification. Null arguments are stored as given, so a null denominacion later makes
            // Titulo throw on Trim. The lookup fields, fechaConstitucion aside, and
            // imagenPorDefecto are not parameters and stay null.
            this.codEmpresa = codEmpresa;
            this.contadorGI = contadorGI;
            this.contReservas = contReservas;
            this.denominacion = denominacion;
            this.nroLineasCabecera = nroLineasCabecera;
            this.datosFiscalesFactura = datosFiscalesFactura;
            this.nroCopias = nroCopias;
            this.domicilio = domicilio;
            this.codPostal = codPostal;
            this.cif = cif;
            this.telefono = telefono;
            this.fax = fax;
            this.eMail = eMail;
            this.serialConfiguracionCta = serialConfiguracionCta;
            this.serialConfiguracionCPagos = serialConfiguracionCPagos;
            this.notario = notario;
            this.codPostalNotario = codPostalNotario;
            this.fechaConstitucion = fechaConstitucion;
            this.nroProtocolo = nroProtocolo;
            this.registroMercantil = registroMercantil;
            this.ivaNormal = ivaNormal;
            this.ivaReducido = ivaReducido;
            this.cambioEuro = cambioEuro;
            this.promocionVentas = promocionVentas;
            this.apoderadoPorDefecto = apoderadoPorDefecto;
            this.empresaApoderado = empresaApoderado;
            this.rojo = rojo;
            this.verde = verde;
            this.azul = azul;
            this.contAlbaranesVta = contAlbaranesVta;
            this.contAlbaranDeCompra = contAlbaranDeCompra;
            this.mesPetDeclRenta = mesPetDeclRenta;
            this.mesesPreavisoFinContrato = mesesPreavisoFinContrato;
            this.mesesPreavisoActRenta = mesesPreavisoActRenta;
            this.ctaClienteAlquiler = ctaClienteAlquiler;
            this.contadorPedidos = contadorPedidos;
            this.cuentaCliente = cuentaCliente;
            this.contabilizacionEscrituras = contabilizacionEscrituras;
            this.logotipoEnInformesSN = logotipoEnInformesSN;
            this.contVtaInmovilizado = contVtaInmovilizado;
            this.gastosDePersonal = gastosDePersonal;
            this.codigoArticulo = codigoArticulo;
            this.paisDeEmpresa = paisDeEmpresa;
            this.ultPrecioCompraArtProve = ultPrecioCompraArtProve;
            this.emcGPse = emcGPse;
            this.emdGPse = emdGPse;
            this.emcGPsa = emcGPsa;
            this.emdGPsa = emdGPsa;
            this.calEfect = calEfect;
            this.cvEfect = cvEfect;
            this.monedaLegal = monedaLegal;

            // Children are never taken from the arguments; this overload also starts with five
            // empty containers.
            this.delegaciones = new BusinessContainer<Delegacion>();
            this.series = new BusinessContainer<Serie>();
            this.archivos = new BusinessContainer<ArchivoEmpresa>();
            this.imagenes = new BusinessContainer<ArchivoEmpresa>();
            this.aprobacionTransacciones = new BusinessContainer<AprobacionTransaccion>();
        }

        /// <summary>
        /// Código empresa.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.") ]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "CompanyCode", Order = 10)]
        public string CodEmpresa
        {
            get { return this.codEmpresa; }
            set
            {
                // Only a real change counts. Assigning the same code leaves both IsKeyChanged and
                // the persistence state untouched.
                if (this.codEmpresa != value)
                {
                    this.codEmpresa = value;
                    // Only this setter raises IsKeyChanged. CodEmpresa is the single field Equals
                    // compares, so a new code is flagged apart from ordinary edits.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
                }
            }
        }
        /// <summary>
        /// Contador G.I..
        /// </summary>
        [ValidateMaxValue(9999999999, "El valor máximo es 9999999999.")]
        public long ContadorGI
        {
            // There is no DataMember attribute here, so DataContractSerializer leaves this counter
            // out of the serialized contract. The same holds for every property below that lacks
            // one.
            get { return this.contadorGI; }
            set
            {
                // The declared maximum, 9999999999, is larger than int.MaxValue (2147483647), so
                // the field needs the long type. The setter stores larger values anyway.
                if (this.contadorGI != value)
                {
                    this.contadorGI = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContadorGI");
                }
            }
        }
        /// <summary>
        /// Contador Reservas.
        /// </summary>
        [ValidateMaxValue(9999999999, "El valor máximo es 9999999999.")]
        public long ContReservas
        {
            get { return this.contReservas; }
            set
            {
                if (this.contReservas != value)
                {
                    this.contReservas = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContReservas");
                }
            }
        }
        /// <summary>
        /// Denominación Empresa.
        /// </summary>
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        [DataMember(Name = "Description", Order = 20)]
        public string Denominacion
        {
            get { return this.denominacion; }
            set
            {
                if (this.denominacion != value)
                {
                    this.denominacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Denominacion");
                    // Besides marking the object Modified, this raises a change notification named
                    // EmpresaToString. Titulo and NombreCompuesto also read Denominacion but get
                    // no notification of their own.
                    this.OnPropertyChanged("EmpresaToString");
                }
            }
        }
        /// <summary>
        /// Número del líneas Cabecera.
        /// </summary>
        [ValidateMaxValue(999, "El valor máximo es 999.")]
        public int NroLineasCabecera
        {
            get { return this.nroLineasCabecera; }
            set
            {
                if (this.nroLineasCabecera != value)
                {
                    this.nroLineasCabecera = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroLineasCabecera");
                }
            }
        }
        /// <summary>
        /// Campo usuario Datos.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string DatosFiscalesFactura
        {
            get { return this.datosFiscalesFactura; }
            set
            {
                if (this.datosFiscalesFactura != value)
                {
                    this.datosFiscalesFactura = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "DatosFiscalesFactura");
                }
            }
        }
        /// <summary>
        /// Número de copias Factura.
        /// </summary>
        [ValidateMaxValue(99, "El valor máximo es 99.")]
        public int NroCopias
        {
            get { return this.nroCopias; }
            set
            {
                // The setter compares with != on int, so re-assigning the current count has no
                // effect on the persistence state.
                if (this.nroCopias != value)
                {
                    this.nroCopias = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroCopias");
                }
            }
        }
        /// <summary>
        /// Dirección.
        /// </summary>
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.") ]
        [DataMember(Name = "Address", Order = 30)]
        public string Domicilio
        {
            get { return this.domicilio; }
            set
            {
                if (this.domicilio != value)
                {
                    this.domicilio = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Domicilio");
                }
            }
        }
        /// <summary>
        /// CódigoPostal.
        /// </summary>
        [ValidateMaxValue(9999999999, "El valor máximo es 9999999999.") ]
        [DataMember(Name="PostalCodeId", Order = 40)]
        public long CodPostal
        {
            // This numeric code is serialized as PostalCodeId. It is separate from the string
            // CodigoPostal, which is serialized as PostalCode. Only this one marks the company
            // Modified, and asignarDatosPorDefecto copies it into the seeded delegation.
            get { return this.codPostal; }
            set
            {
                if (this.codPostal != value)
                {
                    this.codPostal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodPostal");
                }
            }
        }
        /// <summary>
        /// Cif.
        /// </summary>
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember(Name = "CompanyId", Order = 50)]
        public string Cif
        {
            get { return this.cif; }
            set
            {
                if (this.cif != value)
                {
                    this.cif = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Cif");
                }
            }
        }
        /// <summary>
        /// Teléfono.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Telephone", Order = 60)]
        public string Telefono
        {
            get { return this.telefono; }
            set
            {
                if (this.telefono != value)
                {
                    this.telefono = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
                }
            }
        }
        /// <summary>
        /// Fax.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Fax", Order = 70)]
        public string Fax
        {
            get { return this.fax; }
            set
            {
                if (this.fax != value)
                {
                    this.fax = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fax");
                }
            }
        }
        /// <summary>
        /// E-Mail.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Email", Order = 80)]
        public string EMail
        {
            get { return this.eMail; }
            set
            {
                if (this.eMail != value)
                {
                    this.eMail = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "EMail");
                }
            }
        }
        /// <summary>
        /// Serial Configuración Cuenta.
        /// </summary>
        [ValidateMaxValue(99, "El valor máximo es 99.")]
        public int SerialConfiguracionCta
        {
            get { return this.serialConfiguracionCta; }
            set
            {
                if (this.serialConfiguracionCta != value)
                {
                    this.serialConfiguracionCta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SerialConfiguracionCta");
                }
            }
        }
        /// <summary>
        /// Serial Configuración Ctas. de Pago.
        /// </summary>
        [ValidateMaxValue(99, "El valor máximo es 99.")]
        public int SerialConfiguracionCPagos
        {
            get { return this.serialConfiguracionCPagos; }
            set
            {
                if (this.serialConfiguracionCPagos != value)
                {
                    this.serialConfiguracionCPagos = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "SerialConfiguracionCPagos");
                }
            }
        }
        /// <summary>
        /// Notario.
        /// </summary>
        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string Notario
        {
            get { return this.notario; }
            set
            {
                if (this.notario != value)
                {
                    this.notario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Notario");
                }
            }
        }
        /// <summary>
        /// Código  Postal Notario.
        /// </summary>
        [ValidateMaxValue(9999999999, "El valor máximo es 9999999999.") ]
        public long CodPostalNotario
        {
            get { return this.codPostalNotario; }
            set
            {
                if (this.codPostalNotario != value)
                {
                    this.codPostalNotario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodPostalNotario");
                }
            }
        }
        /// <summary>
        /// Fecha Constitución.
        /// </summary>
        public DateTime FechaConstitucion
        {
            get { return this.fechaConstitucion; }
            set
            {
                // DateTime != compares the tick values, so re-assigning the same instant does
                // nothing. Two values with the same ticks but a different Kind still compare
                // equal.
                if (this.fechaConstitucion != value)
                {
                    this.fechaConstitucion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaConstitucion");
                }
            }
        }
        /// <summary>
        /// Número Protocolo.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.") ]
        public string NroProtocolo
        {
            get { return this.nroProtocolo; }
            set
            {
                if (this.nroProtocolo != value)
                {
                    this.nroProtocolo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroProtocolo");
                }
            }
        }
        /// <summary>
        /// Registro Mercantil.
        /// </summary>
        [ValidateMaxLength(1000, "El largo no puede superar 1000 dígitos.")]
        public string RegistroMercantil
        {
            get { return this.registroMercantil; }
            set
            {
                if (this.registroMercantil != value)
                {
                    this.registroMercantil = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "RegistroMercantil");
                }
            }
        }
        /// <summary>
        /// Porcentaje IVA Normal.
        /// </summary>
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string IvaNormal
        {
            get { return this.ivaNormal; }
            set
            {
                if (this.ivaNormal != value)
                {
                    this.ivaNormal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IvaNormal");
                }
            }
        }
        /// <summary>
        /// Porcentaje IVA Reducido.
        /// </summary>
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string IvaReducido
        {
            get { return this.ivaReducido; }
            set
            {
                if (this.ivaReducido != value)
                {
                    this.ivaReducido = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IvaReducido");
                }
            }
        }
        /// <summary>
        /// Cambio Euro.
        /// </summary>
        [ValidateMaxValue(100000000000000000, "El valor máximo es number(17.3).") ]
        public decimal CambioEuro
        {
            get { return this.cambioEuro; }
            set
            {
                // Decimal comparison is by numeric value, so 1.0M and 1.00M count as equal and
                // setting one over the other does not mark the object Modified.
                if (this.cambioEuro != value)
                {
                    this.cambioEuro = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CambioEuro");
                }
            }
        }
        /// <summary>
        /// Contador Promociones Ventas.
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string PromocionVentas
        {
            get { return this.promocionVentas; }
            set
            {
                if (this.promocionVentas != value)
                {
                    this.promocionVentas = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PromocionVentas");
                }
            }
        }
        /// <summary>
        /// Código Apoderado por defecto de las Cuentas.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string ApoderadoPorDefecto
        {
            get { return this.apoderadoPorDefecto; }
            set
            {
                if (this.apoderadoPorDefecto != value)
                {
                    this.apoderadoPorDefecto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ApoderadoPorDefecto");
                }
            }
        }
        /// <summary>
        /// Empresa del Apoderado.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string EmpresaApoderado
        {
            get { return this.empresaApoderado; }
            set
            {
                if (this.empresaApoderado != value)
                {
                    this.empresaApoderado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaApoderado");
                }
            }
        }
        /// <summary>
        /// R (Rojo).
        /// </summary>
        [ValidateMaxValue(999, "El valor máximo es 999.")]
        [DataMember(Name = "Red", Order = 90)]
        public int Rojo
        {
            get { return this.rojo; }
            set
            {
                // Validation allows up to 999, while a colour channel holds only 0 to 255.
                // ColorEmpresa clamps anything above 255, so for example 300 is shown as 255.
                if (this.rojo != value)
                {
                    this.rojo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Rojo");
                }
            }
        }
        /// <summary>
        /// G (Verde).
        /// </summary>
        [ValidateMaxValue(999, "El valor máximo es 999.")]
        [DataMember(Name = "Green", Order = 100)]
        public int Verde
        {
            get { return this.verde; }
            set
            {
                if (this.verde != value)
                {
                    this.verde = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Verde");
                }
            }
        }
        /// <summary>
        /// B (Azul).
        /// </summary>
        [ValidateMaxValue(999, "El valor máximo es 999.")]
        [DataMember(Name = "Blue", Order = 110)]
        public int Azul
        {
            get { return this.azul; }
            set
            {
                if (this.azul != value)
                {
                    this.azul = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Azul");
                }
            }
        }
        /// <summary>
        /// Contador Albaranes Venta.
        /// </summary>
        [ValidateMaxValue(1000000000000000000, "El valor máximo es number(18.0).") ]
        public long ContAlbaranesVta
        {
            get { return this.contAlbaranesVta; }
            set
            {
                if (this.contAlbaranesVta != value)
                {
                    this.contAlbaranesVta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContAlbaranesVta");
                }
            }
        }
        /// <summary>
        /// Contador Albaranes de Compra.
        /// </summary>
        [ValidateMaxValue(1000000000000000000, "El valor máximo es number(18.0).") ]
        public long ContAlbaranDeCompra
        {
            get { return this.contAlbaranDeCompra; }
            set
            {
                if (this.contAlbaranDeCompra != value)
                {
                    this.contAlbaranDeCompra = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContAlbaranDeCompra");
                }
            }
        }
        /// <summary>
        /// Mes Petición Declaración de la Renta.
        /// </summary>
        [ValidateMaxValue(99, "El valor máximo es 99.")]
        public int MesPetDeclRenta
        {
            get { return this.mesPetDeclRenta; }
            set
            {
                if (this.mesPetDeclRenta != value)
                {
                    this.mesPetDeclRenta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "MesPetDeclRenta");
                }
            }
        }
        /// <summary>
        /// Meses de Preaviso de Fin de Contrato.
        /// </summary>
        [ValidateMaxValue(9, "El valor máximo es 9.")]
        public int MesesPreavisoFinContrato
        {
            get { return this.mesesPreavisoFinContrato; }
            set
            {
                if (this.mesesPreavisoFinContrato != value)
                {
                    this.mesesPreavisoFinContrato = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "MesesPreavisoFinContrato");
                }
            }
        }
        /// <summary>
        /// Meses de preaviso de Actualizaciones de renta.
        /// </summary>
        [ValidateMaxValue(9, "El valor máximo es 9.")]
        public int MesesPreavisoActRenta
        {
            get { return this.mesesPreavisoActRenta; }
            set
            {
                if (this.mesesPreavisoActRenta != value)
                {
                    this.mesesPreavisoActRenta = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "MesesPreavisoActRenta");
                }
            }
        }
        /// <summary>
        /// Cuenta de Cliente Alquiler.
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string CtaClienteAlquiler
        {
            get { return this.ctaClienteAlquiler; }
            set
            {
                if (this.ctaClienteAlquiler != value)
                {
                    this.ctaClienteAlquiler = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CtaClienteAlquiler");
                }
            }
        }
        /// <summary>
        /// Contador de Pedidos.
        /// </summary>
        [ValidateMaxValue(9999999999, "El valor máximo es 9999999999.")]
        public long ContadorPedidos
        {
            get { return this.contadorPedidos; }
            set
            {
                if (this.contadorPedidos != value)
                {
                    this.contadorPedidos = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContadorPedidos");
                }
            }
        }
        /// <summary>
        /// Cuenta de Cliente.
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string CuentaCliente
        {
            get { return this.cuentaCliente; }
            set
            {
                if (this.cuentaCliente != value)
                {
                    this.cuentaCliente = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaCliente");
                }
            }
        }
        /// <summary>
        /// Contabilización Escrituras.
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string ContabilizacionEscrituras
        {
            get { return this.contabilizacionEscrituras; }
            set
            {
                if (this.contabilizacionEscrituras != value)
                {
                    this.contabilizacionEscrituras = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContabilizacionEscrituras");
                }
            }
        }
        /// <summary>
        /// Logotipo en Informes.
        /// </summary>
        [ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string LogotipoEnInformesSN
        {
            get { return this.logotipoEnInformesSN; }
            set
            {
                if (this.logotipoEnInformesSN != value)
                {
                    this.logotipoEnInformesSN = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "LogotipoEnInformesSN");
                }
            }
        }
        /// <summary>
        /// Contador Venta de Inmovilizado.
        /// </summary>
        [ValidateMaxValue(10000000000000000, "El valor máximo es number(15.0).") ]
        public long ContVtaInmovilizado
        {
            get { return this.contVtaInmovilizado; }
            set
            {
                if (this.contVtaInmovilizado != value)
                {
                    this.contVtaInmovilizado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ContVtaInmovilizado");
                }
            }
        }
        /// <summary>
        /// Gastos de Personal.
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string GastosDePersonal
        {
            get { return this.gastosDePersonal; }
            set
            {
                if (this.gastosDePersonal != value)
                {
                    this.gastosDePersonal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "GastosDePersonal");
                }
            }
        }
        /// <summary>
        /// Código Articulo.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodigoArticulo
        {
            get { return this.codigoArticulo; }
            set
            {
                if (this.codigoArticulo != value)
                {
                    this.codigoArticulo = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoArticulo");
                }
            }
        }
        /// <summary>
        /// País de Empresa.
        /// </summary>
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "CompanyCountry", Order = 120)]
        public string PaisDeEmpresa
        {
            get { return this.paisDeEmpresa; }
            set
            {
                if (this.paisDeEmpresa != value)
                {
                    this.paisDeEmpresa = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PaisDeEmpresa");
                    // PaisToString reads paisDeEmpresa, so it is notified here. Pais_CodigoPais
                    // reads codigopais instead, which is a different field, and this setter does
                    // not notify it.
                    OnPropertyChanged("PaisToString");
                }
            }
        }
        /// <summary>
        /// Utiliza Precio Compra Compra Art./Prov..
        /// </summary>
        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string UltPrecioCompraArtProve
        {
            get { return this.ultPrecioCompraArtProve; }
            set
            {
                if (this.ultPrecioCompraArtProve != value)
                {
                    this.ultPrecioCompraArtProve = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "UltPrecioCompraArtProve");
                }
            }
        }
        /// <summary>
        /// Entorno contable GPse..
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string EmcGPse
        {
            get { return this.emcGPse; }
            set
            {
                if (this.emcGPse != value)
                {
                    this.emcGPse = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "EmcGPse");
                }
            }
        }
        /// <summary>
        /// Entorno dinámico GPse..
        /// </summary>
        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string EmdGPse
        {
            get { return this.emdGPse; }
            set
            {
                if (this.emdGPse != value)
                {
                    this.emdGPse = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "EmdGPse");
                }
            }
        }
        /// <summary>
        /// Entorno Contable GPsa..
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string EmcGPsa
        {
            get { return this.emcGPsa; }
            set
            {
                if (this.emcGPsa != value)
                {
                    this.emcGPsa = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "EmcGPsa");
                }
            }
        }
        /// <summary>
        /// Entorno Dinámico GPsa..
        /// </summary>
        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string EmdGPsa
        {
            get { return this.emdGPsa; }
            set
            {
                if (this.emdGPsa != value)
                {
                    this.emdGPsa = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "EmdGPsa");
                }
            }
        }
        /// <summary>
        /// Código Ciclo efect..
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CalEfect
        {
            get { return this.calEfect; }
            set
            {
                if (this.calEfect != value)
                {
                    this.calEfect = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CalEfect");
                }
            }
        }
        /// <summary>
        /// Código Vencimimiento Efect..
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CvEfect
        {
            get { return this.cvEfect; }
            set
            {
                if (this.cvEfect != value)
                {
                    this.cvEfect = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CvEfect");
                }
            }
        }
        /// <summary>
        /// Moneda Legal.
        /// </summary>
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "LegalCurrency", Order = 130)]
        public string MonedaLegal
        {
            get { return this.monedaLegal; }
            set
            {
                if (this.monedaLegal != value)
                {
                    this.monedaLegal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaLegal");
                    // MonedaToString reads monedaLegal, so bindings to it are told to refresh. A
                    // change to MonedaDesc raises no such notification.
                    OnPropertyChanged("MonedaToString");
                }
            }
        }

        private string _Titulo = String.Empty;
        public string Titulo
        {
            get
            {
                // Trim() is applied before the emptiness test, so a name made only of whitespace
                // also yields the placeholder. Trim throws NullReferenceException if Denominacion
                // is null, which only the parameterized constructor or a setter can cause.
                if (String.IsNullOrEmpty(this.Denominacion.Trim()))
                {
                    this._Titulo = "<Nombre>";
                }
                else
                {
                    // The text is rebuilt on every read. For example, Denominacion "Norte" and
                    // CodEmpresa "01" give "Norte [01]". The untrimmed name is used here, so
                    // surrounding spaces survive.
                    this._Titulo = this.Denominacion +
                            " [" + this.CodEmpresa + "]";
                }
                return this._Titulo;
            }
            set
            {
                // Whatever is assigned here is overwritten by the next get, so the setter has no
                // lasting effect on what Titulo returns.
                this._Titulo = value;
            }
        }

        private string _NombreCompuesto = String.Empty;
        public string NombreCompuesto
        {
            get
            {
                // There is no blank check here, unlike Titulo. An empty name with CodEmpresa "01"
                // gives " [01]" rather than a placeholder. A null name is concatenated as empty.
                this._NombreCompuesto =  this.Denominacion + " [" + this.CodEmpresa + "]";
                return this._NombreCompuesto;
            }
            set
            {
                this._NombreCompuesto = value;
            }
        }

        /// <summary>
        /// The container setters replace the whole container. They do not call
        /// ChangePersistenceState, so swapping a list leaves the company's own state unchanged.
        /// </summary>
        [DataMember(Name = "Locations", Order = 1000)]
        public BusinessContainer<Delegacion> Delegaciones
        {
            get { return this.delegaciones; }
            set { this.delegaciones = value; }
        }

        [DataMember(Name = "InvoiceSeries", Order = 1010)]
        public BusinessContainer<Serie> Series
        {
            get { return this.series; }
            set { this.series = value; }
        }

        /// <summary>
        /// Documents and transactionsApprovals share Order 1030. DataContractSerializer breaks
        /// equal orders by member name, and Images (1020) is written before both of them.
        /// </summary>
        [DataMember(Name = "Documents", Order = 1030)]        
        public BusinessContainer<ArchivoEmpresa> Archivos
        {
            get { return this.archivos; }
            set { this.archivos = value; }
        }

        [DataMember(Name = "Images", Order = 1020)]
        public BusinessContainer<ArchivoEmpresa> Imagenes
        {
            get { return this.imagenes; }
            set { this.imagenes = value; }
        }

        [DataMember(Name = "transactionsApprovals", Order = 1030)]
        public BusinessContainer<AprobacionTransaccion> AprobacionTransacciones
        {
            get { return this.aprobacionTransacciones; }
            set { this.aprobacionTransacciones = value; }
        }

        /// <summary>
        /// Every delegation and every series is validated without stopping at the first failure,
        /// because the flag is only lowered and never used to exit the loop. Only these two
        /// containers are consulted here.
        /// </summary>
        public override bool IsValid()
        {
            bool valid = true;
            if (this.Delegaciones != null)
            {
                foreach (Delegacion del in this.Delegaciones)
                {
                    if (!del.IsValid())
                    {
                        valid = false;
                    }
                }
            }
            if (this.Series != null)
            {
                foreach (Serie serie in this.Series)
                {
                    if (!serie.IsValid())
                    {
                        valid = false;
                    }
                }
            }
            // base.IsValid() sits on the left of &&, so it runs whatever the children returned.
            // For example, one failing series makes valid false, and the result is false even when
            // the base check passes.
            return base.IsValid() && valid;
        }

        public override bool Equals(object obj)
        {
            // Identity is the company code alone, compared with the case-sensitive ordinal string
            // Equals. A null obj or another type gives false. A null CodEmpresa on this instance
            // throws NullReferenceException when obj is an Empresa.
            return obj is Empresa && this.CodEmpresa.Equals(((Empresa)obj).CodEmpresa);
        }

        public override void Copy(BusinessObject objBO)
        {
            // The direct cast throws InvalidCastException when objBO is not an Empresa. A null
            // objBO passes the cast and fails on the first member access.
            Empresa objBOTyped = (Empresa)objBO;

            // Copying goes through the setters, so each value that differs marks this object
            // Modified, and a different code also sets IsKeyChanged. Values that already match
            // leave the state as it was.
            this.CodEmpresa = objBOTyped.CodEmpresa;
            this.ContadorGI = objBOTyped.ContadorGI;
            this.ContReservas = objBOTyped.ContReservas;
            this.Denominacion = objBOTyped.Denominacion;
            this.NroLineasCabecera = objBOTyped.NroLineasCabecera;
            this.DatosFiscalesFactura = objBOTyped.DatosFiscalesFactura;
            this.NroCopias = objBOTyped.NroCopias;
            this.Domicilio = objBOTyped.Domicilio;
            this.CodPostal = objBOTyped.CodPostal;
            this.Cif = objBOTyped.Cif;
            this.Telefono = objBOTyped.Telefono;
            this.Fax = objBOTyped.Fax;
            this.EMail = objBOTyped.EMail;
            this.SerialConfiguracionCta = objBOTyped.SerialConfiguracionCta;
            this.SerialConfiguracionCPagos = objBOTyped.SerialConfiguracionCPagos;
            this.Notario = objBOTyped.Notario;
            this.CodPostalNotario = objBOTyped.CodPostalNotario;
            this.FechaConstitucion = objBOTyped.FechaConstitucion;
            this.NroProtocolo = objBOTyped.NroProtocolo;
            this.RegistroMercantil = objBOTyped.RegistroMercantil;
            this.IvaNormal = objBOTyped.IvaNormal;
            this.IvaReducido = objBOTyped.IvaReducido;
            this.CambioEuro = objBOTyped.CambioEuro;
            this.PromocionVentas = objBOTyped.PromocionVentas;
            this.apoderadoPorDefecto = objBOTyped.apoderadoPorDefecto;
            this.EmpresaApoderado = objBOTyped.EmpresaApoderado;
            this.Rojo = objBOTyped.Rojo;
            this.Verde = objBOTyped.Verde;
            this.Azul = objBOTyped.Azul;
            this.ContAlbaranesVta = objBOTyped.ContAlbaranesVta;
            this.ContAlbaranDeCompra = objBOTyped.ContAlbaranDeCompra;
            this.MesPetDeclRenta = objBOTyped.MesPetDeclRenta;
            this.MesesPreavisoFinContrato = objBOTyped.MesesPreavisoFinContrato;
            this.MesesPreavisoActRenta = objBOTyped.MesesPreavisoActRenta;
            this.CtaClienteAlquiler = objBOTyped.CtaClienteAlquiler;
            this.ContadorPedidos = objBOTyped.ContadorPedidos;
            this.CuentaCliente = objBOTyped.CuentaCliente;
            this.ContabilizacionEscrituras = objBOTyped.ContabilizacionEscrituras;
            this.LogotipoEnInformesSN = objBOTyped.LogotipoEnInformesSN;
            this.ContVtaInmovilizado = objBOTyped.ContVtaInmovilizado;
            this.GastosDePersonal = objBOTyped.GastosDePersonal;
            this.CodigoArticulo = objBOTyped.CodigoArticulo;
            this.PaisDeEmpresa = objBOTyped.PaisDeEmpresa;
            this.UltPrecioCompraArtProve = objBOTyped.UltPrecioCompraArtProve;
            this.EmcGPse = objBOTyped.EmcGPse;
            this.EmdGPse = objBOTyped.EmdGPse;
            this.EmcGPsa = objBOTyped.EmcGPsa;
            this.EmdGPsa = objBOTyped.EmdGPsa;
            this.CalEfect = objBOTyped.CalEfect;
            this.CvEfect = objBOTyped.CvEfect;
            this.MonedaLegal = objBOTyped.MonedaLegal;
            // These three lookup values are copied as well, but their setters never touch the
            // persistence state, so they change nothing in hasChanged.
            this.MonedaDesc = objBOTyped.MonedaDesc;
            this.NomPaisEmpresa = objBOTyped.NomPaisEmpresa;
            this.NomPoblacionEmpresa = objBOTyped.NomPoblacionEmpresa;

            // Each child list is rebuilt as a new container holding new elements filled through
            // their own Copy, so the two Empresa objects share no child instances. The source
            // containers must be non-null, or foreach throws.
            this.Series = new BusinessContainer<Serie>();
            foreach (Serie serie in objBOTyped.Series)
            {
                Serie otroelem = new Serie();
                otroelem.Copy(serie);
                this.Series.Add(otroelem);

            }
            this.Delegaciones = new BusinessContainer<Delegacion>();
            foreach (Delegacion delega in objBOTyped.Delegaciones)
            {
                Delegacion otradelega = new Delegacion();
                otradelega.Copy(delega);
                this.Delegaciones.Add(otradelega);
            }
            this.Archivos = new BusinessContainer<ArchivoEmpresa>();
            foreach (ArchivoEmpresa arch in objBOTyped.Archivos)
            {
                ArchivoEmpresa otroArch = new ArchivoEmpresa();
                otroArch.Copy(arch);
                this.Archivos.Add(otroArch);
            }

            // Imagenes holds the same ArchivoEmpresa type as Archivos but is copied into its own
            // container, so every element stays in the list it came from.
            this.Imagenes = new BusinessContainer<ArchivoEmpresa>();
            foreach (ArchivoEmpresa arch in objBOTyped.Imagenes)
            {
                ArchivoEmpresa otroArch = new ArchivoEmpresa();
                otroArch.Copy(arch);
                this.Imagenes.Add(otroArch);
            }
        }
        
        /// <summary>
        /// País de las Empresa y código del País de la Puesto.
        /// </summary>
        [DataMember(Name = "readonly_CountryAndCountryCode", Order = 140)]
        public string Pais_CodigoPais
        {
            get 
               { 
                   string auxcodigopais=""; 
                   // A null or empty code is turned into "" so that the concatenation below never
                   // prints the word null. Any other value is used unchanged, since ToString on a
                   // string returns the same text.
                   if (this.codigopais == "" || this.codigopais == null) 
                                    auxcodigopais = ""; 
                   else 
                       auxcodigopais = this.codigopais.ToString(); 
                   string auxnomPaisEmpresa=""; 
                   if (this.nomPaisEmpresa == "" || this.nomPaisEmpresa == null )

                       auxnomPaisEmpresa = ""; 
                   else 
                       auxnomPaisEmpresa = this.nomPaisEmpresa.ToString();

                   // For example, name "Francia" and code "FR" give "Francia [FR]". With both
                   // blank the result is " []", never an empty string, unlike PaisToString, which
                   // returns "" when its code is blank.
                   _pais_codigopais = auxnomPaisEmpresa+ " [" + auxcodigopais + "]";
                 return _pais_codigopais; 
               }
            set { _pais_codigopais = value; }
        }

        /// <summary>
        /// Provincia de la empresa y Código Provincia de la empresa.
        /// </summary>
        [DataMember(Name = "readonly_StateAndStateCode", Order = 150)]
        public string Provincia_CodigoProvincia
        {
            get
            {
                string auxcodigoprovincia = "";
                if (this.codigoprovincia == "" || this.codigoprovincia == null)
                    auxcodigoprovincia = "";
                else
                    auxcodigoprovincia = this.codigoprovincia.ToString();
                string auxnomProvinciaEmpresa = "";
                if (this.nomProvinciaEmpresa == "" || this.nomProvinciaEmpresa == null)

                    auxnomProvinciaEmpresa = "";
                else
                    auxnomProvinciaEmpresa = this.nomProvinciaEmpresa.ToString();

                // The same composition as the country one. Province name "Norte" with code "08"
                // gives "Norte [08]", and two blanks give " []".
                _provincia_codigoprovincia = auxnomProvinciaEmpresa + " [" + auxcodigoprovincia + "]";
                return _provincia_codigoprovincia;
            }
            set { _provincia_codigoprovincia = value; }
        }

        /// <summary>
        /// Código Postal de empresa.
        /// </summary>
        [DataMember(Name="PostalCode", Order = 160)]
        public string CodigoPostal
        {
            get { return this.codigoPostal; }
            set
            {
                // No ChangePersistenceState here, so loading or editing this lookup text never
                // makes hasChanged report the company as modified.
                if (this.codigoPostal != value)
                {
                    this.codigoPostal = value;
                }
            }
        }

        /// <summary>
        /// Población de empresa.
        /// </summary>
        [DataMember(Name = "City", Order = 170)]
        public string NomPoblacionEmpresa
        {
            get { return this.nomPoblacionEmpresa; }
            set
            {
                // This lookup value likewise only stores the text and marks nothing. Copy copies
                // it, but Pais_CodigoPais and Provincia_CodigoProvincia do not read it.
                if (this.nomPoblacionEmpresa != value)
                {
                    this.nomPoblacionEmpresa = value;
                }
            }
        }

        /// <summary>
        /// Código  Provincia de empresa.
        /// </summary>
        [DataMember(Name = "ProvinceCode", Order = 180)]
        public string CodigoProvincia
        {
            get { return this.codigoprovincia; }
            set
            {
                if (this.codigoprovincia != value)
                {
                    this.codigoprovincia = value;
                }
            }
        }

        /// <summary>
        /// Nombre Provincia empresa.
        /// </summary>
        [DataMember(Name = "ProvinceDescripcion", Order = 190)]
        public string NomProvinciaEmpresa
        {
            get { return this.nomProvinciaEmpresa; }
            set
            {
                if (this.nomProvinciaEmpresa != value)
                {
                    this.nomProvinciaEmpresa = value;
                }
            }
        }

        /// <summary>
        /// Código País de empresa.
        /// </summary>
        [DataMember(Name = "CountryCode", Order = 200)]
        public string CodigoPais
        {
            get { return this.codigopais; }
            set
            {
                // This is the code that Pais_CodigoPais shows in brackets. It is separate from
                // PaisDeEmpresa, which is persisted and used by PaisToString.
                if (this.codigopais != value)
                {
                    this.codigopais = value;
                }
            }
        }


        /// <summary>
        /// País de empresa.
        /// </summary>
        [DataMember(Name = "CountryName", Order = 210)]
        public string NomPaisEmpresa
        {
            get { return this.nomPaisEmpresa; }
            set
            {

                // The value is assigned without a comparison and raises no notification for
                // PaisToString, although that getter reads this field.
                this.nomPaisEmpresa = value;

            }
        }

        /// <summary>
        /// Descripción de la moneda
        /// </summary>
        [DataMember(Name = "CurrencyDescription", Order = 220)]
        public string MonedaDesc
        {
            get { return this.monedaDesc; }
            set
            {
                // The value is stored unconditionally and MonedaToString, which reads it, is not
                // notified. Only the MonedaLegal setter raises that notification.
                this.monedaDesc = value; 
            }
        }

        /// <summary>
        /// Imagen por defecto .
        /// </summary>
        [DataMember(Name = "DefaultImage", Order = 230)]
        public byte[] ImagenPorDefecto
        {
            get { return this.imagenPorDefecto; }
            set
            {
                // != on byte[] compares references. Assigning a new array with identical bytes
                // still marks the object Modified, while editing the bytes of the current array in
                // place is not detected.
                if (this.imagenPorDefecto != value)
                {
                    this.imagenPorDefecto = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto");
                }
            }
        }

        /// <summary>
        /// Texto a visualizar para el país.
        /// </summary>
        public string PaisToString
        {
            get
            {
                string valor = string.Empty;
                // Blank means null, empty or made only of spaces. Only ' ' is removed before the
                // test, so a tab counts as content. For example, name "Francia" with code "FR"
                // gives "Francia [FR]". A blank name with "FR" gives "[FR]". A blank code gives ""
                // even when the name is set.
                if (!string.IsNullOrEmpty(this.nomPaisEmpresa) && !this.nomPaisEmpresa.Replace(" ",string.Empty).Equals(string.Empty) && !string.IsNullOrEmpty(this.paisDeEmpresa) && !this.paisDeEmpresa.Replace(" ",string.Empty).Equals(string.Empty))
                    valor = this.nomPaisEmpresa + " [" + this.paisDeEmpresa + "]";
                else if (!string.IsNullOrEmpty(this.paisDeEmpresa) && !this.paisDeEmpresa.Replace(" ", string.Empty).Equals(string.Empty))
                    valor = "[" + this.paisDeEmpresa + "]";
                return valor;
            }
        }


        /// <summary>
        /// Texto a visualizar para moneda.
        /// </summary>
        public string MonedaToString
        {
             get
                {
                    string valor = string.Empty;
                    // This uses the same rule as PaisToString, applied to the description and the
                    // currency code. For example, "Euro" with "EUR" gives "Euro [EUR]". A blank
                    // description gives "[EUR]", and a blank code gives "" whatever the
                    // description holds.
                    if (!string.IsNullOrEmpty(this.monedaDesc) && !this.monedaDesc.Replace(" ",string.Empty).Equals(string.Empty) && !string.IsNullOrEmpty(this.monedaLegal) && !this.monedaLegal.Replace(" ",string.Empty).Equals(string.Empty))
                        valor = this.monedaDesc + " [" + this.monedaLegal + "]";
                    else if (!string.IsNullOrEmpty(this.monedaLegal) && !this.monedaLegal.Replace(" ",string.Empty).Equals(string.Empty))
                        valor = "[" + this.monedaLegal + "]";
                    return valor;
                }
        }

        /// <summary>
        /// Código del color de la empresa.
        /// </summary>
        public Color ColorEmpresa
        {
            get
            {
                // Alpha is always 255, and each channel above 255 is clamped to 255. For example,
                // Rojo 300, Verde 128 and Azul 0 give (255, 255, 128, 0). Negative channels are
                // not clamped, so Convert.ToByte throws OverflowException for them.
                return Color.FromArgb(255, Convert.ToByte(this.Rojo < 256 ? this.Rojo : 255), Convert.ToByte(this.Verde < 256 ? this.Verde : 255), Convert.ToByte(this.Azul < 256 ? this.Azul : 255));
            }
        }

        /// <summary>
        /// Comprueba si la empresa tiene Delegación Principal.
        /// </summary>
        public bool existeDelegacionPrincipal()
        {
            // A delegation counts as main when its Tipo is exactly "D", compared case-sensitively.
            // The loop stops at the first match. A null or empty container gives false.
            // asignarDatosPorDefecto creates its delegation with Tipo "D", so it satisfies this
            // check.
            bool encontrado=false;
            if (this.Delegaciones != null)
            {
                foreach (Delegacion delegacionAux in this.delegaciones)
                {
                    if (delegacionAux.Tipo == "D")
                    {
                        encontrado = true; break;
                    }
                }
            }
            return encontrado;
        }

        /// <summary>
        /// Testea a unchanged todos los elementos, dependiendo de si han sido borrados o no.
        /// </summary>
        public void setAllUnchanged() 
        {

            // The company itself always becomes Unchanged, whatever state it was in, including
            // New.
            this.PersistenceState = PersistenceStateEnum.Unchanged;

            if (this.Delegaciones != null)
            {
                foreach (Delegacion del in this.Delegaciones)
                {
                    // Children marked for deletion become Deleted but stay in the container. Every
                    // other child, including New and Modified ones, becomes Unchanged. None of the
                    // assigned states is among those hasChanged looks for, so hasChanged reports
                    // false until the next edit.
                    if (del.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                        del.PersistenceState = PersistenceStateEnum.Unchanged;
                    else
                        del.PersistenceState = PersistenceStateEnum.Deleted;
                }
            }
            if (this.Series != null)
            {
                foreach (Serie se in this.Series)
                {
                    if (se.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                        se.PersistenceState = PersistenceStateEnum.Unchanged;
                    else
                        se.PersistenceState = PersistenceStateEnum.Deleted;
                }
            }
            if (this.Archivos != null)
            {
                foreach (ArchivoEmpresa arch in this.Archivos)
                {
                    if (arch.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                        arch.PersistenceState = PersistenceStateEnum.Unchanged;
                    else
                        arch.PersistenceState = PersistenceStateEnum.Deleted;
                }
            }
            if (this.Imagenes != null)
            {
                foreach (ArchivoEmpresa img in this.Imagenes)
                {
                    if (img.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                        img.PersistenceState = PersistenceStateEnum.Unchanged;
                    else
                        img.PersistenceState = PersistenceStateEnum.Deleted;
                }
            }
        }

        /// <summary>
        /// Devuelve el siguiente código en el caso de delegaciones.
        /// </summary>
        public int getNextDelegacCod()
        {
            // The result is one more than the highest existing Codigo and never below 1. For
            // example, codes 1, 4 and 2 give 5, and an empty or null container gives 1. Zero and
            // negative codes never raise next.
            int next = 1;

            if (this.Delegaciones != null)
            {
                foreach (Delegacion del in this.Delegaciones)
                {
                    if (del.Codigo >= next)
                        next = del.Codigo + 1;
                }
            }

            return next;
        }

        /// <summary>
        /// Asigna datos por defecto en el caso de añadir una delegación o serie.
        /// </summary>
        public void asignarDatosPorDefecto() 
        {

            // Each default is added only when its container exists and is empty, so calling this
            // again on a company that already has series or delegations changes nothing.
            if (this.Series != null)
            {
                if (this.Series.Count == 0)
                {
                    Serie serie = new Serie();
                    // The new series takes the current company code, so assign CodEmpresa before
                    // calling this method. A later code change does not reach the series.
                    serie.CodEmpresa = this.CodEmpresa;
                    serie.SerieLibre = "001";
                    serie.CantFacturas = 0;
                    serie.TipoSerie = "I";

                    this.Series.Add(serie);
                }
            }
            if (this.Delegaciones != null)
            {
                if (this.Delegaciones.Count == 0)
                {
                    Delegacion delegacion = new Delegacion();
                    delegacion.CodigoEmpresa = this.CodEmpresa;
                    // The container is empty at this point, so this always yields 1.
                    delegacion.Codigo = getNextDelegacCod();
                    // Only a trimmed name longer than 60 characters is cut, to its first 60. For
                    // example, a 75-character name keeps characters 0 to 59. A shorter name is
                    // copied untrimmed, so "  Norte  " stays as written, with its spaces.
                    if (this.Denominacion.Trim().Length > 60)
                        delegacion.Descripcion = this.Denominacion.Trim().Substring(0, 60);
                    else
                        delegacion.Descripcion = this.Denominacion;

                    // The delegation copies the numeric CodPostal and Domicilio as they are at
                    // this moment. Later edits to the company do not flow into it.
                    delegacion.CodigoPostal = this.CodPostal;
                    delegacion.Direccion = this.Domicilio;
                    delegacion.Tipo = "D";

                     this.Delegaciones.Add(delegacion);
                }
            }

        }

        /// <summary>
        /// Marca que esta empresa es la seleccionada por defecto.
        /// </summary>
        private bool porDefecto;
        /// <summary>
        /// This is a plain flag. It has no DataMember and makes no ChangePersistenceState call, so
        /// setting it is neither serialized nor reported by hasChanged.
        /// </summary>
        public bool Sel
        {
            get { return porDefecto; }
            set { porDefecto = value; }
        }

        /// <summary>
        /// Si la empresa o alguno de sus hijos tiene modificaciones.
        /// </summary>
        /// <returns>Retorna un valor true si tiene.</returns>
        public bool hasChanged()
        {
            bool valor = false;


            // The company counts as changed when its own state is Modified or New. Only if it is
            // not are the children checked, in the order delegations, series, documents, images.
            valor = this.PersistenceState == PersistenceStateEnum.Modified || this.PersistenceState == PersistenceStateEnum.New;

            if (!valor)
            {
                if (this.Delegaciones != null)
                {
                    foreach (Delegacion del in this.Delegaciones)
                    {

                        // A child counts when it is Modified, New or MarkedForDeletion. Deleted
                        // and Unchanged children do not count. Each loop stops at the first child
                        // that counts, and later containers are skipped once valor is true.
                        valor = (del.PersistenceState == PersistenceStateEnum.Modified || del.PersistenceState == PersistenceStateEnum.New || del.PersistenceState == PersistenceStateEnum.MarkedForDeletion);
                        if (valor)
                            break;
                    }
                }
            }

            if (!valor)
            {
                if (this.Series != null)
                {
                    foreach (Serie ser in this.Series)
                    {
                        valor = (ser.PersistenceState == PersistenceStateEnum.Modified || ser.PersistenceState == PersistenceStateEnum.New || ser.PersistenceState == PersistenceStateEnum.MarkedForDeletion);
                        if (valor)
                            break;
                    }
                }
            }

            if (!valor)
            {
                if (this.Archivos != null)
                {
                    foreach (ArchivoEmpresa arch in this.Archivos)
                    {
                        valor = (arch.PersistenceState == PersistenceStateEnum.Modified || arch.PersistenceState == PersistenceStateEnum.New || arch.PersistenceState == PersistenceStateEnum.MarkedForDeletion);
                        if (valor)
                            break;
                    }
                }
            }

            if (!valor)
            {
                if (this.Imagenes != null)
                {
                    foreach (ArchivoEmpresa arch in this.Imagenes)
                    {
                        valor = (arch.PersistenceState == PersistenceStateEnum.Modified || arch.PersistenceState == PersistenceStateEnum.New || arch.PersistenceState == PersistenceStateEnum.MarkedForDeletion);
                        if (valor)
                            break;
                    }
                }
            }
            return valor;
        }
    }
}
