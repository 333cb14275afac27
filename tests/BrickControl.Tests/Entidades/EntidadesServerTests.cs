using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BrickControlServer;
using Xunit;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.WebBrickPoints;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Zalvovex.ClientAccess.ServiceContracts;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.Entidades
{
    // The entity, security, general-configuration and Mi BrickControl screens and their view models are WPF objects
    // (ViewModelBase holds the Dispatcher): what runs here is each job's server path, called as its view model calls it.
    public class EntidadesServerTests
    {
        public EntidadesServerTests()
        {
            StandInServer.Start();
        }

        private static ServiceClient<T>.ClientEventArgs call<T>(string operation, params object[] args) where T : class
        {
            ServiceClient<T>.ClientEventArgs result = StandInServer.Call<ServiceClient<T>.ClientEventArgs>(cb => ServiceClient<T>.Begin(operation, cb, null, args));
            return result;
        }

        private static ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs call(string operation, params object[] args)
        {
            return call<WCFBrickControlServices.IBrickControlServices>(operation, args);
        }

        // Proveedores (B030103): ProveedoresEditViewModel.GrabarProveedor checks the code, then the fiscal id, then
        // writes the new provider (the server numbers it) and hands the saved one back in BusinessResult.Other.
        [Fact]
        public void NewProviderIsNumberedAndItsCodeAndFiscalIdAreTakenForOthersOnly()
        {
            ProveedorBCtl nuevo = new ProveedorBCtl { PrrCodM = "P01", Dni = "B11111111", PersistenceState = PersistenceStateEnum.New };
            Assert.False(call("ExistsNewCodeProveedor", nuevo.PrrCodM, nuevo.Codigo).LoadResult<bool>());
            Assert.False(call("existsIdentificadorFiscalProveedor", nuevo.Dni, nuevo.Codigo).LoadResult<bool>());

            BusinessResult written = call("writeProveedorBCtl", nuevo).LoadResult<BusinessResult>();
            ProveedorBCtl saved = Assert.IsType<ProveedorBCtl>(written.Other);
            Assert.Equal(1, saved.Codigo);

            // editing it keeps its own code and fiscal id; another provider can't take them
            Assert.False(call("ExistsNewCodeProveedor", "P01", saved.Codigo).LoadResult<bool>());
            Assert.False(call("existsIdentificadorFiscalProveedor", "B11111111", saved.Codigo).LoadResult<bool>());
            Assert.True(call("ExistsNewCodeProveedor", "P01", 0).LoadResult<bool>());
            Assert.True(call("existsIdentificadorFiscalProveedor", " b11111111 ", 0).LoadResult<bool>());
            Assert.False(call("ExistsNewCodeProveedor", "P0", 0).LoadResult<bool>());
        }

        // Clientes (B030102) check the client's code against the others (its key travels as text); Trabajadores
        // (B030201) check the social security number against the other workers. (Empresas, B030101, send the whole
        // company to ExistsIdentificadorFiscalEmpresa: EmpresaBCtl validates with WPF types, so it is followed in code.)
        [Fact]
        public void ClientCodeAndWorkerSocialSecurityNumberAreCheckedAgainstTheOthers()
        {
            var written = call("writeClienteTercerosBCtl", new ClienteTercerosBCtl { Codigo = 3, CltCodM = "C-03", PersistenceState = PersistenceStateEnum.New });
            Assert.False(written.ReturnValue is Exception, Convert.ToString(written.ReturnValue));
            Assert.True(call("ExistsNewCodeCliente", "C-03", "0").LoadResult<bool>());
            Assert.False(call("ExistsNewCodeCliente", "C-03", "3").LoadResult<bool>());

            call("WriteTrabajadorBCtl", new TrabajadorBCtl { Orden = 7, Nombre = "Ana", NroSeguridadSocial = "281234567890" });
            Assert.True(call("existsNroSeguridadSocial", "281234567890", 8).LoadResult<bool>());
            Assert.False(call("existsNroSeguridadSocial", "281234567890", 7).LoadResult<bool>());
        }

        // Roles (B020103): the grid confirms the role with the permissions checked in its tree; editing it reads them
        // back with ReadPermisosBCtlByRoleId to check the tree again.
        [Fact]
        public void RolePermissionsSavedWithTheRoleAreReadBackForThatRoleOnly()
        {
            RolBCtl jefe = new RolBCtl { Codigo = "JEFE", Denominacion = "Jefe de obra", PersistenceState = PersistenceStateEnum.New };
            jefe.RolPermisos = new BusinessContainer<RolPermiso> { new RolPermiso("JEFE", "B030101"), new RolPermiso("JEFE", "B050101") };
            RolBCtl admin = new RolBCtl { Codigo = "ADMIN", Denominacion = "Administración", PersistenceState = PersistenceStateEnum.New };
            admin.RolPermisos = new BusinessContainer<RolPermiso> { new RolPermiso("ADMIN", "B020103") };
            var confirmed = call<IGenericService>("ConfirmConcreteData", "RolBCtl", new BusinessContainer<BusinessObject> { jefe, admin });
            Assert.False(confirmed.ReturnValue is Exception, Convert.ToString(confirmed.ReturnValue));

            var permisos = call("ReadPermisosBCtlByRoleId", "JEFE").LoadResult<BusinessContainer<RolPermiso>>();
            Assert.Equal(new[] { "B030101", "B050101" }, permisos.Select(p => p.CodVentana).OrderBy(c => c));
        }

        // Mi BrickControl (B010101, B010102): buying BrickPoints and changing the subscription go to the billing
        // service, which answers unpaid: the view models get a fault and nothing is bought.
        [Fact]
        public void PaymentsAnswerUnpaid()
        {
            WebBPointsPrecios precio = new WebBPointsPrecios("BP100", DateTime.Today, "EUR", DateTime.Today.AddYears(1), 100m);
            var compra = call("ComprarTarjetaDePuntosEnPaypal", "SUS1", "I-1", precio, "100 BrickPoints", 1, "ES", "ana@example.com");
            Assert.IsAssignableFrom<FaultException>(compra.ReturnValue);

            var cambio = call("ModificarSuscripcionEnPaypal", "SUS1", "Ana", "ana@example.com", "B11111111", "", "ES", 21m, 21m, null, "ana@example.com", 5L, 100m, false, "ES");
            Assert.IsAssignableFrom<FaultException>(cambio.ReturnValue);
        }

        // Importar/Exportar datos (B040208): exporting master data asks ExportarExcel for the chosen entity's code and
        // opens the file that comes back.
        [Fact]
        public void MasterDataExportHoldsTheStoredRowsOfTheChosenEntity()
        {
            foreach (int codigo in new[] { 1, 2 })
                call("writeProveedorBCtl", new ProveedorBCtl { Codigo = codigo, PrrCodM = "P0" + codigo, Empresa = "Proveedor " + codigo, PersistenceState = PersistenceStateEnum.New });
            call("WriteTrabajadorBCtl", new TrabajadorBCtl { Orden = 1, Nombre = "Luis" });

            string path = call("ExportarExcel", "Pro", "xlsx").LoadResult<string>();

            string[] lines = File.ReadAllLines(path);
            Assert.Equal(3, lines.Length);
            Assert.Contains("Proveedor 2", lines[2]);
        }
    }
}
