// Stand-in: the BrickControl server. The due dates it makes for an invoice from its payment terms
// (GenerarVencimientosFacturaCompra/Recepcion/Venta).
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.ImputacionCostos;

namespace BrickControlServer
{
    public partial class Server
    {
        /// <summary>
        /// La factura con sus vencimientos según la forma de pago guardada que nombra: tantos como vencimientos tenga la
        /// forma de pago, el primero a sus días del primero desde la fecha de la factura y los demás cada sus días entre
        /// vencimientos; el importe se reparte en partes iguales y el último lleva lo que deje el redondeo. Si la forma de
        /// pago no existe, la factura vuelve sin vencimientos y con el error en "Vencimientos".
        /// </summary>
        private static BusinessObject dueDates(Dictionary<Type, List<BusinessObject>> store, BusinessObject sent)
        {
            BusinessObject invoice = sent.GetClone();
            FacturaDeCompra compra = invoice as FacturaDeCompra;
            FacturaDeVenta venta = invoice as FacturaDeVenta;
            string codigo = compra != null ? compra.FormaPago : venta != null ? venta.FormaPago : null;
            FormaDePago forma = stored(store, typeof(FormaDePago)).Cast<FormaDePago>().FirstOrDefault(f => f.Codigo == codigo);
            if (forma == null)
            {
                invoice.AddExternalError("Vencimientos", "No existe la forma de pago " + codigo);
                return invoice;
            }

            int n = Math.Max(1, forma.NroVencimientos);
            decimal total = compra != null ? compra.ImporteOrigen : venta.ImpTotalMOrigen;
            decimal rate = compra != null ? compra.TipoCambio : venta.ImpTipoCambio;
            DateTime fecha = compra != null ? compra.FechaFactura : venta.Fecha;
            decimal parte = decimal.Round(total / n, 2, MidpointRounding.AwayFromZero);
            var compraVenc = new BusinessContainer<FacturaDeCompraVencimiento>();
            var recepcionVenc = new BusinessContainer<FacturaDeRecepcionVenc>();
            var ventaVenc = new BusinessContainer<FacturaDeVentaVencimiento>();
            for (int i = 0; i < n; i++)
            {
                decimal importe = i < n - 1 ? parte : total - parte * (n - 1);
                decimal legal = decimal.Round(importe * (rate > 0 ? rate : 1), 2, MidpointRounding.AwayFromZero);
                DateTime vence = fecha.AddDays(forma.DiasPrimerVto + i * forma.DiasEntreVto);
                if (venta != null)
                    ventaVenc.Add(new FacturaDeVentaVencimiento { Empresa = venta.Empresa, Serie = venta.Serie, NroFactura = venta.NroFactura, CodLinea = i + 1, FechaVencimiento = vence, ImpMOrigen = importe, ImpMConver = legal, IdTipoDocumento = forma.IdTipoDocumento });
                else if (compra.TipoFactura == "O" || compra.TipoFactura == "AO")
                    compraVenc.Add(new FacturaDeCompraVencimiento { Empresa = compra.Empresa, TipoDocumento = compra.TipoDocumento, CodProveedor = compra.CodProveedor, NroFactura = compra.NroFactura, FechaFactura = compra.FechaFactura, Numero = i + 1, FechaVencimiento = vence, ImporteOrigen = importe, ImporteLegal = legal, IdTipoDocumento = forma.IdTipoDocumento });
                else
                    recepcionVenc.Add(new FacturaDeRecepcionVenc { CodEmpresa = compra.Empresa, TipoFactura = compra.TipoFactura, CodProveedor = compra.CodProveedor, NroFactura = compra.NroFactura, FechaFactura = compra.FechaFactura, NroLinea = i + 1, FechaVencimiento = vence, ImporteMonedaOrigen = importe, ImporteMonedaBase = legal, IdTipoDocumento = forma.IdTipoDocumento });
            }
            foreach (BusinessObject v in compraVenc.Cast<BusinessObject>().Concat(recepcionVenc).Concat(ventaVenc))
                v.PersistenceState = PersistenceStateEnum.New;
            if (venta != null)
                venta.Vencimientos = ventaVenc;
            else if (compraVenc.Count > 0)
                compra.Vencimientos = compraVenc;
            else
                compra.VencimientosRecepcion = recepcionVenc;
            return invoice;
        }
    }
}
