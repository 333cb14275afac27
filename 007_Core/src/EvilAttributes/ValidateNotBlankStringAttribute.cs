namespace EvilAttributes
{
    /// <summary>
    /// La cadena no puede quedar en blanco (nula, vacía o solo espacios).
    /// </summary>
    public class ValidateNotBlankStringAttribute : EvilBaseAttribute
    {
        public ValidateNotBlankStringAttribute()
        {
        }

        public ValidateNotBlankStringAttribute(string errorMessage)
            : base(errorMessage)
        {
        }

        public override bool ValidateValue(object value, object entity)
        {
            return value != null && value.ToString().Trim().Length > 0;
        }
    }
}
