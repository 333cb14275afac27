/*
 * Drives a paged search over MaestroPrecios records for a dialog window. A load chains two
 * asynchronous service calls. loadDatosGridBasePrecios asks for the count of records matching
 * Filtro. CountMaestroPreciosCallback stores that count as the grid total and requests the page
 * between the grid manager's BeginCount and EndCount. readBasePreciosBCtlCallback then binds the
 * returned container to the grid. The owner must assign GrdMgr and call init with a dispatcher
 * before initGridBasePrecios or any load, and aceptar turns the selected row into a
 * CodeDescription for the caller.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.Windows.Utils;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
	/// <summary>
	/// Búsqueda de bases de datos de precios
	/// </summary>
    public class BusquedaBasePreciosViewModel : ViewModelBase
    {

        #region PROPIEDADES
            /// <summary>
            /// Assigned by the owning window; initGridBasePrecios, SelectedBasePrecio and aceptar
            /// all dereference it with no null check.
            /// </summary>
            GridManager _grdMgr;
            public GridManager GrdMgr
            {
                get { return _grdMgr; }
                set { _grdMgr = value; }
            }

            /// <summary>
            /// Null when the grid has no selected row; otherwise the selection cast to
            /// MaestroPrecios.
            /// </summary>
            public MaestroPrecios SelectedBasePrecio
            {
                get
                {
                    if (GrdMgr.GetSelectedObject() != null)
                    {
                        return (MaestroPrecios)GrdMgr.GetSelectedObject();
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            String _filtro;
            /// <summary>
            /// Sent unchanged to both the count request and the page request; the constructor
            /// starts it as an empty string rather than null.
            /// </summary>
            public String Filtro
            {
                get { return _filtro; }
                set
                {
                    _filtro = value;
                    OnPropertyChanged("Filtro");
                }
            }
            /// <summary>
            /// Starts empty so the grid already has a source when initGridBasePrecios binds it;
            /// each page load replaces it with the container returned by the server.
            /// </summary>
            BusinessContainer<MaestroPrecios> _container = new BusinessContainer<MaestroPrecios>();
        #endregion PROPIEDADES

        #region CONSTRUCTORES

        public BusquedaBasePreciosViewModel()
            : base()
        {
            IsBusy = false;
            Filtro = String.Empty;
        }

        #endregion CONSTRUCTORES
        /// <summary>
        /// Grid column keys; COL_MONEDA is also the text translated for its caption and the search
        /// key of its column.
        /// </summary>
        private const string COL_DESCRIPCION = "NombreCompuesto";
        private const string COL_MONEDA = "Moneda";

        /// <summary>
        /// Inicializa el grid de las bases de datos de precios
        /// </summary>
        public void initGridBasePrecios(XamWebGridPager xamWebGridPager)
        {
            try
            {
                // Existing columns are cleared before the two columns below are added.
                GrdMgr.ClearColumns();
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = false;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.UseAddRowFeature = false;
                // The pager and the user's page size from UserData.RegistrosGrid are set before
                // BeginPagination, so paging starts with them in place.
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;
                GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Base de Datos de Precios"), true, true, 10, 250);
                GrdMgr.addTextSearchColumn(COL_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate(COL_MONEDA), COL_MONEDA, false, true, 190);
                GrdMgr.BeginPagination();
                GrdMgr.Start();
                // Binds the still empty container so the grid has a source before the first load
                // arrives.
                GrdMgr.SetSource(typeof(MaestroPrecios), _container);
                GrdMgr.AvoidEditingKeys = true;
                GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                // Setup errors are reported through InformException rather than thrown to the
                // window.
                InformException = ex;
            }
        }

        /// <summary>
        /// Carga los datos en el grid
        /// </summary>
        public void loadDatosGridBasePrecios()
        {
            try
            {
                // IsBusy stays true across both service calls; only readBasePreciosBCtlCallback or
                // a failure anywhere in the chain clears it.
                IsBusy = true;
                BrickControlService.Begin("CountMaestroPrecios", CountMaestroPreciosCallback, null, Filtro);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Respuesta al servidor del método CountMaestroPrecios
        /// </summary>
        private void CountMaestroPreciosCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply is handled on UiThread, the dispatcher passed to init, because it updates
            // the grid and IsBusy.
            this.UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // A server failure comes back as the ReturnValue itself; rethrowing it sends
                    // it to the catch, which clears IsBusy and reports it.
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;
                    else
                    {
                        // The total is stored before BeginCount and EndCount are read for the page
                        // request, which repeats the Filtro used for the count.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("ReadMaestrosPreciosPagination", readBasePreciosBCtlCallback, null, Filtro,GrdMgr.BeginCount,GrdMgr.EndCount);
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Respuesta al servidor del método ReadMaestrosPreciosPagination
        /// </summary>
        private void readBasePreciosBCtlCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Cleared before the result is checked, so the busy state ends on success and
                    // failure alike.
                    this.IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;
                    else
                    {
                        // The returned page replaces the container, and the grid is rebound and
                        // refreshed to show it.
                        _container = clientEventArgs.LoadResult<BusinessContainer<MaestroPrecios>>();
                        this._grdMgr.SetSource(typeof(MaestroPrecios), _container);
                        this._grdMgr.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            }));
        }


        /// <summary>
        /// Método que indica que una base de datos de precios ha sido seleccionada y almacena los datos de la misma, la descripción 
        /// y el código en un CodeDescription y lanza un evento de seleccionado
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            // Nothing is raised when no row is selected or no handler is passed. The
            // CodeDescription holds IdBaseDatos as Code, Descripcion as Description and the entity
            // itself. It is passed as the sender argument, so handlers read the choice from
            // sender.
            MaestroPrecios mp = (MaestroPrecios)GrdMgr.GetSelectedObject();
            if (mp != null && OnSelected != null)
            {
                CodeDescription cd = new CodeDescription() { Code = mp.IdBaseDatos, Description = mp.Descripcion, SelectedObject = mp };
                OnSelected(cd, new EventArgs());
            }
        }


    }
}
