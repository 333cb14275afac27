using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.Renrerix.Utils
{
    /// <summary>
    /// Resultado de una lectura del servidor: los objetos leídos (una página), el total que cumple el filtro,
    /// un dato adicional y los errores si la lectura falló.
    /// </summary>
    [DataContract(Name = "BusinessReadResult", Namespace = "Core")]
    public class BusinessReadResult<T> where T : BusinessObject
    {
        public BusinessReadResult()
        {
            Objects = new BusinessContainer<T>();
            Errors = new List<string>();
            IsSuccess = true;
        }

        [DataMember]
        public BusinessContainer<T> Objects { get; set; }

        [DataMember]
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Total de objetos que cumplen el filtro (para paginar).
        /// </summary>
        [DataMember]
        public int Count { get; set; }

        /// <summary>
        /// El mismo total que <see cref="Count"/>.
        /// </summary>
        public int Total
        {
            get { return Count; }
            set { Count = value; }
        }

        [DataMember]
        public object Other { get; set; }

        [DataMember]
        public List<string> Errors { get; set; }

        public string getMessageErrors()
        {
            return string.Join(Environment.NewLine, Errors);
        }
    }
}
