using Xunit;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Utils;
using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;

namespace BrickControl.Tests.Core
{
    public class PresupuestoTotalsTests
    {
        [Fact]
        public void MathExtRoundsHalvesAwayFromZeroOrToEven()
        {
            Assert.Equal(2.35m, MathExt.Round(2.345m, 2, MidpointRounding.AwayFromZero));
            Assert.Equal(-2.35m, MathExt.Round(-2.345m, 2, MidpointRounding.AwayFromZero));
            Assert.Equal(2.34m, MathExt.Round(2.345m, 2, MidpointRounding.ToEven));
            Assert.Equal(3m, MathExt.Round(2.5m, MidpointRounding.AwayFromZero));
        }

        [Fact]
        public void DescompuestoTotalsRoundUnitsPriceAndTotal()
        {
            NodoPresupuesto nodo = new NodoPresupuesto();
            nodo.Elemento = new Descompuesto { UnidadesUnidadObra = 2.345m, PrecioCostoPartida = 10.005m, PrecioVentaPartida = 12.125m };

            Assert.Equal(TipoNodoPres.Descompuesto, nodo.TipoNodo);
            Assert.Equal(23.52m, nodo.TotalCosto);   // 2.35 x 10.01 = 23.5235
            Assert.Equal(28.51m, nodo.TotalVenta);   // 2.35 x 12.13 = 28.5055

            nodo.DigitosTotalCosto = 0;
            nodo.DigitosCantidad = 1;
            Assert.Equal(23m, nodo.TotalCosto);      // 2.3 x 10.01 = 23.023
        }

        [Fact]
        public void EachNodeTypeTotalsItsOwnWay()
        {
            NodoPresupuesto recurso = new NodoPresupuesto();
            recurso.Elemento = new Unitario { Unidades = 3m, PrecioCompra = 1.555m };
            Assert.Equal(4.68m, recurso.TotalCosto);  // 3 x 1.56
            Assert.Equal(0m, recurso.TotalVenta);      // a resource carries no sale total

            NodoPresupuesto capitulo = new NodoPresupuesto();
            capitulo.Elemento = new Capitulo();
            capitulo.TotalCosto = 1000.5m;
            capitulo.TotalVenta = 1200m;
            Assert.Equal(1000.5m, capitulo.TotalCosto); // chapters keep the sum set by their children
            Assert.Equal(1200m, capitulo.TotalVenta);

            recurso.TotalCosto = 99m;                   // only chapters take a total
            Assert.Equal(4.68m, recurso.TotalCosto);
        }

        [Fact]
        public void PriceBaseSubItemTotalsItsSaleAsItsCost()
        {
            NodoPresupuesto subpartida = new NodoPresupuesto();
            subpartida.Elemento = new DescompuestoPrecios { Tipo = DescompuestoPrecios.TIPO_SUB_DESCOMP, Unidades = 2m, PrecioCompra = 1.5m, PrecioVenta = 2.25m };
            Assert.Equal(3m, subpartida.TotalCosto);
            Assert.Equal(4.5m, subpartida.TotalVenta);
        }

        [Fact]
        public void EditingUnitsOfANodeFromTheServerMarksItModified()
        {
            NodoPresupuesto nodo = new NodoPresupuesto();
            nodo.Elemento = new Descompuesto { UnidadesUnidadObra = 1m, PrecioCostoPartida = 5m };
            nodo.setUnchanged();

            nodo.Unidades = 4m;

            Assert.Equal(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, nodo.PersistenceState);
            Assert.Equal(4m, ((Descompuesto)nodo.Elemento).UnidadesUnidadObra);
            Assert.Equal(20m, nodo.TotalCosto);
        }

        [Fact]
        public void CodingASubItemKeepsTheKeyOfItsUnitOfWork()
        {
            Descompuesto subdescompuesto = new Descompuesto { Tipo = Descompuesto.TIPO_SUB_DESCOMP, CodigoUnidadObra = "E01" };

            subdescompuesto.Codigo = "E01.2";

            Assert.Equal("E01", subdescompuesto.CodigoUnidadObra);
            Assert.Equal("E01.2", subdescompuesto.CodigoSubdescompuesto);
        }
    }
}
