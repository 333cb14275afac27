using System;
using Xunit;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.ObrasPresupuestos
{
    // The screens (UcPresupuestos, UcCertificacion, UcAvanceDeObra) and their dialogs are WPF objects and their view
    // models answer the server on the Dispatcher: what runs here is the rules the view models apply before saving.
    public class ObrasRulesTests
    {
        [Fact]
        public void NewPercentageResourceCodeIsItsFormula()
        {
            var vm = new NuevoPorcentualViewModel();

            vm.FiltroNaturalezaSel = vm.FiltrosNaturaleza[1];   // mano de obra
            vm.FiltroCodigo = "01";
            vm.Identificador = "CI";
            Assert.Equal("LAB#01%CI", vm.CodigoGenerado);
            Assert.True(vm.IsValidCode);

            vm.FiltroNaturalezaSel = vm.FiltrosNaturaleza[0];   // todas: the nature filter goes
            Assert.Equal("01%CI", vm.CodigoGenerado);

            vm.Identificador = "ABCDEFGHIJKLMN";                 // the code may not pass 15 characters
            Assert.False(vm.IsValidCode);
            Assert.Equal("Error", vm.ErrorTypeCodigoGenerado);
        }

        [Fact]
        public void ResourceYieldAndCostPriceFollowWasteProductionAndFactors()
        {
            var unitario = new Unitario { Codigo = "MO01", Naturaleza = "MAO", Cantidad = 3m, Producido = 1m, PrecioBase = 10m, FactorDepreciacion = 1m, FactorAjuste = 1m };
            var nodo = new NodoPresupuesto { Elemento = unitario };
            var vm = new DatosUnitarioViewModel();
            vm.setNodoUnitario(nodo, 2, 2);
            Assert.Equal(3m, vm.Rendimiento);
            Assert.Equal(10m, vm.PrecioCoste);

            vm.Desperdicio = 5m;           // 3 x 1.05 = 3.15
            vm.Producido = 2m;             // 1.575, to even: 1.58
            vm.FactorDepreciacion = 0.995m;
            vm.FactorAjuste = 0.9m;        // 10 x 0.995 x 0.9 = 8.955, to even: 8.96
            Assert.Equal(1.58m, vm.Rendimiento);
            Assert.Equal(8.96m, vm.PrecioCoste);

            vm.updateNodoUnitario();
            Assert.Equal(1.58m, nodo.Unidades);
            Assert.Equal(8.96m, nodo.PrecioCosto);
            Assert.Equal(5m, unitario.Desperdicio);
        }

        private static PresupuestoFinal linea(HojaFinalViewModel vm, string operacion, int linea1, int linea2, decimal porcentaje, decimal total)
        {
            var pf = new PresupuestoFinal();
            vm.initNuevaLinea(pf);
            pf.FinOpe = operacion;
            pf.FinLin1 = linea1;
            pf.FinLin2 = linea2;
            pf.FinPor = porcentaje;
            pf.FinTot = total;
            vm.LineasHojaFinal.Add(pf);
            return pf;
        }

        [Fact]
        public void FinalSheetChainsItsLinesAndTaxesTheBaseLine()
        {
            var vm = new HojaFinalViewModel { Precision = 2 };
            linea(vm, HojaFinalViewModel.OPERACION_MANO_ALZADA, 0, 0, 0, 0);                  // 1: the budget
            var ejecucion = linea(vm, HojaFinalViewModel.OPERACION_MANO_ALZADA, 0, 0, 0, 1000.456m);
            var gastos = linea(vm, HojaFinalViewModel.OPERACION_PORCENTAJE, 2, 0, 13m, 0);
            var suma = linea(vm, HojaFinalViewModel.OPERACION_SUMA, 2, 3, 0, 0);
            var baja = linea(vm, HojaFinalViewModel.OPERACION_RESTA, 4, 9, 0, 0);           // line 9 does not exist

            vm.Linea = 4;
            vm.PorcentajeIva = 21m;
            vm.recalcularTotales();

            Assert.Equal(1000.46m, ejecucion.FinTot);
            Assert.Equal(130.0598m, gastos.FinTot);
            Assert.Equal(1130.5198m, suma.FinTot);
            Assert.Equal(0m, baja.FinTot);
            Assert.Equal(1130.5198m.ToString("#,#0.00"), vm.BaseImponible);
            Assert.Equal(237.409158m.ToString("#,#0.00"), vm.Importe);
            Assert.Equal(1367.928958m.ToString("#,#0.00"), vm.Total);
            Assert.Equal(string.Empty, vm.ErrorLinea);

            vm.Linea = 9;                  // the base must be a line of the sheet
            vm.recalcularTotalPresupuesto();
            Assert.NotEqual(string.Empty, vm.ErrorLinea);
        }

        private static ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs llamar(string operacion, params object[] args)
        {
            return StandInServer.Call<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(cb =>
                BrickControlService.Begin(operacion, cb, null, args));
        }

        // A certification's final sheet saves the lines marked changed (WriteHojaFinalCertificacion): a line whose literal
        // alone is edited is saved with it.
        [Fact]
        public void CertificationFinalSheetSavesALineWhoseLiteralAloneIsEdited()
        {
            StandInServer.Start();
            var linea = new HojaFinalCertificacion { Obra = "OB1", Presupuesto = "VENTA", Certificacion = 1, Linea = 1, Literal = "Importe", Operacion = "M" };
            Assert.Null(llamar("WriteHojaFinalCertificacion", new BusinessContainer<HojaFinalCertificacion> { linea }).ReturnValue);

            var leidas = llamar("ReadHojaFinalCertificacion", "OB1", "VENTA", 1).LoadResult<BusinessContainer<HojaFinalCertificacion>>();
            leidas[0].Literal = "Importe ejecución";
            Assert.Null(llamar("WriteHojaFinalCertificacion", leidas).ReturnValue);

            var guardadas = llamar("ReadHojaFinalCertificacion", "OB1", "VENTA", 1).LoadResult<BusinessContainer<HojaFinalCertificacion>>();
            Assert.Equal("Importe ejecución", Assert.Single(guardadas).Literal);
        }

        [Fact]
        public void OpeningACertificationHandsOnItsNumberDateAndWhetherItIsNew()
        {
            var vm = new AbrirCertificacionViewModel();
            Assert.False(vm.Ok);

            vm.Obra = "OB1";
            vm.Presupuesto = "VENTA";
            vm.PresupuestoCosto = "COSTO";
            vm.MedicionCertificacion = "3";
            vm.MedicionCertificacionFecha = new DateTime(2024, 3, 31);
            Assert.True(vm.Ok);

            ResultadoAbrirCertificacion nueva = null;
            vm.aceptar((sender, e) => nueva = (ResultadoAbrirCertificacion)sender);
            Assert.True(nueva.EsNueva);
            Assert.False(nueva.PresupuestosIguales);
            Assert.Equal("3", nueva.MedicionCertificacion);
            Assert.Equal(new DateTime(2024, 3, 31).ToShortDateString(), nueva.MedicionCertificacionFecha);
            Assert.False(nueva.ObjMedicionCertificacion.CertDeProyectoFacturada);   // no stored header: an empty, not invoiced one

            vm.PresupuestoCosto = "VENTA";  // certifying the cost budget: the certification starts from the progress
            vm.ExisteMedicion = true;       // an existing certification is opened, not written again
            ResultadoAbrirCertificacion existente = null;
            vm.aceptar((sender, e) => existente = (ResultadoAbrirCertificacion)sender);
            Assert.False(existente.EsNueva);
            Assert.True(existente.PresupuestosIguales);
        }

        private static NodoPresupuesto recurso(PresupuestosViewModel vm, NodoPresupuesto padre, string codigo, string naturaleza, int orden, decimal unidades, decimal precio)
        {
            var nodo = new NodoPresupuesto { Elemento = new Unitario { Codigo = codigo, Naturaleza = naturaleza, Orden = orden, Unidades = unidades, PrecioCompra = precio } };
            nodo.Padre = padre;
            vm.Datos.ListaNodosPresupuesto.Add(nodo);
            return nodo;
        }

        [Fact]
        public void PercentageResourcesYieldThePercentOfThePrecedingResourcesTheirFormulaNames()
        {
            var vm = new PresupuestosViewModel();
            var unidadObra = new NodoPresupuesto { Elemento = new Descompuesto { Codigo = "E01", Tipo = "1" } };
            recurso(vm, unidadObra, "01001", "MAO", 1, 2m, 10.5m);    // 21
            recurso(vm, unidadObra, "02001", "MAO", 2, 1m, 100m);     // 100: another code
            recurso(vm, unidadObra, "01002", "MAT", 3, 3m, 5m);       // 15: another nature
            var manoObra = recurso(vm, unidadObra, "LAB#01%CI", "MAO", 4, 0m, 3m);
            var todo = recurso(vm, unidadObra, "%2", "GGE", 5, 0m, 1m);

            vm.actualizarRendimientos(false);

            Assert.Equal(0.21m, manoObra.Rendimiento);                // 21 / 100
            Assert.Equal(0.63m, manoObra.TotalCosto);
            Assert.Equal(1.37m, todo.Rendimiento);                    // (21 + 100 + 15 + 0.63) / 100, to the quantity digits
        }

        [Fact]
        public void PercentageYieldsByCodeSkipANewResourceRowWithNoCodeYet()
        {
            var vm = new PresupuestosViewModel();
            var unidadObra = new NodoPresupuesto { Elemento = new Descompuesto { Codigo = "E01", Tipo = "1" } };
            recurso(vm, unidadObra, "01001", "MAO", 1, 2m, 10.5m);    // 21
            recurso(vm, unidadObra, null, "MAT", 2, 1m, 100m);        // added, its code not typed yet
            var porCodigo = recurso(vm, unidadObra, "01%", "MAO", 3, 0m, 1m);

            vm.actualizarRendimientos(false);

            Assert.Equal(0.21m, porCodigo.Rendimiento);
        }

        [Fact]
        public void BudgetTreeTakesChaptersUnitsOfWorkAndResourcesWhereTheyFit()
        {
            var vm = new PresupuestosViewModel();
            var raiz = new NodoPresupuesto { Elemento = new Capitulo { Codigo = "" } };
            vm.Datos.NodoSelected = raiz;                              // the budget root: chapters only
            Assert.True(vm.puedoAgregarCapitulo());
            Assert.False(vm.puedoAgregarDescompuesto());
            Assert.False(vm.puedoAgregarUnitario());

            var capitulo = new NodoPresupuesto { Elemento = new Capitulo { Codigo = "01" } };
            capitulo.Padre = raiz;
            vm.Datos.NodoSelected = capitulo;
            vm.Datos.ListaNodosPresupuesto.Add(new NodoPresupuesto { Elemento = new Descompuesto { Codigo = "E01", Tipo = "1" } });
            Assert.False(vm.puedoAgregarCapitulo());                   // a chapter holding units of work takes no subchapters
            Assert.True(vm.puedoAgregarDescompuesto());

            var unidadObra = new NodoPresupuesto { Elemento = new Descompuesto { Codigo = "E01", Tipo = "1" } };
            unidadObra.Padre = capitulo;
            vm.Datos.NodoSelected = unidadObra;
            Assert.True(vm.puedoAgregarUnitario());
            unidadObra.Disabled = true;                                // a locked unit of work takes no resources
            Assert.False(vm.puedoAgregarUnitario());

            Assert.Equal("0103", vm.siguienteCodigoCapitulo("01", "0102"));
            Assert.Equal("0201", vm.siguienteCodigoCapitulo("02", null));  // the first of its level
        }
    }
}
