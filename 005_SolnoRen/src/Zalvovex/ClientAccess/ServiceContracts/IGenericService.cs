using System;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.ClientAccess.ServiceContracts
{
    /// <summary>
    /// Servicio genérico: guarda o borra los objetos según su estado de persistencia.
    /// </summary>
    [ServiceContract]
    public interface IGenericService
    {
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidBusinessObjectFault))]
        IAsyncResult BeginConfirmConcreteData(string concreteServiceId, BusinessContainer<BusinessObject> objects, AsyncCallback callback, object asyncState);
        BusinessContainer<BusinessObject> EndConfirmConcreteData(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidBusinessObjectFault))]
        IAsyncResult BeginConfirmData(BusinessContainer<BusinessObject> objects, AsyncCallback callback, object asyncState);
        BusinessContainer<BusinessObject> EndConfirmData(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(InvalidBusinessObjectFault))]
        IAsyncResult BeginDeleteObjects(BusinessContainer<BusinessObject> objects, AsyncCallback callback, object asyncState);
        BusinessContainer<BusinessObject> EndDeleteObjects(IAsyncResult result);
    }
}
