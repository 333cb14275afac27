/*
 * Runs one search-and-edit grid over seven kinds of lookup records, picked by the Entidad string.
 * initGrid builds the columns and binds the container for the chosen kind. loadDatosGrid asks the
 * service for a filtered count. CountClasesCallback stores that total and requests the current
 * page. ReadClasesPaginationCallback swaps the page into the matching container and rebinds the
 * grid. Callers must assign GrdMgr and Entidad before any of these run. initClases and
 * setSelectedObject number new rows from the total and the loaded ids, and aceptar hands the
 * selected row back to the caller as a CodeDescription.
 */
#region using
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Utility;
#endregion

namespace SolnoRen.CustomControls.Busquedas.Almacenes
{
    /// <summary>
    /// View model behind the class search control. Most members switch on Entidad, and the cases
    /// they handle differ. initGrid, loadDatosGrid, both callbacks and aceptar know seven entity
    /// strings. setSelectedObject and initClases act on the record's runtime type rather than on
    /// Entidad.
    /// </summary>
    public class SearchClaseAlmacenesViewModel : ViewModelBase
    {
        /// <summary>
        /// Used both as the grid column key and as the key passed to Translator for the header, so
        /// changing it changes both.
        /// </summary>
        private const string COL_DESCRIPCION = "Nombre";
        /// <summary>
        /// Key of the check column added in initGrid, also translated for its header text.
        /// </summary>
        private const string COL_TIPO_FIJO = "Activo";

        /// <summary>
        /// Keys of the two combo entries. Only ESTADO_ACTIVO is compared in code: any other
        /// selected key, including ESTADO_INACTIVO, yields a false filter flag for the service
        /// calls.
        /// </summary>
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";

        /// <summary>
        /// One container per entity kind. The read callback replaces the matching field with each
        /// page it loads, so it always holds the page last read. initClases scans these fields to
        /// find the highest id in use.
        /// </summary>
        public BusinessContainer<AlmArticuloFamilia> almacenFamilia;
        public BusinessContainer<AlmArticuloClase1> almacenClase1;
        public BusinessContainer<AlmClaseGeneral> almacenClaseGeneral;
        /// <summary>
        /// The only private container. The constructor creates it together with the first three;
        /// the last three are first assigned by the read callback.
        /// </summary>
        private BusinessContainer<InventarioAjusteClasificacion> invAjusteClasificacionContainer;
        public BusinessContainer<PedidoDeCompraTipo> pedidoDeCompraTipoContainer;
        public BusinessContainer<PedidoDeCompraEmbalajeTipo> pedidoDeCompraEmbalajeTipoContainer;
        public BusinessContainer<CompraTipo> CompraTipoContainer;
        /// <summary>
        /// Backing field for GrdMgr. Nothing in this class creates it, so the owner must assign
        /// GrdMgr before calling initGrid or any load or edit method.
        /// </summary>
        private GridManager gridManager;

        public GridManager GrdMgr
        {
            set { gridManager = value; }
            get { return gridManager; }
        }
        private string _id = string.Empty;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _filtro;
        /// <summary>
        /// Free-text filter sent to both the count and the page read. It raises a change
        /// notification so a bound text box stays in step.
        /// </summary>
        public string Filtro
        {
            get { return _filtro; }
            set
            {
                _filtro = value;
                OnPropertyChanged("Filtro");
            }
        }
        
        private string _entidad;
        /// <summary>
        /// Selects which entity kind every switch in the class handles. An unmatched value falls
        /// through to the empty default cases, so the grid gets no source and no service call is
        /// made.
        /// </summary>
        public string Entidad
        {
            get { return _entidad; }
            set
            {
                _entidad = value;
                OnPropertyChanged("Entidad");
            }
        }
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);
        /// <summary>
        /// Raised only through procesarMensaje, which checks for subscribers first.
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;

        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;
        /// <summary>
        /// Read-only list of the two status choices built in the constructor. Bind to it but do not
        /// replace it; the setter exists only on SelectionCombo.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo { get { return _itemsCombo; } }
        /// <summary>
        /// Current status choice. Its Key is read when each count request is made and again inside
        /// the count callback, so the page read uses the value selected when the callback runs.
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        public SearchClaseAlmacenesViewModel()
        {
            // Start idle. loadDatosGrid sets IsBusy to true and only the read callback or an error
            // handler clears it.
            IsBusy = false;
            _filtro = string.Empty;
            almacenFamilia = new BusinessContainer<AlmArticuloFamilia>();
            almacenClase1 = new BusinessContainer<AlmArticuloClase1>();
            almacenClaseGeneral = new BusinessContainer<AlmClaseGeneral>();
            invAjusteClasificacionContainer = new BusinessContainer<InventarioAjusteClasificacion>();
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            // Keys are the state constants and labels are translated. The order matters, because
            // index 0 is picked as the default below.
            _itemsCombo.Add(new KeyValuePair<string, string>(SearchClaseAlmacenesViewModel.ESTADO_ACTIVO, Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(SearchClaseAlmacenesViewModel.ESTADO_INACTIVO, Translator.Translate("Inactivos")));
            // Defaults to the active entry, so the first load asks for active records
            // (filterActivo true).
            SelectionCombo = ItemsCombo[0];
        }

        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            // Clearing first lets initGrid be called again, for example after Entidad changes,
            // without columns left over from the previous kind.
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // Page size comes from the user's settings, so BeginCount and EndCount sent to the
            // service follow that value.
            GrdMgr.PageSize = UserData.RegistrosGrid;
            GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Translator.Translate(SearchClaseAlmacenesViewModel.COL_DESCRIPCION), false, false, 50, 200);
            GrdMgr.addCheckColumn(COL_TIPO_FIJO, string.Empty, string.Empty, Translator.Translate(SearchClaseAlmacenesViewModel.COL_TIPO_FIJO), false, 50);

            // Only families get the three accounting columns, added after the shared name and
            // active columns so they appear to their right.
            if (Entidad == "AlmArticuloFamilia")
            {
                GrdMgr.addColumn("CuentaGastos", string.Empty, string.Empty, Translator.Translate("Cuenta contable gastos"), false, false, 50, 200);
                GrdMgr.addColumn("CuentaIngresos", string.Empty, string.Empty, Translator.Translate("Cuenta contable ingresos"), false, false, 50, 200);
                GrdMgr.addColumn("CuentaExistencias", string.Empty, string.Empty, Translator.Translate("Cuenta contable existencias"), false, false, 50, 200);
            }

            // Pagination is started and the grid is started before a source is bound. SetSource
            // below then attaches the container that matches Entidad.
            GrdMgr.BeginPagination();
            GrdMgr.Start();

            switch (Entidad)
            {
                case "AlmArticuloFamilia": GrdMgr.SetSource(typeof(AlmArticuloFamilia), almacenFamilia);
                    break;
                case "AlmArticuloClase1": GrdMgr.SetSource(typeof(AlmArticuloClase1), almacenClase1);
                    break;
                case "AlmClaseGeneral": GrdMgr.SetSource(typeof(AlmClaseGeneral), almacenClaseGeneral);
                    break;
                case "AjusteInventario": GrdMgr.SetSource(typeof(InventarioAjusteClasificacion), invAjusteClasificacionContainer);
                    break;
                case "PedidoDeCompraTipo": GrdMgr.SetSource(typeof(PedidoDeCompraTipo), pedidoDeCompraTipoContainer);
                    break;
                case "PedidoDeCompraEmbalajeTipo": GrdMgr.SetSource(typeof(PedidoDeCompraEmbalajeTipo), pedidoDeCompraEmbalajeTipoContainer);
                    break;
                case "CompraTipo":
                    GrdMgr.SetSource(typeof(Zalvovex.Renrerix.Core.ImputacionCostos.CompraTipo), CompraTipoContainer);
                    break;
                default: break;
            }

            // Applied again after each page load in the read callback as well, followed by a
            // refresh.
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Restarts pagination through GrdMgr.BeginPagination. A failure is reported through
        /// InformException and never thrown to the caller.
        /// </summary>
        public void resetPagination()
        {
            try 
            {
                GrdMgr.BeginPagination();
            }
            catch (System.Exception e) {InformException = e;}
        }

        /// <summary>
        /// First step of the two-call load chain. It sends only the count request;
        /// CountClasesCallback issues the page read once the count arrives. Example: with "A"
        /// selected and Filtro "caja", the family case sends ("caja", true).
        /// </summary>
        public void loadDatosGrid()
        {
            try
            {
                IsBusy = true;
                // True only when the selected key equals ESTADO_ACTIVO; the inactive entry gives
                // false.
                bool filterActivo = (SelectionCombo.Key.Equals(SearchClaseAlmacenesViewModel.ESTADO_ACTIVO)) ? true : false;

                switch (Entidad)
                {
                    case "AlmArticuloFamilia":
                        BrickControlService.Begin("CountArticulosFamiliasByFiltroAndEstado", CountClasesCallback, null, Filtro, filterActivo);
                        break;
                    case "AlmArticuloClase1":
                        BrickControlService.Begin("CountArticulosClase1ByFiltroAndEstado", CountClasesCallback, null, Filtro, filterActivo);
                        break;
                    case "AlmClaseGeneral":
                        BrickControlService.Begin("CountClaseGeneralByFiltroAndEstado", CountClasesCallback, null, Filtro, filterActivo);
                        break;
                    case "AjusteInventario":
                        BrickControlService.Begin("CountInventarioAjusteClasificacionByFilter", CountClasesCallback, null, Filtro, filterActivo);
                        break;
                    case "PedidoDeCompraTipo":
                        BrickControlService.Begin("ProcessCountPedidoDeCompraTipoByFilter", CountClasesCallback, null, Filtro, filterActivo);
                        break;
                    case "PedidoDeCompraEmbalajeTipo":
                        BrickControlService.Begin("ProcessCountPedidoDeCompraEmbalajeTipoByFilter", CountClasesCallback, null, Filtro, filterActivo);
                        break;
                    case "CompraTipo":
                        BrickControlService.Begin("ProcessCountCompraTipoByFilter", CountClasesCallback, null, Filtro, filterActivo);
                        break;
                    default: break;
                }
            }
            catch (System.Exception e) { IsBusy = false; InformException = e; }
        }

        /// <summary>
        /// Calls GrdMgr.Confirm, then refreshes the grid. Exceptions clear IsBusy and go to
        /// InformException.
        /// </summary>
        public void confirmar()
        {
            try { 
                GrdMgr.Confirm();
                GrdMgr.Refresh();
            }
            catch (System.Exception e) { IsBusy = false; InformException = e; }
        }

        /// <summary>
        /// Gives a new row of four of the types a next id and marks it New. The next id is the
        /// larger of GrdMgr.TotalCount and the highest id of that type in the grid's data source,
        /// plus one. Example: TotalCount 12 with visible ids 5 to 14 gives max(12, 14) + 1 = 15. An
        /// empty data source gives 1.
        /// </summary>
        public void setSelectedObject(object cellData)
        {
            if (cellData is AlmArticuloFamilia)
            {
                var artfamilia = cellData as AlmArticuloFamilia;
                if (artfamilia != null)
                {
                    var lista = GrdMgr.DataSource;
                    if(lista.Count > 0)
                    {
                        // DefaultIfEmpty makes Max return 0 when the source holds rows but none of
                        // this type, so the result then falls back to TotalCount + 1.
                        artfamilia.IdArticuloFamilia = System.Math.Max(GrdMgr.TotalCount, lista.OfType<AlmArticuloFamilia>().Select(c => c.IdArticuloFamilia).DefaultIfEmpty().Max()) + 1;
                    }
                    else
                    {
                        artfamilia.IdArticuloFamilia = 1;
                    }
                    // Marks the row as New, so it is handled as an insert and not an update.
                    artfamilia.PersistenceState = PersistenceStateEnum.New;
                }
            }
            if (cellData is AlmArticuloClase1)
            {
                var art1 = cellData as AlmArticuloClase1;
                if (art1 != null)
                {
                    var lista = GrdMgr.DataSource;
                    if (lista.Count > 0)
                    {
                        art1.IdArticuloClase1 = System.Math.Max(GrdMgr.TotalCount, lista.OfType<AlmArticuloClase1>().Select(c => c.IdArticuloClase1).DefaultIfEmpty().Max()) + 1;
                    }
                    else
                    {
                        art1.IdArticuloClase1 = 1;
                    }
                    art1.PersistenceState = PersistenceStateEnum.New;
                }
            }
            if (cellData is AlmClaseGeneral)
            {
                var gen = cellData as AlmClaseGeneral;
                if (gen != null)
                {
                    var lista = GrdMgr.DataSource;
                    if (lista.Count > 0)
                    {
                        gen.IdClaseGeneral = System.Math.Max(GrdMgr.TotalCount, lista.OfType<AlmClaseGeneral>().Select(c => c.IdClaseGeneral).DefaultIfEmpty().Max()) + 1;
                    }
                    else
                    {
                        gen.IdClaseGeneral = 1;
                    }
                    gen.PersistenceState = PersistenceStateEnum.New;
                }
            }
            if (cellData is InventarioAjusteClasificacion)
            {
                var gen = cellData as InventarioAjusteClasificacion;
                if (gen != null)
                {
                    var lista = GrdMgr.DataSource;
                    if (lista.Count > 0)
                    {
                        gen.IdAjusteClase = System.Math.Max(GrdMgr.TotalCount, lista.OfType<InventarioAjusteClasificacion>().Select(c => c.IdAjusteClase).DefaultIfEmpty().Max()) + 1;
                    }
                    else
                    {
                        gen.IdAjusteClase = 1;
                    }
                    gen.PersistenceState = PersistenceStateEnum.New;
                }
            }
        }

        /// <summary>
        /// Other way to number a new row. It starts from GrdMgr.TotalCount and scans the matching
        /// container, which holds the page last read, for a larger id, then assigns that maximum
        /// plus one. Example: TotalCount 3 with loaded ids 2 and 7 gives 8. Unlike
        /// setSelectedObject it does not set PersistenceState, and it also covers the two order
        /// types by their Codigo.
        /// </summary>
        public void initClases(object cellData)
        {
            long id = GrdMgr.TotalCount;
            if (cellData is AlmArticuloFamilia)
            {
                var clase = cellData as AlmArticuloFamilia;
                foreach (AlmArticuloFamilia item in almacenFamilia)
                {
                    id = item.IdArticuloFamilia > id ? item.IdArticuloFamilia : id;
                }
                // The chained assignment stores the new id in the record and also in the local id.
                clase.IdArticuloFamilia = id = id + 1;
            }
            if (cellData is AlmArticuloClase1)
            {
                var clase = cellData as AlmArticuloClase1;
                foreach (AlmArticuloClase1 item in almacenClase1)
                {
                    id = item.IdArticuloClase1 > id ? item.IdArticuloClase1 : id;
                }
                clase.IdArticuloClase1 = id = id + 1;
            }
            if (cellData is AlmClaseGeneral)
            {
                var clase = cellData as AlmClaseGeneral;
                foreach (AlmClaseGeneral item in almacenClaseGeneral)
                {
                    id = item.IdClaseGeneral > id ? item.IdClaseGeneral : id;
                }
                clase.IdClaseGeneral = id = id + 1;
            }
            if (cellData is InventarioAjusteClasificacion)
            {
                var clase = cellData as InventarioAjusteClasificacion;
                foreach (InventarioAjusteClasificacion item in invAjusteClasificacionContainer)
                {
                    id = item.IdAjusteClase > id ? item.IdAjusteClase : id;
                }
                clase.IdAjusteClase = id = id + 1;
            }
            if (cellData is PedidoDeCompraTipo)
            {
                // The two order types use a separate int counter seeded from TotalCount and
                // compare Codigo, not an Id property.
                int codigopedidodecompratipo = GrdMgr.TotalCount;
                var pedidoDeCompraTipo = cellData as PedidoDeCompraTipo;
                foreach (PedidoDeCompraTipo pedidoDeCompraTipoitem in pedidoDeCompraTipoContainer)
                {
                    codigopedidodecompratipo = pedidoDeCompraTipoitem.Codigo > codigopedidodecompratipo ? pedidoDeCompraTipoitem.Codigo : codigopedidodecompratipo;
                }

                pedidoDeCompraTipo.Codigo = codigopedidodecompratipo = codigopedidodecompratipo + 1;
            }
            if (cellData is PedidoDeCompraEmbalajeTipo)
            {
                int codigopedidodeCompraEmbalajetipo = GrdMgr.TotalCount;
                var pedidoDeCompraEmbalaje = cellData as PedidoDeCompraEmbalajeTipo;
                foreach (PedidoDeCompraEmbalajeTipo pedidoDeCompraEmbalajeitem in pedidoDeCompraEmbalajeTipoContainer)
                {
                    codigopedidodeCompraEmbalajetipo = pedidoDeCompraEmbalajeitem.Codigo > codigopedidodeCompraEmbalajetipo ? pedidoDeCompraEmbalajeitem.Codigo : codigopedidodeCompraEmbalajetipo;
                }

                pedidoDeCompraEmbalaje.Codigo = codigopedidodeCompraEmbalajetipo = codigopedidodeCompraEmbalajetipo + 1;
            }
        }

        #region Load data callback
        /// <summary>
        /// Runs when the count request returns. The work is marshalled onto the UI thread with
        /// UiThread.BeginInvoke, because it touches bound properties and the grid.
        /// </summary>
        private void CountClasesCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        // A failed call returns its exception as ReturnValue. Rethrowing it sends
                        // it to the same catch block as a business error.
                        if (clientEventArgs.ReturnValue is System.Exception)
                            throw clientEventArgs.ReturnValue as System.Exception;
                        // Worked out again from the current selection rather than carried over
                        // from loadDatosGrid, so the page read follows whatever the combo shows
                        // now.
                        bool filterActivo = (SelectionCombo.Key.Equals(SearchClaseAlmacenesViewModel.ESTADO_ACTIVO)) ? true : false;
                        switch (Entidad)
                        {
                            case "AlmArticuloFamilia":
                                var countFamrest = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloFamilia>>();
                                if (countFamrest.IsSuccess)
                                {
                                    // The total is stored before the read is sent, and the page
                                    // bounds passed with it come from GrdMgr.BeginCount and
                                    // EndCount. IsBusy stays true until the read callback runs.
                                    GrdMgr.TotalCount = countFamrest.Count;
                                    BrickControlService.Begin("ReadArticulosFamiliasPagination", ReadClasesPaginationCallback, null, Filtro, filterActivo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                    throw new System.Exception(countFamrest.getMessageErrors());
                                break;
                            case "AlmArticuloClase1":
                                var countArt1No = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloClase1>>();
                                if (countArt1No.IsSuccess)
                                {
                                    GrdMgr.TotalCount = countArt1No.Count;
                                    BrickControlService.Begin("ReadArticulosClase1Pagination", ReadClasesPaginationCallback, null, Filtro, filterActivo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                    throw new System.Exception(countArt1No.getMessageErrors());
                                break;
                            case "AlmClaseGeneral":
                                var countGen = clientEventArgs.LoadResult<BusinessReadResult<AlmClaseGeneral>>();
                                if (countGen.IsSuccess)
                                {
                                    GrdMgr.TotalCount = countGen.Count;
                                    BrickControlService.Begin("ReadClaseGeneralPagination", ReadClasesPaginationCallback, null, Filtro, filterActivo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                    throw new System.Exception(countGen.getMessageErrors());
                                break;
                            case "AjusteInventario":
                                var countAjuste = clientEventArgs.LoadResult<BusinessReadResult<InventarioAjusteClasificacion>>();
                                if (countAjuste.IsSuccess)
                                {
                                    GrdMgr.TotalCount = countAjuste.Count;
                                    BrickControlService.Begin("ReadInventarioAjusteClasificacionByFilter", ReadClasesPaginationCallback, null, Filtro, filterActivo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                    throw new System.Exception(countAjuste.getMessageErrors());
                                break;
                            case "PedidoDeCompraTipo":
                                var countPedidoDeComprotipo = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraTipo>>();
                                if (countPedidoDeComprotipo.IsSuccess)
                                {
                                    GrdMgr.TotalCount = countPedidoDeComprotipo.Count;
                                    BrickControlService.Begin("ProcessReadPedidoDeCompraTipoByFilter", ReadClasesPaginationCallback, null, Filtro, filterActivo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                    throw new System.Exception(countPedidoDeComprotipo.getMessageErrors());
                                break;
                            case "PedidoDeCompraEmbalajeTipo":
                                var countPedidoDeComproembalajetipo = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraEmbalajeTipo>>();
                                if (countPedidoDeComproembalajetipo.IsSuccess)
                                {
                                    GrdMgr.TotalCount = countPedidoDeComproembalajetipo.Count;
                                    BrickControlService.Begin("ProcessReadPedidoDeCompraEmbalajeTipoByFilter", ReadClasesPaginationCallback, null, Filtro, filterActivo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                    throw new System.Exception(countPedidoDeComproembalajetipo.getMessageErrors());
                                break;

                            case "CompraTipo":
                                var countCompraTipo = clientEventArgs.LoadResult<BusinessReadResult<CompraTipo>>();
                                if (countCompraTipo.IsSuccess)
                                {
                                    GrdMgr.TotalCount = countCompraTipo.Count;
                                    BrickControlService.Begin("ProcessReadCompraTipoByFilter", ReadClasesPaginationCallback, null, Filtro, filterActivo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                    throw new System.Exception(countCompraTipo.getMessageErrors());
                                break;
                            default: break;
                        }
                    }
                    catch (System.Exception e)
                    {
                        // Clears the busy flag on any failure in this step, because the read
                        // callback will not run.
                        IsBusy = false;
                        InformException = e;
                    }
                });

        }

        /// <summary>
        /// Second step of the load chain. It replaces the entity's container with the page returned
        /// by the service and rebinds the grid to it.
        /// </summary>
        private void ReadClasesPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    try
                    {
                        if (clientEventArgs.ReturnValue is System.Exception)
                            throw clientEventArgs.ReturnValue as System.Exception;
                        // Cleared after the exception check but before parsing. A failed parse
                        // then reaches the catch, which clears it again and reports the error.
                        IsBusy = false;
                        switch (Entidad)
                        {
                            case "AlmArticuloFamilia":
                                var restulFamilia = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloFamilia>>();
                                if (restulFamilia.IsSuccess)
                                {
                                    // The field is replaced, not filled, so other holders of the
                                    // previous container keep the old page. initClases and the
                                    // grid see the new one.
                                    almacenFamilia = restulFamilia.Objects;
                                    GrdMgr.SetSource(typeof(AlmArticuloFamilia), almacenFamilia);
                                }
                                else
                                    throw new System.Exception(restulFamilia.getMessageErrors());
                                break;
                            case "AlmArticuloClase1":
                                var resultClase1 = clientEventArgs.LoadResult<BusinessReadResult<AlmArticuloClase1>>();
                                if (resultClase1.IsSuccess)
                                {
                                    almacenClase1 = resultClase1.Objects;
                                    GrdMgr.SetSource(typeof(AlmArticuloClase1), almacenClase1);
                                }
                                else
                                    throw new System.Exception(resultClase1.getMessageErrors());
                                break;
                            case "AlmClaseGeneral":
                                var resultGeneral = clientEventArgs.LoadResult<BusinessReadResult<AlmClaseGeneral>>();
                                if (resultGeneral.IsSuccess)
                                {
                                    almacenClaseGeneral = resultGeneral.Objects;
                                    GrdMgr.SetSource(typeof(AlmClaseGeneral), almacenClaseGeneral);
                                }
                                else
                                    throw new System.Exception(resultGeneral.getMessageErrors());
                                break;
                            case "AjusteInventario":
                                var resultAjuste = clientEventArgs.LoadResult<BusinessReadResult<InventarioAjusteClasificacion>>();
                                if (resultAjuste.IsSuccess)
                                {
                                    invAjusteClasificacionContainer = resultAjuste.Objects;
                                    GrdMgr.SetSource(typeof(InventarioAjusteClasificacion), invAjusteClasificacionContainer);
                                }
                                else
                                    throw new System.Exception(resultAjuste.getMessageErrors());
                                break;
                            case "PedidoDeCompraTipo":
                                var resultpedidoDeCompraTipo = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraTipo>>();
                                if (resultpedidoDeCompraTipo.IsSuccess)
                                {
                                    pedidoDeCompraTipoContainer = resultpedidoDeCompraTipo.Objects;
                                    GrdMgr.SetSource(typeof(PedidoDeCompraTipo), pedidoDeCompraTipoContainer);
                                }
                                else
                                    throw new System.Exception(resultpedidoDeCompraTipo.getMessageErrors());
                                break;
                            case "PedidoDeCompraEmbalajeTipo":
                                var resultpedidoDeCompraembalajeTipo = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraEmbalajeTipo>>();
                                if (resultpedidoDeCompraembalajeTipo.IsSuccess)
                                {
                                    pedidoDeCompraEmbalajeTipoContainer = resultpedidoDeCompraembalajeTipo.Objects;
                                    GrdMgr.SetSource(typeof(PedidoDeCompraEmbalajeTipo), pedidoDeCompraEmbalajeTipoContainer);
                                }
                                else
                                    throw new System.Exception(resultpedidoDeCompraembalajeTipo.getMessageErrors());
                                break;
                            case "CompraTipo":
                                var resultCompraTipo = clientEventArgs.LoadResult<BusinessReadResult<CompraTipo>>();
                                if (resultCompraTipo.IsSuccess)
                                {
                                    CompraTipoContainer = resultCompraTipo.Objects;
                                    GrdMgr.SetSource(typeof(CompraTipo), CompraTipoContainer);
                                }
                                else
                                    throw new System.Exception(resultCompraTipo.getMessageErrors());
                                break;
                            default: break;
                        }
                        // Applied to every kind of entity after the switch, then the grid is
                        // redrawn with the new source.
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                    }
                    catch (System.Exception e)
                    {
                        IsBusy = false;
                        InformException = e;
                    }
                });
        }
        #endregion

        /// <summary>
        /// Passes the message to OnMessageError subscribers. With no subscribers the message is
        /// dropped.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        /// <summary>
        /// Hands the grid's selected row to the caller. It builds a CodeDescription: Code holds the
        /// row's id or Codigo as text, Description holds Nombre, and SelectedObject holds the row
        /// itself. This is passed as the sender of ConfirmDone. Example: a family row with
        /// IdArticuloFamilia 15 and Nombre "Tornillos" gives Code "15". Nothing is raised when no
        /// row is selected or ConfirmDone is null.
        /// </summary>
        public void aceptar(System.EventHandler ConfirmDone)
        {
            switch (Entidad)
            {
                case "AlmArticuloFamilia":
                    // The first three cases use a direct cast, while the other four use as, so for
                    // the other four a selection of another type is treated like no selection.
                    var familia = (AlmArticuloFamilia)GrdMgr.GetSelectedObject();
                    if (familia != null && ConfirmDone != null)
                    {
                        CodeDescription cd = new CodeDescription { Code = familia.IdArticuloFamilia.ToString(), Description = familia.Nombre, SelectedObject = familia };
                        ConfirmDone(cd, new System.EventArgs());
                    }
                    break;
                case "AlmArticuloClase1":
                    var clase1 = (AlmArticuloClase1)GrdMgr.GetSelectedObject();
                    if (clase1 != null && ConfirmDone != null)
                    {
                        CodeDescription cd = new CodeDescription { Code = clase1.IdArticuloClase1.ToString(), Description = clase1.Nombre, SelectedObject = clase1 };
                        ConfirmDone(cd, new System.EventArgs());
                    }
                    break;
                case "AlmClaseGeneral":
                    var clasegeneral = (AlmClaseGeneral)GrdMgr.GetSelectedObject();
                    if (clasegeneral != null && ConfirmDone != null)
                    {
                        CodeDescription cd = new CodeDescription { Code = clasegeneral.IdClaseGeneral.ToString(), Description = clasegeneral.Nombre, SelectedObject = clasegeneral };
                        ConfirmDone(cd, new System.EventArgs());
                    }
                    break;
                case "AjusteInventario":
                    var ajuste = GrdMgr.GetSelectedObject() as InventarioAjusteClasificacion;
                    if (ajuste != null && ConfirmDone != null)
                    {
                        CodeDescription cd = new CodeDescription { Code = ajuste.IdAjusteClase.ToString(), Description = ajuste.Nombre, SelectedObject = ajuste };
                        ConfirmDone(cd, new System.EventArgs());
                    }
                    break;
                case "PedidoDeCompraTipo":
                    var pedidoDeCompraTipo = GrdMgr.GetSelectedObject() as PedidoDeCompraTipo;
                    if (pedidoDeCompraTipo != null && ConfirmDone != null)
                    {
                        CodeDescription cd = new CodeDescription { Code = pedidoDeCompraTipo.Codigo.ToString(), Description = pedidoDeCompraTipo.Nombre, SelectedObject = pedidoDeCompraTipo };
                        ConfirmDone(cd, new System.EventArgs());
                    }
                    break;
                case "PedidoDeCompraEmbalajeTipo":
                    var pedidoDeCompraEmbalajeTipo = GrdMgr.GetSelectedObject() as PedidoDeCompraEmbalajeTipo;
                    if (pedidoDeCompraEmbalajeTipo != null && ConfirmDone != null)
                    {
                        CodeDescription cd = new CodeDescription { Code = pedidoDeCompraEmbalajeTipo.Codigo.ToString(), Description = pedidoDeCompraEmbalajeTipo.Nombre, SelectedObject = pedidoDeCompraEmbalajeTipo };
                        ConfirmDone(cd, new System.EventArgs());
                    }
                    break;
                case "CompraTipo":
                    var compraTipo = GrdMgr.GetSelectedObject() as CompraTipo;
                    if (compraTipo != null && ConfirmDone != null)
                    {
                        CodeDescription cd = new CodeDescription { Code = compraTipo.Codigo.ToString(), Description = compraTipo.Nombre, SelectedObject = compraTipo };
                        ConfirmDone(cd, new System.EventArgs());
                    }
                    break;
            }
        }
    }
}
