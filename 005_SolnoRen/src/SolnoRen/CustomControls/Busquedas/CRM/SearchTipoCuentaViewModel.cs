    /*
     * Loads account-type records (CrmCuentasTipos) into an externally supplied GridManager,
     * filtered by free text and an active/inactive choice, and returns the chosen row to the
     * caller as a CodeDescription. Loading is a chain of two asynchronous service calls.
     * loadDatosGrid requests a count, and its callback requests one page, whose callback rebinds
     * the grid. GrdMgr must be assigned before initGrid, and initGrid must run before any load,
     * because every method dereferences it. The grid, the loaded page in _tipos and the IsBusy and
     * MsgException flags are shared by these methods and both callbacks.
     */
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.BrickControl.Util.Constantes;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.Renrerix.Core.CRM;
    using Zalvovex.BrickControl.Silverlight.Busquedas;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.WCFClientCommons;
    using System.ServiceModel;

    namespace SolnoRen.CustomControls.Busquedas.CRM
    {
        public class SearchTipoCuentaViewModel : ViewModelBase
        {
            /// <summary>
            /// Column keys double as translation keys for the column headers.
            /// </summary>
            private const string COL_DESCRIPCION = "Nombre";
            private const string COL_TIPO_FIJO = "Activo";
            /// <summary>
            /// Keys of the two combo entries; only ESTADO_ACTIVO maps to a true status flag in the
            /// service calls.
            /// </summary>
            private const string ESTADO_ACTIVO = "A";
            private const string ESTADO_INACTIVO = "I";
            private string _id = string.Empty;
            /// <summary>
            /// Holds only the page most recently read; each paged read replaces the instance and
            /// the grid is rebound to it.
            /// </summary>
            public BusinessContainer<CrmCuentasTipos> _tipos;

            /// <summary>
            /// Never created here; the owner must set it before any method runs.
            /// </summary>
            private GridManager _grdMgr;
            public GridManager GrdMgr
            {
                get { return _grdMgr; }
                set { _grdMgr = value; }
            }

            public string Id
            {
                get { return _id; }
                set { _id = value; }
            }

            private string _filtro;
            public string Filtro
            {
                get { return _filtro; }
                // Sent unchanged as the filter text to both the count and the paged read requests.
                set { _filtro = value; OnPropertyChanged("Filtro"); }
            }

            private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;

            /// <summary>
            /// Read-only list fixed at two entries by the constructor; its Key decides the status
            /// flag sent to the service.
            /// </summary>
            public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
            {
                get
                {
                    return _itemsCombo;
                }
            }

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

            public SearchTipoCuentaViewModel()
            {
                // Busy from construction until the first paged read completes or an error path
                // clears it.
                IsBusy = true;
                _filtro = string.Empty;
                _tipos = new BusinessContainer<CrmCuentasTipos>();
                _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();

                _itemsCombo.Add(new KeyValuePair<string, String>(ESTADO_ACTIVO, Utility.Translator.Translate("Activos")));
                _itemsCombo.Add(new KeyValuePair<string, String>(ESTADO_INACTIVO, Utility.Translator.Translate("Inactivos")));

                // Defaults to the active entry, so the first load asks for active types.
                SelectionCombo = ItemsCombo[0];
            }


            /// <summary>
            /// Lets the owning view show messages; raised through procesarMensaje.
            /// </summary>
            public delegate void OnMessageErrorHandler(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana, Zalvovex.BrickControl.Util.Constantes.InformMessageButton button);
            public event OnMessageErrorHandler OnMessageError;

            /// <summary>
            /// Inicializa la grilla con las columnas a mostrar para el usuario
            /// </summary>
            /// <param name="xamWebGridPager"></param>
            public void initGrid(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
            {
                // Clearing first keeps repeated initGrid calls from stacking columns.
                GrdMgr.ClearColumns();

                //Se desactiva el autosave
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = true;
                GrdMgr.AllowDelete = true;
                
                //Se activa la paginacion
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                // Page size comes from the user's settings, not a constant.
                GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;
               
                // The column key matches the Nombre property shown in aceptar, and its header text
                // is translated from the same key.
                GrdMgr.addColumn(COL_DESCRIPCION, "", "", Utility.Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
                GrdMgr.addCheckColumn(COL_TIPO_FIJO, "", "", Utility.Translator.Translate(COL_TIPO_FIJO), false, 50);


                // Pagination starts and the grid binds the empty container from the constructor;
                // real rows arrive only after loadDatosGrid.
                GrdMgr.BeginPagination();
                GrdMgr.Start();
                GrdMgr.SetSource(typeof(CrmCuentasTipos), _tipos);
                GrdMgr.AvoidEditingKeys = true;
                GrdMgr.Refresh();
            }

            /// <summary>
            /// Resetea la paginacion y limpia al grilla de la busqueda
            /// con los nuevos valores para la paginacion
            /// </summary>
            public void resetPagination()
            {
                try
                {
                    // Restarts paging; on failure the busy flag is cleared and a translated
                    // message is set instead of propagating.
                    GrdMgr.BeginPagination();
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al refrescar paginacion");
                }
            }

            /// <summary>
            /// Carga la informacion del grid, con la informacion que arroja la busqueda
            /// </summary>
            public void loadDatosGrid()
            {
                IsBusy = true;
                // status is true only for key "A"; "I" yields false.
                bool status = SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;

                // Only the count is requested here; CountCuentasTipoCallback continues the chain
                // with the page read.
                BrickControlService.Begin("CountCuentasTipoByFiltroAndEstado", CountCuentasTipoCallback, null, Filtro, status);
            }

            /// <summary>
            /// Confirma el guardado
            /// </summary>
            public void confirmar()
            {
                try
                {
                    // Failure is reported through MsgException rather than thrown.
                    GrdMgr.Confirm();
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al confirmar");
                }
            }

            /// <summary>
            /// Prepares a newly added grid row: assigns it an id and marks it Added so it is
            /// persisted as new.
            /// </summary>
            public void setSelectedObject(object cellData)
            {
                //Se valida que objeto es el que se esta recibiendo
                if (cellData is CrmCuentasTipos)
                {
                    CrmCuentasTipos cTipos = cellData as CrmCuentasTipos;
                    if (cTipos != null)
                    {
                        //Obtengo el total de registros que el Grid se encuentra mostrando
                        System.Collections.IList dataSource = GrdMgr.DataSource;

                        //Si el total es mayor a 0, significa que el Grid tiene datos, por lo tanto
                        //al mayor identificador le sumo uno y lo asigno como identificador, de lo contrario solo lo
                        //inicializo en uno, ya que no existen registros en grid y es el primero
                        if (dataSource.Count > 0)
                        {
                            // A non-empty grid takes the next id after the highest known; an empty
                            // grid starts at 1.
                            initClases(cTipos);
                        }
                        else
                        {
                            cTipos.IdCuentaTipo = 1;
                        }
                        cTipos.PersistenceState = PersistenceStateEnum.Added;
                    }
                }
            }

            public void initClases(object cellData)
            {
                //Se valida que objeto es el que se esta recibiendo
                long pCustomID = GrdMgr.TotalCount;
                if (cellData is CrmCuentasTipos)
                {
                    CrmCuentasTipos cTipo = cellData as CrmCuentasTipos;
                    {
                        //Obtengo el mayor identificador de los registros cargados
                        foreach (CrmCuentasTipos item in _tipos)
                        {
                            pCustomID = item.IdCuentaTipo > pCustomID ? item.IdCuentaTipo : pCustomID;
                        }
                        // Pre-increment assigns max+1; with TotalCount 12 and loaded ids all below
                        // 12, the new id is 13.
                        cTipo.IdCuentaTipo = ++pCustomID;
                    }
                }
            }

            public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
            {
                // Without subscribers the message is dropped silently.
                if (OnMessageError != null)
                {
                    OnMessageError(titulo, mensaje, ventana, button);
                }
            }

            /// <summary>
            /// Llama el aceptar con el codigo del tipo seleccionado
            /// </summary>
            /// <param name="ConfirmDone"></param>
            public void aceptar(EventHandler ConfirmDone)
            {
                // A null selection stays null after the cast and ConfirmDone is not invoked.
                CrmCuentasTipos cCuentaTipos = (CrmCuentasTipos)GrdMgr.GetSelectedObject();

                if (cCuentaTipos != null && ConfirmDone != null)
                {
                    CodeDescription cd = new CodeDescription()
                    {
                        Code = cCuentaTipos.IdCuentaTipo.ToString(),
                        Description = cCuentaTipos.Nombre,
                        SelectedObject = cCuentaTipos
                    };
                    // The CodeDescription travels as the sender argument; EventArgs carries
                    // nothing.
                    ConfirmDone(cd, new EventArgs());
                }
            }

            private void CountCuentasTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                // The service callback is marshaled to the UI thread because it updates the grid
                // and bound properties.
                UiThread.BeginInvoke(delegate()
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            // The count is stored before the page is requested; the read then asks
                            // for the range GrdMgr.BeginCount to EndCount.
                            GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                            // Recomputed from the current combo selection at callback time, not
                            // captured from the count request.
                            bool status = SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;
                            BrickControlService.Begin("ReadCrmCuentasTipoPagination", ReadCuentasTipoPaginationCallback, null, Filtro, status, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            // Rethrown so the catch below handles it; a non-FaultException return
                            // fails the cast and lands in the same catch.
                            throw (FaultException)clientEventArgs.ReturnValue;
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        MsgException = Utility.Translator.Translate("Error al cargar Tipos");
                    }
                });
            }

            private void ReadCuentasTipoPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                UiThread.BeginInvoke(delegate()
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            IsBusy = false;
                            // Replaces the container, so the grid must be rebound to the new
                            // instance below.
                            _tipos = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasTipos>>();

                            GrdMgr.SetSource(typeof(CrmCuentasTipos), _tipos);
                            GrdMgr.AvoidEditingKeys = true;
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
                        MsgException = Utility.Translator.Translate("Error al cargar Tipos");
                    }
                });
            }
        }
    }
