/*
 * Loads sales invoice headers into a paged grid and keeps that grid in step with the edit form.
 * Filter properties feed two chained server calls: CountFacturasVentaGlobales sets the grid's
 * total, then ReadCabezalFacturaDeVentaPagination fetches the current page into
 * facturasVentaContainer, which becomes the grid source. GrdMgr has to be assigned before initGrid
 * or any load, since initGrid configures it and the callbacks write into it. After an edit,
 * actualizarListado and eliminarDeListado patch the loaded page directly instead of querying
 * again.
 */
using System;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.Seguridad;
using Utility;
using Orathor = Zalvovex.Renrerix;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public class FacturasVentaListViewModel : ViewModelBase
    {
        #region Definiciones de constantes

        /// <summary>
        /// Search filters; each one is sent to both server calls on every load.
        /// </summary>
        private String codigoEmpresa;
        private String codigoCliente;
        private String codigoSerie;
        private double numeroFactura;
        private DateTime fechaDesde;
        private DateTime fechaHasta;
        private String codigoMoneda;
        private String referencia;
        private String obra;
        
        /// <summary>
        /// Property names of FacturaDeVenta used as grid column keys. FAC_SERIE and FAC_NUMERO are
        /// public, so they can be used outside this class.
        /// </summary>
        private const string FAC_EMP_DESC = "EmpresaFactura";
        private const string FAC_CLI_NOM = "ClienteNombre";
        public const string FAC_SERIE = "Serie";
        public const string FAC_NUMERO = "NroFactura";
        private const string FAC_FECHA = "Fecha";
        private const string FAC_COD_MONEDA = "MonedaOrigenNombre";
        private const string FAC_TOTAL = "ImpTotalMOrigen";
        private const string FAC_MONEDA_BASE = "MonedaLegalNombre";
        private const string FAC_IMPORTE_MONEDA_BASE = "ImpTotalMConver";
        private const string FAC_REFERENCIA = "Referencia";

        #endregion

        #region Propiedades

        public string CodigoEmpresa
        {
            get
            {
                return codigoEmpresa;
            }
            set
            {
                codigoEmpresa = value;
                OnPropertyChanged("CodigoEmpresa");
            }
        }

        public string CodigoCliente
        {
            get
            {
                return codigoCliente;
            }
            set
            {
                codigoCliente = value;
                OnPropertyChanged("CodigoCliente");
            }
        }

        public string CodigoSerie
        {
            get
            {
                return codigoSerie;
            }
            set
            {
                codigoSerie = value;
                OnPropertyChanged("CodigoSerie");
            }
        }

        public double NumeroFactura
        {
            get { return numeroFactura; }
            set { numeroFactura = value; OnPropertyChanged("NumeroFactura"); }
        }

        public DateTime FechaDesde
        {
            get { return fechaDesde; }
            set { fechaDesde = value; OnPropertyChanged("FechaDesde"); }
        }

        public DateTime FechaHasta
        {
            get { return fechaHasta; }
            set { fechaHasta = value; OnPropertyChanged("FechaHasta"); }
        }

        public string CodigoMoneda
        {
            get
            {
                return codigoMoneda;
            }
            set
            {
                codigoMoneda = value;
                OnPropertyChanged("CodigoMoneda");
            }
        }

        public string Referencia
        {
            get { return referencia; }
            // Raises the change under FAC_REFERENCIA, whose text matches the property name.
            set { referencia = value; OnPropertyChanged(FAC_REFERENCIA); }
        }

        public string Obra
        {
            get { return obra; }
            set { obra = value; OnPropertyChanged("Obra"); }
        }

        #endregion

        /// <summary>
        /// Current page of invoices as last returned by the server. It is also the grid source, so
        /// the list methods change what the grid shows.
        /// </summary>
        private BusinessContainer<Orathor.Core.Facturacion.FacturaDeVenta> facturasVentaContainer;

        /// <summary>
        /// Filters start empty, with number 0 and a 30-day window that ends today.
        /// </summary>
        public FacturasVentaListViewModel()
        {
            IsBusy = false;
            numeroFactura = 0;
            codigoEmpresa = string.Empty;
            codigoCliente = string.Empty;
            codigoSerie = string.Empty;
            codigoMoneda = string.Empty;
            fechaDesde = DateTime.Today.AddDays(-30);
            fechaHasta = DateTime.Today;
            referencia = string.Empty;
            obra = string.Empty;
        }

        public Presentation.GridManager.GridManager GrdMgr { get; set; }

        /// <summary>
        /// Columns are read-only and bound by property name. Only series and number are hyperlinks.
        /// The page size comes from the current user's setting, the same value sent as the page
        /// size in the read call.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            GrdMgr.addHyperLinkColumn(FAC_SERIE, string.Empty, string.Empty, Translator.Translate(FAC_SERIE), "Text", false, true, 50, 80, true);
            GrdMgr.addHyperLinkColumn(FAC_NUMERO, string.Empty, string.Empty, Translator.Translate("Número de\nFactura") , "Text_Right", 
                                      false, true, 15, 120, true);
            GrdMgr.addDateColumn(FAC_FECHA, string.Empty, string.Empty, Translator.Translate("Fecha\nFactura"), false, true, 100);
            GrdMgr.addColumn(FAC_CLI_NOM, string.Empty, string.Empty, Translator.Translate("Cliente"), false, true, 50, 200);
            GrdMgr.addColumn(FAC_EMP_DESC, string.Empty, string.Empty, Translator.Translate("Empresa"), false, true, 25, 200);
            GrdMgr.addColumn(FAC_REFERENCIA, string.Empty, string.Empty, Translator.Translate(FAC_REFERENCIA), false, true, 25, 150);
            GrdMgr.addColumn(FAC_COD_MONEDA, string.Empty, string.Empty, Translator.Translate("Moneda\nFactura"), false, true, 100, 110);
            GrdMgr.addDecimalColumn(FAC_TOTAL, string.Empty, string.Empty, Translator.Translate("Importe Moneda\nFactura"), false, true, false, 13, 2, 150);
            GrdMgr.addColumn(FAC_MONEDA_BASE, string.Empty, string.Empty, Translator.Translate("Moneda\nBase"), false, true, 70, 110);
            GrdMgr.addDecimalColumn(FAC_IMPORTE_MONEDA_BASE, string.Empty, string.Empty, Translator.Translate("Importe Moneda\nBase"),
                                    false, true, false, 13, 2, 150);
            GrdMgr.Start();
        }

        /// <summary>
        /// Calls BeginPagination on the grid before the load, and the load then runs with IsBusy
        /// set.
        /// </summary>
        public void reloadFacturasVenta()
        {
            try
            {
                GrdMgr.BeginPagination();
                loadFacturasVenta(false);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Dates keep their ticks and are only relabelled as UTC, so 00:00 local is sent as 00:00
        /// UTC with no shift. The number filter goes through Convert.ToInt64, which rounds to
        /// nearest with ties to even; for example, 12.5 becomes 12. A first load leaves IsBusy off.
        /// </summary>
        public void loadFacturasVenta(bool isFirstLoad)
        {
            try
            {
                DateTime startDate = new DateTime(FechaDesde.Ticks, DateTimeKind.Utc);
                DateTime endDate = new DateTime(FechaHasta.Ticks, DateTimeKind.Utc);
                
                BrickControlService.Begin("CountFacturasVentaGlobales", countFacturasVentaCallback, null, new object[] { CodigoEmpresa, CodigoSerie, Convert.ToInt64(NumeroFactura), CodigoCliente, startDate, endDate, CodigoMoneda, referencia, Obra, UserInfo.CurrentUser.Codigo });

                if (!isFirstLoad)
                {
                    IsBusy = true;
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// TotalCount is set before the page request reads BeginCount and EndCount from the grid.
        /// The page call sends the filters in a different order than the count call, with page
        /// size, range and user added, and each order has to keep matching its own server
        /// operation. Dates are rebuilt from the current filter values, so changing them between
        /// the two calls changes what the page asks for.
        /// </summary>
        private void countFacturasVentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        DateTime startDate = new DateTime(FechaDesde.Ticks, DateTimeKind.Utc);
                        DateTime endDate = new DateTime(FechaHasta.Ticks, DateTimeKind.Utc);

                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("ReadCabezalFacturaDeVentaPagination", readFacturaDeVentaPaginationCallback, null,
                                                  new object[]{CodigoEmpresa, CodigoCliente, CodigoSerie, Convert.ToInt64(NumeroFactura),
                                                               CodigoMoneda, startDate, endDate, UserInfo.CurrentUser.NumeroRegistrosGrid,
                                                               GrdMgr.BeginCount, GrdMgr.EndCount, UserInfo.CurrentUser.Codigo, referencia, Obra});
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Clears IsBusy before checking the result. LoadResult replaces the whole container, so
        /// rows patched into the old one are dropped. The new container is set as the source and
        /// the grid is refreshed.
        /// </summary>
        private void readFacturaDeVentaPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
                {
                    IsBusy = false;
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            facturasVentaContainer = clientEventArgs.LoadResult<BusinessContainer<Orathor.Core.Facturacion.FacturaDeVenta>>();
                            GrdMgr.SetSource(typeof (Orathor.Core.Facturacion.FacturaDeVenta), facturasVentaContainer);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as Exception;
                        }
                    }
                    catch (Exception ex)
                    {
                        InformException = ex;
                    }
                }));
        }

        public void eliminarFacturasVenta()
        {
            try
            {
                GrdMgr.Delete();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Marks every loaded invoice that is not New as Modified and leaves New ones as they are.
        /// It then calls GrdMgr.Confirm and sets IsBusy. Before any load the container is null, and
        /// the resulting error goes to InformException.
        /// </summary>
        public void confirmarEliminarFacturasVenta()
        {
            try
            {
                foreach (Orathor.Core.Facturacion.FacturaDeVenta item in facturasVentaContainer)
                {
                    if (item.PersistenceState != PersistenceStateEnum.New)
                    {
                        item.PersistenceState = PersistenceStateEnum.Modified;
                    }
                }

                GrdMgr.Confirm();
                IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Matches against the loaded page by Equals. A match gets the displayed fields copied and
        /// is marked Modified, with no Refresh. Without a match, the invoice is appended and the
        /// grid is refreshed. A null invoice does nothing.
        /// </summary>
        public void actualizarListado(Orathor.Core.Facturacion.FacturaDeVenta facturaDeVenta)
        {
            try
            {
                if (facturaDeVenta != null)
                {
                    Boolean isNewFactura = true;
                    foreach (Orathor.Core.Facturacion.FacturaDeVenta item in facturasVentaContainer)
                    {
                        if (item.Equals(facturaDeVenta))
                        {
                            item.Fecha = facturaDeVenta.Fecha;
                            item.Cliente = facturaDeVenta.Cliente;
                            item.ClienteNombre = facturaDeVenta.ClienteNombre;
                            item.MonedaOrigen = facturaDeVenta.MonedaOrigen;
                            item.MonedaOrigenNombre = facturaDeVenta.MonedaOrigenNombre;
                            item.ImpTotalMOrigen = facturaDeVenta.ImpTotalMOrigen;
                            item.ImpTotalMConver = facturaDeVenta.ImpTotalMConver;
                            item.ExisteVencimientoPago = facturaDeVenta.ExisteVencimientoPago;
                            item.PersistenceState = PersistenceStateEnum.Modified;
                            isNewFactura = false;
                            break;
                        }
                    }

                    if (isNewFactura)
                    {
                        facturasVentaContainer.Add(facturaDeVenta);
                        GrdMgr.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Removes the invoice from the page through the container's Remove and refreshes the grid;
        /// null does nothing.
        /// </summary>
        public void eliminarDeListado(Orathor.Core.Facturacion.FacturaDeVenta facturaDeVenta)
        {
            try
            {
                if (facturaDeVenta != null)
                {
                    facturasVentaContainer.Remove(facturaDeVenta);
                    GrdMgr.Refresh();
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Returns null both when nothing is selected and when the selection is not a
        /// FacturaDeVenta.
        /// </summary>
        public Orathor.Core.Facturacion.FacturaDeVenta getFacturaVentaSeleccionada()
        {
            if (GrdMgr.GetSelectedObject() != null)
            {
                return (GrdMgr.GetSelectedObject() as Orathor.Core.Facturacion.FacturaDeVenta);
            }
            return null;
        }
    }
}
