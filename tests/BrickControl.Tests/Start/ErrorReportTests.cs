using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WCFEvleDorServices;
using Xunit;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.EvleDor.WCFClient;

namespace BrickControl.Tests.Start
{
    // An unhandled error (App.DispatcherUnhandledException) goes to NotifyErrorsHelper, which tells the error service
    // (whose channel the start hands to ServiceAccess) what failed, who was working and why.
    public class ErrorReportTests
    {
        private class ErrorService : IEvleDorServices
        {
            public readonly List<string[]> Reports = new List<string[]>();

            public IAsyncResult BeginNotificarErroresInternos(string message, string detalle, AsyncCallback callback, object asyncState)
            {
                Reports.Add(new[] { message, detalle });
                IAsyncResult done = Task.CompletedTask;
                callback(done);
                return done;
            }

            public void EndNotificarErroresInternos(IAsyncResult result)
            {
            }
        }

        [Fact]
        public void UnhandledErrorReachesTheErrorServiceWithUserAndCause()
        {
            ErrorService service = new ErrorService();
            ServiceAccess.SetChannelFactory((contract, address) => service);
            UserData.UserName = "ana@example.com";

            NotifyErrorsHelper.NotifyException(new InvalidOperationException("No se pudo abrir la pantalla", new TimeoutException("Sin respuesta del servidor")));
            NotifyErrorsHelper.NotifyException(new Exception("Fallo al guardar"), true);

            Assert.Equal(2, service.Reports.Count);
            Assert.DoesNotContain("[Despliega Mensaje de Error]", service.Reports[0][0]);
            Assert.Contains("ana@example.com", service.Reports[0][1]);
            Assert.Contains("No se pudo abrir la pantalla", service.Reports[0][1]);
            Assert.Contains("Sin respuesta del servidor", service.Reports[0][1]);
            // an error the user was shown is marked as such
            Assert.Contains("[Despliega Mensaje de Error]", service.Reports[1][0]);
            Assert.DoesNotContain("INNER EXCEPTION", service.Reports[1][1]);
        }
    }
}
