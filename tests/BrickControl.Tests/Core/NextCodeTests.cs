using Xunit;
using Zalvovex.Renrerix.Core;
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
    }
}
