using System;

namespace EvilAttributes
{
    /// <summary>
    /// El número debe ser positivo; el cero vale solo si se admite.
    /// </summary>
    public class ValidatePositiveNumberAttribute : EvilBaseAttribute
    {
        public ValidatePositiveNumberAttribute(string errorMessage)
            : this(false, errorMessage)
        {
        }

        public ValidatePositiveNumberAttribute(bool allowZero, string errorMessage)
            : base(errorMessage)
        {
            AllowZero = allowZero;
        }

        public bool AllowZero { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            if (value == null)
                return true;
            double number = Convert.ToDouble(value);
            return AllowZero ? number >= 0 : number > 0;
        }
    }
}
