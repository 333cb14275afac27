/*
 * Backs the lookup dialog for the Descompuesto records of one chapter: it sets up a two-column
 * grid of code and description, then loads it from the BrickControl service by first counting the
 * records matching Filtro, SelectedObra, PresuCod and CapituloCod and then reading the page
 * between the grid manager's BeginCount and EndCount. firstLoad also reads the work description
 * into Obra, and the semaforo counter pairs that read with the first page read when deciding to
 * clear IsBusy. Callbacks do their work through UiThread.BeginInvoke. The window must assign
 * GrdMgr and call initGridDescompuesto before any load, and aceptar reports the chosen row as a
 * CodeDescription.
 */
using System;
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
    public class BusquedaDescompuestoViewModel : ViewModelBase
    {
        /// <summary>
        /// A GridManager, not the ZalvovexXamWebGridManager used by the chapter and work lookups,
        /// so columns go in through addColumn and the source is bound together with its element
        /// type.
        /// </summary>
        private GridManager _grdMgr;
        private string _filtro;
        private string _obra;
        private string _selectedObra;
        /// <summary>
        /// Replaced by each page read and rebound with typeof(Descompuesto).
        /// </summary>
        private BusinessContainer<Descompuesto> _containerDescompuestos;
        private string _presucod;
        /// <summary>
        /// Chapter code, sent as the fourth argument to both the count and the page read; it is the
        /// filter this lookup adds over the chapter lookup.
        /// </summary>
        private string _capituloCod;


        //Para marcar la carga en paralelo de una propiedad
        private int semaforo;

        #region Propiedades
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set
            {
                _grdMgr = value;
            }
        }

        /// <summary>
        /// Starts as an empty string and is sent as the first argument of both requests.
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
        /// Display text for the work, set from DescripcionObra_CodigoObra when the work read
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
        /// Work code sent to every service call here; Obra holds the text read back for it.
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

        public string PresuCod
        {
            get { return _presucod; }
            set
            {
                _presucod = value;
                OnPropertyChanged("PresuCod");
            }
        }

        public string CapituloCod
        {
            get { return _capituloCod; }
            set
            {
                _capituloCod = value;
                OnPropertyChanged("CapituloCod");
            }
        }

        #endregion


        /// <summary>
        /// semaforo starts at 0, so page reads started before firstLoad clear IsBusy directly.
        /// </summary>
        public BusquedaDescompuestoViewModel()
        {
            _filtro = string.Empty;
            semaforo = 0;
        }

        /// <summary>
        /// Only passes the dispatcher on; grid setup is left to initGridDescompuesto, which the
        /// window calls after assigning GrdMgr.
        /// </summary>
        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
        }

        /// <summary>
        /// Inicializa el grid de resultados 
        /// </summary>
        public void initGridDescompuesto()
        {
            // A failure during configuration is reported through InformException and not thrown to
            // the window.
            try
            {
                // Sorting, grouping, the grid's own pagination and the add-row feature are off and
                // record filtering is on; paging still happens through the bounds sent to the
                // service.
                GrdMgr.Autosave = false;
                GrdMgr.AllowSorting = false;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.ClearColumns();

                // Columns bind by name to Codigo and Descripcion, and their captions go through
                // Translator.Translate.
                GrdMgr.addColumn("Codigo", string.Empty, string.Empty, Translator.Translate("Código"),
                            false, true, 440, 200);

                GrdMgr.addColumn("Descripcion", string.Empty, string.Empty, Translator.Translate("Descripción"),
                            false, true, 440, 600);

                // An empty container is bound before Start, so the grid shows no rows until the
                // first page read replaces it.
                _containerDescompuestos = new BusinessContainer<Descompuesto>();
                _grdMgr.SetSource(typeof(Descompuesto), _containerDescompuestos);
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
                // With AutoLoadGrid on, semaforo is 2: the work read and the first page read each
                // take one off, and whichever comes second brings it to 0. With AutoLoadGrid off
                // it is 1 and only the work read counts.
                GrdMgr.BeginPagination();
                loadDatosGridDescompuestos();
            }
        }

        /// <summary>
        /// Actualiza la descripcion de la obra, que se muestra en otra label en pantalla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readObraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The lock guards the read-modify-write of semaforo; the decrement happens before the
            // result is checked, so a failed work read still counts as done.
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
                        // On success only Obra is updated; the grid is not touched.
                        ObraBCtl obra = clientEventArgs.LoadResult<ObraBCtl>();
                        this.Obra = obra.DescripcionObra_CodigoObra;
                    }
                    else
                    {
                        // Rethrown so the catch clears IsBusy and reports it.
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
        /// Carga los datos del grid de Descompuestos
        /// </summary>
        public void loadDatosGridDescompuestos()
        {
            // Raised here; in this lookup the count callback lowers it as soon as the count
            // arrives, before the page read is started.
            IsBusy = true;
            try
            {
                // Only the count is requested here; countDescompuestosBCtlCallback chains the page
                // read once TotalCount is set.
                BrickControlService.Begin("CountDescompuestosByFilterObraPresCap",
                        new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(countDescompuestosBCtlCallback)
                        , null, new object[] { Filtro, this.SelectedObra, PresuCod, CapituloCod });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void countDescompuestosBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Cleared on arrival whatever the result, so the flag is already down while
                    // the chained page read is pending.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount is stored before BeginCount and EndCount are read for the
                        // page request; a null count converts to 0.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("ReadDescompuestosByFilterObraPresCapPagination",
                            new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readDescompuestosBCtlCallback)
                            , null, new object[] { Filtro, this.SelectedObra, PresuCod, CapituloCod, this.GrdMgr.BeginCount, this.GrdMgr.EndCount });

                    }
                    else
                    {
                        // Rethrown as is; the catch clears IsBusy and reports it.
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

        private void readDescompuestosBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Above zero, this read belongs to firstLoad and takes one off the counter,
                    // clearing IsBusy only at 0; at zero it is a later search or page change and
                    // clears IsBusy directly. Example: AutoLoadGrid on, work read already back,
                    // semaforo is 1 and this read brings it to 0.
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
                        // The returned page replaces the container, is rebound with its element
                        // type and redrawn by Refresh.
                        _containerDescompuestos = clientEventArgs.LoadResult<BusinessContainer<Descompuesto>>();
                        GrdMgr.SetSource(typeof(Descompuesto), _containerDescompuestos);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    // The busy bookkeeping above has already run, so a failed read is only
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
            // Nothing is raised without a selected row and a subscriber; otherwise OnSelected gets
            // a CodeDescription with Codigo, Descripcion and the row itself.
            Descompuesto objeSeleccionado = (Descompuesto)GrdMgr.GetSelectedObject();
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
