using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.Renrerix.Utils
{
    /// <summary>
    /// Resultado de una grabación en el servidor: si fue bien, la clave del objeto grabado, los objetos devueltos
    /// y los errores de negocio si falló.
    /// </summary>
    [DataContract(Name = "BusinessResult", Namespace = "Core")]
    public class BusinessResult
    {
        public BusinessResult()
        {
            IsSuccess = true;
            Objects = new BusinessContainer<BusinessObject>();
            PrimaryKey = new List<PrimaryKeyField>();
            BusinessErrors = new List<BusinessError>();
            Errors = new List<string>();
        }

        [DataMember]
        public bool IsSuccess { get; set; }

        [DataMember]
        public BusinessContainer<BusinessObject> Objects { get; set; }

        /// <summary>
        /// Campos de la clave del objeto grabado (la que asignó el servidor).
        /// </summary>
        [DataMember]
        public List<PrimaryKeyField> PrimaryKey { get; set; }

        [DataMember]
        public List<BusinessError> BusinessErrors { get; set; }

        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public object Other { get; set; }

        [DataMember]
        public List<string> Errors { get; set; }

        public string getMessageErrors()
        {
            List<string> messages = new List<string>(Errors);
            foreach (BusinessError error in BusinessErrors)
                foreach (FieldErrorPair field in error.Fields)
                    messages.Add(field.Error);
            return string.Join(Environment.NewLine, messages);
        }
    }

    /// <summary>
    /// Un campo de la clave de un objeto grabado.
    /// </summary>
    [DataContract(Namespace = "Core")]
    public class PrimaryKeyField
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// Errores de negocio de un objeto, campo a campo.
    /// </summary>
    [DataContract(Namespace = "Core")]
    public class BusinessError
    {
        public BusinessError()
        {
            Fields = new List<FieldErrorPair>();
        }

        [DataMember]
        public List<FieldErrorPair> Fields { get; set; }
    }

    [DataContract(Namespace = "Core")]
    public class FieldErrorPair
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Error { get; set; }
    }
}
