/*
 * Drives a chapter lookup dialog: it sets up a one-column grid and fills it from the BrickControl
 * service in two round trips, first counting the chapters that match Filtro, SelectedObra and
 * PresuCod, then reading only the page between the grid manager's BeginCount and EndCount.
 * firstLoad also reads the work description into Obra at the same time, and the semaforo counter
 * decides which of the overlapping callbacks clears IsBusy. Every callback hands its work to
 * UiThread.BeginInvoke, so the grid and bound properties change on that dispatcher's thread.
 * GrdMgr must be assigned and initGridCapitulo called before any load, because the callbacks write
 * TotalCount and the source on that manager. aceptar turns the selected row into a CodeDescription
 * for the caller.
 */
using System;
using System.ServiceModel;
using System.Windows.Threading;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.WCFClientCommons;
using Zalvovex.WCFClientCommons.ExceptionsWCF;
using WCFBrickControlServices;
using Zalvovex.Windows.Utils;
using Utility;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaCapituloViewModel : ViewModelBase
    {
        /// <summary>
        /// Capitulo property bound to the only grid column, which is also marked as the key column.
        /// </summary>
        private const string COL_NOMBRECOMPUESTO = "NombreCompuesto";

        private ZalvovexXamWebGridManager _grdMgr;
        private string _filtro;
        private string _obra;
        private string _selectedObra;
        /// <summary>
        /// Replaced wholesale by each page read, and the grid is then pointed at the new instance
        /// with SetSource.
        /// </summary>
        private BusinessContainer<Capitulo> _containerCapitulos;
        private string _presucod;

        //Para marcar la carga en paralelo de una propiedad
        private int semaforo;

        #region Propiedades
        /// <summary>
        /// Assigned by the owning window, which builds the manager around its own grid control; the
        /// setter raises no change notification.
        /// </summary>
        public ZalvovexXamWebGridManager GrdMgr
        {
            get { return _grdMgr; }
            set
            {
                _grdMgr = value;
            }
        }

        /// <summary>
        /// Sent as the filter to both the count and the page read; the constructor starts it as an
        /// empty string, not null.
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

        /// <summary>
        /// Display text for the work, filled from DescripcionObra_CodigoObra when the work read
        /// returns.
        /// </summary>
        public string Obra
        {
            get { return _obra; }
            set
            {
                _obra = value;
                OnPropertyChanged("Obra");
            }
        }

        /// <summary>
        /// Work code sent to every service call here; it is input, while Obra holds the text that
        /// comes back for it.
        /// </summary>
        public string SelectedObra
        {
            get { return _selectedObra; }
            set
            {
                _selectedObra = value;
                OnPropertyChanged("SelectedObra");
            }
        }

        /// <summary>
        /// Budget code that narrows the chapter search together with SelectedObra.
        /// </summary>
        public string PresuCod
        {
            get { return _presucod; }
            set
            {
                _presucod = value;
                OnPropertyChanged("PresuCod");
            }
        }
        
        
        #endregion


        /// <summary>
        /// semaforo starts at 0, so until firstLoad runs, every page read clears IsBusy on its own.
        /// </summary>
        public BusquedaCapituloViewModel()
        {
            _filtro = string.Empty;
            semaforo = 0;
        }

        /// <summary>
        /// Only forwards the dispatcher to the base class; unlike BusquedaObraViewModel it does not
        /// build the grid, so the window calls initGridCapitulo separately once GrdMgr exists.
        /// </summary>
        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);


        }

        /// <summary>
        /// Inicializa el grid de resultados 
        /// </summary>
        public void initGridCapitulo()
        {
            // Any failure while configuring the grid is reported through InformException instead
            // of being thrown to the window.
            try
            {
                // Sorting, grouping, the grid's own pagination and the add-row feature are
                // switched off and record filtering on; the page bounds still reach the service
                // through BeginCount and EndCount.
                GrdMgr.Autosave = false;
                GrdMgr.AllowSorting = false;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.ClearColumns();

                ZalvovexXamWebGridManager.StructColumnInfo structInfo = new ZalvovexXamWebGridManager.StructColumnInfo();
                structInfo.LayoutName = "";
                structInfo.ColumnName = COL_NOMBRECOMPUESTO;
                structInfo.ColumnCaption = Translator.Translate("Capitulo");
                structInfo.IsKeyColumn = true;
                structInfo.Width = 440;
                structInfo.MinWidth = 440;
                structInfo.MaxLength = 440;
                _grdMgr.AddVisibleColumn(structInfo);

                // An empty container is bound and the manager started, so the grid shows an empty
                // list until the first page read replaces the source.
                _containerCapitulos = new BusinessContainer<Capitulo>();
                _grdMgr.SetSource(_containerCapitulos);
                _grdMgr.Start();

            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Primera carga de datos, en caso de parametrizarse carga también el grid
        /// </summary>
        public void firstLoad()
        {
            //Por defecto cuenta como 1 porque se van a cargar datos de la obra
            this.semaforo = (UserData.AutoLoadGrid) ? 2 : 1;

            //Obtener la descripción de la obra
            BrickControlService.Begin("ReadObraBCtlByUsuario",
                new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readObraCallback), null,
                new object[] { this.SelectedObra, string.Empty });

            //Cargar el grid si está parametrizado
            if (UserData.AutoLoadGrid)
            {
                // With AutoLoadGrid on, semaforo was set to 2 above: if the work read ends first
                // it drops to 1 and IsBusy stays set, and the chapter page read then takes it to 0
                // and clears it. With AutoLoadGrid off it is 1 and the work read alone brings it
                // to 0.
                GrdMgr.BeginPagination();
                loadDatosGridCapitulos();
            }
        }

        /// <summary>
        /// Actualiza la descripcion de la obra, que se muestra en otra label en pantalla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readObraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The lock on this guards the read-modify-write of semaforo; the counter is
            // decremented before the result is checked, so a failed work read still counts as
            // finished.
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    lock (this)
                    {
                        this.semaforo--;
                        if (semaforo == 0)
                        {
                            IsBusy = false;
                        }
                    }

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // On success only Obra changes; the grid is left alone.
                        ObraBCtl obra = clientEventArgs.LoadResult<ObraBCtl>();
                        this.Obra = obra.DescripcionObra_CodigoObra;
                    }
                    else
                    {
                        // Rethrown so the catch below clears IsBusy and reports it via
                        // InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }

            }));

        }


        /// <summary>
        /// Carga los datos del grid de Capítulos
        /// </summary>
        public void loadDatosGridCapitulos()
        {
            // Raised here and, on success, cleared only by readCapitulosBCtlCallback; the count
            // callback leaves it set while the page read is pending.
            IsBusy = true;
            try
            {
                // Only the count is requested here; the page read is chained from
                // countCapitulosBCtlCallback after TotalCount has been set on the grid manager.
                BrickControlService.Begin("CountCapitulosByFilterObraAndPres",
                        new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(countCapitulosBCtlCallback)
                        , null, new object[] { Filtro, this.SelectedObra, PresuCod });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void countCapitulosBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount is stored before BeginCount and EndCount are read for the
                        // page request; Convert.ToInt32 turns a null return into 0.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("ReadCapitulosByFilterObraAndPresPagination",
                            new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readCapitulosBCtlCallback)
                        , null, new object[] { Filtro, this.SelectedObra, PresuCod, this.GrdMgr.BeginCount, this.GrdMgr.EndCount });

                    }
                    else
                    {
                        // Cast to FaultException and rethrown; the catch clears IsBusy and reports
                        // it.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }

            }));

        }

        private void readCapitulosBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Above zero, this read is part of firstLoad and shares the busy flag with the
                    // work read; at zero it is a later search or page change and clears IsBusy
                    // directly. Example: once firstLoad has finished, a search started with Enter
                    // finds semaforo at 0 and takes the else branch.
                    lock (this)
                    {
                        if (semaforo > 0)
                        {
                            this.semaforo--;
                            if (semaforo == 0)
                            {
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            IsBusy = false;
                        }
                    }

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The returned page replaces the container, is rebound, and Refresh
                        // redraws the grid.
                        _containerCapitulos = clientEventArgs.LoadResult<BusinessContainer<Capitulo>>();
                        GrdMgr.SetSource(_containerCapitulos);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    // The busy handling above has already run, so a failed page read is only
                    // reported.
                    InformException = ex;
                }

            }));

        }

        /// <summary>
        /// Avisa de la selección de un objeto
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            // With no row selected, or no subscriber, nothing is raised; otherwise OnSelected runs
            // synchronously with the CodeDescription as sender, carrying Codigo, Descripcion and
            // the row itself.
            Capitulo objeSeleccionado = (Capitulo)GrdMgr.GetSelectedObject();
            if (objeSeleccionado != null && OnSelected != null)
            {
                CodeDescription objeSel = new CodeDescription()
                {
                    Code = objeSeleccionado.Codigo,
                    Description = objeSeleccionado.Descripcion,
                    SelectedObject = objeSeleccionado
                };
                OnSelected(objeSel, new EventArgs());
            }

        }




    }
}
