/*
 * Shows a search dialog for measurement certifications and returns the row the user picks. The
 * window builds a GridManager over its grid and pager and assigns it to the view model before
 * calling init, because init configures that grid manager and binds an empty container to it. Each
 * load makes two service calls in a chain: a count filtered by Obra, PresuCod and Filtro, then a
 * read of the rows between the grid manager's BeginCount and EndCount. The search button, the
 * Enter key and a first automatic load call BeginPagination before load, while page changes call
 * load alone. A double click closes the dialog and raises OnSelected with the selected row as
 * sender.
 */
using System;
using System.ServiceModel;
using System.Windows.Threading;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    #region ViewModel Busqueda Mediciones

    public class BusquedaMedicionesViewModel : ViewModelBase
    {
        private GridManager _grdMgr;
        public GridManager GrdMgr
        {
            get { return this._grdMgr; }
            set { this._grdMgr = value; }
        }

        private string _filtro = string.Empty;
        public string Filtro
        {

            get { return this._filtro; }

            set
            {
                this._filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        /// <summary>
        /// The setter raises its change notification through COL_OBRA, whose text "Obra" matches
        /// this property's name, so bindings to Obra still refresh.
        /// </summary>
        private string _obra;
        public string Obra
        {
            get { return this._obra; }
            set
            {
                this._obra = value;
                OnPropertyChanged(COL_OBRA);
            }
        }

        
        private ObraBCtl _selectedObra;
        public ObraBCtl SelectedObra
        {
            get { return this._selectedObra; }

            // Sets PresuCod to the TPreCod of the first budget whose ObrTPreCos flag is true; if
            // no budget has the flag, PresuCod keeps its previous value. The value must be
            // non-null, because its Presupuestos are enumerated at once.
            set
            {
                this._selectedObra = value;
                foreach (Presupuesto pp in _selectedObra.Presupuestos)
                {
                    if (pp.ObrTPreCos)
                    {
                        this.PresuCod = pp.TPreCod;
                        break;
                    }
                }
                OnPropertyChanged("SelectedObra");
            }
        }

        private string _presucod;
        public string PresuCod
        {
            get { return this._presucod; }
            set
            {
                this._presucod = value;
                OnPropertyChanged("PresuCod");
            }
        }

        /// <summary>
        /// Keys passed to addColumn; COL_FECHA is also passed as the header text of its column.
        /// </summary>
        private const string COL_OBRA = "Obra";
        private const string COL_PRESUPUESTO = "Presupuesto";
        private const string COL_CERTIFICACION = "Codigo";
        private const string COL_FECHA = "Fecha";
        
        /// <summary>
        /// Holds only the page currently shown; each page read replaces it instead of adding to it.
        /// </summary>
        private BusinessContainer<MedicionCertificacion> _containerMediciones;

       

        public BusquedaMedicionesViewModel()
        {
            _filtro = string.Empty;
            _containerMediciones = new BusinessContainer<MedicionCertificacion>();

        }


        /// <summary>
        /// base.init runs first so that UiThread is set before any callback uses it. GrdMgr must
        /// already be assigned, or initGridMediciones fails and only prints the stack trace.
        /// </summary>
        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
            initGridMediciones();

        }

        /// <summary>
        /// Each call restarts the count-then-read chain, so the total and the page are fetched
        /// again every time.
        /// </summary>
        public void load()
        {
            loadDatosGridMediciones();
        }

        #region Inicializacion de los Grid

        private void initGridMediciones()
        {
            try
            {
                // The grid is read-only: filtering and sorting are on, and adding rows, deleting,
                // grouping and autosave are off.
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;

                GrdMgr.ClearColumns();

                GrdMgr.addColumn(COL_OBRA, "", "", "Cod.Obra", false, true, 25, 180);
                GrdMgr.addColumn(COL_PRESUPUESTO, "", "", "Tip. Presupuesto", false, true, 25, 200);
                GrdMgr.addColumn(COL_CERTIFICACION, "", "", "Cod. Certificación", false, true, 25, 200);
                GrdMgr.addColumn(COL_FECHA, "", "", COL_FECHA, false, true, 25, 200);

                // A fresh empty container is bound before Start, so the grid shows no rows until
                // the first page read.
                _containerMediciones = new BusinessContainer<MedicionCertificacion>();

                _grdMgr.SetSource(typeof(MedicionCertificacion), _containerMediciones);

                _grdMgr.Start();
                
            }
            catch (Exception ex)
            {
                // Setup errors are only written to the console, and the grid may be left partly
                // configured.
                Console.WriteLine(ex.StackTrace);
            }
        }


        #endregion

        #region Carga de Datos

        private void loadDatosGridMediciones()
        {
            // IsBusy stays true until the page read finishes or an error path clears it.
            IsBusy = true;
            try
            {
                BrickControlService.Begin("CountMedicionCertificacion", countMedicionesBCtlCallback,
                            null, Obra, PresuCod,Filtro);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// On success this stores the total on the grid manager and then asks for the page bounded
        /// by BeginCount and EndCount. Only the error branch is moved to the UI thread, and IsBusy
        /// stays set while the second call runs.
        /// </summary>
        private void countMedicionesBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                _grdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                BrickControlService.Begin("ReadMedicionCertificacionPagination", readMedicionesBCtlPaginationCallback,
                            null, Obra, PresuCod, Filtro, _grdMgr.BeginCount, _grdMgr.EndCount);
            }
            else
            {
                UiThread.BeginInvoke(new Action(() =>
                {
                    IsBusy = false;
                    InformException = (Exception)clientEventArgs.ReturnValue;
                }));
            }
        }

        /// <summary>
        /// All handling runs on the UI thread because it touches the grid and bound properties.
        /// IsBusy is cleared first, whatever the outcome.
        /// </summary>
        private void readMedicionesBCtlPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                IsBusy = false;
               
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    _containerMediciones = clientEventArgs.LoadResult<BusinessContainer<MedicionCertificacion>>();

                    _grdMgr.SetSource(typeof(MedicionCertificacion), _containerMediciones);
                    
                    _grdMgr.Refresh();
                }
                else
                {
                    Exception fe = clientEventArgs.LoadResult<Exception>();
                    InformException = fe;
                }
            }));
        }


        #endregion



        /// <summary>
        /// Nothing is raised when no row is selected or no handler is attached. The row goes to the
        /// handler as sender, with empty EventArgs.
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {

            MedicionCertificacion _row = (MedicionCertificacion)GrdMgr.GetSelectedObject();
            if (_row != null)
            {
                if (OnSelected != null)
                    OnSelected(_row, new EventArgs());
            }

        }

    }

    #endregion

    #region Busqueda Mediciones View


    public partial class ChWinBusquedaMediciones
    {
        private BusquedaMedicionesViewModel vm;

        public event EventHandler OnSelected;

        public ChWinBusquedaMediciones()
        {
            InitializeComponent();
            // The view model is the instance declared as the "ViewModel" resource in the XAML, so
            // the view's bindings and this code use the same object.
            vm =(BusquedaMedicionesViewModel)Resources["ViewModel"];
            inicialize();
        }

        public ChWinBusquedaMediciones(string obra, string presupuesto)
        {
            InitializeComponent();
            vm = (BusquedaMedicionesViewModel)Resources["ViewModel"];
            // These values filter every count and page query made later by load.
            vm.Obra = obra;
            vm.PresuCod = presupuesto;
            inicialize();
        }

        private void inicialize()
        {

            // The grid manager has to exist before vm.init, because init configures it and starts
            // it.
            vm.GrdMgr = new GridManager(xamWebGrid);

            vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;

            vm.GrdMgr.PageSize = UserData.RegistrosGrid;


            // A page change from the pager reloads using the current filter values.
            vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            vm.init(Dispatcher);
        }

        private void ChildWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Title = Translator.Translate("Búsqueda de Mediciones");

            Estilos.Estilizar.recorrerControles((System.Windows.UIElement)Content);

            // The grid only loads itself when the user setting allows it; otherwise it waits for
            // Buscar or Enter.
            if (UserData.AutoLoadGrid)
            {
                vm.GrdMgr.BeginPagination();
                vm.load();
            }

        }

        private void textBoxFiltro_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                vm.GrdMgr.BeginPagination();  
                vm.load();
            }
        }

        private void objZalvovexButtonBuscar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            vm.GrdMgr.BeginPagination(); 
            vm.load();
        }

        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            notifySelected();
        }

        private void notifySelected()
        {
            // DialogResult is set first, so the dialog closes even when no row is selected; in
            // that case OnSelected is not raised.
            DialogResult = true;
            vm.aceptar(OnSelected);

        }

        /// <summary>
        /// No BeginPagination here, so the reload uses whatever BeginCount and EndCount the grid
        /// manager holds for the new page.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.load();
        }

        public void regionalizar()
        {
            try
            {
                Estilos.Estilizar.recorrerControles((System.Windows.UIElement)Content);
            }
            catch (Exception ex)
            {
                // A styling failure is shown to the user in an error message box that has only an
                // OK button.
                Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox msg = new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(
                                    Translator.Translate("Error"), ex.Message,
                                    InformMessageType.Error, InformMessageButton.Ok);
                msg.Show();

            }
        }

    }

    #endregion
}
