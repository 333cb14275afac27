/*
 * Backs a search dialog that lists, pages, edits and picks subclass records of one CRM entity
 * kind, chosen by the Entidad string. The caller assigns GrdMgr, Entidad and Clase, then calls
 * initGrid to lay out columns and bind the matching container, then loadDatosGrid to start a load.
 * A load has two service steps: the count callback stores the total in the grid and requests one
 * page, and the read callback replaces the matching container and rebinds the grid.
 * setSelectedObject and initSubClases number new rows, confirmar commits grid edits, and aceptar
 * hands the selected row back as a CodeDescription. Callbacks do their work on the UI thread, and
 * on failure they clear IsBusy and set a translated MsgException.
 */
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Util;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.Silverlight.Busquedas;

namespace SolnoRen.CustomControls.Busquedas.CRM
{
    /// <summary>
    /// One instance serves whichever entity Entidad names; all eight containers exist, but the one
    /// matching Entidad is the one that gets bound and refilled.
    /// </summary>
    public class SearchSubClaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Column key for the name column; the same string is passed to the translator to produce
        /// the header text.
        /// </summary>
        private const String COL_DESCRIPCION = "Nombre";
        /// <summary>
        /// Column key for the check-box column, also translated for its header.
        /// </summary>
        private const String COL_TIPO_FIJO = "Activo";

        /// <summary>
        /// Key of the active item in the combo. The selection becomes a bool by comparing its key
        /// with this value, so any other key, ESTADO_INACTIVO included, means inactive.
        /// </summary>
        private const String ESTADO_ACTIVO = "A";
        private const String ESTADO_INACTIVO = "I";

        private String _id = String.Empty;
        /// <summary>
        /// Parent class code. It is sent with every count and read request, and initSubClases
        /// stamps it on new rows.
        /// </summary>
        private long _clase;
        private String _entidad;
        /// <summary>
        /// Not created here; it must be assigned through GrdMgr before any method that touches the
        /// grid runs.
        /// </summary>
        private Zalvovex.BrickControl.Presentation.GridManager.GridManager _grdMgr;
        /// <summary>
        /// Text filter sent to the service; it starts as an empty string, not null.
        /// </summary>
        private String _filtro;

        /// <summary>
        /// One container per supported entity. The read callbacks replace the matching field with
        /// the page they load, so initSubClases scans the page loaded last.
        /// </summary>
        public BusinessContainer<CrmContactosClase1Sub> _contactosubclase;
        public BusinessContainer<CrmCuentasClase1Sub> _cuentasubclase1;
        public BusinessContainer<CrmCuentasClase2Sub> _cuentasubclase2;
        
        public BusinessContainer<CrmOportunidadesClase1Sub> _oportunidadessubclase1;
        public BusinessContainer<CrmOportunidadesClase2Sub> _oportunidadessubclase2;
        public BusinessContainer<CrmOportunidadesClase3Sub> _oportunidadessubclase3;
        public BusinessContainer<CrmOportunidadesClase4Sub> _oportunidadessubclase4;
        public BusinessContainer<CrmOportunidadesClase5Sub> _oportunidadessubclase5;

        /// <summary>
        /// Creates empty containers so initGrid has something to bind before the first load. It
        /// also selects the first combo item, so SelectionCombo.Key holds a value when
        /// loadDatosGrid first reads it.
        /// </summary>
        public SearchSubClaseViewModel()
        {
            IsBusy = false;
            _filtro = String.Empty;

            _contactosubclase = new BusinessContainer<CrmContactosClase1Sub>();
            _cuentasubclase1 = new BusinessContainer<CrmCuentasClase1Sub>();
            _cuentasubclase2 = new BusinessContainer<CrmCuentasClase2Sub>();

            _oportunidadessubclase1 = new BusinessContainer<CrmOportunidadesClase1Sub>();
            _oportunidadessubclase2 = new BusinessContainer<CrmOportunidadesClase2Sub>();
            _oportunidadessubclase3 = new BusinessContainer<CrmOportunidadesClase3Sub>();
            _oportunidadessubclase4 = new BusinessContainer<CrmOportunidadesClase4Sub>();
            _oportunidadessubclase5 = new BusinessContainer<CrmOportunidadesClase5Sub>();
            
            // Item order matters: index 0 is the active item, which becomes the default selection.
            this._itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();

            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Utility.Translator.Translate("Inactivos")));
            this.SelectionCombo = ItemsCombo[0];
        }

        /// <summary>
        /// Rebuilds the grid layout: clears columns, sets behaviour flags and paging, adds the two
        /// columns, starts pagination, binds the container for Entidad and refreshes. It binds the
        /// in-memory container, which stays empty until a load completes, so call it before
        /// loadDatosGrid.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            // Clearing first lets initGrid run again without adding the two columns a second time.
            this.GrdMgr.ClearColumns();

            // Autosave is off; confirmar is where this class calls Confirm on the grid.
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.UseAddRowFeature = true;
            this.GrdMgr.AllowDelete = true;

            // The pager control comes from the view, and the page size comes from the user's grid
            // setting.
            this.GrdMgr.PagerXamWebGrid = xamWebGridPager;
            this.GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;

            this.GrdMgr.addColumn(COL_DESCRIPCION, "", "", Utility.Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
            this.GrdMgr.addCheckColumn(COL_TIPO_FIJO, "", "", Utility.Translator.Translate(COL_TIPO_FIJO), false, 50);

            // Pagination is begun and the grid started before a source is bound, so SetSource
            // below binds into a paged grid.
            this.GrdMgr.BeginPagination();
            this.GrdMgr.Start();

            // An Entidad value outside these cases binds nothing, which leaves the grid with
            // columns but no source.
            switch (Entidad)
            {
                case "CRMCONTACTO": this.GrdMgr.SetSource(typeof(CrmContactosClase1), _contactosubclase); break;
                case "CRMCUENTA1": this.GrdMgr.SetSource(typeof(CrmCuentasClase1), _cuentasubclase1); break;
                case "CRMCUENTA2": this.GrdMgr.SetSource(typeof(CrmCuentasClase2), _cuentasubclase2); break;

                case "CRMOPORTUNIDADCLASE1": this.GrdMgr.SetSource(typeof(CrmOportunidadesClase1Sub), _oportunidadessubclase1); break;
                case "CRMOPORTUNIDADCLASE2": this.GrdMgr.SetSource(typeof(CrmOportunidadesClase2Sub), _oportunidadessubclase2); break;
                case "CRMOPORTUNIDADCLASE3": this.GrdMgr.SetSource(typeof(CrmOportunidadesClase3Sub), _oportunidadessubclase3); break;
                case "CRMOPORTUNIDADCLASE4": this.GrdMgr.SetSource(typeof(CrmOportunidadesClase4Sub), _oportunidadessubclase4); break;
                case "CRMOPORTUNIDADCLASE5": this.GrdMgr.SetSource(typeof(CrmOportunidadesClase5Sub), _oportunidadessubclase5); break;

                default: break;
            }
            // Set after binding; each read callback repeats these two steps every time it rebinds.
            this.GrdMgr.AvoidEditingKeys = true;
            this.GrdMgr.Refresh();
        }

        /// <summary>
        /// Calls BeginPagination again. Any exception is swallowed: IsBusy is cleared and a
        /// translated message is set instead.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                this.GrdMgr.BeginPagination();
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al refrescar paginacion");
            }
        }

        /// <summary>
        /// Starts the two-step load. This method sends the count request for Entidad, and that
        /// request's callback sends the page read. IsBusy becomes true here and is cleared by the
        /// read callback or by an error handler.
        /// </summary>
        public void loadDatosGrid()
        {
            this.IsBusy = true;
            bool estadoActivos;

            KeyValuePair<string, string> sel = this.SelectionCombo;
            // The ESTADO_ACTIVO key yields true and every other key yields false. The callbacks
            // recompute this flag from SelectionCombo when they run, so if the selection changes
            // in between, the count and the read can use different flags.
            estadoActivos = sel.Key.Equals(ESTADO_ACTIVO);

            // All five opportunity cases share one count callback, which switches on Entidad again
            // to choose the read. An unrecognized Entidad starts no call, so IsBusy stays true.
            switch (Entidad)
            {
                case "CRMCONTACTO":
                    // Arguments go in the order filter, parent class, active flag; the read
                    // requests repeat them and add the page bounds.
                    BrickControlService.Begin("CountContactosClase1SubByFiltroAndEstado", CountSubClasesCallback, null, this.Filtro, this.Clase, estadoActivos); break;
                case "CRMCUENTA1":
                    BrickControlService.Begin("CountCuentasClase1SubByFiltroAndEstado", CountCuentasSubClases1Callback, null, this.Filtro, this.Clase, estadoActivos); break;
                case "CRMCUENTA2":
                    BrickControlService.Begin("CountCuentasClase2SubByFiltroAndEstado", CountCuentasSubClases2Callback, null, this.Filtro, this.Clase, estadoActivos); break;
                case "CRMOPORTUNIDADCLASE1":
                    BrickControlService.Begin("CountOportunidadesClase1SubByFiltroAndEstado", CountOportunidadesClaseCallback, null, this.Filtro, this.Clase, estadoActivos); break;
                case "CRMOPORTUNIDADCLASE2":
                    BrickControlService.Begin("CountOportunidadesClase2SubByFiltroAndEstado", CountOportunidadesClaseCallback, null, this.Filtro, this.Clase, estadoActivos); break;
                case "CRMOPORTUNIDADCLASE3":
                    BrickControlService.Begin("CountOportunidadesClase3SubByFiltroAndEstado", CountOportunidadesClaseCallback, null, this.Filtro, this.Clase, estadoActivos); break;
                case "CRMOPORTUNIDADCLASE4":
                    BrickControlService.Begin("CountOportunidadesClase4SubByFiltroAndEstado", CountOportunidadesClaseCallback, null, this.Filtro, this.Clase, estadoActivos); break;
                case "CRMOPORTUNIDADCLASE5":
                    BrickControlService.Begin("CountOportunidadesClase5SubByFiltroAndEstado", CountOportunidadesClaseCallback, null, this.Filtro, this.Clase, estadoActivos); break;
                default: break;
            }

        }

        /// <summary>
        /// Commits the grid's pending changes and redraws. On failure the exception is swallowed
        /// and a translated message is set. IsBusy is cleared in the catch but never set here.
        /// </summary>
        public void confirmar()
        {
            try
            {
                // Confirm runs before Refresh, so the redrawn grid shows the committed state.
                this.GrdMgr.Confirm();
                this.GrdMgr.Refresh();
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al confirmar");
            }
        }

        /// <summary>
        /// Gives a new row its next code and marks it New. The code is max(TotalCount, highest code
        /// of that type in the grid source) + 1. With TotalCount 12 and codes 3, 7 and 15 the
        /// result is 16; with TotalCount 20 it is 21. An empty source gives 1. A non-empty source
        /// holding no item of the type gives TotalCount + 1, because DefaultIfEmpty yields 0.
        /// </summary>
        public void setSelectedObject(Object cellData)
        {
            if (cellData is CrmContactosClase1Sub)
            {
                CrmContactosClase1Sub cp = cellData as CrmContactosClase1Sub;
                if (cp != null)
                {
                    // Scans the grid's DataSource, not the container field that initSubClases
                    // scans.
                    IList list = this.GrdMgr.DataSource;
                    if (list.Count > 0)
                        cp.Codigo = Math.Max(this.GrdMgr.TotalCount, list.OfType<CrmContactosClase1Sub>().Select(c => c.Codigo).DefaultIfEmpty().Max()) + 1;
                    else
                        cp.Codigo = 1;
                    cp.PersistenceState = PersistenceStateEnum.New;
                }
            }

            if (cellData is CrmCuentasClase1Sub)
            {
                CrmCuentasClase1Sub cp = cellData as CrmCuentasClase1Sub;
                if (cp != null)
                {
                    IList list = this.GrdMgr.DataSource;
                    if (list.Count > 0)
                        cp.Codigo = Math.Max(this.GrdMgr.TotalCount, list.OfType<CrmCuentasClase1Sub>().Select(c => c.Codigo).DefaultIfEmpty().Max()) + 1;
                    else
                        cp.Codigo = 1;
                    cp.PersistenceState = PersistenceStateEnum.New;
                }
            }
            if (cellData is CrmCuentasClase2Sub)
            {
                CrmCuentasClase2Sub cp = cellData as CrmCuentasClase2Sub;
                if (cp != null)
                {
                    IList list = this.GrdMgr.DataSource;
                    if (list.Count > 0)
                        cp.Codigo = Math.Max(this.GrdMgr.TotalCount, list.OfType<CrmCuentasClase2Sub>().Select(c => c.Codigo).DefaultIfEmpty().Max()) + 1;
                    else
                        cp.Codigo = 1;
                    cp.PersistenceState = PersistenceStateEnum.New;
                }
            }

            // Opportunity subclasses keep their code in SubClaseN rather than Codigo; the
            // numbering rule is the same.
            if (cellData is CrmOportunidadesClase1Sub)
            {
                CrmOportunidadesClase1Sub cp = cellData as CrmOportunidadesClase1Sub;
                if (cp != null)
                {
                    IList list = this.GrdMgr.DataSource;
                    if (list.Count > 0)
                        cp.SubClase1 = Math.Max(this.GrdMgr.TotalCount, list.OfType<CrmOportunidadesClase1Sub>().Select(c => c.SubClase1).DefaultIfEmpty().Max()) + 1;
                    else
                        cp.SubClase1 = 1;
                    cp.PersistenceState = PersistenceStateEnum.New;
                }
            }
            if (cellData is CrmOportunidadesClase2Sub)
            {
                CrmOportunidadesClase2Sub cp = cellData as CrmOportunidadesClase2Sub;
                if (cp != null)
                {
                    IList list = this.GrdMgr.DataSource;
                    if (list.Count > 0)
                        cp.SubClase2 = Math.Max(this.GrdMgr.TotalCount, list.OfType<CrmOportunidadesClase2Sub>().Select(c => c.SubClase2).DefaultIfEmpty().Max()) + 1;
                    else
                        cp.SubClase2 = 1;
                    cp.PersistenceState = PersistenceStateEnum.New;
                }
            }
            if (cellData is CrmOportunidadesClase3Sub)
            {
                CrmOportunidadesClase3Sub cp = cellData as CrmOportunidadesClase3Sub;
                if (cp != null)
                {
                    IList list = this.GrdMgr.DataSource;
                    if (list.Count > 0)
                        cp.SubClase3 = Math.Max(this.GrdMgr.TotalCount, list.OfType<CrmOportunidadesClase3Sub>().Select(c => c.SubClase3).DefaultIfEmpty().Max()) + 1;
                    else
                        cp.SubClase3 = 1;
                    cp.PersistenceState = PersistenceStateEnum.New;
                }
            }
            if (cellData is CrmOportunidadesClase4Sub)
            {
                CrmOportunidadesClase4Sub cp = cellData as CrmOportunidadesClase4Sub;
                if (cp != null)
                {
                    IList list = this.GrdMgr.DataSource;
                    if (list.Count > 0)
                        cp.SubClase4 = Math.Max(this.GrdMgr.TotalCount, list.OfType<CrmOportunidadesClase4Sub>().Select(c => c.SubClase4).DefaultIfEmpty().Max()) + 1;
                    else
                        cp.SubClase4 = 1;
                    cp.PersistenceState = PersistenceStateEnum.New;
                }
            }
            if (cellData is CrmOportunidadesClase5Sub)
            {
                CrmOportunidadesClase5Sub cp = cellData as CrmOportunidadesClase5Sub;
                if (cp != null)
                {
                    IList list = this.GrdMgr.DataSource;
                    if (list.Count > 0)
                        cp.SubClase5 = Math.Max(this.GrdMgr.TotalCount, list.OfType<CrmOportunidadesClase5Sub>().Select(c => c.SubClase5).DefaultIfEmpty().Max()) + 1;
                    else
                        cp.SubClase5 = 1;
                    cp.PersistenceState = PersistenceStateEnum.New;
                }
            }

        }

        /// <summary>
        /// Second numbering path for a new row. It starts from TotalCount, raises that to the
        /// highest code in the container field for the type, then adds one. TotalCount 4 with codes
        /// 2 and 9 gives 10; with codes 2 and 3 it gives 5. It also stamps Clase as the row's
        /// parent. Unlike setSelectedObject, it leaves PersistenceState alone and reads the last
        /// loaded container, not the grid source.
        /// </summary>
        public void initSubClases(Object cellData)
        {
            // id is shared by all the type blocks below. Each block tests its own type, and the is
            // test ensures bm is not null inside it.
            long id = this.GrdMgr.TotalCount;

            if (cellData is CrmContactosClase1Sub)
            {
                CrmContactosClase1Sub bm = cellData as CrmContactosClase1Sub;
                foreach (CrmContactosClase1Sub ccb in this._contactosubclase)
                {
                    // Keeps the running maximum; an empty container leaves id at TotalCount.
                    id = (ccb.Codigo > id) ? ccb.Codigo : id; 
                }
                // Pre-increment, so the assigned code is one past the maximum found.
                bm.Codigo = (++id);
                bm.CodigoClase = this.Clase;
            }

            if (cellData is CrmCuentasClase1Sub)
            {
                CrmCuentasClase1Sub bm = cellData as CrmCuentasClase1Sub;
                foreach (CrmCuentasClase1Sub ccb in this._cuentasubclase1)
                {
                    id = (ccb.Codigo > id) ? ccb.Codigo : id;
                }
                bm.Codigo = (++id);
                bm.CodigoClase = this.Clase;
            }
            if (cellData is CrmCuentasClase2Sub)
            {
                CrmCuentasClase2Sub bm = cellData as CrmCuentasClase2Sub;
                foreach (CrmCuentasClase2Sub ccb in this._cuentasubclase2)
                {
                    id = (ccb.Codigo > id) ? ccb.Codigo : id;
                }
                bm.Codigo = (++id);
                bm.CodigoClase = this.Clase;
            }

            if (cellData is CrmOportunidadesClase1Sub)
            {
                CrmOportunidadesClase1Sub bm = cellData as CrmOportunidadesClase1Sub;
                foreach (CrmOportunidadesClase1Sub ccb in this._oportunidadessubclase1)
                {
                    id = (ccb.SubClase1 > id) ? ccb.SubClase1 : id; 
                }
                bm.SubClase1 = (++id);
                // Opportunity rows take the parent code in ClaseN instead of CodigoClase.
                bm.Clase1 = this.Clase;
            }
            if (cellData is CrmOportunidadesClase2Sub)
            {
                CrmOportunidadesClase2Sub bm = cellData as CrmOportunidadesClase2Sub;
                foreach (CrmOportunidadesClase2Sub ccb in this._oportunidadessubclase2)
                {
                    id = (ccb.SubClase2 > id) ? ccb.SubClase2 : id;
                }
                bm.SubClase2 = (++id);
                bm.Clase2 = this.Clase;
            }
            if (cellData is CrmOportunidadesClase3Sub)
            {
                CrmOportunidadesClase3Sub bm = cellData as CrmOportunidadesClase3Sub;
                foreach (CrmOportunidadesClase3Sub ccb in this._oportunidadessubclase3)
                {
                    id = (ccb.SubClase3 > id) ? ccb.SubClase3 : id;
                }
                bm.SubClase3 = (++id);
                bm.Clase3 = this.Clase;
            }
            if (cellData is CrmOportunidadesClase4Sub)
            {
                CrmOportunidadesClase4Sub bm = cellData as CrmOportunidadesClase4Sub;
                foreach (CrmOportunidadesClase4Sub ccb in this._oportunidadessubclase4)
                {
                    id = (ccb.SubClase4 > id) ? ccb.SubClase4 : id;
                }
                bm.SubClase4 = (++id);
                bm.Clase4 = this.Clase;
            }
            if (cellData is CrmOportunidadesClase5Sub)
            {
                CrmOportunidadesClase5Sub bm = cellData as CrmOportunidadesClase5Sub;
                foreach (CrmOportunidadesClase5Sub ccb in this._oportunidadessubclase5)
                {
                    id = (ccb.SubClase5 > id) ? ccb.SubClase5 : id;
                }
                bm.SubClase5 = (++id);
                bm.Clase5 = this.Clase;
            }
        }

        /// <summary>
        /// Signature for messages the view displays; procesarMensaje is how callers raise the
        /// event.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;

        /// <summary>
        /// Forwards to OnMessageError when a handler is subscribed; with no subscriber the message
        /// is dropped.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button)
        {
            if (this.OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        #region Propiedades

        /// <summary>
        /// Names the entity that every switch and Equals chain in this class dispatches on. Values
        /// are matched exactly, including case.
        /// </summary>
        public String Entidad
        {
            get { return _entidad; }
            set { _entidad = value; OnPropertyChanged("Entidad"); }
        }

        public String Id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr { get { return _grdMgr; } set { _grdMgr = value; } }

        /// <summary>
        /// Raises change notification for bound views. loadDatosGrid and the count callbacks read
        /// it when they build requests.
        /// </summary>
        public String Filtro
        {
            get { return _filtro; }
            set { _filtro = value; OnPropertyChanged("Filtro"); }
        }
        
        public long Clase
        {
            get { return _clase; }
            set { _clase = value; OnPropertyChanged("Clase"); }
        }
        #endregion

        #region Combo

        /// <summary>
        /// Filled once in the constructor, active item first and inactive second. Keys are
        /// ESTADO_ACTIVO and ESTADO_INACTIVO; values are translated labels.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;

        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return this._itemsCombo; }
        }

        /// <summary>
        /// KeyValuePair is a struct, so an unset selection has a null Key. The constructor picks
        /// the first item so that Key.Equals in loadDatosGrid and the callbacks has a value to work
        /// with.
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return this._sel; }
            set { this._sel = value; OnPropertyChanged("SelectionCombo"); }
        }
        #endregion



        /// <summary>
        /// Passes the grid's selected row to ConfirmDone, with a CodeDescription as the sender. It
        /// carries the row's code as text, its Nombre and the row itself. Nothing is raised when no
        /// row is selected or ConfirmDone is null. Entidad must be set, because a null value throws
        /// on the first Equals. The selected object must also have the type its branch casts to, or
        /// the cast throws.
        /// </summary>
        public void aceptar(EventHandler ConfirmDone)
        {
            if (Entidad.Equals("CRMCONTACTO"))
            {
                // A null selection passes the cast and is then stopped by the check below.
                CrmContactosClase1Sub dts = (CrmContactosClase1Sub)GrdMgr.GetSelectedObject();
                if (dts != null && ConfirmDone != null)
                {
                    CodeDescription codDesct = new CodeDescription() { Code = dts.Codigo.ToString(), Description = dts.Nombre, SelectedObject = dts };
                    ConfirmDone(codDesct, new EventArgs());
                }
            }
            if (Entidad.Equals("CRMCUENTA1"))
            {
                CrmCuentasClase1Sub dts = (CrmCuentasClase1Sub)GrdMgr.GetSelectedObject();
                if (dts != null && ConfirmDone != null)
                {
                    CodeDescription codDesct = new CodeDescription() { Code = dts.Codigo.ToString(), Description = dts.Nombre, SelectedObject = dts };
                    ConfirmDone(codDesct, new EventArgs());
                }
            }
            if (Entidad.Equals("CRMCUENTA2"))
            {
                CrmCuentasClase2Sub dts = (CrmCuentasClase2Sub)GrdMgr.GetSelectedObject();
                if (dts != null && ConfirmDone != null)
                {
                    CodeDescription codDesct = new CodeDescription() { Code = dts.Codigo.ToString(), Description = dts.Nombre, SelectedObject = dts };
                    ConfirmDone(codDesct, new EventArgs());
                }
            }

            if (Entidad.Equals("CRMOPORTUNIDADCLASE1"))
            {
                CrmOportunidadesClase1Sub dts = (CrmOportunidadesClase1Sub)GrdMgr.GetSelectedObject();
                if (dts != null && ConfirmDone != null)
                {
                    // Opportunity rows report SubClase1 as the code; the other opportunity
                    // branches use their own SubClaseN.
                    CodeDescription codDesct = new CodeDescription() { Code = dts.SubClase1.ToString(), Description = dts.Nombre, SelectedObject = dts };
                    ConfirmDone(codDesct, new EventArgs());
                }
            }
            if (Entidad.Equals("CRMOPORTUNIDADCLASE2"))
            {
                CrmOportunidadesClase2Sub dts = (CrmOportunidadesClase2Sub)GrdMgr.GetSelectedObject();
                if (dts != null && ConfirmDone != null)
                {
                    CodeDescription codDesct = new CodeDescription() { Code = dts.SubClase2.ToString(), Description = dts.Nombre, SelectedObject = dts };
                    ConfirmDone(codDesct, new EventArgs());
                }
            }
            if (Entidad.Equals("CRMOPORTUNIDADCLASE3"))
            {
                CrmOportunidadesClase3Sub dts = (CrmOportunidadesClase3Sub)GrdMgr.GetSelectedObject();
                if (dts != null && ConfirmDone != null)
                {
                    CodeDescription codDesct = new CodeDescription() { Code = dts.SubClase3.ToString(), Description = dts.Nombre, SelectedObject = dts };
                    ConfirmDone(codDesct, new EventArgs());
                }
            }
            if (Entidad.Equals("CRMOPORTUNIDADCLASE4"))
            {
                CrmOportunidadesClase4Sub dts = (CrmOportunidadesClase4Sub)GrdMgr.GetSelectedObject();
                if (dts != null && ConfirmDone != null)
                {
                    CodeDescription codDesct = new CodeDescription() { Code = dts.SubClase4.ToString(), Description = dts.Nombre, SelectedObject = dts };
                    ConfirmDone(codDesct, new EventArgs());
                }
            }
            if (Entidad.Equals("CRMOPORTUNIDADCLASE5"))
            {
                CrmOportunidadesClase5Sub dts = (CrmOportunidadesClase5Sub)GrdMgr.GetSelectedObject();
                if (dts != null && ConfirmDone != null)
                {
                    CodeDescription codDesct = new CodeDescription() { Code = dts.SubClase5.ToString(), Description = dts.Nombre, SelectedObject = dts };
                    ConfirmDone(codDesct, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Count step for contacts. It stores the total in the grid, then requests the page between
        /// the grid's BeginCount and EndCount, with ReadSubClasesPaginationCallback as the next
        /// step. IsBusy stays true until that read finishes.
        /// </summary>
        private void CountSubClasesCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The work is marshalled to the UI thread because it updates the grid and bound
            // properties.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // On failure the service hands back an Exception as the return value.
                    // Rethrowing it sends control to the catch below. An exception that is not a
                    // FaultException makes the cast throw instead, which lands in the same catch.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The cast expects an int from the service. The total is set before the
                        // page bounds are read on the following lines.
                        this.GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                        // Recomputed from the current selection, so it can differ from the flag
                        // sent with the count if the selection changed meanwhile.
                        bool estadoActivos = (SelectionCombo.Key.Equals(ESTADO_ACTIVO));
                        BrickControlService.Begin("ReadContactosClase1SubPagination", ReadSubClasesPaginationCallback, null, this.Filtro, this.Clase, estadoActivos, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Clasificación 1.1");
                }

            });
        }

        /// <summary>
        /// Final contact step. It replaces _contactosubclase with the loaded page, binds it and
        /// redraws. IsBusy is cleared before binding, or in the catch on failure.
        /// </summary>
        private void ReadSubClasesPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        // The field is replaced, not merged, so earlier pages drop out of it and
                        // initSubClases then scans only this page.
                        _contactosubclase = clientEventArgs.LoadResult<BusinessContainer<CrmContactosClase1Sub>>();

                        this.GrdMgr.SetSource(typeof(CrmContactosClase1Sub), _contactosubclase);
                        this.GrdMgr.AvoidEditingKeys = true;
                        this.GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Clasificación 1.1");
                }

            });
        }

        #region Oportunidades
        /// <summary>
        /// Shared count step for the five opportunity entities. It reads Entidad when the reply
        /// arrives to choose the read operation, so if Entidad changed between request and reply,
        /// the new value decides.
        /// </summary>
        private void CountOportunidadesClaseCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                        bool estadoActivos = (SelectionCombo.Key.Equals(ESTADO_ACTIVO));
                        switch (Entidad)
                        {
                            case "CRMOPORTUNIDADCLASE1":
                                BrickControlService.Begin("ReadCrmOportunidadesClase1SubPagination", ReadOportunidadesSubClasesPaginationCallback, null, this.Filtro, this.Clase, estadoActivos, this.GrdMgr.BeginCount, this.GrdMgr.EndCount); break;
                            case "CRMOPORTUNIDADCLASE2":
                                BrickControlService.Begin("ReadCrmOportunidadesClase2SubPagination", ReadOportunidadesSubClasesPaginationCallback, null, this.Filtro, this.Clase, estadoActivos, this.GrdMgr.BeginCount, this.GrdMgr.EndCount); break;
                            case "CRMOPORTUNIDADCLASE3":
                                BrickControlService.Begin("ReadCrmOportunidadesClase3SubPagination", ReadOportunidadesSubClasesPaginationCallback, null, this.Filtro, this.Clase, estadoActivos, this.GrdMgr.BeginCount, this.GrdMgr.EndCount); break;
                            case "CRMOPORTUNIDADCLASE4":
                                BrickControlService.Begin("ReadCrmOportunidadesClase4SubPagination", ReadOportunidadesSubClasesPaginationCallback, null, this.Filtro, this.Clase, estadoActivos, this.GrdMgr.BeginCount, this.GrdMgr.EndCount); break;
                            case "CRMOPORTUNIDADCLASE5":
                                BrickControlService.Begin("ReadCrmOportunidadesClase5SubPagination", ReadOportunidadesSubClasesPaginationCallback, null, this.Filtro, this.Clase, estadoActivos, this.GrdMgr.BeginCount, this.GrdMgr.EndCount); break;
                            default: break;
                        }



                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar SubClasificación");
                }

            });
        }

        /// <summary>
        /// Shared read step. It stores the page in the container field that matches Entidad and
        /// binds it. For any other Entidad it binds nothing but still refreshes.
        /// </summary>
        private void ReadOportunidadesSubClasesPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;

                        switch (Entidad)
                        {
                            case "CRMOPORTUNIDADCLASE1":
                                _oportunidadessubclase1 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase1Sub>>();
                                this.GrdMgr.SetSource(typeof(CrmOportunidadesClase1Sub), _oportunidadessubclase1);
                                break;
                            case "CRMOPORTUNIDADCLASE2":
                                _oportunidadessubclase2 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase2Sub>>();
                                this.GrdMgr.SetSource(typeof(CrmOportunidadesClase2Sub), _oportunidadessubclase2);
                                break;
                            case "CRMOPORTUNIDADCLASE3":
                                _oportunidadessubclase3 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase3Sub>>();
                                this.GrdMgr.SetSource(typeof(CrmOportunidadesClase3Sub), _oportunidadessubclase3);
                                break;
                            case "CRMOPORTUNIDADCLASE4":
                                _oportunidadessubclase4 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase4Sub>>();
                                this.GrdMgr.SetSource(typeof(CrmOportunidadesClase4Sub), _oportunidadessubclase4);
                                break;
                            case "CRMOPORTUNIDADCLASE5":
                                _oportunidadessubclase5 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase5Sub>>();
                                this.GrdMgr.SetSource(typeof(CrmOportunidadesClase5Sub), _oportunidadessubclase5);
                                break;
                            default: break;
                        }
                        // Applied after whichever case ran, matching what initGrid does after
                        // binding.
                        this.GrdMgr.AvoidEditingKeys = true;
                        this.GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Sub Clasificación");
                }

            });
        }
        #endregion
        /// <summary>
        /// Count step for CRMCUENTA1. It has the same shape as the contact count step, with its own
        /// read operation and callback.
        /// </summary>
        private void CountCuentasSubClases1Callback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                        bool estadoActivos = (SelectionCombo.Key.Equals(ESTADO_ACTIVO));
                        BrickControlService.Begin("ReadCrmCuentasClase1SubPagination", ReadSubClases1PaginationCallback, null, this.Filtro, this.Clase, estadoActivos, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Clasificación 1.1");
                }

            });
        }

        /// <summary>
        /// Replaces _cuentasubclase1 with the loaded page and rebinds the grid. It uses the same
        /// error text as its count step.
        /// </summary>
        private void ReadSubClases1PaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        _cuentasubclase1 = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasClase1Sub>>();

                        this.GrdMgr.SetSource(typeof(CrmCuentasClase1Sub), _cuentasubclase1);
                        this.GrdMgr.AvoidEditingKeys = true;
                        this.GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Clasificación 1.1");
                }

            });
        }

        /// <summary>
        /// Count step for CRMCUENTA2; it pairs with ReadSubClases2PaginationCallback.
        /// </summary>
        private void CountCuentasSubClases2Callback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                        bool estadoActivos = (SelectionCombo.Key.Equals(ESTADO_ACTIVO));
                        BrickControlService.Begin("ReadCrmCuentasClase2SubPagination", ReadSubClases2PaginationCallback, null, this.Filtro, this.Clase, estadoActivos, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Clasificación 2.1");
                }

            });
        }

        /// <summary>
        /// Replaces _cuentasubclase2 with the loaded page and rebinds the grid. It uses the same
        /// error text as its count step.
        /// </summary>
        private void ReadSubClases2PaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        _cuentasubclase2 = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasClase2Sub>>();

                        this.GrdMgr.SetSource(typeof(CrmCuentasClase2Sub), _cuentasubclase2);
                        this.GrdMgr.AvoidEditingKeys = true;
                        this.GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar Clasificación 2.1");
                }

            });
        }



    }
}
