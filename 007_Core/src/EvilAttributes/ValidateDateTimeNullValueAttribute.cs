using System;

namespace EvilAttributes
{
    /// <summary>
    /// La fecha de la propiedad nombrada no puede ser la fecha nula (01/01/0001).
    /// </summary>
    public class ValidateDateTimeNullValueAttribute : EvilBaseAttribute
    {
        public ValidateDateTimeNullValueAttribute(string propertyName, string errorMessage)
            : base(errorMessage)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            return value is DateTime && ((DateTime)value).Date != DateTime.MinValue.Date;
        }
    }
}
