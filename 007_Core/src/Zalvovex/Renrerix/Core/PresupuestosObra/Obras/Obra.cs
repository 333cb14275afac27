/*
 * Holds one project record as a serializable business object: a flat set of scalar fields, eight
 * child containers, and the date rules that decide whether the record may be stored. Each tracked
 * property setter first compares the new value with the stored one, and only when they differ does
 * it store the value and call the base ChangePersistenceState with PersistenceStateEnum.Modified
 * and a name. Reassigning an equal value therefore leaves the persistence state alone. The
 * constructors write fields directly and flag nothing. Copy goes through the setters, so the base
 * class sees every field that actually changed. IsValid cross-checks the dates, validates four of
 * the child containers, and combines the result with the base class check.
 */
using System;


using EvilAttributes;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    /// <summary>
    /// DataContract serialization is opt-in, so only members marked with DataMember are written,
    /// under the given Name and Order. Properties such as CostoBC3Pasado, JefeObra or Sel carry no
    /// DataMember and are skipped by DataContractSerializer. ChangePersistenceState, IsKeyChanged,
    /// AddExternalError and the overridable Copy and IsValid all come from BusinessObject.
    /// </summary>
    [DataContract(Namespace = "Core")]
    public class Obra : BusinessObject
    {
        #region Members

        /// <summary>
        /// These fields are protected, so a subclass can write them directly. Such a write skips
        /// ChangePersistenceState, and the base class will not see the change unless the subclass
        /// goes through the property instead.
        /// </summary>
        protected string codigo;
        protected string codigoBD;
        protected string empresa;
        protected string descripcion;
        protected string direccion;
        protected int codigoPostal;
        protected string telefono;
        protected string fax;
        protected string eMail;
        protected bool costoBC3Pasado;
        protected bool ventaBC3Pasado;
        protected int numeroLineas;
        protected DateTime fechaAlta;
        protected DateTime finPrevisto;
        protected DateTime finReal;
        protected int numeroNiveles;
        protected int lineasNumeroNiveles;
        protected string tipoParteTrabajo;
        protected int codigoClientes;
        protected int codigoDelegacion;
        protected string codigoFormaPago;
        protected string formaPagoRetencion;
        protected decimal porcentGtosGrales;
        protected decimal porcentGtosFinanc;
        protected string nivelCosto;
        protected bool capitulosCreados;
        protected string tipoIVA;
        protected string obrEnt;
        protected string numeroContrato;
        protected string jefeObra;
        protected string ayudante;
        protected string jefeProduccion;
        protected string administrativo;
        protected bool segurosSociales;
        protected bool certificadoSeguroSocial;
        protected bool certificadoHacienda;
        protected bool relMensualTrabajador;
        protected bool certHaberesONominas;
        protected int cierreMedicionAlDia;
        protected int entregaFacturasAntesDia;
        protected int ultimaLineaDocumentos;
        protected bool entradaMedicCertific;
        protected DateTime fechaAdjudicacion;
        protected DateTime finObra;
        protected DateTime fechaRechazo;
        protected DateTime fechaFinPrevista;
        protected string tecnico;
        protected string delegacionCliente;
        protected string modelosInformes;
        protected string relacionPtos;
        protected int obrUniNL;
        protected int obrUNL;
        protected string serieFacturaExceso;
        protected string serieFacturaReformado;
        protected string tipoCertificacion;
        protected string empresaFacturaReformado;
        protected string numeracionFacturas;
        protected string sitioweb;
        protected string comentario;
        protected string googleId;
        /// <summary>
        /// Holds raw image bytes. Its property compares array references, not contents.
        /// </summary>
        protected byte[] imagenPorDefecto;
        /// <summary>
        /// These five fields are private, unlike the ones above, so subclasses can change them only
        /// through the tracked properties.
        /// </summary>
        private string obrCodM;
        private string cuentaIngresos;
        private bool certificarPorAcumulacion;
        private int idTipo;
        private int idSubTipo;

        /// <summary>
        /// A plain in-memory selection flag. It has no persistence tracking and no DataMember, and
        /// Copy does not transfer it.
        /// </summary>
        private bool sel;

        

        /// <summary>
        /// Child collections. Both constructors create every container except usuarios, which stays
        /// null until the Usuarios setter assigns one. IsValid tolerates null in the four
        /// containers it walks.
        /// </summary>
        protected BusinessContainer<Presupuesto> presupuestos;
        protected BusinessContainer<DocumentoObra> documentos;
        protected BusinessContainer<ArchivoObra> archivos;
        protected BusinessContainer<ArchivoObra> imagenes;
        protected BusinessContainer<NivelObra> niveles;
        protected BusinessContainer<ContactoProyecto> contactos;
        protected BusinessContainer<ObraTagTipo> tagstipos;
        protected BusinessContainer<UsuarioProyecto> usuarios;
        #endregion

        #region Accessors

        #region Comportamiento de BD

        /// <summary>
        /// The primary code: required, at most 5 characters and not blank, and serialized first
        /// (Order 10) as readonly_Id. Equals and GetHashCode rely on this value alone.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [DataMember(Name = "readonly_Id", Order = 10)]
        public string Codigo
        {
            get { return codigo; } 
            set 
            {
                // String inequality in C# compares text, not references. Assigning an equal
                // string, for example "00012" again, changes nothing and leaves IsKeyChanged
                // untouched.
                if (codigo != value)
                {
                    // IsKeyChanged is raised before the state change is reported, so the flag is
                    // already true when the base class handles the change. Nothing in this class
                    // sets it back to false.
                    codigo = value; IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        /// <summary>
        /// Neither constructor assigns obrCodM. It starts as null, while most other string fields
        /// start as string.Empty in the parameterless constructor.
        /// </summary>
        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "ProjectCode", Order = 15)]
        public string ObrCodM
        {
            get { return obrCodM; }
            set { if (obrCodM != value) { obrCodM = value; ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCodM"); } }
        }

        /// <summary>
        /// Same guarded pattern as Codigo, but without touching IsKeyChanged. Only Codigo is
        /// treated as a key change.
        /// </summary>
        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember(Name = "DbPriceId", Order = 20)]
        public string CodigoBD
        {
            get { return codigoBD; } 
            set 
            {
                if (codigoBD != value)
                {
                    codigoBD = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoBD");
            }
        }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "CompanyId", Order = 30)]
        public string Empresa
        {
            get { return empresa; } 
            set 
            {
                if (empresa != value)
                {
                    empresa = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
            }
        }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [DataMember(Name = "CompanyOffice", Order = 35)]
        public int CodigoDelegacion
        {
            get { return codigoDelegacion; }
            set
            {
                if (codigoDelegacion != value)
                {
                    codigoDelegacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoDelegacion");
                }
            }
        }

        [ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
        [DataMember(Name = "Name", Order = 40)]
        public string Descripcion
        {
            get { return descripcion; } 
            set 
            {
                if (descripcion != value)
                {
                    descripcion = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
            }
        }
        }

        [ValidateMaxLength(80, "El largo no puede superar 80 caracteres.")]
        [DataMember(Name = "Address", Order = 50)]
        public string Direccion
        {
            get { return direccion; } 
            set 
            {
                if (direccion != value)
                {
                    direccion = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "PostcodeId", Order = 60)]
        public int CodigoPostal
        {
            get { return codigoPostal; } 
            set 
            {
                if (codigoPostal != value)
                {
                    codigoPostal = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoPostal");
            }
        }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember(Name = "PhoneNumber", Order = 70)]
        public string Telefono
        {
            get { return telefono; } 
            set 
            {
                if (telefono != value)
                {
                    telefono = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
                }
            }
        }

        [ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        [DataMember(Name = "Fax", Order = 80)]
        public string Fax
        {
            get { return fax; } 
            set 
            {
                if (fax != value)
                {
                    fax = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Fax");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Email", Order = 90)]
        public string EMail
        {
            get { return eMail; } 
            set 
            {
                if (eMail != value)
                {
                    eMail = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EMail");
                }
            }
        }

        /// <summary>
        /// Without a DataMember attribute this flag never appears in DataContract output, like
        /// every other property here that lacks one. It still takes part in change tracking and in
        /// Copy.
        /// </summary>
        public bool CostoBC3Pasado
        {
            get { return costoBC3Pasado; } 
            set 
            {
                if (costoBC3Pasado != value)
                {
                    costoBC3Pasado = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "CostoBC3Pasado");
            }
        }
        }

        public bool VentaBC3Pasado
        {
            get { return ventaBC3Pasado; } 
            set 
            {
                if (ventaBC3Pasado != value)
                {
                    ventaBC3Pasado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "VentaBC3Pasado");
                }
            }
        }

        [ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        public int NumeroLineas
        {
            get { return numeroLineas; } 
            set 
            {
                if (numeroLineas != value)
                {
                    numeroLineas = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroLineas");
            }
        }
        }

        /// <summary>
        /// Serialized as StartedDate. IsValid treats it as the start date: it must not fall before
        /// the adjudication or filing dates, and it forbids a rejection date.
        /// </summary>
        [DataMember(Name = "StartedDate", Order = 175)]
        public DateTime FechaAlta
        {
            get { return fechaAlta; } 
            set 
            {
                if (fechaAlta != value)
                {
                    fechaAlta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
                }
            }
        }

        /// <summary>
        /// Serialized as FilingDate. IsValid's messages refer to it as the presentation date, and
        /// it compares adjudication, rejection, start and end dates against it.
        /// </summary>
        [DataMember(Name = "FilingDate", Order = 176)]
        public DateTime FinPrevisto
        {
            get { return finPrevisto; } 
            set 
            {
                if (finPrevisto != value)
                {
                    finPrevisto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FinPrevisto");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        public int NumeroNiveles
        {
            get { return numeroNiveles; } 
            set 
            {
                if (numeroNiveles != value)
                {
                    numeroNiveles = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroNiveles");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        public int LineasNumeroNiveles
        {
            get { return lineasNumeroNiveles; } 
            set 
            {
                if (lineasNumeroNiveles != value)
                {
                    lineasNumeroNiveles = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "LineasNumeroNiveles");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        [DataMember(Name = "AllocationLevel", Order = 120)]
        public string TipoParteTrabajo
        {
            get { return tipoParteTrabajo; } 
            set 
            {
                if (tipoParteTrabajo != value)
                {
                    tipoParteTrabajo = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "TipoParteTrabajo");
            }
        }
        }

        [ValidateMaxLengthOrNull(5, int.MinValue, "El largo no puede superar 5 dígitos.")]
        [ValidateRequired("Campo obligatorio.")]
        [DataMember(Name = "ClientId", Order = 130)]
        public int CodigoClientes
        {
            get { return codigoClientes; } 
            set 
            {
                if (codigoClientes != value)
                {
                    codigoClientes = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoClientes");
            }
        }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [DataMember(Name = "ClientOffice", Order = 140)]
        public string DelegacionCliente
        {
            get { return delegacionCliente; } 
            set 
            {
                if (delegacionCliente != value)
                {
                    delegacionCliente = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "DelegacionCliente");
            }
        }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        [DataMember(Name = "PaymentMethodId", Order = 150)]
        public string CodigoFormaPago
        {
            get { return codigoFormaPago; } 
            set 
            {
                if (codigoFormaPago != value)
                {
                    codigoFormaPago = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoFormaPago");
            }
        }
        }

        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos.")]
        public decimal PorcentGtosGrales
        {
            get { return porcentGtosGrales; } 
            set 
            {
                if (porcentGtosGrales != value)
                {
                    porcentGtosGrales = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcentGtosGrales");
                }
            }
        }

        [ValidateMaxLength(6, "El largo no puede superar 6 dígitos.")]
        public decimal PorcentGtosFinanc
        {
            get { return porcentGtosFinanc; } 
            set 
            {
                if (porcentGtosFinanc != value)
                {
                    porcentGtosFinanc = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PorcentGtosFinanc");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string NivelCosto
        {
            get { return nivelCosto; } 
            set 
            {
                if (nivelCosto != value)
                {
                    nivelCosto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NivelCosto");
                }
            }
        }

        public bool CapitulosCreados
        {
            get { return capitulosCreados; } 
            set 
            {
                if (capitulosCreados != value)
                {
                    capitulosCreados = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CapitulosCreados"); 
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string TipoIVA
        {
            get { return tipoIVA; } 
            set 
            {
                if (tipoIVA != value)
                {
                    tipoIVA = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoIVA");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 2 caracteres.")]
        public string FormaPagoRetencion
        {
            get { return formaPagoRetencion; } 
            set 
            {
                if (formaPagoRetencion != value)
                {
                    formaPagoRetencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FormaPagoRetencion");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string ObrEnt
        {
            get { return obrEnt; } 
            set 
            {
                if (obrEnt != value)
                {
                    obrEnt = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObrEnt");
                }
            }
        }

        [ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
        [DataMember(Name = "ContractNumber", Order = 160)]
        public string NumeroContrato
        {
            get { return numeroContrato; } 
            set 
            {
                if (numeroContrato != value)
                {
                    numeroContrato = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroContrato");
                }
            }
        }

        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string JefeObra
        {
            get { return jefeObra; } 
            set 
            {
                if (jefeObra != value)
                {
                    jefeObra = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "JefeObra");
                }
            }
        }

        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string Ayudante
        {
            get { return ayudante; } 
            set 
            {
                if (ayudante != value)
                {
                    ayudante = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Ayudante");
                }
            }
        }

        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string JefeProduccion
        {
            get { return jefeProduccion; } 
            set 
            {
                if (jefeProduccion != value)
                {
                    jefeProduccion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "JefeProduccion");
                }
            }
        }

        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string Administrativo
        {
            get { return administrativo; } 
            set 
            {
                if (administrativo != value) 
                {
                    administrativo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Administrativo"); 
                }
            }
        }

        public bool SegurosSociales
        {
            get { return segurosSociales; } 
            set 
            {
                if (segurosSociales != value)
                {
                    segurosSociales = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SegurosSociales");
                }
            }
        }

        public bool CertificadoSeguroSocial
        {
            get { return certificadoSeguroSocial; } 
            set 
            {
                if (certificadoSeguroSocial != value)
                {
                    certificadoSeguroSocial = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CertificadoSeguroSocial");
                }
            }
        }

        public bool CertificadoHacienda
        {
            get { return certificadoHacienda; } 
            set 
            {
                if (certificadoHacienda != value)
                {
                    certificadoHacienda = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CertificadoHacienda");
                }
            }
        }

        public bool RelMensualTrabajador
        {
            get { return relMensualTrabajador; } 
            set 
            {
                if (relMensualTrabajador != value)
                {
                    relMensualTrabajador = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "RelMensualTrabajador");
                }
            }
        }

        public bool CertHaberesONominas
        {
            get { return certHaberesONominas; } 
            set 
            {
                if (certHaberesONominas != value)
                {
                    certHaberesONominas = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CertHaberesONominas");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        public int CierreMedicionAlDia
        {
            get { return cierreMedicionAlDia; } 
            set 
            {
                if (cierreMedicionAlDia != value)
                {
                    cierreMedicionAlDia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CierreMedicionAlDia");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        public int EntregaFacturasAntesDia
        {
            get { return entregaFacturasAntesDia; } 
            set 
            {
                if (entregaFacturasAntesDia != value)
                {
                    entregaFacturasAntesDia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EntregaFacturasAntesDia");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
        public int UltimaLineaDocumentos
        {
            get { return ultimaLineaDocumentos; } 
            set 
            {
                if (ultimaLineaDocumentos != value) 
                {
                    ultimaLineaDocumentos = value; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "UltimaLineaDocumentos"); 
                }
            }
        }

        /// <summary>
        /// Serialized under the name IsSequential. The parameterless constructor starts it as true.
        /// </summary>
        [DataMember(Name = "IsSequential", Order = 170)]
        public bool EntradaMedicCertific
        {
            get { return entradaMedicCertific; } 
            set 
            {
                if (entradaMedicCertific != value) 
                {
                    entradaMedicCertific = value; 
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EntradaMedicCertific"); 
                }
            }
        }

        /// <summary>
        /// Serialized as AwardedDate. A set value switches IsValid into its adjudicated branch,
        /// where any rejection date counts as an error.
        /// </summary>
        [DataMember(Name = "AwardedDate", Order = 180)]
        public DateTime FechaAdjudicacion
        {
            get { return fechaAdjudicacion; } 
            set 
            {
                if (fechaAdjudicacion != value)
                {
                    fechaAdjudicacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAdjudicacion");
                }
            }
        }

        /// <summary>
        /// Serialized as FinishedDate. When set, IsValid requires a start date and checks that this
        /// date does not fall before the start, adjudication or filing dates.
        /// </summary>
        [DataMember(Name = "FinishedDate", Order = 190)]
        public DateTime FinObra
        {
            get { return finObra; } 
            set 
            {
                if (finObra != value)
                {
                    finObra = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FinObra");
                }
            }
        }

        /// <summary>
        /// Serialized as FinishRealDate. IsValid does not check this date against any other.
        /// </summary>
        [DataMember(Name = "FinishRealDate", Order = 195)]
        public DateTime FinReal
        {
            get { return finReal; }
            set
            {
                if (finReal != value)
                {
                    finReal = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FinReal");
                }
            }
        }

        /// <summary>
        /// Serialized as RejectedDate. IsValid rejects it once an adjudication, start or finish
        /// date is present. Without an adjudication date, it must not fall before the filing date.
        /// </summary>
        [DataMember(Name = "RejectedDate", Order = 200)]
        public DateTime FechaRechazo
        {
            get { return fechaRechazo; } 
            set 
            {
                if (fechaRechazo != value)
                {
                    fechaRechazo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaRechazo");
                }
            }
        }

        /// <summary>
        /// The parameterized constructor takes no value for this date, so it keeps
        /// default(DateTime) there. Copy does transfer it, and IsValid does not check it.
        /// </summary>
        [DataMember(Name = "EstimatedEndDate", Order = 201)]
        public DateTime FechaFinPrevista
        {
            get { return fechaFinPrevista; }
            set
            {
                if (fechaFinPrevista != value)
                {
                    fechaFinPrevista = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFinPrevista");
                }
            }
        }

        [ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        public string Tecnico
        {
            get { return tecnico; } 
            set 
            {
                if (tecnico != value)
                {
                    tecnico = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Tecnico");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string ModelosInformes
        {
            get { return modelosInformes; } 
            set 
            {
                if (modelosInformes != value)
                {
                    modelosInformes = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ModelosInformes");
                }
            }
        }

        [ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string RelacionPtos
        {
            get { return relacionPtos; }
            set
            {
                if (relacionPtos != value)
                {
                    relacionPtos = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "RelacionPtos");
            }
        }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int ObrUniNL
        {
            get { return obrUniNL; } 
            set 
            {
                if (obrUniNL != value)
                {
                    obrUniNL = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "ObrUniNL");
            }
        }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        public int ObrUNL
        {
            get { return obrUNL; } 
            set 
            {
                if (obrUNL != value)
                {
                    obrUNL = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "ObrUNL");
            }
        }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SerieFacturaExceso
        {
            get { return serieFacturaExceso; } 
            set 
            {
                if (serieFacturaExceso != value)
                {
                    serieFacturaExceso = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SerieFacturaExceso");
                }
            }
        }

        [ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SerieFacturaReformado
        {
            get { return serieFacturaReformado; } 
            set 
            {
                if (serieFacturaReformado != value)
                {
                    serieFacturaReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SerieFacturaReformado");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string TipoCertificacion
        {
            get { return tipoCertificacion; } 
            set 
            {
                if (tipoCertificacion != value)
                {
                    tipoCertificacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoCertificacion");
                }
            }
        }

        [ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string EmpresaFacturaReformado
        {
            get { return empresaFacturaReformado; } 
            set 
            {
                if (empresaFacturaReformado != value)
                {
                    empresaFacturaReformado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "EmpresaFacturaReformado");
                }
            }
        }

        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string NumeracionFacturas
        {
            get { return numeracionFacturas; } 
            set 
            {
                if (numeracionFacturas != value)
                {
                    numeracionFacturas = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NumeracionFacturas");
                }
            }
        }

        [ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [DataMember(Name = "Website", Order = 91)]
        public string SitioWeb
        {
            get { return sitioweb; }
            set
            {
                if (sitioweb != value)
                {
                    sitioweb = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SitioWeb");
                }
            }
        }

        /// <summary>
        /// Order 42 places this member right after Name (40) and readonly_NameAndId (41) in
        /// serialized output, even though it is declared much later. DataContractSerializer orders
        /// by Order, not by declaration.
        /// </summary>
        [ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        [DataMember(Name = "Description", Order = 42)]
        public string Comentario
        {
            get { return comentario; }
            set
            {
                if (comentario != value)
                {
                    comentario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Comentario");
                }
            }
        }

        /// <summary>
        /// The value is serialized as readonly_GoogleId and is tracked like the other strings. It
        /// allows up to 4000 characters.
        /// </summary>
        [ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
        [DataMember(Name = "readonly_GoogleId", Order = 225)]
        public string GoogleId
        {
            get { return googleId; }
            set { if (googleId != value) { googleId = value; ChangePersistenceState(PersistenceStateEnum.Modified, "GoogleId"); } }
        }

        [ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [DataMember(Name = "IncomesAccount", Order = 228)]
        public string CuentaIngresos
        {
            get { return cuentaIngresos; }
            set { if (cuentaIngresos != value) { cuentaIngresos = value; ChangePersistenceState(PersistenceStateEnum.Modified, "CuentaIngresos"); } }
        }

        [DataMember(Name = "CertifyByAccumulation", Order = 229)]
        public bool CertificarPorAcumulacion
        {
            get { return certificarPorAcumulacion; }
            set { if (certificarPorAcumulacion != value) { certificarPorAcumulacion = value; ChangePersistenceState(PersistenceStateEnum.Modified, "CertifyByAccumulation"); } }
        }

        /// <summary>
        /// IdTipo and IdSubTipo are tracked independently. Nothing here checks that a subtype
        /// belongs to the chosen type.
        /// </summary>
        [DataMember(Name = "ProjectTypeId", Order=231)]
        public int IdTipo
        {
            get { return idTipo; }
            set {
                if (idTipo != value) { idTipo = value; ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipo"); }
                    }
        }

        [DataMember(Name = "ProjectTypeSubId", Order=232)]
        public int IdSubTipo
        {
            get { return idSubTipo; }
            set
            {
                if (idSubTipo != value) { idSubTipo = value; ChangePersistenceState(PersistenceStateEnum.Modified, "IdSubTipo"); }
                    }
        }

        /// <summary>
        /// The != operator on byte[] compares references. A fresh array with identical bytes still
        /// counts as a change and flags the record Modified, while changing bytes inside the same
        /// array is not seen by this setter.
        /// </summary>
        [DataMember(Name = "readonly_DefaultImage", Order = 230)]
        public byte[] ImagenPorDefecto
        {
            get { return imagenPorDefecto; }
            set { if (imagenPorDefecto != value) { imagenPorDefecto = value; ChangePersistenceState(PersistenceStateEnum.Modified, "ImagenPorDefecto"); } }
        }

        #endregion

        #region Comportamiento de CSharp

        /// <summary>
        /// Changes to Sel never reach ChangePersistenceState, so toggling it does not flag the
        /// record as modified.
        /// </summary>
        public bool Sel
        {
            get { return sel; }
            set { sel = value; }
        }

        /// <summary>
        /// Backing store for NombreCompuesto. The getter overwrites it on every read, so its
        /// initial value only matters before the first read.
        /// </summary>
        private string _NombreCompuesto = string.Empty;
        [DataMember(Name = "readonly_NameAndId", Order = 41)]
        public string NombreCompuesto
        {
            get
            {
                // Built from Descripcion and Codigo on every read. With Descripcion "Torre" and
                // Codigo "00012" the result is "Torre [00012]". A null Descripcion concatenates as
                // empty and yields " [00012]".
                _NombreCompuesto = Descripcion + " [" + Codigo + "]";
                return _NombreCompuesto;
            }
            // DataContractSerializer needs a set accessor on a DataMember property to deserialize
            // it. Any value stored here is replaced on the next get, so setting this property
            // cannot change the displayed name.
            set
            {
                _NombreCompuesto = value;
            }
        }

        /// <summary>
        /// The container setters only swap the reference. Replacing a whole collection does not
        /// call ChangePersistenceState and leaves the persistence state unchanged.
        /// </summary>
        [DataMember(Name = "Estimates", Order = 250)]
        public BusinessContainer<Presupuesto> Presupuestos
        {
            get { return presupuestos; }
            set { presupuestos = value; }
        }

        [DataMember(Name = "Files", Order = 260)]
        public BusinessContainer<ArchivoObra> Archivos
        {
            get { return archivos; }
            set { archivos = value; }
        }

        [DataMember(Name = "Images", Order = 270)]
        public BusinessContainer<ArchivoObra> Imagenes
        {
            get { return imagenes; }
            set { imagenes = value; }
        }

        [DataMember(Name = "Documents", Order = 280)]
        public BusinessContainer<DocumentoObra> Documentos
        {
            get { return documentos; }
            set { documentos = value; }
        }

        [DataMember(Name = "Levels", Order = 290)]
        public BusinessContainer<NivelObra> Niveles
        {
            get { return niveles; }
            set { niveles = value; }
        }

        [DataMember(Name = "Contacts", Order = 300)]
        public BusinessContainer<ContactoProyecto> Contactos
        {
            get { return contactos; }
            set { contactos = value; }
        }

        /// <summary>
        /// This member shares Order 300 with Contactos. DataContractSerializer breaks such ties
        /// alphabetically by data member name, so "Contacts" is written before "ProjectTagsTypes".
        /// </summary>
        [DataMember(Name = "ProjectTagsTypes", Order = 300)]
        public BusinessContainer<ObraTagTipo> TagsTipos
        {
            get { return tagstipos; }
            set { tagstipos = value; }
        }

      
        /// <summary>
        /// Order 500 puts the user list last in serialized output. Neither constructor creates this
        /// container, so it is null until assigned or deserialized.
        /// </summary>
        [DataMember(Name = "Users", Order = 500)]
        public BusinessContainer<UsuarioProyecto> Usuarios
        {
            get { return usuarios; }
            set { usuarios = value; }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Fields are assigned directly rather than through the properties. Building a new object
        /// therefore raises no Modified state and sets no IsKeyChanged.
        /// </summary>
        public Obra()
        {
            codigo = string.Empty;
            codigoBD = string.Empty;
            empresa = string.Empty;
            descripcion = string.Empty;
            direccion = string.Empty;
            codigoPostal = 0;
            telefono = string.Empty;
            fax = string.Empty;
            eMail = string.Empty;
            // The defaults are not all false. CostoBC3Pasado, VentaBC3Pasado, CapitulosCreados,
            // the five social-security and tax certificate flags, and EntradaMedicCertific start
            // true, while Sel and CertificarPorAcumulacion start false.
            costoBC3Pasado = true;
            ventaBC3Pasado = true;
            numeroLineas = 0;
            // new DateTime() is DateTime.MinValue. Every date field begins at that value, and
            // IsValid decides whether a date counts as set through DateUtil.IsNulo.
            fechaAlta = new DateTime();
            finPrevisto = new DateTime();
            finReal = new DateTime();
            numeroNiveles = 0;
            lineasNumeroNiveles = 0;
            tipoParteTrabajo = string.Empty;
            codigoClientes = 0;
            codigoDelegacion = 0;
            codigoFormaPago = string.Empty;
            porcentGtosGrales = decimal.Zero;
            porcentGtosFinanc = decimal.Zero;
            nivelCosto = string.Empty;
            capitulosCreados = true;
            tipoIVA = string.Empty;
            obrEnt = string.Empty;
            numeroContrato = string.Empty;
            jefeObra = string.Empty;
            ayudante = string.Empty;
            jefeProduccion = string.Empty;
            administrativo = string.Empty;
            segurosSociales = true;
            certificadoSeguroSocial = true;
            certificadoHacienda = true;
            relMensualTrabajador = true;
            certHaberesONominas = true;
            cierreMedicionAlDia = 0;
            entregaFacturasAntesDia = 0;
            ultimaLineaDocumentos = 0;
            entradaMedicCertific = true;
            fechaAdjudicacion = new DateTime();
            finObra = new DateTime();
            fechaRechazo = new DateTime();
            fechaFinPrevista = new DateTime();
            tecnico = string.Empty;
            delegacionCliente = string.Empty;
            modelosInformes = string.Empty;
            relacionPtos = string.Empty;
            obrUniNL = 0;
            obrUNL = 0;
            serieFacturaExceso = string.Empty;
            serieFacturaReformado = string.Empty;
            tipoCertificacion = string.Empty;
            empresaFacturaReformado = string.Empty;
            numeracionFacturas = string.Empty;
            sel = false;
            // Seven containers are created empty here so that IsValid and callers can enumerate
            // them straight away. Usuarios is not among them.
            this.presupuestos = new BusinessContainer<Presupuesto>();
            this.documentos = new BusinessContainer<DocumentoObra>();
            this.archivos = new BusinessContainer<ArchivoObra>();
            this.imagenes = new BusinessContainer<ArchivoObra>();
            this.niveles = new BusinessContainer<NivelObra>();
            this.contactos = new BusinessContainer<ContactoProyecto>();
            this.tagstipos = new BusinessContainer<ObraTagTipo>();
            sitioweb = string.Empty;
            comentario = string.Empty;
            googleId = string.Empty;
            cuentaIngresos = string.Empty;
            certificarPorAcumulacion = false;
            idTipo = 0;
            idSubTipo = 0;
        }

        /// <summary>
        /// A positional constructor that stores each argument as given, nulls included, again
        /// without going through the tracked setters. obrCodM, fechaFinPrevista, sitioweb,
        /// comentario and imagenPorDefecto have no parameter and stay at their language defaults
        /// (null or default(DateTime)). A null codigo here makes GetHashCode and Equals throw
        /// later.
        /// </summary>
        public Obra(string codigo, string codigoBD, string empresa, string descripcion, string direccion, 
            int codigoPostal, string telefono, string fax, string eMail, bool costoBC3Pasado, 
            bool ventaBC3Pasado, int numeroLineas, DateTime fechaAlta, DateTime finPrevisto, DateTime finReal, 
            int numeroNiveles, int lineasNumeroNiveles, string tipoParteTrabajo, 
            int codigoClientes, int codigoDelegacion, string codigoFormaPago,
            decimal porcentGtosGrales, decimal porcentGtosFinanc,
            string nivelCosto, bool capitulosCreados, 
            string tipoIVA, string obrEnt,
            string numeroContrato, string jefeObra, string ayudante, string jefeProduccion, 
            string administrativo, bool segurosSociales, bool certificadoSeguroSocial, 
            bool certificadoHacienda, bool relMensualTrabajador, bool certHaberesONominas, 
            int cierreMedicionAlDia, int entregaFacturasAntesDia, int ultimaLineaDocumentos, 
            bool entradaMedicCertific,
            DateTime fechaAdjudicacion,
            DateTime finObra, DateTime fechaRechazo,
            string tecnico, 
            string delegacionCliente, string modelosInformes, string relacionPtos, 
            int obrUniNL, int obrUNL,
            string serieFacturaExceso, 
            string serieFacturaReformado, string tipoCertificacion, string empresaFacturaReformado, 
            string numeracionFacturas,
            string googleId, string cuentaIngresos, bool certificarPorAcumulacion, 
            int idTipo, int idSubTipo
            )
        {
            this.codigo = codigo;
            this.codigoBD = codigoBD;
            this.empresa = empresa;
            this.descripcion = descripcion;
            this.direccion = direccion;
            this.codigoPostal = codigoPostal;
            this.telefono = telefono;
            this.fax = fax;
            this.eMail = eMail;
            this.costoBC3Pasado = costoBC3Pasado;
            this.ventaBC3Pasado = ventaBC3Pasado;
            this.numeroLineas = numeroLineas;
            this.fechaAlta = fechaAlta;
            this.finPrevisto = finPrevisto;
            this.finReal = finReal;
            this.numeroNiveles = numeroNiveles;
            this.lineasNumeroNiveles = lineasNumeroNiveles;
            this.tipoParteTrabajo = tipoParteTrabajo;
            this.codigoClientes = codigoClientes;
            this.codigoDelegacion = codigoDelegacion;
            this.codigoFormaPago = codigoFormaPago;
            this.porcentGtosGrales = porcentGtosGrales;
            this.porcentGtosFinanc = porcentGtosFinanc;
            this.nivelCosto = nivelCosto;
            this.capitulosCreados = capitulosCreados;
            this.tipoIVA = tipoIVA;
            this.obrEnt = obrEnt;
            this.numeroContrato = numeroContrato;
            this.jefeObra = jefeObra;
            this.ayudante = ayudante;
            this.jefeProduccion = jefeProduccion;
            this.administrativo = administrativo;
            this.segurosSociales = segurosSociales;
            this.certificadoSeguroSocial = certificadoSeguroSocial;
            this.certificadoHacienda = certificadoHacienda;
            this.relMensualTrabajador = relMensualTrabajador;
            this.certHaberesONominas = certHaberesONominas;
            this.cierreMedicionAlDia = cierreMedicionAlDia;
            this.entregaFacturasAntesDia = entregaFacturasAntesDia;
            this.ultimaLineaDocumentos = ultimaLineaDocumentos;
            this.entradaMedicCertific = entradaMedicCertific;
            this.fechaAdjudicacion = fechaAdjudicacion;
            this.finObra = finObra;
            this.fechaRechazo = fechaRechazo;
            this.tecnico = tecnico;
            this.delegacionCliente = delegacionCliente;
            this.modelosInformes = modelosInformes;
            this.relacionPtos = relacionPtos;
            this.obrUniNL = obrUniNL;
            this.obrUNL = obrUNL;
            this.serieFacturaExceso = serieFacturaExceso;
            this.serieFacturaReformado = serieFacturaReformado;
            this.tipoCertificacion = tipoCertificacion;
            this.empresaFacturaReformado = empresaFacturaReformado;
            this.numeracionFacturas = numeracionFacturas;
            this.googleId = googleId;
            this.cuentaIngresos = cuentaIngresos;
            this.certificarPorAcumulacion = certificarPorAcumulacion;
            this.idTipo = idTipo;
            this.idSubTipo = idSubTipo;
            // Mixing the presupuestos field with property setters for the other containers has the
            // same effect, because the container setters only assign the reference.
            presupuestos = new BusinessContainer<Presupuesto>();
            Archivos = new BusinessContainer<ArchivoObra>();
            Imagenes = new BusinessContainer<ArchivoObra>();
            Documentos = new BusinessContainer<DocumentoObra>();
            Niveles = new BusinessContainer<NivelObra>();
            Contactos = new BusinessContainer<ContactoProyecto>();
            TagsTipos = new BusinessContainer<ObraTagTipo>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies another Obra into this one through the public setters. Each value that differs
        /// raises ChangePersistenceState for that property, so after the call the base class knows
        /// exactly which fields changed. Sel, ImagenPorDefecto and Usuarios are not transferred and
        /// keep this object's values. NombreCompuesto needs no copy because its getter derives it.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // A direct cast: an argument of another BusinessObject type throws
            // InvalidCastException, and a null argument passes the cast and then throws
            // NullReferenceException on the first property read.
            Obra objOfObj = (Obra)objBO;

            // Going through the Codigo setter means a different code also raises IsKeyChanged,
            // exactly as a caller assigning it by hand would.
            Codigo = objOfObj.Codigo;
            CodigoBD = objOfObj.CodigoBD;
            Empresa = objOfObj.Empresa;
            Descripcion = objOfObj.Descripcion;
            Direccion = objOfObj.Direccion;
            CodigoPostal = objOfObj.CodigoPostal;
            Telefono = objOfObj.Telefono;
            Fax = objOfObj.Fax;
            EMail = objOfObj.EMail;
            CostoBC3Pasado = objOfObj.CostoBC3Pasado;
            VentaBC3Pasado = objOfObj.VentaBC3Pasado;
            NumeroLineas = objOfObj.NumeroLineas;
            FechaAlta = objOfObj.FechaAlta;
            FinPrevisto = objOfObj.FinPrevisto;
            FinReal = objOfObj.FinReal;
            NumeroNiveles = objOfObj.NumeroNiveles;
            LineasNumeroNiveles = objOfObj.LineasNumeroNiveles;
            TipoParteTrabajo = objOfObj.TipoParteTrabajo;
            CodigoClientes = objOfObj.CodigoClientes;
            CodigoDelegacion = objOfObj.CodigoDelegacion;
            CodigoFormaPago = objOfObj.CodigoFormaPago;
            PorcentGtosGrales = objOfObj.PorcentGtosGrales;
            PorcentGtosFinanc = objOfObj.PorcentGtosFinanc;
            NivelCosto = objOfObj.NivelCosto;
            CapitulosCreados = objOfObj.CapitulosCreados;
            TipoIVA = objOfObj.TipoIVA;
            ObrEnt = objOfObj.ObrEnt;
            NumeroContrato = objOfObj.NumeroContrato;
            JefeObra = objOfObj.JefeObra;
            Ayudante = objOfObj.Ayudante;
            JefeProduccion = objOfObj.JefeProduccion;
            Administrativo = objOfObj.Administrativo;
            SegurosSociales = objOfObj.SegurosSociales;
            CertificadoSeguroSocial = objOfObj.CertificadoSeguroSocial;
            CertificadoHacienda = objOfObj.CertificadoHacienda;
            RelMensualTrabajador = objOfObj.RelMensualTrabajador;
            CertHaberesONominas = objOfObj.CertHaberesONominas;
            CierreMedicionAlDia = objOfObj.CierreMedicionAlDia;
            EntregaFacturasAntesDia = objOfObj.EntregaFacturasAntesDia;
            UltimaLineaDocumentos = objOfObj.UltimaLineaDocumentos;
            EntradaMedicCertific = objOfObj.EntradaMedicCertific;
            FechaAdjudicacion = objOfObj.FechaAdjudicacion;
            FinObra = objOfObj.FinObra;
            FechaRechazo = objOfObj.FechaRechazo;
            FechaFinPrevista = objOfObj.FechaFinPrevista;
            Tecnico = objOfObj.Tecnico;
            DelegacionCliente = objOfObj.DelegacionCliente;
            ModelosInformes = objOfObj.ModelosInformes;
            RelacionPtos = objOfObj.RelacionPtos;
            ObrUniNL = objOfObj.ObrUniNL;
            ObrUNL = objOfObj.ObrUNL;
            SerieFacturaExceso = objOfObj.SerieFacturaExceso ;
            SerieFacturaReformado = objOfObj.SerieFacturaReformado ;
            TipoCertificacion = objOfObj.TipoCertificacion ;
            EmpresaFacturaReformado = objOfObj.EmpresaFacturaReformado ;
            NumeracionFacturas = objOfObj.NumeracionFacturas;
            ObrCodM = objOfObj.ObrCodM;
            // The containers are assigned through their plain setters. Unlike the scalar fields
            // above, they report no persistence change, even when the source holds different
            // collections.
            Archivos = objOfObj.Archivos;
            Imagenes = objOfObj.Imagenes;
            Documentos = objOfObj.Documentos;
            Niveles = objOfObj.Niveles;
            this.Presupuestos = objOfObj.Presupuestos;
            Contactos = objOfObj.Contactos;
            SitioWeb = objOfObj.SitioWeb;
            Comentario = objOfObj.Comentario;
            GoogleId = objOfObj.GoogleId;
            CuentaIngresos = objOfObj.CuentaIngresos;
            CertificarPorAcumulacion = objOfObj.CertificarPorAcumulacion;
            IdTipo = objOfObj.IdTipo;
            IdSubTipo = objOfObj.IdSubTipo;
            TagsTipos = objOfObj.TagsTipos;
        }

        /// <summary>
        /// The hash depends only on the code, matching Equals. Changing Codigo while the object
        /// sits in a hash-based collection leaves it filed under the old hash, so take it out first
        /// and put it back after the change. A null codigo makes this call throw
        /// NullReferenceException.
        /// </summary>
        public override int GetHashCode()
        {
            return codigo.GetHashCode();
        }

        /// <summary>
        /// Two projects are equal when their codes match with string.Equals, which is ordinal and
        /// case-sensitive, so "A1" and "a1" differ. Null or non-Obra arguments return false through
        /// the is test. A null code on this instance throws, while a null code on the other side
        /// simply yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Obra && this.codigo.Equals(((Obra)obj).Codigo);
        }

        /// <summary>
        /// Collects every rule violation instead of stopping at the first. Each failing check calls
        /// AddExternalError with a key and message and clears valid, and the result also requires
        /// the base class check. The date rules follow a lifecycle: an adjudicated, started or
        /// finished project cannot carry a rejection date, and later stages must not fall before
        /// earlier ones.
        /// </summary>
        public override bool IsValid()
        {
            // The accumulator starts true and is only ever cleared. No later step restores it, so
            // one failing rule is enough to make the whole result false.
            bool valid = true;
            // Adjudicated branch: the adjudication date must not precede the filing date kept in
            // FinPrevisto, and no rejection date is allowed at all.
            if(!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaAdjudicacion))
            {
                // DateTime.Compare returns a negative number when the first date is earlier. If
                // the adjudication date is five days before the filing date, the result is
                // negative and the error is recorded. If both dates are the same day, the result
                // is zero and the check passes.
                if(System.DateTime.Compare(this.FechaAdjudicacion, this.FinPrevisto)< 0)
                {
                    this.AddExternalError("FechaAdjudicacion", "La fecha de adjudicación no puede ser menor a la fecha de presentación");
                    valid = false;
                }
                // This test is independent of the comparison above. A project with both an
                // adjudication date and a rejection date fails here even when every date is in
                // order.
                if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaRechazo))
                {
                        this.AddExternalError("FechaRechazo", "La obra fue adjudicada, no puede tener fecha de rechazo");
                        valid = false;
                }
            }
            else
            {
                // Not adjudicated: a rejection date is allowed, but it must not fall before the
                // filing date. The && short-circuits, so an unset rejection date is never
                // compared.
                if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaRechazo) && System.DateTime.Compare(this.FechaRechazo, this.FinPrevisto) < 0)
                {
                    this.AddExternalError("FechaRechazo", "La fecha de rechazo no puede ser menor a la fecha de presentación");
                    valid = false;
                }
            }
            // Start-date checks run only when FechaAlta is set. The errors in this block and the
            // next are filed under keys written with a space, such as "Fecha Adjudicacion" and
            // "Fecha Fin", so they are separate keys from "FechaAdjudicacion" used above.
            if(!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaAlta))
            {
                // The start must not be earlier than the adjudication. For example, a start three
                // days before the adjudication date gives a negative Compare result and records
                // the error.
                if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaAdjudicacion) && System.DateTime.Compare(this.FechaAlta, this.FechaAdjudicacion) < 0)
                {
                    this.AddExternalError("Fecha Adjudicacion", "La fecha de adjudicación no puede ser posterior a la fecha de comienzo");
                    valid = false;
                }
                // The same ordering rule applied to the filing date. Only a set FinPrevisto is
                // compared, so a project with no filing date skips this check.
                if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FinPrevisto) && System.DateTime.Compare(this.FechaAlta, this.FinPrevisto) < 0)
                {
                    this.AddExternalError("Fecha Adjudicacion", "La fecha de presentación no puede ser posterior a la fecha de comienzo");
                    valid = false;
                }
                // A started project cannot have been rejected. If the project is also adjudicated,
                // the same rejection date is reported a second time under the FechaRechazo key.
                if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaRechazo))
                {
                    this.AddExternalError("FechaRechazo", "La obra tiene fecha de comienzo, no puede tener fecha de rechazo");
                    valid = false;
                }
            }
            // Finish-date checks run only when FinObra is set. The finish must come after a
            // recorded start, and no earlier than the adjudication and filing dates.
            if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FinObra))
            {
                // The || short-circuits. When no start date is recorded, the error is added
                // without comparing, so every finished project must have a start date. Otherwise a
                // finish date that falls before the start date fails.
                if (Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaAlta) || System.DateTime.Compare(this.FinObra,this.FechaAlta)<0)
                {
                    this.AddExternalError("Fecha Fin", "La fecha de comienzo de obra es nula o es menor a la fecha de fin");
                    valid = false;
                }
                // Each comparison is guarded by its own null test, so a finished project with no
                // adjudication or filing date is checked only against its start.
                if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaAdjudicacion) && System.DateTime.Compare(this.FinObra, this.FechaAdjudicacion) < 0)
                {
                    this.AddExternalError("Fecha Adjudicacion", "La fecha de adjudicación no puede ser posterior a la fecha de fin");
                    valid = false;
                }
                if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FinPrevisto) && System.DateTime.Compare(this.FinObra, this.FinPrevisto) < 0)
                {
                    this.AddExternalError("Fecha Adjudicacion", "La fecha de presentación no puede ser posterior a la fecha de fin");
                    valid = false;
                }
                // A finished project cannot carry a rejection date. Combined with the earlier
                // checks, one rejection date can produce up to three FechaRechazo errors.
                if (!Zalvovex.Renrerix.Utils.DateUtil.IsNulo(this.FechaRechazo))
                {
                    this.AddExternalError("FechaRechazo", "La obra tiene fecha de finalización, no puede tener fecha de rechazo");
                    valid = false;
                }
            }
            // Only Presupuestos, Documentos, Archivos and Niveles are validated item by item.
            // Imagenes, Contactos, TagsTipos and Usuarios are not checked here. Each null
            // container is skipped, and an empty one adds nothing.
            if (this.Presupuestos != null)
            {
                foreach (Presupuesto r in this.Presupuestos)
                {
                    if (!r.IsValid())
                    {
                        // Each invalid child adds its own Error text under the container's key.
                        // Three failing estimates therefore add three separate "Presupuestos"
                        // entries.
                        this.AddExternalError("Presupuestos", r.Error);
                        valid = false;
                    }
                }
            }
            if (this.Documentos != null)
            {
                foreach (DocumentoObra d in this.Documentos)
                {
                    if (!d.IsValid())
                    {
                        this.AddExternalError("Documentos", d.Error);
                        valid = false;
                    }
                }
            }
            if (this.Archivos != null)
            {
                foreach (ArchivoObra a in this.Archivos)
                {
                    if (!a.IsValid())
                    {
                        this.AddExternalError("Archivos", a.Error);
                        valid = false;
                    }
                }
            }
            if (this.Niveles != null)
            {
                foreach (NivelObra n in this.Niveles)
                {
                    if (!n.IsValid())
                    {
                        this.AddExternalError("Niveles", n.Error);
                        valid = false;
                    }
                }
            }
            // base.IsValid() is the left operand, so it always runs, even after date or child
            // failures. The result is true only when the base check and every rule above pass.
            return base.IsValid() && valid;
        }

        #endregion
    }
}
