namespace EvilAttributes
{
    /// <summary>
    /// El valor es obligatorio: ni nulo ni cadena vacía.
    /// </summary>
    public class ValidateRequiredAttribute : EvilBaseAttribute
    {
        public ValidateRequiredAttribute()
        {
        }

        public ValidateRequiredAttribute(string errorMessage)
            : base(errorMessage)
        {
        }

        public override bool ValidateValue(object value, object entity)
        {
            return !IsEmpty(value);
        }
    }
}
