using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Utils
{
    /// <summary>
    /// Resultado de una operación del servidor (generar la facturación…): qué pasó, sus datos y el objeto generado.
    /// </summary>
    [DataContract(Namespace = "Core")]
    public class ResultadoOperacion
    {
        public enum TipoResultado
        {
            FACTURADO,
            FALTA_CLIENTE,
            FALTA_FORMAPAGO,
            IMPORTE_CERO,
            NO_EXISTE_TIPO_CAMBIO,
            ERROR_GENERACION_FACTURACION,
            PREVIA_VERIFICADA
        }

        public ResultadoOperacion()
        {
            Resultado = new List<string>();
        }

        [DataMember]
        public TipoResultado Tipo { get; set; }

        /// <summary>
        /// Datos del resultado (monedas, fecha y cultura cuando falta el tipo de cambio…).
        /// </summary>
        [DataMember]
        public List<string> Resultado { get; set; }

        [DataMember]
        public object ResultData { get; set; }
    }
}
