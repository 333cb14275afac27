using System.Runtime.CompilerServices;
using SolnoRen.CustomControls.Busquedas.CRM;
using Xunit;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Terceros;

namespace BrickControl.Tests.Core
{
    public class NextCodeTests
    {
        [Fact]
        public void NextDeliveryCodeFollowsTheHighestNumericCode()
        {
            ClienteTercerosBCtl cliente = new ClienteTercerosBCtl();
            cliente.ClienteDireccionesEntrega = new BusinessContainer<ClienteDireccionEntrega>();
            Assert.Equal("1", cliente.getNextDelegacCod());

            cliente.ClienteDireccionesEntrega.Add(new ClienteDireccionEntrega { CodDireccion = "9" });
            cliente.ClienteDireccionesEntrega.Add(new ClienteDireccionEntrega { CodDireccion = "10" });
            cliente.ClienteDireccionesEntrega.Add(new ClienteDireccionEntrega { CodDireccion = "2" });

            Assert.Equal("11", cliente.getNextDelegacCod());
            Assert.Equal("9", cliente.getDelegacion("9").CodDireccion);
        }

        // A search dialog's grid holds one page: a new row's code passes the records counted on every page, not only
        // the highest code of the page shown.
        [Fact]
        public void NewRowInAPagedSearchDialogFollowsEveryPage()
        {
            SearchOrigenDatosViewModel vm = new SearchOrigenDatosViewModel();
            vm.GrdMgr = (GridManager)RuntimeHelpers.GetUninitializedObject(typeof(GridManager));   // its XamGrid can't load here
            vm.GrdMgr.TotalCount = 30;
            vm._container = new BusinessContainer<CrmOrigenDatos>();
            for (long codigo = 1; codigo <= 20; codigo++)
                vm._container.Add(new CrmOrigenDatos { Codigo = codigo });

            CrmOrigenDatos nuevo = new CrmOrigenDatos();
            vm.initOrigenDatos(nuevo);

            Assert.Equal(31, nuevo.Codigo);
        }
    }
}
