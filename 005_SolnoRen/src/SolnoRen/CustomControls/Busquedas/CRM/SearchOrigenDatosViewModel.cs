/*
 * View model for a searchable, paged grid of CrmOrigenDatos records, filtered by free text and an
 * active/inactive combo. GrdMgr must be assigned before initGrid, which sets up the columns and
 * pager and binds the grid to the empty container the constructor creates. loadDatosGrid starts a
 * chain of two asynchronous service calls: a count, whose callback sets TotalCount and requests
 * one page, and the page read, whose callback replaces _container and rebinds the grid. Caught
 * failures clear IsBusy and put a translated text in MsgException, and aceptar passes the selected
 * row to the caller's handler as a CodeDescription.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;

namespace SolnoRen.CustomControls.Busquedas.CRM
{
    public class SearchOrigenDatosViewModel : ViewModelBase
    {
        /// <summary>
        /// Signature of the OnMessageError event, which procesarMensaje raises with its four
        /// arguments unchanged.
        /// </summary>
        public delegate void OnMessageErrorHandler(String titulo,
                String mensaje,
                InformMessageType ventana,
                InformMessageButton button);

        public event OnMessageErrorHandler OnMessageError;

        /// <summary>
        /// Each column name is used both as the grid column key and as the translation key for its
        /// header.
        /// </summary>
        private const string COL_DESCRIPCION = "Nombre";
        private const string COL_TIPO_FIJO = "Activo";
        private GridManager _grdMgr;
        /// <summary>
        /// SelectionCombo.Key is compared with this value to build the boolean sent to both service
        /// calls.
        /// </summary>
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";

        private string _id = String.Empty;
        private string _filtro;
        private CrmOrigenDatos _selected;
        /// <summary>
        /// Replaced by a new instance on each page read, so a reference taken earlier keeps the old
        /// rows; initOrigenDatos scans whatever instance is current.
        /// </summary>
        public BusinessContainer<CrmOrigenDatos> _container;
        private ObservableCollection<KeyValuePair<object, object>> _itemsTipoOrigenDatos;
        private ObservableCollection<KeyValuePair<String, String>> _itemsCombo;
        private KeyValuePair<String, String> _sel;

        public String Id
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }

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

        public String Filtro
        {
            get
            {
                return _filtro;
            }
            set
            {
                _filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        public CrmOrigenDatos SelectedOrigen
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                OnPropertyChanged("SelectedOrigen");
            }
        }

        public ObservableCollection<KeyValuePair<String, String>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        public KeyValuePair<String, String> SelectionCombo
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
        /// The combo starts on the "A" entry, so the first load asks for active records.
        /// </summary>
        public SearchOrigenDatosViewModel()
        {
            IsBusy = false;
            _filtro = String.Empty;
            _container = new BusinessContainer<CrmOrigenDatos>();

            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("A", Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("I", Utility.Translator.Translate("Inactivos")));
            // Assigned through the property so that PropertyChanged fires for the bound combo.
            SelectionCombo = _itemsCombo[0];
        }

        /// <summary>
        /// Options and columns are set first, then pagination is started, then the grid is bound to
        /// the current container. Before the first load this is the empty container from the
        /// constructor.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // Page size comes from the user's stored setting rather than from a constant.
            GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;
            GrdMgr.addColumn(COL_DESCRIPCION, "", "", Utility.Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
            GrdMgr.addCheckColumn(COL_TIPO_FIJO, "", "", Utility.Translator.Translate(COL_TIPO_FIJO), false, 50);

            GrdMgr.BeginPagination();
            GrdMgr.Start();

            GrdMgr.SetSource(typeof(CrmOrigenDatos), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }


        /// <summary>
        /// Restarts the grid's pagination. A failure is reported through MsgException instead of
        /// propagating to the caller.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                //Actualizamos la paginacion
                GrdMgr.BeginPagination();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al refrescar paginacion");
            }
        }

        /// <summary>
        /// IsBusy stays true across both service calls. Only the page-read callback or one of the
        /// two catch blocks sets it back to false.
        /// </summary>
        public void loadDatosGrid()
        {
            IsBusy = true;

            // "A" gives true and "I" gives false. Any other key would also give false.
            bool activo = SelectionCombo.Key.Equals(ESTADO_ACTIVO);
            BrickControlService.Begin("CountCrmOrigenDatosByFiltroAndEstado"
                                 , new EventHandler<BrickControlService.ClientEventArgs>(CountOrigenDatosCallback)
                                 , null
                                 , Filtro, activo
                                 );
        }

        /// <summary>
        /// Runs when the count call completes, and hands its work to the UI thread before touching
        /// the grid or bound properties.
        /// </summary>
        private void CountOrigenDatosCallback(object sender, BrickControlService.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // The service returns errors as the result value instead of throwing. Casting
                    // a non-FaultException here throws as well, so either way control ends in the
                    // catch below.
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    // The total must be set before the read, because the page bounds sent next
                    // come from GrdMgr.BeginCount and GrdMgr.EndCount.
                    GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                    // Filtro and the combo are read again at this point, not carried over from
                    // loadDatosGrid.
                    bool activo = SelectionCombo.Key.Equals(ESTADO_ACTIVO);
                    BrickControlService.Begin("ReadCrmOrigenDatosPagination"
                                 , new EventHandler<BrickControlService.ClientEventArgs>(ReadOrigenDatosPaginationCallback)
                                 , null
                                 , Filtro, activo, GrdMgr.BeginCount, GrdMgr.EndCount
                                 );
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Origen de Datos");
                }
            });

        }

        private void ReadOrigenDatosPaginationCallback(object sender, BrickControlService.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    IsBusy = false;
                    // The deserialized page becomes the new container and is rebound, so the grid
                    // shows only this page's rows.
                    _container = clientEventArgs.LoadResult<BusinessContainer<CrmOrigenDatos>>();
                    GrdMgr.SetSource(typeof(CrmOrigenDatos), _container);

                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Origen de Datos");
                }
            });
        }

        /// <summary>
        /// Commits pending grid edits through GrdMgr.Confirm and reports any failure via
        /// MsgException.
        /// </summary>
        public void confirmar()
        {
            try
            {
                //Confirmamos la grilla
                GrdMgr.Confirm();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al confirmar");
            }
        }

        /// <summary>
        /// Gives a new grid row the next code and marks it New. The code is one more than the
        /// larger of TotalCount and the highest code in the grid's data source. For example,
        /// TotalCount 12 with page codes 3, 7 and 15 gives 16. An empty data source gives 1, and a
        /// source with no CrmOrigenDatos items gives TotalCount plus 1.
        /// </summary>
        public void setSelectedObject(object cellData)
        {
            if (cellData is CrmOrigenDatos)
            {
                CrmOrigenDatos origen = cellData as CrmOrigenDatos;

                if(origen != null)
                {
                    var ds = GrdMgr.DataSource;
                    if (ds.Count > 0)
                    {
                        origen.Codigo = Math.Max(GrdMgr.TotalCount, ds.OfType<CrmOrigenDatos>().Select(c => c.Codigo).DefaultIfEmpty().Max()) + 1;
                    }
                    else
                    {
                        origen.Codigo = 1;
                    }

                    origen.PersistenceState = PersistenceStateEnum.New;
                }
            }
        }

        /// <summary>
        /// Same numbering rule as setSelectedObject, but it scans _container instead of the grid
        /// source and leaves PersistenceState untouched. With TotalCount 0 and an empty container
        /// the result is 1.
        /// </summary>
        public void initOrigenDatos(CrmOrigenDatos origen)
        {
            long max = GrdMgr.TotalCount;

            foreach (CrmOrigenDatos  guardado in _container)
            {
                max = guardado.Codigo > max ? guardado.Codigo : max;
            }

            origen.Codigo = max + 1;
        }

        public void procesarMensaje(String titulo
                                    , String mensaje
                                    , InformMessageType ventana
                                    , InformMessageButton button)
        {
            // With no subscriber the message is dropped silently.
            if (this.OnMessageError != null)
            {
                OnMessageError(titulo
                           , mensaje
                           , ventana
                           , button);
            }
        }

        /// <summary>
        /// Does nothing when no row is selected or no handler is given.
        /// </summary>
        public void aceptar(EventHandler ConfirmDone)
        {
            CrmOrigenDatos origen = (CrmOrigenDatos)GrdMgr.GetSelectedObject();
            if (origen != null)
            {
                if (ConfirmDone != null)
                {

                    // Code is the numeric Codigo as text. The full record travels along as
                    // SelectedObject.
                    var response = new CodeDescription
                    {
                        Code = origen.Codigo.ToString(),
                        Description = origen.Nombre,
                        SelectedObject = origen
                    };

                    // The CodeDescription is passed as the sender argument, not inside the event
                    // args.
                    ConfirmDone(response, new EventArgs());
                }
            }
        }

    }
}
