using System;
using System.Collections.Generic;
using System.IO;
using Utility;
using Xunit;

namespace BrickControl.Tests.Presentation
{
    // the translator's dictionary is shared by the whole program: this runs alone
    [CollectionDefinition("Translator dictionary", DisableParallelization = true)]
    public class TranslatorDictionaryCollection
    {
    }

    [Collection("Translator dictionary")]
    public class TranslatorMissingFileTests
    {
        [Fact]
        public void LoadDictionary_WithoutTheFile_KeepsTheSignInDictionary()
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "brick-translator-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            try
            {
                // the dictionary that comes with the sign-in; the program's folder holds no Traducciones.xml
                Translator.SetTranslator(new Dictionary<string, string> { { "Aceptar", "Accept" } });
                Translator.Carpeta = carpeta;
                bool leido = false;
                EventHandler avisar = (s, e) => leido = true;
                Translator.DictionaryReaded += avisar;
                Translator.LoadDictionary("en");
                Translator.DictionaryReaded -= avisar;

                Assert.True(leido);
                Assert.Equal("Accept", Translator.Translate("Aceptar"));
            }
            finally
            {
                Translator.SetTranslator(null);
                Translator.Carpeta = AppContext.BaseDirectory;
                Directory.Delete(carpeta, true);
            }
        }
    }
}
