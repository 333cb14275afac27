/*
 * Backs a search over the decomposed items (Descompuesto) of one chapter, identified by work,
 * budget and chapter codes plus a text filter. init only does the base setup, so the grid is built
 * separately by initGridDescompuesto once GrdMgr is assigned. firstLoad starts a chapter read that
 * fills Capitulo and, when UserData.AutoLoadGrid is on, also a count-then-page grid load. A shared
 * counter, semaforo, lets whichever of those two callbacks finishes last clear IsBusy. Later grid
 * loads run with the counter at zero and clear IsBusy directly. aceptar wraps the selected row in
 * a CodeDescription for the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using System.Windows.Threading;
using Utility;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaDescompuestoViewModel : ViewModelBase
    {
        #region columnas del grid de busqueda
        private const string COL_CONTRATO = "Contrato";
        /// <summary>
        /// Keys of the two grid columns. The name column is shown under the header "Unidad de
        /// Obra".
        /// </summary>
        private const string COL_NOMBRECOMPUESTO = "NombreCompuesto";
        #endregion


        #region Propiedades
        private GridManager _grdMgr;
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }
        private string _filtro;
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
        /// SelectedObra, PresuCod and CapituloCod are passed, in that order, to the chapter read,
        /// the count and the page read. They must hold the target chapter's codes before firstLoad.
        /// </summary>
        private string _selectedObra;
        public string SelectedObra
        {
            get { return _selectedObra; }
            set
            {
                _selectedObra = value;
                OnPropertyChanged("SelectedObra");
            }
        }

        private string _presucod;
        public string PresuCod
        {
            get { return _presucod; }
            set 
            { 
                _presucod = value; 
                OnPropertyChanged("PresuCod"); 
            }
        }
        private string _capituloCod;
        public string CapituloCod
        {
            get { return _capituloCod; }
            set 
            { 
                _capituloCod = value;
                OnPropertyChanged("CapituloCod");  
            }
        }
        /// <summary>
        /// Filled with the chapter's NombreCompuesto by readCapituloCallback. It raises
        /// PropertyChanged so a bound label shows the description once it arrives.
        /// </summary>
        private string _capitulo;
        public string Capitulo
        {
            get { return _capitulo; }
            set 
            { 
                _capitulo = value;
                OnPropertyChanged("Capitulo");  
            }
        }
        /// <summary>
        /// The grid's data source. It is replaced by each successful page read and rebound with
        /// SetSource.
        /// </summary>
        private BusinessContainer<Descompuesto> _containerDescompuesto;
        /// <summary>
        /// Counts the callbacks still pending from firstLoad: 2 when the grid auto-loads (chapter
        /// plus page), 1 when only the chapter is read. Reaching zero clears IsBusy.
        /// </summary>
        private int semaforo;

        #endregion

        public BusquedaDescompuestoViewModel()
        {
            _filtro = string.Empty;
            semaforo = 0;
        }

        /// <summary>
        /// No grid work here, unlike the other searches. initGridDescompuesto must be called
        /// separately after GrdMgr is set.
        /// </summary>
        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
           
        }
        /// <summary>
        /// rellena el grid de busqueda de Descompuestos
        /// </summary>
        public void initGridDescompuesto()
        {
            try
            {
                // Columns are cleared before the flags are set. AllowRecordFilter ends up true
                // because the later assignment overrides the earlier one.
                GrdMgr.ClearColumns();

                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = false;
                GrdMgr.AllowSorting = false;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowRecordFilter = true;

                // The name column is left-aligned and the Contrato column right-aligned.
                GrdMgr.addColumn(COL_NOMBRECOMPUESTO, "", "", "Unidad de Obra", false, true, 400, 340, HorizontalAlignment.Left);
                GrdMgr.addColumn(COL_CONTRATO, "", "", COL_CONTRATO, false, true, 10, 90, HorizontalAlignment.Right);

                // A fresh empty container is bound on each call, so re-running the setup also
                // empties the grid until the next load.
                _containerDescompuesto = new BusinessContainer<Descompuesto>();

                
                _grdMgr.SetSource(typeof(Descompuesto), _containerDescompuesto);
                _grdMgr.Start();
            }
            catch (Exception ex)
            {
                // Setup failures are surfaced through InformException rather than thrown.
                InformException = ex;
            }
        }

        public void firstLoad()
        {
            // The counter is set before either service call starts. With AutoLoadGrid on it is 2;
            // the chapter callback takes it to 1 and the page callback to 0, in either order.
            semaforo = (UserData.AutoLoadGrid) ? 2 : 1;
            BrickControlService.Begin("ReadCapitulo", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readCapituloCallback), null, SelectedObra, PresuCod, CapituloCod);
            if (UserData.AutoLoadGrid)
            {
                // Pagination is started before the first count-and-page load, matching what the
                // dialog windows do when they auto-load.
                GrdMgr.BeginPagination();
                loadDatosGridDescompuestos();
            }
        }
        /// <summary>
        /// Devuelve la descripcion del capitulo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readCapituloCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // The counter is decremented before the result is checked, so a failed chapter
                    // read still counts as finished. With AutoLoadGrid off, 1 becomes 0 here and
                    // IsBusy clears.
                    lock (this)
                    {
                        semaforo--;
                        if (semaforo == 0)
                            IsBusy = false;
                    }
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Capitulo capitulo = clientEventArgs.LoadResult<Capitulo>();
                        // Only the chapter's NombreCompuesto is kept. The rest of the Capitulo
                        // object is not stored.
                        Capitulo = capitulo.NombreCompuesto;
                    }
                    else
                        throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }

        public void loadDatosGridDescompuestos()
        {
            try
            {
                // IsBusy is raised after the call is started. Both this count and the page read
                // below include Filtro, so the total and the page match the same filter.
                BrickControlService.Begin("CountDescompuestosByCapituloFilter", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(countDescompuestosBCtlCallback), null, SelectedObra, PresuCod, CapituloCod, Filtro);
                IsBusy = true;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }
        private void countDescompuestosBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        // The page request repeats the four keys and adds the grid manager's
                        // current BeginCount and EndCount.
                        BrickControlService.Begin("ReadDescompuestosDeCapituloPagination", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readDescompuestosBCtlCallback), null, SelectedObra, PresuCod, CapituloCod, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }
        private void readDescompuestosBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A positive counter means this page belongs to a firstLoad still in progress,
                    // so IsBusy waits for zero. At zero the load was started on its own, for
                    // example by paging, and IsBusy clears at once.
                    lock (this)
                    {
                        if (semaforo > 0)
                        {
                            semaforo--;
                            if (semaforo == 0)
                                IsBusy = false;
                        }
                        else
                            IsBusy = false;
                    }
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerDescompuesto = clientEventArgs.LoadResult<BusinessContainer<Descompuesto>>();
                        GrdMgr.SetSource(typeof(Descompuesto), _containerDescompuesto);
                        GrdMgr.Refresh();
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception ex)
                {
                    // IsBusy was already updated in the counter block above, so this path only
                    // reports the exception.
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Does nothing when no row is selected or no handler is given. Otherwise the caller gets a
        /// CodeDescription with the row's Codigo and Descripcion and the row itself as
        /// SelectedObject.
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            Descompuesto obra = (Descompuesto)GrdMgr.GetSelectedObject();
            if (obra != null && OnSelected != null)
            {
                CodeDescription cod = new CodeDescription
                {
                    Code = obra.Codigo,
                    Description = obra.Descripcion,
                    SelectedObject = obra
                };
                OnSelected(cod, new EventArgs());
            }
        }


    }

}
