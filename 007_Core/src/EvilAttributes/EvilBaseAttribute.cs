using System;

namespace EvilAttributes
{
    /// <summary>
    /// Base de los atributos de validación: cada uno lleva su mensaje de error y valida el valor de un campo o propiedad.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public abstract class EvilBaseAttribute : Attribute, IValidator
    {
        protected EvilBaseAttribute()
        {
        }

        protected EvilBaseAttribute(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Mensaje de error si el valor no cumple la restricción.
        /// </summary>
        public string ErrorMessage { get; set; }

        public string Message
        {
            get { return ErrorMessage; }
        }

        public abstract bool ValidateValue(object value, object entity);

        /// <summary>
        /// Valor vacío: null o cadena vacía.
        /// </summary>
        protected static bool IsEmpty(object value)
        {
            return value == null || (value is string && ((string)value).Length == 0);
        }
    }
}
