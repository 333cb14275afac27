/*
 * Backs a search grid that lists one of eight CRM classification kinds, chosen by the Entidad
 * string, filtered by the text in Filtro and by an active or inactive state picked in a two-item
 * combo. initGrid sets up the grid columns and binds the local container for that kind.
 * loadDatosGrid then starts a chain of two asynchronous service calls: a count call, whose
 * callback stores the total and requests one page of rows, and a read callback that replaces the
 * container and rebinds the grid. setSelectedObject and initClases give a new row the next free
 * key. aceptar wraps the selected row into a CodeDescription for the caller. GrdMgr must be
 * assigned, and Entidad set, before any of these methods is used, because every one of them reads
 * both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.WCFClientCommons;
using Translator = Utility.Translator;
using InformMessageType = Zalvovex.BrickControl.Util.Constantes.InformMessageType;
using InformMessageButton = Zalvovex.BrickControl.Util.Constantes.InformMessageButton;

namespace SolnoRen.CustomControls.Busquedas.CRM
{
    /// <summary>
    /// One view model serves all eight kinds, and Entidad is the switch key in initGrid,
    /// loadDatosGrid, aceptar and the opportunity callbacks. An Entidad outside the eight literal
    /// cases matches no branch. initGrid still builds the columns but binds no source,
    /// loadDatosGrid sets IsBusy and starts no call, and aceptar does nothing.
    /// </summary>
    public class SearchClaseViewModel : ViewModelBase
    {
        #region Columns
        /// <summary>
        /// Each value is used twice: as the grid column key and, passed through Translator, as the
        /// header text of that column.
        /// </summary>
        private const string COL_DESCRIPCION = "Nombre";
        private const string COL_TIPO_FIJO = "Activo";
        #endregion Columns

        #region Estados

        /// <summary>
        /// Keys of the state combo items. The state tests compare the selected key with the literal
        /// "A", which equals ESTADO_ACTIVO, so any other key, "I" included, sends false to the
        /// service.
        /// </summary>
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";

        #endregion Estados

        #region Public fields

        /// <summary>
        /// One container per kind. initGrid binds the one that matches Entidad, and initClases
        /// scans it for the highest key. Each read callback replaces its field with a new container
        /// loaded from the service, so a reference taken earlier still points at the old container
        /// after a load.
        /// </summary>
        public BusinessContainer<CrmContactosClase1> _contactosclase1 = new BusinessContainer<CrmContactosClase1>();
        public BusinessContainer<CrmCuentasClase1> _cuentasclase1 = new BusinessContainer<CrmCuentasClase1>();
        public BusinessContainer<CrmCuentasClase2> _cuentasclase2 = new BusinessContainer<CrmCuentasClase2>();
        public BusinessContainer<CrmOportunidadesClase1> _oportunidadesClase1 = new BusinessContainer<CrmOportunidadesClase1>();
        public BusinessContainer<CrmOportunidadesClase2> _oportunidadesClase2 = new BusinessContainer<CrmOportunidadesClase2>();
        public BusinessContainer<CrmOportunidadesClase3> _oportunidadesClase3 = new BusinessContainer<CrmOportunidadesClase3>();
        public BusinessContainer<CrmOportunidadesClase4> _oportunidadesClase4 = new BusinessContainer<CrmOportunidadesClase4>();
        public BusinessContainer<CrmOportunidadesClase5> _oportunidadesClase5 = new BusinessContainer<CrmOportunidadesClase5>();

       #endregion Public fields

        #region Private fields

        /// <summary>
        /// Only read and written through Id. Nothing else in this class uses it.
        /// </summary>
        private string _id = string.Empty;
        /// <summary>
        /// Never created in this class; it must be assigned through GrdMgr first, otherwise every
        /// method that touches the grid throws NullReferenceException.
        /// </summary>
        private GridManager gridManager;
        private String _filtro;
        private String _entidad;
        /// <summary>
        /// Filled once in the constructor and exposed read-only through ItemsCombo. The collection
        /// object itself never changes.
        /// </summary>
        private ObservableCollection<KeyValuePair<String, String>> _itemsCombo;
        /// <summary>
        /// A default KeyValuePair has a null Key, and the state tests call Key.Equals, which throws
        /// on null. The constructor therefore selects the first item, and any later assignment must
        /// also carry a non-null key.
        /// </summary>
        private KeyValuePair<String, String> _sel;
        #endregion Private fields

        #region Events

        /// <summary>
        /// Signature of OnMessageError. procesarMensaje raises the event with these four values
        /// unchanged.
        /// </summary>
        public delegate void OnMessageErrorHandler(String titulo, String mensaje, InformMessageType ventana, InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;

        #endregion Events 

        #region PublicProperties

        /// <summary>
        /// Unlike Filtro and Entidad, setting this raises no property change, so bindings are not
        /// told when the grid manager is swapped.
        /// </summary>
        public GridManager GrdMgr
        {
            get
            {
                return gridManager;
            }
            set
            {
                gridManager = value;
            }
        }

        /// <summary>
        /// Plain storage with no change notification.
        /// </summary>
        public String Id
        {
            get { return _id; }
            set { this._id = value; }
        }
        /// <summary>
        /// Sent as the first argument of every count and read service call. The constructor sets it
        /// to an empty string, so a search with no text sends "" rather than null.
        /// </summary>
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
        /// Setting this only notifies bindings and reloads nothing. Call initGrid and loadDatosGrid
        /// afterwards so the grid binds and fetches the new kind.
        /// </summary>
        public string Entidad
        {
            get { return _entidad; }
            set
            {
                _entidad = value;
                OnPropertyChanged("Entidad");
            }
        }

        /// <summary>
        /// Getter only: bindings can change the items inside the collection but cannot replace it.
        /// </summary>
        public ObservableCollection<KeyValuePair<String, String>> ItemsCombo
        {
            get
            {
                return _itemsCombo;
            }
        }

        /// <summary>
        /// A new selection only notifies bindings. It affects results on the next loadDatosGrid
        /// call, or when a count callback reads it again.
        /// </summary>
        public KeyValuePair<String, String> SelectionCombo
        {
            get
            {
                return _sel;
            }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        
        #endregion PublicProperties

        #region Constructor
        /// <summary>
        /// Starts idle with an empty filter and the active state selected. Assigning through
        /// SelectionCombo, not _sel, also raises the change notification for the combo.
        /// </summary>
        public SearchClaseViewModel()
        {
            IsBusy = false;
            _filtro = String.Empty;

            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();

            // Item order matters: index 0 is the active entry, and that is the one the constructor
            // selects by default.
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Translator.Translate("Inactivos")));

            SelectionCombo = _itemsCombo[0];         

        }  

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// Sets up the grid for the current Entidad. Existing columns are cleared first, so calling
        /// this again for another kind rebuilds the two columns instead of adding more. The source
        /// bound here is whatever the local container holds (empty at first, or the last loaded
        /// page), so rows from the service only appear after loadDatosGrid. The pager passed in
        /// becomes the grid's pager, and the page size comes from UserData.RegistrosGrid.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            // Clearing columns comes before the feature flags and column definitions that follow.
            GrdMgr.ClearColumns();

            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.AllowDelete = true;

            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // Page size per user. The read calls later send GrdMgr.BeginCount and GrdMgr.EndCount
            // as the page bounds.
            GrdMgr.PageSize = UserData.RegistrosGrid;

            // The name column is a normal column, and the active flag below is a check column.
            // Both headers are the translated keys.
            GrdMgr.addColumn(COL_DESCRIPCION, "","", Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
            GrdMgr.addCheckColumn(COL_TIPO_FIJO, "", "", Translator.Translate(COL_TIPO_FIJO), false, 50);
            // BeginPagination and Start run before SetSource, in the order written here.
            GrdMgr.BeginPagination();
            GrdMgr.Start();

            
            // Picks the container and element type that match Entidad. There is no default branch,
            // so an unknown value leaves the grid with no source set here.
            switch (Entidad)
                {
                    case "CRMCONTACTO":
                    GrdMgr.SetSource(typeof(CrmContactosClase1), _contactosclase1);
                    break;
                    case "CRMCUENTA1":
                    GrdMgr.SetSource(typeof(CrmCuentasClase1), _cuentasclase1);
                    break;
                    case "CRMCUENTA2":
                    GrdMgr.SetSource(typeof(CrmCuentasClase2), _cuentasclase2);
                    break;
                    case "CRMOPORTUNIDADCLASE1":
                    GrdMgr.SetSource(typeof(CrmOportunidadesClase1), _oportunidadesClase1);
                    break;
                    case "CRMOPORTUNIDADCLASE2":
                    GrdMgr.SetSource(typeof(CrmOportunidadesClase2), _oportunidadesClase2);
                    break;
                    case "CRMOPORTUNIDADCLASE3":
                    GrdMgr.SetSource(typeof(CrmOportunidadesClase3), _oportunidadesClase3);
                    break;
                    case "CRMOPORTUNIDADCLASE4":
                    GrdMgr.SetSource(typeof(CrmOportunidadesClase4), _oportunidadesClase4);
                    break;
                    case "CRMOPORTUNIDADCLASE5":
                    GrdMgr.SetSource(typeof(CrmOportunidadesClase5), _oportunidadesClase5);
                    break;
                }


            // Set after the source is bound, the same way each read callback sets it after
            // rebinding.
            GrdMgr.AvoidEditingKeys = true;

            // Refresh runs last, once the columns, pager, source and flags are all in place.
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Restarts pagination on the grid without fetching data; call loadDatosGrid afterwards to
        /// load the matching page. Any exception from BeginPagination is caught: IsBusy is cleared
        /// and a translated message goes to MsgException, so the error never reaches the caller.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception) 
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al refrescar paginacion");
            }

         }

        /// <summary>
        /// First step of a two-call load. It marks the view busy, then sends the count call for the
        /// current Entidad with Filtro and the state flag. The count callback stores
        /// GrdMgr.TotalCount and sends a read call for the current page. The read callback replaces
        /// the container, rebinds the grid and clears IsBusy. Example: Entidad "CRMCUENTA2", Filtro
        /// "abc" and the "Inactivos" item give CountCuentasClase2ByFiltroAndEstado("abc", false),
        /// then ReadCrmCuentasClase2Pagination("abc", false, BeginCount, EndCount).
        /// </summary>
        public void loadDatosGrid()
        {
            IsBusy = true;
            // True only when the selected key is "A", the ESTADO_ACTIVO item, and false for every
            // other key.
            Boolean Activo = (SelectionCombo.Key.Equals("A")) ? true : false;

                switch (Entidad)
                {
                    // Contacts and the two account kinds each have their own count callback, and
                    // each of those sends a fixed read call.
                    case "CRMCONTACTO":
                        BrickControlService.Begin("CountContactosClase1ByFiltroAndEstado",
                                         new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                         CountClasesCallback), null,
                                         Filtro, Activo);
                        break;
                    case "CRMCUENTA1":
                        BrickControlService.Begin("CountCuentasClase1ByFiltroAndEstado",
                                         new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                         CountCuentasClases1Callback), null,
                                         Filtro, Activo);
                        break;
                    case "CRMCUENTA2":
                        BrickControlService.Begin("CountCuentasClase2ByFiltroAndEstado",
                                         new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                         CountCuentasClases2Callback), null,
                                         Filtro, Activo);
                        break;
                    // All five opportunity kinds share CountOportunidadesClaseCallback. That
                    // callback reads Entidad again to choose the read call, and the read callback
                    // reads it once more to choose the container. Entidad must therefore keep its
                    // value until the load chain finishes, or the result ends up in another kind's
                    // branch.
                    case "CRMOPORTUNIDADCLASE1":
                        BrickControlService.Begin("CountOportunidadesClase1ByFiltroAndEstado",
                                         new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                         CountOportunidadesClaseCallback), null,
                                         Filtro, Activo);
                        break;
                    case "CRMOPORTUNIDADCLASE2":
                        BrickControlService.Begin("CountOportunidadesClase2ByFiltroAndEstado",
                                         new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                         CountOportunidadesClaseCallback), null,
                                         Filtro, Activo);
                        break;
                    case "CRMOPORTUNIDADCLASE3":
                        BrickControlService.Begin("CountOportunidadesClase3ByFiltroAndEstado",
                                         new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                         CountOportunidadesClaseCallback), null,
                                         Filtro, Activo);
                        break;
                    case "CRMOPORTUNIDADCLASE4":
                        BrickControlService.Begin("CountOportunidadesClase4ByFiltroAndEstado",
                                         new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                         CountOportunidadesClaseCallback), null,
                                         Filtro, Activo);
                        break;
                    case "CRMOPORTUNIDADCLASE5":
                        BrickControlService.Begin("CountOportunidadesClase5ByFiltroAndEstado",
                                         new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                         CountOportunidadesClaseCallback), null,
                                         Filtro, Activo);
                        break;
            }
        }

        /// <summary>
        /// Calls Confirm and then Refresh on the grid. If either throws, IsBusy is cleared and a
        /// translated message is set instead of passing the exception on.
        /// </summary>
        public void confirmar()
        {
            try
            {
                    GrdMgr.Confirm();
                    GrdMgr.Refresh();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al confirmar");
            }

        }

        /// <summary>
        /// Prepares a new grid row: it gives the row the next key and marks it New. The key is the
        /// larger of GrdMgr.TotalCount and the highest key among rows of the same type in
        /// GrdMgr.DataSource, plus one. Example: TotalCount 12 and page keys 3, 7 and 15 give
        /// max(12, 15) + 1 = 16. An empty DataSource gives 1. The checks are separate ifs, not
        /// else-ifs, but an object matches only the block for its own type, so at most one block
        /// runs. Any other object is left untouched.
        /// </summary>
        public void setSelectedObject(Object cellData)
          {
                
                    // Contact rows and both account kinds use Codigo as the key; the opportunity
                    // kinds use IdOportunidadClaseN.
                    if (cellData is CrmContactosClase1)
                    {
                            CrmContactosClase1 clase = cellData as CrmContactosClase1;
                            if (clase != null)
                            {                                
                                // DataSource is read as a non-generic IList, so OfType keeps only
                                // rows of the expected type. If none match while the list is not
                                // empty, DefaultIfEmpty supplies the key type's default, and the
                                // maximum then falls back to TotalCount.
                                IList enu = GrdMgr.DataSource;
					            if (enu.Count > 0 )
						          {
							       // Example: TotalCount 0 with matching keys 1 and 2 gives max(0,
							       // 2) + 1 = 3.
							       clase.Codigo = Math.Max(GrdMgr.TotalCount, enu.OfType<CrmContactosClase1>().Select(c => c.Codigo).DefaultIfEmpty().Max()) + 1;
						            }
						        else
						            {
						            // An empty list gives 1 whatever TotalCount holds.
						            clase.Codigo = 1;
						            }   
                                                             
                                // Marks the row New so later grid processing can tell it apart
                                // from loaded rows.
                                clase.PersistenceState = PersistenceStateEnum.New;
                            }
                    }  

                    if (cellData is CrmCuentasClase1)
                    {
                        CrmCuentasClase1 clase = cellData as CrmCuentasClase1;
                            if (clase != null)
                            {                                
                                IList enu = GrdMgr.DataSource;
					            if (enu.Count > 0 )
						          {
							       clase.Codigo = Math.Max(GrdMgr.TotalCount, enu.OfType<CrmCuentasClase1>().Select(c => c.Codigo).DefaultIfEmpty().Max()) + 1;
						            }
						        else
						            {
						            clase.Codigo = 1;
						            }   
                                                             
                                clase.PersistenceState = PersistenceStateEnum.New;
                            }
                    }
                      if (cellData is CrmCuentasClase2)
                    {
                        CrmCuentasClase2 clase = cellData as CrmCuentasClase2;
                            if (clase != null)
                            {                                
                                IList enu = GrdMgr.DataSource;
					            if (enu.Count > 0 )
						          {
							       clase.Codigo = Math.Max(GrdMgr.TotalCount, enu.OfType<CrmCuentasClase2>().Select(c => c.Codigo).DefaultIfEmpty().Max()) + 1;
						            }
						        else
						            {
						            clase.Codigo = 1;
						            }   
                                                             
                                clase.PersistenceState = PersistenceStateEnum.New;
                            }
                    }

                       // Same numbering rule as the blocks above, applied to IdOportunidadClase1
                       // instead of Codigo.
                       if (cellData is CrmOportunidadesClase1)
                    {
                            CrmOportunidadesClase1 clase = cellData as CrmOportunidadesClase1;
                            if (clase != null)
                            {                                
                                IList enu = GrdMgr.DataSource;
					            if (enu.Count > 0 )
						          {
							       clase.IdOportunidadClase1 = Math.Max(GrdMgr.TotalCount, enu.OfType<CrmOportunidadesClase1>().Select(c => c.IdOportunidadClase1).DefaultIfEmpty().Max()) + 1;
						            }
						        else
						            {
						            clase.IdOportunidadClase1 = 1;
						            }   
                                                             
                                clase.PersistenceState = PersistenceStateEnum.New;
                            }
                    }  

                        if (cellData is CrmOportunidadesClase2)
                    {
                            CrmOportunidadesClase2 clase = cellData as CrmOportunidadesClase2;
                            if (clase != null)
                            {                                
                                IList enu = GrdMgr.DataSource;
					            if (enu.Count > 0 )
						          {
							       clase.IdOportunidadClase2 = Math.Max(GrdMgr.TotalCount, enu.OfType<CrmOportunidadesClase2>().Select(c => c.IdOportunidadClase2).DefaultIfEmpty().Max()) + 1;
						            }
						        else
						            {
						            clase.IdOportunidadClase2 = 1;
						            }   
                                                             
                                clase.PersistenceState = PersistenceStateEnum.New;
                            }
                    }  

                        if (cellData is CrmOportunidadesClase3)
                    {
                            CrmOportunidadesClase3 clase = cellData as CrmOportunidadesClase3;
                            if (clase != null)
                            {                                
                                IList enu = GrdMgr.DataSource;
					            if (enu.Count > 0 )
						          {
							       clase.IdOportunidadClase3 = Math.Max(GrdMgr.TotalCount, enu.OfType<CrmOportunidadesClase3>().Select(c => c.IdOportunidadClase3).DefaultIfEmpty().Max()) + 1;
						            }
						        else
						            {
						            clase.IdOportunidadClase3 = 1;
						            }   
                                                             
                                clase.PersistenceState = PersistenceStateEnum.New;
                            }
                    }

                        if (cellData is CrmOportunidadesClase4)
                    {
                            CrmOportunidadesClase4 clase = cellData as CrmOportunidadesClase4;
                            if (clase != null)
                            {                                
                                IList enu = GrdMgr.DataSource;
					            if (enu.Count > 0 )
						          {
							       clase.IdOportunidadClase4 = Math.Max(GrdMgr.TotalCount, enu.OfType<CrmOportunidadesClase4>().Select(c => c.IdOportunidadClase4).DefaultIfEmpty().Max()) + 1;
						            }
						        else
						            {
						            clase.IdOportunidadClase4 = 1;
						            }   
                                                             
                                clase.PersistenceState = PersistenceStateEnum.New;
                            }
                    }  

                        if (cellData is CrmOportunidadesClase5)
                    {
                            CrmOportunidadesClase5 clase = cellData as CrmOportunidadesClase5;
                            if (clase != null)
                            {                                
                                IList enu = GrdMgr.DataSource;
					            if (enu.Count > 0 )
						          {
							       clase.IdOportunidadClase5 = Math.Max(GrdMgr.TotalCount, enu.OfType<CrmOportunidadesClase5>().Select(c => c.IdOportunidadClase5).DefaultIfEmpty().Max()) + 1;
						            }
						        else
						            {
						            clase.IdOportunidadClase5 = 1;
						            }   
                                                             
                                clase.PersistenceState = PersistenceStateEnum.New;
                            }
                    }

          }

          /// <summary>
          /// Another numbering rule for a new row. lastVal starts at GrdMgr.TotalCount, rises to
          /// the highest key found in the local container for that kind (not in the grid's
          /// DataSource), and the row gets that value plus one. Example: TotalCount 5 and container
          /// keys 2 and 9 give 10. An empty container gives TotalCount + 1 rather than 1. This
          /// method leaves PersistenceState unchanged, so setting that is up to the caller.
          /// </summary>
          public void initClases(Object cellData)
          {

              // Shared by every block below and changed by the scan, so the start value is
              // TotalCount only for the block that actually runs.
              long lastVal = GrdMgr.TotalCount; 
                if (cellData is CrmContactosClase1)
                {
                    CrmContactosClase1 clase = cellData as CrmContactosClase1;
                    IEnumerable<CrmContactosClase1> enu = _contactosclase1.AsEnumerable();
                    foreach (CrmContactosClase1 bal in enu)
                    {
                        lastVal = bal.Codigo > lastVal ? bal.Codigo : lastVal;
                    }
				   // Pre-increment assigns max + 1 and also leaves lastVal holding that value.
				   clase.Codigo = ++lastVal; 
                }

                if (cellData is CrmCuentasClase1)
                {
                    CrmCuentasClase1 clase = cellData as CrmCuentasClase1;
                    IEnumerable<CrmCuentasClase1> enu = _cuentasclase1.AsEnumerable();
                    foreach (CrmCuentasClase1 bal in enu)
                    {
                        lastVal = bal.Codigo > lastVal ? bal.Codigo : lastVal;
                    }
				   clase.Codigo = ++lastVal;
                }
                if (cellData is CrmCuentasClase2)
                {
                    CrmCuentasClase2 clase = cellData as CrmCuentasClase2;
                    IEnumerable<CrmCuentasClase2> enu = _cuentasclase2.AsEnumerable();
                    foreach (CrmCuentasClase2 bal in enu)
                    {
                        lastVal = bal.Codigo > lastVal ? bal.Codigo : lastVal;
                    }
				   clase.Codigo = ++lastVal;
                
                }
                if (cellData is CrmOportunidadesClase1)
                {
                    CrmOportunidadesClase1 clase = cellData as CrmOportunidadesClase1;
                    IEnumerable<CrmOportunidadesClase1> enu = _oportunidadesClase1.AsEnumerable();
                    foreach (CrmOportunidadesClase1 bal in enu)
                    {
                        // Each key is converted to long through its string form before the
                        // comparison, so the running maximum stays a long whatever the key's
                        // declared type.
                        lastVal = long.Parse(bal.IdOportunidadClase1.ToString()) > lastVal ? long.Parse(bal.IdOportunidadClase1.ToString()) : lastVal;
                    }
				   // The new key is the highest value found plus one, exactly as for the Codigo
				   // kinds above.
				   clase.IdOportunidadClase1 = ++lastVal;
                }

                if (cellData is CrmOportunidadesClase2)
                {
                    CrmOportunidadesClase2 clase = cellData as CrmOportunidadesClase2;
                    IEnumerable<CrmOportunidadesClase2> enu = _oportunidadesClase2.AsEnumerable();
                    foreach (CrmOportunidadesClase2 bal in enu)
                    {
                        lastVal = long.Parse(bal.IdOportunidadClase2.ToString()) > lastVal ? long.Parse(bal.IdOportunidadClase2.ToString()) : lastVal;
                    }
				   clase.IdOportunidadClase2 = ++lastVal;
                }

                if (cellData is CrmOportunidadesClase3)
                {
                    CrmOportunidadesClase3 clase = cellData as CrmOportunidadesClase3;
                    IEnumerable<CrmOportunidadesClase3> enu = _oportunidadesClase3.AsEnumerable();
                    foreach (CrmOportunidadesClase3 bal in enu)
                    {
                        lastVal = long.Parse(bal.IdOportunidadClase3.ToString()) > lastVal ? long.Parse(bal.IdOportunidadClase3.ToString()) : lastVal;
                    }
				   clase.IdOportunidadClase3 = ++lastVal;
                }

                if (cellData is CrmOportunidadesClase4)
                {
                    CrmOportunidadesClase4 clase = cellData as CrmOportunidadesClase4;
                    IEnumerable<CrmOportunidadesClase4> enu = _oportunidadesClase4.AsEnumerable();
                    foreach (CrmOportunidadesClase4 bal in enu)
                    {
                        lastVal = long.Parse(bal.IdOportunidadClase4.ToString()) > lastVal ? long.Parse(bal.IdOportunidadClase4.ToString()) : lastVal;
                    }
				   clase.IdOportunidadClase4 = ++lastVal;
                }

                if (cellData is CrmOportunidadesClase5)
                {
                    CrmOportunidadesClase5 clase = cellData as CrmOportunidadesClase5;
                    IEnumerable<CrmOportunidadesClase5> enu = _oportunidadesClase5.AsEnumerable();
                    foreach (CrmOportunidadesClase5 bal in enu)
                    {
                        lastVal = long.Parse(bal.IdOportunidadClase5.ToString()) > lastVal ? long.Parse(bal.IdOportunidadClase5.ToString()) : lastVal;
                    }
				   clase.IdOportunidadClase5 = ++lastVal;
                }
          }  

         /// <summary>
         /// Passes the four values to every OnMessageError subscriber. With no subscriber, the
         /// message is dropped without error.
         /// </summary>
         public void procesarMensaje(String titulo, String mensaje, InformMessageType ventana, InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

         /// <summary>
         /// Hands the selected row back to the caller. For the current Entidad it casts
         /// GrdMgr.GetSelectedObject() to the matching type, builds a CodeDescription whose Code is
         /// the key as text, whose Description is Nombre and whose SelectedObject is the row, and
         /// calls ConfirmDone with that object as sender. Nothing happens when no row is selected
         /// or ConfirmDone is null.
         /// </summary>
         public void aceptar(EventHandler ConfirmDone)
        {                
                    
                    switch (Entidad)
                    {
                        case "CRMCONTACTO":
                            // A direct cast: a null selection passes through and is caught by the
                            // check below, but a selected object of another type throws
                            // InvalidCastException.
                            CrmContactosClase1 cc = (CrmContactosClase1)GrdMgr.GetSelectedObject();
                            if ((cc != null) && (ConfirmDone != null))
                            {
                                var entity = 
                                    new CodeDescription() 
                                    {
                                    Code = cc.Codigo.ToString(),
                                    Description = cc.Nombre, 
                                    SelectedObject = cc
                                    };
                                // The result travels as the sender argument with empty EventArgs,
                                // so handlers must read it from the sender.
                                ConfirmDone(entity, new System.EventArgs());
                            }
                        break;
                    case "CRMCUENTA1":
                            CrmCuentasClase1 cuenta1 = (CrmCuentasClase1)GrdMgr.GetSelectedObject();
                            if ((cuenta1 != null) && (ConfirmDone != null))
                            {
                                var entity = 
                                    new CodeDescription() 
                                    {
                                    Code = cuenta1.Codigo.ToString(),
                                    Description = cuenta1.Nombre, 
                                    SelectedObject = cuenta1
                                    };
                                ConfirmDone(entity, new System.EventArgs());
                            }
                        break;
                    case "CRMCUENTA2":
                                    CrmCuentasClase2 cuenta = (CrmCuentasClase2)GrdMgr.GetSelectedObject();
                                    if ((cuenta != null) && (ConfirmDone != null))
                                    {
                                        var entity = 
                                            new CodeDescription() 
                                            {
                                            Code = cuenta.Codigo.ToString(),
                                            Description = cuenta.Nombre, 
                                            SelectedObject = cuenta
                                            };
                                        ConfirmDone(entity, new System.EventArgs());
                                    }
                        break;
                        case "CRMOPORTUNIDADCLASE1":
                                    // The opportunity kinds put IdOportunidadClaseN into Code,
                                    // where contacts and accounts use Codigo.
                                    CrmOportunidadesClase1 oportunidadesClase1 = (CrmOportunidadesClase1)GrdMgr.GetSelectedObject();
                                    if ((oportunidadesClase1 != null) && (ConfirmDone != null))
                                    {
                                        var entity = 
                                            new CodeDescription() 
                                            {
                                            Code = oportunidadesClase1.IdOportunidadClase1.ToString(),
                                            Description = oportunidadesClase1.Nombre, 
                                            SelectedObject = oportunidadesClase1
                                            };
                                        ConfirmDone(entity, new System.EventArgs());
                                    }
                        break;
                        case "CRMOPORTUNIDADCLASE2":
                                    CrmOportunidadesClase2 oportunidadesClase2 = (CrmOportunidadesClase2)GrdMgr.GetSelectedObject();
                                    if ((oportunidadesClase2 != null) && (ConfirmDone != null))
                                    {
                                        var entity = 
                                            new CodeDescription() 
                                            {
                                            Code = oportunidadesClase2.IdOportunidadClase2.ToString(),
                                            Description = oportunidadesClase2.Nombre, 
                                            SelectedObject = oportunidadesClase2
                                            };
                                        ConfirmDone(entity, new System.EventArgs());
                                    }
                        break;
                        case "CRMOPORTUNIDADCLASE3":
                                    CrmOportunidadesClase3 oportunidadesClase3 = (CrmOportunidadesClase3)GrdMgr.GetSelectedObject();
                                    if ((oportunidadesClase3 != null) && (ConfirmDone != null))
                                    {
                                        var entity = 
                                            new CodeDescription() 
                                            {
                                            Code = oportunidadesClase3.IdOportunidadClase3.ToString(),
                                            Description = oportunidadesClase3.Nombre, 
                                            SelectedObject = oportunidadesClase3
                                            };
                                        ConfirmDone(entity, new System.EventArgs());
                                    }
                        break;
                        case "CRMOPORTUNIDADCLASE4":
                                    CrmOportunidadesClase4 oportunidadesClase4 = (CrmOportunidadesClase4)GrdMgr.GetSelectedObject();
                                    if ((oportunidadesClase4 != null) && (ConfirmDone != null))
                                    {
                                        var entity = 
                                            new CodeDescription() 
                                            {
                                            Code = oportunidadesClase4.IdOportunidadClase4.ToString(),
                                            Description = oportunidadesClase4.Nombre, 
                                            SelectedObject = oportunidadesClase4
                                            };
                                        ConfirmDone(entity, new System.EventArgs());
                                    }
                        break;
                        case "CRMOPORTUNIDADCLASE5":
                                    CrmOportunidadesClase5 oportunidadesClase5 = (CrmOportunidadesClase5)GrdMgr.GetSelectedObject();
                                    if ((oportunidadesClase5 != null) && (ConfirmDone != null))
                                    {
                                        var entity = 
                                            new CodeDescription() 
                                            {
                                            Code = oportunidadesClase5.IdOportunidadClase5.ToString(),
                                            Description = oportunidadesClase5.Nombre, 
                                            SelectedObject = oportunidadesClase5
                                            };
                                        ConfirmDone(entity, new System.EventArgs());
                                    }
                        break;
                    }
        }
        #endregion Public methods
        #region Private methods

         /// <summary>
         /// Count result for contacts. The work is passed to UiThread.BeginInvoke because it
         /// updates the grid and bound properties. A non-exception result is cast to int and stored
         /// as GrdMgr.TotalCount, and then the page read starts with the bounds GrdMgr currently
         /// holds.
         /// </summary>
         private void CountClasesCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
         {
             UiThread.BeginInvoke(() =>
                 {
                     try
                     {
                         // The service reports failure by putting an Exception into ReturnValue,
                         // so that case is rethrown into the catch below instead of being cast to
                         // a count.
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                             // The state is read again here, so a combo change made after
                             // loadDatosGrid started makes the row read use a different flag than
                             // the count used.
                             Boolean Activo = (SelectionCombo.Key.Equals("A")) ? true : false;
                             BrickControlService.Begin("ReadContactosClase1Pagination",
                                              new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                              ReadClasesPaginationCallback), null, 
                                              Filtro, Activo, GrdMgr.BeginCount, GrdMgr.EndCount);
                         }
                         else
                         {
                             // An exception that is not a FaultException makes this cast throw
                             // InvalidCastException, which the bare catch handles in the same way.
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch 
                     {
                         // Every failure in this lambda ends here: the busy flag is cleared and a
                         // translated message is set. The return only leaves the lambda.
                         IsBusy = false;
                         MsgException = Translator.Translate("Error al cargar Clasificación");
                         return;
                     }
                 });
         }

        
         /// <summary>
         /// Count result shared by the five opportunity kinds. After storing TotalCount it switches
         /// on Entidad to choose which opportunity read call to send. Every read call goes to the
         /// same read callback, and that callback switches on Entidad again.
         /// </summary>
         private void CountOportunidadesClaseCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
         {
             UiThread.BeginInvoke(() =>
                 {
                     try
                     {
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             // Every Count callback in this class stores this total, and
                             // setSelectedObject and initClases later read it as the lower bound
                             // for new keys.
                             GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                             Boolean Activo = (SelectionCombo.Key.Equals("A")) ? true : false;

                             switch (Entidad)
                             {
                                 case "CRMOPORTUNIDADCLASE1":
                                     BrickControlService.Begin("ReadCrmOportunidadesClase1Pagination",
                                                      new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                                      ReadOportunidadClasesPaginationCallback), null,
                                                      Filtro, Activo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                 break;
                                 case "CRMOPORTUNIDADCLASE2":
                                     BrickControlService.Begin("ReadCrmOportunidadesClase2Pagination",
                                                      new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                                      ReadOportunidadClasesPaginationCallback), null,
                                                      Filtro, Activo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                 break;
                                 case "CRMOPORTUNIDADCLASE3":
                                     BrickControlService.Begin("ReadCrmOportunidadesClase3Pagination",
                                                      new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                                      ReadOportunidadClasesPaginationCallback), null,
                                                      Filtro, Activo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                 break;
                                 case "CRMOPORTUNIDADCLASE4":
                                     BrickControlService.Begin("ReadCrmOportunidadesClase4Pagination",
                                                      new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                                      ReadOportunidadClasesPaginationCallback), null,
                                                      Filtro, Activo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                 break;
                                 case "CRMOPORTUNIDADCLASE5":
                                     BrickControlService.Begin("ReadCrmOportunidadesClase5Pagination",
                                                      new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                                      ReadOportunidadClasesPaginationCallback), null,
                                                      Filtro, Activo, GrdMgr.BeginCount, GrdMgr.EndCount);
                                 break;
                             }
                         }
                         else
                         {
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch
                     {
                         IsBusy = false;
                         MsgException = Translator.Translate("Error al cargar Clasificación");
                         return;
                     }
                 });
         }
         /// <summary>
         /// Page result for the opportunity kinds. IsBusy is cleared before loading, and if
         /// LoadResult or binding throws, the catch clears it again and sets the message. The
         /// matching field is replaced by the loaded container, so later initClases scans see only
         /// this page.
         /// </summary>
         private void ReadOportunidadClasesPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
         {
             UiThread.BeginInvoke(() =>
                 {
                     try
                     {
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             // Cleared before the data is loaded, so the busy state ends even if a
                             // later step throws.
                             IsBusy = false;

                             switch (Entidad)
                             {
                                 case "CRMOPORTUNIDADCLASE1":
                                        _oportunidadesClase1 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase1>>();
                                        GrdMgr.SetSource(typeof(CrmOportunidadesClase1), _oportunidadesClase1);                    
                                 break;
                                 case "CRMOPORTUNIDADCLASE2":
                                        _oportunidadesClase2 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase2>>();
                                        GrdMgr.SetSource(typeof(CrmOportunidadesClase2), _oportunidadesClase2);                    
                                 break;
                                  case "CRMOPORTUNIDADCLASE3":
                                        _oportunidadesClase3 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase3>>();
                                        GrdMgr.SetSource(typeof(CrmOportunidadesClase3), _oportunidadesClase3);                    
                                 break;
                                  case "CRMOPORTUNIDADCLASE4":
                                        _oportunidadesClase4 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase4>>();
                                        GrdMgr.SetSource(typeof(CrmOportunidadesClase4), _oportunidadesClase4);                    
                                 break;
                                  case "CRMOPORTUNIDADCLASE5":
                                        _oportunidadesClase5 = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesClase5>>();
                                        GrdMgr.SetSource(typeof(CrmOportunidadesClase5), _oportunidadesClase5);                    
                                 break;
                             }

                                    // The flag is reapplied after each SetSource, as initGrid
                                    // does, and the refresh then shows the new page.
                                    GrdMgr.AvoidEditingKeys = true;                        
                                         
                                    GrdMgr.Refresh();
                           
                         }
                         else
                         {
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch 
                     {
                         IsBusy = false;
                         MsgException = Translator.Translate("Error al cargar Clasificación");
                         return;
                     }
                 });
         }

         /// <summary>
         /// Page result for contacts: it replaces _contactosclase1 with the loaded container,
         /// rebinds the grid to it, reapplies AvoidEditingKeys and refreshes.
         /// </summary>
         private void ReadClasesPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
         {
             UiThread.BeginInvoke(() =>
                 {
                     try
                     {
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             IsBusy = false;
                               // The service result replaces the field object itself, so the
                               // container bound by initGrid is no longer the one in use.
                               _contactosclase1 = clientEventArgs.LoadResult<BusinessContainer<CrmContactosClase1>>();
                                    GrdMgr.SetSource(typeof(CrmContactosClase1), _contactosclase1);                    
                                    GrdMgr.AvoidEditingKeys = true;                        
                                 
                                    GrdMgr.Refresh();
                           
                         }
                         else
                         {
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch 
                     {
                         IsBusy = false;
                         MsgException = Translator.Translate("Error al cargar Clasificación");
                         return;
                     }
                 });
         }

         
         /// <summary>
         /// Count result for the first account kind. It stores TotalCount and sends
         /// ReadCrmCuentasClase1Pagination with the current filter, state flag and page bounds.
         /// </summary>
         private void CountCuentasClases1Callback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
         {
             UiThread.BeginInvoke(() =>
                 {
                     try
                     {
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                             // The state flag is read again from the current combo selection.
                             Boolean Activo = (SelectionCombo.Key.Equals("A")) ? true : false;
                             BrickControlService.Begin("ReadCrmCuentasClase1Pagination",
                                              new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                              ReadCuentasClases1PaginationCallback), null,
                                              Filtro, Activo, GrdMgr.BeginCount, GrdMgr.EndCount);
                         }
                         else
                         {
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch 
                     {
                         IsBusy = false;
                         MsgException = Translator.Translate("Error al cargar Clasificación");
                         return;
                     }
                 });
         }

         /// <summary>
         /// Page result for the first account kind. It replaces _cuentasclase1 and rebinds and
         /// refreshes the grid; any failure clears IsBusy and sets the translated message.
         /// </summary>
         private void ReadCuentasClases1PaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
         {
             UiThread.BeginInvoke(() =>
                 {
                     try
                     {
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             IsBusy = false;
                               _cuentasclase1 = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasClase1>>();
                                    GrdMgr.SetSource(typeof(CrmCuentasClase1), _cuentasclase1);                    
                                    GrdMgr.AvoidEditingKeys = true;                        
                                 
                                    GrdMgr.Refresh();
                           
                         }
                         else
                         {
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch   
                     {
                         IsBusy = false;
                         MsgException = Translator.Translate("Error al cargar Clasificación");
                         return;
                     }
                 });
         }


         /// <summary>
         /// Count result for the second account kind. It follows the same steps as the first
         /// account kind, with ReadCrmCuentasClase2Pagination as the read call.
         /// </summary>
         private void CountCuentasClases2Callback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
         {
             UiThread.BeginInvoke(() =>
                 {
                     try
                     {
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                             Boolean Activo = (SelectionCombo.Key.Equals("A")) ? true : false;
                             BrickControlService.Begin("ReadCrmCuentasClase2Pagination",
                                              new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                              ReadCuentasClases2PaginationCallback), null,
                                              Filtro, Activo, GrdMgr.BeginCount, GrdMgr.EndCount);
                         }
                         else
                         {
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch 
                     {
                         IsBusy = false;
                         MsgException = Translator.Translate("Error al cargar Clasificación");
                         return;
                     }
                 });
         }

         /// <summary>
         /// Page result for the second account kind. It replaces _cuentasclase2, rebinds and
         /// refreshes the grid; any failure clears IsBusy and sets the translated message.
         /// </summary>
         private void ReadCuentasClases2PaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
         {
             UiThread.BeginInvoke(() =>
                 {
                     try
                     {
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             IsBusy = false;
                               // Later initClases scans of this kind use the container loaded
                               // here, not the one bound earlier.
                               _cuentasclase2 = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasClase2>>();
                                    GrdMgr.SetSource(typeof(CrmCuentasClase2), _cuentasclase2);                    
                                    GrdMgr.AvoidEditingKeys = true;                        
                                 
                                    GrdMgr.Refresh();
                           
                         }
                         else
                         {
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch   
                     {
                         IsBusy = false;
                         MsgException = Translator.Translate("Error al cargar Clasificación");
                         return;
                     }
                 });
         }

        #endregion Private methods  
    }
}
