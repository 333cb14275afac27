using System;

namespace EvilAttributes
{
    /// <summary>
    /// El valor numérico no puede superar el máximo.
    /// </summary>
    public class ValidateMaxValueAttribute : EvilBaseAttribute
    {
        public ValidateMaxValueAttribute(double maxValue, string errorMessage)
            : base(errorMessage)
        {
            MaxValue = maxValue;
        }

        public double MaxValue { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            return value == null || Convert.ToDouble(value) <= MaxValue;
        }
    }
}
