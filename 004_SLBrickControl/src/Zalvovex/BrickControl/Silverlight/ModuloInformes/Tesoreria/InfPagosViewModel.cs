/*
 * A view model for a payments report. It lists rows of NodoFacturaDeCompraVencimiento in a paged
 * grid and can request a printed version. The bound filter properties are combined, and loadPagos
 * first asks the service for a row count. countPagosCallback stores that count in GrdMgr and, when
 * it is above zero, asks for the page that lies between GrdMgr.BeginCount and GrdMgr.EndCount.
 * readPagosCallback then translates and binds the rows. Imprimir sends the same filters with
 * captions to the print operation, and imprimirCallback opens the path it gets back. GrdMgr must
 * be assigned from outside before any of these run, because each of them dereferences it.
 */
using System;
using System.Collections.Generic;
using Zalvovex.BrickControl.ViewModel;
using System.Windows.Browser;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Utils;
using System.Collections;
using System.ServiceModel;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Presentation.Mensajes;
using System.Windows;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.GridManager;
using Utility;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Tesoreria
{
    public class InfPagosViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the rows of the current page. loadPagos empties it, and readPagosCallback replaces
        /// the whole reference, which becomes the grid source.
        /// </summary>
        private BusinessContainer<NodoFacturaDeCompraVencimiento> _containerPagos;

        /// <summary>
        /// Not created by this class. The owner has to set it through GrdMgr before loading,
        /// printing or any callback runs, or those calls fail on a null reference.
        /// </summary>
        private GridManager _grdMgr;

        private DateTime _filtroFechaD, _filtroFechaH;
        private string _filtroEmpresa;
        private bool _filtroEmpresaEnabled;
        private string _filtroProveedor;
        private bool _filtroProvEnabled;
        private string _filtroMoneda;
        private string _filtroFPago;
        private List<string> _listEstado;
        private IEnumerable _EstadoSource;
        private int _selectedEstadoIndex;

        /// <summary>
        /// Chooses where the supplier and company filters come from. BUSQUEDA_PROVEEDOR swaps
        /// FiltroProveedor for CodProveedor as a string, and BUSQUEDA_EMPRESA swaps FiltroEmpresa
        /// for CodEmpresa. Any other value, including the BUSQUEDA_NORMAL default, uses the typed
        /// text for both.
        /// </summary>
        public string TipoBusqueda { get; set; }
        public int CodProveedor { get; set; }
        public string CodEmpresa { get; set; }

        /// <summary>
        /// Raised only through procesarMensaje. Nothing in this class calls it on its own failures;
        /// those go to MsgException or InformException instead.
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana, Zalvovex.BrickControl.Util.Constantes.InformMessageButton button);

        /// <summary>
        /// The key of the invoice-number hyperlink column built in initGridPagos. Being public,
        /// callers can match grid events against it.
        /// </summary>
        public const string FAC_NUMERO = "FacturaNumero";

        public InfPagosViewModel()
        {
            TipoBusqueda = Constants.BUSQUEDA_NORMAL;
            this.IsBusy = false;
            // By default the range runs from 30 days before today to today, both at midnight,
            // because Date drops the time part.
            _filtroFechaD = DateTime.Today.Date.AddDays(-30);
            _filtroFechaH = DateTime.Today.Date;
            _filtroEmpresa = string.Empty;
            _filtroEmpresaEnabled = true;
            _filtroProveedor = string.Empty;
            _filtroProvEnabled = true;
            _filtroMoneda = string.Empty;
            _filtroFPago = string.Empty;
            _listEstado = new List<string>();
            // This has to come after _listEstado is created, since loadComboEstado adds to that
            // list.
            loadComboEstado();
            _containerPagos = new BusinessContainer<NodoFacturaDeCompraVencimiento>();
        }

        public string ActiveSearch { get; set; }

        /// <summary>
        /// A plain property with no change notification. Replacing the grid manager after
        /// initGridPagos means that columns must be built again by calling loadPagos(true).
        /// </summary>
        public GridManager GrdMgr
        {
            get
            {
                return _grdMgr;
            }
            set
            {
                _grdMgr = value;
            }
        }

        public DateTime FiltroFechaD
        {
            get
            {
                return _filtroFechaD;
            }
            set
            {
                _filtroFechaD = value;
                this.OnPropertyChanged("FiltroFechaD");
            }
        }

        public DateTime FiltroFechaH
        {
            get
            {
                return _filtroFechaH;
            }
            set
            {
                _filtroFechaH = value;
                this.OnPropertyChanged("FiltroFechaH");
            }
        }

        public string FiltroEmpresa
        {
            get
            {
                return _filtroEmpresa;
            }
            set
            {
                _filtroEmpresa = value;
                this.OnPropertyChanged("FiltroEmpresa");
            }
        }

        public bool FiltroEmpresaEnabled
        {
            get
            {
                return _filtroEmpresaEnabled;
            }
            set
            {
                _filtroEmpresaEnabled = value;
                this.OnPropertyChanged("FiltroEmpresaEnabled");
            }
        }

        public string FiltroProveedor
        {
            get
            {
                return _filtroProveedor;
            }
            set
            {
                _filtroProveedor = value;
                this.OnPropertyChanged("FiltroProveedor");
            }
        }

        public bool FiltroProveedorEnabled
        {
            get
            {
                return _filtroProvEnabled;
            }
            set
            {
                _filtroProvEnabled = value;
                this.OnPropertyChanged("FiltroProveedorEnabled");
            }
        }

        public string FiltroMoneda
        {
            get
            {
                return _filtroMoneda;
            }
            set
            {
                _filtroMoneda = value;
                this.OnPropertyChanged("FiltroMoneda");
            }
        }

        public string FiltroFPago
        {
            get
            {
                return _filtroFPago;
            }
            set
            {
                _filtroFPago = value;
                this.OnPropertyChanged("FiltroFPago");
            }
        }

        public IEnumerable EstadoSource
        {
            get
            {
                return _EstadoSource;
            }
            set
            {
                _EstadoSource = value;
                this.OnPropertyChanged("EstadoSource");
            }
        }

        public int SelectedEstadoIndex
        {
            get
            {
                return _selectedEstadoIndex;
            }
            set
            {
                _selectedEstadoIndex = value;
                this.OnPropertyChanged("SelectedEstadoIndex");
            }
        }

        private bool datosAnticipos;
        /// <summary>
        /// Every real change resets CargarSoloDatosAnticipos to false. The sub-option is enabled
        /// only while DatosAnticipos is true, so the two flags go to the service in a consistent
        /// state. The extra anticipo columns appear only after the grid is rebuilt with
        /// loadPagos(true).
        /// </summary>
        public bool DatosAnticipos
        {
            get
            {
                return datosAnticipos;
            }
            set
            {
                // Assigning the same value again does nothing, so a rebind does not clear a
                // sub-option the user already chose.
                if (datosAnticipos != value)
                {
                    this.datosAnticipos = value;
                    if (datosAnticipos)
                    {
                        CargarSoloDatosAnticipos = false;
                        this.CargarSoloDatosAnticiposIsEnabled = true;
                    }
                    else
                    {
                        CargarSoloDatosAnticipos = false;
                        this.CargarSoloDatosAnticiposIsEnabled = false;
                    }
                    this.OnPropertyChanged("DatosAnticipos");
                }
            }
        }

        private bool cargarSoloDatosAnticipos;
        public bool CargarSoloDatosAnticipos
        {
            get
            {
                return cargarSoloDatosAnticipos;
            }
            set
            {
                // Notifies only on a real change, which also keeps the DatosAnticipos setter from
                // raising redundant events when it resets this flag.
                if (cargarSoloDatosAnticipos != value)
                {
                    cargarSoloDatosAnticipos = value;
                    this.OnPropertyChanged("CargarSoloDatosAnticipos");
                }
            }
        }

        private bool cargarSoloDatosAnticiposIsEnabled;
        public bool CargarSoloDatosAnticiposIsEnabled
        {
            get
            {
                return cargarSoloDatosAnticiposIsEnabled;
            }
            set
            {
                if (cargarSoloDatosAnticiposIsEnabled != value)
                {
                    cargarSoloDatosAnticiposIsEnabled = value;
                    this.OnPropertyChanged("CargarSoloDatosAnticiposIsEnabled");
                }
            }
        }
        /// <summary>
        /// The first step of a count-then-read chain. Nothing is read here; the rows arrive later
        /// through countPagosCallback and readPagosCallback. Pass true to rebuild the grid columns,
        /// for example after DatosAnticipos changes.
        /// </summary>
        public void loadPagos(bool isFirstLoad)
        {
            try
            {

                // Empties the current row set before the new query, so a search with zero results
                // does not leave stale rows behind.
                _containerPagos.Clear();
                if (isFirstLoad)
                    initGridPagos();

                // The tick count is copied unchanged and only the Kind is set to Utc. Local
                // midnight therefore travels as 00:00 marked as UTC, with no time-zone shift
                // applied to the value.
                DateTime fromDate = new DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
                DateTime toDate = new DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);
                // With TipoBusqueda set to BUSQUEDA_PROVEEDOR and CodProveedor set to 42, the
                // supplier filter sent is "42", whatever FiltroProveedor holds.
                string filtroProv = TipoBusqueda == Constants.BUSQUEDA_PROVEEDOR ? CodProveedor.ToString() : FiltroProveedor;
                string filtroEmpresa = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmpresa;
                base.IsBusy = true;
                // The operation is addressed by name, and its arguments are positional. They must
                // stay in this order and match the read call in countPagosCallback, which adds
                // only the two page bounds at the end.
                BrickControlService.Begin("CountNodosFacturaCompraVencimiento", this.countPagosCallback, null, fromDate, toDate, filtroEmpresa, filtroProv, FiltroMoneda,
                   ((Usuario)UserInfo.CurrentUser).Codigo, FiltroFPago, SelectedEstadoIndex, TipoBusqueda, DatosAnticipos, CargarSoloDatosAnticipos);

                if (!isFirstLoad)
                    base.IsBusy = true;
            }
            catch (System.Exception ex)
            {
                // Only exceptions thrown while building or sending the request land here. Service
                // failures arrive later through the callback instead.
                base.InformException = ex;
            }
        }

        /// <summary>
        /// Runs when the count request completes and marshals back to the UI thread before it
        /// touches GrdMgr or bound properties. The count sets GrdMgr.TotalCount, which drives
        /// pagination. When the count is zero, busy is cleared and no read is sent. Otherwise the
        /// filters are recomputed from the current property values and sent with the page window
        /// from GrdMgr.
        /// </summary>
        private void countPagosCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    // A service failure comes back as an Exception in ReturnValue. Casting it and
                    // throwing sends it to the catch, which shows message B092. If the value is
                    // some other Exception type, the cast itself throws, and the outcome is the
                    // same.
                    if (clientEventArgs.ReturnValue is Exception == false)
                    {
                        this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        if (this.GrdMgr.TotalCount > 0)
                        {
                            DateTime fromDate = new DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
                            DateTime toDate = new DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);
                            string filtroProv = TipoBusqueda == Constants.BUSQUEDA_PROVEEDOR ? CodProveedor.ToString() : FiltroProveedor;
                            string filtroEmpresa = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmpresa;
                            BrickControlService.Begin("ReadNodosFacturaCompraVencimiento", this.readPagosCallback, null, fromDate, toDate, filtroEmpresa, filtroProv, FiltroMoneda,
                                ((Usuario)UserInfo.CurrentUser).Codigo, FiltroFPago, SelectedEstadoIndex, TipoBusqueda,
                                this.DatosAnticipos, this.CargarSoloDatosAnticipos,
                                this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                        }
                        else
                            base.IsBusy = false;
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (System.Exception)
                {
                    // Clears busy on every failure path, so the busy indicator does not stay on
                    // after an error.
                    base.IsBusy = false;
                    base.MsgException = Mensajes.get("B092");
                }
            });
        }

        /// <summary>
        /// Sets the grid features and then adds the columns in display order. Four anticipo columns
        /// go after the origin-currency amount, and one more goes after the base-currency amount,
        /// only when DatosAnticipos is true at the time of this call. Start is called last, once
        /// every column is defined.
        /// </summary>
        public void initGridPagos()
        {
            try
            {
                this.GrdMgr.Autosave = false;
                this.GrdMgr.AllowPagination = true;
                this.GrdMgr.AllowRecordFilter = true;
                this.GrdMgr.AllowSorting = true;
                this.GrdMgr.AllowGroupBy = true;
                this.GrdMgr.AllowSumary = true;
                this.GrdMgr.UseAddRowFeature = false;
                this.GrdMgr.AllowDelete = false;
                // Removes the previous columns so that repeated first loads do not duplicate them.
                this.GrdMgr.ClearColumns();

                this.GrdMgr.addColumn("EmpresaNombre", "", "", Translator.Translate("Empresa"), false, true, 250, 200);
                this.GrdMgr.addColumn("DelegacionNombre", "", "", Translator.Translate("Delegacion"), false, true, 250, 200);
                this.GrdMgr.addColumn("ProveedorNombre", "", "", Translator.Translate("Proveedor"), false, true, 250, 200);
                this.GrdMgr.addDateColumn("FacturaFechaVencimiento", "", "", Translator.Translate("Fecha de Vencimiento"), false, true, 130);
                this.GrdMgr.addColumn("FacturaVencimientoTipoDocumentoNombre", "", "", Translator.Translate("Forma de Pago"), false, true, 250, 160);
                this.GrdMgr.addColumn("FacturaMonedaNombre", "", "", Translator.Translate("Moneda Origen"), false, true, 250, 150);
                this.GrdMgr.addDecimalColumn("FacturaVencimientoImporteMO", "", "", Translator.Translate("Importe Moneda Origen"), false, true, true, 0, 2, 200);

                if (DatosAnticipos)
                {
                    this.GrdMgr.addColumn("FacturaVencimientoAnticipoCodigo", "", "", Translator.Translate("Anticipo código"), false, true, 50, 50);
                    this.GrdMgr.addDecimalColumn("FacturaVencimientoAnticipoMonedaOrigen", "", "", Translator.Translate("Anticipo Moneda Origen"), false, true, true, 0, 2, 200);
                    this.GrdMgr.addColumn("DescripcionProyecto", "", "", Translator.Translate("Anticipo Proyecto"), false, true, 250, 200);
                    this.GrdMgr.addColumn("DescripcionPedidoDeCompra", "", "", Translator.Translate("Anticipo P.Compra"), false, true, 50, 50);
                }

                this.GrdMgr.addColumn("FacturaVencimientoEstado", "", "", Translator.Translate("Estado"), false, true, 250, 90);
                this.GrdMgr.addDateColumn("FacturaFechaVencimientoPago", "", "", Translator.Translate("Fecha de Pago"), false, true, 150);
                this.GrdMgr.addColumn("EmpresaMonedaBaseNombre", "", "", Translator.Translate("Moneda Base"), false, true, 250, 160);
                this.GrdMgr.addDecimalColumn("FacturaVencimientoImporteMB", "", "", Translator.Translate("Importe Moneda Base"), false, true, true, 0, 2, 200);

                if (DatosAnticipos)
                    this.GrdMgr.addDecimalColumn("FacturaVencimientoAnticipoMonedaBase", "", "", Translator.Translate("Anticipo Moneda Base"), false, true, true, 0, 2, 200);

                this.GrdMgr.addImageColumn("ImgTipoFactura", string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
                // The only clickable column. It is keyed by FAC_NUMERO so that handlers elsewhere
                // can recognise it.
                this.GrdMgr.addHyperLinkColumn(FAC_NUMERO, string.Empty, string.Empty, Translator.Translate("Número de Factura"), "Entidad", false, true, 15, 120, true);
                this.GrdMgr.addDateColumn("FacturaFecha", "", "", Translator.Translate("Fecha de Factura"), false, true, 150);
                this.GrdMgr.addDecimalColumn("FacturaVencimientoNumero", "", "", Translator.Translate("Número de Vencimiento"), false, true, false, 0, 0, 150);
                this.GrdMgr.addDateColumn("FacturaFechaTipoCambio", "", "", Translator.Translate("Fecha Tipo de Cambio"), false, true, 190);
                this.GrdMgr.addDecimalColumn("FacturaTipoCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 140);
                this.GrdMgr.Start();
            }
            catch (Exception ex)
            {
                // Passes any failure on to the caller. When called from loadPagos, it ends up in
                // InformException and the count request is not sent.
                throw (ex);
            }
        }

        /// <summary>
        /// Completes the chain begun by loadPagos. Busy is cleared first, so it is off whether the
        /// read succeeds or fails. On success the container is replaced, the state texts are
        /// translated, and the grid is rebound and refreshed.
        /// </summary>
        private void readPagosCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    base.IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception == false)
                    {
                        // A new container object replaces the cleared one. The grid keeps showing
                        // the old reference until SetSource below.
                        _containerPagos = clientEventArgs.LoadResult<BusinessContainer<NodoFacturaDeCompraVencimiento>>();
                        // This must run before SetSource so the grid shows the translated state
                        // text and not the raw code.
                        TraducirColumna();
                        this.GrdMgr.SetSource(typeof(NodoFacturaDeCompraVencimiento), _containerPagos);
                        this.GrdMgr.Refresh();
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (System.Exception)
                {
                    base.IsBusy = false;
                    base.MsgException = Mensajes.get("B092");
                }
            });
        }

        /// <summary>
        /// Rewrites FacturaVencimientoEstado in place. "PEN" becomes the translated "Pendiente",
        /// and any other value, null included, becomes "Pagado". Once rewritten, the field no
        /// longer holds "PEN", so this must run only once on each freshly read container.
        /// </summary>
        private void TraducirColumna()
        {
            foreach (NodoFacturaDeCompraVencimiento nodoFacVen in _containerPagos)
            {
                if (nodoFacVen.FacturaVencimientoEstado == "PEN")
                    nodoFacVen.FacturaVencimientoEstado = Utility.Translator.Translate("Pendiente");
                else
                    nodoFacVen.FacturaVencimientoEstado = Utility.Translator.Translate("Pagado");
            }
        }

        /// <summary>
        /// Maps FacturaTipo to an image resource path. "O", "AO" and "RM" each get their own image;
        /// a null node or any other type leaves ImgTipoFactura unchanged.
        /// </summary>
        public void setImgTipoFactura(NodoFacturaDeCompraVencimiento nodoFacturaDeCompraVencimiento)
        {
            if (nodoFacturaDeCompraVencimiento != null)
            {
                if (nodoFacturaDeCompraVencimiento.FacturaTipo == "O") //Factura sin articulos
                    nodoFacturaDeCompraVencimiento.ImgTipoFactura = "/SolnoRen;component/Imagenes/Facturas/NoItems.png";
                else if (nodoFacturaDeCompraVencimiento.FacturaTipo == "AO") //Factura con articulos
                    nodoFacturaDeCompraVencimiento.ImgTipoFactura = "/SolnoRen;component/Imagenes/Facturas/WithItems.png";
                else if (nodoFacturaDeCompraVencimiento.FacturaTipo == "RM") //Recepcion de mercancia
                    nodoFacturaDeCompraVencimiento.ImgTipoFactura = "/SolnoRen;component/Imagenes/Almacenes/Reception.png";
            }
        }

        /// <summary>
        /// Forwards a message to the OnMessageError subscribers. With no subscriber, the message is
        /// silently dropped.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana, Zalvovex.BrickControl.Util.Constantes.InformMessageButton button)
        {
            if (OnMessageError != null)
                OnMessageError(titulo, mensaje, ventana, button);
        }

        private void loadComboEstado()
        {
            _listEstado.Add(Utility.Translator.Translate("Todos"));
            _listEstado.Add(Utility.Translator.Translate("Pendientes"));
            _listEstado.Add(Utility.Translator.Translate("Pagados"));
            EstadoSource = _listEstado;
            SelectedEstadoIndex = 0;
        }

        /// <summary>
        /// Does nothing when the last count was zero or no count has arrived, and shows no message
        /// in that case. Otherwise it sends the current filters, the total count and the raw date
        /// range to the print operation. Here the dates are sent without the Utc relabelling that
        /// loadPagos applies.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (GrdMgr.TotalCount > 0)
                {
                    base.IsBusy = true;
                    // Fourteen translated strings, where an embedded \n splits a long caption over
                    // lines. This list has no anticipo captions, whatever DatosAnticipos holds.
                    string[] headers = {Utility.Translator.Translate("Listado de Pagos"),
                                        Utility.Translator.Translate("Empresa"),
                                        Utility.Translator.Translate("Proveedor"),
                                        Utility.Translator.Translate("Fecha de Vencimiento"),
                                        Utility.Translator.Translate("Forma de Pago"),
                                        Utility.Translator.Translate("Moneda Origen"),
                                        Utility.Translator.Translate("Importe \nMoneda \nOrigen"),
                                        Utility.Translator.Translate("Estado"),
                                        Utility.Translator.Translate("Fecha de Pago"),
                                        Utility.Translator.Translate("Moneda Base"),
                                        Utility.Translator.Translate("Importe \nMoneda \nBase"),
                                        Utility.Translator.Translate("Número Factura"),
                                        Utility.Translator.Translate("Fecha Factura"),
                                        Utility.Translator.Translate("Número de \nVencimiento")};
                    string filtroProv = TipoBusqueda == Constants.BUSQUEDA_PROVEEDOR ? CodProveedor.ToString() : FiltroProveedor;
                    string filtroEmpresa = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmpresa;
                    // A positional array: company, supplier, currency, payment method, state index
                    // as text, then search type. Its order has to match what the print operation
                    // expects.
                    string[] Filters = { filtroEmpresa, filtroProv, FiltroMoneda, FiltroFPago, SelectedEstadoIndex.ToString(), TipoBusqueda };
                    BrickControlService.Begin("ImprimirInformeBC", this.imprimirCallback, null, "Pagos", UserInfo.UserName,
                           headers, Filters, GrdMgr.TotalCount, FiltroFechaD, FiltroFechaH);
                }
            }
            catch (System.Exception)
            {
                base.IsBusy = false;
                base.MsgException = Utility.Translator.Translate("Error al imprimir listado de Pagos");
            }
        }

        /// <summary>
        /// Clears busy first, then opens the returned file path in a new window. Out of browser,
        /// HtmlPage is unavailable, so a hyperlink button is clicked from code; in the browser,
        /// HtmlPage.Window.Navigate is used. An empty path, a null path (which makes new Uri throw)
        /// or a service failure all reach the catch and show the print error message.
        /// </summary>
        private void imprimirCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(delegate()
            {
                try
                {
                    base.IsBusy = false;

                    if (clientEventArgs.ReturnValue is Exception == false)
                    {
                        string pathFile = clientEventArgs.LoadResult<string>();
                        if (pathFile != string.Empty)
                        {
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                MyHyperlinkButton MyBoton = new MyHyperlinkButton();
                                MyBoton.NavigateUri = new Uri(pathFile);
                                MyBoton.TargetName = "_blank";
                                MyBoton.ClickMe();
                            }
                            else
                                HtmlPage.Window.Navigate(new Uri(pathFile), "blank");
                        }
                        else
                            throw clientEventArgs.ReturnValue as FaultException;
                    }
                    else
                    {
                        // Busy was already cleared at the start of the callback, so this only
                        // repeats that state before the failure is thrown to the catch.
                        base.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (System.Exception)
                {
                    base.MsgException = Utility.Translator.Translate("Error al imprimir listado de Pagos");
                }
            });
        }
    }
}
