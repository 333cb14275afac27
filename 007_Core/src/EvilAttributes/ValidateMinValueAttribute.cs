using System;

namespace EvilAttributes
{
    /// <summary>
    /// El valor numérico no puede ser menor que el mínimo.
    /// </summary>
    public class ValidateMinValueAttribute : EvilBaseAttribute
    {
        public ValidateMinValueAttribute(double minValue, string errorMessage)
            : base(errorMessage)
        {
            MinValue = minValue;
        }

        public double MinValue { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            return value == null || Convert.ToDouble(value) >= MinValue;
        }
    }
}
