/*
 * Keeps the filter state for an exchange-rate report and drives a paginated load of that report
 * into a grid manager. The filters are two currency texts and a date range that defaults to the
 * thirty days up to today. Loading takes two service calls in sequence. A count call stores the
 * total on the grid; if the total is above zero, a read call fetches only the rows between the
 * grid's begin and end counts. Both callbacks run their work on the UI thread, clear the busy flag
 * when the chain ends and set an error message on failure. Printing sends headers, filters and the
 * last total to a print service and opens the address it returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;

using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.UserControls;


namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.ConfiguracionGeneral
{
    public class InfTiposDeCambioViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised only by procesarMensaje, so the view subscribes here to show messages in its own
        /// message box.
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);

        /// <summary>
        /// Rows bound as the grid source: it is emptied before each count and replaced by the
        /// result of each read.
        /// </summary>
        private BusinessContainer<TipoCambio> _containerTipos;
        /// <summary>
        /// Name of the button that opened the currency search; the view compares it with its button
        /// names to decide which filter box gets the chosen value.
        /// </summary>
        public string ActiveSearch { get; set; }

        /// <summary>
        /// The two text filters go unchanged to the count, read and print calls; an empty string is
        /// sent as it is.
        /// </summary>
        private string _filtroMonBase = string.Empty;
        private string _filtroMonExtr = string.Empty;
        private GridManager _grdMgr;
        /// <summary>
        /// Date range passed to the count, read and print calls; the view also checks that it is
        /// ordered and shorter than 366 days.
        /// </summary>
        private DateTime _filtroFechaD;
        private DateTime _filtroFechaH;

        /// <summary>
        /// Plain property with no change notification: the view assigns it after construction, and
        /// every grid method here dereferences it.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return this._grdMgr; }
            set { this._grdMgr = value; }
        }

        /// <summary>
        /// The date and text setters raise change notification so bound controls and the view model
        /// stay in step.
        /// </summary>
        public DateTime FiltroFechaD
        {
            get { return _filtroFechaD; }
            set { _filtroFechaD = value; OnPropertyChanged("FiltroFechaD"); }
        }

        public DateTime FiltroFechaH
        {
            get { return _filtroFechaH; }
            set { _filtroFechaH = value; OnPropertyChanged("FiltroFechaH"); }
        }

        public string FiltroMonBase
        {
            get { return _filtroMonBase; }
            set { _filtroMonBase = value; OnPropertyChanged("FiltroMonBase"); }
        }

        public string FiltroMonExtr
        {
            get { return _filtroMonExtr; }
            set { _filtroMonExtr = value; OnPropertyChanged("FiltroMonExtr"); }
        }

        public InfTiposDeCambioViewModel()
        {
            this.IsBusy = false;
            // Default window: if today is day N, the range runs from day N-30 to day N, both at
            // midnight.
            this._filtroFechaD = DateTime.Today.Date.AddDays(-30);
            this._filtroFechaH = DateTime.Today.Date;
            this._filtroMonBase = string.Empty;
            this._filtroMonExtr = string.Empty;
            this._containerTipos = new BusinessContainer<TipoCambio>();
        }
       
        /// <summary>
		/// Inicializo la grilla de tiposCambio 
		/// </summary>
        /// <param name="xamWebGridPager">Pager de la grilla</param>
		public void initGridTiposCambio(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
        {
            try
            {
                // Columns are cleared first so calling this again rebuilds the grid instead of
                // adding a second set of columns.
                this.GrdMgr.ClearColumns();
                this.GrdMgr.Autosave = false;
                this.GrdMgr.AllowPagination = true;
                this.GrdMgr.AllowRecordFilter = true;
                this.GrdMgr.AllowSorting = true;
                this.GrdMgr.AllowGroupBy = true;
                this.GrdMgr.UseAddRowFeature = false;
                this.GrdMgr.AllowSumary = true;
                this.GrdMgr.AllowDelete = false;

                this.GrdMgr.PagerXamWebGrid = xamWebGridPager;
				// Page size comes from the current user's setting and bounds how many rows each
				// read call asks for.
				this.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;

                // The first argument of each add call is the property of TipoCambio that the
                // column binds to; the headers are translated.
                this.GrdMgr.addColumn("DesCodigoMonedaD", "", "", Utility.Translator.Translate("Moneda Base"), false, true, 350, 200);
                this.GrdMgr.addColumn("DesCodigoMonedaO", "", "", Utility.Translator.Translate("Moneda Extranjera"), false, true, 350, 200);
                this.GrdMgr.addDateColumn("FechaCotizacion", "", "", Utility.Translator.Translate("Fecha"), false, true, 100);
                this.GrdMgr.addColumn("TipoConversion", "", "", Utility.Translator.Translate("Tipo Conversión"), false, true, 350, 200);
                this.GrdMgr.addDecimalColumn("Valor", "", "", Utility.Translator.Translate("Valor (x)"), false, true, false, 0, 6, 100);
                this.GrdMgr.addDecimalColumn("Conversion", "", "", Utility.Translator.Translate("Conversión"), false, true, false, 0, 6, 150);

                // Start is called only after every option and column has been set.
                this.GrdMgr.Start();
            }
            catch (Exception e)
            {
                // Rethrown to the caller; the view's Loaded handler catches it and reports it
                // through InformException.
                throw e;
            }
        }      
        
		/// <summary>
		/// Inicializo la carga de tipos de cambio a través de un filtro simple.
		/// </summary>
		public void loadTiposCambio()
		{
			try
			{
				// Busy stays on across both service calls and is cleared by whichever callback
				// ends the chain.
				base.IsBusy = true;
                // First step: only the count is requested here, with the same four filters the
                // read will use.
                BrickControlService.Begin("CountTipoCambioByFilterAndPagination", this.countTipoCambioCallback, null, this.FiltroMonBase, this.FiltroMonExtr, this.FiltroFechaD, this.FiltroFechaH);
            }
			catch (Exception)
			{
				// Reached only if starting the call throws at once; callback failures are handled
				// inside the callbacks.
				base.IsBusy = false;
				base.MsgException = Mensajes.get("B092");
			}
		}
        
		/// <summary>
        /// Callback LoadTiposCambio, que recupera el total de tiposDeCambio
		/// </summary>
        private void countTipoCambioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service callback is not assumed to be on the UI thread, so all grid and property
            // work is queued onto it.
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Clearing here means a zero count binds an empty grid instead of showing the
                    // previous rows.
                    this._containerTipos.Clear();
                    // A failed call delivers its exception as the return value rather than
                    // throwing it.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount feeds the pager and limits printing; for example, a count of
                        // 45 sets it to 45 before any row is read.
                        this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        
                        if (this.GrdMgr.TotalCount > 0)
                        {
                            // Second step: the same filters plus the grid's current row window;
                            // busy is left on for the read callback to clear.
                            BrickControlService.Begin("ReadTipoCambioByFilterAndPagination", this.readTipoCambioPaginationCallback, null, this.FiltroMonBase, this.FiltroMonExtr, this.FiltroFechaD, this.FiltroFechaH, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                        }
                        else
                        {
                            // With no rows, the chain ends here: busy is cleared and the empty
                            // container is bound.
                            base.IsBusy = false;
                            this.GrdMgr.SetSource(typeof(TipoCambio), this._containerTipos);
                            this.GrdMgr.Refresh();
                        }
                    }
                    else
                    {
                        // Throwing sends the failure to the catch below; an exception that is not
                        // a FaultException also lands there, because the cast then throws.
                        throw (FaultException)(clientEventArgs.ReturnValue);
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
		/// Callback LoadTiposCambio, que recupera los tiposDeCambio ya paginados para una página en particular.
		/// </summary>
        private void readTipoCambioPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // The read ends the load chain, so busy is cleared before the result is
                    // examined.
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The deserialized page replaces the container, so the grid only ever
                        // holds the current page.
                        this._containerTipos = clientEventArgs.LoadResult<BusinessContainer<TipoCambio>>();
                        
                        this.GrdMgr.SetSource(typeof(TipoCambio), this._containerTipos);
                        this.GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)(clientEventArgs.ReturnValue);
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
        /// Does nothing when no handler is attached.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana,button);
            }
        }
        public void Imprimir()
        {
            try
            {
                // Printing needs a total above zero from the last load; otherwise the method
                // returns without a message.
                if (this.GrdMgr.TotalCount > 0)
                {
                    base.IsBusy = true;
                    // The first entry is the report title and the rest are headers in the same
                    // order as the grid columns.
                    String[] nombreColumnas = new String[] {  
                            Utility.Translator.Translate("Listado de Tipos de Cambio"),
                            Utility.Translator.Translate("Moneda Base"), 
                            Utility.Translator.Translate("Moneda Extranjera"), 
                            Utility.Translator.Translate("Fecha"), 
                            Utility.Translator.Translate("Tipo Conversión"), 
                            Utility.Translator.Translate("Valor (x)"), 
                            Utility.Translator.Translate("Conversión")
                        };

                    // Only the text filters go in this array; the dates are sent as separate
                    // arguments.
                    String[] FiltrosDatos = new String[]
                    {   this.FiltroMonBase,
                        this.FiltroMonExtr
                    };

                    // The filters are read now, while the total comes from the last load, so
                    // changing a filter without searching again sends a total that no longer
                    // matches.
                    BrickControlService.Begin("ImprimirInformeBC", this.imprimirCallback, null, "TipoCambio", UserInfo.UserName, nombreColumnas, FiltrosDatos, this.GrdMgr.TotalCount, this.FiltroFechaD, this.FiltroFechaH);
                }
            }
            catch (Exception)
            {
                base.IsBusy = false;
                base.MsgException = Utility.Translator.Translate("Error al imprimir listado de Tipos de Cambio");
            }
        }
        private void imprimirCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The result is the address of the generated report.
                        string readUrl = clientEventArgs.LoadResult<string>();
                        // An empty address takes the else branch and ends in the catch, which
                        // shows the print error.
                        if (readUrl != string.Empty)
                        {
                            // Out of browser the HTML bridge cannot be used, so a hyperlink button
                            // is clicked in code to open the address in a new window.
                            if(Application.Current.IsRunningOutOfBrowser)
                            {
                                (new MyHyperlinkButton() { NavigateUri = new System.Uri(readUrl), TargetName = "_blank"}).ClickMe();
                            }
                            else 
                            {
                                // Inside the browser the page window navigates to the address with
                                // the target name "blank".
                                HtmlPage.Window.Navigate(new System.Uri(readUrl), "blank");
                            }
                        }
                        else
                        {
                            throw (clientEventArgs.ReturnValue as FaultException);
                        }
                    }
                    else
                    {
                        base.IsBusy = false;
                        throw (FaultException)(clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception)
                {
                    // Every print failure, including an empty address, shows this single
                    // translated message.
                    base.MsgException = Utility.Translator.Translate("Error al imprimir listado de Tipos de Cambio"); 
                }
            });
        }
    }
}
