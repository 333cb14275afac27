/*
 * Drives a paged, filterable search grid of unit items, with the data coming from asynchronous
 * service calls. GrdMgr must be assigned first. init then records the work, budget, price database
 * and currency codes, picks the item type from the screen mode, and prepares the grid columns and
 * data source. load asks the service how many records match Filtro; the count callback stores that
 * total in the grid manager and requests one page, and the read callback swaps the new container
 * into the grid and clears IsBusy. Every callback moves to the UI dispatcher, and any failure ends
 * with IsBusy false and a translated message in MsgException.
 */
using System;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using System.Windows.Threading;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using System.ServiceModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class BusquedaUnitariosViewModel : ViewModelBase
    {
        private const string COL_ID_BBDD = "IdBaseDatos";
        private const string COL_CODIGO = "Codigo";
        private const string COL_PARTIDA = "IsPartida";
        private const string COL_DESCRIPCION = "Descripcion";
        private const string COL_DESCRIPCION_LARGA = "DescripcionLarga";
        private const string COL_IMAGEN = "Imagen";

        /// <summary>
        /// Screen mode fixed by init; it decides the item type shown and which service operations
        /// load and the count callback call.
        /// </summary>
        private ModoPantalla _modo;
        private GridManager _grdMgr;
        private string _filtro = string.Empty;
        private string _obra;
        private string _presupuesto;
        private string _bdprecios;
        private string _moneda;
        /// <summary>
        /// Containers bound to the grid; each successful page read replaces the matching field with
        /// a new instance instead of filling the old one.
        /// </summary>
        private BusinessContainer<Unitario> _containerUnitarios;
        private BusinessContainer<UnitarioPrecios> _containerUnitariosPrecios;

        /// <summary>
        /// Both flags start true but init overwrites them from the screen mode, so these initial
        /// values only matter before init runs.
        /// </summary>
        private bool _showParticular = true;
        private bool _enableParticular = true;

        #region Propiedades
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        public String Filtro
        {
            get { return _filtro; }
            set { _filtro = value; OnPropertyChanged("Filtro"); }
        }

        public bool ShowParticular
        {
            get { return _showParticular; }
            set { _showParticular = value; OnPropertyChanged("ShowParticular"); }
        }

        public bool EnableParticular
        {
            get { return _enableParticular; }
            set { _enableParticular = value; OnPropertyChanged("EnableParticular"); }
        }

        #endregion

        #region Constructores y destructores

        public BusquedaUnitariosViewModel()
            : base()
        {
            _filtro = string.Empty;
            _containerUnitarios = new BusinessContainer<Unitario>();
            _containerUnitariosPrecios = new BusinessContainer<UnitarioPrecios>();
        }

        ~BusquedaUnitariosViewModel()
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Must run after GrdMgr is set and before load, since load and the callbacks read the
        /// codes stored here. Example: modo Presupuestos gives ShowParticular true and a Unitario
        /// grid; any other mode gives false and a UnitarioPrecios grid.
        /// </summary>
        public void init(Dispatcher uiThread, ModoPantalla modo, string obra, string presupuesto, string bdPrecios, string moneda)
        {
            base.init(uiThread);
            _modo = modo;
            _obra = obra;
            _bdprecios = bdPrecios;
            _presupuesto = presupuesto;
            _moneda = moneda;
            ShowParticular = _modo == ModoPantalla.Presupuestos;
            EnableParticular = ShowParticular;
            if (ShowParticular)
                initGridParticular();
            else
                initGridMaestro();
        }

        /// <summary>
        /// Used when ShowParticular is true; binds the grid to the Unitario container, which stays
        /// empty until the first page read arrives.
        /// </summary>
        public void initGridParticular()
        {
            initGrid();

            _grdMgr.Start();
            //Se asigna el origen de datos
            _grdMgr.SetSource(typeof(Unitario), _containerUnitarios);
        }

        /// <summary>
        /// Counterpart for price items, binding the UnitarioPrecios container instead.
        /// </summary>
        public void initGridMaestro()
        {
            initGrid();

            _grdMgr.Start();
            //Se asigna el origen de datos
            _grdMgr.SetSource(typeof(UnitarioPrecios), _containerUnitariosPrecios);
        }

        /// <summary>
        /// Any exception here only sets MsgException; the caller still goes on to call Start and
        /// SetSource afterwards.
        /// </summary>
        private void initGrid()
        {
            try
            {
                this.GrdMgr.ClearColumns();

                this.GrdMgr.Autosave = false; //Mejoramos la velocidad de proceso sin necesidad de que el cambio se refleje en la BD
                this.GrdMgr.AllowRecordFilter = true;
                this.GrdMgr.AllowSorting = false;
                this.GrdMgr.AllowGroupBy = false;
                this.GrdMgr.AllowPagination = true;
                this.GrdMgr.UseAddRowFeature = false;

                // Page size comes from the current user's setting, so the number of rows per page
                // can differ between users.
                this.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
                this.GrdMgr.PageInterval = 8;

                //Se definen las columnas de la grid
                _grdMgr.addColumn(COL_ID_BBDD, string.Empty, string.Empty, "Base de Datos", false, true, 120, 120);
                _grdMgr.addColumn(COL_CODIGO, string.Empty, string.Empty, "Código", false, true, 110, 100);
                _grdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, "Descripción", false, true, 290, 270);
                _grdMgr.addImageColumn(COL_IMAGEN, string.Empty, string.Empty, string.Empty, 30);

            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al inicializar la grid");
            }
        }

        /// <summary>
        /// Starts the two-step load: a count request here, then the page read issued from the count
        /// callback. IsBusy is set first and cleared only by a read callback or an error path, so
        /// the busy state covers both calls. This catch only sees failures while sending the
        /// request; service errors arrive later in the callbacks.
        /// </summary>
        public void load()
        {
            try
            {
                this.IsBusy = true;
                if (ShowParticular)
                {
                    //calculo de registros totales y carga de la pagina 1
                    BrickControlService.Begin("CountUnitariosByFilter", CountUnitariosByFilterCallback, null,
                                                    _obra, _presupuesto, Filtro);
                }
                else
                {
                    // Outside Presupuestos mode, MaestroPrecios filters price items by currency
                    // and any other mode filters by price database; both use the same count
                    // callback, which makes this choice again.
                    if (_modo == ModoPantalla.MaestroPrecios)
                        BrickControlService.Begin("CountUnitarioPreciosByFilter", CountUnitarioPreciosByFilterCallback, null,
                                                    _moneda, Filtro);
                    else
                        BrickControlService.Begin("CountUnitarioPreciosByFilterByBd", CountUnitarioPreciosByFilterCallback, null,
                                                    _bdprecios, Filtro);
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar datos");
            }
        }


        /// <summary>
        /// Maps an item's Naturaleza code to an icon path, stores it in the item's Imagen and
        /// returns it. Because of Trim, a code such as "MAO " still matches; an unknown code gives
        /// an empty path.
        /// </summary>
        public String getSourceImagenUnitario(Object objNodo)
        {
            String rutaImagenGenerica = string.Empty;
            try
            {
                if (objNodo is Unitario)
                {
                    Unitario unitario = (Unitario)objNodo;

                    switch (unitario.Naturaleza.Trim())
                    {
                        case "MAO":
                            rutaImagenGenerica = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
                            break;

                        case "MAQ":
                            rutaImagenGenerica = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
                            break;

                        case "MAT":
                            rutaImagenGenerica = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
                            break;

                        case "GGE":
                            rutaImagenGenerica = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
                            break;

                        default:
                            break;
                    }
                    unitario.Imagen = rutaImagenGenerica;
                }
                else
                {
                    // Anything that is not a Unitario is treated as UnitarioPrecios. A null or
                    // other object, or a null Naturaleza, throws here or on Trim, is caught below,
                    // and the returned path stays empty.
                    UnitarioPrecios unitPrecio = (UnitarioPrecios)objNodo;
                    switch (unitPrecio.Naturaleza.Trim())
                    {
                        case "MAO":
                            rutaImagenGenerica = "/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
                            break;

                        case "MAQ":
                            rutaImagenGenerica = "/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
                            break;

                        case "MAT":
                            rutaImagenGenerica = "/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
                            break;

                        case "GGE":
                            rutaImagenGenerica = "/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
                            break;

                        default:
                            break;
                    }

                    unitPrecio.Imagen = rutaImagenGenerica;
                }
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al asignar imagenes a los Unitarios");
            }

            return rutaImagenGenerica;
        }
        #endregion

        #region Callback Methods

        /// <summary>
        /// Second step of the Unitario load: stores the total count in the grid manager, then
        /// requests the page from BeginCount to EndCount for the same work, budget and Filtro.
        /// </summary>
        private void CountUnitariosByFilterCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service reply can arrive off the UI thread, so all grid and property changes are
            // queued onto the dispatcher.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Convert.ToInt32 throws on a value that does not fit an int, and the
                        // catch below handles it.
                        this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        BrickControlService.Begin("ReadUnitariosByFilterAndPagination", ReadUnitariosByFilterAndPaginationCallback, null
                            , _obra, _presupuesto, Filtro, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                    }
                    else
                    {
                        this.IsBusy = false;
                        // The rethrow only sends the error to the catch, which sets the message.
                        // If ReturnValue is not a FaultException, the cast itself throws, with the
                        // same outcome.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar datos.");
                }

            });
        }
        /// <summary>
        /// Final step for Unitario: the loaded container replaces the field, so it is handed to the
        /// grid again before Refresh, because the grid was bound to the previous instance.
        /// </summary>
        private void ReadUnitariosByFilterAndPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerUnitarios = clientEventArgs.LoadResult<BusinessContainer<Unitario>>();
                        _grdMgr.SetSource(typeof(Unitario), _containerUnitarios);

                        GrdMgr.Refresh();
                        this.IsBusy = false;
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar datos.");
                }
            });
        }

        /// <summary>
        /// Count callback shared by both price modes; it checks _modo again to choose the paged
        /// read by currency or by price database, and both reads end in the same read callback.
        /// </summary>
        private void CountUnitarioPreciosByFilterCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        if (_modo == ModoPantalla.MaestroPrecios)
                            BrickControlService.Begin("ReadUnitarioPreciosByFilterAndPagination", ReadUnitarioPreciosByFilterAndPaginationCallback, null
                            , _moneda, Filtro, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                        else
                            BrickControlService.Begin("ReadUnitarioPreciosByFilterByBdAndPagination", ReadUnitarioPreciosByFilterAndPaginationCallback, null
                           , _bdprecios, Filtro, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);

                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar datos.");
                }

            });
        }
        /// <summary>
        /// Final step for price items, the same as the Unitario read callback but with the
        /// UnitarioPrecios container.
        /// </summary>
        private void ReadUnitarioPreciosByFilterAndPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerUnitariosPrecios = clientEventArgs.LoadResult<BusinessContainer<UnitarioPrecios>>();
                        _grdMgr.SetSource(typeof(UnitarioPrecios), _containerUnitariosPrecios);

                        GrdMgr.Refresh();
                        this.IsBusy = false;
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar datos.");
                }
            });
        }

        /// <summary>
        /// Passes the grid's selected object to the handler as its sender, with empty EventArgs; if
        /// there is no handler, nothing happens.
        /// </summary>
        public void aceptar(EventHandler Aceptar)
        {
            BusinessObject unitario;
            unitario = GrdMgr.GetSelectedObject();
            if (Aceptar != null)
                Aceptar(unitario, new EventArgs());
        }
        #endregion
    }
}
