/*
 * Holds the filters and grid state for a purchase-invoice listing, and loads and prints it through
 * a WCF service. Loading takes two calls: loadFacturasDeCompra first asks the server for a count
 * of matching invoices. Its callback stores that total in the grid manager and, only if it is
 * above zero, asks for the rows between the grid's BeginCount and EndCount. The read callback then
 * puts those rows into the grid. Imprimir sends the same filters with the column headers and gets
 * back a URL, which imprimirCallback opens in a new window. Each request picks the company and
 * supplier codes by comparing TipoBusqueda with the search-type constants.
 */
#region Using Directives
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.ServiceModel;

using Utility;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Auxiliares;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.ImputacionCostos;
#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Gastos
{
    /// <summary>
    /// IsBusy is raised for each server round trip and cleared when the result arrives or the call
    /// fails. MsgException receives the error text the user sees.
    /// </summary>
    public class InfFacturasDeCompraViewModel : ViewModelBase
    {
        #region members
        /// <summary>
        /// Field name of the invoice-number hyperlink column, kept public so code outside the class
        /// can use the same column key.
        /// </summary>
        public const string FAC_NUMERO = "FacturaNumero";

        /// <summary>
        /// Cleared when a load starts and replaced as a whole by the read callback's result, which
        /// then becomes the grid source.
        /// </summary>
        private BusinessContainer<Zalvovex.Renrerix.Core.ImputacionCostos.Facturas.NodoFacturaDeCompra> _containerFacturas;

        /// <summary>
        /// Defaults to BUSQUEDA_NORMAL and is sent to the server with every request. When it equals
        /// BUSQUEDA_PROVEEDOR or BUSQUEDA_EMPRESA, CodProveedor or CodEmpresa replaces the matching
        /// free-text filter.
        /// </summary>
        public String TipoBusqueda { get; set; }
        public int CodProveedor { get; set; }
        public string CodEmpresa { get; set; }

        /// <summary>
        /// Raised only through procesarMensaje, and only when something has subscribed.
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);
        
        public string ActiveSearch { get; set; }

        private GridManager _grdMgr;
        /// <summary>
        /// The grid manager is not created here. It must be assigned before initColumnasGrid,
        /// FacturaCompraActiva, Imprimir or the load callbacks use it, or they fail on null.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        /// <summary>
        /// Returns the grid's selected object cast to FacturaDeCompra. Returns null when nothing is
        /// selected or the selection is of another type.
        /// </summary>
        public Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra FacturaCompraActiva
        {
            get
            {
                return _grdMgr.GetSelectedObject() is Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra ?
                                                      (Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra)_grdMgr.GetSelectedObject() :
                                                       null;
            }
        }
        
        private DateTime _filtroFechaD;
        /// <summary>
        /// Start of the date range. Load requests send it relabelled as UTC, while Imprimir sends
        /// the value as it is.
        /// </summary>
        public DateTime FiltroFechaD
        {
            get
            {
                return _filtroFechaD;
            }
            set
            {
                _filtroFechaD = value;
                OnPropertyChanged("FiltroFechaD");
            }
        }

        private DateTime _filtroFechaH;
        public DateTime FiltroFechaH
        {
            get
            {
                return _filtroFechaH;
            }
            set
            {
                _filtroFechaH = value;

                OnPropertyChanged("FiltroFechaH");
            }
        }

        private string _filtroEmpr;
        public string FiltroEmpresa
        {
            get
            {
                return _filtroEmpr;
            }
            set
            {
                _filtroEmpr = value;
                OnPropertyChanged("FiltroEmpresa");
            }
        }

        /// <summary>
        /// The enabled flags are only stored and announced through OnPropertyChanged; no logic in
        /// this class reads them.
        /// </summary>
        private bool _filtroEmprEnabled;
        public bool FiltroEmpresaEnabled
        {
            get
            {
                return _filtroEmprEnabled;
            }
            set
            {
                _filtroEmprEnabled = value;
                OnPropertyChanged("FiltroEmpresaEnabled");
            }
        }

        private string _filtroProv;
        public string FiltroProveedor
        {
            get
            {
                return _filtroProv;
            }
            set
            {
                _filtroProv = value;
                OnPropertyChanged("FiltroProveedor");
            }
        }

        private bool _filtroProvEnabled;
        public bool FiltroProveedorEnabled
        {
            get
            {
                return _filtroProvEnabled;
            }
            set
            {
                _filtroProvEnabled = value;
                OnPropertyChanged("FiltroProveedorEnabled");
            }
        }

        private string _filtroMonO;
        public string FiltroMonedaO
        {
            get
            {
                return _filtroMonO;
            }
            set
            {
                _filtroMonO = value;
                OnPropertyChanged("FiltroMonedaO");
            }
        }

        #endregion
        #region constructor
        public InfFacturasDeCompraViewModel()
        {
            // The backing fields are set directly, so no change notifications fire during
            // construction.
            TipoBusqueda = Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_NORMAL;
            
            IsBusy = false;
            // Default window of 30 days ending today. Both ends fall at midnight because Today has
            // no time part, so if today is the 31st, the range runs from the 1st at 00:00 to the
            // 31st at 00:00.
            _filtroFechaD = DateTime.Today.Date.AddDays(-30); //hoy - 30 days
            _filtroFechaH = DateTime.Today.Date;             //hoy 00:00:00            
            _filtroEmpr = string.Empty;
            _filtroEmprEnabled = true;
            _filtroProv = string.Empty;
            _filtroProvEnabled = true;
            _filtroMonO = string.Empty;
            _containerFacturas = new BusinessContainer<Zalvovex.Renrerix.Core.ImputacionCostos.Facturas.NodoFacturaDeCompra>();                       
        }        
        #endregion

        #region invocar metodos servidor
        /// <summary>
        /// Starts the count request; the read request is chained from the count callback. IsBusy
        /// stays true until one of the callbacks clears it.
        /// </summary>
        public void loadFacturasDeCompra()
        {
            try
            {
                IsBusy = true;

                _containerFacturas.Clear();

                // Reuses the local ticks but tags them as UTC, so the same clock time is
                // serialized with no local-offset conversion. A local midnight is sent as midnight
                // UTC rather than shifted by the zone offset.
                System.DateTime fD = new System.DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
                System.DateTime fH = new System.DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);
                // For example, with TipoBusqueda equal to BUSQUEDA_PROVEEDOR and CodProveedor 42,
                // the service gets "42" whatever FiltroProveedor holds. For any other search type
                // the filter text is sent unchanged, even when it is empty.
                string codProv = (TipoBusqueda == Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_PROVEEDOR) ? CodProveedor.ToString() : FiltroProveedor;
                string codEmpr = (TipoBusqueda == Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_EMPRESA) ? CodEmpresa : FiltroEmpresa;

                //PREPARAR Y EJECUTAR SERVICIO WCF COMO CLIENTE PARA CONTAR FACTURAS DE COMPRA
                BrickControlService.Begin("CountNodosFacturaCompra",
                                          countFacturasDeCompraCallback,
                                          null,
                                          fD, fH, codEmpr, codProv, FiltroMonedaO, UserInfo.CurrentUser.Codigo, TipoBusqueda);
            }
            catch (Exception)
            {
                // Reached only if starting the call throws. Errors from the server come back
                // through the callback's ReturnValue instead.
                IsBusy = false;
                MsgException = Mensajes.get("B092");
            }
        }

        /// <summary>
        /// Receives the invoice count. It either starts the paged read or ends the load when
        /// nothing matches.
        /// </summary>
        private void countFacturasDeCompraCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The work runs on the UI thread because it sets the grid and bound properties.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // This total also drives the grid's paging and gates Imprimir, which does
                        // nothing while it is zero.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        if (GrdMgr.TotalCount > 0)
                        {
                            // Filters are read again from the properties when the callback runs.
                            // They match the count request only if nobody changed them in between.
                            System.DateTime fD = new System.DateTime(FiltroFechaD.Ticks, DateTimeKind.Utc);
                            System.DateTime fH = new System.DateTime(FiltroFechaH.Ticks, DateTimeKind.Utc);
                            string codProv = (TipoBusqueda == Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_PROVEEDOR) ? CodProveedor.ToString() : FiltroProveedor;
                            string codEmpr = (TipoBusqueda == Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_EMPRESA) ? CodEmpresa : FiltroEmpresa;

                            //PREPARAR Y EJECUTAR SERVICIO WCF COMO CLIENTE
                            BrickControlService.Begin("ReadNodosFacturaCompra",
                                                      readFacturasDeCompraCallback,
                                                      null,
                                                      fD, fH, codEmpr, codProv, FiltroMonedaO, UserInfo.CurrentUser.Codigo, TipoBusqueda,
                                                      GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            // With a zero count no read request is made, so only the busy flag
                            // needs resetting here.
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        // Rethrown so that server faults reach the same catch and message as local
                        // errors.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Mensajes.get("B092");
                }
            });
        }
        
        /// <summary>
        /// Receives the requested page of invoice nodes and shows it in the grid.
        /// </summary>
        private void readFacturasDeCompraCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared before anything else, so the busy indicator drops on success and on
                    // failure alike.
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // SetSource hands the new container and its element type to the grid, and
                        // Refresh then redraws it; the two calls run in that order.
                        _containerFacturas = clientEventArgs.LoadResult<BusinessContainer<Zalvovex.Renrerix.Core.ImputacionCostos.Facturas.NodoFacturaDeCompra>>();
                      //mostrar datos en grid
                        GrdMgr.SetSource(typeof(Zalvovex.Renrerix.Core.ImputacionCostos.Facturas.NodoFacturaDeCompra), _containerFacturas);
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
                    MsgException = Mensajes.get("B092");
                }
            });
        }

        /// <summary>
        /// Receives the URL of the generated report and opens it in a new browser window.
        /// </summary>
        private void imprimirCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string url = clientEventArgs.LoadResult<string>();
                        if (url != string.Empty)
                        {
                            // Out of the browser HtmlPage.Window cannot be used, so a hyperlink
                            // button with target _blank is clicked from code instead.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                MyHyperlinkButton btn = new MyHyperlinkButton();
                                btn.NavigateUri = new Uri(url);
                                btn.TargetName = "_blank";
                                btn.ClickMe();
                            }
                            else
                            {
                                // In the browser, the page's window opens the report URL directly.
                                HtmlPage.Window.Navigate(new Uri(url), "blank");
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as FaultException;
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
                    // Any failure in this callback ends up here, so the user sees the same
                    // translated print-error message whatever the cause.
                    MsgException = Translator.Translate("Error al imprimir listado de Facturas de Compra");
                }
            });
        }
        #endregion

        #region methodos:inicializar grid, iconos y encodings
        /// <summary>
        /// Sets the grid options, clears any existing columns, adds the columns in display order,
        /// and only then calls Start. Options and columns must be in place before Start runs.
        /// </summary>
        public void initColumnasGrid()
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
                // Column names are property names of NodoFacturaDeCompra, the type the read
                // callback passes to SetSource. The header text goes through Translator.
                GrdMgr.addColumn("EmpresaNombre", "", "", Translator.Translate("Empresa"), false, true, 250, 150);
                GrdMgr.addColumn("DelegacionNombre", "", "", Translator.Translate("Delegación"), false, true, 250, 150);
                GrdMgr.addColumn("ProveedorNombre", "", "", Translator.Translate("Proveedor"), false, true, 250, 200);
                GrdMgr.addImageColumn("ImgTipoFactura", string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
                // The invoice-number column is the one hyperlink column, keyed by FAC_NUMERO.
                GrdMgr.addHyperLinkColumn(FAC_NUMERO, string.Empty, string.Empty, Translator.Translate("Número Factura"), "Entidad", false, true, 15, 120, true);
                GrdMgr.addDateColumn("FacturaFecha", "", "", Translator.Translate("Fecha Factura"), false, true, 120);
                GrdMgr.addColumn("FormaDePagoNombre", "", "", Translator.Translate("Forma de Pago"), false, true, 250, 160);
                GrdMgr.addColumn("FacturaMonedaNombre", "", "", Translator.Translate("Moneda Origen"), false, true, 250, 120);
                // Origin-currency amounts come first, then the base-currency name and amounts,
                // then the exchange-rate date and rate.
                GrdMgr.addDecimalColumn("FacturaBaseImponibleMO","","",Translator.Translate("Base Imponible Moneda Origen"), false, true, true, 0, 2, 200);
                GrdMgr.addDecimalColumn("FacturaImpuestoMO","","",Translator.Translate("Impuesto Moneda Origen"), false, true, true, 0, 2, 200);
                GrdMgr.addDecimalColumn("FacturaTotalMO","","",Translator.Translate("Total Moneda Origen"), false, true, true, 0, 2, 200);
                GrdMgr.addColumn("EmpresaMonedaBaseNombre","","",Translator.Translate("Moneda Base"), false, true, 250, 120);
                GrdMgr.addDecimalColumn("FacturaBaseImponibleMB", "", "", Translator.Translate("Base Imponible Moneda Base"), false, true, true, 0, 2, 200);
                GrdMgr.addDecimalColumn("FacturaImpuestoMB", "", "", Translator.Translate("Impuesto Moneda Base"), false, true, true, 0, 2, 200);
                GrdMgr.addDecimalColumn("FacturaTotalMB", "", "", Translator.Translate("Total Moneda Base"), false, true, true, 0, 2, 200);
                GrdMgr.addDateColumn("FacturaFechaTipoCambio", "", "", Translator.Translate("Fecha Tipo Cambio"), false, true, 150);
                GrdMgr.addDecimalColumn("FacturaTipoCambio", "", "", Translator.Translate("Tipo de Cambio"), false, true, false, 0, 6, 140);
                GrdMgr.addColumn("ProveedorNIF","","",Translator.Translate("ID Fiscal Proveedor"), false, true, 250, 150);
                GrdMgr.Start();

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sets the type icon from FacturaTipo: "O", "AO" and "RM" each map to one image path. Any
        /// other value leaves ImgTipoFactura unchanged, and a null node is ignored.
        /// </summary>
        public void setImgTipoFactura(Zalvovex.Renrerix.Core.ImputacionCostos.Facturas.NodoFacturaDeCompra nodoFacturaDeCompra)
        {
            if (nodoFacturaDeCompra != null)
            {
                //OPERACION
                if (nodoFacturaDeCompra.FacturaTipo == "O")
                {
                    nodoFacturaDeCompra.ImgTipoFactura = "/SolnoRen;component/Imagenes/Facturas/NoItems.png";
                }
                else
                    if (nodoFacturaDeCompra.FacturaTipo == "AO")
                    {
                        nodoFacturaDeCompra.ImgTipoFactura = "/SolnoRen;component/Imagenes/Facturas/WithItems.png";
                    }
                    else
                        if (nodoFacturaDeCompra.FacturaTipo == "RM")
                        {
                            nodoFacturaDeCompra.ImgTipoFactura = "/SolnoRen;component/Imagenes/Almacenes/Reception.png";
                        }
            }
        }

        /// <summary>
        /// Forwards a message to OnMessageError subscribers, and does nothing when there are none.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }
        #endregion
        #region HACER INFORME
        /// <summary>
        /// Does nothing unless a prior count found rows, because TotalCount is zero until the count
        /// callback sets it.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (GrdMgr.TotalCount > 0)
                {
                    IsBusy = true;
                    // The first entry is the report title and the remaining eleven are column
                    // headers. The \n breaks are part of the strings passed to Translator.
                    string[] columnasCabezera = { Translator.Translate("Listado de Facturas de Compra"),                                                 
                                            Translator.Translate("Empresa"),
                                            Translator.Translate("Proveedor"),
                                            Translator.Translate("Número Factura"),
                                            Translator.Translate("Fecha \nFactura"),
                                            Translator.Translate("Forma de Pago"),
                                            Translator.Translate("Moneda Origen"),
                                            Translator.Translate("Importe \nMoneda \nOrigen"),
                                            Translator.Translate("Moneda \nBase"),
                                            Translator.Translate("Importe \nMoneda \nBase"),
                                            Translator.Translate("Fecha Tipo \nCambio"),
                                            Translator.Translate("Tipo \nCambio")
                                          };
                    // Codes are chosen by TipoBusqueda the same way as in the load requests, so
                    // the printout uses the same company and supplier filter as the grid.
                    string codProv = (TipoBusqueda == Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_PROVEEDOR) ? CodProveedor.ToString() : FiltroProveedor;
                    string codEmpr = (TipoBusqueda == Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_EMPRESA) ? CodEmpresa : FiltroEmpresa;
                    // The filters go as a positional array, so this order of company, supplier,
                    // origin currency, user and search type has to be kept.
                    string[] filtros = { codEmpr, codProv, FiltroMonedaO, UserInfo.CurrentUser.Codigo, TipoBusqueda };
                    // "FCompra" names the report on the server. TotalCount is passed with the date
                    // range, and IsBusy is cleared in imprimirCallback.
                    BrickControlService.Begin("ImprimirInformeBC",
                                              imprimirCallback,
                                              null,
                                              "FCompra", UserInfo.UserName, columnasCabezera, filtros, GrdMgr.TotalCount, FiltroFechaD, FiltroFechaH);
                }              
            }
            catch (Exception)
            {
                // Reached only if building or starting the request throws; server errors are
                // handled in imprimirCallback.
                IsBusy = false;
                MsgException = Translator.Translate("Error al imprimir listado de Facturas de Compra");
            }
        }
        #endregion
    }
}
