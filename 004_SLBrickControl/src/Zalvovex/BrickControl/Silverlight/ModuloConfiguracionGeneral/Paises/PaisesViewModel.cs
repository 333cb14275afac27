namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Paises
{
    #region Using

    using Zalvovex.BrickControl.Auxiliares;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.ViewModel;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Comunes;
    using Zalvovex.WCFClientCommons;
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using WCFBrickControlServices;

    #endregion Using

    /// <summary>
    /// Clase que comunica la vista con las clases de acceso a datos de configuración general.
    /// </summary>
    public class PaisesViewModel : ViewModelBase
    {
        /// <summary>
        /// Lista de filtros que se le pasan al contenedor de la vista.
        /// 0 para el de país, 1 para el de provincia/estado y 2 para el de códigos postales.
        /// </summary>
        public List<string> filtros = new List<string>(3);

        //Auxiliares
        private const string COL_CODIGO_PAIS = "Codigo";
        private const string COL_NOMBRE_PAIS = "Nombre";
        private const string COL_CODIGO_PROVINCIA = "REGIACOD";
        private const string COL_NOMBRE_PROVINCIA = "REGIDEN";
        private const string COL_CODIGO_POSTAL = "CodPos";
        private const string COL_NOMBRE_POSTAL = "Poblacion";
        /// <summary>
        /// Nos permite poder alternar los iconos que muestran la visibilidad de bajas a la derecha de "Naciones/Provincias".
        /// </summary>
        private Uri _uri;
        /// <summary>
        /// Lista de pagínación para poder bakcupear y restaurar los datos de paginación.
        /// </summary>
        private List<KeyValuePair<int, int>> bkpPaginacion = new List<KeyValuePair<int, int>>(2);
        /// <summary>
        /// Nos guarda el filtro que se va a aplicar en la pantalla activa.
        /// </summary>
        private string _filtro = string.Empty;
        /// <summary>
        /// Encabezado de texto de la parte de la derecha que muestra el estado del vista (Naciones, provincias o códigos postales).
        /// </summary>
        private string _header;
        /// <summary>
        /// Valor del estado de la pantalla activa.
        /// </summary>
        private ModoPantalla _pantallaActiva = ModoPantalla.Pais;
        /// <summary>
        /// Guarda el valor del estado de la pantalla que va a activarse.
        /// </summary>
        private ModoPantalla _pantallaSiguiente;
        /// <summary>
        /// Datos de la pantalla activa.
        /// </summary>
        private BusinessContainer<Pais> _containerPaises = new BusinessContainer<Pais>();
        private BusinessContainer<Provincia> _containerProvincia = new BusinessContainer<Provincia>();
        private Pais _paisActivo;
        private BusinessContainer<CodigoPostal> _containerCodigoPostal = new BusinessContainer<CodigoPostal>();
        /// <summary>
        /// Objeto que se encarga de gestionar el grid.
        /// </summary>
        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Imagen del icono que se muestra en la vista.
        /// </summary>
        public Uri Uri
        {
            get
            {
                return this._uri;
            }
            set
            {
                this._uri = value;
                this.OnPropertyChanged("Uri");
            }
        }

        /// <summary>
        /// Encabezado de texto de la parte de la derecha que muestra el estado del vista (Naciones, provincias o códigos postales).
        /// </summary>
        public string Header
        {
            get
            {
                return this._header;
            }
            set
            {
                this._header = value;
                GrdMgr.setTextEmptyGroupByAreaContent(_header);
                this.OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Variable que modifica la View de filtrado.
        /// </summary>
        public string Filtro
        {
            get
            {
                return _filtro;
            }
            set
            {
                _filtro = value;
                this.OnPropertyChanged("Filtro");
            }
        }


        /// <summary>
        /// Estado de la pantalla activa.
        /// </summary>
        public ModoPantalla PantallaActual
        {
            get
            {
                return _pantallaActiva;
            }
            set
            {
                _pantallaActiva = value;
                this.OnPropertyChanged("PantallaActual");
            }
        }


        /// <summary>
        /// Estado de la pantalla que va a activarse.
        /// </summary>
        public ModoPantalla PantallaSiguiente
        {
            get
            {
                return _pantallaSiguiente;
            }
            set
            {
                _pantallaSiguiente = value;
                this.OnPropertyChanged("PantallaSiguiente");
            }
        }


        public BusinessObject SelectedObject { get { return GrdMgr.GetSelectedObject(); } }

        public PaisesViewModel() :
            base()
        {
            Uri = new Uri("/SolnoRen;component/Imagenes/Menu/globe.png", UriKind.Relative);
        }

        public void start()
        {
            //creacion lista filtros
            filtros.Add(string.Empty);
            filtros.Add(string.Empty);
            filtros.Add(string.Empty);

            //creacion lista paginacion
            bkpPaginacion.Add(new KeyValuePair<int, int>(0, 0));
            bkpPaginacion.Add(new KeyValuePair<int, int>(0, 0));

            //Si se tienen permisos de subsistema para consultar, se cargan datos del grid.
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                navegarRaiz(true);
            }
        }

        /// <summary>
        /// Reseteamos la pagínación.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error de paginación");
            }
        }

        /// <summary>
        /// Acción para guardar los datos de pagínación a la hora de cambiar de pantalla.
        /// </summary>
        /// <param name="level">Pantalla activa en el momento de hace click a otra.</param>
        public void savePagination(int level)
        {
            try
            {
                this.bkpPaginacion[level] = new KeyValuePair<int, int>((int)GrdMgr.BeginCount, (int)GrdMgr.EndCount);
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error de paginación");
            }
        }

        /// <summary>
        /// Acción para comunicarle al Grid los valores de la pagínación que tenía en la pantalla que se está yendo.
        /// </summary>
        /// <param name="level">Pantalla activa para poder restaurar lo de esa.</param>
        public void restorePagination(int level)
        {
            try
            {
                GrdMgr.BeginCount = bkpPaginacion[level].Key;
                GrdMgr.EndCount = bkpPaginacion[level].Value;
            }
            catch (Exception)
            {
                this.MsgException = Utility.Translator.Translate("Error de paginación");
            }
        }

        public void initNewObject(object cellData)
        {
            if (cellData is Provincia)
            {
                Provincia newRow = cellData as Provincia;
                if (newRow != null)
                {
                    long max = 0;//autoasignar
                    foreach (Provincia pr in _containerProvincia)
                    {
                        max = pr.REGICOD > max ? pr.REGICOD : max;
                    }
                    newRow.REGICOD = max + 1;
                    newRow.PAISCOD = PaisActivo.Codigo;
                    newRow.ZTCOD = "1";
                    newRow.PersistenceState = PersistenceStateEnum.New;
                }
            }
            else if (cellData is CodigoPostal)
            {
                CodigoPostal newRow = cellData as CodigoPostal;
                if (newRow != null)
                {
                    long max = 0;//autoasignar
                    foreach (CodigoPostal pr in _containerCodigoPostal)
                    {
                        max = pr.Id > max ? pr.Id : max;
                    }
                    newRow.Id = max + 1;
                    newRow.Provincia = ProvinciaActiva.REGICOD;
                    newRow.Region = "1";
                    newRow.PersistenceState = PersistenceStateEnum.New;
                }
            }
        }
        /// <summary>
        /// Consulta si hay datos modificados en la vista actual.
        /// </summary>
        /// <returns>True: modificados, False: inalterados.</returns>
        public bool hasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Método específico para hasDataError. Comprueba si existen errores en los datos.
        /// </summary>
        /// <returns>True si existen datos erróneos. False si no existen datos erróneos.</returns>
        public bool hasDataError()
        {
            return GrdMgr.HasDataError; 
        }


        private BusinessContainer<Provincia> provinciasNuevas;

        public void confirmar()
        {
            try
            {
                if (!hasDataError() && hasDataChanged())
                {
                    IsBusy = true;

                    if (PantallaActual == ModoPantalla.Provincia)
                    {
                        provinciasNuevas = new BusinessContainer<Provincia>();
                        foreach (Provincia pro in _containerProvincia)
                        {
                            if (pro.PersistenceState == PersistenceStateEnum.New)
                            {
                                provinciasNuevas.Add(pro);
                            }
                        }
                    }

                    GrdMgr.Confirm();
                }
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al Confirmar");
            }
        }

        #region Ventana Principal
        /// <summary>
        /// Inicialización de datos de la ventana principal -> Muestra la lista de Naciones.
        /// </summary>
        /// <param name="redefineColumns">true, si se quieren redefinir todas las columnas, false en caso en caso contrario.</param>
        public void navegarRaiz(bool redefineColumns)
        {
            try
            {
                if (redefineColumns)
                    initGridPaises();

                loadDatosGridPaises();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Paises");
            }
        }
        #endregion

        #region Ventana secundaria

        /// <summary>
        /// Método que inicializa el Grid secundario, dependiendo de la pantalla que nos lleva a ella.
        /// </summary>
        /// <param name="nodo">Pais o provincia seleccionado, que es el que se va a consultar en el Grid.</param>
        /// <param name="redefineColumns">Controla si se tienen que redefinir los datos de columnas o no.</param>
        public void navegar(object nodo, bool redefineColumns)
        {
            try
            {
                IsBusy = true;
                if (nodo is Pais)
                {
                    Header = Utility.Translator.Translate("Provincias/Estados");

                    PaisActivo = (Pais)nodo;
                    if (redefineColumns)
                        initGridProvincia();

                    loadDatosGridProvincia();
                }
                else if (nodo is Provincia)
                {
                    Header = Utility.Translator.Translate("Códigos Postales/Poblaciones");

                    ProvinciaActiva = (Provincia)nodo;
                    if (redefineColumns)
                        initGridCodigoPostal();

                    loadDatosGridCodigoPostal();
                }
                else
                    IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar datos");
            }
        }

        #endregion

        #region Pais

        public Pais PaisActivo
        {
            get
            {
                return _paisActivo;
            }
            set
            {
                _paisActivo = value;
                this.OnPropertyChanged("PaisActivo");
            }
        }

        /// <summary>
        /// Colocación de las columnas en el Grid de los países.
        /// </summary>
        private void initGridPaises()
        {
            try
            {
                GrdMgr.ClearColumns();
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowPagination = true;
                GrdMgr.UseAddRowFeature = true;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
                GrdMgr.addColumn(COL_CODIGO_PAIS,
                    "",
                     "",
                     Utility.Translator.Translate("Código"),
                     true, false, 10, 180);
                GrdMgr.addColumn(COL_NOMBRE_PAIS,
                    "",
                     "",
                     Utility.Translator.Translate("País"),
                     false, false, 30, 200);
                _containerPaises.Clear();
                GrdMgr.SetSource(typeof(Pais), _containerPaises);
                GrdMgr.BeginPagination();
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                this.MsgException = Utility.Translator.Translate("Error al cargar Paises");
            }
        }

        /// <summary>
        /// Carga de datos en el Grid -> Países.
        /// Primero se realiza una consulta de los datos totales que deberemos de cargar en el Grid.
        /// </summary>
        private void loadDatosGridPaises()
        {
            try
            {
                IsBusy = true;
                Header = Utility.Translator.Translate("Países");
                BrickControlService.Begin("CountPais", this.countPaisesCallback, null, filtros[0]);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Paises");
            }
        }

        /// <summary>
        /// Callback del método loadDatosGridPaises().
        /// Controla la paginación del grid y el número de datos totales que vamos a cargar en él.
        /// También lanza la consulta con la paginación y filtros necesitados.
        /// </summary>
        /// <param name="sender">Quien lo manda.</param>
        /// <param name="clientEventArgs">Eventos generales del cliente, donde esta el resultado de la consulta.</param>
        void countPaisesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                        BrickControlService.Begin("ReadPaisPagination", this.readPaisesCallback, null, Filtro, (int)GrdMgr.BeginCount, (int)GrdMgr.EndCount);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Paises");
                }
            });

        }

        /// <summary>
        /// Callback del método countPaisesCallback().
        /// Recoge los datos obtenidos en la consulta y los coloca en el grid y hace un refresh de datos.
        /// </summary>
        /// <param name="sender">Quien lo manda.</param>
        /// <param name="clientEventArgs">Eventos generales del cliente, donde esta el resultado de la consulta.</param>
        void readPaisesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerPaises = clientEventArgs.LoadResult<BusinessContainer<Pais>>();
                        GrdMgr.SetSource(typeof(Pais), _containerPaises);
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                        Filtro = string.Empty;
                        IsBusy = false;
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Paises");
                }
            });

        }

        #endregion

        #region Provincia

        public Provincia ProvinciaActiva
        {
            get
            {
                return _provinciaActiva;
            }
            set
            {
                _provinciaActiva = value;
                this.OnPropertyChanged("ProvinciaActiva");
            }
        }
        private Provincia _provinciaActiva;

        /// <summary>
        /// Colocación de las columnas en el Grid de las provincias/etados.
        /// </summary>
        private void initGridProvincia()
        {
            try
            {
                GrdMgr.ClearColumns();
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowPagination = true;
                GrdMgr.UseAddRowFeature = true;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
                GrdMgr.addColumn(COL_CODIGO_PROVINCIA,
                    "",
                     "",
                     Utility.Translator.Translate("Código"),
                     true, false, 10, 180);
                GrdMgr.addColumn(COL_NOMBRE_PROVINCIA,
                    "",
                     "",
                     Utility.Translator.Translate("Provincia/Estado"),
                     false, false, 30, 200);
                _containerProvincia.Clear();
                GrdMgr.SetSource(typeof(Provincia), _containerProvincia);
                GrdMgr.BeginPagination();
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Carga de datos en el Grid -> Provincia/Estado.
        /// Primero se realiza una consulta de los datos totales que deberemos de cargar en el Grid.
        /// </summary>
        private void loadDatosGridProvincia()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("CountProvincias", this.countProvinciasCallback, null, this.PaisActivo.Codigo, filtros[0]);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Provincias");
            }
        }

        /// <summary>
        /// Callback del método loadDatosGridProvincia().
        /// Controla la paginación del grid y el número de datos totales que vamos a cargar en él.
        /// También lanza la consulta con la paginación y filtros necesitados.
        /// </summary>
        /// <param name="sender">Quien lo manda.</param>
        /// <param name="clientEventArgs">Eventos generales del cliente, donde esta el resultado de la consulta.</param>
        void countProvinciasCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                        BrickControlService.Begin("ReadProvinciasPagination", this.readProvinciasPaginationCallbak, null, this.PaisActivo.Codigo, this.Filtro, (int)GrdMgr.BeginCount, (int)GrdMgr.EndCount);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Provincias");
                }
            });
        }

        /// <summary>
        /// Callback del método countProvinciasCallback().
        /// Recoge los datos obtenidos en la consulta y los coloca en el grid y hace un refresh de datos.
        /// </summary>
        /// <param name="sender">Quien lo manda.</param>
        /// <param name="clientEventArgs">Eventos generales del cliente, donde esta el resultado de la consulta.</param>
        void readProvinciasPaginationCallbak(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerProvincia = clientEventArgs.LoadResult<BusinessContainer<Provincia>>();
                        GrdMgr.SetSource(typeof(Provincia), _containerProvincia);
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                        Filtro = string.Empty;
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error al cargar Provincias");
                }
                IsBusy = false;
            });
        }

        public void getRegiCodProvinciasNuevas()
        {
            try
            {
                if (provinciasNuevas.Count > 0)
                {
                    BrickControlService.Begin("GetRegiCodProvinciasNuevas", this.getRegiCodProvinciasNuevasCallback, null, this.provinciasNuevas);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.InformException = ex;
            }
        }

        void getRegiCodProvinciasNuevasCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessContainer<Provincia> provincias = clientEventArgs.LoadResult<BusinessContainer<Provincia>>();
                        foreach (Provincia pro in _containerProvincia)
                        {
                            foreach (Provincia proBd in provincias)
                            {
                                if (pro.REGIACOD == proBd.REGIACOD)
                                {
                                    pro.REGICOD = proBd.REGICOD;
                                    pro.PersistenceState = PersistenceStateEnum.Unchanged;
                                }
                            }
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
                this.IsBusy = false;
            });
        }



        #endregion

        #region Codigo Postal/Poblacion

        /// <summary>
        /// Colocación de las columnas en el Grid de códigos postales y poblaciones.
        /// </summary>
        private void initGridCodigoPostal()
        {
            try
            {
                GrdMgr.ClearColumns();
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = true;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
                GrdMgr.addColumn(COL_CODIGO_POSTAL,
                    "",
                     "",
                     Utility.Translator.Translate("Código Postal"),
                     false, false, 10, 180);
                GrdMgr.addColumn(COL_NOMBRE_POSTAL,
                    "",
                     "",
                     Utility.Translator.Translate("Población"),
                     false, false, 30, 200);
                _containerCodigoPostal.Clear();
                GrdMgr.SetSource(typeof(CodigoPostal), _containerCodigoPostal);
                GrdMgr.BeginPagination();
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Carga de datos en el Grid -> Códigos Postales/Poblaciones.
        /// Primero se realiza una consulta de los datos totales que deberemos de cargar en el Grid.
        /// </summary>
        private void loadDatosGridCodigoPostal()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("CountCodigoPostal", this.countCodigoPostalCallback, null, this.ProvinciaActiva.REGICOD, filtros[2]);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Códigos Postales");
            }
        }

        /// <summary>
        /// Callback del método loadDatosGridCodigoPostal().
        /// Controla la paginación del grid y el número de datos totales que vamos a cargar en él.
        /// También lanza la consulta con los filtros necesitados.
        /// </summary>
        /// <param name="sender">Quien lo manda.</param>
        /// <param name="clientEventArgs">Eventos generales del cliente, donde esta el resultado de la consulta.</param>
        void countCodigoPostalCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                        BrickControlService.Begin("ReadCodigoPostalPagination", this.readCodigoPostalPaginationCallback, null, this.ProvinciaActiva.REGICOD, this.Filtro, (int)GrdMgr.BeginCount, (int)GrdMgr.EndCount);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Códigos Postales");
                }
            });
        }

        /// <summary>
        /// Callback del método countCodigoPostalCallback().
        /// Recoge los datos obtenidos en la consulta y los coloca en el grid y hace un refresh de datos.
        /// </summary>
        /// <param name="sender">Quien lo manda.</param>
        /// <param name="clientEventArgs">Eventos generales del cliente, donde esta el resultado de la consulta.</param>
        void readCodigoPostalPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerCodigoPostal = clientEventArgs.LoadResult<BusinessContainer<CodigoPostal>>();
                        GrdMgr.SetSource(typeof(CodigoPostal), _containerCodigoPostal);
                        GrdMgr.Refresh();
                        Filtro = string.Empty;
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error al cargar Códigos Postales");
                }
                IsBusy = false;
            });
        }

        #endregion


        #region Modos de pantalla
        /// <summary>
        /// Enumerado para las maneras de poder ver en la vista.
        /// </summary>
        public enum ModoPantalla
        {
            None = 0,
            Pais = 1,
            Provincia = 2,
            CodigoPostal = 3
        }
        #endregion
    }
}
