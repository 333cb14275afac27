/*
 * Shows the due-date entries of a sales invoice in a grid and reports whether any of them has a
 * collection date. TiposDocumentos must be assigned before initGridVencimientos, because the type
 * column is built from it. initGridVencimientos binds the grid to a fresh empty container, which
 * objectToScreen later replaces with the invoice's own Vencimientos container. screenToObject
 * hands that same container back, and setFacturaConfirmada writes the confirmed invoice number
 * into every entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Comunes;
using WCFBrickControlServices;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core.Terceros;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public class FacturasVentaEditVencViewModel : ViewModelBase
    {
        private GridManager grdMgr;
        private BusinessContainer<FacturaDeVentaVencimiento> containerFacturaDeVentaVenc;
        private ObservableCollection<KeyValuePair<object, object>> tiposDocumentos;

        #region nombreColumnas
        public const string VENC_NUMERO = "CodLinea";
        public const string VENC_IMPORTE = "ImpMOrigen";
        public const string VENC_FECHA = "FechaVencimiento";
        public const string VENC_TIPO = "IdTipoDocumento";
        public const string VENC_FECHA_PAGO = "FechaCobro";
        #endregion nombreColumnas

        public FacturasVentaEditVencViewModel()
        {
            containerFacturaDeVentaVenc = null;
        }

        public GridManager GrdMgr
        {
            get { return grdMgr; }
            set { grdMgr = value; }
        }

        public ObservableCollection<KeyValuePair<object, object>> TiposDocumentos
        {
            get { return tiposDocumentos; }
            set { tiposDocumentos = value; }
        }

        public void initGridVencimientos()
        {
            grdMgr.Autosave = false;
            grdMgr.AllowRecordFilter = true;
            grdMgr.AllowSumary = true;
            grdMgr.AllowSorting = true;
            grdMgr.AllowGroupBy = true;
            grdMgr.AllowDelete = false;
            // Rows cannot be added or deleted here; the entries come from the invoice.
            grdMgr.UseAddRowFeature = false;
            grdMgr.AllowDelete = false;
            grdMgr.addColumn(VENC_NUMERO, string.Empty, string.Empty, Translator.Translate("Número"), false, true, 3, 100);
            grdMgr.addDateColumn(VENC_FECHA, string.Empty, string.Empty, Translator.Translate("Vencimiento"), false, true, 100);
            grdMgr.addDecimalColumn(VENC_IMPORTE, string.Empty, string.Empty, Translator.Translate("Importe"), false, true, true, 13, 2, 150);
            // The combo's items come from tiposDocumentos as it stands at this moment.
            grdMgr.addComboBoxColumn(VENC_TIPO, string.Empty, string.Empty, Translator.Translate("Tipo"), tiposDocumentos, 150, TextAlignment.Left);
            grdMgr.addDateColumn(VENC_FECHA_PAGO, string.Empty, string.Empty, Translator.Translate("Fecha de Cobro"), false, false, 100);
            grdMgr.Start();

            // Replaces any container set by an earlier objectToScreen, so this method must run
            // before an invoice is loaded.
            containerFacturaDeVentaVenc = new BusinessContainer<FacturaDeVentaVencimiento>();
            grdMgr.SetSource(typeof(FacturaDeVentaVencimiento), containerFacturaDeVentaVenc);
            grdMgr.Refresh();
        }

        public void setFacturaConfirmada(Int64 nroFactura)
        {
            // Every entry gets the confirmed number and the Unchanged state, and the grid's row
            // selectors are cleared afterwards.
            foreach (FacturaDeVentaVencimiento linea in containerFacturaDeVentaVenc)
            {
                linea.NroFactura = nroFactura;
                linea.PersistenceState = PersistenceStateEnum.Unchanged;
            }
             grdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Returns true as soon as one entry has a FechaCobro later than DateUtil.NullValueGenexus.
        /// A null or empty container gives false.
        /// </summary>
        public bool existenVencimientosPagos()
        {
            bool retVal = false;
            if (containerFacturaDeVentaVenc != null)
            {
                foreach (var item in containerFacturaDeVentaVenc)
                {
                    var vencimiento = item as FacturaDeVentaVencimiento;
                    if (vencimiento.FechaCobro > DateUtil.NullValueGenexus)
                    {
                        retVal = true;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Checks only the selected row. No selection, or a selected object of another type, gives
        /// false.
        /// </summary>
        public bool existeVencimientoPagoEnLinea()
        {
            var retVal = false;
            var vencimiento = grdMgr.GetSelectedObject() as FacturaDeVentaVencimiento;
            if (vencimiento != null)
            {
                if (vencimiento.FechaCobro > DateUtil.NullValueGenexus)
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        public void objectToScreen(FacturaDeVenta facturaDeVenta)
        {
            if (facturaDeVenta != null)
            {
                // Binds the same container object as the invoice's Vencimientos, so changes in the
                // grid land in the invoice's entries.
                containerFacturaDeVentaVenc = facturaDeVenta.Vencimientos;
                grdMgr.SetSource(typeof(FacturaDeVentaVencimiento), containerFacturaDeVentaVenc);
                grdMgr.Refresh();
            }
        }

        /// <summary>
        /// Assigns the container to the invoice. After objectToScreen it is already the invoice's
        /// own container; after initGridVencimientos alone it is the fresh empty one.
        /// </summary>
        public void screenToObject(ref FacturaDeVenta facturaDeVenta)
        {
            facturaDeVenta.Vencimientos = containerFacturaDeVentaVenc;
        }
    }
}
