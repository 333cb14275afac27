/*
 * WCF service contract that queries VL_WProductos_Venta rows by search text through the
 * asynchronous Begin/End pattern. A Begin call starts the request, and its IAsyncResult goes to
 * the matching End call, which returns either the count or one page of rows.
 */
using System;
using System.Runtime.CompilerServices;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Promotora;
using System.ServiceModel;

namespace Zalvovex.ClientAccess.ServiceContracts
{
    /// <summary>
    /// Registers VL_WProductos_Venta as a known type for serialization; faults on each operation
    /// carry a string detail.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(Zalvovex.Renrerix.Core.Promotora.VL_WProductos_Venta))]
    public interface IPromotoraService
    {
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(string))]
        IAsyncResult BeginCountWProductosVenta(string searchText, AsyncCallback callBackMethod, object state);
        int EndCountWProductosVenta(IAsyncResult result);
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(string))]
        IAsyncResult BeginReadWProductosVentaPagination(string searchText, int begin, int end, AsyncCallback callBackMethod, object state);
        BusinessContainer<Zalvovex.Renrerix.Core.Promotora.VL_WProductos_Venta> EndReadWProductosVentaPagination(IAsyncResult result);
    }
}
