/*
 * Backs a workers report screen. It holds the filter values bound to the view (country, province,
 * town, postal code, state, category, company) and a two-entry state combo, and it fills a paged
 * grid through two chained service calls. loadTrabajadores first requests a count;
 * countTrabajadoresBCtlCallback stores it in GrdMgr.TotalCount and, when it is positive, requests
 * one page, which readTrabajadoresBCtlPaginationCallback binds to the grid. GrdMgr must be
 * assigned and set up with initGridTrabajadores before any load. Imprimir sends the same filters
 * to a print service, and imprimirCallback opens the returned address in a new window.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Windows;

    using Zalvovex.BrickControl.Auxiliares;

    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Comunes;
    using Zalvovex.BrickControl.Silverlight.UserControls;
    using Zalvovex.Renrerix.Core.Seguridad;
    using System.Windows.Browser;
    using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.WCFClientCommons;
    using Mensajes = Zalvovex.BrickControl.Presentation.Mensajes;
    using ServiceAccess = Zalvovex.BrickControl.WCFClient.ServiceAccess;
 

    #endregion Using Directives
    public class InfTrabajadoresViewModel : ViewModelBase
    {

        #region Fields


        #region Search

        /// <summary>
        /// Each filter starts empty and is passed to the service unchanged; FiltroEstado is
        /// overwritten from the combo selection at the start of every load.
        /// </summary>
        private String _filtroPais = String.Empty;

        private String _filtroProv = String.Empty;

        private String _filtroPob = String.Empty;

        private String _filtroCP = String.Empty;

        private String _filtroEstado = String.Empty;

        private String _filtroCategoria = String.Empty;

        private String _filtroEmpresa = String.Empty;

        /// <summary>
        /// Holds the rows of the page on display; the count callback clears it and the page
        /// callback replaces it with the service result.
        /// </summary>
        private BusinessContainer<TrabajadorBCtl> _containerTrabajadores;

        /// <summary>
        /// The constructor never creates this, so it must be set through GrdMgr before
        /// initGridTrabajadores or any callback runs, or those calls throw on null.
        /// </summary>
        private GridManager _grdMgr;

        /// <summary>
        /// Filled once by loadComboEstados and exposed as EstadosSource, so the combo shows exactly
        /// these two translated entries.
        /// </summary>
        private List<string> _listEstados;

        private int _selectedEstadoIndex;

        /// <summary>
        /// Typed as IEnumerable, but loadTrabajadores casts it to List&lt;string&gt;; any other
        /// assigned type makes that cast yield null and the load ends in the B092 message.
        /// </summary>
        private System.Collections.IEnumerable _estadosSource;

        public string ActiveSearch { get; set; }

        #endregion Search

        #endregion Fields

        #region Properties

        /// <summary>
        /// Raises no change notification, so swapping the grid manager after binding is not seen by
        /// the view.
        /// </summary>
        public GridManager GrdMgr
        {
            get
            {
                return _grdMgr;
            }
            set
            {
                _grdMgr = value;
            }
        }


        #region Search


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
                return this._filtroProv;
            }

            set
            {                
                this._filtroProv = value;
                this.OnPropertyChanged("FiltroProv");
            }
        }

        public string FiltroPob
        {
            get
            {
                return this._filtroPob;
            }

            set
            {
                this._filtroPob = value;
                this.OnPropertyChanged("FiltroPob");
            }
        }

        public string FiltroCP
        {
            get
            {
                return this._filtroCP;
            }

            set
            {
                this._filtroCP = value;
                this.OnPropertyChanged("FiltroCP");
            }
        }

        public string FiltroEmpresa
        {
            get
            {
                return this._filtroEmpresa;
            }

            set
            {
                this._filtroEmpresa = value;
                this.OnPropertyChanged("FiltroEmpresa");
            }
        }

        public string FiltroCategoria
        {
            get
            {
                return this._filtroCategoria;
            }

            set
            {
                this._filtroCategoria = value;
                this.OnPropertyChanged("FiltroCategoria");
            }
        }

        public string FiltroEstado
        {
            get
            {
                return this._filtroEstado;
            }

            set
            {
                this._filtroEstado = value;
                this.OnPropertyChanged("FiltroEstado");
            }
        }

        /// <summary>
        /// Notifies on every set so the combo rebinds when the list is assigned in
        /// loadComboEstados.
        /// </summary>
        public System.Collections.IEnumerable EstadosSource
        {
            get
            {
                return _estadosSource; 
            }
            set
            {
                _estadosSource = value;
                OnPropertyChanged("EstadosSource");
            }
        }

        /// <summary>
        /// Index into EstadosSource; loadComboEstados sets it to 0, so a fresh instance filters on
        /// the first entry.
        /// </summary>
        public int SelectedEstadoIndex
        {
            get
            {
                return _selectedEstadoIndex;
            }
            set
            {
                _selectedEstadoIndex = value;
                OnPropertyChanged("SelectedEstadoIndex");
            }
        }

        #endregion Search        

        #endregion Properties

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the InfTrabajadoresViewModel class.
        /// </summary>
        public InfTrabajadoresViewModel()
        {
            IsBusy = false;
        
            _filtroPais = String.Empty;
            _filtroProv = String.Empty;
            _filtroPob = String.Empty;
            _filtroCP = String.Empty;
            _filtroEmpresa = String.Empty;
            _filtroCategoria = String.Empty;
            _filtroEstado = String.Empty;

            // Must exist before loadComboEstados below adds to it.
            _listEstados= new List<string>();

            _containerTrabajadores = new BusinessContainer<TrabajadorBCtl>();


            loadComboEstados();

        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Starts the two-step load; it only sends the count request and returns, and the grid is
        /// filled later on the UI thread by the callbacks.
        /// </summary>
        public void loadTrabajadores()
        {
            try
            {
                var estados = EstadosSource as List<string>;
                int index = SelectedEstadoIndex;
               
                // Uses the translated combo text itself as the state filter; for example index 0
                // sends Translate("Activos"). An index outside 0..1 throws and ends in the catch
                // below.
                this.FiltroEstado = estados[index];
               

                IsBusy = true;


   
                // The argument order here must match ReadTrabajadorBCtlByFiltroAndPagination and
                // the filtros array in Imprimir, since all three send the same filter set with the
                // current user's code between CP and state.
                ServiceAccess.BrickControlService.Begin("CountTrabajadorBCtlByFiltro", countTrabajadoresBCtlCallback, null, FiltroPais, FiltroProv, FiltroPob, FiltroCP, UserInfo.CurrentUser.Codigo, FiltroEstado, FiltroCategoria, FiltroEmpresa);
            
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Mensajes.Mensajes.get("B092");

            }

        }

        /// <summary>
        /// Receives the row count; all work is posted to the UI thread because it updates the grid
        /// and bound properties.
        /// </summary>
        private void countTrabajadoresBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    // Cleared first so that a zero count binds an empty grid instead of the
                    // previous page.
                    _containerTrabajadores.Clear();

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // A null ReturnValue converts to 0 and takes the empty branch.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        
                        if (GrdMgr.TotalCount > 0)
                        {
                            // IsBusy stays true here; the page callback clears it. Page bounds
                            // come from GrdMgr, so the grid must be initialised before this point.
                            ServiceAccess.BrickControlService.Begin("ReadTrabajadorBCtlByFiltroAndPagination", readTrabajadoresBCtlPaginationCallback, null, FiltroPais, FiltroProv, FiltroPob, FiltroCP, UserInfo.CurrentUser.Codigo, FiltroEstado, FiltroCategoria, FiltroEmpresa, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            IsBusy = false;
                            // Binds the now empty container so the grid shows no rows rather than
                            // stale data.
                            GrdMgr.SetSource(typeof(TrabajadorBCtl), _containerTrabajadores);
                            GrdMgr.Refresh();
                        }
                    }
                    else
                    {
                        // A non-fault exception makes this cast throw InvalidCastException, which
                        // the same catch handles, so every failure shows message B092.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Mensajes.Mensajes.get("B092");
                }
            });
        }

        /// <summary>
        /// Configures paging, filtering, sorting, grouping and summaries with no adding or
        /// deleting, and the page size comes from the current user's report setting. Call once
        /// GrdMgr is assigned and before loadTrabajadores.
        /// </summary>
        public void initGridTrabajadores(XamWebGridPager xamWebGridPager)
        {
            try
            {
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.AllowSumary = true;

                // Runs before adding columns so calling this method again rebuilds the column list
                // from scratch.
                GrdMgr.ClearColumns();
                GrdMgr.addColumn("TrabajadorToString", "", "", Utility.Translator.Translate("Nombre"), false, true, 350, 200);
                GrdMgr.addColumn("CategoriaToString", "", "", Utility.Translator.Translate("Categoría"), false, true, 300, 150);
                GrdMgr.addColumn("DNI", "", "", Utility.Translator.Translate("Identificador Fiscal"), false, true, 150, 160);
                GrdMgr.addColumn("NroSeguridadSocial", "", "", Utility.Translator.Translate("Número Seguridad Social"), false, true, 250, 100);
                GrdMgr.addColumn("Empresa", "", "", Utility.Translator.Translate("Empresa"), false, true, 300, 150);
                GrdMgr.addDateColumn("FechaNacimiento", "", "", Utility.Translator.Translate("Fecha de Nacimiento"), false, true, 150);
                GrdMgr.addColumn("PaisToString", "", "", Utility.Translator.Translate("País"), false, true, 300, 150);
                GrdMgr.addColumn("Provincia", "", "", Utility.Translator.Translate("Estado/Provincia"), false, true, 300, 150);
                GrdMgr.addColumn("Poblacion", "", "", Utility.Translator.Translate("Población"), false, true, 250, 100);
                GrdMgr.addColumn("CodigoAPostal", "", "", Utility.Translator.Translate("Código Postal"), false, true, 250, 160);
                GrdMgr.addColumn("Domicilio", "", "", Utility.Translator.Translate("Dirección"), false, true, 250, 100);
                GrdMgr.addColumn("Email", "", "", Utility.Translator.Translate("Email"), false, true, 300, 150);
                GrdMgr.addColumn("Telefono", "", "", Utility.Translator.Translate("Teléfono"), false, true, 300, 150);
                GrdMgr.addColumn("FormacionToString", "", "", Utility.Translator.Translate("Formación"), false, true, 300, 150);
                GrdMgr.addColumn("SituacionFamiliarToString", "", "", Utility.Translator.Translate("Situación Familiar"), false, true, 300, 150);
                GrdMgr.addColumn("Hijos", "", "", Utility.Translator.Translate("Hijos"), false, true, 300, 150);
               
               
                // Called last, after all options and columns are set.
                GrdMgr.Start();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Final step of the load chain; IsBusy is cleared up front so both success and failure end
        /// the busy state.
        /// </summary>
        private void readTrabajadoresBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Replaces the container object rather than filling it, so the grid is
                        // rebound to the new instance right after.
                        _containerTrabajadores = clientEventArgs.LoadResult<BusinessContainer<TrabajadorBCtl>>();

                        GrdMgr.SetSource(typeof(TrabajadorBCtl), _containerTrabajadores);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;  
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Mensajes.Mensajes.get("B092"); 
                }
            });
        }

        

        /// <summary>
        /// Called from the constructor; the two entries' order fixes what SelectedEstadoIndex 0 and
        /// 1 mean in loadTrabajadores.
        /// </summary>
        private void loadComboEstados()
        {
            _listEstados.Add(Utility.Translator.Translate("Activos"));
            _listEstados.Add(Utility.Translator.Translate("Inactivos"));

            EstadosSource = _listEstados;

            this.SelectedEstadoIndex = 0;
        }

        /// <summary>
        /// Does nothing unless a load has found rows, since it checks GrdMgr.TotalCount, which only
        /// the count callback sets.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (GrdMgr.TotalCount > 0)
                {
                    IsBusy = true;

                    // The first entry is the report title and the rest are column headings with
                    // embedded line breaks; it lists fewer columns than the grid, leaving out the
                    // address, place and postal code fields.
                    string[] cabecera = new string[] { Utility.Translator.Translate("Listado de Trabajadores"), Utility.Translator.Translate("Nombre"), Utility.Translator.Translate("Categoría"), Utility.Translator.Translate("Identificador \nFiscal"), Utility.Translator.Translate("Número \nSeguridad \nSocial"), Utility.Translator.Translate("Empresa"), Utility.Translator.Translate("Fecha de \nNacimiento"), Utility.Translator.Translate("Email"), Utility.Translator.Translate("Teléfono"), Utility.Translator.Translate("Formación"), Utility.Translator.Translate("Situación \nFamiliar"), Utility.Translator.Translate("Hijos") };
                    // Same filter order as the count and page requests, so the printed report uses
                    // the current screen filters, including the state set by the last load.
                    string[] filtros = new string[] { FiltroPais, FiltroProv, FiltroPob, FiltroCP, UserInfo.CurrentUser.Codigo, FiltroEstado, FiltroCategoria, FiltroEmpresa };

                    // Sends GrdMgr.TotalCount rather than the page bounds the grid uses.
                    ServiceAccess.BrickControlService.Begin("ImprimirInformeBC", imprimirCallback, null, "Trabajadores", UserInfo.UserName, cabecera, filtros, GrdMgr.TotalCount, null, null);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al imprimir listado de Trabajadores");
            }
        }

        /// <summary>
        /// Handles the print result on the UI thread; the service returns an address string to
        /// open.
        /// </summary>
        private void imprimirCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var url = clientEventArgs.LoadResult<string>();

                        // An empty string takes the else branch, where ReturnValue is not a
                        // FaultException, so the as cast gives null and throwing it raises
                        // NullReferenceException, which ends in the translated print error.
                        if (url != string.Empty)
                        {
                            // HtmlPage.Window is not usable out of the browser in Silverlight, so
                            // that case opens the address by clicking a hyperlink button with
                            // target _blank.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                MyHyperlinkButton link;
                                link = new MyHyperlinkButton();
                                link.NavigateUri = new Uri(url);
                                link.TargetName = "_blank";
                                link.ClickMe();
                            }
                            else
                            {
                                // In the browser, navigates a window named "blank" to the returned
                                // address.
                                HtmlPage.Window.Navigate(new Uri(url), "blank");
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as FaultException;
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    // IsBusy was already cleared at the start of the callback, so this only sets
                    // the message.
                    MsgException = Utility.Translator.Translate("Error al imprimir listado de Trabajadores");
                }
            });
        }

        #endregion Methods

    }
}
