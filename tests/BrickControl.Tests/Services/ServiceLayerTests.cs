using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using Xunit;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace BrickControl.Tests.Services
{
    // ServiceClient as the screens call it (BrickControlService.Begin), with the server stand-in behind it.
    public class ServiceLayerTests
    {
        public ServiceLayerTests()
        {
            StandInServer.Start();
        }

        // GridManager and the edit screens read a refused save from ReturnValue, with the user state they sent.
        [Fact]
        public void ServerFaultReachesTheCallbackAsReturnValue()
        {
            TrabajadorBCtl trabajador = new TrabajadorBCtl { Orden = 123456, TraOrdenM = "123456", Nombre = "Orden de más de cinco cifras" };
            var written = StandInServer.Call<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(cb =>
                BrickControlService.Begin("WriteTrabajadorBCtl", cb, "fila 3", trabajador));

            var fault = Assert.IsType<FaultException<InvalidBusinessObjectFault>>(written.ReturnValue);
            Assert.Single(fault.Detail.BusinessObjErrors);
            Assert.Equal("fila 3", written.UserState);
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

        // What the data contracts carry between client and server: every stored field, and not the admin's mail password.
        [Fact]
        public void DataContractsCarryTheirDataAndNoSecrets()
        {
            DateTime baja = new DateTime(2026, 3, 31);
            Assert.Equal(baja, Wire(new WebRegistro { FechaBaja = baja }).FechaBaja);
            Assert.Equal(15m, Wire(new ClienteTercerosOrathor { Retencion = 15m }).Retencion);
            Assert.Equal(TipoPlantilla.Certificacion, Wire(TipoPlantilla.Certificacion));
            Assert.Null(Wire(new LoginInfo { AdminGoogleMail = "admin@example.com", AdminGooglePass = "secreto" }).AdminGooglePass);
        }

        private static T Wire<T>(T value)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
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
    }
}
