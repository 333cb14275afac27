/*
 * Builds a per-VAT-type tax summary for a purchase order and shows it in a read-only grid. GrdMgr
 * and TiposIva are set from outside, and initGridImpuestos configures the columns before
 * objectToScreen binds the result of calcularImpuestos. calcularImpuestos groups the order's live
 * lines by VAT code, adds up their base amounts, and then derives the tax and total for each
 * group. calcularTotal adds up those group totals. If TiposIva or the order's lines are null, the
 * summary is empty.
 */
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Utils;
using System;
using System.Linq;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public class PedidoDeCompraEditImpViewModel : Zalvovex.BrickControl.ViewModel.ViewModelBase
    {
        /// <summary>
        /// These keys equal the ImpuestoFactura property names, which is the type objectToScreen
        /// binds the grid to.
        /// </summary>
        private const string IMPUESTO_IVA_DESCRIPCION = "Descripcion";
        private const string IMPUESTO_IMPORTE_BASE_IMP = "ImporteBaseImponible";
        private const string IMPUESTO_IMPORTE_IMPUESTO = "ImporteIva";
        private const string IMPUESTO_IMPORTE_TOTAL = "Importe";

        public Presentation.GridManager.GridManager GrdMgr { get; set; }
        public Zalvovex.Renrerix.Core.BusinessContainer<TipoIva> TiposIva { get; set; }

        public void initGridImpuestos()
        {
            // The grid is display-only: it does not autosave and does not allow adding or deleting
            // rows. Users can still filter, sort, group and see summaries.
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.AllowDelete = false;
            GrdMgr.addColumn(IMPUESTO_IVA_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), false, true, 300, 200);
            GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_BASE_IMP, string.Empty, string.Empty, Utility.Translator.Translate("Base imponible"), false, true, true, 12, 2, 150);
            GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_IMPUESTO, string.Empty, string.Empty, Utility.Translator.Translate("I.V.A."), false, true, true, 12, 2, 150);
            GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_TOTAL, string.Empty, string.Empty, Utility.Translator.Translate("Total"), false, true, true, 12, 2, 150);
            GrdMgr.Start();
        }

        public void objectToScreen(Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompra pedidoDeCompra)
        {
            // A null order leaves whatever source the grid already had.
            if (pedidoDeCompra != null)
            {
                GrdMgr.SetSource(typeof(ImpuestoFactura), calcularImpuestos(pedidoDeCompra));
                GrdMgr.Refresh();
            }
        }


        public Zalvovex.Renrerix.Core.BusinessContainer<ImpuestoFactura> calcularImpuestos(Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompra pedidoDeCompra)
        {
            Zalvovex.Renrerix.Core.BusinessContainer<ImpuestoFactura> impuestos = new Zalvovex.Renrerix.Core.BusinessContainer<ImpuestoFactura>();
            // A line whose code has no match in TiposIva is skipped, so its amount is left out of
            // every figure.
            if (pedidoDeCompra.Lineas != null && TiposIva != null)
            {
                foreach (PedidoDeCompraLin pedidoDeCompraLinea in pedidoDeCompra.Lineas)
                {
                    // Lines marked Deleted but still in the collection are excluded.
                    if (pedidoDeCompraLinea.PersistenceState != Zalvovex.Renrerix.Core.PersistenceStateEnum.Deleted)
                    {
                        TipoIva t = TiposIva.FirstOrDefault(t2 => t2.Codigo == pedidoDeCompraLinea.CodTipoIva);
                        if (t != null)
                        {
                            ImpuestoFactura imp = new ImpuestoFactura();
                            imp.CodigoIva = pedidoDeCompraLinea.CodTipoIva;
                            imp.Descripcion = t.Descripcion;
                            imp.PorcentajeIva = t.Porcentaje;
                            imp.ImporteBaseImponible = pedidoDeCompraLinea.ImporteMonedaOrigen;

                            // Entries are merged by VAT code. The first line with a code supplies
                            // its description and percentage, and later lines only add their base.
                            // For example, lines of 100 and 50 under the same code give one entry
                            // with a base of 150.
                            bool added = false;
                            foreach (ImpuestoFactura i in impuestos)
                            {
                                if (i.CodigoIva == imp.CodigoIva)
                                {
                                    i.ImporteBaseImponible = i.ImporteBaseImponible + imp.ImporteBaseImponible;
                                    added = true;
                                    break;
                                }
                            }
                            if (!added)
                            {
                                impuestos.Add(imp);
                            }
                        }
                    }
                }
            }
            // Rounding is applied once per group after summing, not per line. For example, a base
            // of 10.05 at 10% gives 1.005, which rounds away from zero to 1.01, for a total of
            // 11.06. ToList copies only the list; the entries it changes are the same objects that
            // are returned.
            impuestos.ToList()
                .ForEach(imp =>
                     {
                         imp.ImporteIva = MathExt.Round(imp.ImporteBaseImponible * imp.PorcentajeIva / 100m, 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                         imp.Importe = MathExt.Round(imp.ImporteBaseImponible + imp.ImporteIva, 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero);
                     }
                 );
            return impuestos;
        }

        public decimal calcularTotal(Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompra facturaDeCompra)
        {
            Zalvovex.Renrerix.Core.BusinessContainer<ImpuestoFactura> impGrid = calcularImpuestos(facturaDeCompra);
            if (impGrid != null)
            {
                // The grand total is the sum of the already-rounded group totals. An order with no
                // qualifying lines gives 0.
                return impGrid.Sum(i => i.Importe);
            }
            return 0m;
        }
    }
}
