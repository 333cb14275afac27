using System.Text.RegularExpressions;

namespace EvilAttributes
{
    /// <summary>
    /// El texto debe cumplir la expresión regular (un valor nulo cuenta como cadena vacía).
    /// </summary>
    public class ValidateRegexAttribute : EvilBaseAttribute
    {
        public ValidateRegexAttribute(string pattern, string errorMessage)
            : base(errorMessage)
        {
            Pattern = pattern;
        }

        public string Pattern { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            return Regex.IsMatch(value == null ? string.Empty : value.ToString(), Pattern);
        }
    }
}
