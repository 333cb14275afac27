using System.Collections;
using System.Collections.Generic;

namespace EvilAttributes
{
    /// <summary>
    /// Representa un objeto que puede validar si está en un estado válido.
    /// </summary>
    public interface IValidatable
    {
        /// <summary>
        /// Devuelve si está en un estado válido.
        /// </summary>
        bool IsValid();

        /// <summary>
        /// Lista de errores del último chequeo.
        /// </summary>
        IList<string> ValidationErrors { get; }
    }
}
