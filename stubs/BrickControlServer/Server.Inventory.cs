// Stand-in: the BrickControl server. The inventory it makes of a warehouse from the stock it holds (GenerarInventario), and how
// far a counted line differs from its stored adjustments (GetAjusteDiferencia).
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;

namespace BrickControlServer
{
    public partial class Server
    {
        /// <summary>
        /// GenerarInventario(empresa, moneda, tipo de almacén, almacén, fecha, descripción, tipo de inventario, …, con
        /// artículos sin stock, artículo desde, artículo hasta, …): guarda un inventario nuevo del almacén con una línea por
        /// artículo de su stock (los de stock cero solo si se piden; dentro del rango de artículos si se da), contado como
        /// el stock que hay; responde su clave (empresa, tipo, almacén, fecha, número).
        /// </summary>
        private static BusinessResult inventory(Dictionary<Type, List<BusinessObject>> store, object[] args)
        {
            string empresa = (string)args[0], moneda = (string)args[1], tipo = (string)args[2], almacen = (string)args[3];
            DateTime fecha = (DateTime)args[4];
            bool sinStock = (bool)args[8];
            long desde = (long)args[9], hasta = (long)args[10];
            List<BusinessObject> inventarios = stored(store, typeof(Inventario));
            Inventario inventario = new Inventario
            {
                CodEmpresa = empresa, TipoAlmacen = tipo, IdAlmacen = almacen, Fecha = fecha, Descripcion = (string)args[5], Tipo = (string)args[6], Moneda = moneda,
                IdInventario = inventarios.Cast<Inventario>().Select(i => i.IdInventario).DefaultIfEmpty(0).Max() + 1,
                InventarioArticuloContainer = new BusinessContainer<InventarioArticulo>(),
            };
            foreach (ArticuloStockInfo stock in stored(store, typeof(ArticuloStockInfo)).Cast<ArticuloStockInfo>()
                .Where(s => s.CodEmpresa == empresa && s.TipoAlmacen == tipo && s.CodAlmacen == almacen && (sinStock || s.CantidadEnStock != 0)
                    && (desde == 0 || s.IdArticulo >= desde) && (hasta == 0 || s.IdArticulo <= hasta)))
            {
                inventario.InventarioArticuloContainer.Add(new InventarioArticulo
                {
                    CodEmpresa = empresa, TipoAlmacen = tipo, IdAlmacen = almacen, Fecha = fecha, IdInventario = inventario.IdInventario, IdArticulo = stock.IdArticulo,
                    ArticuloDescr = stock.DescrArticulo, ArticuloUm = stock.UmCodArticulo, StockCalculado = stock.CantidadEnStock, StockReal = stock.CantidadEnStock,
                    Valor = stock.ValorEnStock, Moneda = moneda,
                });
            }
            inventario.Valor = inventario.InventarioArticuloContainer.Sum(l => l.Valor);
            inventarios.Add(inventario);
            BusinessResult result = new BusinessResult { Count = 1, Other = inventario };
            result.Objects.Add(inventario);
            foreach (KeyValuePair<string, object> field in new Dictionary<string, object> { { "CodEmpresa", empresa }, { "TipoAlmacen", tipo }, { "IdAlmacen", almacen }, { "Fecha", fecha }, { "IdInventario", inventario.IdInventario } })
                result.PrimaryKey.Add(new PrimaryKeyField { Name = field.Key, Value = Convert.ToString(field.Value) });
            return result;
        }

        /// <summary>
        /// GetAjusteDiferencia(línea del inventario): lo que el stock contado difiere del calculado (su ajuste) menos la suma de los
        /// ajustes detallados guardados de esa línea (su empresa, tipo de almacén, almacén, fecha, inventario y artículo); 0 si no
        /// tiene ninguno, pues entonces su ajuste es el de la línea.
        /// </summary>
        private static decimal ajusteDiferencia(Dictionary<Type, List<BusinessObject>> store, InventarioArticulo linea)
        {
            List<InventarioArticuloAjuste> ajustes = guardados<InventarioArticuloAjuste>(store).Where(a => a.CodEmpresa == linea.CodEmpresa && a.TipoAlmacen == linea.TipoAlmacen
                && a.IdAlmacen == linea.IdAlmacen && a.Fecha == linea.Fecha && a.IdInventario == linea.IdInventario && a.IdArticulo == linea.IdArticulo).ToList();
            return ajustes.Count == 0 ? 0 : linea.AjusteInventario - ajustes.Sum(a => a.Cantidad);
        }
    }
}
