using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using EvilAttributes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    /// <summary>
    /// BCtl and Data para Obras.
    /// </summary>
    /// 
    [DataContract(Namespace = "Core", Name = "Project")]
    public class ObraBCtl : Obra
    {
        #region Algunas constantes

        // Que obras desea leer
        public const string ESTADO_TODAS = "1";
        
        #endregion

        #region Campos
        protected BusinessContainer<PresupuestoBCtl> presupuestosbctl;
        private ObservableCollection<KeyValuePair<string, string>> itemsPresupuestos;
        private bool bAccesoValido = true;

        private string presupCod;
        private decimal totalPresupCentroCosto;
        private decimal totalPresupCertificacion;
        protected string _descripcionobra_codigoobra;
        private Presupuesto _PresupuestoCosto;
        private Presupuesto _PresupuestoVenta;
        private KeyValuePair<string, string> controlCosto = new KeyValuePair<string, string>(string.Empty, string.Empty);
        private KeyValuePair<string, string> certificacion = new KeyValuePair<string, string>(string.Empty, string.Empty);
        private string monedaCertificacion = string.Empty;
        protected string _CodigoMonedaEmpresa = string.Empty;

        private string titulo = string.Empty;
        protected string _estado;
        protected string _AuxEstado;
        protected string _DescripcionMonedaEmpresa = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Deserialization Constructor.
        /// </summary>
        public ObraBCtl()
            : base()
        { }

        /// <summary>
        /// Overload Long Constructor
        /// Done to avoid the database edition from the Business layer.
        /// </summary>
        /// <param name="codigo"></param>
        /// <param name="codigoBD"></param>
        /// <param name="empresa"></param>
        /// <param name="descripcion"></param>
        /// <param name="codigoPostal"></param>
        /// <param name="telefono"></param>
        /// <param name="fax"></param>
        /// <param name="eMail"></param>
        /// <param name="costoBC3Pasado"></param>
        /// <param name="ventaBC3Pasado"></param>
        /// <param name="numeroLineas"></param>
        /// <param name="fechaAlta"></param>
        /// <param name="finPrevisto"></param>
        /// <param name="finReal"></param>
        /// <param name="numeroNiveles"></param>
        /// <param name="lineasNumeroNiveles"></param>
        /// <param name="tipoParteTrabajo"></param>
        /// <param name="codigoClientes"></param>
        /// <param name="codigoDelegacion"></param>
        /// <param name="codigoFormaPago"></param>
        /// <param name="porcentGtosGrales"></param>
        /// <param name="porcentGtosFinanc"></param>
        /// <param name="capitulosCreados"></param>
        /// <param name="tipoIVA"></param>
        /// <param name="obrEnt"></param>
        /// <param name="numeroContrato"></param>
        /// <param name="jefeObra"></param>
        /// <param name="ayudante"></param>
        /// <param name="jefeProduccion"></param>
        /// <param name="administrativo"></param>
        /// <param name="segurosSociales"></param>
        /// <param name="certificadoSeguroSocial"></param>
        /// <param name="certificadoHacienda"></param>
        /// <param name="relMensualTrabajador"></param>
        /// <param name="certHaberesONominas"></param>
        /// <param name="cierreMedicionAlDia"></param>
        /// <param name="entregaFacturasAntesDia"></param>
        /// <param name="ultimaLineaDocumentos"></param>
        /// <param name="entradaMedicCertific"></param>
        /// <param name="fechaAdjudicacion"></param>
        /// <param name="finObra"></param>
        /// <param name="fechaRechazo"></param>
        /// <param name="tecnico"></param>
        /// <param name="delegacionCliente"></param>
        /// <param name="modelosInformes"></param>
        /// <param name="relacionPtos"></param>
        /// <param name="obrUniNL"></param>
        /// <param name="obrUNL"></param>
        /// <param name="serieFacturaExceso"></param>
        /// <param name="serieFacturaReformado"></param>
        /// <param name="tipoCertificacion"></param>
        /// <param name="empresaFacturaReformado"></param>
        /// <param name="numeracionFacturas"></param>
        /// <param name="googleId"></param>
        /// <param name="cuentaIngresos"></param>
        public ObraBCtl(string codigo, string codigoBD, string empresa, string descripcion, string direccion, int codigoPostal, string telefono,
                                string fax, string eMail, bool costoBC3Pasado, bool ventaBC3Pasado, int numeroLineas, DateTime fechaAlta,
                                DateTime finPrevisto, DateTime finReal, int numeroNiveles, int lineasNumeroNiveles, string tipoParteTrabajo,
                                int codigoClientes, int codigoDelegacion, string codigoFormaPago, decimal porcentGtosGrales, decimal porcentGtosFinanc,
                                string nivelCosto, bool capitulosCreados, string tipoIVA, string obrEnt,
                                string numeroContrato, string jefeObra, string ayudante, string jefeProduccion, string administrativo,
                                bool segurosSociales, bool certificadoSeguroSocial, bool certificadoHacienda, bool relMensualTrabajador,
                                bool certHaberesONominas, int cierreMedicionAlDia, int entregaFacturasAntesDia, int ultimaLineaDocumentos,
                                bool entradaMedicCertific, DateTime fechaAdjudicacion, DateTime finObra, DateTime fechaRechazo, string tecnico,
                                string delegacionCliente, string modelosInformes, string relacionPtos, int obrUniNL, int obrUNL,
                                string serieFacturaExceso, string serieFacturaReformado, string tipoCertificacion, string empresaFacturaReformado,
                                string numeracionFacturas, string googleId, string cuentaIngresos, bool certificarPorAcumulacion, int idTipo, int idSubTipo)
            : base(codigo, codigoBD, empresa, descripcion, direccion, codigoPostal, telefono, fax, eMail, costoBC3Pasado, ventaBC3Pasado,
                numeroLineas, fechaAlta, finPrevisto, finReal, numeroNiveles, lineasNumeroNiveles, tipoParteTrabajo,
                codigoClientes, codigoDelegacion, codigoFormaPago, porcentGtosGrales, porcentGtosFinanc, nivelCosto, capitulosCreados,
                tipoIVA, obrEnt, numeroContrato, jefeObra, ayudante, jefeProduccion, administrativo,
                segurosSociales, certificadoSeguroSocial, certificadoHacienda, relMensualTrabajador,
                certHaberesONominas, cierreMedicionAlDia, entregaFacturasAntesDia, ultimaLineaDocumentos,
                entradaMedicCertific, fechaAdjudicacion, finObra, fechaRechazo, tecnico,
                delegacionCliente, modelosInformes, relacionPtos, obrUniNL, obrUNL,
                serieFacturaExceso, serieFacturaReformado, tipoCertificacion, empresaFacturaReformado,
                numeracionFacturas, googleId, cuentaIngresos, certificarPorAcumulacion, idTipo, idSubTipo)
        { }

        /// <summary>
        /// Establecemos si podemos acceder a ver los datos de una obra.
        /// </summary>
        public bool AccesoValido
        {
            get { return bAccesoValido; }
            set { bAccesoValido = value; }
        }
        #endregion

        #region ReadOnly Properties

        //---------------------------------------------------------
        // Readonly Properties
        //---------------------------------------------------------

        /// <summary>
        /// Obtiene la descripción y obrador.
        /// </summary>
        [DataMember(Order = 10, Name = "readonly_ProjectDescription")]
        public string DescripcionObra_CodigoObra
        {
            get
            {
                this._descripcionobra_codigoobra = this.Descripcion + " [" + this.ObrCodM + "]";
                return _descripcionobra_codigoobra;
            }
            set
            {
                this._descripcionobra_codigoobra = value;
            }
        }

        /// <summary>
        /// Obtiene la descripción y código de empresa.
        /// </summary>
        [DataMember(Order = 20, Name = "readonly_CompanyDescription")]
        public string DescripcionEmpresa_CodigoEmpresa
        { get; set; }

        /// <summary>
        /// Nombre interno de la Moneda de Empresa.
        /// </summary>
        [DataMember(Order = 30, Name = "CostCurrency")]
        public string CodigoMonedaEmpresa
        {
            get { return this._CodigoMonedaEmpresa; }
            set
            {
                if (_CodigoMonedaEmpresa != value)
                {
                    _CodigoMonedaEmpresa = value;
                    OnPropertyChanged("CodigoMonedaEmpresa");

                    // propagamos el cambio a los presupuestos.
                    foreach (Presupuesto p in this.Presupuestos)
                    {
                        if (p.ObrTPreCos)
                        {
                            p.EmMonCod = value;
                            p.ObrMonPC = value;
                            this.PresupuestoCosto = p;
                        }
                        else
                        {
                            if (p.ObrTPreCer)
                            {
                                this.PresupuestoVenta = p;
                                if (String.IsNullOrEmpty(p.ObrMonPC.Trim()))
                                {
                                    p.EmMonCod = value;
                                    p.ObrMonPC = value;
                                }
                            }
                            else
                            {
                                if (String.IsNullOrEmpty(p.ObrMonPC.Trim()))
                                {
                                    p.EmMonCod = value;
                                    p.ObrMonPC = value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nombre externo de la Moneda de Empresa.
        /// </summary>
        [DataMember(Order = 40, Name = "readonly_CostCurrencyDescription")]
        public string DescripcionMoneda_CodigoMoneda
        { get; set; }

        /// <summary>
        /// Nombre externo de la Moneda de Empresa.
        /// </summary>
        [DataMember(Order = 50, Name = "readonly_CostCurrencyDescription2")]
        public string DescripcionMonedaEmpresa
        {
            get { return this._DescripcionMonedaEmpresa; }
            set
            {
                if (_DescripcionMonedaEmpresa != value)
                {
                    _DescripcionMonedaEmpresa = value;
                    OnPropertyChanged("DescripcionMonedaEmpresa");
                }
            }
        }

        /// <summary>
        /// Descripción y código del cliente.
        /// </summary>
        [DataMember(Order = 60, Name = "readonly_ClientDescription")]
        public string NombreCliente_CodigoCliente
        { get; set; }

        /// <summary>
        /// Obtiene la descripción y código del país de la obra.
        /// </summary>
        [DataMember(Order = 70, Name = "readonly_CountryDescription")]
        public string Pais_CodigoPais
        { get; set; }

        /// <summary>
        /// Obtiene la descripción del presupuesto de costo.
        /// </summary>
        [DataMember(Order = 80, Name = "readonly_EstimateCostDescription")]
        public string PresupuestoACosto
        { get; set; }

        /// <summary>
        /// Obtiene la descripción del presupuesto de venta.
        /// </summary>
        [DataMember(Order = 90, Name = "readonly_EstimateSaleDescription")]
        public string PresupuestoAVenta
        { get; set; }

        #endregion

        #region Public Properties

        /// <summary>
        /// Presupuesto de costos asociado (si existe).
        /// </summary>
        [DataMember(Order = 100, Name = "EstimateCost")]
        public Presupuesto PresupuestoCosto
        {
            get { return this._PresupuestoCosto; }
            set
            {
                // propagamos de vuelta los cambios de la seleccion en la entidad donde es definitiva.
                this._PresupuestoCosto = value;
                if (value != null)
                {
                    // recorremos los presupuestos y marcamos solo el correspondiente.
                    foreach (Presupuesto p in this.Presupuestos)
                    {
                        p.ObrTPreCos = false;
                        if (p.TPreCod == value.TPreCod)
                        {
                            p.ObrTPreCos = true;
                            p.ObrMonPC = this.CodigoMonedaEmpresa;
                        }
                    }
                    this._PresupuestoCosto.ObrMonPC = this.CodigoMonedaEmpresa;
                }
            }
        }

        /// <summary>
        /// Presupuesto de ventas asociado (si existe).
        /// </summary>
        [DataMember(Order = 110, Name = "EstimateSale")]
        public Presupuesto PresupuestoVenta
        {
            get { return _PresupuestoVenta; }
            set
            {
                // propagamos de vuelta los cambios de la seleccion en la entidad donde es definitiva.
                _PresupuestoVenta = value;
                if (value != null)
                {

                    // recorremos los presupuestos y marcamos solo el correspondiente.
                    foreach (Presupuesto p in this.Presupuestos)
                    {
                        p.ObrTPreCer = false;
                        if (p.TPreCod == value.TPreCod)
                        {
                            p.ObrTPreCer = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Obtiene el estado de la obra.
        /// </summary>
        [DataMember(Order = 5, Name = "readonly_Status")]
        public string Estado
        {
            get
            {
                if (DateUtil.IsNulo(this.FinPrevisto) &&
                    DateUtil.IsNulo(this.FechaAdjudicacion) &&
                    DateUtil.IsNulo(this.FechaRechazo) &&
                    DateUtil.IsNulo(this.FechaAlta) &&
                    DateUtil.IsNulo(this.FinObra) &&
                    DateUtil.IsNulo(this.FinReal))
                {
                    _estado = "En estudio";
                }
                else
                    if (!DateUtil.IsNulo(this.FinPrevisto) &&
                    DateUtil.IsNulo(this.FechaAdjudicacion) &&
                    DateUtil.IsNulo(this.FechaRechazo) &&
                    DateUtil.IsNulo(this.FechaAlta) &&
                    DateUtil.IsNulo(this.FinObra) &&
                    DateUtil.IsNulo(this.FinReal))
                {
                    _estado = "Pendiente de Adjudicación";
                }
                else
                    if (!DateUtil.IsNulo(this.FechaAdjudicacion) &&
                    DateUtil.IsNulo(this.FechaRechazo) &&
                    DateUtil.IsNulo(this.FechaAlta) &&
                    DateUtil.IsNulo(this.FinObra) &&
                    DateUtil.IsNulo(this.FinReal))
                {
                    _estado = "Adjudicado pendiente de inicio";
                }
                else
                        if (DateUtil.IsNulo(this.FechaRechazo) &&
                        !DateUtil.IsNulo(this.FechaAlta) &&
                        DateUtil.IsNulo(this.FinObra) &&
                        DateUtil.IsNulo(this.FinReal))
                {
                    _estado = "En Ejecución";
                }
                else
                            if (DateUtil.IsNulo(this.FechaRechazo) &&
                            !DateUtil.IsNulo(this.FechaAlta) &&
                            !DateUtil.IsNulo(this.FinObra) &&
                            DateUtil.IsNulo(this.FinReal))
                {
                    _estado = "Finalizado";
                }
                else
                                if (DateUtil.IsNulo(this.FechaRechazo) &&
                                !DateUtil.IsNulo(this.FechaAlta) &&
                                !DateUtil.IsNulo(this.FinObra) &&
                                !DateUtil.IsNulo(this.FinReal))
                {
                    _estado = "Finalizado y facturado totalmente";
                }
                else
                                    if (!DateUtil.IsNulo(this.FechaRechazo) &&
                                    DateUtil.IsNulo(this.FechaAlta) &&
                                    DateUtil.IsNulo(this.FinObra) &&
                                    DateUtil.IsNulo(this.FinReal))
                {
                    _estado = "No Adjudicados";
                }

                return _estado;
            }
            set
            {
                _estado = value;
            }
        }

        /// <summary>
        /// Propiedad auxiliar para el grid.
        /// Sólo se utiliza para ordenar, filtrar u ocultar obras.
        /// </summary>
        public string AuxEstado
        {
            get { return _AuxEstado; }
            set { _AuxEstado = value; }
        }

        /// <summary>
        /// Obtiene o setea el Código Postal Alfanumérico.
        /// </summary>
        [DataMember(Order = 130, Name = "readonly_PostCodeName")]
        public string CodigoPostalAlfanumerico
        { get; set; }

        /// <summary>
        /// Obtiene o setea El Código del Municipio de la Obra.
        /// </summary>
        [DataMember(Order = 140, Name = "readonly_CityCode")]
        public string CodigoPoblacion
        { get; set; }

        /// <summary>
        /// Obtiene o setea El Código de la Provincia de la Obra.
        /// </summary>
        [DataMember(Order = 150, Name = "readonly_StateCode")]
        public string Provincia_CodigoProvincia
        { get; set; }

        /// <summary>
        /// Descripción de la empresa asociada a la Obra
        /// </summary>
        public string EmpresaDesc
        { get; set; }

        /// <summary>
        /// Descripción del cliente asociada a la Obra
        /// </summary>
        public string ClienteDesc
        { get; set; }

        /// <summary>
        /// Descripción del maestro asociado a la Obra
        /// </summary>
        public string MaestroDesc
        { get; set; }

        /// <summary>
        /// Nombre del Usuario que debe figurar en los informes.
        /// </summary>
        [DataMember(Order = 310, Name = "CurrentUser")]
        public string Usuario
        { get; set; }

        /// <summary>
        /// El código de cliente como string.
        /// </summary>
        public string CodigoClientesStr
        {
            get
            {
                string codigoClientesStr = string.Empty;
                if (this.CodigoClientes != 0)
                {
                    codigoClientesStr = this.CodigoClientes.ToString();
                }
                return codigoClientesStr;
            }

            set
            {
                int convIntTemp = 0;
                Int32.TryParse(value, out convIntTemp);
                CodigoClientes = convIntTemp;
            }
        }

        /// <summary>
        /// Indica si el usuario puede editar el campo de Empresa
        /// </summary>
        [DataMember(Order = 170, Name = "readonly_CanEditCompany")]
        public bool CanEditEmpresa
        { get; set; }

        /// <summary>
        /// Indica si el usuario puede editar el campo de Control de Costos
        /// </summary>
        [DataMember(Order = 180, Name = "readonly_CanEditCostManagement")]
        public bool CanEditControlCosto
        { get; set; }

        /// <summary>
        /// Indica si el usuario puede editar el campo de Certificación
        /// </summary>
        [DataMember(Order = 190, Name = "readonly_CanEditCertification")]
        public bool CanEditCertificacion
        { get; set; }

        /// <summary>
        /// Clave del valor de la lista de nombres Control de Costos.
        /// </summary>
        [DataMember(Order = 200, Name = "CostManagementId")]
        public string ControlCostoKey
        { get; set; }

        /// <summary>
        /// Control de Costos
        /// </summary>
        public KeyValuePair<string, string> ControlCosto
        {
            get { return controlCosto; }
            set
            {
                if (controlCosto.Key != value.Key)
                {
                    controlCosto = value;
                    ControlCostoKey = value.Key;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ControlCosto");
                }
            }
        }

        /// <summary>
        /// Clave del valor de la lista de nombres Certificación.
        /// </summary>
        [DataMember(Order = 210, Name = "CertificationId")]
        public string CertificacionKey
        { get; set; }

        /// <summary>
        /// Certificación
        /// </summary>
        public KeyValuePair<string, string> Certificacion
        {
            get { return certificacion; }
            set
            {
                if (certificacion.Key != value.Key)
                {
                    certificacion = value;
                    CertificacionKey = value.Key;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Certificacion");
                }
            }
        }

        /// <summary>
        /// Moneda de Certificación
        /// </summary>
        [DataMember(Order = 220, Name = "CertificationCurrency")]
        public string MonedaCertificacion
        {
            get { return monedaCertificacion; }
            set
            {
                if (monedaCertificacion != value)
                {
                    this.monedaCertificacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "MonedaCertificacion");
                }
            }
        }

        /// <summary>
        /// Moneda de Certificación
        /// </summary>
        [DataMember(Order = 225, Name = "CertificationCurrency_Descr")]
        public string MonedaCertificacionDescr
        { get; set; }

        /// <summary>
        /// Importe Total de Margen
        /// </summary>
        [DataMember(Order = 230, Name = "TotalMarginAmount")]
        public decimal TotalMargenImporte
        { get; set; }

        /// <summary>
        /// % Total de Margen sobre el Presupuesto de Costos
        /// </summary>
        [DataMember(Order = 235, Name = "TotalMarginPercentageOverCost")]
        public decimal TotalMargenPorcentajeSobreCoste
        { get; set; }
        /// <summary>
        /// Lista de presupuestos asociados
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsPresupuestos
        {
            get { return this.itemsPresupuestos; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Crea la lista de Presupuestos asociados a la obra y determina el Control de Costos y la Certificación por defecto
        /// </summary>
        public void createItemsPresupuestos()
        {
            this.itemsPresupuestos = new ObservableCollection<KeyValuePair<string, string>>();
            this.itemsPresupuestos.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));

            MonedaCertificacion = CodigoMonedaEmpresa;

            if (PresupuestosBCtl == null)
            {
                Certificacion = new KeyValuePair<string, string>(string.Empty, string.Empty);
                ControlCosto = new KeyValuePair<string, string>(string.Empty, string.Empty);
            }
            else
            {
                foreach (PresupuestoBCtl p in PresupuestosBCtl)
                {
                    this.itemsPresupuestos.Add(new KeyValuePair<string, string>(p.TPreCod, p.TPreDes + " [" + p.TPreCod + "]"));
                    if (p.ObrTPreCos)
                        ControlCosto = new KeyValuePair<string, string>(p.TPreCod, p.TPreDes + " [" + p.TPreCod + "]");
                    if (p.ObrTPreCer)
                        Certificacion = new KeyValuePair<string, string>(p.TPreCod, p.TPreDes + " [" + p.TPreCod + "]");
                }
            }

            setUnchanged();
        }

        /// <summary>
        /// Crea la lista de Presupuestos asociados a la obra y determina el Control de Costos y la Certificación por defecto para la operación de Nuevo
        /// </summary>
        public void createItemsPresupuestosNew()
        {
            this.createItemsPresupuestos();
            this.setNew();
        }

        /// <summary>
        /// Obtiene el Título correspondiente
        /// </summary>
        [DataMember(Order = 6, Name = "readonly_Title")]
        public string Titulo
        {
            get
            {
                if (string.IsNullOrEmpty(this.Descripcion.Trim()))
                {
                    this.titulo = "<Nombre>";
                }
                else
                {
                    this.titulo = this.Descripcion + " [" + this.ObrCodM + "]";
                }
                return this.titulo;
            }
            set
            {
                this.titulo = value;
            }
        }

        /// <summary>
        /// Nombre interno del Presupuesto.
        /// </summary>
        [DataMember(Order = 240, Name = "EstimateCode")]
        public string PresupCod
        {
            get { return this.presupCod; }
            set { this.presupCod = value; }
        }

        /// <summary>
        /// Descripción de la versión.
        /// </summary>
        [DataMember(Order = 250, Name = "Version")]
        public string DescripcionVersion
        { get; set; }

        /// <summary>
        /// Nombre interno de la versión.
        /// </summary>
        [DataMember(Order = 260, Name = "VersionId")]
        public long IdVersion
        { get; set; }

        /// <summary>
        /// Fecha de Inicio de la planificación.
        /// </summary>
        [DataMember(Order = 270, Name = "PlanningStartDate")]
        public DateTime FechaInicio
        { get; set; }

        /// <summary>
        /// Fecha de Finalización de la planificación.
        /// </summary>
        [DataMember(Order = 280, Name = "PlanningEndDate")]
        public DateTime FechaFin
        { get; set; }

        /// <summary>
        /// Fecha de la última medición de producción.
        /// </summary>
        [DataMember(Order = 285, Name = "readonly_LastProjectProgress")]
        public DateTime UltimaMedicionProduccion
        { get; set; }

        public string FechaInicioToString
        {
            get
            {
                DateTime date = this.FechaInicio;
                if (this.FechaInicio.Equals(DateUtil.MinValue) || this.FechaInicio.Equals(DateUtil.NullValueGenexus))
                    return string.Empty;

                return this.FechaInicio.ToShortDateString();

            }
        }

        public string FechaFinToString
        {
            get
            {
                DateTime date = this.FechaFin;
                if (this.FechaFin.Equals(DateUtil.MinValue) || this.FechaFin.Equals(DateUtil.NullValueGenexus))
                    return string.Empty;

                return this.FechaFin.ToShortDateString();
            }
        }

        /// <summary>
        /// Total del presupuesto asociado al centro de costo
        /// </summary>
        [DataMember(Order = 29, Name = "EstimateCostAnalysisTotal")]
        public decimal TotalPresupCentroCosto
        {
            get { return this.totalPresupCentroCosto; }
            set
            {
                if (this.totalPresupCentroCosto != value)
                {
                    this.totalPresupCentroCosto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TotalPresupCentroCosto");
                }
            }
        }

        /// <summary>
        /// Total del presupuesto asociado al centro de certificación
        /// </summary>
        [DataMember(Order = 219, Name = "EstimateCertificationTotal")]
        public decimal TotalPresupCertificacion
        {
            get { return this.totalPresupCertificacion; }
            set
            {
                if (this.totalPresupCertificacion != value)
                {
                    this.totalPresupCertificacion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TotalPresupCertificacion");
                }
            }
        }

        /// <summary>
        /// Contenedor de BCtl de presupuestos.
        /// </summary>
        [DataMember(Order = 310, Name = "EstimatesBCtl")]
        public BusinessContainer<PresupuestoBCtl> PresupuestosBCtl
        {
            get { return this.presupuestosbctl; }
            set
            {
                this.presupuestosbctl = value;
            }
        }

        #endregion

        #region Overriden Methods

        // Sobreescribimos el método Equals heredado desde EvilBase para que el ListBox funcione bien
        public override bool Equals(object obj)
        {
            return ((obj is ObraBCtl) && base.Equals(obj));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copia las propiedades de un objeto a otro
        /// </summary>
        /// <param name="objbo"></param>
        public override void Copy(BusinessObject objBO)
        {
            base.Copy(objBO);
        }

        #endregion

        #region Metodos Agregados

        /// <summary>
        /// Le dispara al form los propertychange para notificar los cambios externos
        /// </summary>
        public void notifyChanges()
        {
            OnPropertyChanged("DescripcionEmpresa_CodigoEmpresa");
            OnPropertyChanged("NombreCliente_CodigoCliente");
            OnPropertyChanged("Pais_CodigoPais");
            OnPropertyChanged("Estado");
            OnPropertyChanged("AuxEstado");
        }

        /// <summary>
        /// Devuelve el proximo nro de contacto de obra
        /// </summary>
        public int getNextContactCod()
        {
            int max = 1;
            foreach (ContactoProyecto c in this.Contactos)
            {
                if (c.Linea >= max)
                    max = c.Linea + 1;
            }
            return max;
        }

        #endregion
    }
}
