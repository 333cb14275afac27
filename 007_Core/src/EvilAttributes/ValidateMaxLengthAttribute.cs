using System;
using System.Globalization;

namespace EvilAttributes
{
    /// <summary>
    /// El texto del valor (cadena o número), o el contenido de un arreglo (un archivo), no puede superar el largo dado.
    /// </summary>
    public class ValidateMaxLengthAttribute : EvilBaseAttribute
    {
        public ValidateMaxLengthAttribute(int maxLength)
        {
            MaxLength = maxLength;
        }

        public ValidateMaxLengthAttribute(int maxLength, string errorMessage)
            : base(errorMessage)
        {
            MaxLength = maxLength;
        }

        public int MaxLength { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            return Length(value) <= MaxLength;
        }

        /// <summary>
        /// Largo del valor escrito: las cadenas tal cual, los números sin ceros decimales sobrantes, los arreglos por sus elementos; lo demás no cuenta.
        /// </summary>
        internal static int Length(object value)
        {
            if (value is string)
                return ((string)value).Length;
            if (value is decimal)
                return ((decimal)value).ToString("G29", CultureInfo.InvariantCulture).Length;
            if (value is double || value is float || value is long || value is int || value is short || value is byte)
                return Convert.ToString(value, CultureInfo.InvariantCulture).Length;
            if (value is Array)
                return ((Array)value).Length;
            return 0;
        }
    }
}
