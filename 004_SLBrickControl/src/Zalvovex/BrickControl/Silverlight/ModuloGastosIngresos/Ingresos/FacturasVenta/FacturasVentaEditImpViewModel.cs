/*
 * Builds the VAT summary grid of a sales invoice. initGridImpuestos defines the columns on the
 * GridManager assigned through GrdMgr, and objectToScreen fills the grid with what
 * calcularImpuestosFactura computes from the invoice lines. The calculation groups lines by VAT
 * code, sums their bases, and derives the tax and total for each group. It reads rates and
 * descriptions from TiposIva, which must be assigned before an invoice with live lines is shown.
 * Only the last invoice passed in is kept between calls, and every display recomputes the summary
 * from scratch.
 */
using System;
using System.Linq;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Utils;
using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public class FacturasVentaEditImpViewModel : ViewModelBase
    {
        private GridManager grdMgr;
        private FacturaDeVenta facturaDeVenta;
        private BusinessContainer<TipoIva> tiposIva;

        #region nombreColumnas

        /// <summary>
        /// Column keys match ImpuestoFactura property names, because objectToScreen binds the grid
        /// to that type with the computed container as its source.
        /// </summary>
        private const string IMPUESTO_COD = "Codigo";
        private const string IMPUESTO_CODIVA = "CodigoIva";
        private const string IMPUESTO_IVA_DESCRIPCION = "Descripcion";
        private const string IMPUESTO_IMPORTE_BASE_IMP = "ImporteBaseImponible";
        private const string IMPUESTO_IMPORTE_IMPUESTO = "ImporteIva";
        private const string IMPUESTO_IMPORTE_TOTAL = "Importe";
        #endregion nombreColumnas

        public FacturasVentaEditImpViewModel()
        {
            facturaDeVenta = null;
        }

        public GridManager GrdMgr
        {
            get { return grdMgr; }
            set { grdMgr = value; }
        }

        public BusinessContainer<TipoIva> TiposIva
        {
            get { return tiposIva; }
            set { tiposIva = value; }
        }

        /// <summary>
        /// Must run after GrdMgr is assigned and before objectToScreen. Autosave, adding rows and
        /// deleting rows are switched off, so the grid only shows the computed summary. Start is
        /// called once all columns have been added.
        /// </summary>
        public void initGridImpuestos()
        {
            grdMgr.Autosave = false;
            grdMgr.AllowRecordFilter = true;
            grdMgr.AllowSumary = true;
            grdMgr.AllowSorting = true;
            grdMgr.AllowGroupBy = true;
            grdMgr.AllowDelete = false;
            grdMgr.UseAddRowFeature = false;
            grdMgr.AllowDelete = false;
            grdMgr.addColumn (IMPUESTO_IVA_DESCRIPCION, string.Empty, string.Empty, Translator.Translate("Tipo"), false, true, 300, 250);
            grdMgr.addDecimalColumn (IMPUESTO_IMPORTE_BASE_IMP, string.Empty, string.Empty, Translator.Translate("Base\nimponible"), false, true, true, 12, 2, 120);
            grdMgr.addDecimalColumn (IMPUESTO_IMPORTE_IMPUESTO, string.Empty, string.Empty, Translator.Translate("I.V.A."), false, true, true, 12, 2, 120);
            grdMgr.addDecimalColumn (IMPUESTO_IMPORTE_TOTAL, string.Empty, string.Empty, Translator.Translate("Total"), false, true, true, 12, 2, 120);
            grdMgr.Start();
        }

        /// <summary>
        /// Returns a new container on each call, and a null or empty line list gives an empty one.
        /// Deleted lines are left out of the summary, and so are lines whose TipoIva code matches
        /// no entry in tiposIva.
        /// </summary>
        public BusinessContainer<ImpuestoFactura> calcularImpuestosFactura(BusinessContainer<FacturaDeVentaLinea> lineas)
        {
            var impuestos = new BusinessContainer<ImpuestoFactura>();
            if (lineas != null)
            {
                foreach (FacturaDeVentaLinea lin in lineas)
                {
                    if (lin.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        TipoIva iva = tiposIva.FirstOrDefault(t => t.Codigo == lin.TipoIva);
                        if (iva != null)
                        {
                            ImpuestoFactura imp = new ImpuestoFactura();
                            imp.CodigoIva = lin.TipoIva;
                            imp.PorcentajeIva = iva.Porcentaje;
                            imp.Descripcion = iva.Descripcion;
                            imp.ImporteBaseImponible = lin.ImpBIMOrigen;

                            // Linear search for an existing group with the same VAT code. The
                            // first line with a code becomes the group object, and later lines
                            // only add their base to it, so the percentage and description of a
                            // group come from that first line's TipoIva entry.
                            bool encontrado = false;
                            foreach (ImpuestoFactura pImp in impuestos)
                            {
                                if (pImp.CodigoIva == imp.CodigoIva)
                                {
                                    pImp.ImporteBaseImponible += imp.ImporteBaseImponible;
                                    encontrado = true;
                                    break;
                                }
                            } // foreach (ImpuestoFactura pImp in impuestos)
                            if (!encontrado)
                            {
                                impuestos.Add(imp);
                            }
                        } // if (iva != null)
                    } // if (lin.PersistenceState != PersistenceStateEnum.Deleted)
                } // foreach (FacturaDeVentaLinea lin in lineas)
            } // if (lineas != null)

            // Tax is computed once on each group's summed base, not line by line, and rounded to 2
            // decimals with AwayFromZero midpoint handling. For example, bases 50.03 and 50.02 at
            // 21% sum to 100.05, the tax 21.0105 becomes 21.01, and the total is 121.06.
            impuestos.ToList().ForEach(imp =>
            {
                imp.ImporteIva = MathExt.Round((imp.ImporteBaseImponible * imp.PorcentajeIva) / 100, 2, MidpointRounding.AwayFromZero);
                imp.Importe = MathExt.Round((imp.ImporteBaseImponible + imp.ImporteIva), 2, MidpointRounding.AwayFromZero);
            });

            return impuestos;
        }

        /// <summary>
        /// The invoice is stored even when it is null. A null invoice leaves the grid showing its
        /// previous rows.
        /// </summary>
        public void objectToScreen(FacturaDeVenta facturaDeVenta)
        {
            this.facturaDeVenta = facturaDeVenta;
            if (facturaDeVenta != null)
            {
                grdMgr.SetSource(typeof(ImpuestoFactura), calcularImpuestosFactura(facturaDeVenta.Lineas));
                grdMgr.Refresh();
            }
        }
    }
}
