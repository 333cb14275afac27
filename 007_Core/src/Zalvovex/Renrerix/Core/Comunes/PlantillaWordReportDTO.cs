/*
 * Carries report bytes with their document format and a return action as a serializable data
 * contract; it does not derive from BusinessObject and tracks no changes.
 */
using System.ServiceModel;
using System.Runtime.Serialization;


namespace Zalvovex.Renrerix.Core.Comunes
{
    [System.Runtime.Serialization.DataContract()]
    public class PlantillaWordReportDTO
    {
        [System.Runtime.Serialization.DataMember()]
        public byte[] ReportArray { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public ConvertFileFormat DocumentFormat { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public ActionOnReturnReport ActionOnReturn { get; set; }
 
    }
}
