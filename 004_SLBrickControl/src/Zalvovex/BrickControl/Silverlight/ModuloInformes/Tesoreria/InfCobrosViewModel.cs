/*
 * Runs a collections report over invoice due dates. Filter values bound by the view feed a
 * two-step service query: a count first, then, only if the count is positive, the page of
 * FacturaDeVentaVencimiento rows between GrdMgr.BeginCount and GrdMgr.EndCount. The count callback
 * chains into the read call, and the read callback replaces the container, fills each row's Estado
 * and rebinds the grid. GrdMgr must be assigned and configured through initGridCobros before
 * loadCobros or Imprimir run, because both paths dereference it. Imprimir sends the same filters
 * plus translated headings to a print service and opens the returned URL. IsBusy is raised when a
 * request starts and lowered in the callbacks or their error handlers.
 */
using System;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using System.Collections;
using System.ServiceModel;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.UserControls;
using System.Windows;
using System.Windows.Browser;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Tesoreria
{
    public class InfCobrosViewModel : ViewModelBase
    {
        /// <summary>
        /// Chooses where the customer and company codes come from. BUSQUEDA_CLIENTE makes
        /// CodCliente replace FiltroCliente, and BUSQUEDA_EMPRESA makes CodEmpresa replace
        /// FiltroEmpresa. Any other value keeps both filters. The value is also passed unchanged to
        /// the count, read and print calls.
        /// </summary>
        public String TipoBusqueda
        {
            get;
            set;
        }

        /// <summary>
        /// Read only when TipoBusqueda is BUSQUEDA_CLIENTE, and then sent as text, so 42 becomes
        /// "42" in place of FiltroCliente.
        /// </summary>
        public Int32 CodCliente
        {
            get;
            set;
        }

        /// <summary>
        /// Read only when TipoBusqueda is BUSQUEDA_EMPRESA, where it is sent instead of
        /// FiltroEmpresa.
        /// </summary>
        public String CodEmpresa
        {
            get;
            set;
        }

        /// <summary>
        /// Raised only by procesarMensaje; when nothing is subscribed, the message is dropped.
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;
        public delegate void OnMessageErrorHandler(String titulo, String mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana, Zalvovex.BrickControl.Util.Constantes.InformMessageButton button);

        #region Construcción

        /// <summary>
        /// Defaults the date range to the last 30 days, from midnight 30 days ago to midnight
        /// today. The text filters start empty, the company and customer filters start editable,
        /// and the Estado combo is filled with index 0 selected.
        /// </summary>
        public InfCobrosViewModel()
            : base()
        {
            TipoBusqueda = Constants.BUSQUEDA_NORMAL;
            IsBusy = false;
            _filtroFechaD = DateTime.Today.Date.AddDays(-30);
            _filtroFechaH = DateTime.Today.Date;
            _filtroEmpresa = string.Empty;
            _filtroEmpresaEnabled = true;
            _filtroCliente = string.Empty;
            _filtroClienteEnabled = true;
            _filtroMoneda = string.Empty;
            _filtroFPago = string.Empty;
            _listEstado = new List<string>();
            // loadComboEstado adds to _listEstado, so the list has to be created on the line above
            // first.
            loadComboEstado();
            // The container starts empty so that loadCobros can clear it before any read has
            // returned.
            _containerCobros = new BusinessContainer<FacturaDeVentaVencimiento>();

        }
        #endregion

        #region Propiedades

        /// <summary>
        /// Holds the rows of the last read. readCobrosCallback replaces the instance, and
        /// TraducirColumna walks it to set Estado.
        /// </summary>
        private BusinessContainer<FacturaDeVentaVencimiento> _containerCobros;

        public String ActiveSearch { get; set; }
        /// <summary>
        /// Assigned from outside this class; until then initGridCobros, Imprimir and the count and
        /// read callbacks would fail on a null reference.
        /// </summary>
        private GridManager _grdMgr;
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        private DateTime _filtroFechaD;
        public DateTime FiltroFechaD
        {
            get { return _filtroFechaD; }
            set { _filtroFechaD = value; OnPropertyChanged("FiltroFechaD"); }
        }

        private DateTime _filtroFechaH;
        public DateTime FiltroFechaH
        {
            get { return _filtroFechaH; }
            set { _filtroFechaH = value; OnPropertyChanged("FiltroFechaH"); }
        }

        private string _filtroEmpresa;
        public string FiltroEmpresa
        {
            get { return _filtroEmpresa; }
            set { _filtroEmpresa = value; OnPropertyChanged("FiltroEmpresa"); }
        }

        private bool _filtroEmpresaEnabled;
        public bool FiltroEmpresaEnabled
        {
            get { return _filtroEmpresaEnabled; }
            set { _filtroEmpresaEnabled = value; OnPropertyChanged("FiltroEmpresaEnabled"); }
        }

        private string _filtroCliente;
        public string FiltroCliente
        {
            get { return _filtroCliente; }
            set { _filtroCliente = value; OnPropertyChanged("FiltroCliente"); }
        }

        private bool _filtroClienteEnabled;
        public bool FiltroClienteEnabled
        {
            get { return _filtroClienteEnabled; }
            set { _filtroClienteEnabled = value; OnPropertyChanged("FiltroClienteEnabled"); }
        }

        private string _filtroMoneda;
        public string FiltroMoneda
        {
            get { return _filtroMoneda; }
            set { _filtroMoneda = value; OnPropertyChanged("FiltroMoneda"); }
        }

        private string _filtroFPago;
        public string FiltroFPago
        {
            get { return _filtroFPago; }
            set { _filtroFPago = value; OnPropertyChanged("FiltroFPago"); }
        }

        private List<string> _listEstado;

        private IEnumerable _EstadoSource;
        public IEnumerable EstadoSource
        {
            get { return _EstadoSource; }
            set { _EstadoSource = value; OnPropertyChanged("EstadoSource"); }
        }

        private int _selectedEstadoIndex = 0;
        public int SelectedEstadoIndex
        {
            get { return _selectedEstadoIndex; }
            set { _selectedEstadoIndex = value; OnPropertyChanged("SelectedEstadoIndex"); }
        }

        #endregion

        #region Métodos
        /// <summary>
        /// Starts a search by asking only for the row count. countCobrosCallback then decides
        /// whether to read a page, so the grid's total is known before any rows arrive.
        /// </summary>
        public void loadCobros()
        {
            try
            {
                this.IsBusy = true;

                //Limpiamos el container para que no se quede datos cacheados de una búsqueda anterior 
                //y al hacer el count los tengo en cuenta.
                //Además para que le container refresque las filas debemos decirlo explícitamente mediante un Refresh.
                _containerCobros.Clear();

                // The ticks are copied into a DateTime marked UTC, so the same clock value is sent
                // with a UTC kind instead of the local kind the filters carry.
                DateTime loteFechaD = new DateTime(this.FiltroFechaD.Ticks, DateTimeKind.Utc);
                DateTime loteFechaH = new DateTime(this.FiltroFechaH.Ticks, DateTimeKind.Utc);

                // Resolves the codes the same way as the read and print paths. With TipoBusqueda
                // set to BUSQUEDA_CLIENTE and CodCliente 7, "7" is sent even if FiltroCliente
                // holds other text.
                string codCliente = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : this.FiltroCliente;
                string codEmpresa = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : this.FiltroEmpresa;
                // The argument order must match the service operation. The read call later repeats
                // these arguments, adds a false flag and appends the page bounds.
                BrickControlService.Begin("CountInfFacturaDeVentaVencimientos",
                    countCobrosCallback, null, loteFechaD, loteFechaH, codEmpresa, codCliente, this.FiltroMoneda, ((Usuario)UserInfo.CurrentUser).Codigo, this.FiltroFPago, this.SelectedEstadoIndex, this.TipoBusqueda);
            }
            catch (Exception exc)
            {
                InformException = exc;
            }
        }

        /// <summary>
        /// Receives the count and runs its work through UiThread.BeginInvoke, because it touches
        /// GrdMgr and bound properties. A positive count triggers the page read. A zero count just
        /// ends the busy state and leaves the cleared container on screen.
        /// </summary>
        private void countCobrosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount drives the grid's pagination and also gates Imprimir, which
                        // prints nothing while it is 0.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        if (GrdMgr.TotalCount > 0)
                        {
                            // The filters are read again here rather than reused from loadCobros,
                            // so the read uses whatever values the properties hold when the count
                            // returns.
                            DateTime loteFechaD = new DateTime(this.FiltroFechaD.Ticks, DateTimeKind.Utc);
                            DateTime loteFechaH = new DateTime(this.FiltroFechaH.Ticks, DateTimeKind.Utc);

                            string codCliente = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : this.FiltroCliente;
                            string codEmpresa = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : this.FiltroEmpresa;
                            // BeginCount and EndCount come from the grid's current page, so only
                            // that window of rows is requested.
                            BrickControlService.Begin("ReadInfFacturaDeVentaVencimientos",
                                readCobrosCallback, null, loteFechaD, loteFechaH, codEmpresa, codCliente, this.FiltroMoneda, ((Usuario)UserInfo.CurrentUser).Codigo, this.FiltroFPago, this.SelectedEstadoIndex, false, TipoBusqueda, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        // A returned exception is rethrown so the catch below treats service
                        // faults and local failures alike. Both end with message B092 and IsBusy
                        // cleared.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B092");
                }
            });
        }

        /// <summary>
        /// Configures a read-only, paged grid with filtering, sorting, grouping and summaries. The
        /// column names must match FacturaDeVentaVencimiento property names, because the grid is
        /// later bound to that type.
        /// </summary>
        public void initGridCobros()
        {
            try
            {
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.AllowSumary = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                // Clearing first keeps a repeated call from adding every column a second time.
                GrdMgr.ClearColumns();

                //Columnas Grid Cobros   
                GrdMgr.addColumn("EmpresaToString", "", "", Translator.Translate("Empresa"), false, true, 250, 200);
                GrdMgr.addColumn("DelegacionToString", "", "", Translator.Translate("Delegación"), false, true, 255, 200);
                GrdMgr.addColumn("ClienteToString", "", "", Translator.Translate("Cliente"), false, true, 255, 200);
                GrdMgr.addDateColumn("FechaVencimiento", "", "", Translator.Translate("Fecha de Vencimiento"), false, true, 110);
                GrdMgr.addColumn("FormaDePagoToString", "", "", Translator.Translate("Forma de Pago"), false, true, 255, 160);
                GrdMgr.addColumn("MonedaOriToString", "", "", Translator.Translate("Moneda Origen"), false, true, 255, 160);
                GrdMgr.addDecimalColumn("ImpMOrigen", "", "", Translator.Translate("Importe Moneda Origen"), false, true, true, 0, 2, 190);
                GrdMgr.addColumn("Estado", "", "", Translator.Translate("Estado"), false, true, 250, 90);
                GrdMgr.addDateColumn("FechaCobro", "", "", Translator.Translate("Fecha de Cobro"), false, true, 150);
                GrdMgr.addColumn("MonedaBaseToString", "", "", Translator.Translate("Moneda Base"), false, true, 255, 160);
                GrdMgr.addDecimalColumn("ImpMConver", "", "", Translator.Translate("Importe Moneda Base"), false, true, true, 0, 2, 200);

                // Displays the image path that setImgTipoFactura stores in ImgTipoFactura.
                GrdMgr.addImageColumn("ImgTipoFactura", String.Empty, string.Empty, Translator.Translate("Tipo"), 60);
                GrdMgr.addColumn("Serie", "", "", Translator.Translate("Serie"), false, true, 255, 160);
                GrdMgr.addDecimalColumn("NroFactura", "", "", Translator.Translate("Número de Factura"), false, true, false, 0, 0, 160);
                GrdMgr.addDateColumn("FechaFactura", "", "", Translator.Translate("Fecha de Factura"), false, true, 100);
                GrdMgr.addDateColumn("FechaTipoCambio", "", "", Translator.Translate("Fecha Tipo de Cambio"), false, true, 100);
                GrdMgr.addDecimalColumn("TipoCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 140);

                // Called after all the columns are added, so the grid starts with the full column
                // set.
                GrdMgr.Start();
            }
            catch (Exception exp)
            {
                throw exp;
            }
            
        }

        /// <summary>
        /// Receives the page of rows on the UI thread. IsBusy is cleared before anything else, so
        /// it drops even if loading the result fails.
        /// </summary>
        private void readCobrosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // A new container from the service replaces the old one. It reaches the
                        // grid through SetSource, not by refilling the cleared instance.
                        _containerCobros = clientEventArgs.LoadResult<BusinessContainer<FacturaDeVentaVencimiento>>();

                        GrdMgr.SetSource(typeof(FacturaDeVentaVencimiento), _containerCobros);
                        // Estado is filled in before Refresh, so the rows show it on their first
                        // paint.
                        TraducirColumna();
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B092");
                }
            });
        }

        /// <summary>
        /// Derives each row's Estado from FechaCobro. A date at or before DateUtil.MinValue, or
        /// equal to DateUtil.NullValueGenexus, counts as unpaid and shows the translated
        /// "Pendiente". Any later date shows "Cobrado". For example, a row whose FechaCobro equals
        /// DateUtil.MinValue reads "Pendiente".
        /// </summary>
        private void TraducirColumna()
        {
            foreach (FacturaDeVentaVencimiento fdvv in _containerCobros)
            {
                if (fdvv.FechaCobro <= DateUtil.MinValue || fdvv.FechaCobro == DateUtil.NullValueGenexus)
                {
                    fdvv.Estado = Translator.Translate("Pendiente");
                }
                else
                {
                    fdvv.Estado = Translator.Translate("Cobrado");
                }
            }
        }

        /// <summary>
        /// Picks the row icon from the length of Serie. "A" (length 1) gets the sales-invoice
        /// image, and a five-character series gets the project-certification image. Longer series
        /// keep their current value, a null row is ignored, and Serie itself must not be null.
        /// </summary>
        public void setImgTipoFactura(FacturaDeVentaVencimiento facturaDeVentaVencimiento)
        {
            if (facturaDeVentaVencimiento != null)
            {
                if (facturaDeVentaVencimiento.Serie.Length < 5)
                {
                    facturaDeVentaVencimiento.ImgTipoFactura = "/SolnoRen;component/Imagenes/Menu/facturas-de-venta.png";
                }
                else if (facturaDeVentaVencimiento.Serie.Length == 5)
                {
                    facturaDeVentaVencimiento.ImgTipoFactura = "/SolnoRen;component/Imagenes/Menu/facturacion-de-certificacion-de-proyecto.png";
                }
            } 
            
        }

        /// <summary>
        /// Forwards the message to OnMessageError subscribers, with the same four arguments.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana, Zalvovex.BrickControl.Util.Constantes.InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        /// <summary>
        /// The items are added in a fixed order because SelectedEstadoIndex is sent as a position.
        /// Reordering them would change what each index means to the service.
        /// </summary>
        private void loadComboEstado()
        {
            _listEstado.Add(Translator.Translate("Todos"));
            _listEstado.Add(Translator.Translate("Pendientes"));
            _listEstado.Add(Translator.Translate("Cobrados"));

            EstadoSource = _listEstado;
            SelectedEstadoIndex = 0;          
        }

        /// <summary>
        /// Prints only when the last count found rows. With TotalCount at 0 the method does nothing
        /// and IsBusy stays unchanged.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (GrdMgr.TotalCount > 0)
                {
                    IsBusy = true;

                    // The first entry is the report title and the rest are column headings in
                    // print order. There are fewer headings than grid columns, and the embedded
                    // line breaks split each amount heading over three lines.
                    string[] titulo = new string[] { Translator.Translate("Listado de Cobros"), 
                                                    Translator.Translate("Empresa"),
                                                    Translator.Translate("Cliente"),
                                                     Translator.Translate("Fecha de Vencimiento"), 
                                                     Translator.Translate("Forma de Pago"),
                                                     Translator.Translate("Moneda Origen"),
                                                     Translator.Translate("Importe \nMoneda \nOrigen"),
                                                     Translator.Translate("Estado"),
                                                     Translator.Translate("Fecha de Cobro"),
                                                     Translator.Translate("Moneda Base"),
                                                     Translator.Translate("Importe \nMoneda \nBase"), 
                                                     Translator.Translate("Serie"), 
                                                     Translator.Translate("Número Factura"), 
                                                     Translator.Translate("Fecha Factura") };

                    string codCliente = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : this.FiltroCliente;
                    string codEmpresa = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : this.FiltroEmpresa;
                    // The service reads these by position: company, customer, currency, payment
                    // method, Estado index as text, and search type.
                    string[] filtros = new string[] {codEmpresa, 
                                                     codCliente,                                                     
                                                     this.FiltroMoneda,
                                                     this.FiltroFPago,
                                                     this.SelectedEstadoIndex.ToString(),
                                                     this.TipoBusqueda
                                                    };

                    // Unlike the count and read calls, the dates go out as the raw filter values,
                    // without being marked UTC. TotalCount is passed along with them.
                    BrickControlService.Begin("ImprimirInformeBC",
                                imprimirCallback, null, "Cobros", UserInfo.UserName, titulo, filtros, GrdMgr.TotalCount, this.FiltroFechaD, this.FiltroFechaH);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al imprimir listado de Cobros");
            }            
        }

        /// <summary>
        /// Expects the service to return the URL of the generated report. A non-empty URL is opened
        /// in a new window. An empty URL or a returned error leads to the translated print error
        /// message.
        /// </summary>
        private void imprimirCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string urlImpresion = clientEventArgs.LoadResult<string>();
                        if (urlImpresion != String.Empty)
                        {
                            // When the application runs out of browser, the URL is opened by a
                            // MyHyperlinkButton with target _blank that is clicked from code.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                MyHyperlinkButton hyperLink = new MyHyperlinkButton();
                                hyperLink.NavigateUri = new Uri(urlImpresion);
                                hyperLink.TargetName = "_blank";
                                hyperLink.ClickMe();
                            }
                            else
                            {
                                // Inside the browser, the page window opens the URL with the
                                // target name "blank".
                                HtmlPage.Window.Navigate(new Uri(urlImpresion), "blank");
                            }
                        }
                        else
                        {
                            // ReturnValue is the URL string here, so the cast yields null.
                            // Throwing it still raises an exception, and the catch below shows the
                            // print error.
                            throw (clientEventArgs.ReturnValue as FaultException);
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }

                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al imprimir listado de Cobros");
                }
            });
        }
        #endregion

    }
}
