/*
 * Loads the projects report into a paged grid, fills the AND and OR tag lists, and asks the
 * service to print the filtered list. The flow is two-step: loadProyectos first asks the service
 * to count matching projects, and only if there are any does the count callback ask for one page
 * of rows, which the page callback passes to the grid. Both calls, and Imprimir, use the same
 * filter fields, the selected state key and a client and company code chosen by TipoBusqueda.
 * Every service reply is handled inside UiThread.BeginInvoke, and IsBusy stays set from the count
 * request until the page arrives or an error is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Silverlight.UserControls;
using System.Windows.Browser;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    /// <summary>
    /// View model behind the projects report. GrdMgr must be assigned before initGridProyectos,
    /// loadProyectos or Imprimir run, since each of them reads it with no null check.
    /// </summary>
    public class InfProyectosViewModel : ViewModelBase
    {
        //BusinessContainer de proyectos.
        private BusinessContainer<ObraBCtl> _containerProyectos = null;
        //GridManager del grid de proyectos.
        private GridManager _grdMgr = null;
        //Filtros del informe de proyectos.
        private string _filtroPais = String.Empty;
        private string _filtroProv = String.Empty;
        private string _filtroPob = String.Empty;
        private string _filtroCP = String.Empty;
        private string _filtroEmp = String.Empty;
        private bool _filtroEmpEnabled = true;
        private string _filtroCli = String.Empty;
        private bool _filtroClienteEnabled = true;
        //Entidad
        private const string ENTIDAD = "PROJECT";
        //Tags seleccionados
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND = null;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR = null;
        /// <summary>
        /// Starts as an empty list and is passed as it stands to both the count and the page
        /// requests, so both see the same tag criteria.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        public string ActiveSearch { get; set; }
        /// <summary>
        /// Set to BUSQUEDA_NORMAL by the constructor; when it equals BUSQUEDA_CLIENTE or
        /// BUSQUEDA_EMPRESA, CodCliente or CodEmpresa is sent in place of the typed client or
        /// company filter.
        /// </summary>
        public string TipoBusqueda { get; set; }
        /// <summary>
        /// Read only when TipoBusqueda is BUSQUEDA_CLIENTE and then sent as text, so 42 goes out as
        /// "42" and FiltroCli is ignored.
        /// </summary>
        public int CodCliente { get; set; }
        public string CodEmpresa { get; set; }
        //Cargar combo tags: 0 = todos, 1 = AND, 2 = OR.
        private int _loadTags = 0;
        //Variable para poder cambiar el idioma del combo estado (es del backend).
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo = null;
        /// <summary>
        /// Backing field for SelectionCombo; its Key is the state value sent to the count, page and
        /// print requests.
        /// </summary>
        private KeyValuePair<string, string> _sel;

        /// <summary>
        /// Leaves every text filter empty and both filters enabled, so the first search matches on
        /// state and tags only until the user types something.
        /// </summary>
        public InfProyectosViewModel()
        {
            TipoBusqueda = Constants.BUSQUEDA_NORMAL;
            IsBusy = false;
            _filtroPais = string.Empty;
            _filtroProv = string.Empty;
            _filtroPob = string.Empty;
            _filtroCP = string.Empty;
            _filtroEmp = string.Empty;
            _filtroEmpEnabled = true;
            _filtroCli = string.Empty;
            _filtroClienteEnabled = true;

            // Keys "1" to "8" are what travel to the service; only the display text is translated,
            // and it is translated once here, so it keeps the language that was active when the
            // view model was built.
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("1", Utility.Translator.Translate("Todos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("2", Utility.Translator.Translate("En estudio")));
            _itemsCombo.Add(new KeyValuePair<string, string>("3", Utility.Translator.Translate("Pendiente de adjudicación")));
            _itemsCombo.Add(new KeyValuePair<string, string>("4", Utility.Translator.Translate("Adjudicado pendiente de inicio")));
            _itemsCombo.Add(new KeyValuePair<string, string>("5", Utility.Translator.Translate("En ejecución")));
            _itemsCombo.Add(new KeyValuePair<string, string>("6", Utility.Translator.Translate("Finalizados")));
            _itemsCombo.Add(new KeyValuePair<string, string>("7", Utility.Translator.Translate("Finalizado y facturado totalmente")));
            _itemsCombo.Add(new KeyValuePair<string, string>("8", Utility.Translator.Translate("No adjudicados")));
            // Selects the first entry, key "1", so a search made before the user picks a state
            // sends "1".
            SelectionCombo = _itemsCombo[0];

            // Gives the grid an empty container to show if the first count comes back as zero.
            _containerProyectos = new BusinessContainer<ObraBCtl>();
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even if the same pair is assigned
        /// again.
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get
            {
                return _sel;
            }

            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        /// <summary>
        /// A plain property with no change notification; the view assigns it, and initGridProyectos
        /// then configures the instance it holds.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        public string FiltroPais
        {
            get
            {
                return _filtroPais;
            }
            set
            {
                _filtroPais = value;
                OnPropertyChanged("FiltroPais");
            }
        }

        public string FiltroProv
        {
            get
            {
                return _filtroProv;
            }
            set
            {
                _filtroProv = value;
                OnPropertyChanged("FiltroProv");
            }
        }

        public string FiltroPob
        {
            get
            {
                return _filtroPob;
            }
            set
            {
                _filtroPob = value;
                OnPropertyChanged("FiltroPob");
            }
        }

        public string FiltroCP
        {
            get
            {
                return _filtroCP;
            }
            set
            {
                _filtroCP = value;
                OnPropertyChanged("FiltroCP");
            }
        }

        public string FiltroEmp
        {
            get
            {
                return _filtroEmp;
            }
            set
            {
                _filtroEmp = value;
                OnPropertyChanged("FiltroEmp");
            }
        }

        public bool FiltroEmpresaEnabled
        {
            get
            {
                return _filtroEmpEnabled;
            }
            set
            {
                _filtroEmpEnabled = value;
                OnPropertyChanged("FiltroEmpresaEnabled");
            }
        }

        public string FiltroCli
        {
            get
            {
                return _filtroCli;
            }
            set
            {
                _filtroCli = value;
                OnPropertyChanged("FiltroCli");
            }
        }

        public bool FiltroClienteEnabled
        {
            get
            {
                return _filtroClienteEnabled;
            }
            set
            {
                _filtroClienteEnabled = value;
                OnPropertyChanged("FiltroClienteEnabled");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get { return _itemsTagsValoresAND; }
            set
            {
                _itemsTagsValoresAND = value;
                OnPropertyChanged("ItemsTagsValoresAND");
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get { return _itemsTagsValoresOR; }
            set
            {
                _itemsTagsValoresOR = value;
                OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        public List<string> ListaParametrosTags
        {
            get { return _listaParametrosTags; }
            set
            {
                _listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }

        /// <summary>
        /// Chooses which tag lists readTagTipoCallback rebuilds: 0 rebuilds both, 1 only AND, 2
        /// only OR. It must be set before loadTags is called, because the value is read when the
        /// reply arrives.
        /// </summary>
        public int LoadTags
        {
            get
            {
                return _loadTags;
            }
            set
            {
                _loadTags = value;
                OnPropertyChanged("LoadTags");
            }
        }

        /// <summary>
        /// Starts the count request and returns at once; the grid is filled later by the two
        /// callbacks.
        /// </summary>
        public void loadProyectos()
        {
            try
            {
                // The same choice of client and company code is made again in the count callback
                // and in Imprimir, so the count, the page and the printout all use the same
                // criteria.
                string codCli = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : FiltroCli;
                string codEmp = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmp;
             
                IsBusy = true;
                // The arguments match the page request in countProyectosBCtlCallback apart from
                // the page bounds, so TotalCount describes the same set of rows that is then
                // paged.
                BrickControlService.Begin("CountProyectosByFiltrosAndEstado", countProyectosBCtlCallback, null,
                    FiltroPais, FiltroProv, FiltroPob, FiltroCP, codCli, codEmp, this.SelectionCombo.Key, ListaParametrosTags, 
                    UserData.UserName, this.TipoBusqueda);
            }
            catch (Exception)
            {
                // Only runs if starting the call throws; errors from the service itself are
                // handled in the callback.
                IsBusy = false;
                MsgException = Mensajes.get("B092"); //Error al recuperar Proyectos.
            }
        }

        //Obtiene el número total de proyectos en BD.
        private void countProyectosBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Queues the handling on UiThread, so the grid and the bound properties are changed
            // from that thread and not from the service reply.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Empties the current results before the new count is applied, so a count
                        // of zero shows an empty grid rather than the last results.
                        _containerProyectos.Clear();

                        // Obtiene el total de registros y carga las primeras filas con el tamaño de página actual
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        // The page bounds are read from GrdMgr only after TotalCount has been set
                        // to the new count.
                        if (GrdMgr.TotalCount > 0)
                        {
                            string codCli = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : FiltroCli;
                            string codEmp = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmp;
                            BrickControlService.Begin("ReadProyectosByFiltrosAndPagination", readProyectosBCtlPaginationCallback, null,
                                FiltroPais, FiltroProv, FiltroPob, FiltroCP, codCli, codEmp, this.SelectionCombo.Key, ListaParametrosTags,
                                UserData.UserName, this.TipoBusqueda, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            // With no rows there is no second call, so busy is cleared here and
                            // the grid is bound to the empty container.
                            IsBusy = false;
                            GrdMgr.SetSource(typeof(ObraBCtl), _containerProyectos);
                            GrdMgr.Refresh();
                        }
                    }
                    else
                    {
                        // An error reply is rethrown so that it ends in the catch below, which
                        // clears busy and shows the B092 message whatever the error type.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }

                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Mensajes.get("B092"); //Error al recuperar Proyectos.
                }
            });
        }

        /// <summary>
        /// Asks for the tag type of the PROJECT entity; the reply goes to readTagTipoCallback, and
        /// errors go to InformException instead of a message.
        /// </summary>
        public void loadTags()
        {
            try
            {
                BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Rebuilds the tag lists chosen by LoadTags from the values of the returned tag type; a
        /// list that is not chosen keeps its current items.
        /// </summary>
        private void readTagTipoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo ttipo = clientEventArgs.LoadResult<TagTipo>();

                        // A null tag type, or one with no values, leaves both lists as they are,
                        // so an empty reply never clears tags that are already shown.
                        if (ttipo != null && ttipo.Valores.Count > 0)
                        {
                            // The field is replaced by a new collection before it is filled, so
                            // items from an earlier load are not kept. For example, with LoadTags
                            // 2 only the OR list is replaced and the AND list keeps its items.
                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            }
                            if (_loadTags == 0 || _loadTags == 2)
                            {
                                _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();
                            }

                            // Each value goes in as a pair of IdTagValor and Nombre, so the long
                            // id is what a selection refers to.
                            foreach (TagTipoValor tv in ttipo.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                {
                                    _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(tv.IdTagValor, tv.Nombre));
                                }
                                if (_loadTags == 0 || _loadTags == 2)
                                {
                                    _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(tv.IdTagValor, tv.Nombre));
                                }
                            }

                            // Assigning the already filled collection through the property raises
                            // PropertyChanged, so the combo rebinds once with every item instead
                            // of once per added value.
                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                ItemsTagsValoresAND = _itemsTagsValoresAND;
                            }
                            if (_loadTags == 0 || _loadTags == 2)
                            {
                                ItemsTagsValoresOR = _itemsTagsValoresOR;
                            }
                        }
                    }
                    else
                    {
                        // Rethrows the error reply so that the catch below stores it in
                        // InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Configures GrdMgr for read-only paged display and defines its columns; it must run
        /// before the first load, because the count callback reads the page bounds that this setup
        /// enables.
        /// </summary>
        public void initGridProyectos(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
        {
            try
            {
                // The pager passed in by the view is the control that drives page changes for this
                // grid.
                _grdMgr.PagerXamWebGrid = xamWebGridPager;
                // The page size comes from the current user's NumeroRegistrosInforme, so the first
                // page request covers that many rows.
                _grdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                _grdMgr.Autosave = false;

                _grdMgr.AllowPagination = true;
                _grdMgr.AllowRecordFilter = true;
                _grdMgr.AllowSorting = true;
                _grdMgr.AllowGroupBy = true;
                _grdMgr.UseAddRowFeature = false;
                _grdMgr.AllowDelete = false;
                _grdMgr.AllowSumary = true;

                // Clears the existing columns first, so calling this method again does not add the
                // column set twice.
                _grdMgr.ClearColumns();
                // The first argument is the ObraBCtl member the column binds to, and the fourth is
                // its translated header.
                _grdMgr.addColumn( "DescripcionObra_CodigoObra", "", "", Utility.Translator.Translate("Nombre"), false, true, 350, 200);
                _grdMgr.addColumn("Estado", "", "", Utility.Translator.Translate("Estado"), false, true, 250, 150);
                _grdMgr.addColumn("DescripcionEmpresa_CodigoEmpresa", "", "", Utility.Translator.Translate("Empresa"), false, true, 350, 120);
                _grdMgr.addColumn("NombreCliente_CodigoCliente", "", "", Utility.Translator.Translate("Cliente"), false, true, 350, 200);
                _grdMgr.addColumn("Pais_CodigoPais", "", "", Utility.Translator.Translate("Pais"), false, true, 150, 100);
                _grdMgr.addColumn("Provincia_CodigoProvincia", "", "", Utility.Translator.Translate("Provincia/Estado"), false, true, 350, 150);
                _grdMgr.addColumn("CodigoPoblacion", "", "", Utility.Translator.Translate("Población"), false, true, 200, 100);
                _grdMgr.addColumn("CodigoPostalAlfanumerico", "", "", Utility.Translator.Translate("Código Postal"), false, true, 250, 150);
                _grdMgr.addColumn("Direccion", "", "", Utility.Translator.Translate("Dirección"), false, true, 250, 150);
                _grdMgr.addColumn("Telefono", "", "", Utility.Translator.Translate("Teléfono"), false, true, 250, 100);
                _grdMgr.addColumn("EMail", "", "", Utility.Translator.Translate("Email"), false, true, 250, 150);
                _grdMgr.addColumn("SitioWeb", "", "", Utility.Translator.Translate("Sitio Web"), false, true, 250, 150);
                _grdMgr.addColumn("Fax", "", "", Utility.Translator.Translate("Fax"), false, true, 250, 100);
                _grdMgr.addColumn("PresupuestoACosto", "", "", Utility.Translator.Translate("Control de Costos"), false, true, 350, 200);
                _grdMgr.addColumn("CodigoMonedaEmpresa", "", "", Utility.Translator.Translate("Moneda Costo"), false, true, 5, 50);
                // Decimal columns are added through addDecimalColumn and date columns through
                // addDateColumn; the remaining columns use addColumn.
                _grdMgr.addDecimalColumn("TotalPresupCentroCosto", "", "", Utility.Translator.Translate("Total Costo"), false, true, true, 15, 2, 150);
                _grdMgr.addColumn("PresupuestoAVenta", "", "", Utility.Translator.Translate("Certificacion"), false, true, 350, 200);
                _grdMgr.addColumn("MonedaCertificacion", "", "", Utility.Translator.Translate("Moneda Certificación"), false, true, 5, 50);
                _grdMgr.addDecimalColumn("TotalPresupCertificacion", "", "", Utility.Translator.Translate("Total Certificación"), false, true, true, 15, 2, 150);
                _grdMgr.addDecimalColumn("TotalMargenImporte", "", "", Utility.Translator.Translate("Total margen"), false, true, true, 15, 2, 150);
                _grdMgr.addDecimalColumn("TotalMargenPorcentajeSobreCoste", "", "", Utility.Translator.Translate("Total margen (%)"), false, true, false, 5, 2, 50);
                _grdMgr.addDateColumn("FinPrevisto", "", "", Utility.Translator.Translate("Presentación"), false, true, 120);
                _grdMgr.addDateColumn("FechaAdjudicacion", "", "", Utility.Translator.Translate("Adjudicación"), false, true, 120);
                _grdMgr.addDateColumn("FechaAlta", "", "", Utility.Translator.Translate("Comienzo"), false, true, 120);
                _grdMgr.addDateColumn("FinObra", "", "", Utility.Translator.Translate("Finalización"), false, true, 120);
                _grdMgr.addDateColumn("FinReal", "", "", Utility.Translator.Translate("Fin facturación"), false, true, 120);
                _grdMgr.addDateColumn("FechaRechazo", "", "", Utility.Translator.Translate("Rechazo"), false, true, 120);

                // Start is called only after all settings and columns are in place.
                _grdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //Recupear los proyectos contemplando los filtros.
        private void readProyectosBCtlPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Receives the page requested by the count callback and clears busy before anything
            // else, so the indicator stops whether the page loaded or failed.
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // The returned container replaces the field, so the grid holds only the
                    // requested page and not the rows of earlier pages.
                    _containerProyectos = clientEventArgs.LoadResult<BusinessContainer<ObraBCtl>>();

                    //Carga el contenedor de proyectos en el source del grid
                    GrdMgr.SetSource(typeof(ObraBCtl), _containerProyectos);
                    GrdMgr.Refresh();
                }
                else
                {
                    // An error reply here goes to InformException and not to the B092 message used
                    // by the count path.
                    Exception fex = clientEventArgs.ReturnValue as Exception;
                    InformException = fex;
                }
            }
            );
        }

        /// <summary>
        /// Asks the service to build the printed report over every matching project, passing
        /// TotalCount as the row count; the reply goes to imprimirCallback.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                // With no rows counted nothing is sent and busy is not set, so clicking print on
                // an empty grid does nothing visible.
                if (_grdMgr.TotalCount > 0)
                {
                    IsBusy = true;
                    // The first translated text is the listing name, and the other ten are the
                    // printed headers, with line breaks in two of them to split those labels over
                    // two lines.
                    string[] NombreColumnas = { Utility.Translator.Translate("Listado de Proyectos"), Utility.Translator.Translate("Nombre"), Utility.Translator.Translate("Estado"), 
                        Utility.Translator.Translate("Empresa"), Utility.Translator.Translate("Cliente"), Utility.Translator.Translate("País"), Utility.Translator.Translate("Estado/ \nProvincia"), 
                        Utility.Translator.Translate("Población"), Utility.Translator.Translate("Código \nPostal"), Utility.Translator.Translate("Dirección"), Utility.Translator.Translate("Teléfono") };

                    string codCli = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : FiltroCli;
                    string codEmp = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmp;
                    // Eight values in a fixed order: country, province, town, postal code, client,
                    // company, state key and search type. The client and company values are chosen
                    // exactly as in loadProyectos.
                    string[] parametros = { FiltroPais, FiltroProv, FiltroPob, FiltroCP, codCli, codEmp, this.SelectionCombo.Key, this.TipoBusqueda };
                   
                    // The text "Proyectos" and UserInfo.UserName are sent alongside the headers
                    // and filter values; the final two arguments are null.
                    BrickControlService.Begin("ImprimirInformeBC", imprimirCallback, null, "Proyectos",
                                       UserInfo.UserName, NombreColumnas, parametros, _grdMgr.TotalCount, null, null);
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al imprimir listado de Proyectos");
            }
        }

        /// <summary>
        /// Opens the report URL returned by the service, or shows the translated print error if no
        /// URL can be used.
        /// </summary>
        private void imprimirCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Busy is cleared first, so every later path, including the throws, leaves the
                    // indicator off.
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string urlInforme = clientEventArgs.LoadResult<string>();

                        // A URL that is not empty is opened; an empty one goes to the else branch,
                        // whose throw lands in the catch below and shows the print error.
                        if (urlInforme != string.Empty)
                        {
                            // Out of browser, the report is opened by clicking a hidden
                            // MyHyperlinkButton aimed at a new target; inside the browser,
                            // HtmlPage.Window.Navigate opens the URL instead.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                //Imprimir sin salir de la página (escritorio).
                                var _invisibleButton = new MyHyperlinkButton();
                                _invisibleButton.NavigateUri = new Uri(urlInforme);
                                _invisibleButton.TargetName = "_blank";
                                _invisibleButton.ClickMe();
                            }
                            else
                            {
                                //clickeando sobre un hiperlink
                                HtmlPage.Window.Navigate(new Uri(urlInforme), "blank"); 
                            }
                        }
                        else
                        {
                            Exception fex = clientEventArgs.ReturnValue as Exception;
                            throw fex;
                        }
                    }
                    else
                    {
                        // The cast error or fault raised here is caught below, so the user sees
                        // the same translated print error for every failure.
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.MsgException = Utility.Translator.Translate("Error al imprimir listado de Proyectos");
                }
            
            });
        }
    }
}
