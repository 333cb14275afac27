/*
 * Loads, filters and pages CRM opportunities into a grid, and handles opening, deleting and
 * refreshing single rows. The constructor fills the active/inactive and classification combos.
 * initGrid defines the columns and binds the shared _container. loadOportunidades sends the filter
 * values and the grid's BeginCount/EndCount window to the BrickControl service. Every service call
 * is asynchronous, and its callback runs its work through UiThread.BeginInvoke before touching
 * bound properties, IsBusy, MsgException or InformException. loadEstados fills the state combo and
 * then, when the user's CargarDatosGrid flag is set, starts the first opportunity load; row
 * actions read GrdMgr's selected object and return results through EventHandler fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;

using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMOportunidadesGridViewModel : ViewModelBase
    {
        #region Members
        /// <summary>
        /// Set by CargarOportunidad and invoked by readCrmOportunidadCallback with the loaded
        /// opportunity as sender; only the handler from the latest call is kept.
        /// </summary>
        private EventHandler ehCargarOportunidad;
        /// <summary>
        /// Public hook invoked by readCrmCuentaCallback with the loaded CrmCuentas as sender and
        /// the client event args as the second argument; nothing is raised when it is null.
        /// </summary>
        public EventHandler ehCargarCuenta;
        /// <summary>
        /// Null until GrdMgr is assigned from outside; initGrid, CRMOportunidadSelected and every
        /// row action dereference it, so it must be set first.
        /// </summary>
        private GridManager gridManager = null;

        /// <summary>
        /// Entity key passed to ReadTagTipo by loadTags.
        /// </summary>
        private const string ENTIDAD = "CRMOPPORTUNITY";

      
	    private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
	    private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        /// <summary>
        /// Selects which tag lists readTagTipoCallback rebuilds: 0 both, 1 only AND, 2 only OR; any
        /// other value rebuilds neither.
        /// </summary>
        private int _loadTags;
        private string _textBoxSearchText;
        /// <summary>
        /// Column keys match CrmOportunidades property names, as ActualizarListado and
        /// getImageSource write Nombre_CodigoNombre, Cliente_DescCuenta, Estado_NombreCompuesto and
        /// ImagenSituacion directly.
        /// </summary>
        public const string COL_NOMBRES = "Nombre_CodigoNombre";
        internal const string COL_CLIENTE = "Cliente_DescCuenta";
        private const string COL_ESTADO = "Estado_NombreCompuesto";
        private const string COL_CLASE = "ImagenSituacion";
        private const string COL_PROB = "Probabilidad";
        private const string COL_ASIG = "Responsable";
        private const string COL_IMPORTE = "ImporteOferta";
        private const string COL_MONEDA = "IdMonedaOferta";
        private const string COL_FECHACIERRE = "FechaEstimadaCierre";

        // Desde - Hasta
        private DateTime _FechaIni;
        /// <summary>
        /// Both dates start as DateTime.MinValue, which loadOportunidades treats as "not set" and
        /// so skips the range check.
        /// </summary>
        private DateTime _FechaFin;

        // Combo activo/inactivo
        private const string ESTADO_ACTIVO = "A";
        /// <summary>
        /// Only the "A" key turns into true for the estado flag sent by loadOportunidades.
        /// </summary>
        private const string ESTADO_INACTIVO = "I";
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;

        // Combo clasificacion 
        private const string ESTADO_TODOS = "";
        private const string ESTADO_HOT = "Hot";
        private const string ESTADO_WARM = "Warm";
        private const string ESTADO_COLD = "Cold";
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboClasif;
        private KeyValuePair<string, string> _selClasif;

        // Combo estados
        private ObservableCollection<KeyValuePair<string, string>> _itemsEstado;
        /// <summary>
        /// _itemsEstado stays null until readEstadosCallback builds it, so before then
        /// SelectionComboEstado is a default pair whose Key is null.
        /// </summary>
        private KeyValuePair<string, string> _selEstado;

        // Combo probabilidad
        private int _SelectionStart;
        /// <summary>
        /// Probability range sent to the service; the constructor sets it to 0..100.
        /// </summary>
        private int _SelectionEnd;

        /// <summary>
        /// Sent unchanged to the service as the tag filter; the code here never fills it.
        /// </summary>
        List<String> _listaParametrosTags = new List<String>();
        private BusinessContainer<CrmOportunidadesEstados> _estadosContainer = new BusinessContainer<CrmOportunidadesEstados>();
        /// <summary>
        /// Replaced wholesale by every successful page load, so a reference to the old container
        /// taken elsewhere no longer matches what the grid shows.
        /// </summary>
        public BusinessContainer<CrmOportunidades> _container = new BusinessContainer<CrmOportunidades>();
        #endregion

        #region Properties
        public GridManager GrdMgr
        {
            get { return gridManager; }
	        set { gridManager = value; }
        }

        /// <summary>
        /// Returns null when no row is selected; otherwise the selected object is cast directly to
        /// CrmOportunidades.
        /// </summary>
        public CrmOportunidades CRMOportunidadSelected
        {
            get
            {
                if (GrdMgr.GetSelectedObject() != null)
                    return (CrmOportunidades)GrdMgr.GetSelectedObject();
                return null;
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

        public DateTime FechaIni
        {
            get { return _FechaIni; }
            set { _FechaIni = value; OnPropertyChanged("FechaIni"); }
        }

        public DateTime FechaFin
        {
            get { return _FechaFin; }
            set { _FechaFin = value; OnPropertyChanged("FechaFin"); }
        }

        // Combo activo/inactivo
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set { _sel = value; OnPropertyChanged("SelectionCombo"); }
        }

        // Combo clasificacion
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboClasif
        {
            get { return _itemsComboClasif; }
        }

        public KeyValuePair<string, string> SelectionComboClasif
        {
            get { return _selClasif; }
            set { _selClasif = value; OnPropertyChanged("SelectionComboClasif"); }
        }

        // Combo estados
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboEstado
        {
            get { return _itemsEstado; }
        }

        public KeyValuePair<string, string> SelectionComboEstado
        {
            get { return _selEstado; }
            set { _selEstado = value; OnPropertyChanged("SelectionComboEstado"); }
        }

        // Combo probabilidad
        public int SelectionStart
        {
            get { return _SelectionStart; }
            set { _SelectionStart = value; OnPropertyChanged("SelectionStart"); }
        }

        public int SelectionEnd
        {
            get { return _SelectionEnd; }
            set { _SelectionEnd = value; OnPropertyChanged("SelectionEnd"); }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get { return _itemsTagsValoresAND; }
            set { _itemsTagsValoresAND = value; OnPropertyChanged("ItemsTagsValoresAND"); }
        }
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get { return _itemsTagsValoresOR; }
            set { _itemsTagsValoresOR = value; OnPropertyChanged("ItemsTagsValoresOR"); }
        }

        public List<String> ListaParametrosTags
        {
            get { return _listaParametrosTags; }
            set { _listaParametrosTags = value; OnPropertyChanged("ListaParametrosTags"); }
        }

        public int LoadTags
        {
            get { return _loadTags; }
            set { _loadTags = value; OnPropertyChanged("LoadTags"); }
        }

        #endregion

        #region Init
        /// <summary>
        /// Sets only search defaults; the state combo comes later from loadEstados and GrdMgr must
        /// be assigned before initGrid.
        /// </summary>
        public CRMOportunidadesGridViewModel()
            : base()
        {
            this.IsBusy = false;

            this.TextBoxSearchText = string.Empty;

            // Items Combo Activo/Inactivo
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Utility.Translator.Translate("Inactivos")));
            // Defaults to "Activos", so an untouched search sends estado = true.
            SelectionCombo = ItemsCombo[0];

            // Items Combo clasificación
            _itemsComboClasif = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_TODOS, Utility.Translator.Translate("Todos")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_HOT, Utility.Translator.Translate(ESTADO_HOT)));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_WARM, Utility.Translator.Translate(ESTADO_WARM)));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_COLD, Utility.Translator.Translate(ESTADO_COLD)));
            SelectionComboClasif = ItemsComboClasif[0];

            SelectionStart = 0;
            // 0..100 covers the whole probability scale, so the default search keeps every
            // probability.
            SelectionEnd = 100;
        }

        /// <summary>
        /// Requires GrdMgr to be assigned. Columns are cleared and rebuilt on each call; page size
        /// comes from the current user's NumeroRegistrosGrid setting.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            GrdMgr.ClearColumns();
         
            GrdMgr.Autosave = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            GrdMgr.addHyperLinkColumn(COL_NOMBRES, string.Empty, string.Empty, Utility.Translator.Translate("Nombre"), "Entidad", false, true, 110, 300, true);
            GrdMgr.addHyperLinkColumn(COL_CLIENTE, string.Empty, string.Empty, Utility.Translator.Translate("Cliente"), "Entidad", false, true, 50, 150, true);
            GrdMgr.addDecimalColumn(COL_IMPORTE, string.Empty, string.Empty, Utility.Translator.Translate("Importe"), false, true, false, 10, 2, 150);
            GrdMgr.addColumn(COL_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate("Moneda"), false, true, 50, 150);
            GrdMgr.addColumn(COL_ESTADO, string.Empty, string.Empty, Utility.Translator.Translate("Estado"), false, true, 50, 150);
            GrdMgr.addImageColumn(COL_CLASE, string.Empty, string.Empty, Utility.Translator.Translate("Situación"), 100, 16, 16);
            GrdMgr.addHorizontalBulletGraph(COL_PROB, string.Empty, string.Empty, Utility.Translator.Translate(COL_PROB), 100);
            GrdMgr.addDateColumn(COL_FECHACIERRE, string.Empty, string.Empty, Utility.Translator.Translate("Fecha cierre"), false, true, 100);
            GrdMgr.addHyperLinkColumn(COL_ASIG, "", "", Utility.Translator.Translate("Asignada"), "Mail", false, true, 350, 200, true);
            // The same BeginPagination call is what loadOportunidades makes when reset is true,
            // before reading BeginCount/EndCount.
            GrdMgr.BeginPagination();
            GrdMgr.Start();
            // Binds whatever _container holds now, normally the empty initial container; data
            // arrives later through readCrmOportunidadesPaginationCallback.
            GrdMgr.SetSource(typeof(CrmOportunidades), _container);
            GrdMgr.AvoidEditingKeys = true;

            GrdMgr.Refresh();
        }
        #endregion

        #region Events/Methods
        //----------------------------------------------------------------------
        //                              Acciones
        //---------------------------------------------------------------------- 
        public void loadOportunidades(bool reset)
        {
            try
            {
                // lee el estado para enviar al filtro 
                bool estado = SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;

                // validacion fecha
                if (FechaIni != DateTime.MinValue && FechaFin != DateTime.MinValue && DateTime.Compare(FechaIni, FechaFin) > 0)
                {
                    ChWinZalvovexMessageBox zalvovexMessageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Mensaje"), Utility.Translator.Translate("La fecha de inicio debe ser menor o igual a la fecha de fin"), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Warning, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                    zalvovexMessageBox.Show();
                    return;
                }

                // IsBusy stays true until the callback clears it; the catch below clears it only
                // when Begin itself throws.
                this.IsBusy = true;
                if (reset) GrdMgr.BeginPagination();
                BrickControlService.Begin("ReadCrmOportunidadesByFiltroActivoClasificacionEstadoPagination"
                                            , new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readCrmOportunidadesPaginationCallback)
                                            , null
                                            , TextBoxSearchText
                                            , ListaParametrosTags          /*LISTA TAGS*/
                                            , estado
                                            , SelectionComboClasif.Key     /* clasificacion */
                                            , SelectionComboEstado.Key     /* Estado*/
                                            , SelectionStart
                                            , SelectionEnd
                                            , FechaIni
                                            , FechaFin
                                            , GrdMgr.BeginCount
                                            , GrdMgr.EndCount);
            }
            catch (Exception ex)
            {
                // Only errors thrown while starting the call land here; server-side errors arrive
                // through the callback's ReturnValue.
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidades");
            }
        }
        /// <summary>
        /// Replaces the grid contents with the returned page and total count.
        /// </summary>
        private void readCrmOportunidadesPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service callback may run off the UI thread, so all bound-property and grid
            // updates go through BeginInvoke.
            UiThread.BeginInvoke(delegate
            {
                this.IsBusy = false;
                try
                {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    BusinessReadResult<CrmOportunidades> objReadResult = clientEventArgs.LoadResult<BusinessReadResult<CrmOportunidades>>();
                    // When IsSuccess is false nothing changes: the grid keeps its previous rows
                    // and no message is set.
                    if (objReadResult.IsSuccess) // Si la respuesta es correcta.
                    {
                        _container = objReadResult.Objects;

                        // The total is stored before rebinding, then the grid is refreshed with
                        // the new page.
                        this.GrdMgr.TotalCount = objReadResult.Total;
                        this.GrdMgr.SetSource(typeof(CrmOportunidades), _container);
                        GrdMgr.Refresh();
                    }
                }
                else
                {
                    // Rethrown so the catch below reports it through InformException.
                    throw clientEventArgs.ReturnValue as Exception;
                }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        // Lee estados
        public void loadEstados()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadCrmOportunidadesEstadosByFilterAndEstadoPagination"
                    , new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readEstadosCallback)
                    , null
                    , ""
                    , true
                    , -1
                    , -1);
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar los Estados");
            }
        }
        private void readEstadosCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _estadosContainer = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesEstados>>();

                        // A null result leaves the combo as it was, but the code still goes on to
                        // the CargarDatosGrid check below.
                        if (_estadosContainer != null)
                        {
                            _itemsEstado = new ObservableCollection<KeyValuePair<string, string>>();
                            _itemsEstado.Add(new KeyValuePair<string, string>("", Utility.Translator.Translate("Todos")));
                            foreach (var item in _estadosContainer)
                            {
                                _itemsEstado.Add(new KeyValuePair<string, string>(item.IdOportunidadEstado.ToString(), item.Nombre));
                            }
                            // ItemsComboEstado has no setter, so the change notification is raised
                            // by hand after the field is replaced.
                            OnPropertyChanged("ItemsComboEstado");
                            this.SelectionComboEstado = this.ItemsComboEstado[0];
                        }
                    }
                    else
                    {
                        // Thrown into the catch below, which reports the fixed "Error al cargar
                        // los Estados" message.
                        throw clientEventArgs.ReturnValue as FaultException;
                    }

                    if (UserInfo.CurrentUser.CargarDatosGrid)
                        loadOportunidades(true);
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar los Estados");
                }
            });
        }

        // Lee Tags
        public void loadTags()
        {
            try
            {
                BrickControlService.Begin("ReadTagTipo"
                    , new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readTagTipoCallback)
                    , null
                    , ENTIDAD
                    , 1
                    );
            }
            catch (Exception ex)
            {
                this.InformException = ex;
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
                        TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();

                        // With a null TagTipo or no values, both tag lists keep their previous
                        // contents.
                        if (tagTipo != null && tagTipo.Valores.Count > 0)
                        {
                            // Example: _loadTags = 1 makes a new AND list here and leaves the
                            // existing OR list untouched.
                            if (_loadTags == 0 || _loadTags == 1)
                                _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            if (_loadTags == 0 || _loadTags == 2)
                                _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();

                            foreach (TagTipoValor tagTipoValor in tagTipo.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                    _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(tagTipoValor.IdTagValor, tagTipoValor.Nombre));
                                if (_loadTags == 0 || _loadTags == 2)
                                    _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(tagTipoValor.IdTagValor, tagTipoValor.Nombre));
                            }

                            // Reassigned through the property setters so OnPropertyChanged fires
                            // for the rebuilt lists.
                            if (_loadTags == 0 || _loadTags == 1)
                                ItemsTagsValoresAND = _itemsTagsValoresAND;
                            if (_loadTags == 0 || _loadTags == 2)
                                ItemsTagsValoresOR = _itemsTagsValoresOR;
                        }
                    }
                    else
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        // Carga una oportunidad
        public void CargarOportunidad(EventHandler ehCargarOportunidad)
        {
            try
            {
                if (GrdMgr.GetSelectedObject() != null)
                {
                    this.ehCargarOportunidad = ehCargarOportunidad;
                    BrickControlService.Begin("ReadCrmOportunidades"
                        , new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readCrmOportunidadCallback)
                        , null
                        , ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidad
                        , ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidadVersion);
               }
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
            }
        }
        private void readCrmOportunidadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The handler receives the full CrmOportunidades as sender and an empty
                        // EventArgs.
                        if (ehCargarOportunidad != null)
                            ehCargarOportunidad(clientEventArgs.LoadResult<CrmOportunidades>(), new EventArgs());
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch
                {
                    // Any failure, including an error from the handler, ends here with the same
                    // message.
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Oportunidad");
                }
            });
        }

        // Elimina una oportunidad
        public void EliminarOportunidad()
        { 
            try
            {
                ChWinZalvovexMessageBox zalvovexMessageBoxEliminar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación")
                                                                                   , Utility.Translator.Translate("Si confirma se borrará la Oportunidad seleccionada y todas las Versiones asociadas a la misma ¿Confirma?")
                                                                                   , Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question
                                                                                   , Zalvovex.BrickControl.Util.Constantes.InformMessageButton.YesNo);
                zalvovexMessageBoxEliminar.Closed += new EventHandler(zalvovexMessageBoxEliminar_Closed);
                zalvovexMessageBoxEliminar.Show();
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al eliminar Oportunidad");
            }
        }
        private void zalvovexMessageBoxEliminar_Closed(object sender, EventArgs e)
        { 
            // Any answer other than Yes closes the dialog without changing anything.
            if ((sender as ChWinZalvovexMessageBox).Result == System.Windows.MessageBoxResult.Yes)
            {
                this.IsBusy = true;
                // The selected row is marked Removed before the request is sent; the service call
                // receives only IdOportunidad.
                this.CRMOportunidadSelected.PersistenceState = PersistenceStateEnum.Removed;                
                BrickControlService.Begin("DeleteCrmOportunidadVersiones"
                                   , new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(deleteCrmOportunidadCallback)
                                   , null
                                   , CRMOportunidadSelected.IdOportunidad);
            }
        }
        private void deleteCrmOportunidadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        // After a successful delete, the grid reloads from the first page with the
                        // current filters.
                        loadOportunidades(true);
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    // Every failure is shown as the "has associated objects" message, whatever the
                    // actual cause.
                    this.MsgException = Utility.Translator.Translate("No se pudo borrar, tiene otros objetos asociados.");
                }
            });
        }

        // Actualiza el listado de oportunidades
        public void ActualizarListado(CrmOportunidades objCrmOportunidad, string accion)
        {
            if (accion == "Grabado")
            {
                bool existe = false;

                foreach (CrmOportunidades objCrmOportunidadC in _container)
                {
                    if (objCrmOportunidadC.Equals(objCrmOportunidad))
                    {
                        // The display fields are copied and the image is recomputed, then Copy
                        // brings in the rest and notifyChanges refreshes the bound row.
                        objCrmOportunidadC.Nombre_CodigoNombre = objCrmOportunidad.Nombre_CodigoNombre;
                        objCrmOportunidadC.Cliente_DescCuenta = objCrmOportunidad.Cliente_DescCuenta;
                        objCrmOportunidadC.Estado_NombreCompuesto = objCrmOportunidad.Estado_NombreCompuesto;
                        getImageSource(objCrmOportunidadC);
                        objCrmOportunidadC.Copy(objCrmOportunidad);
                        objCrmOportunidadC.notifyChanges();

                        existe = true;
                        break;
                    }
                }

                if (!existe)
                    _container.Add(objCrmOportunidad);
            }

            if (accion == "Eliminado")
            {
                foreach (CrmOportunidades objCrmOportunidadC in _container)
                {
                    if (objCrmOportunidadC.Equals(objCrmOportunidad))
                    {
                        _container.Remove(objCrmOportunidadC);
                        // The loop ends right after Remove, so the enumeration does not continue
                        // over a modified collection.
                        break;
                    }
                }
            }

            // Rebinding and refreshing runs for every accion value.
            this.GrdMgr.SetSource(typeof(CrmOportunidades), _container);
            GrdMgr.Refresh();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Maps Clasificacion Hot, Warm and Cold to their image paths for the ImagenSituacion
        /// column; any other value, including null or empty, leaves ImagenSituacion unchanged.
        /// </summary>
        public void getImageSource(CrmOportunidades crmOportunidades)
        {
            if (crmOportunidades != null)
            {
                switch (crmOportunidades.Clasificacion)
                {
                    case ESTADO_COLD:
                        crmOportunidades.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Cold.png"; // cold
                        break;
                    case ESTADO_WARM:
                        crmOportunidades.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Warm.png"; // warm
                        break;
                    case ESTADO_HOT:
                        crmOportunidades.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Hot.png"; // hot
                        break;
                    default:
                        break;
                }
            }
        }

        // Lee Cuenta
        public void CargarCuenta()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto"
                                            , new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readCrmCuentaCallback)
                                            , null
                                            , ((CrmOportunidades)GrdMgr.GetSelectedObject()).Cliente_IdCuenta);
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }
        private void readCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmCuentas cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                        // The account is passed as sender so the subscriber can open it; nothing
                        // happens if no handler is attached.
                        if (ehCargarCuenta != null)
                            ehCargarCuenta(cuenta, clientEventArgs);
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            });
        }
        #endregion methods
    } 
}
