/*
 * Backs the series lookup dialog: init builds a three-column grid for Serie rows, and load fetches
 * every series of Empresa in one service call, with no count step and no paging bounds. The read
 * callback, run through UiThread.BeginInvoke, rebinds the grid to the returned container and
 * clears IsBusy. aceptar reports the selected series as a CodeDescription keyed by SerieLibre.
 * GrdMgr must be assigned before init, since init configures it at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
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
using Utility;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core.Comunes;
using Newtonsoft.Json;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaSerieViewModel : ViewModelBase
    {
        #region Constantes

        /// <summary>
        /// Each constant is the Serie property a column binds to; SerieLibre is also the code
        /// aceptar hands back.
        /// </summary>
        private const string COL_SERIE = "SerieLibre";
        private const string COL_TIPO_SERIE_STRING = "TipoSerie";
        private const string COL_CONTADOR = "CantFacturas";

        #endregion //Constantes

        #region Private Attributes
        
        private GridManager _grdMgr;
        private string _filtro;
        private string _empresa;
        private string _usuario;
        private Serie _selectedSerie;
        /// <summary>
        /// Created empty in the constructor but not bound until the first read returns, since
        /// initGridSeries starts the grid without a source.
        /// </summary>
        private BusinessContainer<Serie> _containerSerie;


        #endregion

        #region Public Props
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set
            {
                _grdMgr = value;
            }
        }

       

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
        /// The only argument sent to ReadSeriesByEmpresa.
        /// </summary>
        public string Empresa
        {
            get { return _empresa; }
            set
            {
                _empresa = value;
                OnPropertyChanged("Empresa");
            }
        }
               

        public string Usuario
        {
            get { return _usuario; }
            set
            {
                _usuario = value;
                OnPropertyChanged("Usuario");
            }
        }

        public Serie SelectedSerie
        {
            get { return _selectedSerie; }
            set
            {
                _selectedSerie = value;
                OnPropertyChanged("SelectedSerie");
            }
        }
        
        #endregion //Public props


        #region Constructor

        public BusquedaSerieViewModel()
        {
            _filtro = string.Empty;
            _containerSerie = new BusinessContainer<Serie>();
        }

        #endregion //Constructor

        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
            // Grid setup runs inside init, so GrdMgr has to be set before init; a missing manager
            // surfaces only through InformException.
            initGridSeries();
            
        }
        
        /// <summary>
        /// Carga da datos desde fuera del viewmodel
        /// </summary>
        public void load()
        {
            // Public entry for the window; each call reloads the whole list for the current
            // Empresa.
            loadDatosGridSeries();
        }

        /// <summary>
        /// Inicializa el grid de resultados 
        /// </summary>
        private void initGridSeries()
        {
            try
            {
                GrdMgr.Autosave = false;
                // AllowRecordFilter is set twice in this block; the later true is the value that
                // stays.
                GrdMgr.AllowRecordFilter = false;
                GrdMgr.AllowSorting = false;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.ClearColumns();

                // Captions here are literal text; only the combo's values below go through
                // Translator.Translate.
                GrdMgr.addColumn(COL_SERIE, string.Empty, string.Empty, "Serie", 
                            false, true, 25, 150);

                GrdMgr.addDecimalColumn(COL_CONTADOR, string.Empty, string.Empty, "Contador",
                            false, true, false, 10,0,150);


                // The combo column shows a translated label for the stored TipoSerie code, "I" for
                // Ingreso and "N" for No Ingreso; the stored codes stay untranslated.
                ObservableCollection<KeyValuePair<object, object>> tipoDiario = new ObservableCollection<KeyValuePair<object, object>>();
                tipoDiario.Add(new KeyValuePair<object, object>("I", Translator.Translate("Ingreso")));
                tipoDiario.Add(new KeyValuePair<object, object>("N", Translator.Translate("No Ingreso")));
                GrdMgr.addComboBoxColumn(COL_TIPO_SERIE_STRING, string.Empty, string.Empty, "Tipo",
                    tipoDiario, 150, System.Windows.TextAlignment.Left);

              // Start runs with no source set; the first SetSource happens in readSeriesCallback.
              _grdMgr.Start();

            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Carga los datos del grid
        /// </summary>
        private void loadDatosGridSeries()
        {
            // There is no count request here; the whole result for Empresa arrives in one
            // response.
            IsBusy = true;
            try
            {
                //Obtener las series de la empresa
                BrickControlService.Begin("ReadSeriesByEmpresa",
                   new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readSeriesCallback),
                   null, new object[] { Empresa });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }


        private void readSeriesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The container is replaced, bound with its element type and refreshed
                        // before IsBusy drops.
                        _containerSerie = clientEventArgs.LoadResult<BusinessContainer<Serie>>();
                        GrdMgr.SetSource(typeof(Serie), _containerSerie);
                        GrdMgr.Refresh();
						IsBusy = false;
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

        /// <summary>
        /// Avisa de la selección de un objeto
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            Serie objeSeleccionado = (Serie)GrdMgr.GetSelectedObject();
            if (objeSeleccionado != null && OnSelected != null)
            {
                // Description stays empty; SerieLibre is the code and the Serie itself travels as
                // SelectedObject.
                CodeDescription objeSel = new CodeDescription()
                {
                    Code = objeSeleccionado.SerieLibre,
                    Description = string.Empty,
                    SelectedObject = objeSeleccionado
                };
                OnSelected(objeSel, new EventArgs());
            }

        }


    }
}
