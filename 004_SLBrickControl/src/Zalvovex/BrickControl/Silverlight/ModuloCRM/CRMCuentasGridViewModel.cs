/*
 * Backs the CRM accounts list screen. It fills the status, classification and account-type filter
 * combos, sets up a paged grid through a GridManager assigned from outside, and asks the
 * BrickControl service for one page of accounts at a time. Every service call starts with
 * BrickControlService.Begin and is answered in a callback that posts its work onto UiThread before
 * touching bindable state. The usual order is initGrid, then loadTiposCuenta; its callback fills
 * the account-type combo and, when the user's CargarDatosGrid setting is on, runs the first
 * loadCuentas(true). The current page lives in _container, which ActualizarListado edits in place
 * after an account is saved or deleted elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Infragistics.Controls.Grids.Primitives;
using System.Windows.Threading;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using System.Linq.Expressions;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMCuentasGridViewModel : BrickControl.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Handler passed to CargarCuenta, kept here until the service answers. A second
        /// CargarCuenta before the first reply replaces it, so both replies go to the newest
        /// handler.
        /// </summary>
        private EventHandler ehCargarCuenta;
        private GridManager gridManager;

        /// <summary>
        /// Entity code sent to ReadTagTipo to fetch the tag values of accounts.
        /// </summary>
        private const string ENTIDAD = "CRMACCOUNT";

        /// <summary>
        /// Tag values offered for AND and OR filtering. Both lists are filled from the same
        /// ReadTagTipo reply, and LoadTags decides which of them is rebuilt.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        /// <summary>
        /// Rows of the page now shown. readCrmCuentasPaginationCallback replaces the whole
        /// container on each load, so ActualizarListado only ever sees the current page.
        /// </summary>
        public BusinessContainer<CrmCuentas> _container = new BusinessContainer<CrmCuentas>();
        /// <summary>
        /// Account types last returned by ReadCrmCuentasTipoActivos, used only to build the
        /// account-type combo.
        /// </summary>
        private BusinessContainer<CrmCuentasTipos> _tiposContainer = new BusinessContainer<CrmCuentasTipos>();
        /// <summary>
        /// Tag filter, passed unchanged as the second argument of ReadCrmCuentasPagination.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        /// <summary>
        /// 0 rebuilds both tag lists, 1 only the AND list and 2 only the OR list. Any other value
        /// leaves both lists untouched.
        /// </summary>
        private int _loadTags;
        private string _textBoxSearchText;

        //Lista Estado
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";
        private const string ESTADO_TODOS = "";
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;

        //LISTA CLASIFICACION
        private const string ESTADO_HOT = "Hot";
        private const string ESTADO_WARM = "Warm";
        private const string ESTADO_COLD = "Cold";
        /// <summary>
        /// Classification filter. Its keys are the same strings that getImageSource compares
        /// against CrmCuentas.Clasificacion to pick an icon.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboClasif;
        private KeyValuePair<string, string> _selClasif;

        // Tipos de Cuenta
        private ObservableCollection<KeyValuePair<string, string>> _itemsTipoCuenta;
        /// <summary>
        /// Keeps default(KeyValuePair), whose Key is null, until readEstadosCallback selects the
        /// first entry. A loadCuentas that runs earlier sends null as the type filter.
        /// </summary>
        private KeyValuePair<string, string> _selTipoCuenta;

        //Columnas del grid
        public const string COL_NOMBRES = "Nombre_CodigoNombre";
        private const string COL_TELEFONO = "Telefono";
        private const string COL_TIPO = "TipoCuenta_Desc";
        private const string COL_CLASE = "ImagenSituacion";

        //Columnas de localización
        private const string COL_PAIS = "Pais_CodigoPais";
        private const string COL_PROVINCIA = "Provincia_CodigoProvincia";
        private const string COL_POBLACION = "Poblacion_CodigoPostal";
        //Columnas BBD
        private const string COL_DESCRIPCION = "Descripcion";
        /// <summary>
        /// Never created in this class. The view must assign it before initGrid or any load method,
        /// because they all dereference it.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        public CrmCuentas CRMCuentaBCtlSelected
        {
            get
            {
                // Returns null when no row is selected; a selected object that is not a CrmCuentas
                // makes the cast throw.
                return GrdMgr.GetSelectedObject() != null ? (CrmCuentas)GrdMgr.GetSelectedObject() : null;
            }

        }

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

        public ObservableCollection<KeyValuePair<string, string>> ItemsComboClasif
        {
            get
            {
                return _itemsComboClasif;
            }
        }

        public KeyValuePair<string, string> SelectionComboClasif
        {
            get
            {
                return _selClasif;
            }
            set
            {
                _selClasif = value;
                OnPropertyChanged("SelectionComboClasif");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsComboTipoCuenta
        {
            get
            {
                return _itemsTipoCuenta;
            }
        }

        public KeyValuePair<string, string> SelectionComboTipoCuenta
        {
            get
            {
                return _selTipoCuenta;
            }
            set
            {
                _selTipoCuenta = value;
                OnPropertyChanged("SelectionComboTipoCuenta");
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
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
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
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
            get { return _listaParametrosTags; }
            set
            {
                _listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }

        public int LoadTags
        {
            get { return _loadTags; }
            set
            {
                _loadTags = value;
                OnPropertyChanged("LoadTags");
            }
        }


        public CRMCuentasGridViewModel()
        {
            IsBusy = false;
            TextBoxSearchText = string.Empty;
            // Combos

            //Activo-Inactivo
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Utility.Translator.Translate("Inactivos")));
            SelectionCombo = ItemsCombo[0];

            //Clasificacion
            _itemsComboClasif = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_TODOS, Utility.Translator.Translate("Todos")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_HOT, Utility.Translator.Translate("Caliente")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_WARM, Utility.Translator.Translate("Templada")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_COLD, Utility.Translator.Translate("Fría")));
            SelectionComboClasif = ItemsComboClasif[0];


        }

        /// <summary>
        /// Rebuilds the grid from scratch. Flags and pager are set before columns are added,
        /// BeginPagination and Start run once all columns exist, and only then is _container bound.
        /// The page size comes from the current user's NumeroRegistrosGrid.
        /// </summary>
        public void initGrid(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            GrdMgr.PageSize = Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosGrid;//PAGESIZE (NUMERO REGISTROS GRID)

            GrdMgr.addHyperLinkColumn(COL_NOMBRES, string.Empty, string.Empty, Utility.Translator.Translate("Nombre"), "Entidad", false, true, 110, 300, true);
            GrdMgr.addColumn(COL_TELEFONO, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono Fijo"), false, true, 50, 150);
            GrdMgr.addColumn(COL_POBLACION, string.Empty, string.Empty, Utility.Translator.Translate("Población"), false, true, 50, 150);
            GrdMgr.addColumn(COL_PROVINCIA, string.Empty, string.Empty, Utility.Translator.Translate("Estado/Provincia"), false, true, 50, 150);
            GrdMgr.addColumn(COL_PAIS, string.Empty, string.Empty, Utility.Translator.Translate("País"), false, true, 50, 200);
            GrdMgr.addColumn(COL_TIPO, string.Empty, string.Empty, Utility.Translator.Translate("Tipo Cuenta"), false, true, 50, 150);
            GrdMgr.addImageColumn(COL_CLASE, string.Empty, string.Empty, Utility.Translator.Translate("Situación"), 100, 16, 16);
            GrdMgr.addLargeTextColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate(COL_DESCRIPCION), false, true, 100, 300);
            GrdMgr.BeginPagination();
            GrdMgr.Start();

            // Binds whatever _container holds now; on the first call that is the empty container
            // created with the field.
            GrdMgr.SetSource(typeof(CrmCuentas), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Requests one page of accounts filtered by search text, tags, active flag, account type
        /// and classification; readCrmCuentasPaginationCallback handles the reply. reset=true calls
        /// BeginPagination before BeginCount and EndCount are read, so the request uses the window
        /// that call sets; false reuses the pager's current window.
        /// </summary>
        public void loadCuentas(bool reset)
        {
            try
            {
                IsBusy = true;

                // Only the Activos key counts as active; Inactivos sends false. This combo has no
                // entry for all states.
                bool activo = SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;
                if (reset)
                {
                    GrdMgr.BeginPagination();
                }
                // IsBusy stays true until the callback clears it. The argument order must match
                // the parameters of the service operation.
                BrickControlService.Begin("ReadCrmCuentasPagination", readCrmCuentasPaginationCallback, null, new object[] { TextBoxSearchText, ListaParametrosTags, activo, SelectionComboTipoCuenta.Key, SelectionComboClasif.Key, GrdMgr.BeginCount, GrdMgr.EndCount });
            }
            catch (Exception)
            {
                // Only failures in starting the call end up here; errors from the service arrive
                // in the callback.
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar Cuentas");
            }
        }

        /// <summary>
        /// Posts all its work to UiThread because it touches bindable properties and the grid.
        /// IsBusy is cleared before any error path. An Exception returned by the service is
        /// rethrown and reported through InformException, while a read the server marks as failed
        /// reports its messages through MsgException.
        /// </summary>
        private void readCrmCuentasPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke((System.Action)(() =>
             {
                 IsBusy = false;
                 try
                 {
                     if (clientEventArgs.ReturnValue is Exception == false)
                     {
                         BusinessReadResult<CrmCuentas> brr = clientEventArgs.LoadResult<BusinessReadResult<CrmCuentas>>();
                         if (brr.IsSuccess)
                         {
                             // The page replaces the container rather than being merged into it.
                             // TotalCount carries the total over all pages, while _container holds
                             // just this page.
                             _container = brr.Objects;

                             GrdMgr.TotalCount = brr.Total;
                             GrdMgr.SetSource(typeof(CrmCuentas), _container);
                             GrdMgr.Refresh();
                         }
                         else
                         {
                             MsgException = brr.getMessageErrors();
                         }
                     }
                     else
                     {
                         throw (clientEventArgs.ReturnValue as Exception);
                     }
                 }
                 catch (Exception ex)
                 {
                     InformException = ex;
                 }
             }));
        }

        /// <summary>
        /// Fetches the tag values of the account entity. Which lists get rebuilt depends on
        /// LoadTags when the reply arrives, not when the call starts.
        /// </summary>
        public void loadTags()
        {
            try
            {
                BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, new object[] { ENTIDAD, 1 });
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke((System.Action)(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception == false)
                    {
                        TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();
                        // A null reply or one with no values leaves both lists as they were.
                        if (tagTipo != null && tagTipo.Valores.Count > 0)
                        {
                            // Example: with LoadTags = 2 the AND list is skipped, a fresh OR list
                            // is created and every value is added to the OR list only.
                            if (_loadTags == 0 || _loadTags == 1)
                                _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            if (_loadTags == 0 || _loadTags == 2)
                                _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();

                            foreach (TagTipoValor item in tagTipo.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                    _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(item.IdTagValor, item.Nombre));
                                if (_loadTags == 0 || _loadTags == 2)
                                    _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(item.IdTagValor, item.Nombre));
                            }

                            // The lists were built in the fields without notification; reassigning
                            // them through the properties raises PropertyChanged so bindings pick
                            // up the new collections.
                            if (_loadTags == 0 || _loadTags == 1)
                                ItemsTagsValoresAND = _itemsTagsValoresAND;
                            if (_loadTags == 0 || _loadTags == 2)
                                ItemsTagsValoresOR = _itemsTagsValoresOR;

                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Loads the full selected account and passes it to the handler as the sender argument.
        /// When no row is selected nothing is sent and the handler is not stored.
        /// </summary>
        public void CargarCuenta(EventHandler ehCargarCuenta)
        {
            try
            {
                if (GrdMgr.GetSelectedObject() != null)
                {
                    this.ehCargarCuenta = ehCargarCuenta;
                    BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentasCallback, null, new object[] { ((CrmCuentas)GrdMgr.GetSelectedObject()).Codigo });
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar Cuenta");
            }
        }

        /// <summary>
        /// Invokes the stored handler with the loaded account. Any failure here ends as the generic
        /// "Error al cargar Cuenta" message.
        /// </summary>
        private void readCrmCuentasCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke((System.Action)(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception == false)
                    {
                        if (ehCargarCuenta != null)
                            ehCargarCuenta(clientEventArgs.LoadResult<CrmCuentas>(), new EventArgs());

                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as FaultException);
                    }
                }
                catch
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Cuenta");
                }
            }));
        }

        /// <summary>
        /// Deletion is left entirely to the grid manager, which initGrid set up with AllowDelete
        /// and Autosave.
        /// </summary>
        public void EliminarCuenta()
        {
            try
            {
                GrdMgr.Delete();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al eliminar Cuenta");
            }
        }

        /// <summary>
        /// Syncs the current page after an account was saved ("Grabado") or deleted ("Eliminado")
        /// elsewhere, matching rows with CrmCuentas.Equals; any other accion only rebinds the grid.
        /// A saved account that is not on the page is appended, so the page can hold one row more
        /// than PageSize until the next load.
        /// </summary>
        public void ActualizarListado(CrmCuentas objCrmCuentas, string accion)
        {
            if (accion == "Grabado")
            {
                bool reemplazado = false;
                foreach (CrmCuentas c in _container)
                {
                    if (c.Equals(objCrmCuentas))
                    {
                        // The grid-bound fields are set explicitly, then Copy takes the rest from
                        // objCrmCuentas and notifyChanges refreshes the row's bindings.
                        c.Poblacion_CodigoPostal = objCrmCuentas.Poblacion_CodigoPostal;
                        c.Provincia_CodigoProvincia = objCrmCuentas.Provincia_CodigoProvincia;
                        c.Pais_CodigoPais = objCrmCuentas.Pais_CodigoPais;
                        c.Nombre_CodigoNombre = objCrmCuentas.Nombre_CodigoNombre;
                        c.TipoCuenta_Desc = objCrmCuentas.TipoCuenta_Desc;
                        getImageSource(c);

                        c.Copy(objCrmCuentas);
                        c.notifyChanges();
                        reemplazado = true;
                        break;
                    }
                }
                if (!reemplazado)
                    _container.Add(objCrmCuentas);
            }
            if (accion == "Eliminado")
            {
                foreach (CrmCuentas c in _container)
                {
                    if (c.Equals(objCrmCuentas))
                    {
                        // Only the first matching row is removed. The loop stops right after the
                        // removal instead of going on over the changed container.
                        _container.Remove(c);
                        break;
                    }
                }
            }

            // Rebinding and refreshing makes the grid show the rows that were added or removed.
            GrdMgr.SetSource(typeof(CrmCuentas), _container);
            GrdMgr.Refresh();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        #region Auxiliares

        /// <summary>
        /// Sets ImagenSituacion to the icon for Cold, Warm or Hot. Any other Clasificacion, or a
        /// null account, leaves it unchanged.
        /// </summary>
        public void getImageSource(CrmCuentas crmCuentas)
        {
            if (crmCuentas != null)
            {
                switch (crmCuentas.Clasificacion)
                {
                    case ESTADO_COLD:
                        crmCuentas.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Cuentas/Cold.png";
                        break;
                    case ESTADO_WARM:
                        crmCuentas.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Cuentas/Warm.png";
                        break;
                    case ESTADO_HOT:
                        crmCuentas.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Cuentas/Hot.png";
                        break;
                }
            }
        }

        /// <summary>
        /// Requests the active account types; its callback also starts the first automatic account
        /// load.
        /// </summary>
        public void loadTiposCuenta()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadCrmCuentasTipoActivos", readEstadosCallback, null, new object[0]);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar los Estados");
            }
        }

        private void readEstadosCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke((System.Action)(() =>
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception == false)
                    {
                        //load estados
                        _tiposContainer = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasTipos>>();
                        if (_tiposContainer != null)
                        {
                            _itemsTipoCuenta = new ObservableCollection<KeyValuePair<string, string>>();
                            _itemsTipoCuenta.Add(new KeyValuePair<string, string>("", Utility.Translator.Translate("Todos")));

                            foreach (CrmCuentasTipos estado in _tiposContainer)
                            {
                                _itemsTipoCuenta.Add(new KeyValuePair<string, string>(estado.IdCuentaTipo.ToString(), estado.Nombre));
                            }
                            // ItemsComboTipoCuenta has no setter, so the change is announced by
                            // hand before the first entry is selected.
                            this.OnPropertyChanged("ItemsComboTipoCuenta");
                            SelectionComboTipoCuenta = ItemsComboTipoCuenta[0];
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }

                    //Carga de cuentas automática
                    if (Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid)
                    {
                        // Runs whenever the reply was not an exception, even if the type list came
                        // back null, and always restarts at the first page.
                        loadCuentas(true);
                    }
                }
                catch (Exception)
                {
                    // Failures while building the combo are reported with the same message about
                    // loading states.
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar los Estados");
                }
            }));
        }

        #endregion
    }
}
