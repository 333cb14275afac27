/*
 * This view model drives a paged, filterable grid of workers. The constructor sets up the
 * "Activos"/"Inactivos" filter combo. initGridTrabajadores configures the grid columns and binds
 * _container. loadTrabajadores runs two chained service calls: first a count using the search text
 * and combo key, then, in its callback, a read of the page bounded by GrdMgr.BeginCount and
 * EndCount. The read's result replaces _container and refreshes the grid on the UI thread.
 * CargarTrabajador fetches the selected worker and passes it to a handler supplied by the caller,
 * and ActualizarListado patches _container locally after a save or delete instead of reloading.
 * GrdMgr must be assigned before any method that touches it.
 */
using System;
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using Utility;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.WCFClientCommons;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows.Browser;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;


namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    /// <summary>
    /// ViewModel que trata el listado de Trabajadores,myXamWebGrid y los filtros de Trabajadores  
    /// </summary>
    public class TrabajadoresGridViewModel : ViewModelBase
    {
        #region Variables

        /// <summary>
        /// Column keys are property names of TrabajadorBCtl that the grid binds to; only TRABAJADOR
        /// is public, for the hyperlink column.
        /// </summary>
        public const string TRABAJADOR = "TrabajadorToString";
        private const string TRABAJADOR_DNI = "DNI";
        private const string TRABAJADOR_CATEGORIA = "CategoriaToString";
        private const string TRABAJADOR_TELEFONO = "Telefono";
        private const string TRABAJADOR_PAIS = "PaisToString";

        /// <summary>
        /// Set by CargarTrabajador and invoked by readTrabajadorBCtlCallback; each call replaces
        /// the stored handler, so only the most recently passed one receives a response.
        /// </summary>
        private EventHandler ehCargarTrabajador;

        //Gestor del grid, encargado de contruir el grid
        private GridManager gridManager;

        //Usercontrol donde se mostrará el gráfico
        private UcChart grafico1;

        //Contenedor de Trabajadores
        public BusinessContainer<TrabajadorBCtl> _container = new BusinessContainer<TrabajadorBCtl>();

        /// <summary>
        /// Sent as the filter to both the count and the page-read service calls.
        /// </summary>
        private string textBoxSearchText;

        /// <summary>
        /// The key is the untranslated status that is sent to the service and compared in
        /// ActualizarListado; the value is the translated display text.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;

        #endregion

        #region Properties

        /// <summary>
        /// Gestor del grid, encargado de contruir y gestionar el grid
        /// </summary>
        public GridManager GrdMgr
        {
            get { return this.gridManager; }
            set { this.gridManager = value; }
        }

        /// <summary>
        /// Usercontrol donde se mostrará el gráfico
        /// </summary>
        public UcChart Grafico
        {
            get { return this.grafico1; }
            set { this.grafico1 = value; }
        }

        /// <summary>
        /// Obtiene el Trabajador que se ha seleccionado en el grid
        /// </summary>
        public TrabajadorBCtl TrabajadorBCtlSelected
        {
            get
            {
                // Returns null when no row is selected; a selected object that is not a
                // TrabajadorBCtl makes the cast throw.
                if (GrdMgr.GetSelectedObject() != null)
                    return ((TrabajadorBCtl)GrdMgr.GetSelectedObject());
                else
                    return null;
            }
        }

        /// <summary>
        /// Texto a Filtrar
        /// </summary>
        public string TextBoxSearchText
        {
            get { return this.textBoxSearchText; }
            set
            {
                this.textBoxSearchText = value;
                // Raising PropertyChanged keeps the bound search box in sync when the text is set
                // from code.
                OnPropertyChanged("TextBoxSearchText");
            }

        }

        /// <summary>
        /// Coleccion de valores que representa los valores del combo
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return this._itemsCombo; }
        }

        /// <summary>
        /// Selección actual del combo, es decir el item seleccionado
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return this._sel; }
            set
            {
                this._sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor, inicializa las propiedades
        /// </summary>
        public TrabajadoresGridViewModel()
            : base()
        {
            this.IsBusy = false;
            // Going through the property raises PropertyChanged, so the view starts with an empty
            // search box.
            this.TextBoxSearchText = string.Empty;

            this._itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            this._itemsCombo.Add(new KeyValuePair<string, string>("Activos", Translator.Translate("Activos")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("Inactivos", Translator.Translate("Inactivos")));
            // The default selection is "Activos", so the first load lists only active workers.
            this.SelectionCombo = this.ItemsCombo[0];

        }

        #endregion

        #region Metodos
        /// <summary>
        /// Añade las columnas al GridManager y lo inicializa
        /// </summary>
        /// <param name="xamWebGridPager"></param>
        public void initGridTrabajadores(XamWebGridPager xamWebGridPager)
        {
            //Suponemos que todas las columnas son visibles y bindables, pero no editables.

            GrdMgr.ClearColumns();
            // Grid behaviour flags are set before the columns and pagination are configured.
            GrdMgr.Autosave = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = false;



            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // Page size comes from the current user's settings, which drives the page bounds used
            // in the read call.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            //Columnas visibles.

            GrdMgr.addHyperLinkColumn(TrabajadoresGridViewModel.TRABAJADOR, string.Empty, string.Empty, Translator.Translate("Trabajador"), "Entidad", false, true, 20, 200,true);
            // Columns appear in the order they are added, after the hyperlink column for the
            // worker.
            GrdMgr.addColumn(TrabajadoresGridViewModel.TRABAJADOR_DNI, string.Empty, string.Empty, Translator.Translate("Identificador Fiscal"), false, true, 20, 200);
            GrdMgr.addColumn(TrabajadoresGridViewModel.TRABAJADOR_CATEGORIA, string.Empty, string.Empty, Translator.Translate("Categoría"), false, true, 20, 200);
            GrdMgr.addColumn(TrabajadoresGridViewModel.TRABAJADOR_TELEFONO, string.Empty, string.Empty, Translator.Translate("Teléfono"), false, true, 20, 200);
            GrdMgr.addColumn(TrabajadoresGridViewModel.TRABAJADOR_PAIS, string.Empty, string.Empty, Translator.Translate("País"), false, true, 20, 200);
                        
            // Pagination is started before Start and SetSource; resetPagination calls the same
            // method to return to the first page.
            GrdMgr.BeginPagination();
                        
            GrdMgr.Start();
            // Binds the initially empty container; readTrabajadorBCtlPaginationCallback later
            // swaps in the loaded one.
            GrdMgr.SetSource(typeof(TrabajadorBCtl), _container);

            GrdMgr.AvoidEditingKeys = true;

            GrdMgr.Refresh();
        }

        /// <summary>
        /// Carga los Trabajadores
        /// </summary>
        public void loadTrabajadores()
        {
            try
            {
                // IsBusy is cleared only in the callbacks: in the count callback's error path, or
                // in the read callback.
                this.IsBusy = true;
                // Arguments are search text, status key and user code; the read call in the count
                // callback passes user code before the status key.
                BrickControlService.Begin("CountTrabajadorBCtlByFiltroAndEstado", countTrabajadorBCtlCallback, null, this.TextBoxSearchText, this.SelectionCombo.Key, UserInfo.CurrentUser.Codigo);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Recoge el numero de Trabajadores
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void countTrabajadorBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service failures arrive as an Exception in ReturnValue rather than being thrown
            // here.
            if (!(clientEventArgs.ReturnValue is Exception))
            {

                // Setting the total lets the grid manager compute BeginCount and EndCount for the
                // current page before they are read below.
                GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                // The read is chained only after a successful count, so the page range reflects
                // the fresh total.
                BrickControlService.Begin("ReadTrabajadorBCtlPaginationByFiltroAndEstado", readTrabajadorBCtlPaginationCallback, null, this.TextBoxSearchText
                                                                                                                                                    , GrdMgr.BeginCount
                                                                                                                                                    , GrdMgr.EndCount
                                                                                                                                                    , UserInfo.CurrentUser.Codigo
                                                                                                                                                    , this.SelectionCombo.Key);
            }
            else
            {
                // The error path marshals to the UI thread because it changes IsBusy and shows a
                // dialog.
                UiThread.BeginInvoke(() =>
                {
                    IsBusy = false;

                    Exception fe = (Exception)clientEventArgs.ReturnValue;
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), fe.Message, InformMessageType.Error, InformMessageButton.OK).Show();
                });

            }
        }

        /// <summary>
        /// Recibe los valores de la consulta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readTrabajadorBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // All grid updates and the dialog run on the UI thread; IsBusy is cleared whether or
            // not the read succeeded.
            UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // The container reference is replaced, so later ActualizarListado edits apply
                    // to this page's objects.
                    _container = clientEventArgs.LoadResult<BusinessContainer<TrabajadorBCtl>>();
                    GrdMgr.SetSource(typeof(TrabajadorBCtl), _container);

                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                }
                else
                {
                    // Unlike the count callback, the error is loaded as a FaultException rather
                    // than cast from ReturnValue.
                    FaultException fe = clientEventArgs.LoadResult<FaultException>();
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), fe.Message, InformMessageType.Error, InformMessageButton.OK).Show();
                }
            });



        }

        #region Paginación

        /// <summary>
        /// Resetea el rowIndex del grid para hacer que la paginación funcion correctamente
        /// </summary>
        public void resetPagination()
        {
            try
            {
                // Resets the grid's paging state so that the next load starts from the first page.
                GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }

        }

        #endregion

        #region Métodos de Cargar, Insertar, Modificar y Eliminar un Trabajador

        /// <summary>
        /// Carga los datos del Trabajador seleccionado y dispara un evento que se recoje en el UserControl
        /// </summary>
        public void CargarTrabajador(EventHandler ehCargarTrabajador)
        {
            try
            {
                // With no row selected nothing happens, and the stored handler is left unchanged.
                if ((TrabajadorBCtl)GrdMgr.GetSelectedObject() != null)
                {
                    this.ehCargarTrabajador = ehCargarTrabajador;

                    // The selected worker's Orden identifies which record the service returns.
                    BrickControlService.Begin("ReadTrabajadorBCtlConImagenPorDefecto", readTrabajadorBCtlCallback, null, TrabajadorBCtlSelected.Orden);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }

        }

        /// <summary>
        /// Hands the loaded worker to the stored handler as its sender argument, on the UI thread.
        /// </summary>
        private void readTrabajadorBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // A null handler means the loaded worker is silently dropped.
                    if (ehCargarTrabajador != null)
                        ehCargarTrabajador(clientEventArgs.LoadResult<TrabajadorBCtl>(), new EventArgs());
                }
                else
                {
                    FaultException fe = clientEventArgs.LoadResult<FaultException>();
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), fe.Message, InformMessageType.Error, InformMessageButton.OK).Show();
                }
            });

        }

        /// <summary>
        /// Erimina el Trabajador seleccionado del contenedor.
        /// </summary>
        public void EliminarTrabajador()
        {
            try
            {

                // Any exception from the grid manager's delete is shown to the user rather than
                // propagated.
                GrdMgr.Delete();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }

        }     
        #endregion

        /// <summary>
        /// Actualiza el contenidor del grid con los cambios realizados en el Trabajador
        /// </summary>
        /// <param name="objTrabajadorBCtl"></param>
        /// <param name="accion"></param>
        public void ActualizarListado(TrabajadorBCtl objTrabajadorBCtl, string accion)
        {
            // The status comes from the last entry in Empresas: a FechaBaja other than
            // DateTime.MinValue means "Inactivos". For example, if the last company has FechaBaja
            // MinValue, the worker counts as "Activos". Empresas must be non-empty, or the index
            // -1 throws.
            string activos = "Activos";

            if (objTrabajadorBCtl.Empresas[objTrabajadorBCtl.Empresas.Count - 1].FechaBaja != DateTime.MinValue)
                activos = "Inactivos";

            // Only "Grabado" and "Eliminado" change the container; any other value just refreshes
            // the grid.
            if (accion == "Grabado")
            {
                bool encontrado = false;

                // Matching relies on TrabajadorBCtl.Equals, not on reference identity.
                foreach (TrabajadorBCtl trab in _container)
                {
                    if (trab.Equals(objTrabajadorBCtl))
                    {
                        // These three fields are assigned and notified before Copy runs, then
                        // notified again after it.
                        trab.TraOrdenM = objTrabajadorBCtl.TraOrdenM;
                        trab.Pais = objTrabajadorBCtl.Pais;
                        trab.CodPais = objTrabajadorBCtl.CodPais;
                        trab.notifyChanges();
                        trab.Copy(objTrabajadorBCtl);
                        trab.notifyChanges();

                        encontrado = true;

                        // A saved worker whose status no longer matches the combo filter is
                        // dropped from the current list.
                        if (SelectionCombo.Key != activos)
                        {
                            _container.Remove(trab);
                        }
                        // Breaking right after a possible Remove avoids continuing to enumerate a
                        // modified collection.
                        break;
                    }
                }

                // Unmatched saves are added only if they fit the filter; with "Activos" selected,
                // a new worker whose last company has a FechaBaja stays out of the list.
                if (!encontrado)
                {
                        if (SelectionCombo.Key == activos)
                        {
                            _container.Add(objTrabajadorBCtl);
                        }

                }
            }

            // A deleted worker is removed from the local container only; no service call is made
            // here.
            if (accion == "Eliminado")
            {
                //Si el Trabajador se ha eliminado, hay que borrarlo del contenedor.

                foreach (TrabajadorBCtl trab in _container)
                {
                    if (trab.Equals(objTrabajadorBCtl))
                    {
                        _container.Remove(trab);
                        // Stops at the first match, so the collection is not enumerated after the
                        // Remove.
                        break;
                    }
                }
            }

            // Refreshes the grid in every case, including for unrecognised accion values.
            GrdMgr.Refresh();
        }
        #endregion

        #region Eventos
        
        /// <summary>
        /// Adds no cleanup of its own; disposal is left entirely to the base class.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }
        #endregion
    }
}
