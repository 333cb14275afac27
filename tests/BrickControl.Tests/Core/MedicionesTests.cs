using System;
using Xunit;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace BrickControl.Tests.Core
{
    public class MedicionesTests
    {
        private static NodoPresupuesto Partida(decimal unidades, decimal precioCosto, decimal precioVenta)
        {
            NodoPresupuesto nodo = new NodoPresupuesto();
            nodo.Elemento = new Descompuesto { UnidadesUnidadObra = unidades, PrecioCostoPartida = precioCosto, PrecioVentaPartida = precioVenta };
            return nodo;
        }

        [Fact]
        public void CertificationSumsToOriginPreviousAndCurrent()
        {
            MedicionCertificacion medicion = new MedicionCertificacion { MedidasCertificadas = 3.335m, MedidasCertificadasAnterior = 1.2m, MedidasProducidas = 5m };
            NodoMedicionCertificacion nodo = new NodoMedicionCertificacion(Partida(10m, 15m, 20.005m), medicion, false);

            Assert.Equal(66.83m, nodo.TotalAOrigen);          // 3.34 x 20.01
            Assert.Equal(24.01m, nodo.TotalAOrigenAnterior);  // 1.20 x 20.01
            Assert.Equal(42.82m, nodo.TotalAOrigenActual);    // 2.14 x 20.01
            Assert.Equal(1.665m, nodo.MedidasPorCertificar);
            Assert.Equal(5m, nodo.MedidasPorEjecutar);
        }

        [Fact]
        public void CertificationWithPriceAdjustmentPricesCurrentPeriodAtCurrentPrice()
        {
            MedicionCertificacion medicion = new MedicionCertificacion { MedidasCertificadas = 3.335m, MedidasCertificadasAnterior = 1.2m, MedidasProducidas = 5m };
            NodoMedicionCertificacion nodo = new NodoMedicionCertificacion(Partida(10m, 8m, 20m), medicion, true);
            nodo.PrecioMedidasCertificadasAnterior = 8m;
            nodo.PrecioMedidasCertificadasActual = 9m;

            Assert.Equal(19.26m, nodo.TotalAOrigenActual);    // 2.14 x 9
            Assert.Equal(nodo.TotalAOrigen, nodo.TotalAOrigenAnterior + nodo.TotalAOrigenActual);
        }

        [Fact]
        public void CertifiedPercentageAndQuantityFollowEachOther()
        {
            MedicionCertificacion medicion = new MedicionCertificacion();
            NodoMedicionCertificacion nodo = new NodoMedicionCertificacion(Partida(8m, 1m, 1m), medicion, false);

            nodo.MedidasPorcentaje = 25m;
            Assert.Equal(2m, medicion.MedidasCertificadas);

            nodo.MedidasCertificadas = 6m;
            Assert.Equal(75m, medicion.MedidasPorcentaje);
        }

        [Fact]
        public void ProductionCostIsRoundedQuantityTimesRoundedCost()
        {
            MedicionProduccion medicion = new MedicionProduccion { MedidasProducidas = 4.125m };
            NodoMedicionProduccion nodo = new NodoMedicionProduccion(Partida(10m, 8.333m, 0m), medicion, false);

            Assert.Equal(34.40m, nodo.CostoTotal);            // 4.13 x 8.33 = 34.4029
            Assert.Equal(5.875m, nodo.MedidasPorEjecutar);

            nodo.MedidasPorcentaje = 50m;
            Assert.Equal(5m, medicion.MedidasProducidas);
        }

        [Fact]
        public void ProductionMeasurementCopyTakesItsProgress()
        {
            MedicionProduccion origen = new MedicionProduccion("OB1", "P1", new DateTime(2026, 5, 1), 3) { MedidasPorcentaje = 40m, MedidasProducidas = 4m, MedidasPorcentajeAnterior = 10m, MedidasProducidasAnterior = 1m };
            MedicionProduccion destino = new MedicionProduccion();

            destino.Copy(origen);

            Assert.Equal(new[] { 40m, 4m, 10m, 1m }, new[] { destino.MedidasPorcentaje, destino.MedidasProducidas, destino.MedidasPorcentajeAnterior, destino.MedidasProducidasAnterior });
        }

        [Fact]
        public void ProductionWithPriceAdjustmentPricesPreviousAndPeriodApart()
        {
            MedicionProduccion medicion = new MedicionProduccion { MedidasProducidas = 4.125m, MedidasProducidasAnterior = 1.5m };
            NodoMedicionProduccion nodo = new NodoMedicionProduccion(Partida(10m, 8.333m, 0m), medicion, true);
            nodo.PrecioMedidasProducidasAnterior = 8m;
            nodo.PrecioMedidasProducidasActual = 9m;

            Assert.Equal(35.67m, nodo.CostoTotal);            // 1.50 x 8 + 2.63 x 9
        }
    }
}
