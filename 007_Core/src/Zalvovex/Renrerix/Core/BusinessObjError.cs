using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core
{
    /// <summary>
    /// Errores de un objeto de negocio devueltos por el servidor (ver InvalidBusinessObjectFault).
    /// </summary>
    [DataContract(Name = "BusinessObjError", Namespace = "Core")]
    public class BusinessObjError
    {
        [DataMember]
        public int HashCode { get; set; }

        [DataMember]
        public bool IsDuplicated { get; set; }

        [DataMember]
        public Dictionary<string, List<string>> ExternalErrors { get; set; }

        [DataMember]
        public Dictionary<string, List<string>> InternalErrors { get; set; }
    }
}
