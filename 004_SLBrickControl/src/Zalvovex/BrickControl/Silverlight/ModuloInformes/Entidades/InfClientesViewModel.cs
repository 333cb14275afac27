/*
 * Backs a client report screen: country, province, town and postal-code filters, an
 * active/inactive choice and a tag list select clients, which are shown page by page in a grid and
 * can be printed. Loading is a chain of two asynchronous calls. loadClientes asks the service for
 * a count. countClientesBCtlCallback stores that count in GrdMgr and, only when it is above zero,
 * requests the current page, which readClientesBCtlPaginationCallback binds to the grid. GrdMgr
 * must be assigned from outside and set up by initGridClientes before loading or printing. Tag
 * pickers are filled separately by loadTags, steered by LoadTags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Mensajes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades
{
    public class InfClientesViewModel : ViewModelBase
    {
        /// <summary>
        /// The event is raised only through procesarMensaje, which passes its four arguments on
        /// unchanged.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;

        /// <summary>
        /// Holds the page last loaded. loadClientes empties it before each count, and
        /// readClientesBCtlPaginationCallback replaces it with the deserialized reply that is then
        /// given to the grid, so after the first load, Clear() empties the object the grid was
        /// given.
        /// </summary>
        private BusinessContainer<ClienteTercerosBCtl> _containerClientes;
        /// <summary>
        /// Nothing in this class creates the grid manager. The owner must assign it before
        /// initGridClientes, loadClientes or Imprimir, all of which dereference it.
        /// </summary>
        private GridManager _grdMgr;
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        /// <summary>
        /// The four filter strings go unchanged to the count request, the page request and
        /// printing. They start empty, and an empty string is sent as is when the user leaves a
        /// filter blank.
        /// </summary>
        private string _filtroPais = string.Empty;
        public string FiltroPais
        {
            get { return _filtroPais; }
            set
            {
                _filtroPais = value;
                OnPropertyChanged("FiltroPais");
            }
        }

        private string _filtroProv = string.Empty;
        public string FiltroProv
        {
            get { return _filtroProv; }
            set
            {
                _filtroProv = value;
                OnPropertyChanged("FiltroProv");
            }
        }

        private string _filtroPob = string.Empty;
        public string FiltroPob
        {
            get { return _filtroPob; }
            set
            {
                _filtroPob = value;
                OnPropertyChanged("FiltroPob");
            }
        }

        private string _filtroCP = string.Empty;
        public string FiltroCP
        {
            get { return _filtroCP; }
            set
            {
                _filtroCP = value;
                OnPropertyChanged("FiltroCP");
            }
        }
        
        /// <summary>
        /// Fixed two-entry list built in the constructor, with no setter. The untranslated key is
        /// what reaches the service, and the value is only the translated display text.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        /// <summary>
        /// SelectionCombo.Key is sent as the status filter. The constructor selects the first
        /// entry, so without a user change the filter is "Activos".
        /// </summary>
        private KeyValuePair<string, string> _sel;
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        /// <summary>
        /// Entity code sent with ReadTagTipo in loadTags.
        /// </summary>
        private const string ENTIDAD = "ENTITYCLIENT";

        /// <summary>
        /// Each pair is a tag value id and its name. readTagTipoCallback rebuilds this list
        /// whenever LoadTags is 0 or 1.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get { return _itemsTagsValoresAND; }
            set
            {
                _itemsTagsValoresAND = value;
                OnPropertyChanged("ItemsTagsValoresAND");
            }
        }

        /// <summary>
        /// Same content as the AND list, rebuilt whenever LoadTags is 0 or 2.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get { return _itemsTagsValoresOR; }
            set
            {
                _itemsTagsValoresOR = value;
                OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        /// <summary>
        /// Sent as the last filter of both the count and the page request. It starts as an empty
        /// list, not null.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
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
        /// Selects which tag lists readTagTipoCallback rebuilds: 0 rebuilds both, 1 only the AND
        /// list, 2 only the OR list, and any other value leaves both unchanged. The callback reads
        /// the field when the reply arrives, so the value at that moment decides.
        /// </summary>
        private int _loadTags;
        public int LoadTags
        {
            get { return _loadTags; }
            set
            {
                _loadTags = value;
                OnPropertyChanged("LoadTags");
            }
        }

        /// <summary>
        /// Starts with empty filters, the status combo on its first entry and an empty container;
        /// GrdMgr stays unassigned.
        /// </summary>
        public InfClientesViewModel()
        {
            base.IsBusy = false;
            _filtroPais = string.Empty;
            _filtroProv = string.Empty;
            _filtroPob = string.Empty;
            _filtroCP = string.Empty;
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("Activos", Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("Inactivos", Translator.Translate("Inactivos")));
            // Assigning through the property raises PropertyChanged for the initial selection.
            this.SelectionCombo = ItemsCombo[0];
            _containerClientes = new BusinessContainer<ClienteTercerosBCtl>();
        }

        #region Métodos

        #region 01. loadClientes

        public void loadClientes()
        {
            try
            {
                // IsBusy stays true across both service calls. It is lowered only when the count
                // is zero, when the page arrives, or on an error.
                base.IsBusy = true;
                _containerClientes.Clear();
                // Only the count is requested here; the page request is chained from the callback.
                // The arguments are positional and must follow the service operation's order:
                // country, province, town, postal code, status key, tag list.
                BrickControlService.Begin(
                    "CountClientesBCtlByFiltro"
                    , countClientesBCtlCallback
                    , null
                    , new object[] {
                            FiltroPais
                            , FiltroProv
                            , FiltroPob
                            , FiltroCP
                            , SelectionCombo.Key
                            , ListaParametrosTags });
            }
            catch (Exception ex)
            {
                // A failure while starting the call ends the load and reports the B092 text from
                // Mensajes through MsgException.
                base.IsBusy = false;
                MsgException = Mensajes.@get("B092");
            }
        }

        private void countClientesBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply is handled on the UI thread through UiThread, so GrdMgr and bound
            // properties are updated there.
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // The service reports failure by returning an Exception as ReturnValue rather
                    // than throwing. That case is rethrown so the single catch below handles it.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Example: a return value of 37 sets TotalCount to 37 and, being above
                        // zero, triggers the page request; a value of 0 ends the load. Imprimir
                        // later checks this same TotalCount.
                        this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        if (this.GrdMgr.TotalCount > 0)
                        {
                            // The same six filters are sent again, followed by GrdMgr.BeginCount
                            // and GrdMgr.EndCount, the bounds of the page the service should
                            // return.
                            BrickControlService.Begin("ReadClientesBCtlByFiltroAndPagination"
                                , readClientesBCtlPaginationCallback
                                , null
                                , new object[] {
                                        FiltroPais
                                        , FiltroProv
                                        , FiltroPob
                                        , FiltroCP
                                        , SelectionCombo.Key
                                        , ListaParametrosTags                                       
                                        , this.GrdMgr.BeginCount
                                        , this.GrdMgr.EndCount });
                        }
                        else
                        {
                            // With no rows there is nothing more to fetch, so the load ends here
                            // without touching the grid source.
                            base.IsBusy = false;
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure ends the load and reports B092, whether it is a fault returned
                    // by the count call, a failed conversion or an error starting the page call.
                    base.IsBusy = false;
                    MsgException = Mensajes.@get("B092");
                }
            });
        }

        #endregion

        #region 02. Grid

        /// <summary>
        /// Configures GrdMgr as a read-only, paged, sortable and groupable grid, then starts it.
        /// Call it after GrdMgr is assigned and before loadClientes.
        /// </summary>
        public void initGridClientes(XamWebGridPager xamWebGridPager)
        {
            try
            {
                this.GrdMgr.PagerXamWebGrid = xamWebGridPager;
                // The page size is taken from the current user's NumeroRegistrosInforme setting.
                this.GrdMgr.PageSize = Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosInforme;
                this.GrdMgr.Autosave = false;
                this.GrdMgr.AllowPagination = true;
                this.GrdMgr.AllowRecordFilter = true;
                this.GrdMgr.AllowSorting = true;
                this.GrdMgr.AllowGroupBy = true;
                this.GrdMgr.UseAddRowFeature = false;
                this.GrdMgr.AllowDelete = false;
                this.GrdMgr.AllowSumary = true;

                // Columns are rebuilt from scratch on each call. The first argument names the
                // ClienteTercerosBCtl property shown in the column, which is the same type later
                // given to SetSource.
                this.GrdMgr.ClearColumns();
                this.GrdMgr.addColumn("ClienteToString", "", "", Translator.Translate("Nombre"), false, true, 350, 200);
                this.GrdMgr.addColumn("NombreComercial", "", "", Translator.Translate("Nombre Comercial"), false, true, 350, 200);
                this.GrdMgr.addColumn("DNI", "", "", Translator.Translate("Identificador Fiscal"), false, true, 250, 150);
                this.GrdMgr.addColumn("Direccion", "", "", Translator.Translate("Dirección"), false, true, 350, 200);
                this.GrdMgr.addColumn("CodigoPostal", "", "", Translator.Translate("Código Postal"), false, true, 150, 160);
                this.GrdMgr.addColumn("Poblacion", "", "", Translator.Translate("Población"), false, true, 300, 150);
                this.GrdMgr.addColumn("Provincia_CodigoProvincia", "", "", Translator.Translate("Estado/Provincia"), false, true, 300, 150);
                this.GrdMgr.addColumn("Pais_CodigoPais", "", "", Translator.Translate("País"), false, true, 300, 150);
                this.GrdMgr.addColumn("Telefono", "", "", Translator.Translate("Teléfono"), false, true, 250, 150);
                this.GrdMgr.addColumn("Fax", "", "", Translator.Translate("Fax"), false, true, 250, 100);
                this.GrdMgr.addColumn("Mail", "", "", Translator.Translate("Email"), false, true, 300, 150);
                this.GrdMgr.addColumn("Telex", "", "", Translator.Translate("Sitio Web"), false, true, 300, 150);

                this.GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Final step of loadClientes: IsBusy is cleared first, so it drops on success and on
        /// failure alike.
        /// </summary>
        private void readClientesBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The reply is deserialized into a new container that replaces the field,
                        // so the next loadClientes clears this same object.
                        _containerClientes = clientEventArgs.LoadResult<BusinessContainer<ClienteTercerosBCtl>>();
                        // ClienteTercerosBCtl is passed as the element type, the type whose
                        // property names the columns in initGridClientes use.
                        this.GrdMgr.SetSource(typeof(ClienteTercerosBCtl), _containerClientes);
                        this.GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    base.IsBusy = false;
                    MsgException = Mensajes.@get("B092");
                }
            });
        }

        #endregion

        #region 03. loadTags

        /// <summary>
        /// Requests the tag type for ENTIDAD. No busy flag is set, and errors go to InformException
        /// rather than MsgException.
        /// </summary>
        public void loadTags()
        {
            try
            {
                BrickControlService.Begin(
                    "ReadTagTipo"
                    , readTagTipoCallback
                    , null
                    , new object[] { ENTIDAD, 1 });
            }
            catch (Exception ex)
            {
                base.InformException = ex;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();
                        // A null reply or a tag type with no values leaves both lists as they
                        // were.
                        if (tagTipo != null && tagTipo.Valores.Count > 0)
                        {
                            // New collections are built instead of clearing the old ones. They are
                            // assigned through the properties only after filling, so bound
                            // controls get a single change notification with the complete list.
                            // Example: LoadTags 1 and three values give a three-entry AND list and
                            // leave the OR list as it was.
                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            }
                            if (_loadTags == 0 || _loadTags == 2)
                            {
                                _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();
                            }
                            foreach (TagTipoValor valor in tagTipo.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                {
                                    _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(valor.IdTagValor, valor.Nombre));
                                }
                                if (_loadTags == 0 || _loadTags == 2)
                                {
                                    _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(valor.IdTagValor, valor.Nombre));
                                }
                            }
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
                        // The returned exception is rethrown so the catch below hands it to
                        // InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    base.InformException = ex;
                }
            });
        }
        #endregion

        #region 04. procesarMensaje

        /// <summary>
        /// Procesar las Funciones al llamar a InformMessage
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            // Does nothing when no handler is subscribed.
            if (this.OnMessageError != null)
            {
                this.OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        #endregion

        #region 05. Imprimir
        /// <summary>
        /// Printing runs only when the last load counted at least one row; otherwise the method
        /// returns without a service call.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (this.GrdMgr.TotalCount > 0)
                {
                    base.IsBusy = true;

                    // Index 0 is the report title. Indexes 1 to 12 are the column headers in the
                    // grid's column order, and the translation keys contain line breaks to split
                    // long headers.
                    string[] titulos = new string[13];
                    titulos[0] = Translator.Translate("Listado de Clientes");
                    titulos[1] = Translator.Translate("Nombre");
                    titulos[2] = Translator.Translate("Nombre \nComercial");
                    titulos[3] = Translator.Translate("Identificador \nFiscal");
                    titulos[4] = Translator.Translate("Dirección");
                    titulos[5] = Translator.Translate("Código \nPostal");
                    titulos[6] = Translator.Translate("Población");
                    titulos[7] = Translator.Translate("Estado/ \nProvincia");
                    titulos[8] = Translator.Translate("País");
                    titulos[9] = Translator.Translate("Teléfono");
                    titulos[10] = Translator.Translate("Fax");
                    titulos[11] = Translator.Translate("Email");
                    titulos[12] = Translator.Translate("Sitio Web");

                    // The five filter values sit in fixed positions: country, province, town,
                    // postal code, status key.
                    string[] items = new string[5];
                    items[0] = FiltroPais;
                    items[1] = FiltroProv;
                    items[2] = FiltroPob;
                    items[3] = FiltroCP;
                    items[4] = SelectionCombo.Key;

                    // Arguments are positional: report name, user name, headers, filters, the row
                    // count from the last load, and two nulls.
                    BrickControlService.Begin("ImprimirInformeBC", imprimirCallback, null, new object[] { "Clientes", 
                                                                                                            Zalvovex.BrickControl.Auxiliares.UserInfo.UserName, 
                                                                                                            titulos,
                                                                                                            items,
                                                                                                            this.GrdMgr.TotalCount,
                                                                                                            null,
                                                                                                            null });
                }
            }
            catch (Exception ex)
            {
                base.IsBusy = false;
                MsgException = Translator.Translate("Error al imprimir listado de Clientes");
            }
        }

        /// <summary>
        /// IsBusy is cleared on every reply. A non-empty string result is treated as the address of
        /// the generated document and opened in a new window.
        /// </summary>
        private void imprimirCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string urlDocument = clientEventArgs.LoadResult<string>();
                        if (urlDocument != string.Empty)
                        {
                            // Out of browser, a hyperlink button is clicked from code, because
                            // navigation through HtmlPage needs the browser host.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                // Navigation to fix outbrowser
                                MyHyperlinkButton link = new MyHyperlinkButton();
                                link.NavigateUri = new Uri(urlDocument);
                                link.TargetName = "_blank";
                                link.ClickMe();
                            }
                            else
                            {
                                // Inside the browser, the host window opens the address with
                                // target "blank".
                                System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(urlDocument), "blank");
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                        }
                    }
                    else
                    {
                        base.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    // Every failure here, including a fault reply, is reported with the same
                    // translated print-error text.
                    MsgException = Translator.Translate("Error al imprimir listado de Clientes");
                }
            });
        }
        #endregion

        #endregion
    }
}
