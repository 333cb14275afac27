/*
 * Backs a search dialog for TrabajadorBCtl records. init sets up the grid manager with three
 * read-only columns bound to an empty container. load then starts a two-step remote query: the
 * first call counts matches for Filtro, TipoBusqueda and the user name and stores the result as
 * the grid's TotalCount. Its callback then requests the rows between BeginCount and EndCount and,
 * on the UI dispatcher, rebinds the grid to the returned container. IsBusy goes up when loading
 * starts and comes down when the page arrives or an error is reported. aceptar wraps the grid's
 * selected worker for the caller's handler.
 */
using System;
using System.Windows.Threading;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Core;
using Utility;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Windows.Utils;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.WCFClient;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaTrabajadoresViewModel : ViewModelBase
    {
        #region Constantes
        /// <summary>
        /// Column names handed to the grid manager in initGridTrabajadores, one for each visible
        /// column.
        /// </summary>
        private const string COL_NOMBRECOMPUESTO = "TrabajadorToString";
        private const string COL_IDENTIFICACION = "DNI";
        private const string COL_CATEGORIA = "CategoriaToString";
        #endregion

        #region Propiedades Globales
        /// <summary>
        /// Starts empty and is replaced by each page the read call returns, so the grid always
        /// shows the latest page.
        /// </summary>
        private BusinessContainer<TrabajadorBCtl> _containerTrabajadores = null;
        private ZalvovexXamWebGridManager _grdMgr;
        /// <summary>
        /// Must be assigned before init, because initGridTrabajadores dereferences it at once; the
        /// dialogs set it right after InitializeComponent.
        /// </summary>
        public ZalvovexXamWebGridManager GrdMgr
        {
            get { return this._grdMgr; }
            set { this._grdMgr = value; }
        }

        /// <summary>
        /// Search text sent as the first argument of both remote calls. The setter raises a change
        /// notification, so bound controls see updates.
        /// </summary>
        public string Filtro
        {
            get { return _filtro; }
            set
            {
                this._filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        private string _filtro = string.Empty;

        /// <summary>
        /// Not read by aceptar, which takes the selection straight from the grid manager.
        /// </summary>
        private TrabajadorBCtl _selectedTrabajador;
        public TrabajadorBCtl SelectedTrabajador
        {
            get { return _selectedTrabajador; }
            set
            {
                this._selectedTrabajador = value;
                this.OnPropertyChanged("SelectedTrabajador");
            }
        }
        /// <summary>
        /// Passed as the second argument of the count call but as the fifth of the read call, so
        /// the two argument lists are not in the same order.
        /// </summary>
        public String TipoBusqueda { get; set; }
        #endregion

        #region Constructor
        public BusquedaTrabajadoresViewModel()
        {
            _filtro = string.Empty;
            _containerTrabajadores = new BusinessContainer<TrabajadorBCtl>();
        }
        #endregion

        #region Métodos
        /// <summary>
        /// The grid is set up during init, so GrdMgr and its pager must already be attached when
        /// this runs.
        /// </summary>
        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
            initGridTrabajadores();
        }

        /// <summary>
        /// Turns off autosave, grouping, pagination, the add row and delete, keeps filtering and
        /// sorting, and clears old columns before adding the three new ones. Any failure goes to
        /// InformException instead of propagating.
        /// </summary>
        private void initGridTrabajadores()
        {
            try
            {
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.ClearColumns();

                ZalvovexXamWebGridManager.StructColumnInfo structCol;
                structCol = new ZalvovexXamWebGridManager.StructColumnInfo();

                structCol.LayoutName = "";
                structCol.ColumnName = COL_NOMBRECOMPUESTO;
                structCol.ColumnCaption = Translator.Translate("Trabajador");
                structCol.ReadOnly = true;
                // The worker column is the only one marked as key column; every column is
                // read-only.
                structCol.IsKeyColumn = true;
                structCol.Width = 200;
                structCol.MinWidth = 200;
                structCol.MaxLength = 200;
                _grdMgr.AddVisibleColumn(structCol);

                structCol = new ZalvovexXamWebGridManager.StructColumnInfo();
                structCol.LayoutName = "";
                structCol.ColumnName = COL_IDENTIFICACION;
                structCol.ColumnCaption = Translator.Translate("Identificación");
                structCol.ReadOnly = true;
                structCol.Width = 150;
                structCol.MinWidth = 100;
                structCol.MaxLength = 200;
                _grdMgr.AddVisibleColumn(structCol);

                structCol = new ZalvovexXamWebGridManager.StructColumnInfo();
                structCol.LayoutName = "";
                structCol.ColumnName = COL_CATEGORIA;
                structCol.ColumnCaption = Translator.Translate("Categoría");
                structCol.ReadOnly = true;
                structCol.Width = 200;
                structCol.MinWidth = 180;
                structCol.MaxLength = 250;
                _grdMgr.AddVisibleColumn(structCol);

                // Binds an empty container before Start so the grid has a source before the first
                // load.
                _containerTrabajadores = new BusinessContainer<TrabajadorBCtl>();
                _grdMgr.SetSource(_containerTrabajadores);
                _grdMgr.Start();
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        public void load()
        {
            this.loadDatosGridTrabajadores();
        }

        private void loadDatosGridTrabajadores()
        {
            // IsBusy is raised before the call so the busy state covers the whole two-step round
            // trip.
            IsBusy = true;
            try
            {
                BrickControlService.Begin("CountTrabajadorBCtlByFiltroAndEstado", this.countTrabajadorBCtlCallback, null, new object[] { this.Filtro, this.TipoBusqueda, UserData.UserName });
            }
            catch (Exception ex)
            {
                // Begin threw synchronously, so no callback will come to clear the busy state; it
                // is cleared here instead.
                IsBusy = false;
                this.InformException = ex;
            }
        }


        /// <summary>
        /// The success path runs on whatever thread delivers the callback, not the dispatcher: it
        /// only sets TotalCount and starts the page request. For example, a ReturnValue of 42
        /// becomes TotalCount 42 through Convert.ToInt32. The grid's BeginCount and EndCount are
        /// then read to bound the page.
        /// </summary>
        private void countTrabajadorBCtlCallback(object sender, BrickControlService.ClientEventArgs clientEventArgs)
        {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                _grdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                BrickControlService.Begin("ReadTrabajadorBCtlPaginationByFiltroAndEstado", this.readTrabajadorBCtlPaginationCallback, null,
                    new object[] { this.Filtro, _grdMgr.BeginCount, _grdMgr.EndCount, UserData.UserName, this.TipoBusqueda });
            }
            else
            {
                // The error is reported through UiThread so that IsBusy and InformException change
                // on the UI thread.
                UiThread.BeginInvoke(delegate()
                {
                    IsBusy = false;
                    this.InformException = clientEventArgs.ReturnValue as Exception;
                });
            }
        }

        private void readTrabajadorBCtlPaginationCallback(object sender, BrickControlService.ClientEventArgs clientEventArgs)
        {
            // The whole result is handled on the dispatcher because it touches the grid and the
            // bound busy state.
            UiThread.BeginInvoke(
               delegate()
               {
                   IsBusy = false;
                   if (!(clientEventArgs.ReturnValue is Exception))
                   {
                       // Swaps in the returned container and refreshes the grid, so the previous
                       // page is dropped.
                       _containerTrabajadores = clientEventArgs.LoadResult<BusinessContainer<TrabajadorBCtl>>();
                       _grdMgr.SetSource(_containerTrabajadores);
                       _grdMgr.Refresh();
                   }
                   else
                   {
                       // On failure, the result is loaded as a FaultException rather than taken
                       // from ReturnValue.
                       FaultException exception = clientEventArgs.LoadResult<FaultException>();
                       this.InformException = exception;
                   }
               }
            );
        }

        /// <summary>
        /// Does nothing when no row is selected or no handler is given. Otherwise the handler gets
        /// a CodeDescription as sender: Code is Orden as text, CodeAlter is TraOrdenM, Description
        /// is NombreCompleto, and SelectedObject is the worker itself.
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            TrabajadorBCtl selectedTrabajador = (TrabajadorBCtl)GrdMgr.GetSelectedObject();
            if (null != selectedTrabajador)
            {
                if (null != OnSelected)
                {
                    CodeDescription selectedCodeDescription = new CodeDescription { Code = selectedTrabajador.Orden.ToString(), CodeAlter = selectedTrabajador.TraOrdenM, Description = selectedTrabajador.NombreCompleto, SelectedObject = selectedTrabajador };
                    OnSelected(selectedCodeDescription, new EventArgs());
                }
            }
        }


        #endregion
    }
}
