using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Utils
{
    /// <summary>
    /// Par de valores que viaja al servidor (p.e. número y fecha de una recepción asociada aún sin grabar).
    /// </summary>
    [DataContract]
    public class PairValues<T1, T2>
    {
        public PairValues()
        {
        }

        public PairValues(T1 value1, T2 value2)
        {
            Value1 = value1;
            Value2 = value2;
        }

        [DataMember]
        public T1 Value1 { get; set; }

        [DataMember]
        public T2 Value2 { get; set; }
    }
}
