using System;
using System.Threading;
using BrickControlServer;
using Xunit;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.GastosAlmacenes
{
    // ServiceAccess is static: these tests run apart from every other test.
    [CollectionDefinition("ServiceAccess GastosAlmacenes", DisableParallelization = true)]
    public class ServiceAccessCollection
    {
    }

    // The server paths of the purchase/sales invoice and warehouse screens, called with the arguments their view models
    // pass (the view models answer on the Dispatcher, which can't load here).
    [Collection("ServiceAccess GastosAlmacenes")]
    public class GastosAlmacenesServerTests
    {
        public GastosAlmacenesServerTests()
        {
            StandInServer.Start();
        }

        private static T call<T>(Action<EventHandler<T>> begin) where T : EventArgs
        {
            T result = StandInServer.Call<T>(cb => begin(cb));
            return result;
        }

        private static ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs brick(string operation, params object[] args)
        {
            var result = call<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(cb => BrickControlService.Begin(operation, cb, null, args));
            Assert.False(result.ReturnValue is Exception, Convert.ToString(result.ReturnValue));
            return result;
        }

        private static FacturaDeCompra factura(string nro)
        {
            return new FacturaDeCompra
            {
                Empresa = "EMP1", TipoDocumento = "F", TipoFactura = "O", CodProveedor = 7, NroFactura = nro,
                FechaFactura = new DateTime(2024, 3, 15), FormaPago = "3VTO", MonedaOrigen = "EUR",
                ImporteOrigen = 100m, TipoCambio = 1m,
            };
        }

        // B060101 save of a new invoice: ExistsFacturaDeCompra, then WriteFacturaDeCompra; the list and the edit read it
        // back, and a second invoice of the same supplier with another number is not taken for it.
        [Fact]
        public void NewPurchaseInvoiceIsWrittenAndReadBack()
        {
            FacturaDeCompra f = factura("A-10");
            Assert.False(brick("ExistsFacturaDeCompra", f.Empresa, f.TipoDocumento, f.CodProveedor, f.NroFactura, f.FechaFactura).LoadResult<bool>());
            f.PersistenceState = PersistenceStateEnum.New;
            brick("WriteFacturaDeCompra", f);

            FacturaDeCompra leida = brick("ReadFacturaDeCompra", "EMP1", "F", 7, "A-10", f.FechaFactura).LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<FacturaDeCompra>>().Objects[0];
            Assert.Equal(100m, leida.ImporteOrigen);
            Assert.False(brick("ExistsFacturaDeCompra", "EMP1", "F", 7, "A-11", f.FechaFactura).LoadResult<bool>());
        }

        // B120104 save (PedidoDeCompraEditViewModel.guardarPedidoDeCompra): every save asks ExistsPedidoDeCompra(empresa,
        // tipo, correlativo, número) first; only another order with the same number stops it, not the order being edited.
        [Fact]
        public void PurchaseOrderNumberIsCheckedAgainstOtherOrdersOnly()
        {
            var pedido = new Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompra { CodEmpresa = "EMP1", TipoDocumento = "P", NroCorrelativo = 3, Numero = "P-1", CodProveedor = 7, CodMoneda = "EUR", FechaPedido = new DateTime(2024, 3, 1), FechaEntrega = new DateTime(2024, 3, 10) };
            Assert.False(brick("ExistsPedidoDeCompra", "EMP1", "P", 0L, "P-1").LoadResult<bool>());
            pedido.PersistenceState = PersistenceStateEnum.New;
            Assert.True(brick("SavePedidoDeCompra", pedido).LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>().IsSuccess);

            Assert.False(brick("ExistsPedidoDeCompra", "EMP1", "P", 3L, "P-1").LoadResult<bool>());   // the order edited
            Assert.True(brick("ExistsPedidoDeCompra", "EMP1", "P", 0L, "P-1").LoadResult<bool>());    // a new one, same number
            Assert.True(brick("ExistsPedidoDeCompra", "EMP1", "P", 4L, "P-1").LoadResult<bool>());    // another one renumbered
            Assert.False(brick("ExistsPedidoDeCompra", "EMP1", "P", 0L, "P-2").LoadResult<bool>());
        }

        // B120102 save (TraspasoDeMaterialEditViewModel.guardarTraspasoDeMaterial): WriteTraspasoDeMaterial answers the
        // transfer's key, by which the edit reads it back (ReadTraspasoDeMaterial).
        [Fact]
        public void StockTransferIsWrittenAndReadBackByItsKey()
        {
            var traspaso = new Zalvovex.Renrerix.Core.Almacenes.TraspasoDeMaterial { IdTraspaso = 12, Fecha = new DateTime(2024, 5, 2), IdArticulo = 40, CodigoArticulo = "ART40", Cantidad = 5m };
            traspaso.PersistenceState = PersistenceStateEnum.New;

            var result = brick("WriteTraspasoDeMaterial", traspaso).LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
            Assert.True(result.IsSuccess);
            long id = Convert.ToInt64(result.PrimaryKey[0].Value);

            var leido = brick("ReadTraspasoDeMaterial", id).LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<Zalvovex.Renrerix.Core.Almacenes.TraspasoDeMaterial>>();
            Assert.Equal(5m, leido.Objects[0].Cantidad);
        }

        // B060101 lock/unlock (FacturasCompraEditCabViewModel.bloquearFacturaDeCompra/desbloquearFacturaDeCompra): the
        // invoice read again keeps its lock date, which the edit screen turns into "not editable".
        [Fact]
        public void LockedPurchaseInvoiceKeepsItsLockDate()
        {
            FacturaDeCompra f = factura("A-20");
            f.PersistenceState = PersistenceStateEnum.New;
            brick("WriteFacturaDeCompra", f);
            DateTime bloqueo = new DateTime(2024, 4, 1);

            brick("BloquearFacturaDeCompra", "EMP1", "F", 7, "A-20", (DateTime?)f.FechaFactura, bloqueo);
            FacturaDeCompra leida = brick("ReadFacturaDeCompra", "EMP1", "F", 7, "A-20", f.FechaFactura).LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<FacturaDeCompra>>().Objects[0];
            Assert.Equal(bloqueo, leida.FechaBloqueo);

            brick("DesbloquearFacturaDeCompra", "EMP1", "F", 7, "A-20", (DateTime?)f.FechaFactura, Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus);
            leida = brick("ReadFacturaDeCompra", "EMP1", "F", 7, "A-20", f.FechaFactura).LoadResult<Zalvovex.Renrerix.Utils.BusinessReadResult<FacturaDeCompra>>().Objects[0];
            Assert.Equal(Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus, leida.FechaBloqueo);
        }
    }
}
