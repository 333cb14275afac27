using System;
using WCFBrickControlServices;
using Zalvovex.ClientAccess.ServiceContracts;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.WCFClient
{
    /// <summary>
    /// Acceso a los servicios de BrickControl: las direcciones (settings.xml) y los clientes de cada servicio.
    /// </summary>
    public static class ServiceAccess
    {
        /// <summary>
        /// Dirección del servicio de BrickControl.
        /// </summary>
        public static string HostingBrickControlSvc { get; set; }

        /// <summary>
        /// Dirección del servicio genérico (confirmar y borrar objetos).
        /// </summary>
        public static string HostingGenericSvc { get; set; }

        /// <summary>
        /// Fija cómo se crea el canal de un contrato para una dirección: lo llama el arranque del programa.
        /// </summary>
        public static void SetChannelFactory(Func<Type, string, object> factory)
        {
            BrickControlService.ChannelFactory = () => (IBrickControlServices)factory(typeof(IBrickControlServices), HostingBrickControlSvc);
            GenericService.ChannelFactory = () => (IGenericService)factory(typeof(IGenericService), HostingGenericSvc);
        }

        public class BrickControlService : ServiceClient<IBrickControlServices>
        {
        }

        public class GenericService : ServiceClient<IGenericService>
        {
        }

        /// <summary>
        /// Operaciones del servicio genérico.
        /// </summary>
        public enum GenericServiceOperationId
        {
            ConfirmConcreteData,
            ConfirmData,
            DeleteObjects
        }
    }
}
