using System;
using System.IO;
using System.Linq;
using System.Threading;
using BrickControlServer;
using Xunit;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.ClientAccess.ServiceContracts;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.ObrasProyectos
{
    // ServiceAccess is static: these tests run apart from every other test.
    [CollectionDefinition("ServiceAccess ObrasProyectos", DisableParallelization = true)]
    public class ServiceAccessCollection
    {
    }

    // The server paths of the Obras screens (projects, price bases, planning), called with the arguments their view models
    // pass (the view models themselves hold a Dispatcher, which can't load here).
    [Collection("ServiceAccess ObrasProyectos")]
    public class ObrasProyectosServerTests
    {
        public ObrasProyectosServerTests()
        {
            StandInServer.Start();
        }

        private static ServiceClient<T>.ClientEventArgs call<T>(Action<EventHandler<ServiceClient<T>.ClientEventArgs>> begin) where T : class
        {
            ServiceClient<T>.ClientEventArgs result = StandInServer.Call<ServiceClient<T>.ClientEventArgs>(cb => begin(cb));
            Assert.False(result.ReturnValue is Exception, Convert.ToString(result.ReturnValue));
            return result;
        }

        private static ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs brick(string operation, params object[] args)
        {
            return call<WCFBrickControlServices.IBrickControlServices>(cb => BrickControlService.Begin(operation, cb, null, args));
        }

        private static void savePriceBases(params MaestroPrecios[] bases)
        {
            // BasesPreciosViewModel.guardar: GridManagerMaestros.Confirm sends the new rows to ConfirmConcreteData
            BusinessContainer<BusinessObject> rows = new BusinessContainer<BusinessObject>();
            foreach (MaestroPrecios maestro in bases)
            {
                maestro.PersistenceState = PersistenceStateEnum.New;
                rows.Add(maestro);
            }
            call<IGenericService>(cb => GenericService.Begin("ConfirmConcreteData", cb, null, "MaestroPrecios", rows));
        }

        // B050107 list: the price bases saved from the grid are counted and read page by page with the filter text
        // (countMaestros / ReadMaestrosPreciosPagination), and one is opened.
        [Fact]
        public void SavedPriceBasesAreListedByTheirFilterText()
        {
            savePriceBases(new MaestroPrecios { IdBaseDatos = "CENTRO24", Descripcion = "Precios Centro 2024" },
                           new MaestroPrecios { IdBaseDatos = "NORTE24", Descripcion = "Precios Norte 2024" },
                           new MaestroPrecios { IdBaseDatos = "CENTRO23", Descripcion = "Precios Centro 2023" });

            Assert.Equal(2, brick("CountMaestroPrecios", "centro").LoadResult<int>());
            var page = brick("ReadMaestrosPreciosPagination", "centro", 2, 2).LoadResult<BusinessContainer<MaestroPrecios>>();
            Assert.Equal(new[] { "CENTRO23" }, page.Select(m => m.IdBaseDatos));

            // navegarMaestro: opening a base asks for the root node its tree of chapters and items hangs from
            Assert.NotNull(brick("CreateNodoPresupuestoRaiz", string.Empty, string.Empty, "CENTRO23", false).LoadResult<NodoPresupuesto>());
        }

        // B050107 BC3: exportarBC3 gets back the address of a file with the stored bases; importarBC3 and importarExcel send
        // the uploaded file's path and get the state the screen turns into its message.
        [Fact]
        public void PriceBaseIsExportedToAFileAndImportedFromBC3AndExcel()
        {
            savePriceBases(new MaestroPrecios { IdBaseDatos = "CENTRO24", Descripcion = "Precios Centro 2024" });

            string exported = brick("ExportarMaestroPreciosBC3", "CENTRO24").LoadResult<string>();
            string file = new Uri(exported).LocalPath;
            Assert.Contains("Precios Centro 2024", File.ReadAllText(file));

            Assert.Equal(EstadoImportarBC3.OK, brick("ImportarMaestroPreciosBC3", file, "CENTRO24", "admin", string.Empty).LoadResult<EstadoImportarBC3>());
            Assert.Equal(EstadoImportarExcel.OK, brick("ImportarExcelBBDDPrecios", file, "CENTRO24", "admin", true).LoadResult<EstadoImportarExcel>());
        }

        // B050101: a project is written with its contacts (the contacts tab edits the project's Contactos, each new line
        // numbered by getNextContactCod) and read back with them when it is opened again.
        [Fact]
        public void ProjectIsSavedWithItsContactsAndReadBack()
        {
            ObraBCtl obra = new ObraBCtl { Codigo = "00042", ObrCodM = "OB-42", Descripcion = "Polideportivo", Empresa = "EMP01", CodigoPostal = 28001, CodigoClientes = 7 };
            foreach (string nombre in new[] { "Ana Ruiz", "Luis Gil" })
                obra.Contactos.Add(new ContactoProyecto { Codigo = obra.Codigo, Linea = obra.getNextContactCod(), Nombre = nombre });
            obra.PersistenceState = PersistenceStateEnum.New;

            Assert.True(brick("writeObraBCtl", obra).LoadResult<BusinessResult>().IsSuccess);

            ObraBCtl leida = brick("ReadObraBCtlConImagenPorDefecto", "00042").LoadResult<ObraBCtl>();
            Assert.Equal(new[] { "1 Ana Ruiz", "2 Luis Gil" }, leida.Contactos.Select(c => c.Linea + " " + c.Nombre));
            Assert.Equal(3, leida.getNextContactCod());
        }

        // B050110 versions: the first version of a project's planning is written and offered in the versions combo of
        // that project and budget (ReadPlanningVersionesCombo); then it is synchronised and its tree read.
        [Fact]
        public void FirstPlanningVersionIsOfferedInTheVersionsCombo()
        {
            PlanningVersiones version = new PlanningVersiones { ObrCod = "00042", TPreCod = "P01", IdVersion = 1, IdCalendario = 1, Activa = true };
            version.PersistenceState = PersistenceStateEnum.New;

            Assert.True(brick("WritePrimeraVersionPlanning", version).LoadResult<BusinessResult>().IsSuccess);

            var combo = brick("ReadPlanningVersionesCombo", "00042", "P01").LoadResult<BusinessReadResult<PlanningVersiones>>();
            Assert.Equal(new long[] { 1 }, combo.Objects.Select(v => v.IdVersion));

            // synchronise with the budget: the screen asks with version 0 (an int where the operation takes a long)
            Assert.False(brick("IsSincronizarPlanning", "00042", "P01", 0).LoadResult<bool>());
            Assert.True(brick("SincronizarPlanning", "00042", "P01", 0).LoadResult<BusinessResult>().IsSuccess);
            Assert.Empty(brick("ReadArbolPlanning", "00042", "P01").LoadResult<System.Collections.Generic.List<GanttTree>>());
        }
    }
}
