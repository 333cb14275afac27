using System;
using System.Threading;
using BrickControlServer;
using Xunit;
using Zalvovex.BrickControl.WCFClient;

namespace BrickControl.Tests
{
    /// <summary>
    /// The program's start as the tests take it (MainPage: the stand-in server handed to ServiceAccess for the addresses
    /// of settings.xml), and a call made as the screens make it, waited for until its callback runs.
    /// </summary>
    internal static class StandInServer
    {
        public static Server Start(Server server = null)
        {
            server = server ?? new Server();
            ServiceAccess.HostingBrickControlSvc = "http://localhost/BrickControl/BrickControlServices.svc";
            ServiceAccess.HostingGenericSvc = "http://localhost/BrickControl/GenericService.svc";
            ServiceAccess.SetChannelFactory(server.CreateChannel);
            return server;
        }

        public static E Call<E>(Action<EventHandler<E>> begin) where E : EventArgs
        {
            E result = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                SynchronizationContext previous = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                try
                {
                    begin((sender, e) => { result = e; done.Set(); });
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)), "the callback never ran");
            }
            return result;
        }
    }
}
