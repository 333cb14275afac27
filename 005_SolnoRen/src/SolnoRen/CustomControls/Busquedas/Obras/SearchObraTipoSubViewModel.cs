/*
 * Backs a search view listing ObraTipoSub records in a paged grid, filtered by Filtro, by the
 * parent type number in ObraTipo and by an active/inactive combo. The owner assigns GrdMgr, sets
 * Entidad to "ObraTipoSub" (every switch ignores other values) and calls initGrid. loadDatosGrid
 * requests the matching row count. CountObraTipoSubCallback stores that count in GrdMgr.TotalCount
 * and requests rows BeginCount to EndCount. ReadObraTipoSubPaginationCallback then replaces
 * obraTipoSub with that page and rebinds the grid. aceptar returns the selected row to the caller
 * as a CodeDescription, and failures are reported through InformException.
 */
namespace SolnoRen.CustomControls.Busquedas.Obras
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Threading;

    using Zalvovex.BrickControl.ViewModel;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

    using Zalvovex.BrickControl.Util.Constantes;
    using Zalvovex.WCFClientCommons;
    using Utility;

    // Classes
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Seguridad;
    using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;

    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Presentation.GridManager.Pagination;

    public class SearchObraTipoSubViewModel : ViewModelBase
    {

        #region Private Members

        private string _id = string.Empty;
        // Pk

        private const string COL_DESCRIPCION = "Nombre";
        // Descripcion
        private const string COL_TIPO_FIJO = "Activo";
        // Fijo

        private const string ESTADO_ACTIVO = "A";
        /// <summary>
        /// Key of the second combo item; loadDatosGrid and the count callback treat every key other
        /// than ESTADO_ACTIVO as false, so choosing this entry sends estado = false.
        /// </summary>
        private const string ESTADO_INACTIVO = "I";

        /// <summary>
        /// Parent type number sent with both service calls to limit the results, and copied into
        /// IdTipo of rows prepared by initSubClases.
        /// </summary>
        private int _obraTipo;

        /// <summary>
        /// Holds the page currently shown; ReadObraTipoSubPaginationCallback swaps in a new
        /// container on every load, so a reference taken earlier keeps the old page. initSubClases
        /// scans this collection when choosing new ids.
        /// </summary>
        public BusinessContainer<ObraTipoSub> obraTipoSub;

        /// <summary>
        /// Selects the branch in initGrid, loadDatosGrid, aceptar and both callbacks; only the
        /// exact string "ObraTipoSub" does anything, and null or any other value skips the work
        /// without notice.
        /// </summary>
        private String _entidad;

        /// <summary>
        /// Never created in this class; GrdMgr must be assigned before initGrid or any other method
        /// that touches the grid is called.
        /// </summary>
        private GridManager _grdMgr;

        //Filtro
        private String _filtro;

        /// <summary>
        /// Items Combo
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;

        /// <summary>
        /// Seleccion Combo
        /// </summary>
        private KeyValuePair<string, string> _sel;

        #endregion

        /// <summary>
        /// Signature of the messages raised through OnMessageError by procesarMensaje.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);

        public event OnMessageErrorHandler OnMessageError;

        #region Public Properties



        /// <summary>
        /// Entidad
        /// </summary>
        public String Entidad
        {
            get
            {
                return _entidad;
            }
            set
            {
                _entidad = value;
                this.OnPropertyChanged("Entidad");
            }
        }
        /// <summary>
        /// Pk
        /// </summary>
        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }


        /// <summary>
        /// Obtiene o establece Grd mgr.
        /// </summary>
        /// <value>
        /// The Grd mgr.
        /// </value>
        public GridManager GrdMgr
        {
            get { return this._grdMgr; }
            set
            {
                this._grdMgr = value;
            }
        }




        /// <summary>
        /// Filtro
        /// </summary>
        public String Filtro
        {
            get
            {
                return this._filtro;
            }
            set
            {
                this._filtro = value;
                OnPropertyChanged("Filtro");
            }
        }
        /// <summary>
        /// Changing ObraTipo raises a notification but does not reload; the new value takes effect
        /// on the next loadDatosGrid.
        /// </summary>
        public int ObraTipo
        {
            get { return _obraTipo; }
            set
            {
                _obraTipo = value;
                OnPropertyChanged("ObraTipo");
            }
        }

        /// <summary>
        /// Items de Combo tipos de estado como activos o inactivos
        /// </summary>
        public ObservableCollection<KeyValuePair<String, String>> ItemsCombo
        {
            get { return this._itemsCombo; }
        }

        /// <summary>
        /// Selección de Combo tipos de estado como activos o inactivos
        /// </summary>
        public KeyValuePair<String, String> SelectionCombo
        {
            get { return this._sel; }
            set
            {
                this._sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }
        #endregion


        #region Constructors .......................................................

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchObraTipoSubViewModel()
        {
            this.IsBusy = false;

            // Initialize Filtro to string.empty
            this._filtro = string.Empty;

            this.obraTipoSub = new BusinessContainer<ObraTipoSub>();

            this._itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            this._itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Translator.Translate("Activos")));
            this._itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Translator.Translate("Inactivos")));
            // Selects the "A" entry so the first load asks for active records; going through the
            // property raises the SelectionCombo change notification.
            this.SelectionCombo = this.ItemsCombo[0];
        }
        #endregion

        /// <summary>
        /// Inicializar Grid
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {


            this.GrdMgr.ClearColumns();

            // Autosave is turned off; pending edits are committed by confirmar through
            // GrdMgr.Confirm.
            this.GrdMgr.Autosave = false;


            // Opciones
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.UseAddRowFeature = true;
            this.GrdMgr.AllowDelete = true;


            // Asignar paginación
            GrdMgr.PagerXamWebGrid = xamWebGridPager;

            // Registros por pagina
            GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;


            // The constant serves both as the column key and as the translation key for the
            // header.
            this.GrdMgr.addColumn(COL_DESCRIPCION, "", "", Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
            this.GrdMgr.addCheckColumn(COL_TIPO_FIJO, "", "", Translator.Translate(COL_TIPO_FIJO), false, 50);

            // The grid is bound to the container created in the constructor, which stays empty
            // until a load has finished; rows appear only after loadDatosGrid completes both
            // service calls.
            this.GrdMgr.BeginPagination();
            this.GrdMgr.Start();
            switch (this.Entidad)
            {
                case "ObraTipoSub":
                    this.GrdMgr.SetSource(typeof(ObraTipoSub), obraTipoSub);

                    break;
            }


            // No permitir la edición de claves
            this.GrdMgr.AvoidEditingKeys = true;

            this.GrdMgr.Refresh();
        }


        /// <summary>
        /// Failures from BeginPagination are reported through InformException instead of reaching
        /// the caller.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                this.GrdMgr.BeginPagination();
            }
            catch (Exception exc)
            {
                this.InformException = exc;
            }
        }



        /// <summary>
        /// Calcula el nuevo rango de datos a buscar según el paginado actual partiendo siempre del primer registro de la 
        /// página de datos a visualizar en pantalla. (registros visibles desde EndCount hasta BeginCount)
        /// </summary>
        public void loadDatosGrid()
        {
            try
            {
                this.IsBusy = true;
                // estado is true only when the selected key is ESTADO_ACTIVO ("A").
                bool estado = this.SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;
                switch (this.Entidad)
                {
                    // First of two chained service calls: the row count is requested here, and the
                    // page itself is requested from CountObraTipoSubCallback once the count is
                    // known. IsBusy stays true until the page arrives or a call fails.
                    case "ObraTipoSub":
                        // Leemos el numero de registros totales que cumplen las condiciones
                        BrickControlService.Begin("CountObraTipoSubByFiltroAndEstado", CountObraTipoSubCallback, null, Filtro, ObraTipo, estado);
                        break;
                }
            }
            catch (Exception exc)
            {
                this.IsBusy = false;
                this.InformException = exc;
            }

        }


        /// <summary>
        /// Commits pending grid changes through Confirm and redraws; a failure clears IsBusy and is
        /// reported through InformException.
        /// </summary>
        public void confirmar()
        {
            try
            {
                this.GrdMgr.Confirm();
                this.GrdMgr.Refresh();
            }
            catch (Exception exc)
            {
                this.IsBusy = false;
                this.InformException = exc;
            }
        }




        /// <summary>
        /// Gives a new ObraTipoSub row the next IdTipoSub and marks it New. The floor is
        /// GrdMgr.TotalCount, raised by any higher id among the other rows in the grid source; for
        /// example, TotalCount 12 with rows holding 3, 15 and 7 gives 16. When the source is empty
        /// the id is 1 regardless of TotalCount, and arguments of any other type are ignored.
        /// </summary>
        public void setSelectedObject(object cellData)
        {
            if (cellData is ObraTipoSub)
            {
                ObraTipoSub obj = cellData as ObraTipoSub;

                if (obj != null)
                {
                    System.Collections.IList source = this.GrdMgr.DataSource;
                    if (source.Count > 0)
                    {
                        int maxId = this.GrdMgr.TotalCount;
                        foreach (object item in source)
                        {
                            ObraTipoSub other = item as ObraTipoSub;
                            if (other != null && other != obj && other.IdTipoSub > maxId)
                            {
                                maxId = other.IdTipoSub;
                            }
                        }
                        obj.IdTipoSub = maxId + 1;
                    }
                    else
                    {
                        obj.IdTipoSub = 1;
                    }

                    obj.PersistenceState = PersistenceStateEnum.New;
                }
            }
        }


        /// <summary>
        /// Inicializa las clases pendientes de añadir con un nuevo valor que no exista en la base de datos mirando el valor de la misma en la colección de clases
        /// </summary>
        public void initSubClases(object cellData)
        {
            // Starts from the total row count, raises it to the highest IdTipoSub in the loaded
            // page, then adds one: TotalCount 5 with page ids 2 and 9 gives 10, and an empty page
            // gives 6. Unlike setSelectedObject, it scans obraTipoSub rather than the grid source,
            // also stamps the parent ObraTipo into IdTipo and leaves PersistenceState unchanged.
            int valor = this.GrdMgr.TotalCount;

            if (cellData is ObraTipoSub)
            {
                ObraTipoSub obj = cellData as ObraTipoSub;

                foreach (ObraTipoSub obj2 in this.obraTipoSub)
                {
                    valor = (obj2.IdTipoSub > valor) ? obj2.IdTipoSub : valor;
                }

                obj.IdTipoSub = ++valor;
                obj.IdTipo = ObraTipo;
            }
        }



        /// <summary>
        /// Forwards the message to OnMessageError subscribers; with none attached the message is
        /// dropped.
        /// </summary>
        public void procesarMensaje(string titulo,
                                                            string mensaje,
                                                            InformMessageType ventana,
                                                            InformMessageButton button)
        {
            if (this.OnMessageError != null)
                this.OnMessageError(titulo, mensaje, ventana, button);
        }


        /// <summary>
        /// Wraps the selected row as a CodeDescription whose Code is IdTipoSub as text and whose
        /// Description is Nombre, and passes it as the sender of ConfirmDone. Nothing happens when
        /// no row is selected or ConfirmDone is null.
        /// </summary>
        public void aceptar(EventHandler ConfirmDone)
        {
            switch (this.Entidad)
            {
                case "ObraTipoSub":
                    ObraTipoSub selOt = (ObraTipoSub)this.GrdMgr.GetSelectedObject();
                    if (selOt != null && ConfirmDone != null)
                    {
                        Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription codeDescription = new Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription()
                        {
                            Code = selOt.IdTipoSub.ToString(),
                            Description = selOt.Nombre,
                            SelectedObject = selOt
                        };

                        ConfirmDone(codeDescription, new EventArgs());
                    }
                    break;
            }
        }

        #region  .......................................Callbacks.............................

   

        /// <summary>
        /// Service replies arrive here, and the work is moved onto the UI thread through
        /// UiThread.BeginInvoke. An Exception returned by the service is rethrown, so the catch
        /// clears IsBusy and reports it.
        /// </summary>
        private void CountObraTipoSubCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Si el web Service ha devuelto error
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }

                    // estado is read again from the current selection, so the page request uses
                    // whatever the combo holds now, which may differ from the value sent with the
                    // count.
                    bool estado = this.SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;

                    switch (this.Entidad)
                    {
                        case "ObraTipoSub":
                            int countSub = clientEventArgs.LoadResult<int>();

                            // TotalCount is stored before BeginCount and EndCount are read for the
                            // page request; it also serves as the id floor in setSelectedObject
                            // and initSubClases.
                            this.GrdMgr.TotalCount = countSub;


                            BrickControlService.Begin("ReadObraTipoSubPagination", ReadObraTipoSubPaginationCallback, null, Filtro, ObraTipo, estado, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                   
                            break;
                    }

                }
                catch (Exception exc)
                {
                    this.IsBusy = false;
                    this.InformException = exc;
                }


            }));
        }

        /// <summary>
        /// Receives the requested page on the UI thread, replaces obraTipoSub with it and rebinds
        /// the grid, then applies AvoidEditingKeys again and refreshes.
        /// </summary>
        private void ReadObraTipoSubPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Si el web Service ha devuelto error
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw (Exception)clientEventArgs.ReturnValue;
                    }
                    // IsBusy is cleared only after the reply is known not to be an error.
                    this.IsBusy = false;

                    switch (this.Entidad)
                    {
                        case "ObraTipoSub":
                            BusinessContainer<ObraTipoSub> otList = clientEventArgs.LoadResult<BusinessContainer<ObraTipoSub>>();

                            this.obraTipoSub = otList;

                            this.GrdMgr.SetSource(typeof(ObraTipoSub), this.obraTipoSub);
                           
                            break;
                    }


                    // No permitir la edición de claves
                    this.GrdMgr.AvoidEditingKeys = true;

                    // Refrescar los datos del datagrid
                    this.GrdMgr.Refresh();
                }
                catch (Exception exc)
                {
                    this.InformException = exc;
                }
            }));
        }
        #endregion
    }
}
