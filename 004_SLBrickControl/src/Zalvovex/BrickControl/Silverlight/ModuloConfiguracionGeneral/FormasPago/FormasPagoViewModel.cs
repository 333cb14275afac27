/*
 * Runs a two-level grid screen: a paged list of payment forms and, for one chosen form, the list
 * of its due-date entries. `search` picks the level from `PantallaActual`. At the root level, the
 * document types are first read from the service into `_itemsTipoPagos`, which feeds the combo
 * columns. Only after that does a count request run, followed by a paged read of the payment
 * forms. Every service reply lands in a callback that re-enters the UI thread through
 * `UiThread.BeginInvoke` before it touches the grid or the containers. `GrdMgr` is never created
 * here and must be assigned before any public method runs. Confirming the due-date level requires
 * the entry percentages to add up to exactly 100.
 */
#region Using Directives

using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;

using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;

using Utility;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.FormasPago
{
    /// <summary>
    /// Implementa la lógica de presentación de la ventana de mantenimiento de Formas de Pago y sus vencimientos
    /// </summary>
    public class FormasPagoViewModel : ViewModelBase
    {
        #region Comandos de tabla de búsqueda

        private const string SEARCH = "/SolnoRen;component/Imagenes/General/lupaNegro.png";

        #endregion

        #region Columnas del grid

        /// <summary>
        /// Grid column keys, passed to the grid's add-column calls as the bound member names of the
        /// shown business objects.
        /// </summary>
        private const string COL_CODIGO = "Codigo";
        private const string COL_DESCRIPCION = "Descripcion";
        private const string COL_NROVENCIMIENTOS = "NroVencimientos";
        private const string COL_DIASPRIMERVTO = "DiasPrimerVto";
        private const string COL_DIASENTREVTO = "DiasEntreVto";
        private const string COL_PTJERECAPLA = "PtjeRecApla";
        private const string COL_PTJEDESCUENTOPP = "PtjeDescuentoPP";
        private const string COL_PTJEGTOSFINANCIEROS = "PtjeGtosFinancieros";
        /// <summary>
        /// The same string serves as the column key for both grids and as the property name raised
        /// on each loaded `FormaDePago` when the types are reloaded.
        /// </summary>
        private const string COL_TIPO = "IdTipoDocumento";
        private const string COL_RECIBOSIGUALES = "IsRecibosIguales";
        private const string COL_DESCRIPCIONLARGA = "DescripcionLarga";
        
        private const string COL_CODIGOFPAGO = "CodigoFPago";
        private const string COL_VENCIMIENTO = "Vencimiento";
        private const string COL_PORCENTAJE = "Porcentaje";
        /// <summary>
        /// Holds the same value as `COL_TIPO`; the due-date grid builds its type column with
        /// `COL_TIPO`.
        /// </summary>
        private const string COL_TIPOVTO = "IdTipoDocumento";

        #endregion Columnas del grid

        #region Enumerados

        /// <summary>
        /// Which grid level is on screen; `search` dispatches on `PantallaActual` using these
        /// values.
        /// </summary>
        public enum ModoPantalla
        {
            FormaDePago, //Pagina principal de Busqueda de Formas de Pago en Mantenimiento
            FormaDePagoVencimientos //Vencimientos de la Forma de Pago Seleccionada
        }

        #endregion 

        #region Atributos privados

        private Uri _uri;
        private string _header;
        private string _filtro = string.Empty;
        /// <summary>
        /// Id/description pairs for the type combo columns of both grids. The list is cleared and
        /// refilled in place rather than replaced, so the collection object handed to the columns
        /// stays the same.
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> _itemsTipoPagos;
        /// <summary>
        /// Holds the current page of payment forms and is replaced by each paged read. The reload
        /// callback walks it to refresh the type cells.
        /// </summary>
        private BusinessContainer<FormaDePago> _containerFormasDePago;
        /// <summary>
        /// Due-date entries of `FormaDePagoSelected`. `TotalVencimientos` sums their percentages
        /// for the 100% check done before confirming.
        /// </summary>
        private BusinessContainer<FormaDePagoVto> _containerFormaDePagoVto;

        #endregion

        #region Propiedades publicas

        public Uri Uri
        {
            get { return _uri; }
            set
            {
                _uri = value;
                OnPropertyChanged("Uri");
            }
        }

        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
                OnPropertyChanged("Header");
            }
        }

        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// This class sets it only in the constructor; callers switch it to choose what `search`
        /// reloads.
        /// </summary>
        public FormasPagoViewModel.ModoPantalla PantallaActual { get; set; }

        public FormasPagoViewModel.ModoPantalla PantallaSiguiente { get; set; }

        /// <summary>
        /// Set by `navegar` and used for the due-date request's code. If it is still null when
        /// `search` runs at the due-date level, `navegar` just clears `IsBusy`.
        /// </summary>
        public FormaDePago FormaDePagoSelected { get; set; }

        /// <summary>
        /// The same filter is sent to both the count request and the paged read, so the total and
        /// the page stay consistent.
        /// </summary>
        public string Filtro
        {
            get
            {
                return _filtro;
            }
            set
            {
                _filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        /// <summary>
        /// These three read straight through to `GrdMgr`, so they fail if the grid manager has not
        /// been assigned yet.
        /// </summary>
        public BusinessObject SelectedObject
        {
            get { return GrdMgr.GetSelectedObject(); }
        }

        public bool HasDataChanged
        {
            get { return GrdMgr.HasDataChanged; }
        }

        public bool HasDataError
        {
            get { return GrdMgr.HasDataError; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Both containers start empty rather than null, so the percentage total and the reload
        /// loop work before any data arrives. The screen starts at the payment-form level.
        /// </summary>
        public FormasPagoViewModel()
        {
            Uri = new Uri("/SolnoRen;component/Imagenes/GeneralSettings/MethodOfPayment.png", UriKind.Relative);

            PantallaActual = ModoPantalla.FormaDePago;

            PantallaSiguiente = ModoPantalla.FormaDePago;

            _itemsTipoPagos = new ObservableCollection<KeyValuePair<object, object>>();

            _containerFormasDePago = new BusinessContainer<FormaDePago>();

            _containerFormaDePagoVto = new BusinessContainer<FormaDePagoVto>();
        }

        #endregion

        #region Metodos publico

        /// <summary>
        /// Loads only when the current user's `CargarDatosGrid` flag is set; otherwise the grid is
        /// neither built nor filled until a search runs. Passing true builds the columns on the
        /// first load.
        /// </summary>
        public void start()
        {
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                navegarRaiz(true);
            }
        }

        /// <summary>
        /// Does nothing when the grid reports no changes. At the due-date level, the edit is
        /// refused unless the percentages total 100. In every confirming path, row selectors are
        /// cleared before `Confirm`.
        /// </summary>
        public void confirmar()
        {
            try
            {
                if (HasDataChanged == true)
                {
                    IsBusy = true;

                    // The due-date grid is recognised by the type name of the objects it is bound
                    // to, which `initGridFormasDePagosVto` and its callback set to
                    // `FormaDePagoVto`.
                    if (GrdMgr.GetNameTypeObject().Equals("FormaDePagoVto"))
                    {
                        // Example: entries of 30, 30 and 40 total "100.00" and are confirmed.
                        // Entries of 30, 30 and 30 total 90, so only the message is shown and
                        // `IsBusy` is cleared.
                        if (!CalcularPorcentajeTotal())
                        {
                            MsgException = Translator.Translate("El total de registros tiene un porcenteje diferente al 100%");
                            IsBusy = false;
                        }
                        else
                        {
                            GrdMgr.clearAllRowSelectors();
                            GrdMgr.Confirm();
                        }
                    }
                    else
                    {
                        GrdMgr.clearAllRowSelectors(); //Elimina el indicador de edicion de filas del grid
                        GrdMgr.Confirm();
                    }
                }
            }
            catch (Exception exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al Confirmar");
            }
        }

        /// <summary>
        /// Reloads whichever level is current; `redefineColumns` false keeps the existing column
        /// layout and only fetches data again.
        /// </summary>
        public void search(Boolean redefineColumns)
        {
            switch (PantallaActual)
            {
                case FormasPagoViewModel.ModoPantalla.FormaDePago:

                    navegarRaiz(redefineColumns);

                    break;
                case FormasPagoViewModel.ModoPantalla.FormaDePagoVencimientos:                    

                    navegar(FormaDePagoSelected, redefineColumns);

                    break;
            }
        }

        /// <summary>
        /// Always starts with the type list, because its callback is what chains on to counting and
        /// reading the payment forms. This catch sees only errors raised before the request is
        /// sent, not failures in the replies.
        /// </summary>
        public void navegarRaiz(Boolean redefineColumns)
        {
            try
            {
                IsBusy = true;

                if (redefineColumns)
                {
                    initGridFormasDePago();
                }

                loadDatosTiposDePago();
            }
            catch (Exception exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Formas de Pago");
            }
        }

        /// <summary>
        /// Only a `FormaDePago` node opens the due-date level; any other value just clears the busy
        /// flag.
        /// </summary>
        public void navegar(Object nodo, Boolean redefineColumns)
        {
            IsBusy = true;

            try
            {
                if (nodo is FormaDePago)
                {
                    FormaDePagoSelected = (FormaDePago)nodo;

                    Header = Translator.Translate("Vencimientos");

                    if (redefineColumns)
                    {
                        // The reply callback rebuilds these columns again, so the layout is reset
                        // on every load whatever `redefineColumns` says.
                        initGridFormasDePagosVto();
                    }

                    loadDatosFormasDePagosVto();
                }
                else
                {
                    IsBusy = false;
                }
            }
            catch (Exception exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Vencimientos de Formas de Pago");
            }
        }

        /// <summary>
        /// Restarts paging on the grid; any error is reported through `MsgException` rather than
        /// thrown.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception exception)
            {
                MsgException = Translator.Translate("Error de paginación");
            }
        }

        #endregion

        #region Carga de datos

        /// <summary>
        /// The root grid is paged, with its page size taken from the user's setting, and it allows
        /// adding and deleting rows. Autosave is off, so edits wait for `confirmar`.
        /// </summary>
        private void initGridFormasDePago()
        {
            try
            {
                GrdMgr.PagerXamWebGrid.Visibility = System.Windows.Visibility.Visible;

                GrdMgr.ClearColumns();
                GrdMgr.Autosave = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowPagination = true;
                GrdMgr.UseAddRowFeature = true;
                GrdMgr.AllowDelete = true;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

                GrdMgr.addColumn(COL_CODIGO, string.Empty, string.Empty, Translator.Translate("Código"), true, false, 5, 90);
                GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Translator.Translate("Descripción"), false, false, 30, 160);
                GrdMgr.addNumericColumn(COL_NROVENCIMIENTOS, string.Empty, string.Empty, Translator.Translate("Número\nVencimientos"), false, false, 2, 110);
                GrdMgr.addNumericColumn(COL_DIASPRIMERVTO, string.Empty, string.Empty, Translator.Translate("Días\nPrimer Vto."), false, false, 3, 110);
                GrdMgr.addNumericColumn(COL_DIASENTREVTO, string.Empty, string.Empty, Translator.Translate("Días\nEntre Vtos."), false, false, 3, 110);
                // The combo column receives `_itemsTipoPagos` itself, which the type callbacks
                // fill.
                GrdMgr.addComboBoxAndButtonColumn(COL_TIPO, string.Empty, string.Empty, Translator.Translate("Tipo\npor Defecto"), false, false, this._itemsTipoPagos, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 125, "focus_combobox");
                GrdMgr.addColumn(COL_DESCRIPCIONLARGA, string.Empty, string.Empty, Translator.Translate("Descripción Larga"), false, false, 100, 230);

                // `Start` is called after every column is added.
                GrdMgr.Start();
            }
            catch (Exception exception)
            {
                MsgException = Translator.Translate("Error al cargar Formas de Pago");
            }
        }
        
        /// <summary>
        /// First request of the root-level chain; its reply is handled by
        /// `readTiposDePagoCallback`.
        /// </summary>
        private void loadDatosTiposDePago()
        {
            try
            {
                IsBusy = true;

                BrickControlService.Begin("ReadTiposDocumentosCartera", this.readTiposDePagoCallback, null, string.Empty, 0);
            }
            catch (Exception exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Tipos de Pago");
            }
        }

        /// <summary>
        /// Refills the type list and then starts the payment-form load. On failure, the chain stops
        /// here and no payment forms are requested.
        /// </summary>
        private void readTiposDePagoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessContainer<TiposDocumentosCartera> result = clientEventArgs.LoadResult<BusinessContainer<TiposDocumentosCartera>>();

                        _itemsTipoPagos.Clear();
                        
                        foreach (TiposDocumentosCartera item in result)
                        {
                            _itemsTipoPagos.Add(new KeyValuePair<object, object>(item.Id, item.Descripcion));
                        }

                        loadDatosFormasDePago();
                    }
                    else
                    {
                        // A `ReturnValue` that is an exception but not a `FaultException` makes
                        // this cast throw instead, which the same catch handles with the same
                        // message.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar Tipos de Pago");
                }
            }));
        }
    
        /// <summary>
        /// Refreshes only the type list and the combo cells without reading the payment forms
        /// again. Unlike the load path, it clears `IsBusy` itself on success.
        /// </summary>
        public void reloadDatosTiposDePago()
        {
            try
            {
                IsBusy = true;

                BrickControlService.Begin("ReadTiposDocumentosCartera", this.reloadTiposDePagoCallback, null, string.Empty, 0);
            }
            catch (Exception exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Tipos de Pago");
            }
        }

        /// <summary>
        /// After the new items are pushed into the column, raising `IdTipoDocumento` on each loaded
        /// row makes its type cell re-read its value against the updated list.
        /// </summary>
        private void reloadTiposDePagoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessContainer<TiposDocumentosCartera> result = clientEventArgs.LoadResult<BusinessContainer<TiposDocumentosCartera>>();

                        _itemsTipoPagos.Clear();

                        foreach (TiposDocumentosCartera item in result)
                        {
                            _itemsTipoPagos.Add(new KeyValuePair<object, object>(item.Id, item.Descripcion));
                        }

                        GrdMgr.setItemsComboBox(COL_TIPO, string.Empty, string.Empty, _itemsTipoPagos);

                        foreach (FormaDePago formaDePago in _containerFormasDePago)
                        {
                            formaDePago.OnPropertyChanged(COL_TIPO);
                        }

                        IsBusy = false;
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar Tipos de Pago");
                }
            }));
        }
        
        /// <summary>
        /// The count is requested before any rows are read, so the grid knows the total before the
        /// page bounds are taken from it.
        /// </summary>
        private void loadDatosFormasDePago()
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = true;
                    Header = Translator.Translate("Formas de Pago");

                    BrickControlService.Begin("CountFormaDePago", countFormasDePagoCallback, null, Filtro);
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar Formas de Pago");
                }
            }));
        }

        private void countFormasDePagoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The page bounds are read from `GrdMgr` right after the new total is
                        // stored, and both are sent to the paged read together with the same
                        // filter.
                        GrdMgr.TotalCount = (Int32)clientEventArgs.ReturnValue;

                        BrickControlService.Begin("ReadFormaDePagoPagination", readFormasDePagoCallback, null, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar Formas de Pago");
                }
            }));
        }

        /// <summary>
        /// Last step of the root chain. The `finally` clears `IsBusy` whether the page loaded or
        /// failed.
        /// </summary>
        private void readFormasDePagoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The container is replaced rather than merged, so the grid shows only the
                        // page just read.
                        _containerFormasDePago = clientEventArgs.LoadResult<BusinessContainer<FormaDePago>>();

                        GrdMgr.SetSource(typeof(FormaDePago), _containerFormasDePago);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception exception)
                {
                    MsgException = Translator.Translate("Error al cargar Formas de Pago");
                }
                finally
                {
                    IsBusy = false;
                }
            }));
        }

        /// <summary>
        /// Paging, deletion and new rows are turned off, so the due-date rows are exactly those the
        /// service returns. Only the percentage and type columns are shown. The grid is bound to
        /// the current container before `Start`, which at that point is the empty one from the
        /// constructor or the previous selection's entries.
        /// </summary>
        private void initGridFormasDePagosVto()
        {
            GrdMgr.PagerXamWebGrid.Visibility = System.Windows.Visibility.Collapsed;

            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowPagination = false;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.addDecimalColumn(COL_PORCENTAJE, string.Empty, string.Empty, Translator.Translate(COL_PORCENTAJE), false, false, true, 3, 2, 130);
            GrdMgr.addComboBoxAndButtonColumn(COL_TIPO, string.Empty, string.Empty, Translator.Translate("Tipo"), false, false, this._itemsTipoPagos, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 125, "focus_combobox");

            GrdMgr.SetSource(typeof(FormaDePagoVto), _containerFormaDePagoVto);
            GrdMgr.Start();
        }

        /// <summary>
        /// Reads the due-date entries for the selected form by its `Codigo`. A null selection
        /// throws inside this try and shows the error message.
        /// </summary>
        private void loadDatosFormasDePagosVto()
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = true;
                    Header = "Vencimientos";

                    BrickControlService.Begin("ReadFormaDePagoVtoByCodigo", readFormasDePagoVtoCallbak, null, FormaDePagoSelected.Codigo);
                }
                catch (Exception exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar Vencimientos");
                }
            }));
        }

        /// <summary>
        /// The grid is rebuilt before the new container is bound. Errors here go to
        /// `InformException` with the exception itself instead of a translated message. `IsBusy` is
        /// cleared after the try on both paths.
        /// </summary>
        private void readFormasDePagoVtoCallbak(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        initGridFormasDePagosVto();

                        _containerFormaDePagoVto = clientEventArgs.LoadResult<BusinessContainer<FormaDePagoVto>>();

                        GrdMgr.SetSource(typeof(FormaDePagoVto), _containerFormaDePagoVto);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception exception)
                {
                    InformException = exception;
                }

                IsBusy = false;
            }));
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// The sum goes through its two-decimal text form before the comparison, so it is rounded
        /// first. For example, 33.333 three times gives 99.999, which becomes "100.00" and passes,
        /// while 33.33 three times gives "99.99" and fails.
        /// </summary>
        public Boolean CalcularPorcentajeTotal()
        {
            return Convert.ToDecimal(TotalVencimientos()) == 100;
        }

        /// <summary>
        /// Adds the `Porcentaje` of every loaded entry and formats the result with the `N2` format.
        /// A null container yields "0.00".
        /// </summary>
        private String TotalVencimientos()
        {
            Decimal totalFormaDePagoVtos = 0;

            if (_containerFormaDePagoVto != null)
            {
                foreach (FormaDePagoVto formapagovto in _containerFormaDePagoVto)
                {
                    totalFormaDePagoVtos = totalFormaDePagoVtos + formapagovto.Porcentaje;
                }
            }

            return totalFormaDePagoVtos.ToString("N2");
        }

        #endregion

    }
}
