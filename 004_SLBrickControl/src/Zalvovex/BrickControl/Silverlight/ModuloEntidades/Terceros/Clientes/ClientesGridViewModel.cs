/*
 * View model for a paged client grid. It sets up the grid columns and loads one page of clients
 * through two chained asynchronous service calls: a count first, then the page itself. Both calls
 * use the same filters: search text, the active/inactive combo key and the tag parameter list. It
 * also fills the AND/OR tag value lists and loads a full client for a caller-supplied handler.
 * After an edit it patches the local container in place instead of reloading. GrdMgr is never
 * created here, so it must be assigned before initGrid or any other method that uses it, and
 * initGrid must run before loadClientes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.Comunes;



namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public class ClientesGridViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the handler passed to CargarCliente until its callback fires. Only the latest one
        /// is kept, so if two loads overlap, both results go to the handler from the most recent
        /// call.
        /// </summary>
        EventHandler ehCargarCliente;
        private GridManager gridManager;
        /// <summary>
        /// Entity key sent to ReadTagTipo, so the tag values loaded belong to clients.
        /// </summary>
        const string ENTIDAD = "ENTITYCLIENT";

        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        /// <summary>
        /// Returns null when nothing is selected. The cast throws if the grid's selected object is
        /// not a ClienteTercerosBCtl.
        /// </summary>
        public ClienteTercerosBCtl ClienteTercerosBCtlSelected
        {
            get
            {
                if (GrdMgr.GetSelectedObject() != null)
                    return (ClienteTercerosBCtl)GrdMgr.GetSelectedObject();
                else
                    return null;
            }
        }

        /// <summary>
        /// Starts empty and is bound by initGrid. Each page load replaces the instance rather than
        /// refilling it, so any reference held outside this class goes stale after a load.
        /// </summary>
        public BusinessContainer<ClienteTercerosBCtl> _container = new BusinessContainer<ClienteTercerosBCtl>();

        private ObservableCollection<KeyValuePair<Int64, string>> _itemsTagsValoresAND;
        private ObservableCollection<KeyValuePair<Int64, string>> _itemsTagsValoresOR;
        private int _loadTags;
        /// <summary>
        /// Column keys passed to the grid manager. They share names with the ClienteTercerosBCtl
        /// members that ActualizarListado copies, such as ClienteToString and
        /// Poblacion_CodigoPostal.
        /// </summary>
        public const string COL_NOMBRES = "ClienteToString";
        private const string COL_DNI = "DNI";
        private const string COL_TELEFONO = "Telefono";
        private const string COL_PAIS = "Pais_CodigoPais";
        private const string COL_PROVINCIA = "Provincia_CodigoProvincia";
        private const string COL_POBLACION = "Poblacion_CodigoPostal";
        private string _textBoxSearchText;
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        /// <summary>
        /// Only the Key ("Activos" or "Inactivos", never the translated text) is sent to the
        /// service as the filter.
        /// </summary>
        private KeyValuePair<string, string> _sel;
        /// <summary>
        /// Sent unchanged with both the count request and the page request, so both apply the same
        /// tag filter.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();

        public string TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value;
                OnPropertyChanged("TextBoxSearchText");

            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get 
            {
                return _itemsCombo; 
            }
        }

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

        public ObservableCollection<KeyValuePair<Int64, string>> ItemsTagsValoresAND
        {
            get
            {
                return _itemsTagsValoresAND;
            }
            set
            {
                _itemsTagsValoresAND = value;
                OnPropertyChanged("ItemsTagsValoresAND");
            }
        }
        public ObservableCollection<KeyValuePair<Int64, string>> ItemsTagsValoresOR
        {
            get
            {
                return _itemsTagsValoresOR;
            }
            set
            {
                _itemsTagsValoresOR = value;
                OnPropertyChanged("ItemsTagsValoresOR");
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
                _listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }

        /// <summary>
        /// Chooses which lists readTagTipoCallback rebuilds: 0 rebuilds both, 1 only the AND list,
        /// 2 only the OR list, and any other value leaves both untouched.
        /// </summary>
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
        /// The combo keys stay untranslated because they are sent to the service, while the values
        /// shown are translated. The first entry, "Activos", is the default selection.
        /// </summary>
        public ClientesGridViewModel(): base()
        {
            IsBusy = false;
            TextBoxSearchText = string.Empty;

            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("Activos", Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("Inactivos", Utility.Translator.Translate("Inactivos")));

            SelectionCombo = ItemsCombo[0];
        }

        /// <summary>
        /// The steps run in a fixed order: feature flags and pager, then the six columns, then
        /// pagination and start, then binding the current container and refreshing.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // Page size comes from the current user's setting, so each user can see a different
            // number of rows per page.
            GrdMgr.PageSize = BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.addHyperLinkColumn(COL_NOMBRES, string.Empty, string.Empty, Utility.Translator.Translate("Nombre"), "Entidad", false, true, 20, 200, true);
            GrdMgr.addColumn(COL_DNI, string.Empty, string.Empty, Utility.Translator.Translate("Identificador Fiscal"), false, true, 20, 200);
            GrdMgr.addColumn(COL_TELEFONO, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono"), false, true, 20, 100);
            GrdMgr.addColumn(COL_PAIS, string.Empty, string.Empty, Utility.Translator.Translate("País"), false, true, 20, 140);
            GrdMgr.addColumn(COL_PROVINCIA, string.Empty, string.Empty, Utility.Translator.Translate("Estado/Provincia"), false, true, 20, 140);
            GrdMgr.addColumn(COL_POBLACION, string.Empty, string.Empty, Utility.Translator.Translate("Población"), false, true, 20, 140);

            GrdMgr.BeginPagination();
            GrdMgr.Start();
            // At this point the container is the initial empty one. A later loadClientes replaces
            // it and binds the page it receives.
            GrdMgr.SetSource(typeof(ClienteTercerosBCtl), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Starts the count, then page chain. IsBusy stays true across both calls and is cleared
        /// only by the page callback or by an error path.
        /// </summary>
        public void loadClientes()
        {
            try
            {
                IsBusy = true;
                // This catch covers only a failure to start the call. Errors from the service
                // arrive later as an Exception in the callback's ReturnValue.
                WCFClient.ServiceAccess.BrickControlService.Begin("CountClienteTercerosBCtl", countClienteTercerosBCtlCallback, null,TextBoxSearchText,SelectionCombo.Key, ListaParametrosTags);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar Clientes");
            }
        }

        private void countClienteTercerosBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Runs on the UI thread, because it updates the grid and the IsBusy and MsgException
            // properties that bindings watch.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount is set before BeginCount and EndCount are read. The page
                        // bounds therefore come from the grid manager after it knows the total.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        // Sends the same filters as the count, but in a different argument order:
                        // search text, page bounds, combo key, tags. IsBusy is not cleared here,
                        // because the chain continues.
                        WCFClient.ServiceAccess.BrickControlService.Begin("ReadClienteTercerosBCtlPagination", readClienteTercerosBCtlPaginationCallback, null, TextBoxSearchText, GrdMgr.BeginCount, GrdMgr.EndCount, SelectionCombo.Key,ListaParametrosTags);
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Clientes");
                }
            });
        }

        private void readClienteTercerosBCtlPaginationCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared first, so both the success and failure paths end with the view not
                    // busy.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The container now holds only the received page, so ActualizarListado
                        // later searches just this page.
                        _container = clientEventArgs.LoadResult<BusinessContainer<ClienteTercerosBCtl>>();
                        GrdMgr.SetSource(typeof(ClienteTercerosBCtl), _container);
                        GrdMgr.Refresh();
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Clientes");
                }
            });
        }

        /// <summary>
        /// Errors here go to InformException instead of MsgException, and IsBusy is never touched,
        /// so tag loading does not block the grid.
        /// </summary>
        public void loadTags()
        {
            try
            {
                WCFClient.ServiceAccess.BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        private void readTagTipoCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo tt = clientEventArgs.LoadResult<TagTipo>();
                        // When the tag type is null or has no values, the existing lists are kept
                        // as they are instead of being cleared.
                        if (tt != null && tt.Valores.Count > 0)
                        {
                            // Fresh collections are created only for the lists selected by
                            // LoadTags, so the list that is not selected keeps its old instance
                            // and contents.
                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                _itemsTagsValoresAND = new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<Int64, string>>();
                            }

                            if (_loadTags == 0 || _loadTags == 2)
                            {
                                _itemsTagsValoresOR = new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<Int64, string>>();
                            }

                            // Each value becomes an (IdTagValor, Nombre) pair. For example, with
                            // LoadTags = 2 and three values, only the OR list is rebuilt, with
                            // three entries, and the AND list is unchanged.
                            foreach (TagTipoValor tv in tt.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                {
                                    _itemsTagsValoresAND.Add(new KeyValuePair<Int64, string>(tv.IdTagValor, tv.Nombre));
                                }

                                if (_loadTags == 0 || _loadTags == 2)
                                {
                                    _itemsTagsValoresOR.Add(new KeyValuePair<Int64, string>(tv.IdTagValor, tv.Nombre));
                                }
                            }

                            // The fields are assigned back through the properties only after they
                            // are fully filled. This raises one change notification per list, so
                            // bindings pick up the complete new collection.
                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                this.ItemsTagsValoresAND = _itemsTagsValoresAND;
                            }

                            if (_loadTags == 0 || _loadTags == 2)
                            {
                                this.ItemsTagsValoresOR = _itemsTagsValoresOR;
                            }
                        }
                    }
                    else
                        throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }

        /// <summary>
        /// Any exception is turned into a user message, and the busy flag is cleared.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al refrescar paginacion");
            }
        }

        /// <summary>
        /// Does nothing when no row is selected. Otherwise it stores the handler and requests the
        /// selected client by Codigo.
        /// </summary>
        public void CargarCliente(EventHandler ehCargarCliente)
        {
            try
            {
                if ((ClienteTercerosBCtl)GrdMgr.GetSelectedObject() != null)
                {
                    this.ehCargarCliente = ehCargarCliente;
                    // The selected item is cast to its ClienteTerceros base to read Codigo, the
                    // key sent to the service.
                    WCFClient.ServiceAccess.BrickControlService.Begin("ReadClienteTercerosBCtlConImagenPorDefecto", readClienteTercerosBCtlCallback, null, ((ClienteTerceros)((ClienteTercerosBCtl)GrdMgr.GetSelectedObject())).Codigo);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar Cliente");
            }
        }

        private void readClienteTercerosBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The loaded client is passed as the handler's sender argument, with empty
                        // EventArgs. With no stored handler, the result is dropped.
                        if (ehCargarCliente != null)
                        {
                            ehCargarCliente.Invoke(clientEventArgs.LoadResult<ClienteTercerosBCtl>(), new EventArgs());
                        }
                    }
                    else
                        throw clientEventArgs.ReturnValue as FaultException;
                }
                catch
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Cliente");
                }
            });
        }

        /// <summary>
        /// Deletion is left entirely to the grid manager. Only an exception thrown here becomes the
        /// "Error al eliminar Cliente" message.
        /// </summary>
        public void EliminarCliente()
        {
            try
            {
                GrdMgr.Delete();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al eliminar Cliente");
            }
        }

        /// <summary>
        /// "Grabado" updates the matching item or appends a new one, and "Eliminado" removes the
        /// match. Any other string changes nothing but still refreshes the grid. Items are matched
        /// with Equals.
        /// </summary>
        public void ActualizarListado(ClienteTercerosBCtl objClienteTercerosBCtl, string accion)
        {
            if (accion == "Grabado")
            {
                // Set to true when a match is found and updated. The object is appended only when
                // it stays false.
                bool esNuevo = false;

                foreach (ClienteTercerosBCtl objClienteTercerosBCtlBD in _container)
                {
                    if (objClienteTercerosBCtlBD.Equals(objClienteTercerosBCtl))
                    {
                        // The location fields (description, code and combined display value),
                        // CltCodM and ClienteToString are assigned one by one before Copy runs.
                        // notifyChanges then lets the bound row pick up the new values.
                        objClienteTercerosBCtlBD.Poblacion = objClienteTercerosBCtl.Poblacion;
                        objClienteTercerosBCtlBD.CodigoPostal = objClienteTercerosBCtl.CodigoPostal;
                        objClienteTercerosBCtlBD.Poblacion_CodigoPostal = objClienteTercerosBCtl.Poblacion_CodigoPostal;
                        objClienteTercerosBCtlBD.Provincia = objClienteTercerosBCtl.Provincia;
                        objClienteTercerosBCtlBD.CodigoProvincia = objClienteTercerosBCtl.CodigoProvincia;
                        objClienteTercerosBCtlBD.Provincia_CodigoProvincia = objClienteTercerosBCtl.Provincia_CodigoProvincia;
                        objClienteTercerosBCtlBD.Pais = objClienteTercerosBCtl.Pais;
                        objClienteTercerosBCtlBD.CodigoPais = objClienteTercerosBCtl.CodigoPais;
                        objClienteTercerosBCtlBD.Pais_CodigoPais = objClienteTercerosBCtl.Pais_CodigoPais;

                        objClienteTercerosBCtlBD.CltCodM = objClienteTercerosBCtl.CltCodM;
                        objClienteTercerosBCtlBD.ClienteToString = objClienteTercerosBCtl.ClienteToString;

                        objClienteTercerosBCtlBD.Copy(objClienteTercerosBCtl);
                        objClienteTercerosBCtlBD.notifyChanges();
                        esNuevo = true;
                        break;
                    }
                }

                // A saved client that is not in the current page's container, such as one just
                // created, is added at the end.
                if (!esNuevo)
                    _container.Add(objClienteTercerosBCtl);
                
            }

            if (accion == "Eliminado")
            {
                foreach (ClienteTercerosBCtl objClienteTercerosBCtlBD in _container)
                {
                    if (objClienteTercerosBCtlBD.Equals(objClienteTercerosBCtl))
                    {
                        // The break right after Remove stops the loop, so enumeration does not
                        // continue over the container it has just changed.
                        _container.Remove(objClienteTercerosBCtlBD);
                        break;
                    }
                }
            }

            // Runs for every accion value, including unrecognized ones.
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Adds no cleanup of its own. The stored handler and the container are left as they are.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
