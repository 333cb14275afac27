/*
 * Drives a supplier report screen: it holds filter strings (country, province, town, postal code),
 * an active/inactive choice and tag lists, and feeds a paged grid through a GridManager. A load is
 * two chained asynchronous service calls. loadProveedores asks for a count with the current
 * filters, and its callback stores it in GrdMgr.TotalCount. If the count is positive, the callback
 * requests the page bounded by GrdMgr.BeginCount/EndCount, and that callback binds the result to
 * the grid. loadTags fetches the supplier tag values into the AND and/or OR lists chosen by
 * LoadTags, and Imprimir sends the filters to a print service and opens the returned URL. GrdMgr
 * is only set through its property and is used without null checks, so it is assigned and
 * initGridProveedores called before any load or print.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using System.Windows;

    using Zalvovex.BrickControl.Auxiliares;    

    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Comunes;
    using Zalvovex.Renrerix.Core.Terceros;
    using Zalvovex.BrickControl.Silverlight.UserControls;
    using Zalvovex.Renrerix.Core.Seguridad;
    using System.Windows.Browser;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.WCFClientCommons;
    using Mensajes = Zalvovex.BrickControl.Presentation.Mensajes;
    using ServiceAccess = Zalvovex.BrickControl.WCFClient.ServiceAccess;
 

    #endregion Using Directives
    public class InfProveedoresViewModel : ViewModelBase
    {

        #region Fields

        
        
        #region Search

        /// <summary>
        /// Filter values start empty and are sent in the order country, province, town, postal code
        /// to the count, page and print calls.
        /// </summary>
        private String _filtroPais = String.Empty;

        private String _filtroProv = String.Empty;

        private String _filtroPob = String.Empty;

        private String _filtroCP = String.Empty;

        /// <summary>
        /// Current page of suppliers: cleared at the start of each load, then replaced by the page
        /// callback's result and handed to the grid as its source.
        /// </summary>
        private BusinessContainer<ProveedorBCtl> _containerProveedores;

        /// <summary>
        /// Supplies page size, TotalCount and the BeginCount/EndCount page bounds; assigned from
        /// outside through GrdMgr.
        /// </summary>
        private GridManager _grdMgr;

        #endregion Search

        #region GestTag

        /// <summary>
        /// Entity key passed to ReadTagTipo to fetch the supplier tag type and its values.
        /// </summary>
        private const string ENTIDAD = "ENTITYSUPPLIER";
        
        /// <summary>
        /// Forwarded unchanged to the count and page calls; the print call's filter array does not
        /// carry it.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        
        /// <summary>
        /// Rebuilt by readTagTipoCallback when LoadTags is 0 or 1.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        
        /// <summary>
        ///     Lista de tdp filtradas en la capa presentacion
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;

        /// <summary>
        /// Chooses which lists readTagTipoCallback rebuilds: 0 both, 1 only AND, 2 only OR; any
        /// other value leaves both untouched.
        /// </summary>
        private int _loadTags;

        #endregion GestTag

        #region combo

        /// <summary>
        ///     _itemsCombo
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;

        /// <summary>
        ///     _sel
        /// </summary>
        private KeyValuePair<string, string> _sel;

        #endregion combo

        #endregion Fields

        #region Properties

        public GridManager GrdMgr
        {
            get
            {
                return _grdMgr;
            }
            // Plain setter with no change notification, unlike the filter properties.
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
                // Raises notification so bound views refresh; the value is not checked and is
                // passed as-is to the service calls.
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

        #endregion Search

        /// <summary>
        ///     Obtiene el combo _itemsCombo
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            // Read-only; the list is filled once in the constructor.
            get
            {
                return _itemsCombo;
            }
        }

        /// <summary>
        ///     Obtiene o establece la opción seleccionada del combo
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get
            {
                return _sel;
            }

            set
            {
                // The Key ("Activos" or "Inactivos") is what goes to the service, not the
                // translated label.
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        /// <summary>
        ///     Obtiene o establece la lista de tdp filtradas en la capa presentacion
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get
            {
                return _itemsTagsValoresAND;
            }

            set
            {
                // readTagTipoCallback fills the field first and then assigns it here, so the view
                // gets one notification for a complete list.
                _itemsTagsValoresAND = value;
                this.OnPropertyChanged("ItemsTagsValoresAND");
            }
        }

        /// <summary>
        ///     Obtiene o establece la lista de ValorTag
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get
            {
                return _itemsTagsValoresOR;
            }

            set
            {
                _itemsTagsValoresOR = value;
                this.OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        public List<string> ListaParametrosTags
        {
            get
            {
                return _listaParametrosTags;
            }
            set
            {
                // Only replacing the list raises notification; adding to it in place does not.
                _listaParametrosTags = value;

                OnPropertyChanged("ListaParametrosTags");
            }
        }

        public int LoadTags
        {
            get
            {
                return _loadTags;
            }

            set
            {
                // Set before calling loadTags, because the callback reads the field when the reply
                // arrives.
                _loadTags = value;
                OnPropertyChanged("LoadTags");
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the InfProveedoresViewModel class.
        /// </summary>
        public InfProveedoresViewModel()
        {
            IsBusy = false;
        
            _filtroPais = String.Empty;
            _filtroProv = String.Empty;
            _filtroPob = String.Empty;
            _filtroCP = String.Empty;

            // Keys stay untranslated for the service; values are translated for display.
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("Activos", Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("Inactivos", Utility.Translator.Translate("Inactivos")));
            // The first entry, key "Activos", is the default selection.
            SelectionCombo = ItemsCombo[0];

            // Empty until the first page arrives.
            _containerProveedores = new BusinessContainer<ProveedorBCtl>();


        }

        #endregion Constructors

        #region Methods

        public void loadProveedores()
        {
            try
            {
                // Stays true until one of the callbacks finishes.
                IsBusy = true;
           
                // Cleared before the count call so an old page is not kept in the container during
                // a new search.
                _containerProveedores.Clear();

                // Starts the asynchronous count; the reply is handled on
                // countProveedoresBCtlCallback.
                ServiceAccess.BrickControlService.Begin("CountProveedorBCtlByFiltro", countProveedoresBCtlCallback, null, FiltroPais, FiltroProv, FiltroPob, FiltroCP, SelectionCombo.Key, ListaParametrosTags);
            
            }
            catch (Exception)
            {
                // Only covers failures raised while starting the call; errors in the reply are
                // handled in the callback.
                IsBusy = false;
                MsgException = Mensajes.Mensajes.get("B092");

            }

        }

        private void countProveedoresBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Marshals to the UI thread because the grid manager and bound properties are touched.
            UiThread.BeginInvoke(delegate
            {
                try
                {
                        
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The returned count is converted to int; e.g. a reply of 57 sets
                        // TotalCount to 57.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        
                        // With zero results no page is requested, so IsBusy has to be cleared
                        // here.
                        if (GrdMgr.TotalCount > 0)
                        {

                            // Page bounds come from the grid manager after TotalCount is set, and
                            // the filters are resent unchanged.
                            ServiceAccess.BrickControlService.Begin("ReadProveedorBCtlByFiltroAndPagination", readProveedorBCtlPaginationCallback, null, FiltroPais, FiltroProv, FiltroPob, FiltroCP, SelectionCombo.Key, ListaParametrosTags, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            IsBusy = false;  
                        }
                    }
                    else
                    {
                        // A non-FaultException fails the cast with InvalidCastException; both
                        // cases end in the catch and show message B092.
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



        public void loadTags()
        {
            try
            {
                // Requests the supplier tag type; IsBusy is not changed for this call.
                ServiceAccess.BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception e)
            {
                // Only failures while starting the call land here.
                InformException = e;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var tagAux = clientEventArgs.LoadResult<TagTipo>();

                        // A null result or one with no values leaves both lists as they were.
                        if ((tagAux != null) && (tagAux.Valores.Count > 0))
                        {
                            // New collections replace the old ones, so values from a previous call
                            // do not accumulate.
                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            }
                            if (_loadTags == 0 || _loadTags == 2)
                            {
                                _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();
                            }

                            // Each value is added as (IdTagValor, Nombre) to every selected list;
                            // e.g. with LoadTags 2 only the OR list gets entries.
                            foreach (var tag in tagAux.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                {
                                    _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(tag.IdTagValor, tag.Nombre));
                                }
                                if (_loadTags == 0 || _loadTags == 2)
                                {
                                    _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(tag.IdTagValor, tag.Nombre));
                                }
                            }


                            // Assigning through the properties raises notification after the lists
                            // are full.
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
                        // ReturnValue is an Exception in this branch, so the as-cast yields it and
                        // the catch routes it to InformException.
                        throw (clientEventArgs.ReturnValue) as Exception;
                    }
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }


        public void initGridProveedores(XamWebGridPager xamWebGridPager)
        {
            try
            {
                // The pager is attached before the settings and columns below are applied.
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                // Page size comes from the current user's report row setting.
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.AllowSumary = true;

                // Columns are cleared first so repeated calls do not add duplicates.
                GrdMgr.ClearColumns();
                // The first argument names the supplier field shown; the header text is
                // translated.
                GrdMgr.addColumn("ProveedorToString", "", "", Utility.Translator.Translate("Nombre"), false, true, 350, 200);
                GrdMgr.addColumn("NombreComercial", "", "", Utility.Translator.Translate("Nombre Comercial"), false, true, 350, 200);
                GrdMgr.addColumn("Dni", "", "", Utility.Translator.Translate("Identificador Fiscal"), false, true, 350, 200);
                GrdMgr.addColumn("Direccion", "", "", Utility.Translator.Translate("Dirección"), false, true, 350, 200);
                GrdMgr.addColumn("CodigoPostal", "", "", Utility.Translator.Translate("Código Postal"), false, true, 150, 160);
                GrdMgr.addColumn("Poblacion_CodigoPostal", "", "", Utility.Translator.Translate("Población"), false, true, 300, 150);
                GrdMgr.addColumn("Provincia_CodigoProvincia", "", "", Utility.Translator.Translate("Estado/Provincia"), false, true, 300, 150);
                GrdMgr.addColumn("Pais_CodigoPais", "", "", Utility.Translator.Translate("País"), false, true, 300, 150);
                GrdMgr.addColumn("Telefono", "", "", Utility.Translator.Translate("Teléfono"), false, true, 300, 150);
                GrdMgr.addColumn("Fax", "", "", Utility.Translator.Translate("Fax"), false, true, 300, 150);
                GrdMgr.addColumn("Email", "", "", Utility.Translator.Translate("Email"), false, true, 300, 150);
                // The Telex field is shown under the "Sitio Web" header, matching the last print
                // header.
                GrdMgr.addColumn("Telex", "", "", Utility.Translator.Translate("Sitio Web"), false, true, 300, 150);
                // Called last, after every setting and column is in place.
                GrdMgr.Start();
            }
            catch (Exception e)
            {
                // Any failure goes back to the caller, unlike the other methods, which report it
                // on the view model.
                throw e;
            }
        }
        private void readProveedorBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    // Cleared before the result is checked, so it ends the busy state whether the
                    // page loads or fails.
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The container is replaced by the deserialized page rather than filled in
                        // place.
                        _containerProveedores = clientEventArgs.LoadResult<BusinessContainer<ProveedorBCtl>>();

                        // SetSource gets the item type and the new container, and Refresh redraws
                        // the grid.
                        GrdMgr.SetSource(typeof(ProveedorBCtl), _containerProveedores);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        // Service errors here go to InformException, while the count callback
                        // shows message B092.
                        var ex = (Exception)clientEventArgs.ReturnValue;
                        InformException = ex;                               
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Mensajes.Mensajes.get("B092");      
                }
            });
        }


        public void resetPagination()
        {
            try
            {
                // Failures are routed to InformException rather than thrown.
                GrdMgr.BeginPagination();
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        public void Imprimir()
        {
            try
            {
                // Relies on the last count; with no results nothing is sent and no message is
                // shown.
                if (GrdMgr.TotalCount > 0)
                {
                    IsBusy = true;

                    // The first entry is the report title; the twelve after it are the column
                    // headers, in the same order as the grid columns, with "\n" breaking the
                    // longer ones over two lines.
                    string[] cabecera = new string[] { Utility.Translator.Translate("Listado de Proveedores"), Utility.Translator.Translate("Nombre"), Utility.Translator.Translate("Nombre \nComercial"), Utility.Translator.Translate("Identificador \nFiscal"), Utility.Translator.Translate("Dirección"), Utility.Translator.Translate("Código \nPostal"), Utility.Translator.Translate("Población"), Utility.Translator.Translate("Estado/ \nProvincia"), Utility.Translator.Translate("País"), Utility.Translator.Translate("Teléfono"), Utility.Translator.Translate("Fax"), Utility.Translator.Translate("Email"), Utility.Translator.Translate("Sitio Web") };
                    // Five filters in the same order as the load calls; the tag parameters are not
                    // included.
                    string[] filtros = new string[] { FiltroPais, FiltroProv, FiltroPob, FiltroCP, SelectionCombo.Key };

                    // Sends the report name, the user name, the headers, the filters and the total
                    // row count; the reply is handled on imprimirCallback.
                    ServiceAccess.BrickControlService.Begin("ImprimirInformeBC", imprimirCallback, null, "Proveedores", UserInfo.UserName, cabecera, filtros, GrdMgr.TotalCount, null, null);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al imprimir listado de Proveedores");
            }
        }


        private void imprimirCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    // Cleared as soon as the reply arrives, before it is checked.
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var url = clientEventArgs.LoadResult<string>();

                        // An empty URL is treated as a failure: ReturnValue is not an exception
                        // here, so the as-cast gives null, and throwing null raises
                        // NullReferenceException, which the catch reports as the print error.
                        if (url != string.Empty)
                        {
                            // Out of the browser the HTML bridge is not available, so a hyperlink
                            // button is clicked in code to open the report in a new window.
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
                                // Inside the browser the page window navigates to the report URL.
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
                        // Non-fault exceptions fail this cast, but they reach the same catch.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    // Every failure, whatever its cause, shows the same translated print error
                    // message.
                    MsgException = Utility.Translator.Translate("Error al imprimir listado de Proveedores");
                }
            });
        }

        #endregion Methods

    }
}
