using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BrickControlServer;
using Xunit;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.Config.Encrypters;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.Services
{
    // One class: ServiceAccess is static, so these tests run one after another.
    public class ServiceLayerTests
    {
        public ServiceLayerTests()
        {
            StandInServer.Start();
        }

        private static ServiceClient<T>.ClientEventArgs call<T>(Action<EventHandler<ServiceClient<T>.ClientEventArgs>> begin) where T : class
        {
            ServiceClient<T>.ClientEventArgs result = StandInServer.Call<ServiceClient<T>.ClientEventArgs>(cb => begin(cb));
            return result;
        }

        private static TrabajadorBCtl trabajador(int orden, string nombre)
        {
            return new TrabajadorBCtl { Orden = orden, Nombre = nombre };
        }

        [Fact]
        public void WrittenObjectsAreCountedThenReadPageByPage()
        {
            foreach (TrabajadorBCtl t in new[] { trabajador(1, "Encofrador Ana"), trabajador(2, "Pintor Luis"), trabajador(3, "Encofrador Eva") })
            {
                var written = call<WCFBrickControlServices.IBrickControlServices>(cb => BrickControlService.Begin("WriteTrabajadorBCtl", cb, null, t));
                Assert.True(written.LoadResult<BusinessResult>().IsSuccess);
            }

            var counted = call<WCFBrickControlServices.IBrickControlServices>(cb => BrickControlService.Begin("CountTrabajadorBCtlByFiltroAndEstado", cb, null, "encofrador", "Activos", "admin"));
            Assert.Equal(2, counted.LoadResult<int>());

            var page = call<WCFBrickControlServices.IBrickControlServices>(cb => BrickControlService.Begin("ReadTrabajadorBCtlPaginationByFiltroAndEstado", cb, "page 2", "encofrador", 2, 2, "admin", "Activos"));
            Assert.Equal("page 2", page.UserState);
            Assert.Equal(new[] { 3 }, page.LoadResult<BusinessContainer<TrabajadorBCtl>>().Select(x => x.Orden));
        }

        [Fact]
        public void ServerFaultReachesTheCallbackAsReturnValue()
        {
            var written = call<WCFBrickControlServices.IBrickControlServices>(cb => BrickControlService.Begin("WriteTrabajadorBCtl", cb, null, trabajador(123456, "Orden de más de cinco cifras")));

            var fault = Assert.IsType<FaultException<InvalidBusinessObjectFault>>(written.ReturnValue);
            Assert.Single(fault.Detail.BusinessObjErrors);
            var counted = call<WCFBrickControlServices.IBrickControlServices>(cb => BrickControlService.Begin("CountTrabajadorBCtlByFiltroAndEstado", cb, null, "", "Activos", "admin"));
            Assert.Equal(0, counted.LoadResult<int>());
        }

        [Fact]
        public void CallbackIsPostedToTheCallersSynchronizationContext()
        {
            RecordingContext context = new RecordingContext();
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                BrickControlService.Begin("CountTrabajadorBCtlByFiltroAndEstado", (s, e) => context.CallbackRan.Set(), null, "", "Activos", "admin");
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            Assert.True(context.CallbackRan.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(1, context.Posts);
        }

        private class RecordingContext : SynchronizationContext
        {
            public readonly ManualResetEventSlim CallbackRan = new ManualResetEventSlim();
            public int Posts;

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Posts);
                base.Post(d, state);
            }
        }

        [Fact]
        public void ConfirmConcreteDataAppliesAddedChangedAndRemovedObjects()
        {
            TrabajadorBCtl kept = trabajador(1, "Encofrador Ana");
            TrabajadorBCtl removed = trabajador(2, "Pintor Luis");
            var first = new BusinessContainer<BusinessObject> { kept, removed };
            var saved = call<Zalvovex.ClientAccess.ServiceContracts.IGenericService>(cb =>
                GenericService.Begin(GenericServiceOperationId.ConfirmConcreteData.ToString(), cb, null, new object[] { "TrabajadorBCtl", first }));
            Assert.Equal(2, saved.LoadResult<BusinessContainer<BusinessObject>>().Count);

            kept.setUnchanged();
            kept.Nombre = "Encofradora Ana";
            removed.setMarkedForDeletion();
            var second = new BusinessContainer<BusinessObject> { kept, removed, trabajador(3, "Encofrador Eva") };
            call<Zalvovex.ClientAccess.ServiceContracts.IGenericService>(cb =>
                GenericService.Begin(GenericServiceOperationId.ConfirmConcreteData.ToString(), cb, null, new object[] { "TrabajadorBCtl", second }));

            var read = call<WCFBrickControlServices.IBrickControlServices>(cb => BrickControlService.Begin("ReadTrabajadorBCtlPaginationByFiltroAndEstado", cb, null, "", 1, 10, "admin", "Activos"));
            Assert.Equal(new[] { "1 Encofradora Ana", "3 Encofrador Eva" },
                read.LoadResult<BusinessContainer<TrabajadorBCtl>>().Select(x => x.Orden + " " + x.Nombre).OrderBy(x => x));
        }

        // LoginViewModel.login, then, after the "renew?" box, abrirMiSuscripcion: the user who tried becomes the current
        // user and the subscription form opens
        [Fact]
        public void LoginAnswersThatTheSubscriptionIsUnpaidAndExpired()
        {
            object[] param = { EncrypterSilverlight.EncryptString("ana@example.com", string.Empty), EncrypterSilverlight.EncryptString("clave", string.Empty), string.Empty };
            LoginInfo info = call<WCFBrickControlServices.IBrickControlServices>(cb => BrickControlService.Begin("LoginBrickControl", cb, null, param)).LoadResult<LoginInfo>();

            Assert.Equal(LoginInfo.Result.Suscrption_NotPaid_Expired, info.LoginResult);
            UserInfo.DestroyInfo();
            UserInfo.CreateInstance(info.RegIdEncrypted, "ana@example.com");
            UserInfo.CurrentUser = info.Usuario;
            Assert.True(new Uri(UserInfo.CurrentUser.Idioma.ToUpper() == "ES" ? info.UrlFormularioSuscripcionExternoES : info.UrlFormularioSuscripcionExternoEN).IsAbsoluteUri);
        }
    }
}
