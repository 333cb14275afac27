using System;
using System.ServiceModel;

namespace WCFEvleDorServices
{
    /// <summary>
    /// Servicio de EvleDor.
    /// </summary>
    [ServiceContract]
    public interface IEvleDorServices
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginNotificarErroresInternos(string message, string detalle, AsyncCallback callback, object asyncState);
        void EndNotificarErroresInternos(IAsyncResult result);
    }
}
