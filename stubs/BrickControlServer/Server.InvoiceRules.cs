// Stand-in: the BrickControl server. The due dates it makes for an invoice from its payment terms
// (GenerarVencimientosFacturaCompra/Recepcion/Venta), the lock date it keeps (Bloquear…/Desbloquear…) and the values of
// a key it compares (Exists…).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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

        /// <summary>
        /// Bloquear…/Desbloquear…(valores de la clave, fecha de bloqueo): la fecha de bloqueo que la pantalla manda (la
        /// nula al desbloquear) queda en los objetos guardados del tipo que nombra la operación que tienen esos valores.
        /// </summary>
        private static object lockDate(Dictionary<Type, List<BusinessObject>> store, string operation, object[] args)
        {
            string noun = Regex.Replace(operation, "^(Des)?[Bb]loquear", string.Empty);
            object[] key = args.Take(args.Length - 1).Where(a => a != null).ToArray();
            foreach (BusinessObject bo in store.Where(e => e.Key.Name == noun).SelectMany(e => e.Value))
            {
                PropertyInfo fecha = bo.GetType().GetProperty("FechaBloqueo");
                if (fecha != null && key.All(a => dataMembers(bo.GetType()).Any(p => sameValue(valueOf(p, bo), a))))
                    fecha.SetValue(bo, args[args.Length - 1]);
            }
            return null;
        }

        /// <summary>
        /// Exists…(valores de una clave de varios campos): si el objeto guardado es el que nombran. Si tiene todos los
        /// valores: sí, salvo que entre ellos estén su clave entera y además otro dato (es el mismo objeto que se edita,
        /// p. ej. ExistsPedidoDeCompra(empresa, tipo, correlativo, número)). Si le faltan valores: sí cuando los que le
        /// faltan son de su clave y tiene los demás datos (otro objeto con el mismo dato, p. ej. el mismo número de pedido).
        /// </summary>
        private static bool holdsKey(BusinessObject o, object[] values)
        {
            PropertyInfo[] members = dataMembers(o.GetType());
            PropertyInfo[] keys = keyProperties(o.GetType());
            if (keys.Length == 0)
                return values.All(a => members.Any(p => sameValue(valueOf(p, o), a)));
            // a zero is no value (the id of an object not saved yet)
            List<object> missing = values.Where(a => isNumber(a.GetType()) && Convert.ToDecimal(a) == 0 || !members.Any(p => sameValue(valueOf(p, o), a))).ToList();
            bool otherData = values.Except(missing).Any(a => !keys.Any(k => sameValue(valueOf(k, o), a)));
            if (missing.Count == 0)
                return !(otherData && keys.All(k => values.Any(a => sameValue(valueOf(k, o), a))));
            return otherData && missing.All(a => keys.Any(k => k.PropertyType == a.GetType() || isNumber(k.PropertyType) && isNumber(a.GetType())));
        }

        private static bool isNumber(Type t)
        {
            return t.IsPrimitive && t != typeof(bool) && t != typeof(char) || t == typeof(decimal);
        }

        // a stored value and one of the key values a call sends: texts alike but for case and spaces, numbers alike
        // whatever their type, the rest equal
        private static bool sameValue(object stored, object sent)
        {
            if (stored is string || sent is string)
                return string.Equals(Convert.ToString(stored).Trim(), Convert.ToString(sent).Trim(), StringComparison.OrdinalIgnoreCase);
            if (stored is IConvertible && sent is IConvertible && !(stored is DateTime) && !(sent is DateTime) && !(stored is bool) && !(sent is bool))
                return Convert.ToDecimal(stored) == Convert.ToDecimal(sent);
            return Equals(stored, sent);
        }
    }
}
