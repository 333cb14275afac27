/*
 * Keeps the due dates (vencimientos) of a purchase invoice in a container and shows them in a
 * grid. objectToScreen takes the invoice's Vencimientos, then clears and rebuilds the grid
 * columns. The rebuild is needed because the four anticipo columns appear only when some entry
 * carries an anticipo. screenToObject writes the container back to the invoice, and the other
 * methods mark entries as saved, stamp the invoice keys on them or check for paid entries. GrdMgr
 * and TiposDocumentos must be set before the grid is initialised.
 */
using System;
using System.Collections.Generic;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using System.Collections.ObjectModel;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public class FacturasCompraEditVencViewModel : ViewModelBase
    {
        #region Data

        /// <summary>
        /// Holds the entries shown in the grid; it starts empty and is replaced by objectToScreen.
        /// </summary>
        private BusinessContainer<FacturaDeCompraVencimiento> containerFacturaDeCompraVenc;
        
        /// <summary>
        /// Column keys matching property names of FacturaDeCompraVencimiento.
        /// </summary>
        public const string VENC_NUMERO = "Numero";
        public const string VENC_IMPORTE = "ImporteOrigen";
        public const string VENC_FECHA = "FechaVencimiento";
        public const String VENC_TIPO = "IdTipoDocumento";
        public const String VENC_FECHA_PAGO_STRING = "FechaPagoToString";
        public const String VENC_FECHA_PAGO = "FechaPago";
        public const String VENC_ANTICIPO_CODIGO = "AnticipoCodigo";
        public const String VENC_ANTICIPO_IMPORTE = "AnticipoImporteMO";
        public const String VENC_ANTICIPO_PROYECTO = "DescripcionProyecto";
        public const String VENC_ANTICIPO_PCOMPRA = "DescripcionPedidoDeCompra";

        #endregion
        
        #region Propiedades

        /// <summary>
        /// GrdMgr
        /// </summary>
        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// TiposDocumentos
        /// </summary>
        public ObservableCollection<KeyValuePair<Object, Object>> TiposDocumentos { get; set; }

        private bool gridEnabled;
        public bool GridEnabled
        {
            get { return gridEnabled; }
            // Raises PropertyChanged on every set, even when the value does not change.
            set
            {
                gridEnabled = value;
                OnPropertyChanged("GridEnabled");
            }
        }

        #endregion

        #region Constructores

        public FacturasCompraEditVencViewModel()
        {
            // Starting with an empty container lets the grid and the checks below work before any
            // invoice is loaded.
            containerFacturaDeCompraVenc = new BusinessContainer<FacturaDeCompraVencimiento>();
        }

        #endregion constructores

        #region Métodos públicos

        #region Vencimientos

        /// <summary>
        /// metodo que inicializa la grid de vencimientos
        /// </summary>
        public void initGridVencimientos()
        {
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.AllowDelete = false;

            this.GrdMgr.addColumn(VENC_NUMERO, String.Empty, String.Empty, Translator.Translate("Número"), false, true, 3, 100);
            this.GrdMgr.addDateColumn(VENC_FECHA, string.Empty, string.Empty, Translator.Translate("Vencimiento"), false, true, 100);
            this.GrdMgr.addDecimalColumn(VENC_IMPORTE, string.Empty, string.Empty, Translator.Translate("Importe"), false, true, true, 13, 2, 150);
            // The combo column reads TiposDocumentos at this point, so that list must be filled
            // before initialisation.
            this.GrdMgr.addComboBoxColumn(VENC_TIPO, string.Empty, string.Empty, Translator.Translate("Tipo"), this.TiposDocumentos, 150, System.Windows.TextAlignment.Left);
            this.GrdMgr.addDateColumn(VENC_FECHA_PAGO, string.Empty, string.Empty, Translator.Translate("Fecha de Pago"), false, false, 150);

            //si existe linea con anticipo, mostraremos estos campos
            if (existsLineaConAnticipo() == true)
            {
                // These columns are added only when existsLineaConAnticipo finds a non-deleted
                // entry with both an anticipo type and an anticipo code. The column set then stays
                // fixed until the grid is rebuilt.
                this.GrdMgr.addColumn(VENC_ANTICIPO_CODIGO, String.Empty, String.Empty, Translator.Translate("Anticipo código"), false, true, 50, 100);
                this.GrdMgr.addDecimalColumn(VENC_ANTICIPO_IMPORTE, string.Empty, string.Empty, Translator.Translate("Anticipo importe"), false, true, true, 13, 2, 150);
                this.GrdMgr.addColumn(VENC_ANTICIPO_PROYECTO, String.Empty, String.Empty, Translator.Translate("Anticipo Proyecto"), false, true, 50, 150);
                this.GrdMgr.addColumn(VENC_ANTICIPO_PCOMPRA, String.Empty, String.Empty, Translator.Translate("Anticipo P.Compra"), false, true, 50, 150);
            }
            
            // All columns are added before Start, and only then is the current container bound.
            this.GrdMgr.Start();
            this.GrdMgr.SetSource(typeof(FacturaDeCompraVencimiento), containerFacturaDeCompraVenc);
            this.GrdMgr.Refresh();
        }

        /// <summary>
        /// Every entry becomes Unchanged so none is seen as pending, and the grid's row selectors
        /// are cleared.
        /// </summary>
        public void setFacturaConfirmada()
        {
            foreach (FacturaDeCompraVencimiento item in this.containerFacturaDeCompraVenc)
            {
                item.PersistenceState = PersistenceStateEnum.Unchanged;
            }
            this.GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Returns true as soon as any entry has a FechaPago other than DateUtil.NullValueGenexus.
        /// Deleted entries are not skipped, and an empty container gives false.
        /// </summary>
        public bool existeVencimientoPago()
        {
            if (this.containerFacturaDeCompraVenc != null)
            {
                foreach (FacturaDeCompraVencimiento item in this.containerFacturaDeCompraVenc)
                {
                    if (item.FechaPago != DateUtil.NullValueGenexus)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks only the selected grid row. No selection, or a selected object that is not a
        /// vencimiento, gives false, and the date must be strictly greater than NullValueGenexus.
        /// </summary>
        public bool existeVencimientoPagoEnLinea()
        {
            FacturaDeCompraVencimiento vencimiento = this.GrdMgr.GetSelectedObject() as FacturaDeCompraVencimiento;
            return vencimiento != null && vencimiento.FechaPago > DateUtil.NullValueGenexus;
        }
        #endregion Vencimientos

        /// <summary>
        /// Copies company, supplier, invoice number and date onto every entry and clears its three
        /// validation flags. If any argument is null, empty or the null date, nothing changes.
        /// </summary>
        public void actualizarValoresClaveEnVencimientos(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, String nroFactura, DateTime fechaFactura)
        {
            if (empresaBCtl != null && proveedorBCtl != null && !String.IsNullOrEmpty(nroFactura) && fechaFactura != DateUtil.NullValueGenexus)
            {
                foreach (FacturaDeCompraVencimiento vencimiento in this.containerFacturaDeCompraVenc)
                {
                    vencimiento.Empresa = empresaBCtl.CodEmpresa;
                    vencimiento.CodProveedor = proveedorBCtl.Codigo;
                    vencimiento.NroFactura = nroFactura;
                    vencimiento.FechaFactura = fechaFactura;
                    vencimiento.IsInvalid = false;
                    vencimiento.IsDuplicated = false;
                    vencimiento.IsLocalDuplicated = false;
                }
            }
        }

        public void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            if (facturaDeCompra != null)
            {
                this.containerFacturaDeCompraVenc = facturaDeCompra.Vencimientos;

                // Columns are cleared first because initGridVencimientos adds them again, and the
                // anticipo columns depend on the data just loaded.
                GrdMgr.ClearColumns();
                initGridVencimientos();
            }
        }


        /// <summary>
        /// facturaDeCompra must not be null. Only its Vencimientos property is replaced, and the
        /// ref variable itself is never reassigned.
        /// </summary>
        public void screenToObject(ref FacturaDeCompra facturaDeCompra)
        {
            facturaDeCompra.Vencimientos = this.containerFacturaDeCompraVenc;
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Scans every entry without stopping early. A type or code that is empty or only
        /// whitespace counts as missing.
        /// </summary>
        private bool existsLineaConAnticipo()
        {
            bool returnValue = false;
            if (this.containerFacturaDeCompraVenc != null)
            {
                foreach (FacturaDeCompraVencimiento venc in this.containerFacturaDeCompraVenc)
                {
                    if (!String.IsNullOrEmpty(venc.AnticipoTipo) && !String.IsNullOrWhiteSpace(venc.AnticipoTipo)
                        && !String.IsNullOrEmpty(venc.AnticipoCodigo) && !String.IsNullOrWhiteSpace(venc.AnticipoCodigo)
                        && venc.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        returnValue = true;
                    }
                }
            }
            return returnValue;
        }

        #endregion
    }
}
