/*
 * Backs a search view listing ObraTipo records in a paged grid, filtered by the Filtro text and an
 * active/inactive combo. The owner assigns GrdMgr, sets Entidad to "ObraTipo" (every switch
 * ignores other values) and calls initGrid to build the name and active columns and attach the
 * pager. loadDatosGrid asks "CountObraTipo" for the matching total. CountObraTipoCallback stores
 * that total in GrdMgr.TotalCount and requests rows BeginCount to EndCount, and
 * ReadObratipoPaginationCallback replaces obraTipo with that page and rebinds the grid. aceptar
 * returns the chosen row as a CodeDescription; failures go to InformException.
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
    using System.Windows;

    public class SearchObraTipoViewModel : ViewModelBase
    {

        #region Private Members

        private string _id = string.Empty;
        // Pk

        private const string COL_DESCRIPCION = "Nombre";
        // Descripcion
        private const string COL_TIPO_FIJO= "Activo";
        // Fijo

        private const string ESTADO_ACTIVO = "A";
        /// <summary>
        /// Key of the "Inactivos" combo entry; any key other than ESTADO_ACTIVO sends estado =
        /// false to the service.
        /// </summary>
        private const string ESTADO_INACTIVO = "I";

        /// <summary>
        /// Colección de ObraTipo
        /// </summary>
        public BusinessContainer<ObraTipo> obraTipo;

        /// <summary>
        /// Not created here; GrdMgr must be assigned before initGrid, the load callbacks, confirmar
        /// or aceptar use it.
        /// </summary>
        private GridManager gridManager;


        /// <summary>
        /// Filtro
        /// </summary>
        private String _filtro;

        /// <summary>
        /// Entidad
        /// </summary>
        private String _entidad;
     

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
        /// Handler signature used by OnMessageError; procesarMensaje raises it.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);

        public event OnMessageErrorHandler OnMessageError;


        #region Public Properties

        /// <summary>
        /// The setter raises no change notification, and a manager assigned after initGrid is not
        /// configured by this class until initGrid runs again.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return this.gridManager; }
            set
            {
                this.gridManager = value;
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
        /// Text filter sent with both service calls; changing it does not reload by itself.
        /// </summary>
        public String Filtro
        {
            get
            {
                return _filtro;
            }
            set
            {
                _filtro = value;
                this.OnPropertyChanged("Filtro");
            }
        }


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
        public SearchObraTipoViewModel()
        {
            this.IsBusy = false;

            // Initialize Filtro to string.empty
            this._filtro = string.Empty;

            this.obraTipo = new BusinessContainer<ObraTipo>();

            this._itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            this._itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Translator.Translate("Activos")));
            this._itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Translator.Translate("Inactivos")));
            // The active entry is selected first, so an initial load requests active types only.
            this.SelectionCombo = this.ItemsCombo[0];
        }
        #endregion

        /// <summary>
        /// Inicializar Grid
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {


            this.GrdMgr.ClearColumns();

            // Autosave is off; pending edits are committed by confirmar through Confirm.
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


            // Each column constant is both the column key and the translation key for its header.
            this.GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
            this.GrdMgr.addCheckColumn(COL_TIPO_FIJO, string.Empty, string.Empty, Translator.Translate(COL_TIPO_FIJO), false, 50);

            // Pagination starts before the source is bound. The container bound here is the one
            // from the constructor, or the last page loaded, until the next read callback replaces
            // it.
            this.GrdMgr.BeginPagination();
            this.GrdMgr.Start();
            // With Entidad other than "ObraTipo" no source is bound, but key editing is still
            // disabled and the grid is refreshed.
            switch (this.Entidad)
            {
 
                case "ObraTipo":
                    // Inicializar la fuente de datos del gestor de grid
                    this.GrdMgr.SetSource(typeof(ObraTipo), obraTipo);
                    break;
            }


            // No permitir la edición de claves
            this.GrdMgr.AvoidEditingKeys = true;

            this.GrdMgr.Refresh();
        }


        /// <summary>
        /// Restarts pagination; errors are reported through InformException rather than thrown.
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
                bool estado = this.SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;
                // Unlike the sub-type search, the count and page calls take no parent id, only the
                // filter text and estado.
                switch (this.Entidad)
                {
                    case "ObraTipo":
                        // Leemos el numero de registros totales que cumplen las condiciones
                        BrickControlService.Begin("CountObraTipo", CountObraTipoCallback, null, Filtro, estado);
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
        /// Commits grid changes and redraws; on failure IsBusy is cleared and the exception
        /// reported.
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
        /// Assigns a new ObraTipo the next Id and flags it as New. The floor is GrdMgr.TotalCount,
        /// raised to the largest Id among other rows in the grid source; with TotalCount 4 and rows
        /// 2, 8 and 5, the new Id is 9. An empty source gives 1 even when TotalCount is larger, and
        /// any other argument type is left alone.
        /// </summary>
        public void setSelectedObject(object cellData)
        {
            if (cellData is ObraTipo)
            {
                ObraTipo obj = cellData as ObraTipo;

                if (obj != null)
                {
                    System.Collections.IList source = this.GrdMgr.DataSource;
                    if (source.Count > 0)
                    {
                        int maxId = this.GrdMgr.TotalCount;
                        foreach (object item in source)
                        {
                            ObraTipo ot = item as ObraTipo;
                            // The row being numbered is skipped, so its own current Id cannot
                            // raise the result.
                            if (ot != null && ot != obj && ot.Id > maxId)
                            {
                                maxId = ot.Id;
                            }
                        }
                        obj.Id = maxId + 1;
                    }
                    else
                    {
                        obj.Id = 1;
                    }

                    obj.PersistenceState = PersistenceStateEnum.New;
                }
            }
        }


        /// <summary>
        /// Inicializa las clases pendientes de añadir con un nuevo valor que no exista en la base de datos mirando el valor de la misma en la colección de clases
        /// </summary>
        public void initClases(object cellData)
        {
            // Same numbering as setSelectedObject, but it scans obraTipo, the last loaded page:
            // start at TotalCount, take the largest Id, add one. TotalCount 20 with page ids 18
            // and 3 gives 21, while TotalCount 20 with page id 25 gives 26. PersistenceState is
            // not changed here.
            int valor = this.GrdMgr.TotalCount;

            if (cellData is ObraTipo)
            {
                ObraTipo obj = cellData as ObraTipo;

                foreach (ObraTipo obj2 in this.obraTipo)
                {
                    valor = (obj2.Id > valor) ? obj2.Id : valor;
                }

                obj.Id = ++valor;
            }
        }



        /// <summary>
        /// Raises OnMessageError with the given values when at least one handler is attached;
        /// otherwise does nothing.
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
        /// Builds a CodeDescription from the selected ObraTipo (Code is Id as text, Description is
        /// Nombre) and passes it as the sender of ConfirmDone. Nothing is raised without a
        /// selection or a callback.
        /// </summary>
        public void aceptar(EventHandler ConfirmDone)
        {
            switch (this.Entidad)
            {
                case "ObraTipo":
                    ObraTipo selOt = (ObraTipo)this.GrdMgr.GetSelectedObject();
                    if (selOt != null && ConfirmDone != null)
                    {
                        Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription codeDescription = new Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription()
                       {
                           Code = selOt.Id.ToString(),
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
        /// Handles the count reply on the UI thread; a returned Exception is rethrown so the catch
        /// clears IsBusy and reports it through InformException.
        /// </summary>
        private void CountObraTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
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

                    // estado is recomputed from the current combo value for the page request.
                    bool estado = this.SelectionCombo.Key.Equals(ESTADO_ACTIVO) ? true : false;

                    switch (this.Entidad)
                    {

                        case "ObraTipo":
                            int count1 = clientEventArgs.LoadResult<int>();

                            // The total is stored before BeginCount and EndCount are read for the
                            // page request, and it later sets the floor for new ids.
                            this.GrdMgr.TotalCount = count1;


                            BrickControlService.Begin("ReadObraTipoPagination", ReadObratipoPaginationCallback, null, Filtro, estado, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);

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
        /// Handles the page reply on the UI thread: obraTipo is replaced by the returned container
        /// and bound to the grid, key editing is disabled again and the grid is refreshed. IsBusy
        /// is cleared once the reply is known not to be an error.
        /// </summary>
        private void ReadObratipoPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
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

                    this.IsBusy = false;


                    switch (this.Entidad)
                    {

                        case "ObraTipo":
                            BusinessContainer<ObraTipo> otList = clientEventArgs.LoadResult<BusinessContainer<ObraTipo>>();
                            this.obraTipo = otList;
                            this.GrdMgr.SetSource(typeof(ObraTipo), this.obraTipo);
                           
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
