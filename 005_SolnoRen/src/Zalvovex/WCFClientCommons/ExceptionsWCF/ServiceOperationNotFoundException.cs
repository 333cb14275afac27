using System;

namespace Zalvovex.WCFClientCommons.ExceptionsWCF
{
    /// <summary>
    /// El contrato del servicio no tiene la operación pedida (con ese número de argumentos).
    /// </summary>
    public class ServiceOperationNotFoundException : Exception
    {
        public ServiceOperationNotFoundException(Type contract, string operation, int argumentCount)
            : base(string.Format("{0} has no operation {1} taking {2} arguments", contract.Name, operation, argumentCount))
        {
            Operation = operation;
        }

        public string Operation { get; private set; }
    }
}
