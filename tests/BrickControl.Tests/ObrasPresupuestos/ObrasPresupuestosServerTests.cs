using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BrickControlServer;
using Xunit;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.ObrasPresupuestos
{
    // ServiceAccess is static: these tests run apart from every other test.
    [CollectionDefinition("ServiceAccess ObrasPresupuestos", DisableParallelization = true)]
    public class ServiceAccessCollection
    {
    }

    // The server paths of the budget, certification and progress screens, called with the arguments their view models
    // pass (the view models answer on the Dispatcher, which can't load here).
    [Collection("ServiceAccess ObrasPresupuestos")]
    public class ObrasPresupuestosServerTests
    {
        public ObrasPresupuestosServerTests()
        {
            StandInServer.Start();
        }

        private static ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs brick(string operation, params object[] args)
        {
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs result = StandInServer.Call<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(cb => BrickControlService.Begin(operation, cb, null, args));
            Assert.False(result.ReturnValue is Exception, Convert.ToString(result.ReturnValue));
            return result;
        }

        private static Presupuesto presupuesto()
        {
            return new Presupuesto { ObrCod = "OB1", TPreCod = "VENTA", TPreDes = "Presupuesto de venta", ObrCanDec = 3, ObrPCosDe = 2, ObrCosDec = 2, ObrPVenDe = 2, ObrCerDec = 2 };
        }

        // B050108 hoja final (HojaFinalViewModel.save): the budget takes the tax line and base, then the sheet's lines are
        // written; reading the budget back gives what was saved.
        [Fact]
        public void FinalSheetSavesTheBudgetTaxAndItsLines()
        {
            Presupuesto obraPres = presupuesto();
            obraPres.FinIvaLin = 4;
            obraPres.FinIvaPor = 21m;
            obraPres.FinIvaBI = 1130.52m;
            obraPres.setNew();
            brick("UpdatePresupuesto", obraPres);

            var lineas = new BusinessContainer<PresupuestoFinal>();
            var pf = new PresupuestoFinal { ObrCod = "OB1", TPreCod = "VENTA", FinLNum = 4, FinLit = "Presupuesto de ejecución", FinOpe = "+", FinLin1 = 2, FinLin2 = 3, FinTot = 1130.52m };
            pf.setNew();
            lineas.Add(pf);
            brick("WritePresupuestoFinal", lineas);

            Presupuesto leido = brick("ReadPresupuesto", "OB1", "VENTA").LoadResult<Presupuesto>();
            Assert.Equal(1130.52m, leido.FinIvaBI);
            Assert.Equal(4, leido.FinIvaLin);
            BusinessContainer<PresupuestoFinal> hoja = brick("ReadPresupuestoFinal", "OB1", "VENTA").LoadResult<BusinessContainer<PresupuestoFinal>>();
            Assert.Equal(1130.52m, Assert.Single(hoja).FinTot);
        }

        // B050108 exportar / importar (PresupuestosViewModel.exportarBC3, importarBC3): the export is a file built from the
        // stored data, which the client opens; the import answers its state.
        [Fact]
        public void BudgetBC3ExportIsAFileAndImportAnswersItsState()
        {
            Presupuesto obraPres = presupuesto();
            obraPres.setNew();
            brick("UpdatePresupuesto", obraPres);

            string path = brick("ExportarPresupuestoBC3", "OB1", "VENTA").LoadResult<string>();
            Assert.True(File.Exists(path));
            Assert.Contains("VENTA", File.ReadAllText(path));

            var estado = brick("ImportarPresupuestoBC3", path, "OB1", "VENTA", "01", "ana@example.com", 3, 2, true, false, false).LoadResult<EstadoImportarBC3>();
            Assert.Equal(EstadoImportarBC3.OK, estado);
        }

        // B050106 exportar (CertificacionViewModel.exportarBC3) and accumulation (GenerarCertificacionAcumulacionViewModel):
        // the export is a file; generating a certification from the progress answers its list of errors.
        [Fact]
        public void CertificationExportAndAccumulationReachTheServer()
        {
            string path = brick("ExportarCertificacionBC3", "OB1", "VENTA", 3, new DateTime(2024, 3, 31)).LoadResult<string>();
            Assert.True(File.Exists(path));

            var errores = brick("GenerarCertificacionDeProyectoPorAcumulacion", "OB1", "VENTA", 3, new DateTime(2024, 3, 31), "COSTO", new DateTime(2024, 3, 30), false, false).LoadResult<List<string>>();
            Assert.True(errores == null || errores.Count == 0);
        }
    }
}
