using System;
using Xunit;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.LoginAplicacion;
using Zalvovex.Renrerix.Core.Seguridad;

namespace BrickControl.Tests.Start
{
    // The login screen, its view model and the ticket check are WPF objects (LoginViewModel holds a Visibility,
    // CheckTicketNumber answers on the Dispatcher): they can't load on the plain runtime. What runs here is the
    // forgotten-password check and the session the login fills (UserInfo).
    public class LoginSessionTests
    {
        [Fact]
        public void ForgottenPasswordAsksOnlyForAWellFormedEmail()
        {
            var vm = new ForgotPasswordViewModel();

            foreach (string wrong in new[] { "", "   ", "ana.example.com", "ana@", "ana@example" })
            {
                vm.Email = wrong;
                Assert.Equal("Error", vm.ErrorTypeEmail);
                Assert.Equal("E-mail inválido", vm.ErrorEmail);
            }

            // a plain address, and the support form user@domain/suffix
            foreach (string right in new[] { "ana@example.com", "ana@example.com/empresa" })
            {
                vm.Email = right;
                Assert.Equal(string.Empty, vm.ErrorTypeEmail);
                Assert.Equal(string.Empty, vm.ErrorEmail);
            }
        }

        [Fact]
        public void SessionTakesOnlyTheUserWhoLoggedIn()
        {
            UserInfo.DestroyInfo();
            Assert.ThrowsAny<Exception>(() => UserInfo.CurrentUser = new UsuarioBCtl { Codigo = "ana@example.com" });

            UserInfo.CreateInstance("REG-1", "Ana@Example.com");
            Assert.ThrowsAny<Exception>(() => UserInfo.CurrentUser = new UsuarioBCtl { Codigo = "luis@example.com" });
            Assert.Null(UserInfo.CurrentUser);

            UserInfo.CurrentUser = new UsuarioBCtl { Codigo = " ana@example.com " };
            Assert.Equal("REG-1", UserInfo.RegID);
            Assert.Equal(" ana@example.com ", UserInfo.CurrentUser.Codigo);

            // leaving the session (log out, another session took the ticket) forgets the user
            UserInfo.DestroyInfo();
            Assert.Null(UserInfo.CurrentUser);
            Assert.ThrowsAny<Exception>(() => UserInfo.UserName);
        }
    }
}
