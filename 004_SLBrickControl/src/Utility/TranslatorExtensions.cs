namespace Utility
{
    /// <summary>
    /// "texto".Translate(): el texto en el idioma del usuario (Translator.Translate).
    /// </summary>
    public static class TranslatorExtensions
    {
        public static string Translate(this string texto)
        {
            return Translator.Translate(texto);
        }
    }
}
