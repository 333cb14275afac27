/*
 * A search grid view model for one of three sub-class record kinds, chosen by matching the Entidad
 * string, and filtered by free text, the parent Clase and an active/inactive combo. initGrid
 * configures the GridManager columns and binds the empty container for that kind. loadDatosGrid
 * sets IsBusy and starts a count request. CountSubClasesCallback stores the total and requests one
 * page. ReadSubClasesPaginationCallback replaces the container and rebinds it. The callbacks run
 * their work on the UI thread and report failures through InformException. aceptar hands the
 * selected row to the caller as a CodeDescription, while setSelectedObject and initSubClases
 * number new rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.ComponentModel;

using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using Utility;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util.Constantes;

namespace SolnoRen.CustomControls.Busquedas.Almacenes
{
    public class SearchSubClaseAlmacenesViewModel : ViewModelBase
    {
        /// <summary>
        /// Signature of the message relayed by procesarMensaje: title, text, window type and button
        /// set.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana, Zalvovex.BrickControl.Util.Constantes.InformMessageButton button);
        /// <summary>
        /// Raised only from procesarMensaje, which checks for null, so having no subscriber is
        /// allowed.
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;

        /// <summary>
        /// Grid column key for the name column; the same string is passed to Translator to build
        /// the header.
        /// </summary>
        private const string COL_DESCRIPCION = "Nombre";

        /// <summary>
        /// Grid column key for the check column, also translated for its header.
        /// </summary>
        private const string COL_TIPO_FIJO = "Activo";

        /// <summary>
        /// Keys of the two combo entries; only ESTADO_ACTIVO turns into true for the service's
        /// state filter, and any other key turns into false.
        /// </summary>
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";

        /// <summary>
        /// Parent class id sent with every count and read request and written onto new rows by
        /// initSubClases.
        /// </summary>
        private long _clase;

        /// <summary>
        /// One container per record kind; only the one matching Entidad is ever bound or filled.
        /// The read callback reassigns these fields, so a reference taken earlier still points at
        /// the old container.
        /// </summary>
        public BusinessContainer<AlmArticuloFamiliaSub> almacenFamiliaSub;
        public BusinessContainer<AlmArticuloClase1Sub> almacenClase1Sub;
        public BusinessContainer<AlmClaseGeneralSub> almacenClaseGeneralSub;
        /// <summary>
        /// Every switch in this class branches on this value.
        /// </summary>
        private String _entidad;

        private GridManager _grdMgr;

        /// <summary>
        /// Must equal one of the three type names exactly; any other value matches no case, so
        /// initGrid binds no source and loadDatosGrid sends no request.
        /// </summary>
        public String Entidad
        {
            get { return _entidad; }
            set { _entidad = value; OnPropertyChanged("Entidad"); }
        }

        public string Id { get { return _id; } set { _id = value; } }

        /// <summary>
        /// Never created here; the owner must assign it before initGrid, since every grid method
        /// dereferences it.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        private string _id = String.Empty;
        private String _filtro;

        /// <summary>
        /// Text filter passed to both the count and the page request; the constructor starts it as
        /// empty rather than null.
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

        /// <summary>
        /// Filled once in the constructor with exactly two entries, and exposed read-only.
        /// </summary>
        ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        private KeyValuePair<string, string> _sel;

        /// <summary>
        /// Read by loadDatosGrid and by the count callback. A default KeyValuePair has a null Key,
        /// so Key.Equals would throw there, and that exception lands in the surrounding catch.
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set { _sel = value; this.OnPropertyChanged("SelectionCombo"); }
        }

        /// <summary>
        /// The containers are created empty so initGrid can bind a non-null source before any data
        /// arrives. The first combo entry, ESTADO_ACTIVO, is selected, so the first load asks for
        /// active rows.
        /// </summary>
        public SearchSubClaseAlmacenesViewModel()
        {
            this.IsBusy = false;
            this._filtro = String.Empty;

            almacenFamiliaSub = new BusinessContainer<AlmArticuloFamiliaSub>();
            almacenClase1Sub = new BusinessContainer<AlmArticuloClase1Sub>();
            almacenClaseGeneralSub = new BusinessContainer<AlmClaseGeneralSub>();

            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Translator.Translate("Inactivos")));
            SelectionCombo = ItemsCombo[0];
        }

        /// <summary>
        /// Sets up the grid in a fixed order: clear columns, set flags, attach the pager and page
        /// size, add columns, start pagination, then bind the container for Entidad and refresh.
        /// The page size comes from the user's RegistrosGrid setting.
        /// </summary>
        public void initGrid(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
        {
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.UseAddRowFeature = true;
            this.GrdMgr.AllowDelete = true;

            this.GrdMgr.PagerXamWebGrid = xamWebGridPager;
            this.GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;

            // The column key doubles as the translation key for the header text.
            this.GrdMgr.addColumn(COL_DESCRIPCION, "", "", Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
            this.GrdMgr.addCheckColumn(COL_TIPO_FIJO, "", "", Translator.Translate(COL_TIPO_FIJO), false, 50);

            // Pagination and Start run before SetSource, so the source is bound to an already
            // started grid.
            this.GrdMgr.BeginPagination();
            this.GrdMgr.Start();

            // The container bound here is still empty; rows appear only after loadDatosGrid's two
            // calls complete and the read callback rebinds.
            switch (Entidad)
            {
                case "AlmArticuloFamiliaSub":
                    this.GrdMgr.SetSource(typeof(AlmArticuloFamiliaSub), almacenFamiliaSub);
                    break;
                case "AlmArticuloClase1Sub":
                    this.GrdMgr.SetSource(typeof(AlmArticuloClase1Sub), almacenClase1Sub);
                    break;
                case "AlmClaseGeneralSub":
                    this.GrdMgr.SetSource(typeof(AlmClaseGeneralSub), almacenClaseGeneralSub);
                    break;
            }
            // AvoidEditingKeys is set after binding, and the read callback sets it again after
            // each rebind.
            this.GrdMgr.AvoidEditingKeys = true;
            this.GrdMgr.Refresh();
        }

        /// <summary>
        /// Wraps GrdMgr.BeginPagination so a failure is reported through InformException instead of
        /// being thrown to the caller.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                this.GrdMgr.BeginPagination();
            }
            catch (Exception ex) { this.InformException = ex; }
        }

        /// <summary>
        /// First step of a chain of two service calls: count, then read one page. IsBusy is set
        /// here and cleared by a catch or by the read callback. For example, combo key "I" gives
        /// tipoSel false, and the count asks for inactive rows matching Filtro under Clase.
        /// </summary>
        public void loadDatosGrid()
        {
            try
            {
                this.IsBusy = true;
                bool tipoSel = false;
                if (SelectionCombo.Key.Equals(ESTADO_ACTIVO))
                    tipoSel = true;

                // All three branches pass the same arguments in the order Filtro, Clase, tipoSel
                // and share one callback. That callback switches on Entidad again, so Entidad
                // should not change before the response arrives.
                switch (Entidad)
                {
                    case "AlmArticuloFamiliaSub":
                        BrickControlService.Begin("CountArticulosFamiliasSubByFiltroAndEstado",
                                     CountSubClasesCallback, null,
                                     Filtro, Clase, tipoSel);
                        break;
                    case "AlmArticuloClase1Sub":
                        BrickControlService.Begin("CountArticulosClase1SubByFiltroAndEstado",
                                     CountSubClasesCallback, null,
                                     Filtro, Clase, tipoSel);
                        break;
                    case "AlmClaseGeneralSub":
                        BrickControlService.Begin("CountClaseGeneralSubByFiltroAndEstado",
                                     CountSubClasesCallback, null,
                                     Filtro, Clase, tipoSel);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only failures raised while starting the request reach this catch; later failures
                // are handled inside the callbacks.
                IsBusy = false;
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Confirm runs before Refresh so the grid shows the state after confirmation; a failure
        /// clears IsBusy and is reported.
        /// </summary>
        public void confirmar()
        {
            try
            {
                this.GrdMgr.Confirm();
                this.GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Gives a new row an id equal to the larger of the grid's TotalCount and the highest id of
        /// that type in DataSource, plus one, or 1 when DataSource is empty, and marks it Added.
        /// Example: TotalCount 12 and ids 3 to 7 on the page give 13; a page id of 20 gives 21.
        /// </summary>
        public void setSelectedObject(object cellData)
        {
            if (cellData is AlmArticuloFamiliaSub)
            {
                var item = cellData as AlmArticuloFamiliaSub;
                if (item != null)
                {
                    var cellDataList = this.GrdMgr.DataSource;
                    if (cellDataList.Count > 0)
                    {
                        // DefaultIfEmpty covers a DataSource that has rows but none of this type:
                        // Max then yields 0, so TotalCount decides the result.
                        item.IdArticuloFamiliaSub = Math.Max(this.GrdMgr.TotalCount, cellDataList.OfType<AlmArticuloFamiliaSub>().Select(c => c.IdArticuloFamiliaSub).DefaultIfEmpty().Max()) + 1;
                    }
                    else
                    {
                        item.IdArticuloFamiliaSub = 1;
                    }
                    // Added state marks the row as new for the grid's confirm step.
                    item.PersistenceState = PersistenceStateEnum.Added;
                }
            }
            // These are separate if statements rather than else-if, so every type check runs, and
            // each one that matches assigns its own id.
            if (cellData is AlmArticuloClase1Sub)
            {
                var item = cellData as AlmArticuloClase1Sub;
                if (item != null)
                {
                    var cellDataList = this.GrdMgr.DataSource;
                    if (cellDataList.Count > 0)
                    {
                        item.IdArticuloClase1Sub = Math.Max(this.GrdMgr.TotalCount, cellDataList.OfType<AlmArticuloClase1Sub>().Select(c => c.IdArticuloClase1Sub).DefaultIfEmpty().Max()) + 1;
                    }
                    else
                    {
                        item.IdArticuloClase1Sub = 1;
                    }
                    item.PersistenceState = PersistenceStateEnum.Added;
                }
            }

            if (cellData is AlmClaseGeneralSub)
            {
                var item = cellData as AlmClaseGeneralSub;
                if (item != null)
                {
                    var cellDataList = this.GrdMgr.DataSource;
                    if (cellDataList.Count > 0)
                    {
                        item.IdClaseGeneralSub = Math.Max(this.GrdMgr.TotalCount, cellDataList.OfType<AlmClaseGeneralSub>().Select(c => c.IdClaseGeneralSub).DefaultIfEmpty().Max()) + 1;
                    }
                    else
                    {
                        item.IdClaseGeneralSub = 1;
                    }
                    item.PersistenceState = PersistenceStateEnum.Added;
                }
            }
        }

        /// <summary>
        /// Numbers a new row from the loaded container rather than from DataSource, starting at
        /// TotalCount. It also sets the row's parent id to Clase. Example: TotalCount 5 and
        /// container ids 2 and 9 give 10, while an empty container with TotalCount 0 gives 1.
        /// Unlike setSelectedObject, this does not change PersistenceState.
        /// </summary>
        public void initSubClases(object cellData)
        {
            long lastId = this.GrdMgr.TotalCount;

            if (cellData is AlmArticuloFamiliaSub)
            {
                AlmArticuloFamiliaSub subFam = cellData as AlmArticuloFamiliaSub;

                // The container holds only the page last returned by the read callback, so the
                // highest id is searched among those rows plus TotalCount.
                foreach (AlmArticuloFamiliaSub subFamForeach in almacenFamiliaSub)
                {
                    lastId = (subFamForeach.IdArticuloFamiliaSub > lastId) ? subFamForeach.IdArticuloFamiliaSub : lastId;
                }
                //se asigna un id nuevo a la subclase
                subFam.IdArticuloFamiliaSub = ++lastId;
                //se asigna la clase padre a la que pertenece la subclase
                subFam.IdArticuloFamilia = Clase;
            }
            if (cellData is AlmArticuloClase1Sub)
            {
                AlmArticuloClase1Sub subFam = cellData as AlmArticuloClase1Sub;

                foreach (AlmArticuloClase1Sub subFamForeach in almacenClase1Sub)
                {
                    lastId = (subFamForeach.IdArticuloClase1Sub > lastId) ? subFamForeach.IdArticuloClase1Sub : lastId;
                }
                //se asigna un id nuevo a la subclase
                subFam.IdArticuloClase1Sub = ++lastId;
                //se asigna la clase padre a la que pertenece la subclase
                subFam.IdArticuloClase1 = Clase;
            }
            if (cellData is AlmClaseGeneralSub)
            {
                AlmClaseGeneralSub subFam = cellData as AlmClaseGeneralSub;

                foreach (AlmClaseGeneralSub subFamForeach in almacenClaseGeneralSub)
                {
                    lastId = (subFamForeach.IdClaseGeneralSub > lastId) ? subFamForeach.IdClaseGeneralSub : lastId;
                }
                //se asigna un id nuevo a la subclase
                subFam.IdClaseGeneralSub = ++lastId;
                //se asigna la clase padre a la que pertenece la subclase
                subFam.IdClaseGeneral = Clase;
            }
        }

        /// <summary>
        /// Forwards to OnMessageError only when something has subscribed; otherwise the message is
        /// dropped.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana, Zalvovex.BrickControl.Util.Constantes.InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        /// <summary>
        /// Reads the grid's selected row, casts it to the type named by Entidad, and wraps it with
        /// the id as Code and Nombre as Description. Nothing happens when there is no selection or
        /// when ConfirmDone is null.
        /// </summary>
        public void aceptar(EventHandler ConfirmDone)
        {
            switch (Entidad)
            {
                case "AlmArticuloFamiliaSub":
                    AlmArticuloFamiliaSub subFam = (AlmArticuloFamiliaSub)this.GrdMgr.GetSelectedObject();

                    if (subFam != null && ConfirmDone != null)
                    {
                        CodeDescription elementoSeleccionado = new CodeDescription()
                        {
                            Code = subFam.IdArticuloFamiliaSub.ToString(),
                            Description = subFam.Nombre,
                            SelectedObject = subFam
                        };

                        // The selected element is passed as the sender argument; the EventArgs
                        // carries nothing.
                        ConfirmDone(elementoSeleccionado, new EventArgs());
                    }
                    break;
                case "AlmArticuloClase1Sub":
                    AlmArticuloClase1Sub subFam1 = (AlmArticuloClase1Sub)this.GrdMgr.GetSelectedObject();

                    if (subFam1 != null && ConfirmDone != null)
                    {
                        CodeDescription elementoSeleccionado = new CodeDescription()
                        {
                            Code = subFam1.IdArticuloClase1Sub.ToString(),
                            Description = subFam1.Nombre,
                            SelectedObject = subFam1
                        };

                        ConfirmDone(elementoSeleccionado, new EventArgs());
                    }
                    break;
                case "AlmClaseGeneralSub":
                    AlmClaseGeneralSub subFam2 = (AlmClaseGeneralSub)this.GrdMgr.GetSelectedObject();

                    if (subFam2 != null && ConfirmDone != null)
                    {
                        CodeDescription elementoSeleccionado = new CodeDescription()
                        {
                            Code = subFam2.IdClaseGeneralSub.ToString(),
                            Description = subFam2.Nombre,
                            SelectedObject = subFam2
                        };

                        ConfirmDone(elementoSeleccionado, new EventArgs());
                    }
                    break;
            }
        }

        #region WCF callbacks

        /// <summary>
        /// Handles the count response on the UI thread, because it writes GrdMgr and bound
        /// properties. TotalCount is stored before BeginCount and EndCount are read for the page
        /// request, so the request uses the bounds the grid holds after the total is set.
        /// </summary>
        void CountSubClasesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // tipoSel is computed again from the combo as it is when the response
                        // arrives, not taken from the value loadDatosGrid sent.
                        bool tipoSel = false;

                        //use SelectionCombo.Key to do the filter
                        var selCombo = SelectionCombo;
                        if (selCombo.Key.Equals(ESTADO_ACTIVO))
                            tipoSel = true;

                        switch (Entidad)
                        {
                            case "AlmArticuloFamiliaSub":
                                var count = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<AlmArticuloFamiliaSub>>();
                                if (count.IsSuccess)
                                {
                                    GrdMgr.TotalCount = count.Count;
                                    BrickControlService.Begin("ReadArticulosFamiliasSubPagination",
                                                 ReadSubClasesPaginationCallback, null,
                                                 Filtro, Clase, tipoSel, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                {
                                    // A failed result becomes an exception so it follows the same
                                    // path as a transport error: IsBusy is cleared and
                                    // InformException is set.
                                    throw new Exception(count.getMessageErrors());
                                }
                                break;
                            case "AlmArticuloClase1Sub":
                                var countClase1 = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<AlmArticuloClase1Sub>>();
                                if (countClase1.IsSuccess)
                                {
                                    GrdMgr.TotalCount = countClase1.Count;
                                    BrickControlService.Begin("ReadArticulosClase1SubPagination",
                                                 ReadSubClasesPaginationCallback, null,
                                                 Filtro, Clase, tipoSel, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                {
                                    throw new Exception(countClase1.getMessageErrors());
                                }
                                break;
                            case "AlmClaseGeneralSub":
                                var countClaseGeneral = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<AlmClaseGeneralSub>>();
                                if (countClaseGeneral.IsSuccess)
                                {
                                    GrdMgr.TotalCount = countClaseGeneral.Count;
                                    BrickControlService.Begin("ReadClaseGeneralSubPagination",
                                                 ReadSubClasesPaginationCallback, null,
                                                 Filtro, Clase, tipoSel, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                {
                                    throw new Exception(countClaseGeneral.getMessageErrors());
                                }
                                break;
                        }
                    }
                    else
                    {
                        // A transport-level error arrives as the ReturnValue itself and is
                        // rethrown to share the catch below.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    // This is the only place the busy flag is cleared when the count step fails,
                    // since the read callback never runs in that case.
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Handles the page response on the UI thread. On success it clears IsBusy first, then
        /// replaces the container for Entidad with the returned Objects and rebinds the grid to the
        /// new instance.
        /// </summary>
        void ReadSubClasesPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        switch (Entidad)
                        {
                            case "AlmArticuloFamiliaSub":
                                var almFamilia = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<AlmArticuloFamiliaSub>>();
                                if (almFamilia.IsSuccess)
                                {
                                    // The field itself is reassigned, so initSubClases later scans
                                    // this page's rows.
                                    almacenFamiliaSub = almFamilia.Objects;
                                    GrdMgr.SetSource(typeof(AlmArticuloFamiliaSub), almacenFamiliaSub);
                                }
                                else
                                {
                                    throw new Exception(almFamilia.getMessageErrors());
                                }
                                break;
                            case "AlmArticuloClase1Sub":
                                var almClase1 = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<AlmArticuloClase1Sub>>();
                                if (almClase1.IsSuccess)
                                {
                                    almacenClase1Sub = almClase1.Objects;
                                    GrdMgr.SetSource(typeof(AlmArticuloClase1Sub), almacenClase1Sub);
                                }
                                else
                                {
                                    throw new Exception(almClase1.getMessageErrors());
                                }
                                break;
                            case "AlmClaseGeneralSub":
                                var almGeneral = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<AlmClaseGeneralSub>>();
                                if (almGeneral.IsSuccess)
                                {
                                    almacenClaseGeneralSub = almGeneral.Objects;
                                    GrdMgr.SetSource(typeof(AlmClaseGeneralSub), almacenClaseGeneralSub);
                                }
                                else
                                {
                                    throw new Exception(almGeneral.getMessageErrors());
                                }
                                break;
                        }
                        // Set again after each rebind, matching the setting initGrid applies after
                        // its first SetSource.
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        // A transport error is rethrown so the catch clears IsBusy and reports it.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }

        #endregion
    }
}
