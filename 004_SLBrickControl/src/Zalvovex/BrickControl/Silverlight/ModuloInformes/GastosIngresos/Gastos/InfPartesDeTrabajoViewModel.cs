/*
 * Drives a report screen that lists work-part records filtered by date range, worker, cost unit,
 * hour type and cost centre, and pages them through a grid manager. Combo selections are turned
 * into short codes held in private fields. Those codes and the public filter properties are sent
 * to the remote service. A load first asks the service for the record count; its callback stores
 * the count in GrdMgr and, only when it is above zero, requests the current page, whose callback
 * fills code descriptions and binds the grid. GrdMgr must be assigned and configured through
 * initGridPartesDeTrabajo before loading or printing, and Imprimir asks the service for a document
 * whose address is then opened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;

using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.ViewModel;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

using WCFBrickControlServices;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.Mensajes;
using TypeCore = Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.UserControls;
using System.Windows;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows.Browser;
using System.Windows.Controls;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Gastos
{
    /// <summary>
    /// Every service callback runs its body through base.UiThread.BeginInvoke, so grid, busy-state
    /// and message updates happen on the UI thread.
    /// </summary>
    public class InfPartesDeTrabajoViewModel : ViewModelBase
    {
        #region Constantes

        private const string NULO       = " ";

        #endregion

        #region Atributos

        /// <summary>
        /// Holds the page of records last read; the count callback empties it and the read callback
        /// replaces it with the deserialized result before it is bound to the grid.
        /// </summary>
        private BusinessContainer<ParteTrabajadorBCtl> _containerPartes = new BusinessContainer<ParteTrabajadorBCtl>();

        /// <summary>
        /// Start and end of the date filter; the constructor sets them to 30 days before today and
        /// today, both at midnight.
        /// </summary>
        private DateTime _filtroFechaD;
        private DateTime _filtroFechaH;
        private string _filtroNombre;
        private bool _filtroNombreEnabled;
        private string _filtroCosto;
        
        /// <summary>
        /// Cost-centre key copied from the selected ItemsComboCC entry by the SelectionComboCC
        /// setter.
        /// </summary>
        private String _cCosto;
        /// <summary>
        /// Unit and hour codes sent to the service; they are set only by the two combo index
        /// setters, and they match the codes decoded in readParteTrabajadorBCtlCallback.
        /// </summary>
        private String _tipoUnidad;
        private String _tipoHora;
        

        /// <summary>
        /// Cost-centre options as key and translated-label pairs; the key is what reaches the
        /// service.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboCC;
        private KeyValuePair<string, string> _sel;

        /// <summary>
        /// Translated label lists whose positions must stay aligned with the case numbers in the
        /// matching index setters, since only the index, not the text, is turned into a code.
        /// </summary>
        private List<string> _listTipoCosto;
        private int _selectedTipoCostoIndex;
        private IEnumerable _tipoCostoSource;

        private List<string> _listTipoHora;
        private int _selectedTipoHoraIndex;
        private IEnumerable _tipoHoraSource;
        
        #endregion

        #region Propiedades
        /// <summary>
        /// Not created here; the view must assign it before initGridPartesDeTrabajo, loading or
        /// printing.
        /// </summary>
        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr { get; set; }
        /// <summary>
        /// Compared with Constants.BUSQUEDA_TRABAJADOR to decide whether CodTrabajador or
        /// FiltroNombre is sent as the filter text.
        /// </summary>
        public string TipoBusqueda { get; set; }
        public int CodTrabajador { get; set; }

        /// <summary>
        /// Plain pass-through filter properties: unlike the combo-related ones they raise no change
        /// notification, so a value set from code is not pushed to bound controls.
        /// </summary>
        public DateTime FiltroFechaD
        {
            get { return this._filtroFechaD; }
            set { this._filtroFechaD = value; }
        }
        public DateTime FiltroFechaH
        {
            get { return this._filtroFechaH; }
            set { this._filtroFechaH = value; }
        }

        public string FiltroNombre
        {
            get { return this._filtroNombre; }
            set { this._filtroNombre = value; }
        }

        /// <summary>
        /// The only plain filter property here that notifies the view when it changes.
        /// </summary>
        public bool FiltroNombreEnabled
        {
            get { return this._filtroNombreEnabled; }
            set { this._filtroNombreEnabled = value;
                OnPropertyChanged("FiltroNombreEnabled");
            }
        }

        public string CCosto
        {
            get { return this._cCosto; }
            set { this._cCosto = value; }
        }

        public string FiltroCosto
        {
            get { return this._filtroCosto; }
            set { this._filtroCosto = value; }
        }


        /// <summary>
        /// Only the reference is read-only; the contents can still change and stay observable.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboCC
        {
            get { return this._itemsComboCC; }
        }

        /// <summary>
        /// Setting the selection also copies its Key into CCosto, so choosing the "OB" entry makes
        /// the next query send "OB".
        /// </summary>
        public KeyValuePair<string, string> SelectionComboCC
        {
            get { return this._sel; }
            set
            {
                this._sel = value;
                this._cCosto = this._sel.Key;
            }
        }

        public IEnumerable TipoCostoSource
        {
            get { return _tipoCostoSource; }
            set { _tipoCostoSource = value; OnPropertyChanged("TipoCostoSource"); }
        }

        /// <summary>
        /// Maps the cost-type combo position to a unit code and always clears the hour code; for
        /// example index 2 yields unit "DI" with an empty hour code. Indexes outside 0–6 store the
        /// index but leave both codes as they were. The case numbers follow the order of labels
        /// added in loadComboTipoCosto.
        /// </summary>
        public int SelectedTipoCostoIndex
        {
            get { return _selectedTipoCostoIndex; }
            set
            {
                _selectedTipoCostoIndex = value;
                switch (value)
                {
                    case 0:
                        _tipoUnidad = string.Empty;
                        _tipoHora = string.Empty;
                        break;
                    case 1:
                        _tipoUnidad = "HO";
                        _tipoHora = string.Empty;
                        break;
                    case 2:
                        _tipoUnidad = "DI";
                        _tipoHora = string.Empty;
                        break;
                    case 3:
                        _tipoUnidad = "MD";
                        _tipoHora = string.Empty;
                        break;
                    case 4:
                        _tipoUnidad = "DE";
                        _tipoHora = string.Empty;
                        break;
                    case 5:
                        _tipoUnidad = "OG";
                        _tipoHora = string.Empty;
                        break;
                    case 6:
                        _tipoUnidad = "KI";
                        _tipoHora = string.Empty;
                        break;
                }
                OnPropertyChanged("SelectedTipoCostoIndex");
            }
        }
        public IEnumerable TipoHoraSource
        {
            get { return this._tipoHoraSource; }
            set { this._tipoHoraSource = value; OnPropertyChanged("TipoHoraSource"); }
        }

        /// <summary>
        /// Maps the hour-type position to an hour code. Any specific hour type (1–4) forces the
        /// cost type to hours by calling the SelectedTipoCostoIndex setter, which notifies and
        /// empties _tipoHora, so the hour code must be assigned after that call; index 3 ends with
        /// unit "HO" and hour "F". Index 0 clears only the hour code and leaves the cost type
        /// untouched.
        /// </summary>
        public int SelectedTipoHoraIndex
        {
            get { return this._selectedTipoHoraIndex; }
            set
            {
                _selectedTipoHoraIndex = value;
                switch (value)
                {
                    case 0:
                        _tipoHora = string.Empty;
                        break;
                    case 1:
                        SelectedTipoCostoIndex = 1;
                        _tipoUnidad = "HO";
                        _tipoHora = "N";
                        break;
                    case 2:
                        SelectedTipoCostoIndex = 1;
                        _tipoUnidad = "HO";
                        _tipoHora = "O";
                        break;
                    case 3:
                        SelectedTipoCostoIndex = 1;
                        _tipoUnidad = "HO";
                        _tipoHora = "F";
                        break;
                    case 4:
                        SelectedTipoCostoIndex = 1;
                        _tipoUnidad = "HO";
                        _tipoHora = "E";
                        break;
                }
                OnPropertyChanged("SelectedTipoHoraIndex");
            }
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Signature used to hand a title, text, window type and button set to whoever shows
        /// messages; raised only through procesarMensaje.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;
        #endregion

        #region Constructores
        /// <summary>
        /// Sets the initial filter state. The two label lists must exist before the load methods
        /// run, and those methods also run the index setters with 0, which turns the unit and hour
        /// codes from null into empty strings.
        /// </summary>
        public InfPartesDeTrabajoViewModel()
		{
			base.IsBusy = false;
            this._filtroFechaD          = DateTime.Today.Date.AddDays(-30);
            this._filtroFechaH          = DateTime.Today.Date;            
            this._filtroNombre          = string.Empty;
            this._filtroNombreEnabled   = true;
            this._filtroCosto           = string.Empty;
      
            this._itemsComboCC = new ObservableCollection<KeyValuePair<string, string>>();
            this._itemsComboCC.Add(new KeyValuePair<string, string>("TD", Translator.Translate("Todos")));
            this._itemsComboCC.Add(new KeyValuePair<string, string>("OB", Translator.Translate("Proyectos")));
            this._itemsComboCC.Add(new KeyValuePair<string, string>("GP", Translator.Translate("Personal")));
            // Going through the property rather than the field also sets CCosto to the first
            // entry's key.
            SelectionComboCC = this._itemsComboCC[0];

            _listTipoCosto = new List<string>();
            _listTipoHora = new List<string>();
            loadComboTipoCosto();
            loadComboTipoHora();
        }
		#endregion
        
        #region Métodos Privados

        /// <summary>
        /// Starts the first of two chained service calls: it sends the count request and returns at
        /// once, and the page read follows from countParteTrabajadorBCtlCallback.
        /// </summary>
        public void loadPartesDeTrabajo()
        {
            try
            {                
                // The ticks are kept and only the kind is relabeled as UTC, so midnight of a
                // chosen day is sent as midnight UTC of that same day rather than being shifted by
                // the local offset.
                DateTime iniD = new DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
                DateTime iniH = new DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);
                // When TipoBusqueda equals Constants.BUSQUEDA_TRABAJADOR the worker code goes as
                // text (17 becomes "17"); in any other mode the typed name is sent.
                string filtro = TipoBusqueda == Constants.BUSQUEDA_TRABAJADOR ? CodTrabajador.ToString() : this.FiltroNombre;

                // The argument order must match the service operation's parameters; the read call
                // sends the same filter values again with page bounds added.
                BrickControlService.Begin("CountInformePartesDeTrabajo",
                                          new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(countParteTrabajadorBCtlCallback),
                                          null,
                                          iniD, iniH, filtro, _tipoUnidad, _tipoHora, CCosto, this.FiltroCosto, this.TipoBusqueda);

                // Busy is raised only after Begin returns, so a failure while starting the call
                // reaches the catch without busy ever being shown.
                base.IsBusy = true;
            }
            catch (Exception)
            {
                // Any error starting the call ends here: busy is cleared and a message looked up
                // by its code is shown instead of the exception propagating.
                base.IsBusy = false;
                base.MsgException = Mensajes.get("B092");
            }
        }

        /// <summary>
        /// Receives the total matching count and stores it in GrdMgr, where pagination uses it and
        /// Imprimir later checks it.
        /// </summary>
        private void countParteTrabajadorBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			base.UiThread.BeginInvoke(() =>
			{
                try
                {
                    // Failure arrives as an exception object in ReturnValue rather than as an
                    // exception thrown into this callback.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Clearing first means a zero result or a failed read leaves no earlier
                        // rows in the container.
                        _containerPartes.Clear();
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        // Zero matches skip the second call: busy is cleared and the grid is
                        // refreshed directly.
                        if (GrdMgr.TotalCount > 0)
                        {
                            // Filter values are read again here, so the page request uses the
                            // filter state current when the count arrives.
                            DateTime iniD = new DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
                            DateTime iniH = new DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);
                            string filtro = this.TipoBusqueda == Constants.BUSQUEDA_TRABAJADOR ? this.CodTrabajador.ToString() : this.FiltroNombre;

                            // BeginCount and EndCount come from GrdMgr and bound the page to
                            // fetch.
                            BrickControlService.Begin("ReadInformePartesDeTrabajo",
                                                      new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readParteTrabajadorBCtlCallback),
                                                      null,
                                                      iniD, iniH, filtro, _tipoUnidad, _tipoHora, CCosto, this.FiltroCosto, TipoBusqueda, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            base.IsBusy = false;
                            GrdMgr.Refresh();
                        }
                    }
                    else
                    {
                        // Rethrowing sends the service error to the shared catch; a return value
                        // that is not a FaultException makes the cast itself throw, which lands in
                        // the same catch.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    base.IsBusy = false;
                    base.MsgException = Mensajes.get("B092");
                }
			});
		}

        /// <summary>
        /// Configures GrdMgr: pager, page size from the current user's report setting, feature
        /// flags and the column set, with Start called only after every column is added. Errors are
        /// rethrown to the caller instead of becoming a message.
        /// </summary>
        public void initGridPartesDeTrabajo(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
        {
            try
            {
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;

                // Columns are cleared before being added; TipoUnidadDes, TipoHoraDes and
                // CentroCostoDes are not filled by the service but by
                // readParteTrabajadorBCtlCallback.
                GrdMgr.ClearColumns();
                GrdMgr.addDateColumn("Fecha", "", "", Translator.Translate("Fecha"), false, true, 70);
                GrdMgr.addColumn("NombreCompleto", "", "", Translator.Translate("Nombre del \nTrabajador"), false, true, 250, 100);
                GrdMgr.addColumn("Comentario", "", "", Translator.Translate("Comentario"), false, true, 300, 200);
                GrdMgr.addColumn("TipoUnidadDes", "", "", Translator.Translate("Concepto"), false, true, 250, 100);
                GrdMgr.addColumn("TipoHoraDes", "", "", Translator.Translate("Tipo de \nhora"), false, true, 250, 100);
                GrdMgr.addDecimalColumn("Horas", "", "", Translator.Translate("Unidades"), false, true, false, 3, 2, 100);
                GrdMgr.addColumn("CodMonedaOrigen", "", "", Translator.Translate("Moneda \nOrigen"), false, true, 250, 110);
                GrdMgr.addDecimalColumn("ImpMonedaOrigen", "", "", Translator.Translate("Precio \nMoneda \nOrigen"), false, true, false, 0, 2, 160);
                GrdMgr.addDecimalColumn("ImpTrabajador", "", "", Translator.Translate("Importe \nMoneda \nOrigen"), false, true, true, 0, 2, 160);                
                GrdMgr.addColumn("CodMonedaDestino", "", "", Translator.Translate("Moneda Base"), false, true, 250, 160);
                GrdMgr.addDecimalColumn("PrecioHoraEmp", "", "", Translator.Translate("Precio Moneda Base"), false, true,false, 0,2, 160);
                GrdMgr.addDecimalColumn("ImpCentroCosto", "", "", Translator.Translate("Importe Moneda Base"), false, true, true, 0, 2, 160);
                GrdMgr.addColumn("CentroCostoDes", "", "", Translator.Translate("Tipo \nImputación"), false, true, 250, 160);
                GrdMgr.addColumn("CodObra", "", "", Translator.Translate("Proyecto"), false, true, 250, 90);
                GrdMgr.addColumn("CodCapitulo", "", "", Translator.Translate("Capítulo"), false, true, 250, 90);
                GrdMgr.addColumn("CodDescompuesto", "", "", Translator.Translate("Unidad \nde obra"), false, true, 250, 120);
                GrdMgr.addNumericColumn("CodContrato", "", "", Translator.Translate("Contrato"), false, true, 250, 120);
                GrdMgr.addColumn("CodUnitario", "", "", Translator.Translate("Unitario"), false, true, 250, 120);
                GrdMgr.addColumn("NombreGPTrabajador", "", "", Translator.Translate("Trabajador"), false, true, 250, 100);
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Receives one page of records, replaces the container with it, fills translated
        /// description fields from each record's codes and binds the result. Busy is cleared before
        /// anything else, so it drops even if decoding fails.
        /// </summary>
        private void readParteTrabajadorBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			base.UiThread.BeginInvoke(() =>
			{
                try
                {
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerPartes = clientEventArgs.LoadResult<BusinessContainer<ParteTrabajadorBCtl>>();
                        foreach (ParteTrabajadorBCtl tmpItem in _containerPartes)
                        {
                            // Unit codes are the ones produced by SelectedTipoCostoIndex; a code
                            // not listed here leaves TipoUnidadDes unchanged.
                            switch (tmpItem.TipoUnidad)
                            {
                                case "HO":
                                    tmpItem.TipoUnidadDes = Translator.Translate("Horas");
                                    break;
                                case "KI":
                                    tmpItem.TipoUnidadDes = Translator.Translate("Kilómetros");
                                    break;
                                case "DI":
                                    tmpItem.TipoUnidadDes = Translator.Translate("Dietas");
                                    break;
                                case "MD":
                                    tmpItem.TipoUnidadDes = Translator.Translate("Medias Dietas");
                                    break;
                                case "DE":
                                    tmpItem.TipoUnidadDes = Translator.Translate("Dietas en el Extranjero");
                                    break;
                                case "OG":
                                    tmpItem.TipoUnidadDes = Translator.Translate("Otros Gastos");
                                    break;
                            }
                            // Hour codes match SelectedTipoHoraIndex, with "O" shown as the
                            // night-hours label; other values, including an empty code, leave
                            // TipoHoraDes unchanged.
                            switch (tmpItem.TipoHora)
                            {
                                case "N":
                                    tmpItem.TipoHoraDes = Translator.Translate("Normales");
                                    break;
                                case "E":
                                    tmpItem.TipoHoraDes = Translator.Translate("Extras");
                                    break;
                                case "F":
                                    tmpItem.TipoHoraDes = Translator.Translate("Festivas");
                                    break;
                                case "O":
                                    tmpItem.TipoHoraDes = Translator.Translate("Nocturnas");
                                    break;
                            }
                            // Only the "OB" and "GP" keys get a description; any other value keeps
                            // its existing CentroCostoDes. Equals is called on the record's value,
                            // so a null there raises an exception caught below and the whole page
                            // shows the error message.
                            if (tmpItem.CentroCosto.Equals("OB"))
                            {
                                tmpItem.CentroCostoDes = Translator.Translate("Proyecto");
                            }
                            if (tmpItem.CentroCosto.Equals("GP"))
                            {
                                tmpItem.CentroCostoDes = Translator.Translate("Personal");
                            }
                        }
                        // SetSource receives the element type as well as the container, then
                        // Refresh redraws with the new page.
                        this.GrdMgr.SetSource(typeof(ParteTrabajadorBCtl), _containerPartes);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    base.IsBusy = false;
                    base.MsgException = Mensajes.get("B092");
                }
			});
		}

        /// <summary>
        /// Forwards a message to OnMessageError subscribers; with none attached the call does
        /// nothing.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        /// <summary>
        /// Adds cost-type labels in the order SelectedTipoCostoIndex decodes: position 1 is hours
        /// ("HO"), 5 the expenses label ("OG"), 6 mileage ("KI"). Assigning TipoCostoSource
        /// notifies the view before index 0 is selected.
        /// </summary>
        private void loadComboTipoCosto()
        {
            _listTipoCosto.Add(Translator.Translate("Todos"));
            _listTipoCosto.Add(Translator.Translate("Horas"));
            _listTipoCosto.Add(Translator.Translate("Dietas"));
            _listTipoCosto.Add(Translator.Translate("Medias Dietas"));
            _listTipoCosto.Add(Translator.Translate("Dietas en el extranjero"));
            _listTipoCosto.Add(Translator.Translate("Gastos"));
            _listTipoCosto.Add(Translator.Translate("Kilometraje"));

            TipoCostoSource = _listTipoCosto;

            SelectedTipoCostoIndex = 0;
        }

        /// <summary>
        /// Adds hour labels in the order SelectedTipoHoraIndex decodes: 1 normal "N", 2 night "O",
        /// 3 holiday "F", 4 extra "E"; selecting index 0 afterwards clears only the hour code.
        /// </summary>
        private void loadComboTipoHora()
        {
            _listTipoHora.Add(Translator.Translate("Todas"));
            _listTipoHora.Add(Translator.Translate("Normales"));
            _listTipoHora.Add(Translator.Translate("Nocturnas"));
            _listTipoHora.Add(Translator.Translate("Festivas"));
            _listTipoHora.Add(Translator.Translate("Extras"));

            TipoHoraSource = _listTipoHora;

            SelectedTipoHoraIndex = 0;
        }

        /// <summary>
        /// Asks the service to build a printable listing for the current filters; nothing is sent
        /// while GrdMgr.TotalCount is not above zero.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (GrdMgr.TotalCount > 0)
                {
                    base.IsBusy = true;

                    // The first entry is the report title and the rest are column headers; this
                    // list has fewer columns than the grid.
                    string[] headers = {Translator.Translate("Listado de Partes de Trabajo"),
                                        Translator.Translate("Fecha"),
                                        Translator.Translate("Nombre del \nTrabajador"),
                                        Translator.Translate("Comentario"),
                                        Translator.Translate("Concepto"),
                                        Translator.Translate("Tipo de \nhora"),                                    
                                        Translator.Translate("Unidades"),
                                        Translator.Translate("Moneda \nOrigen"),
                                        Translator.Translate("Importe \nMoneda \nOrigen"),
                                        Translator.Translate("Moneda \nDestino"),
                                        Translator.Translate("Importe \nMoneda \nDestino")};

                    string filtro = this.TipoBusqueda == Constants.BUSQUEDA_TRABAJADOR ? this.CodTrabajador.ToString() : this.FiltroNombre;
                    // The service reads these filter values by position, in this order; the dates
                    // travel as separate arguments and, unlike in the load methods, without being
                    // relabeled as UTC.
                    string[] strfiltro = {filtro,
                                            this._tipoUnidad,
                                            this._tipoHora,
                                            this.CCosto,
                                            this.FiltroCosto,
                                            this.TipoBusqueda};

                    // TotalCount is passed along with the filters, and IsBusy stays raised until
                    // imprimirCallback clears it.
                    BrickControlService.Begin("ImprimirInformeBC",
                                              new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(imprimirCallback),
                                              null, "Partes", UserInfo.UserName, headers, strfiltro, this.GrdMgr.TotalCount, this.FiltroFechaD, this.FiltroFechaH);
                }
            }
            catch (Exception)
            {
                base.IsBusy = false;
                base.MsgException = Translator.Translate("Error al imprimir listado de Partes de Trabajo");
            }
        }

        /// <summary>
        /// Receives the address of the generated document and opens it in a new window, choosing
        /// the mechanism by whether the application runs out of the browser.
        /// </summary>
        private void imprimirCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			base.UiThread.BeginInvoke(() =>
			{
                try
                {
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        String urlPdf = clientEventArgs.LoadResult<String>();
                        // An empty address counts as failure: casting a non-exception return value
                        // with as gives null, and throwing null raises a NullReferenceException,
                        // so the catch shows the print error text.
                        if (urlPdf != String.Empty)
                        {
                            // Out of the browser a hyperlink button is created and clicked from
                            // code with a _blank target; inside the browser the page window
                            // navigates directly.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                MyHyperlinkButton myHyperlinkButton = new MyHyperlinkButton();
                                myHyperlinkButton.NavigateUri = new Uri(urlPdf);
                                myHyperlinkButton.TargetName = "_blank";
                                myHyperlinkButton.ClickMe();
                            }
                            else
                            {
                                HtmlPage.Window.Navigate(new Uri(urlPdf), "blank");
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as FaultException;
                        }
                    }
                    else
                    {
                        base.IsBusy = false;
                        // Busy is already false from the start of the callback; rethrowing routes
                        // the service error to the catch below, which sets the print error text.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    base.MsgException = Translator.Translate("Error al imprimir listado de Partes de Trabajo");
                }
			});
		}

        #endregion

    }
}
