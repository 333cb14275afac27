/*
 * Loads the purchase order lines linked to one resource calculation node and shows them in a grid
 * that the user cannot edit. The owning view first assigns nodoCalculoRecursoN1 and
 * GrdMgrCalculoDeRecursosPedidos. It then calls initGrdMgrCalculoDeRecursosPedidos to define the
 * columns and loadPedidosDeCompraRelacionados to query the service with the node's fields. The
 * callback binds the returned container to the grid on the UI thread. IsBusy is set when a load
 * starts and cleared once the reply arrives, whether it succeeds or fails, with errors going to
 * InformException instead of propagating.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Auxiliares;
using System.ServiceModel;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.PresupuestosObra;




namespace Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos
{
    public class CalculoDeRecursosPedidosViewModel : ViewModelBase
    {
        #region ColumnasGrid
        /// <summary>
        /// Column keys used when the columns are added below; the view compares a clicked cell's
        /// key with COL_PEDIDO_NUMERO, so changing that constant changes which column opens an
        /// order.
        /// </summary>
        public const string COL_PEDIDO_NUMERO = "PedidoCodigoEditable";
        public const string COL_PEDIDO_LINEA = "PedidoNumeroLinea";
        public const string COL_PEDIDO_ARTICULO_UM = "PedidoArticuloUnidadMedida";
        public const string COL_PEDIDO_UNIDADES = "PedidoUnidades";
        public const string COL_PEDIDO_PRECIO_MONEDA_BASE = "PedidoPrecioMonedaBase";
        public const string COL_PEDIDO_PORCENTAJE_DESCUENTO = "PedidoPorcentajeDescuento";
        public const string COL_PEDIDO_TOTAL_MONEDA_BASE = "PedidoTotalMonedaBase";
        public const string COL_PEDIDO_MONEDA_BASE = "PedidoMonedaBaseCodigo";
        public const string COL_PEDIDO_FECHA = "PedidoFecha";
        public const string COL_PEDIDO_ARTICULO = "PedidoArticuloNombreCodigo";
        public const string COL_PEDIDO_PROVEEDOR = "PedidoProveedorNombreCodigo";
        public const string COL_PEDIDO_EMPRESA = "PedidoEmpresaNombreCodigo";
        public const string COL_PEDIDO_TIPO_CAMBIO = "PedidoTipoCambio";
        public const string COL_PEDIDO_PRECIO_MONEDA_ORIGEN = "PedidoPrecioMonedaOrigen";
        public const string COL_PEDIDO_TOTAL_MONEDA_ORIGEN = "PedidoTotalMonedaOrigen";
        public const string COL_PEDIDO_MONEDA_ORIGEN = "PedidoMonedaOrigenCodigo";
        #endregion ColumnasGrid

        #region Propiedades
        /// <summary>
        /// Must be assigned before initGrdMgrCalculoDeRecursosPedidos runs and before the callback
        /// uses it; the view creates it in its Loaded handler.
        /// </summary>
        public GridManager GrdMgrCalculoDeRecursosPedidos { get; set; }
        /// <summary>
        /// Query criteria: seven of its fields are sent as the service arguments, so it must be
        /// filled before loadPedidosDeCompraRelacionados is called.
        /// </summary>
        public NodoCalculoRecursoN1 nodoCalculoRecursoN1 = new NodoCalculoRecursoN1();
        /// <summary>
        /// Holds the rows from the latest load; each load replaces it with a new container instead
        /// of clearing it.
        /// </summary>
        public BusinessContainer<NodoCalculoRecursoN1> objNodoCalculoRecursoN1Container = new BusinessContainer<NodoCalculoRecursoN1>();
        #endregion Propiedades

        public CalculoDeRecursosPedidosViewModel()
        {

        }

        #region Grid
        /// <summary>
        /// Configures a grid the user cannot edit: no add row, deletion, autosave, paging or record
        /// filter, but sorting, grouping and summary rows at the bottom.
        /// </summary>
        public void initGrdMgrCalculoDeRecursosPedidos()
        {
            GrdMgrCalculoDeRecursosPedidos.Autosave = false;
            GrdMgrCalculoDeRecursosPedidos.AllowRecordFilter = false;
            GrdMgrCalculoDeRecursosPedidos.AllowSorting = true;
            GrdMgrCalculoDeRecursosPedidos.AllowGroupBy = true;
            GrdMgrCalculoDeRecursosPedidos.UseAddRowFeature = false;
            GrdMgrCalculoDeRecursosPedidos.AllowDelete = false;
            GrdMgrCalculoDeRecursosPedidos.AllowPagination = false;
            GrdMgrCalculoDeRecursosPedidos.AllowSumary = true;
            GrdMgrCalculoDeRecursosPedidos.SummaryLocation = GridSummaryLocation.Botton;

            GrdMgrCalculoDeRecursosPedidos.addHyperLinkColumn(COL_PEDIDO_NUMERO, "", "", "Pedido", "Entidad", false, true, 50, 50, true);
            GrdMgrCalculoDeRecursosPedidos.addDecimalColumn(COL_PEDIDO_LINEA, "", "", "Línea", false, true, false, 5, 0, 50);
            GrdMgrCalculoDeRecursosPedidos.addColumn(COL_PEDIDO_ARTICULO_UM, "", "", "U.M.", false, true, 50, 50);
            GrdMgrCalculoDeRecursosPedidos.addDecimalColumn(COL_PEDIDO_UNIDADES, "", "", "Unidades", false, true, true, 8, 3, 50);
            GrdMgrCalculoDeRecursosPedidos.addDecimalColumn(COL_PEDIDO_PRECIO_MONEDA_BASE, "", "", "Precio (MB)", false, true, false, 11, 6, 50);
            GrdMgrCalculoDeRecursosPedidos.addDecimalColumn(COL_PEDIDO_PORCENTAJE_DESCUENTO, "", "", "Dto.(%)", false, true, false, 4, 2, 50);
            GrdMgrCalculoDeRecursosPedidos.addDecimalColumn(COL_PEDIDO_TOTAL_MONEDA_BASE, "", "", "Total (MB)", false, true, true, 11, 6, 50);
            GrdMgrCalculoDeRecursosPedidos.addColumn(COL_PEDIDO_MONEDA_BASE, "", "", "Moneda Base", false, true, 50, 50);
            GrdMgrCalculoDeRecursosPedidos.addDateColumn(COL_PEDIDO_FECHA, "", "", "Fecha", false, true, 50);
            GrdMgrCalculoDeRecursosPedidos.addColumn(COL_PEDIDO_ARTICULO, "", "", "Artículo", false, true, 200, 200);
            GrdMgrCalculoDeRecursosPedidos.addColumn(COL_PEDIDO_PROVEEDOR, "", "", "Proveedor", false, true, 200, 200);
            GrdMgrCalculoDeRecursosPedidos.addColumn(COL_PEDIDO_EMPRESA, "", "", "Empresa", false, true, 50, 50);
            GrdMgrCalculoDeRecursosPedidos.addDecimalColumn(COL_PEDIDO_TIPO_CAMBIO, "", "", "Tipo de cambio", false, true, false, 9, 6, 50);
            GrdMgrCalculoDeRecursosPedidos.addDecimalColumn(COL_PEDIDO_PRECIO_MONEDA_ORIGEN, "", "", "Precio (MO)", false, true, false, 11, 6, 50);
            GrdMgrCalculoDeRecursosPedidos.addDecimalColumn(COL_PEDIDO_TOTAL_MONEDA_ORIGEN, "", "", "Total (MO)", false, true, false, 11, 6, 50);
            GrdMgrCalculoDeRecursosPedidos.addColumn(COL_PEDIDO_MONEDA_ORIGEN, "", "", "Moneda Origen", false, true, 50, 50);
            // Start runs only after every column has been added; the rows arrive later through
            // SetSource in the callback, so clearing IsBusy here only marks the grid as built.
            GrdMgrCalculoDeRecursosPedidos.Start();
            IsBusy = false;
        }

        public void loadPedidosDeCompraRelacionados()
        {
            try
            {
                IsBusy = true;
                // The container is swapped for an empty one before the request, so until the reply
                // arrives it holds no rows from an earlier load, although the grid still shows its
                // old source.
                objNodoCalculoRecursoN1Container = new BusinessContainer<NodoCalculoRecursoN1>();
                // The node fields are passed in this order as the service arguments. The call
                // returns immediately and the result arrives in
                // ReadNodoCalculoRecursoPedidosAsociadosCallback.
                BrickControlService.Begin("ReadNodoCalculoRecursoPedidosAsociados", ReadNodoCalculoRecursoPedidosAsociadosCallback, null, nodoCalculoRecursoN1.ObrCod, nodoCalculoRecursoN1.Presupuesto, nodoCalculoRecursoN1.AnCapCod, nodoCalculoRecursoN1.AnDesCod, nodoCalculoRecursoN1.AnDesCon, nodoCalculoRecursoN1.AnUniCod, nodoCalculoRecursoN1.UnidadMedida);
            }
            catch (Exception ex)
            {
                // Catches only errors raised while starting the call; failures of the service
                // itself come back through the callback instead.
                InformException = ex;
            }
        }
        #endregion Grid


        #region Callbacks
        private void ReadNodoCalculoRecursoPedidosAsociadosCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Runs on the UI thread because it touches the grid and the bound IsBusy and
            // InformException properties.
            UiThread.BeginInvoke(
            () =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    objNodoCalculoRecursoN1Container = clientEventArgs.LoadResult<BusinessContainer<NodoCalculoRecursoN1>>();
                    // SetSource receives the element type together with the container, and Refresh
                    // then redraws the grid with the new rows.
                    GrdMgrCalculoDeRecursosPedidos.SetSource(typeof(NodoCalculoRecursoN1), objNodoCalculoRecursoN1Container);
                    GrdMgrCalculoDeRecursosPedidos.Refresh();
                    IsBusy = false;
                }
                else
                {
                    // On failure IsBusy is still cleared, so the view is not left in a busy state.
                    var ex = (Exception)(clientEventArgs.ReturnValue);
                    InformException = ex;
                    IsBusy = false;
                }
            }
            );
        }
        #endregion Callbacks



    }


}
