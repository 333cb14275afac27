/*
 * Lists the measurement certifications of one work and budget in a dialog and returns the row the
 * user picks. The window constructor copies the work and budget codes and descriptions into the
 * view model, wires up the grid manager and pager, and only then calls init, which sets up a
 * two-column grid. load makes a count call keyed by Obra and Presupuesto and then a page read
 * bounded by BeginCount and EndCount. Both callbacks run on the UI thread, and every failure
 * clears IsBusy and sets a translated MsgException. A double click sets DialogResult and raises
 * OnSelected with the selected row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ServiceModel;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.ViewModel;
using Utility;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Util;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class ChWinBusquedaCertificaciones
    {

        private BusquedaCertificacionesViewModel vm;


        public event EventHandler OnSelected;

        #region Contructores

        /// <summary>
        /// sObra and sPresupuesto become the query keys. sObraM, sDescObra and sDescPresupuesto are
        /// used only to build the window title.
        /// </summary>
        public ChWinBusquedaCertificaciones(string sObra, string sObraM, string sDescObra,
                                            string sPresupuesto, string sDescPresupuesto)
        {
            InitializeComponent();
            vm = (BusquedaCertificacionesViewModel)Resources["ViewModel"];

            vm.Obra = sObra;
            vm.ObraM = sObraM;
            vm.DescObra = sDescObra;
            vm.Presupuesto = sPresupuesto;
            vm.DescPresupuesto = sDescPresupuesto;

            // Created before vm.init, which configures and starts this grid manager.
            vm.GrdMgr = new GridManager(xamWebGrid);

            vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;

            vm.GrdMgr.PageSize = UserData.RegistrosGrid;



            // Each page change repeats the count and the read for the same work and budget.
            vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

            vm.init(Dispatcher);
        }

        #endregion

        #region Paginación

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.load();
        }

        #endregion

        #region ChildWindow_Loaded

        private void ChildWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // For example, descriptions "Edificio" and "Base" with codes "O-12" and "P1" give the
            // translated text + ": Edificio [O-12] | Base [P1]".
            Title = Translator.Translate("Búsqueda de Certificación de Proyecto") + ": " + vm.DescObra + " [" + vm.ObraM + "] | "
                + vm.DescPresupuesto + " [" + vm.Presupuesto + "]";

            Estilos.Estilizar.recorrerControles((UIElement)Content);

            // The grid only loads itself when the user setting allows it.
            if (UserData.AutoLoadGrid)
            {
                vm.GrdMgr.BeginPagination();
                vm.load();
            }

        }


        #endregion

        #region xamWebGrid_CellDoubleClicked

        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            notifySelected();
        }

        private void notifySelected()
        {
            // DialogResult is set first, so the dialog closes even when no row is selected and no
            // event is raised.
            DialogResult = true;
            vm.aceptar(OnSelected);
        }

        #endregion

        public void regionalizar()
        {
            try
            {
                Estilos.Estilizar.recorrerControles((UIElement)Content);
            }
            catch (Exception ex)
            {
                // A styling failure is passed to the view model's InformException instead of being
                // shown directly.
                vm.InformException = ex;
            }
        }
    }




    public class BusquedaCertificacionesViewModel : ViewModelBase
    {

        /// <summary>
        /// Wraps _id, which starts as string.Empty. The setter raises no change notification.
        /// </summary>
        public string Id
        {
            get { return this._id; }
            set
            {
                this._id = value;
            }
        }

        private const string COL_OBRA = "Obra";
        private const string COL_PRESUPUESTO = "Presupuesto";
        private const string COL_CERTIFICACION = "Codigo";
        private const string COL_FECHA = "Fecha";

        private GridManager _grdMgr;
        public GridManager GrdMgr
        {
            get { return this._grdMgr; }
            set { this._grdMgr = value; }
        }

        /// <summary>
        /// Bindable and initialised empty, but load sends only Obra and Presupuesto, so this value
        /// does not filter the query.
        /// </summary>
        private string _filtro;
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
        /// Obra, ObraM and Presupuesto raise no notifications. The window sets them once, before
        /// init and before the title is built.
        /// </summary>
        private string _obra;
        public string Obra
        {
            get { return this._obra; }
            set
            {
                this._obra = value;
            }
        }

        private string _obraM;
        public string ObraM
        {
            get { return this._obraM; }
            set
            {
                this._obraM = value;
            }
        }

        private string _presupuesto;
        public string Presupuesto
        {
            get { return this._presupuesto; }
            set
            {
                this._presupuesto = value;
            }
        }

        public string DescObra { get; set; }

        public string DescPresupuesto { get; set; }
       

        /// <summary>
        /// Starts as a new MedicionCertificacion rather than null. The setter notifies under the
        /// name "MedicionCertificacion".
        /// </summary>
        private MedicionCertificacion _selectedMedicionCertificacion;
        public MedicionCertificacion SelectedMedicionProduccion
        {
            get
            {
                return this._selectedMedicionCertificacion;
            }
            set
            {
                this._selectedMedicionCertificacion = value;
                OnPropertyChanged("MedicionCertificacion");
            }
        }

        /// <summary>
        /// Holds only the page currently shown; each page read replaces it.
        /// </summary>
        private BusinessContainer<MedicionCertificacion> _containerMedicionesCerti;

        private string _id=string.Empty;

        public BusquedaCertificacionesViewModel()
        {
            _filtro = string.Empty;
            _containerMedicionesCerti = new BusinessContainer<MedicionCertificacion>();
            _obra = string.Empty;
            _presupuesto = string.Empty;
            _selectedMedicionCertificacion = new MedicionCertificacion();
        }


        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
            initGridMedicionesCertificacion();

        }

        /// <summary>
        /// Filtering and sorting are off, and only the numeric Codigo column and the Fecha date
        /// column are shown.
        /// </summary>
        private void initGridMedicionesCertificacion()
        {
            try
            {
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = false;
                GrdMgr.AllowSorting = false;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;

                GrdMgr.ClearColumns();

                GrdMgr.addNumericColumn(
                        COL_CERTIFICACION, "", "", "Medición", false, true, 25, 100);
                GrdMgr.addDateColumn(
                        COL_FECHA, "", "", COL_FECHA, false, true, 110);

                _grdMgr.SetSource(typeof(MedicionCertificacion), _containerMedicionesCerti);

                _grdMgr.Start();

            }
            catch (Exception ex)
            {
                // On failure the user gets a translated message, and the grid may be left partly
                // configured.
                MsgException = Translator.Translate("Error en la lectura de Mediciones de Certificacion");
                return;
            }
        }



        public void load()
        {
            // IsBusy stays true until the page read completes or a catch clears it.
            IsBusy = true;
            try
            {
                BrickControlService.Begin("CountMedicionesCertificacionCabByObraPresupuesto",
                                            countMedicionesCertificacionCabByObraPresupuestoCallback,
                                            null, Obra, Presupuesto);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar avances de proyecto");
                return;
            }
        }

        /// <summary>
        /// Everything runs on the UI thread, including the second service call. TotalCount is
        /// stored first so the grid manager can supply BeginCount and EndCount for the page read.
        /// </summary>
        void countMedicionesCertificacionCabByObraPresupuestoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        BrickControlService.Begin("ReadMedicionesCertificacionCabByObraPresupuestoPagination",
                                        readMedicionesCertificacionCabByObraPresupuestoPaginationCallBack,
                                        null, Obra, Presupuesto, GrdMgr.BeginCount, GrdMgr.EndCount);


                    }
                    else
                    {
                        // The returned exception is rethrown into the catch below. A value that is
                        // not a FaultException makes the cast throw instead, and the same catch
                        // handles that, so every failure ends with IsBusy false and a message.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar avances de proyecto");
                    return;
                }
            }));
        }


        private void readMedicionesCertificacionCabByObraPresupuestoPaginationCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The page replaces the bound container instead of adding to it, and
                        // IsBusy is cleared only after the grid has refreshed.
                        _containerMedicionesCerti = clientEventArgs.LoadResult<BusinessContainer<MedicionCertificacion>>();
                        GrdMgr.SetSource(typeof(MedicionCertificacion), _containerMedicionesCerti);
                        GrdMgr.Refresh();
                        IsBusy = false;
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error en la lectura de avances de proyecto");
                    return;
                }
            }));
        }


        /// <summary>
        /// Raises OnSelected only when a row is selected and a handler is attached. The row is
        /// passed as sender, with empty EventArgs.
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

}
