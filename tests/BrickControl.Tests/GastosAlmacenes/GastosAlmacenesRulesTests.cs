using System;
using System.Threading;
using Xunit;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.PresupuestosObra;

namespace BrickControl.Tests.GastosAlmacenes
{
    // The screens of Gastos/Ingresos and Almacenes are WPF objects and their view models answer the server on the
    // Dispatcher: what runs here is the rules the view models apply to invoices and orders.
    public class GastosAlmacenesRulesTests
    {
        private static BusinessContainer<TipoIva> tiposIva()
        {
            return new BusinessContainer<TipoIva>
            {
                new TipoIva { Codigo = "G", Descripcion = "General", Porcentaje = 21m },
                new TipoIva { Codigo = "R", Descripcion = "Reducido", Porcentaje = 10m },
            };
        }

        // B060101: the total of a purchase invoice is its taxable base plus VAT, grouped by VAT type, each rounded half
        // away from zero; deleted lines and lines of an unknown VAT type count for nothing.
        [Fact]
        public void PurchaseInvoiceTotalAddsVatByTypeRoundedAwayFromZero()
        {
            var factura = new FacturaDeCompra { Lineas = new BusinessContainer<FacturaDeCompraLinea>() };
            factura.Lineas.Add(new FacturaDeCompraLinea { CodIva = "G", BaseImpOrigen = 10.10m });
            factura.Lineas.Add(new FacturaDeCompraLinea { CodIva = "G", BaseImpOrigen = 0.40m });   // 10.50 x 21% = 2.205 -> 2.21
            factura.Lineas.Add(new FacturaDeCompraLinea { CodIva = "R", BaseImpOrigen = 100m });    // 10.00
            var borrada = new FacturaDeCompraLinea { CodIva = "R", BaseImpOrigen = 50m };
            borrada.PersistenceState = PersistenceStateEnum.Deleted;
            factura.Lineas.Add(borrada);
            factura.Lineas.Add(new FacturaDeCompraLinea { CodIva = "X", BaseImpOrigen = 7m });

            var vm = new FacturasCompraEditImpViewModel { TiposIva = tiposIva() };

            Assert.Equal(10.50m + 2.21m + 100m + 10m, vm.calcularTotalFacturaCompra(factura));
            Assert.Equal(0m, new FacturasCompraEditImpViewModel().calcularTotalFacturaCompra(factura));   // no VAT types read yet
        }

        // B060201: a sales line's base is units x price rounded to cents, and the invoice's taxes add up by VAT type.
        [Fact]
        public void SalesInvoiceLineBaseAndTaxesByVatType()
        {
            var lineas = new BusinessContainer<FacturaDeVentaLinea>();
            var l1 = new FacturaDeVentaLinea { TipoIva = "G", Cantidad = 3m, PrecioVentaMOrigen = 3.335m };
            var l2 = new FacturaDeVentaLinea { TipoIva = "G", Cantidad = 1m, PrecioVentaMOrigen = 20m };
            var l3 = new FacturaDeVentaLinea { TipoIva = "R", Cantidad = 2m, PrecioVentaMOrigen = 5m };
            var linVm = new FacturasVentaEditLinViewModel();
            foreach (var l in new[] { l1, l2, l3 })
            {
                linVm.setTotalLinea(l);
                lineas.Add(l);
            }
            Assert.Equal(10.01m, l1.ImpBIMOrigen);   // 10.005 -> 10.01

            var impuestos = new FacturasVentaEditImpViewModel { TiposIva = tiposIva() }.calcularImpuestosFactura(lineas);

            Assert.Equal(2, impuestos.Count);
            Assert.Equal(30.01m, impuestos[0].ImporteBaseImponible);
            Assert.Equal(6.30m, impuestos[0].ImporteIva);             // 6.3021
            Assert.Equal(36.31m, impuestos[0].Importe);
            Assert.Equal(11m, impuestos[1].Importe);
        }

        // B060101: without payment terms (or amount, or exchange rate) an invoice loses the due dates it had and the screen
        // is told at once; with them the due dates are the server's (GenerarVencimientosFacturaCompra).
        [Fact]
        public void InvoiceWithoutPaymentTermsGetsNoDueDates()
        {
            var vm = new FacturasCompraEditViewModel();
            object avisado = null;
            vm.OnGenerarVencimientosDePago += (s, e) => avisado = s;
            var factura = new FacturaDeCompra { TipoFactura = "O", FormaPago = string.Empty, ImporteOrigen = 100m, TipoCambio = 1m };
            factura.Vencimientos.Add(new FacturaDeCompraVencimiento());   // generated for the payment terms cleared since

            vm.generarVencimientosDePago(factura);

            Assert.Same(factura, avisado);
            Assert.Empty(factura.Vencimientos);
            Assert.False(vm.IsBusy);
        }

        // The timesheet grid (its container checks repeated keys): a worker's project lines of one day on other tasks are
        // both taken, and a new line put on a project but not yet given one can be dropped (confirmar removes it).
        [Fact]
        public void TimesheetTakesADaysProjectLinesOnOtherTasksAndDropsAnUnfinishedOne()
        {
            DateTime dia = new DateTime(2024, 5, 6, 0, 0, 0, DateTimeKind.Utc);
            var partes = new BusinessContainer<NodoParteTrabajador> { CheckDuplicatedKeys = true };
            var tarea1 = new NodoParteTrabajador { Fecha = dia, CodTrabajador = 7, CentroCostos = "OB", CodObra = "OB1", PresupObra = "VENTA", CodCapitulo = "01", CodDescompuesto = "01.01", CodUnitario = "" };
            var tarea2 = new NodoParteTrabajador { Fecha = dia, CodTrabajador = 7, CentroCostos = "OB", CodObra = "OB1", PresupObra = "VENTA", CodCapitulo = "01", CodDescompuesto = "01.02", CodUnitario = "" };
            partes.Add(tarea1);
            partes.Add(tarea2);
            Assert.False(tarea2.IsLocalDuplicated);

            var primera = new NodoParteTrabajador { Fecha = dia, CodTrabajador = 7, CentroCostos = "OB" };
            var segunda = new NodoParteTrabajador { Fecha = dia, CodTrabajador = 7, CentroCostos = "OB" };
            partes.Insert(0, primera);   // nuevaFilaEnGrid puts each new row first
            partes.Insert(0, segunda);
            partes.Remove(primera);

            Assert.Equal(new[] { segunda, tarea1, tarea2 }, partes);
        }

        // Billing a certification made on a base certification opens that certification, with the base beside it.
        [Fact]
        public void CertificationBillingOpensItsOwnNumberBesideItsBase()
        {
            var vm = new FacturacionCertificacionViewModel
            {
                DatosLocales = new DatosLocalesCertificacion(),
                ResultadoAbrirCertificacion = new ResultadoAbrirCertificacion(null, "OB1", "OB1", string.Empty, "VENTA", string.Empty,
                    "5", string.Empty, string.Empty, string.Empty, "3", "EUR", string.Empty, false, false, false, false, "4")
            };
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            ServiceAccess.SetChannelFactory((contract, address) => { throw new TimeoutException(); });   // the root node's read fails at once
            try
            {
                vm.abrirFacturacionCertificacion();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            Assert.Equal(5, vm.DatosLocales.Certificacion);
            Assert.Equal(3, vm.DatosLocales.CertificacionBase);
        }

        // B120104: the delivery state of an order line shows as its image and text (the states as the order line names them).
        [Fact]
        public void OrderLineDeliveryStateShowsItsImage()
        {
            var vm = new PedidoDeCompraEditLinViewModel();
            var lin = new PedidoDeCompraLin { EstadoEntrega = PedidoDeCompraLin.ESTADO_PAR_RECIBIDO };
            vm.setImgEstadoEntrega(lin);
            Assert.Equal(Zalvovex.BrickControl.Common.Constants.PEDIDO_COMPRA_PARCIALORDER_IMG, lin.ImgEstadoEntrega);
            Assert.Equal(PedidoDeCompraLin.ESTADO_PAR_RECIBIDO_DESC, lin.ImgEstadoEntregaText);

            lin.EstadoEntrega = PedidoDeCompraLin.ESTADO_CANCELADO;
            vm.setImgEstadoEntrega(lin);
            Assert.Equal(Zalvovex.BrickControl.Common.Constants.PEDIDO_COMPRA_MANUALCANCELORDER_IMG, lin.ImgEstadoEntrega);

            lin.EstadoEntrega = PedidoDeCompraLin.ESTADO_TOT_PENDIENTE;
            vm.setImgEstadoEntrega(lin);
            Assert.Equal(string.Empty, lin.ImgEstadoEntrega);
        }
    }
}
