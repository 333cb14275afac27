/*
 * Backs a supplier grid screen. initGrid configures columns and paging on GrdMgr, which must be
 * assigned first. loadProveedores chains two service calls: a count, then a page read using the
 * search text, the combo key and the tag parameters. The returned container is then bound to the
 * grid. loadTags fills the AND and/or OR tag lists. CargarProveedor fetches the selected supplier
 * in full for a caller's handler, and ActualizarListado patches the local container after a save
 * or delete. Every service callback runs its body through UiThread.BeginInvoke before touching
 * view-model or grid state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Terceros;
using System.Windows.Controls.Primitives;
using System.ServiceModel;
using System.Windows.Browser;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public class ProveedoresGridViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by CargarProveedor and called in readProveedorBCtlCallback; only the latest handler
        /// is kept, so two overlapping loads both report to the second one.
        /// </summary>
        EventHandler ehCargarProveedor;
        /// <summary>
        /// Has no default value; it must be assigned through GrdMgr before initGrid or any other
        /// member that uses the grid is called.
        /// </summary>
        GridManager gridManager;
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }
        /// <summary>
        /// Entity key passed to ReadTagTipo to select which tag type's values are loaded.
        /// </summary>
        const string ENTIDAD = "ENTITYSUPPLIER";

        /// <summary>
        /// Casts whatever the grid reports as selected; a null selection gives null here.
        /// </summary>
        public ProveedorBCtl ProveedorBCtlSelected
        {
            get
            {
                return (ProveedorBCtl)GrdMgr.GetSelectedObject();
            }
        }

        /// <summary>
        /// Replaced wholesale by each successful page read, so a reference taken earlier points at
        /// an old page; ActualizarListado works on whichever instance is current.
        /// </summary>
        public BusinessContainer<ProveedorBCtl> _container = new
            BusinessContainer<ProveedorBCtl>();

        private ObservableCollection<KeyValuePair<Int64, string>> _itemsTagsValoresAND;
        public ObservableCollection<KeyValuePair<Int64, string>> ItemsTagsValoresAND
        {
            get { return _itemsTagsValoresAND; }
            set
            {
                _itemsTagsValoresAND = value;
                this.OnPropertyChanged("ItemsTagsValoresAND");
            }
        }

        private ObservableCollection<KeyValuePair<Int64, string>> _itemsTagsValoresOR;
        public ObservableCollection<KeyValuePair<Int64, string>> ItemsTagsValoresOR
        {
            get { return _itemsTagsValoresOR; }
            set
            {
                _itemsTagsValoresOR = value;
                this.OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        /// <summary>
        /// Passed unchanged to both the count and the page read, so both calls filter the same way;
        /// starts as an empty list.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        public List<string> ListaParametrosTags
        {
            get { return _listaParametrosTags; }
            set
            {
                _listaParametrosTags = value;
                this.OnPropertyChanged("ListaParametrosTags");
            }
        }


        /// <summary>
        /// Read by readTagTipoCallback when the reply arrives, not when loadTags is called: 0
        /// rebuilds both lists, 1 only AND, 2 only OR, any other value neither.
        /// </summary>
        private int _loadTags;
        public int LoadTags
        {
            get { return _loadTags; }
            set
            {
                _loadTags = value;
                this.OnPropertyChanged("LoadTags");
            }
        }

        private string _textBoxSearchText;
        public string TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value;
                this.OnPropertyChanged("TextBoxSearchText");
            }
        }

        /// <summary>
        /// Read-only to callers; filled once in the constructor with the two status entries.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        /// <summary>
        /// The Key ("Activos" or "Inactivos") is what is sent to the service; the Value is the
        /// translated label shown to the user.
        /// </summary>
        private KeyValuePair<string, string> _sel;
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                this.OnPropertyChanged("SelectionCombo");
            }
        }


        /// <summary>
        /// Constructor de la clase ProveedoresGridViewModel
        /// </summary>
        public ProveedoresGridViewModel()
        {
            this.IsBusy = false;

            // Empty rather than null, so the first search sends an empty string.
            this.TextBoxSearchText = String.Empty;
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("Activos", Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("Inactivos", Utility.Translator.Translate("Inactivos")));
            // Defaults the status filter to the first entry, "Activos".
            SelectionCombo = ItemsCombo[0];
        }

        /// <summary>
        /// Inicializa el grid
        /// </summary>
        public void initGrid(Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
        {
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = true;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = true;
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // Page size comes from the current user's setting rather than a fixed value.
            this.GrdMgr.PageSize = BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosGrid;

            // The name column is a hyperlink bound to ProveedorToString, the same property
            // ActualizarListado refreshes after a save.
            this.GrdMgr.addHyperLinkColumn(COL_NOMBRES, String.Empty, String.Empty, Utility.Translator.Translate("Nombre"), "Entidad", false, true, 20, 200, true);

            this.GrdMgr.addColumn(COL_DNI, String.Empty, String.Empty, Utility.Translator.Translate("Identificador Fiscal"), false, true, 20, 200);
            this.GrdMgr.addColumn(COL_TELEFONO, String.Empty, String.Empty, Utility.Translator.Translate("Teléfono"), false, true, 20, 100);
            this.GrdMgr.addColumn(COL_PAIS, String.Empty, String.Empty, Utility.Translator.Translate("País"), false, true, 20, 140);
            this.GrdMgr.addColumn(COL_PROVINCIA, String.Empty, String.Empty, Utility.Translator.Translate("Estado/Provincia"), false, true, 20, 140);
            this.GrdMgr.addColumn(COL_POBLACION, String.Empty, String.Empty, Utility.Translator.Translate("Población"), false, true, 20, 140);

            // The grid is bound to the current container, initially empty, so it shows no rows
            // until loadProveedores completes.
            this.GrdMgr.BeginPagination();
            this.GrdMgr.Start();
            this.GrdMgr.SetSource(typeof(ProveedorBCtl), _container);
            this.GrdMgr.AvoidEditingKeys = true;
            this.GrdMgr.Refresh();
        }

        /// <summary>
        /// Carga los Proveedores a partir del texto en el campo de búsqueda de Proveedor
        /// </summary>
        public void loadProveedores()
        {
            try
            {
                // Cleared again only at the end of the chain: after the page is bound, or in
                // either callback's error path.
                this.IsBusy = true;
                // Step one of two: the count uses the same filters as the page read that follows
                // in its callback.
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("CountProveedorBCtl", countProveedorBCtlCallback, null, this.TextBoxSearchText, this.SelectionCombo.Key, this.ListaParametrosTags);
            }
            catch (Exception ex)
            {
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }
        void countProveedorBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    // A returned exception is rethrown so the catch below handles it; if it is not
                    // a FaultException the cast fails, and that exception lands in the same catch.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount is set before the page request, which reads BeginCount and
                        // EndCount from GrdMgr afterwards.
                        this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadProveedorBCtlPagination", readProveedorBCtlPaginationCallback, null, this.TextBoxSearchText, this.SelectionCombo.Key, this.ListaParametrosTags,this.GrdMgr.BeginCount, this.GrdMgr.EndCount);

                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    // The exception detail is dropped; the user only gets a translated generic
                    // message through MsgException.
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Proveedores");

                }
            });
        }
        void readProveedorBCtlPaginationCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The container is replaced and the grid rebound to the new instance;
                        // AvoidEditingKeys is set again after SetSource, as in initGrid.
                        this._container = clientEventArgs.LoadResult<BusinessContainer<ProveedorBCtl>>();
                        this.GrdMgr.SetSource(typeof(ProveedorBCtl), _container);
                        this.GrdMgr.AvoidEditingKeys = true;
                        this.GrdMgr.Refresh();
                        // The busy flag is cleared only after the grid has been refreshed with the
                        // new page.
                        this.IsBusy = false;
                    }

                    else
                        throw (FaultException)clientEventArgs.ReturnValue;

                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Proveedores");

                }
            });
        }

        /// <summary>
        /// Carga los valores de los tags de la entidad
        /// </summary>
        public void loadTags()
        {
            try
            {
                // Unlike loadProveedores, this does not set IsBusy; errors go to InformException
                // instead of a message box.
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadTagTipo", this.readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        void readTagTipoCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Core.Comunes.TagTipo tagTipo = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.Comunes.TagTipo>();
                        // A null tag type, or one with no values, leaves both existing lists
                        // untouched.
                        if (tagTipo != null)
                        {
                            if (tagTipo.Valores.Count > 0)
                            {
                                // New collections are built in the backing fields and filled
                                // first. They are then assigned through the properties, so
                                // bindings get one change notification per list instead of one per
                                // item. For example, with LoadTags 1 and three values, the AND
                                // list becomes a new three-pair list and the OR list keeps its old
                                // instance.
                                if (_loadTags == 0 || _loadTags == 1)
                                    _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<Int64, string>>();
                                if (_loadTags == 0 || _loadTags == 2)
                                    _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<Int64, string>>();
                                foreach (Zalvovex.Renrerix.Core.Comunes.TagTipoValor tagValor in tagTipo.Valores)
                                {
                                    if (_loadTags == 0 || _loadTags == 1)
                                        _itemsTagsValoresAND.Add(new KeyValuePair<Int64, string>(tagValor.IdTagValor, tagValor.Nombre));
                                    if (_loadTags == 0 || _loadTags == 2)
                                        _itemsTagsValoresOR.Add(new KeyValuePair<Int64, string>(tagValor.IdTagValor, tagValor.Nombre));
                                }

                                if (_loadTags == 0 || _loadTags == 1)
                                    this.ItemsTagsValoresAND = _itemsTagsValoresAND;

                                if (_loadTags == 0 || _loadTags == 2)
                                    this.ItemsTagsValoresOR = _itemsTagsValoresOR;
                            }
                        }
                    }
                    else
                    {
                        // Here the returned value is rethrown via as Exception and reported
                        // through InformException, not MsgException.
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Only restarts paging on GrdMgr; it does not reload data, so loadProveedores must still
        /// be called to fetch a page.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                this.GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        // Columnas grid
        public const string COL_NOMBRES = "ProveedorToString";
        /// <summary>
        /// These names match ProveedorBCtl properties that ActualizarListado copies, so a saved
        /// supplier's row shows the new values after Refresh.
        /// </summary>
        const string COL_DNI = "Dni";
        const string COL_TELEFONO = "Telefono";
        const string COL_PAIS = "Pais_CodigoPais";
        const string COL_PROVINCIA = "Provincia_CodigoProvincia";
        const string COL_POBLACION = "Poblacion_CodigoPostal";

        #region Actions
        /// <summary>
        /// With no selected row nothing happens and the handler is not stored.
        /// </summary>
        public void CargarProveedor(System.EventHandler ehCargarProveedor)
        {
            try
            {
                ProveedorBCtl pvrBCtl = (ProveedorBCtl)GrdMgr.GetSelectedObject();
                if (pvrBCtl != null)
                {
                    this.ehCargarProveedor = ehCargarProveedor;
                    // The grid row is only a list item; the full record is requested by Codigo and
                    // handed to the stored handler when the reply arrives.
                    Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadProveedorBCtlConImagenPorDefecto", readProveedorBCtlCallback, null, pvrBCtl.Codigo);
                }
            }
            catch (Exception ex)
            {
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        void readProveedorBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate()
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    ProveedorBCtl pvrBCtl = clientEventArgs.LoadResult<ProveedorBCtl>();
                    // The handler receives the loaded supplier as its sender, with empty
                    // EventArgs.
                    if (this.ehCargarProveedor != null)
                        this.ehCargarProveedor(pvrBCtl, new EventArgs());
                }
                else
                {
                    Exception fex = clientEventArgs.ReturnValue as Exception;
                    new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), fex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
                }
            });
        }
        public void EliminarProveedor()
        {
            try
            {
                // Deletion is left to GrdMgr, which initGrid configured with AllowDelete set to
                // true.
                GrdMgr.Delete();
            }
            catch (Exception ex)
            {
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// "Grabado" updates the matching supplier or appends it, and "Eliminado" removes the first
        /// match. Any other string only refreshes the grid. Matching uses ProveedorBCtl.Equals.
        /// </summary>
        public void ActualizarListado(ProveedorBCtl objProveedorBCtl, string accion)
        {
            if (accion == "Grabado")
            {
                bool encontrado = false;
                foreach (ProveedorBCtl pvr in _container)
                {
                    if (pvr.Equals(objProveedorBCtl))
                    {
                        // The display fields behind the grid columns are copied one by one before
                        // Copy. notifyChanges is called after, so the bound row redraws.
                        pvr.Poblacion = objProveedorBCtl.Poblacion;
                        pvr.CodigoPostal = objProveedorBCtl.CodigoPostal;
                        pvr.Poblacion_CodigoPostal = objProveedorBCtl.Poblacion_CodigoPostal;
                        pvr.Provincia = objProveedorBCtl.Provincia;
                        pvr.CodigoProvincia = objProveedorBCtl.CodigoProvincia;
                        pvr.Provincia_CodigoProvincia = objProveedorBCtl.Provincia_CodigoProvincia;
                        pvr.Pais = objProveedorBCtl.Pais;
                        pvr.CodigoPais = objProveedorBCtl.CodigoPais;
                        pvr.Pais_CodigoPais = objProveedorBCtl.Pais_CodigoPais;
                        pvr.PrrCodM = objProveedorBCtl.PrrCodM;
                        pvr.ProveedorToString = objProveedorBCtl.ProveedorToString;
                        pvr.Copy(objProveedorBCtl);
                        pvr.notifyChanges();
                        encontrado = true;
                        break;
                    }
                }
                // A saved supplier not on the current page is appended to it; TotalCount is not
                // changed.
                if (!encontrado)
                    this._container.Add(objProveedorBCtl);
            }
            if (accion == "Eliminado")
            {
                foreach (ProveedorBCtl pvr in _container)
                {
                    if (pvr.Equals(objProveedorBCtl))
                    {
                        // Leaving the loop right after Remove avoids further enumeration over a
                        // collection that was just changed.
                        this._container.Remove(pvr);
                        break;
                    }
                }
            }

            // Runs for every accion, including unrecognised ones.
            this.GrdMgr.Refresh();
        }
        #endregion

        /// <summary>
        /// Adds no cleanup beyond the base class; ehCargarProveedor stays referenced.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

    }
}
