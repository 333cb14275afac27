using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrickControlServer;
using Xunit;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.CrmInformes
{
    // ServiceAccess is static: these tests run apart from every other test.
    [CollectionDefinition("ServiceAccess CrmInformes", DisableParallelization = true)]
    public class ServiceAccessCollection
    {
    }

    [Collection("ServiceAccess CrmInformes")]
    public class CrmInformesServerTests
    {
        public CrmInformesServerTests()
        {
            StandInServer.Start();
        }

        private static ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs call(string operation, params object[] args)
        {
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs result = StandInServer.Call<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(cb => BrickControlService.Begin(operation, cb, null, args));
            return result;
        }

        // Informes: the report screens print with ImprimirInformeBC (here as InfTrabajadoresViewModel.Imprimir calls it,
        // without dates) and open the file whose address comes back.
        [Fact]
        public void ReportIsPrintedToAFileThatCanBeOpened()
        {
            string[] cabecera = { "Listado de Trabajadores", "Nombre", "Categoría" };
            string[] filtros = { "ES", "", "", "", "admin", "Activos", "", "" };

            var printed = call("ImprimirInformeBC", "Trabajadores", "admin", cabecera, filtros, 3, null, null);

            Assert.False(printed.ReturnValue is Exception, Convert.ToString(printed.ReturnValue));
            string url = printed.LoadResult<string>();
            Assert.True(File.Exists(new Uri(url).LocalPath));
        }

        // CRM accounts: a new account is written (CRMCuentasEditViewModel, "Creacion", which shows the account the result
        // carries) and the accounts list finds it by its search text, page by page (CRMCuentasGridViewModel).
        [Fact]
        public void WrittenAccountIsFoundByTheAccountsListSearch()
        {
            foreach (CrmCuentas cuenta in new[] { new CrmCuentas { Codigo = 1, CodigoUsuario = "C-1", Nombre = "Constructora Norte" },
                                                  new CrmCuentas { Codigo = 2, CodigoUsuario = "C-2", Nombre = "Hormigones Sur" } })
            {
                cuenta.PersistenceState = PersistenceStateEnum.New;
                var written = call("WriteCrmCuentas", cuenta);
                BusinessResult resultado = written.LoadResult<BusinessResult>();
                Assert.True(resultado.IsSuccess);
                Assert.Equal(cuenta.Nombre, ((CrmCuentas)resultado.Other).Nombre);
            }

            var page = call("ReadCrmCuentasPagination", "norte", new List<string>(), true, "", "", 1, 20);

            BusinessReadResult<CrmCuentas> found = page.LoadResult<BusinessReadResult<CrmCuentas>>();
            Assert.Equal(1, found.Count);
            Assert.Equal(new long[] { 1 }, found.Objects.Select(c => c.Codigo));
        }

        // CRM accounts: before saving, the account screen asks whether its code is taken (CRMCuentasEditViewModel.GrabarCuenta,
        // ExisteCodigoCuenta(código, cuenta)): by another account it is, by the account being edited it is not.
        [Fact]
        public void AccountCodeIsTakenOnlyByAnotherAccount()
        {
            CrmCuentas cuenta = new CrmCuentas { Codigo = 1, CodigoUsuario = "C-1", Nombre = "Constructora Norte" };
            cuenta.PersistenceState = PersistenceStateEnum.New;
            Assert.True(call("WriteCrmCuentas", cuenta).LoadResult<BusinessResult>().IsSuccess);

            Assert.True(call("ExisteCodigoCuenta", "C-1", 2L).LoadResult<bool>());
            Assert.False(call("ExisteCodigoCuenta", "C-1", 1L).LoadResult<bool>());
            Assert.False(call("ExisteCodigoCuenta", "C-2", 2L).LoadResult<bool>());
        }
    }
}
