/*
 * Holds one culture's formatting settings (its code, decimal and thousands separators, and date
 * format) as plain strings with no change tracking. Copy transfers the four values field by field
 * from another instance.
 */
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    [DataContract]
    public class CulturaInfo : BusinessObject
    {
        #region Variables

        private string codigoCultura;
        private string separadorDecimales;
        private string separadorMiles;
        private string formatoFecha;
        #endregion      

        #region Constructors

        public CulturaInfo()
        {
            codigoCultura = string.Empty;
            separadorDecimales = string.Empty;
            separadorMiles = string.Empty;
            formatoFecha = string.Empty;
        }

        #endregion

        #region Public Properties

        [DataMember]
        public string CodigoCultura
        {
            get { return codigoCultura; }
            set { codigoCultura = value; }
        }

        [DataMember]
        public string SeparadorDecimales
        {
            get { return separadorDecimales; }
            set { separadorDecimales = value; }
        }

        [DataMember]
        public string SeparadorMiles
        {
            get { return separadorMiles; }
            set { separadorMiles = value; }
        }

        [DataMember]
        public string FormatoFecha
        {
            get { return formatoFecha; }
            set { formatoFecha = value; }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// The cast throws InvalidCastException when objBO is not a CulturaInfo. Fields are
        /// assigned directly, so no persistence state changes.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            CulturaInfo aux = (CulturaInfo)objBO;
            codigoCultura = aux.CodigoCultura;
            separadorDecimales = aux.SeparadorDecimales;
            separadorMiles = aux.SeparadorMiles;
            formatoFecha = aux.FormatoFecha;
        }

        #endregion
    }
}
