/*
 * Backs the grid of due dates for a purchase invoice with receptions, where rows can be neither
 * added nor deleted. `initGridVencimientos` must run first, because it creates the container that
 * the later methods iterate. `objectToScreen` replaces that container with the invoice's own, and
 * `screenToObject` hands it back. Other methods report whether any due date, or the selected one,
 * already has a payment date, and stamp the invoice header keys onto every row.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Utils;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public class FacturaRecepcionEditVencViewModel : ViewModelBase
    {
        /// <summary>
        /// Null until `initGridVencimientos` or `objectToScreen` runs. Only `existeVencimientoPago`
        /// checks it for null.
        /// </summary>
        private BusinessContainer<FacturaDeRecepcionVenc> containerFacturaDeRecepcionVenc;

        /// <summary>
        /// Bound property names. The due date binds to a string form, while the payment date column
        /// binds to the `DateTime` property.
        /// </summary>
        public const string VENC_NUMERO = "NroLinea";
        public const string VENC_IMPORTE = "ImporteMonedaOrigen";
        public const string VENC_FECHA = "FechaVencimientoToString";
        public const string VENC_TIPO = "IdTipoDocumento";
        public const string VENC_FECHA_PAGO_STRING = "FechaPagoToString";
        public const string VENC_FECHA_PAGO = "FechaPago";

        public FacturaRecepcionEditVencViewModel()
        {
            this.containerFacturaDeRecepcionVenc = null;
        }

        #region Bindeado con la ventana
        public GridManager GrdMgr
        {
            get;
            set;
        }

        /// <summary>
        /// Must be filled before `initGridVencimientos`, which passes it to the document-type combo
        /// column.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposDocumentos
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Grouping is allowed here, while adding and deleting rows are not. Each call creates a
        /// new empty container and binds it, replacing whatever was bound before.
        /// </summary>
        public void initGridVencimientos()
        {
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.AllowDelete = false;

            GrdMgr.addColumn(VENC_NUMERO, String.Empty, String.Empty, Translator.Translate("Número"), false, true, 3, 100);
            GrdMgr.addColumn(VENC_FECHA, String.Empty, String.Empty, Translator.Translate("Vencimiento"), false, true, 50, 150);
            GrdMgr.addDecimalColumn(VENC_IMPORTE, String.Empty, String.Empty, Translator.Translate("Importe"), false, true, true, 13, 2, 150);
            GrdMgr.addComboBoxColumn(VENC_TIPO, String.Empty, String.Empty, Translator.Translate("Tipo"), TiposDocumentos, 150, TextAlignment.Left);
            GrdMgr.addDateColumn(VENC_FECHA_PAGO, String.Empty, String.Empty, Translator.Translate("Fecha de Pago"), false, false, 150);

            GrdMgr.Start();

            this.containerFacturaDeRecepcionVenc = new BusinessContainer<FacturaDeRecepcionVenc>();
            GrdMgr.SetSource(typeof(FacturaDeRecepcionVenc), this.containerFacturaDeRecepcionVenc);
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Marks every due date Unchanged after a save. Nothing is removed because the grid never
        /// deletes rows.
        /// </summary>
        public void setFacturaConfirmada()
        {
            foreach (FacturaDeRecepcionVenc venc in this.containerFacturaDeRecepcionVenc) {
                venc.PersistenceState = PersistenceStateEnum.Unchanged;
            }

            this.GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// True if any due date has a payment date other than the `NullValueGenexus` "no date"
        /// value. False for a null or empty container.
        /// </summary>
        public bool existeVencimientoPago()
        {
            if (this.containerFacturaDeRecepcionVenc != null) {
                foreach (FacturaDeRecepcionVenc venc in this.containerFacturaDeRecepcionVenc) {
                    if (venc.FechaPago != DateUtil.NullValueGenexus) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks only the selected row and returns false when nothing, or something other than a
        /// due date, is selected.
        /// </summary>
        public bool existeVencimientoPagoEnLinea()
        {
            var linea = this.GrdMgr.GetSelectedObject() as FacturaDeRecepcionVenc;

            return linea != null && linea.FechaPago != DateUtil.NullValueGenexus;
        }

        /// <summary>
        /// Stamps the keys and clears the invalid and duplicate flags only when company, supplier,
        /// a non-empty number and a non-empty date are all present. Otherwise rows are left
        /// untouched.
        /// </summary>
        public void actualizarValoresClaveEnVencimientos(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, string nroFactura, DateTime fechaFactura)
        {
            if (empresaBCtl != null && proveedorBCtl != null && !string.IsNullOrEmpty(nroFactura) && fechaFactura != DateUtil.NullValueGenexus) {
                foreach (FacturaDeRecepcionVenc facRecVen in containerFacturaDeRecepcionVenc) {
                    facRecVen.CodEmpresa = empresaBCtl.CodEmpresa;
                    facRecVen.CodProveedor = proveedorBCtl.Codigo;
                    facRecVen.NroFactura = nroFactura;
                    facRecVen.FechaFactura = fechaFactura;
                    facRecVen.IsInvalid = false;
                    facRecVen.IsDuplicated = false;
                    facRecVen.IsLocalDuplicated = false;
                }
            }
        }


        /// <summary>
        /// A null invoice leaves the current container and grid binding as they are.
        /// </summary>
        public void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            if (facturaDeCompra != null) {
                this.containerFacturaDeRecepcionVenc = facturaDeCompra.VencimientosRecepcion;
                GrdMgr.SetSource(typeof(FacturaDeRecepcionVenc), this.containerFacturaDeRecepcionVenc);
                GrdMgr.Refresh();
            }
        }

        public void screenToObject(ref FacturaDeCompra facturaDeCompra)
        {
            facturaDeCompra.VencimientosRecepcion = this.containerFacturaDeRecepcionVenc;
        }
    }
}
