/*
 * Backs a sales-invoice report shown in a paged grid, with date, company, client, currency, series
 * and reference filters that raise change notifications for binding. GrdMgr must be assigned and
 * initColumnGrid run before loading, because every callback reads or feeds that grid manager.
 * Loading takes two service round trips: loadFacturasDeVenta asks for a row count, and its
 * callback asks for only the current page using the grid's BeginCount and EndCount, then binds the
 * result. expandLevel fetches the lines of one invoice on demand, and Imprimir asks the service
 * for a printable report and opens the returned path. Every service callback is marshalled back to
 * the UI thread before it touches bound state.
 */
using System;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using System.Windows;
using System.Windows.Browser;
using System.ServiceModel;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Ingresos
{
	public class InfFacturasDeVentaViewModel : BrickControl.ViewModel.ViewModelBase
	{
		#region Variables Privadas
		/// <summary>
		/// Holds the invoices most recently bound to the grid; each read replaces it with a new
		/// instance, and loadFacturasDeVenta clears the instance currently held before asking for a
		/// new count.
		/// </summary>
		private BusinessContainer<FacturaDeVenta> _containerFacturas;
        GridManager _grdMgr;
		private DateTime _filtroFechaD;
		private DateTime _filtroFechaH;
		private string _filtroEmpr;
		private bool _filtroEmprEnabled;
		private string _filtroCli;
		private bool _filtroCliEnabled;
		private string _filtroMonO;
		private string _filtroSerie;
		private string _filtroReferencia;
		
		/// <summary>
		/// Decides which filters apply: with BUSQUEDA_EMPRESA the fixed CodEmpresa replaces the
		/// typed company filter, and with BUSQUEDA_CLIENTE CodCliente replaces the typed client
		/// filter.
		/// </summary>
		public string TipoBusqueda { get; set; }
		
		#endregion
		
		#region Propiedades

		/// <summary>
		/// Used as the client filter only when TipoBusqueda is BUSQUEDA_CLIENTE, sent as text, so a
		/// value of 0 is sent as "0".
		/// </summary>
		public int CodCliente { get; set; }
		public string CodEmpresa { get; set; }
		public event OnMessageErrorHandler OnMessageError;
		public event EventHandler EndNiveles;
		public string ActiveSearch { get; set; }

		/// <summary>
		/// Returns null whenever the grid's selected object is not a FacturaDeVenta, including when
		/// nothing is selected.
		/// </summary>
		public FacturaDeVenta FacturaVentaActiva
		{
			get {
				if(_grdMgr.GetSelectedObject() is FacturaDeVenta)
					return (FacturaDeVenta) _grdMgr.GetSelectedObject();
				else
					return null;
			}
		}

        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

		public DateTime FiltroFechaD
        {
            get { return _filtroFechaD; }
            set
            {
                _filtroFechaD = value;
                OnPropertyChanged("FiltroFechaD");
            }
        }

		public DateTime FiltroFechaH
		{
			get { return _filtroFechaH; }
			set
			{
				_filtroFechaH = value;
				OnPropertyChanged("FiltroFechaH");
			}
		}

		public string FiltroEmpresa
        {
            get { return _filtroEmpr; }
            set
            {
                _filtroEmpr = value;
                OnPropertyChanged("FiltroEmpresa");
            }
        }

		public bool FiltroEmpresaEnabled
		{
			get { return _filtroEmprEnabled; }
			set
			{
				_filtroEmprEnabled = value;
				OnPropertyChanged("FiltroEmpresaEnabled");
			}
		}

		public string FiltroCliente
		{
			get { return _filtroCli; }
			set
			{
				_filtroCli = value;
				OnPropertyChanged("FiltroCliente");
			}
		}
		
		public bool FiltroClienteEnabled
		{
			get { return _filtroCliEnabled; }
			set
			{
				_filtroCliEnabled = value;
				OnPropertyChanged("FiltroClienteEnabled");
			}
		}

        public string FiltroMonedaO
        {
            get { return _filtroMonO; }
            set
            {
                _filtroMonO = value;
                OnPropertyChanged("FiltroMonO");
            }
        }

        public string FiltroSerie
        {
            get { return _filtroSerie; }
            set
            {
                _filtroSerie = value;
                OnPropertyChanged("FiltroSerie");
            }
        }

        public string FiltroReferencia
         {
             get { return _filtroReferencia; }
             set
             {
                 _filtroReferencia = value;
                 OnPropertyChanged("FiltroReferencia");
             }
         }
		#endregion

        #region Metodos Publicos

        /// <summary>
        /// Starts in normal search mode, not busy, with a date range from thirty days before today
        /// up to today, both at midnight, and empty text filters.
        /// </summary>
        public InfFacturasDeVentaViewModel()
        {
            TipoBusqueda = Constants.BUSQUEDA_NORMAL;

            IsBusy = false;

			_filtroFechaD = DateTime.Today.Date.AddDays(-30);
			_filtroFechaH = DateTime.Today.Date;
			_filtroEmpr = string.Empty;
			_filtroEmprEnabled = true;
			_filtroCli = string.Empty;
			_filtroCliEnabled = true;
            _filtroMonO = string.Empty;
            _filtroSerie = string.Empty;
            _filtroReferencia = string.Empty;
            _containerFacturas = new BusinessContainer<FacturaDeVenta>();
        }

        /// <summary>
        /// Starts a report load; the count callback decides whether a page read follows. Any
        /// exception raised while building or sending the request clears the busy flag and shows
        /// message B092.
        /// </summary>
        public void loadFacturasDeVenta()
        {
            string filtroE, filtroC;

            try
            {
				_containerFacturas.Clear();
                IsBusy = true;
	            // Rebuilds the date from its ticks, changing only its Kind to UTC and keeping the
	            // clock time, so midnight on the chosen day is still midnight in the value sent.
	            var fechaDesde = new DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
	            var fechaHasta = new DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);
                // Picks the effective company and client filters; in BUSQUEDA_CLIENTE mode a typed
                // client filter is ignored and CodCliente is sent instead.
                filtroE = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmpresa;
                filtroC = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : FiltroCliente;

				BrickControlService.Begin("CountInfFacturasDeVenta", countFacturasDeVentaCallback, null,
                	filtroE, filtroC, FiltroMonedaO,
                    FiltroSerie, ((Usuario)UserInfo.CurrentUser).Codigo, fechaDesde, fechaHasta, TipoBusqueda, FiltroReferencia);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Zalvovex.BrickControl.Presentation.Mensajes.Mensajes.get("B092");
            }
        }

        /// <summary>
        /// Handles the count reply. It stores the count in GrdMgr.TotalCount, which pagination and
        /// Imprimir rely on, and issues the page read only when the count is positive.
        /// </summary>
        private void countFacturasDeVentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    // An exception in ReturnValue is rethrown below, so every service failure
                    // lands in the catch and shows the same B092 message as a failure to send.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        if (GrdMgr.TotalCount > 0)
                        {
	                        // The filters are read again from the current properties rather than
	                        // reused from the count request, so edits made while the count was in
	                        // flight change the page read but not the count.
	                        var fechaDesde = new DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
	                        var fechaHasta = new DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);
                            var filtroE = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmpresa;
                            var filtroC = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : FiltroCliente;
                            // Requests only the rows between GrdMgr.BeginCount and
                            // GrdMgr.EndCount, so the grid holds one page at a time while
                            // TotalCount reflects every match.
                            BrickControlService.Begin("ReadInfFacturasDeVenta", readFacturasDeVentaCallback, null,
                            	                      filtroE, filtroC, FiltroMonedaO,
                                FiltroSerie, ((Usuario)UserInfo.CurrentUser).Codigo, fechaDesde, fechaHasta, TipoBusqueda, GrdMgr.BeginCount, GrdMgr.EndCount, FiltroReferencia);
                        }
                        else
                        {
                            // With a count of zero no read is issued and the grid source is not
                            // replaced.
                            IsBusy = false;
                        }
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
        /// Handles the page reply: the busy flag is cleared first, and the invoices are bound to
        /// the grid and the grid is refreshed.
        /// </summary>
        private void readFacturasDeVentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerFacturas = clientEventArgs.LoadResult<BusinessContainer<FacturaDeVenta>>();
						// Appends one blank FacturaDeVentaLinea to each invoice before binding;
						// expandLevel later replaces the whole Lineas collection with the lines
						// returned by the service.
						if (_containerFacturas.Count > 0)
						{
							foreach(FacturaDeVenta fac in _containerFacturas)
							{
								fac.Lineas.Add(new FacturaDeVentaLinea());
							}
						}
						
                        GrdMgr.SetSource(typeof(FacturaDeVenta), _containerFacturas);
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
        /// Configures a read-only, pageable, filterable, sortable and groupable grid with
        /// summaries, then defines its columns. ClearColumns comes first, so calling this again
        /// does not duplicate columns, and Start runs only after every column is added.
        /// </summary>
        public void initColumnGrid()
        {
            try
            {
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.AllowSumary = true;
                GrdMgr.ClearColumns();
                // Invoice-level columns are bound to FacturaDeVenta properties; the ImgTipoFactura
                // image column shows the path set by setImgTipoFactura.
                GrdMgr.addColumn("EmpresaFactura", "", "", Translator.Translate("Empresa"), false, true, 250, 150);
				GrdMgr.addColumn("DelegacionFactura", "", "", Translator.Translate("Delegación"), false, true, 250, 150);
				GrdMgr.addColumn("ClienteNombre", "", "", Translator.Translate("Cliente"), false, true, 250, 200);
				GrdMgr.addImageColumn("ImgTipoFactura", string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
                GrdMgr.addColumn("Serie", "", "", Translator.Translate("Serie"), false, true, 250, 100);
				GrdMgr.addDecimalColumn("NroFactura", "", "", Translator.Translate("Número Factura"), false, true,
                                        false, 0, 0, 150);
                GrdMgr.addDateColumn("Fecha", "", "", Translator.Translate("Fecha Factura"), false, true, 120);
				GrdMgr.addColumn("FormaPagoFactura", "", "", Translator.Translate("Forma de Pago"), false, true, 250, 160);
				GrdMgr.addColumn("Referencia", "", "", Translator.Translate("Referencia"), false, true, 250, 160);

				// The origin-currency block and the base-currency block below mirror each other:
				// each has a currency name, then base, tax and total amounts with two decimals.
				GrdMgr.addColumn("MonedaOrigenNombre", "", "", Translator.Translate("Moneda Origen"), false, true, 250, 130);
				GrdMgr.addDecimalColumn("TotalBaseImponibleMO", "", "",
										Translator.Translate("Base Imponible Moneda Origen"), false, true, true,
										0, 2, 200);
				GrdMgr.addDecimalColumn("TotalImpuestoMO", "", "",
										Translator.Translate("Impuesto Moneda Origen"), false, true, true,
										0, 2, 200);
				GrdMgr.addDecimalColumn("ImpTotalMOrigen", "", "",
                                        Translator.Translate("Total Moneda Origen"), false, true, true,
										0, 2, 200);

                GrdMgr.addColumn("MonedaLegalNombre", "", "", Translator.Translate("Moneda Base"), false, true, 250, 120);
				GrdMgr.addDecimalColumn("TotalBaseImponibleMB", "", "",
										Translator.Translate("Base Imponible Moneda Base"), false, true, true,
										0, 2, 200);
				GrdMgr.addDecimalColumn("TotalImpuestoMB", "", "",
										Translator.Translate("Impuesto Moneda Base"), false, true, true,
										0, 2, 200);
				GrdMgr.addDecimalColumn("ImpTotalMConver", "", "",
                                        Translator.Translate("Total Moneda Base"), false, true, true,
										0, 2, 200);

                GrdMgr.addDateColumn("FechaTipoCambio", "", "", Translator.Translate("Fecha Tipo Cambio"), false, true, 130);
				// The exchange rate is shown with six decimals, while the amounts use two.
				GrdMgr.addDecimalColumn("ImpTipoCambio", "", "",
                                        Translator.Translate("Tipo de Cambio"), false, true,
                                        false, 0, 6, 140);

				// Columns given "Lineas" as their third argument form the line-level group, shown
				// after the invoice columns.
				GrdMgr.addNumericColumn("CodLinea", "", "Lineas", Translator.Translate("Linea"), false, true, 250, 150);
                GrdMgr.addColumn("Concepto", "", "Lineas", Translator.Translate("Concepto"), false, true, 250, 150);
                GrdMgr.addDecimalColumn("Cantidad", "", "Lineas", Translator.Translate("Cantidad"), false, true,
                                        false, 0, 2, 100);
                GrdMgr.addDecimalColumn("PrecioVentaMOrigen", "", "Lineas", Translator.Translate("Precio"), false, true,
                                        false, 0, 2, 100);
                GrdMgr.addDecimalColumn("ImpBIMOrigen", "", "Lineas",
                                        Translator.Translate("Importe Moneda Origen"), false, true,
                                        false, 0, 2, 100);
                GrdMgr.addDecimalColumn("ImpBIMConvertida", "", "Lineas",
                                        Translator.Translate("Importe Moneda Base"), false, true,
                                        false, 0, 2, 100);
                GrdMgr.addColumn("DescCCosto", "", "Lineas", Translator.Translate("Centro de Costos"), false, true, 250, 80);
				GrdMgr.addColumn("DescTipoIva", "", "Lineas", Translator.Translate("Tipo de I.V.A."), false, true, 250, 80);
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Picks the type icon from the length of the series: shorter than five characters gets the
        /// sales-invoice image, exactly five gets the project-certification image, and any longer
        /// series leaves the current image unchanged. A null invoice is ignored.
        /// </summary>
        public void setImgTipoFactura(FacturaDeVenta facturaDeVenta)
        {
            if (facturaDeVenta != null)
            {
                if (facturaDeVenta.Serie.Length < 5)
                    facturaDeVenta.ImgTipoFactura = "/SolnoRen;component/Imagenes/Menu/facturas-de-venta.png";
                else if (facturaDeVenta.Serie.Length == 5)
                    facturaDeVenta.ImgTipoFactura = "/SolnoRen;component/Imagenes/Menu/facturacion-de-certificacion-de-proyecto.png";
            }
        }

		/// <summary>
		/// Forwards the message to OnMessageError only when something has subscribed; otherwise the
		/// message is dropped.
		/// </summary>
		public void procesarMensaje(string titulo, string mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button)
		{
			if (OnMessageError != null)
			{
				OnMessageError(titulo, mensaje, ventana, button);
			}
		}

		/// <summary>
		/// Only FacturaDeVenta objects trigger a request, and other business objects are ignored.
		/// The lambda captures the invoice so that the callback knows which invoice's lines to
		/// replace.
		/// </summary>
		public void expandLevel(BusinessObject businessObject)
		{
			try
			{
				if (businessObject is FacturaDeVenta)
				{
					IsBusy = true;
					var factura = (FacturaDeVenta)businessObject;
					BrickControlService.Begin("ReadFacturaDeVentaLineas", (s, e) => ExpandLevel1Callback(s, e, factura), null, factura);
				}
			}

			catch (Exception)
			{
				IsBusy = false;
				InformException = new Exception(Translator.Translate("Error en llamada a lectura"));
			}
		}

		/// <summary>
		/// On success, the returned lines replace the invoice's Lineas collection, including the
		/// blank line added at load time, and EndNiveles is raised with the grid's active cell as
		/// sender. Failures are reported through InformException rather than MsgException.
		/// </summary>
		private void ExpandLevel1Callback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs, FacturaDeVenta factura)
		{
			UiThread.BeginInvoke(delegate
			{
				if (!(clientEventArgs.ReturnValue is Exception))
				{
					IsBusy = false;
					factura.Lineas = clientEventArgs.LoadResult<BusinessContainer<FacturaDeVentaLinea>>();
					if (EndNiveles != null)
					{
						EndNiveles(GrdMgr.Grid.ActiveCell, new EventArgs());
					}

				}
                else
                {
                    Exception ex = (Exception)clientEventArgs.ReturnValue;

                    InformException = ex;
					IsBusy = false;
                }
			});
		}

        /// <summary>
        /// Does nothing unless the last count was positive, so printing needs a prior load that
        /// found rows.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (GrdMgr.TotalCount > 0)
                {
                    IsBusy = true;
                    // The first entry is the report title and the remaining entries are the column
                    // headings, in the order the report expects.
                    string[] cabeceraColumnas = new string[] {  Translator.Translate("Listado de Facturas de Venta"),
                                                                Translator.Translate("Empresa"),Translator.Translate("Cliente"),
                                                                Translator.Translate("Serie"), Translator.Translate("Número Factura"),
                                                                Translator.Translate("Fecha Factura"),  Translator.Translate("Forma de Pago"),
                                                                Translator.Translate("Moneda Origen"), Translator.Translate("Importe \nMoneda \nOrigen"),
                                                                Translator.Translate("Moneda Base"), Translator.Translate("Importe \nMoneda \nBase"),
                                                                Translator.Translate("Fecha Tipo Cambio"), Translator.Translate("Tipo de Cambio")};
                    // Uses the same effective company and client filter rule as loading; the
                    // filter array follows the same order as the load parameters. The dates are
                    // passed as they are, without the UTC re-labelling used when loading.
                    var filtroE = TipoBusqueda == Constants.BUSQUEDA_EMPRESA ? CodEmpresa : FiltroEmpresa;
                    var filtroC = TipoBusqueda == Constants.BUSQUEDA_CLIENTE ? CodCliente.ToString() : FiltroCliente;
                    BrickControlService.Begin("ImprimirInformeBC", imprimirCallback, null, "FVenta",
                                                ((Usuario)UserInfo.CurrentUser).Codigo, cabeceraColumnas,
                                                new[] {    filtroE,filtroC,FiltroMonedaO,FiltroSerie,
                                                            ((Usuario)UserInfo.CurrentUser).Codigo, TipoBusqueda, FiltroReferencia}, GrdMgr.TotalCount, FiltroFechaD,FiltroFechaH);
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al imprimir listado de Facturas de Venta");
            }
        }

		/// <summary>
		/// Expects a path string from the service. A non-empty path is opened in a new window,
		/// through a hyperlink click when running out of browser and through the host page
		/// otherwise.
		/// </summary>
		private void imprimirCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var path = clientEventArgs.LoadResult<string>();

                        // An empty path reaches the throw below, which drops into the catch, so
                        // the user sees the print error message.
                        if (path != string.Empty)
                        {
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                new MyHyperlinkButton
                                {
                                    NavigateUri = new Uri(path),
                                    TargetName = "_blank",
                                }.ClickMe();

                            }
                            else
                                HtmlPage.Window.Navigate(new Uri(path), "blank");
                        }
                        else
                            throw(clientEventArgs.ReturnValue) as FaultException;
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al imprimir listado de Facturas de Venta");
                }
            });
        }

		#endregion

		/// <summary>
		/// Signature used by OnMessageError and procesarMensaje to pass a title, a message, the
		/// kind of message window and its buttons.
		/// </summary>
		public delegate void OnMessageErrorHandler(string titulo, string mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button);
	}
}
