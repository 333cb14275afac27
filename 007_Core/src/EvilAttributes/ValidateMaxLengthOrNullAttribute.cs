namespace EvilAttributes
{
    /// <summary>
    /// Como <see cref="ValidateMaxLengthAttribute"/>, salvo que el valor sea el que hace de nulo.
    /// </summary>
    public class ValidateMaxLengthOrNullAttribute : EvilBaseAttribute
    {
        public ValidateMaxLengthOrNullAttribute(int maxLength, object nullValue, string errorMessage)
            : base(errorMessage)
        {
            MaxLength = maxLength;
            NullValue = nullValue;
        }

        public int MaxLength { get; private set; }

        public object NullValue { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            if (value == null || value.Equals(NullValue))
                return true;
            return ValidateMaxLengthAttribute.Length(value) <= MaxLength;
        }
    }
}
