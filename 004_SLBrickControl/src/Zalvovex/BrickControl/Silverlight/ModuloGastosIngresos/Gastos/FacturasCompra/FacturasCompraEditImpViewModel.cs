/*
 * Builds the tax breakdown of a purchase invoice for a grid and computes the invoice total.
 * Invoices of type "O" or "AO" are summed locally from their lines: taxable bases are grouped by
 * VAT code and the percentage comes from TiposIva. Every other type is sent to the
 * CalcularImpuestosFacturaRecepcion service and handled in a callback. GrdMgr and TiposIva must be
 * set by the caller, and initGridImpuestos must run before objectToScreen fills the grid.
 * Asynchronous results reach the caller through OnImpuestosCalculados or OnImporteTotalCalculado,
 * with the total or an Exception passed as the sender.
 */
using System;
using System.Linq;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.Comunes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public class FacturasCompraEditImpViewModel : ViewModelBase
    {
        #region data

        /// <summary>
        /// Column keys used in initGridImpuestos; each one matches a property name of
        /// ImpuestoFactura, so renaming such a property means changing the string here too.
        /// </summary>
        private const string IMPUESTO_IVA_DESCRIPCION = "Descripcion";
        private const string IMPUESTO_IMPORTE_BASE_IMP = "ImporteBaseImponible";
        private const string IMPUESTO_IMPORTE_IMPUESTO = "ImporteIva";
        private const string IMPUESTO_IMPORTE_TOTAL = "Importe";

        #endregion data

        #region Publick events

        /// <summary>
        /// Raised only from the service callbacks: the sender carries the decimal total on success
        /// or an Exception on failure, and the EventArgs argument is always null.
        /// </summary>
        public event EventHandler<EventArgs> OnImpuestosCalculados;
        /// <summary>
        /// Same sender convention as OnImpuestosCalculados, but used only by
        /// calcularTotalFacturaRecepcion and never touches the grid.
        /// </summary>
        public event EventHandler<EventArgs> OnImporteTotalCalculado;

        #endregion Publick events

        #region properties

        /// <summary>
        /// GrdMgr
        /// </summary>
        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// TiposIva
        /// </summary>
        public BusinessContainer<TipoIva> TiposIva { get; set; }
        #endregion

        #region constructores

        public FacturasCompraEditImpViewModel()
        {
        }

        #endregion constructores

        #region metodos

        #region IMPUESTOS
        /// <summary>
        /// metodo que inicializa la grid de impuestos
        /// </summary>
        public void initGridImpuestos()
        {
            // The grid is a read-only summary, with no autosave, no add-row and no delete, while
            // filtering, sorting, grouping and summaries stay on.
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.AllowDelete = false;

            // The tax type is a text column; the three amounts below are decimal columns with 2
            // decimals.
            this.GrdMgr.addColumn(IMPUESTO_IVA_DESCRIPCION, String.Empty, String.Empty, Translator.Translate("Tipo"), false, true, 300,200);
            this.GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_BASE_IMP, String.Empty, String.Empty, Translator.Translate("Base imponible"), false, true, true, 12, 2, 150);
            this.GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_IMPUESTO, String.Empty, String.Empty, Translator.Translate("I.V.A."), false, true, true, 12, 2, 150);
            this.GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_TOTAL, String.Empty, String.Empty, Translator.Translate("Total"), false, true, true, 12, 2, 150);

            // Start runs after all columns are added; objectToScreen later only swaps the source
            // and refreshes.
            this.GrdMgr.Start();
        }

        /// <summary>
        /// metodo que carga los impuestos en la grid
        /// </summary>
        public bool objectToScreen(FacturaDeCompra facturaDeCompra, EventHandler<EventArgs> OnImpuestosCalculados)
        {
            // A null invoice leaves the grid untouched and returns false.
            if (facturaDeCompra != null)
            {
                // Types "O" and "AO" fill the grid synchronously and return false. Any other type
                // returns true, meaning the result will arrive later through
                // OnImpuestosCalculados.
                if (facturaDeCompra.TipoFactura == "O" || facturaDeCompra.TipoFactura == "AO")
                {
                    //cargamos la grid con los impuestos de la facturaCompra (Otros)
                    this.GrdMgr.SetSource(typeof(ImpuestoFactura), this.calcularImpuestosFacturaCompra(facturaDeCompra));
                    this.GrdMgr.Refresh();
                    return false;
                }
                else
                {
                    //cargamos la grid con los impuestos de la facturaRecepcion
                    this.OnImpuestosCalculados = OnImpuestosCalculados;
                    // The assignment just above replaces any earlier subscribers with the given
                    // handler, so only that handler gets the callback's total or exception.
                    this.calcularImpuestosFacturaRecepcion(facturaDeCompra);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// facturaDeCompra must not be null, because its Lineas are read. The result sums Importe
        /// (base plus rounded VAT) over every tax group. With no lines or no TiposIva the
        /// collection is empty and the result is zero.
        /// </summary>
        public decimal calcularTotalFacturaCompra(FacturaDeCompra facturaDeCompra)
        {
            BusinessContainer<ImpuestoFactura> impFactCollection = this.calcularImpuestosFacturaCompra(facturaDeCompra);

            if (impFactCollection != null)
            {
                return impFactCollection.Sum(i => i.Importe);
            }
            return decimal.Zero;
        }

        /// <summary>
        /// Returns one ImpuestoFactura per VAT code found on the non-deleted lines, with the summed
        /// base, the VAT amount and the total already rounded.
        /// </summary>
        private BusinessContainer<ImpuestoFactura> calcularImpuestosFacturaCompra(FacturaDeCompra facturaDeCompra)
        {
            //Calculamos los impuestos de la factura de compra
            BusinessContainer<ImpuestoFactura> impFactCollection = new BusinessContainer<ImpuestoFactura>();
            // If either is null, no groups are produced and an empty container is returned.
            if (facturaDeCompra.Lineas != null && this.TiposIva != null)
            {
                foreach (FacturaDeCompraLinea facturaDeCompraLinea in facturaDeCompra.Lineas)
                {
                    // Lines marked Deleted still sit in Lineas but must not count towards the
                    // taxes.
                    if (facturaDeCompraLinea.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        // The first matching code wins. A line whose CodIva has no TipoIva is left
                        // out of the breakdown and of the total.
                        TipoIva tipoIva = this.TiposIva.FirstOrDefault(t => t.Codigo == facturaDeCompraLinea.CodIva);
                        if (tipoIva != null)
                        {
                            ImpuestoFactura impFactCabLin = new ImpuestoFactura();
                            impFactCabLin.CodigoIva = facturaDeCompraLinea.CodIva;
                            impFactCabLin.Descripcion = tipoIva.Descripcion;
                            impFactCabLin.PorcentajeIva = tipoIva.Porcentaje;
                            impFactCabLin.ImporteBaseImponible = facturaDeCompraLinea.BaseImpOrigen;

                            // Set to true when an existing group with the same code absorbs this
                            // line's base; the new object is added only when no group matched.
                            // Example: two lines with the same code and bases 100 and 50.50 give
                            // one group with base 150.50.
                            bool nuevoImpFact = false;
                            foreach (ImpuestoFactura imp in impFactCollection)
                            {
                                if (imp.CodigoIva == impFactCabLin.CodigoIva)
                                {
                                    imp.ImporteBaseImponible += impFactCabLin.ImporteBaseImponible;
                                    nuevoImpFact = true;
                                    break;
                                }
                            }

                            if (!nuevoImpFact)
                            {
                                impFactCollection.Add(impFactCabLin);
                            }
                        }
                    }
                }
            }

            // Rounding is applied once per group, after all bases are summed, not per line.
            // Example: a base of 150.50 at 21% gives 31.605, rounded away from zero to 31.61, so
            // Importe is 182.11.
            impFactCollection.ToList().ForEach(imp =>
            {
                imp.ImporteIva = MathExt.Round(imp.ImporteBaseImponible * imp.PorcentajeIva / 100, 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                imp.Importe = MathExt.Round(imp.ImporteBaseImponible + imp.ImporteIva, 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
            });

            return impFactCollection;
        }

        #endregion IMPUESTOS

        #region Callbacks

        /// <summary>
        /// Stores the handler, replacing earlier subscribers, then starts the asynchronous service
        /// call. The total arrives in calcularTotalFacturaRecepcionCallback, and the grid is left
        /// as it was.
        /// </summary>
        public void calcularTotalFacturaRecepcion(FacturaDeCompra facturaDeCompra, EventHandler<EventArgs> OnImporteTotalCalculado)
        {
            this.OnImporteTotalCalculado = OnImporteTotalCalculado;
            // This calls the same service operation as calcularImpuestosFacturaRecepcion; only the
            // callback differs.
            BrickControlService.Begin("CalcularImpuestosFacturaRecepcion", calcularTotalFacturaRecepcionCallback, null, facturaDeCompra);
        }

        private void calcularTotalFacturaRecepcionCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // All handling is queued through UiThread.BeginInvoke, so the handler runs there
            // rather than on the service callback's thread.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A transport failure comes back as an Exception in ReturnValue and is
                    // forwarded as it is.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<ImpuestoFactura> res = clientEventArgs.LoadResult<BusinessReadResult<ImpuestoFactura>>();

                        if (res.IsSuccess)
                        {
                            // Null Objects in a successful result count as a zero total.
                            decimal totalFact = res.Objects != null ? res.Objects.Sum(i => i.Importe) : decimal.Zero;
                            if (this.OnImporteTotalCalculado != null)
                            {
                                this.OnImporteTotalCalculado(totalFact, null);
                            }
                        }
                        else if (this.OnImporteTotalCalculado != null)
                        {
                            // Service-side errors become a new Exception that carries the result's
                            // error messages.
                            this.OnImporteTotalCalculado(new Exception(res.getMessageErrors()), null);
                        }
                    }
                    else if (this.OnImporteTotalCalculado != null)
                    {
                        this.OnImporteTotalCalculado(clientEventArgs.ReturnValue as Exception, null);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while loading or summing the result is passed to the handler,
                    // including one thrown by the handler itself.
                    if (this.OnImporteTotalCalculado != null)
                    {
                        this.OnImporteTotalCalculado(ex, null);
                    }
                }
            });
        }

        /// <summary>
        /// Unlike calcularTotalFacturaRecepcion, this sets no handler; OnImpuestosCalculados keeps
        /// whatever objectToScreen or a subscriber last assigned.
        /// </summary>
        public void calcularImpuestosFacturaRecepcion(FacturaDeCompra facturaDeCompra)
        {
            BrickControlService.Begin("CalcularImpuestosFacturaRecepcion", calcularImpuestosFacturaRecepcionCallback, null, facturaDeCompra);
        }

        private void calcularImpuestosFacturaRecepcionCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<ImpuestoFactura> res = clientEventArgs.LoadResult<BusinessReadResult<ImpuestoFactura>>();

                        if (res.IsSuccess)
                        {
                            // The grid shows the server's breakdown, and the same sum as in
                            // calcularTotalFacturaRecepcionCallback is then reported.
                            this.GrdMgr.SetSource(typeof(ImpuestoFactura), res.Objects);
                            this.GrdMgr.Refresh();
                            decimal totalFact = res.Objects != null ? res.Objects.Sum(i => i.Importe) : decimal.Zero;
                            if (this.OnImpuestosCalculados != null)
                            {
                                this.OnImpuestosCalculados(totalFact, null);
                            }
                        }
                        else if (this.OnImpuestosCalculados != null)
                        {
                            this.OnImpuestosCalculados(new Exception(res.getMessageErrors()), null);
                        }
                    }
                    else if (this.OnImpuestosCalculados != null)
                    {
                        this.OnImpuestosCalculados(clientEventArgs.ReturnValue as Exception, null);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from SetSource, from Refresh or from the handler also end up here
                    // and are reported through OnImpuestosCalculados.
                    if (this.OnImpuestosCalculados != null)
                    {
                        this.OnImpuestosCalculados(ex, null);
                    }
                }
            });
        }

        #endregion Callbacks

        #endregion metodos
    }
}
