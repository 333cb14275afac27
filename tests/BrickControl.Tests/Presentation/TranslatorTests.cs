using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Utility;
using Xunit;

namespace BrickControl.Tests.Presentation
{
    public class TranslatorTests
    {
        [Fact]
        public void Translate_UsesTheDictionaryAndKeepsUntranslatedTextsPendingUntilSaved()
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "brick-translator-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(carpeta);
            try
            {
                File.WriteAllText(Path.Combine(carpeta, Translator.FICHERO_DICCIONARIO),
                    "<Traducciones><Texto Clave=\"Aceptar\" en=\"Accept\" ca=\"Acceptar\" /><Texto Clave=\"Cancelar\" ca=\"Cancel·lar\" /></Traducciones>");
                Translator.Carpeta = carpeta;
                bool leido = false;
                EventHandler avisar = (s, e) => leido = true;
                Translator.DictionaryReaded += avisar;
                Translator.LoadDictionary("en");
                Translator.DictionaryReaded -= avisar;

                Assert.True(leido);
                Assert.Equal("Accept", Translator.Translate("Aceptar"));
                // no English text for it: the text itself, and it waits to be translated
                Assert.Equal("Cancelar", Translator.Translate("Cancelar"));
                Assert.Contains("Cancelar", Translator.TraduccionesPendientes);
                Assert.DoesNotContain("Aceptar", Translator.TraduccionesPendientes);

                Translator.GuardarTraduccionesPendientes();

                XElement pendientes = XElement.Load(Path.Combine(carpeta, Translator.FICHERO_PENDIENTES));
                Assert.Contains(pendientes.Elements("Texto"), t => (string)t.Attribute("Clave") == "Cancelar" && t.Attribute("en") != null);
                Assert.DoesNotContain("Cancelar", Translator.TraduccionesPendientes);

                // the dictionary that comes with the sign-in replaces the one read
                Translator.SetTranslator(new Dictionary<string, string> { { "Cancelar", "Cancel" } });
                Assert.Equal("Cancel", Translator.Translate("Cancelar"));
                Assert.Equal("Aceptar", Translator.Translate("Aceptar"));

                // without the program's dictionary file the one it has stays
                File.Delete(Path.Combine(carpeta, Translator.FICHERO_DICCIONARIO));
                Translator.LoadDictionary("en");
                Assert.Equal("Cancel", Translator.Translate("Cancelar"));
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
