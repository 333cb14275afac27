/*
 * Backs a dialog that lists production measurements (MedicionProduccion) for one work and budget
 * code pair. The owning window assigns GrdMgr and the codes, then calls init, which builds a
 * single date-column grid bound to an empty container. Loading takes two chained service calls.
 * load asks for a row count, its callback stores the count on the grid manager and requests the
 * page between BeginCount and EndCount, and the second callback swaps in the returned container
 * and refreshes the grid. IsBusy stays set from load until that last step or the first failure.
 * aceptar hands the selected row to the caller's handler.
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
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.GridManager;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaAvanceDeObraViewModel : ViewModelBase
    {
        #region columnas del grid de busqueda
            private const string COL_OBRA = "Obra";
            private const string COL_PRESUPUESTO = "Presupuesto";
            /// <summary>
            /// COL_FECHA is passed to addDateColumn both as the column key and as its header text.
            /// </summary>
            private const string COL_FECHA = "Fecha";
        #endregion


        #region Propiedades
            private string _id = string.Empty;
            public string Id
            {
                get { return _id; }
                set { _id = value; }
            }
            /// <summary>
            /// Supplied by the owning window before init. All grid setup, paging bounds and
            /// selection reading go through it.
            /// </summary>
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
                    // Raises PropertyChanged so a bound text box stays in step when the value is
                    // set from code.
                    _filtro = value; 
                    OnPropertyChanged("Filtro");
                }
            }
            #region combo proyectos

                /// <summary>
                /// Obra and Presupuesto are the two keys sent with both the count call and the page
                /// call. They raise no change notification, so they must be set in code before load
                /// runs.
                /// </summary>
                private string _obra;
                public string Obra
                {
                    get { return _obra; }
                    set { _obra = value; }
                }

                /// <summary>
                /// ObraM, DescObra and DescPresupuesto are not sent to the service. The dialog
                /// reads them to build its title.
                /// </summary>
                private string _obraM;
                public string ObraM
                {
                    get { return _obraM; }
                    set { _obraM = value; }
                }

                private string _presupuesto;
                public string Presupuesto
                {
                    get { return _presupuesto; }
                    set { _presupuesto = value; }
                }


                public string DescObra { get; set; }
                public string DescPresupuesto { get; set; }
            #endregion
            /// <summary>
            /// Starts as a new empty MedicionProduccion rather than null. aceptar takes its result
            /// from the grid selection, not from this property.
            /// </summary>
            private MedicionProduccion _selectedMedicionProduccion;
            public MedicionProduccion SelectedMedicionProduccion
            {
                get { return _selectedMedicionProduccion; }
                set
                {
                    _selectedMedicionProduccion = value;
                    OnPropertyChanged("SelectedMedicionProduccion");
                }
            }
           

             /// <summary>
             /// The grid's data source. Each successful page read replaces the whole instance, so
             /// the new one must be passed to SetSource again.
             /// </summary>
             private BusinessContainer<MedicionProduccion> _containerMedicionesProd;
        #endregion

        public BusquedaAvanceDeObraViewModel()
        {
            _filtro = string.Empty;
            _containerMedicionesProd = new BusinessContainer<MedicionProduccion>();
            _obra = string.Empty;
            _presupuesto = string.Empty;
            _selectedMedicionProduccion = new MedicionProduccion();
        }

        /// <summary>
        /// Builds the grid right after the base setup, so GrdMgr must already be assigned when this
        /// is called.
        /// </summary>
        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
            initGridMedicionesProduccion();
        }
        /// <summary>
        /// rellena el grid de busqueda de mediciones de produccion 
        /// </summary>
        private void initGridMedicionesProduccion()
        {
            try
            {
                // Autosave, filtering, sorting, grouping, the manager's own pagination and the add
                // row are all switched off before the column is added.
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = false;
                GrdMgr.AllowSorting = false;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.ClearColumns();
                GrdMgr.addDateColumn(COL_FECHA, "", "", COL_FECHA, false, true, 110);
                // Binds the empty container with its element type so the grid has its layout
                // before any data arrives.
                _grdMgr.SetSource(typeof(MedicionProduccion), _containerMedicionesProd);
                _grdMgr.Start();
            }
            catch (Exception)
            {                
                // Any setup failure, including an unassigned GrdMgr, is reported as a translated
                // message instead of being thrown to the window.
                MsgException = Translator.Translate("Error en la lectura de Mediciones de Producci[on");
            }
        }

        public void load()
        {
            // IsBusy is raised before the call. It is cleared on every exit path: a synchronous
            // failure here, a failure in either callback, or a successful page read.
            IsBusy = true;
            try
            {
                // This is only the first step. The page itself is requested from the count
                // callback once the total is known.
                BrickControlService.Begin("CountMedicionesProduccionCabByObraPresupuesto", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(countMedicionesProduccionCabByObraPresupuestoCallback), null, Obra, Presupuesto);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar avances de proyecto");
            }
        }
        private void countMedicionesProduccionCabByObraPresupuestoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The callback body is queued on the UI dispatcher, so the grid and bound properties
            // are only touched from that thread.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // ReturnValue carries either the service result or an exception. Only the
                    // non-exception case is read as the count.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The total goes onto the grid manager before BeginCount and EndCount are
                        // read to bound the page that is requested next.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("ReadMedicionesProduccionCabByObraPresupuestoPagination", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readMedicionesProduccionCabByObraPresupuestoPaginationCallBack), null, Obra, Presupuesto, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar avances de proyecto");
                }
            });
        }
        private void readMedicionesProduccionCabByObraPresupuestoPaginationCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // IsBusy is cleared only after the new container is bound and the grid
                        // refreshed.
                        _containerMedicionesProd = clientEventArgs.LoadResult<BusinessContainer<MedicionProduccion>>();
                        GrdMgr.SetSource(typeof(MedicionProduccion), _containerMedicionesProd);
                        GrdMgr.Refresh();
                        IsBusy = false;
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error en la lectura de avances de proyecto");
                }
            });
        }

        /// <summary>
        /// Does nothing when no row is selected or no handler is given. Otherwise the
        /// MedicionProduccion itself is passed as the sender.
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            MedicionProduccion mpc = (MedicionProduccion)GrdMgr.GetSelectedObject();
            if (mpc != null && OnSelected != null)
                OnSelected(mpc, new EventArgs());

        }
    }
}
