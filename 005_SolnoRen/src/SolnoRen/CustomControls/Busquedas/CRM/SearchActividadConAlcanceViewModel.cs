/*
 * Backs a searchable, editable, paged grid of CRM activity classifications. It works on either
 * activity types or completion reasons, depending on TipoClasificacion. The view sets
 * TipoClasificacion, AplicarAlcance and Alcance, calls initColumnaAlcance to build the scope
 * choices, then initGrid to define columns and bind the matching container. loadDatosGrid first
 * asks the service for a record count; that callback stores the count and requests the current
 * page, and the page callback replaces the container, rebinds the grid and clears IsBusy. New rows
 * get their next code from initClases, and aceptar hands the selected record back to the caller as
 * a CodeDescription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using System.Windows.Threading;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.WCFClientCommons;
using Utility;

namespace SolnoRen.CustomControls.Busquedas.CRM{
    public class SearchActividadConAlcanceViewModel : ViewModelBase{
        #region Constantes
            /// <summary>
            /// Column keys also serve as the text passed to Translator for the headers; COL_ALCANCE
            /// is also the name raised by the Alcance setter.
            /// </summary>
            private const string COL_DESCRIPCION = "Nombre";
            private const string COL_TIPO_FIJO = "Activo";
            private const string COL_ALCANCE = "Alcance";
            /// <summary>
            /// Keys of the state combo. loadDatosGrid and the count callbacks send true to the
            /// service only when the selected key is ESTADO_ACTIVO, so ESTADO_INACTIVO maps to
            /// false.
            /// </summary>
            private const string ESTADO_ACTIVO = "A";
            private const string ESTADO_INACTIVO = "I"; 
        #endregion

        #region Variables
            /// <summary>
            /// These public containers back the grid. Each successful page read replaces the
            /// instance rather than filling it, so a reference taken earlier stops matching what
            /// the grid shows.
            /// </summary>
            public BusinessContainer<CRMActividadTipo> _actividadesTipos;
            public BusinessContainer<CRMActividadMotivoCompletado> _actividadesMotivosCompletado;
            GridManager gridManager;
            bool _aplicarAlcance;
            string _alcance;
            string _filtro;
            string _tipoClasificacion;
            /// <summary>
            /// Scope choices for the Alcance combo column. Only initColumnaAlcance assigns this
            /// field, so it stays null until that method runs.
            /// </summary>
            ObservableCollection<KeyValuePair<object, object>> alcanceTipos;
            ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
            KeyValuePair<string, string> _sel;
        #endregion Variables

        #region Propiedades
            /// <summary>
            /// The view must assign this before initGrid or any load, since most methods here go
            /// through it and the constructor does not create it.
            /// </summary>
            public GridManager GrdMgr{
                get { return gridManager; }
                set { gridManager = value; }
            }

            /// <summary>
            /// Decides in initColumnaAlcance whether only Global and Alcance are offered. It is
            /// also sent, together with Alcance, with every count and page request.
            /// </summary>
            public bool AplicarAlcance{
                get{ return _aplicarAlcance; }
                set{
                    _aplicarAlcance = value;
                    OnPropertyChanged("AplicarAlcance");
                }
            }

            public string Alcance{
                get{ return _alcance; }
                set{
                    _alcance = value;
                    // COL_ALCANCE holds "Alcance", so the notification carries this property's own
                    // name.
                    OnPropertyChanged(COL_ALCANCE);
                }
            }

            public string Filtro{
                get{ return _filtro; }
                set{
                    _filtro = value;
                    OnPropertyChanged("Filtro");
                }
            }

            /// <summary>
            /// Expected to be "ACTIVIDAD_TIPO" or "ACTIVIDAD_MOTIVO". initGrid, loadDatosGrid,
            /// aceptar and the row helpers compare against those exact strings or entity types, and
            /// they skip their type-specific work for any other value.
            /// </summary>
            public string TipoClasificacion{
                get{ return _tipoClasificacion; }
                set{
                    _tipoClasificacion = value;
                    OnPropertyChanged("TipoClasificacion");
                }
            }

            public ObservableCollection<KeyValuePair<string, string>> ItemsCombo{
                get { return _itemsCombo; }
            }

            /// <summary>
            /// The state filter is read when a load starts and read again inside the count
            /// callbacks, so a change made in between affects the page request.
            /// </summary>
            public KeyValuePair<string, string> SelectionCombo{
                get { return _sel; }
                set
                {
                    _sel = value;
                    OnPropertyChanged("SelectionCombo");
                }
            }
        #endregion Propiedades

        #region Constructores
            public SearchActividadConAlcanceViewModel(){
                IsBusy = false;
                // Filtro starts empty rather than null, so the first request carries an empty
                // search text.
                _filtro = string.Empty;
                _actividadesTipos = new BusinessContainer<CRMActividadTipo>();
                _actividadesMotivosCompletado = new BusinessContainer<CRMActividadMotivoCompletado>();
                _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>()
                              { 
                                  new KeyValuePair<string, string>(ESTADO_ACTIVO, Translator.Translate("Activos")),
                                  new KeyValuePair<string, string>(ESTADO_INACTIVO, Translator.Translate("Inactivos"))
                              };
                // Defaulting to the first item means loads ask for active records until the user
                // picks another state.
                SelectionCombo = ItemsCombo[0];
            }
        #endregion

        #region Metodos

            /// <summary>
            /// Inicializa los combos
            /// </summary>
            public void initColumnaAlcance(){
                // A fresh collection is built on each call, so the grid gets the choices that
                // match AplicarAlcance and Alcance at that moment. Call this before initGrid,
                // which hands the list to the combo column.
                alcanceTipos = new ObservableCollection<KeyValuePair<object, object>>();
                // With scope applied, the list holds Global plus at most the one entry matching
                // Alcance. For example, Alcance "LLA" yields "*" and "LLA", while an Alcance other
                // than TAR, LLA or EVE leaves only Global.
                if(_aplicarAlcance){
                    alcanceTipos.Add(new KeyValuePair<object, object>("*", Translator.Translate("Global")));
                    if(_alcance == "TAR"){
                        alcanceTipos.Add(new KeyValuePair<object, object>(_alcance, Translator.Translate("Tarea")));
                    }
                    if (_alcance == "LLA"){
                        alcanceTipos.Add(new KeyValuePair<object, object>(_alcance, Translator.Translate("Llamada")));
                    }
                    if (_alcance == "EVE"){
                        alcanceTipos.Add(new KeyValuePair<object, object>(_alcance, Translator.Translate("Evento")));
                    }
                }else{
                    // Without scope, all four scopes are offered regardless of Alcance.
                    alcanceTipos.Add(new KeyValuePair<object, object>("*", Translator.Translate("Global")));
                    alcanceTipos.Add(new KeyValuePair<object, object>("TAR", Translator.Translate("Tarea")));
                    alcanceTipos.Add(new KeyValuePair<object, object>("LLA", Translator.Translate("Llamada")));
                    alcanceTipos.Add(new KeyValuePair<object, object>("EVE", Translator.Translate("Evento")));
                }
            }

            /// <summary>
            /// Inicializa todos los parámetros para la búsqueda y visualización de los
            /// registros en el Grid.
            /// </summary>
            public void initGrid(XamWebGridPager xamWebGridPager){
                GrdMgr.ClearColumns();
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = true;
                GrdMgr.AllowDelete = true;
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                GrdMgr.PageSize = UserData.RegistrosGrid;

                GrdMgr.addColumn(COL_DESCRIPCION, "", "", Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
                // The Alcance column receives the list built by initColumnaAlcance, so its choices
                // are fixed at the time initGrid runs.
                GrdMgr.addComboBoxColumn(COL_ALCANCE, "", "", Translator.Translate(COL_ALCANCE), alcanceTipos, 180, TextAlignment.Left);
                GrdMgr.addCheckColumn(COL_TIPO_FIJO, "", "", Translator.Translate(COL_TIPO_FIJO), false, 50);
                
                // Pagination is started before the first source is bound. An unrecognised
                // TipoClasificacion leaves the grid with its columns but no source.
                GrdMgr.BeginPagination();
                GrdMgr.Start();
                if(TipoClasificacion == "ACTIVIDAD_TIPO"){
                    GrdMgr.SetSource(typeof(CRMActividadTipo), _actividadesTipos);
                }
                if(TipoClasificacion == "ACTIVIDAD_MOTIVO"){
                    GrdMgr.SetSource(typeof(CRMActividadMotivoCompletado), _actividadesMotivosCompletado);
                }
                GrdMgr.AvoidEditingKeys = true;
                GrdMgr.Refresh();
            }

            /// <summary>
            /// Inicializa la paginación
            /// </summary>
            public void resetPagination(){
                // Search and state changes call this before loadDatosGrid, so the BeginCount and
                // EndCount later sent to the service come from the restarted pagination. A failure
                // clears IsBusy and shows a translated message instead of propagating.
                try{
                    GrdMgr.BeginPagination();
                }catch (Exception){
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al refrescar paginacion");
                }
            }

            /// <summary>
            /// Lee los datos del Servidor para cargarlos en el grid
            /// </summary>
            public void loadDatosGrid(){
                // IsBusy is set before the count request and cleared only by the page callback or
                // an error path, so it spans both round trips.
                IsBusy = true;
                // The state key becomes the boolean the service expects: "A" gives true and "I"
                // gives false.
                bool estado = SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;
                if(TipoClasificacion == "ACTIVIDAD_TIPO"){
                    // Only the count is requested here. Its callback issues the page read with the
                    // same filter, scope and state, so a page is requested only after a count
                    // succeeds.
                    BrickControlService.Begin("CountActividadesTiposByFiltroAndAlcanceAndEstado", CountActividadesTiposCallback, null, 
                                              new object[] { Filtro, _aplicarAlcance, _alcance, estado });
                }
                if (TipoClasificacion == "ACTIVIDAD_MOTIVO"){
                    BrickControlService.Begin("CountActividadesMotivosCompletadoByFiltroAndAlcanceAndEstado", CountActividadesMotivosCompletadoCallback, null, 
                                              new object[] { Filtro, _aplicarAlcance, _alcance, estado });
                }
            }

            /// <summary>
            /// Confirma los cambios en la base de datos.
            /// </summary>
            public void confirmar(){
                try{
                    // Callers set IsBusy before calling this; here it is cleared only when Confirm
                    // or Refresh throws.
                    GrdMgr.Confirm();
                    GrdMgr.Refresh();
                }catch (Exception){
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al confirmar");
                }
            }

            /// <summary>
            /// Inicia los valores por defecto de los campos para agregarse en el
            /// grid y actualizarse en la base de datos. Solo se inicializan los
            /// campos no nulos de la tabla.
            /// </summary>
            /// <param name="cellData">Fila que realizó el evento RowAdding.</param>
            public void setSelectedObject(object cellData){
                // Runs for a new row entering edit mode. If the grid source is empty, the first
                // code is 1; otherwise initClases derives the next code. In both cases the entity
                // is marked New.
                if(cellData is CRMActividadTipo){
                    CRMActividadTipo entity = cellData as CRMActividadTipo;
                    if(entity != null){
                        var ListCol = GrdMgr.DataSource;
                        if(ListCol.Count > 0){
                            initClases(entity);
                        }else{
                            entity.Codigo = 1;
                        }
                        entity.PersistenceState = PersistenceStateEnum.New;
                    }
                }
                if(cellData is CRMActividadMotivoCompletado){
                    CRMActividadMotivoCompletado entity = cellData as CRMActividadMotivoCompletado;
                    if (entity != null){
                        var ListCol = GrdMgr.DataSource;
                        if (ListCol.Count > 0){
                            initClases(entity);
                        }else{
                            entity.Codigo = 1;
                        }
                        entity.PersistenceState = PersistenceStateEnum.New;
                    }    
                }
            }

            /// <summary>
            /// Inicializa las clases que pueden tener relaciones a este modulo
            /// </summary>
            /// <param name="cellData">Objeto seteado en el evento de Infragistics</param>
            public void initClases(object cellData){
                // The next code starts from the grid's total record count, is raised to the
                // highest Codigo among rows in the current container, and is then incremented. For
                // example, TotalCount 5 with codes 3, 7 and 4 gives 8, while TotalCount 10 with
                // codes 2 and 5 gives 11.
                long CodMax = GrdMgr.TotalCount;
                if(cellData is CRMActividadTipo){
                    CRMActividadTipo entity = cellData as CRMActividadTipo;
                    foreach(CRMActividadTipo CurrCrmActivadadTipo in _actividadesTipos){
                        CodMax = (CurrCrmActivadadTipo.Codigo > CodMax) ? CurrCrmActivadadTipo.Codigo : CodMax;
                    }
                    // The pre-increment returns the raised value, which is both stored on the
                    // entity and left in CodMax.
                    entity.Codigo = CodMax = ++CodMax;
                }
                if(cellData is CRMActividadMotivoCompletado){
                    CRMActividadMotivoCompletado entity = cellData as CRMActividadMotivoCompletado;
                    foreach (CRMActividadMotivoCompletado CurrCrmActivadadMotivo in _actividadesMotivosCompletado){
                        CodMax = (CurrCrmActivadadMotivo.Codigo > CodMax) ? CurrCrmActivadadMotivo.Codigo : CodMax;
                    }
                    entity.Codigo = CodMax = ++CodMax;
                }
            } 

            /// <summary>
            /// Evento que lanza un mensaje al cliente.
            /// </summary>
            /// <param name="titulo">Titulo del mensaje</param>
            /// <param name="mensaje">Cuerpo del mensaje</param>
            /// <param name="ventana">Tipo de ventana del mensaje</param>
            /// <param name="button">Tipo de boton del mensaje</param>
            public event OnMessageErrorHandler OnMessageError;
            public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);
            /// <summary>
            /// Forwards the message to OnMessageError subscribers; if none are attached, the
            /// message is dropped without notice.
            /// </summary>
            public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button){
                if(OnMessageError != null){
                    OnMessageError(titulo, mensaje, ventana, button);
                }
            }

            /// <summary>
            /// Seleciona el dato de donde el usuario da click
            /// </summary>
            public void aceptar(EventHandler ConfirmDone){
                // The selected grid row is cast to the type that matches TipoClasificacion and
                // wrapped with Code (Codigo as text), Description (Nombre) and the object itself.
                // The CodeDescription is passed as the sender of ConfirmDone, and nothing is
                // raised when no row is selected or no handler was given.
                if(TipoClasificacion == "ACTIVIDAD_TIPO"){
                    CRMActividadTipo _object = (CRMActividadTipo)GrdMgr.GetSelectedObject();
                    if (_object != null && ConfirmDone != null){
                        var item =  new CodeDescription{Code = _object.Codigo.ToString(), Description = _object.Nombre, SelectedObject = _object};
                        ConfirmDone(item, new EventArgs());
                    }
                }
                if (TipoClasificacion == "ACTIVIDAD_MOTIVO"){
                    CRMActividadMotivoCompletado _object = (CRMActividadMotivoCompletado)GrdMgr.GetSelectedObject();
                    if (_object != null && ConfirmDone != null){
                        var item = new CodeDescription { Code = _object.Codigo.ToString(), Description = _object.Nombre, SelectedObject = _object };
                        ConfirmDone(item, new EventArgs());
                    }
                }
            }

            /// <summary>
            /// Este método recibe los datos del servidor una vez leídos y los carga 
            /// en el grid para su presentación.
            /// </summary>
            private void CountActividadesTiposCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs){
                // Service callbacks are handled through UiThread.BeginInvoke, so the grid manager
                // and bound properties are updated through that dispatcher.
                UiThread.BeginInvoke(delegate{
                    try{
                        // The service reports failure by returning an Exception as ReturnValue. It
                        // is rethrown so the shared catch clears IsBusy and shows the message; a
                        // non-fault exception also ends in that catch, through the failed cast.
                        if(!(clientEventArgs.ReturnValue is Exception)){
                            // The count is stored on the grid manager first, and the page bounds
                            // BeginCount and EndCount for the follow-up read are taken from the
                            // grid manager afterwards.
                            GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                            bool estado = SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;
                            BrickControlService.Begin("ReadActividadesTiposByFiltroAndAlcanceAndEstadoPagination", ReadActividadesTiposPaginationCallback, null, 
                                                      new object[] { Filtro, _aplicarAlcance, _alcance, estado, GrdMgr.BeginCount, GrdMgr.EndCount });
                        }else{
                            throw (FaultException)clientEventArgs.ReturnValue;
                        }
                    }catch (Exception){
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al cargar Actividad Tipo");
                    }
                });
            }

            /// <summary>
            /// Este método recibe los datos del servidor una vez leídos y los carga 
            /// en el grid para su presentación.
            /// </summary>
            private void CountActividadesMotivosCompletadoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs){
                // Follows the same count-then-read flow as activity types, but feeds the
                // completion-reason container.
                UiThread.BeginInvoke(delegate{
                    try{
                        if (!(clientEventArgs.ReturnValue is Exception)){
                            GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                            bool estado = SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;
                            BrickControlService.Begin("ReadActividadesMotivosCompletadoByFiltroAndAlcanceAndEstadoPagination", ReadActividadesMotivosCompletadoPaginationCallback, null, 
                                                      new object[] { Filtro, _aplicarAlcance, _alcance, estado, GrdMgr.BeginCount, GrdMgr.EndCount });
                        }else{
                            throw (FaultException)clientEventArgs.ReturnValue;
                        }
                    }catch (Exception){
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al cargar Actividad Tipo");
                    }
                });
            }

            /// <summary>
            /// Metodo asincrono encargado de leer los datos del servidor y cargarlos al grid por medio de paginacion
            /// </summary>
            private void ReadActividadesTiposPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs){
                UiThread.BeginInvoke(delegate{
                    try{
                        if(!(clientEventArgs.ReturnValue is Exception)){
                            IsBusy = false;
                            // The loaded container replaces the field and is rebound to the grid,
                            // so codes computed later by initClases scan these rows.
                            _actividadesTipos = clientEventArgs.LoadResult<BusinessContainer<CRMActividadTipo>>();
                            GrdMgr.SetSource(typeof(CRMActividadTipo), _actividadesTipos);
                            GrdMgr.AvoidEditingKeys = true;
                            GrdMgr.Refresh();
                        }else{
                            throw (FaultException)clientEventArgs.ReturnValue;
                        }
                    }catch (Exception){
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al cargar Actividad Tipo");
                    }
                });
            }

            /// <summary>
            /// Metodo asincrono encargado de leer los datos del servidor y cargarlos al grid por medio de paginacion
            /// </summary>
            private void ReadActividadesMotivosCompletadoPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs){
                UiThread.BeginInvoke(delegate{
                    try{
                        if (!(clientEventArgs.ReturnValue is Exception)){
                            IsBusy = false;
                            // Replacing and rebinding the container here is what initClases and
                            // aceptar later see for completion reasons.
                            _actividadesMotivosCompletado = clientEventArgs.LoadResult<BusinessContainer<CRMActividadMotivoCompletado>>();
                            GrdMgr.SetSource(typeof(CRMActividadMotivoCompletado), _actividadesMotivosCompletado);
                            GrdMgr.AvoidEditingKeys = true;
                            GrdMgr.Refresh();
                        }else{
                            throw (FaultException)clientEventArgs.ReturnValue;
                        }
                    }catch (Exception){
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al cargar Actividad Motivo Completado");
                    }
                });
            }
        #endregion

    }
}
