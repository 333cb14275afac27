namespace EvilAttributes
{
    /// <summary>
    /// Una cadena con contenido debe contener el texto dado (p. ej. la arroba de un email).
    /// </summary>
    public class ValidateStringOcurrsOnAttribute : EvilBaseAttribute
    {
        public ValidateStringOcurrsOnAttribute(string text, string errorMessage)
            : base(errorMessage)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public override bool ValidateValue(object value, object entity)
        {
            return IsEmpty(value) || value.ToString().Contains(Text);
        }
    }
}
