using System;
using System.Reflection;

namespace EvilAttributes
{
    /// <summary>
    /// El valor es obligatorio cuando otra propiedad de la entidad vale lo indicado.
    /// Con <c>zeroIsEmpty</c> un número cero cuenta como vacío.
    /// </summary>
    public class ValidateRequiredIfEqualsAttribute : EvilBaseAttribute
    {
        public ValidateRequiredIfEqualsAttribute(string otherProperty, object otherValue, string errorMessage)
            : this(otherProperty, otherValue, false, errorMessage)
        {
        }

        public ValidateRequiredIfEqualsAttribute(string otherProperty, object otherValue, bool zeroIsEmpty, string errorMessage)
            : base(errorMessage)
        {
            OtherProperty = otherProperty;
            OtherValue = otherValue;
            ZeroIsEmpty = zeroIsEmpty;
        }

        public string OtherProperty { get; private set; }

        public object OtherValue { get; private set; }

        public bool ZeroIsEmpty { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            PropertyInfo other = entity.GetType().GetProperty(OtherProperty);
            object otherValue = other != null ? other.GetValue(entity, null) : null;
            if (!Object.Equals(Convert.ToString(otherValue), Convert.ToString(OtherValue)))
                return true;
            if (IsEmpty(value) || (value is string && ((string)value).Trim().Length == 0))
                return false;
            return !(ZeroIsEmpty && !(value is string) && value is IConvertible && Convert.ToDouble(value) == 0);
        }
    }
}
