/*
 * Loads and shows, for one purchase-order line, the invoice and receipt lines tied to it together
 * with the line's own quantities and amounts. Set GrdMgr and call initGrid first. Then set
 * CodEmpresa, TipoPedido, IdPedido and NroLinea and call loadEstadoPCompraLinea. The service
 * answers asynchronously in readEstadoPCompraLineaCallback, which runs on the UI thread, fills
 * FactLineas and the bound header properties. deshacerRecepcionPCompra sends chosen lines to the
 * service and, on success, calls loadEstadoPCompraLinea again so the grid and figures are
 * refreshed. IsBusy is raised when a request starts and cleared in the callbacks, and failures are
 * reported through InformException or MsgException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Utils;
using System.Windows;
using Zalvovex.BrickControl.Presentation.GridManager;
using Utility;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.ViewModel;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    /// <summary>
    /// Holds bindable properties for the view; every property with a backing field raises
    /// OnPropertyChanged after storing the new value.
    /// </summary>
    public class EstadoPCompraLineaViewModel : ViewModelBase
    {
        /// <summary>
        /// These three keys are plain auto-properties with no change notification. They are the
        /// first three arguments of the ReadEstadoPCompraLinea request, so they must be set before
        /// loading.
        /// </summary>
        public string CodEmpresa { get; set; }
        public string TipoPedido { get; set; }
        public long IdPedido { get; set; }

        private string numeroPedido;
        public string NumeroPedido
        {
            get { return this.numeroPedido; }
            set
            {
                this.numeroPedido = value;
                OnPropertyChanged("NumeroPedido");
            }
        }

        private bool numeroPedidoEnabled;
        public bool NumeroPedidoEnabled
        {
            get { return this.numeroPedidoEnabled; }
            set
            {
                this.numeroPedidoEnabled = value;
                OnPropertyChanged("NumeroPedidoEnabled");
            }
        }

        private DateTime fechaPedido;
        public DateTime FechaPedido
        {
            get { return fechaPedido; }
            set
            {
                fechaPedido = value;
                OnPropertyChanged("FechaPedido");
            }
        }

        private DateTime fechaEntrega;
        public DateTime FechaEntrega
        {
            get { return fechaEntrega; }
            set
            {
                fechaEntrega = value;
                OnPropertyChanged("FechaEntrega");
            }
        }

        private long idArticulo;
        public long IdArticulo
        {
            set
            {
                this.idArticulo = value;
                OnPropertyChanged("IdArticulo");
            }
            get { return this.idArticulo; }
        }

        private string umCod;
        public string UmCod
        {
            get { return this.umCod; }
            set
            {
                this.umCod = value;
                OnPropertyChanged("UmCod");
            }
        }

        /// <summary>
        /// NroLinea is both a bindable property and the fourth key of the ReadEstadoPCompraLinea
        /// request.
        /// </summary>
        private int nroLinea;
        public int NroLinea
        {
            get { return nroLinea; }
            set
            {
                nroLinea = value;
                OnPropertyChanged("NroLinea");
            }
        }

        private decimal cantPedida;
        public decimal CantPedida
        {
            get { return cantPedida; }
            set
            {
                cantPedida = value;
                OnPropertyChanged("CantPedida");
            }
        }

        private decimal cantRecibida;
        public decimal CantRecibida
        {
            get { return cantRecibida; }
            set
            {
                cantRecibida = value;
                OnPropertyChanged("CantRecibida");
            }
        }

        private decimal cantPendiente;
        public decimal CantPendiente
        {
            get { return cantPendiente; }
            set
            {
                cantPendiente = value;
                OnPropertyChanged("CantPendiente");
            }
        }

        private decimal precioMonedaOrigen;
        public decimal PrecioMonedaOrigen
        {
            get { return this.precioMonedaOrigen; }
            set
            {
                this.precioMonedaOrigen = value;
                // The notification name is taken from LIN_PRECIO, whose value "PrecioMonedaOrigen"
                // equals this property's name, so bindings to the property are updated.
                this.OnPropertyChanged(EstadoPCompraLineaViewModel.LIN_PRECIO);
            }
        }

        private decimal descuento;
        public decimal Descuento
        {
            get { return descuento; }
            set
            {
                descuento = value;
                this.OnPropertyChanged(EstadoPCompraLineaViewModel.LIN_DESCUENTO);
            }
        }

        private decimal importeMonedaOrigen;
        public decimal ImporteMonedaOrigen
        {
            get { return this.importeMonedaOrigen; }
            set
            {
                this.importeMonedaOrigen = value;
                this.OnPropertyChanged("ImporteMonedaOrigen");
            }
        }

        private bool pCompraLinCancelada;
        public bool PCompraLinCancelada
        {
            get { return pCompraLinCancelada; }
            set
            {
                pCompraLinCancelada = value;
                OnPropertyChanged("PCompraLinCancelada");
            }
        }

        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Replaced by a new container on every successful read, and the grid is pointed at the new
        /// instance each time. It is null until the first successful read.
        /// </summary>
        public BusinessContainer<FacturaDeCompraLinea> FactLineas { get; private set; }

        /// <summary>
        /// Column keys given to GrdMgr. LIN_PRECIO and LIN_DESCUENTO are also used as
        /// property-change names in this class, so they must stay equal to "PrecioMonedaOrigen" and
        /// "Descuento".
        /// </summary>
        public const string LIN_ISSELECTED = "IsSelected";
        public const string LIN_NUMERO = "NroFactura";
        public const string LIN_LINEA = "CodLinea";
        public const string LIN_FECHA = "FechaFactura";
        public const string LIN_IMG_TIPO = "ImgTipoDocumento";
        public const string LIN_UNIDADES = "Unidades";
        public const string LIN_PRECIO = "PrecioMonedaOrigen";
        public const string LIN_DESCUENTO = "Descuento";
        public const string LIN_IMPORTE = "BaseImpOrigen";

        public EstadoPCompraLineaViewModel()
        {

        }


        /// <summary>
        /// Needs GrdMgr to be assigned, or the first line throws. It turns off new-row entry,
        /// autosave, record filtering and deletion, and turns on summaries, sorting and grouping.
        /// It then declares nine columns and calls Start after all of them.
        /// </summary>
        public void initGrid()
        {
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = false;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = false;

            // Checkbox column bound to IsSelected, with a blank header and a width of 30.
            this.GrdMgr.addCheckColumn(LIN_ISSELECTED, String.Empty, String.Empty, " ", false, 30);
            this.GrdMgr.addHyperLinkColumn(LIN_NUMERO, String.Empty, String.Empty, Translator.Translate("Número"),
                                    "Entidad", false, true, 15, 150, true);
            this.GrdMgr.addColumn(LIN_LINEA, String.Empty, String.Empty, Translator.Translate("Lín."), false, true, 3, 60, HorizontalAlignment.Center);
            this.GrdMgr.addDateColumn(LIN_FECHA, string.Empty, String.Empty, Translator.Translate("Fecha"), false, true, 100);
            this.GrdMgr.addImageColumn(LIN_IMG_TIPO, String.Empty, String.Empty, " ", 60);
            // The "Recibidas" column is bound to the Unidades property, not to a property named
            // after its header.
            this.GrdMgr.addDecimalColumn(LIN_UNIDADES, String.Empty, String.Empty, Translator.Translate("Recibidas"), false, true,
                                         true, 8, 3, 100);
            this.GrdMgr.addDecimalColumn(LIN_PRECIO, String.Empty, String.Empty, Translator.Translate("Precio"), false, true, false,
                                        11, 6, 100);
            this.GrdMgr.addDecimalColumn(LIN_DESCUENTO, String.Empty, String.Empty, Translator.Translate("Dto.(%)"), false, true,
                                        false, 3, 2, 100);
            this.GrdMgr.addDecimalColumn(LIN_IMPORTE, String.Empty, String.Empty, Translator.Translate("Importe"), false, true, true,
                                         12, 2, 100);

            this.GrdMgr.Start();
        }

        /// <summary>
        /// Only starts the request and returns; results arrive later in
        /// readEstadoPCompraLineaCallback. IsBusy is set after Begin returns, so if Begin throws,
        /// IsBusy is left unchanged and the exception goes to InformException.
        /// </summary>
        public void loadEstadoPCompraLinea()
        {
            try
            {
                ServiceAccess.BrickControlService.Begin("ReadEstadoPCompraLinea", this.readEstadoPCompraLineaCallback, null, new object[] { CodEmpresa, TipoPedido, IdPedido, NroLinea });

                this.IsBusy = true;
            }
            catch (System.Exception ex)
            {
                this.InformException = ex;
                return;
            }
        }

        private void readEstadoPCompraLineaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The callback may run off the UI thread, so the work is posted to UiThread before it
            // touches bound properties or the grid. IsBusy is cleared first, whatever the outcome.
            this.UiThread.BeginInvoke((Action)(() =>
            {
                this.IsBusy = false;
                try
                {
                    // A failed call can arrive as an Exception inside ReturnValue. It is rethrown
                    // so that the catch below reports it through InformException.
                    if (clientEventArgs.ReturnValue is System.Exception)
                        throw clientEventArgs.ReturnValue as System.Exception;
                    else
                    {
                        var result = clientEventArgs.LoadResult<BusinessReadResult<FacturaDeCompraLinea>>();
                        if (result.IsSuccess)
                        {
                            this.FactLineas = new BusinessContainer<FacturaDeCompraLinea>();
                            // Only rows with a non-blank NroFactura go into the grid. For example,
                            // three returned rows where one has an empty NroFactura show as two
                            // grid rows.
                            result.Objects.Where(lin => !string.IsNullOrWhiteSpace(lin.NroFactura)).ToList().ForEach(lin => this.FactLineas.Add(lin));
                            this.GrdMgr.SetSource(typeof(FacturaDeCompraLinea), FactLineas);
                            this.GrdMgr.Refresh();

                            // The header figures come from the first returned row before
                            // filtering, so a row left out of the grid can still supply them. With
                            // no rows, the header properties keep their earlier values.
                            if (result.Objects != null && result.Objects.Count > 0)
                            {
                                var pCompra = result.Objects[0];
                                this.NumeroPedido = pCompra.PCompraNroPedido;
                                this.FechaPedido = pCompra.PCompraFechaPedido;
                                this.FechaEntrega = pCompra.PCompraFechaEntrega;
                                this.CantPedida = pCompra.PCompraCantPedida;
                                this.CantRecibida = pCompra.PCompraCantRecibida;
                                this.CantPendiente = pCompra.PCompraCantPendiente;
                                this.PrecioMonedaOrigen = pCompra.PCompraPrecio;
                                this.Descuento = pCompra.PCompraDescuento;
                                this.ImporteMonedaOrigen = pCompra.PCompraImporte;
                                this.PCompraLinCancelada = pCompra.PCompraLinCancelada;
                            }
                        }
                        else
                        {
                            // On a failed result the grid and header values are left as they were,
                            // and only the error messages are shown.
                            this.MsgException = result.getMessageErrors();
                        }

                    }
                }
                catch (System.Exception ex)
                {
                    this.InformException = ex;
                    return;
                }
            }));
        }

        /// <summary>
        /// Set de la imagen de tipo de factura según tipoDocumento.
        /// </summary>
        /// <param name="facturaDeCompraLinea">Objeto FacturaDeCompraLinea.</param>
        public void setImgTipoFactura(FacturaDeCompraLinea facturaDeCompraLinea)
        {
            if (facturaDeCompraLinea != null)
            {
                // "F" gets the invoice image and "A" gets the reception image. Any other code, or
                // a null line, leaves ImgTipoDocumento as it was; it is not cleared.
                if (facturaDeCompraLinea.TipoDocumento == "F")
                {
                    facturaDeCompraLinea.ImgTipoDocumento = "/SolnoRen;component/Imagenes/Facturas/WithItems.png";
                }
                else if (facturaDeCompraLinea.TipoDocumento == "A")
                {
                    facturaDeCompraLinea.ImgTipoDocumento = "/SolnoRen;component/Imagenes/Almacenes/Reception.png";
                }
            }
        }

        /// <summary>
        /// Deshace la recepción seleccionada.
        /// </summary>
        /// <param name="factLinList">Fra. de compra  contabilizada.</param>
        public void deshacerRecepcionPCompra(List<FacturaDeCompraLinea> factLinList)
        {
            try
            {
                // The whole list is passed as a single service argument. As in
                // loadEstadoPCompraLinea, IsBusy is set only after Begin returns.
                ServiceAccess.BrickControlService.Begin("DeshacerRecepcionPCompra", this.deshacerRecepcionPCompraCallback, null, new object[] { factLinList });
                this.IsBusy = true;
            }
            catch (System.Exception ex)
            {
                this.InformException = ex;
                return;
            }
        }

        /// <summary>
        /// On success IsBusy is not cleared here. The reload sets it again and its own callback
        /// clears it, so the view stays busy through the undo and the refresh. Every failure path
        /// clears IsBusy itself because no reload follows.
        /// </summary>
        private void deshacerRecepcionPCompraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)(() =>
            {
                try
                {
                    if (clientEventArgs.ReturnValue is System.Exception)
                        throw clientEventArgs.ReturnValue as System.Exception;
                    else
                    {
                        var result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            // Recarga las líneas asociadas.
                            this.loadEstadoPCompraLinea();
                        }
                        else
                        {
                            this.IsBusy = false;
                            this.MsgException = result.getMessageErrors();
                        }

                    }
                }
                catch (System.Exception ex)
                {
                    // No reload follows an exception, so IsBusy must be cleared here or the view
                    // would stay busy.
                    this.IsBusy = false;
                    this.InformException = ex;
                    return;
                }
            }));
        }
    }
}
