/*
 * Searches the pending purchase-order lines for one company, supplier and currency, filtered by
 * order number, article and two date ranges, and shows them in a grid. Set GrdMgr and call
 * initGrid, then set the filters and call loadPCompraPendientes. Its callback stores the returned
 * container and makes it the grid's source. PCompraPendientesSel reads CantARecibir from that same
 * container to yield the lines with a quantity to receive. LineaSeleccionada reads the grid's
 * current row, and setImgAsignacionDeCosto maps a line's assignment type to an icon path.
 */
using System;
using System.Linq;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Almacenes;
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
    public class PCompraPendientesViewModel : ViewModelBase
    {
        /// <summary>
        /// Grid column keys naming PedidoDeCompraPendiente properties. initGrid also passes the
        /// keys "Ampliacion" and "PrecioNetoMonedaOrigen" as literals.
        /// </summary>
        public const string NROPEDIDO = "NroPedido";
        public const string NROLINEA = "NroLinea";
        public const string FECHAENTREGA = "FechaEntrega";
        public const string ARTICULO = "DescrArticulo";
        public const string UMCOD = "UmCod";
        public const string CANTPEDIDA = "CantPedida";
        public const string CANTRECIBIDA = "CantRecibida";
        public const string CANTPENDIENTE = "CantPendiente";
        public const string CANTARECIBIR = "CantARecibir";
        public const string IMGASIGNACION = "ImgAsignacion";
        public const string DESCRASIGNACION = "DescrAsignacion";

        /// <summary>
        /// Plain auto-properties with no change notification. They are the first three arguments of
        /// the ReadPedidoDeCompraPendiente request.
        /// </summary>
        public string CodEmpresa { get; set; }
        public int CodProveedor { get; set; }
        public string CodMoneda { get; set; }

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

        /// <summary>
        /// Kept as text for binding. loadPCompraPendientes parses it into a long before sending it.
        /// </summary>
        private string idArticulo;
        public string IdArticulo
        {
            get { return idArticulo; }
            set
            {
                idArticulo = value;
                OnPropertyChanged("IdArticulo");
            }
        }

        /// <summary>
        /// The four date filters are sent relabelled as UTC by loadPCompraPendientes.
        /// </summary>
        private DateTime fechaPedidoDesde;
        public DateTime FechaPedidoDesde
        {
            get { return fechaPedidoDesde; }
            set
            {
                fechaPedidoDesde = value;
                OnPropertyChanged("FechaPedidoDesde");
            }
        }

        private DateTime fechaPedidoHasta;
        public DateTime FechaPedidoHasta
        {
            get { return fechaPedidoHasta; }
            set
            {
                fechaPedidoHasta = value;
                OnPropertyChanged("FechaPedidoHasta");
            }
        }

        private DateTime fechaEntregaDesde;
        public DateTime FechaEntregaDesde
        {
            get { return fechaEntregaDesde; }
            set
            {
                fechaEntregaDesde = value;
                OnPropertyChanged("FechaEntregaDesde");
            }
        }

        private DateTime fechaEntregaHasta;
        public DateTime FechaEntregaHasta
        {
            get { return fechaEntregaHasta; }
            set
            {
                fechaEntregaHasta = value;
                OnPropertyChanged("FechaEntregaHasta");
            }
        }

        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Null until the first successful read. The grid's source and PCompraPendientesSel both
        /// use this same instance.
        /// </summary>
        private BusinessContainer<PedidoDeCompraPendiente> pCompraPendienteContainer;

        /// <summary>
        /// Null when GrdMgr is unset, nothing is selected, or the selected object is not a
        /// PedidoDeCompraPendiente.
        /// </summary>
        public PedidoDeCompraPendiente LineaSeleccionada
        {
            get { return this.GrdMgr != null ? (this.GrdMgr.GetSelectedObject() as PedidoDeCompraPendiente) : null; }
        }

        /// <summary>
        /// PedidosDeCompraPendientes con cantidades a recibir.
        /// </summary>
        public IOrderedEnumerable<PedidoDeCompraPendiente> PCompraPendientesSel
        {
            // Builds a new container on every access and keeps the lines whose CantARecibir is not
            // zero, negative values included. For example, lines with 5, 0 and -2 give two
            // results, ordered by FechaEntrega, then NroCorrelativo, then NroLinea. Before any
            // load the sequence is empty.
            get
            {
                BusinessContainer<PedidoDeCompraPendiente> pCompraPendientesSel = new BusinessContainer<PedidoDeCompraPendiente>();
                if (this.pCompraPendienteContainer != null)
                {
                    this.pCompraPendienteContainer.Where(p => p.CantARecibir != 0).ToList().ForEach(p => pCompraPendientesSel.Add(p));
                }
                return pCompraPendientesSel.OrderBy(p => p.FechaEntrega).ThenBy(p => p.NroCorrelativo).ThenBy(p => p.NroLinea);
            }
        }

        public PCompraPendientesViewModel()
        {

        }


        /// <summary>
        /// Uses the same grid settings as the other purchase views and needs GrdMgr assigned. The
        /// quantity and price decimal columns are declared between the article and assignment
        /// columns.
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

            this.GrdMgr.addHyperLinkColumn(NROPEDIDO, String.Empty, String.Empty, Translator.Translate("Nro."),
                                           "Entidad", false, true, 15, 100);
            this.GrdMgr.addDateColumn(FECHAENTREGA, string.Empty, String.Empty, Translator.Translate("Entrega"), false, true, 100);
            this.GrdMgr.addDecimalColumn(PCompraPendientesViewModel.NROLINEA, String.Empty, String.Empty, Translator.Translate("Lín."),
                                         false, true, false, 3, 0, 50);
            this.GrdMgr.addDecimalColumn("Ampliacion", String.Empty, String.Empty, Translator.Translate("Amp."),
                                        false, true, false, 3, 0, 50);
            this.GrdMgr.addHyperLinkColumn(ARTICULO, String.Empty, String.Empty, Translator.Translate("Artículo"),
                                           "Entidad", false, true, 200, 200);
            this.GrdMgr.addColumn(UMCOD, String.Empty, String.Empty, Translator.Translate("U.M."), false, true, 3, 50);
            this.GrdMgr.addDecimalColumn(CANTPEDIDA, String.Empty, String.Empty, Translator.Translate("Pedido"),
                                         false, true, false, 8,
                                         3, 100);
            this.GrdMgr.addDecimalColumn("PrecioNetoMonedaOrigen", String.Empty, String.Empty, Translator.Translate("Precio neto"), false,
                             true, false, 8, 6, 100);
            this.GrdMgr.addDecimalColumn(CANTRECIBIDA, String.Empty, String.Empty, Translator.Translate("Recibido"),
                                         false, true, false, 8,
                                         3, 100);
            this.GrdMgr.addDecimalColumn(CANTPENDIENTE, String.Empty, String.Empty, Translator.Translate("Pendiente"),
                                         false, true, false, 8,
                                         3, 100);
            this.GrdMgr.addDecimalColumn(CANTARECIBIR, String.Empty, String.Empty, Translator.Translate("A recibir"),
                                         false, false, false, 8,
                                         3, 100);
            this.GrdMgr.addImageColumn(IMGASIGNACION, String.Empty, String.Empty, " ", 60);
            this.GrdMgr.addColumn(DESCRASIGNACION, String.Empty, String.Empty, Translator.Translate(" "), false, true, 3, 180);

            this.GrdMgr.Start();
        }

        public void loadPCompraPendientes()
        {
            try
            {
                // The Ticks constructor keeps the clock reading and only marks the value as UTC,
                // with no time-zone shift; 14:00 local stays 14:00.
                DateTime fechaPedidoDesde = new DateTime(this.FechaPedidoDesde.Ticks, DateTimeKind.Utc);
                DateTime fechaPedidoHasta = new DateTime(this.FechaPedidoHasta.Ticks, DateTimeKind.Utc);
                DateTime fechaEntregaDesde = new DateTime(this.FechaEntregaDesde.Ticks, DateTimeKind.Utc);
                DateTime fechaEntregaHasta = new DateTime(this.FechaEntregaHasta.Ticks, DateTimeKind.Utc);

                // The result of TryParse is ignored. Empty or non-numeric text such as "abc"
                // leaves idArticulo at 0, while "123" gives 123.
                long idArticulo;
                long.TryParse(this.IdArticulo, out idArticulo);                

                // The arguments are positional, so their order must match what the
                // ReadPedidoDeCompraPendiente operation expects.
                ServiceAccess.BrickControlService.Begin("ReadPedidoDeCompraPendiente", this.readPedidoDeCompraPendienteCallback, null, new object[] { this.CodEmpresa, this.CodProveedor, this.CodMoneda, this.NumeroPedido, idArticulo, fechaPedidoDesde, fechaPedidoHasta, fechaEntregaDesde, fechaEntregaHasta });

                this.IsBusy = true;
            }
            catch (System.Exception ex)
            {
                this.InformException = ex;
                return;
            }
        }

        private void readPedidoDeCompraPendienteCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)(() =>
            {
                // Cleared before the result is inspected, so the busy state ends on success,
                // failure and exception alike.
                this.IsBusy = false;
                try
                {
                    if (clientEventArgs.ReturnValue is System.Exception)
                        throw clientEventArgs.ReturnValue as System.Exception;
                    else
                    {
                        var result = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompraPendiente>>();
                        if (result.IsSuccess)
                        {
                            // The returned container is stored as it is, with no filtering, so
                            // every returned line appears in the grid.
                            this.pCompraPendienteContainer = result.Objects;
                            this.GrdMgr.SetSource(typeof(PedidoDeCompraPendiente), this.pCompraPendienteContainer);
                            this.GrdMgr.Refresh();
                        }
                        else
                        {
                            // On failure the earlier container and grid contents stay in place.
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
        /// Set de la imagen de asignación de costo.
        /// </summary>
        /// <param name="pedidoDeCompraPendiente"></param>
        public void setImgAsignacionDeCosto(PedidoDeCompraPendiente pedidoDeCompraPendiente)
        {
            if (pedidoDeCompraPendiente != null)
            {                
                // Cleared first so that an unmatched TipoAsignacion, for example "XX", ends with
                // no image instead of keeping an earlier one.
                pedidoDeCompraPendiente.ImgAsignacion = string.Empty;
                switch (pedidoDeCompraPendiente.TipoAsignacion)
                {
                    // "AE" and "AO" share the warehouse-allocation image.
                    case "AE": case "AO":
                        pedidoDeCompraPendiente.ImgAsignacion = "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
                        break;
                    case "OB":
                        pedidoDeCompraPendiente.ImgAsignacion = "/SolnoRen;component/Imagenes/Almacenes/ProjectAllocation.png";
                        break;
                    case "GP":
                        pedidoDeCompraPendiente.ImgAsignacion = "/SolnoRen;component/Imagenes/Almacenes/EmployeeAsignment.png";
                        break;
                }                
            }
        }
    }
}
