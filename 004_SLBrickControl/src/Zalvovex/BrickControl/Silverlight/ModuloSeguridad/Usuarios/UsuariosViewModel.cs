/*
 * Runs a screen for maintaining users and their links to roles, projects (Obras) and companies, on
 * one shared GridManager that is reconfigured for each mode and fed by asynchronous
 * BrickControlService calls. start builds the user grid and asks for the subscription list and the
 * active languages in parallel; when both have answered, semaforo reaches zero and the user count
 * is read, followed by one range of users. search sends work either to the users load or, for the
 * association modes, to a grid of NodoAsociacionUsuarioBCtl rows held in _containerNodos for the
 * user cached in UsuarioActivo. Every callback switches to the UI thread through
 * UiThread.BeginInvoke and reports service failures by setting InformException. GrdMgr must be
 * assigned before start or any other grid-touching member runs, because none of them check it for
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.Seguridad;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Util;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Usuarios
{
    /// <summary>
    /// IsBusy, InformException, MsgException and OnPropertyChanged are not declared in this class,
    /// so they come through ViewModelBase. The view model only holds state; the grid control itself
    /// is reached through GrdMgr.
    /// </summary>
    public class UsuariosViewModel : ViewModelBase
    {

        /// <summary>
        /// Upper bound passed with a start of 0 when association rows are read, so each association
        /// grid asks the service for the range 0 to 1000 in one call and does not page.
        /// </summary>
        private const int MAX_COUNT = 1000;

        /// <summary>
        /// Public column keys, unlike the private ones below, so code outside this class can
        /// compare grid column names against them.
        /// </summary>
        public const string COL_ROLES = "Roles";
        public const string COL_EMPRESAS = "Empresas";
        public const string COL_PROYECTOS = "Proyectos";

        private const string COL_USER_COD = "Codigo";
        private const string COL_PASSWORD = "Password";
        private const string COL_NOMBRE = "Nombre";
        public const string COL_ESTADO = "Estado";
        public const string COL_SUSCRIP = "Suscripcion";
        private const string COL_IDIOMA = "Idioma";
        private const string COL_FORMATO_FECHA = "FormatoFecha";
        private const string COL_FORMATO_NUMERICO = "SeparadoresNumericos";
        private const string COL_CORREO_GOOGLE = "CorreoGoogle";
        private const string COL_PASSWORD_GOOGLE = "ClaveGoogle";
        private const string COL_COD_Y_DESC = "CodigoYDescripcion";
        private const string COL_COD_ASOCIADO = "CodAsociado";
        private const string COL_DESCRIPCION = "Descripcion";


        /// <summary>
        /// The single grid manager that every mode reconfigures. Switching mode clears its columns
        /// and rebinds its source, so only one grid layout exists at a time.
        /// </summary>
        private GridManager _grdMgr;
        private Uri _uri;

        /// <summary>
        /// When true, showUsuarios rebuilds the user columns before loading. This is needed after
        /// an association mode has replaced the column set on the shared grid.
        /// </summary>
        public bool redefineColumns { get; set; }
        public Uri Uri
        {
            get { return _uri; }
            set
            {
                _uri = value;
                OnPropertyChanged("Uri");
            }
        }

        private string _header;
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                OnPropertyChanged("Header");
            }
        }
        /// <summary>
        /// Reset to false after every successful users page load. Nothing in this class sets it to
        /// true.
        /// </summary>
        public bool CambioEstadoUsuario { get; set; }

        /// <summary>
        /// Selects which grid the shared GrdMgr shows. Usuarios is the user list, and Roles, Obras
        /// and Empresas show the association rows of the active user. None has no case in any
        /// switch here.
        /// </summary>
        public enum ModoPantalla 
        {
            None = 0,
            Usuarios = 1, 
            Roles =2 , 
            Obras= 3, 
            Empresas =4 }
        /// <summary>
        /// Starts in Usuarios, which matches the grid that start builds first.
        /// </summary>
        private ModoPantalla _pantallaActiva = ModoPantalla.Usuarios;
        /// <summary>
        /// Users shown in the user grid. readUsuariosBCtlPaginationCallback replaces the whole
        /// instance on each load, so any reference taken earlier goes stale.
        /// </summary>
        private BusinessContainer<UsuarioBCtl> _containerUsuarios = new BusinessContainer<UsuarioBCtl>();
        /// <summary>
        /// Association rows for the current mode, shared by all three association grids. Each read
        /// replaces the instance, and setObjetoAsociado appends to it.
        /// </summary>
        private BusinessContainer<NodoAsociacionUsuarioBCtl> _containerNodos = new BusinessContainer<NodoAsociacionUsuarioBCtl>();
        ModoPantalla _pantallaSiguiente;
        /// <summary>
        /// Last user seen in the grid selection. It outlives a switch to an association mode, where
        /// the selection is a node rather than a user.
        /// </summary>
        private UsuarioBCtl _usuarioActivo;
        /// <summary>
        /// Combo items for the subscription column. The key is an object and the value is the
        /// display text. They are filled once the subscription read returns, and nothing here ever
        /// clears them.
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> _itemsSubscpcionesActivas = new ObservableCollection<KeyValuePair<object, object>>();
        private ObservableCollection<KeyValuePair<object, object>> _itemsIdiomas = new ObservableCollection<KeyValuePair<object, object>>();
        private string _suscripcionActiva;
        /// <summary>
        /// Number of contracted licences, parsed from the first subscription row. It stays 0 until
        /// readWebSuscripcionesEsquemaCallback succeeds.
        /// </summary>
        private int _cantLicencias;
        private string mensajeActive = Utility.Translator.Translate("Debe haber un usuario activo");

        string _tooltipAsociacionButton = string.Empty;
        /// <summary>
        /// Count of startup service replies still outstanding. It starts at 2 because start issues
        /// exactly two reads, and each of their callbacks decrements it on success. The user load
        /// begins only when it reaches 0.
        /// </summary>
        private int semaforo = 2;
        private string _filtro = string.Empty;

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
        /// Only sets the menu icon URI. Grid setup waits for start because GrdMgr is assigned from
        /// outside after construction.
        /// </summary>
        public UsuariosViewModel()
        {
            Uri = new Uri("/SolnoRen;component/Imagenes/Menu/usuarios.png", UriKind.Relative);
        }
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }



        public ModoPantalla PantallaActual
        {
            get
            {
                return _pantallaActiva;
            }
            set
            {
                _pantallaActiva = value;
                OnPropertyChanged("PantallaActual");
            }
        }
        public ModoPantalla PantallaSiguiente
        {
            get { return _pantallaSiguiente; }
            set { _pantallaSiguiente = value; OnPropertyChanged("PantallaSiguiente"); }
        }

        /// <summary>
        /// IsBusy is raised only when the grid loads itself; otherwise the screen stays usable
        /// until the user searches. The two reads run concurrently and may return in either order,
        /// so both callbacks share the semaforo countdown that triggers the first user load.
        /// </summary>
        public void start()
        {
            if (UserData.AutoLoadGrid)
            {
                IsBusy = true;
            }
            initGridUsuarios();
            // Passes the registration id of the logged-in user, so the subscription list is scoped
            // to that registration.
            BrickControlService.Begin("ReadInfoWebSuscripcionesUsuario", readWebSuscripcionesEsquemaCallback, null, UserInfo.RegID);
            BrickControlService.Begin("LeerIdiomasActivos", readIdiomasCallback, null);
        }
        /// <summary>
        /// Prepares a new association row to fit the current mode. It stamps the node type and
        /// creates an empty Obra, Rol or Empresa object if none is attached, so the search column
        /// has an object to bind to. In Usuarios or None mode the node is left untouched.
        /// </summary>
        public void iniciarNodoAsociacionUsuarioBCtl(NodoAsociacionUsuarioBCtl _nodoAsociacionUsuarioBCtl)
        {
            try
            {
                switch (PantallaActual)
                {
                    case ModoPantalla.Obras:
                        _nodoAsociacionUsuarioBCtl.TipoNodo = TipoAsociacionUser.Obra;
                        if (_nodoAsociacionUsuarioBCtl.ObraBCtl == null)
                        {
                            _nodoAsociacionUsuarioBCtl.ObraBCtl = new ObraBCtl();
                        }
                        break;
                    case ModoPantalla.Roles:
                        _nodoAsociacionUsuarioBCtl.TipoNodo = TipoAsociacionUser.Rol;
                        if (_nodoAsociacionUsuarioBCtl.RolBCtl == null)
                        {
                            _nodoAsociacionUsuarioBCtl.RolBCtl = new RolBCtl();
                        }
                        break;
                    case ModoPantalla.Empresas:
                        _nodoAsociacionUsuarioBCtl.TipoNodo = TipoAsociacionUser.Empresa;
                        if (_nodoAsociacionUsuarioBCtl.EmpresaBCtl == null)
                        {
                            _nodoAsociacionUsuarioBCtl.EmpresaBCtl = new EmpresaBCtl();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Loads the association grid for the active user according to PantallaActual. The tooltip
        /// is built from a translated prefix followed by the user's name. IsBusy, raised by search,
        /// is cleared here only on the early-exit branches; on a load it is cleared by the read
        /// callback.
        /// </summary>
        public void showRelacionesUsuarioActivo()
        {

            try
            {
                if (UsuarioActivo != null)
                {
                    // A user still in the New state has no saved code to query associations by. In
                    // that case the user is shown a translated message instead of an empty grid.
                    if ((UsuarioActivo).PersistenceState != PersistenceStateEnum.New)
                    {
                        switch (PantallaActual)
                        {
                            case ModoPantalla.Obras:
                                TooltipAsociacionButton = Utility.Translator.Translate("Obras asociadas a ");
                                initGridObras();
                                loadDatosGridObras();
                                break;

                            case ModoPantalla.Roles:
                                TooltipAsociacionButton = Utility.Translator.Translate("Roles asociados a  ");
                                initGridRoles();
                                loadDatosGridRoles();
                                break;

                            case ModoPantalla.Empresas:
                                TooltipAsociacionButton = Utility.Translator.Translate("Empresas asociadas a ");
                                initGridEmpresas();
                                loadDatosGridEmpresas();
                                break;
                        }
                        // Appended after the switch, so for Roles the tooltip becomes the
                        // translated "Roles asociados a " text followed by the user's Nombre.
                        TooltipAsociacionButton += UsuarioActivo.Nombre;
                    }
                    else
                    {
                        Exception e = new Exception(Utility.Translator.Translate("El usuario debe ser guardado para editar sus asociaciones."));
                        InformException = e;
                        IsBusy = false;
                    }
                }
                else
                {
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Raises IsBusy before branching, so every path below must clear it, either directly or
        /// through a service callback.
        /// </summary>
        public void search()
        {
            try
            {
                IsBusy = true;
                switch (PantallaActual)
                {
                    case ModoPantalla.Usuarios:
                        {
                            showUsuarios();
                        } break;
                    // Catches every mode other than Usuarios, including None, and hands it to the
                    // association loader.
                    default:
                        {
                            showRelacionesUsuarioActivo();
                        } break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool hasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        public bool hasDataError()
        {
            return GrdMgr.HasDataError;
        }

        /// <summary>
        /// Reports whether the grid has unsaved changes, the same value hasDataChanged returns.
        /// </summary>
        public override bool end()
        {
            return GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Failures while restarting grid paging are not rethrown. They become a translated
        /// MsgException, so the startup callbacks that call this can still go on to load users.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error de paginación");
            }
        }
        /// <summary>
        /// Forwards a message to whoever listens on OnMessageError. With no subscriber the message
        /// is dropped.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, Util.Constantes.InformMessageType ventana, Util.Constantes.InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }
        /// <summary>
        /// Each read refreshes the cache from the grid selection, but only when the selected row is
        /// a UsuarioBCtl. In an association mode the selection is a node, so the getter returns the
        /// user cached before the switch. That is the user whose code the association reads and new
        /// nodes use.
        /// </summary>
        public UsuarioBCtl UsuarioActivo
        {
            get
            {
                // The getter refreshes the field without raising PropertyChanged. Only the setter
                // notifies.
                if (_grdMgr.GetSelectedObject() is UsuarioBCtl)
                {
                    _usuarioActivo = (UsuarioBCtl)_grdMgr.GetSelectedObject();
                }

                return _usuarioActivo;
            }
            set
            {
                _usuarioActivo = value;
                OnPropertyChanged("UsuarioActivo");
            }
        }

        public string TooltipAsociacionButton
        {
            get { return _tooltipAsociacionButton; }
            set
            {
                _tooltipAsociacionButton = value;
                OnPropertyChanged("TooltipAsociacionButton");
            }
        }


        public delegate void OnMessageErrorHandler(string titulo, string mensaje, Util.Constantes.InformMessageType ventana, Util.Constantes.InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;
        public event EventHandler<EventArgs> OnValidarModuloSeguridad;
        /// <summary>
        /// Sets IsBusy before handing pending grid changes to GrdMgr.Confirm. If Confirm throws,
        /// IsBusy is cleared before rethrowing so the screen does not stay locked.
        /// </summary>
        public void confirmar()
        {
            try
            {
                IsBusy = true;
                GrdMgr.Confirm();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                throw ex;
            }
        }

        /// <summary>
        /// Counts the users held in _containerUsuarios whose Estado is "A" and compares the total
        /// with _cantLicencias. For example, 7 active users against 5 licences returns 5, while 5
        /// active returns 0. A non-zero result is the licence limit that has been exceeded.
        /// </summary>
        public int verificarCantLicenciasContratadas()
        {
            int cant = 0;
            foreach (UsuarioBCtl busActual in _containerUsuarios)
            {
                if (busActual.Estado == "A")
                {
                    cant++;
                }
            }
            // Only a strictly greater count returns the limit, so exactly as many active users as
            // licences counts as within the limit.
            if (cant > _cantLicencias)
            {
                return _cantLicencias;
            }
            return 0;
        }
        /// <summary>
        /// Copies the grid selection into UsuarioActivo through the setter, which raises
        /// PropertyChanged, unlike the getter. A selection that is not a user leaves the previous
        /// value.
        /// </summary>
        public void selectUsuario()
        {
            try
            {
                if (GrdMgr.GetSelectedObject() is UsuarioBCtl)
                {
                    UsuarioActivo = (UsuarioBCtl)GrdMgr.GetSelectedObject();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Assigns the backing field directly, so PantallaActual raises no PropertyChanged on this
        /// path. The load itself starts with the count read and continues in its callback.
        /// </summary>
        public void showUsuarios()
        {
            try
            {

                _pantallaActiva = ModoPantalla.Usuarios;
                // Columns are rebuilt only on request. Without this, after an association mode the
                // user rows would be shown under the association columns.
                if (redefineColumns)
                {
                    initGridUsuarios();
                }
                loadCountUsuarios();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Puts the shared grid into user mode, with filtering, sorting, grouping, an add-row,
        /// summaries and alternate rows. Paging through the grid is off, because loading happens
        /// through the count and range reads. The grid is bound to the current _containerUsuarios
        /// until the first read replaces it.
        /// </summary>
        private void initGridUsuarios()
        {
            try
            {
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowAlternateRows = true;

                // Page size comes from the per-user setting, not from MAX_COUNT.
                GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;
                GrdMgr.ClearColumns();
                GrdMgr.addColumn(COL_USER_COD, "", "", "Usuario / Email", true, false, 255, 200);
                GrdMgr.addColumn(COL_NOMBRE, "", "", "Nombre Completo", false, false, 30, 200);
                // The subscription and language combos are given collections that are still empty
                // when start calls this. readWebSuscripcionesEsquemaCallback and
                // readIdiomasCallback fill them afterwards.
                GrdMgr.addComboBoxColumn(COL_SUSCRIP, "", "", COL_ESTADO, _itemsSubscpcionesActivas, 100, System.Windows.TextAlignment.Left);
                GrdMgr.addComboBoxColumn(COL_IDIOMA, "", "", COL_IDIOMA, _itemsIdiomas, 120, System.Windows.TextAlignment.Left);

                // The source must be set after the columns are defined and before Start.
                GrdMgr.SetSource(typeof(UsuarioBCtl), _containerUsuarios);
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Carga la tabla de Usuarios
        /// </summary>
        private void loadCountUsuarios()
        {
            BrickControlService.Begin("CountUsuarioBCtl", countUsuarioBCtlCallback, null, Filtro);
        }

        /// <summary>
        /// Reads the users matching Filtro between the grid's BeginCount and EndCount. It runs from
        /// countUsuarioBCtlCallback, after TotalCount has been set.
        /// </summary>
        private void loadDatosGridUsuarios()
        {
            BrickControlService.Begin("ReadUsuariosBCtlPagination", readUsuariosBCtlPaginationCallback, null, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
        }

        /// <summary>
        /// Reacts only when the edited column is the subscription column, using an exact,
        /// case-sensitive comparison. A null keyColumn throws, and the exception is logged to the
        /// console and rethrown.
        /// </summary>
        public void selectSuscripcionUsuario(string keyColumn)
        {
            try
            {
                if (keyColumn.Equals(COL_SUSCRIP))
                {
                    selectUsuario();
                    if (UsuarioActivo != null)
                    {
                        _suscripcionActiva = (UsuarioActivo).Suscripcion;
                        // New users get the registration id of the logged-in user before they are
                        // saved. Saved users keep the one they have.
                        if ((UsuarioActivo).PersistenceState == PersistenceStateEnum.New)
                        {
                            UsuarioActivo.RegID = UserInfo.RegID;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Excepcion en VM::selectSuscripcionUsuario: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Sends the whole active user object to the service. The callback only reports failures,
        /// so a success produces no feedback here.
        /// </summary>
        public void regenerarPassword()
        {
            BrickControlService.Begin("RegenerarPassword", regenerarPasswordCallback, null, UsuarioActivo);
        }

        /// <summary>
        /// Fills the subscription combo and the licence count, then takes part in the startup
        /// countdown. Any failure, including a parse error on the licence count, ends in
        /// InformException. The countdown is skipped on failure because the exception jumps past
        /// it.
        /// </summary>
        private void readWebSuscripcionesEsquemaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {

                    // A service error is rethrown so the catch below reports it through
                    // InformException.
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }

                    string[][] suscripciones = clientEventArgs.LoadResult<string[][]>();
                    // The data is used only when there is at least one row and that row is not
                    // empty. Otherwise the combo stays empty and _cantLicencias keeps its value.
                    if (suscripciones != null && suscripciones.Length != 0 && suscripciones[0].Length !=0) 
                    {
                        // The licence total is read only from the first cell of the first row. For
                        // a first row of {"5","PRO","Basic"} it is 5, and a non-numeric value
                        // throws FormatException.
                        _cantLicencias = int.Parse(suscripciones[0][0]);
                        // One inactive entry goes first, keyed by Constants.ESTADO_INACTIVO,
                        // followed by one active entry per subscription row.
                        _itemsSubscpcionesActivas.Add(new KeyValuePair<object, object>(Constants.ESTADO_INACTIVO, Mensajes.get("B028")));
                        foreach (string[] susActual in suscripciones)
                        {
                            // Each row must have at least three cells. For {"5","PRO","Basic"} the
                            // key is ESTADO_ACTIVO followed by "PRO", and the text is the
                            // translated B027 message followed by " - [PRO] Basic".
                            string key = Constants.ESTADO_ACTIVO + susActual[1];
                            string value = Mensajes.get("B027") + " - [" + susActual[1] + "] " + susActual[2];
                            _itemsSubscpcionesActivas.Add(new KeyValuePair<object, object>(key, value));

                        }

                    }
                    // Whichever startup callback decrements the counter to 0 resets paging and,
                    // when auto-load is on, starts the user count. This way the user grid loads
                    // only after both combo lists are filled.
                    lock (this)
                    {
                        semaforo--;
                        if (semaforo == 0)
                        {
                            resetPagination();
                            if (UserData.AutoLoadGrid)
                            {
                                loadCountUsuarios();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });

        }

        /// <summary>
        /// Fills the language combo from the active languages, keyed by language code with its
        /// description as text. It then takes its turn in the startup countdown and clears IsBusy
        /// whatever the outcome.
        /// </summary>
        private void readIdiomasCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;
                    InformException = ex;
                }
                else
                {

                    // Each language is appended, so the combo lists the languages in the order the
                    // service returned them.
                    foreach (IdiomaGen idioma in clientEventArgs.LoadResult<BusinessContainer<IdiomaGen>>())
                    {
                        _itemsIdiomas.Add(new KeyValuePair<object, object>(idioma.Idioma, idioma.Descripcion));
                    }
                    lock (this)
                    {
                        semaforo--;
                        if (semaforo == 0)
                        {
                            resetPagination();
                            if (UserData.AutoLoadGrid)
                            {
                                loadCountUsuarios();
                            }
                        }
                    }
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Replaces the user container with the range just read and rebinds it to the grid. Because
        /// the container is swapped, uncommitted edits held in the previous instance are no longer
        /// referenced by this view model.
        /// </summary>
        private void readUsuariosBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;
                    InformException = ex;
                }
                else
                {
                    // The new instance must also be passed to SetSource; updating the field alone
                    // would leave the grid showing the old rows.
                    _containerUsuarios = clientEventArgs.LoadResult<BusinessContainer<UsuarioBCtl>>();
                    GrdMgr.SetSource(typeof(UsuarioBCtl), _containerUsuarios);
                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                    CambioEstadoUsuario = false;
                }
                IsBusy = false;
            });
        }
        /// <summary>
        /// Second step of the user load. It stores the matching total on the grid and then starts
        /// the range read.
        /// </summary>
        private void countUsuarioBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;
                    InformException = ex;
                }
                else
                {
                    // TotalCount is set before loadDatosGridUsuarios reads BeginCount and EndCount
                    // from the same grid manager.
                    GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                    loadDatosGridUsuarios();
                }
                IsBusy = false;
            });
        }
        /// <summary>
        /// Commits pending grid changes only when the service answers true. A false answer does
        /// nothing, and a service error goes to InformException.
        /// </summary>
        private void verificarPermisosEnModuloCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;
                    InformException = ex;
                }
                else
                {
                    bool tienePermisos = clientEventArgs.LoadResult<bool>();
                    if (tienePermisos)
                    {
                        GrdMgr.Confirm();
                    }
                }
            });
        }

        /// <summary>
        /// Only failures are reported. A successful regeneration changes nothing in the view model.
        /// </summary>
        private void regenerarPasswordCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Switches the shared grid to project associations, with a single search column that looks
        /// up an ObraBCtl for CodigoObra. Summary and alternate-row settings are not touched, so
        /// they keep whatever the previous layout left.
        /// </summary>
        private void initGridObras()
        {
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.UseAddRowFeature = true;

            GrdMgr.ClearColumns();

            // This is the only column, so the association row shows just the linked project code.
            GrdMgr.addTextSearchColumn("CodigoObra", "", "", "Código Proyecto", "ObraBCtl", true, false, 250);
            GrdMgr.SetSource(typeof(NodoAsociacionUsuarioBCtl), _containerNodos);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Start();
        }

        /// <summary>
        /// Reads the active user's project associations filtered by Filtro, in the range 0 to
        /// MAX_COUNT. UsuarioActivo must be non-null here; showRelacionesUsuarioActivo checks this
        /// before calling.
        /// </summary>
        private void loadDatosGridObras()
        {
            BrickControlService.Begin("ReadNodoAsociacionUsuarioBCtlPagination", readNodoAsociacionEmpresasCallbak, null, UsuarioActivo.Codigo,Filtro, TipoAsociacionUser.Obra, 0, MAX_COUNT);
        }

        /// <summary>
        /// Replaces _containerNodos with the association rows read and rebinds the grid, with key
        /// editing disabled. IsBusy is cleared on both success and failure.
        /// </summary>
        private void readNodoAsociacionObrasCallbak(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;
                    InformException = ex;
                }
                else
                {
                    _containerNodos = clientEventArgs.LoadResult<BusinessContainer<NodoAsociacionUsuarioBCtl>>();
                    GrdMgr.SetSource(typeof(NodoAsociacionUsuarioBCtl), _containerNodos);
                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Switches the shared grid to role associations, with one search column resolving a
        /// RolBCtl for CodigoRol.
        /// </summary>
        private void initGridRoles()
        {
            GrdMgr.Autosave = false;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.ClearColumns();

            GrdMgr.addTextSearchColumn("CodigoRol", "", "", "Código Rol", "RolBCtl", true, false, 250);
            GrdMgr.SetSource(typeof(NodoAsociacionUsuarioBCtl), _containerNodos);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Start();
        }

        /// <summary>
        /// Same read as for projects, but with the Rol association type, so the server returns the
        /// user's role links up to MAX_COUNT.
        /// </summary>
        private void loadDatosGridRoles()
        {
            BrickControlService.Begin("ReadNodoAsociacionUsuarioBCtlPagination", readNodoAsociacionRolesCallbak, null, UsuarioActivo.Codigo, Filtro, TipoAsociacionUser.Rol, 0, MAX_COUNT);
        }

        /// <summary>
        /// Replaces the node container with the user's role links and rebinds the grid. These nodes
        /// are also what validarModuloSeguridad merges with the server list.
        /// </summary>
        private void readNodoAsociacionRolesCallbak(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;
                    InformException = ex;
                }
                else
                {
                    _containerNodos = clientEventArgs.LoadResult<BusinessContainer<NodoAsociacionUsuarioBCtl>>();
                    GrdMgr.SetSource(typeof(NodoAsociacionUsuarioBCtl), _containerNodos);
                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Switches the shared grid to company associations. It does not set UseAddRowFeature, so
        /// the add-row keeps the value left by the previous layout, which every other layout sets
        /// to true.
        /// </summary>
        private void initGridEmpresas()
        {
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.ClearColumns();

            GrdMgr.addTextSearchColumn("CodigoEmpresa", "", "", "Código Empresa", "Empresa", true, false, 250);
            GrdMgr.SetSource(typeof(NodoAsociacionUsuarioBCtl), _containerNodos);
            GrdMgr.AvoidEditingKeys = true;

            GrdMgr.Start();
        }

        /// <summary>
        /// Reads the user's company links, with the Empresa association type and the range 0 to
        /// MAX_COUNT.
        /// </summary>
        private void loadDatosGridEmpresas()
        {
            BrickControlService.Begin("ReadNodoAsociacionUsuarioBCtlPagination", readNodoAsociacionEmpresasCallbak, null, UsuarioActivo.Codigo, Filtro, TipoAsociacionUser.Empresa, 0, MAX_COUNT);
        }

        /// <summary>
        /// Replaces the node container with the association rows returned and rebinds the grid,
        /// clearing IsBusy at the end.
        /// </summary>
        private void readNodoAsociacionEmpresasCallbak(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (clientEventArgs.ReturnValue is Exception)
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;
                    InformException = ex;
                }
                else
                {
                    _containerNodos = clientEventArgs.LoadResult<BusinessContainer<NodoAsociacionUsuarioBCtl>>();
                    GrdMgr.SetSource(typeof(NodoAsociacionUsuarioBCtl), _containerNodos);
                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Turns an object chosen in a search dialog into a new association row for the active user
        /// and adds it to the grid. A null selection does nothing. Only role links get
        /// Predeterminado set to "N".
        /// </summary>
        public void setObjetoAsociado(CodeDescription selected)
        {
            if (selected.SelectedObject != null)
            {
                NodoAsociacionUsuarioBCtl nodoAsociacionUsuarioBCtl = null;
                // The runtime type of the selection decides the node kind. Roles are tested first,
                // then companies.
                if (selected.SelectedObject is RolBCtl)
                {
                    RolBCtl rolBCtl = (RolBCtl)selected.SelectedObject;
                    nodoAsociacionUsuarioBCtl = new NodoAsociacionUsuarioBCtl(UsuarioActivo, rolBCtl);
                    nodoAsociacionUsuarioBCtl.Predeterminado = "N";
                    nodoAsociacionUsuarioBCtl.CodAsociado = rolBCtl.Codigo;
                    nodoAsociacionUsuarioBCtl.Descripcion = rolBCtl.Denominacion;
                }
                else if (selected.SelectedObject is EmpresaBCtl)
                {
                    EmpresaBCtl empresaBCtl = (EmpresaBCtl)selected.SelectedObject;
                    nodoAsociacionUsuarioBCtl = new NodoAsociacionUsuarioBCtl(UsuarioActivo, empresaBCtl);
                    nodoAsociacionUsuarioBCtl.CodAsociado = empresaBCtl.CodEmpresa;
                    nodoAsociacionUsuarioBCtl.Descripcion = empresaBCtl.Denominacion;
                }
                else
                {
                    // Any selection that is neither a role nor a company is cast to ObraBCtl, so
                    // another type throws InvalidCastException here.
                    ObraBCtl obraBCtl = (ObraBCtl)selected.SelectedObject;
                    nodoAsociacionUsuarioBCtl = new NodoAsociacionUsuarioBCtl(UsuarioActivo, obraBCtl);
                    nodoAsociacionUsuarioBCtl.CodAsociado = obraBCtl.Codigo;
                    nodoAsociacionUsuarioBCtl.Descripcion = obraBCtl.Descripcion;
                }
                // The node is added to the container before processAddNewRow so the grid finds it
                // when it processes the new row.
                _containerNodos.Add(nodoAsociacionUsuarioBCtl);
                GrdMgr.processAddNewRow();
            }
        }




        /// <summary>
        /// Called with a new grid row. Only association nodes are touched, and any other object
        /// passes through unchanged. They are tied to the active user's code and marked New so
        /// confirmation inserts them. UsuarioActivo must be non-null when the node path runs.
        /// </summary>
        internal void SetValoresPorDefecto(object cellData)
        {
         
            NodoAsociacionUsuarioBCtl nodo = cellData as NodoAsociacionUsuarioBCtl;
            if (nodo != null)
            {
                nodo.CodUsuario = UsuarioActivo.Codigo;
                nodo.PersistenceState = PersistenceStateEnum.New;
            }

        }
        /// <summary>
        /// Inicializa un Usuario COn el valor por defecto de Idioma, el cual debe ser seleccionado en la UI
        /// </summary>
        /// <param name="cellData"></param>
        internal void SetValoresPorDefectoUsuarioBCtl(object cellData)
        {
            // The default language is the logged-in user's language, not a fixed value.
            UsuarioBCtl _usuarioBCtlNew = cellData as UsuarioBCtl;
            if (_usuarioBCtlNew != null)
            {
                _usuarioBCtlNew.Idioma = UserInfo.Idioma.Idioma;
                _usuarioBCtlNew.PersistenceState = PersistenceStateEnum.New;
            }
        }

        /// <summary>
        /// True when at least one user held in _containerUsuarios has Estado "A". An empty
        /// container gives false.
        /// </summary>
        public bool validarExisteUsuarioActivo()
        {
            int cant = 0;
            foreach (UsuarioBCtl busActual in _containerUsuarios)
            {
                if (busActual.Estado == "A")
                {
                    cant++;
                }
            }
            return cant>0;
        }

        


        /// <summary>
        /// Starts the role-permission check. The answer arrives in
        /// readNodoAsociacionUsuarioBCtlCallbak, which reports the result through
        /// OnValidarModuloSeguridad.
        /// </summary>
        public void validarModuloSeguridad()
        {
            BrickControlService.Begin("ReadNodoAsociacionUsuarioBCtl", readNodoAsociacionUsuarioBCtlCallbak, null, string.Empty, TipoAsociacionUser.Rol);
        }

        /// <summary>
        /// Decides whether the security setup is in error by examining every non-deleted role link,
        /// both local and from the server. The result is raised as the sender of
        /// OnValidarModuloSeguridad, so listeners receive a boxed bool with null event args. Any
        /// exception, including a node without a RolBCtl, goes to InformException, and then the
        /// event is not raised.
        /// </summary>
        private void readNodoAsociacionUsuarioBCtlCallbak(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {

                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                    BusinessContainer<NodoAsociacionUsuarioBCtl> nodos = clientEventArgs.LoadResult<BusinessContainer<NodoAsociacionUsuarioBCtl>>();
                    bool error = false;
                    bool existeOpcionRoles = existeOpcionRolesEnSuscripcion();
                    // Local nodes are copied first so edits made in the grid but not yet saved
                    // take part in the check.
                    BusinessContainer<NodoAsociacionUsuarioBCtl> containerBackUp = new BusinessContainer<NodoAsociacionUsuarioBCtl>();

                    foreach (NodoAsociacionUsuarioBCtl nodo in _containerNodos)
                    {
                        containerBackUp.Add(nodo);
                    }

                    // Server nodes are added only if the backup does not already contain them,
                    // according to the container's Contains, which avoids checking the same link
                    // twice.
                    foreach (NodoAsociacionUsuarioBCtl nodo in nodos)
                    {
                        if (!containerBackUp.Contains(nodo))
                        {
                            containerBackUp.Add(nodo);
                        }
                    }

                    foreach (NodoAsociacionUsuarioBCtl nodo in containerBackUp)
                    {
                        // Links marked Deleted are ignored, so a removal pending in the grid
                        // already counts as gone.
                        if (nodo.PersistenceState != PersistenceStateEnum.Deleted)
                        {
                            // The value 2 means neither watched window code was found. A
                            // permission with CodVentana "B020102" sets it to 1, and "B020103"
                            // sets it to 0 only when existeOpcionRoles is true, which ends the
                            // scan. For example, with permissions "B020102" then "B020103" and the
                            // option present, the result is 0.
                            int permiso = 2;
                            foreach (RolPermiso permiso1 in nodo.RolBCtl.RolPermisos)
                            {
                                if (permiso1.CodVentana == "B020102")
                                {
                                    permiso = 1;
                                }
                                if (permiso1.CodVentana == "B020103" && existeOpcionRoles)
                                {
                                    permiso = 0;
                                }
                                if (permiso == 0)
                                {
                                    break;
                                }
                            }
                            // With permiso 0, the outcome depends on whether the linked user is
                            // active.
                            if (permiso == 0)
                            {
                                // In user mode, the Estado is taken from the user row in the grid,
                                // so an unsaved state change counts. In other modes it comes from
                                // the user carried on the node. If no grid user has the node's
                                // code, error keeps its previous value.
                                if (this.PantallaActual == ModoPantalla.Usuarios)
                                {
                                    foreach (UsuarioBCtl usuario in _containerUsuarios)
                                    {
                                        if (usuario.Codigo == nodo.UsuarioBCtl.Codigo)
                                        {
                                            error = usuario.Estado == "A";
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // error is assigned from this comparison, and a true value
                                    // stops the scan of further nodes.
                                    error = nodo.UsuarioBCtl.Estado == "A";
                                }
                                if (error)
                                {
                                    break;
                                }
                            }
                            // A role that has only the first window code, when the subscription
                            // lacks the roles option, is marked as an error but does not stop the
                            // scan.
                            if (permiso == 1 && !existeOpcionRoles)
                            {
                                error = true;
                            }
                        }
                    }
                    // The result is sent only to current subscribers of OnValidarModuloSeguridad.
                    if (OnValidarModuloSeguridad != null)
                    {
                        OnValidarModuloSeguridad(error, null);
                    }

                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }

            });
        }
        /// <summary>
        /// True when UserInfo.Pantallas holds an available entry tagged "B02" with an available
        /// child tagged "B020103". The loops keep scanning after a match, but the result stays
        /// true.
        /// </summary>
        private bool existeOpcionRolesEnSuscripcion()
        {
            bool existe = false;
            foreach (NodoInfoBCtl moduloActual in UserInfo.Pantallas.Values)
            {
                // Both the module and its child must be available. A matching child under an
                // unavailable module does not count.
                if (moduloActual.IsDisponible && moduloActual.Tag == "B02")
                {

                    foreach (NodoInfoBCtl menuActual in moduloActual.Hijos)
                    {
                        if (menuActual.IsDisponible && menuActual.Tag == "B020103")
                        {
                            existe = true;
                        }
                    }

                }
            }    
            return existe;
        }

    }
}
