/*
 * Drives a purchase-order list screen: filters by company, supplier, number, date range, currency,
 * project, state and order type, and shows one page of results in a GridManager. initGrid
 * configures the columns and starts the grid. loadPedidosDeCompra, or reloadPedidosDeCompra after
 * BeginPagination, sends the filters and the grid's page window to the service. The callback
 * replaces pedidoDeCompraContainer and refreshes the grid. actualizarListado and eliminarDeListado
 * change that same container after work elsewhere, and confirmarEliminarPedidosDeCompra commits
 * grid deletions. GrdMgr must be assigned before any of these methods is called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Auxiliares;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Almacenes;
using Utility;
using Zalvovex.BrickControl.ViewModel;
using System.Collections.ObjectModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public class PedidoDeCompraListViewModel : ViewModelBase
    {
        #region Constants

            /// <summary>
            /// Each constant is passed as the column key in initGrid, next to
            /// SetSource(typeof(PedidoDeCompra)). Renaming one changes which value that column is
            /// keyed to.
            /// </summary>
            public const string PC_NUMERO = "Numero";
            public const string PC_FECHAPEDIDO = "FechaPedido";
            public const string PC_FECHAENTREGA = "FechaEntrega";
            public const string PC_DESCRPROVEEDOR = "DescrProveedor";
            public const string PC_DESCREMPRESA = "DescrEmpresa";
            public const string PC_DESCRMONEDA = "DescrMoneda";
            public const string PC_IMPORTEMONEDAORIGEN = "ImporteMonedaOrigen";
            public const string PC_DESCRMONEDABASE = "DescrMonedaBase";
            public const string PC_IMPORTEMONEDABASE = "ImporteMonedaBase";

        #endregion

        #region Atributes

            private string          codigoEmpresa;
            private string          codigoProveedor;
            private string          numeroPedido;
            private DateTime        fechaDesde;
            private DateTime        fechaHasta;
            private string          codigoMoneda;
            private string          codigoProyecto;
            /// <summary>
            /// Holds the state choices shown to the user. Each key is sent to the service as the
            /// state filter, and each value is the translated label.
            /// </summary>
            private ObservableCollection<KeyValuePair<string, string>> estadosPedidos;
            /// <summary>
            /// Defaults to the first entry of estadosPedidos. Only its Key is used when querying.
            /// </summary>
            private KeyValuePair<string, string> estadoPedidoSel;
            /// <summary>
            /// Sent as the order-type filter. It is reset to 0 when the type is cleared through
            /// setPedidoDeCompraTipoInfo.
            /// </summary>
            private int idPedidoTipo;

            /// <summary>
            /// Holds only the current page of orders. The load callback, the delete confirmation,
            /// actualizarListado and eliminarDeListado all read or change this one instance.
            /// </summary>
            private BusinessContainer<PedidoDeCompra> pedidoDeCompraContainer;
            private string pedidoDeCompraTipoDesc;

        #endregion

        #region Properties

            public string CodigoEmpresa
            {
                get { return this.codigoEmpresa; }
                set { this.codigoEmpresa = value; this.OnPropertyChanged("CodigoEmpresa"); }
            }

            public string CodigoProveedor
            {
                get { return this.codigoProveedor; }
                set { this.codigoProveedor = value; this.OnPropertyChanged("CodigoProveedor"); }
            }

            public string NumeroPedido
            {
                get { return this.numeroPedido; }
                set { this.numeroPedido = value; this.OnPropertyChanged("NumeroPedido"); }
            }

            public DateTime FechaDesde
            {
                get { return this.fechaDesde; }
                set { this.fechaDesde = value; this.OnPropertyChanged("FechaDesde"); }
            }

            public DateTime FechaHasta
            {
                get { return this.fechaHasta; }
                set { this.fechaHasta = value; this.OnPropertyChanged("FechaHasta"); }
            }

            public string CodigoMoneda
            {
                get { return this.codigoMoneda; }
                set { this.codigoMoneda = value; this.OnPropertyChanged("CodigoMoneda"); }
            }

            public string CodigoProyecto
            {
                get { return this.codigoProyecto; }
                set { this.codigoProyecto = value; this.OnPropertyChanged("CodigoProyecto"); }
            }

            public ObservableCollection<KeyValuePair<string, string>> EstadosPedidos
            { 
                get { return this.estadosPedidos; }
                set { this.estadosPedidos = value; this.OnPropertyChanged("EstadosPedidos"); }
            }

            public KeyValuePair<string, string> EstadoPedidoSel
            {
                get { return this.estadoPedidoSel; }
                set { this.estadoPedidoSel = value; this.OnPropertyChanged("EstadoPedidoSel"); }
            }

            public int IdPedidoTipo
            {
                get { return this.idPedidoTipo; }
                set { this.idPedidoTipo = value; this.OnPropertyChanged("IdPedidoTipo"); }
            }

            /// <summary>
            /// A null type clears both the description and IdPedidoTipo. A non-null type sets only
            /// the description, so IdPedidoTipo must be set separately.
            /// </summary>
            public void setPedidoDeCompraTipoInfo(PedidoDeCompraTipo pedidoDeCompraTipo)
            {
                if (pedidoDeCompraTipo != null)
                {
                    this.PedidoDeCompraTipoDesc = pedidoDeCompraTipo.Nombre;
                }
                else
                {
                    this.PedidoDeCompraTipoDesc = string.Empty;
                    this.IdPedidoTipo = 0;
                }
            }

            public string PedidoDeCompraTipoDesc
            {
                get { return this.pedidoDeCompraTipoDesc; }
                set { this.pedidoDeCompraTipoDesc = value; base.OnPropertyChanged("PedidoDeCompraTipoDesc"); }
            }

        #endregion

        #region Constructor

            public PedidoDeCompraListViewModel()
            {
                this.IsBusy = false;

                this.codigoEmpresa = string.Empty;
                this.codigoProveedor = string.Empty;
                this.numeroPedido = string.Empty;
                // The default range runs from thirty days before today to today, both at midnight,
                // because DateTime.Today carries no time of day.
                this.fechaDesde = DateTime.Today.AddDays(-30);
                this.fechaHasta = DateTime.Today;
                this.codigoMoneda = string.Empty;

                this.estadosPedidos = new ObservableCollection<KeyValuePair<string, string>>();
                // This entry is added first so that the default selection below lands on it; its
                // key is sent as the state filter like any other.
                this.estadosPedidos.Add(new KeyValuePair<string, string>(String.Empty, Translator.Translate("Todos")));
                this.estadosPedidos.Add(new KeyValuePair<string, string>("PT", Translator.Translate("Pendiente totalmente")));
                this.estadosPedidos.Add(new KeyValuePair<string, string>("RT", Translator.Translate("Recibido totalmente")));
                this.estadosPedidos.Add(new KeyValuePair<string, string>("RP", Translator.Translate("Recibido parcialmente")));
                this.estadoPedidoSel = this.estadosPedidos[0];
            }

        #endregion

        #region Methods

            /// <summary>
            /// Assigned from outside the class. initGrid, the loads and all grid operations
            /// dereference it without a null check.
            /// </summary>
            public GridManager GrdMgr { get; set; }

            public void initGrid()
            {
                this.GrdMgr.UseAddRowFeature = false;
                this.GrdMgr.Autosave = false;
                this.GrdMgr.AllowRecordFilter = false;
                this.GrdMgr.AllowSumary = true;
                this.GrdMgr.AllowSorting = true;
                this.GrdMgr.AllowGroupBy = true;
                this.GrdMgr.AllowDelete = false;
                // Page size comes from the current user's settings, so BeginCount and EndCount
                // used in loading follow that size.
                this.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
                
                this.GrdMgr.addHyperLinkColumn(PC_NUMERO, string.Empty, string.Empty, Translator.Translate("Nro. de Pedido"), "Entidad", false, true, 15, 150, true);
                this.GrdMgr.addDateColumn(PC_FECHAPEDIDO, string.Empty, string.Empty, Translator.Translate("Fecha de Pedido"), false, true, 150);
                this.GrdMgr.addDateColumn(PC_FECHAENTREGA, string.Empty, string.Empty, Translator.Translate("Fecha de Entrega"), false, true, 150);
                this.GrdMgr.addColumn(PC_DESCRPROVEEDOR, string.Empty, string.Empty, Translator.Translate("Proveedor"), false, true, 50, 250);
                this.GrdMgr.addColumn(PC_DESCREMPRESA, string.Empty, string.Empty, Translator.Translate("Empresa"), false, true, 25, 250);
                this.GrdMgr.addColumn(PC_DESCRMONEDA, string.Empty, string.Empty, Translator.Translate("Moneda Pedido"), false, true, 100, 125);
                this.GrdMgr.addDecimalColumn(PC_IMPORTEMONEDAORIGEN, string.Empty, string.Empty, Translator.Translate("Importe Moneda Pedido"), false, true, false, 13, 2, 150);
                this.GrdMgr.addColumn(PC_DESCRMONEDABASE, string.Empty, string.Empty, Translator.Translate("Moneda Base"), false, true, 100, 125);
                this.GrdMgr.addDecimalColumn(PC_IMPORTEMONEDABASE, string.Empty, string.Empty, Translator.Translate("Importe Moneda Base"), false, true, false, 13, 2, 150);
              
                // Start is called only after all columns are added, so the grid starts with its
                // full column set.
                this.GrdMgr.Start();
            }

            public PedidoDeCompra getPedidoSeleccionado()
            {
                return this.GrdMgr.GetSelectedObject() as PedidoDeCompra;
            }

            public void reloadPedidosDeCompra()
            {
                try
                {
                    // Pagination is begun before loading, so the BeginCount and EndCount read
                    // during the load come from the grid after that call.
                    this.GrdMgr.BeginPagination();
                    this.loadPedidosDeCompra(false);
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }

            public void loadPedidosDeCompra(bool isFirstLoad)
            {
                try
                {
                    // Only the Kind changes, not the clock reading: a local 00:00 is sent as 00:00
                    // marked UTC, with no offset applied.
                    DateTime fechaPedidoDesde = new DateTime(this.FechaDesde.Ticks, DateTimeKind.Utc);
                    DateTime fechaPedidoHasta = new DateTime(this.FechaHasta.Ticks, DateTimeKind.Utc);

                    int codigoProveedor = 0;
                    // TryParse leaves 0 on failure, so an empty or non-numeric supplier code is
                    // sent as supplier 0.
                    Int32.TryParse(this.CodigoProveedor, out codigoProveedor);

                    // Arguments are positional and must keep the order the service operation
                    // expects. The last two are the grid's current page window, and the current
                    // user's code is also sent.
                    BrickControlService.Begin("ReadPedidosDeCompraByFilter", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readPedidosDeCompraByFilterCallback), null,
                        this.CodigoEmpresa, PedidoDeCompra.TIPO_DOC_PEDIDO,  codigoProveedor, this.NumeroPedido, fechaPedidoDesde, fechaPedidoHasta, this.CodigoMoneda, this.EstadoPedidoSel.Key, this.CodigoProyecto, UserInfo.CurrentUser.Codigo,
                        this.IdPedidoTipo, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);

                    // On the first load the busy flag is not set, but the callback still clears
                    // it.
                    if (!isFirstLoad)
                    {
                        this.IsBusy = true;
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }

            private void readPedidosDeCompraByFilterCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                this.UiThread.BeginInvoke(new Action(() =>
                {
                    // Cleared outside the try block, so even a failed reply ends the busy state.
                    this.IsBusy = false;

                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessReadResult<PedidoDeCompra> result = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompra>>();

                            if (result.IsSuccess)
                            {                                
                                // The whole container is replaced, so earlier edits made through
                                // actualizarListado are discarded.
                                this.pedidoDeCompraContainer = result.Objects;
                                // The total comes from the service, not from the page size, so the
                                // grid can page through records it does not hold.
                                this.GrdMgr.TotalCount = result.Total;

                                this.GrdMgr.SetSource(typeof(PedidoDeCompra), this.pedidoDeCompraContainer);
                                this.GrdMgr.Refresh();
                            }
                            else
                            {
                                this.MsgException = result.getMessageErrors();
                            }
                        }
                        else
                        {
                            throw (clientEventArgs.ReturnValue as Exception);
                        }
                    }
                    catch (Exception e)
                    {
                        this.InformException = e;
                    }
                }));
            }

            public void eliminarPedidosDeCompra()
            {
                try
                {
                    this.GrdMgr.Delete();
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }

            public void confirmarEliminarPedidosDeCompra()
            {
                try
                {
                    // Every order that is not New is marked Updated before Confirm, so the grid
                    // manager sees the whole page as changed.
                    foreach (PedidoDeCompra pedidoDeCompra in this.pedidoDeCompraContainer)
                    {
                        if (pedidoDeCompra.PersistenceState != PersistenceStateEnum.New)
                            pedidoDeCompra.PersistenceState = PersistenceStateEnum.Updated;
                    }

                    this.GrdMgr.Confirm();
                    // Set after Confirm returns. This class does not clear it on this path.
                    this.IsBusy = true;
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }

            public void actualizarListado(PedidoDeCompra pedidoDeCompra)
            {
                try
                {
                    if (pedidoDeCompra != null)
                    {
                        // actualizamos la colección de la grid
                        bool esNuevo = true;

                        // Matching uses PedidoDeCompra.Equals, and only the first match is
                        // updated.
                        foreach (PedidoDeCompra grdPedidoDeCompra in this.pedidoDeCompraContainer)
                        {
                            if (grdPedidoDeCompra.Equals(pedidoDeCompra))
                            {
                                // Only the number, currency and two amounts are copied; every
                                // other field of the grid row keeps its old value.
                                grdPedidoDeCompra.Numero = pedidoDeCompra.Numero;
                                grdPedidoDeCompra.CodMoneda = pedidoDeCompra.CodMoneda;
                                grdPedidoDeCompra.DescrMoneda = pedidoDeCompra.DescrMoneda;
                                grdPedidoDeCompra.ImporteMonedaOrigen = pedidoDeCompra.ImporteMonedaOrigen;
                                grdPedidoDeCompra.ImporteMonedaBase = pedidoDeCompra.ImporteMonedaBase;
                                grdPedidoDeCompra.PersistenceState = PersistenceStateEnum.Updated;
                                esNuevo = false;
                                break;
                            }
                        }

                        // The grid is refreshed only when an order is added. The in-place update
                        // above does not call Refresh.
                        if (esNuevo == true)
                        {
                            this.pedidoDeCompraContainer.Add(pedidoDeCompra);
                            this.GrdMgr.Refresh();
                        }
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }

            public void eliminarDeListado(PedidoDeCompra pedidoDeCompra)
            {
                try
                {
                    if (pedidoDeCompra != null)
                    {
                        // eliminamos de la lista
                        this.pedidoDeCompraContainer.Remove(pedidoDeCompra);
                        this.GrdMgr.Refresh();
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }

        #endregion
    }
}
