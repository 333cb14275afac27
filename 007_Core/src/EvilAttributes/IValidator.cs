namespace EvilAttributes
{
    /// <summary>
    /// Interfaz de validador.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Mensaje de error.
        /// </summary>
        string Message { get; }

        /// <summary>
        /// Valida un valor contra el entidad.
        /// </summary>
        /// <param name="value">Valor.</param>
        /// <param name="entity">Entidad.</param>
        /// <returns>True si el valor cumple la restricción, false si no.</returns>
        bool ValidateValue(object value, object entity);
    }
}
