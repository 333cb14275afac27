using System;
using WCFEvleDorServices;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.EvleDor.WCFClient
{
    /// <summary>
    /// Acceso al servicio de EvleDor (avisos de errores internos).
    /// </summary>
    public static class ServiceAccess
    {
        public static string HostingEvleDorSvc { get; set; }

        /// <summary>
        /// Fija cómo se crea el canal del contrato para la dirección del servicio.
        /// </summary>
        public static void SetChannelFactory(Func<Type, string, object> factory)
        {
            EvleDorService.ChannelFactory = () => (IEvleDorServices)factory(typeof(IEvleDorServices), HostingEvleDorSvc);
        }

        public class EvleDorService : ServiceClient<IEvleDorServices>
        {
        }
    }
}
