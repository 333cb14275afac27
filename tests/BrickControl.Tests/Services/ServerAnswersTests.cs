using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using BrickControlServer;
using Xunit;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Recursos;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.Config.Encrypters;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.Services
{
    // The server stand-in's answers that the program reads next, called with the arguments the program's callers send
    // (the view models answer on the Dispatcher, which can't load here).
    public class ServerAnswersTests
    {
        private readonly Server server = new Server();

        public ServerAnswersTests()
        {
            StandInServer.Start(server);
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

        // LoginViewModel.login: the user and password encrypted, and the client's address
        private static LoginInfo login(string usuario)
        {
            return brick("LoginBrickControl", EncrypterSilverlight.EncryptString(usuario, string.Empty), EncrypterSilverlight.EncryptString("clave", string.Empty), string.Empty).LoadResult<LoginInfo>();
        }

        // A test sets a successful sign-in; what loginBrickControlCallback, then PaginaPrincipal, ScreenManager and
        // ConfiguracionUIViewModel.CargaEstilos/EstiloCambio read from it works, and the session check keeps the session.
        [Fact]
        public void SuccessfulLoginCarriesWhatTheMainPageReads()
        {
            server.LoginResult = LoginInfo.Result.Logged;
            LoginInfo info = login("ana@example.com");

            UserInfo.DestroyInfo();
            UserInfo.CreateInstance(info.RegIdEncrypted, "ana@example.com");
            UserInfo.CurrentUser = info.Usuario;
            UserInfo.Estilos = info.Estilos;
            BrickControlService.UserConnectionString = info.StringConexionEsquemaUsuario;
            Assert.NotNull(brick("ReadWebSuscripcionesByRegId", UserInfo.RegID, string.Empty, 0).LoadResult<BusinessContainer<WebSuscripciones>>()[0]);

            RecursoEstiloBCtl estilo = UserInfo.Estilos.Single(e => e.Tag.ToUpper() == UserInfo.CurrentUser.Estilo.ToUpper());
            Assert.Equal("Aleatorio", UserInfo.CurrentUser.Paleta);
            Assert.True(estilo.Paletas[estilo.Paletas.Count - 1].IsRandom);
            Assert.Contains(estilo.Paletas, p => p.Tag == ResourceLoader.PALETA.Azul.ToString());
            Assert.All(UserInfo.Estilos, e => Assert.NotEmpty(e.Paletas));
            Assert.NotEmpty(info.Diccionarios);
            Assert.NotNull(info.Pantallas);
            Assert.NotNull(info.Idioma);
            Assert.NotNull(info.ClientePropietarioBaseDeDatos);

            UsuarioBCtl leido = brick("ReadUsuarioBCtl", "ana@example.com").LoadResult<UsuarioBCtl>();
            Assert.Equal(info.Usuario.Ticket, leido.Ticket);
            Assert.False(leido.UltimoLogin > info.Usuario.UltimoLogin);
        }

        // B07 report screens (InfTrabajadoresViewModel.Imprimir): the CSV holds the stored records the screen's own count
        // finds with the same filters.
        [Fact]
        public void ReportHoldsTheStoredRecordsFilteredAsTheScreenReadsThem()
        {
            brick("WriteTrabajadorBCtl", new TrabajadorBCtl { Orden = 1, Nombre = "Ana", Domicilio = "Calle Mayor 1, Madrid, España" });
            brick("WriteTrabajadorBCtl", new TrabajadorBCtl { Orden = 2, Nombre = "Rui", Domicilio = "Rua Augusta 2, Lisboa, Portugal" });
            string[] filtros = { "España", string.Empty, string.Empty, string.Empty, "admin@example.com", "Activos", string.Empty, string.Empty };

            int total = brick("CountTrabajadorBCtlByFiltro", filtros.Cast<object>().ToArray()).LoadResult<int>();
            string path = brick("ImprimirInformeBC", "Trabajadores", "admin@example.com", new[] { "Listado de Trabajadores", "Nombre" }, filtros, total, null, null).LoadResult<string>();

            string[] lines = File.ReadAllLines(path);
            Assert.Equal(1, total);
            Assert.Equal(total, lines.Length - 1);
            Assert.Contains("Ana", lines[1]);
        }

        // B110103 new version (CRMOportunidadesEditViewModel.CrearVersion): a copy of the opportunity shown, saved as its
        // next version with its notes; the version shown is kept as it was.
        [Fact]
        public void CrearVersionSavesTheNextVersionOfTheOpportunity()
        {
            CrmOportunidades oportunidad = new CrmOportunidades { IdOportunidad = 4, IdOportunidadVersion = 1, Nombre = "Nave industrial" };
            oportunidad.Notas.Add(new CrmOportunidadesNotas { IdOportunidad = 4, IdOportunidadVersion = 1, IdNota = 1, Nota = "Primera visita" });
            brick("WriteCrmOportunidad", oportunidad);

            CrmOportunidades version = brick("CrearVersion", oportunidad).LoadResult<CrmOportunidades>();

            Assert.Equal(new long[] { 4, 2 }, new[] { version.IdOportunidad, version.IdOportunidadVersion });
            Assert.Equal("Nave industrial", version.Nombre);
            Assert.Equal(2, Assert.Single(version.Notas).IdOportunidadVersion);
            Assert.Equal(1, oportunidad.Notas[0].IdOportunidadVersion);
            Assert.Equal(2, brick("CountCrmOportunidadVersiones", string.Empty, 4L).LoadResult<int>());
            Assert.Equal(3, brick("CrearVersion", oportunidad).LoadResult<CrmOportunidades>().IdOportunidadVersion);
        }

        // B0804 report viewer (ReportViewerViewModel.EjecutarPlantillaPresupuestoConPrecios): an XPS package whose fixed
        // representation leads to a fixed document and its pages, which hold the stored budget's lines.
        [Fact]
        public void BudgetWithPricesIsAnXpsPackageOfTheStoredBudget()
        {
            Presupuesto presupuesto = new Presupuesto { ObrCod = "SUBD2", TPreCod = "1", TPreDes = "Venta", ObrCanDec = 2, ObrPVenDe = 2, ObrCerDec = 2 };
            presupuesto.setNew();
            brick("UpdatePresupuesto", presupuesto);
            Capitulo capitulo = new Capitulo { Obra = "SUBD2", Presupuesto = "1", Codigo = "01", Descripcion = "Movimiento de tierras" };
            capitulo.setNew();
            call<Zalvovex.ClientAccess.ServiceContracts.IGenericService>(cb => GenericService.Begin(GenericServiceOperationId.ConfirmConcreteData.ToString(), cb, null,
                new object[] { "Capitulo", new BusinessContainer<BusinessObject> { capitulo } }));

            PlantillaWordReportDTO report = brick("EjecutarPlantillaPresupuestoConPrecios", "SUBD2", "1", ConvertFileFormat.XPS, ActionOnReturnReport.DisplayContent).LoadResult<PlantillaWordReportDTO>();

            Assert.Equal(ConvertFileFormat.XPS, report.DocumentFormat);
            Assert.Equal(ActionOnReturnReport.DisplayContent, report.ActionOnReturn);
            using (ZipArchive package = new ZipArchive(new MemoryStream(report.ReportArray)))
            {
                Func<string, XDocument> part = name => XDocument.Load(package.GetEntry(name.TrimStart('/')).Open());
                string document = part("_rels/.rels").Root.Elements().Single(r => (string)r.Attribute("Type") == "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation").Attribute("Target").Value;
                XElement fixedDocument = part(document).Root;
                Assert.Equal("FixedDocument", fixedDocument.Name.LocalName);
                string page = fixedDocument.Elements().Single(e => e.Name.LocalName == "PageContent").Attribute("Source").Value;
                XElement fixedPage = part(page).Root;
                Assert.Equal("FixedPage", fixedPage.Name.LocalName);
                Assert.Contains(fixedPage.Elements(), e => e.Value.Contains("Venta [1]"));
                Assert.Contains(fixedPage.Elements(), e => e.Value.StartsWith("01 ") && e.Value.Contains("Movimiento de tierras"));
            }
        }

        // B060103 receipt line (RecepcionEditLinViewModel) and the stock screens (ArticulosStockViewModel,
        // AlmacenStockViewModel): with nothing stored, the last purchase price and the stock answer what their callbacks read.
        [Fact]
        public void LastPurchasePriceAndStockAnswerWhatTheirCallersRead()
        {
            ArticuloPrecioInfo precio = brick("GetPrecioUltimaCompra", 5L, "EUR", new DateTime(2024, 3, 15), "EMP1", 7).LoadResult<ArticuloPrecioInfo>();
            Assert.Equal(0m, precio.Precio);

            Assert.True(brick("GetStockArticuloPorAlmacen", 5L, DateTime.Today, false, false, "ana@example.com").LoadResult<BusinessReadResult<ArticuloStockInfo>>().IsSuccess);
            object[] filtro = { new AlmacenInfo(), string.Empty, "T", DateTime.Today, DateTime.Today, 0L, 0L, 0L, 0L, 0L, 0L };
            Assert.True(brick("CountAlmacenStockByFilter", filtro).LoadResult<BusinessReadResult<ArticuloStockInfo>>().IsSuccess);
            Assert.True(brick("ReadAlmacenStockByFilter", filtro.Concat(new object[] { 1, 20 }).ToArray()).LoadResult<BusinessReadResult<ArticuloStockInfo>>().IsSuccess);
        }
    }
}
