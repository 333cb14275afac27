/*
 * Shows the tax lines of a purchase invoice in a read-only summary grid. The grid manager is
 * assigned from outside through GrdMgr. initGridImpuestos sets up the columns and should run
 * before objectToScreen binds an invoice's Impuestos collection and refreshes the grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public class RecepcionEditImpViewModel : ViewModelBase
    {
        #region Constants
        /// <summary>
        /// Column keys passed to the grid manager, paired with the ImpuestoFactura rows that
        /// objectToScreen sets as the source.
        /// </summary>
        private const string IMPUESTO_IVA_DESCRIPCION = "Descripcion";
        private const string IMPUESTO_IMPORTE_BASE_IMP = "ImporteBaseImponible";
        private const string IMPUESTO_IMPORTE_IMPUESTO = "ImporteIva";
        private const string IMPUESTO_IMPORTE_TOTAL = "Importe";
        #endregion

        #region Constructors
        public RecepcionEditImpViewModel()
        {

        }
        #endregion

        #region Reflective Attributes
        public GridManager GrdMgr { get; set; }
        public BusinessContainer<TipoIva> TiposIva { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// GrdMgr must be assigned before this call, or the first property access throws. Autosave,
        /// add-row and delete are off, so users can only view, sort, filter, group and total the
        /// rows.
        /// </summary>
        public  void initGridImpuestos()
        {
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.AllowDelete = false;

            GrdMgr.addColumn(IMPUESTO_IVA_DESCRIPCION, string.Empty, string.Empty,
                Translator.Translate("Tipo"), false, true, 300, 200);

            // The three amount columns share the same settings and differ only in key and header.
            GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_BASE_IMP, string.Empty, string.Empty, Translator.Translate("Base imponible"),
                                              false, true, true, 12, 2, 150);

            GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_IMPUESTO, string.Empty, string.Empty, Translator.Translate("I.V.A."),
                                              false, true, true, 12, 2, 150);

            GrdMgr.addDecimalColumn(IMPUESTO_IMPORTE_TOTAL, string.Empty, string.Empty, Translator.Translate("Total"),
                                              false, true, true, 12, 2, 150);

            // Start runs only after every column has been added.
            GrdMgr.Start();
        }

       

        
        public  void objectToScreen(FacturaDeCompra recepcionDeMateriales)
        {
            // A null invoice leaves the grid showing whatever source it already had.
            if (recepcionDeMateriales != null)
            {                
                GrdMgr.SetSource(typeof(ImpuestoFactura), recepcionDeMateriales.Impuestos);
                GrdMgr.Refresh();
            }
        }
        #endregion
    }
}
