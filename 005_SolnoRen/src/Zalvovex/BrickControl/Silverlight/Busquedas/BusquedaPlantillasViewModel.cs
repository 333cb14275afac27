/*
 * Drives a template search grid: it configures a GridManager, asks BrickControlService for
 * templates matching Origen, Tipo, Idioma and Filtro, and puts the results into the grid one page
 * at a time. Each load is two chained asynchronous calls. The first call's result count sets the
 * grid total, and the second fetches the page range GrdMgr reports, with both handled through
 * UiThread. GrdMgr must be assigned before initGridPlantillas or any load. Load errors reach
 * listeners through OnException with the exception as sender, and aceptar returns the selected row
 * wrapped in a CodeDescription.
 */
using System;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaPlantillasViewModel : ViewModelBase
    {
        /// <summary>
        /// Property names of PlantillaWord bound to the two grid columns in initGridPlantillas; the
        /// first is also the field translated after each page read.
        /// </summary>
        private const string COLUMN1 = "TipoDescripcion";
        private const string COLUMN2 = "Descripcion";

        /// <summary>
        /// Holds the current results; each server response replaces the instance rather than
        /// refilling it, so the grid has to be given the new instance through SetSource.
        /// </summary>
        private BusinessContainer<PlantillaWord> plantillasContainer;

        private GridManager _grdMgr ;
        private string _filtro = string.Empty;

        public event EventHandler<EventArgs> OnException;

        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        public string Filtro
        {
            get
            {
                return _filtro;
            }
            set
            {
                _filtro = value;
                // Only Filtro raises a change notification; Tipo, Idioma and Origen below raise
                // none.
                this.OnPropertyChanged("Filtro");
            }
        }

        public string Tipo { get; set; }

        public string Idioma { get; set; }

        public string Origen { get; set; }

        /// <summary>
        /// Constructor de la clase BusquedaPlantillasViewModel.cs 
        /// Carga los datos necesarios al iniciar la busqueda
        /// </summary>
        public BusquedaPlantillasViewModel()
        {
            IsBusy = false;
            _filtro = string.Empty;
            plantillasContainer = new BusinessContainer<PlantillaWord>();
        }

        /// <summary>
        /// Incializa las columnas del grid de plantillas
        /// </summary>
        /// <param name="xamWebGridPager"></param>
        public void initGridPlantillas(XamWebGridPager xamWebGridPager)
        {
            try
            {
                // Clears earlier columns so a repeated call does not duplicate them; the settings
                // below enable filtering, summaries, sorting and grouping, and disable deleting,
                // adding rows and autosave.
                GrdMgr.ClearColumns();
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowDelete = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                // Page size comes from the user's grid record setting.
                GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;

                GrdMgr.addColumn(COLUMN1, "", "", "SubTipo", false, true, 250, 150);
                GrdMgr.addColumn(COLUMN2, "", "", "Descripción", false, true, 350, 300);

                // Binds the grid to the container created in the constructor, which is still
                // empty, so nothing shows until loadPlantillas completes.
                GrdMgr.BeginPagination();
                GrdMgr.Start();
                GrdMgr.SetSource(typeof(PlantillaWord), plantillasContainer);
                GrdMgr.Refresh();
            }
            catch (Exception exception)
            {
                // Failures here are rethrown to the caller rather than routed through OnException.
                throw exception;
            }
        }

        /// <summary>
        /// Reset de las paginas de plantillas
        /// </summary>
        public void resetPagination()
        {
            try
            {
                // Errors are reported through OnException instead of thrown, so callers go on to
                // loadPlantillas regardless.
                GrdMgr.BeginPagination();
            }
            catch (Exception exception)
            {
                if (OnException != null)
                    OnException(exception, null);
            }
        }

        /// <summary>
        /// Carga las plantillas
        /// </summary>
        public void loadPlantillas()
        {
            try
            {
                // IsBusy stays true until the second callback or an error path clears it.
                IsBusy = true;
                plantillasContainer.Clear();
                // This first request, with bounds 0 and -1, is used only for its count in
                // countPlantillasBCtlCallback; the rows shown come from the second request.
                BrickControlService.Begin("ReadPlantillasBC", countPlantillasBCtlCallback, null, Origen, Tipo, Idioma, Filtro, 0, -1);
            }
            catch (Exception exception)
            {
                IsBusy = false;
                if (OnException != null)
                    OnException(exception, null);
            }
        }

        //----- Callbacks asíncronas del servidor
        void countPlantillasBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A failed call arrives as an Exception in ReturnValue and is rethrown, so the
                    // catch below clears IsBusy and raises OnException.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {                        
                        plantillasContainer = clientEventArgs.LoadResult<BusinessContainer<PlantillaWord>>();
                        // The count becomes the grid total; with 0 results no page is requested,
                        // and IsBusy is cleared here because readPlantillasPaginationCallback will
                        // not run.
                        GrdMgr.TotalCount = plantillasContainer.Count;

                        if (GrdMgr.TotalCount > 0)
                            BrickControlService.Begin("ReadPlantillasBC", readPlantillasPaginationCallback, null, Origen, Tipo, Idioma, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
                        else
                            IsBusy = false;
                    }
                    else
                        throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    if (OnException != null)
                        OnException(exception, null);
                }
            }
            );
        }

        void readPlantillasPaginationCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared first so it drops on success and on error alike.
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        plantillasContainer = clientEventArgs.LoadResult<BusinessContainer<PlantillaWord>>();

                        // Each row's type description is run through the translator before
                        // binding, so the first column shows translated text.
                        foreach (PlantillaWord plantilla in plantillasContainer)
                            plantilla.TipoDescripcion = Utility.Translator.Translate(plantilla.TipoDescripcion);

                        // Rebinds because plantillasContainer now refers to the new page's
                        // container.
                        GrdMgr.SetSource(typeof(PlantillaWord), plantillasContainer);
                        GrdMgr.Refresh();
                    }
                    else
                        throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception exception)
                {
                    if (OnException != null)
                        OnException(exception, null);
                }
            }
            );
        }

        public void aceptar(EventHandler ConfirmDone)
        {
            // Nothing is raised when no row is selected or no handler is given; otherwise the
            // handler receives a CodeDescription as sender, with the row's Codigo as Code and the
            // row itself as SelectedObject.
            PlantillaWord seleccion = (PlantillaWord)GrdMgr.GetSelectedObject();
            
            if (seleccion!=null && ConfirmDone!=null)
            {
                CodeDescription obj = new CodeDescription()
                {
                    Code = seleccion.Codigo.ToString(),
                    Description = seleccion.Descripcion,
                    SelectedObject = seleccion
                };

                ConfirmDone(obj, new EventArgs());
            }
        }
    }
}
